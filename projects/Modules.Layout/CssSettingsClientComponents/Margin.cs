/*
 * Edits a CSS margin as four number-and-unit pairs and turns them back into one CSS string.
 * Assigning Value splits the text, parses each part with GetNumberAndUnit into the fields, sets
 * the label by part count, then previews. Reading Value joins the fields as one pair or four,
 * depending on ElementName. Edits in any field or unit box go through two shared handlers, which
 * preview through the parent window and then ask it to save. UpdateGUI sets disableEvents and only
 * the Value setter clears it, so Value must be assigned after UpdateGUI, for example through
 * SetDefaultValue, before user edits preview or save.
 */
using System;
using System.Collections.Generic;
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
  /// One panel serves the shorthand and all four side properties of margin.
  /// </summary>
  [CssElementIdentifier("Margin, Margin-Left, Margin-Bottom, Margin-Top, Margin-Right")]
  public class Margin : UserControl, ICssSettingsClientComponent
  {
    
    private DesignerInfrastructure infrastructure = null;
    /// <summary>
    /// Receives previews and save requests. ShowPreview calls it without a null check, while
    /// SaveData skips saving when it is null.
    /// </summary>
    private ModuleControl parentWindow = null;
    private string styleName = null; // jmana
    /// <summary>
    /// Text that SetDefaultValue assigns to Value. It goes through the same parsing as any other
    /// assignment, so a null here throws at the Split in the setter.
    /// </summary>
    private string defaultValue = null;
    /// <summary>
    /// Its '-' check in the Value getter chooses between one pair and four, and ShowPreview passes
    /// it on unchanged.
    /// </summary>
    private string elementName = null; // jmene elementu pro styl
    
    private bool disableEvents = false; // vypnuti dalsich handleru, napr. pri nastaveni hodnoty se nebude spoustet ShowPreview

    #region ICssSettingsClientComponent Members
    public Margin()
    {
      InitializeComponent();
    }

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

    public void SaveData()
    {
      if (parentWindow != null)
        parentWindow.SaveCssValue();
    }

    public string Value
    {
      get
      {
        // This matches the InvariantCulture parse in GetNumberAndUnit, so a value read and
        // assigned back keeps its decimal point: 2.5 is written as "2.5" and read back as 2.5.
        CultureInfo ni = CultureInfo.GetCultureInfo("en-US");
        // A name containing '-' means a single side such as Margin-Left, so only the first field
        // is written. Otherwise all four are written in CSS order top, right, bottom, left, e.g.
        // "1px 2em 3px 4%". A missing unit selection falls back to "px". A null elementName
        // throws.
        if (elementName.IndexOf('-') > -1)
          return ceValue.Value.ToString(ni) +  (cbUnits.SelectedItem == null ? "px" : cbUnits.SelectedItem.ToString());
        else
          return ceValue.Value.ToString(ni) + (cbUnits.SelectedItem == null ? "px" : cbUnits.SelectedItem.ToString()) + " " + 
            ceRightValue.Value.ToString(ni) + (cbRightUnits.SelectedItem == null ? "px" : cbRightUnits.SelectedItem.ToString()) + " " +
            ceBottomValue.Value.ToString(ni) + (cbBottomUnits.SelectedItem == null ? "px" : cbBottomUnits.SelectedItem.ToString()) + " " +
            ceLeftValue.Value.ToString(ni) + (cbLeftUnits.SelectedItem == null ? "px" : cbLeftUnits.SelectedItem.ToString());
      }
      set
      {
        disableEvents = true;
        string val = value;
        
        // Empty entries are dropped, so runs of spaces still count as one separator: "10px  5px"
        // gives two parts.
        string[] splittedValue = val.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        // A single value applies to all four sides with the same unit.
        if (splittedValue.Length == 1)
        {
          string unit;
          double dNumber;
          // Infrastructure must be set before Value gets a string of one to four parts, since
          // every branch takes its label text from the LanguageManager.
          lblInfo.Text = infrastructure.LanguageManager.GetString(StringId.Margin);


          // For example "5em" gives 5 and "em", and the chained assignments below put 5em on all
          // four sides.
          GetNumberAndUnit(splittedValue[0], out dNumber, out unit);

          ceValue.Value = ceRightValue.Value = ceBottomValue.Value = ceLeftValue.Value = dNumber;
          cbUnits.SelectedItem = cbBottomUnits.SelectedItem = cbLeftUnits.SelectedItem = cbRightUnits.SelectedItem = unit;
          
        }
        else if (splittedValue.Length == 2)
        {
          // Two values follow the CSS shorthand: the first sets top and bottom, the second right
          // and left. For example "10px 5%" gives 10px vertically and 5% horizontally.
          string unit;
          double dNumber;
          // Two, three and four parts all show the same MarginTwoValues label text. Only a single
          // part shows the Margin text.
          lblInfo.Text = infrastructure.LanguageManager.GetString(StringId.MarginTwoValues);

          // vertical
          GetNumberAndUnit(splittedValue[0], out dNumber, out unit);
          ceValue.Value = ceBottomValue.Value = dNumber;
          cbUnits.SelectedItem = cbBottomUnits.SelectedItem = unit;

          // horizontal
          GetNumberAndUnit(splittedValue[1], out dNumber, out unit);
          ceRightValue.Value = ceLeftValue.Value = dNumber;
          cbRightUnits.SelectedItem = cbLeftUnits.SelectedItem = unit;

        }
        else if (splittedValue.Length == 3)
        {
          string unit;
          double dNumber;
          lblInfo.Text = infrastructure.LanguageManager.GetString(StringId.MarginTwoValues);

          // Three values are taken in CSS order top, right and left, bottom.
          GetNumberAndUnit(splittedValue[0], out dNumber, out unit);
          ceValue.Value = dNumber;
          cbUnits.SelectedItem = unit;
          // For example "1px 2em 3px" gives top 1px, right and left 2em, and bottom 3px.
          GetNumberAndUnit(splittedValue[1], out dNumber, out unit);
          ceRightValue.Value = ceLeftValue.Value = dNumber;
          cbRightUnits.SelectedItem = cbLeftUnits.SelectedItem = unit;
          GetNumberAndUnit(splittedValue[2], out dNumber, out unit);
          ceBottomValue.Value = dNumber;
          cbBottomUnits.SelectedItem = unit;
        }
        else if (splittedValue.Length == 4)
        {
          string unit;
          double dNumber;
          lblInfo.Text = lblInfo.Text = infrastructure.LanguageManager.GetString(StringId.MarginTwoValues);

          // Four values are taken in CSS order top, right, bottom, left.
          GetNumberAndUnit(splittedValue[0], out dNumber, out unit);
          ceValue.Value = dNumber;
          cbUnits.SelectedItem = unit;
          GetNumberAndUnit(splittedValue[1], out dNumber, out unit);
          ceRightValue.Value = dNumber;
          cbRightUnits.SelectedItem = unit;
          GetNumberAndUnit(splittedValue[2], out dNumber, out unit);
          ceBottomValue.Value = dNumber;
          cbBottomUnits.SelectedItem = unit;
          GetNumberAndUnit(splittedValue[3], out dNumber, out unit);
          ceLeftValue.Value = dNumber;
          cbLeftUnits.SelectedItem = unit;
        }

        // Any other count of parts, e.g. none or five, leaves every field unchanged. The preview
        // still runs with the previous values.
        disableEvents = false;

        // ShowPreview returns early while disableEvents is set, so the flag has to be cleared
        // before this call. The preview then shows all the refilled fields at once, and not each
        // field as it changes.
        ShowPreview();
      }
    }

    /// <summary>
    /// This splits the text the same way as Height, but the sign stays with the number (a margin
    /// may be negative) and an empty unit defaults to "px". For example "12" gives 12 and "px",
    /// and "-3em" gives -3 and "em". An unparsable number gives 0.
    /// </summary>
    private void GetNumberAndUnit(string input, out double number, out string unit)
    {
      string tmpVal = string.Empty;
      unit = string.Empty;

      // Characters are sorted one by one and not by position, so "5-3px" gives "5-3" as the
      // number, which fails to parse and becomes 0.
      for (int i = 0; i <= input.Length - 1; i++)
      {
        if ("-.0123456789".IndexOf(input[i]) > -1)
          tmpVal += input[i];
        else
          unit += input[i];
      }
      tmpVal = tmpVal.Trim();
      // Lower-casing lets "12PX" match the lowercase entries of the unit lists. Unlike Height, the
      // unit is not checked against those lists here, so "auto" gives 0 and "auto".
      unit = unit.Trim().ToLower();

      double tmpNumber;
      // InvariantCulture reads '.' as the decimal point on any locale, which is the point the
      // getter writes with en-US.
      if (!double.TryParse(tmpVal, NumberStyles.Float, CultureInfo.InvariantCulture, out tmpNumber))
        tmpNumber = 0;
      number = tmpNumber;

      // Only an empty unit is replaced. A unit of spaces alone is already trimmed to empty, so "7
      // " also gives 7 and "px".
      if (unit == string.Empty)
        unit = "px";
    }


    public void UpdateGUI()
    {
      disableEvents = true;

      // The three side labels get fixed texts here. lblInfo is replaced again by the Value setter
      // according to the number of parts.
      lblInfo.Text = infrastructure.LanguageManager.GetString(StringId.Margin);
      lblBottomInfo.Text = infrastructure.LanguageManager.GetString(StringId.BottomValue);
      lblLeftInfo.Text = infrastructure.LanguageManager.GetString(StringId.LeftValue);
      lblRightInfo.Text = infrastructure.LanguageManager.GetString(StringId.RightValue);
    }

    public void BeforeControlShow()
    {
    }

    public void SetDefaultValue()
    {
      // This goes through the full Value setter, so it fills the fields, sets the label, clears
      // disableEvents and previews.
      Value = defaultValue;
    }

    #endregion

    private void ShowPreview()
    {
      if (disableEvents)
        return;

      // The element name is passed along so the preview can tell the shorthand from a single side.
      parentWindow.ShowPreview(HTMLPreviewCodeGenerator.GenerateCodeForMargin(elementName, Value));
    }

    /// <summary>
    /// This is wired to both OnValueChanged and TextChanged of all four value fields, so every text
    /// edit previews and saves.
    /// </summary>
    private void ceValue_OnValueChanged(object sender, EventArgs e)
    {
      if (disableEvents)
        return;

      ShowPreview();
      SaveData();
    }

    /// <summary>
    /// All four unit boxes share this handler.
    /// </summary>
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
      this.cbUnits = new System.Windows.Forms.ComboBox();
      this.ceValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.lblInfo = new System.Windows.Forms.Label();
      this.pnlDesktop = new System.Windows.Forms.Panel();
      this.ceRightValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.cbLeftUnits = new System.Windows.Forms.ComboBox();
      this.ceLeftValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.cbRightUnits = new System.Windows.Forms.ComboBox();
      this.cbBottomUnits = new System.Windows.Forms.ComboBox();
      this.ceBottomValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.lblRightInfo = new System.Windows.Forms.Label();
      this.lblBottomInfo = new System.Windows.Forms.Label();
      this.lblLeftInfo = new System.Windows.Forms.Label();
      this.pnlDesktop.SuspendLayout();
      this.SuspendLayout();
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
      this.cbUnits.Location = new System.Drawing.Point(54, 23);
      this.cbUnits.Name = "cbUnits";
      this.cbUnits.Size = new System.Drawing.Size(46, 21);
      this.cbUnits.TabIndex = 9;
      this.cbUnits.SelectedIndexChanged += new System.EventHandler(this.cbUnits_SelectedIndexChanged);
      // 
      // ceValue
      // 
      this.ceValue.CurrencyFormat = "{0}";
      this.ceValue.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ceValue.IgnoreDecimalSeparator = false;
      this.ceValue.Location = new System.Drawing.Point(6, 23);
      this.ceValue.MaxLength = 20;
      this.ceValue.MinusValueEnabled = false;
      this.ceValue.Name = "ceValue";
      this.ceValue.NullString = "(nezadáno)";
      this.ceValue.NumberFormat = "#,##0.00";
      this.ceValue.Size = new System.Drawing.Size(42, 20);
      this.ceValue.TabIndex = 8;
      this.ceValue.Text = "0";
      this.ceValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceValue.TruncateNumberFormat = "#,##0.";
      this.ceValue.Value = 0;
      this.ceValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      this.ceValue.TextChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // lblInfo
      // 
      this.lblInfo.AutoSize = true;
      this.lblInfo.Location = new System.Drawing.Point(3, 6);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(25, 13);
      this.lblInfo.TabIndex = 7;
      this.lblInfo.Text = "Info";
      // 
      // pnlDesktop
      // 
      this.pnlDesktop.BackColor = System.Drawing.Color.Transparent;
      this.pnlDesktop.Controls.Add(this.ceRightValue);
      this.pnlDesktop.Controls.Add(this.cbUnits);
      this.pnlDesktop.Controls.Add(this.cbLeftUnits);
      this.pnlDesktop.Controls.Add(this.ceValue);
      this.pnlDesktop.Controls.Add(this.lblInfo);
      this.pnlDesktop.Controls.Add(this.ceLeftValue);
      this.pnlDesktop.Controls.Add(this.cbRightUnits);
      this.pnlDesktop.Controls.Add(this.cbBottomUnits);
      this.pnlDesktop.Controls.Add(this.ceBottomValue);
      this.pnlDesktop.Controls.Add(this.lblRightInfo);
      this.pnlDesktop.Controls.Add(this.lblBottomInfo);
      this.pnlDesktop.Controls.Add(this.lblLeftInfo);
      this.pnlDesktop.Location = new System.Drawing.Point(3, 3);
      this.pnlDesktop.Name = "pnlDesktop";
      this.pnlDesktop.Size = new System.Drawing.Size(131, 168);
      this.pnlDesktop.TabIndex = 20;
      // 
      // ceRightValue
      // 
      this.ceRightValue.CurrencyFormat = "{0}";
      this.ceRightValue.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ceRightValue.IgnoreDecimalSeparator = false;
      this.ceRightValue.Location = new System.Drawing.Point(6, 61);
      this.ceRightValue.MaxLength = 20;
      this.ceRightValue.MinusValueEnabled = false;
      this.ceRightValue.Name = "ceRightValue";
      this.ceRightValue.NullString = "(nezadáno)";
      this.ceRightValue.NumberFormat = "#,##0.00";
      this.ceRightValue.Size = new System.Drawing.Size(42, 20);
      this.ceRightValue.TabIndex = 11;
      this.ceRightValue.Text = "0";
      this.ceRightValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceRightValue.TruncateNumberFormat = "#,##0.";
      this.ceRightValue.Value = 0;
      this.ceRightValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      this.ceRightValue.TextChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // cbLeftUnits
      // 
      this.cbLeftUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbLeftUnits.FormattingEnabled = true;
      this.cbLeftUnits.Items.AddRange(new object[] {
            "px",
            "pt",
            "ex",
            "em",
            "cm",
            "mm",
            "pc",
            "in",
            "%"});
      this.cbLeftUnits.Location = new System.Drawing.Point(54, 137);
      this.cbLeftUnits.Name = "cbLeftUnits";
      this.cbLeftUnits.Size = new System.Drawing.Size(46, 21);
      this.cbLeftUnits.TabIndex = 18;
      this.cbLeftUnits.SelectedIndexChanged += new System.EventHandler(this.cbUnits_SelectedIndexChanged);
      // 
      // ceLeftValue
      // 
      this.ceLeftValue.CurrencyFormat = "{0}";
      this.ceLeftValue.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ceLeftValue.IgnoreDecimalSeparator = false;
      this.ceLeftValue.Location = new System.Drawing.Point(6, 137);
      this.ceLeftValue.MaxLength = 20;
      this.ceLeftValue.MinusValueEnabled = false;
      this.ceLeftValue.Name = "ceLeftValue";
      this.ceLeftValue.NullString = "(nezadáno)";
      this.ceLeftValue.NumberFormat = "#,##0.00";
      this.ceLeftValue.Size = new System.Drawing.Size(42, 20);
      this.ceLeftValue.TabIndex = 17;
      this.ceLeftValue.Text = "0";
      this.ceLeftValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceLeftValue.TruncateNumberFormat = "#,##0.";
      this.ceLeftValue.Value = 0;
      this.ceLeftValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      this.ceLeftValue.TextChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // cbRightUnits
      // 
      this.cbRightUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbRightUnits.FormattingEnabled = true;
      this.cbRightUnits.Items.AddRange(new object[] {
            "px",
            "pt",
            "ex",
            "em",
            "cm",
            "mm",
            "pc",
            "in",
            "%"});
      this.cbRightUnits.Location = new System.Drawing.Point(54, 61);
      this.cbRightUnits.Name = "cbRightUnits";
      this.cbRightUnits.Size = new System.Drawing.Size(46, 21);
      this.cbRightUnits.TabIndex = 12;
      this.cbRightUnits.SelectedIndexChanged += new System.EventHandler(this.cbUnits_SelectedIndexChanged);
      // 
      // cbBottomUnits
      // 
      this.cbBottomUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbBottomUnits.FormattingEnabled = true;
      this.cbBottomUnits.Items.AddRange(new object[] {
            "px",
            "pt",
            "ex",
            "em",
            "cm",
            "mm",
            "pc",
            "in",
            "%"});
      this.cbBottomUnits.Location = new System.Drawing.Point(54, 98);
      this.cbBottomUnits.Name = "cbBottomUnits";
      this.cbBottomUnits.Size = new System.Drawing.Size(46, 21);
      this.cbBottomUnits.TabIndex = 15;
      this.cbBottomUnits.SelectedIndexChanged += new System.EventHandler(this.cbUnits_SelectedIndexChanged);
      // 
      // ceBottomValue
      // 
      this.ceBottomValue.CurrencyFormat = "{0}";
      this.ceBottomValue.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ceBottomValue.IgnoreDecimalSeparator = false;
      this.ceBottomValue.Location = new System.Drawing.Point(5, 98);
      this.ceBottomValue.MaxLength = 20;
      this.ceBottomValue.MinusValueEnabled = false;
      this.ceBottomValue.Name = "ceBottomValue";
      this.ceBottomValue.NullString = "(nezadáno)";
      this.ceBottomValue.NumberFormat = "#,##0.00";
      this.ceBottomValue.Size = new System.Drawing.Size(42, 20);
      this.ceBottomValue.TabIndex = 14;
      this.ceBottomValue.Text = "0";
      this.ceBottomValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceBottomValue.TruncateNumberFormat = "#,##0.";
      this.ceBottomValue.Value = 0;
      this.ceBottomValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      this.ceBottomValue.TextChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // lblRightInfo
      // 
      this.lblRightInfo.AutoSize = true;
      this.lblRightInfo.Location = new System.Drawing.Point(3, 45);
      this.lblRightInfo.Name = "lblRightInfo";
      this.lblRightInfo.Size = new System.Drawing.Size(25, 13);
      this.lblRightInfo.TabIndex = 10;
      this.lblRightInfo.Text = "Info";
      // 
      // lblBottomInfo
      // 
      this.lblBottomInfo.AutoSize = true;
      this.lblBottomInfo.Location = new System.Drawing.Point(3, 84);
      this.lblBottomInfo.Name = "lblBottomInfo";
      this.lblBottomInfo.Size = new System.Drawing.Size(25, 13);
      this.lblBottomInfo.TabIndex = 13;
      this.lblBottomInfo.Text = "Info";
      // 
      // lblLeftInfo
      // 
      this.lblLeftInfo.AutoSize = true;
      this.lblLeftInfo.Location = new System.Drawing.Point(3, 121);
      this.lblLeftInfo.Name = "lblLeftInfo";
      this.lblLeftInfo.Size = new System.Drawing.Size(25, 13);
      this.lblLeftInfo.TabIndex = 16;
      this.lblLeftInfo.Text = "Info";
      // 
      // Margin
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pnlDesktop);
      this.Name = "Margin";
      this.Size = new System.Drawing.Size(208, 209);
      this.pnlDesktop.ResumeLayout(false);
      this.pnlDesktop.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    #region Gui
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ComboBox cbUnits;
    private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceValue;
    private System.Windows.Forms.Label lblInfo;
    private System.Windows.Forms.Panel pnlDesktop;
    private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceRightValue;
    private System.Windows.Forms.ComboBox cbLeftUnits;
    private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceLeftValue;
    private System.Windows.Forms.ComboBox cbRightUnits;
    private System.Windows.Forms.ComboBox cbBottomUnits;
    private Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit ceBottomValue;
    private System.Windows.Forms.Label lblRightInfo;
    private System.Windows.Forms.Label lblBottomInfo;
    private System.Windows.Forms.Label lblLeftInfo;
    #endregion
  }
}
