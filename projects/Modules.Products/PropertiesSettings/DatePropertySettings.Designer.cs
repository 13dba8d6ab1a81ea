namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
	partial class DatePropertySettings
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
			this.lblValue = new System.Windows.Forms.Label();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
			this.SuspendLayout();
			// 
			// cbUseDefault
			// 
			this.cbUseDefault.AutoSize = true;
			this.cbUseDefault.Location = new System.Drawing.Point(15, 33);
			this.cbUseDefault.Name = "cbUseDefault";
			this.cbUseDefault.Size = new System.Drawing.Size(137, 17);
			this.cbUseDefault.TabIndex = 8;
			this.cbUseDefault.Text = "Použít výchozí hodnotu";
			this.cbUseDefault.UseVisualStyleBackColor = true;
			this.cbUseDefault.CheckedChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(15, 63);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 10;
			this.lblValue.Text = "Implicitni hodnota";
			// 
			// dtpDate
			// 
			this.dtpDate.Location = new System.Drawing.Point(15, 78);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(141, 21);
			this.dtpDate.TabIndex = 11;
			this.dtpDate.ValueChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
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
			this.ulPropertyName.TabIndex = 9;
			this.ulPropertyName.Text = "Prop name";
			// 
			// DatePropertySettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dtpDate);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Controls.Add(this.cbUseDefault);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "DatePropertySettings";
			this.Size = new System.Drawing.Size(418, 301);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel ulPropertyName;
		private System.Windows.Forms.CheckBox cbUseDefault;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.DateTimePicker dtpDate;
	}
}
