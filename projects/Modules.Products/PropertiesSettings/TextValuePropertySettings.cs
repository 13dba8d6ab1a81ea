/*
 * Settings panel for a text-valued product property, letting the user keep the property's default
 * text or enter an override for the currently selected language. The owning ProductsCodebookEdit
 * must be assigned through CodebookEdit first, since captions, the selected language and the
 * edited property all come from it. ShowData reads the model into the controls with disableEvents
 * set. The checkbox handler, also attached to the text box's Leave event, writes the model back,
 * raises DataChanged, and calls ShowData again so the panel matches what was stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
	public class TextValuePropertySettings : System.Windows.Forms.UserControl, IProductPropertyInterface
	{
		#region designer fields

		private System.Windows.Forms.CheckBox cbUseDefault;
		private UnderlineLabel ulPropertyName;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.TextBox tbValue;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion // designer fields

		/// <summary>
		/// Set while ShowData fills the controls so cbUseDefault_CheckedChanged does not write
		/// those values back into the model.
		/// </summary>
		private bool disableEvents = false;
		private ProductsCodebookEdit codebookEdit;

		public TextValuePropertySettings()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void UpdateGUI()
		{
			lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.Value);
			cbUseDefault.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.UseDefault);
		}

		#region designer code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbUseDefault = new System.Windows.Forms.CheckBox();
			this.ulPropertyName = new UnderlineLabel();
			this.lblValue = new System.Windows.Forms.Label();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// cbUseDefault
			//
			this.cbUseDefault.AutoSize = true;
			this.cbUseDefault.Location = new System.Drawing.Point(15, 33);
			this.cbUseDefault.Name = "cbUseDefault";
			this.cbUseDefault.Size = new System.Drawing.Size(137, 17);
			this.cbUseDefault.TabIndex = 14;
			this.cbUseDefault.Text = "Použít výchozí hodnotu";
			this.cbUseDefault.UseVisualStyleBackColor = true;
			this.cbUseDefault.CheckedChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
			//
			// ulPropertyName
			//
			this.ulPropertyName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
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
			this.ulPropertyName.TabIndex = 15;
			this.ulPropertyName.Text = "Prop name";
			//
			// lblValue
			//
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(15, 63);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 16;
			this.lblValue.Text = "Implicitni hodnota";
			//
			// tbValue
			//
			this.tbValue.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.tbValue.Location = new System.Drawing.Point(15, 78);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(384, 21);
			this.tbValue.TabIndex = 17;
			this.tbValue.Leave += new System.EventHandler(this.cbUseDefault_CheckedChanged);
			this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
			//
			// TextValuePropertySettings
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Controls.Add(this.cbUseDefault);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "TextValuePropertySettings";
			this.Size = new System.Drawing.Size(418, 241);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        #region IProductPropertyInterface Members

        public ProductsCodebookEdit CodebookEdit
        {
            get { return this.codebookEdit; }
            // Assigning the owner also refreshes the localized captions, because UpdateGUI reads
            // the language manager from it.
            set
            {
                this.codebookEdit = value;
                this.UpdateGUI();
            }
        }

		public EnumPropertyType PropertyType
		{
			get { return EnumPropertyType.eptTEXTVALUE; }
		}

        /// <summary>
        /// Picks the source by whether the product property has a refinement: without one the box
        /// is disabled and shows the property's default for the selected language, with one it is
        /// editable and shows the product's own value.
        /// </summary>
        public void ShowData()
        {
            try
            {
                this.disableEvents = true;
                this.ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(811);


                bool found = false;

                if (codebookEdit.ActualObjectProperty != null)
                {
                    if ( codebookEdit.ActualObjectProperty.DefaultProductPropertyTextValueRefinement == null)
                    {
                        this.cbUseDefault.Checked = true;
                        this.lblValue.Enabled = this.tbValue.Enabled = false;

                        if (codebookEdit.ActualObjectProperty.Property.DefaultPropertyTextValue != null)
                        {
                            for (int i = 0; i < codebookEdit.ActualObjectProperty.Property.DefaultPropertyTextValue.PropertyTextValueLangAttrss.Count; i++)
                            {
                                if (codebookEdit.ActualObjectProperty.Property.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Language.IDLanguage == codebookEdit.GetSelectedLanguageID())
                                {
                                    found = true;
                                    this.tbValue.Text = codebookEdit.ActualObjectProperty.Property.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Value;
                                    break;
                                }
                            }
                        }
                        // No default text for this language: language string 73 is shown instead
                        // of an empty box.
                        if (!found)
                            this.tbValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString(73);
                    }
                    else
                    {
                        this.cbUseDefault.Checked = false;
                        this.lblValue.Enabled = this.tbValue.Enabled = true;
                        found = false;

                        if (codebookEdit.ActualObjectProperty.DefaultPropertyTextValue != null &&
                            codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss != null)
                        {
                            for (int i = 0; i < codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss.Count; i++)
                            {
                                if (codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Language.IDLanguage == codebookEdit.GetSelectedLanguageID())
                                {
                                    found = true;
                                    this.tbValue.Text = codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Value;
                                    break;
                                }
                            }
                        }
                        // A refinement with no entry for the selected language shows an empty,
                        // editable box.
                        if (!found)
                            this.tbValue.Text = string.Empty;
                    }
                }
                this.disableEvents = false;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

		#endregion // IProductPropertyInterface

		/// <summary>
		/// Also wired to tbValue.Leave, so leaving the text box saves the typed value through this
		/// same path.
		/// </summary>
		private void cbUseDefault_CheckedChanged(object sender, EventArgs e)
		{
			if (disableEvents)
				return;
			
			// Called before any change to the property object.
			codebookEdit.ActualObjectProperty.PrepareForUpdate();

			if (this.cbUseDefault.Checked)
			{
                // Checking the box removes the product-level value, so ShowData shows the property
                // default again.
                codebookEdit.ActualObjectProperty.DefaultPropertyTextValue = null;
			}
			else
			{
				// myslim ze tohle nikdy nedojde, ale pro jistotu je kontrola implementovana
			    PropertyTextValueLangAttrs lgInstance = null;
                if (codebookEdit.ActualObjectProperty.DefaultPropertyTextValue == null)
                {
                    // With no product value yet, a new text-value refinement is created along with
                    // an entry for the selected language.
                    ProductPropertyTextValueRefinement rf = codebookEdit.ActualObjectProperty.AddNewDefaultTextValue();
                    lgInstance = rf.PropertyTextValue.AddNewLangTextValue(codebookEdit.Infrastructure.BusinessCore.GetLanguage(codebookEdit.GetSelectedLanguageID()));
                }
                else
                {
                    for (int i = 0; i < codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss.Count; i++)
                    {
                        if (codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].IDLanguage == codebookEdit.GetSelectedLanguageID())
                        {
                            lgInstance = codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i];
                            break;
                        }
                    }
                }
                // Covers an existing value that has no entry for the selected language: one is
                // added for that language.
                if (lgInstance == null)
                    lgInstance = codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.AddNewLangTextValue(codebookEdit.Infrastructure.BusinessCore.GetLanguage(codebookEdit.GetSelectedLanguageID()));

                if (lgInstance != null)
                    lgInstance.Value = this.tbValue.Text.Trim();
			}

			codebookEdit.DataChanged();
			// Reloads the controls from the model, which also enables or disables the text box to
			// match the checkbox.
			this.ShowData();
		}

		/// <summary>
		/// Unlike the checkbox handler, this does not check disableEvents, so text that ShowData
		/// sets in the box also reaches DataChanged.
		/// </summary>
		private void tbValue_TextChanged(object sender, EventArgs e)
		{
			codebookEdit.DataChanged();
		}
	}
}
