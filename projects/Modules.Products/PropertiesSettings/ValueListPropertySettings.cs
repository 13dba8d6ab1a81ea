/*
 * Edits which entry of a value-list property is an object's default: a combo lists the property's
 * PropertyTextValues and a checkbox chooses between inheriting the property's own default and
 * picking one explicitly. CodebookEdit must be set before ShowData, since both read language
 * strings and the current object property from it. ShowData rebuilds the combo and the checkbox
 * state under disableEvents, and the shared change handler stores the choice, calls DataChanged
 * and reruns ShowData.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
	/// <summary>
	/// Nastavení hodnoty vlastnosti typu seznam hodnot.
	/// </summary>
	public class ValueListPropertySettings : UserControl, IProductPropertyInterface
	{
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblValue = new System.Windows.Forms.Label();
			this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
			this.cbUseDefault = new System.Windows.Forms.CheckBox();
			this.cbValue = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(15, 63);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 20;
			this.lblValue.Text = "Implicitni hodnota";
			// 
			// ulPropertyName
			// 
			this.ulPropertyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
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
			// cbValue
			// 
			this.cbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbValue.FormattingEnabled = true;
			this.cbValue.Location = new System.Drawing.Point(15, 78);
			this.cbValue.Name = "cbValue";
			this.cbValue.Size = new System.Drawing.Size(384, 21);
			this.cbValue.TabIndex = 22;
			this.cbValue.SelectedIndexChanged += new System.EventHandler(this.cbUseDefault_CheckedChanged);
			this.cbValue.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbValue_Format);
			// 
			// ValueListPropertySettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Controls.Add(this.cbUseDefault);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "ValueListPropertySettings";
			this.Size = new System.Drawing.Size(418, 241);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lblValue;
		private Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel ulPropertyName;
		private System.Windows.Forms.CheckBox cbUseDefault;
		private System.Windows.Forms.ComboBox cbValue;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ValueListPropertySettings()
		{
			InitializeComponent();
		}

		public ProductsCodebookEdit CodebookEdit
		{			
			get
			{
				return codebookEdit;
			}
			set
			{
				codebookEdit = value;
				// Assigning the editor also localizes the two labels, so the editor needs a
				// working Infrastructure at that point.
				UpdateGUI();
			}
		}

		private void UpdateGUI()
		{
			lblValue.Text	= codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.Value);
			cbUseDefault.Text	= codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.UseDefault);
		}

		private ProductsCodebookEdit codebookEdit = null;
		/// <summary>
		/// Typ vlastnosti, pro který je GUI komponenta určena.
		/// </summary>
		public EnumPropertyType PropertyType
		{
			get
			{
				return EnumPropertyType.ValueList;
			}
		}
		/// <summary>
		/// Set during ShowData so that changing Checked or SelectedIndex there does not reenter the
		/// change handler.
		/// </summary>
		private bool disableEvents = false;
		/// <summary>
		/// Naplnění dat do GUI
		/// </summary>
		public void ShowData()
		{
			disableEvents = true;
			this.ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(812);

			cbValue.BeginUpdate();
			try
			{
				this.cbValue.Items.Clear();
				// With no current object property the combo stays empty and the checkbox and
				// labels keep their previous state.
				for(int i = 0; codebookEdit.ActualObjectProperty != null && i <= codebookEdit.ActualObjectProperty.Property.PropertyTextValues.Count - 1; i++)
				{
					this.cbValue.Items.Add(codebookEdit.ActualObjectProperty.Property.PropertyTextValues[i]);
				}

				if (codebookEdit.ActualObjectProperty != null)
				{
					// A null object value means the property's own default applies: the combo is
					// disabled and shows that default, matched by PrimaryKey.
					if (codebookEdit.ActualObjectProperty.DefaultPropertyTextValue == null)
					{
						cbUseDefault.Checked = true;
						lblValue.Enabled = this.cbValue.Enabled = false;

						if (codebookEdit.ActualObjectProperty.Property.DefaultPropertyTextValue != null)
						{
							for (int i = 0; i <= cbValue.Items.Count - 1; i++)
							{
								if (((PropertyTextValue)cbValue.Items[i]).PrimaryKey == codebookEdit.ActualObjectProperty.Property.DefaultPropertyTextValue.PrimaryKey)
								{
									cbValue.SelectedIndex = i;
									break;
								}
							}
						}
					}
					else
					{
						cbUseDefault.Checked = false;
						lblValue.Enabled = this.cbValue.Enabled = true;

						// Otherwise the object's explicit value is selected, again matched by
						// PrimaryKey.
						if (codebookEdit.ActualObjectProperty.DefaultPropertyTextValue != null)
						{
							for (int i = 0; i <= cbValue.Items.Count - 1; i++)
							{
								if (((PropertyTextValue)cbValue.Items[i]).PrimaryKey == codebookEdit.ActualObjectProperty.DefaultPropertyTextValue.PrimaryKey)
								{
									cbValue.SelectedIndex = i;
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				cbValue.EndUpdate();
			}
			disableEvents = false;
		}
		/// <summary>
		/// Odchycení změny stavu checkboxu pro výchozí hodnotu nebo výběru hodnoty
		/// </summary>
		private void cbUseDefault_CheckedChanged(object sender, EventArgs e)
		{
			// Also wired to cbValue.SelectedIndexChanged, so this one handler covers both the
			// checkbox and the combo.
			if(disableEvents) return;

			if (cbUseDefault.Checked)
			{
				codebookEdit.ActualObjectProperty.DefaultPropertyTextValue = null;
			}
			else
			{
				// Unticking with nothing selected falls back to the first list entry; with an
				// empty list the stored value stays null, so the following ShowData ticks the
				// checkbox again.
				if (cbValue.SelectedIndex >= 0)
					codebookEdit.ActualObjectProperty.DefaultPropertyTextValue = (PropertyTextValue)cbValue.Items[cbValue.SelectedIndex];
				else
				{
					if (cbValue.Items.Count > 0)
						codebookEdit.ActualObjectProperty.DefaultPropertyTextValue = (PropertyTextValue)cbValue.Items[0];
					else
						codebookEdit.ActualObjectProperty.DefaultPropertyTextValue = null;
				}
			}
			codebookEdit.DataChanged();
			this.ShowData();
		}
		/// <summary>
		/// Formátování položky comboboxu podle vybraného jazyka
		/// </summary>
		private void cbValue_Format(object sender, ListControlConvertEventArgs e)
		{
			PropertyTextValue val =(PropertyTextValue)e.ListItem;
			int langId = codebookEdit.GetSelectedLanguageID();

			// Language string 73 is the fallback text, replaced by the item's value for the
			// language selected in the editor when the item has one.
			e.Value = codebookEdit.Infrastructure.LanguageManager.GetString(73);
			for (int i = 0; i <= val.PropertyTextValueLangAttrss.Count - 1; i++)
			{
				if (val.PropertyTextValueLangAttrss[i].IDLanguage == langId)
				{
					e.Value = val.PropertyTextValueLangAttrss[i].Value;
					break;
				}
			}
		}
	}
}
