using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Languages;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Edits a grid's columns: the checked ones are shown, in the list's order (moved up and down).
    /// </summary>
    public class GridDefinitionEditorForm : Form
    {
        private CheckedListBox lbColumns = new CheckedListBox();
        private AVDataGrid grid;
        private List<GridColumn> columns;

        public GridDefinitionEditorForm()
        {
            LanguageManager lm = InstanceInfo.Infrastructure.LanguageManager;
            Text = lm.GetString(171);
            Size = new Size(380, 360);
            StartPosition = FormStartPosition.CenterScreen;
            lbColumns.Dock = DockStyle.Fill;
            lbColumns.CheckOnClick = true;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            CancelButton = AddButton(buttons, lm.GetString(6007), DialogResult.Cancel, 0);
            AcceptButton = AddButton(buttons, lm.GetString(6005), DialogResult.OK, 0);
            AddButton(buttons, "\u25bc", DialogResult.None, 1);
            AddButton(buttons, "\u25b2", DialogResult.None, -1);
            Controls.Add(lbColumns);
            Controls.Add(buttons);
        }

        /// <summary>
        /// A button that closes the form with the result, or moves the selected column by the step.
        /// </summary>
        private Button AddButton(FlowLayoutPanel panel, string text, DialogResult result, int step)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            button.AutoSize = true;
            if (step != 0)
                button.Click += delegate { MoveColumn(step); };
            panel.Controls.Add(button);
            return button;
        }

        private void MoveColumn(int step)
        {
            int index = lbColumns.SelectedIndex;
            if (index < 0 || index + step < 0 || index + step >= lbColumns.Items.Count)
                return;
            GridColumn column = columns[index];
            object header = lbColumns.Items[index];
            bool visible = lbColumns.GetItemChecked(index);
            columns.RemoveAt(index);
            columns.Insert(index + step, column);
            lbColumns.Items.RemoveAt(index);
            lbColumns.Items.Insert(index + step, header);
            lbColumns.SetItemChecked(index + step, visible);
            lbColumns.SelectedIndex = index + step;
        }

        /// <summary>
        /// Lists the grid's columns by their headers in their display order, the shown ones checked.
        /// </summary>
        public void LoadDefinition(AVDataGrid grid)
        {
            this.grid = grid;
            columns = new List<GridColumn>(grid.GridDefinition.Columns);
            columns.Sort(delegate(GridColumn a, GridColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
            foreach (GridColumn column in columns)
                lbColumns.Items.Add(grid.Columns[column.Index].HeaderText, column.Visible);
        }

        /// <summary>
        /// Gives the columns the list's order and check states and stores the grid's definition.
        /// </summary>
        public void SaveDefinition()
        {
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].DisplayIndex = i;
                columns[i].Visible = lbColumns.GetItemChecked(i);
            }
            grid.GridDefinition.SaveDefinition();
        }
    }
}
