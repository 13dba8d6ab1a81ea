namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
   partial class NumericIntervalPropertySettings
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
         this.cbUseDefault = new System.Windows.Forms.CheckBox();
         this.leMaxValue = new Quaretix.ValleTra.Designer.GUI.Components.LabeledCurrencyEdit();
         this.leMinValue = new Quaretix.ValleTra.Designer.GUI.Components.LabeledCurrencyEdit();
         this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
         this.SuspendLayout();
         // 
         // cbUseDefault
         // 
         this.cbUseDefault.AutoSize = true;
         this.cbUseDefault.Location = new System.Drawing.Point(15, 33);
         this.cbUseDefault.Name = "cbUseDefault";
         this.cbUseDefault.Size = new System.Drawing.Size(137, 17);
         this.cbUseDefault.TabIndex = 16;
         this.cbUseDefault.Text = "Použít výchozí hodnotu";
         this.cbUseDefault.UseVisualStyleBackColor = true;
         this.cbUseDefault.CheckedChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
         // 
         // leMaxValue
         // 
         this.leMaxValue.CurrencyFormat = "{0}";
         this.leMaxValue.ForeColor = System.Drawing.SystemColors.GrayText;
         this.leMaxValue.IgnoreDecimalSeparator = false;
         this.leMaxValue.LabelFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
         this.leMaxValue.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Top;
         this.leMaxValue.LabelSpacing = 0;
         this.leMaxValue.LabelText = "Maximalni hodnota";
         this.leMaxValue.Location = new System.Drawing.Point(123, 78);
         this.leMaxValue.MaxLength = 20;
         this.leMaxValue.MinusValueEnabled = false;
         this.leMaxValue.Name = "leMaxValue";
         this.leMaxValue.NullString = "";
         this.leMaxValue.NumberFormat = "#,##0.0#####";
         this.leMaxValue.Size = new System.Drawing.Size(100, 21);
         this.leMaxValue.TabIndex = 22;
         this.leMaxValue.Text = "                 ";
         this.leMaxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.leMaxValue.TruncateNumberFormat = "#,##0.";
         this.leMaxValue.Value = -2147483648D;
         this.leMaxValue.OnValueChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
         this.leMaxValue.TextChanged += new System.EventHandler(this.leMinValue_TextChanged);
         // 
         // leMinValue
         // 
         this.leMinValue.CurrencyFormat = "{0}";
         this.leMinValue.ForeColor = System.Drawing.SystemColors.GrayText;
         this.leMinValue.IgnoreDecimalSeparator = false;
         this.leMinValue.LabelFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
         this.leMinValue.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Top;
         this.leMinValue.LabelSpacing = 0;
         this.leMinValue.LabelText = "Minimalni hodnota";
         this.leMinValue.Location = new System.Drawing.Point(15, 78);
         this.leMinValue.MaxLength = 20;
         this.leMinValue.MinusValueEnabled = false;
         this.leMinValue.Name = "leMinValue";
         this.leMinValue.NullString = "";
         this.leMinValue.NumberFormat = "#,##0.0#####";
         this.leMinValue.Size = new System.Drawing.Size(100, 21);
         this.leMinValue.TabIndex = 21;
         this.leMinValue.Text = "                 ";
         this.leMinValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.leMinValue.TruncateNumberFormat = "#,##0.";
         this.leMinValue.Value = -2147483648D;
         this.leMinValue.OnValueChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
         this.leMinValue.TextChanged += new System.EventHandler(this.leMinValue_TextChanged);
         // 
         // ulPropertyName
         // 
         this.ulPropertyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
         this.ulPropertyName.TabIndex = 17;
         this.ulPropertyName.Text = "Prop name";
         // 
         // NumericIntervalPropertySettings
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.leMaxValue);
         this.Controls.Add(this.leMinValue);
         this.Controls.Add(this.ulPropertyName);
         this.Controls.Add(this.cbUseDefault);
         this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
         this.Name = "NumericIntervalPropertySettings";
         this.Size = new System.Drawing.Size(418, 241);
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel ulPropertyName;
      private System.Windows.Forms.CheckBox cbUseDefault;
      private Quaretix.ValleTra.Designer.GUI.Components.LabeledCurrencyEdit leMaxValue;
      private Quaretix.ValleTra.Designer.GUI.Components.LabeledCurrencyEdit leMinValue;
      private Quaretix.ValleTra.Designer.Modules.ProductsCodebookEdit codebookEdit;
   }
}
