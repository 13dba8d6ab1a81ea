/*
 * A drop-down editor for enum-typed tag properties, used through ITagValueEditControl. Assigning
 * TagProperty fills the list from the property's PossibleValues or, when there are none, from
 * every member of its enum type. Items are displayed through GetTagValueEnum. IsDefault reports
 * whether the shown value came from SetDefault and the user has not changed it since.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.TagValueEditControls
{
    /// <summary>
    /// UserControl takovej jakoby combobox s výètem možných hodnot - pro enum
    /// </summary>
    public class TagValueEditControlEnumValues : UserControl, ITagValueEditControl
    {
        private ValleTra.LayoutModule.TagProperties tagProperty;

        private ComboBox cbValues;

        private bool _IsDefault = false;
        /// <summary>
        /// True only while SetDefault changes the selection, so the SelectedIndexChanged it causes
        /// does not clear _IsDefault.
        /// </summary>
        private bool eventDisabled = false;
        private System.ComponentModel.IContainer components = null;
        public TagValueEditControlEnumValues()
        {
            InitializeComponent();
        }
        #region ITagValueEditControl Interface Members

        public object TagValue
        {
            get
            {
                // Returns the selected item object itself, the raw value and not its display text,
                // or null when nothing is selected.
                return cbValues.SelectedItem;
            }
            set
            {
                cbValues.SelectedItem = value;
            }
        }

        public ValleTra.LayoutModule.TagProperties TagProperty
        {
            get
            {
                return tagProperty;
            }
            set
            {
                // UpdateGUIData reads Type and PossibleValues, so the assigned property must be
                // non-null.
                tagProperty = value;
                UpdateGUIData();
            }
        }
        private void UpdateGUIData()
        {
            cbValues.BeginUpdate();
            try
            {
                cbValues.Items.Clear();
                if (tagProperty.PossibleValues == null || tagProperty.PossibleValues.Count == 0)
                {
                    // Enum.GetValues requires Type to be an enum type.
                    foreach (object _object in Enum.GetValues(tagProperty.Type))
                        cbValues.Items.Add(_object);
                }
                else
                {
                    for (int i = 0; i <= tagProperty.PossibleValues.Count - 1; i++)
                        cbValues.Items.Add(tagProperty.PossibleValues[i]);
                }
            }
            finally
            {
                cbValues.EndUpdate();
            }
        }
        private void cbValues_Format(object sender, ListControlConvertEventArgs e)
        {
            // Only the display text is replaced; the item object stays the raw value that TagValue
            // returns.
            e.Value = InstanceInfo.Instance.GetTagValueEnum(e.ListItem);
        }

        private void cbValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!eventDisabled)
                _IsDefault = false;
        }
        #endregion

        #region ITagValueEditControl Members

        public bool IsDefault
        {
            get
            {
                return _IsDefault;
            }
        }

        /// <summary>
        /// Call after TagProperty is set. Selects DefaultValue with the change handler suppressed,
        /// so IsDefault stays true.
        /// </summary>
        public void SetDefault()
        {
            _IsDefault = true;
            eventDisabled = true;
            this.TagValue = tagProperty.DefaultValue;
            eventDisabled = false;
        }

        #endregion

        #region designer dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.cbValues = new System.Windows.Forms.ComboBox(); this.SuspendLayout(); 
            // 
            // cbValues 
            // 
            this.cbValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList; 
            this.cbValues.FormattingEnabled = true; 
            this.cbValues.Location = new System.Drawing.Point(0, 0); 
            this.cbValues.Name = "cbValues"; 
            this.cbValues.Size = new System.Drawing.Size(255, 21); 
            this.cbValues.TabIndex = 0;
            this.cbValues.SelectedIndexChanged += new System.EventHandler(this.cbValues_SelectedIndexChanged); 
            this.cbValues.Format +=
            new System.Windows.Forms.ListControlConvertEventHandler(this.cbValues_Format); // 
            // TagValueEditControlEnumValues 
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F); 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
            this.Controls.Add(this.cbValues); 
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
             ((byte)(238))); this.Name = "TagValueEditControlEnumValues";
            this.Size = new System.Drawing.Size(268, 49); this.ResumeLayout(false); 
        }
        #endregion
    }
}
