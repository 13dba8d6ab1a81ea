/*
 * Edits the default number of the codebook editor's current product property. Setting CodebookEdit
 * localizes the labels, ShowData copies the property into the checkbox and number edit, and the
 * change handler writes the edit back, notifies the editor and redisplays.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
	public partial class NumericPropertySettings : UserControl, IProductPropertyInterface
	{
		ProductsCodebookEdit codebookEdit;
		/// <summary>
		/// True while ShowData sets the controls, so the change events those assignments raise are
		/// ignored instead of written back.
		/// </summary>
		bool showingData;

		public NumericPropertySettings()
		{
			InitializeComponent();
		}

		private void UpdateGUI()
		{
			lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.Value);
			cbUseDefault.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.UseDefault);
		}

		public ProductsCodebookEdit CodebookEdit
		{
			get { return codebookEdit; }
			set
			{
				codebookEdit = value;
				// The value must not be null, because UpdateGUI reads its Infrastructure at once.
				UpdateGUI();
			}
		}


		public EnumPropertyType PropertyType
		{
			get { return EnumPropertyType.ptNumeric; }
		}

		public void ShowData()
		{
			ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.PropertyName);


			if (codebookEdit.ActualObjectProperty != null)
			{
				showingData = true;
				// int.MinValue in DB_DefaultNumber means no own value, so the disabled edit shows
				// DefaultNumber instead.
				if (codebookEdit.ActualObjectProperty.DB_DefaultNumber == int.MinValue)
				{
					cbUseDefault.Checked = true;
					lblValue.Enabled = ceValue.Enabled = false;
					ceValue.Value = codebookEdit.ActualObjectProperty.DefaultNumber;
				}
				else
				{
					cbUseDefault.Checked = false;
					lblValue.Enabled = ceValue.Enabled = true;
					ceValue.Value = codebookEdit.ActualObjectProperty.DB_DefaultNumber;
				}
				showingData = false;
			}
		}

		/// <summary>
		/// Also wired to ceValue.OnValueChanged, so typed numbers are stored too; the control
		/// updates in ShowData are ignored.
		/// </summary>
		private void cbUseDefault_CheckedChanged(object sender, EventArgs e)
		{
			if (showingData || codebookEdit.ActualObjectProperty == null)
				return;
			if (cbUseDefault.Checked)
				codebookEdit.ActualObjectProperty.DB_DefaultNumber = int.MinValue;
			else
				codebookEdit.ActualObjectProperty.DB_DefaultNumber = ceValue.Value;

			codebookEdit.DataChanged();
			// Redisplays so the enabled state and shown value follow what was stored; checking the
			// box swaps in DefaultNumber.
			ShowData();
		}
	}
}
