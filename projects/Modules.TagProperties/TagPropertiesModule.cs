using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties
{
    /// <summary>
    /// The tag properties module: its tree node (below the layout module's) shows the tags' values
    /// per profile.
    /// </summary>
    public class TagPropertiesModule : IDesignerModule
    {
        /// <summary>
        /// LayoutTreeItemID is this node's parent, so it must equal the ID of the layout module's
        /// tree item.
        /// </summary>
        private const int TreeItemID = 120101, LayoutTreeItemID = 120100;

        public Guid ModuleUniqueID
        {
            get { return new Guid("{7E3B9A41-2C6D-4E1F-8B05-6A9D0E024024}"); }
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

        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            // Only the infrastructure is kept; the invoker and the module instance are not used.
            InstanceInfo.Infrastructure = infrastructure;
        }

        public void CreateMenuItems(MenuItems menuItems)
        {
        }

        public void CreateTreeItems(TreeItems treeItems)
        {
            treeItems.Items.Add(new TreeItemInfo(ModuleUniqueID, TreeItemID, LayoutTreeItemID, TreeItemID, InstanceInfo.Infrastructure.LanguageManager.GetString(1146), string.Empty, Properties.Resources.kostka_small));
        }

        public void CreateToolBars(ToolBars toolBars)
        {
        }

        public bool CreatingInstance()
        {
            InstanceInfo.Instance = new ModuleControl();
            return true;
        }

        public bool Show(ScrollableControl clientArea)
        {
            // Reloads on every Show, not once per instance.
            InstanceInfo.Instance.LoadSettings();
            return true;
        }

        public bool DisposingInstance()
        {
            // Saves before Dispose, while the control still exists, so closing keeps the edits
            // without asking.
            InstanceInfo.Instance.SaveSettings();
            InstanceInfo.Instance.Dispose();
            InstanceInfo.Instance = null;
            return true;
        }

        public object InvokeMethod(string methodName, params object[] parameters)
        {
            return null;
        }
    }

    public static class InstanceInfo
    {
        /// <summary>
        /// One static slot holds a single ModuleControl at a time, which matches SingleMode.
        /// </summary>
        public static ModuleControl Instance;
        public static DesignerInfrastructure Infrastructure;
    }

    /// <summary>
    /// An editor of a tag property's value inside TagValueEdit.
    /// </summary>
    public interface ITagValueEditControl
    {
        /// <summary>
        /// TagValueEdit sets TagProperty before TagValue.
        /// </summary>
        object TagValue { get; set; }
        ValleTra.LayoutModule.TagProperties TagProperty { get; set; }
        /// <summary>True when the default was chosen (SetDefault) and not changed since.</summary>
        bool IsDefault { get; }
        void SetDefault();
    }
}
