using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Core.Tests;
using Designer.Tests;
using Quaretix.valleTra.DatabaseLayer.DBEngine;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.DataExchange.DataConnectors.Money;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary;
using Quaretix.ValleTra.Designer.Modules.Menu;
using Quaretix.ValleTra.Designer.Modules.WizardModule;
using Xunit;

namespace DataExchange.Tests
{
    /// <summary>
    /// The Money S3 and POHODA modules in the designer, with the connectors' configuration (beside the
    /// connector assemblies, as the modules find it) pointed at a fresh folder holding the stand-in program.
    /// </summary>
    public class ConnectorModuleTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;
        /// <summary>
        /// xUnit makes a new instance for each test, so every test installs into its own folder.
        /// </summary>
        private readonly string place = Path.Combine(Path.GetTempPath(), "cm-" + System.Guid.NewGuid().ToString("N"));

        public ConnectorModuleTests(SqlServerFixture server)
        {
            this.server = server;
        }

        /// <summary>The connector's installed configuration with its root at the folder (see DataConnectors.Tests' Workplace).</summary>
        private string Install(string connector, string program)
        {
            // These are the folders the installed configuration expects under its root.
            string root = Path.Combine(place, connector);
            foreach (string folder in new[] { "Program", "Data", "Stylesheets", "Import/Target", "Import/Backup", "Import/Source", "Export/Source", "Export/Target" })
                Directory.CreateDirectory(Path.Combine(root, folder));
            File.Copy(Path.Combine(SqlServerFixture.RepoRoot(), program), Path.Combine(root, "Program", Path.GetFileName(program)));
            string bin = Path.GetDirectoryName(typeof(ConnectorModuleTests).Assembly.Location);
            // The stylesheets come from the folder named after the connector without "Connector",
            // for example Money for MoneyConnector.
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Stylesheets", connector.Replace("Connector", ""))))
                File.Copy(file, Path.Combine(root, "Stylesheets", Path.GetFileName(file)));
            string installed = Path.Combine(SqlServerFixture.RepoRoot(), "dist", "Bin", connector + ".config.xml");
            // The path is replaced while it still has backslashes; it would no longer match once
            // they became slashes. The configuration is written beside the test assembly and is
            // shared by all tests, so each Install overwrites it.
            File.WriteAllText(Path.Combine(bin, connector + ".config.xml"), File.ReadAllText(installed).Replace(@"C:\ValleTra\" + connector, root).Replace('\\', '/'));
            return root;
        }

        private static Control OpenModule(MainForm form, int itemID)
        {
            // Only the top two levels of the tree are searched. Single throws if the item ID is
            // missing or appears twice.
            TreeView tree = Ui.Find<TreeView>(form, t => true);
            List<TreeNode> nodes = new List<TreeNode>();
            for (int i = 0; i < tree.Nodes.Count; i++)
            {
                nodes.Add(tree.Nodes[i]);
                nodes.AddRange(tree.Nodes[i].Nodes.Cast<TreeNode>());
            }
            tree.SelectedNode = nodes.Single(n => n.Tag is TreeItemInfo && ((TreeItemInfo)n.Tag).ItemID == itemID);
            // DoEvents lets the selection show its module before the visible ModuleControl is
            // looked for.
            Application.DoEvents();
            return Ui.Find<Control>(form, c => c.GetType().Name == "ModuleControl" && c.Visible);
        }

        /// <summary>
        /// Opens the wizard by the screen's button, on each page before the run checks the named boxes and
        /// radio buttons (the other boxes off; a warning box is closed), moves on to the run and gives the
        /// texts of its result page; Next there must finish the wizard.
        /// </summary>
        private static List<string> RunWizard(Control screen, string button, params string[] checks)
        {
            List<string> texts = null;
            bool finished = false;
            // A message box is closed whenever one appears, so a warning cannot stop the wizard.
            using (Ui.OnWindow("MessageBoxForm", box => box.Close()))
            using (Ui.OnWindow("ExchangeWizard", window =>
            {
                DefaultWizard wizard = (DefaultWizard)window;
                while (wizard.CurrentPage.PageKey != "ViewRunning")
                {
                    foreach (CheckBox box in Host.All((Control)wizard.CurrentPage).OfType<CheckBox>())
                        box.Checked = checks.Contains(box.Name);
                    // Only listed radio buttons are touched, because checking one clears the
                    // others in its group.
                    foreach (RadioButton radio in Host.All((Control)wizard.CurrentPage).OfType<RadioButton>().Where(r => checks.Contains(r.Name)))
                        radio.Checked = true;
                    wizard.MoveToNextStep();
                }
                // The run goes on after the last page, so a Windows Forms timer polls on the UI
                // thread every 100 ms. It stops at the first visible result whose texts include
                // one starting with #38.
                Timer poll = new Timer { Interval = 100 };
                poll.Tick += delegate
                {
                    ActionResult result = Host.All(wizard).OfType<ActionResult>().FirstOrDefault(r => r.Visible);
                    if (result == null || !Host.All(result).Any(c => c.Text.StartsWith("#38")))
                        return;
                    poll.Stop();
                    texts = Host.All(result).Select(c => c.Text).ToList();
                    wizard.MoveToNextStep();
                    finished = wizard.DialogResult == DialogResult.OK;
                    // If Next did not end the wizard with OK, it is closed, so the click returns
                    // and the finished check below fails.
                    if (!finished)
                        wizard.Close();
                };
                poll.Start();
            }))
                Ui.Find<Button>(screen, b => b.Text == button).PerformClick();
            Assert.True(finished);
            return texts;
        }

        private BusinessCore NewShop()
        {
            BusinessCore core = server.NewCore();
            Host.AddAdmin(core);
            // The language is created only when there is none, so repeated calls on the shared
            // server do not add a second default.
            if (core.GetLanguages().Count == 0)
            {
                Language czech = new Language(core);
                czech.Name = "Čeština";
                czech.IsDefault = true;
                czech.Save();
            }
            return core;
        }

        private object Scalar(string sql)
        {
            return server.NewCore().DBEngineMod.ExecuteScalar(CommandType.Text, sql);
        }

        /// <summary>
        /// There are three firms and two orders: Beta's order has two lines and Alfa's has one.
        /// Delta's test injects its firm and order at the start of these lists.
        /// </summary>
        private const string MoneyAgenda = "<Agenda><SeznamFirem>"
            + "<Firma><ID>1</ID><GUID>g-alfa</GUID><Nazev>Alfa s.r.o.</Nazev><Adresa><Ulice>Dlouhá 1</Ulice><Misto>Praha</Misto><PSC>11000</PSC><Stat>Česká republika</Stat></Adresa><Email>alfa@example.com</Email></Firma>"
            + "<Firma><ID>2</ID><GUID>g-beta</GUID><Nazev>Beta a.s.</Nazev><Adresa><Ulice>Krátká 2</Ulice><Misto>Bratislava</Misto><PSC>81101</PSC><Stat>Slovensko</Stat></Adresa><Email>beta@example.com</Email></Firma>"
            + "<Firma><ID>3</ID><GUID>g-gama</GUID><Nazev>Gama s.r.o.</Nazev><Adresa><Ulice>Nová 3</Ulice><Misto>Brno</Misto><PSC>60200</PSC><Stat>Česká republika</Stat></Adresa><Email>gama@example.com</Email></Firma></SeznamFirem>"
            + "<SeznamObjPrij><ObjPrij><ID>4</ID><Doklad>OP001</Doklad><Datum>2024-03-01</Datum><DodOdb><ID>2</ID><GUID>g-beta</GUID></DodOdb><PlatbaTyp>hotově</PlatbaTyp>"
            + "<Polozky><Polozka><Popis>Kladivo</Popis><PocetMJ>2</PocetMJ><Cena>250</Cena></Polozka><Polozka><Popis>Pila</Popis><PocetMJ>1</PocetMJ><Cena>400</Cena></Polozka></Polozky></ObjPrij>"
            + "<ObjPrij><ID>5</ID><Doklad>OP002</Doklad><Datum>2024-03-02</Datum><DodOdb><ID>1</ID><GUID>g-alfa</GUID></DodOdb><PlatbaTyp>převodem</PlatbaTyp>"
            + "<Polozky><Polozka><Popis>Šroubky</Popis><PocetMJ>100</PocetMJ><Cena>3</Cena></Polozka></Polozky></ObjPrij></SeznamObjPrij></Agenda>";

        /// <summary>The first row's values, separated by spaces.</summary>
        private string Row(string sql)
        {
            using (SqlDataReader reader = server.NewCore().DBEngineMod.ExecuteReader(CommandType.Text, sql))
            {
                // The read must succeed, so a query that matches no row fails here instead of
                // returning an empty string.
                Assert.True(reader.Read());
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                // The invariant culture keeps the numbers in the form the expected strings use.
                return string.Join(" ", values.Select(v => System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
            }
        }

        [Fact]
        public void TheMoneyWizardImportsFirmsAndOrdersAndExportsThemBackAllOrOnlyChanged()
        {
            BusinessCore core = NewShop();
            string money = Install("MoneyConnector", "stubs/money/bin/MoneyS3.exe");
            string agenda = Path.Combine(money, "Data", "Agenda.xml");
            File.WriteAllText(agenda, MoneyAgenda);
            MainForm form = Host.Start(Host.Layout(server, "MoneyConnectorModule.dll"));
            Control screen = OpenModule(form, 100502);

            // Result texts are compared whole, including the trailing space.
            List<string> import = RunWizard(screen, "#3928", "cbAccounts", "cbOrders");
            Assert.Contains("#3850", import);
            Assert.Contains("Import #1225 : 3/3 ", import);
            Assert.Contains("Import #1226 : 2/2 ", import);
            // Checked boxes are kept in the SQL configuration under the module's key.
            Assert.Equal("True", form.Infrastructure.SQLConfig.ReadString("Modules.EconomicsSystems.MoneyConnectorModule", "ImportOrders"));
            // The firms' contact data, the orders of their customers with their lines, a relation per record.
            Assert.Equal("beta@example.com Krátká 2 Bratislava 81101 SK", Row("SELECT [D].[strEmail], [D].[strStreet], [D].[strCity], [D].[strZIP], [D].[strState] FROM [Account] [A] "
                + "INNER JOIN [Subject] [S] ON [S].[intIDSubject] = [A].[intIDSubject] INNER JOIN [Address] [D] ON [D].[intIDAddress] = [S].[intIDContactAddress] WHERE [A].[strUsername] = N'Beta a.s.'"));
            Assert.Equal("OP001 Kladivo 2 250", Row("SELECT [O].[strNumber], [B].[strProductNameForCust], [B].[numPieces], [B].[numPiecePrice] FROM [Order] [O] "
                + "INNER JOIN [Account] [A] ON [A].[intIDAccount] = [O].[intIDOrderingAccount] INNER JOIN [OrderedProduct] [P] ON [P].[intIDOrder] = [O].[intIDOrder] "
                + "INNER JOIN [OrderedProductBase] [B] ON [B].[intIDOrderedProductBase] = [P].[intIDOrderedProductBase] WHERE [A].[strUsername] = N'Beta a.s.' AND [B].[strProductNameForCust] = N'Kladivo'"));
            // 3 ordered lines, from Beta's 2 plus Alfa's 1.
            Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [OrderedProduct]"));
            // 5 relations, from 3 firms plus 2 orders, each one pointing at an existing ISObject.
            Assert.Equal(5, Scalar("SELECT COUNT(*) FROM [DataConnectorRelationDatabase] [R] INNER JOIN [ISObject] [O] ON [O].[strUniqueID] = [R].[ValleTraID] WHERE [R].[ConnectorName] = N'MoneyConnector'"));

            // Back to Money: the three firms update their own (the account without a country fails alone),
            // the orders Money holds already are refused by their number.
            List<string> export = RunWizard(screen, "#3929", "cbAccounts", "cbOrders");
            Assert.Contains("#3853", export);
            Assert.Contains("Export #1225 : 3/4 ", export);
            XDocument money1 = XDocument.Load(agenda);
            // Still exactly three firms in their original order: the export updated them in place
            // instead of appending new ones.
            Assert.Equal(new[] { "g-alfa", "g-beta", "g-gama" }, money1.Descendants("Firma").Select(f => (string)f.Element("GUID")));

            // Only changed: one account edited since the last export is the one Money gets.
            Account beta = new Account(core, (int)Scalar("SELECT [intIDAccount] FROM [Account] WHERE [strUsername] = N'Beta a.s.'"));
            beta.SubjectObject.ContactAddressObject.Street = "Široká 5";
            beta.Save();
            // With cbAccountsChanges, only Beta's account, edited after the last export, is sent,
            // which gives 1/1.
            List<string> changed = RunWizard(screen, "#3929", "cbAccounts", "cbAccountsChanges");
            Assert.Contains("#3850", changed);
            Assert.Contains("Export #1225 : 1/1 ", changed);
            Assert.Equal("Široká 5", XDocument.Load(agenda).Descendants("Firma").Single(f => (string)f.Element("GUID") == "g-beta").Element("Adresa").Element("Ulice").Value);
            form.Close();
        }

        [Fact]
        public void AMoneyFirmWithoutAKnownCountryFailsAloneAndTheImportEndsWithErrors()
        {
            NewShop();
            string money = Install("MoneyConnector", "stubs/money/bin/MoneyS3.exe");
            // Delta has an empty Stat and no e-mail. Its order has no lines.
            File.WriteAllText(Path.Combine(money, "Data", "Agenda.xml"), MoneyAgenda.Replace("<SeznamFirem>", "<SeznamFirem><Firma><ID>9</ID><GUID>g-delta</GUID>"
                + "<Nazev>Delta GmbH</Nazev><Adresa><Ulice>Lange 4</Ulice><Misto>Wien</Misto><PSC>1010</PSC><Stat></Stat></Adresa></Firma>")
                .Replace("<SeznamObjPrij>", "<SeznamObjPrij><ObjPrij><ID>6</ID><Doklad>OP009</Doklad><Datum>2024-03-03</Datum><DodOdb><ID>9</ID><GUID>g-delta</GUID></DodOdb><PlatbaTyp>hotově</PlatbaTyp><Polozky/></ObjPrij>"));
            MainForm form = Host.Start(Host.Layout(server, "MoneyConnectorModule.dll"));

            List<string> import = RunWizard(OpenModule(form, 100502), "#3928", "cbAccounts", "cbOrders");
            Assert.Contains("#3853", import);
            Assert.Contains("Import #1225 : 3/4 ", import);
            // Delta's order fails alone, the others are stored.
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM [Order] WHERE [strNumber] IN (N'OP001', N'OP002', N'OP009')"));
            Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [Account] [A] INNER JOIN [Subject] [S] ON [S].[intIDSubject] = [A].[intIDSubject] INNER JOIN [Address] [D] ON [D].[intIDAddress] = [S].[intIDContactAddress] "
                + "WHERE [A].[strUsername] IN (N'Alfa s.r.o.', N'Beta a.s.', N'Gama s.r.o.', N'Delta GmbH') AND [D].[strCity] <> N''"));
            // The log is searched recursively, and exactly one LogProtocol.xml must exist.
            XElement delta = XDocument.Load(Directory.GetFiles(Path.Combine(money, "Log"), "LogProtocol.xml", SearchOption.AllDirectories).Single())
                .Descendants("TransferRecord").Single(r => (string)r.Attribute("Name") == "Delta GmbH");
            Assert.Equal("Failed COUNTRY ", (string)delta.Attribute("TransferState") + " " + (string)delta.Attribute("Message"));
            // Every firm's relation has its account (Delta's order made none).
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM [DataConnectorRelationDatabase] [R] WHERE [R].[ConnectorName] = N'MoneyConnector' AND [R].[RelationTable] = N'Customers' AND NOT EXISTS "
                + "(SELECT 1 FROM [Account] [A] INNER JOIN [ISObject] [O] ON [O].[intIDISObject] = [A].[intIDISObject] WHERE [O].[strUniqueID] = [R].[ValleTraID])"));
            form.Close();
        }

