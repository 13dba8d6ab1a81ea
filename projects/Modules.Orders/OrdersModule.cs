using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules.Orders
{
    /// <summary>
    /// The orders module: other modules open the orders of an account through ShowAccountOrders.
    /// </summary>
    public class OrdersModule : IDesignerModule
    {
        public Guid ModuleUniqueID
        {
            get { return new Guid("{2C1B7F3E-5D1A-4E0B-9B7C-0A28D0E5A028}"); }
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
            InstanceInfo.Infrastructure = infrastructure;
            InstanceInfo.Invoker = invoker;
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
            InstanceInfo.Instance = new UserControl();
            return true;
        }

        public bool Show(ScrollableControl clientArea)
        {
            InstanceInfo.Instance.Dock = DockStyle.Fill;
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

    internal static class InstanceInfo
    {
        public static UserControl Instance;
        public static InterModuleMethodInvoker Invoker;
        public static DesignerInfrastructure Infrastructure;
    }

    public class MethodInvoker : ModuleMethodInvoker
    {
        /// <summary>
        /// Shows the account's orders (read again when they are shown already).
        /// </summary>
        public AccountOrders ShowAccountOrders(Account account)
        {
            AccountOrders codebook = InstanceInfo.Instance.Controls.Count == 0 ? null : (AccountOrders)InstanceInfo.Instance.Controls[0];
            if (codebook == null || codebook.Account.PrimaryKey != account.PrimaryKey)
            {
                if (codebook != null)
                    codebook.Dispose();
                codebook = new AccountOrders();
                CodebookHelper.InstantiateCodebook(InstanceInfo.Instance, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, new CodebookParameter("Account", account));
            }
            codebook.RefreshGrid();
            InstanceInfo.Instance.BringToFront();
            return codebook;
        }
    }
}
