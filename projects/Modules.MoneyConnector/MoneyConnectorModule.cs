using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules.MoneyConnectorModule
{
    /// <summary>
    /// The Money S3 connector module: its tree item below the economic systems opens the screen with
    /// the import and the export.
    /// </summary>
    public class MoneyConnectorModule : IDesignerModule
    {
        public Guid ModuleUniqueID => new Guid("957394a1-17ba-11df-8a39-0800200c9a66");

        public string ModuleName => GetType().Name;

        public DesignerModuleInstanceType InstanceType => DesignerModuleInstanceType.SingleInstance;

        public DesignerModuleLayoutType LayoutType => DesignerModuleLayoutType.SingleContent;

        public UserControl ClientInstance => InstanceInfo.Instance;

        public bool CanDispose => true;

        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            InstanceInfo.Infrastructure = infrastructure;
            InstanceInfo.ModuleInstance = moduleInstance;
        }

        public void CreateMenuItems(MenuItems menuItems)
        {}

        public void CreateTreeItems(TreeItems treeItems)
        {
            treeItems.Items.Add(new TreeItemInfo(ModuleUniqueID, 100502, 100501, 10, InstanceInfo.Infrastructure.LanguageManager.GetString(3700),
                string.Empty, global::MoneyConnectorModule.Properties.Resources.money_16));
        }

        public void CreateToolBars(ToolBars toolBars)
        {}

        public bool CreatingInstance()
        {
            if (InstanceInfo.Instance == null)
                InstanceInfo.Instance = new ModuleControl();
            return true;
        }

        public bool Show(ScrollableControl clientArea)
        {
            InstanceInfo.Instance.Dock = DockStyle.Fill;
            return true;
        }

        public bool DisposingInstance()
        {
            if (InstanceInfo.Instance != null)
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
        public static ModuleControl Instance;
        public static DesignerInfrastructure Infrastructure;
        public static IDesignerModule ModuleInstance;
    }

    /// <summary>
    /// The module's screen: the import from Money and the export to Money, each run in the exchange
    /// wizard by the module's settings.
    /// </summary>
    public class ModuleControl : UserControl
    {
        public ModuleControl()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Fill;
            foreach (bool import in new[] { true, false })
            {
                bool direction = import;
                Button button = new Button();
                button.AutoSize = true;
                button.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(import ? 3928 : 3929);
                button.Click += delegate
                {
                    using (ExchangeWizard wizard = new ExchangeWizard(direction))
                        wizard.ShowDialog(FindForm());
                };
                buttons.Controls.Add(button);
            }
            Controls.Add(buttons);
        }
    }
}
