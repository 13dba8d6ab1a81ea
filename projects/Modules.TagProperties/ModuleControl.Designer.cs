namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties
{
    partial class ModuleControl
    {
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ImageList ilImages;
        private System.Windows.Forms.Panel pnlClientArea;
        private Quaretix.ValleTra.Designer.GUI.Components.AVThickPanel tpStructure;
        private Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel tpSlimProfile;
        private Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel avGradientPanel1;
        private Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel avGradientPanel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TreeView tvTags;
        private Quaretix.ValleTra.Designer.GUI.Components.AVThickPanel tpText;
        private Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel tpSlimTextEdit;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cbProfiles;
        private Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel tpSlimText;
        private System.Windows.Forms.DataGridView dgProps;
        private System.Windows.Forms.Panel pnlProps;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.TextBox txbSearch;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmText;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewButtonColumn Column3;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.ilImages = new System.Windows.Forms.ImageList(this.components);
            this.pnlClientArea = new System.Windows.Forms.Panel();
            this.avGradientPanel2 = new Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.pnlProps = new System.Windows.Forms.Panel();
            this.dgProps = new System.Windows.Forms.DataGridView();
            this.tpSlimTextEdit = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
            this.tpText = new Quaretix.ValleTra.Designer.GUI.Components.AVThickPanel();
            this.avGradientPanel1 = new Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tvTags = new System.Windows.Forms.TreeView();
            this.tpSlimText = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txbSearch = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbProfiles = new System.Windows.Forms.ComboBox();
            this.tpSlimProfile = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
            this.tpStructure = new Quaretix.ValleTra.Designer.GUI.Components.AVThickPanel();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.pnlClientArea.SuspendLayout();
            this.avGradientPanel2.SuspendLayout();
            this.pnlProps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgProps)).BeginInit();
            this.avGradientPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tpSlimText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(216, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 473);
            this.splitter1.TabIndex = 5;
            this.splitter1.TabStop = false;
            // 
            // ilImages
            // 
            this.ilImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilImages.ImageStream")));
            this.ilImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ilImages.Images.SetKeyName(0, "kostka_small.png");
            this.ilImages.Images.SetKeyName(1, "outlook_slozka.png");
            // 
            // pnlClientArea
            // 
            this.pnlClientArea.Controls.Add(this.avGradientPanel2);
            this.pnlClientArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlClientArea.Location = new System.Drawing.Point(219, 0);
            this.pnlClientArea.Name = "pnlClientArea";
            this.pnlClientArea.Size = new System.Drawing.Size(554, 473);
            this.pnlClientArea.TabIndex = 6;
            // 
            // avGradientPanel2
            // 
            this.avGradientPanel2.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
            this.avGradientPanel2.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
            this.avGradientPanel2.Controls.Add(this.toolStrip1);
            this.avGradientPanel2.Controls.Add(this.pnlProps);
            this.avGradientPanel2.Controls.Add(this.tpSlimTextEdit);
            this.avGradientPanel2.Controls.Add(this.tpText);
            this.avGradientPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avGradientPanel2.DoubleBufferedEnabled = true;
            this.avGradientPanel2.DrawBottomLine = true;
            this.avGradientPanel2.DrawGradient = true;
            this.avGradientPanel2.DrawLeftLine = true;
            this.avGradientPanel2.DrawRightLine = true;
            this.avGradientPanel2.DrawTopLine = true;
            this.avGradientPanel2.FrameBottomColor = System.Drawing.Color.Gray;
            this.avGradientPanel2.FrameLeftColor = System.Drawing.Color.Gray;
            this.avGradientPanel2.FrameRightColor = System.Drawing.Color.Gray;
            this.avGradientPanel2.FrameTopColor = System.Drawing.Color.Gray;
            this.avGradientPanel2.GradientAngle = 90F;
            this.avGradientPanel2.HorizontalStringAlignment = System.Drawing.StringAlignment.Center;
            this.avGradientPanel2.Image = null;
            this.avGradientPanel2.ImageXPos = 4;
            this.avGradientPanel2.ImageYPos = 3;
            this.avGradientPanel2.Location = new System.Drawing.Point(0, 0);
            this.avGradientPanel2.Name = "avGradientPanel2";
            this.avGradientPanel2.Size = new System.Drawing.Size(554, 473);
            this.avGradientPanel2.TabIndex = 0;
            this.avGradientPanel2.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 43);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(554, 25);
            this.toolStrip1.TabIndex = 8;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // pnlProps
            // 
            this.pnlProps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlProps.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlProps.Controls.Add(this.dgProps);
            this.pnlProps.Location = new System.Drawing.Point(10, 79);
            this.pnlProps.Name = "pnlProps";
            this.pnlProps.Padding = new System.Windows.Forms.Padding(1);
            this.pnlProps.Size = new System.Drawing.Size(534, 383);
            this.pnlProps.TabIndex = 7;
            // 
            // dgProps
            // 
            this.dgProps.AllowUserToAddRows = false;
            this.dgProps.AllowUserToDeleteRows = false;
            this.dgProps.AllowUserToResizeColumns = false;
            this.dgProps.AllowUserToResizeRows = false;
            this.dgProps.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgProps.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgProps.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgProps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgProps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.clmText,
            this.Column2,
            this.Column3});
            this.dgProps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgProps.Location = new System.Drawing.Point(1, 1);
            this.dgProps.MultiSelect = false;
            this.dgProps.Name = "dgProps";
            this.dgProps.ReadOnly = true;
            this.dgProps.RowHeadersVisible = false;
            this.dgProps.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgProps.Size = new System.Drawing.Size(532, 381);
            this.dgProps.TabIndex = 6;
            this.dgProps.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgProps_CellClick);
            this.dgProps.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgProps_CellContentClick);
            // 
            // tpSlimTextEdit
            // 
            this.tpSlimTextEdit.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
            this.tpSlimTextEdit.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
            this.tpSlimTextEdit.Dock = System.Windows.Forms.DockStyle.Top;
            this.tpSlimTextEdit.DoubleBufferedEnabled = true;
            this.tpSlimTextEdit.DrawBottomLine = true;
            this.tpSlimTextEdit.DrawGradient = true;
            this.tpSlimTextEdit.DrawLeftLine = true;
            this.tpSlimTextEdit.DrawRightLine = true;
            this.tpSlimTextEdit.DrawTopLine = true;
            this.tpSlimTextEdit.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimTextEdit.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimTextEdit.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimTextEdit.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.tpSlimTextEdit.GradientAngle = 90F;
            this.tpSlimTextEdit.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
            this.tpSlimTextEdit.Image = null;
            this.tpSlimTextEdit.ImageXPos = 4;
            this.tpSlimTextEdit.ImageYPos = 3;
            this.tpSlimTextEdit.Location = new System.Drawing.Point(0, 24);
            this.tpSlimTextEdit.Name = "tpSlimTextEdit";
            this.tpSlimTextEdit.Size = new System.Drawing.Size(554, 19);
            this.tpSlimTextEdit.TabIndex = 5;
            this.tpSlimTextEdit.Text = "avThinPanel1";
            this.tpSlimTextEdit.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
            // 
            // tpText
            // 
            this.tpText.BackColor = System.Drawing.SystemColors.ControlDark;
            this.tpText.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
            this.tpText.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
            this.tpText.Dock = System.Windows.Forms.DockStyle.Top;
            this.tpText.DoubleBufferedEnabled = true;
            this.tpText.DrawBottomLine = false;
            this.tpText.DrawGradient = false;
            this.tpText.DrawLeftLine = true;
            this.tpText.DrawRightLine = true;
            this.tpText.DrawTopLine = true;
            this.tpText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.tpText.ForeColor = System.Drawing.Color.White;
            this.tpText.FrameBottomColor = System.Drawing.Color.Gray;
            this.tpText.FrameLeftColor = System.Drawing.Color.Gray;
            this.tpText.FrameRightColor = System.Drawing.Color.Gray;
            this.tpText.FrameTopColor = System.Drawing.Color.Gray;
            this.tpText.GradientAngle = 90F;
            this.tpText.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
            this.tpText.Image = null;
            this.tpText.ImageXPos = 4;
            this.tpText.ImageYPos = 3;
            this.tpText.Location = new System.Drawing.Point(0, 0);
            this.tpText.Name = "tpText";
            this.tpText.Size = new System.Drawing.Size(554, 24);
            this.tpText.TabIndex = 2;
            this.tpText.Text = "Struktura";
            this.tpText.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
            // 
            // avGradientPanel1
            // 
            this.avGradientPanel1.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
            this.avGradientPanel1.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
            this.avGradientPanel1.Controls.Add(this.panel1);
            this.avGradientPanel1.Controls.Add(this.panel2);
            this.avGradientPanel1.Controls.Add(this.tpSlimProfile);
            this.avGradientPanel1.Controls.Add(this.tpStructure);
            this.avGradientPanel1.Dock = System.Windows.Forms.DockStyle.Left;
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
            this.avGradientPanel1.Location = new System.Drawing.Point(0, 0);
            this.avGradientPanel1.Name = "avGradientPanel1";
            this.avGradientPanel1.Size = new System.Drawing.Size(216, 473);
            this.avGradientPanel1.TabIndex = 4;
            this.avGradientPanel1.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.tvTags);
            this.panel1.Controls.Add(this.tpSlimText);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 75);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(216, 398);
            this.panel1.TabIndex = 5;
            // 
            // tvTags
            // 
            this.tvTags.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvTags.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvTags.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tvTags.HideSelection = false;
            this.tvTags.ImageIndex = 0;
            this.tvTags.ImageList = this.ilImages;
            this.tvTags.Location = new System.Drawing.Point(1, 33);
            this.tvTags.Name = "tvTags";
            this.tvTags.SelectedImageIndex = 0;
            this.tvTags.ShowLines = false;
            this.tvTags.Size = new System.Drawing.Size(214, 364);
            this.tvTags.TabIndex = 1;
            this.tvTags.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvTexts_AfterSelect);
            this.tvTags.MouseHover += new System.EventHandler(this.tvTags_MouseHover);
            // 
            // tpSlimText
            // 
            this.tpSlimText.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
            this.tpSlimText.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
            this.tpSlimText.Controls.Add(this.pictureBox1);
            this.tpSlimText.Controls.Add(this.txbSearch);
            this.tpSlimText.Dock = System.Windows.Forms.DockStyle.Top;
            this.tpSlimText.DoubleBufferedEnabled = true;
            this.tpSlimText.DrawBottomLine = true;
            this.tpSlimText.DrawGradient = true;
            this.tpSlimText.DrawLeftLine = false;
            this.tpSlimText.DrawRightLine = false;
            this.tpSlimText.DrawTopLine = true;
            this.tpSlimText.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimText.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimText.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimText.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.tpSlimText.GradientAngle = 90F;
            this.tpSlimText.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
            this.tpSlimText.Image = null;
            this.tpSlimText.ImageXPos = 4;
            this.tpSlimText.ImageYPos = 3;
            this.tpSlimText.Location = new System.Drawing.Point(1, 1);
            this.tpSlimText.Name = "tpSlimText";
            this.tpSlimText.Size = new System.Drawing.Size(214, 32);
            this.tpSlimText.TabIndex = 10;
            this.tpSlimText.Text = "avThinPanel1";
            this.tpSlimText.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.Properties.Resources.Search;
            this.pictureBox1.Location = new System.Drawing.Point(6, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 21);
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // txbSearch
            // 
            this.txbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txbSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txbSearch.Location = new System.Drawing.Point(34, 5);
            this.txbSearch.Name = "txbSearch";
            this.txbSearch.Size = new System.Drawing.Size(175, 21);
            this.txbSearch.TabIndex = 0;
            this.txbSearch.TextChanged += new System.EventHandler(this.txbSearch_TextChanged);
            this.txbSearch.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txbSearch_PreviewKeyDown);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.cbProfiles);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 43);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(1);
            this.panel2.Size = new System.Drawing.Size(216, 32);
            this.panel2.TabIndex = 8;
            // 
            // cbProfiles
            // 
            this.cbProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProfiles.FormattingEnabled = true;
            this.cbProfiles.Location = new System.Drawing.Point(7, 7);
            this.cbProfiles.Name = "cbProfiles";
            this.cbProfiles.Size = new System.Drawing.Size(203, 21);
            this.cbProfiles.TabIndex = 5;
            this.cbProfiles.SelectedIndexChanged += new System.EventHandler(this.cbProfiles_SelectedIndexChanged);
            this.cbProfiles.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbProfiles_Format);
            this.cbProfiles.EnabledChanged += new System.EventHandler(this.cbProfiles_EnabledChanged);
            this.cbProfiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cbProfiles_MouseDown);
            // 
            // tpSlimProfile
            // 
            this.tpSlimProfile.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
            this.tpSlimProfile.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
            this.tpSlimProfile.Dock = System.Windows.Forms.DockStyle.Top;
            this.tpSlimProfile.DoubleBufferedEnabled = true;
            this.tpSlimProfile.DrawBottomLine = true;
            this.tpSlimProfile.DrawGradient = true;
            this.tpSlimProfile.DrawLeftLine = true;
            this.tpSlimProfile.DrawRightLine = true;
            this.tpSlimProfile.DrawTopLine = true;
            this.tpSlimProfile.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimProfile.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimProfile.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tpSlimProfile.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.tpSlimProfile.GradientAngle = 90F;
            this.tpSlimProfile.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
            this.tpSlimProfile.Image = null;
            this.tpSlimProfile.ImageXPos = 4;
            this.tpSlimProfile.ImageYPos = 3;
            this.tpSlimProfile.Location = new System.Drawing.Point(0, 24);
            this.tpSlimProfile.Name = "tpSlimProfile";
            this.tpSlimProfile.Size = new System.Drawing.Size(216, 19);
            this.tpSlimProfile.TabIndex = 4;
            this.tpSlimProfile.Text = "avThinPanel1";
            this.tpSlimProfile.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
            // 
            // tpStructure
            // 
            this.tpStructure.BackColor = System.Drawing.SystemColors.ControlDark;
            this.tpStructure.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
            this.tpStructure.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
            this.tpStructure.Dock = System.Windows.Forms.DockStyle.Top;
            this.tpStructure.DoubleBufferedEnabled = true;
            this.tpStructure.DrawBottomLine = false;
            this.tpStructure.DrawGradient = false;
            this.tpStructure.DrawLeftLine = true;
            this.tpStructure.DrawRightLine = true;
            this.tpStructure.DrawTopLine = true;
            this.tpStructure.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.tpStructure.ForeColor = System.Drawing.Color.White;
            this.tpStructure.FrameBottomColor = System.Drawing.Color.Gray;
            this.tpStructure.FrameLeftColor = System.Drawing.Color.Gray;
            this.tpStructure.FrameRightColor = System.Drawing.Color.Gray;
            this.tpStructure.FrameTopColor = System.Drawing.Color.Gray;
            this.tpStructure.GradientAngle = 90F;
            this.tpStructure.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
            this.tpStructure.Image = null;
            this.tpStructure.ImageXPos = 4;
            this.tpStructure.ImageYPos = 3;
            this.tpStructure.Location = new System.Drawing.Point(0, 0);
            this.tpStructure.Name = "tpStructure";
            this.tpStructure.Size = new System.Drawing.Size(216, 24);
            this.tpStructure.TabIndex = 1;
            this.tpStructure.Text = "Struktura";
            this.tpStructure.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle1;
            this.Column1.FillWeight = 64.46512F;
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmText
            // 
            this.clmText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmText.FillWeight = 32.55814F;
            this.clmText.HeaderText = "Text";
            this.clmText.Name = "clmText";
            this.clmText.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column2.FillWeight = 42.97675F;
            this.Column2.HeaderText = "Column2";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column3.HeaderText = "Column3";
            this.Column3.MinimumWidth = 25;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 25;
            // 
            // ModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlClientArea);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.avGradientPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Name = "ModuleControl";
            this.Size = new System.Drawing.Size(773, 473);
            this.VisibleChanged += new System.EventHandler(this.ModuleControl_VisibleChanged);
            this.pnlClientArea.ResumeLayout(false);
            this.avGradientPanel2.ResumeLayout(false);
            this.avGradientPanel2.PerformLayout();
            this.pnlProps.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgProps)).EndInit();
            this.avGradientPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tpSlimText.ResumeLayout(false);
            this.tpSlimText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
