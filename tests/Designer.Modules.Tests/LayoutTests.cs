using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.LayoutModule;
using Xunit;

namespace Designer.Tests
{
    internal static class LayoutUi
    {
        /// <summary>The module's screen shown from its tree node (found at any depth).</summary>
        public static UserControl Open(MainForm form, string node, string screenType)
        {
            // Single throws unless the main form has exactly one TreeView among its direct
            // controls.
            TreeView tree = form.Controls.OfType<TreeView>().Single();
            // The lambda is declared as null first so that its body can call itself for the child
            // nodes.
            Func<TreeNodeCollection, TreeNode> find = null;
            // Searches depth-first: a node with the text is returned as it is, otherwise its
            // children are searched, and FirstOrDefault skips the nulls of branches without a
            // match. If the text is nowhere in the tree, the result is null.
            find = nodes => nodes.Cast<TreeNode>().Select(n => n.Text == node ? n : find(n.Nodes)).FirstOrDefault(n => n != null);
            // Selecting the node makes the designer show that node's module screen.
            tree.SelectedNode = find(tree.Nodes);
            // Lets the selection's handlers run so that the screen exists before it is searched
            // for.
            Application.DoEvents();
            // Matches by full type name, so exactly one control of that type must be on the form.
            return Host.All(form).OfType<UserControl>().Single(c => c.GetType().FullName == screenType);
        }

        public static void Click(Control screen, string strip, string button)
        {
            // PerformClick runs the button's handlers synchronously, so any dialog they open must
            // be answered by a timer armed before this call.
            Ui.Named<ToolStrip>(screen, strip).Items[button].PerformClick();
        }

        /// <summary>The next message of the HTML dialog is answered with the button; its text goes to shown.</summary>
        public static System.Windows.Forms.Timer Answer(string button, Action<string> shown = null)
        {
            // The reply reacts to a DropShadowForm, the HTML message dialog, and reads the text of
            // its single HTML label before the button is clicked.
            return Ui.When(f => f is DropShadowForm, f =>
            {
                if (shown != null) shown(Host.All(f).OfType<AVHTMLLabel>().Single().Text);
                ((Button)f.Controls.Find(button, true).Single()).PerformClick();
            });
        }

        /// <summary>The next input query gets the text.</summary>
        public static System.Windows.Forms.Timer Type(string text)
        {
            // The input query gets the text in its labeled edit and is confirmed with OK.
            return Ui.When(f => f is InputQueryForm, f => { ((InputQueryForm)f).LabeledEdit.Text = text; ((InputQueryForm)f).ButtonOK.PerformClick(); });
        }

