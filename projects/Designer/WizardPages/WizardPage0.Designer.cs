namespace Quaretix.ValleTra.Designer.WizardPages
{
    partial class WizardPage0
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

        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblSearching = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar1.Location = new System.Drawing.Point(50, 140);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(253, 16);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            // 
            // lblSearching
            // 
            this.lblSearching.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSearching.Location = new System.Drawing.Point(50, 120);
            this.lblSearching.Name = "lblSearching";
            this.lblSearching.Size = new System.Drawing.Size(253, 20);
            this.lblSearching.TabIndex = 1;
            this.lblSearching.Text = "Vyhledavam SQL servery na siti. Cekejte prosim....";
            this.lblSearching.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // WizardPage0
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblSearching);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Name = "WizardPage0";
            this.Padding = new System.Windows.Forms.Padding(50, 120, 50, 50);
            this.Size = new System.Drawing.Size(353, 325);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblSearching;
    }
}
