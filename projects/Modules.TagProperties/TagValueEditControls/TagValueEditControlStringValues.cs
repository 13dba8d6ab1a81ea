/*
 * A drop-down editor for string tag properties limited to a fixed list. When PossibleTexts are
 * present, the list shows those texts and each position maps to the same position in
 * PossibleValues; otherwise the values themselves are listed. With a selection, TagValue returns
 * the entry of PossibleValues at the selected position. IsDefault stays true after SetDefault
 * until the user changes the selection.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.TagValueEditControls
{
    public class TagValueEditControlStringValues : UserControl, ITagValueEditControl
    {
        private ComboBox cbValues;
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
            this.cbValues.Size = new System.Drawing.Size(260, 21); 
            this.cbValues.TabIndex = 0;
            this.cbValues.SelectedIndexChanged +=
             new System.EventHandler(this.cbValues_SelectedIndexChanged); // 
            // TagValueEditControlStringValues 
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F); 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
            this.Controls.Add(this.cbValues); 
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ((byte)(238))); this.Name = "TagValueEditControlStringValues";
            this.Size = new System.Drawing.Size(268, 49); 
            this.ResumeLayout(false); 
        }
        #endregion
        private ValleTra.LayoutModule.TagProperties tagProperty;
        private System.ComponentModel.IContainer components = null;

        private bool _IsDefault = false;
        private bool eventDisabled = false;

        public TagValueEditControlStringValues()
        {
            InitializeComponent();
        }
        #region ITagValueEditControl Interface Members

        public object TagValue
        {
            get
            {
                // With no selection this returns null. Otherwise the index reads PossibleValues
                // even when texts are shown, so the two lists must line up by position.
                if (cbValues.SelectedIndex < 0)
                    return null;
                return tagProperty.PossibleValues[cbValues.SelectedIndex];
            }
            set
            {
                // With texts shown, the value is looked up in PossibleValues and that position is
                // selected. For example, 'B' at index 1 selects the second text, and a value not
                // found gives -1, which clears the selection. The cast requires a string. Without
                // texts, the value is selected directly.
                if (tagProperty.PossibleTexts != null && tagProperty.PossibleTexts.Count > 0)
                {
                    //Jsou texty pokúd jsou TAK se porovnávají hoty. V hodnotách to nemusí být
                    cbValues.SelectedIndex =
                    tagProperty.PossibleValues.IndexOf(((string)value));
                }
                else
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
                tagProperty = value;
                // Rebuilds the list, so any earlier selection is lost.
                UpdateGUIData();
            }
        }
        private void UpdateGUIData()
        {
            cbValues.BeginUpdate();
            try
            {
                cbValues.Items.Clear();
                //Jsou texty pokúd jsou TAK se porovnávají hoty. V hodnotách to nemusí být
                if (tagProperty.PossibleTexts != null && tagProperty.PossibleTexts.Count > 0)
                {
                    for (int i = 0; i <= tagProperty.PossibleTexts.Count - 1; i++)
                        cbValues.Items.Add(tagProperty.PossibleTexts[i]);
                }
                else
                {
                    // Without texts, PossibleValues must be non-null here.
                    for (int i = 0; i <= tagProperty.PossibleValues.Count - 1; i++)
                        cbValues.Items.Add(tagProperty.PossibleValues[i]);
                }
            }
            finally
            {
                cbValues.EndUpdate();
            }
        }

        public bool IsDefault
        {
            get
            {
                return _IsDefault;
            }           
        }
        public void SetDefault()
        {
            _IsDefault = true;
            // Suppresses the change handler so selecting the default does not reset _IsDefault.
            eventDisabled = true;            
            this.TagValue = tagProperty.DefaultValue;
            eventDisabled = false;
        }

        #endregion

        private void cbValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!eventDisabled)
                _IsDefault = false;
        }
       
    }
}
