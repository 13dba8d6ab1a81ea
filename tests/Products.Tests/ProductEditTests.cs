/*
 * UI tests that drive the designer's product edit form against a fresh SQL Server test database
 * built for each test. Open starts the main window over a temporary layout on its first call and
 * reuses it afterwards; then it selects a category level and opens a product through the products
 * codebook. The tests set the form's private controls through reflection, save, and check the
 * result by loading the product again or by raw SQL. Modal dialogs and message boxes are answered
 * by WinForms timers that are started before the click that opens them. The modal loop still
 * dispatches timer ticks, so the timer acts while the click is blocked. Answer stores the text of
 * each message box in messages for later assertions, and Dispose closes every form and releases
 * the database.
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
using Xunit;

namespace Products.Tests
{
    /// <summary>
    /// The product edit form as the products module opens it: a tab's job each, saved and opened
    /// again, then its rules and error paths.
    /// </summary>
    public class ProductEditTests : IDisposable
    {
        /// <summary>
        /// Not readonly: the tests that need a database seeded from "login.sql" dispose this
        /// fixture and put a new one here, so Dispose always releases the current one.
        /// </summary>
        private SqlServerFixture server = new SqlServerFixture();
        /// <summary>
        /// Business core of the current database; it is replaced together with server, and every
        /// Scalar query runs through it.
        /// </summary>
        private BusinessCore core;
        /// <summary>
        /// Catalogue fixture built on the constructor's database; the tests that swap the database
        /// use Catalogue.NewShop instead of it.
        /// </summary>
        private readonly Catalogue shop;
        /// <summary>
        /// Texts collected by Answer from each message box it clicks, plus grid data errors in one
        /// test; assertions compare these resource keys, so any unexpected box or error changes the
        /// list.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Null until the first Open (or until a test starts the window itself); Dispose checks for
        /// this before closing it.
        /// </summary>
        private MainForm main;

        /// <summary>
        /// Each test instance gets its own database: the admin login the layout's config expects, a
        /// default language saved before the catalogue is built, then the catalogue fixture.
        /// </summary>
        public ProductEditTests()
        {
            core = server.NewCore();
            Host.AddAdmin(core);
            new Language(core) { Name = "Čeština", IsDefault = true }.Save();
            shop = new Catalogue(core);
        }

        /// <summary>
        /// Every other open form (edit forms, dialogs a failed test left open) is disposed first,
        /// then the main window is closed if it was started, and only then is the database
        /// released.
        /// </summary>
        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != main).ToArray())
                form.Dispose();
            if (main != null && !main.IsDisposed)
                main.Close();
            server.Dispose();
        }

        /// <summary>
        /// The codebook shown for the selected module; Single throws when none or more than one
        /// non-container codebook is on the window, so it is read only after a module node is
        /// selected.
        /// </summary>
        private BaseCodebook Codebook
        {
            get { return Host.All(main).OfType<BaseCodebook>().Single(c => !(c is ContainerCodebook)); }
        }

        /// <summary>
        /// Starts the designer in the products module on the level and opens the product (a new one
        /// when null) in the edit form.
        /// </summary>
        private UserControl Open(Level level, Product product)
        {
            // The main window is built once per test; later calls only switch the level and open
            // another item.
            if (main == null)
            {
                // The layout's Modules folder holds only the products module, so its module tree
                // has the products node at the top.
                main = Host.Start(Host.Layout(server, "ProductsModule.dll"));
                // The module tree is the first TreeView whose first node reads #660; selecting
                // that node shows the products codebook.
                TreeView modules = Host.All(main).OfType<TreeView>().First(t => t.Nodes.Count > 0 && t.Nodes[0].Text == "#660");
                modules.SelectedNode = modules.Nodes[0];
                // DoEvents lets the selection handlers build the module's views before the
                // category tree is searched.
                Application.DoEvents();
            }
            TreeView tree = Host.All(main).OfType<TreeView>().Single(t => t.GetType().Name == "AVCategoryTreeView");
            // The level's node is found by its trimmed text, at any depth; Single throws if the
            // name is missing or appears twice.
            tree.SelectedNode = Host.Flatten(tree.Nodes).Single(n => n.Text.Trim() == level.Name);
            Application.DoEvents();
            // Null opens an empty form through AddItem; otherwise the product's row is selected
            // and edited.
            if (product == null)
                Codebook.AddItem();
            else
            {
                Codebook.DataGrid.ClearSelection();
                // The row index is the index of the item in DataCollection whose primary key
                // matches, which relies on the grid listing rows in the collection's order;
                // ClearSelection first keeps EditItem from seeing other rows.
                Codebook.DataGrid.Rows[Enumerable.Range(0, Codebook.DataCollection.Count).Single(i => Codebook.DataCollection[i].PrimaryKey == product.PrimaryKey)].Selected = true;
                Codebook.EditItem();
            }
            Application.DoEvents();
            // Only one MasterEditForm may be visible; its client control is what the tests reach
            // into with F.
            return Application.OpenForms.OfType<MasterEditForm>().Single(f => f.Visible).ClientUserControl;
        }


        /// <summary>
        /// Reads a private instance field by name. GetField does not return private fields declared
        /// on a base class, and a misspelt name gives null, so the GetValue call then throws.
        /// </summary>
        private static T F<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Invokes a method of any visibility by name and argument count, taking the first match
        /// from GetMethods; this is how protected OnLeave and the form's private handlers are run.
        /// </summary>
        private static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == method && m.GetParameters().Length == arguments.Length).Invoke(target, arguments);
        }

        /// <summary>
        /// Types the text into the edit form's box and leaves it.
        /// </summary>
        private static void Type(UserControl edit, string box, string text)
        {
            // Setting Text alone does not raise Leave, so OnLeave is invoked to run whatever the
            // box does when focus leaves it, such as colouring the EAN box.
            Control control = F<Control>(edit, box);
            control.Text = text;
            Call(control, "OnLeave", EventArgs.Empty);
        }

        private static void Tab(UserControl edit, string page)
        {
            // Tab pages are fields of the edit control under their designer names; DoEvents lets
            // the page's on-show handlers fill it before the test reads it.
            TabControl tabs = F<TabControl>(edit, "tcMain");
            tabs.SelectedTab = F<TabPage>(edit, page);
            Application.DoEvents();
        }

        private static bool Save(UserControl edit)
        {
            // SaveItem's result is returned, but the form is closed either way, so a refused save
            // also ends this edit session.
            MasterEditForm form = (MasterEditForm)edit.FindForm();
            bool saved = form.SaveItem();
            form.Close();
            Application.DoEvents();
            return saved;
        }

        /// <summary>
        /// Picks the rows (all when none named) in the next codebook dialog.
        /// </summary>
        private static Timer Pick(params int[] rows)
        {
            // With no row numbers every row is taken; Pick(0) takes the first row only.
            return Pick(delegate(BaseCodebook codebook, int row) { return rows.Length == 0 || rows.Contains(row); });
        }

        /// <summary>
        /// Returns the running timer; callers wrap the opening click in a using block so the timer
        /// is disposed once the dialog has closed and the click returns.
        /// </summary>
        private static Timer Pick(Func<BaseCodebook, int, bool> take)
        {
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += delegate
            {
                // The dialog is recognised as any visible modal form that holds a codebook,
                // whatever its type.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && Host.All(f).OfType<BaseCodebook>().Any());
                if (dialog == null) return;
                // Stopping before acting keeps a later tick from acting on the same dialog again.
                timer.Stop();
                BaseCodebook codebook = Host.All(dialog).OfType<BaseCodebook>().Single();
                // Each row's selection is set from the predicate, then the dialog's AcceptButton
                // confirms; a dialog without an AcceptButton would throw here.
                codebook.DataGrid.ClearSelection();
                foreach (DataGridViewRow row in codebook.DataGrid.Rows)
                    row.Selected = take(codebook, row.Index);
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            return timer;
        }

        private static Timer PickProducts(params string[] catalogueNumbers)
        {
            // Rows are matched by the catalogue number of the Product behind them, so the dialog's
            // collection must hold products.
            return Pick(delegate(BaseCodebook codebook, int row) { return catalogueNumbers.Contains(((Product)codebook.DataCollection[row]).CatalogueNumber); });
        }

        /// <summary>
        /// Answers the message boxes that open with the buttons in turn, keeping their texts.
        /// </summary>
        private Timer Answer(params string[] buttons)
        {
            // Button names are used in order, one per message box; a box is recorded in answered
            // so a box still visible after its click is not answered twice. Once the queue is
            // empty the timer keeps ticking but does nothing until it is disposed.
            Queue<string> queue = new Queue<string>(buttons);
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += delegate
            {
                DropShadowForm dialog = Application.OpenForms.OfType<DropShadowForm>().FirstOrDefault(f => f.Visible && !answered.Contains(f));
                if (dialog == null || queue.Count == 0) return;
                answered.Add(dialog);
                // The box's text is kept as the texts of its HTML labels joined by "|"; the button
                // is then looked up by control name at any depth, and Single throws if it is
                // missing.
                messages.Add(string.Join("|", Host.All(dialog).OfType<AVHTMLLabel>().Select(l => l.Text)));
                ((Button)dialog.Controls.Find(queue.Dequeue(), true).Single()).PerformClick();
            };
            timer.Start();
            return timer;
        }

        private object Scalar(string sql)
        {
            // Runs raw SQL on the test database; UPDATE statements go through here too and their
            // result is ignored.
            return core.DBEngineMod.ExecuteScalar(CommandType.Text, sql);
        }

        private int LastProduct()
        {
            // The highest product id is taken as the newest product, which holds while each test
            // saves one product at a time.
            return Convert.ToInt32(Scalar("SELECT MAX([intIDProduct]) FROM [Product]"));
        }

        /// <summary>
        /// A new product is saved with data from the general tab and the three codebook dialogs; it
        /// is then reopened and saved again.
        /// </summary>
        [Fact]
        public void ANewProductKeepsItsGeneralDataAndIsEditedAgain()
        {
            Manufacturer maker = new Manufacturer(core) { Name = "Výrobce" };
            maker.Save();
            Supplier supplier = new Supplier(core) { Name = "Dodavatel" };
            supplier.Save();
            UserControl edit = Open(shop.Trousers, null);
            Type(edit, "leProductName", "Kraťasy");
            Type(edit, "leCatalogueNumber", "K-010");
            Type(edit, "avleEAN", "4006381333931");
            // The number's EAN-13 check digit fits: the weighted sum of its first twelve digits is
            // 89, which gives 1. The box must then turn LightGreen; the number ending in 2 below
            // must turn LightSalmon.
            Assert.Equal(Color.LightGreen, F<Control>(edit, "avleEAN").BackColor);
            Type(edit, "leMernaJednotka", "bal");
            // The kind combo's index 1 is expected back as Kind (short)1, and 7 items in store as
            // AmountInStore 7.0.
            F<ComboBox>(edit, "cbKind").SelectedIndex = 1;
            F<LabeledCurrencyEdit>(edit, "leItemsInStore").Value = 7;
            CheckedListBox flags = F<CheckedListBox>(edit, "lbFlags");
            // Only New and FreeShippingForOrder are ticked; the saved product is expected to have
            // FreeShipping set as well.
            flags.SetItemChecked(flags.Items.IndexOf(ProductFlag.New), true);
            flags.SetItemChecked(flags.Items.IndexOf(ProductFlag.FreeShippingForOrder), true);
            // Each Pick(0) takes the first row of the dialog the button opens: the first VAT rate,
            // manufacturer and supplier are expected to be the shop's rate and the two just saved.
            using (Pick(0))
                F<Button>(edit, "btnSelectVATRate").PerformClick();
            using (Pick(0))
                F<Button>(edit, "btnSelectManufacturer").PerformClick();
            using (Pick(0))
                F<Button>(edit, "btnSelectSupplier").PerformClick();
            Assert.True(Save(edit));

            Product saved = new Product(core, LastProduct());
            // Both sides are object arrays, so values of different types are compared in one
            // assertion; each expected value must match the boxed type exactly, for example a
            // short for Kind and a double for the amount.
            Assert.Equal(new object[] { "K-010", "4006381333931", "bal", (short)1, 7.0, true, true, true, shop.Vat.IDVATRate, maker.IDManufacturer, supplier.IDSupplier },
                new object[] { saved.CatalogueNumber, saved.EAN, saved.MeasurementUnit, saved.Kind, saved.AmountInStore, saved.New, saved.FreeShippingForOrder, saved.FreeShipping, saved.IDVATRate, saved.Manufacturer.IDManufacturer, saved.Supplier.IDSupplier });
            // The product added while a level is selected is placed in that level.
            Assert.Equal(shop.Trousers.IDLevel, saved.Inlevels[0].IDLevel);

            edit = Open(shop.Trousers, saved);
            // The reopened form shows the stored texts, including the chosen manufacturer,
            // supplier and the rate shown as "21 %".
            Assert.Equal(new[] { "Kraťasy", "K-010", "Výrobce", "Dodavatel", "21 %", "bal" },
                new[] { "leProductName", "leCatalogueNumber", "leManufacturer", "leSupplier", "leVATRate", "leMernaJednotka" }.Select(n => F<Control>(edit, n).Text));
            // The flag's index comes from the first form's list, so both forms are expected to
            // list the flags in the same order.
            Assert.True(F<CheckedListBox>(edit, "lbFlags").GetItemChecked(flags.Items.IndexOf(ProductFlag.New)));
            Type(edit, "avleEAN", "4006381333932");
            Assert.Equal(Color.LightSalmon, F<Control>(edit, "avleEAN").BackColor);
            Type(edit, "leProductName", "Kraťasy letní");
            Assert.True(Save(edit));
            // The edited name lands in the first language entry, the default language's.
            Assert.Equal("Kraťasy letní", new Product(core, saved.IDProduct).ProductLangAttrs[0].Name);
        }

        /// <summary>
        /// Gives the item a name in the active language and the same TextID, saves it and returns
        /// it, so a new object can be named and used in one expression.
        /// </summary>
        private T Named<T>(T item, string name) where T : ISObjectBase
        {
            ((LanguageAttrs)item.AddNewLanguageAttrs(core.ActiveLanguage)).Name = name;
            item.ISObject.TextID = name;
            item.Save();
            return item;
        }

        /// <summary>
        /// Properties of every type (intervals 1..10 and 2020-01-01..2020-12-31 by default), with
        /// the text values S, M, L and a default one.
        /// </summary>
        private Property[] Properties()
        {
            // One property per distinct EnumPropertyType value; Distinct drops repeated values
            // that enum aliases would give. Each property has unit cm, and the interval types get
            // a default written as "from;to".
            return Enum.GetValues(typeof(EnumPropertyType)).Cast<EnumPropertyType>().Distinct().Select(type =>
            {
                Property property = new Property(core) { Type = (int)type, Unit = "cm" };
                property.DefaultValue = type == EnumPropertyType.NumericInterval ? "1;10" : type == EnumPropertyType.DateInterval ? "2020-01-01;2020-12-31" : null;
                Named(property, type.ToString());
                foreach (string size in new[] { "S", "M", "L" })
                {
                    // Only M is the default text value, so a value-list parameter is expected to
                    // default to M.
                    PropertyTextValue value = new PropertyTextValue(core, property) { IsDefault = size == "M" };
                    value.AddNewLangTextValue(core.ActiveLanguage).Value = size;
                    value.Save();
                }
                return property;
            }).ToArray();
        }

        private static Control Panel(UserControl edit, string area)
        {
            // The editor for the selected parameter is the single visible child of the named
            // panel; Single throws if none or several are visible.
            return F<Panel>(edit, area).Controls.Cast<Control>().Single(c => c.Visible);
        }

        [Fact]
        public void CategoriesPricesTextsAndLanguagesAreSaved()
        {
            // A second language has to exist so that it can be picked in the language dialog
            // later.
            new Language(core) { Name = "English" }.Save();
            UserControl edit = Open(shop.Shirts, shop.RedShirt);
            Tab(edit, "tpCategories");
            // Ticking the node Kalhoty adds the second category; the assertion after saving
            // expects it to be shop.Trousers.
            Host.Flatten(F<TreeView>(edit, "categoryTreeView").Nodes).Single(n => n.Text.Trim() == "Kalhoty").Checked = true;

            Tab(edit, "tpPrices");
            DataGridView prices = F<DataGridView>(edit, "dgPriceLists");
            // The grid's Tag holds the price list ids in row order, so the end price list's row is
            // found by IndexOf.
            int row = ((List<int>)prices.Tag).IndexOf(shop.EndList.IDPriceList);
            prices[2, row].Value = "150 Kč";
            // Setting a cell value does not run the form's price handler, so it is called directly
            // for column 2 of that row.
            Call(edit, "dgPriceLists_WritePrice", prices, new DataGridViewCellEventArgs(2, row));

            Tab(edit, "tpDescription");
            Type(edit, "tbDescription", "Bavlněné tričko");
            // The keywords are typed comma-separated; they are stored as "léto,bavlna" without the
            // space and show as two list items after reopening.
            Timer keyword = Host.User<InputQueryForm>(query => { query.LabeledEdit.Text = "léto, bavlna"; query.AcceptButton.PerformClick(); });
            using (keyword)
                F<Button>(edit, "btnAddKeyWord").PerformClick();
            Tab(edit, "tabSEO");
            // The title checkbox is ticked before the title is typed.
            F<CheckBox>(edit, "chbTitleEnabled").Checked = true;
            Type(edit, "tbTitle", "Červené tričko | Obchod");
            Type(edit, "tbPageDescription", "Tričko z bavlny");
            // An own field with a value in this language only.
            Tab(edit, "tbOwnFields");
            // The row holds a name, an empty middle cell and a value; it reads back unchanged
            // after reopening.
            F<DataGridView>(F<object>(edit, "ownfields"), "grid").Rows.Add("Barva", null, "červená");

            // The toolbar item #7410 adds the language picked in the dialog; the name typed
            // afterwards is expected under English, while the Czech name stays as it was.
            using (Pick(delegate(BaseCodebook codebook, int r) { return ((Language)codebook.DataCollection[r]).Name == "English"; }))
                F<ToolStrip>(edit, "tbLangAttrs").Items.Cast<ToolStripItem>().Single(i => i.Text == "#7410").PerformClick();
            Type(edit, "leProductName", "Red T-shirt");
            Assert.True(Save(edit));

            Product saved = new Product(core, shop.RedShirt.IDProduct);
            Assert.Equal(new[] { shop.Shirts.IDLevel, shop.Trousers.IDLevel }, Enumerable.Range(0, saved.Inlevels.Count).Select(i => saved.Inlevels[i].IDLevel).OrderBy(i => i));
            Price end = saved.Prices.FindPrice(shop.Czk.IDCurrency, shop.EndList.IDPriceList);
            // The price is written net only: its Value is 150 and ValueWithVat is expected to hold
            // int.MinValue.
            Assert.Equal(new[] { 150.0, int.MinValue }, new[] { end.Value, end.ValueWithVat });
            ProductBaseLangAttrs czech = saved.GetLangAttrs(core.ActiveLanguage.IDLanguage);
            Assert.Equal(new[] { "Bavlněné tričko", "léto,bavlna", "Červené tričko | Obchod", "Tričko z bavlny" }, new[] { czech.Description, czech.Keywords, czech.Title, czech.PageDescription });
            // Language entries are compared in stored order: the default language's name first,
            // then English.
            Assert.Equal(new[] { "Tričko červené", "Red T-shirt" }, Enumerable.Range(0, saved.ProductLangAttrs.Count).Select(i => saved.ProductLangAttrs[i].Name));
            // The net price alone gives the list its price with the VAT rate of 21 %.
            int column = Codebook.DataGrid.GridDefinition.Columns.FindIndex(c => c.Name == "endpricewithvat");
            // The products grid works out the price with VAT from the net price: 150 × 1.21 =
            // 181.5, shown with N2 in the current culture and the suffix Kč.
            Assert.Equal(string.Format("{0:N2} Kč", 181.5), Codebook.DataGrid.Rows[Enumerable.Range(0, Codebook.DataCollection.Count).Single(i => Codebook.DataCollection[i].PrimaryKey == saved.PrimaryKey)].Cells[column].FormattedValue);

            edit = Open(shop.Shirts, saved);
            Tab(edit, "tpDescription");
            // The stored keyword string is split back into one list item per keyword.
            Assert.Equal(new object[] { "léto", "bavlna" }, F<ListBox>(edit, "lbKeyWords").Items.Cast<object>());
            Tab(edit, "tbOwnFields");
            DataGridView own = F<DataGridView>(F<object>(edit, "ownfields"), "grid");
            Assert.Equal(new object[] { "Barva", null, "červená" }, new[] { own[0, 0].Value, own[1, 0].Value, own[2, 0].Value });
        }

        /// <summary>
        /// Editing the last of three keywords into the first one's text keeps that keyword once, at
        /// the edited position.
        /// </summary>
        [Fact]
        public void TheLastKeywordEditedIntoAnEarlierOneIsKeptOnce()
        {
            UserControl edit = Open(shop.Shirts, shop.RedShirt);
            Tab(edit, "tpDescription");
            using (Host.User<InputQueryForm>(query => { query.LabeledEdit.Text = "léto, bavlna, jaro"; query.AcceptButton.PerformClick(); }))
                F<Button>(edit, "btnAddKeyWord").PerformClick();
            ListBox keywords = F<ListBox>(edit, "lbKeyWords");
            // Trace: the list is [léto, bavlna, jaro]; jaro becomes léto, giving [léto, bavlna,
            // léto], and the earlier léto is dropped, so [bavlna, léto] remains.
            keywords.SelectedIndex = 2;
            using (Host.User<InputQueryForm>(query => { query.LabeledEdit.Text = "léto"; query.AcceptButton.PerformClick(); }))
                F<Button>(edit, "btnUpdateKeyWord").PerformClick();
            Assert.Equal(new object[] { "bavlna", "léto" }, keywords.Items.Cast<object>());
            Assert.True(Save(edit));
            // The list order is what gets stored, joined by commas.
            Assert.Equal("bavlna,léto", new Product(core, shop.RedShirt.IDProduct).GetLangAttrs(core.ActiveLanguage.IDLanguage).Keywords);
        }

        [Fact]
        public void RelationsPicturesAndOtherReferencesAreSaved()
        {
            UserControl edit = Open(shop.Shirts, shop.BlueShirt);
            Tab(edit, "tpRelations");
            DataGridView relations = F<DataGridView>(edit, "dgRelations");
            // The blue shirt starts with one relation, K-001, in the first row.
            Assert.Equal("K-001", relations[0, 0].Value);
            using (PickProducts("T-002", "M-001"))
                F<ToolStripButton>(edit, "btnAddRelation").PerformClick();
            relations.CurrentCell = relations[0, 0];
            // Moving the first row down puts K-001 second; the two picked products may come in
            // either order, so the full set is compared sorted.
            Call(edit, "btnDown_Click", edit, EventArgs.Empty);
            string[] shown = relations.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
            Assert.Equal("K-001", shown[1]);
            Assert.Equal(new[] { "K-001", "M-001", "T-002" }, shown.OrderBy(n => n));

            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "blue.png");
            using (Bitmap bitmap = new Bitmap(80, 60))
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            Tab(edit, "tpPictures");
            Call(edit, "AddPictureFile", file, false);
            // The file is added with the flag false and then true; after saving, two stored file
            // rows refer to the product.
            Call(edit, "AddPictureFile", file, true);
            Tab(edit, "tpOtherRefers");
            // The links grid is the only DataGridView on its tab; the second column holds the name
            // read back after reopening.
            DataGridView links = Host.All(F<TabPage>(edit, "tpOtherRefers")).OfType<DataGridView>().Single();
            links.Rows.Add();
            links[0, 0].Value = "https://example.com/blue";
            links[1, 0].Value = "Maker";
            Assert.True(Save(edit));

            CoupledProductCollection coupled = new Product(core, shop.BlueShirt.IDProduct).CoupledProducts;
            // The coupled products, ordered by Ordering, must match the grid's row order, so the
            // order shown is what gets stored.
            Assert.Equal(shown, Enumerable.Range(0, coupled.Count).Select(i => coupled[i]).OrderBy(c => c.Ordering).Select(c => c.BandedProduct.CatalogueNumber));
            Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [DSG_SQLFile] WHERE [intSubLevelID] = " + shop.BlueShirt.IDProduct)));
            edit = Open(shop.Shirts, shop.BlueShirt);
            Tab(edit, "tpOtherRefers");
            Assert.Equal("Maker", Host.All(F<TabPage>(edit, "tpOtherRefers")).OfType<DataGridView>().Single()[1, 0].Value);
            Tab(edit, "tpPictures");
            // After reopening, the picture list shows one item; deleting it with the flag true
            // leaves one stored file row.
            Assert.Equal(1, F<ListBox>(edit, "imageListBox").Items.Count);
            Call(edit, "DeletePicture", true);
            Assert.True(Save(edit));
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [DSG_SQLFile] WHERE [intSubLevelID] = " + shop.BlueShirt.IDProduct)));
        }

        [Fact]
        public void AThumbnailIsKeptWhenMakingANewOneIsCancelled()
        {
            // The picture and thumbnail are made outside the form through the catalogue helper, so
            // the product already has both ids.
            Catalogue.AddPicture(new DesignerInfrastructure(core.DBEngineMod, null, null, null, core, null, null, null, null, null, null, null), shop.RedShirt, Color.Crimson);
            string thumbnail = shop.RedShirt.IDThumbnail;
            // A stored picture without its size: the thumbnail is made from the stored record.
            Scalar("UPDATE [DSG_SQLFile] SET [intSize] = 0 WHERE [strIDFile] = N'" + shop.RedShirt.IDPicture + "'");
            UserControl edit = Open(shop.Shirts, shop.RedShirt);
            Tab(edit, "tpPictures");
            Timer user = new Timer() { Interval = 100 };
            user.Tick += delegate
            {
                // The timer closes the thumbnail tool as soon as it shows, which cancels making a
                // new thumbnail.
                Form tool = Application.OpenForms.OfType<ThumbForm>().FirstOrDefault(f => f.Visible);
                if (tool == null) return;
                user.Stop();
                tool.Close();
            };
            user.Start();
            using (user)
                F<ToolStripMenuItem>(edit, "btnGenerateImage").PerformClick();
            // A change on the general tab is saved as well; the stored thumbnail id must still be
            // the earlier one, and its file row must exist exactly once.
            Type(edit, "leCatalogueNumber", "T-002b");
            Assert.True(Save(edit));
            Assert.Equal(thumbnail, Scalar("SELECT [strIDThumbnail] FROM [Product] WHERE [intIDProduct] = " + shop.RedShirt.IDProduct));
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [DSG_SQLFile] WHERE [strIDFile] = N'" + thumbnail + "'")));
        }

        [Fact]
        public void ParametersAndSelectableParametersOfEveryTypeAreSaved()
        {
            Property[] properties = Properties();
            UserControl edit = Open(shop.Trousers, shop.Jeans);
            Tab(edit, "tpProperties");
            // Pick() with no rows takes every property in the dialog, and the list is expected to
            // hold seven parameters.
            using (Pick())
                F<ToolStripButton>(edit, "btnAddParameter").PerformClick();
            ListBox parameters = F<ListBox>(edit, "lbParameters");
            Assert.Equal(7, parameters.Items.Count);
            foreach (Property property in properties)
            {
                parameters.SelectedIndex = parameters.Items.Cast<ProductPropertyRefinement>().ToList().FindIndex(p => p.Property.PrimaryKey == property.PrimaryKey);
                Control panel = Panel(edit, "pnlPropertyClientArea");
                // The editor panel shown for each parameter must report the property's type
                // through its PropertyType property.
                Assert.Equal((EnumPropertyType)property.Type, (EnumPropertyType)panel.GetType().GetProperty("PropertyType").GetValue(panel, null));
                if (property.Type == (int)EnumPropertyType.Boolean)
                {
                    F<CheckBox>(panel, "cbUseDefault").Checked = false;
                    F<RadioButton>(panel, "rbOn").Checked = true;
                }
                else if (property.Type == (int)EnumPropertyType.NumericInterval)
                {
                    F<CheckBox>(panel, "cbUseDefault").Checked = false;
                    // The minimum is set to 5 and then the maximum to 3, below it; the saved
                    // interval is expected as 5 to 6, shown as "5 - 6".
                    F<LabeledCurrencyEdit>(panel, "leMinValue").Value = 5;
                    F<LabeledCurrencyEdit>(panel, "leMaxValue").Value = 3;
                }
                else if (property.Type == (int)EnumPropertyType.ValueList)
                {
                    // Turning off the default alone leaves the value list on its default text
                    // value; M is expected to be saved.
                    F<CheckBox>(panel, "cbUseDefault").Checked = false;
                }
                else if (property.Type == (int)EnumPropertyType.Numeric)
                {
                    // The property has no default: the value box opens at 0.
                    F<CheckBox>(panel, "cbUseDefault").Checked = false;
                    Assert.True(F<CurrencyEdit>(panel, "ceValue").Enabled);
                    F<CurrencyEdit>(panel, "ceValue").Value = 42;
                }
            }

            using (Pick())
                F<ToolStripButton>(edit, "btnAddProperty").PerformClick();
            // Picking all properties again gives seven selectable parameters; the numeric interval
            // one is edited as must-choose.
            ListBox selectable = F<ListBox>(edit, "lbSelectableParameters");
            Assert.Equal(7, selectable.Items.Count);
            selectable.SelectedIndex = selectable.Items.Cast<ProductPropertyRefinement>().ToList().FindIndex(p => p.Property.Type == (int)EnumPropertyType.NumericInterval);
            F<CheckBox>(edit, "chbMustChoose").Checked = true;
            Control interval = Panel(edit, "pnlPropertyClientAreaPanel");
            // 15 lies above the end of the property's default "1;10"; 10 is expected after saving.
            F<CurrencyEdit>(interval, "ceValue").Value = 15;
            F<CheckBox>(interval, "cbUseCharges").Checked = true;
            // Step 0.5 with charge 20 is expected back as IntervalStep and
            // IntervalStepExtraCharge.
            F<CurrencyEdit>(interval, "ceChargeStep").Value = 0.5;
            F<LabeledCurrencyEdit>(interval, "leCharge").Value = 20;
            Assert.True(Save(edit));

            Product saved = new Product(core, shop.Jeans.IDProduct);
            // Looks up the saved parameter of a type; Single relies on the product having exactly
            // one parameter per type.
            Func<EnumPropertyType, ProductPropertyRefinement> parameter = type => Enumerable.Range(0, saved.ProductParameters.Count).Select(i => (ProductPropertyRefinement)saved.ProductParameters[i]).Single(p => p.Property.Type == (int)type);
            Assert.Equal(true, parameter(EnumPropertyType.Boolean).DB_DefaultBool);
            Assert.Equal(new[] { 5.0, 6.0 }, new[] { parameter(EnumPropertyType.NumericInterval).DB_NumberFrom, parameter(EnumPropertyType.NumericInterval).DB_NumberTo });
            Assert.Equal("M", parameter(EnumPropertyType.ValueList).DefaultPropertyTextValue.GetValue(core.ActiveLanguage));
            Assert.Equal("5 - 6", parameter(EnumPropertyType.NumericInterval).DefaultValue);
            Assert.Equal(42.0, parameter(EnumPropertyType.Numeric).DB_DefaultNumber);
            ProductPropertyRefinement numbers = Enumerable.Range(0, saved.SelectableProps.Count).Select(i => (ProductPropertyRefinement)saved.SelectableProps[i]).Single(p => p.Property.Type == (int)EnumPropertyType.NumericInterval);
            // The default is kept inside the property's interval 1..10.
            Assert.Equal(new object[] { true, 10.0, 0.5, 20.0 }, new object[] { numbers.MustChoose, numbers.DB_DefaultNumber, numbers.IntervalStep, numbers.IntervalStepExtraCharge });
            ProductPropertyRefinement values = Enumerable.Range(0, saved.SelectableProps.Count).Select(i => (ProductPropertyRefinement)saved.SelectableProps[i]).Single(p => p.Property.Type == (int)EnumPropertyType.ValueList);
            // The selectable value list gets one text value refinement for each of S, M and L.
            Assert.Equal(3, values.ProductPropertyTextValueRefinements.Count);

            edit = Open(shop.Trousers, saved);
            Tab(edit, "tpProperties");
            Assert.Equal(new[] { 7, 7 }, new[] { F<ListBox>(edit, "lbParameters").Items.Count, F<ListBox>(edit, "lbSelectableParameters").Items.Count });
            // The caption is expected without a trailing "*" after merely opening the form and
            // showing the tab.
            Assert.False(((MasterEditForm)edit.FindForm()).Text.EndsWith("*"));
            parameters = F<ListBox>(edit, "lbParameters");
            parameters.SelectedIndex = parameters.Items.Cast<ProductPropertyRefinement>().ToList().FindIndex(p => p.Property.Type == (int)EnumPropertyType.Numeric);
            Assert.Equal(42.0, F<CurrencyEdit>(Panel(edit, "pnlPropertyClientArea"), "ceValue").Value);
        }

        [Fact]
        public void AParameterShownAfterOneOfItsTypeKeepsItsOwnValue()
        {
            // Each type gets an inherited and an own property; after reopening, each own parameter
            // is shown right after the other one of its type, and its values must stay its own.
            EnumPropertyType[] types = { EnumPropertyType.Numeric, EnumPropertyType.Date, EnumPropertyType.DateInterval };
            Dictionary<string, Property> properties = new Dictionary<string, Property>();
            foreach (EnumPropertyType type in types)
                foreach (string own in new[] { "inherited", "own" })
                    properties[type + " " + own] = Named(new Property(core) { Type = (int)type, Unit = "cm", DefaultValue = type == EnumPropertyType.DateInterval ? "2020-01-01;2020-12-31" : null }, type + " " + own);
            UserControl edit = Open(shop.Trousers, shop.Jeans);
            Tab(edit, "tpProperties");
            using (Pick())
                F<ToolStripButton>(edit, "btnAddParameter").PerformClick();
            ListBox parameters = F<ListBox>(edit, "lbParameters");
            Func<string, Control> select = name =>
            {
                // The lambda reads the variable parameters, not a copy of it, so after it is
                // reassigned to the reopened form's list the same helper selects there.
                parameters.SelectedIndex = parameters.Items.Cast<ProductPropertyRefinement>().ToList().FindIndex(p => p.Property.PrimaryKey == properties[name].PrimaryKey);
                return Panel(edit, "pnlPropertyClientArea");
            };
            Control panel = select("Numeric own");
            F<CheckBox>(panel, "cbUseDefault").Checked = false;
            F<CurrencyEdit>(panel, "ceValue").Value = 42;
            panel = select("Date own");
            F<CheckBox>(panel, "cbUseDefault").Checked = false;
            F<DateTimePicker>(panel, "dtpDate").Value = new DateTime(2021, 5, 6);
            panel = select("DateInterval own");
            F<CheckBox>(panel, "cbUseDefault").Checked = false;
            // The end date is set before the start date; the interval is expected as 2021-03-01 to
            // 2021-04-01.
            F<DateTimePicker>(panel, "dtpDateTo").Value = new DateTime(2021, 4, 1);
            F<DateTimePicker>(panel, "dtpDateFrom").Value = new DateTime(2021, 3, 1);
            Assert.True(Save(edit));

            edit = Open(shop.Trousers, new Product(core, shop.Jeans.IDProduct));
            Tab(edit, "tpProperties");
            parameters = F<ListBox>(edit, "lbParameters");
            foreach (EnumPropertyType type in types)
            {
                select(type + " inherited");
                select(type + " own");
            }
            // Values are read from the refinements the reopened form holds after every panel was
            // shown, not loaded again from the database.
            Func<string, ProductPropertyRefinement> parameter = name => parameters.Items.Cast<ProductPropertyRefinement>().Single(p => p.Property.PrimaryKey == properties[name].PrimaryKey);
            Assert.Equal(42.0, parameter("Numeric own").DB_DefaultNumber);
            Assert.Equal(new DateTime(2021, 5, 6), parameter("Date own").DB_DefaultDate);
            Assert.Equal(new[] { new DateTime(2021, 3, 1), new DateTime(2021, 4, 1) }, new[] { parameter("DateInterval own").DB_DateFrom, parameter("DateInterval own").DB_DateTo });
            // Only shown, so nothing is changed.
            Assert.False(((MasterEditForm)edit.FindForm()).Text.EndsWith("*"));
        }

        [Fact]
        public void DiscountsAndComponentsAreSavedAndComponentRulesHold()
        {
            // Both discounts reference discount type 101, which is inserted first with raw SQL.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [DiscountType] ([intIDDiscountType], [strDescription]) VALUES (101, N'Balné')");
            Discount packing = new Discount(core) { Value = 5, DiscountType = 101 };
            packing.Save();
            Discount tenPercent = new Discount(core) { Value = 10, DiscountType = 101 };
            tenPercent.Save();
            ComponentGroup belts = Named(new ComponentGroup(core), "Pásky");
            // The group holds two components, the phone and the voucher, which appear in the
            // component list after the group is picked.
            belts.ComponentInComponentGroups.Add(new ComponentInComponentGroup(core, shop.Phone));
            belts.ComponentInComponentGroups.Add(new ComponentInComponentGroup(core, shop.Voucher));
            belts.Save();
            UserControl edit = Open(shop.Trousers, shop.Jeans);
            Tab(edit, "tpDiscounts");
            F<CheckBox>(edit, "cbUseActionDiscount").Checked = true;
            F<CurrencyEdit>(edit, "ceActionDiscount").Value = 10;
            F<CheckBox>(edit, "chbDiscountsDisabled").Checked = true;
            DataGridView extraPay = F<DataGridView>(F<object>(edit, "prodExtraPay"), "dataGrid");
            // Grid data errors go into messages; the final assertion expects only one message, so
            // any data error would fail the test.
            extraPay.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { messages.Add(e.Exception.Message); };
            // Ticked (the first discount taken), then the second picked in the cell's drop-down.
            extraPay.CurrentCell = extraPay[0, 0];
            extraPay.BeginEdit(false);
            ((IDataGridViewEditingCell)extraPay[0, 0]).EditingCellFormattedValue = true;
            extraPay.CurrentCell = extraPay[2, 0];
            Assert.Equal("5 %", extraPay[2, 0].FormattedValue);
            extraPay.BeginEdit(false);
            // The discount cell edits through a ComboBox that lists both discounts; choosing the
            // second and ending the edit stores ten percent.
            ComboBox discounts = (ComboBox)extraPay.EditingControl;
            Assert.Equal(new[] { "5 %", "10 %" }, discounts.Items.Cast<object>().Select(discounts.GetItemText));
            discounts.SelectedIndex = 1;
            extraPay.EndEdit();
            Assert.Equal("10 %", extraPay[2, 0].FormattedValue);

            Tab(edit, "tpInfo");
            // The type combo's index equals the EnumProductType value, so the combination type is
            // chosen by casting.
            F<ComboBox>(edit, "cbType").SelectedIndex = (int)EnumProductType.Combination;
            Tab(edit, "tpComponents");
            using (Pick())
                F<ToolStripButton>(edit, "btnAddAssembly").PerformClick();
            CheckedListBox components = F<CheckedListBox>(edit, "lbProducts");
            Assert.Equal(2, components.Items.Count);
            components.SetItemChecked(0, true);
            components.SetItemChecked(1, true);
            components.SelectedIndex = 1;
            // An amount that is not above zero is one piece.
            F<LabeledCurrencyEdit>(edit, "leAmount").Value = 0;
            Assert.Equal(1.0, F<LabeledCurrencyEdit>(edit, "leAmount").Value);
            // The first component keeps its amount of 1 and the second gets 3; the saved amounts
            // are sorted because the component order is not asserted.
            F<LabeledCurrencyEdit>(edit, "leAmount").Value = 3;
            Assert.True(Save(edit));

            Product saved = new Product(core, shop.Jeans.IDProduct);
            Assert.Equal(new object[] { 10.0, true, tenPercent.IDDiscount, (short)EnumProductType.Combination },
                new object[] { saved.ActionDiscount.Value, saved.DiscountsDisabled, saved.ProductInDiscounts[0].IDDiscount, saved.Type });
            ComponentForProductCompGroupCollection chosen = saved.ComponentGroupForProducts[0].ComponentForProductCompGroups;
            Assert.Equal(new[] { 1.0, 3.0 }, Enumerable.Range(0, chosen.Count).Select(i => chosen[i].Amount).OrderBy(a => a));

            // A universal product takes one component of each group.
            edit = Open(shop.Trousers, saved);
            Tab(edit, "tpInfo");
            // The switch to universal is refused with message #921, answered with OK, and the
            // combo returns to the combination type.
            using (Answer("okButton"))
                F<ComboBox>(edit, "cbType").SelectedIndex = (int)EnumProductType.Universal;
            Assert.Equal((int)EnumProductType.Combination, F<ComboBox>(edit, "cbType").SelectedIndex);
            Assert.Equal("#921", messages.Single());
        }

        [Fact]
        public void APromotionalDiscountAppliedAloneIsStoredWithItsProduct()
        {
            UserControl edit = Open(shop.Trousers, shop.Jeans);
            Tab(edit, "tpDiscounts");
            F<CheckBox>(edit, "cbUseActionDiscount").Checked = true;
            F<CurrencyEdit>(edit, "ceActionDiscount").Value = 15;
            // SaveItem is called without closing the form, so the stored price adjustment can be
            // checked while it is still open; the scalar reads the only expected row.
            Assert.True(((MasterEditForm)edit.FindForm()).SaveItem());
            Assert.Equal(shop.Jeans.IDProduct, Convert.ToInt32(Scalar("SELECT [intIDProduct] FROM [ProductPriceAdjustment]")));
            edit.FindForm().Close();

            edit = Open(shop.Trousers, shop.Jeans);
            Tab(edit, "tpDiscounts");
            // The reopened tab shows the checkbox ticked and the value 15.
            Assert.Equal(new object[] { true, 15.0 }, new object[] { F<CheckBox>(edit, "cbUseActionDiscount").Checked, F<CurrencyEdit>(edit, "ceActionDiscount").Value });
        }

        /// <summary>
        /// The products grid's price with VAT of the product (as shown).
        /// </summary>
        private object PriceWithVat(Product product)
        {
            // Same lookup as in the category test: the products grid's column endpricewithvat in
            // the row of the product's primary key.
            int column = Codebook.DataGrid.GridDefinition.Columns.FindIndex(c => c.Name == "endpricewithvat");
            return Codebook.DataGrid.Rows[Enumerable.Range(0, Codebook.DataCollection.Count).Single(i => Codebook.DataCollection[i].PrimaryKey == product.PrimaryKey)].Cells[column].FormattedValue;
        }

        [Fact]
        public void AVatRateMadeInTheCodebookGivesItsProductsThePriceWithVat()
        {
            // This test needs a database seeded from login.sql, so the constructor's database is
            // disposed first and both server and core are replaced.
            server.Dispose();
            server = new SqlServerFixture("login.sql");
            core = server.NewCore();
            // The level holds one product, taken as the newest; the price passed here is expected
            // as its net price in the grid checks below.
            Level sweaters = Catalogue.NewShop(core, 200);
            Product sweater = new Product(core, LastProduct());
            main = Host.Start(Host.Layout(server, "ProductsModule.dll", "CodebookContainer.dll"));
            TreeView tree = Host.All(main).OfType<TreeView>().First(t => t.Nodes.Count > 0);
            tree.ExpandAll();
            // The VAT rate typed in the codebook's edit form, added and then changed.
            Action<string> rate = value =>
            {
                // Selects the node #390 to show the VAT rates codebook; a count of four means the
                // rate made by the earlier call exists in the fourth row and is edited, otherwise
                // a new rate is added.
                tree.SelectedNode = Host.Flatten(tree.Nodes).Single(n => n.Text == "#390");
                Application.DoEvents();
                VATRatesCodebook rates = Host.All(main).OfType<VATRatesCodebook>().Single();
                if (rates.DataCollection.Count == 4)
                {
                    rates.DataGrid.ClearSelection();
                    rates.DataGrid.Rows[3].Selected = true;
                    rates.EditItem();
                }
                else
                    rates.AddItem();
                Application.DoEvents();
                MasterEditForm form = Application.OpenForms.OfType<MasterEditForm>().Single(f => f.Visible);
                // The first text box takes the description and the second the rate; after saving,
                // the products node #660 is selected again so the products codebook shows.
                Host.All(form).OfType<TextBox>().ElementAt(0).Text = "Specialni";
                Host.All(form).OfType<TextBox>().ElementAt(1).Text = value;
                Assert.True(form.SaveItem());
                form.Close();
                tree.SelectedNode = Host.Flatten(tree.Nodes).Single(n => n.Text == "#660");
                Application.DoEvents();
            };
            rate("5");
            UserControl edit = Open(sweaters, sweater);
            using (Pick(delegate(BaseCodebook codebook, int r) { return ((VATRate)codebook.DataCollection[r]).Description == "Specialni"; }))
                F<Button>(edit, "btnSelectVATRate").PerformClick();
            Tab(edit, "tpPrices");
            DataGridView prices = F<DataGridView>(edit, "dgPriceLists");
            prices.ClearSelection();
            prices.CurrentCell = prices[2, 0];
            // With the price cell current, the price label shows #7265.
            Assert.Equal("#7265", F<Label>(edit, "lPrice").Text);
            Assert.True(Save(edit));
            // The net price 200 with the new rate: 200 × 1.05 = 210; after the rate is changed to
            // 10 in the codebook, 200 × 1.10 = 220 without reopening the product.
            Assert.Equal(string.Format("{0:N2} Kč", 210), PriceWithVat(sweater));
            rate("10");
            Assert.Equal(string.Format("{0:N2} Kč", 220), PriceWithVat(sweater));
        }

        [Fact]
        public void ANewDatabasesProductGetsItsPricesAtOnceAndIsAppliedAgainAndAgain()
        {
            server.Dispose();
            server = new SqlServerFixture("login.sql");
            core = server.NewCore();
            UserControl edit = Open(Catalogue.NewShop(core), null);
            Type(edit, "leProductName", "Svetr");
            Type(edit, "leCatalogueNumber", "S-001");
            using (Pick(0))
                F<Button>(edit, "btnSelectVATRate").PerformClick();
            Tab(edit, "tpPrices");
            DataGridView prices = F<DataGridView>(edit, "dgPriceLists");
            // A new database's first price list row is expected to have a name starting with
            // Ceník.
            Assert.StartsWith("Ceník", (string)prices[1, 0].Value);
            MasterEditForm form = (MasterEditForm)edit.FindForm();
            // Only the prices change: each Apply stores the product's time of change.
            foreach (int price in new[] { 1000, 1100, 1200, 1300 })
            {
                prices[2, 0].Value = price + " Kč";
                Call(edit, "dgPriceLists_WritePrice", prices, new DataGridViewCellEventArgs(2, 0));
                // A No button is queued in case a message box shows; messages must stay empty, so
                // none may show during these four saves.
                using (Answer("noButton"))
                    Assert.True(form.SaveItem());
                Assert.Equal(price, Convert.ToDouble(Scalar("SELECT [numValue] FROM [Price]")));
            }
            Assert.Empty(messages);
            // Another connection changes the product; the sleep makes its change time differ from
            // the form's last save, so the form's next save is refused with #7233.
            Product meanwhile = new Product(server.NewCore(), LastProduct());
            meanwhile.CatalogueNumber = "S-002";
            System.Threading.Thread.Sleep(50);
            meanwhile.Save();
            prices[2, 0].Value = "1400 Kč";
            Call(edit, "dgPriceLists_WritePrice", prices, new DataGridViewCellEventArgs(2, 0));
            using (Answer("noButton"))
                Assert.False(form.SaveItem());
            Assert.Equal(new[] { "#7233" }, messages);
        }

        [Fact]
        public void TheTextsAreKeptWhenALanguageIsAddedOnTheGeneralTab()
        {
            new Language(core) { Name = "English" }.Save();
            UserControl edit = Open(shop.Shirts, shop.RedShirt);
            Tab(edit, "tpDescription");
            Type(edit, "tbDescription", "Bavlněné tričko");
            Assert.True(Save(edit));

            edit = Open(shop.Shirts, shop.RedShirt);
            using (Pick(delegate(BaseCodebook codebook, int r) { return ((Language)codebook.DataCollection[r]).Name == "English"; }))
                F<ToolStrip>(edit, "tbLangAttrs").Items.Cast<ToolStripItem>().Single(i => i.Text == "#7410").PerformClick();
            Type(edit, "leProductName", "Red T-shirt");
            Assert.True(Save(edit));
            ProductBaseLangAttrsCollection texts = new Product(core, shop.RedShirt.IDProduct).ProductLangAttrs;
            // Name and description are joined by a space: the Czech entry keeps its saved
            // description, while the new English one has none, which leaves "Red T-shirt ".
            Assert.Equal(new[] { "Tričko červené Bavlněné tričko", "Red T-shirt " }, Enumerable.Range(0, texts.Count).Select(i => texts[i].Name + " " + texts[i].Description));
        }

        [Fact]
        public void ADuplicateCatalogueNumberAndAnOlderVersionAreRefused()
        {
            UserControl edit = Open(shop.Shirts, shop.RedShirt);
            // T-001 is expected to belong to another product already, so saving is refused with
            // #7216 and the stored number stays T-002.
            Type(edit, "leCatalogueNumber", "T-001");
            using (Answer("okButton"))
                Assert.False(Save(edit));
            Assert.Equal("#7216", messages.Last());
            Assert.Equal("T-002", Scalar("SELECT [strCatalogueNumber] FROM [Product] WHERE [intIDProduct] = " + shop.RedShirt.IDProduct));

            edit = Open(shop.Shirts, shop.BlueShirt);
            // A second connection saves a newer version while the form is open; answering No
            // refuses the save and the form then shows that version's number.
            Product meanwhile = new Product(server.NewCore(), shop.BlueShirt.IDProduct);
            meanwhile.CatalogueNumber = "T-009";
            System.Threading.Thread.Sleep(50);
            meanwhile.Save();
            Type(edit, "leProductName", "Tričko tmavě modré");
            MasterEditForm form = (MasterEditForm)edit.FindForm();
            using (Answer("noButton"))
                Assert.False(form.SaveItem());
            Assert.Equal("T-009", F<Control>(edit, "leCatalogueNumber").Text);
            // The name is typed again and another newer version is saved meanwhile; answering Yes
            // lets the form's save go through, and both refusals recorded #7233.
            Type(edit, "leProductName", "Tričko tmavě modré");
            meanwhile.CatalogueNumber = "T-008";
            System.Threading.Thread.Sleep(50);
            meanwhile.Save();
            using (Answer("yesButton"))
                Assert.True(form.SaveItem());
            Assert.Equal(new[] { "#7233", "#7233" }, messages.Skip(1));
            Assert.Equal("Tričko tmavě modré", Scalar("SELECT [strName] FROM [ProductLangAttrs] WHERE [intIDProduct] = " + shop.BlueShirt.IDProduct));
        }
            /// <summary>
            /// Binding the selected related product back writes the reverse relation at once with
            /// message #7325; for a product not yet saved the message is #7330, and after
            /// cancelling it the product is still saved.
            /// </summary>
            [Fact]
        public void TheSelectedRelatedProductsAreLinkedBackOnceTheProductIsStored()
        {
            UserControl edit = Open(shop.Shirts, shop.BlueShirt);
            Tab(edit, "tpRelations");
            F<DataGridView>(edit, "dgRelations").Rows[0].Selected = true;
            using (Answer("okButton"))
                F<ToolStripButton>(edit, "tsbBindCopyItem").PerformClick();
            Assert.Equal("#7325", messages.Single());
            // The reverse row links K-001 to the blue shirt and must exist before the form is
            // saved.
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [CoupledProduct] c JOIN [Product] p ON p.[intIDProduct] = c.[intIDProduct] WHERE p.[strCatalogueNumber] = 'K-001' AND c.[intIDBandedProduct] = " + shop.BlueShirt.IDProduct)));
            Save(edit);

            // A new product is to be saved first; cancelling leaves no transaction open, so its later
            // save is seen by another connection.
            edit = Open(shop.Shirts, null);
            Type(edit, "leProductName", "Mikina");
            Type(edit, "leCatalogueNumber", "M-100");
            using (Pick(0))
                F<Button>(edit, "btnSelectVATRate").PerformClick();
            Tab(edit, "tpRelations");
            using (PickProducts("T-002"))
                F<ToolStripButton>(edit, "btnAddRelation").PerformClick();
            F<DataGridView>(edit, "dgRelations").Rows[0].Selected = true;
            using (Answer("cancelButton"))
                F<ToolStripButton>(edit, "tsbBindCopyItem").PerformClick();
            Assert.Equal("#7330", messages.Last());
            Assert.True(Save(edit));
            // A new core opens its own connection, so the product is counted only if its save was
            // committed.
            Assert.Equal(1L, Convert.ToInt64(server.NewCore().DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [Product] WHERE [strCatalogueNumber] = 'M-100'")));
        }
    }
}
