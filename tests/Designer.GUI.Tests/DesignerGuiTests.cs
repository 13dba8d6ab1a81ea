using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Xunit;

// The windows of these tests share Mono's one WinForms driver: run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Designer.GUI.Tests
{
    /// <summary>
    /// Part 018's database jobs (window placement, grid layouts) on the SQL Server stand-in, and the
    /// input query dialog under Xvfb.
    /// </summary>
    public class DesignerGuiTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// Placements and layouts are saved and loaded under the same account, so both halves of
        /// each test must use this ID.
        /// </summary>
        private const int AccountID = 7;
        private readonly DBEngine db;

        public DesignerGuiTests(SqlServerFixture fixture)
        {
            db = new DBEngine(fixture.ConnectionString);
        }

        private static Form NewEditorForm()
        {
            Form form = new Form();
            // The form's Name is the placement key, so a new form with the same name gets the
            // saved bounds.
            form.Name = "ProductEditForm";
            form.FormBorderStyle = FormBorderStyle.Sizable;
            // Manual, so that the start position does not move the form away from the bounds it is
            // given.
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(10, 10, 300, 200);
            return form;
        }

        [Fact]
        public void FormPlacementIsSavedOnCloseAndRestoredForANewFormOfTheSameName()
        {
            FormPlacementManager placement = new FormPlacementManager();
            placement.DBEngine = db;

            using (Form form = NewEditorForm())
            {
                // Saved while the form is closing, when it still has its moved bounds.
                form.FormClosing += delegate { Assert.True(placement.SaveFormPlacement(form, AccountID)); };
                form.Show();
                form.Bounds = new Rectangle(140, 90, 420, 310);
                form.Close();
            }

            using (Form form = NewEditorForm())
            {
                bool loaded = false;
                // Loaded in Load, before the form first appears.
                form.Load += delegate { loaded = placement.LoadFormPlacement(form, AccountID); };
                form.Show();
                Assert.True(loaded);
                Assert.Equal(new Rectangle(140, 90, 420, 310), form.Bounds);
                form.Close();
            }
        }

        [Fact]
        public void GridColumnLayoutIsSavedAndLoadedAgain()
        {
            // The grid's column catalog (ids are the hash of the grid's Name, as GridDefinition keys them).
            int gridID = "dgProducts".GetHashCode();
            db.ExecuteNonQuery(CommandType.Text,
                "INSERT INTO [DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (@g, N'dgProducts', NULL, NULL)",
                new[] { new SqlParameter("@g", gridID) });
            string[] names = { "Code", "Name", "Price" };
            for (int i = 0; i < names.Length; i++)
                db.ExecuteNonQuery(CommandType.Text,
                    "INSERT INTO [DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) " +
                    "VALUES (@g, @n, @t, 0, 1, 1, 80, @o, @n, N'System.String')",
                    new[] { new SqlParameter("@g", gridID), new SqlParameter("@n", names[i]), new SqlParameter("@t", 100 + i), new SqlParameter("@o", i) });

            using (AVDataGrid grid = NewGrid())
            {
                Assert.True(grid.LoadStructureFromGridDefinition());
                // The catalog's "Code", "Name" and "Price" come out as the columns code, name and
                // price.
                Assert.Equal(new[] { "code", "name", "price" }, ColumnNames(grid));
                // The user widens "name" in the grid; in the grid editor moves "code" to the end and hides "price".
                grid.Columns["name"].Width = 150;
                string[] order = { "name", "price", "code" };
                for (int i = 0; i < order.Length; i++)
                    grid.GridDefinition.GetColumnByIndex(grid.Columns[order[i]].Index).DisplayIndex = i;
                grid.GridDefinition.GetColumnByIndex(grid.Columns["price"].Index).Visible = false;
                Assert.True(grid.GridDefinition.SaveDefinition());
            }

            using (AVDataGrid grid = NewGrid())
            {
                Assert.True(grid.LoadStructureFromGridDefinition());
                Assert.Equal(new[] { "name", "price", "code" }, ColumnNames(grid));
                Assert.Equal(150, grid.Columns["name"].Width);
                Assert.False(grid.Columns["price"].Visible);
                Assert.True(grid.Columns["code"].Visible);
            }
        }

        private AVDataGrid NewGrid()
        {
            AVDataGrid grid = new AVDataGrid();
            grid.Name = "dgProducts";
            grid.GridDefinition.DBEngine = db;
            grid.GridDefinition.AccountID = AccountID;
            return grid;
        }

        private static string[] ColumnNames(AVDataGrid grid)
        {
            // Names are placed by DisplayIndex, so the array is in display order. This needs
            // DisplayIndex to run 0 to Count-1.
            string[] names = new string[grid.Columns.Count];
            foreach (DataGridViewColumn column in grid.Columns)
                names[column.DisplayIndex] = column.Name;
            return names;
        }

        [Fact]
        public void InputQueryFormReturnsTheUsersText()
        {
            using (InputQueryForm query = new InputQueryForm())
            {
                query.Text = "Nová kategorie";
                query.ThinPanel.Text = "Kategorie";
                query.LabeledEdit.LabelText = "Název";
                bool okWithBlankText = true;

                // A WinForms timer ticks on the UI thread inside ShowDialog's modal loop, so it
                // can act as the user. It stops on its first tick so it acts only once.
                Timer user = new Timer();
                user.Interval = 200;
                user.Tick += delegate
                {
                    user.Stop();
                    // Whitespace alone must leave OK disabled.
                    query.LabeledEdit.Text = "   ";
                    okWithBlankText = query.ButtonOK.Enabled;
                    query.LabeledEdit.Text = "Doplňky";
                    query.ButtonOK.PerformClick();
                };
                query.Shown += delegate { user.Start(); };

                Assert.Equal(DialogResult.OK, query.ShowDialog());
                Assert.False(okWithBlankText);
                Assert.Equal("Doplňky", query.LabeledEdit.Text);
                // The label sits entirely above the edit box.
                Assert.True(query.LabeledEdit.Label.Bottom <= query.LabeledEdit.Top);
                user.Dispose();
            }
        }
    }
}
