/*
 * A WinForms editor for one CSS height value, made of a numeric box and a unit drop-down and
 * exposed through ICssSettingsClientComponent. The host sets Infrastructure, ParentWindow and
 * DefaultValue. Setting Value splits a CSS string into the two controls, and reading Value joins
 * them back. The disableEvents flag silences preview and saving while the controls are filled from
 * code, and user edits otherwise refresh the preview through ParentWindow and then save through
 * ParentWindow.SaveCssValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using Quaretix.ValleTra.Designer.Modules.LayoutModule;

/*
    CSS Settings Client Components
  */

namespace Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents
{
  /// <summary>
  /// Registers this component under "Height", which ComponentID hands out lower-cased as "height".
  /// </summary>
  [CssElementIdentifier("Height")]
  public class Height : UserControl, ICssSettingsClientComponent
  {
    
    private DesignerInfrastructure infrastructure = null;
    private ModuleControl parentWindow = null;
    private string styleName = null; // jmana
    private string defaultValue = null;
    private string elementName = null; // jmene elementu pro styl

    /// <summary>
    /// While true, the change handlers and ShowPreview return at once, so filling the controls from
    /// code neither saves nor previews.
    /// </summary>
    private bool disableEvents = false;

    public Height()
    {
      InitializeComponent();
    }

    #region ICssSettingsClientComponent Members

    public UserControl Control
    {
      get { return this; }
    }

    public DesignerInfrastructure Infrastructure
    {
      get { return infrastructure; }
      set { infrastructure = value; }
    }

    public ModuleControl ParentWindow
    {
      get { return parentWindow; }
      set { parentWindow = value; }
    }

    public string StyleName
    {
      get { return styleName; }
      set { styleName = value; }
    }

    public string DefaultValue
    {
      get { return defaultValue; }
      set { defaultValue = value; }
    }

    public string ElementName
    {
      get { return elementName; }
      set { elementName = value; }
    }

    /// <summary>
    /// Saving is delegated to the parent window, which is expected to read Value back; with no
    /// parent nothing is saved.
    /// </summary>
    public void SaveData()
    {
      if (parentWindow != null)
        parentWindow.SaveCssValue();
    }

    public string Value
    {
      get
      {
        // en-US formatting keeps '.' as the decimal separator, so 12.5 with "pt" becomes "12.5pt"
        // under any UI culture.
        CultureInfo ni = CultureInfo.GetCultureInfo("en-US");
        
        return ceValue.Value.ToString(ni) + cbUnits.SelectedItem.ToString();
      }
      set
      {
        // Set before writing to the controls, so their change events do not save a half-updated
        // value.
        disableEvents = true;

        string number = string.Empty, unit = string.Empty;
        // Digits and '.' go to the number and every other character goes to the unit; a unit not in
        // cbUnits becomes "px". For example "12.5 pt" gives 12.5pt, "12" and "-5px" give 12px and 5px.
        for (int i = 0; i <= value.Length - 1; i++)
        {
          if (".0123456789".IndexOf(value[i]) > -1)
            number += value[i];
          else
            unit += value[i];
        }
        number = number.Trim();
        // Lower-casing lets "10PX" match the "px" item.
        unit = unit.Trim().ToLower();
        if (cbUnits.Items.IndexOf(unit) < 0)
          unit = "px";

        double dNumber;
        // An empty or unparsable number becomes 0, so "auto" yields 0px.
        if (!Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out dNumber))
          dNumber = 0;

        ceValue.Value = dNumber;
        cbUnits.SelectedItem = unit;

        // Cleared before ShowPreview, which would otherwise return early, so the setter previews
        // the parsed value but does not save it.
        disableEvents = false;

        ShowPreview();
      }
    }


    public void UpdateGUI()
    {
      disableEvents = true;

      lblInfo.Text = infrastructure.LanguageManager.GetString(StringId.Height);
    }

    public void BeforeControlShow()
    {
    }

    /// <summary>
    /// Sends the default string through the same parsing as Value, so an unknown unit there also
    /// turns into "px".
    /// </summary>
    public void SetDefaultValue()
    {
      Value = defaultValue;
    }

    #endregion

    private void ShowPreview()
    {
      if (disableEvents)
        return;

      string txtValue = Value;

      // The formatted value, such as "12px", is passed as both arguments.
      parentWindow.ShowPreview(HTMLPreviewCodeGenerator.GenerateCodeForHeight(txtValue, txtValue));
    }

    private void ceValue_OnValueChanged(object sender, EventArgs e)
    {
      if (disableEvents)
        return;

      // The preview is refreshed before the value is saved.
      ShowPreview();
      SaveData();
    }

    private void cbUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (disableEvents)
        return;

      ShowPreview();
      SaveData();
    }

    #region Dispose
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// 
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblInfo = new System.Windows.Forms.Label();
      this.ceValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.cbUnits = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // lblInfo
      // 
      this.lblInfo.AutoSize = true;
      this.lblInfo.Location = new System.Drawing.Point(6, 6);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(27, 13);
      this.lblInfo.TabIndex = 0;
      this.lblInfo.Text = "Info";
      // 
      // ceValue
      // 
      this.ceValue.CurrencyFormat = "{0}";
      this.ceValue.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ceValue.IgnoreDecimalSeparator = false;
      this.ceValue.Location = new System.Drawing.Point(8, 20);
      this.ceValue.MaxLength = 20;
      this.ceValue.Name = "ceValue";
      this.ceValue.NullString = "(nezadáno)";
      this.ceValue.NumberFormat = "#,##0.00";
      this.ceValue.Size = new System.Drawing.Size(82, 21);
      this.ceValue.TabIndex = 1;
      this.ceValue.Text = "0";
      this.ceValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceValue.TruncateNumberFormat = "#,##0.";
      this.ceValue.Value = 0;
      this.ceValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // cbUnits
      // 
      this.cbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbUnits.FormattingEnabled = true;
      this.cbUnits.Items.AddRange(new object[] {
            "px",
            "pt",
            "ex",
            "em",
            "cm",
            "mm",
            "pc",
            "in",
            "%"});
      this.cbUnits.Location = new System.Drawing.Point(94, 20);
      this.cbUnits.Name = "cbUnits";
      this.cbUnits.Size = new System.Drawing.Size(46, 21);
      this.cbUnits.TabIndex = 3;
      this.cbUnits.SelectedIndexChanged += new System.EventHandler(this.cbUnits_SelectedIndexChanged);
      // 
      // Height
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cbUnits);
      this.Controls.Add(this.ceValue);
      this.Controls.Add(this.lblInfo);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.Name = "Width";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region Gui
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblInfo;
    private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceValue;
    private System.Windows.Forms.ComboBox cbUnits;
    #endregion
  }
}
