/*
 * Three WinForms user controls edit the default of one selectable product property, one control
 * per property type: a list of text values, a number and a yes/no flag. Each implements
 * IProductSelectablePropertyInterface. The host first assigns CodebookEdit, which stores the
 * ProductsCodebookEdit and sets the localised captions, and then calls ShowData to load the
 * current ActualObjectSelectableProperty into the controls. While ShowData runs, a flag stops the
 * change handlers from writing back. After that, user edits go straight into
 * ActualObjectSelectableProperty and are reported through DataChanged. The value-list control also
 * keeps a refinement collection in step with its checkboxes and marks the default value in the
 * item text it displays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings
{
	/// <summary>
	/// Settings per one selectable property - list of selectable values
	/// </summary>
	public class ValueListSelectablePropertySettings : UserControl, IProductSelectablePropertyInterface
	{
		private Label lblValue;
		private UnderlineLabel ulPropertyName;
		/// <summary>
		/// Holds PropertyTextValue objects; each item's visible text is built in lbValues_Format,
		/// and an item's checked state mirrors whether a matching refinement exists.
		/// </summary>
		private CheckedListBox lbValues;
		private Button btnSetDefault;
		private System.Windows.Forms.CheckBox cbInvert;
		private System.Windows.Forms.CheckBox cbSelectDeselect;
		private ToolTip toolTip;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Host codebook; every handler and ShowData reads ActualObjectSelectableProperty through
		/// it, so it must be assigned before any of them run.
		/// </summary>
		private ProductsCodebookEdit codebookEdit;
		/// <summary>
		/// True while ShowData fills the list, so that lbValues_ItemCheck ignores the programmatic
		/// SetItemChecked calls instead of adding duplicate refinements and raising DataChanged.
		/// </summary>
		private bool disableEvents = false;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ValueListSelectablePropertySettings()
		{
			InitializeComponent();
		}

		/// <summary>
		///  Aktualizuje popisky GUI
		/// </summary>
		private void UpdateGUI()
		{
			lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.ValueList_DefaultValue);
			// With CheckOnClick off, a click first selects an item and only a further click
			// toggles its checkbox, which lets the user select an item for btnSetDefault without
			// changing refinements.
			lbValues.CheckOnClick = false;
			btnSetDefault.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.SetAsDefault);
			cbSelectDeselect.Text = InstanceInfo.Infrastructure.LanguageManager.GetString((int)EnumLangKey.SelectAllDeselectAll);
			cbInvert.Text = InstanceInfo.Infrastructure.LanguageManager.GetString((int)EnumLangKey.InvertSelected);
			toolTip.SetToolTip(cbSelectDeselect, InstanceInfo.Infrastructure.LanguageManager.GetString((int)EnumLangKey.ValueList_SelectDeselectAllQuickFilter));
			toolTip.SetToolTip(cbInvert, InstanceInfo.Infrastructure.LanguageManager.GetString((int)EnumLangKey.ValueList_InvertSelectedQuickFilter));
		}

		/// <summary>
		/// Kodebook, v rámci kterého je usercontrol rendrován
		/// </summary>
		public ProductsCodebookEdit CodebookEdit
		{
			get { return codebookEdit; }
			set
			{
				// The field is stored before UpdateGUI runs, because UpdateGUI reads the language
				// manager through it; assigning null would therefore fail inside UpdateGUI.
				codebookEdit = value;

				UpdateGUI();
			}
		}

		/// <summary>
		/// Typ managovaného selectablu - zde vracíme ValueList
		/// </summary>
		public EnumPropertyType PropertyType
		{
			// Fixed per class; it identifies which kind of selectable this control edits.
			get { return EnumPropertyType.ValueList; }
		}

		/// <summary>
		/// Vykreslení GUI podle objektu z DB
		/// </summary>
		public void ShowData()
		{
			// Set before the list is rebuilt and cleared only at the end, so every ItemCheck
			// raised while re-checking items is ignored.
			disableEvents = true;

			ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.Values);

			// BeginUpdate/EndUpdate suppress repainting while items are cleared and re-added; the
			// finally block makes sure drawing resumes even if loading throws.
			lbValues.BeginUpdate();
			try
			{
				lbValues.Items.Clear();
				for (int i = 0; i < codebookEdit.ActualObjectSelectableProperty.Property.PropertyTextValues.Count; i++)
				{
					lbValues.Items.Add(codebookEdit.ActualObjectSelectableProperty.Property.PropertyTextValues[i]);
				}
				if (codebookEdit.ActualObjectSelectableProperty != null)
				{
					lbValues.Enabled = lblValue.Enabled = true;
					// An item is checked when any refinement points to a PropertyTextValue with
					// the same PrimaryKey; matching is by key, not by reference, and the inner
					// loop stops at the first hit.
					for (int i = 0; i <= lbValues.Items.Count - 1; i++)
					{
						for (int j = 0; j < codebookEdit.ActualObjectSelectableProperty.ProductPropertyTextValueRefinements.Count; j++)
						{
							if (codebookEdit.ActualObjectSelectableProperty.ProductPropertyTextValueRefinements[j].PropertyTextValue.PrimaryKey == ((PropertyTextValue)lbValues.Items[i]).PrimaryKey)
							{
								lbValues.SetItemChecked(i, true);
								break;
							}
						}
					}
				}
			}
			finally { lbValues.EndUpdate(); }

			disableEvents = false;
		}

		/// <summary>
		///  Aktualizuje formát checkedListBoxu - seznamu moznych hodnot pro selectable
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lbValues_Format(object sender, System.Windows.Forms.ListControlConvertEventArgs e)
		{
			// Format supplies the text shown for each item: the localised "New" string first, then
			// the value for the codebook's selected language if one exists, then the default-value
			// format if the item is the checked default.
			PropertyTextValue item = (PropertyTextValue)e.ListItem;
			int languageID = codebookEdit.GetSelectedLanguageID();

			//defaultní hodnota pokud by chyběla v PropertyTextValueLangAttrs
			e.Value = codebookEdit.Infrastructure.LanguageManager.GetString((int)LangKey.New);

			// Example: with languageID 2 and lang attrs for languages 1 and 2, the entry with
			// IDLanguage 2 supplies the text; with no match the "New" text stays.
			for (int i = 0; i < item.PropertyTextValueLangAttrss.Count; i++)
			{
				if (item.PropertyTextValueLangAttrss[i].IDLanguage == languageID)
				{
					e.Value = item.PropertyTextValueLangAttrss[i].Value;
					break;
				}
			}

			// Finds this item's row by PrimaryKey to read its checked state; an unchecked item is
			// never marked as default, and the loop stops at the first matching row.
			for (int i = 0; i <= lbValues.Items.Count - 1; i++)
			{
				//pokud je nastavena default hodnota a je to tato zaškrtnutá hodnota, označí ji jako výchozí
				if (codebookEdit.ActualObjectSelectableProperty.Default_PropertyTextValue != null)
				{
					if (item.PrimaryKey == ((PropertyTextValue)lbValues.Items[i]).PrimaryKey && lbValues.GetItemChecked(i))
					{
						if (item.Compare(codebookEdit.ActualObjectSelectableProperty.Default_PropertyTextValue))
							e.Value = String.Format(codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.FormatKeys_DefaultValue), e.Value);

						break;
					}
				}
			}
		}

		/// <summary>
		/// Nastavuje popisek tačítka
		/// </summary>
		private void UpdateButtons()
		{
			// The caption switches to the reset text only when the selected item is checked and
			// equals the current default; in every other case, including no selection, it offers
			// to set the default.
			btnSetDefault.Text = (lbValues.SelectedItem != null && lbValues.GetItemChecked(lbValues.SelectedIndex) && codebookEdit.ActualObjectSelectableProperty.Default_PropertyTextValue != null && (lbValues.SelectedItem as PropertyTextValue).Compare(codebookEdit.ActualObjectSelectableProperty.Default_PropertyTextValue)) ? InstanceInfo.Infrastructure.LanguageManager.GetString((int)EnumLangKey.ResetAsDefault) : InstanceInfo.Infrastructure.LanguageManager.GetString((int)EnumLangKey.SetAsDefault);
		}

		/// <summary>
		/// Při označení / odznačení hodnoty nastaví / odstraní kolekci referenci tohoto caselektu do objektu object selectable property
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lbValues_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Skips the ItemCheck events raised by ShowData's own SetItemChecked calls.
			if (disableEvents)
				return;

			// ItemCheck fires before the checked state changes, so NewValue is used rather than
			// GetItemChecked.
			if (e.NewValue == CheckState.Checked)
			{
				codebookEdit.ActualObjectSelectableProperty.AddProductPropertyTextValueRefinement((PropertyTextValue)lbValues.Items[e.Index]);
			}
			else
			{
				// On uncheck, only the first refinement whose PrimaryKey matches the item is
				// removed.
				for (int i = 0; i < codebookEdit.ActualObjectSelectableProperty.ProductPropertyTextValueRefinements.Count; i++)
				{
					if (codebookEdit.ActualObjectSelectableProperty.ProductPropertyTextValueRefinements[i].PropertyTextValue.PrimaryKey == ((PropertyTextValue)lbValues.Items[e.Index]).PrimaryKey)
					{
						codebookEdit.ActualObjectSelectableProperty.ProductPropertyTextValueRefinements.Remove(i);
						break;
					}
				}
			}
			// Reached for both check and uncheck, so every user toggle marks the codebook data as
			// changed.
			codebookEdit.DataChanged();
		}

		/// <summary>
		/// Nastaví nebo odstraní vybranou hodnotu jako defaultní v objektu ObjectSelectableProperty
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSetDefault_Click(object sender, System.EventArgs e)
		{
			if (lbValues.SelectedItem != null)
			{
				PropertyTextValue item = lbValues.SelectedItem as PropertyTextValue;

				// Toggles the default: pressing on the item that is already the default clears it,
				// and pressing on any other item makes that item the default.
				if (codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue != null && codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.Compare(item))
					codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue = null;
				else
					codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue = item;

				// Rebuilds the list so that Format runs again and the default marker moves to the
				// new item.
				ShowData();
			}
			codebookEdit.DataChanged();
		}

		/// <summary>
		/// Aktualizuje popisek tlačítka podle vybrané položky.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lbValues_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// Metoda, která po zaškrtnutí checkboxu cbSelectDeselect provede označení všech PropertyTextValue v seznamu objektu lbValues, následně dojde k vyvolání eventu lbValues_ItemCheck 
		/// </summary>
		private void cbSelectDeselect_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Each SetItemChecked raises ItemCheck, so lbValues_ItemCheck adds or removes a
				// refinement for every item whose state changes.
				for (int i = 0; i < lbValues.Items.Count; i++)
				{
					lbValues.SetItemChecked(i, cbSelectDeselect.Checked);
				}
			}
			catch (Exception ex)
			{
				// An exception is logged with the checkbox caption as context and is not rethrown,
				// so items already processed keep their new state.
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure, cbSelectDeselect.Text);
			}
		}

		/// <summary>
		/// Metoda,která po zaškrtnutí checkboxu cbInvert provede invertování stavu PropertyTextValue v seznamu objektu lbValues, následně dojde k vyvolání eventu lbValues_ItemCheck
		/// </summary>
		private void cbInvert_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				for (int i = 0; i < lbValues.Items.Count; i++)
				{
					// Flips each item on every change of cbInvert, whether it is being checked or
					// unchecked, and each flip goes through lbValues_ItemCheck.
					lbValues.SetItemChecked(i, !lbValues.GetItemChecked(i));
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure, cbInvert.Text);
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// In this class components holds the ToolTip, so disposing it also releases the
			// tooltip.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblValue = new System.Windows.Forms.Label();
			this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
			this.lbValues = new System.Windows.Forms.CheckedListBox();
			this.btnSetDefault = new System.Windows.Forms.Button();
			this.cbInvert = new System.Windows.Forms.CheckBox();
			this.cbSelectDeselect = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(18, 36);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 27;
			this.lblValue.Text = "Implicitni hodnota";
			// 
			// ulPropertyName
			// 
			this.ulPropertyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.ulPropertyName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.ulPropertyName.GradientEndColor = System.Drawing.Color.Transparent;
			this.ulPropertyName.GradientHeight = 1;
			this.ulPropertyName.GradientLength = 80;
			this.ulPropertyName.GradientStartColor = System.Drawing.SystemColors.ControlDark;
			this.ulPropertyName.LineStartLeft = 0;
			this.ulPropertyName.LineStartTop = 14;
			this.ulPropertyName.Location = new System.Drawing.Point(9, 9);
			this.ulPropertyName.Name = "ulPropertyName";
			this.ulPropertyName.Size = new System.Drawing.Size(417, 15);
			this.ulPropertyName.TabIndex = 26;
			this.ulPropertyName.Text = "Property name";
			// 
			// lbValues
			// 
			this.lbValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lbValues.FormattingEnabled = true;
			this.lbValues.Location = new System.Drawing.Point(20, 51);
			this.lbValues.Name = "lbValues";
			this.lbValues.Size = new System.Drawing.Size(406, 132);
			this.lbValues.TabIndex = 28;
			this.lbValues.SelectedIndexChanged += new System.EventHandler(this.lbValues_SelectedIndexChanged);
			this.lbValues.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbValues_ItemCheck);
			this.lbValues.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.lbValues_Format);
			// 
			// btnSetDefault
			// 
			this.btnSetDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetDefault.Location = new System.Drawing.Point(329, 27);
			this.btnSetDefault.Name = "btnSetDefault";
			this.btnSetDefault.Size = new System.Drawing.Size(97, 22);
			this.btnSetDefault.TabIndex = 29;
			this.btnSetDefault.Text = "button1";
			this.btnSetDefault.UseVisualStyleBackColor = true;
			this.btnSetDefault.Click += new System.EventHandler(this.btnSetDefault_Click);
			// 
			// cbInvert
			// 
			this.cbInvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbInvert.AutoSize = true;
			this.cbInvert.Location = new System.Drawing.Point(21, 193);
			this.cbInvert.Name = "cbInvert";
			this.cbInvert.Size = new System.Drawing.Size(99, 17);
			this.cbInvert.TabIndex = 30;
			this.cbInvert.Text = "Invert selected";
			this.cbInvert.UseVisualStyleBackColor = true;
			this.cbInvert.CheckedChanged += new System.EventHandler(this.cbInvert_CheckedChanged);
			// 
			// cbSelectDeselect
			// 
			this.cbSelectDeselect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbSelectDeselect.AutoSize = true;
			this.cbSelectDeselect.Location = new System.Drawing.Point(21, 216);
			this.cbSelectDeselect.Name = "cbSelectDeselect";
			this.cbSelectDeselect.Size = new System.Drawing.Size(120, 17);
			this.cbSelectDeselect.TabIndex = 31;
			this.cbSelectDeselect.Text = "Select / Deselect All";
			this.cbSelectDeselect.UseVisualStyleBackColor = true;
			this.cbSelectDeselect.CheckedChanged += new System.EventHandler(this.cbSelectDeselect_CheckedChanged);
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 10000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;
			// 
			// ValueListSelectablePropertySettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbSelectDeselect);
			this.Controls.Add(this.cbInvert);
			this.Controls.Add(this.btnSetDefault);
			this.Controls.Add(this.lbValues);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "ValueListSelectablePropertySettings";
			this.Size = new System.Drawing.Size(439, 244);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	/// <summary>
	/// Settings per one selectable property - numeric selectable
	/// </summary>
	public class NumericSelectablePropertySettings : UserControl, IProductSelectablePropertyInterface
	{
		/// <summary>
		/// True while ShowData writes into ceValue, so that ceValue_OnValueChanged does not push
		/// the loaded value back as a user edit.
		/// </summary>
		private bool showing;
		private Label lblValue;
		private UnderlineLabel ulPropertyName;
		private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceValue;
		private System.ComponentModel.IContainer components = null;
		private ProductsCodebookEdit codebookEdit;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public NumericSelectablePropertySettings()
		{
			InitializeComponent();
		}

		/// <summary>
		///  Aktualizuje popisky GUI
		/// </summary>
		private void UpdateGUI()
		{
			lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.DefaultValue);
		}

		/// <summary>
		/// Kodebook, v rámci kterého je usercontrol rendrován
		/// </summary>
		public ProductsCodebookEdit CodebookEdit
		{
			get { return codebookEdit; }
			set
			{
				codebookEdit = value;

				UpdateGUI();
			}
		}

		/// <summary>
		/// Typ managovaného selectablu - zde vracíme Numeric
		/// </summary>
		public EnumPropertyType PropertyType
		{
			get { return EnumPropertyType.Numeric; }
		}

		/// <summary>
		/// Vykreslení GUI podle objektu z DB
		/// </summary>
		public void ShowData()
		{
			// When no selectable property is active, the editor and its label are disabled instead
			// of being filled.
			showing = true;
			ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.Numeric);
			if (codebookEdit.ActualObjectSelectableProperty != null)
			{
				ceValue.Enabled = lblValue.Enabled = true;
				if (codebookEdit.ActualObjectSelectableProperty.DefaultNumber == int.MinValue) ceValue.Value = codebookEdit.ActualObjectSelectableProperty.DefaultNumber;
				else
					ceValue.Value = codebookEdit.ActualObjectSelectableProperty.DefaultNumber;
			}
			else
				ceValue.Enabled = lblValue.Enabled = false;
			showing = false;
		}

		/// <summary>
		/// Nastavuje DefaultNumber podle hodnoty v GUI
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ceValue_OnValueChanged(object sender, EventArgs e)
		{
			if (showing) return;
			// int.MinValue is the editor's empty value (the designer starts ceValue at it), so an
			// empty field is turned into 0 before it is stored.
			if (ceValue.Value == int.MinValue) ceValue.Value = 0;
			// Written through DB_DefaultNumber, while ShowData reads DefaultNumber.
			codebookEdit.ActualObjectSelectableProperty.DB_DefaultNumber = ceValue.Value;
			codebookEdit.DataChanged();
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components in this class, so the check fails and
			// only the base Dispose runs.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblValue = new System.Windows.Forms.Label();
			this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
			this.ceValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(18, 36);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 14;
			this.lblValue.Text = "Implicitni hodnota";
			// 
			// ulPropertyName
			// 
			this.ulPropertyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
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
			this.ulPropertyName.TabIndex = 13;
			this.ulPropertyName.Text = "Property name";
			// 
			// ceValue
			// 
			this.ceValue.CurrencyFormat = "{0}";
			this.ceValue.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ceValue.Location = new System.Drawing.Point(21, 51);
			this.ceValue.MaxLength = 20;
			this.ceValue.Name = "ceValue";
			this.ceValue.NullString = "";
			this.ceValue.NumberFormat = "#,##0.#####";
			this.ceValue.Size = new System.Drawing.Size(138, 21);
			this.ceValue.TabIndex = 16;
			this.ceValue.Text = "                       ";
			this.ceValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ceValue.TruncateNumberFormat = "#,##0.#####";
			this.ceValue.Value = -2147483648;
			this.ceValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
			// 
			// NumericSelectablePropertySettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ceValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "NumericSelectablePropertySettings";
			this.Size = new System.Drawing.Size(418, 241);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	/// <summary>
	/// Settings per one selectable property - boolean selectable
	/// </summary>
	public class BooleanSelectablePropertySettings : UserControl, IProductSelectablePropertyInterface
	{
		/// <summary>
		/// Guards RadioCheckedChanged while ShowData sets the radio buttons from the model.
		/// </summary>
		private bool showing;
		private UnderlineLabel ulPropertyName;
		private System.Windows.Forms.RadioButton rbOff;
		private System.Windows.Forms.RadioButton rbOn;
		private Label lblValue;
		private System.ComponentModel.IContainer components = null;
		private ProductsCodebookEdit codebookEdit;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public BooleanSelectablePropertySettings()
		{
			InitializeComponent();
		}

		/// <summary>
		///  Aktualizuje popisky GUI
		/// </summary>
		private void UpdateGUI()
		{
			lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.DefaultValue);
			rbOn.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.SelectableBoolean_On);
			rbOff.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.SelectableBoolean_Off);
		}

		/// <summary>
		/// Kodebook, v rámci kterého je usercontrol rendrován
		/// </summary>
		public ProductsCodebookEdit CodebookEdit
		{
			get { return codebookEdit; }
			set
			{
				codebookEdit = value;

				UpdateGUI();
			}
		}

		/// <summary>
		/// Typ managovaného selectablu - zde vracíme Boolean
		/// </summary>
		public EnumPropertyType PropertyType
		{
			get { return EnumPropertyType.Boolean; }
		}

		/// <summary>
		/// Vykreslení GUI podle objektu z DB
		/// </summary>
		public void ShowData()
		{
			showing = true;
			ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString((int)EnumLangKey.YesNo);
			if (codebookEdit.ActualObjectSelectableProperty != null)
			{
				lblValue.Enabled = rbOn.Enabled = rbOff.Enabled = true;
				// Exactly one radio button is checked from DefaultBool; the other is unchecked
				// automatically because both share a container.
				if (codebookEdit.ActualObjectSelectableProperty.DefaultBool) rbOn.Checked = true;
				else
					rbOff.Checked = true;
			}
			else
				lblValue.Enabled = rbOn.Enabled = rbOff.Enabled = false;
			showing = false;
		}

		/// <summary>
		/// Event on value change 
		/// </summary>
		private void RadioCheckedChanged(object sender, EventArgs e)
		{
			if (showing) return;
			// Both radio buttons share this handler, so it ignores sender and always stores
			// rbOn.Checked; a switch raises CheckedChanged on both buttons, which can call
			// DataChanged twice.
			codebookEdit.ActualObjectSelectableProperty.DB_DefaultBool = rbOn.Checked;
			codebookEdit.DataChanged();
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// As in the numeric control, components stays null here, so only the base Dispose does
			// any work.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ulPropertyName = new Quaretix.ValleTra.Designer.GUI.Components.UnderlineLabel();
			this.rbOff = new System.Windows.Forms.RadioButton();
			this.rbOn = new System.Windows.Forms.RadioButton();
			this.lblValue = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ulPropertyName
			// 
			this.ulPropertyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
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
			this.ulPropertyName.TabIndex = 8;
			this.ulPropertyName.Text = "Property name";
			// 
			// rbOff
			// 
			this.rbOff.AutoSize = true;
			this.rbOff.Location = new System.Drawing.Point(27, 72);
			this.rbOff.Name = "rbOff";
			this.rbOff.Size = new System.Drawing.Size(54, 17);
			this.rbOff.TabIndex = 11;
			this.rbOff.Text = "0 / Ne";
			this.rbOff.UseVisualStyleBackColor = true;
			this.rbOff.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
			// 
			// rbOn
			// 
			this.rbOn.AutoSize = true;
			this.rbOn.Checked = true;
			this.rbOn.Location = new System.Drawing.Point(27, 54);
			this.rbOn.Name = "rbOn";
			this.rbOn.Size = new System.Drawing.Size(60, 17);
			this.rbOn.TabIndex = 10;
			this.rbOn.TabStop = true;
			this.rbOn.Text = "1 / Ano";
			this.rbOn.UseVisualStyleBackColor = true;
			this.rbOn.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(18, 36);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(91, 13);
			this.lblValue.TabIndex = 9;
			this.lblValue.Text = "Implicitni hodnota";
			// 
			// BooleanSelectablePropertySettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rbOff);
			this.Controls.Add(this.rbOn);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.ulPropertyName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "BooleanSelectablePropertySettings";
			this.Size = new System.Drawing.Size(418, 241);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
