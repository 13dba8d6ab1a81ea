using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.PohodaConnectors;
using Xunit;

namespace DataConnectors.Tests
{
    /// <summary>
    /// The POHODA connector with the POHODA stand-in (stubs/pohoda) as its program.
    /// </summary>
    public class PohodaConnectorTests
    {
        /// <summary>
        /// The unit's ico must match the one in an export pack. The Pila item is not marked for the
        /// internet, and the Šroubky item uses a rate type with no mapping.
        /// </summary>
        private const string Unit = @"<Pohoda ico=""12345678"">
  <User name=""admin"" password=""pohoda"" />
  <Category id=""1"" name=""Nářadí""><Category id=""2"" name=""Ruční nářadí"" /></Category>
  <Stock id=""10"" code=""K001"" name=""Kladivo"" price=""250"" vat=""low"" storage=""Zboží/Nářadí"" internet=""true"" category=""2"" />
  <Stock id=""11"" code=""P002"" name=""Pila"" price=""400"" storage=""Zboží/Nářadí"" internet=""false"" category=""2"" />
  <Stock id=""12"" code=""S003"" name=""Šroubky"" price=""3"" vat=""third"" storage=""Materiál"" internet=""true"" category=""1"" />
</Pohoda>";

        /// <summary>
        /// O2 has no items and O3 has no company.
        /// </summary>
        private const string ShopOrders = @"<DATA>
  <ORDER UniqueID=""O1""><NUMBER>2024001</NUMBER><COMPANY>Gama s.r.o.</COMPANY><PAYMENT>CASH</PAYMENT><ITEMS><ITEM><NAME>Pila</NAME><QUANTITY>1</QUANTITY><PRICE>400</PRICE></ITEM></ITEMS></ORDER>
  <ORDER UniqueID=""O2""><NUMBER>2024002</NUMBER><COMPANY>Gama s.r.o.</COMPANY><PAYMENT>CASH</PAYMENT><ITEMS /></ORDER>
  <ORDER UniqueID=""O3""><NUMBER>2024003</NUMBER><PAYMENT>CARD</PAYMENT><ITEMS><ITEM><NAME>Kladivo</NAME><QUANTITY>2</QUANTITY><PRICE>250</PRICE></ITEM></ITEMS></ORDER>
</DATA>";

        private static PohodaConnector NewConnector(Workplace place, out Configuration configuration)
        {
            place.Write(@"Data\Unit.xml", Unit);
            configuration = ConfigurationManager.Load(place.ConfigPath);
            return place.Watch(new PohodaConnector(configuration, configuration.DefaultRelationDatabase));
        }

        private static Workplace NewWorkplace()
        {
            return new Workplace("PohodaConnector", @"stubs/pohoda/bin/Pohoda.exe", "Pohoda");
        }

        [Fact]
        public void ImportAsksPohodaForStockAndCategoriesAndKeepsTheirIDs()
        {
            Workplace place = NewWorkplace();
            Configuration configuration;
            PohodaConnector connector = NewConnector(place, out configuration);
            // A preference set on the loaded configuration before the run takes effect.
            configuration.GetPreferenceWraper<PohodaPreferenceWraper>().ProductImportRequestType = ProductImportRequestTypes.Internet;
            connector.ImportProduct = Mode.All;

            connector.ExecuteImport();

            Assert.Empty(place.Failed);
            Assert.Equal(States.Success, place.Completed.Single(e => e.ActionIdentifier == ActionsIdentifier.Import).State);
            // The stock request asked for the internet items only; each product sits in its category's level with the
            // shop's VAT rate its rate type is mapped to; an item of a rate type without a mapping fails alone.
            XElement[] products = XDocument.Load(place[@"Import\Target\Products.xml"]).Descendants("PRODUCT").ToArray();
            Assert.Equal(new[] { "K001" }, products.Select(p => (string)p.Element("CODE")));
            Assert.Equal("Snížená", (string)products[0].Element("VAT"));
            Assert.Equal("Failed", (string)place.LogProtocol.Descendants("TransferRecord").Single(r => (string)r.Attribute("Name") == "S003").Attribute("TransferState"));
            XElement[] levels = XDocument.Load(place[@"Import\Target\Levels.xml"]).Descendants("LEVEL").ToArray();
            XElement hand = levels.Single(l => (string)l.Element("NAME") == "Ruční nářadí");
            // The product points to its level by the shop's UniqueID, not by the program's
            // category id.
            Assert.Equal((string)hand.Attribute("UniqueID"), (string)products[0].Element("LEVELS").Element("LEVEL").Element("ID"));
            Assert.Equal((string)levels.Single(l => (string)l.Element("NAME") == "Nářadí").Attribute("UniqueID"), (string)hand.Element("PARENT"));
            // A relation is stored as shop ID = program id.
            Assert.Contains((string)products[0].Attribute("UniqueID") + "=10", place.Relations("PohodaConnector", "Products"));
            Assert.Contains((string)hand.Attribute("UniqueID") + "=2", place.Relations("PohodaConnector", "Levels"));
            // The stock request carries the unit's ico.
            Assert.Contains("ico=\"12345678\"", File.ReadAllText(Path.Combine(place.LogFolder, "Temp", "Stock.xml")));
            // The ini points input_xml at the requests folder.
            Assert.Contains("input_xml=\"" + place[@"Import/Requests"] + "\"", File.ReadAllText(Path.Combine(place.LogFolder, "Temp", "Pohoda.ini")));
        }

