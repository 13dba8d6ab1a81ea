using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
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
        private readonly string place = Path.Combine(Path.GetTempPath(), "cm-" + System.Guid.NewGuid().ToString("N"));

        public ConnectorModuleTests(SqlServerFixture server)
        {
            this.server = server;
        }

        /// <summary>The connector's installed configuration with its root at the folder (see DataConnectors.Tests' Workplace).</summary>
        private string Install(string connector, string program)
        {
            string root = Path.Combine(place, connector);
            foreach (string folder in new[] { "Program", "Data", "Stylesheets", "Import/Target", "Import/Backup", "Import/Source", "Export/Source", "Export/Target" })
                Directory.CreateDirectory(Path.Combine(root, folder));
            File.Copy(Path.Combine(SqlServerFixture.RepoRoot(), program), Path.Combine(root, "Program", Path.GetFileName(program)));
            string bin = Path.GetDirectoryName(typeof(ConnectorModuleTests).Assembly.Location);
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Stylesheets", connector.Replace("Connector", ""))))
                File.Copy(file, Path.Combine(root, "Stylesheets", Path.GetFileName(file)));
            string installed = Path.Combine(SqlServerFixture.RepoRoot(), "dist", "Bin", connector + ".config.xml");
            File.WriteAllText(Path.Combine(bin, connector + ".config.xml"), File.ReadAllText(installed).Replace(@"C:\ValleTra\" + connector, root).Replace('\\', '/'));
            return root;
        }

        private static Control OpenModule(MainForm form, int itemID)
        {
            TreeView tree = Ui.Find<TreeView>(form, t => true);
            List<TreeNode> nodes = new List<TreeNode>();
            for (int i = 0; i < tree.Nodes.Count; i++)
            {
                nodes.Add(tree.Nodes[i]);
                nodes.AddRange(tree.Nodes[i].Nodes.Cast<TreeNode>());
            }
            tree.SelectedNode = nodes.Single(n => n.Tag is TreeItemInfo && ((TreeItemInfo)n.Tag).ItemID == itemID);
            Application.DoEvents();
            return Ui.Find<Control>(form, c => c.GetType().Name == "ModuleControl" && c.Visible);
        }

        /// <summary>Opens the wizard by the screen's button and gives the texts of its result page.</summary>
        private static List<string> RunWizard(Control screen, string button)
        {
            List<string> texts = null;
            using (Ui.OnWindow("ExchangeWizard", wizard =>
            {
                Timer poll = new Timer { Interval = 100 };
                poll.Tick += delegate
                {
                    ActionResult result = Host.All(wizard).OfType<ActionResult>().FirstOrDefault(r => r.Visible);
                    if (result == null || !Host.All(result).Any(c => c.Text.StartsWith("#38")))
                        return;
                    poll.Stop();
                    texts = Host.All(result).Select(c => c.Text).ToList();
                    wizard.Close();
                };
                poll.Start();
            }))
                Ui.Find<Button>(screen, b => b.Text == button).PerformClick();
            return texts;
        }

        private BusinessCore NewShop()
        {
            BusinessCore core = server.NewCore();
            Host.AddAdmin(core);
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

        [Fact]
        public void TheMoneyWizardImportsMoneysFirmsAndExportsTheAccountsWithTheResultPage()
        {
            BusinessCore core = NewShop();
            string money = Install("MoneyConnector", "stubs/money/bin/MoneyS3.exe");
            File.WriteAllText(Path.Combine(money, "Data", "Agenda.xml"), "<Agenda><SeznamFirem>"
                + "<Firma><ID>1</ID><GUID/><Nazev>Alfa s.r.o.</Nazev><Adresa><Stat>Česká republika</Stat></Adresa></Firma>"
                + "<Firma><ID>2</ID><GUID/><Nazev>Beta a.s.</Nazev><Adresa><Stat>Slovensko</Stat></Adresa></Firma></SeznamFirem></Agenda>");
            MainForm form = Host.Start(Host.Layout(server, "MoneyConnectorModule.dll"));
            SqlSettingsProvider.SQLConfig = form.Infrastructure.SQLConfig;
            MoneyConnectorManagerSettings settings = new MoneyConnectorManagerSettings();
            settings.ImportAccounts = true;
            settings.ExportAccounts = true;
            settings.VatRateMapping = new List<string>();
            settings.Save();
            Assert.Empty(new MoneyConnectorManagerSettings().VatRateMapping);
            Control screen = OpenModule(form, 100502);

            List<string> import = RunWizard(screen, "#3928");
            Assert.Contains("#3850", import);
            Assert.Contains("Import #1225 : 2/2 ", import);
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM [DataConnectorRelationDatabase] [R] INNER JOIN [ISObject] [O] ON [O].[strUniqueID] = [R].[ValleTraID] WHERE [R].[ConnectorName] = N'MoneyConnector'"));
            Assert.NotNull(Scalar("SELECT [intIDAccount] FROM [Account] WHERE [strUsername] = N'Beta a.s.'"));

            // Money's firms need a country: every account gets a contact address.
            foreach (int account in new[] { 1, 2, 3 })
            {
                core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [Address] ([strState]) VALUES (N'CZ') INSERT INTO [Subject] ([intIDContactAddress]) VALUES (SCOPE_IDENTITY())");
                core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [Account] SET [intIDSubject] = (SELECT MAX([intIDSubject]) FROM [Subject]) WHERE [intIDAccount] = @id", new SqlParameter("@id", account));
            }
            List<string> export = RunWizard(screen, "#3929");
            Assert.Contains("#3850", export);
            Assert.Contains("Export #1225 : 3/3 ", export);
            Assert.Contains("admin", XDocument.Load(Path.Combine(money, "Data", "Agenda.xml")).Descendants("Nazev").Select(n => n.Value));
            Assert.NotNull(Scalar("SELECT [strValue] FROM [SVR_GARBAGE] WHERE [strKey] = N'ES_EXPORT_ACCOUNT'"));
            form.Close();
        }
    
        [Fact]
        public void ThePohodaSettingsPagesKeepTheirSettingsAndTheConvertWizardMovesTheRelationsIntoTheShop()
        {
            NewShop();
            Install("PohodaConnector", "stubs/pohoda/bin/Pohoda.exe");
            string bin = Path.GetDirectoryName(typeof(ConnectorModuleTests).Assembly.Location);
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
                saved = wizard.CurrentPage.ValidAndSave();
                wizard.Close();
            }))
                Ui.Find<Button>(screen, b => b.Text == "#3955").PerformClick();
            Assert.True(saved);
            Assert.Equal("True", form.Infrastructure.SQLConfig.ReadString("Modules.EconomicsSystems.PohodaConnectorModule", "ExportOrders"));
            Assert.Equal("True", form.Infrastructure.SQLConfig.ReadString("Modules.EconomicsSystems.PohodaConnectorModule", "WithAlreadyExportedOrders"));
            Assert.Contains("OrderDateTimeIgnoreTo", File.ReadAllText(Path.Combine(bin, "PohodaConnector.config.xml")));
            // The connector reads the settings of the page as its preferences.
            Assert.True(Quaretix.ValleTra.DataConnectors.Configurations.ConfigurationManager.Load(Path.Combine(bin, "PohodaConnector.config.xml")).PreferenceWraper.WithAlreadyExportedOrders);

            string confirm = null;
            using (Ui.OnWindow("DataConvertorForm", window =>
            {
                DefaultWizard wizard = (DefaultWizard)window;
                wizard.MoveToNextStep();
                confirm = wizard.CurrentPage.PageKey;
                wizard.Close();
            }))
                Ui.Find<Button>(screen, b => b.Text == "#3730").PerformClick();
            Assert.Equal("ConfirmPageControl", confirm);
            Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [DataConnectorRelationDatabase] WHERE [ConnectorName] = N'PohodaConnector'"));
            Assert.NotNull(Scalar("SELECT [Updated] FROM [DataConnectorRelationDatabase] WHERE [ValleTraID] = N'kladivo'"));
            Assert.Empty(XDocument.Load(Path.Combine(bin, "PohodaConnector.relations.xml")).Descendants("Record"));
            form.Close();
        }
    }
}
