namespace Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary
{
    partial class ActionResult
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
            this.lbtShowLogFolder = new System.Windows.Forms.LinkLabel();
            this.lblDataExchangeResult = new System.Windows.Forms.Label();
            this.flpInfos = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // lbtShowLogFolder
            // 
            this.lbtShowLogFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbtShowLogFolder.AutoSize = true;
            this.lbtShowLogFolder.Location = new System.Drawing.Point(20, 278);
            this.lbtShowLogFolder.Name = "lbtShowLogFolder";
            this.lbtShowLogFolder.Size = new System.Drawing.Size(119, 13);
            this.lbtShowLogFolder.TabIndex = 6;
            this.lbtShowLogFolder.TabStop = true;
            this.lbtShowLogFolder.Text = "Otevřít složku logovaní";
            this.lbtShowLogFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lblDataExchangeResult
            // 
            this.lblDataExchangeResult.AutoSize = true;
            this.lblDataExchangeResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDataExchangeResult.Location = new System.Drawing.Point(20, 40);
            this.lblDataExchangeResult.Name = "lblDataExchangeResult";
            this.lblDataExchangeResult.Size = new System.Drawing.Size(41, 13);
            this.lblDataExchangeResult.TabIndex = 9;
            this.lblDataExchangeResult.Text = "label2";
            // 
            // flpInfos
            // 
            this.flpInfos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flpInfos.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpInfos.Location = new System.Drawing.Point(17, 102);
            this.flpInfos.Name = "flpInfos";
            this.flpInfos.Size = new System.Drawing.Size(497, 127);
            this.flpInfos.TabIndex = 12;
            // 
            // ActionResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpInfos);
            this.Controls.Add(this.lblDataExchangeResult);
            this.Controls.Add(this.lbtShowLogFolder);
            this.Name = "ActionResult";
            this.Size = new System.Drawing.Size(535, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.LinkLabel lbtShowLogFolder;
        private System.Windows.Forms.Label lblDataExchangeResult;
        private System.Windows.Forms.FlowLayoutPanel flpInfos;
    }
}
