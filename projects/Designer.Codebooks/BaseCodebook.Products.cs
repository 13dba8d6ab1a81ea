using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Constants = Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// What the products module asks of a codebook: a detail area under the grid, the record menu,
    /// dragging rows, the first-letter filter, copies of rows and the hooks it overrides.
    /// </summary>
    public partial class BaseCodebook
    {
        private const int RECORD_MENU_TEXT = 6031;

        /// <summary>
        /// What the rows of a codebook carry when they are dragged.
        /// </summary>
        public class DragData
        {
            public string DragName;
            public object[] Data;
        }

        private Panel detailClientArea;
        private bool showDetailClientArea;
        private ToolStripDropDownButton recordMenu;

        public bool DragAndDropEnabled { get; set; }

        public string DragName { get; set; }

        public MKToolTip Tip { get; set; }

        /// <summary>
        /// The area under the grid that shows the selected row; visible when ShowDetailClientArea.
        /// </summary>
        public Panel DetailClientArea
        {
            get
            {
                if (detailClientArea == null)
                {
                    detailClientArea = new Panel();
                    detailClientArea.Dock = DockStyle.Bottom;
                    detailClientArea.Height = 380;
                    detailClientArea.Visible = showDetailClientArea;
                    Controls.Add(detailClientArea);
                }
                return detailClientArea;
            }
        }

        public bool ShowDetailClientArea
        {
            get { return showDetailClientArea; }
            set { showDetailClientArea = DetailClientArea.Visible = value; }
        }

        /// <summary>
        /// The drop-down of the record tool strip that takes the codebook's own actions.
        /// </summary>
        public ToolStripDropDownButton RecordMenu
        {
            get
            {
                if (recordMenu == null)
                {
                    recordMenu = new ToolStripDropDownButton(infrastructure.LanguageManager.GetString(RECORD_MENU_TEXT));
                    recordToolStrip.Items.Add(recordMenu);
                }
                return recordMenu;
            }
        }

        public new ContextMenuStrip ContextMenuStrip
        {
            get { return contextMenu; }
        }

        private void HookDetailParts()
        {
            dataGrid.SelectionChanged += delegate { GridSelectionChanged(); };
            dataGrid.CellMouseMove += delegate(object sender, DataGridViewCellMouseEventArgs e) { CellToolTipTextNeeded(sender, e); };
            dataGrid.CellToolTipTextNeeded += delegate(object sender, DataGridViewCellToolTipTextNeededEventArgs e) { CellToolTipTextNeededForToolTip(sender, e); };
            contextMenu.Opening += delegate(object sender, CancelEventArgs e) { GridMenuOpen(sender, e); };
            filterToolbarControl.OnFirstCharChanged += delegate { OnFirstCharChanged(); };
            UpdateContextMenu();
        }

        /// <summary>
        /// Reads the first letters and the rows again (those the active filter lets through).
        /// </summary>
        public void DoPrepareData()
        {
            LoadFirstChars();
            RefreshGrid();
        }

        public void DoGridSelectionChanged()
        {
            GridSelectionChanged();
        }

        /// <summary>
        /// The object of the first selected row, or null.
        /// </summary>
        public BaseBusinessObject GetSelectedObject()
        {
            return dataCollection == null || dataGrid.SelectedRows.Count == 0 || dataGrid.SelectedRows[0].Index >= dataCollection.Count ? null : dataCollection[dataGrid.SelectedRows[0].Index];
        }

        public int GetFirstVisibleColumn()
        {
            foreach (DataGridViewColumn column in dataGrid.Columns)
                if (column.Visible)
                    return column.Index;
            return 0;
        }

        /// <summary>
        /// Opens the copy of the original in an edit form that adds it; the original's files are
        /// copied into the form.
        /// </summary>
        public void AddCopyItem(BaseBusinessObject copy, BaseBusinessObject original)
        {
            MasterEditForm form = GetMasterEditFormForEdit(EditorModes.Add, 0);
            form.NewItem = copy;
            ShowMasterEditForm(form);
            CloneFiles(original, copy, form);
        }

        /// <summary>
        /// Closes the edit forms of the codebook without their questions.
        /// </summary>
        public void CloseOpenedForms()
        {
            foreach (MasterEditForm form in openedForms.ToArray())
                form.ForceClose();
        }

        /// <summary>
        /// Opens the edit form of the selected row for the property.
        /// </summary>
        public void EditItemProperties(Constants.EnumEditItemProperty property)
        {
            EditItem();
        }

        protected virtual void DeletingItem(BaseBusinessObject item)
        {
        }

        protected virtual void OnItemDeleted()
        {
        }

        public virtual void LoadFirstChars()
        {
        }

        public virtual void ApplyFirstCharSelection()
        {
        }

        public virtual void OnFirstCharChanged()
        {
        }

        public virtual void GridSelectionChanged()
        {
        }

        protected virtual void CloneFiles(BaseBusinessObject original, BaseBusinessObject copy, MasterEditForm form)
        {
        }

        protected virtual void UpdateContextMenu()
        {
        }

        protected virtual void MassFieldReplace(int RowID, int ColumnID, bool Rewrite)
        {
        }

        protected virtual void CellToolTipTextNeeded(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        protected virtual void CellToolTipTextNeededForToolTip(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
        }

        protected virtual void GridMenuOpen(object sender, CancelEventArgs e)
        {
        }
    }
}
