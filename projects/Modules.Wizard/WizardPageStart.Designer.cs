namespace Quaretix.ValleTra.Designer.Modules.WizardModule
{
    partial class WizardPageStart
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblShopNameInfo = new System.Windows.Forms.Label();
            this.pbShopName = new System.Windows.Forms.PictureBox();
            this.btnDefaultLanguage = new System.Windows.Forms.Button();
            this.lblDefaultLanguage = new System.Windows.Forms.Label();
            this.lblEmails = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.leDefaultLanguage = new Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txMerchantReceiver = new Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit();
            this.txMerchantSender = new Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tbShopName = new Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit();
            this.cbDontShowAgain = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbShopName)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblShopNameInfo
            // 
            this.lblShopNameInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblShopNameInfo.BackColor = System.Drawing.SystemColors.Info;
            this.lblShopNameInfo.Location = new System.Drawing.Point(3, 29);
            this.lblShopNameInfo.Name = "lblShopNameInfo";
            this.lblShopNameInfo.Size = new System.Drawing.Size(287, 53);
            this.lblShopNameInfo.TabIndex = 8;
            this.lblShopNameInfo.Text = "Popis pruvodce";
            // 
            // pbShopName
            // 
            this.pbShopName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbShopName.Image = global::WizardModule.Properties.Resources.ShopName;
            this.pbShopName.Location = new System.Drawing.Point(296, 29);
            this.pbShopName.Name = "pbShopName";
            this.pbShopName.Size = new System.Drawing.Size(285, 53);
            this.pbShopName.TabIndex = 11;
            this.pbShopName.TabStop = false;
            // 
            // btnDefaultLanguage
            // 
            this.btnDefaultLanguage.BackColor = System.Drawing.SystemColors.Control;
            this.btnDefaultLanguage.Location = new System.Drawing.Point(392, 2);
            this.btnDefaultLanguage.Name = "btnDefaultLanguage";
            this.btnDefaultLanguage.Size = new System.Drawing.Size(24, 21);
            this.btnDefaultLanguage.TabIndex = 44;
            this.btnDefaultLanguage.Text = "…";
            this.btnDefaultLanguage.UseVisualStyleBackColor = false;
            this.btnDefaultLanguage.Click += new System.EventHandler(this.btnDefaultLanguage_Click);
            // 
            // lblDefaultLanguage
            // 
            this.lblDefaultLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDefaultLanguage.BackColor = System.Drawing.SystemColors.Info;
            this.lblDefaultLanguage.Location = new System.Drawing.Point(3, 26);
            this.lblDefaultLanguage.Name = "lblDefaultLanguage";
            this.lblDefaultLanguage.Size = new System.Drawing.Size(578, 53);
            this.lblDefaultLanguage.TabIndex = 48;
            this.lblDefaultLanguage.Text = "Popis pruvodce";
            // 
            // lblEmails
            // 
            this.lblEmails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEmails.BackColor = System.Drawing.SystemColors.Info;
            this.lblEmails.Location = new System.Drawing.Point(3, 52);
            this.lblEmails.Name = "lblEmails";
            this.lblEmails.Size = new System.Drawing.Size(578, 53);
            this.lblEmails.TabIndex = 49;
            this.lblEmails.Text = "Popis pruvodce";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.leDefaultLanguage);
            this.panel1.Controls.Add(this.btnDefaultLanguage);
            this.panel1.Controls.Add(this.lblDefaultLanguage);
            this.panel1.Location = new System.Drawing.Point(3, 97);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(586, 85);
            this.panel1.TabIndex = 55;
            // 
            // leDefaultLanguage
            // 
            this.leDefaultLanguage.AcceptsReturn = true;
            this.leDefaultLanguage.AcceptsTab = true;
            this.leDefaultLanguage.BackColor = System.Drawing.Color.LightSalmon;
            this.leDefaultLanguage.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.leDefaultLanguage.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Left;
            this.leDefaultLanguage.LabelSpacing = 8;
            this.leDefaultLanguage.LabelText = "Vstupní jazyk";
            this.leDefaultLanguage.Location = new System.Drawing.Point(148, 3);
            this.leDefaultLanguage.Name = "leDefaultLanguage";
            this.leDefaultLanguage.ReadOnly = true;
            this.leDefaultLanguage.Size = new System.Drawing.Size(238, 20);
            this.leDefaultLanguage.TabIndex = 47;
            this.leDefaultLanguage.TabStop = false;
            this.leDefaultLanguage.TextChanged += new System.EventHandler(this.avle_TextChanged);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.txMerchantReceiver);
            this.panel2.Controls.Add(this.lblEmails);
            this.panel2.Controls.Add(this.txMerchantSender);
            this.panel2.Location = new System.Drawing.Point(3, 188);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(586, 111);
            this.panel2.TabIndex = 56;
            // 
            // txMerchantReceiver
            // 
            this.txMerchantReceiver.AcceptsReturn = true;
            this.txMerchantReceiver.AcceptsTab = true;
            this.txMerchantReceiver.BackColor = System.Drawing.Color.LightSalmon;
            this.txMerchantReceiver.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txMerchantReceiver.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Left;
            this.txMerchantReceiver.LabelSpacing = 8;
            this.txMerchantReceiver.LabelText = "Adresa příjemce";
            this.txMerchantReceiver.Location = new System.Drawing.Point(148, 3);
            this.txMerchantReceiver.Name = "txMerchantReceiver";
            this.txMerchantReceiver.Size = new System.Drawing.Size(268, 20);
            this.txMerchantReceiver.TabIndex = 45;
            this.txMerchantReceiver.TextChanged += new System.EventHandler(this.avle_TextChanged);
            // 
            // txMerchantSender
            // 
            this.txMerchantSender.AcceptsReturn = true;
            this.txMerchantSender.AcceptsTab = true;
            this.txMerchantSender.BackColor = System.Drawing.Color.LightSalmon;
            this.txMerchantSender.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txMerchantSender.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Left;
            this.txMerchantSender.LabelSpacing = 8;
            this.txMerchantSender.LabelText = "Adresa odesílatele";
            this.txMerchantSender.Location = new System.Drawing.Point(148, 29);
            this.txMerchantSender.Name = "txMerchantSender";
            this.txMerchantSender.Size = new System.Drawing.Size(268, 20);
            this.txMerchantSender.TabIndex = 46;
            this.txMerchantSender.TextChanged += new System.EventHandler(this.avle_TextChanged);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.tbShopName);
            this.panel3.Controls.Add(this.lblShopNameInfo);
            this.panel3.Controls.Add(this.pbShopName);
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(586, 88);
            this.panel3.TabIndex = 56;
            // 
            // tbShopName
            // 
            this.tbShopName.AcceptsReturn = true;
            this.tbShopName.AcceptsTab = true;
            this.tbShopName.BackColor = System.Drawing.Color.LightSalmon;
            this.tbShopName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbShopName.LabelPosition = Quaretix.ValleTra.Designer.GUI.Components.LabelPosition.Left;
            this.tbShopName.LabelSpacing = 8;
            this.tbShopName.LabelText = "Název prodejny";
            this.tbShopName.Location = new System.Drawing.Point(148, 3);
            this.tbShopName.Name = "tbShopName";
            this.tbShopName.Size = new System.Drawing.Size(268, 20);
            this.tbShopName.TabIndex = 10;
            this.tbShopName.TextChanged += new System.EventHandler(this.avle_TextChanged);
            // 
            // cbDontShowAgain
            // 
            this.cbDontShowAgain.AutoSize = true;
            this.cbDontShowAgain.Location = new System.Drawing.Point(10, 305);
            this.cbDontShowAgain.Name = "cbDontShowAgain";
            this.cbDontShowAgain.Size = new System.Drawing.Size(131, 17);
            this.cbDontShowAgain.TabIndex = 57;
            this.cbDontShowAgain.Text = "Priste jiz nezobrazovat";
            this.cbDontShowAgain.UseVisualStyleBackColor = true;
            this.cbDontShowAgain.CheckedChanged += new System.EventHandler(this.cbDontShowAgain_CheckedChanged);
            // 
            // WizardPageStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDontShowAgain);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "WizardPageStart";
            this.Size = new System.Drawing.Size(592, 338);
            this.Load += new System.EventHandler(this.WizardPageStart_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbShopName)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblShopNameInfo;
        private Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit tbShopName;
        private System.Windows.Forms.PictureBox pbShopName;
        private Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit txMerchantReceiver;
        private Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit txMerchantSender;
        private System.Windows.Forms.Button btnDefaultLanguage;
        private Quaretix.ValleTra.Designer.GUI.Components.AVLabeledEdit leDefaultLanguage;
        private System.Windows.Forms.Label lblDefaultLanguage;
        private System.Windows.Forms.Label lblEmails;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.CheckBox cbDontShowAgain;
    }
}
