/*
 * Edits the CSS text-align value through a drop-down list, mapping its selected position to one of
 * four keywords. The host sets Infrastructure, ParentWindow and ElementName, calls UpdateGUI to
 * fill the list, then assigns Value (directly or via SetDefaultValue). While a value is being set
 * in code, the disableEvents flag suppresses the change handler; user selections then refresh the
 * preview and ask the parent window to save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules.LayoutModule;
namespace Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents
{
  [CssElementIdentifier("text-align")]
  public class TextAlign: UserControl, ICssSettingsClientComponent
  {

    public TextAlign()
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

    /// <summary>
    /// Keyword order must match the order of localized items added in UpdateGUI (strings 1497 to
    /// 1500), since the getter picks a keyword by the selected index alone.
    /// </summary>
    string[] values = new string[] { "left", "right", "center", "justify" };
    public string Value
    {
      get 
      {
        return values[cbAlign.SelectedIndex];
      }
      set 
      {
        disableEvents = true;
        // Input is lowercased and trimmed first, so " Center " becomes "center" and selects index
        // 2; any value not in the list, such as "start", falls back to index 0, "left".
        string align = value.ToLower().Trim();
        bool found = false;
        for (int i = 0; i <= values.Length - 1; i++)
          if (string.Compare(values[i], align, false) == 0)
          {
            found = true;
            cbAlign.SelectedIndex = i;
            break;
          }
        if (!found) cbAlign.SelectedIndex = 0;
        disableEvents = false;
        ShowPreview();
      }
    }

    private string elementName;
    public string ElementName
    {
      get { return elementName; }
      set { elementName = value; }
    }

    public void UpdateGUI()
    {
      // The flag stays set after this method returns; only the Value setter clears it, so user
      // changes reach ShowPreview and SaveData only after Value is assigned.
      disableEvents = true;
      lblInfo.Text = infrastructure.LanguageManager.GetString(1496); //Align
      // Clearing replaces the placeholder items the designer code adds, so the list then holds
      // exactly the four localized alignment names.
      cbAlign.Items.Clear();
      for (int i = 1497; i <= 1500; i++)
        cbAlign.Items.Add(infrastructure.LanguageManager.GetString(i)); //Left / Right / Center / Justify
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
      // Sends a rule such as "text-align: justify", with localized string 1495, to the preview
      // generator; nothing happens while events are suppressed.
      parentWindow.ShowPreview(HTMLPreviewCodeGenerator.GenerateCode("text-align: " + Value, infrastructure.LanguageManager.GetString(1495)));
    }

    #region Generated Code
    private void cbAlign_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (disableEvents) return;
      ShowPreview();
      SaveData();
    }

    private ComboBox cbAlign;
    private Label lblInfo;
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
      cbAlign = new ComboBox();
      lblInfo = new Label();
      SuspendLayout();
      // 
      // cbAlign
      // 
      cbAlign.DropDownStyle = ComboBoxStyle.DropDownList;
      cbAlign.FormattingEnabled = true;
      cbAlign.Items.AddRange(new object[] { "px", "pt", "ex", "em", "cm", "mm", "pc", "in", "%" });
      cbAlign.Location = new Point(8, 20);
      cbAlign.Name = "cbAlign";
      cbAlign.Size = new Size(190, 21);
      cbAlign.TabIndex = 4;
      cbAlign.SelectedIndexChanged += cbAlign_SelectedIndexChanged;
      // 
      // lblInfo
      // 
      lblInfo.AutoSize = true;
      lblInfo.Location = new Point(6, 6);
      lblInfo.Name = "lblInfo";
      lblInfo.Size = new Size(55, 13);
      lblInfo.TabIndex = 5;
      lblInfo.Text = "Zarovnani";
      // 
      // TextAlign
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(cbAlign);
      Controls.Add(lblInfo);
      Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
      Name = "TextAlign";
      Size = new Size(310, 211);
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion
    #endregion

  }
}