        /// <summary>
        /// Category 2 sits inside 1. P002 is low and M004 is none; K001 and S003 give no VAT rate.
        /// The login is admin/pohoda, and the refused-login test changes the password.
        /// </summary>
        private const string PohodaUnit = "<Pohoda ico='12345678'><User name='admin' password='pohoda'/>"
            + "<Category id='1' name='Nářadí'><Category id='2' name='Ruční nářadí'/></Category><Category id='3' name='Materiál'/>"
            + "<Stock id='10' code='K001' name='Kladivo' price='250' count='5' category='2'/><Stock id='11' code='P002' name='Pila' price='400' count='2' vat='low' category='2'/>"
            + "<Stock id='12' code='S003' name='Šroubky' price='3' count='1000' category='3'/><Stock id='13' code='M004' name='Metr' price='80' count='7' vat='none' category='1'/></Pohoda>";

        /// <summary>The POHODA module's screen over a shop with a default currency and price list (login.sql's "Ceník"), POHODA's unit in place.</summary>
        private Control OpenPohoda(BusinessCore core, string unit, out MainForm form, out string pohoda)
        {
            Currency czk = new Currency(core) { Symbol = "Kč", RootCurrencyExchangeRate = 1, IsDefault = true };
            czk.Save();
            PriceList list = new PriceList(core) { Name = "Koncové ceny" };
            list.ISObject.UniqueID = "Ceník";
            list.Save();
            // This sets every profile row's default price list to Ceník, which receives the plain
            // stock price.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [Lay_Profile] SET [intIDDefaultPriceList] = @list", new SqlParameter("@list", list.IDPriceList));
            // The shop's data is saved before Install, and Unit.xml is written before the form
            // starts.
            pohoda = Install("PohodaConnector", "stubs/pohoda/bin/Pohoda.exe");
            File.WriteAllText(Path.Combine(pohoda, "Data", "Unit.xml"), unit);
            form = Host.Start(Host.Layout(server, "PohodaConnectorModule.dll"));
            return OpenModule(form, 100503);
        }

