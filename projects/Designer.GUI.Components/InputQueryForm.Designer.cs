namespace Quaretix.ValleTra.Designer.GUI.Components
{
	partial class InputQueryForm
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
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.avGradientPanel1 = new Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel();
			this.labeledEdit = new Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit();
			this.thinPanel = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
			this.avGradientPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.Location = new System.Drawing.Point(90, 96);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(81, 22);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "ok";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(176, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(81, 22);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// avGradientPanel1
			// 
			this.avGradientPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avGradientPanel1.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
			this.avGradientPanel1.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
			this.avGradientPanel1.Controls.Add(this.labeledEdit);
			this.avGradientPanel1.Controls.Add(this.thinPanel);
			this.avGradientPanel1.DoubleBufferedEnabled = true;
			this.avGradientPanel1.DrawBottomLine = true;
			this.avGradientPanel1.DrawGradient = true;
			this.avGradientPanel1.DrawLeftLine = true;
			this.avGradientPanel1.DrawRightLine = true;
			this.avGradientPanel1.DrawTopLine = true;
			this.avGradientPanel1.FrameBottomColor = System.Drawing.Color.Gray;
			this.avGradientPanel1.FrameLeftColor = System.Drawing.Color.Gray;
			this.avGradientPanel1.FrameRightColor = System.Drawing.Color.Gray;
			this.avGradientPanel1.FrameTopColor = System.Drawing.Color.Gray;
			this.avGradientPanel1.GradientAngle = 90F;
			this.avGradientPanel1.HorizontalStringAlignment = System.Drawing.StringAlignment.Center;
			this.avGradientPanel1.Image = null;
			this.avGradientPanel1.ImageXPos = 4;
			this.avGradientPanel1.ImageYPos = 3;
			this.avGradientPanel1.Location = new System.Drawing.Point(3, 3);
			this.avGradientPanel1.Name = "avGradientPanel1";
			this.avGradientPanel1.Size = new System.Drawing.Size(255, 84);
			this.avGradientPanel1.TabIndex = 0;
			this.avGradientPanel1.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
			// 
			// labeledEdit
			// 
			this.labeledEdit.AcceptsReturn = true;
			this.labeledEdit.AcceptsTab = true;
			this.labeledEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labeledEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.labeledEdit.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Above;
			this.labeledEdit.LabelSpacing = 0;
			this.labeledEdit.LabelText = "AVLabeledEdit";
			this.labeledEdit.Location = new System.Drawing.Point(9, 53);
			this.labeledEdit.MaxLength = 4000;
			this.labeledEdit.Name = "labeledEdit";
			this.labeledEdit.Size = new System.Drawing.Size(218, 21);
			this.labeledEdit.TabIndex = 2;
			this.labeledEdit.Leave += new System.EventHandler(this.LabeledEdit_Leave);
			this.labeledEdit.TextChanged += new System.EventHandler(this.LabeledEdit_TextChanged);
			this.labeledEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.labeledEdit_KeyDown);
			// 
			// thinPanel
			// 
			this.thinPanel.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
			this.thinPanel.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
			this.thinPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.thinPanel.DoubleBufferedEnabled = true;
			this.thinPanel.DrawBottomLine = true;
			this.thinPanel.DrawGradient = true;
			this.thinPanel.DrawLeftLine = true;
			this.thinPanel.DrawRightLine = true;
			this.thinPanel.DrawTopLine = true;
			this.thinPanel.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
			this.thinPanel.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
			this.thinPanel.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
			this.thinPanel.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
			this.thinPanel.GradientAngle = 90F;
			this.thinPanel.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
			this.thinPanel.Image = null;
			this.thinPanel.ImageXPos = 4;
			this.thinPanel.ImageYPos = 3;
			this.thinPanel.Location = new System.Drawing.Point(0, 0);
			this.thinPanel.Name = "thinPanel";
			this.thinPanel.Size = new System.Drawing.Size(255, 19);
			this.thinPanel.TabIndex = 1;
			this.thinPanel.Text = "ThinPanel";
			this.thinPanel.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
			// 
			// InputQueryForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(259, 125);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.avGradientPanel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "InputQueryForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "InputQueryForm";
			this.avGradientPanel1.ResumeLayout(false);
			this.avGradientPanel1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private AVGradientPanel avGradientPanel1;
		private AVThinPanel thinPanel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private AVLabeledEdit labeledEdit;
	}
}
