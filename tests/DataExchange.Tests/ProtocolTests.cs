using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Core.Tests;
using Designer.Tests;
using Quaretix.ValleTra.DataExchange;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Misc.Configuration;
using Xunit;

namespace DataExchange.Tests
{
    /// <summary>
    /// An exchange run in its control (reading a data file into the shop) and its protocol in the
    /// protocol window: shown, saved, sent to the shop's server.
    /// </summary>
    public class ProtocolTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;

        public ProtocolTests(SqlServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void TheRunsProtocolIsShownSavedAndSent()
        {
            Host.AddAdmin(server.NewCore());
            string root = Host.Layout(server);
            string dir = Path.Combine(root, "data");
            Directory.CreateDirectory(dir);
            // import.xml maps COMPANY onto Username, so this row becomes the account "Gama" with
            // the unique ID "gama-1" checked below.
            File.WriteAllText(Path.Combine(dir, "Customers.xml"), "<DATA Mode=\"all\"><ACCOUNT UniqueID=\"gama-1\"><COMPANY>Gama</COMPANY></ACCOUNT></DATA>");
            File.WriteAllText(Path.Combine(dir, "import.xml"), "<EXCHANGE><Customers ISOBJECTTYPE=\"ACCOUNT\" Property=\"ACCOUNT\"><COMPANY Property=\"Username\"/></Customers></EXCHANGE>");
            LanguageManager languages = new LanguageManager();
            languages.LanguageDirectory = Path.Combine(root, "Languages");
            languages.LoadLanguages();
            languages.SelectLanguage(languages.AvailableLanguages[0].LanguageCode);
            // The language manager is static and must be set before the control is created and
            // initialised.
            ExchangeClientControl.InstanceInfo.LangManager = languages;
            using (ShopWeb web = new ShopWeb(string.Empty))
            using (Form host = new Form())
            {
                ConfigManager config = new ConfigManager();
                config.LoadConfig(Path.Combine(root, "Config", "config.xml"));
                config.WriteValue("Shop.Connection.0", "WWWAddress", web.Address.Substring("http://".Length));
                config.SaveConfig(Path.Combine(root, "Config", "config.xml"));
                ExchangeClientControl control = new ExchangeClientControl();
                host.Controls.Add(control);
                host.Show();
                control.InitCore(Path.Combine(root, @"Config\config.xml"), 1, "0");
                control.ExchangeMethod = EnumExchangeMethod.Import;
                control.ImportXmlSchema = Path.Combine(dir, "import.xml");
                control.InputDir = dir;
                control.ProtocolPath = Path.Combine(dir, "protocol.xml");
                ResultData result = null;
                // RunActionAsync returns at once. The result arrives only through this handler, so
                // subscribe before running and then wait for it.
                control.OnCompletedAction += r => result = r;
                control.RunActionAsync();
                Ui.WaitFor(() => result != null);

                Assert.Equal(EnumFinishState.SUCCESS, result.Result);
                Assert.Equal("gama-1", server.NewCore().DBEngineMod.ExecuteScalar(CommandType.Text,
                    "SELECT [O].[strUniqueID] FROM [Account] [A] INNER JOIN [ISObject] [O] ON [O].[intIDISObject] = [A].[intIDISObject] WHERE [A].[strUsername] = N'Gama'"));

                ProtocolForm form = new ProtocolForm();
                form.ProtocolFile = control.ProtocolPath;
                form.Show();
                Application.DoEvents();
                Assert.Contains("<Step Name=\"Customers\" Count=\"1\" />", Ui.Find<TextBox>(form, t => true).Text);

                string saved = Path.Combine(dir, "saved.xml");
                // Mono's save dialog: its file name box and its Save button.
                using (Ui.OnWindow("DialogForm", dialog =>
                {
                    Ui.Find<ComboBox>(dialog, c => c.Text == "protocol.xml").Text = saved;
                    Ui.Find<Button>(dialog, b => b.Text == "Save").PerformClick();
                }))
                    Ui.Find<Button>(form, b => b.Text == "#2415").PerformClick();
                Assert.True(File.Exists(saved));

                Ui.Find<Button>(form, b => b.Text == "#2416").PerformClick();
                Ui.WaitFor(() => web.Printed.Contains("Protocol protocol.xml Protocol SUCCESS"));
                Assert.False(form.Visible);
            }
        }
    }
}