        [Fact]
        public void ThePohodaWizardImportsTheProductsWithPricesStockAndTheirCategories()
        {
            BusinessCore core = NewShop();
            // The shop has the rates that POHODA's high and low map to, not the one of none (M004's): that product fails alone.
            foreach (string rate in new[] { "Základní", "Snížená" })
            {
                // Snížená is 12 and Základní is 21.
                VATRate vat = new VATRate(core) { Description = rate, Value = rate == "Snížená" ? 12 : 21 };
                vat.ISObject.UniqueID = rate;
                vat.Save();
            }
            MainForm form;
            string pohoda;
            Control screen = OpenPohoda(core, PohodaUnit, out form, out pohoda);

            List<string> import = RunWizard(screen, "#3955", "rbImport", "cbImportProducts", "rbImportProductsAll");
            Assert.Contains("#3853", import);
            // 3 of the 4 products: M004 fails on its rate.
            Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [Product] WHERE [strCatalogueNumber] IN (N'K001', N'P002', N'S003', N'M004')"));
            // POHODA's rate type low is the shop's VAT rate the config's RateTypesMapping names.
            Assert.Equal("Snížená", Scalar("SELECT [V].[strDescription] FROM [Product] [P] INNER JOIN [VATRate] [V] ON [V].[intIDVATRate] = [P].[intIDVATRate] WHERE [P].[strCatalogueNumber] = N'P002'"));
            // The name is the product's text in the shop's default language, as the product screens read it.
            Assert.Equal("Pila P002 400 2 Ruční nářadí 2 Nářadí", Row("SELECT [T].[strName], [P].[strCatalogueNumber], [R].[numValue], [P].[numAmountInStore], [A].[strName], [L].[intType], [B].[strName] FROM [Product] [P] "
                + "INNER JOIN [ProductLangAttrs] [T] ON [T].[intIDProduct] = [P].[intIDProduct] AND [T].[intIDLanguage] = " + core.GetDefaultLanguage().IDLanguage + " INNER JOIN [Price] [R] ON [R].[intIDProduct] = [P].[intIDProduct] INNER JOIN [ProductInLevel] [I] ON [I].[intIDProduct] = [P].[intIDProduct] INNER JOIN [Level] [L] ON [L].[intIDLevel] = [I].[intIDLevel] "
                + "INNER JOIN [LevelLangAttrs] [A] ON [A].[intIDLevel] = [L].[intIDLevel] INNER JOIN [LevelLangAttrs] [B] ON [B].[intIDLevel] = [L].[intIDParentLevel] WHERE [P].[strCatalogueNumber] = N'P002'"));
            // Three products, each in one level.
            Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [ProductInLevel]"));
            // The subquery needs exactly one level of type 3, or SQL Server raises an error. The
            // two levels under it come from categories 1 and 3.
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM [Level] WHERE [intIDParentLevel] = (SELECT [intIDLevel] FROM [Level] WHERE [intType] = 3)"));
            form.Close();
        }