        /// <summary>The shop web server stand-in with the shop data of stubs/shopweb.</summary>
        public static Process StartWeb(out int port)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(SqlServerFixture.RepoRoot(), "stubs", "shopweb", "bin", "ShopWebStandIn.exe"),
                port, Path.Combine(SqlServerFixture.RepoRoot(), "stubs", "shopweb", "shop.xml")));
            // The shell must be off for standard output to be redirected.
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            Process web = Process.Start(start);
            Assert.Equal("ready", web.StandardOutput.ReadLine());
            // The caller owns the process and kills it when done.
            return web;
        }

        /// <summary>An installed layout with the modules whose shop web server is on the port.</summary>
        public static string Layout(SqlServerFixture server, int webPort, params string[] modules)
        {
            string root = Host.Layout(server, modules);
            Quaretix.ValleTra.Misc.Configuration.ConfigManager config = new Quaretix.ValleTra.Misc.Configuration.ConfigManager();
            config.LoadConfig(Path.Combine(root, "Config", "config.xml"));
            config.WriteValue("Shop.Connection.0", "WWWAddress", "127.0.0.1:" + webPort);
            config.SaveConfig(Path.Combine(root, "Config", "config.xml"));
            return root;
        }

        public static object Scalar(BusinessCore core, string sql)
        {
            // Returns the first column of the first row, or null when the query finds no row.
            // Callers compare the boxed value, so its type counts: an int column is compared with
            // an int.
            return core.DBEngineMod.ExecuteScalar(CommandType.Text, sql);
        }

        public static void Select(ComboBox combo, string text)
        {
            // Selects the only item whose shown text starts with the text. Single throws when no
            // item or more than one matches, so "Green" must prefix exactly one scheme.
            combo.SelectedIndex = Enumerable.Range(0, combo.Items.Count).Single(i => combo.GetItemText(combo.Items[i]).StartsWith(text));
        }
    }

    /// <summary>
    /// The layout module (023) as the designer shows it from the tree.
    /// </summary>
    public class LayoutTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// The layout module's screen, found by its full type name.
        /// </summary>
        private const string Screen = "Quaretix.ValleTra.Designer.Modules.LayoutModule.ModuleControl";
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;
        private readonly string root;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own core and installed
        /// layout. The database behind the fixture stays the same for the whole class.
        /// </summary>
        public LayoutTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
            Host.AddAdmin(core);
            root = Host.Layout(server, "LayoutModule.dll");
        }

        private static UserControl Open(MainForm form)
        {
            // The layout screen hangs under the tree node with the text "#6100".
            return LayoutUi.Open(form, "#6100", Screen);
        }

        /// <summary>The CSS editor of the element shown on the CSS tab.</summary>
        private static Control Editor(UserControl screen, string element)
        {
            // Tab 1 is the CSS tab, where the element tree and its editors are.
            Ui.Named<TabControl>(screen, "tcMain").SelectedIndex = 1;
            TreeView levels = Ui.Named<TreeView>(screen, "tvLevels");
            // Clearing the selection first means that choosing the element that is already
            // selected still counts as a new selection and shows its editor.
            levels.SelectedNode = null;
            // The elements are the children of the tree's first root node.
            levels.SelectedNode = levels.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == element);
            // The panel holds an editor for each kind of value; only the visible one belongs to
            // the chosen element.
            return Ui.Named<Panel>(screen, "pnlElementSettingsClientArea").Controls.Cast<Control>().Single(c => c.Visible);
        }

        private string StoredCss(string path)
        {
            // CSS files are stored at level 5 under the GetHashCode of their path, so a lookup
            // only finds a file stored under the hash of the same path string.
            object data = LayoutUi.Scalar(core, "SELECT [binData] FROM [DSG_SQLFile] WHERE [intLevel] = 5 AND [intSubLevelID] = " + path.GetHashCode());
            // Null means no row was found; otherwise the stored bytes are read as UTF-8 text.
            return data == null ? null : Encoding.UTF8.GetString((byte[])data);
        }

        [Fact]
        public void SkinIsClonedSetAsDefaultAndDeleted()
        {
            MainForm form = Host.Start(root);
            UserControl screen = Open(form);
            Assert.Equal("Default", Ui.Named<ComboBox>(screen, "cbProfiles").Text);
            ListBox skins = Ui.Named<ListBox>(screen, "lbSkins");
            // The clone's name query is answered with "Summer" while the clone button is clicked.
            using (LayoutUi.Type("Summer"))
                LayoutUi.Click(screen, "tsSkinUsageConditions", "tsCloneSkin");
            // The clone is appended after the built-in Standard skin.
            Assert.Equal(new[] { "Standard", "Summer" }, skins.Items.Cast<Skin>().Select(s => s.TextID));
            skins.SelectedIndex = 1;
            LayoutUi.Click(screen, "tsSkinUsageConditions", "tsbSetDefaultSkin");
            Skin summer = (Skin)skins.Items[1];
            // The default usage condition now points at the Summer skin.
            Assert.Equal(summer.IDSkin, LayoutUi.Scalar(core, "SELECT [intIDSkin] FROM [Lay_SkinUsageCondition] WHERE [bitIsDefault] = 1"));
            // The default skin is not deleted; after Standard is the default again, Summer is.
            using (LayoutUi.Answer("okButton"))
                LayoutUi.Click(screen, "tsSkinUsageConditions", "tsDeleteSkin");
            // Only OK was offered, so the refused delete leaves both skins in the list.
            Assert.Equal(2, skins.Items.Count);
            // Standard becomes the default again, which frees Summer to be deleted.
            skins.SelectedIndex = 0;
            LayoutUi.Click(screen, "tsSkinUsageConditions", "tsbSetDefaultSkin");
            skins.SelectedIndex = 1;
            // The delete's confirmation is answered with Yes.
            using (LayoutUi.Answer("yesButton"))
                LayoutUi.Click(screen, "tsSkinUsageConditions", "tsDeleteSkin");
            Assert.Equal(new[] { "Standard" }, skins.Items.Cast<Skin>().Select(s => s.TextID));
            // The skin's row stays in the database; deleting it sets its ISObject's deleted flag.
            Assert.Equal(true, LayoutUi.Scalar(core, "SELECT [S].[bitIsDeleted] FROM [ISObject] [S] INNER JOIN [Lay_Skin] [K] ON [K].[intIDISObject] = [S].[intIDISObject] WHERE [K].[intIDSkin] = " + summer.IDSkin));
            form.Close();
        }

        [Fact]
        public void SchemeIsChosenSavedAndCloned()
        {
            MainForm form = Host.Start(root);
            UserControl screen = Open(form);
            // The combo shows the template set's name and its text ID, separated by spaces.
            Assert.Equal("Standard   #6153", Ui.Named<ComboBox>(screen, "cbTemplateSets").Text);
            ComboBox schemes = Ui.Named<ComboBox>(screen, "cbSchemata");
            // Choosing a scheme takes effect only after Save, as the following query checks.
            LayoutUi.Select(schemes, "Green");
            LayoutUi.Click(screen, "toolStrip2", "btnSave");
            // The query has no filter and reads the scheme of the first skin row.
            Assert.Equal("Green", LayoutUi.Scalar(core, "SELECT [S].[strTextID] FROM [Lay_Skin] [K] INNER JOIN [Lay_Schema] [C] ON [C].[intIDSchema] = [K].[intIDSchema] INNER JOIN [ISObject] [S] ON [S].[intIDISObject] = [C].[intIDISObject]"));
            // The clone's name query gets a name with a diacritic and a space.
            using (LayoutUi.Type("Zelená 2"))
                Ui.Named<Button>(screen, "tsCloneSchema").PerformClick();
            Assert.Equal("Zelená 2", schemes.Text);
            // The clone's directory is derived from its name: "Zelená 2" becomes "Zelena_2".
            Assert.Equal("Zelena_2", LayoutUi.Scalar(core, "SELECT [strDirectory] FROM [Lay_Schema] WHERE [intIDOriginalSchema] IS NOT NULL"));
            // The clone starts with the same left.css as the scheme it came from.
            Assert.Equal(StoredCss("green/left.css"), StoredCss("Zelena_2/left.css"));
            Assert.Contains("#2e8b57", StoredCss("Zelena_2/right.css"));
            // The skin's stored scheme is set back to Blue, because the database is shared by the
            // class's tests.
            LayoutUi.Select(schemes, "Blue");
            LayoutUi.Click(screen, "toolStrip2", "btnSave");
            form.Close();
        }

        [Fact]
        public void CssOfAClonedSchemeIsExportedToAFile()
        {
            // A unique temporary file receives the exported CSS.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            MainForm form = Host.Start(root);
            UserControl screen = Open(form);
            LayoutUi.Select(Ui.Named<ComboBox>(screen, "cbSchemata"), "Green");
            // The export works on a clone named "Export" of the Green scheme.
            using (LayoutUi.Type("Export"))
                Ui.Named<Button>(screen, "tsCloneSchema").PerformClick();
            string shown = null;
            // The file dialog's combo showing "left.css" gets the target path, and Save is
            // clicked; this timer and the message timer below are both armed before the export
            // click.
            using (Ui.When(f => f.GetType().Name == "DialogForm", f =>
            {
                Host.All(f).OfType<ComboBox>().Single(c => c.Text == "left.css").Text = file;
                Host.All(f).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            }))
            using (LayoutUi.Answer("okButton", text => shown = text))
                LayoutUi.Click(screen, "tsColors", "btnExportCss");
            // After the file is written, the message dialog shows the text "#6205".
            Assert.Equal("#6205", shown);
            // The exported file starts with a CSS comment holding the scheme's XML settings.
            Assert.StartsWith("/*<?xml version=\"1.0\" encoding=\"UTF-8\"?><css><levels><level name=\"Page\"", File.ReadAllText(file));
            form.Close();
        }

        [Fact]
        public void CssIsEditedInACloneOfTheBuiltInSchemeAndSaved()
        {
            MainForm form = Host.Start(root);
            UserControl screen = Open(form);
            LayoutUi.Select(Ui.Named<ComboBox>(screen, "cbSchemata"), "Blue");
            // An edit of a built-in scheme clones it first and gives the element its default back.
            using (LayoutUi.Answer("yesButton"))
            using (LayoutUi.Type("Modrá"))
                Ui.Named<CurrencyEdit>(Editor(screen, "Header height"), "ceValue").Value = 95;
            // The clone made by that first edit is selected under the name typed into the query.
            Assert.Equal("Modrá", Ui.Named<ComboBox>(screen, "cbSchemata").Text);
            // The value is set again, now in the clone, where no clone query is needed.
            Ui.Named<CurrencyEdit>(Editor(screen, "Header height"), "ceValue").Value = 95;
            Control padding = Editor(screen, "Menu padding");
            // One padding value given for the menu is stored as the top part of a four-part
            // padding.
            Ui.Named<CurrencyEdit>(padding, "ceValue").Value = 7;
            LayoutUi.Click(screen, "toolStrip2", "btnSave");
            string difference = StoredCss("Modra/left.css");
            // Only the rules that differ from the original are stored, each on a line ending with
            // CRLF; the saved difference also holds a #footer rule with the same padding as #menu.
            Assert.Equal("#header { height: 95px; }\r\n#menu { padding: 7px 5px 5px 5px; }\r\n#footer { padding: 7px 5px 5px 5px; }\r\n", difference);
            form.Close();

            // A new main form reads the clone and its value back from the database.
            form = Host.Start(root);
            screen = Open(form);
            Assert.Equal("Modrá", Ui.Named<ComboBox>(screen, "cbSchemata").Text);
            Assert.Equal(95, Ui.Named<CurrencyEdit>(Editor(screen, "Header height"), "ceValue").Value);
            form.Close();
        }

        [Fact]
        public void ImageIsChangedFromAFileResizedAndRemoved()
        {
            string picture = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            // A 40 by 30 bitmap is saved as a PNG to act as the new image file.
            using (Bitmap bitmap = new Bitmap(40, 30))
                bitmap.Save(picture);
            MainForm form = Host.Start(root);
            UserControl screen = Open(form);
            LayoutUi.Select(Ui.Named<ComboBox>(screen, "cbSchemata"), "Blue");
            ListBox images = Ui.Named<ListBox>(screen, "lbImages");
            images.SelectedIndex = 0;
            // The list item's public ImageIdentifier field is read by reflection; the first image
            // is the logo.
            Assert.Equal("Logo", ((ImageIdentifier)images.SelectedItem.GetType().GetField("ImageIdentifier").GetValue(images.SelectedItem)).Description);
            // The change-image query gets the path of the new file.
            using (LayoutUi.Type(picture))
                LayoutUi.Click(screen, "toolStrip1", "btnChangeImage");
            // The image name shown is the file name without its extension.
            Assert.Equal(Path.GetFileNameWithoutExtension(picture), Ui.Named<AVLabeledEdit>(screen, "leImageName").Text);
            // The image row that belongs to an identifier carries the GUID under which its file is
            // stored.
            string guid = (string)LayoutUi.Scalar(core, "SELECT [strGuid] FROM [Lay_Image] WHERE [intIDImageIdentifier] IS NOT NULL");
            // The stored file holds exactly the bytes of the PNG on disk.
            Assert.Equal(File.ReadAllBytes(picture), LayoutUi.Scalar(core, "SELECT [binData] FROM [DSG_SQLFile] WHERE [strIDFile] = '" + guid + "'"));

            // As a user: the boxes are on the strip's overflow at this window size; a click into the drawn
            // box focuses its text box, which gets the typed keys as the window's WM_CHAR messages; the
            // size is stored when the focus moves on.
            ToolStrip sizes = Ui.Named<ToolStrip>(screen, "toolStrip1");
            // WndProc is protected, so it is called by reflection to hand the text box its keys.
            MethodInfo window = typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (string[] typed in new[] { new[] { "tbImageWidth", "120" }, new[] { "tbImageHeight", "45" } })
            {
                // Showing the overflow drop-down lays out the overflowed items, so their bounds
                // are in the drop-down's coordinates.
                sizes.OverflowButton.ShowDropDown();
                Rectangle box = sizes.Items[typed[0]].Bounds;
                // The point is 30 pixels right of the box's left edge and halfway down it.
                TextBox clicked = (TextBox)sizes.OverflowButton.DropDown.GetChildAtPoint(new Point(box.Left + 30, box.Top + box.Height / 2));
                clicked.Focus();
                // Selecting all makes the typed digits replace the present value.
                clicked.SelectAll();
                foreach (char key in typed[1])
                    window.Invoke(clicked, new object[] { Message.Create(clicked.Handle, 0x0102, (IntPtr)key, IntPtr.Zero) });
                // Moving the focus to the list stores the typed size.
                images.Focus();
            }
            Assert.Equal(120, LayoutUi.Scalar(core, "SELECT [intWidth] FROM [Lay_Image] WHERE [strGuid] = '" + guid + "'"));
            Assert.Equal(45, LayoutUi.Scalar(core, "SELECT [intHeight] FROM [Lay_Image] WHERE [strGuid] = '" + guid + "'"));
            // The picture box takes the stored size of 120 by 45.
            Assert.Equal(new Size(120, 45), Ui.Named<PictureBox>(screen, "pbImage").Size);

            // Removing the image shows "#1423" as its name and deletes its stored file.
            LayoutUi.Click(screen, "toolStrip1", "btnRemoveImage");
            Assert.Equal("#1423", Ui.Named<AVLabeledEdit>(screen, "leImageName").Text);
            Assert.Null(LayoutUi.Scalar(core, "SELECT [strIDFile] FROM [DSG_SQLFile] WHERE [strIDFile] = '" + guid + "'"));
            form.Close();
        }

        [Fact]
        public void EditorsReadValuesWhateverTheCultureAndDefaultToPixels()
        {
            MainForm form = Host.Start(root);
            UserControl screen = Open(form);
            LayoutUi.Select(Ui.Named<ComboBox>(screen, "cbSchemata"), "Green");
            // The thread's culture is kept so that the finally block can restore it for later
            // tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // cs-CZ uses a decimal comma, so a point in "12.5pt" tests parsing that ignores the
            // culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            try
            {
                foreach (string element in new[] { "Header height", "Body margin" })
                {
                    Control editor = Editor(screen, element);
                    // The Value property is reached through the editor's
                    // ICssSettingsClientComponent interface, found by name.
                    PropertyInfo value = editor.GetType().GetInterface("ICssSettingsClientComponent").GetProperty("Value");
                    // "12.5pt" keeps its unit and "12" gains px. StartsWith lets multi-part values
                    // such as a margin pass when they begin with the expected part.
                    foreach (string[] pair in new[] { new[] { "12.5pt", "12.5pt" }, new[] { "12", "12px" } })
                    {
                        value.SetValue(editor, pair[0], null);
                        Assert.StartsWith(pair[1], (string)value.GetValue(editor, null));
                    }
                }
                Control height = Editor(screen, "Header height");
                // The class's own Value property turns "auto" into "0px".
                height.GetType().GetProperty("Value").SetValue(height, "auto", null);
                Assert.Equal("0px", height.GetType().GetProperty("Value").GetValue(height, null));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            form.Close();
        }

        [Fact]
        public void ThreeValuesOfPaddingAndMarginAreTopTheSidesAndBottom()
        {
            MainForm form = Host.Start(root);
            UserControl screen = Open(form);
            LayoutUi.Select(Ui.Named<ComboBox>(screen, "cbSchemata"), "Green");
            foreach (string element in new[] { "Menu padding", "Body margin" })
            {
                Control editor = Editor(screen, element);
                PropertyInfo value = editor.GetType().GetInterface("ICssSettingsClientComponent").GetProperty("Value");
                // Three parts are top, sides and bottom, so the fourth part, the left side,
                // repeats the second: "1px 2em 3pt" becomes "1px 2em 3pt 2em".
                value.SetValue(editor, "1px 2em 3pt", null);
                Assert.Equal("1px 2em 3pt 2em", value.GetValue(editor, null));
            }
            Control margin = Editor(screen, "Body margin");
            PropertyInfo marginValue = margin.GetType().GetInterface("ICssSettingsClientComponent").GetProperty("Value");
            // Two parts are top and bottom, then sides, so "-3em 1px" becomes "-3em 1px -3em 1px".
            marginValue.SetValue(margin, "-3em 1px", null);
            Assert.Equal("-3em 1px -3em 1px", marginValue.GetValue(margin, null));
            form.Close();
        }

        [Fact]
        public void ExchangeStripSavesFirstThenUploadsAndDownloadsTheLayout()
        {
            int port;
            using (Process web = LayoutUi.StartWeb(out port))
            {
                MainForm form = Host.Start(LayoutUi.Layout(server, port, "LayoutModule.dll"));
                UserControl screen = Open(form);
                LayoutUi.Select(Ui.Named<ComboBox>(screen, "cbSchemata"), "Green");
                // The exchange strip is the single tool strip holding the tsUploadAll button.
                ToolStrip strip = Host.All(screen).OfType<ToolStrip>().Single(s => s.Items.ContainsKey("tsUploadAll"));
                // Uploading first saves the chosen scheme, as the next check shows.
                strip.Items["tsUploadAll"].PerformClick();
                string schema = "SELECT [S].[strTextID] FROM [Lay_Skin] [K] INNER JOIN [Lay_Schema] [C] ON [C].[intIDSchema] = [K].[intIDSchema] INNER JOIN [ISObject] [S] ON [S].[intIDISObject] = [C].[intIDISObject]";
                Assert.Equal("Green", LayoutUi.Scalar(core, schema));
                // The skin's scheme is changed straight in the database to the lowest scheme ID,
                // which is Blue, so the download has something to put right.
                core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [Lay_Skin] SET [intIDSchema] = (SELECT MIN([intIDSchema]) FROM [Lay_Schema])");
                Assert.Equal("Blue", LayoutUi.Scalar(core, schema));
                strip.Items["tsDownloadAll"].PerformClick();
                Assert.Equal("Green", LayoutUi.Scalar(core, schema));
                web.Kill();
                form.Close();
            }
        }

        [Fact]
        public void ExchangeStripReportsAShopWebServerThatCannotBeReached()
        {
            int port;
            using (Process web = LayoutUi.StartWeb(out port))
            {
                web.Kill();
                web.WaitForExit();
            }
            MainForm form = Host.Start(LayoutUi.Layout(server, port, "LayoutModule.dll"));
            UserControl screen = Open(form);
            string shown = null;
            using (LayoutUi.Answer("okButton", text => shown = text))
                Host.All(screen).OfType<ToolStrip>().Single(s => s.Items.ContainsKey("tsUploadAll")).Items["tsUploadAll"].PerformClick();
            // The message reports the connection failure by the ConnectFailure status name.
            Assert.Contains("ConnectFailure", shown);
            form.Close();
        }

        [Fact]
        public void ExchangeStripReportsAWebPageAnsweringAtTheShopsAddress()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The lambda captures this variable, so later assignments change what the listener
            // serves.
            string page = "<html><body>Shop<br></body></html>";
            new Thread(() =>
            {
                try
                {
                    // Each request gets the current page and its response is closed; GetContext
                    // throws once the listener is stopped, which ends the loop through the catch.
                    for (HttpListenerContext context; (context = listener.GetContext()) != null; context.Response.Close())
                        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(page), 0, Encoding.UTF8.GetByteCount(page));
                }
                catch (Exception) { } // stopped
            }) { IsBackground = true }.Start();
            MainForm form = Host.Start(LayoutUi.Layout(server, port, "LayoutModule.dll"));
            UserControl screen = Open(form);
            List<string> shown = new List<string>();
            // The first page has an unclosed br tag and is not well-formed XML; the second is
            // well-formed but holds no shop data. Each is tried with all three buttons, six clicks
            // in all.
            foreach (string answer in new[] { page, "<html><body>Shop</body></html>" })
                foreach (string button in new[] { "tsDownloadAll", "tsUploadAll", "tsUploadChanges" })
                {
                    page = answer;
                    using (LayoutUi.Answer("okButton", shown.Add))
                        Host.All(screen).OfType<ToolStrip>().Single(s => s.Items.ContainsKey(button)).Items[button].PerformClick();
                }
            listener.Stop();
            // Each of the six clicks must show a message with non-empty text.
            Assert.Equal(6, shown.Count(text => !string.IsNullOrEmpty(text)));
            form.Close();
        }

        [Fact]
        public void CssDifferencesMergeWithTheOriginal()
        {
            // The parser class is loaded by name from the module installed in the layout's Modules
            // folder and used through reflection.
            Type parserType = Assembly.LoadFrom(Path.Combine(root, "Modules", "LayoutModule.dll")).GetType("Quaretix.ValleTra.Designer.DesignerUtilities.EnhCSSParser");
            object parser = Activator.CreateInstance(parserType);
            Func<string, object[], object> call = (name, args) => parserType.GetMethod(name).Invoke(parser, args);
            // The original holds the settings comment, a body rule and a selector with a double
            // space.
            parserType.GetProperty("OriginalCss").SetValue(parser, "/*<?xml version=\"1.0\"?><css/>*/\nbody { margin: 0px; color: red }\n#a  b { padding: 1px; }", null);
            // The own CSS overrides the body margin, repeats the colour and adds a new rule.
            parserType.GetProperty("OwnCss").SetValue(parser, "body { margin: 2px; color: red; }\n.new { height: 3px }", null);
            // A property in the own CSS wins over the original.
            Assert.Equal("2px", call("GetElementData", new object[] { "body", "margin" }));
            // Selectors are compared with their whitespace collapsed, so "#a b" finds "#a  b".
            Assert.Equal("1px", call("GetElementData", new object[] { "#a b", "padding" }));
            call("SetElementData", new object[] { "#a b", "padding", "4px" });
            // The settings XML is the inner text of the original's leading comment.
            Assert.Equal("<?xml version=\"1.0\"?><css/>", parserType.GetProperty("ConfigXMLInnerText").GetValue(parser, null));
            // The difference drops what equals the original, such as the red colour, and lists
            // changed and new rules.
            Assert.Equal("body { margin: 2px; }\r\n.new { height: 3px; }\r\n#a b { padding: 4px; }\r\n", parserType.GetProperty("DifCss").GetValue(parser, null));
            // The export follows the original's rule order with the own values, then the new
            // rules, each line ending with CRLF.
            Assert.Equal("/*<?xml version=\"1.0\"?><css/>*/\r\nbody { margin: 2px; color: red; }\r\n#a b { padding: 4px; }\r\n.new { height: 3px; }\r\n", call("ExportCss", new object[0]));
        }
    }
}

