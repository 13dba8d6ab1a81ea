namespace Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings
{
	partial class DateIntervalSelectablePropertySettings
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.gbCharges = new System.Windows.Forms.GroupBox();
			this.ceChargeStep = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
			this.lblChargeUnit = new System.Windows.Forms.Label();
			this.lblChargeStep = new System.Windows.Forms.Label();
			this.leCharge = new Quaretix.ValleTra.Designer.GUI.Components.LabeledCurrencyEdit();
			this.cbUseCharges = new System.Windows.Forms.CheckBox();
			this.lblValue = new System.Windows.Forms.Label();
			this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
			this.dtpValue = new System.Windows.Forms.DateTimePicker();
			this.gbCharges.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbCharges
			// 
			this.gbCharges.Controls.Add(this.ceChargeStep);
			this.gbCharges.Controls.Add(this.lblChargeUnit);
			this.gbCharges.Controls.Add(this.lblChargeStep);
			this.gbCharges.Controls.Add(this.leCharge);
			this.gbCharges.Controls.Add(this.cbUseCharges);
			this.gbCharges.Location = new System.Drawing.Point(21, 84);
			this.gbCharges.Name = "gbCharges";
			this.gbCharges.Size = new System.Drawing.Size(372, 93);
			this.gbCharges.TabIndex = 24;
			this.gbCharges.TabStop = false;
			this.gbCharges.Text = "Priplatky";
			// 
			// ceChargeStep
			// 
			this.ceChargeStep.CurrencyFormat = "{0}";
			this.ceChargeStep.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ceChargeStep.Location = new System.Drawing.Point(222, 51);
			this.ceChargeStep.MaxLength = 20;
			this.ceChargeStep.Name = "ceChargeStep";
			this.ceChargeStep.NullString = "";
			this.ceChargeStep.NumberFormat = "#,##0.00";
			this.ceChargeStep.Size = new System.Drawing.Size(48, 21);
			this.ceChargeStep.TabIndex = 7;
			this.ceChargeStep.Text = "        ";
			this.ceChargeStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ceChargeStep.TruncateNumberFormat = "#,##0.";
			this.ceChargeStep.Value = -2147483648D;
			this.ceChargeStep.OnValueChanged += new System.EventHandler(this.cbUseCharges_CheckedChanged);
			// 
			// lblChargeUnit
			// 
			this.lblChargeUnit.AutoSize = true;
			this.lblChargeUnit.Location = new System.Drawing.Point(276, 54);
			this.lblChargeUnit.Name = "lblChargeUnit";
			this.lblChargeUnit.Size = new System.Drawing.Size(49, 13);
			this.lblChargeUnit.TabIndex = 6;
			this.lblChargeUnit.Text = "jednotek";
			// 
			// lblChargeStep
			// 
			this.lblChargeStep.AutoSize = true;
			this.lblChargeStep.Location = new System.Drawing.Point(156, 54);
			this.lblChargeStep.Name = "lblChargeStep";
			this.lblChargeStep.Size = new System.Drawing.Size(60, 13);
			this.lblChargeStep.TabIndex = 3;
			this.lblChargeStep.Text = "za kazdych";
			// 
			// leCharge
			// 
			this.leCharge.CurrencyFormat = "{0} Kč";
			this.leCharge.ForeColor = System.Drawing.SystemColors.ControlText;
			this.leCharge.LabelFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.leCharge.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Left;
			this.leCharge.LabelSpacing = 3;
			this.leCharge.LabelText = "Priplatek";
			this.leCharge.Location = new System.Drawing.Point(72, 51);
			this.leCharge.MaxLength = 20;
			this.leCharge.Name = "leCharge";
			this.leCharge.NullString = "";
			this.leCharge.NumberFormat = "#,##0.00";
			this.leCharge.Size = new System.Drawing.Size(75, 21);
			this.leCharge.TabIndex = 1;
			this.leCharge.Text = "0 Kč";
			this.leCharge.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.leCharge.TruncateNumberFormat = "#,##0.";
			this.leCharge.Value = 0D;
			this.leCharge.OnValueChanged += new System.EventHandler(this.cbUseCharges_CheckedChanged);
			// 
			// cbUseCharges
			// 
			this.cbUseCharges.AutoSize = true;
			this.cbUseCharges.Location = new System.Drawing.Point(15, 24);
			this.cbUseCharges.Name = "cbUseCharges";
			this.cbUseCharges.Size = new System.Drawing.Size(204, 17);
			this.cbUseCharges.TabIndex = 0;
			this.cbUseCharges.Text = "Uctovat priplatky za kazdou jednotku";
			this.cbUseCharges.UseVisualStyleBackColor = true;
			this.cbUseCharges.CheckedChanged += new System.EventHandler(this.cbUseCharges_CheckedChanged);
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(18, 36);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 22;
			this.lblValue.Text = "Implicitni hodnota";
			// 
			// ulPropertyName
			// 
			this.ulPropertyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ulPropertyName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.ulPropertyName.GradientEndColor = System.Drawing.Color.Transparent;
			this.ulPropertyName.GradientHeight = 1;
			this.ulPropertyName.GradientLength = 80;
			this.ulPropertyName.GradientStartColor = System.Drawing.SystemColors.ControlDark;
			this.ulPropertyName.LineStartLeft = 0;
			this.ulPropertyName.LineStartTop = 14;
			this.ulPropertyName.Location = new System.Drawing.Point(9, 9);
			this.ulPropertyName.Name = "ulPropertyName";
			this.ulPropertyName.Size = new System.Drawing.Size(396, 15);
			this.ulPropertyName.TabIndex = 21;
			this.ulPropertyName.Text = "Property name";
			// 
			// dtpValue
			// 
			this.dtpValue.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpValue.Location = new System.Drawing.Point(21, 51);
			this.dtpValue.Name = "dtpValue";
			this.dtpValue.Size = new System.Drawing.Size(237, 21);
			this.dtpValue.TabIndex = 25;
			this.dtpValue.ValueChanged += new System.EventHandler(this.cbUseCharges_CheckedChanged);
			// 
			// DateIntervalSelectablePropertySettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dtpValue);
			this.Controls.Add(this.gbCharges);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "DateIntervalSelectablePropertySettings";
			this.Size = new System.Drawing.Size(418, 241);
			this.gbCharges.ResumeLayout(false);
			this.gbCharges.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.GroupBox gbCharges;
		private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceChargeStep;
		private System.Windows.Forms.Label lblChargeUnit;
		private System.Windows.Forms.Label lblChargeStep;
		private Quaretix.ValleTra.Designer.GUI.Components.LabeledCurrencyEdit leCharge;
		private System.Windows.Forms.CheckBox cbUseCharges;
		private System.Windows.Forms.Label lblValue;
		private Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel ulPropertyName;
		private System.Windows.Forms.DateTimePicker dtpValue;
	}
}
