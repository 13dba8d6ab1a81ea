using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// The grid definition editor module: no screen of its own; other modules call its EditGrid.
    /// </summary>
    public class GridDefinitionEditor : IDesignerModule
    {
        /// <summary>
        /// Tree and menu items carry this id and selections are routed by it, so it must not
        /// change.
        /// </summary>
        public Guid ModuleUniqueID
        {
            get { return new Guid("{5B0C6A53-2E4F-4C1D-9B7E-8F3A61D0C214}"); }
        }

        public string ModuleName
        {
            // The class name, so renaming the class changes the module name.
            get { return GetType().Name; }
        }

        public DesignerModuleInstanceType InstanceType
        {
            get { return DesignerModuleInstanceType.StandardMode; }
        }

        public DesignerModuleLayoutType LayoutType
        {
            get { return DesignerModuleLayoutType.NoLayout; }
        }

        /// <summary>
        /// No screen: the null makes MainForm skip BringToFront when its module is selected.
        /// </summary>
        public UserControl ClientInstance
        {
            get { return null; }
        }

        public bool CanDispose
        {
            get { return true; }
        }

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
        }

        public void CreateToolBars(ToolBars toolBars)
        {
        }

        public bool CreatingInstance()
        {
            return true;
        }

        public bool Show(ScrollableControl clientArea)
        {
            return true;
        }

        public bool DisposingInstance()
        {
            return true;
        }

        public object InvokeMethod(string methodName, params object[] parameters)
        {
            // A new invoker for each call, so nothing is kept in it from one call to the next.
            return new MethodInvoker().InvokeMethod(methodName, parameters);
        }
    }
}
