/*
 * The tests drive the designer's codebook container from end to end: each seeds business objects
 * through the BusinessCore made per test, lays out and starts a MainForm with Host, selects a tree
 * node to bring up a codebook grid, and checks both the grid cells and the database rows read by
 * direct SQL. Modal calls such as DeleteItem return only because a WinForms timer polls for open
 * message boxes and clicks their buttons. The constructor makes sure a language exists and is
 * active, which Named needs for its language attributes. The fixture's database is shared by the
 * tests of the class, so grid checks mostly use Contains rather than exact lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;
using Xunit;

namespace Designer.Tests
{
    /// <summary>
    /// The codebooks as the designer opens them: the codebook container module's tree nodes, the
    /// grids, the edit forms and the guarded deletes, on the SQL Server stand-in.
    /// </summary>
    public class CodebookTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        /// <summary>
        /// xUnit runs this for every test, so the admin and language set-up must tolerate a
        /// database that already holds them.
        /// </summary>
        public CodebookTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
            Host.AddAdmin(core);
            // A language is created only when none exists, so later runs on the same database add
            // no duplicate.
            if (core.GetLanguages().Count == 0)
            {
                Language czech = new Language(core);
                czech.Name = "Čeština";
                czech.IsDefault = true;
                czech.Save();
            }
            // Index 0 is taken in whatever order GetLanguages returns, so when other languages
            // were saved earlier the active one is not necessarily the one created above.
            core.ActiveLanguage = core.GetLanguages()[0];
        }

        /// <summary>
        /// Selects the tree node with the text and gives the codebook it shows.
        /// </summary>
        private static BaseCodebook Open(MainForm form, string nodeText)
        {
            TreeView tree = Host.All(form).OfType<TreeView>().Single();
            // Single throws when no node or more than one node carries the text, so each node text
            // looked up must be unique in the whole tree.
            tree.ExpandAll();
            tree.SelectedNode = Host.Flatten(tree.Nodes).Single(n => n.Text == nodeText);
            // Pumping the message queue lets the selection handlers run and show the codebook
            // before it is searched for.
            Application.DoEvents();
            // Codebooks opened earlier can remain among the form's controls, so the one that is
            // visible is picked.
            return Host.All(form).OfType<BaseCodebook>().Single(c => c.Visible);
        }

        private static string[] Column(BaseCodebook codebook, int column)
        {
            // Convert.ToString turns a null cell into an empty string, and the trim removes
            // padding, so the texts compare directly with the seeded names.
            return Enumerable.Range(0, codebook.DataGrid.RowCount).Select(r => Convert.ToString(codebook.DataGrid.Rows[r].Cells[column].Value).Trim()).ToArray();
        }

        private static MasterEditForm EditForm()
        {
            // The form opened by AddItem or EditItem appears only after queued messages are
            // handled; exactly one visible edit form must exist.
            Application.DoEvents();
            return Application.OpenForms.OfType<MasterEditForm>().Single(f => f.Visible);
        }

        private static TextBox Field(Form form, int index)
        {
            // Text boxes are counted in the order Host.All yields them, so the tests depend on
            // that order (0 is the name field on the manufacturer and VAT forms, 1 the VAT value).
            return Host.All(form).OfType<TextBox>().ElementAt(index);
        }

        /// <summary>
        /// Answers the message boxes that open with the buttons in turn, keeping their texts.
        /// </summary>
        private static Timer Answer(List<string> messages, params string[] buttons)
        {
            // One button name is used per dialog, in the order the dialogs open.
            Queue<string> queue = new Queue<string>(buttons);
            // A dialog still visible right after its click is remembered here so it is not
            // answered a second time.
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 100;
            // A WinForms timer ticks on the UI thread and is served by a modal dialog's own
            // message loop, which is how the dialog opened by the call under test gets answered.
            timer.Tick += delegate
            {
                DropShadowForm dialog = Application.OpenForms.OfType<DropShadowForm>().FirstOrDefault(f => f.Visible && !answered.Contains(f));
                // Once the queue is empty, any further dialog is left open.
                if (dialog == null || queue.Count == 0) return;
                answered.Add(dialog);
                // The label text is recorded before the click, so the list keeps the messages in
                // the order they appeared.
                messages.Add(Host.All(dialog).OfType<AVHTMLLabel>().Single().Text);
                ((Button)dialog.Controls.Find(queue.Dequeue(), true).Single()).PerformClick();
            };
            timer.Start();
            // The caller disposes the timer in a using block, which stops the polling once the
            // modal call has returned.
            return timer;
        }

        private static void Select(BaseCodebook codebook, string text)
        {
            // Clearing first leaves the named row as the only selected one; if the text is
            // missing, IndexOf gives -1 and the row lookup throws.
            codebook.DataGrid.ClearSelection();
            codebook.DataGrid.Rows[Array.IndexOf(Column(codebook, 0), text)].Selected = true;
        }

        private object Scalar(string sql)
        {
            return core.DBEngineMod.ExecuteScalar(CommandType.Text, sql);
        }

        /// <summary>
        /// Gives the item a name in the active language and uses the same text as its TextID, then
        /// saves; returning the item lets seeding calls be nested, as with a property's group.
        /// </summary>
        private T Named<T>(T item, string name) where T : ISObjectBase
        {
            ((LanguageAttrs)item.AddNewLanguageAttrs(core.ActiveLanguage)).Name = name;
            item.ISObject.TextID = name;
            item.Save();
            return item;
        }

        [Fact]
        public void EachCodebookOpensFromItsTreeNodeAndListsItsRows()
        {
            Country country = new Country(core) { Name = "Česko" };
            country.Save();
            Named(new Currency(core) { Symbol = "Kč", RootCurrencyExchangeRate = 1 }, "Koruna");
            Supplier supplier = new Supplier(core) { Name = "Dodavatel" };
            supplier.Save();
            new Manufacturer(core) { Name = "Výrobce" }.Save();
            PriceList priceList = new PriceList(core) { Name = "Ceník", Supplier = supplier };
            priceList.ISObject.TextID = "MOC";
            priceList.Save();
            new VATRate(core) { Description = "Základní", Value = 21 }.Save();
            new AccountGroup(core) { Name = "Velkoobchod" }.Save();
            Named(new PaymentMethod(core) { UsageEnabled = true, PaymentPrice = 30 }, "Dobírka");
            Named(new DeliveryMethod(core) { Price = 99 }, "Pošta");
            PropertyGroup group = Named(new PropertyGroup(core), "Rozměry");
            Named(new Property(core) { Type = (int)PropertyTypes.Int, PropertyGroup = group }, "Šířka");
            Named(new ComponentGroup(core), "Doplňky");

            // Host.Layout prepares a designer root with the codebook container module, and
            // Host.Start opens the main window from it.
            MainForm form = Host.Start(Host.Layout(server, "CodebookContainer.dll"));
            // Each pair is a tree node text and a name seeded above that its grid has to list.
            string[][] expected =
            {
                new[] { "#291", "Čeština" }, new[] { "#275", "Česko" }, new[] { "#300", "Koruna" },
                new[] { "#330", "Dodavatel" }, new[] { "#350", "Výrobce" }, new[] { "#893", "Ceník" },
                new[] { "#390", "Základní" }, new[] { "#410", "Velkoobchod" }, new[] { "#961", "Dobírka" },
                new[] { "#590", "Pošta" }, new[] { "#786", "Rozměry" }, new[] { "#787", "Šířka" }, new[] { "#877", "Doplňky" }
            };
            foreach (string[] node in expected)
                Assert.Contains(node[1], Column(Open(form, node[0]), 0));
            BaseCodebook suppliers = Open(form, "#330");
            // The supplier grid's second column shows the price list's TextID; row 0 is read, so
            // the seeded supplier must be the first row.
            Assert.Equal("MOC", Convert.ToString(suppliers.DataGrid.Rows[0].Cells[1].Value));
            form.Close();
        }

        [Fact]
        public void ARowIsAddedEditedAndDeletedThroughItsEditForm()
        {
            MainForm form = Host.Start(Host.Layout(server, "CodebookContainer.dll"));
            BaseCodebook manufacturers = Open(form, "#350");
            manufacturers.AddItem();
            MasterEditForm add = EditForm();
            Field(add, 0).Text = "Nábytek Novák";
            // The accept button saves the row; the SQL count and the grid are both checked, so the
            // save must reach the database and refresh the grid.
            add.AcceptButton.PerformClick();
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [Manufacturer] WHERE [strName] = N'Nábytek Novák'")));
            Assert.Contains("Nábytek Novák", Column(manufacturers, 0));

            Select(manufacturers, "Nábytek Novák");
            manufacturers.EditItem();
            MasterEditForm edit = EditForm();
            // The edit form is filled from the selected row, so its first field holds the current
            // name.
            Assert.Equal("Nábytek Novák", Field(edit, 0).Text);
            Field(edit, 0).Text = "Nábytek Nováková";
            edit.AcceptButton.PerformClick();
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [Manufacturer] WHERE [strName] = N'Nábytek Nováková'")));

            Select(manufacturers, "Nábytek Nováková");
            List<string> messages = new List<string>();
            using (Answer(messages, "yesButton"))
                manufacturers.DeleteItem();
            Assert.Equal(new[] { "#352" }, messages);
            // The deleted row stays in its table with the ISObject deleted flag set to 1, while
            // the grid no longer lists it.
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT [O].[bitIsDeleted] FROM [ISObject] [O] INNER JOIN [Manufacturer] [M] ON [M].[intIDISObject] = [O].[intIDISObject] WHERE [M].[strName] = N'Nábytek Nováková'")));
            Assert.DoesNotContain("Nábytek Nováková", Column(manufacturers, 0));
            form.Close();
        }

        [Fact]
        public void TheGuardedDeletesRefuse()
        {
            Named(new PaymentMethod(core) { UsageEnabled = true }, "Převodem");
            // Every ISObject of the type number in the UPDATE gets the built-in flag; the payment
            // method's delete is expected to be refused afterwards.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [ISObject] SET [bitBuiltIn] = 1 WHERE [intIDISObjectType] = 11");
            MainForm form = Host.Start(Host.Layout(server, "CodebookContainer.dll"));
            BaseCodebook payments = Open(form, "#961");
            Select(payments, "Převodem");
            List<string> messages = new List<string>();
            // Two answers are queued: yes for the confirmation and OK for the refusal that
            // follows, whose text is the second message.
            using (Answer(messages, "yesButton", "okButton"))
                payments.DeleteItem();
            Assert.Equal("#2947", messages[1]);
            // The refused row is still listed.
            Assert.Contains("Převodem", Column(payments, 0));

            BaseCodebook languages = Open(form, "#291");
            Select(languages, "Čeština");
            messages.Clear();
            // The language delete is refused too: the confirmation and then its own refusal
            // message, the language staying in the grid.
            using (Answer(messages, "yesButton", "okButton"))
                languages.DeleteItem();
            Assert.Equal(new[] { "#293", "#6010" }, messages);
            Assert.Contains("Čeština", Column(languages, 0));
            form.Close();
        }

        [Fact]
        public void TheEditFormRefusesAnEmptyRequiredFieldAndABadNumber()
        {
            MainForm form = Host.Start(Host.Layout(server, "CodebookContainer.dll"));
            BaseCodebook vatRates = Open(form, "#390");
            vatRates.AddItem();
            MasterEditForm add = EditForm();
            List<string> messages = new List<string>();
            // Only the value is filled, so the first save fails on the empty description.
            Field(add, 1).Text = "15";
            using (Answer(messages, "okButton"))
                Assert.False(add.SaveItem());
            Field(add, 0).Text = "Snížená";
            Field(add, 1).Text = "patnáct";
            using (Answer(messages, "okButton"))
                Assert.False(add.SaveItem());
            Assert.Equal(new[] { "#6011", "#6012" }, messages);
            // Neither refused save wrote a row.
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [VATRate]")));
            // Formatted with the current culture, as a user would type it, so the decimal
            // separator matches what the form accepts.
            Field(add, 1).Text = (15.5).ToString();
            // A valid save shows no message box, so no answering timer is needed.
            Assert.True(add.SaveItem());
            Assert.Equal(15.5, Convert.ToDouble(Scalar("SELECT [numValue] FROM [VATRate]")));
            add.Close();
            form.Close();
        }

        [Fact]
        public void ChoosingTheLanguageOrTheCurrencyInTheMainWindowRefreshesTheOpenCodebook()
        {
            Language english = new Language(core) { Name = "English" };
            english.Save();
            Currency euro = Named(new Currency(core) { Symbol = "€", RootCurrencyExchangeRate = 25 }, "Euro");
            // The euro gets a second name in English, so switching the main window's language must
            // change what the grid shows.
            LanguageAttrs attrs = (LanguageAttrs)euro.AddNewLanguageAttrs(english);
            attrs.Name = "Euro (EN)";
            euro.Save();
            MainForm form = Host.Start(Host.Layout(server, "CodebookContainer.dll"));
            BaseCodebook currencies = Open(form, "#300");
            Assert.Contains("Euro", Column(currencies, 0));

            Host.Choose(form, "languageChoice", "English");
            Assert.Contains("Euro (EN)", Column(currencies, 0));

            Host.Choose(form, "languageChoice", "Čeština");
            // The dollar is saved after the grid was filled, so it can appear only if choosing the
            // currency reloads the open codebook.
            Named(new Currency(core) { Symbol = "$", RootCurrencyExchangeRate = 20 }, "Dollar");
            Host.Choose(form, "currencyChoice", "€");
            // Choosing the symbol in the main window also makes that currency the infrastructure's
            // default.
            Assert.Equal(euro.IDCurrency, form.Infrastructure.DefaultCurrency.IDCurrency);
            Assert.Contains("Dollar", Column(currencies, 0));
            form.Close();
        }

        [Fact]
        public void GridColumnLayoutsPersistAcrossRestarts()
        {
            // One root is reused for both starts, so the saved grid layout is found again on the
            // second start.
            string root = Host.Layout(server, "CodebookContainer.dll");
            MainForm first = Host.Start(root);
            BaseCodebook countries = Open(first, "#275");
            countries.DataGrid.Columns[1].Width = 333;
            first.Close();

            MainForm second = Host.Start(root);
            countries = Open(second, "#275");
            // The first column keeps 200 while the resized second column keeps 333 after the
            // restart.
            Assert.Equal(new[] { 200, 333 }, countries.DataGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToArray());
            second.Close();
        }

        [Fact]
        public void PropertiesFilterByGroupAndCodebooksExportAndImportTheirRows()
        {
            PropertyGroup colours = Named(new PropertyGroup(core), "Barvy");
            Named(new Property(core) { Type = (int)PropertyTypes.String, PropertyGroup = colours }, "Odstín");
            // This property has no group, so it shows up only while the grid is unfiltered.
            Named(new Property(core) { Type = (int)PropertyTypes.Boolean, DefaultValue = true }, "Skladem");
            Manufacturer maker = new Manufacturer(core) { Name = "Dřevo a.s." };
            maker.Save();
            MainForm form = Host.Start(Host.Layout(server, "CodebookContainer.dll"));

            BaseCodebook properties = Open(form, "#787");
            ToolStripComboBox groups = properties.UserToolStrip.Items.OfType<ToolStripComboBox>().Single();
            Assert.Contains("Skladem", Column(properties, 0));
            // Column 2 of the property's row is expected to hold the text compared here.
            Assert.Equal("#812", Column(properties, 2)[Array.IndexOf(Column(properties, 0), "Skladem")]);
            // Choosing a group in the toolbar combo box narrows the grid to that group's
            // properties.
            groups.SelectedIndex = groups.Items.IndexOf("Barvy");
            Assert.Equal(new[] { "Odstín" }, Column(properties, 0));
            // Clicking the combo box keeps the chosen group and the filtered rows.
            groups.PerformClick();
            Assert.Equal("Barvy", groups.SelectedItem);
            Assert.Equal(new[] { "Odstín" }, Column(properties, 0));

            string file = Path.GetTempFileName();
            BaseCodebook manufacturers = Open(form, "#350");
            manufacturers.ExportItems(file);
            // The exported file is edited as text: the existing name is changed and a new item
            // with its own unique ID is added before the closing tag, so the export must contain
            // that closing tag.
            File.WriteAllText(file, File.ReadAllText(file).Replace("Dřevo a.s.", "Dřevo CZ a.s.").Replace("</MANUFACTURER>", "<Item UniqueID=\"nový\" Name=\"Kov s.r.o.\" /></MANUFACTURER>"));
            // After import the renamed item replaces the old name instead of being added beside
            // it.
            manufacturers.ImportItems(file);
            Assert.Contains("Dřevo CZ a.s.", Column(manufacturers, 0));
            Assert.DoesNotContain("Dřevo a.s.", Column(manufacturers, 0));
            // The added item is stored with the unique ID given in the file.
            Assert.Equal("nový", Scalar("SELECT [O].[strUniqueID] FROM [ISObject] [O] INNER JOIN [Manufacturer] [M] ON [M].[intIDISObject] = [O].[intIDISObject] WHERE [M].[strName] = N'Kov s.r.o.'"));
            form.Close();
        }

        [Fact]
        public void StatusPanelGivesTheModulesStateFromTheShopServer()
        {
            int port;
            // Binding to port 0 lets the system pick a free port; the listener is stopped so the
            // shop server process can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string data = Path.GetTempFileName();
            // The data file gives the server process a user and the states of two modules.
            File.WriteAllText(data, "<shop><user name=\"admin\" password=\"admin\"/><module name=\"Heureka\" status=\"ENABLED\"/><module name=\"Other\" status=\"DISABLED\"/></shop>");
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(SqlServerFixture.RepoRoot(), "stubs", "shopweb", "bin", "ShopWebStandIn.exe"), port, data));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process web = Process.Start(start))
            {
                // The designer starts only after the process prints its ready line, so the first
                // status check finds the server listening.
                Assert.Equal("ready", web.StandardOutput.ReadLine());
                MainForm form = Host.Start(Host.Layout(server, "CodebookContainer.dll"));
                // The shop address is written to the designer's configuration, where the panel
                // reads it.
                form.Infrastructure.ConfigManager.WriteValue("Shop.Connection.0", "WWWAddress", "127.0.0.1:" + port);
                string domain = "127.0.0.1:" + port;
                // The check's worker thread may not touch the panel's controls.
                Control.CheckForIllegalCrossThreadCalls = true;
                // Each module name is paired with the status text expected for it; the last name
                // is not in the data file.
                foreach (string[] module in new[] { new[] { "Heureka", "#6045" }, new[] { "Other", "#6046" }, new[] { "Nope", "#6047" } })
                {
                    MSServiceStatusPanel panel = new MSServiceStatusPanel(domain, module[0], form.Infrastructure);
                    form.Controls.Add(panel);
                    Label status = panel.Controls.OfType<Label>().Single();
                    // The check runs on a worker thread, so the label is polled up to 100 times 50
                    // ms, about five seconds, with messages pumped.
                    for (int i = 0; i < 100 && status.Text != module[1]; i++)
                    {
                        System.Threading.Thread.Sleep(50);
                        Application.DoEvents();
                    }
                    Assert.Equal(module[1], status.Text);
                    // The label is cleared so the refresh button must set it again; the message
                    // box the click opens is answered with OK.
                    status.Text = string.Empty;
                    using (Answer(new List<string>(), "okButton"))
                        panel.Controls.OfType<Button>().Single(b => b.Text == "#6049").PerformClick();
                    Assert.Equal(module[1], status.Text);
                }
                // The setting is static for the whole process, so it is reset after the loop.
                Control.CheckForIllegalCrossThreadCalls = false;
                web.Kill();
                // With the server killed, a new panel shows the first module's status right after
                // construction, so that status is kept from the earlier check.
                MSServiceStatusPanel stored = new MSServiceStatusPanel(domain, "Heureka", form.Infrastructure);
                Assert.Equal("#6045", stored.Controls.OfType<Label>().Single().Text);
                form.Close();
            }
        }
    }
}
