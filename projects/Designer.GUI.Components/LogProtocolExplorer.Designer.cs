using Quaretix.ValleTra.Designer.GUI.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    partial class LogProtocolExplorer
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
            this.components = new System.ComponentModel.Container();
            this.trvDateFolder = new System.Windows.Forms.TreeView();
            this.cmsFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aktualizovatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.logProtocolViewer1 = new LogProtocolViewer();
            this.cmsFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // trvDateFolder
            // 
            this.trvDateFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.trvDateFolder.ContextMenuStrip = this.cmsFolder;
            this.trvDateFolder.Location = new System.Drawing.Point(0, 0);
            this.trvDateFolder.Name = "trvDateFolder";
            this.trvDateFolder.Size = new System.Drawing.Size(227, 418);
            this.trvDateFolder.TabIndex = 1;
            this.trvDateFolder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trvDateFolder_KeyDown);
            this.trvDateFolder.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trvDateFolder_MouseDoubleClick);
            // 
            // cmsFolder
            // 
            this.cmsFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aktualizovatToolStripMenuItem,
            this.tmiDelete});
            this.cmsFolder.Name = "cmsFolder";
            this.cmsFolder.Size = new System.Drawing.Size(158, 48);
            this.cmsFolder.Opening += new System.ComponentModel.CancelEventHandler(this.cmsFolder_Opening);
            // 
            // aktualizovatToolStripMenuItem
            // 
            this.aktualizovatToolStripMenuItem.Name = "aktualizovatToolStripMenuItem";
            this.aktualizovatToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.aktualizovatToolStripMenuItem.Text = "Aktualizovat";
            this.aktualizovatToolStripMenuItem.Click += new System.EventHandler(this.aktualizovatToolStripMenuItem_Click);
            // 
            // tmiDelete
            // 
            this.tmiDelete.Name = "tmiDelete";
            this.tmiDelete.Size = new System.Drawing.Size(157, 22);
            this.tmiDelete.Text = "Smazat vybrané";
            this.tmiDelete.Click += new System.EventHandler(this.tmiDelete_Click);
            // 
            // logProtocolViewer1
            // 
            this.logProtocolViewer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.logProtocolViewer1.Enabled = false;
            this.logProtocolViewer1.Location = new System.Drawing.Point(245, 3);
            this.logProtocolViewer1.Name = "logProtocolViewer1";
            this.logProtocolViewer1.Size = new System.Drawing.Size(522, 415);
            this.logProtocolViewer1.TabIndex = 2;
            // 
            // LogProtocolExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trvDateFolder);
            this.Controls.Add(this.logProtocolViewer1);
            this.Name = "LogProtocolExplorer";
            this.Size = new System.Drawing.Size(767, 421);
            this.Load += new System.EventHandler(this.LogProtocolExplorer_Load);
            this.cmsFolder.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView trvDateFolder;
        private LogProtocolViewer logProtocolViewer1;
        private System.Windows.Forms.ContextMenuStrip cmsFolder;
        private System.Windows.Forms.ToolStripMenuItem aktualizovatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tmiDelete;
    }
}
