namespace Quaretix.ValleTra.Designer.GUI.Components
{
    partial class MKThumbnailTool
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pbox = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.nudHeight = new System.Windows.Forms.NumericUpDown();
            this.nudWidth = new System.Windows.Forms.NumericUpDown();
            this.lHeight = new System.Windows.Forms.Label();
            this.lWidth = new System.Windows.Forms.Label();
            this.cbUnits = new System.Windows.Forms.ComboBox();
            this.chbProprotional = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pbox);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.button1);
            this.splitContainer1.Panel2.Controls.Add(this.btnReset);
            this.splitContainer1.Panel2.Controls.Add(this.nudHeight);
            this.splitContainer1.Panel2.Controls.Add(this.nudWidth);
            this.splitContainer1.Panel2.Controls.Add(this.lHeight);
            this.splitContainer1.Panel2.Controls.Add(this.lWidth);
            this.splitContainer1.Panel2.Controls.Add(this.cbUnits);
            this.splitContainer1.Panel2.Controls.Add(this.chbProprotional);
            this.splitContainer1.Panel2MinSize = 140;
            this.splitContainer1.Size = new System.Drawing.Size(354, 365);
            this.splitContainer1.SplitterDistance = 225;
            this.splitContainer1.TabIndex = 0;
            // 
            // pbox
            // 
            this.pbox.BackColor = System.Drawing.Color.Transparent;
            this.pbox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbox.Location = new System.Drawing.Point(0, 3);
            this.pbox.Name = "pbox";
            this.pbox.Size = new System.Drawing.Size(354, 219);
            this.pbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbox.TabIndex = 0;
            this.pbox.TabStop = false;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(263, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(91, 20);
            this.button1.TabIndex = 6;
            this.button1.Text = "Obnovit náhled";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(197, 74);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(151, 20);
            this.btnReset.TabIndex = 5;
            this.btnReset.Text = "Načíst původní rozměry";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // nudHeight
            // 
            this.nudHeight.Location = new System.Drawing.Point(56, 74);
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Size = new System.Drawing.Size(120, 20);
            this.nudHeight.TabIndex = 2;
            this.nudHeight.ValueChanged += new System.EventHandler(this.nudHeight_ValueChanged);
            this.nudHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudHeight_KeyPress);
            // 
            // nudWidth
            // 
            this.nudWidth.Location = new System.Drawing.Point(56, 42);
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Size = new System.Drawing.Size(120, 20);
            this.nudWidth.TabIndex = 1;
            this.nudWidth.ValueChanged += new System.EventHandler(this.nudWidth_ValueChanged);
            this.nudWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudHeight_KeyPress);
            // 
            // lHeight
            // 
            this.lHeight.AutoSize = true;
            this.lHeight.Location = new System.Drawing.Point(4, 76);
            this.lHeight.Name = "lHeight";
            this.lHeight.Size = new System.Drawing.Size(36, 13);
            this.lHeight.TabIndex = 17;
            this.lHeight.Text = "Výška";
            this.lHeight.Click += new System.EventHandler(this.lHeight_Click);
            // 
            // lWidth
            // 
            this.lWidth.AutoSize = true;
            this.lWidth.Location = new System.Drawing.Point(4, 44);
            this.lWidth.Name = "lWidth";
            this.lWidth.Size = new System.Drawing.Size(34, 13);
            this.lWidth.TabIndex = 12;
            this.lWidth.Text = "Šířka";
            // 
            // cbUnits
            // 
            this.cbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnits.FormattingEnabled = true;
            this.cbUnits.Items.AddRange(new object[] {
            "Pixely",
            "Procenta"});
            this.cbUnits.Location = new System.Drawing.Point(197, 41);
            this.cbUnits.Name = "cbUnits";
            this.cbUnits.Size = new System.Drawing.Size(151, 21);
            this.cbUnits.TabIndex = 4;
            this.cbUnits.SelectedIndexChanged += new System.EventHandler(this.cbUnits_SelectedIndexChanged);
            // 
            // chbProprotional
            // 
            this.chbProprotional.AutoSize = true;
            this.chbProprotional.Checked = true;
            this.chbProprotional.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbProprotional.Location = new System.Drawing.Point(7, 100);
            this.chbProprotional.Name = "chbProprotional";
            this.chbProprotional.Size = new System.Drawing.Size(117, 17);
            this.chbProprotional.TabIndex = 3;
            this.chbProprotional.Text = "Zachovat proporce";
            this.chbProprotional.UseVisualStyleBackColor = true;
            // 
            // MKThumbnailTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "MKThumbnailTool";
            this.Size = new System.Drawing.Size(354, 365);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox pbox;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.NumericUpDown nudHeight;
        private System.Windows.Forms.NumericUpDown nudWidth;
        private System.Windows.Forms.Label lHeight;
        private System.Windows.Forms.Label lWidth;
        private System.Windows.Forms.ComboBox cbUnits;
        private System.Windows.Forms.CheckBox chbProprotional;
        private System.Windows.Forms.Button button1;

    }
}
