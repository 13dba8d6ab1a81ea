using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.DataExchange;
using Quaretix.ValleTra.DataExchange.DataConnectors;
using Quaretix.ValleTra.DataExchange.SearchEngines;
using Quaretix.ValleTra.DataTransfer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataExchange.Tests
{
    /// <summary>
    /// The data exchange's jobs on the SQL Server stand-in and the shop web server stand-in.
    /// </summary>
    public class ExchangeTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own temp folder and
        /// never sees another test's files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dx-" + Guid.NewGuid().ToString("N"));

        public ExchangeTests(SqlServerFixture server)
        {
            this.server = server;
            Directory.CreateDirectory(dir);
        }

        private static XmlDocument Xml(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        private Account NewAccount(BusinessCore core, string name)
        {
            Account account = new Account(core);
            account.Username = name;
            account.Save();
            return account;
        }

        [Fact]
        public void CsvImportWritesEachCodeOnceWithItsPriceListsAndReportsTheRowThatCannotBeRead()
        {
            File.WriteAllText(Path.Combine(dir, "products.csv"), "Code;Name;Price;PriceList;Del\nA1;Kladivo;250;Prodejní;0\nA2;Pila;abc;Prodejní;0\nA1;Kladivo;250;Velkoobchod;1\n");
            XmlDocument schema = Xml("<CSV><Product ImportFile=\"products.csv\" Type=\"Product\" BindDeleted=\"Del\"><UniqueID Bind=\"Code\"/><NAME Bind=\"Name\"/>"
                + "<PRICE Bind=\"Price\" Type=\"System.Double\"/><Prices Type=\"PriceListCollection\"><NAME Bind=\"PriceList\"/></Prices></Product></CSV>");
            ImportErrorTable errors = new ImportErrorTable(Path.Combine(dir, "errors.xml"));
            UserData data = new UserData { LocalInDir = dir, ImportCSVSchema = schema };

            // One unreadable row ends the run WITHERRORS; the other rows are still imported.
            Assert.Equal(EnumFinishState.WITHERRORS, new CSVTransform(server.NewCore(), data, new ExchangeConfig(schema.DocumentElement), errors).Execute());

            XElement products = XElement.Load(Path.Combine(dir, "products.xml"));
            Assert.Equal("all", (string)products.Attribute("Mode"));
            XElement a1 = products.Elements("PRODUCT").Single();
            Assert.Equal("A1", (string)a1.Attribute("UniqueID"));
            Assert.Equal("250", (string)a1.Element("PRICE"));
            // Both A1 rows are merged into one product with their price lists in file order. Del=1
            // on the second row drops neither the product nor its price list.
            Assert.Equal(new[] { "Prodejní", "Velkoobchod" }, a1.Descendants("PriceList").Select(p => (string)p.Element("NAME")));
            XElement error = XElement.Load(errors.FileName).Elements("Error").Single();
            Assert.Equal("A2", (string)error.Attribute("UniqueID"));
            Assert.Equal("CSV=products.csv:3", (string)error.Attribute("Position"));
            Assert.Contains("\"abc\"", error.Elements("Data").Single(d => (string)d.Attribute("Name") == "CsvReader-CurrentRow").Value);
        }

        [Fact]
        public void LocalExportWritesAllAccountsOrOnlyThoseChangedSinceTheLastExport()
        {
            BusinessCore core = server.NewCore();
            Account kept = NewAccount(core, "kept");
            Account changed = NewAccount(core, "changed");
            Account deleted = NewAccount(core, "deleted");
            XmlDocument template = Xml("<EXCHANGE><Customers ISOBJECTTYPE=\"ACCOUNT\" Property=\"ACCOUNT\"><NAME Property=\"Username\"/></Customers></EXCHANGE>");
            UserData data = new UserData { OutputDir = dir };

            Assert.Equal(EnumFinishState.SUCCESS, new LocalExportAction(core, data, new ExchangeConfig(template.DocumentElement)).Execute());
            XElement all = XElement.Load(Path.Combine(dir, "Customers.xml"));
            Assert.Equal("all", (string)all.Attribute("Mode"));
            // Assert.Subset only needs the three names among those exported. The fixture's
            // database is shared by every test in the class, so other tests' accounts can appear
            // too.
            Assert.Subset(all.Elements("ACCOUNT").Select(a => (string)a.Element("NAME")).ToHashSet(), new[] { "kept", "changed", "deleted" }.ToHashSet());

            // The next export counts as changes only what was saved after this one's stamp.
            data.DateChanged = data.ExportDateTime;
            // The pause puts the saves below strictly after the stamp, even with a coarse clock.
            System.Threading.Thread.Sleep(20);
            changed.Note = "new";
            changed.Save();
            deleted.SignedAsDeleted(false);
            deleted.Save();
            data.ExchangeMode = EnumExchangeMode.CHANGES;
            Assert.Equal(EnumFinishState.SUCCESS, new LocalExportAction(core, data, new ExchangeConfig(template.DocumentElement)).Execute());
            XElement changes = XElement.Load(Path.Combine(dir, "Customers.xml"));
            Assert.Equal("changes", (string)changes.Attribute("Mode"));
            // "kept" was not saved again, so it is absent. Both the edited and the deleted account
            // are written.
            Assert.Equal(new[] { "changed", "deleted" }, changes.Elements("ACCOUNT").Select(a => (string)a.Element("NAME")));
            // The deleted account stays in the file and carries Deleted="true" rather than being
            // left out.
            Assert.Equal("true", (string)changes.Elements("ACCOUNT").Last().Attribute("Deleted"));
        }

        [Fact]
        public void ACancelledExportEndsCancelledAtItsFirstStep()
        {
            BusinessCore core = server.NewCore();
            NewAccount(core, "one");
            XmlDocument template = Xml("<EXCHANGE><Customers ISOBJECTTYPE=\"ACCOUNT\" Property=\"ACCOUNT\"/><Others ISOBJECTTYPE=\"ACCOUNT\" Property=\"ACCOUNT\"/></EXCHANGE>");
            LocalExportAction export = new LocalExportAction(core, new UserData { OutputDir = dir }, new ExchangeConfig(template.DocumentElement));
            // Every progress report asks to cancel, so the export stops at its first step,
            // Customers.
            export.Progressed += (s, e) => e.Cancel = true;

            Assert.Equal(EnumFinishState.CANCELLED, export.Execute());
            // Others is the second step, so its file is never started.
            Assert.False(File.Exists(Path.Combine(dir, "Others.xml")));

            // The cancelled export's file is closed, so the next export can write it again.
            Assert.Equal(EnumFinishState.SUCCESS, new LocalExportAction(core, new UserData { OutputDir = dir }, new ExchangeConfig(template.DocumentElement)).Execute());
            Assert.NotEmpty(XElement.Load(Path.Combine(dir, "Customers.xml")).Elements("ACCOUNT"));
        }

        [Fact]
        public void TheExporterRunsItsStylesheetOverTheExport()
        {
            BusinessCore core = server.NewCore();
            NewAccount(core, "xslt");
            File.WriteAllText(Path.Combine(dir, "names.xslt"), "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
                + "<xsl:template match=\"/DATA\"><names><xsl:for-each select=\"ACCOUNT\"><n><xsl:value-of select=\"USERNAME\"/></n></xsl:for-each></names></xsl:template></xsl:stylesheet>");
            Exporter exporter = new Exporter(core);
            exporter.ExportDocument = Xml("<EXCHANGE><Customers Property=\"ACCOUNT\"/></EXCHANGE>");
            exporter.ActiveNode = "Customers";
            exporter.OutputFile = Path.Combine(dir, "names.xml");
            exporter.XslTransformFile = Path.Combine(dir, "names.xslt");

            Assert.Equal(EnumFinishState.SUCCESS, exporter.ExportAll("ACCOUNT"));
            Assert.Contains("xslt", XElement.Load(exporter.OutputFile).Elements("n").Select(n => n.Value));
            // No intermediate file named after the output with ".tmp" may be left beside it once
            // the stylesheet has run.
            Assert.False(File.Exists(exporter.OutputFile + ".tmp"));
        }

        [Fact]
        public void FilesComeFromTheShopServerOnlyForItsUser()
        {
            using (ShopWeb web = new ShopWeb(string.Empty))
            {
                // Files in the server's out/files/src arrive under the local in-folder as
                // files/files, next to a fileinfos.xml that lists them.
                Directory.CreateDirectory(Path.Combine(web.Files, "out", "files", "src"));
                File.WriteAllText(Path.Combine(web.Files, "out", "files", "src", "a.txt"), "alfa");
                UserData user = web.User("admin");
                user.LocalInDir = dir;

                Assert.Equal(EnumFinishState.SUCCESS, new TestConnectionAction(new DataTransporter(user), user).Execute());
                Assert.Equal(EnumFinishState.SUCCESS, new DownloadFilesAction(user, new ExchangeConfig(Xml("<EXCHANGE><Files/></EXCHANGE>").DocumentElement)).Execute());
                Assert.Equal("alfa", File.ReadAllText(Path.Combine(dir, "files", "files", "a.txt")));
                Assert.Equal("a.txt", (string)XElement.Load(Path.Combine(dir, "files", "files", "fileinfos.xml")).Element("file").Attribute("name"));

                // Same user name with a wrong password: the connection test aborts, and its error
                // names the login.
                UserData intruder = web.User("wrong");
                TestConnectionAction test = new TestConnectionAction(new DataTransporter(intruder), intruder);
                Assert.Equal(EnumFinishState.ABORT, test.Execute());
                Assert.Contains("Login of admin", test.Error.Message);
            }
        }

        [Fact]
        public void MoneyDataCheckPassesOnceTheServersStampsAreMarkedLocally()
        {
            // One stamp for each type in ExportType "customers,catalogue".
            using (ShopWeb web = new ShopWeb("<moneystamp key=\"MONEYCONNECTORCONVERTOR_CUSTOMERS\"/><moneystamp key=\"MONEYCONNECTORCONVERTOR_CATALOGUE\"/>"))
            {
                UserData user = web.User("admin");
                user.ExchangeDirect = 1;
                user.ExportType = "customers,catalogue";
                user.ExchangeMode = EnumExchangeMode.CHANGES;
                MoneyConnectorDataChecker checker = new MoneyConnectorDataChecker(server.NewCore(), user);

                // The server has stamps that the local side has not marked yet, so the check
                // fails.
                Assert.False(checker.CheckData(true));
                checker.MarkLocalDataAsCheck();
                Assert.True(checker.CheckData(false));
                // Assert.Throws matches the exact type, so a login failure here must surface as a
                // plain Exception.
                Assert.Throws<Exception>(() => new MoneyConnectorDataChecker(server.NewCore(), web.User("wrong")).CheckData(false));
            }
        }

        [Fact]
        public void TheRelationDatabaseKeepsOnePartnerPerIDForEachConnector()
        {
            BusinessCore core = server.NewCore();
            DataConnectorRelationDatabase money = new DataConnectorRelationDatabase(core.DBEngineMod, DataConnectorRelationDatabase.MoneyConnectorID);
            DataConnectorRelationDatabase pohoda = new DataConnectorRelationDatabase(core.DBEngineMod, DataConnectorRelationDatabase.PohodaConnectorID);
            money.Insert("v1", "e1", "Customers");
            pohoda.Insert("v1", "p1", "Customers");
            // A second partner for v1 under the same connector replaces e1 rather than adding a
            // row.
            money.Insert("v1", "e2", "Customers");

            Assert.Equal("e2", money.GetRecordByValleTraID("v1", "Customers").ExternalID);
            Assert.Null(money.GetRecordByExternalID("e1", "Customers"));
            Assert.True(money.Exists("v1", "e2", "Customers"));
            // p1 belongs to the Pohoda connector, so the Money connector does not see it.
            Assert.False(money.ExistsByExternalID("p1", "Customers"));
            Assert.Equal("p1", pohoda.GetRecordByValleTraID("v1", "Customers").ExternalID);
            money.UpdateLastTransferTime("v1", "e2", "Customers", new DateTime(2024, 3, 1));
            Assert.Equal(new DateTime(2024, 3, 1), money.GetRecord("v1", "e2", "Customers").Updated);
            money.ClearTable("Customers");
            Assert.Empty(money.GetRecordsFromTable("Customers"));
            // ClearTable empties only the Money connector's rows; Pohoda's v1/p1 stays.
            Assert.Single(pohoda.GetRecordsFromTable("Customers"));
        }
    
        [Fact]
        public void TheSearchEngineFeedListsTheShownProductsInItsLanguageAndCurrencyOnceTheyChange()
        {
            BusinessCore core = server.NewCore();
            // Each Currency or Language row takes its ISObject from SCOPE_IDENTITY, so every pair
            // must stay together. The Language row takes the newest currency, which is CZK only
            // because EUR is inserted after it.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, @"INSERT INTO [ISObject] ([intIDISObjectType], [strUniqueID]) VALUES (12, N'CZK')
                INSERT INTO [Currency] ([intIDISObject], [bitIsDefault], [strSymbol]) VALUES (SCOPE_IDENTITY(), 1, N'Kč')
                INSERT INTO [ISObject] ([intIDISObjectType], [strUniqueID]) VALUES (11, N'CS')
                INSERT INTO [Language] ([intIDISObject], [strName], [bitIsDefault], [intIDCurrency]) VALUES (SCOPE_IDENTITY(), N'Čeština', 1, (SELECT MAX([intIDCurrency]) FROM [Currency]))
                INSERT INTO [Lay_ProfileLanguage] ([intIDProfile], [intIDLanguage], [bitIsDefault]) VALUES ((SELECT MIN([intIDProfile]) FROM [Lay_Profile]), (SELECT MAX([intIDLanguage]) FROM [Language]), 1)
                INSERT INTO [Level] ([intType], [intOrdering]) VALUES (3, 0)
                INSERT INTO [ISObject] ([intIDISObjectType], [strUniqueID]) VALUES (12, N'EUR')
                INSERT INTO [Currency] ([intIDISObject], [bitIsDefault], [strSymbol]) VALUES (SCOPE_IDENTITY(), 0, N'€')");
            core.ActiveLanguage = core.GetLanguageByExtID("CS");
            // Products are created out of order and C3 is hidden. The feed must list only Kladivo
            // and Pila, in that order.
            foreach (string[] item in new[] { new[] { "B2", "Pila", "false" }, new[] { "A1", "Kladivo", "false" }, new[] { "C3", "Skryté", "true" } })
            {
                Product product = core.CreateNewProduct();
                product.Name = item[1];
                product.CatalogueNumber = item[0];
                product.Hidden = bool.Parse(item[2]);
                product.Save();
            }
            File.WriteAllText(Path.Combine(dir, "ses.xml"), "<ses><feed Name=\"zbozi\" ExportTemplate=\"products.xml\" TransformTemplate=\"feed.xslt\" OutputFile=\"zbozi.xml\" LangCode=\"CS\" CurrencyCode=\"CZK\"/>"
                + "<feed Name=\"zbozi-eur\" ExportTemplate=\"products.xml\" TransformTemplate=\"feed.xslt\" OutputFile=\"zbozi-eur.xml\" LangCode=\"CS\" CurrencyCode=\"EUR\"/></ses>");
            File.WriteAllText(Path.Combine(dir, "products.xml"), "<EXCHANGE><PRODUCTFORSEARCH Property=\"PRODUCT\"><NAME Property=\"Name\"/></PRODUCTFORSEARCH></EXCHANGE>");
            File.WriteAllText(Path.Combine(dir, "feed.xslt"), "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template match=\"/DATA\">"
                + "<SHOP currency=\"{SHOP/CURRENCY}\" mark=\"{SHOP/CURRENCY_MARK}\" language=\"{SHOP/LANGUAGE}\"><xsl:for-each select=\"PRODUCT\"><ITEM><xsl:value-of select=\"NAME\"/></ITEM></xsl:for-each></SHOP></xsl:template></xsl:stylesheet>");
            SearchEngineSettings feeds = new SearchEngineSettings(dir, dir);

            Assert.Equal(EnumFinishState.SUCCESS, feeds.ExportXml(core));
            XElement feed = XElement.Load(Path.Combine(dir, "zbozi.xml"));
            Assert.Equal(new[] { "CZK", "Kč", "CS" }, new[] { (string)feed.Attribute("currency"), (string)feed.Attribute("mark"), (string)feed.Attribute("language") });
            Assert.Equal(new[] { "Kladivo", "Pila" }, feed.Elements("ITEM").Select(i => i.Value));
            // Same template and language in EUR: only the currency mark differs.
            Assert.Equal("€", (string)XElement.Load(Path.Combine(dir, "zbozi-eur.xml")).Attribute("mark"));

            // With nothing changed since the last run, the feed is not written again, so the
            // deleted file stays absent.
            File.Delete(Path.Combine(dir, "zbozi.xml"));
            Assert.Equal(EnumFinishState.SUCCESS, new SearchEngineSettings(dir, dir).ExportXml(core));
            Assert.False(File.Exists(Path.Combine(dir, "zbozi.xml")));
        }
    }
}
