using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.UrlReferences
{
    /// <summary>
    /// A product's references to other pages and files: a row each (address, description), saved
    /// with the product.
    /// </summary>
    public class OtherUrlReferences : UrlReferenceControl
    {
        private const int ADD_TEXT = 2616;
        private const int DELETE_TEXT = 2617;
        private const int ADDRESS_TEXT = 2618;
        private const int DESCRIPTION_TEXT = 2621;

        private Product product;
        private DataGridView grid = new DataGridView();
        private bool loading;

        public OtherUrlReferences(DesignerInfrastructure infrastructure, Product product)
            : base(infrastructure, product)
        {
            this.product = product;
            // This only adds an empty row. The row becomes a reference once its address cell gets
            // text, in grid_CellValueChanged.
            toolStrip.Items.Add(infrastructure.LanguageManager.GetString(ADD_TEXT), null, delegate { grid.Rows.Add(); });
            toolStrip.Items.Add(infrastructure.LanguageManager.GetString(DELETE_TEXT), null, delegate { DeleteSelected(); });
            grid.Dock = DockStyle.Fill;
            // Without the extra new-row line, rows appear only through the Add button or
            // UpdateData.
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.ColumnCount = 2;
            grid.Columns[0].HeaderText = infrastructure.LanguageManager.GetString(ADDRESS_TEXT);
            grid.Columns[1].HeaderText = infrastructure.LanguageManager.GetString(DESCRIPTION_TEXT);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.CellValueChanged += grid_CellValueChanged;
            Controls.Add(grid);
            // BringToFront moves the grid to the start of the docking order, so it fills whatever
            // the other docked controls leave.
            grid.BringToFront();
        }

        /// <summary>
        /// The other references show no page settings.
        /// </summary>
        protected override void UpdateVisibleComponents()
        {
            foreach (Control control in Controls)
                control.Visible = control == toolStrip;
            foreach (ToolStripItem item in toolStrip.Items)
                item.Visible = false;
        }

        /// <summary>
        /// Shows the product's references.
        /// </summary>
        public void UpdateData()
        {
            // The loading flag keeps grid_CellValueChanged from creating references or raising
            // OnDataChanged while rows are filled. Each row's Tag holds its URLReference.
            loading = true;
            grid.Rows.Clear();
            for (int i = 0; i < product.UrlReferences.Count; i++)
                grid.Rows[grid.Rows.Add(product.UrlReferences[i].URLAddress, product.UrlReferences[i].Description)].Tag = product.UrlReferences[i];
            loading = false;
        }

        /// <summary>
        /// A row with an address becomes a reference (a web address a remote link).
        /// </summary>
        private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells (RowIndex -1) and changes made during loading are ignored.
            if (loading || e.RowIndex < 0)
                return;
            DataGridViewRow row = grid.Rows[e.RowIndex];
            URLReference reference = row.Tag as URLReference;
            // A row without a reference turns into one only once its address is non-empty. A
            // description typed first waits until an address is given.
            if (reference == null)
            {
                if (string.IsNullOrEmpty(Convert.ToString(row.Cells[0].Value)))
                    return;
                reference = product.ISObject.AddNewUrlReference();
                product.UrlReferences.Add(reference);
                row.Tag = reference;
            }
            // Both cells are written on every change, with empty cells as empty strings. Clearing
            // the address of an existing reference keeps the reference with an empty link.
            reference.SimpleLink = Convert.ToString(row.Cells[0].Value);
            reference.Description = Convert.ToString(row.Cells[1].Value);
            OnDataChanged();
        }

        private void DeleteSelected()
        {
            if (grid.CurrentRow == null)
                return;
            URLReference reference = grid.CurrentRow.Tag as URLReference;
            // The row leaves the grid first. The reference is then found by identity and removed
            // by index. A row that never became a reference raises no OnDataChanged.
            grid.Rows.Remove(grid.CurrentRow);
            for (int i = 0; reference != null && i < product.UrlReferences.Count; i++)
                if (product.UrlReferences[i] == reference)
                {
                    product.UrlReferences.Remove(i);
                    OnDataChanged();
                    break;
                }
        }
    }
}
