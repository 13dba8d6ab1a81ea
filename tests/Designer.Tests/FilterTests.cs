/*
 * Drives the designer's codebook grids end to end and checks their filters against the shared
 * database, and also tests the Filter class directly. The constructor seeds countries, VAT rates,
 * a default language, currencies, payment methods and a second account once per database. UI tests
 * lay out a program root, write the login into its config, start the main form and open a codebook
 * from the navigation tree. They handle dialogs in callbacks passed to Host.User or in a polling
 * timer, then read grid rows or count the DSG_Filter tables. The later tests build FilterLevel
 * trees in code and apply them to codebook collections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.DynSql;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Misc.Configuration;
using Xunit;

// The designer runs in the test process with its own windows: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Designer.Tests
{
    /// <summary>
    /// The filters of the codebook grids (the filter toolbar, the filter designer, the filters put on
    /// the grid's collection) and the grid definition editor module, on the SQL Server stand-in.
    /// </summary>
    public class FilterTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        public FilterTests(SqlServerFixture server)
        {
            this.server = server;
            // The fixture's database is shared, so seeding stops as soon as countries exist. Tests
            // that store filters or countries remove them again, because other tests count the
            // filter tables and the countries.
            core = server.NewCore();
            Host.AddAdmin(core);
            if (core.GetCountries().Count > 0)
                return;
            foreach (string[] country in new[] { new[] { "Česko", "CZ" }, new[] { "Slovensko", "SK" }, new[] { "Rakousko", "AT" }, new[] { "Polsko", "PL" }, new[] { "Německo", "DE" } })
                new Country(core) { Name = country[0], Code = country[1] }.Save();
            foreach (double value in new[] { 10, 15, 21 })
                new VATRate(core) { Description = "Sazba " + value, Value = value }.Save();
            Language czech = new Language(core) { Name = "Čeština", IsDefault = true };
            czech.Save();
            // The language is made active before the currencies and payment methods, because Named
            // attaches their names to core.ActiveLanguage.
            core.ActiveLanguage = czech;
            foreach (object[] currency in new[] { new object[] { "Koruna", 1.0 }, new object[] { "Euro", 25.0 }, new object[] { "Dolar", 20.0 } })
                Named(new Currency(core) { Symbol = (string)currency[0], RootCurrencyExchangeRate = (double)currency[1] }, (string)currency[0]);
            Named(new PaymentMethod(core) { UsageEnabled = true }, "Dobírka");
            Named(new PaymentMethod(core) { UsageEnabled = false }, "Převodem");
            // A second login whose password equals its user name, since Start writes both from one
            // value.
            Account eva = new Account(core);
            eva.Username = "eva";
            eva.Password = "eva";
            eva.Save();
        }

        /// <summary>
        /// Sets the item's name in the active language and saves the item, so ActiveLanguage must
        /// already be set.
        /// </summary>
        private void Named(ISObjectBase item, string name)
        {
            ((LanguageAttrs)item.AddNewLanguageAttrs(core.ActiveLanguage)).Name = name;
            item.Save();
        }

        private MainForm Start(string root, string user)
        {
            ConfigManager config = new ConfigManager();
            config.LoadConfig(Path.Combine(root, "Config", "config.xml"));
            // The same value goes into the UID and the PWD, so only an account whose password is
            // its user name can sign in through this helper.
            config.WriteValue("Shop.DatabaseLayer.ConnectionString.0", "BusinessLayerUID", user);
            config.WriteValue("Shop.DatabaseLayer.ConnectionString.0", "BusinessLayerPWD", user);
            config.SaveConfig(Path.Combine(root, "Config", "config.xml"));
            return Host.Start(root);
        }

        private static BaseCodebook Open(MainForm form, string nodeText)
        {
            // Expanding every node first lets the flattened search find nested nodes. DoEvents
            // then lets the selection show its codebook, and exactly one codebook must end up
            // visible.
            TreeView tree = Host.All(form).OfType<TreeView>().Single();
            tree.ExpandAll();
            tree.SelectedNode = Host.Flatten(tree.Nodes).Single(n => n.Text == nodeText);
            Application.DoEvents();
            return Host.All(form).OfType<BaseCodebook>().Single(c => c.Visible);
        }

        private static string[] Rows(BaseCodebook codebook)
        {
            // Reads the first cell of each grid row as trimmed text.
            return Enumerable.Range(0, codebook.DataGrid.RowCount).Select(r => Convert.ToString(codebook.DataGrid.Rows[r].Cells[0].Value).Trim()).ToArray();
        }

        private static void Click(BaseCodebook codebook, string item)
        {
            codebook.FilterToolbarControl.ToolBar.Items[item].PerformClick();
        }

        /// <summary>
        /// Answers each message box with the button, keeping its text.
        /// </summary>
        private static Timer Answer(List<string> messages, string button)
        {
            // Message boxes are modal and block the test's own call, so a WinForms timer polls
            // every 100 ms on the UI thread and answers from inside that loop. The set keeps a box
            // that is still closing from being answered twice, and the caller disposes the timer
            // to end it.
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                DropShadowForm dialog = Application.OpenForms.OfType<DropShadowForm>().FirstOrDefault(f => f.Visible && !answered.Contains(f));
                if (dialog == null) return;
                answered.Add(dialog);
                messages.Add(Host.All(dialog).OfType<AVHTMLLabel>().Single().Text);
                ((Button)dialog.Controls.Find(button, true).Single()).PerformClick();
            };
            timer.Start();
            return timer;
        }

        private long Count(string table)
        {
            return Convert.ToInt64(core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [" + table + "]"));
        }

        [Fact]
        public void AFilterOfTwoLevelsIsSavedActivatedEditedAndDeletedForItsAccountOnly()
        {
            string root = Host.Layout(server, "CodebookContainer.dll");
            MainForm form = Start(root, "admin");
            BaseCodebook countries = Open(form, "#275");
            using (Host.User("", dialog =>
            {
                FilterConstructor constructor = Host.All(dialog).OfType<FilterConstructor>().Single();
                // Builds one top level holding a CountryName condition and an OR child level
                // holding two CountryCode conditions. With the name on "sko" and the codes CZ or
                // SK, only Česko and Slovensko pass.
                Host.Drop(constructor, "CountryName", Host.Block(constructor, true));
                Host.Drop(constructor, EnumLogicalOperator.OR, Host.Block(constructor, false));
                Host.Drop(constructor, "CountryCode", Host.Block(constructor, false));
                Host.Drop(constructor, "CountryCode", Host.Block(constructor, false));
                FilterLevel and = constructor.Filter.Levels.Single();
                and.SelectConditions.Single().Value = "sko";
                and.ChildLevels.Single().SelectConditions[0].Value = "CZ";
                and.ChildLevels.Single().SelectConditions[1].Value = "SK";
                constructor.Filter.Name = "Česko a Slovensko";
                Host.PressOK(dialog);
            }))
                Click(countries, "tsbAddFilter");
            Assert.Equal(new[] { "Česko a Slovensko" }, countries.FilterToolbarControl.Filters);
            Click(countries, "tsbActivateFilter");
            Assert.Equal(new[] { "Česko", "Slovensko" }, Rows(countries));

            using (Host.User("", dialog =>
            {
                FilterConstructor constructor = Host.All(dialog).OfType<FilterConstructor>().Single();
                // Adding AT to the OR level also lets Rakousko through, since its name contains
                // "sko" as well.
                Host.Drop(constructor, "CountryCode", Host.Block(constructor, false));
                constructor.Filter.Levels[0].ChildLevels[0].SelectConditions[2].Value = "AT";
                Host.PressOK(dialog);
            }))
                Click(countries, "tsbEditFilter");
            Assert.Equal(new[] { "Česko", "Slovensko", "Rakousko" }, Rows(countries));
            form.Close();

            // The filter belongs to the admin account, so eva's toolbar shows only the "#174"
            // entry.
            form = Start(root, "eva");
            Assert.Equal(new[] { "#174" }, Open(form, "#275").FilterToolbarControl.Filters);
            form.Close();

            // After a restart the filter is read back from the database and still gives three
            // rows.
            form = Start(root, "admin");
            countries = Open(form, "#275");
            Click(countries, "tsbActivateFilter");
            Assert.Equal(3, Rows(countries).Length);
            // Yes is pressed on the confirmation. Deleting also removes the filter's levels and
            // conditions, and the grid returns to all five countries.
            using (Answer(new List<string>(), "yesButton"))
                Click(countries, "btnDeleteFilter");
            Assert.Equal(new[] { "#174" }, countries.FilterToolbarControl.Filters);
            Assert.Equal(5, Rows(countries).Length);
            Assert.Equal(0L, Count("DSG_Filter") + Count("DSG_FilterLevel") + Count("DSG_FilterCondition"));
            form.Close();
        }

        [Fact]
        public void FiltersOfCurrenciesAndOfPaymentMethodsStayOnTheirOwnGridAcrossAStart()
        {
            string root = Host.Layout(server, "CodebookContainer.dll");
            MainForm form = Start(root, "admin");
            // Currencies with a rate above 10 are Euro (25) and Dolar (20); Koruna at 1 is left
            // out.
            Host.AddFilter(Open(form, "#300").FilterToolbarControl.ToolBar, "Dražší", "CurrencyRate", EnumSearchOperator.HIGHER, 10.0);
            BaseCodebook payments = Open(form, "#961");
            // The currency filter must not appear on the payment methods grid.
            Assert.Equal(new[] { "#174" }, payments.FilterToolbarControl.Filters);
            Host.AddFilter(payments.FilterToolbarControl.ToolBar, "Zapnuté", "PaymentMethodEnabled", EnumSearchOperator.ISEQUAL, true);
            Click(payments, "tsbActivateFilter");
            // Only Dobírka was saved with UsageEnabled set to true.
            Assert.Equal(new[] { "Dobírka" }, Rows(payments));
            form.Close();

            form = Start(root, "admin");
            BaseCodebook currencies = Open(form, "#300");
            Assert.Equal(new[] { "Dražší" }, currencies.FilterToolbarControl.Filters);
            Click(currencies, "tsbActivateFilter");
            Assert.Equal(new[] { "Euro", "Dolar" }, Rows(currencies));
            Assert.Equal(new[] { "Zapnuté" }, Open(form, "#961").FilterToolbarControl.Filters);
            form.Close();
            // Removes the stored filters from the innermost table out, because other tests expect
            // these tables empty.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "DELETE FROM [DSG_FilterCondition]; DELETE FROM [DSG_FilterLevel]; DELETE FROM [DSG_Filter]");
        }

        [Fact]
        public void AFilterWithoutANameOrAConditionWithoutAValueIsRefused()
        {
            MainForm form = Start(Host.Layout(server, "CodebookContainer.dll"), "admin");
            BaseCodebook countries = Open(form, "#275");
            List<string> messages = new List<string>();
            // The timer starts before the dialog opens, so it dismisses each refusal with OK and
            // records its text.
            using (Answer(messages, "okButton"))
            using (Host.User("", dialog =>
            {
                FilterConstructor constructor = Host.All(dialog).OfType<FilterConstructor>().Single();
                Host.Drop(constructor, "CountryName", Host.Block(constructor, true));
                // Dropping onto the existing condition puts the second condition on the same
                // level, as SelectConditions[1].
                Host.Drop(constructor, "CountryCode", Host.All(constructor).OfType<FilterVisualiserSelectCondition>().Single());
                constructor.Filter.Levels[0].SelectConditions[0].Value = "sko";
                // The first OK is refused because the CountryCode condition has no value, and the
                // second because the name is only a space. The expected messages come in that
                // order.
                Host.PressOK(dialog);
                constructor.Filter.Levels[0].SelectConditions[1].Value = "SK";
                constructor.Filter.Name = " ";
                Host.PressOK(dialog);
                // Closing the dialog abandons the filter, so nothing reaches DSG_Filter.
                dialog.Close();
            }))
                Click(countries, "tsbAddFilter");
            Assert.Equal(new[] { "#6061", "#6060" }, messages);
            Assert.Equal(0L, Count("DSG_Filter"));
            form.Close();
        }

        [Fact]
        public void AConditionOrLevelClickedOnceSelectsItOnceAndAFilterEmptiedKeepsItsStoredConditions()
        {
            MainForm form = Start(Host.Layout(server, "CodebookContainer.dll"), "admin");
            BaseCodebook countries = Open(form, "#275");
            Host.AddFilter(countries.FilterToolbarControl.ToolBar, "Jen CZ", "CountryCode", EnumSearchOperator.ISEQUAL, "CZ");
            int clicks = 0, levelClicks = 0;
            bool selected = false;
            using (Host.User("", dialog =>
            {
                FilterConstructor constructor = Host.All(dialog).OfType<FilterConstructor>().Single();
                FilterVisualiserSelectCondition condition = Host.All(constructor).OfType<FilterVisualiserSelectCondition>().Single();
                condition.Click += delegate { clicks++; };
                System.Drawing.Point point = condition.PointToScreen(new System.Drawing.Point(10, condition.Height / 2));
                // A real mouse click sent by an external process goes through the window system
                // instead of PerformClick, so the Click count shows what one user click raises.
                Process.Start("xdotool", string.Format("mousemove {0} {1} click 1", point.X, point.Y)).WaitForExit();
                // About a second of message pumping lets the click arrive and be handled before
                // the state is read.
                for (int i = 0; i < 20; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    Application.DoEvents();
                }
                selected = condition.Selected;
                // The level's node is the visualiser node whose Tag is a FilterLevel.
                FilterVisualiserSelectConditionNode level = Host.All(constructor).OfType<FilterVisualiserSelectConditionNode>().Single(n => n.Tag is FilterLevel);
                level.Click += delegate { levelClicks++; };
                point = level.PointToScreen(new System.Drawing.Point(10, 8));
                Process.Start("xdotool", string.Format("mousemove {0} {1} click 1", point.X, point.Y)).WaitForExit();
                for (int i = 0; i < 20; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    Application.DoEvents();
                }
                // Selecting the level must also clear the condition's selection.
                selected &= level.Selected && !condition.Selected;
                // What the filter's clear button does.
                constructor.Filter.Levels.Clear();
                Host.PressOK(dialog);
            }))
                Click(countries, "tsbEditFilter");
            Assert.Equal(new[] { 1, 1 }, new[] { clicks, levelClicks });
            Assert.True(selected);
            Assert.Equal(new[] { "Jen CZ" }, countries.FilterToolbarControl.Filters);
            // Emptying the levels in the dialog leaves the stored level and condition of "Jen CZ"
            // in place.
            Assert.Equal(new[] { 1L, 1L }, new[] { Count("DSG_FilterLevel"), Count("DSG_FilterCondition") });
            form.Close();
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "DELETE FROM [DSG_FilterCondition]; DELETE FROM [DSG_FilterLevel]; DELETE FROM [DSG_Filter]");
        }

        [Fact]
        public void TheGridEditorHidesAndReordersColumnsAndTheGridKeepsThem()
        {
            string root = Host.Layout(server, "CodebookContainer.dll", "GridDefinitionEditor.dll");
            MainForm form = Start(root, "admin");
            BaseCodebook currencies = Open(form, "#300");
            using (Host.User("GridDefinitionEditorForm", editor =>
            {
                CheckedListBox columns = Host.All(editor).OfType<CheckedListBox>().Single();
                // Unchecks the column at index 1, then moves the one at index 3 up twice, to index
                // 1.
                columns.SetItemChecked(1, false);
                columns.SelectedIndex = 3;
                Button up = Host.All(editor).OfType<Button>().Single(b => b.Text == "\u25b2");
                up.PerformClick();
                up.PerformClick();
                ((Button)editor.AcceptButton).PerformClick();
            }))
                Click(currencies, "tsbEditGrid");
            // Lists the names of the visible columns in display order, which is what the editor
            // changes.
            Func<BaseCodebook, string[]> visible = c => c.DataGrid.Columns.Cast<DataGridViewColumn>().Where(k => k.Visible).OrderBy(k => k.DisplayIndex).Select(k => k.Name).ToArray();
            Assert.Equal(new[] { "name", "isdefault", "rate" }, visible(currencies));
            form.Close();

            // The edited layout is saved and applied again after a restart.
            form = Start(root, "admin");
            Assert.Equal(new[] { "name", "isdefault", "rate" }, visible(Open(form, "#300")));
            form.Close();
        }

        /// <summary>
        /// The rows of the codebook collection that the filter of one level (with the child levels)
        /// lets through.
        /// </summary>
        private static string[] Filtered<T>(T collection, Func<T, int, string> name, FilterLevel level, BusinessCore core) where T : BasicCollection
        {
            Filter filter = new Filter();
            filter.Levels.Add(level);
            // ApplyFilter restricts the collection itself, so its Count and items are read after
            // the call.
            filter.ApplyFilter(collection, core);
            return Enumerable.Range(0, collection.Count).Select(i => name(collection, i)).ToArray();
        }

        private static FilterLevel Level(EnumLogicalOperator op, params object[] conditionsAndLevels)
        {
            FilterLevel level = new FilterLevel { LogicalOperator = op };
            // Conditions and child levels may be passed mixed in one list; OfType sorts them into
            // the level's two lists.
            level.SelectConditions.AddRange(conditionsAndLevels.OfType<SelectCondition>());
            level.ChildLevels.AddRange(conditionsAndLevels.OfType<FilterLevel>());
            return level;
        }

        private static SelectCondition Condition(string constraint, EnumSearchOperator op, object value)
        {
            return new SelectCondition { Constraint = new Quaretix.ValleTra.Designer.Constraint { ConstraintName = constraint }, SearchOperator = op, Value = value };
        }

        [Theory]
        [InlineData(EnumLogicalOperator.AND, EnumLogicalOperator.OR)]
        [InlineData(EnumLogicalOperator.NAND, EnumLogicalOperator.NOR)]
        public void LevelsNestUnderTheirParentAndSiblingsStaySideBySide(EnumLogicalOperator and, EnumLogicalOperator or)
        {
            // Both OR levels must hold: (CZ or SK) and (SK or AT) leaves Slovensko. The NAND/NOR
            // data row must give exactly the same rows as AND/OR.
            FilterLevel level = Level(and,
                Level(or, Condition("CountryCode", EnumSearchOperator.ISEQUAL, "CZ"), Condition("CountryCode", EnumSearchOperator.ISEQUAL, "SK")),
                Level(or, Condition("CountryCode", EnumSearchOperator.ISEQUAL, "SK"), Condition("CountryCode", EnumSearchOperator.ISEQUAL, "AT")));
            Assert.Equal(new[] { "Slovensko" }, Filtered(core.GetCountries(), (c, i) => c[i].Name, level, core));
            // PL passes on its own. Otherwise the name must contain "ko" and the code must not be
            // SK, which keeps Česko, Rakousko and Německo and drops Slovensko.
            level = Level(or, Condition("CountryCode", EnumSearchOperator.ISEQUAL, "PL"),
                Level(and, Condition("CountryName", EnumSearchOperator.LIKE, "ko"), Condition("CountryCode", EnumSearchOperator.NONEQUAL, "SK")));
            Assert.Equal(new[] { "Česko", "Rakousko", "Polsko", "Německo" }, Filtered(core.GetCountries(), (c, i) => c[i].Name, level, core));
        }

        [Theory]
        [InlineData(EnumSearchOperator.ISEQUAL, "15")]
        [InlineData(EnumSearchOperator.NONEQUAL, "10 21")]
        [InlineData(EnumSearchOperator.LESS, "10")]
        [InlineData(EnumSearchOperator.LESSEQUAL, "10 15")]
        [InlineData(EnumSearchOperator.HIGHER, "21")]
        [InlineData(EnumSearchOperator.HIGHEREQUAL, "15 21")]
        [InlineData(EnumSearchOperator.LIKE, "21")]
        public void EachCompareOperatorSelectsItsRows(EnumSearchOperator op, string values)
        {
            // The numeric operators compare the rates 10, 15 and 21 with 15. LIKE uses the
            // description instead, where "2*1" matches only "Sazba 21".
            SelectCondition condition = op == EnumSearchOperator.LIKE ? Condition("VATRateDescription", op, "2*1") : Condition("VATRateValue", op, 15.0);
            Assert.Equal(values, string.Join(" ", Filtered(core.GetVATRates(), (c, i) => c[i].Value.ToString(), Level(EnumLogicalOperator.AND, condition), core)));
        }

        [Fact]
        public void LikeKeepsTypedPercentAndUnderscoreLiteralAndMakesAsteriskTheWildcard()
        {
            CountryCollection countries = core.GetCountries();
            Filter filter = new Filter();
            // The pattern is trimmed and wrapped in %, its literal % and _ are bracketed, and *
            // becomes %. So " 50%*off_ " becomes "%50[%]%off[_]%", and a blank value gives just
            // "%".
            filter.Levels.Add(Level(EnumLogicalOperator.AND, Condition("CountryName", EnumSearchOperator.LIKE, " 50%*off_ "), Condition("CountryName", EnumSearchOperator.LIKE, "  ")));
            filter.ApplyFilter(countries, core);
            // The generated values sit in the private _Children lists: the root holds the single
            // level, and that level holds one WhereFilterValue per condition.
            FieldInfo children = typeof(FilterBindOperator).GetField("_Children", BindingFlags.NonPublic | BindingFlags.Instance);
            FilterBindOperator level = (FilterBindOperator)((List<object>)children.GetValue(countries.DynamicSql.FilterRoot)).Single();
            Assert.Equal(new object[] { "%50[%]%off[_]%", "%" }, ((List<object>)children.GetValue(level)).Select(v => ((WhereFilterValue)v).Value).ToArray());
            // On the stand-in too: the other tests of the class share its countries, so these go again.
            Country[] added = new[] { "Sleva 50% a off_", "Sleva 50 a off_", "Sleva 50% a off1" }.Select(name => new Country(core) { Name = name, Code = "X" }).ToArray();
            try
            {
                foreach (Country country in added)
                    country.Save();
                // Only the first name has both a literal % after 50 and a literal _ after off. The
                // other two would match if % or _ still acted as wildcards.
                Assert.Equal(new[] { "Sleva 50% a off_" }, Filtered(core.GetCountries(), (c, i) => c[i].Name, Level(EnumLogicalOperator.AND, Condition("CountryName", EnumSearchOperator.LIKE, "50%*off_")), core));
            }
            finally
            {
                // The added countries are marked deleted and saved again even when the assertion
                // fails.
                foreach (Country country in added)
                {
                    country.SignedAsDeleted(true);
                    country.Save();
                }
            }
        }
    }
}
