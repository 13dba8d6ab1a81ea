using System;

using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Implementace modul contentPanel
    /// </summary>
    public class ContentPanel : IDesignerModule
#region Members of IDesignerModule
    {
        /// <summary>
        /// Jednoznacny identifikator modulu
        /// </summary>
        public Guid ModuleUniqueID { get { return new Guid("{3EA6C474-9FF0-4d18-A3BE-AD2DBD6B24DB}"); } }
        /// <summary>
        /// Nazev modulu
        /// </summary>
        public string ModuleName { get { return "ContentPanel"; } }
        /// <summary>
        /// Typ instance modulu
        /// </summary>
        public DesignerModuleInstanceType InstanceType { get { return DesignerModuleInstanceType.MainModuleInstance; } }
        /// <summary>
        /// Typ pozice modulu
        /// </summary>
        public DesignerModuleLayoutType LayoutType { get { return DesignerModuleLayoutType.ClientArea; } }
        /// <summary>
        /// Reference na instanci modulu, NULL pokud instance nema vizualni podobu
        /// </summary>
        public UserControl ClientInstance { get { return (InstanceInfo.Instance != null ? InstanceInfo.Instance : null); } }
        /// <summary>
        /// Potvrzeni, zda je dovoleno modul odpojit (napr. uzivatelem)
        /// </summary>
        public bool CanDispose { get { return true; } }//при CanDispose == false модуль выгружать запрещено

        /// <summary>
        /// Inicializace objektu umoznujici pristup ke spolecne casti aplikace
        /// </summary>
        /// <param name="infrastructure"></param>
        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            InstanceInfo.Infrastructure = infrastructure;
            InstanceInfo.Invoker = invoker;
            InstanceInfo.ModuleInstance = moduleInstance;
        }
        /// <summary>
        /// Dodani menu modulu do seznamu polozek vypsanych v aplikaci
        /// </summary>
        /// <param name="menuItems"></param>
        public void CreateMenuItems(MenuItems menuItems)
        {
            MenuItemInfo menuItem = null;
            // The numbers passed with each MenuItemInfo go in pairs: this top-level entry carries
            // 10000, and the three entries below pass 10000 as their second number, which places
            // them under it.
            menuItem = new MenuItemInfo(this.ModuleUniqueID, 10000L, -1L, 1000L, new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(41)));
            menuItem.Visibility = MenuItemVisibility.ApplicationItem;
            menuItems.Items.Add(menuItem);

            ToolStripMenuItem tsmi = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(42));
            tsmi.Image = Quaretix.ValleTra.Designer.Modules.Properties.Resources.dockpanel;
            menuItem = new MenuItemInfo(this.ModuleUniqueID, 2147483646L, 10000L, 10000L, tsmi);
            menuItem.Visibility = MenuItemVisibility.ApplicationItem;
            menuItems.Items.Add(menuItem);

            tsmi = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(43));
            tsmi.Image = Quaretix.ValleTra.Designer.Modules.Properties.Resources.toolbar;
            // The third number of the sub-entries (10000, 10010, 10020) rises by 10, which sets
            // their order and leaves room for entries added between them.
            menuItem = new MenuItemInfo(this.ModuleUniqueID, 2147483647L, 10000L, 10010L, tsmi, MenuItemVisibility.ApplicationItem);
            menuItems.Items.Add(menuItem);

            tsmi = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(2359));
            tsmi.Image = Quaretix.ValleTra.Designer.Modules.Properties.Resources.otevrena_okna;
            tsmi.DropDownOpening += new EventHandler(this.tsmi_DropDownOpening);
            // Fill the list once at build time, so the drop-down already has entries before it is
            // first opened; each later opening rebuilds it through the handler.
            tsmi_DropDownOpening(tsmi, EventArgs.Empty);
            menuItem = new MenuItemInfo(this.ModuleUniqueID, 2147483647L, 10000L, 10020L, tsmi, MenuItemVisibility.ApplicationItem);
            menuItems.Items.Add(menuItem);

        }

        /// <summary>
        /// Dodani polozek modulu do seznamu polozek vypsanych v strome
        /// </summary>
        /// <param name="treeItems"></param>
        public void CreateTreeItems(TreeItems treeItems)
        {
        }

        /// <summary>
        /// Dodani polozek modulu do seznamu polozek vypsanych v panelech nastroju
        /// </summary>
        /// <param name="toolBars"></param>
        public void CreateToolBars(ToolBars toolBars)
        {
        }

        /// <summary>
        /// Vytvoreni instance modulu, ktera se pote ulozi do interni promenne a vrati funkci
        /// </summary>
        /// <returns></returns>
        public bool CreatingInstance()
        {
            InstanceInfo.Instance = new ContentPanelControl();
            return true;
        }

        /// <summary>
        /// Pripojeni instance modulu do aplikace
        /// </summary>
        public bool Show(ScrollableControl clientArea)
        {
            // The control is handed to the core module, which docks it, instead of being added to
            // clientArea; this relies on CreatingInstance having run first, or Instance is null.
            InstanceInfo.Invoker.InvokeModuleMethod("core", "AddDockPanel", InstanceInfo.Infrastructure.LanguageManager.GetString(40), "Test", global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.kostka, this.ModuleName, ModuleUniqueID, DesignerModuleLayoutType.ClientArea, InstanceInfo.Instance);
            return true;
        }

        /// <summary>
        /// Odpojeni instance modulu od aplikace
        /// </summary>
        public bool DisposingInstance()
        {
            if (InstanceInfo.Instance != null)
            {
                // Disposal and the reset to null happen under a lock on the instance itself, so
                // the field never points to a disposed control after this block ends.
                lock (InstanceInfo.Instance)
                {
                    InstanceInfo.Instance.Dispose();
                    InstanceInfo.Instance = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Zavolani interni metody
        /// </summary>
        /// <param name="methodName">Nazev metody</param>
        /// <param name="parameters">Vstupni parametry</param>
        /// <returns></returns>
        public object InvokeMethod(string methodName, params object[] parameters)
        {
            // A new MethodInvoker is created on every call, so nothing is kept between
            // invocations.
            MethodInvoker methodInvoker = new MethodInvoker();
            return methodInvoker.InvokeMethod(methodName, parameters);
        }
#endregion

        private void subitem_Click(object Sender, EventArgs Args)
        {
            if (Sender is ToolStripItem)
            {
                ToolStripItem tsi = Sender as ToolStripItem;
                // Tag always holds an IntPtr here, because only tsmi_DropDownOpening attaches this
                // handler and it sets the handle first.
                IntPtr handle = (IntPtr) tsi.Tag;
                // The loop does not stop at the first match; handles are unique among open
                // windows, so at most one form is brought forward.
                for (int i = 0; i < Application.OpenForms.Count; i++)
                {
                    if (Application.OpenForms[i].Handle == handle)
                    {
                        // Activate alone leaves a minimized form on the taskbar, so the window is
                        // restored to Normal first.
                        if (Application.OpenForms[i].WindowState == System.Windows.Forms.FormWindowState.Minimized)
                            Application.OpenForms[i].WindowState = FormWindowState.Normal;
                        Application.OpenForms[i].Activate();
                    }
                }
            }
        }

        private void tsmi_DropDownOpening(object Sender, EventArgs Args)
        {
            if (Sender is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = Sender as ToolStripMenuItem;
                // Rebuild from scratch on every opening, since forms may have opened or closed
                // since the last time; the old entries are dropped from the menu together with
                // their Click handlers.
                tsmi.DropDownItems.Clear();
                ToolStripItem itm;
                for (int i = 0; i < Application.OpenForms.Count; i++)
                {
                    itm = tsmi.DropDownItems.Add(Application.OpenForms[i].Text);
                    // The form is looked up again by its window handle when clicked, not held by
                    // reference, so a form closed meanwhile simply matches nothing.
                    itm.Tag = Application.OpenForms[i].Handle;
                    itm.Click += new EventHandler(this.subitem_Click);
                }
            }
        }
    }
}
