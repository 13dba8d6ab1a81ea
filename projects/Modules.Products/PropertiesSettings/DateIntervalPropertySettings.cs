/*
 * A WinForms panel that edits a date-interval product property held by a ProductsCodebookEdit.
 * ShowData copies the stored bounds into a "use default" checkbox and two date pickers. One
 * handler, shared by the checkbox and both pickers, writes edits back, calls DataChanged and
 * redisplays. Assigning CodebookEdit localizes the captions and the picker format, and every other
 * method reads it. The showingData flag is the shared state that keeps the handler from writing
 * back while ShowData fills the controls.
 */
using System;
using Quaretix.ValleTra.Designer.GUI.Components;

using EnumPropertyType = Quaretix.ValleTra.BusinessLayer.EnumPropertyType;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
    /// <summary>
    /// Settings panel for a date-interval product property.
    /// </summary>
    public class DateIntervalPropertySettings : System.Windows.Forms.UserControl, IProductPropertyInterface
    {
        private UnderlineLabel ulPropertyName;
        private System.Windows.Forms.CheckBox cbUseDefault;
        private System.Windows.Forms.DateTimePicker dtpDateTo;
        private System.Windows.Forms.Label lblDateTo;
        private System.Windows.Forms.DateTimePicker dtpDateFrom;
        private System.Windows.Forms.Label lblDateFrom;
        private System.ComponentModel.IContainer components = null;

        public DateIntervalPropertySettings()
        {
            this.InitializeComponent();
        }

        #region Codebook Edit

        private ProductsCodebookEdit codebookEdit;

        /// <summary>
        /// True only while ShowData assigns Checked and Value, so the handler ignores the events
        /// those assignments raise instead of writing back or recursing.
        /// </summary>
        private bool showingData;

        /// <summary>
        /// Both pickers take their display format from the same language key, so the two bounds are
        /// always formatted alike.
        /// </summary>
        private void UpdateGUI()
        {
            cbUseDefault.Text = codebookEdit.Infrastructure.LanguageManager.GetString(LanguageDesigner.Key.UDS_DES_4135);
            lblDateFrom.Text = codebookEdit.Infrastructure.LanguageManager.GetString(LanguageDesigner.Key.UDS_DES_1333);
            lblDateTo.Text = codebookEdit.Infrastructure.LanguageManager.GetString(LanguageDesigner.Key.UDS_DES_1334);
            this.dtpDateFrom.CustomFormat = codebookEdit.Infrastructure.LanguageManager.GetString(LanguageDesigner.Key.UDS_DES_2884);
            this.dtpDateTo.CustomFormat = codebookEdit.Infrastructure.LanguageManager.GetString(LanguageDesigner.Key.UDS_DES_2884);

        }

        public ProductsCodebookEdit CodebookEdit
        {
            get { return codebookEdit; }
            // UpdateGUI reads codebookEdit, so this must be set before ShowData or any handler
            // runs.
            set
            {
                this.codebookEdit = value;
                this.UpdateGUI();
            }

        }

        #endregion



        /// <summary>
        /// Fixed value telling callers which property kind this panel edits.
        /// </summary>
        public EnumPropertyType PropertyType
        {
            get { return EnumPropertyType.etDateIntervalProperty; }
        }

        #region Show Data

        public void ShowData()
        {
            // The title is set before the null check, so it appears even when no property is
            // selected.
            ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(LanguageDesigner.Key.UDS_DES_3369);

            showingData = true;
            // The finally block clears the flag even if a getter or picker assignment throws;
            // otherwise every later edit would be ignored.
            try
            {
            if (codebookEdit.ActualObjectProperty != null)
            {
                // Either stored bound at MinValue means the default applies, so the pickers show
                // DateFrom/DateTo disabled.
                if ((codebookEdit.ActualObjectProperty.DB_DateFrom == DateTime.MinValue) || (codebookEdit.ActualObjectProperty.DB_DateTo == DateTime.MinValue))
                {
                    this.cbUseDefault.Checked = true;
                    this.dtpDateFrom.Enabled = this.dtpDateTo.Enabled = false;
                    // The stored MinValue cannot be shown here, because a DateTimePicker rejects
                    // values before its minimum date.
                    dtpDateFrom.Value = codebookEdit.ActualObjectProperty.DateFrom;
                    dtpDateTo.Value = codebookEdit.ActualObjectProperty.DateTo;
                }
                else
                {
                    this.cbUseDefault.Checked = false;
                    this.dtpDateFrom.Enabled = this.dtpDateTo.Enabled = true;
                    dtpDateFrom.Value = codebookEdit.ActualObjectProperty.DB_DateFrom;
                    dtpDateTo.Value = codebookEdit.ActualObjectProperty.DB_DateTo;
                }

            }
            }
            finally
            {
                showingData = false;
            }
        }

        /// <summary>
        /// Also wired to ValueChanged of both pickers, so any picker edit stores the interval and
        /// reports the change.
        /// </summary>
        private void cbUseDefault_CheckedChanged(object sender, System.EventArgs e)
        {
            // This also stops the ShowData call at the end of this method from looping back into
            // it.
            if (showingData)
                return;
            if (cbUseDefault.Checked)
            {
                // MinValue in either stored field marks "use default", which ShowData reads back.
                codebookEdit.ActualObjectProperty.DB_DateFrom = DateTime.MinValue;
                codebookEdit.ActualObjectProperty.DB_DateTo = DateTime.MinValue;
            }
            else
            {
                // Keeps the end at least one minute after the start; e.g. start 10:00:00 with end
                // 09:30:00 becomes end 10:01:00. Setting the end raises ValueChanged, so this
                // handler runs again with the corrected pair before this call continues.
                if (dtpDateTo.Value <= this.dtpDateFrom.Value)
                {
                    dtpDateTo.Value = dtpDateFrom.Value.AddMinutes(1);
                }
                // After the nested run triggered by the correction above, these lines store the
                // same pair again, so DataChanged and ShowData run twice for such an edit.
                codebookEdit.ActualObjectProperty.DB_DateFrom = dtpDateFrom.Value;
                codebookEdit.ActualObjectProperty.DB_DateTo = dtpDateTo.Value;
            }

            // Reported only after both bounds are written, in either branch, so listeners never
            // see a half-updated interval.
            codebookEdit.DataChanged();
            // Re-reads the stored fields so the checkbox and picker state match what was just
            // saved.
            ShowData();
        }

        #endregion

        /// <summary>
        /// InitializeComponent never creates components, so it stays null and only the base
        /// disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The captions and picker format set here are replaced by UpdateGUI once CodebookEdit is
        /// assigned. The checkbox and both pickers are wired to the same handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.ulPropertyName = new UnderlineLabel();
            this.cbUseDefault = new System.Windows.Forms.CheckBox();
            this.dtpDateTo = new System.Windows.Forms.DateTimePicker();
            this.lblDateTo = new System.Windows.Forms.Label();
            this.dtpDateFrom = new System.Windows.Forms.DateTimePicker();
            this.lblDateFrom = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ulPropertyName
            // 
            this.ulPropertyName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            this.ulPropertyName.TabIndex = 19;
            this.ulPropertyName.Text = "Prop name";
            // 
            // cbUseDefault
            // 
            this.cbUseDefault.AutoSize = true;
            this.cbUseDefault.Location = new System.Drawing.Point(15, 33);
            this.cbUseDefault.Name = "cbUseDefault";
            this.cbUseDefault.Size = new System.Drawing.Size(137, 17);
            this.cbUseDefault.TabIndex = 18;
            this.cbUseDefault.Text = "Použít výchozí hodnotu";
            this.cbUseDefault.UseVisualStyleBackColor = true;
            this.cbUseDefault.CheckedChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
            // 
            // dtpDateTo
            // 
            this.dtpDateTo.CustomFormat = "d. MMMM yyyy, HH:mm:ss";
            this.dtpDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateTo.Location = new System.Drawing.Point(207, 78);
            this.dtpDateTo.Name = "dtpDateTo";
            this.dtpDateTo.Size = new System.Drawing.Size(186, 21);
            this.dtpDateTo.TabIndex = 23;
            this.dtpDateTo.ValueChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
            // 
            // lblDateTo
            // 
            this.lblDateTo.AutoSize = true;
            this.lblDateTo.Location = new System.Drawing.Point(207, 63);
            this.lblDateTo.Name = "lblDateTo";
            this.lblDateTo.Size = new System.Drawing.Size(109, 13);
            this.lblDateTo.TabIndex = 22;
            this.lblDateTo.Text = "Max hodnota datumu";
            // 
            // dtpDateFrom
            // 
            this.dtpDateFrom.CustomFormat = "d. MMMM yyyy, HH:mm:ss";
            this.dtpDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateFrom.Location = new System.Drawing.Point(15, 78);
            this.dtpDateFrom.Name = "dtpDateFrom";
            this.dtpDateFrom.Size = new System.Drawing.Size(186, 21);
            this.dtpDateFrom.TabIndex = 21;
            this.dtpDateFrom.ValueChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
            // 
            // lblDateFrom
            // 
            this.lblDateFrom.AutoSize = true;
            this.lblDateFrom.Location = new System.Drawing.Point(15, 63);
            this.lblDateFrom.Name = "lblDateFrom";
            this.lblDateFrom.Size = new System.Drawing.Size(105, 13);
            this.lblDateFrom.TabIndex = 20;
            this.lblDateFrom.Text = "Min hodnota datumu";
            // 
            // DateIntervalPropertySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtpDateTo);
            this.Controls.Add(this.lblDateTo);
            this.Controls.Add(this.dtpDateFrom);
            this.Controls.Add(this.lblDateFrom);
            this.Controls.Add(this.ulPropertyName);
            this.Controls.Add(this.cbUseDefault);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Name = "DateIntervalPropertySettings";
            this.Size = new System.Drawing.Size(418, 241);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
