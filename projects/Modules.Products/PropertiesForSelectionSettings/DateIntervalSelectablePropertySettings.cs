/*
 * Edits a date-interval selectable property: a default date kept inside the property's
 * DateFrom–DateTo range, and an optional extra charge per interval step. Assigning CodebookEdit
 * localizes the labels through UpdateGUI, and ShowData copies the model into the controls. Every
 * control change runs one shared handler that normalizes the inputs, writes them back, reports
 * DataChanged and redraws through ShowData. The disableEvents flag keeps that redraw from writing
 * back again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;

using WinFormsGui = Quaretix.ValleTra.Designer.GUI;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings
{
	public partial class DateIntervalSelectablePropertySettings : UserControl, IProductSelectablePropertyInterface
	{
		#region Private properties

		private ProductsCodebookEdit codebookEdit;
		#endregion

		#region Public properties

		public ProductsCodebookEdit CodebookEdit
		{
			get { return codebookEdit; }
			set
			{
				codebookEdit = value;
				// UpdateGUI reads the dates of ActualObjectSelectableProperty, so that object must
				// be non-null when CodebookEdit is assigned.
				UpdateGUI();
			}
		}

		public EnumPropertyType PropertyType
		{
			get { return EnumPropertyType.DateInterval; }
		}
		#endregion

		public DateIntervalSelectablePropertySettings()
		{
			InitializeComponent();
		}

		private void UpdateGUI()
		{
			// The label shows the allowed range: both bounds are formatted with format string 823,
			// the same one the picker uses below, and then inserted into string 869.
			lblValue.Text = String.Format(codebookEdit.Infrastructure.LanguageManager.GetString(869), codebookEdit.ActualObjectSelectableProperty.DateFrom.ToString(codebookEdit.Infrastructure.LanguageManager.GetString(823)), codebookEdit.ActualObjectSelectableProperty.DateTo.ToString(codebookEdit.Infrastructure.LanguageManager.GetString(823)));
			dtpValue.CustomFormat = codebookEdit.Infrastructure.LanguageManager.GetString(823);

			gbCharges.Text = codebookEdit.Infrastructure.LanguageManager.GetString(874);
			cbUseCharges.Text = codebookEdit.Infrastructure.LanguageManager.GetString(870);
			leCharge.LabelText = codebookEdit.Infrastructure.LanguageManager.GetString(871);
			lblChargeStep.Text = codebookEdit.Infrastructure.LanguageManager.GetString(872);
			lblChargeUnit.Text = codebookEdit.Infrastructure.LanguageManager.GetString(873);

			// The doubled braces give a literal "{0}" placeholder followed by the currency symbol,
			// so the symbol Kč gives "{0} Kč".
			leCharge.CurrencyFormat = String.Format("{{0}} {0}", codebookEdit.Infrastructure.DefaultCurrency.Symbol).Trim();
		}

		#region IProductPropertyInterface Members

		/// <summary>
		/// True while ShowData fills the controls, so the handler they all share ignores those
		/// programmatic changes instead of writing them back.
		/// </summary>
		private bool disableEvents = false;

		/// <summary>
		/// Show data
		/// </summary>
		public void ShowData()
		{
			disableEvents = true;
			ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(807);
			if (codebookEdit.ActualObjectSelectableProperty != null)
			{
				dtpValue.Enabled = lblValue.Enabled = gbCharges.Enabled = cbUseCharges.Enabled = true;
				// With no stored default date, the picker starts at DateFrom, the lower bound of
				// the interval.
				if (codebookEdit.ActualObjectSelectableProperty.DefaultDate == DateTime.MinValue)
				{
					if (codebookEdit.ActualObjectSelectableProperty.DefaultDate != DateTime.MinValue)
						dtpValue.Value = codebookEdit.ActualObjectSelectableProperty.DefaultDate;
					else
						dtpValue.Value = codebookEdit.ActualObjectSelectableProperty.DateFrom;
				}
				else
					dtpValue.Value = codebookEdit.ActualObjectSelectableProperty.DefaultDate;

				// The value int.MinValue in IntervalStepExtraCharge marks charges as off. The
				// controls then show a charge of 0 per 1 unit, so ticking the box starts from
				// valid values.
				if (codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge == int.MinValue)
				{
					cbUseCharges.Checked = false;
					leCharge.Value = 0;
					ceChargeStep.Value = 1;
				}
				else
				{
					cbUseCharges.Checked = true;
					leCharge.Value = codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge;
					ceChargeStep.Value = codebookEdit.ActualObjectSelectableProperty.IntervalStep;
				}

				// The charge inputs are usable only while the checkbox is ticked.
				leCharge.Enabled = lblChargeUnit.Enabled = lblChargeStep.Enabled = ceChargeStep.Enabled = cbUseCharges.Checked;

			}
			else
			{
				// Without a selected property, every input is disabled.
				dtpValue.Enabled = lblValue.Enabled = false;
				gbCharges.Enabled = cbUseCharges.Enabled = leCharge.Enabled = lblChargeStep.Enabled = lblChargeUnit.Enabled = ceChargeStep.Enabled = false;
			}
			disableEvents = false;

		}
		#endregion

		/// <summary>
		/// Wired to the checkbox, both currency edits and the date picker, so any edit saves the
		/// whole state again.
		/// </summary>
		private void cbUseCharges_CheckedChanged(object sender, EventArgs e)
		{

			if (disableEvents) return;
			// Clamps the picked date into the interval before it is stored: a date before DateFrom
			// becomes DateFrom, and a date after DateTo becomes DateTo.
			if (dtpValue.Value < codebookEdit.ActualObjectSelectableProperty.DateFrom)
				dtpValue.Value = codebookEdit.ActualObjectSelectableProperty.DateFrom;
			if (dtpValue.Value > codebookEdit.ActualObjectSelectableProperty.DateTo)
				dtpValue.Value = codebookEdit.ActualObjectSelectableProperty.DateTo;

			codebookEdit.ActualObjectSelectableProperty.DB_DefaultDate = dtpValue.Value;

			leCharge.Enabled = lblChargeUnit.Enabled = lblChargeStep.Enabled = ceChargeStep.Enabled = cbUseCharges.Checked;
			if (cbUseCharges.Checked)
			{
				// A step of 0 or below becomes 1, and a negative charge becomes 0. For example,
				// step 0 with charge -5 is saved as step 1 with charge 0.
				if (ceChargeStep.Value <= 0)
					ceChargeStep.Value = 1;
				if (leCharge.Value < 0)
					leCharge.Value = 0;
				codebookEdit.ActualObjectSelectableProperty.IntervalStep = ceChargeStep.Value;
				codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge = leCharge.Value;
			}
			else
			{
				// Unticking stores int.MinValue in both fields, the marker that ShowData reads as
				// charges off.
				codebookEdit.ActualObjectSelectableProperty.IntervalStep = int.MinValue;
				codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge = int.MinValue;
			}
			codebookEdit.DataChanged();
			// Redraws so the controls show the clamped and corrected values.
			ShowData();

		}
	}
}
