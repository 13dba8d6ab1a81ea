using System;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules
{
	/// <summary>
	/// Třída reprezentující plug-in kontejneru číselníků.
	/// </summary>
    public class CodebookContainer : IDesignerModule
    {
        #region IDesignerModule Members

        #region Constants

        /// <summary>
        /// Jednoznačný identifikátor plug-inu
        /// </summary>
        public Guid ModuleUniqueID
        {
            // Must stay constant. Every tree item created in CreateTreeItems carries this ID as
            // its owner.
            get { return new Guid("{FDFE6679-F551-4773-96A9-3E84B009E92F}"); }
        }

        /// <summary>
        /// Název plug-inu.
        /// </summary>
        public string ModuleName
        {
            // Returns the runtime class name "CodebookContainer". GetSQLConfigModuleSectionName
            // builds "Modules.CodebookContainer" from it, so renaming the class changes the
            // configuration section name.
            get{ return this.GetType().Name; }
        }

	    /// <summary>
	    /// <para>
	    /// Jak nakládat s instancí plug-inu při zavření jeho okna.
	    /// Plug-in si může buď udržet instanci v paměti nebo může být instance zrušena 
	    /// a nalezena až při následné submitaci - neboli <i>'lazy-load'</i>.
	    /// </para>
	    /// <para>
	    /// Plug-in typu <see cref="DesignerModuleInstanceType.Persistent"/> je instancován jen jednou a drží <i>'page'</i> i po zrušení pohledu udržuje v paměti.
	    /// </para>
	    /// </summary>
        public DesignerModuleInstanceType InstanceType
	    {
            // Persistent means the host creates the instance once and keeps it in memory after the
            // view is closed.
            get { return DesignerModuleInstanceType.Persistent; }
	    }

        /// <summary>
        /// Typ vzezření vnitřní <i>'page'</i> plug-inu.
	    /// <para>
	    /// Určuje jak bude zobrazena vnitřní <i>'page'</i> plug-inu.
	    /// Je-li nastaven stav <see cref="DesignerModuleLayoutType.DND"/> je tato <i>'page'</i> zobrazena jako boční panel,
	    /// je-li <see cref="DesignerModuleLayoutType.MDI"/> je zobrazena jako &quot;okýnko&quot; v rámci CMS-systému
	    /// a vždy v popředí CMS.
	    /// </para>
	    /// </summary>
        public DesignerModuleLayoutType LayoutType
        {
            get { return DesignerModuleLayoutType.MDI; }
        }
        #endregion

        #region Properties

	    /// <summary>
	    /// Vrátí instanci <see cref="IDesignerModule.ClientInstance"/> inicializovanou pro běžný běh plug-inu.
	    /// </summary>
	    public UserControl ClientInstance
	    {
            // This is the same as returning Instance. The value is null before CreatingInstance
            // and after DisposingInstance.
            get { if (InstanceInfo.Instance == null) return null; else return InstanceInfo.Instance; }
	    }

		/// <summary>
		/// Jak má s plug-inem nakládat CMS. Pokud je nastavena pravdivost, je pak při odebrání plug-inu
		/// zavolána metoda <see cref="IDesignerModule.DisposingInstance"/>, jinak je instance plug-inu pouze zapomenuta.
		/// </summary>
        public bool CanDispose
		{
            // Returning true makes the host call DisposingInstance, which is where the grid
            // layouts are saved.
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inicializace 'infrastruktury' plug-inu.
        /// </summary>
        /// <param name="infrastructure">Reference na instanci infrastruktury plug-inu.</param>
        /// <param name="moduleInstance">Reference na objektivní instanci plug-inu.</param>
        /// <param name="invoker">Reference na instanci publikačního mechanismu plug-inu.</param>
        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            // Stored in static fields shared by the whole plug-in. This must run before
            // CreateTreeItems and before any table is shown, because both read these fields.
            InstanceInfo.Infrastructure = infrastructure;
            InstanceInfo.Invoker = invoker;
            InstanceInfo.ModuleInstance = moduleInstance;
        }

        /// <summary>
        /// Metoda vytvořuje položky menu v CMS.
        /// </summary>
        /// <param name="menuItems">Informace o aktuálně existujícím menu v CMS.</param>
        public void CreateMenuItems(Modules.Menu.MenuItems menuItems)
        {
        }
        
        /// <summary>
        /// Metoda přidává stromové položky do navigačního menu v CMS.
        /// </summary>
        /// <param name="treeItems">Informace o aktuálním menu v CMS.</param>
        public void CreateTreeItems(Modules.Menu.TreeItems treeItems)
        {
            // Each item ID here must match a case in MethodInvoker.ContentTreeNodeSelected.
            // Captions come from the language manager by number, so they follow the active
            // language.
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 2005, 111003, 1102, InstanceInfo.Infrastructure.LanguageManager.GetString(350), string.Empty, Properties.Resources.house_2_small));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 2004, 111003, 1103, InstanceInfo.Infrastructure.LanguageManager.GetString(330), string.Empty, Properties.Resources.house_2_small));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 200001, 111003, 2000, InstanceInfo.Infrastructure.LanguageManager.GetString(877), string.Empty, Properties.Resources.komponenta_sestavy));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 2001, 10002, 2001, InstanceInfo.Infrastructure.LanguageManager.GetString(291), string.Empty, Properties.Resources.languages));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 2002, 10002, 2002, InstanceInfo.Infrastructure.LanguageManager.GetString(275), string.Empty, Properties.Resources.countries));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 2003, 10002, 2003, InstanceInfo.Infrastructure.LanguageManager.GetString(300), string.Empty, Properties.Resources.currencies2));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 500000100, 111003, 1110, InstanceInfo.Infrastructure.LanguageManager.GetString(893), string.Empty, Properties.Resources._filter));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 2007, 10002, 2007, InstanceInfo.Infrastructure.LanguageManager.GetString(390), string.Empty, Properties.Resources.sazbydph));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 2008, 10002, 2008, InstanceInfo.Infrastructure.LanguageManager.GetString(410), string.Empty, Properties.Resources.skupiny_zakazniku_strom));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 600000100, 10002, 2004, InstanceInfo.Infrastructure.LanguageManager.GetString(961), string.Empty, Properties.Resources.platebni_metody));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 600000200, 10002, 2005, InstanceInfo.Infrastructure.LanguageManager.GetString(590), string.Empty, Properties.Resources.dorucovaci_metody));
            // The 111005 node is added before 111005100 and 111005200, which name it as their
            // parent.
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 111005, 111003, 1111, InstanceInfo.Infrastructure.LanguageManager.GetString(785), string.Empty, Properties.Resources.dockpanel));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 111005100, 111005, 1, InstanceInfo.Infrastructure.LanguageManager.GetString(786), string.Empty, Properties.Resources._filter_root));
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 111005200, 111005, 2, InstanceInfo.Infrastructure.LanguageManager.GetString(787), string.Empty, Properties.Resources._filter_condition));
        }

        /// <summary>
        /// Metoda přidává položky toolbaru.
        /// </summary>
        /// <param name="toolBars">Informace o aktuálně existujícím toolbaru v CMS.</param>
        public void CreateToolBars(Modules.Menu.ToolBars toolBars)
        {
        }

        /// <summary>
        /// Zpracovává oznámení o kliknutí na Add Item.
        /// </summary>
        /// <param name="sender">Reference na volajícího.</param>
        /// <param name="e">Parametry události.</param>
        private void AddItemClick(object sender, EventArgs e)
        {
            // Acts on whichever table is visible. Nothing happens before a table has been shown.
            if (InstanceInfo.Instance.ActiveCodebook != null)
                InstanceInfo.Instance.ActiveCodebook.AddItem();
        }
        
        /// <summary>
        /// Zpracovává oznámení o kliknutí na Edit Item.
        /// </summary>
        /// <param name="sender">Reference na volajícího.</param>
        /// <param name="e">Parametry události.</param>
        private void EditItemClick(object sender, EventArgs e)
        {
            if (InstanceInfo.Instance.ActiveCodebook != null)
                InstanceInfo.Instance.ActiveCodebook.EditItem();
        }

        /// <summary>
        /// Zpracovává oznámení o kliknutí na Delete Item.
        /// </summary>
        /// <param name="sender">Reference na volajícího.</param>
        /// <param name="e">Parametry události.</param>
        private void DeleteItemClick(object sender, EventArgs e)
        {
            if (InstanceInfo.Instance.ActiveCodebook != null)
                InstanceInfo.Instance.ActiveCodebook.DeleteItem();
        }

        /// <summary>
        /// Metoda inicializuje počáteční nastavení instance UserControl-u pro plugin.
        /// </summary>
        /// <returns>Pravdu, pokud je inicializace zdařilá.</returns>
        public bool CreatingInstance()
        {
            // Each call creates a new control with an empty table cache. Tables opened in an
            // earlier instance are not carried over.
            InstanceInfo.Instance = new ModuleControl();
            return true;
        }

        /// <summary>
        /// Metoda se volá k indikaci pro <see cref="IDesignerModule"/>, aby zobrazil svůj <see cref="UserControl"/> 
        /// <para>
        /// V rámci této metody se nikdy nevytváří samotná instance <see cref="UserControl"/>. Instance je vytvořena v metodě <see cref="IDesignerModule.CreatingInstance"/>.
        /// </para>
        /// </summary>
        /// <param name="clientArea">Klientská oblast k vyplnění, pokud je plugin typu MDI</param>
        /// <returns>Pravdu, pokud je inicializace zdařilá.</returns>
        public bool Show(ScrollableControl clientArea)
        {
            // Fill makes the control, and so the visible table, take the whole MDI client area.
            InstanceInfo.Instance.Dock = DockStyle.Fill;
            return true;
        }

        /// <summary>
        /// Metoda likviduje instanci plug-inu.
        /// </summary>
        /// <returns>Pravdu, pokud je likvidace zdařilá.</returns>
        public bool DisposingInstance()
        {
            if (InstanceInfo.Instance != null)
            {
                lock (InstanceInfo.Instance)
                {
                    // Settings must be saved before Dispose, while the grids still exist.
                    InstanceInfo.Instance.SaveSettings();
                    InstanceInfo.Instance.Dispose();
                    // Clearing the field makes ClientInstance return null and makes the
                    // MethodInvoker notices skip their work.
                    InstanceInfo.Instance = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Metoda provádí invokaci metod přenášených pomocí reflexe.
        /// </summary>
        /// <param name="methodName">Název invokované metody</param>
        /// <param name="parameters">Předávané parametry</param>
        /// <returns>Návratová hodnota volané metody</returns>
        public object InvokeMethod(string methodName, params object[] parameters)
        {
            // A new invoker is created on each call. It keeps no state of its own, because all
            // shared state lives in the static InstanceInfo fields.
            MethodInvoker mi = new MethodInvoker();
            return mi.InvokeMethod(methodName, parameters);
        }

        #endregion

        #endregion
    }
}