        [Fact]
        public void ExportSendsOrdersAndStoresTheIDsPohodaGaveThem()
        {
            Workplace place = NewWorkplace();
            Configuration configuration;
            PohodaConnector connector = NewConnector(place, out configuration);
            place.Write(@"Export\Source\Orders.xml", ShopOrders);
            connector.ExportOrder = Mode.All;

            connector.ExecuteExport();

            // One order refused (no items) makes the whole export an error; the others got POHODA's IDs.
            Assert.Empty(place.Failed);
            Assert.Equal(States.Error, place.Completed.Single(e => e.ActionIdentifier == ActionsIdentifier.Export).State);
            // IDs are given in order to the accepted orders only: O1 gets 1 and O3 gets 2, while
            // O2 gets none.
            Assert.Equal(new[] { "O1=1", "O3=2" }, place.Relations("PohodaConnector", "Orders"));
            XElement[] records = place.LogProtocol.Descendants("TransferRecord").ToArray();
            // O3 has no company, ends WithErrors, and still gets an ID.
            Assert.Equal(new[] { "Success", "Failed", "WithErrors" }, records.Select(r => (string)r.Attribute("TransferState")));
            // The message is prefixed with a code and " : ".
            Assert.Equal("601 : Doklad 2024002 neobsahuje žádnou položku.", (string)records[1].Attribute("Message"));
            // Only accepted orders reach the unit's data.
            Assert.Equal(new[] { "2024001", "2024003" }, XDocument.Load(place[@"Data\Unit.xml"]).Root.Elements("Order").Select(o => (string)o.Attribute("number")));
            Assert.True(File.Exists(Path.Combine(place.LogFolder, "Temp", "Orders.xml")));
            // The requests folder is emptied after the run.
            Assert.Empty(Directory.GetFiles(place[@"Export\Requests"]));
        }

        [Fact]
        public void FailedLoginStopsTheImport()
        {
            Workplace place = NewWorkplace();
            Configuration configuration;
            PohodaConnector connector = NewConnector(place, out configuration);
            // A wrong value in the third binding parameter makes the login fail.
            configuration.Channels.Import.Binding.Parameters[2].Value = "wrong";
            connector.ImportProduct = Mode.All;

            connector.ExecuteImport();

            ExecutedFailEventArgs failed = place.Failed.Single();
            Assert.Equal(ActionsIdentifier.DataProviderSelectData, failed.ActionIdentifier);
            Assert.Equal("Nepodařilo se přihlásit do databáze uživatelem admin.", failed.Message);
            // The failure stops the run before any import step completes or a target file is
            // written.
            Assert.Empty(place.Completed);
            Assert.False(File.Exists(place[@"Import\Target\Products.xml"]));
            Assert.False(File.Exists(place[@"Program\Log\xml_err.xml"]));
            // The log protocol records the failure with a login prefix.
            Assert.Contains(place.LogProtocol.Descendants("Text"), t => t.Value == "Chyba při přihlášení : " + failed.Message);
        }

        [Fact]
        public void PackForAnotherUnitIsAnError()
        {
            Workplace place = NewWorkplace();
            Configuration configuration;
            PohodaConnector connector = NewConnector(place, out configuration);
            // A different Ico makes the program refuse the pack. This ends the export in the Error
            // state, not as a failure event, and no relations are stored.
            configuration.PreferenceWraper.SavePreference("Ico", "87654321");
            place.Write(@"Export\Source\Orders.xml", ShopOrders);
            connector.ExportOrder = Mode.All;

            connector.ExecuteExport();

            Assert.Equal(States.Error, place.Completed.Single(e => e.ActionIdentifier == ActionsIdentifier.Export).State);
            Assert.Empty(place.Relations("PohodaConnector", "Orders"));
            Assert.Contains(place.LogProtocol.Descendants("Text"), t => t.Value.Contains("Tento balíček není určen pro tuto jednotku."));
        }
    }
}
