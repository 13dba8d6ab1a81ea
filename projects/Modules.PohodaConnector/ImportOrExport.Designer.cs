namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    partial class ImportOrExport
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
            this.gbImportOrExport = new System.Windows.Forms.GroupBox();
            this.rbImport = new System.Windows.Forms.RadioButton();
            this.rbExport = new System.Windows.Forms.RadioButton();
            this.gbImportOrExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbImportOrExport
            // 
            this.gbImportOrExport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbImportOrExport.Controls.Add(this.rbImport);
            this.gbImportOrExport.Controls.Add(this.rbExport);
            this.gbImportOrExport.Location = new System.Drawing.Point(3, 3);
            this.gbImportOrExport.Name = "gbImportOrExport";
            this.gbImportOrExport.Size = new System.Drawing.Size(583, 356);
            this.gbImportOrExport.TabIndex = 3;
            this.gbImportOrExport.TabStop = false;
            this.gbImportOrExport.Text = "Chcete importovat nebo exportovat z Manageru";
            // 
            // rbImport
            // 
            this.rbImport.AutoSize = true;
            this.rbImport.Checked = true;
            this.rbImport.Location = new System.Drawing.Point(6, 19);
            this.rbImport.Name = "rbImport";
            this.rbImport.Size = new System.Drawing.Size(54, 17);
            this.rbImport.TabIndex = 0;
            this.rbImport.TabStop = true;
            this.rbImport.Text = "Import";
            this.rbImport.UseVisualStyleBackColor = true;
            // 
            // rbExport
            // 
            this.rbExport.AutoSize = true;
            this.rbExport.Location = new System.Drawing.Point(6, 42);
            this.rbExport.Name = "rbExport";
            this.rbExport.Size = new System.Drawing.Size(55, 17);
            this.rbExport.TabIndex = 1;
            this.rbExport.Text = "Export";
            this.rbExport.UseVisualStyleBackColor = true;
            // 
            // ImportOrExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbImportOrExport);
            this.Name = "ImportOrExport";
            this.Size = new System.Drawing.Size(589, 362);
            this.Load += new System.EventHandler(this.ImportOrExport_Load);
            this.gbImportOrExport.ResumeLayout(false);
            this.gbImportOrExport.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbImportOrExport;
        public System.Windows.Forms.RadioButton rbImport;
        public System.Windows.Forms.RadioButton rbExport;
    }
}
