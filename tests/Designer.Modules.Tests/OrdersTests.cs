using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Xunit;

namespace Designer.Tests
{
    /// <summary>
    /// The orders module opening an account's orders, as another module asks it to.
    /// </summary>
    public class OrdersTests : IClassFixture<SqlServerFixture>
    {
        private static readonly Guid OrdersID = new Guid("{2C1B7F3E-5D1A-4E0B-9B7C-0A28D0E5A028}");
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        public OrdersTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
            Host.AddAdmin(core);
        }

        [Fact]
        public void TheAccountsOrdersAreListedAndRefreshed()
        {
            Account customer = new Account(core);
            customer.Username = "novak";
            customer.Password = "x";
            customer.Save();
            Order first = customer.CreateNewOrder();
            first.Save();
            // The price is written straight into the table so the grid's second column has a known
            // value to compare: 120, read back as the double 120.0.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [Order] SET [numMerchantPrice] = 120 WHERE [intIDOrder] = " + first.IDOrder);
            // This order belongs to another account, so it must stay out of the grid and leave one
            // row.
            new Account(core).CreateNewOrder().Save();

            MainForm form = Host.Start(Host.Layout(server, "Orders.dll"));
            // The account is loaded through the form's own business core, not the test's.
            Account account = new Account(form.Infrastructure.BusinessCore, customer.PrimaryKey);
            UserControl codebook = (UserControl)form.Infrastructure.InterModuleMethodInvoker.InvokeModuleMethod(OrdersID, "ShowAccountOrders", account);
            DataGridView grid = Host.All(codebook).OfType<DataGridView>().Single();
            // The caption is the account's orders text (#5101); the placeholder text has no place for the name.
            Assert.Equal("#5101", ((Label)Host.All(codebook).OfType<Label>().First()).Text);
            Assert.Equal(new object[] { first.IDOrder, 120.0 }, new[] { grid.Rows[0].Cells[0].Value, grid.Rows[0].Cells[1].Value });
            Assert.Equal(1, grid.RowCount);

            customer.CreateNewOrder().Save();
            // Asking again for the same account returns the same control, refreshed: the order
            // saved since is now a second row.
            Assert.Same(codebook, form.Infrastructure.InterModuleMethodInvoker.InvokeModuleMethod(OrdersID, "ShowAccountOrders", account));
            Assert.Equal(2, grid.RowCount);
            form.Close();
        }
    }
}
