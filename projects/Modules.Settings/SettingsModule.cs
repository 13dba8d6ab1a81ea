using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules.Settings
{
    /// <summary>
    /// The settings module: its tree node shows the settings tabs.
    /// </summary>
    public class SettingsModule : IDesignerModule
    {
        private const int TreeItemID = 900100;

        public Guid ModuleUniqueID
        {
            // A new Guid on each call, but always from the same string, so all of them are equal.
            get { return new Guid("{8E4A1C5D-3F2B-4A6E-9D10-5B7C2E034034}"); }
        }

        public string ModuleName
        {
            get { return GetType().Name; }
        }

        public DesignerModuleInstanceType InstanceType
        {
            get { return DesignerModuleInstanceType.SingleMode; }
        }

        public DesignerModuleLayoutType LayoutType
        {
            get { return DesignerModuleLayoutType.MDI; }
        }

        public UserControl ClientInstance
        {
            get { return InstanceInfo.Instance; }
        }

        public bool CanDispose
        {
            get { return true; }
        }

        /// <summary>
        /// Must run before CreateTreeItems and CreatingInstance, because both read
        /// InstanceInfo.Infrastructure.
        /// </summary>
        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            InstanceInfo.Infrastructure = infrastructure;
            InstanceInfo.Invoker = invoker;
            InstanceInfo.ModuleInstance = moduleInstance;
        }

        public void CreateMenuItems(MenuItems menuItems)
        {
        }

        public void CreateTreeItems(TreeItems treeItems)
        {
            // Passes -1 where TagPropertiesModule passes its parent node's ID.
            treeItems.Items.Add(new TreeItemInfo(ModuleUniqueID, TreeItemID, -1, TreeItemID, InstanceInfo.Infrastructure.LanguageManager.GetString(2865), string.Empty, Properties.Resources.seo_nadpis));
        }

        public void CreateToolBars(ToolBars toolBars)
        {
        }

        public bool CreatingInstance()
        {
            // The constructor already loads every tab, so Show has nothing left to do.
            InstanceInfo.Instance = new ModuleControl();
            return true;
        }

        public bool Show(ScrollableControl clientArea)
        {
            return true;
        }

        public bool DisposingInstance()
        {
            // Disposes without saving, so edits not applied with the toolbar button are dropped.
            InstanceInfo.Instance.Dispose();
            InstanceInfo.Instance = null;
            return true;
        }

        public object InvokeMethod(string methodName, params object[] parameters)
        {
            return null;
        }
    }

    /// <summary>
    /// A settings tab: a control of the settings module marked with its TabID.
    /// </summary>
    public interface ISettingsInterface
    {
        string Description { get; }
        bool DataChanged { get; }
        Image Image { get; }
        bool SaveSettings();
        bool LoadSettings();
    }

    /// <summary>
    /// Marks a settings tab; the tabs are shown in the order of their IDs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TabIDAttribute : Attribute
    {
        public readonly int TabID;

        public TabIDAttribute(int tabID)
        {
            TabID = tabID;
        }
    }

    /// <summary>
    /// The settings tabs of the module's assembly, loaded when shown, and the button that saves
    /// the changed ones.
    /// </summary>
    public class ModuleControl : UserControl
    {
        private TabControl tabs = new TabControl();
        private List<ISettingsInterface> settings = new List<ISettingsInterface>();

        public ModuleControl()
        {
            ToolStrip toolStrip = new ToolStrip();
            // The result of SaveSettings is ignored here; a failure shows only as the selected
            // tab.
            toolStrip.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageConstants.CMD_APPLY), null, delegate { SaveSettings(); });
            tabs.Dock = DockStyle.Fill;
            Controls.Add(tabs);
            Controls.Add(toolStrip);
            // Sorted by TabID. Two tabs with the same TabID make Add throw ArgumentException, and
            // the control is not built.
            SortedList<int, Type> found = new SortedList<int, Type>();
            foreach (Type type in GetType().Assembly.GetTypes())
            {
                TabIDAttribute tab = (TabIDAttribute)Attribute.GetCustomAttribute(type, typeof(TabIDAttribute));
                // A tab class must also be a Control with a parameterless constructor, or the
                // creation or the cast below throws.
                if (tab != null && typeof(ISettingsInterface).IsAssignableFrom(type))
                    found.Add(tab.TabID, type);
            }
            foreach (Type type in found.Values)
            {
                ISettingsInterface setting = (ISettingsInterface)Activator.CreateInstance(type);
                TabPage page = new TabPage(setting.Description);
                ((Control)setting).Dock = DockStyle.Fill;
                page.Controls.Add((Control)setting);
                tabs.TabPages.Add(page);
                setting.LoadSettings();
                // Kept in the same order as tabs.TabPages, so an index in settings selects that
                // tab's page.
                settings.Add(setting);
            }
        }

        /// <summary>
        /// Saves the changed tabs; a tab that refuses its values is shown and stops the saving.
        /// </summary>
        public bool SaveSettings()
        {
            // Stops at the first refusal: earlier tabs are already saved, and later changed ones
            // are not.
            for (int i = 0; i < settings.Count; i++)
                if (settings[i].DataChanged && !settings[i].SaveSettings())
                {
                    tabs.SelectedIndex = i;
                    return false;
                }
            return true;
        }
    }
}
