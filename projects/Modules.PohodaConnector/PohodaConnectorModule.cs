/*
 * Registers the connector as a single-instance designer module with one content area.
 * InitInfrastructure stores the host's infrastructure, invoker and module instance in static
 * InstanceInfo. CreateTreeItems and other members read InstanceInfo, so it must run first.
 * CreatingInstance creates one ModuleControl on demand, and Show docks it and loads its settings.
 * DisposingInstance saves its settings, disposes it and clears the reference, so the next
 * CreatingInstance builds a fresh control.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Modules.Menu;
using Quaretix.ValleTra.Designer.Modules.Actions;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    public class PohodaConnectorModule : IDesignerModule
    {
        /// <summary>
        /// A constant literal, so every call returns an equal identifier.
        /// </summary>
        public Guid ModuleUniqueID => new Guid("957394a0-17ba-11df-8a39-0800200c9a66");

        public string ModuleName => GetType().Name;

        public DesignerModuleInstanceType InstanceType => DesignerModuleInstanceType.SingleInstance;

        public DesignerModuleLayoutType LayoutType => DesignerModuleLayoutType.SingleContent;

        public UserControl ClientInstance => InstanceInfo.Instance;

        public bool CanDispose => true;

        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            InstanceInfo.Infrastructure = infrastructure;
            InstanceInfo.Invoker = invoker;
            InstanceInfo.ModuleInstance = moduleInstance;
        }

        public void CreateMenuItems(MenuItems menuItems)
        {}

        public void CreateTreeItems(TreeItems treeItems)
        {
            // Adds a single tree node captioned with language string 3701 and the module's
            // resource icon, tied to the module's own identifier.
            treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID,
                                        100503,
                                        100501,
                                        20,
                                        InstanceInfo.Infrastructure.LanguageManager.GetString(3701),
                                        string.Empty,
                                        global::PohodaConnectorModule.Properties.Resources.pohoda_16));
        }

        public void CreateToolBars(ToolBars toolBars)
        {}

        public bool CreatingInstance()
        {
            // An existing control is reused, so repeated calls never create a second one.
            if (InstanceInfo.Instance == null)
                InstanceInfo.Instance = new ModuleControl();

            return true;
        }

        public bool Show(ScrollableControl clientArea)
        {
            // Assumes CreatingInstance has already run, because a null instance makes these lines
            // throw.
            InstanceInfo.Instance.Dock = DockStyle.Fill;
            InstanceInfo.Instance.BackColor = Color.FromName("Control");
            InstanceInfo.Instance.LoadSettings();
            return true;
        }

        public bool DisposingInstance()
        {
            if (InstanceInfo.Instance != null)
            {
                InstanceInfo.Instance.SaveSettings();
                InstanceInfo.Instance.Dispose();
            }

            // Cleared even when already null, so ClientInstance returns null until
            // CreatingInstance runs again.
            InstanceInfo.Instance = null;
            return true;
        }

        public object InvokeMethod(string methodName, params object[] parameters)
        {
            try
            {
                // Any exception is logged and turned into a null result, so callers cannot tell a
                // failure from a method that returned null.
                return new MethodInvoker().InvokeMethod(methodName, parameters);
            }
            catch (Exception e)
            {
                Codebooks.ProtocolSender.Instance.LogException(e, InstanceInfo.Infrastructure);
                return null;
            }
        }
    }
}