namespace Designer.Tests
{
    /// <summary>
    /// The tag properties module (024): the tag tree and the values per profile.
    /// </summary>
    public class TagPropertiesTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// The tag properties screen, found by its full type name.
        /// </summary>
        private const string Screen = "Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.ModuleControl";
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        /// <summary>
        /// Each test installs its own layout with the tag properties module.
        /// </summary>
        public TagPropertiesTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
            Host.AddAdmin(core);
        }

        /// <summary>Opens the value dialog of the grid's row; the user acts on it.</summary>
        private static void Edit(DataGridView grid, int row, Action<Form> act)
        {
            // The timer fills the value dialog, selects OK as a click would focus it, and clicks
            // it. OnCellClick is protected and is invoked by reflection on column 3 of the row,
            // which opens the dialog.
            using (Ui.When(f => f.GetType().Name == "TagValueEdit", f => { act(f); f.Controls["btnOK"].Select(); ((Button)f.Controls["btnOK"]).PerformClick(); }))
                typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(3, row) });
        }

        [Fact]
        public void TagValueIsEditedForTheActiveProfileAndReturnedToDefault()
        {
            MainForm form = Host.Start(Host.Layout(server, "TagPropertiesModule.dll"));
            UserControl screen = LayoutUi.Open(form, "#1146", Screen);
            TreeView tags = Ui.Named<TreeView>(screen, "tvTags");
            // The tree starts with two root tags.
            Assert.Equal(new[] { "FriendlyURL", "EmailCommunication" }, tags.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The search filters the tree down to the one root and its one child tag whose name
            // contains "mail".
            Ui.Named<TextBox>(screen, "txbSearch").Text = "mail";
            Assert.Equal("EmailCommunication\\MailBasic", tags.Nodes.Cast<TreeNode>().Single().Nodes.Cast<TreeNode>().Single().FullPath);
            tags.SelectedNode = tags.Nodes[0].Nodes[0];
            DataGridView grid = Ui.Named<DataGridView>(screen, "dgProps");
            Assert.Equal("RecipientAddress", grid.Rows[0].Cells[0].Value);
            Edit(grid, 0, f => f.Controls["editor"].Text = "shop@example.cz");
            // Column 2 shows the value for the active profile.
            Assert.Equal("shop@example.cz", grid.Rows[0].Cells[2].Value);
            // Exactly one stored value row carries the new text.
            Assert.Equal(1, Convert.ToInt32(LayoutUi.Scalar(core, "SELECT COUNT(*) FROM [Lay_TagPropertiesValues] WHERE [strValue] = N'shop@example.cz'")));
            // The dialog's default button returns the tag to its default, emptying the cell and
            // deleting the stored row.
            Edit(grid, 0, f => ((Button)f.Controls["btnDefault"]).PerformClick());
            Assert.Equal(string.Empty, grid.Rows[0].Cells[2].Value);
            Assert.Equal(0, Convert.ToInt32(LayoutUi.Scalar(core, "SELECT COUNT(*) FROM [Lay_TagPropertiesValues] WHERE [strValue] = N'shop@example.cz'")));
            form.Close();
        }

        [Fact]
        public void TagValueNotOfTheTagsTypeIsRefusedAndTheDialogStays()
        {
            MainForm form = Host.Start(Host.Layout(server, "TagPropertiesModule.dll"));
            UserControl screen = LayoutUi.Open(form, "#1146", Screen);
            Ui.Named<TreeView>(screen, "tvTags").SelectedNode = Ui.Named<TreeView>(screen, "tvTags").Nodes[0].Nodes[0];
            DataGridView grid = Ui.Named<DataGridView>(screen, "dgProps");
            // The first tag's first property is DomainRedirection, so "abc" is not of its type.
            Assert.Equal("DomainRedirection", grid.Rows[0].Cells[0].Value);
            string shown = null;
            bool stays = false;
            Edit(grid, 0, f =>
            {
                f.Controls["editor"].Text = "abc";
                // A second timer, armed inside the dialog, answers the refusal message while OK is
                // clicked.
                using (LayoutUi.Answer("okButton", text => shown = text))
                    ((Button)f.Controls["btnOK"]).PerformClick();
                // The refused dialog is still visible.
                stays = f.Visible;
                // After this callback the Edit helper clicks OK again, and the numeric value "3"
                // is accepted.
                f.Controls["editor"].Text = "3";
            });
            Assert.Equal("#1243", shown);
            Assert.True(stays);
            Assert.Equal("3", grid.Rows[0].Cells[2].Value);
            Assert.Equal(1, Convert.ToInt32(LayoutUi.Scalar(core, "SELECT COUNT(*) FROM [Lay_TagPropertiesValues] WHERE [strValue] = N'3'")));
            form.Close();
        }

        [Fact]
        public void EachProfileShowsItsOwnValue()
        {
            // A second profile is created and made active before the value is set, so the value
            // belongs to it.
            Profile second = new Profile(core);
            second.ISObject.TextID = "Second";
            second.Save();
            core.ActiveProfile = second;
            // The module object is built with null arguments apart from the core, only to get the
            // MailBasic tag.
            Tag mail = new Quaretix.ValleTra.LayoutModule.LayoutModule(null, null, null, core).GetTag("MailBasic");
            mail.SetTagValue("SenderAddress", "second@example.cz");
            mail.Save();
            MainForm form = Host.Start(Host.Layout(server, "TagPropertiesModule.dll"));
            UserControl screen = LayoutUi.Open(form, "#1146", Screen);
            TreeView tags = Ui.Named<TreeView>(screen, "tvTags");
            DataGridView grid = Ui.Named<DataGridView>(screen, "dgProps");
            ComboBox profiles = Ui.Named<ComboBox>(screen, "cbProfiles");
            foreach (string[] shown in new[] { new[] { "Default", "" }, new[] { "Second", "second@example.cz" } })
            {
                LayoutUi.Select(profiles, shown[0]);
                // The tag node is selected again after each profile change so that the grid shows
                // that profile's values.
                tags.SelectedNode = tags.Nodes[1].Nodes[0];
                // Row 1 holds the sender address; the default profile shows an empty value.
                Assert.Equal(shown[1], grid.Rows[1].Cells[2].Value);
            }
            form.Close();
        }
    }
}

