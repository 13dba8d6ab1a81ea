/*
 * Checks the print template parser against orders stored through the business layer. Each test
 * builds accounts, orders and product rows in the shared database and writes any sub-template as a
 * .dat file into its own temporary directory. It then pushes an order collection onto the parser
 * and compares the expanded text with an exact expected string. Rows are inserted with raw SQL so
 * a test controls every printed value, and each insert returns its new identity for linking the
 * next row.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Printing;
using Xunit;

namespace Designer.Tests
{
    /// <summary>
    /// Print templates expanded over an account's orders.
    /// </summary>
    public class PrintingTests : IClassFixture<SqlServerFixture>
    {
        private readonly BusinessCore core;
        private readonly PrintingCore printing = new PrintingCore();

        public PrintingTests(SqlServerFixture server)
        {
            core = server.NewCore();
            // A new directory per test instance, so the line.dat and cell.dat templates written by
            // one test can never be read by another.
            printing.TemplatesDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(printing.TemplatesDir);
        }

        private int Insert(string sql)
        {
            // Appending SCOPE_IDENTITY() makes ExecuteScalar return the identity of the row just
            // inserted, which callers pass on as the key of the next insert.
            return Convert.ToInt32(core.DBEngineMod.ExecuteScalar(CommandType.Text, sql + "; SELECT SCOPE_IDENTITY()"));
        }

        private int Line(string name, double pieces, double price)
        {
            // Stores the price with VAT as price * 1.21 next to a VAT rate of 21. For
            // Line("Table", 2, 100) that is 2 pieces at 100, which the template later prints as a
            // total of 200 with format "0".
            return Insert(string.Format("INSERT INTO [OrderedProductBase] ([strProductNameForCust], [strCatalogueNumber], [strMeasurementUnit], [numPieces], [numPiecePrice], [numPiecePriceWithVAT], [numVATRateValue]) VALUES (N'{0}', N'C-{0}', N'ks', {1}, {2}, {3}, 21)",
                name, pieces, price, price * 1.21));
        }

        private Account Customer(int orders)
        {
            Account customer = new Account(core);
            customer.Save();
            for (int i = 0; i < orders; i++)
                customer.CreateNewOrder().Save();
            // Reloads the account by its key, so Orders is read back from the database with the
            // orders just saved.
            return new Account(core, customer.PrimaryKey);
        }

        [Fact]
        public void AnOrderWithComponentsIsPrintedThroughTagsAndLoops()
        {
            Account customer = Customer(1);
            int order = customer.Orders[0].IDOrder;
            // Table gets two components in group 7, Parts: Leg (4 × 5 = 20, with a Colour
            // property) and Glass (1 × 30). Lamp gets none, which drives the " none" branch of
            // line.dat.
            int table = Insert(string.Format("INSERT INTO [OrderedProduct] ([intIDOrder], [intIDOrderedProductBase]) VALUES ({0}, {1})", order, Line("Table", 2, 100)));
            Insert(string.Format("INSERT INTO [OrderedProduct] ([intIDOrder], [intIDOrderedProductBase]) VALUES ({0}, {1})", order, Line("Lamp", 1, 40)));
            int leg = Line("Leg", 4, 5);
            Insert(string.Format("INSERT INTO [DecidedProductProperty] ([intIDOrderedProductBase], [strPropertyNameForCust], [strValueForMerch]) VALUES ({0}, N'Colour', N'oak')", leg));
            Insert(string.Format("INSERT INTO [ComponentOfOrderedProduct] ([intIDOrderedProduct], [intIDComponentGroup], [strComponentGroupNameForCust], [intIDOrderedProductBase]) VALUES ({0}, 7, N'Parts', {1})", table, leg));
            Insert(string.Format("INSERT INTO [ComponentOfOrderedProduct] ([intIDOrderedProduct], [intIDComponentGroup], [strComponentGroupNameForCust], [intIDOrderedProductBase]) VALUES ({0}, 7, N'Parts', {1})", table, Line("Glass", 1, 30)));
            // Prints the name and total of each line, then " none" only when its components count
            // is 0, then its component groups. The expected text shows the showcomponents formats
            // expanding to " Parts:", " Leg 4 ks=20" and " (Colour oak)".
            File.WriteAllText(Path.Combine(printing.TemplatesDir, "line.dat"),
                "[getobject name=\"OrderedProductBase.ProductNameForCust\"/] [getobject name=\"OrderedProductBase.AllPiecesPrice\" format=\"0\"/]"
                + "[!isobjectempty name=\"ComponentOfOrderedProducts.Count\"][equal x=\"[getobject name='ComponentOfOrderedProducts.Count'/]\" y=\"0\"] none[/equal][/isobjectempty]"
                + "[showcomponents groupnameformat=\" {0}:\" groupname=\"{0}\" componentformat=\" {0} {2}={6}\" componentname=\"{0}\" decidedproductpropertiesformat=\" ({0})\" decidedproductpropertiesname=\"{0} {1}\"/];");
            printing.Collections.Add(customer.Orders);

            // [first/] puts the order collection on its only order and [rowscount/] prints 1.
            // listcollection expands line.dat once per item of the "lines" collection made from
            // OrderedProducts, Table before Lamp in insert order.
            string text = printing.Parse("[first/][setvalue name=\"CurrencyFormat\" value=\"0\"/]Order [getobject name=\"IDOrder\"/] of [rowscount/]:"
                + "[createcollection name=\"lines\" value=\"OrderedProducts\"][listcollection template=\"line\"/][/createcollection] [unknown a=\"1\"]");

            // The unknown tag is passed through unchanged, attributes included.
            Assert.Equal(string.Format("Order {0} of 1:Table 200 Parts: Leg 4 ks=20 (Colour oak) Glass 1 ks=30;Lamp 40 none; [unknown a=\"1\"]", order), text);
            // The collection created by createcollection is gone again after its closing tag,
            // leaving only the order collection.
            Assert.Single(printing.Collections);
        }

        [Fact]
        public void AnAccountWithoutOrdersIsPrintedWithoutItsOrderLines()
        {
            File.WriteAllText(Path.Combine(printing.TemplatesDir, "line.dat"), "[getobject name=\"OrderedProductBase.ProductNameForCust\"/] [getobject name=\"OrderedProductBase.AllPiecesPrice\" format=\"0\"/]; ");
            string template = "[first/]Order [getobject name=\"IDOrder\"/]: [createcollection name=\"lines\" value=\"OrderedProducts\"][listcollection template=\"line\"/][/createcollection]";
            printing.Collections.Add(Customer(0).Orders);
            // With no orders, both the order ID and the line listing expand to nothing.
            Assert.Equal("Order : ", printing.Parse(template));

            Account customer = Customer(2);
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [OrderedProduct] ([intIDOrder], [intIDOrderedProductBase]) VALUES (@order, @line)",
                new System.Data.SqlClient.SqlParameter("@order", customer.Orders[0].IDOrder), new System.Data.SqlClient.SqlParameter("@line", Line("Hammer", 1, 200)));
            // A second collection is added on top of the empty one. The expected text shows the
            // parse now reads the first of the two new orders, the one holding the Hammer line.
            printing.Collections.Add(customer.Orders);
            Assert.Equal(string.Format("Order {0}: Hammer 200; ", customer.Orders[0].IDOrder), printing.Parse(template));
        }

        [Fact]
        public void NumbersInATemplateReadTheSameOnAMachineWithADecimalComma()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // cs-CZ writes decimals with a comma, yet template numbers must still be read with a
            // dot: 1.5 + 2 prints 3.5, and 2.5 < 10 keeps the body.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("cs-CZ");
            try
            {
                Assert.Equal("3.5 less", printing.Parse("[add x=\"1.5\" y=\"2\"/] [less x=\"2.5\" y=\"10\"]less[/less]"));
            }
            finally
            {
                // Restores the thread's culture so later tests on this thread are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ItemsAreMarkedFirstInTheirRowAndAListingCanBeCancelled()
        {
            File.WriteAllText(Path.Combine(printing.TemplatesDir, "cell.dat"), "[collectioniteminfo colcountname=\"columns\"/] ");
            printing.Collections.Add(Customer(7).Orders);
            // With 3 columns the seven orders fall into rows of three. Items 1, 4 and 7 open a row
            // and start with F, and items 3 and 6 close one and start with L.
            Assert.Equal("F I LIIR FIIR I LIIR FIIR ", printing.Parse("[setvalue name=\"columns\" value=\"3\"/][listcollection template=\"cell\"/]"));

            // Cancelling from the progress event when item is 1 stops the listing after two cells,
            // "F I ".
            printing.CollectionProgress += delegate(object sender, string message, int item, int count) { if (item == 1) printing.Cancelled = true; };
            Assert.Equal("F I ", printing.Parse("[report message=\"cells\"/][listcollection template=\"cell\"/]"));
        }
    }
}
