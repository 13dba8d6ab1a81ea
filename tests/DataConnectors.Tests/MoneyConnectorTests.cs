using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.MoneyConnectors;
using Xunit;

namespace DataConnectors.Tests
{
    /// <summary>
    /// The Money S3 connector with the Money stand-in (stubs/money) as its program.
    /// </summary>
    public class MoneyConnectorTests
    {
        /// <summary>
        /// Two firms with different countries. The order points to the second firm by ID and GUID.
        /// </summary>
        private const string Agenda = @"<Agenda>
  <SeznamFirem>
    <Firma><ID>1</ID><GUID>g-alfa</GUID><Nazev>Alfa s.r.o.</Nazev><Adresa><Ulice>Dlouhá 1</Ulice><Misto>Praha</Misto><PSC>11000</PSC><Stat>Česká republika</Stat></Adresa><Email>alfa@example.com</Email></Firma>
    <Firma><ID>2</ID><GUID>g-beta</GUID><Nazev>Beta a.s.</Nazev><Adresa><Ulice>Krátká 2</Ulice><Misto>Bratislava</Misto><PSC>81101</PSC><Stat>Slovensko</Stat></Adresa></Firma>
  </SeznamFirem>
  <SeznamObjPrij>
    <ObjPrij><ID>3</ID><Doklad>OP001</Doklad><Datum>2024-03-01</Datum><DodOdb><ID>2</ID><GUID>g-beta</GUID></DodOdb><PlatbaTyp>hotově</PlatbaTyp><Polozky><Polozka><Popis>Kladivo</Popis><PocetMJ>2</PocetMJ><Cena>250</Cena></Polozka></Polozky></ObjPrij>
  </SeznamObjPrij>
</Agenda>";

        private static Workplace NewWorkplace()
        {
            return new Workplace("MoneyConnector", @"stubs/money/bin/MoneyS3.exe", "Money");
        }

        private static MoneyConnector NewConnector(Workplace place)
        {
            Configuration configuration = ConfigurationManager.Load(place.ConfigPath);
            return place.Watch(new MoneyConnector(configuration, configuration.DefaultRelationDatabase));
        }

        [Fact]
        public void ImportBringsMoneysFirmsAndOrdersWithTheirRelations()
        {
            Workplace place = NewWorkplace();
            place.Write(@"Data\Agenda.xml", Agenda);
            MoneyConnector connector = NewConnector(place);
            connector.ImportCustomer = Mode.All;
            connector.ImportOrder = Mode.All;

            connector.ExecuteImport();

            Assert.Empty(place.Failed);
            Assert.Equal(States.Success, place.Completed.Last(e => e.ActionIdentifier == ActionsIdentifier.Import).State);
            XDocument customers = XDocument.Load(place[@"Import\Target\Customers.xml"]);
            Assert.Equal("change", (string)customers.Root.Attribute("Mode"));
            // Country names are mapped to codes, in firm order.
            Assert.Equal(new[] { "CZ", "SK" }, customers.Descendants("COUNTRY").Select(c => c.Value));
            string beta = (string)customers.Descendants("ACCOUNT").Single(a => (string)a.Element("COMPANY") == "Beta a.s.").Attribute("UniqueID");
            // The order's customer is the firm's ValleTra ID; the relations are saved beside the configuration.
            XElement order = XDocument.Load(place[@"Import\Target\Orders.xml"]).Descendants("ORDER").Single();
            Assert.Equal(beta, (string)order.Element("ACCOUNT"));
            // The order's payment type is mapped to CASH.
            Assert.Equal("CASH", (string)order.Element("PAYMENT"));
            // A relation is stored as shop ID = program GUID.
            Assert.Contains(beta + "=g-beta", place.Relations("MoneyConnector", "Customers"));
            Assert.Single(place.Relations("MoneyConnector", "Orders"));
            // The log protocol lists the transfer tables; the sources and their stylesheets are backed up.
            XElement table = place.LogProtocol.Descendants("TransferRecordTable").Single(t => (string)t.Attribute("TableName") == "Customers");
            // Both firms passed, so Count is 2 and Unsuccess is 0.
            Assert.Equal("2", (string)table.Attribute("Count"));
            Assert.Equal("0", (string)table.Attribute("Unsuccess"));
            Assert.True(File.Exists(Path.Combine(place.LogFolder, "SourceFiles", "Orders.xml")));
            Assert.True(File.Exists(Path.Combine(place.LogFolder, "StyleSheet", "ImportOrders.xslt")));
            // One backup is made per imported source.
            Assert.Equal(2, Directory.GetFiles(place[@"Import\Backup"], "*.bak").Length);
        }
    