namespace Designer.Tests
{
    /// <summary>
    /// The Heureka module (013): its settings per language and the status of the shop's service.
    /// </summary>
    public class HeurekaTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// The Heureka screen, found by its full type name.
        /// </summary>
        private const string Screen = "Quaretix.ValleTra.Designer.Modules.Heureka.ModuleControl";
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        public HeurekaTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
            Host.AddAdmin(core);
            // Languages are created only when the shared database has none, so CS, SK and PL exist
            // once for all the class's tests, with CS as the default.
            if (core.GetLanguages().Count == 0)
                foreach (string code in new[] { "CS", "SK", "PL" })
                {
                    Language language = new Language(core);
                    language.Name = code.ToLower();
                    language.IsDefault = code == "CS";
                    language.ISObject.UniqueID = code;
                    language.Save();
                }
        }

        private UserControl Open(out MainForm form, int webPort)
        {
            form = Host.Start(LayoutUi.Layout(server, webPort, "HeurekaModule.dll"));
            UserControl screen = LayoutUi.Open(form, "#3524", Screen);
            // The status panel asks the shop's server whether its Heureka service is enabled.
            Label status = Host.All(screen).OfType<MSServiceStatusPanel>().Single().Controls.OfType<Label>().Single();
            // Waits up to 100 times 50 ms, five seconds, with DoEvents letting the panel update
            // its label.
            for (int i = 0; i < 100 && status.Text != "#6045"; i++)
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            Assert.Equal("#6045", status.Text);
            return screen;
        }

        /// <summary>The user types the value into the cell of the language's row.</summary>
        private static void Edit(DataGridView grid, string language, int column, string value)
        {
            // The row is found by the language text in column 0.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == language);
            row.Cells[column].Value = value;
            // OnCellEndEdit is protected and is invoked by reflection, as when the user leaves the
            // edited cell.
            typeof(DataGridView).GetMethod("OnCellEndEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row.Index) });
        }

        private static object Cell(DataGridView grid, string language, int column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == language).Cells[column].Value;
        }

        [Fact]
        public void SettingsPerLanguageAreSavedAndLoadedAgain()
        {
            int port;
            using (Process web = LayoutUi.StartWeb(out port))
            {
                MainForm form;
                UserControl screen = Open(out form, port);
                web.Kill();

                Ui.Named<CheckBox>(screen, "chbHeurekaEnabled").Checked = true;
                // The main ID is 32 characters long.
                Ui.Named<AVLabeledEdit>(screen, "avleHeurekaMainId").Text = new string('a', 32);
                Ui.Named<ComboBox>(screen, "cbMainHeurekaServer").SelectedItem = "heureka.sk";
                DataGridView grid = Ui.Named<DataGridView>(screen, "dgvHeureka");
                Edit(grid, "SK", 3, "sk-id");
                Edit(grid, "PL", 2, "heureka.cz");
                Edit(grid, "PL", 3, "pl-id");
                LayoutUi.Click(screen, "toolStrip1", "btnSaveChanges");
                form.Close();

                screen = Open(out form, port);
                Assert.True(Ui.Named<CheckBox>(screen, "chbHeurekaEnabled").Checked);
                Assert.Equal(new string('a', 32), Ui.Named<AVLabeledEdit>(screen, "avleHeurekaMainId").Text);
                Assert.Equal("heureka.sk", Ui.Named<ComboBox>(screen, "cbMainHeurekaServer").Text);
                grid = Ui.Named<DataGridView>(screen, "dgvHeureka");
                // CS, left empty, shows the placeholder "(#3656)"; the others show what was typed.
                Assert.Equal(new object[] { "(#3656)", "sk-id", "heureka.cz", "pl-id" }, new[] { Cell(grid, "CS", 3), Cell(grid, "SK", 3), Cell(grid, "PL", 2), Cell(grid, "PL", 3) });
                form.Close();
            }
        }

        [Fact]
        public void AClearedIDIsStoredEmpty()
        {
            int port;
            using (Process web = LayoutUi.StartWeb(out port))
            {
                MainForm form;
                UserControl screen = Open(out form, port);
                web.Kill();

                DataGridView grid = Ui.Named<DataGridView>(screen, "dgvHeureka");
                Edit(grid, "CS", 3, "cs-id");
                // Clearing the cell after typing must store an empty ID.
                Edit(grid, "CS", 3, "");
                LayoutUi.Click(screen, "toolStrip1", "btnSaveChanges");
                form.Close();
                // A null text counts as empty here.
                Assert.Equal("", new UserText(core, "Heureka_ID").DefaultTextCS ?? "");
            }
        }

        [Fact]
        public void DataCheckRefusesAnEnabledServiceWithoutItsID()
        {
            int port;
            MainForm form;
            UserControl screen;
            using (Process web = LayoutUi.StartWeb(out port))
            {
                screen = Open(out form, port);
                web.Kill();
            }
            Ui.Named<CheckBox>(screen, "chbHeurekaEnabled").Checked = true;
            // A main ID of only a space counts as missing.
            Ui.Named<AVLabeledEdit>(screen, "avleHeurekaMainId").Text = " ";
            object stored = LayoutUi.Scalar(core, "SELECT COUNT(*) FROM [Lay_TagPropertiesValues]");
            using (LayoutUi.Answer("okButton"))
                LayoutUi.Click(screen, "toolStrip1", "btnSaveChanges");
            // The save button stays enabled after the refusal.
            Assert.True(Ui.Named<ToolStrip>(screen, "toolStrip1").Items["btnSaveChanges"].Enabled);
            // The refused save stores no value rows.
            Assert.Equal(stored, LayoutUi.Scalar(core, "SELECT COUNT(*) FROM [Lay_TagPropertiesValues]"));
            form.Close();
        }
    }
}
