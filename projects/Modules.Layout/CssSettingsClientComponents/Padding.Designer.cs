using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.LayoutModule;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents
{
  [CssElementIdentifier("Padding, Padding-Left, Padding-Bottom, Padding-Top, Padding-Right")]
  public class Padding: UserControl, ICssSettingsClientComponent
  {
    public Padding()
    {
      InitializeComponent();
    }
    #region ICssSettingsClientComponent Members

    public UserControl Control
    {
      get { return this; }
    }
    private DesignerInfrastructure infrastructure;
    public DesignerInfrastructure Infrastructure
    {
      get { return infrastructure; }
      set { infrastructure = value; }
    }
    private ModuleControl parentWindow;
    public ModuleControl ParentWindow
    {
      get { return parentWindow; }
      set { parentWindow = value; }
    }
    private string styleName;
    public string StyleName
    {
      get { return styleName; }
      set { styleName = value; }
    }
    private string defaultValue;
    public string DefaultValue
    {
      get { return defaultValue; }
      set { defaultValue = value; }
    }

    public void SaveData()
    {
      if (parentWindow != null) parentWindow.SaveCssValue();
    }

    private void GetNumberAndUnit(string input, out double number, out string unit)
    {
      string numberString = string.Empty;
      unit = string.Empty;
      for (int i = 0; i <= input.Length - 1; i++)
        if (".0123456789".IndexOf(input[i]) > -1) numberString += input[i]; else unit += input[i];
      numberString = numberString.Trim();
      unit = unit.Trim().ToLower();
      double temp;
      if (!double.TryParse(numberString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out temp)) temp = 0;
      number = temp;
      if (unit == string.Empty) unit = "px";
    }

    private string elementName;
    public string ElementName
    {
      get { return elementName; }
      set { elementName = value; }
    }

    public string Value
    {
      get 
      {
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
        if (elementName.IndexOf('-') > -1)
          return ceValue.Value.ToString(culture) + cbUnits.SelectedItem.ToString();
        else return string.Format("{0}{1} {2}{3} {4}{5} {6}{7}", ceValue.Value.ToString(culture), cbUnits.SelectedItem.ToString(), ceRightValue.Value.ToString(culture), cbRightUnits.SelectedItem.ToString(), ceBottomValue.Value.ToString(culture), cbBottomUnits.SelectedItem.ToString(), ceLeftValue.Value.ToString(culture), cbLeftUnits.SelectedItem.ToString());
      }
      set
      {
        disableEvents = true;
        string[] values = value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        double tempValue;
        string unitString;
        if (values.Length == 1)
        {
          unitString = string.Empty;
          GetNumberAndUnit(values[0], out tempValue, out unitString);
          cbUnits.SelectedItem = cbBottomUnits.SelectedItem = cbLeftUnits.SelectedItem = cbRightUnits.SelectedItem = unitString;
          ceValue.Value = ceLeftValue.Value = ceRightValue.Value = ceBottomValue.Value = tempValue;
        }
        else if (values.Length == 2)
        {
          unitString = string.Empty;
          GetNumberAndUnit(values[0], out tempValue, out unitString);
          cbUnits.SelectedItem = cbBottomUnits.SelectedItem = unitString;
          ceValue.Value = ceBottomValue.Value = tempValue;

          GetNumberAndUnit(values[1], out tempValue, out unitString);
          cbLeftUnits.SelectedItem = cbRightUnits.SelectedItem = unitString;
          ceLeftValue.Value = ceRightValue.Value = tempValue;
        }
        else if (values.Length == 3)
        {
          unitString = string.Empty;
          GetNumberAndUnit(values[0], out tempValue, out unitString);
          ceValue.Value = tempValue;
          cbUnits.SelectedItem = unitString;

          GetNumberAndUnit(values[1], out tempValue, out unitString);
          cbLeftUnits.SelectedItem = cbRightUnits.SelectedItem = unitString;
          ceLeftValue.Value = ceRightValue.Value = tempValue;

          GetNumberAndUnit(values[2], out tempValue, out unitString);
          ceBottomValue.Value = tempValue;
          cbBottomUnits.SelectedItem = unitString;
        }
        else if (values.Length == 4)
        {

          unitString = string.Empty;
          GetNumberAndUnit(values[0], out tempValue, out unitString);
          ceValue.Value = tempValue;
          cbUnits.SelectedItem = unitString;

          GetNumberAndUnit(values[1], out tempValue, out unitString);
          ceRightValue.Value = tempValue;
          cbRightUnits.SelectedItem = unitString;

          GetNumberAndUnit(values[2], out tempValue, out unitString);
          ceBottomValue.Value = tempValue;
          cbBottomUnits.SelectedItem = unitString;

          GetNumberAndUnit(values[3], out tempValue, out unitString);
          ceLeftValue.Value = tempValue;
          cbLeftUnits.SelectedItem = unitString;
        }

        disableEvents = false;
        ShowPreview();
      }
    }

    public void UpdateGUI()
    {
      disableEvents = true;
      if (elementName.IndexOf('-') > -1)
      {
        lblInfo.Text = infrastructure.LanguageManager.GetString(1560); //Hodnota
        pnlDesktop.Visible = false;
      }
      else
      {
        lblInfo.Text = infrastructure.LanguageManager.GetString(2049); //Top
        lblRightInfo.Text = infrastructure.LanguageManager.GetString(2050); //Right
        lblBottomInfo.Text = infrastructure.LanguageManager.GetString(2051); //Bottom
        lblLeftInfo.Text = infrastructure.LanguageManager.GetString(2052); //Left
        pnlDesktop.Visible = true;
      }
    }

    public void BeforeControlShow()
    {
      //do nothing
    }
    #endregion

    #region ICssSettingsClientComponent Members


    public void SetDefaultValue()
    {
      Value = defaultValue;
    }

    #endregion

    private void ShowPreview()
    {
      if (disableEvents) return;
      parentWindow.ShowPreview(HTMLPreviewCodeGenerator.GenerateCodeForPadding(elementName, Value));
    }

    #region Generated Code
    private void ceValue_OnValueChanged(object sender, EventArgs e)
    {
      if (disableEvents) return;
      ShowPreview();
      SaveData();
    }

    private void cbUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (disableEvents) return;
      ShowPreview();
      SaveData();
    }

    private bool disableEvents = false;
    private System.ComponentModel.IContainer components = null;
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
      this.cbUnits = new System.Windows.Forms.ComboBox();
      this.ceValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.lblInfo = new System.Windows.Forms.Label();
      this.cbRightUnits = new System.Windows.Forms.ComboBox();
      this.ceRightValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.lblRightInfo = new System.Windows.Forms.Label();
      this.cbBottomUnits = new System.Windows.Forms.ComboBox();
      this.ceBottomValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.lblBottomInfo = new System.Windows.Forms.Label();
      this.cbLeftUnits = new System.Windows.Forms.ComboBox();
      this.ceLeftValue = new Quaretix.ValleTra.Designer.GUI.Components.CurrencyEdit();
      this.lblLeftInfo = new System.Windows.Forms.Label();
      this.pnlDesktop = new System.Windows.Forms.Panel();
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
      this.cbUnits.Location = new System.Drawing.Point(52, 20);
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
      this.ceValue.Location = new System.Drawing.Point(8, 20);
      this.ceValue.MaxLength = 20;
      this.ceValue.Name = "ceValue";
      this.ceValue.NullString = "(nezadáno)";
      this.ceValue.NumberFormat = "#,##0.00";
      this.ceValue.Size = new System.Drawing.Size(42, 20);
      this.ceValue.TabIndex = 8;
      this.ceValue.Text = "0";
      this.ceValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceValue.TruncateNumberFormat = "#,##0.";
      this.ceValue.Value = 0D;
      this.ceValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // lblInfo
      // 
      this.lblInfo.AutoSize = true;
      this.lblInfo.Location = new System.Drawing.Point(6, 6);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(25, 13);
      this.lblInfo.TabIndex = 7;
      this.lblInfo.Text = "Info";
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
      this.cbRightUnits.Location = new System.Drawing.Point(44, 14);
      this.cbRightUnits.Name = "cbRightUnits";
      this.cbRightUnits.Size = new System.Drawing.Size(46, 21);
      this.cbRightUnits.TabIndex = 12;
      this.cbRightUnits.SelectedIndexChanged += new System.EventHandler(this.cbUnits_SelectedIndexChanged);
      // 
      // ceRightValue
      // 
      this.ceRightValue.CurrencyFormat = "{0}";
      this.ceRightValue.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ceRightValue.IgnoreDecimalSeparator = false;
      this.ceRightValue.Location = new System.Drawing.Point(0, 14);
      this.ceRightValue.MaxLength = 20;
      this.ceRightValue.Name = "ceRightValue";
      this.ceRightValue.NullString = "(nezadáno)";
      this.ceRightValue.NumberFormat = "#,##0.00";
      this.ceRightValue.Size = new System.Drawing.Size(42, 20);
      this.ceRightValue.TabIndex = 11;
      this.ceRightValue.Text = "0";
      this.ceRightValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceRightValue.TruncateNumberFormat = "#,##0.";
      this.ceRightValue.Value = 0D;
      this.ceRightValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // lblRightInfo
      // 
      this.lblRightInfo.AutoSize = true;
      this.lblRightInfo.Location = new System.Drawing.Point(-2, 0);
      this.lblRightInfo.Name = "lblRightInfo";
      this.lblRightInfo.Size = new System.Drawing.Size(25, 13);
      this.lblRightInfo.TabIndex = 10;
      this.lblRightInfo.Text = "Info";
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
      this.cbBottomUnits.Location = new System.Drawing.Point(44, 56);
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
      this.ceBottomValue.Location = new System.Drawing.Point(0, 56);
      this.ceBottomValue.MaxLength = 20;
      this.ceBottomValue.Name = "ceBottomValue";
      this.ceBottomValue.NullString = "(nezadáno)";
      this.ceBottomValue.NumberFormat = "#,##0.00";
      this.ceBottomValue.Size = new System.Drawing.Size(42, 20);
      this.ceBottomValue.TabIndex = 14;
      this.ceBottomValue.Text = "0";
      this.ceBottomValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceBottomValue.TruncateNumberFormat = "#,##0.";
      this.ceBottomValue.Value = 0D;
      this.ceBottomValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // lblBottomInfo
      // 
      this.lblBottomInfo.AutoSize = true;
      this.lblBottomInfo.Location = new System.Drawing.Point(-2, 42);
      this.lblBottomInfo.Name = "lblBottomInfo";
      this.lblBottomInfo.Size = new System.Drawing.Size(25, 13);
      this.lblBottomInfo.TabIndex = 13;
      this.lblBottomInfo.Text = "Info";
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
      this.cbLeftUnits.Location = new System.Drawing.Point(44, 100);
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
      this.ceLeftValue.Location = new System.Drawing.Point(0, 100);
      this.ceLeftValue.MaxLength = 20;
      this.ceLeftValue.Name = "ceLeftValue";
      this.ceLeftValue.NullString = "(nezadáno)";
      this.ceLeftValue.NumberFormat = "#,##0.00";
      this.ceLeftValue.Size = new System.Drawing.Size(42, 20);
      this.ceLeftValue.TabIndex = 17;
      this.ceLeftValue.Text = "0";
      this.ceLeftValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ceLeftValue.TruncateNumberFormat = "#,##0.";
      this.ceLeftValue.Value = 0D;
      this.ceLeftValue.OnValueChanged += new System.EventHandler(this.ceValue_OnValueChanged);
      // 
      // lblLeftInfo
      // 
      this.lblLeftInfo.AutoSize = true;
      this.lblLeftInfo.Location = new System.Drawing.Point(-2, 86);
      this.lblLeftInfo.Name = "lblLeftInfo";
      this.lblLeftInfo.Size = new System.Drawing.Size(25, 13);
      this.lblLeftInfo.TabIndex = 16;
      this.lblLeftInfo.Text = "Info";
      // 
      // pnlDesktop
      // 
      this.pnlDesktop.BackColor = System.Drawing.Color.Transparent;
      this.pnlDesktop.Controls.Add(this.ceRightValue);
      this.pnlDesktop.Controls.Add(this.cbLeftUnits);
      this.pnlDesktop.Controls.Add(this.ceLeftValue);
      this.pnlDesktop.Controls.Add(this.cbRightUnits);
      this.pnlDesktop.Controls.Add(this.cbBottomUnits);
      this.pnlDesktop.Controls.Add(this.ceBottomValue);
      this.pnlDesktop.Controls.Add(this.lblRightInfo);
      this.pnlDesktop.Controls.Add(this.lblBottomInfo);
      this.pnlDesktop.Controls.Add(this.lblLeftInfo);
      this.pnlDesktop.Location = new System.Drawing.Point(9, 47);
      this.pnlDesktop.Name = "pnlDesktop";
      this.pnlDesktop.Size = new System.Drawing.Size(174, 153);
      this.pnlDesktop.TabIndex = 19;
      // 
      // Padding
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pnlDesktop);
      this.Controls.Add(this.cbUnits);
      this.Controls.Add(this.ceValue);
      this.Controls.Add(this.lblInfo);
      this.Name = "Padding";
      this.Size = new System.Drawing.Size(320, 236);
      this.pnlDesktop.ResumeLayout(false);
      this.pnlDesktop.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
    private Label lblInfo;
    private CurrencyEdit ceValue;
    private ComboBox cbUnits;
    private ComboBox cbRightUnits;
    private CurrencyEdit ceRightValue;
    private Label lblRightInfo;
    private ComboBox cbBottomUnits;
    private CurrencyEdit ceBottomValue;
    private Label lblBottomInfo;
    private ComboBox cbLeftUnits;
    private CurrencyEdit ceLeftValue;
    private Label lblLeftInfo;
    private Panel pnlDesktop;

    #endregion
  }
}