        [Fact]
        public void ASecondRunReportsOnceInItsOwnLogFolder()
        {
            Workplace place = NewWorkplace();
            place.Write(@"Data\Agenda.xml", Agenda);
            MoneyConnector connector = NewConnector(place);
            connector.ImportCustomer = Mode.All;
            connector.ExecuteImport();
            // The pause of more than a second keeps the two runs' log folders apart.
            System.Threading.Thread.Sleep(1100);
            connector.ExecuteImport();

            Assert.Equal(2, place.Completed.Count(e => e.ActionIdentifier == ActionsIdentifier.Import));
            string[] runs = Directory.GetDirectories(place["Log"]);
            Assert.Equal(2, runs.Length);
            Assert.All(runs, run => Assert.True(File.Exists(Path.Combine(run, "LogProtocol.xml"))));
            // The second import adds no relations: two firms still give two entries.
            Assert.Equal(2, place.Relations("MoneyConnector", "Customers").Count);
        }

        /// <summary>
        /// A2 has an empty company name and A3 a country with no mapping.
        /// </summary>
        private const string ShopCustomers = @"<DATA>
  <ACCOUNT UniqueID=""A1""><COMPANY>Gama s.r.o.</COMPANY><EMAIL>gama@example.com</EMAIL><STREET>Nová 3</STREET><CITY>Brno</CITY><ZIP>60200</ZIP><COUNTRY>CZ</COUNTRY></ACCOUNT>
  <ACCOUNT UniqueID=""A2""><COMPANY></COMPANY><COUNTRY>SK</COUNTRY></ACCOUNT>
  <ACCOUNT UniqueID=""A3""><COMPANY>Delta GmbH</COMPANY><COUNTRY>DE</COUNTRY></ACCOUNT>
</DATA>";

        /// <summary>
        /// O1 has postage, O2 no items, and O3 points to an account that is not in the customers
        /// file.
        /// </summary>
        private const string ShopOrders = @"<DATA>
  <ORDER UniqueID=""O1""><NUMBER>2024001</NUMBER><ACCOUNT>A1</ACCOUNT><PAYMENT>CASH</PAYMENT><POSTAGE>99</POSTAGE><ITEMS><ITEM><NAME>Pila</NAME><QUANTITY>1</QUANTITY><PRICE>400</PRICE></ITEM></ITEMS></ORDER>
  <ORDER UniqueID=""O2""><NUMBER>2024002</NUMBER><ACCOUNT>A1</ACCOUNT><PAYMENT>CARD</PAYMENT><ITEMS /></ORDER>
  <ORDER UniqueID=""O3""><NUMBER>2024003</NUMBER><ACCOUNT>A9</ACCOUNT><PAYMENT>CASH</PAYMENT><ITEMS><ITEM><NAME>Pila</NAME><QUANTITY>1</QUANTITY><PRICE>400</PRICE></ITEM></ITEMS></ORDER>
</DATA>";

        private static MoneyConnector NewExport(Workplace place)
        {
            place.Write(@"Export\Source\Customers.xml", ShopCustomers);
            place.Write(@"Export\Source\Orders.xml", ShopOrders);
            MoneyConnector connector = NewConnector(place);
            connector.ExportCustomer = Mode.All;
            connector.ExportOrder = Mode.All;
            return connector;
        }

