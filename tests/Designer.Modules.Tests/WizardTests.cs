using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.LayoutModule;
using Quaretix.ValleTra.Misc.Configuration;
using Xunit;

namespace Designer.Tests
{
    /// <summary>
    /// The data store wizard of a first start without a data store, and the first-run wizard module.
    /// </summary>
    public class WizardTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        public WizardTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
            Host.AddAdmin(core);
            // A language is created only when the store has none, so instances after the first
            // reuse it.
            if (core.GetLanguages().Count == 0)
            {
                Language czech = new Language(core);
                czech.Name = "Čeština";
                czech.IsDefault = true;
                czech.Save();
            }
        }

        /// <summary>
        /// An installed layout whose config names no data store.
        /// </summary>
        private string LayoutWithoutDataStore()
        {
            string root = Host.Layout(server);
            // The data store scripts are copied into the layout's database folder.
            Directory.CreateDirectory(Path.Combine(root, "database"));
            foreach (string script in Directory.GetFiles(Path.Combine(SqlServerFixture.RepoRoot(), "dist", "database")))
                File.Copy(script, Path.Combine(root, "database", Path.GetFileName(script)));
            ConfigManager config = new ConfigManager();
            config.LoadConfig(Path.Combine(root, "Config", "config.xml"));
            // With both sections deleted, the config names no data store.
            config.DeleteSection("Shop.DatabaseLayer.Config");
            config.DeleteSection("Shop.DatabaseLayer.ConnectionString.0");
            config.SaveConfig(Path.Combine(root, "Config", "config.xml"));
            return root;
        }

        /// <summary>
        /// Leaves the welcome page (a new data store, or an existing one) and gives the server the
        /// search found nothing of.
        /// </summary>
        private static Control ChooseServer(Form wizard, bool existing, string server)
        {
            if (existing)
                Host.All(wizard).OfType<RadioButton>().Single(r => r.Name == "rbAddWarehouse").Checked = true;
            // The same button moves on from each page.
            Ui.Click(wizard, "#1665");
            Control servers = Host.All(wizard).Single(c => c.GetType().Name == "WizardPage1");
            Assert.True(servers.Visible);
            // The server search found nothing, so the server is typed in.
            Assert.Empty(servers.Controls.OfType<ComboBox>().Single().Items);
            servers.Controls.OfType<ComboBox>().Single().Text = server;
            // The order of the text boxes on the page matters: the last one gets "sa" and the
            // first gets "x".
            servers.Controls.OfType<TextBox>().Last().Text = "sa";
            servers.Controls.OfType<TextBox>().First().Text = "x";
            Ui.Click(wizard, "#1665");
            // After moving on, the data store page must be the visible one.
            return Host.All(wizard).Single(c => c.GetType().Name == "WizardPageDataStore" && c.Visible);
        }

        [Fact]
        public void WithoutADataStoreTheWizardCreatesOneAndTheNextStartGoesStraightIn()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(SqlServerFixture.RepoRoot(), "stubs", "sqlserver", "bin", "SqlServerStandIn.exe"), port, file));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process empty = Process.Start(start))
            {
                empty.StandardOutput.ReadLine();
                string root = LayoutWithoutDataStore();
                // The timer is set up before the start, because the start shows the wizard modally
                // and blocks until it closes.
                Ui.When(f => f is Wizard, wizard =>
                {
                    Control store = ChooseServer(wizard, false, "127.0.0.1," + port);
                    store.Controls.OfType<TextBox>().Last().Text = "shop";
                    Ui.Click(wizard, "#1665");
                });
                MainForm form = Host.Start(root);
                Assert.True(form.Infrastructure.Session.IDAccount > 0);
                form.Close();

                ConfigManager config = new ConfigManager();
                config.LoadConfig(Path.Combine(root, "Config", "config.xml"));
                Assert.Equal("1", config.ReadValue("Shop.DatabaseLayer.Config", "CSCount"));
                Assert.Equal("127.0.0.1," + port, config.ReadValue("Shop.DatabaseLayer.ConnectionString.0", "SQLSERVER"));
                bool wizardShown = false;
                // Disposing the timer at the end keeps it from acting on a wizard opened later.
                using (Ui.When(f => f is Wizard, wizard => { wizardShown = true; wizard.Close(); }))
                    Host.Start(root).Close();
                Assert.False(wizardShown);
                // The process is killed before its file is deleted.
                empty.Kill();
            }
            File.Delete(file);
        }

        [Fact]
        public void ADataStoreThatCannotBeCreatedIsReportedAndACancelledWizardStartsNothing()
        {
            string message = null;
            Ui.When(f => f is Wizard, wizard =>
            {
                // The fixture's own server is given, where creating the store fails with "already
                // exists".
                Control store = ChooseServer(wizard, false, new System.Data.SqlClient.SqlConnectionStringBuilder(server.ConnectionString).DataSource);
                Ui.When(f => f.GetType().Name == "DropShadowForm", dialog => { message = dialog.Controls.OfType<AVHTMLLabel>().Single().Text; dialog.Close(); });
                Ui.Click(wizard, "#1665");
                // After the failure, the wizard stays on the data store page.
                Assert.True(store.Visible);
                Ui.Click(wizard, "#1664");
            });
            // A cancelled wizard leaves CreateMainForm returning null.
            Assert.Null(Program.CreateMainForm(LayoutWithoutDataStore()));
            Assert.Contains("already exists", message);
        }

        [Fact]
        public void TheStartPageKeepsTheShopNameLanguageAndAddressesRefusingAMalformedOne()
        {
            string root = Host.Layout(server, "WizardModule.dll");
            string refusal = null;
            Ui.When(f => f.GetType().Name == "DefaultWizard", wizard =>
            {
                Func<string, AVLabeledEdit> field = name => Host.All(wizard).OfType<AVLabeledEdit>().Single(e => e.Name == name);
                field("tbShopName").Text = "Můj obchod";
                field("txMerchantReceiver").Text = "orders@shop.example";
                // The sender "shop@" is malformed. The first Next refuses it and stays on the
                // page.
                field("txMerchantSender").Text = "shop@";
                // This handles the dialog opened by the "…" button and picks its first language.
                Ui.When(f => f.GetType().Name == "ProfileSupportedLanguages", dialog =>
                {
                    dialog.Controls.OfType<ComboBox>().Single().SelectedIndex = 0;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                Ui.Click(wizard, "…");
                Assert.Equal("Čeština", field("leDefaultLanguage").Text);
                // With this checked, the next start skips the wizard, as checked at the end.
                Host.All(wizard).OfType<CheckBox>().Single(c => c.Name == "cbDontShowAgain").Checked = true;

                Ui.When(f => f.GetType().Name == "DropShadowForm", dialog => { refusal = dialog.Controls.OfType<AVHTMLLabel>().Single().Text; dialog.Close(); });
                Ui.Click(wizard, "Další >");
                Assert.True(field("txMerchantSender").Visible);
                field("txMerchantSender").Text = "shop@shop.example";
                Ui.Click(wizard, "Další >");
                Ui.Click(wizard, "Dokončit");
            });
            Host.Start(root).Close();
            Assert.Equal("#3806", refusal);

            BusinessCore saved = server.NewCore();
            // Texts are read for the first language, the one the wizard made default.
            saved.ActiveLanguage = saved.GetLanguages()[0];
            Profile profile = (Profile)saved.ActiveProfile;
            Assert.Equal("Můj obchod", new UserText(saved, "ShopName").AllUserLanguageTexts.GetByProfileAndLang(profile, saved.ActiveLanguage).Text);
            Assert.Equal(saved.ActiveLanguage.IDLanguage, profile.ProfileLanguages.FindDefaultInProfile().IDLanguage);
            // The layout module is built only to read the MailBasic tag from the saved core.
            Tag mail = new Quaretix.ValleTra.LayoutModule.LayoutModule(null, null, null, saved).GetTag("MailBasic");
            Assert.Equal(new object[] { "orders@shop.example", "shop@shop.example" }, new[] { mail.GetTagValue("RecipientAddress"), mail.GetTagValue("SenderAddress") });

            bool wizardShown = false;
            using (Ui.When(f => f.GetType().Name == "DefaultWizard", wizard => { wizardShown = true; wizard.Close(); }))
                Host.Start(root).Close();
            Assert.False(wizardShown);
        }
    }
}
