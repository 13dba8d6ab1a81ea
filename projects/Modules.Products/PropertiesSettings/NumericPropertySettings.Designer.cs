namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
	partial class NumericPropertySettings
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblValue = new System.Windows.Forms.Label();
			this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
			this.cbUseDefault = new System.Windows.Forms.CheckBox();
			this.ceValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(15, 63);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 13;
			this.lblValue.Text = "Implicitni hodnota";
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
			this.ulPropertyName.TabIndex = 12;
			this.ulPropertyName.Text = "Prop name";
			// 
			// cbUseDefault
			// 
			this.cbUseDefault.AutoSize = true;
			this.cbUseDefault.Location = new System.Drawing.Point(15, 33);
			this.cbUseDefault.Name = "cbUseDefault";
			this.cbUseDefault.Size = new System.Drawing.Size(137, 17);
			this.cbUseDefault.TabIndex = 11;
			this.cbUseDefault.Text = "Použít výchozí hodnotu";
			this.cbUseDefault.UseVisualStyleBackColor = true;
			this.cbUseDefault.CheckedChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
			// 
			// ceValue
			// 
			this.ceValue.CurrencyFormat = "{0}";
			this.ceValue.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ceValue.Location = new System.Drawing.Point(15, 78);
			this.ceValue.MaxLength = 20;
			this.ceValue.Name = "ceValue";
			this.ceValue.NullString = "";
			this.ceValue.NumberFormat = "#,##0.0#####";
			this.ceValue.Size = new System.Drawing.Size(93, 21);
			this.ceValue.TabIndex = 14;
			this.ceValue.Text = "               ";
			this.ceValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ceValue.TruncateNumberFormat = "#,##0.";
			this.ceValue.Value = -2147483648;
			this.ceValue.OnValueChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
			// 
			// NumericPropertySettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ceValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Controls.Add(this.cbUseDefault);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "NumericPropertySettings";
			this.Size = new System.Drawing.Size(418, 301);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lblValue;
		private Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel ulPropertyName;
		private System.Windows.Forms.CheckBox cbUseDefault;
		private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceValue;
	}
}