        [Fact]
        public void ExportHandsTheShopsDataToMoneyAndLogsEachItemsReport()
        {
            Workplace place = NewWorkplace();
            // Starting from an empty agenda, everything found afterwards came from this export.
            place.Write(@"Data\Agenda.xml", "<Agenda />");
            NewExport(place).ExecuteExport();

            Assert.Empty(place.Failed);
            Assert.Equal(States.Success, place.Completed.Single(e => e.ActionIdentifier == ActionsIdentifier.Export).State);
            // Money took what it could; its report of each item reached the log protocol.
            XDocument agenda = XDocument.Load(place[@"Data\Agenda.xml"]);
            XElement firm = agenda.Descendants("Firma").Single();
            Assert.Equal("gama@example.com", (string)firm.Element("Email"));
            // Postage becomes a second line after the ordered item.
            Assert.Equal(new[] { "Pila", "Doprava" }, agenda.Descendants("ObjPrij").Single().Descendants("Popis").Select(p => p.Value));
            XElement[] records = place.LogProtocol.Descendants("TransferRecord").ToArray();
            Assert.Equal("Success", (string)records.Single(r => (string)r.Attribute("ValleTraID") == "A1").Attribute("TransferState"));
            Assert.Equal("Firma nemá vyplněný název.", (string)records.Single(r => (string)r.Attribute("ValleTraID") == "A2").Attribute("Message"));
            // A country without a mapping fails that account alone; Money never sees it.
            XElement delta = records.Single(r => (string)r.Attribute("ValleTraID") == "A3");
            Assert.Equal("Failed COUNTRY DE", (string)delta.Attribute("TransferState") + " " + (string)delta.Attribute("Message"));
            Assert.DoesNotContain("Delta GmbH", agenda.Descendants("Nazev").Select(n => n.Value));
            Assert.Equal("Doklad 2024002 nemá žádné položky.", (string)records.Single(r => (string)r.Attribute("Name") == "2024002").Attribute("Message"));
            Assert.StartsWith("Odběratel", (string)records.Single(r => (string)r.Attribute("Name") == "2024003").Attribute("Message"));
            // O2 and O3 fail, so Unsuccess is 2.
            Assert.Equal("2", (string)place.LogProtocol.Descendants("TransferRecordTable").Single(t => (string)t.Attribute("TableName") == "Orders").Attribute("Unsuccess"));
            // The Money ID's relation was made in the transform; the status file and the report were backed up and removed.
            Assert.Contains("A1=" + (string)firm.Element("GUID"), place.Relations("MoneyConnector", "Customers"));
            Assert.False(File.Exists(place["Status.txt"]));
            Assert.True(File.Exists(Path.Combine(place.LogFolder, "BackupLog", "Status.txt")));
            Assert.True(File.Exists(Path.Combine(place.LogFolder, "BackupLog", "Orders.xml")));
            // The report file is removed from Reports after being backed up.
            Assert.Empty(Directory.GetFiles(place["Reports"]));
        }

        [Fact]
        public void ExportFailsWhenMoneyExitsWithoutImporting()
        {
            Workplace place = NewWorkplace();
            // No agenda is written, so the program cannot take the data.
            NewExport(place).ExecuteExport();

            // Money found no agenda and left no status file; the data files are still there, so the update failed.
            ExecutedFailEventArgs failed = place.Failed.Single();
            Assert.Equal(ActionsIdentifier.DataProviderUpdateData, failed.ActionIdentifier);
            Assert.Equal("Aplikace Money nenaimportovala požadované datové soubory.", failed.Message);
            Assert.DoesNotContain(place.Completed, e => e.ActionIdentifier == ActionsIdentifier.DataProviderUpdateData || e.ActionIdentifier == ActionsIdentifier.Export);
            Assert.Equal("Failed", place.LogProtocol.Descendants("ResultState").Single().Value);
        }

        [Fact]
        public void MissingConfigurationIsReported()
        {
            // The folder does not exist, so loading fails with an IOException.
            string path = Path.Combine(Path.GetTempPath(), "missing", "MoneyConnector.config.xml");
            DataConnectorConfigurationException ex = Assert.Throws<DataConnectorConfigurationException>(() => new MoneyConnector(path, null));
            // The message is the resource key followed by the path.
            Assert.Equal("DataConnectorConfigurationExceptionLoadFail " + path, ex.Message);
            Assert.IsAssignableFrom<IOException>(ex.InnerException);
        }
    }
}