        [Fact]
        public void ThePohodaWizardImportsEachPriceIntoTheShopPriceListsTheMappingNames()
        {
            BusinessCore core = NewShop();
            VATRate vat = new VATRate(core) { Description = "Základní", Value = 21 };
            vat.ISObject.UniqueID = "Základní";
            vat.Save();
            PriceList vip = new PriceList(core) { Name = "VIP" };
            vip.ISObject.UniqueID = "VIP";
            vip.Save();
            MainForm form;
            string pohoda;
            Control screen = OpenPohoda(core, "<Pohoda ico='12345678'><User name='admin' password='pohoda'/>"
                + "<Stock id='20' code='K101' name='Kladivo' price='250' count='5'><Price ids='Zlatý' price='230'/></Stock>"
                + "<Stock id='21' code='P102' name='Pila' price='400' count='2'><Price ids='Stříbrný' price='380'/></Stock></Pohoda>", out form, out pohoda);
            // POHODA's price list Zlatý mapped to the shop's VIP; Stříbrný has no mapping.
            string config = Path.Combine(Path.GetDirectoryName(typeof(ConnectorModuleTests).Assembly.Location), "PohodaConnector.config.xml");
            // The mapping is added after the module opened and before the run, so this test relies
            // on the configuration being read when the wizard runs.
            File.WriteAllText(config, File.ReadAllText(config).Replace("</PricelistMapping>", "<Mapping ValleTraCode=\"VIP\" ExternalCode=\"Zlatý\" /></PricelistMapping>"));

            List<string> import = RunWizard(screen, "#3955", "rbImport", "cbImportProducts", "rbImportProductsAll");
            // 1/2: K101 is stored and P102 fails.
            Assert.Contains("Import #1224 : 1/2 ", import);
            string prices = "SELECT [R].[numValue] FROM [Price] [R] INNER JOIN [Product] [P] ON [P].[intIDProduct] = [R].[intIDProduct] INNER JOIN [PriceList] [L] ON [L].[intIDPriceList] = [R].[intIDPriceList] "
                + "INNER JOIN [ISObject] [O] ON [O].[intIDISObject] = [L].[intIDISObject] WHERE [P].[strCatalogueNumber] = N'K101' AND [R].[intIDCurrency] IS NOT NULL AND [O].[strUniqueID] = ";
            // The stock price goes to the default list, Ceník, and the Zlatý price goes to VIP.
            Assert.Equal(250.0, System.Convert.ToDouble(Scalar(prices + "N'Ceník'")));
            Assert.Equal(230.0, System.Convert.ToDouble(Scalar(prices + "N'VIP'")));
            // The item of the unmapped price list fails alone, its price list the reason.
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM [Product] WHERE [strCatalogueNumber] = N'P102'"));
            // Log must hold exactly one folder.
            XElement record = XDocument.Load(Path.Combine(Directory.GetDirectories(Path.Combine(pohoda, "Log")).Single(), "LogProtocol.xml")).Descendants("TransferRecord").Single(r => (string)r.Attribute("Name") == "P102");
            Assert.Equal("Failed Pricelist Stříbrný", (string)record.Attribute("TransferState") + " " + (string)record.Attribute("Message"));
            // A price of a list that POHODA does not name stays through the next import; the others are set again, not doubled.
            PriceList buying = new PriceList(core) { Name = "Nákupní" };
            buying.Save();
            // Each VIP price row is copied into Nákupní with the value 180, for a list that the
            // unit does not name.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [Price] ([intIDProduct], [intIDCurrency], [intIDPriceList], [numValue]) SELECT [intIDProduct], [intIDCurrency], @buying, 180 FROM [Price] WHERE [intIDPriceList] = @vip",
                new SqlParameter("@buying", buying.IDPriceList), new SqlParameter("@vip", vip.IDPriceList));
            // A renamed stock item renames the product's text; its description typed in the shop stays.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [ProductLangAttrs] SET [strDescription] = N'Ocelové' WHERE [strName] = N'Kladivo'");
            string unit = Path.Combine(pohoda, "Data", "Unit.xml");
            File.WriteAllText(unit, File.ReadAllText(unit).Replace("name=\"Kladivo\"", "name=\"Kladivo XL\""));
            RunWizard(screen, "#3955", "rbImport", "cbImportProducts", "rbImportProductsAll");
            // 3 prices for K101 (Ceník, VIP and Nákupní) after the second import.
            Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [Price] [R] INNER JOIN [Product] [P] ON [P].[intIDProduct] = [R].[intIDProduct] WHERE [P].[strCatalogueNumber] = N'K101'"));
            Assert.Equal("Kladivo XL Ocelové", Row("SELECT [T].[strName], [T].[strDescription] FROM [ProductLangAttrs] [T] INNER JOIN [Product] [P] ON [P].[intIDProduct] = [T].[intIDProduct] WHERE [P].[strCatalogueNumber] = N'K101'"));
            form.Close();
        }

        /// <summary>The account's orders of the numbers, each with one line.</summary>
        private static void SaveOrders(BusinessCore core, string account, params string[] numbers)
        {
            // The account is saved first so the orders can refer to it.
            Account customer = new Account(core) { Username = account };
            customer.Save();
            foreach (string number in numbers)
            {
                // Each order gets one line of Pila, one piece.
                Order order = new Order(core, customer) { Number = number, Created = System.DateTime.Today };
                OrderedProduct line = new OrderedProduct(core);
                line.OrderedProductBaseObject.ProductNameForCust = "Pila";
                line.OrderedProductBaseObject.Pieces = 1;
                order.OrderedProducts.Add(line);
                order.Save();
            }
        }

        [Fact]
        public void ThePohodaWizardExportsTheOrdersAndKeepsTheIDsPohodaGaveThem()
        {
            BusinessCore core = NewShop();
            SaveOrders(core, "Gama s.r.o.", "2024001", "2024002");
            MainForm form;
            string pohoda;
            Control screen = OpenPohoda(core, PohodaUnit, out form, out pohoda);

            List<string> export = RunWizard(screen, "#3955", "rbExport", "cbExportOrders", "rbExportOrdersAll");
            // Every order of the shop goes (the other tests' too); POHODA's ID of each is kept with it.
            Assert.Contains("#3850", export);
            XElement order2 = XDocument.Load(Path.Combine(pohoda, "Data", "Unit.xml")).Root.Elements("Order").Single(o => (string)o.Attribute("number") == "2024002");
            // The id that the program gave the order in Unit.xml is the relation's ExternalID.
            Assert.Equal((string)order2.Attribute("id"), Scalar("SELECT [R].[ExternalID] FROM [DataConnectorRelationDatabase] [R] INNER JOIN [ISObject] [O] ON [O].[strUniqueID] = [R].[ValleTraID] "
                + "INNER JOIN [Order] [D] ON [D].[intIDISObject] = [O].[intIDISObject] WHERE [R].[ConnectorName] = N'PohodaConnector' AND [D].[strNumber] = N'2024002'"));
            form.Close();
        }

        [Fact]
        public void APohodaExportWithAnOrderRefusedEndsWithErrorsAndKeepsTheIDsOfTheOthers()
        {
            BusinessCore core = NewShop();
            SaveOrders(core, "Delta s.r.o.", "2024101", "2024102");
            MainForm form;
            string pohoda;
            // POHODA holds 2024102 already and refuses it.
            Control screen = OpenPohoda(core, PohodaUnit.Replace("</Pohoda>", "<Order id='1' number='2024102'/></Pohoda>"), out form, out pohoda);

            List<string> export = RunWizard(screen, "#3955", "rbExport", "cbExportOrders", "rbExportOrdersAll");
            Assert.Contains("#3853", export);
            // Exactly one result text must match. Orders from other tests are counted too, so only
            // the difference is checked: exactly one failed.
            Match count = export.Select(t => Regex.Match(t, @"^Export #1226 : (\d+)/(\d+) $")).Single(m => m.Success);
            Assert.Equal(int.Parse(count.Groups[1].Value) + 1, int.Parse(count.Groups[2].Value));
            // The refused order does not cost 2024101 its relation.
            Assert.NotNull(Scalar("SELECT [R].[ExternalID] FROM [DataConnectorRelationDatabase] [R] INNER JOIN [ISObject] [O] ON [O].[strUniqueID] = [R].[ValleTraID] "
                + "INNER JOIN [Order] [D] ON [D].[intIDISObject] = [O].[intIDISObject] WHERE [R].[ConnectorName] = N'PohodaConnector' AND [D].[strNumber] = N'2024101'"));
            form.Close();
        }

        [Fact]
        public void ARefusedPohodaLoginEndsTheImportWithAnErrorAndStoresNothing()
        {
            MainForm form;
            string pohoda;
            Control screen = OpenPohoda(NewShop(), PohodaUnit.Replace("password='pohoda'", "password='jine'"), out form, out pohoda);
            // The count is taken before the run because the shared database may already hold
            // products.
            object products = Scalar("SELECT COUNT(*) FROM [Product]");

            List<string> import = RunWizard(screen, "#3955", "rbImport", "cbImportProducts", "rbImportProductsAll");
            // Aborted, with the link to the data provider's error (the refused login).
            Assert.Contains("#3855", import);
            Assert.Contains("#3935", import);
            Assert.Equal(products, Scalar("SELECT COUNT(*) FROM [Product]"));
            form.Close();
        }

        [Fact]
        public void ThePohodaSettingsPagesKeepTheirSettingsAndTheConvertWizardMovesTheRelationsIntoTheShop()
        {
            NewShop();
            Install("PohodaConnector", "stubs/pohoda/bin/Pohoda.exe");
            string bin = Path.GetDirectoryName(typeof(ConnectorModuleTests).Assembly.Location);
            // This file holds three relations, two products and one level. Only kladivo has an
            // Updated value.
            File.WriteAllText(Path.Combine(bin, "PohodaConnector.relations.xml"), "<XmlRelationDatabase><Tables>"
                + "<Table Name=\"Products\"><Records><Record ValleTraID=\"kladivo\" ExternalID=\"11\"><Updated>2024-03-01T10:00:00</Updated></Record><Record ValleTraID=\"pila\" ExternalID=\"12\" /></Records></Table>"
                + "<Table Name=\"Levels\"><Records><Record ValleTraID=\"naradi\" ExternalID=\"5\" /></Records></Table></Tables></XmlRelationDatabase>");
            MainForm form = Host.Start(Host.Layout(server, "PohodaConnectorModule.dll"));
            Control screen = OpenModule(form, 100503);

            bool saved = false;
            using (Ui.OnWindow("ExchangeWizard", window =>
            {
                DefaultWizard wizard = (DefaultWizard)window;
                Ui.Find<RadioButton>(wizard, r => r.Name == "rbExport").Checked = true;
                wizard.MoveToNextStep();
                Ui.Find<CheckBox>(wizard, c => c.Name == "cbExportOrders").Checked = true;
                Ui.Find<CheckBox>(wizard, c => c.Name == "cbWithExportedObj").Checked = true;
                // The page is validated and saved without running, then the wizard is closed.
                saved = wizard.CurrentPage.ValidAndSave();
                wizard.Close();
            }))
                Ui.Find<Button>(screen, b => b.Text == "#3955").PerformClick();
            Assert.True(saved);
            Assert.Equal("True", form.Infrastructure.SQLConfig.ReadString("Modules.EconomicsSystems.PohodaConnectorModule", "ExportOrders"));
            Assert.Equal("True", form.Infrastructure.SQLConfig.ReadString("Modules.EconomicsSystems.PohodaConnectorModule", "WithAlreadyExportedOrders"));
            // The page's settings are written into the connector's configuration file as well.
            Assert.Contains("OrderDateTimeIgnoreTo", File.ReadAllText(Path.Combine(bin, "PohodaConnector.config.xml")));
            // The connector reads the settings of the page as its preferences.
            Assert.True(Quaretix.ValleTra.DataConnectors.Configurations.ConfigurationManager.Load(Path.Combine(bin, "PohodaConnector.config.xml")).PreferenceWraper.WithAlreadyExportedOrders);

            string confirm = null;
            using (Ui.OnWindow("DataConvertorForm", window =>
            {
                DefaultWizard wizard = (DefaultWizard)window;
                // One Next reaches the confirm page.
                wizard.MoveToNextStep();
                confirm = wizard.CurrentPage.PageKey;
                wizard.Close();
            }))
                Ui.Find<Button>(screen, b => b.Text == "#3730").PerformClick();
            Assert.Equal("ConfirmPageControl", confirm);
            // The three relations are in the database after the convert wizard closes.
            Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [DataConnectorRelationDatabase] WHERE [ConnectorName] = N'PohodaConnector' AND [ValleTraID] IN (N'kladivo', N'pila', N'naradi')"));
            // kladivo's Updated value survives the move.
            Assert.NotNull(Scalar("SELECT [Updated] FROM [DataConnectorRelationDatabase] WHERE [ValleTraID] = N'kladivo'"));
            // The moved records are gone from the XML file.
            Assert.Empty(XDocument.Load(Path.Combine(bin, "PohodaConnector.relations.xml")).Descendants("Record"));
            form.Close();
        }
    }
}
