/*
 * Asks the user for one line of text: OK is enabled only while the trimmed text is not blank, the
 * text is trimmed when focus leaves the edit, and Return closes the dialog with OK when allowed.
 * The header panel, edit and buttons are exposed so callers can set captions and read the result.
 */
namespace Quaretix.ValleTra.Designer.GUI.Components
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	

	
	public partial class InputQueryForm : Form
	{

		public InputQueryForm()
		{
			InitializeComponent();
			ThemeColorManager.ThemeForm(this);
		}

		private void LabeledEdit_Leave(object sender, EventArgs e)
		{
			labeledEdit.Text = labeledEdit.Text.Trim();
		}

		private void LabeledEdit_TextChanged(object sender, EventArgs e)
		{
			btnOK.Enabled = labeledEdit.Text.Trim() != string.Empty;
		}

        public AVThinPanel ThinPanel
        {
            get { return thinPanel; }
        }

        public AVLabeledEdit LabeledEdit
        {
            get { return labeledEdit; }
        }

        public Button ButtonOK
        {
            get { return btnOK; }
        }

        public Button ButtonCancel
        {
            get { return btnCancel; }
        }

        private void labeledEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Checking Enabled keeps Return from accepting blank or whitespace-only input.
            if (e.KeyCode == Keys.Return && btnOK.Enabled)
                this.DialogResult = DialogResult.OK;
        }		
	}
}
