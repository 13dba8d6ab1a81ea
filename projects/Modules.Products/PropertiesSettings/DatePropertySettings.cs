/*
 * Edits the default date of a date property, where a DB_DefaultDate equal to DateTime.MinValue
 * means the default is used. ShowData maps that state onto the checkbox and the picker. Both
 * controls share one handler that writes the choice back, reports DataChanged and redraws, with
 * the showing flag suppressing the handler during the redraw.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;

using WinFormsGui = Quaretix.ValleTra.Designer.GUI;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
	public partial class DatePropertySettings : UserControl , IProductPropertyInterface
	{
		public DatePropertySettings()
		{
			InitializeComponent();
		}

		private void UpdateGUI()
		{
			lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.Value);
			cbUseDefault.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.UseDefault);
		}

		#region Private properties

		ProductsCodebookEdit codebookEdit;
		bool showing;
		#endregion

		#region Public properties

		public ProductsCodebookEdit CodebookEdit
		{
			get { return codebookEdit; }
			set 
			{
				codebookEdit = value;
				UpdateGUI();
			}
		}

		public EnumPropertyType PropertyType
		{
			get { return EnumPropertyType.Date; }
		}
		#endregion

		#region IProductPropertyInterface Members

		/// <summary>
		/// Show data
		/// </summary>
		public void ShowData()
		{
			showing = true;
			ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(806);
			if (codebookEdit.ActualObjectProperty != null)
			{
				// A stored MinValue means use the default: the box is ticked, and the picker is
				// disabled but still shows DefaultDate.
				if (codebookEdit.ActualObjectProperty.DB_DefaultDate == DateTime.MinValue)
				{
					cbUseDefault.Checked = true;
					lblValue.Enabled = dtpDate.Enabled = false;
					// DateTime.MinValue lies below the earliest date a DateTimePicker accepts, so
					// DateTimePicker.MinimumDateTime is shown in its place.
					dtpDate.Value = codebookEdit.ActualObjectProperty.DefaultDate == DateTime.MinValue ? DateTimePicker.MinimumDateTime : codebookEdit.ActualObjectProperty.DefaultDate;
				}
				else
				{
					cbUseDefault.Checked = false;
					lblValue.Enabled = dtpDate.Enabled = true;
					dtpDate.Value = codebookEdit.ActualObjectProperty.DB_DefaultDate;
				}

			}
			showing = false;
		}
		#endregion

		/// <summary>
		/// Shared by the checkbox and the picker. Ticking the box stores DateTime.MinValue, and
		/// unticking it stores the picked date.
		/// </summary>
		private void cbUseDefault_CheckedChanged(object sender, EventArgs e)
		{
			if (showing) return;
			if (cbUseDefault.Checked)
				codebookEdit.ActualObjectProperty.DB_DefaultDate = DateTime.MinValue;
			else
				codebookEdit.ActualObjectProperty.DB_DefaultDate = dtpDate.Value;

			codebookEdit.DataChanged();
			ShowData();
		}
	}
}
