/*
 * Edits the number-type selectable property held by codebookEdit: a default value kept within
 * NumberFrom..NumberTo, and an optional extra charge per interval step. CodebookEdit must be set
 * before ShowData, because both read codebookEdit. ShowData copies the property into the controls,
 * and the handlers write control changes back and call DataChanged. int.MinValue marks an unset
 * default or disabled charges.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings
{
	public partial class NumericIntervalSelectablePropertySettings : System.Windows.Forms.UserControl, IProductSelectablePropertyInterface
	{
		public NumericIntervalSelectablePropertySettings()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The value label is formatted with NumberFrom and NumberTo, so
		/// ActualObjectSelectableProperty must be non-null when CodebookEdit is assigned. Trim
		/// drops the trailing space when the currency symbol is empty.
		/// </summary>
		void UpdateGUI()
		{
			this.lblValue.Text = string.Format(codebookEdit.Infrastructure.LanguageManager.GetString(869), codebookEdit.ActualObjectSelectableProperty.NumberFrom, codebookEdit.ActualObjectSelectableProperty.NumberTo);
			this.gbCharges.Text = codebookEdit.Infrastructure.LanguageManager.GetString(874);
			this.cbUseCharges.Text = codebookEdit.Infrastructure.LanguageManager.GetString(870);
			this.leCharge.LabelText = codebookEdit.Infrastructure.LanguageManager.GetString(871);
			this.lblChargeStep.Text = codebookEdit.Infrastructure.LanguageManager.GetString(872);
			this.lblChargeUnit.Text = codebookEdit.Infrastructure.LanguageManager.GetString(873);

			this.leCharge.CurrencyFormat = ("{0} " + codebookEdit.Infrastructure.DefaultCurrency.Symbol).Trim();
		}
		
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
		  get { return EnumPropertyType.Number; }
		}
		
		/// <summary>
		/// Set while ShowData fills the controls so the value-changed handlers ignore those
		/// programmatic changes instead of writing them back.
		/// </summary>
		private bool showing;

		public void ShowData()
		{
			showing = true;
			this.ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(810);

			if (codebookEdit.ActualObjectSelectableProperty != null)
			{
				this.lblValue.Enabled = this.ceValue.Enabled = true;
				this.gbCharges.Enabled = this.cbUseCharges.Enabled = true;
				
				// For the unset default, Math.Max shows NumberFrom instead, e.g. NumberFrom 5
				// gives 5.
				if (codebookEdit.ActualObjectSelectableProperty.DefaultNumber == int.MinValue)
					this.ceValue.Value = Math.Max(codebookEdit.ActualObjectSelectableProperty.DefaultNumber, codebookEdit.ActualObjectSelectableProperty.NumberFrom);
				else
					this.ceValue.Value = codebookEdit.ActualObjectSelectableProperty.DefaultNumber;
				
				// The int.MinValue charge means charges are off; the controls get neutral values
				// of charge 0 and step 1.
				if (codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge == int.MinValue)
				{
					this.cbUseCharges.Checked = false;
					this.leCharge.Value = 0;
					this.ceChargeStep.Value = 1;
				} else
				{
					this.cbUseCharges.Checked = true;
					this.leCharge.Value = codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge;
					this.ceChargeStep.Value = codebookEdit.ActualObjectSelectableProperty.IntervalStep;
				}

				this.leCharge.Enabled = this.lblChargeUnit.Enabled = this.lblChargeStep.Enabled = this.ceChargeStep.Enabled = this.cbUseCharges.Checked;
			}
			else
			{
				this.lblValue.Enabled = this.ceValue.Enabled = false;
				this.gbCharges.Enabled = this.cbUseCharges.Enabled = this.leCharge.Enabled = this.lblChargeUnit.Enabled = this.lblChargeStep.Enabled = this.ceChargeStep.Enabled = false;
			}
			showing = false;
		}

		private void ceValue_OnValueChanged_1(object sender, EventArgs e)
		{
			if (showing) return;
			// Clamps the entry into the range before storing it, e.g. with range 1..10, 15 becomes
			// 10 and a cleared field becomes 1.
			if (ceValue.Value == int.MinValue) ceValue.Value = codebookEdit.ActualObjectSelectableProperty.NumberFrom;
			if (ceValue.Value < codebookEdit.ActualObjectSelectableProperty.NumberFrom) ceValue.Value = codebookEdit.ActualObjectSelectableProperty.NumberFrom;
			if (ceValue.Value > codebookEdit.ActualObjectSelectableProperty.NumberTo) ceValue.Value = codebookEdit.ActualObjectSelectableProperty.NumberTo;
			
			codebookEdit.ActualObjectSelectableProperty.DB_DefaultNumber = ceValue.Value;
			codebookEdit.DataChanged();
		}

		/// <summary>
		/// Also handles value changes of leCharge and ceChargeStep, so any edit in the charge group
		/// passes through here.
		/// </summary>
		private void cbUseCharges_CheckedChanged(object sender, EventArgs e)
		{
			if (showing) return;
			ceChargeStep.Enabled = lblChargeStep.Enabled = lblChargeUnit.Enabled = leCharge.Enabled = cbUseCharges.Checked;
			
			if (cbUseCharges.Checked)
			{
				// Keeps the step at least 1 and the charge non-negative before storing them.
				if (ceChargeStep.Value <= 0) ceChargeStep.Value = 1;
				if (leCharge.Value < 0) leCharge.Value = 0;
				
				codebookEdit.ActualObjectSelectableProperty.IntervalStep = ceChargeStep.Value;
				codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge =  leCharge.Value;
			} else
			{
				// Stores the int.MinValue marker in both fields, which ShowData reads as charges
				// off.
				codebookEdit.ActualObjectSelectableProperty.IntervalStep = (double) int.MinValue;
				codebookEdit.ActualObjectSelectableProperty.IntervalStepExtraCharge = (double) int.MinValue;
			}
			
			codebookEdit.DataChanged();
			// Reloads the controls so they show the corrected values.
			ShowData();
		}
	}
}
