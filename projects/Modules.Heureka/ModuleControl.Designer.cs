namespace Quaretix.ValleTra.Designer.Modules.Heureka
{
  partial class ModuleControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleControl));
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.btnSaveChanges = new System.Windows.Forms.ToolStripButton();
      this.pnlHeureka = new System.Windows.Forms.Panel();
      this.pnlHeurekaSettings = new System.Windows.Forms.Panel();
      this.dgvHeureka = new System.Windows.Forms.DataGridView();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.lblMainHeurekaServer = new System.Windows.Forms.Label();
      this.cbMainHeurekaServer = new System.Windows.Forms.ComboBox();
      this.avleHeurekaMainId = new Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit();
      this.tbHeurekaQuestionForCustomer = new System.Windows.Forms.TextBox();
      this.chbHeurekaOrderInfo = new System.Windows.Forms.CheckBox();
      this.chbHeurekaAskCustomer = new System.Windows.Forms.CheckBox();
      this.chbHeurekaEnabled = new System.Windows.Forms.CheckBox();
      this.pnlDescription = new System.Windows.Forms.Panel();
      this.lblTabDesc = new System.Windows.Forms.Label();
      this.pbImage = new System.Windows.Forms.PictureBox();
      this.tpMain = new Quaretix.ValleTra.Designer.GUI.Components.AVThickPanel();
      this.toolStrip1.SuspendLayout();
      this.pnlHeureka.SuspendLayout();
      this.pnlHeurekaSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvHeureka)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.pnlDescription.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
      this.SuspendLayout();
      // 
      // toolStrip1
      // 
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveChanges});
      this.toolStrip1.Location = new System.Drawing.Point(0, 25);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(889, 25);
      this.toolStrip1.TabIndex = 2;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // btnSaveChanges
      // 
      this.btnSaveChanges.Enabled = false;
      this.btnSaveChanges.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveChanges.Image")));
      this.btnSaveChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnSaveChanges.Name = "btnSaveChanges";
      this.btnSaveChanges.Size = new System.Drawing.Size(51, 22);
      this.btnSaveChanges.Text = "&Save";
      this.btnSaveChanges.Click += new System.EventHandler(this.btnSaveChanges_Click);
      // 
      // pnlHeureka
      // 
      this.pnlHeureka.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
      this.pnlHeureka.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pnlHeureka.Controls.Add(this.pnlHeurekaSettings);
      this.pnlHeureka.Controls.Add(this.chbHeurekaEnabled);
      this.pnlHeureka.Location = new System.Drawing.Point(3, 121);
      this.pnlHeureka.Name = "pnlHeureka";
      this.pnlHeureka.Size = new System.Drawing.Size(883, 528);
      this.pnlHeureka.TabIndex = 13;
      // 
      // pnlHeurekaSettings
      // 
      this.pnlHeurekaSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
      this.pnlHeurekaSettings.AutoScroll = true;
      this.pnlHeurekaSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pnlHeurekaSettings.Controls.Add(this.dgvHeureka);
      this.pnlHeurekaSettings.Controls.Add(this.pictureBox1);
      this.pnlHeurekaSettings.Controls.Add(this.lblMainHeurekaServer);
      this.pnlHeurekaSettings.Controls.Add(this.cbMainHeurekaServer);
      this.pnlHeurekaSettings.Controls.Add(this.avleHeurekaMainId);
      this.pnlHeurekaSettings.Controls.Add(this.tbHeurekaQuestionForCustomer);
      this.pnlHeurekaSettings.Controls.Add(this.chbHeurekaOrderInfo);
      this.pnlHeurekaSettings.Controls.Add(this.chbHeurekaAskCustomer);
      this.pnlHeurekaSettings.Location = new System.Drawing.Point(3, 37);
      this.pnlHeurekaSettings.Name = "pnlHeurekaSettings";
      this.pnlHeurekaSettings.Size = new System.Drawing.Size(875, 486);
      this.pnlHeurekaSettings.TabIndex = 11;
      // 
      // dgvHeureka
      // 
      this.dgvHeureka.AllowUserToAddRows = false;
      this.dgvHeureka.AllowUserToDeleteRows = false;
      this.dgvHeureka.AllowUserToOrderColumns = true;
      this.dgvHeureka.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dgvHeureka.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvHeureka.Location = new System.Drawing.Point(19, 271);
      this.dgvHeureka.MinimumSize = new System.Drawing.Size(0, 100);
      this.dgvHeureka.Name = "dgvHeureka";
      this.dgvHeureka.Size = new System.Drawing.Size(836, 193);
      this.dgvHeureka.TabIndex = 14;
      this.dgvHeureka.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvHeureka_CellBeginEdit);
      this.dgvHeureka.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHeureka_CellEndEdit);
      this.dgvHeureka.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHeureka_CellEndEdit);
      // 
      // pictureBox1
      // 
      this.pictureBox1.Location = new System.Drawing.Point(19, 430);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(1, 1);
      this.pictureBox1.TabIndex = 26;
      this.pictureBox1.TabStop = false;
      // 
      // lblMainHeurekaServer
      // 
      this.lblMainHeurekaServer.AutoSize = true;
      this.lblMainHeurekaServer.Location = new System.Drawing.Point(20, 28);
      this.lblMainHeurekaServer.Name = "lblMainHeurekaServer";
      this.lblMainHeurekaServer.Size = new System.Drawing.Size(113, 13);
      this.lblMainHeurekaServer.TabIndex = 24;
      this.lblMainHeurekaServer.Text = "Hlavni server heureky:";
      // 
      // cbMainHeurekaServer
      // 
      this.cbMainHeurekaServer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.cbMainHeurekaServer.FormattingEnabled = true;
      this.cbMainHeurekaServer.Location = new System.Drawing.Point(19, 46);
      this.cbMainHeurekaServer.Name = "cbMainHeurekaServer";
      this.cbMainHeurekaServer.Size = new System.Drawing.Size(380, 21);
      this.cbMainHeurekaServer.TabIndex = 23;
      this.cbMainHeurekaServer.SelectedIndexChanged += new System.EventHandler(this.cbMainHeurekaServer_SelectedIndexChanged);
      this.cbMainHeurekaServer.TextChanged += new System.EventHandler(this.cbMainHeurekaServer_TextChanged);
      // 
      // avleHeurekaMainId
      // 
      this.avleHeurekaMainId.AcceptsReturn = true;
      this.avleHeurekaMainId.AcceptsTab = true;
      this.avleHeurekaMainId.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.avleHeurekaMainId.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Above;
      this.avleHeurekaMainId.LabelSpacing = 3;
      this.avleHeurekaMainId.LabelText = "Hlavni ID heureky:";
      this.avleHeurekaMainId.Location = new System.Drawing.Point(19, 90);
      this.avleHeurekaMainId.Name = "avleHeurekaMainId";
      this.avleHeurekaMainId.Size = new System.Drawing.Size(380, 20);
      this.avleHeurekaMainId.TabIndex = 17;
      this.avleHeurekaMainId.TextChanged += new System.EventHandler(this.avleHeurekaMainId_TextChanged);
      // 
      // tbHeurekaQuestionForCustomer
      // 
      this.tbHeurekaQuestionForCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbHeurekaQuestionForCustomer.Location = new System.Drawing.Point(19, 162);
      this.tbHeurekaQuestionForCustomer.Multiline = true;
      this.tbHeurekaQuestionForCustomer.Name = "tbHeurekaQuestionForCustomer";
      this.tbHeurekaQuestionForCustomer.Size = new System.Drawing.Size(836, 103);
      this.tbHeurekaQuestionForCustomer.TabIndex = 12;
      this.tbHeurekaQuestionForCustomer.TextChanged += new System.EventHandler(this.tbHeurekaQuestionForCustomer_TextChanged);
      // 
      // chbHeurekaOrderInfo
      // 
      this.chbHeurekaOrderInfo.AutoSize = true;
      this.chbHeurekaOrderInfo.Location = new System.Drawing.Point(19, 116);
      this.chbHeurekaOrderInfo.Name = "chbHeurekaOrderInfo";
      this.chbHeurekaOrderInfo.Size = new System.Drawing.Size(302, 17);
      this.chbHeurekaOrderInfo.TabIndex = 10;
      this.chbHeurekaOrderInfo.Text = "Kromě mailu zákazníka odesílat i informace o objednávce.";
      this.chbHeurekaOrderInfo.UseVisualStyleBackColor = true;
      this.chbHeurekaOrderInfo.CheckedChanged += new System.EventHandler(this.chbHeurekaOrderInfo_CheckedChanged);
      // 
      // chbHeurekaAskCustomer
      // 
      this.chbHeurekaAskCustomer.AutoSize = true;
      this.chbHeurekaAskCustomer.Checked = true;
      this.chbHeurekaAskCustomer.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbHeurekaAskCustomer.Location = new System.Drawing.Point(19, 139);
      this.chbHeurekaAskCustomer.Name = "chbHeurekaAskCustomer";
      this.chbHeurekaAskCustomer.Size = new System.Drawing.Size(297, 17);
      this.chbHeurekaAskCustomer.TabIndex = 9;
      this.chbHeurekaAskCustomer.Text = "Vyzadovat souhlas zakaznika se zařazením do průzkumu";
      this.chbHeurekaAskCustomer.UseVisualStyleBackColor = true;
      this.chbHeurekaAskCustomer.CheckedChanged += new System.EventHandler(this.chbHeurekaAskCustomer_CheckedChanged);
      // 
      // chbHeurekaEnabled
      // 
      this.chbHeurekaEnabled.AutoSize = true;
      this.chbHeurekaEnabled.Checked = true;
      this.chbHeurekaEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbHeurekaEnabled.Location = new System.Drawing.Point(3, 14);
      this.chbHeurekaEnabled.Name = "chbHeurekaEnabled";
      this.chbHeurekaEnabled.Size = new System.Drawing.Size(102, 17);
      this.chbHeurekaEnabled.TabIndex = 6;
      this.chbHeurekaEnabled.Text = "Povolit Heureku";
      this.chbHeurekaEnabled.UseVisualStyleBackColor = true;
      this.chbHeurekaEnabled.CheckedChanged += new System.EventHandler(this.chbHeurekaEnabled_CheckedChanged);
      // 
      // pnlDescription
      // 
      this.pnlDescription.BackColor = System.Drawing.Color.Transparent;
      this.pnlDescription.Controls.Add(this.lblTabDesc);
      this.pnlDescription.Controls.Add(this.pbImage);
      this.pnlDescription.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlDescription.Location = new System.Drawing.Point(0, 50);
      this.pnlDescription.Name = "pnlDescription";
      this.pnlDescription.Size = new System.Drawing.Size(889, 32);
      this.pnlDescription.TabIndex = 11;
      // 
      // lblTabDesc
      // 
      this.lblTabDesc.BackColor = System.Drawing.Color.Transparent;
      this.lblTabDesc.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblTabDesc.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblTabDesc.Location = new System.Drawing.Point(32, 0);
      this.lblTabDesc.Name = "lblTabDesc";
      this.lblTabDesc.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
      this.lblTabDesc.Size = new System.Drawing.Size(857, 32);
      this.lblTabDesc.TabIndex = 3;
      this.lblTabDesc.Text = "lblTabDesc";
      this.lblTabDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // pbImage
      // 
      this.pbImage.BackColor = System.Drawing.Color.Transparent;
      this.pbImage.Dock = System.Windows.Forms.DockStyle.Left;
      this.pbImage.Location = new System.Drawing.Point(0, 0);
      this.pbImage.Name = "pbImage";
      this.pbImage.Size = new System.Drawing.Size(32, 32);
      this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pbImage.TabIndex = 2;
      this.pbImage.TabStop = false;
      // 
      // tpMain
      // 
      this.tpMain.BackColor = System.Drawing.SystemColors.ControlDark;
      this.tpMain.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
      this.tpMain.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
      this.tpMain.Dock = System.Windows.Forms.DockStyle.Top;
      this.tpMain.DoubleBufferedEnabled = true;
      this.tpMain.DrawBottomLine = true;
      this.tpMain.DrawGradient = false;
      this.tpMain.DrawLeftLine = false;
      this.tpMain.DrawRightLine = false;
      this.tpMain.DrawTopLine = false;
      this.tpMain.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
      this.tpMain.ForeColor = System.Drawing.Color.White;
      this.tpMain.FrameBottomColor = System.Drawing.Color.Gray;
      this.tpMain.FrameLeftColor = System.Drawing.Color.Gray;
      this.tpMain.FrameRightColor = System.Drawing.Color.Gray;
      this.tpMain.FrameTopColor = System.Drawing.Color.Gray;
      this.tpMain.GradientAngle = 90F;
      this.tpMain.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
      this.tpMain.Image = null;
      this.tpMain.ImageXPos = 4;
      this.tpMain.ImageYPos = 3;
      this.tpMain.Location = new System.Drawing.Point(0, 0);
      this.tpMain.Name = "tpMain";
      this.tpMain.Size = new System.Drawing.Size(889, 25);
      this.tpMain.TabIndex = 1;
      this.tpMain.Text = "avThickPanel1";
      this.tpMain.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
      // 
      // ModuleControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.pnlHeureka);
      this.Controls.Add(this.pnlDescription);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.tpMain);
      this.Name = "ModuleControl";
      this.Size = new System.Drawing.Size(889, 652);
      this.VisibleChanged += new System.EventHandler(this.ModuleControl_VisibleChanged);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.pnlHeureka.ResumeLayout(false);
      this.pnlHeureka.PerformLayout();
      this.pnlHeurekaSettings.ResumeLayout(false);
      this.pnlHeurekaSettings.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvHeureka)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.pnlDescription.ResumeLayout(false);
      this.pnlDescription.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private Quaretix.ValleTra.Designer.GUI.Components.AVThickPanel tpMain;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton btnSaveChanges;
    private System.Windows.Forms.Panel pnlHeureka;
    private System.Windows.Forms.Panel pnlHeurekaSettings;
    private System.Windows.Forms.CheckBox chbHeurekaEnabled;
    private System.Windows.Forms.Panel pnlDescription;
    private System.Windows.Forms.Label lblTabDesc;
    private System.Windows.Forms.PictureBox pbImage;
    private System.Windows.Forms.CheckBox chbHeurekaOrderInfo;
    private System.Windows.Forms.CheckBox chbHeurekaAskCustomer;
    private System.Windows.Forms.TextBox tbHeurekaQuestionForCustomer;
    private System.Windows.Forms.DataGridView dgvHeureka;
    private Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit avleHeurekaMainId;
    private System.Windows.Forms.Label lblMainHeurekaServer;
    private System.Windows.Forms.ComboBox cbMainHeurekaServer;
    private System.Windows.Forms.PictureBox pictureBox1;


  }
}
