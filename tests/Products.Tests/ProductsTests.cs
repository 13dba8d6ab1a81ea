/*
 * UI tests that start the designer's main form on a fresh SQL Server database for each test,
 * select the products module, and drive its category tree, product grid, detail panel, menus and
 * dialogs. Each test builds its data through the catalogue helper before calling Start, acts
 * through real controls or by reflection on non-public handlers, and then checks the database with
 * raw SQL. Modal dialogs block the calling thread, so helpers such as Answer and the per-test
 * timers reply to them from timer ticks that run inside the dialog's message loop. Every control
 * lookup searches the live form again, so the helpers keep working after a test closes the form
 * and starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Core.Tests;
using Designer.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.UrlReferences;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Products.Tests
{
    /// <summary>
    /// The products module as the designer joins it (the module tree node, the category tree, the
    /// product list and its detail, menus and dialogs), each test on a new shop.
    /// </summary>
    public class ProductsTests : IDisposable
    {
        /// <summary>
        /// A new fixture per test instance, because xUnit builds one instance per test. The field
        /// is not readonly because the price test on a new database swaps it for another fixture,
        /// and Dispose releases whichever fixture is current.
        /// </summary>
        private SqlServerFixture server = new SqlServerFixture();
        private BusinessCore core;
        private readonly Catalogue shop;
        private MainForm form;

        /// <summary>
        /// Sets up the admin and a default language before the catalogue is built, so the shop's
        /// names are saved in that language. The form is not opened here; each test calls Start
        /// once its extra data is in place.
        /// </summary>
        public ProductsTests()
        {
            core = server.NewCore();
            Host.AddAdmin(core);
            new Language(core) { Name = "Čeština", IsDefault = true }.Save();
            shop = new Catalogue(core);
        }

        public void Dispose()
        {
            // Closes the form only if a test opened it and it is still alive, and does this before
            // disposing the database fixture.
            if (form != null && !form.IsDisposed)
                form.Close();
            server.Dispose();
        }

        private void Start()
        {
            // Builds the layout for the products module on this fixture's database, then selects
            // the first node of the module tree whose first node reads "#660". First throws if no
            // such tree exists. DoEvents lets the selection handlers load the module before the
            // test goes on.
            form = Host.Start(Host.Layout(server, "ProductsModule.dll"));
            TreeView modules = Host.All(form).OfType<TreeView>().First(t => t.Nodes.Count > 0 && t.Nodes[0].Text == "#660");
            modules.SelectedNode = modules.Nodes[0];
            Application.DoEvents();
        }

        private void AddPicture(Product product, Color colour, int width = 320, int height = 240)
        {
            // Only the database engine and the core are passed to the infrastructure. The
            // remaining constructor arguments are null.
            Catalogue.AddPicture(new DesignerInfrastructure(core.DBEngineMod, null, null, null, core, null, null, null, null, null, null, null), product, colour, width, height);
        }


        private TreeView Tree
        {
            // Found again on each access, so after a restart it returns the tree of the new form.
            // Single throws unless exactly one control has this type name.
            get { return Host.All(form).OfType<TreeView>().Single(t => t.GetType().Name == "AVCategoryTreeView"); }
        }

        private BaseCodebook Codebook
        {
            get { return Host.All(form).OfType<BaseCodebook>().Single(); }
        }

        private Control Detail(string name)
        {
            // Searches the whole form recursively. Single fails if the name matches no control or
            // several.
            return form.Controls.Find(name, true).Single();
        }

        private TreeNode Node(string text)
        {
            // Matches trimmed text across every depth of the tree, so a test can only address a
            // caption that appears once.
            return Host.Flatten(Tree.Nodes).Single(n => n.Text.Trim() == text);
        }

        private void SelectLevel(string text)
        {
            Tree.SelectedNode = Node(text);
            Application.DoEvents();
        }

        private string[] Names()
        {
            // The first column of each row, trimmed, in grid order. An index into this array is
            // therefore a grid row index, which SelectRows, the tool-tip call and the drag test
            // all rely on.
            return Enumerable.Range(0, Codebook.DataGrid.RowCount).Select(r => Convert.ToString(Codebook.DataGrid.Rows[r].Cells[0].Value).Trim()).ToArray();
        }

        private void SelectRows(params string[] names)
        {
            // Clears the selection first, so only the named rows end up selected. A name that is
            // missing gives IndexOf -1, and Rows[-1] throws. For duplicate names, the first row
            // with that name is chosen.
            Codebook.DataGrid.ClearSelection();
            foreach (string name in names)
                Codebook.DataGrid.Rows[Array.IndexOf(Names(), name)].Selected = true;
            Application.DoEvents();
        }

        private void Click(IEnumerable<ToolStripItem> items, string text)
        {
            // Accepts the caption with or without a trailing "..." so menu items that open dialogs
            // match too. Single throws if both forms of the caption exist.
            items.Single(i => i.Text == text || i.Text == text + "...").PerformClick();
            Application.DoEvents();
        }

        private static object Call(object target, string method, params object[] arguments)
        {
            // Reaches protected or private handlers by name. GetMethod throws on overloaded names
            // and returns null for unknown ones, which fails at Invoke. The result comes back
            // boxed.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, arguments);
        }

        /// <summary>
        /// Types the text into the box of the product edit form and leaves it.
        /// </summary>
        private static void Type(MasterEditForm form, string box, string text)
        {
            // Reads the non-public field of the edit form's inner control and casts it to TextBox.
            TextBox control = (TextBox)form.ClientUserControl.GetType().GetField(box, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form.ClientUserControl);
            control.Text = text;
            // Raising OnLeave runs the leave handlers, as if focus had left the box, so the typed
            // value is taken before the form is accepted.
            Call(control, "OnLeave", EventArgs.Empty);
        }

        private object Scalar(string sql, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            // Runs plain SQL text with optional parameters and returns the first column of the
            // first row.
            return core.DBEngineMod.ExecuteScalar(CommandType.Text, sql, parameters);
        }

        private long Count(string sql)
        {
            // The argument must begin at FROM, because only "SELECT COUNT(*) " is put in front of
            // it. The count is widened to long, so the tests compare it with 1L or 0L.
            return Convert.ToInt64(Scalar("SELECT COUNT(*) " + sql));
        }

        private double Price(Product product, Currency currency, bool withVat)
        {
            // The column is chosen by withVat, and the lookup is always made in the shop's end
            // price list. For example, withVat true reads numValueWithVat of that product and
            // currency.
            return Convert.ToDouble(Scalar(string.Format("SELECT [{0}] FROM [Price] WHERE [intIDProduct] = {1} AND [intIDCurrency] = {2} AND [intIDPriceList] = {3}",
                withVat ? "numValueWithVat" : "numValue", product.IDProduct, currency.IDCurrency, shop.EndList.IDPriceList)));
        }

        /// <summary>
        /// Answers the message boxes that open with the buttons in turn, keeping their texts.
        /// </summary>
        private static Timer Answer(List<string> messages, params string[] buttons)
        {
            // Button names are used up in order, one for each dialog answered. When the queue is
            // empty, any further dialogs are left open.
            Queue<string> queue = new Queue<string>(buttons);
            // A dialog stays visible for a moment after its button is clicked. This set keeps the
            // next tick from answering the same dialog again with the next button.
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer();
            // A Windows Forms timer ticks on the UI thread, so these ticks still run while a
            // message box's modal loop blocks the caller. The caller disposes the returned timer
            // in a using block, which stops it.
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Picks the first visible drop-shadow dialog not yet answered, and does nothing
                // until one appears.
                DropShadowForm dialog = Application.OpenForms.OfType<DropShadowForm>().FirstOrDefault(f => f.Visible && !answered.Contains(f));
                if (dialog == null || queue.Count == 0) return;
                answered.Add(dialog);
                // The label text is saved before the click, so a test can check later which
                // messages were shown. With "yesButton", "okButton", the first box gets yes, the
                // second gets OK, and both texts are kept.
                messages.Add(Host.All(dialog).OfType<AVHTMLLabel>().Single().Text);
                ((Button)dialog.Controls.Find(queue.Dequeue(), true).Single()).PerformClick();
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void TheCategoryTreeLoadsRenamesAddsMovesAndKeepsItsExpandedNodes()
        {
            Start();
            // The root's direct children, in tree order. "Trička" is expected one level further
            // down.
            Assert.Equal(new[] { "Oblečení", "Elektronika" }, Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text.Trim()));
            Assert.Equal("Podle druhu", Node("Trička").Parent.Text.Trim());

            // Calls the handler directly, so the database name changes to "Mobily" but the node
            // caption stays "Telefony". That is why the node can still be selected by its old text
            // below.
            Call(Tree, "OnAfterLabelEdit", new NodeLabelEditEventArgs(Node("Telefony"), "Mobily"));
            Assert.Equal("Mobily", Scalar("SELECT [strName] FROM [LevelLangAttrs] WHERE [intIDLevel] = " + shop.Phones.IDLevel));

            SelectLevel("Telefony");
            // With "Telefony" selected, this toolbar item adds one child level of type 1 under it,
            // as the count below confirms.
            Click(Host.All(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()), "#7400");
            // EndEdit(true) cancels the label edit on the new node, so it keeps whatever caption
            // it was created with.
            Tree.SelectedNode.EndEdit(true);
            Assert.Equal(1L, Count("FROM [Level] WHERE [intType] = 1 AND [intIDParentLevel] = " + shop.Phones.IDLevel));
            Assert.Equal("Telefony", Tree.SelectedNode.Parent.Text.Trim());

            // The trailing 0 is passed straight to the private move method. The move is checked
            // both in the tree and in the parent column of the Level table.
            Call(Tree, "MoveNodeToAnotherLevel", Node("Značky"), Node("Oblečení"), 0);
            Assert.Equal("Oblečení", Node("Značky").Parent.Text.Trim());
            Assert.Equal(shop.Clothes.IDLevel, Convert.ToInt32(Scalar("SELECT [intIDParentLevel] FROM [Level] WHERE [intIDLevel] = " + shop.Brands.IDLevel)));

            // The expanded state is set, then the form is closed and restarted on the same
            // database. The new tree must show the same state.
            Node("Oblečení").Expand();
            Node("Podle druhu").Collapse();
            form.Close();
            Start();
            Assert.True(Node("Oblečení").IsExpanded);
            Assert.False(Node("Podle druhu").IsExpanded);
        }

        [Fact]
        public void TheSelectedRootIsRefreshedAndEachCallListsTheEmptyCategoriesOnce()
        {
            // An extra level with no products, saved before the form starts. It is the only name
            // expected in the empty-levels list.
            Level sweaters = shop.Kinds.CreateSubLevel();
            sweaters.Name = "Svetry";
            sweaters.Save();
            Start();
            Tree.SelectedNode = Tree.Nodes[0];
            string rootText = Tree.Nodes[0].Text;
            // Refreshing the selected root must not change the root's caption.
            Call(Tree, "RefreshSelectedCategory");
            Assert.Equal(rootText, Tree.Nodes[0].Text);
            Quaretix.ValleTra.Designer.WaitForm.WaitFormHelper wait = new Quaretix.ValleTra.Designer.WaitForm.WaitFormHelper(form.Infrastructure, false);
            // Called twice with the same wait helper. Both calls must return only "Svetry", so the
            // result does not build up from one call to the next.
            for (int i = 0; i < 2; i++)
                Assert.Equal(new[] { "Svetry" }, ((List<Level>)Call(Tree, "GetListOfEmptyLevels", core.GetLevelRoot(), wait)).Select(l => l.Name));
            wait.Dispose();
        }

        [Fact]
        public void AFilterOfNameAndPriceIsActivatedInACategoryAndDeactivated()
        {
            // The red shirt's end price stands in the profile's default price list, not in one of its own.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [Lay_Profile] SET [intIDDefaultPriceList] = @list", new System.Data.SqlClient.SqlParameter("@list", shop.EndList.IDPriceList));
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [Product] SET [intIDEndPriceList] = NULL WHERE [intIDProduct] = @id", new System.Data.SqlClient.SqlParameter("@id", shop.RedShirt.IDProduct));
            Start();
            SelectLevel("Trička");
            using (Host.User("", dialog =>
            {
                // The first condition is dropped onto a new block. The second is dropped onto the
                // first condition's visualiser, so both end up in the filter's single level, in
                // the order indexed below.
                FilterConstructor constructor = Host.All(dialog).OfType<FilterConstructor>().Single();
                Host.Drop(constructor, "ProductNameStartsWith", Host.Block(constructor, true));
                Host.Drop(constructor, "ProductEndPrice", Host.All(constructor).OfType<FilterVisualiserSelectCondition>().Single());
                List<SelectCondition> conditions = constructor.Filter.Levels.Single().SelectConditions;
                conditions[0].SearchOperator = EnumSearchOperator.LIKE;
                conditions[0].Value = "tričko";
                conditions[1].SearchOperator = EnumSearchOperator.HIGHER;
                conditions[1].Value = 150.0;
                constructor.Filter.Name = "Dražší trička";
                Host.PressOK(dialog);
            }))
                Codebook.FilterToolbarControl.ToolBar.Items["tsbAddFilter"].PerformClick();
            // The same toolbar button turns the filter on and then off. Off, the level shows its
            // three products again.
            Codebook.FilterToolbarControl.ToolBar.Items["tsbActivateFilter"].PerformClick();
            Assert.Equal(new[] { "Tričko červené" }, Names());
            Codebook.FilterToolbarControl.ToolBar.Items["tsbActivateFilter"].PerformClick();
            Assert.Equal(3, Names().Length);
        }

        [Fact]
        public void AnActiveFilterStaysOnAnotherCategoryAndFirstLetterUntilSwitchedOff()
        {
            Start();
            SelectLevel("Trička");
            using (Host.User("", dialog =>
            {
                FilterConstructor constructor = Host.All(dialog).OfType<FilterConstructor>().Single();
                // A single end-price condition, above 150, in a new block.
                Host.Drop(constructor, "ProductEndPrice", Host.Block(constructor, true));
                SelectCondition condition = constructor.Filter.Levels.Single().SelectConditions.Single();
                condition.SearchOperator = EnumSearchOperator.HIGHER;
                condition.Value = 150.0;
                constructor.Filter.Name = "Dražší";
                Host.PressOK(dialog);
            }))
                Codebook.FilterToolbarControl.ToolBar.Items["tsbAddFilter"].PerformClick();
            Codebook.FilterToolbarControl.ToolBar.Items["tsbActivateFilter"].PerformClick();
            // The active filter still applies after switching to the "#440" node. Only the four
            // products that pass it are listed, compared in sorted order.
            SelectLevel("#440");
            Assert.Equal(new[] { "Dárkový poukaz", "Kalhoty černé", "Mobilní telefon", "Tričko červené" }, Names().OrderBy(n => n));
            // The detail panel follows the grid, so it shows one of the filtered products.
            Assert.Contains(Detail("tbProductName").Text, Names());
            // The letter button narrows the still-filtered list to names starting with "T".
            Click(Host.All(Codebook).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()), "T");
            Assert.Equal(new[] { "Tričko červené" }, Names());
            // The unsorted products (one, at 10) at store level, still filtered.
            Click(Host.All(Codebook).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()), "*");
            Codebook.FilterToolbarControl.ToolBar.Items["tsbViewUnSorted"].PerformClick();
            Assert.Empty(Names());
            Codebook.FilterToolbarControl.ToolBar.Items["tsbActivateFilter"].PerformClick();
            Assert.Equal(new[] { "Nezařazený produkt" }, Names());
        }

        [Fact]
        public void ChoosingAnotherLanguageInTheMainWindowShowsTheCategoryTreeInIt()
        {
            Language english = new Language(core) { Name = "English" };
            english.Save();
            // Making English active before renaming means the new name "T-shirts" is saved for
            // English only.
            core.ActiveLanguage = english;
            Level shirts = new Level(core, shop.Shirts.IDLevel);
            shirts.Name = "T-shirts";
            shirts.Save();
            Start();
            // Switching the language in the main window must reload the tree. The Czech caption
            // "Trička" then no longer appears anywhere in it.
            Host.Choose(form, "languageChoice", "English");
            Assert.Equal("#505", Node("T-shirts").Parent.Text.Trim());
            Assert.DoesNotContain(Host.Flatten(Tree.Nodes), n => n.Text.Trim() == "Trička");
        }

        [Fact]
        public void ALevelMadeInTheTreeKeepsItsStandardPageOnceAndShowsItAgain()
        {
            Start();
            SelectLevel("Telefony");
            Click(Host.All(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()), "#7400");
            // As in the tree test, a child of "Telefony" is added and its label edit cancelled.
            // The node's Tag holds the new Level object, which is read next.
            Tree.SelectedNode.EndEdit(true);
            Level level = (Level)((TreeItem)Tree.SelectedNode.Tag).Dataobject;
            LevelUrlControl control = new LevelUrlControl(form.Infrastructure, level);
            int changes = 0;
            control.DataChanged += delegate { changes++; };
            // The same item is clicked twice. Both clicks raise DataChanged, yet after saving,
            // only one URL reference exists in the whole table.
            Click(Host.All(control).OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>(), "#2612");
            Click(Host.All(control).OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>(), "#2612");
            Assert.Equal(2, changes);
            level.Save();

            Assert.Equal("CATALOGUE", Scalar("SELECT [R].[strURLAddress] FROM [URLReference] [R] INNER JOIN [Level] [L] ON [L].[intIDISObject] = [R].[intIDISObject] WHERE [L].[intIDLevel] = @id", new System.Data.SqlClient.SqlParameter("@id", level.IDLevel)));
            Assert.Equal(1L, Count("FROM [URLReference]"));
            // A fresh Level loaded from the database, so the label, the tree root and the checked
            // box all come from saved data and not from the first control.
            LevelUrlControl again = new LevelUrlControl(form.Infrastructure, new Level(core, level.IDLevel));
            Assert.Equal("CATALOGUE", Host.All(again).OfType<Label>().Single().Text);
            Assert.Equal("CATALOGUE", Host.All(again).OfType<TreeView>().Single().Nodes[0].Text);
            Assert.True(Host.All(again).OfType<CheckBox>().Single().Checked);
        }

        [Fact]
        public void TheProductListShowsALevelFilteredByTheFirstLetterAndTheUnsortedProducts()
        {
            Start();
            SelectLevel("Trička");
            Assert.Equal("Trička", Codebook.HeaderText);
            Assert.Equal(new[] { "Dárkový poukaz", "Tričko červené", "Tričko modré" }, Names().OrderBy(n => n));
            Assert.Equal("name", Codebook.DataGrid.GridDefinition.Columns[0].Name);
            // The expected text uses the same N2 format and current culture as the grid. Column 3
            // holds the formatted price with the currency suffix.
            Assert.Equal(string.Format("{0:N2} Kč", 121.0), Codebook.DataGrid.Rows[Array.IndexOf(Names(), "Tričko modré")].Cells[3].Value);
            // The raw cell value begins with eight spaces. Names trims them, so this checks the
            // untrimmed value.
            Assert.StartsWith("        ", Convert.ToString(Codebook.DataGrid.Rows[0].Cells[0].Value));
            Assert.Single(Codebook.ImageList.Images);

            Click(Host.All(Codebook).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()), "D");
            Assert.Equal(new[] { "Dárkový poukaz" }, Names());

            Click(Host.All(Codebook).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()), "*");
            SelectLevel("#440");
            Assert.Equal(6, Names().Length);
            // The checked state is set first and then the handler is invoked directly. Only the
            // unsorted product remains afterwards.
            Codebook.FilterToolbarControl.ViewSortedButtonChecked = true;
            Call(Codebook, "FilterToolbarControl_OnViewSortedClick", Codebook, EventArgs.Empty);
            Assert.Equal(new[] { "Nezařazený produkt" }, Names());
        }

        [Fact]
        public void TheSelectedProductShowsItsDetailAndPictureToolTips()
        {
            AddPicture(shop.BlueShirt, Color.RoyalBlue);
            Start();
            SelectLevel("Trička");
            SelectRows("Tričko modré");
            Assert.Equal("Tričko modré", Detail("tbProductName").Text);
            Assert.Equal("T-001", Detail("tbCatalogueNumber").Text);
            Assert.Equal(1, ((ListBox)Detail("imageListBox")).Items.Count);
            Assert.Equal("K-001", ((DataGridView)Detail("dgRelations")).Rows[0].Cells[0].Value);

            Panel prices = (Panel)Detail("pnlPrices");
            int height = prices.Height;
            // The visible button in the constraints group shrinks the prices panel, and the next
            // visible button restores it. The lookup runs again after each click because a
            // different button may be visible then.
            Detail("gpProductsConstraints").Controls.OfType<Button>().Single(b => b.Visible).PerformClick();
            Assert.True(prices.Height < height);
            Detail("gpProductsConstraints").Controls.OfType<Button>().Single(b => b.Visible).PerformClick();
            Assert.Equal(height, prices.Height);

            int row = Array.IndexOf(Names(), "Tričko modré");
            int column = Codebook.DataGrid.GridDefinition.Columns.FindIndex(c => c.Name == "picture");
            // The tool-tip handler is invoked for the picture column of the blue shirt's row. It
            // must load an image and a caption made of the catalogue number plus ".png".
            Call(Codebook, "CellToolTipTextNeeded", Codebook.DataGrid, new DataGridViewCellMouseEventArgs(column, row, 0, 0, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0)));
            Assert.NotNull(Codebook.Tip.Image);
            Assert.Equal("T-001.png", Codebook.Tip.GetToolTip(Codebook.DataGrid));
        }

        [Fact]
        public void AProductIsDeletedFromItsLevelFromAllLevelsFromTheDepartmentOrForGood()
        {
            AddPicture(shop.BlueShirt, Color.RoyalBlue);
            Start();
            SelectLevel("Trička");
            List<string> messages = new List<string>();
            SelectRows("Tričko červené");
            // Answering no removes the red shirt only from this level's product links. No row for
            // it is left in ProductInLevel.
            using (Answer(messages, "noButton"))
                Codebook.DeleteItem();
            Assert.DoesNotContain("Tričko červené", Names());
            Assert.Equal(0L, Count("FROM [ProductInLevel] WHERE [intIDProduct] = " + shop.RedShirt.IDProduct));

            SelectRows("Tričko modré");
            // Answering yes marks the product's object as deleted and removes its stored files,
            // including the picture added above.
            using (Answer(messages, "yesButton"))
                Codebook.DeleteItem();
            Assert.True(Convert.ToBoolean(Scalar("SELECT [bitIsDeleted] FROM [ISObject] WHERE [intIDISObject] = " + shop.BlueShirt.ISObject.IDISObject)));
            Assert.Equal(0L, Count("FROM [DSG_SQLFile] WHERE [intSubLevelID] = " + shop.BlueShirt.IDProduct));

            SelectRows("Dárkový poukaz");
            // Here the yes is followed by a second box answered with OK, whose text is "#6010",
            // and the product stays in the list.
            using (Answer(messages, "yesButton", "okButton"))
                Codebook.DeleteItem();
            Assert.Equal("#6010", messages.Last());
            Assert.Contains("Dárkový poukaz", Names());

            SelectLevel("Kalhoty");
            SelectRows("Kalhoty černé");
            using (Answer(messages, "yesButton"))
                Click(Codebook.RecordMenu.DropDownItems.Cast<ToolStripItem>(), "#7023");
            Assert.Empty(Names());

            SelectLevel("Telefony");
            using (Answer(messages, "yesButton"))
                Click(Codebook.RecordMenu.DropDownItems.Cast<ToolStripItem>(), "#7012");
            Assert.Equal(0L, Count("FROM [ProductInLevel] WHERE [intIDLevel] = " + shop.Phones.IDLevel));
        }

        [Fact]
        public void AProductIsClonedWithAndWithoutItsPictures()
        {
            AddPicture(shop.BlueShirt, Color.RoyalBlue);
            Start();
            SelectLevel("Trička");
            SelectRows("Tričko modré");
            // The "#7007" item opens a visible edit form for the copy. A new catalogue number is
            // typed before accepting.
            Click(Codebook.RecordMenu.DropDownItems.Cast<ToolStripItem>(), "#7007");
            MasterEditForm clone = Application.OpenForms.OfType<MasterEditForm>().Single(f => f.Visible);
            Type(clone, "leCatalogueNumber", "T-001A");
            clone.AcceptButton.PerformClick();
            // The copy is taken to be the product with the highest id, so this relies on new
            // products getting larger ids.
            int copy = Convert.ToInt32(Scalar("SELECT MAX([intIDProduct]) FROM [Product]"));
            Assert.Equal("T-001A", Scalar("SELECT [strCatalogueNumber] FROM [Product] WHERE [intIDProduct] = " + copy));
            Assert.Equal(121.0, Convert.ToDouble(Scalar("SELECT [numValueWithVat] FROM [Price] WHERE [intIDProduct] = " + copy)));
            // Two file rows for the copy. The copy's picture id must point at the file whose
            // original name is "T-001".
            Assert.Equal(2L, Count("FROM [DSG_SQLFile] WHERE [intSubLevelID] = " + copy));
            Assert.Equal(Scalar("SELECT [strIDPicture] FROM [Product] WHERE [intIDProduct] = " + copy), Scalar("SELECT [strIDFile] FROM [DSG_SQLFile] WHERE [intSubLevelID] = " + copy + " AND [strOriginalFileName] = N'T-001'"));
            Assert.Equal(2, Names().Count(n => n == "Tričko modré"));

            // With two rows now named "Tričko modré", this selects the first one in the grid.
            SelectRows("Tričko modré");
            // The context-menu item "#7008" makes a copy with no picture id and no file rows.
            Click(Codebook.ContextMenuStrip.Items.Cast<ToolStripItem>(), "#7008");
            clone = Application.OpenForms.OfType<MasterEditForm>().Single(f => f.Visible);
            Type(clone, "leCatalogueNumber", "T-001B");
            clone.AcceptButton.PerformClick();
            copy = Convert.ToInt32(Scalar("SELECT MAX([intIDProduct]) FROM [Product]"));
            Assert.Equal(string.Empty, Convert.ToString(Scalar("SELECT [strIDPicture] FROM [Product] WHERE [intIDProduct] = " + copy)));
            Assert.Equal(0L, Count("FROM [DSG_SQLFile] WHERE [intSubLevelID] = " + copy));
        }

        [Fact]
        public void PricesChangeByAPercentageAndAreConvertedIntoAnotherCurrency()
        {
            Start();
            SelectLevel("Trička");
            SelectRows("Tričko modré", "Tričko červené");
            // The rounding option turns the blue shirt's 121 with VAT, raised by 10 % to 133.1,
            // into 133. The net price becomes 110.
            RaisePricesByTenPercentRounded();
            Assert.Equal(110.0, Price(shop.BlueShirt, shop.Czk, false));
            Assert.Equal(133.0, Price(shop.BlueShirt, shop.Czk, true));
            Assert.Equal(266.0, Price(shop.RedShirt, shop.Czk, true));

            SelectRows("Tričko modré");
            List<string> messages = new List<string>();
            using (Answer(messages, "okButton"))
            using (Host.User<CurrencyRate>(dialog =>
            {
                // The third combo box is set to its second entry, and the text box to 25. The
                // result is read in euros: 110 / 25 = 4.4 and 133 / 25 = 5.32, compared to six
                // decimals.
                Host.All(dialog).OfType<ComboBox>().ElementAt(2).SelectedIndex = 1;
                Host.All(dialog).OfType<TextBox>().Single().Text = "25";
                dialog.AcceptButton.PerformClick();
            }))
                Click(Codebook.RecordMenu.DropDownItems.Cast<ToolStripItem>(), "#7009");
            Assert.Equal(4.4, Price(shop.BlueShirt, shop.Eur, false), 6);
            Assert.Equal(5.32, Price(shop.BlueShirt, shop.Eur, true), 6);
            // Exactly one message box appears during the conversion. It reads "#7035" and is
            // answered with OK.
            Assert.Equal(new[] { "#7035" }, messages);
        }

        /// <summary>
        /// The selected rows' prices raised by 10 % with rounding through the mass price dialog.
        /// </summary>
        private void RaisePricesByTenPercentRounded()
        {
            // Ticks the "#7309" and "#7302" boxes, enters 10 in the first text box, and accepts.
            // The dialog is opened by the record-menu item "#7014" for the selected rows.
            using (Host.User<MassPriceReplace>(dialog =>
            {
                Host.All(dialog).OfType<CheckBox>().Single(c => c.Text == "#7309").Checked = true;
                Host.All(dialog).OfType<CheckBox>().Single(c => c.Text == "#7302").Checked = true;
                Host.All(dialog).OfType<TextBox>().First().Text = "10";
                dialog.AcceptButton.PerformClick();
            }))
                Click(Codebook.RecordMenu.DropDownItems.Cast<ToolStripItem>(), "#7014");
        }

        [Fact]
        public void PricesOfANewDatabaseChangeByAPercentageWithItsRounding()
        {
            // Replaces the fixture with one built from "login.sql". The new fixture is disposed in
            // Dispose, and the one from the constructor is disposed here.
            server.Dispose();
            server = new SqlServerFixture("login.sql");
            core = server.NewCore();
            // The expected 611 and 1100 match 555 and 1000 raised by 10 %. The 610.5 is rounded up
            // to 611.
            Catalogue.NewShop(core, 555, 1000);
            Start();
            SelectLevel("Svetry");
            SelectRows("Svetr 0", "Svetr 1");
            RaisePricesByTenPercentRounded();
            Assert.Equal(new[] { 611.0, 1100.0 }, new[] { "S-0", "S-1" }.Select(n => Convert.ToDouble(Scalar(
                "SELECT [numValue] FROM [Price] [C] JOIN [Product] [P] ON [P].[intIDProduct] = [C].[intIDProduct] WHERE [P].[strCatalogueNumber] = @number", new System.Data.SqlClient.SqlParameter("@number", n)))));
        }

        [Fact]
        public void AThumbnailIsMadeForTheSelectedProduct()
        {
            AddPicture(shop.RedShirt, Color.Crimson);
            string oldThumbnail = Convert.ToString(Scalar("SELECT [strIDThumbnail] FROM [Product] WHERE [intIDProduct] = " + shop.RedShirt.IDProduct));
            Start();
            SelectLevel("Trička");
            SelectRows("Tričko červené");
            // Polls for the thumbnail form and stops before clicking, so a later tick cannot click
            // its apply button again.
            Timer user = new Timer() { Interval = 100 };
            user.Tick += delegate
            {
                Form thumbnails = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ThumbFormAll" && f.Visible);
                if (thumbnails == null) return;
                user.Stop();
                ((Button)thumbnails.Controls.Find("btnApply", true).Single()).PerformClick();
            };
            user.Start();
            using (user)
                Click(Codebook.RecordMenu.DropDownItems.Cast<ToolStripItem>(), "#7015");
            string thumbnail = Convert.ToString(Scalar("SELECT [strIDThumbnail] FROM [Product] WHERE [intIDProduct] = " + shop.RedShirt.IDProduct));
            Assert.NotEqual(oldThumbnail, thumbnail);
            // The thumbnail gets a new file id and the name "T-002_thumb.jpg". Only the new file
            // is stored, with thumbnail data, and the old one is gone.
            Assert.Equal("T-002_thumb.jpg", Scalar("SELECT [strThumbnail] FROM [Product] WHERE [intIDProduct] = " + shop.RedShirt.IDProduct));
            Assert.Equal(1L, Count("FROM [DSG_SQLFile] WHERE [binThumbnail] IS NOT NULL AND [strIDFile] = N'" + thumbnail + "'"));
            Assert.Equal(0L, Count("FROM [DSG_SQLFile] WHERE [strIDFile] = N'" + oldThumbnail + "'"));
        }

        [Fact]
        public void ThumbnailsMadeForAllSelectedProductsAtAPercentageFollowEachPicture()
        {
            AddPicture(shop.RedShirt, Color.Crimson);
            AddPicture(shop.BlueShirt, Color.RoyalBlue, 160, 120);
            Start();
            SelectLevel("Trička");
            SelectRows("Tričko červené", "Tričko modré");
            Timer user = new Timer() { Interval = 100 };
            user.Tick += delegate
            {
                Form thumbnails = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ThumbFormAll" && f.Visible);
                if (thumbnails == null) return;
                user.Stop();
                ((ComboBox)thumbnails.Controls.Find("cbUnits", true).Single()).SelectedIndex = 1;
                ((NumericUpDown)thumbnails.Controls.Find("nudWidth", true).Single()).Value = 50;
                ((NumericUpDown)thumbnails.Controls.Find("nudHeight", true).Single()).Value = 50;
                ((Button)thumbnails.Controls.Find("btnApplyAll", true).Single()).PerformClick();
            };
            user.Start();
            using (user)
                Click(Codebook.RecordMenu.DropDownItems.Cast<ToolStripItem>(), "#7015");
            foreach (Product product in new[] { shop.RedShirt, shop.BlueShirt })
            {
                byte[] data = (byte[])Scalar("SELECT [F].[binData] FROM [DSG_SQLFile] [F] JOIN [Product] [P] ON [P].[strIDThumbnail] = [F].[strIDFile] WHERE [P].[intIDProduct] = @product", new System.Data.SqlClient.SqlParameter("@product", product.IDProduct));
                using (Image thumbnail = Image.FromStream(new System.IO.MemoryStream(data)))
                    Assert.Equal(product == shop.RedShirt ? new Size(160, 120) : new Size(80, 60), thumbnail.Size);
            }
        }

        [Fact]
        public void ProductsDraggedOntoACategoryMoveThere()
        {
            Start();
            SelectLevel("Trička");
            // Takes the item at the grid row index from DataCollection, which assumes the
            // collection is in grid order.
            BaseCodebook.DragData products = new BaseCodebook.DragData() { DragName = "PRODUCT", Data = new object[] { Codebook.DataCollection[Array.IndexOf(Names(), "Tričko modré")] } };
            // Expanding every node gives each one real bounds to aim at.
            Tree.ExpandAll();
            foreach (string level in new[] { "Podle druhu", "Kalhoty" })
            {
                // Aims 5 pixels inside the node and converts to screen coordinates, which is what
                // DragEventArgs carries.
                Point point = Tree.PointToScreen(new Point(Node(level).Bounds.X + 5, Node(level).Bounds.Y + 5));
                DragEventArgs drag = new DragEventArgs(new DataObject(products), 4, point.X, point.Y, DragDropEffects.All, DragDropEffects.None);
                Call(Tree, "OnDragOver", drag);
                // A drag over "Podle druhu" is refused, and one over "Kalhoty" allows Move. The
                // drop handler runs only when Move is allowed.
                Assert.Equal(level == "Kalhoty" ? DragDropEffects.Move : DragDropEffects.None, drag.Effect);
                if (drag.Effect == DragDropEffects.Move)
                    Call(Tree, "OnDragDrop", drag);
            }
            // After the drop, the product's level link points to "Kalhoty" and the grid shows that
            // level.
            Assert.Equal(shop.Trousers.IDLevel, Convert.ToInt32(Scalar("SELECT [intIDLevel] FROM [ProductInLevel] WHERE [intIDProduct] = " + shop.BlueShirt.IDProduct)));
            Assert.Equal("Kalhoty", Codebook.HeaderText);
            Assert.Contains("Tričko modré", Names());
        }

        [Fact]
        public void AProductIsAddedWhileTheLicenceDataIsRefused()
        {
            Start();
            SelectLevel("Kalhoty");
            Codebook.AddItem();
            MasterEditForm add = Application.OpenForms.OfType<MasterEditForm>().Single(f => f.Visible);
            ((Product)((IMasterEditControl)add.ClientUserControl).ActualItem).VATRate = shop.Vat;
            Type(add, "leProductName", "Kraťasy");
            Type(add, "leCatalogueNumber", "K-002");
            add.AcceptButton.PerformClick();
            // The licence restrictions are still not loaded after adding, and the new product is
            // still listed and linked to "Kalhoty".
            Assert.False(MSRestrictions.Instance.Loaded);
            Assert.Contains("Kraťasy", Names());
            Assert.Equal(1L, Count("FROM [ProductInLevel] [I] INNER JOIN [ProductLangAttrs] [A] ON [A].[intIDProduct] = [I].[intIDProduct] WHERE [A].[strName] = N'Kraťasy' AND [I].[intIDLevel] = " + shop.Trousers.IDLevel));
        }
    }
}
