using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules.Heureka
{
    /// <summary>
    /// The Heureka module: its tree node (below the layout module's) shows the settings of the
    /// shop's Heureka "verified by customers" service.
    /// </summary>
    public class HeurekaModule : IDesignerModule
    {
        /// <summary>
        /// LayoutTreeItemID must equal LayoutDesignerModule.TreeItemID (120100) to put this node
        /// under the layout node.
        /// </summary>
        private const int TreeItemID = 120102, LayoutTreeItemID = 120100;

        public Guid ModuleUniqueID
        {
            get { return new Guid("{2B8E6F03-9D4A-4C57-A1E2-3F7C5D013013}"); }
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
            // Null before CreatingInstance and again after DisposingInstance.
            get { return InstanceInfo.Instance; }
        }

        public bool CanDispose
        {
            get { return true; }
        }

        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            // Only the infrastructure is kept; CreateTreeItems needs it, and MainForm calls this
            // first.
            InstanceInfo.Infrastructure = infrastructure;
        }

        public void CreateMenuItems(MenuItems menuItems)
        {
        }

        public void CreateTreeItems(TreeItems treeItems)
        {
            treeItems.Items.Add(new TreeItemInfo(ModuleUniqueID, TreeItemID, LayoutTreeItemID, TreeItemID, InstanceInfo.Infrastructure.LanguageManager.GetString(3524), string.Empty, global::Heureka.Properties.Resources.heureka_32x32));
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
            return true;
        }

        public bool DisposingInstance()
        {
            InstanceInfo.Instance.Dispose();
            InstanceInfo.Instance = null;
            return true;
        }

        public object InvokeMethod(string methodName, params object[] parameters)
        {
            return new MethodInvoker().InvokeMethod(methodName, parameters);
        }
    }

    public class MethodInvoker : ModuleMethodInvoker
    {
        /// <summary>
        /// MainForm sends this only to running modules.
        /// </summary>
        public void ActiveLanguageChanged(Language language)
        {
            InstanceInfo.Instance.ChangeLanguage();
        }
    }

    /// <summary>
    /// Static, so every HeurekaModule object shares one control and one infrastructure.
    /// </summary>
    public static class InstanceInfo
    {
        public static ModuleControl Instance;
        public static DesignerInfrastructure Infrastructure;
    }
}
