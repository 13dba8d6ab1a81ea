#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.DesignerUtilities;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents;
using Quaretix.ValleTra.Designer.WaitForm;
using Quaretix.ValleTra.LayoutModule;
using Quaretix.Utils;

#endregion

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
  public partial class ModuleControl : UserControl
  {
    /// <summary>
    /// Nastavi ikonu na tlacitku podle toho jake je ulozeni preview okna
    /// </summary>
    /// <param name="layout">Aktualni rozlozeni OW</param>
    private void SetImage(Layout layout)
    {
      // Zvoleni ikony
      int imageIndex = 0;
      string layoutName = string.Empty;
      switch (layout)
      {
          case Quaretix.ValleTra.LayoutModule.Layout.NotSet:
          layoutName = InstanceInfo.Infrastructure.LanguageManager.GetString(1477); //lmgr_layoutModule_LayoutModuleBaseControl_LoadImages_noLayout_Toolbar
          imageIndex = 0;
          break;
        case Quaretix.ValleTra.LayoutModule.Layout.Bottom:
          layoutName = InstanceInfo.Infrastructure.LanguageManager.GetString(1478); //lmgr_layoutModule_LayoutModuleBaseControl_LoadImages_layoutBottom_Toolbar
          imageIndex = 1;
          break;
        case Quaretix.ValleTra.LayoutModule.Layout.Left:
          layoutName = InstanceInfo.Infrastructure.LanguageManager.GetString(1479);// lmgr_layoutModule_LayoutModuleBaseControl_LoadImages_layoutLeft_Toolbar
          imageIndex = 2;
          break;
        case Quaretix.ValleTra.LayoutModule.Layout.Left25:
          layoutName = InstanceInfo.Infrastructure.LanguageManager.GetString(1480); //lmgr_layoutModule_LayoutModuleBaseControl_LoadImages_layoutLeft25_Toolbar

          imageIndex = 3;
          break;
        case Quaretix.ValleTra.LayoutModule.Layout.Left75:
          layoutName = InstanceInfo.Infrastructure.LanguageManager.GetString(1481); //lmgr_layoutModule_LayoutModuleBaseControl_LoadImages_layoutLeft75_Toolbar
          imageIndex = 4;
          break;
        case Quaretix.ValleTra.LayoutModule.Layout.Right:
          layoutName = InstanceInfo.Infrastructure.LanguageManager.GetString(1482); //lmgr_layoutModule_LayoutModuleBaseControl_LoadImages_layoutRight_Toolbar
          imageIndex = 5;
          break;
      }

      // Nastaveni vlastnosti tlacitka
      btnPosLayout.Text  = layoutName;
      btnPosLayout.Image = ilLayouts.Images[imageIndex];
      btnPosLayout.Tag = layout;

      
      LoadLayoutCssFromDatabase(); // Načte css  pro vybraný layout
    }

    /// <summary>
    /// Rozparsuje css a zobrazi aktualni stromovou strukturu na formulari 
    /// </summary>
    /// <param name="originalText">CSS pro vychozi layout</param>
    /// <param name="ownText">CSS pro skin</param>
    private void ParseCSSFile(string originalText, string ownText)
    {
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        if (cssParser == null)
          cssParser = new EnhCSSParser();

        try
        {
          cssParser.OriginalCss = originalText;
          cssParser.OwnCss = ownText;
        }
        catch (Exception)
        {
          StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(2449),
                                  InstanceInfo.Infrastructure.LanguageManager.GetString(2450),
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
        }

        ParseAndShowCSSXmlElements();
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Rozparsuje konfiguracni XML soubor z css parseru a zobrazi stromovou strukturu
    /// </summary>
    private void ParseAndShowCSSXmlElements()
    {
      tvLevels.BeginUpdate();
      try
      {
        tvLevels.Nodes.Clear();
        XmlDocument document = new XmlDocument();
        try
        {
          // A config block that fails to parse is ignored, so the tree is left empty instead of
          // raising an error.
          document.LoadXml(cssParser.ConfigXMLInnerText.Trim());
        }
        catch {}

        // Only levels that end up with at least one child are added, so a level whose elements are
        // all hidden in Basic mode disappears from the tree.
        ProcessLevel(document.SelectNodes("css/levels/level"), null);
                
        ExpandLevels();

        if (tvLevels.Nodes.Count > 0)
          tvLevels.SelectedNode = tvLevels.Nodes[0];
        
        ShowSelectedSettings();
      }
      finally
      {
        tvLevels.EndUpdate();
      }
    }
    
    public void ExpandLevels()
    {
    foreach (TreeNode node in tvLevels.Nodes)
    {
      node.Expand();
    }
    }

    private void ProcessLevel(XmlNodeList levels, TreeNode parentNode)
    {
      Font font = null;

      foreach (XmlNode node in levels)
      {
        CssXmlElement cssxmlElement = new CssXmlElement();
        cssxmlElement.IsLevel = true;
        if (node.Attributes["name"] != null)
          cssxmlElement.Name = node.Attributes["name"].Value.ToString();

        if (node.Attributes["description"] != null)
          cssxmlElement.Description = node.Attributes["description"].Value.ToString();

        TreeNode tn = new TreeNode(cssxmlElement.Name);
        tn.Tag = cssxmlElement;
        tn.SelectedImageIndex = tn.ImageIndex = 3;

        XmlNodeList elements = node.SelectNodes("elements/element");
        foreach (XmlNode eleNode in elements)
        {

          bool showInMode = false;
          cssxmlElement = new CssXmlElement();
          cssxmlElement.IsLevel = false;
          // The name, stylename and elementname attributes are required: a missing one throws a
          // NullReferenceException and stops building the tree.
          cssxmlElement.Name = eleNode.Attributes["name"].Value.ToString();
          if (eleNode.Attributes["description"] != null)
          {
            cssxmlElement.Description = eleNode.Attributes["description"].Value.ToString();
          }
          else
          {
            cssxmlElement.Description = cssxmlElement.Name;
          }
          cssxmlElement.StyleName = eleNode.Attributes["stylename"].Value.ToString();
          cssxmlElement.ElementName = eleNode.Attributes["elementname"].Value.ToString();

          if (eleNode.Attributes["defaultvalue"] != null)
            cssxmlElement.DefaultValue = eleNode.Attributes["defaultvalue"].Value.ToString();

          if (eleNode.Attributes["mode"] != null)
            cssxmlElement.Mode = eleNode.Attributes["mode"].Value.ToString();

          // Index 1 of the combo shows every element; any other index shows only elements whose
          // mode attribute is exactly "1", so elements without the attribute are hidden there.
          switch (this.tsSelCssCombo.SelectedIndex)
          {
            case 1:        // Advanced
              showInMode = true;
              break;
            default:      // Basic
              if (cssxmlElement.Mode == "1")
                showInMode = true;
              break;
          }
          
          // rozdelena vazba stylesheetu
          if (eleNode.Attributes["stylenamechain"] != null)
          {
            string StyleNameChain = eleNode.Attributes["stylenamechain"].Value.ToString();

            if (StyleNameChain != null && StyleNameChain != string.Empty)
            {
              // The stylenamechain attribute lists extra style names separated by commas; empty
              // items are dropped and each name is trimmed, so "a, ,b" gives two names.
              string[] adStyleNamesChain = StyleNameChain.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);

              foreach (string sStyleName in adStyleNamesChain)
                cssxmlElement.NamesChain.Add(sStyleName.Trim());
            }
          }

          if (showInMode)
          {

            TreeNode tnEle = new TreeNode(cssxmlElement.Name);
            tnEle.Tag = cssxmlElement;
            // One Font is created lazily and shared by all element nodes of this level instead of
            // one per node.
            if (font == null)
              font = new Font(tvLevels.Font, FontStyle.Regular);
            tnEle.NodeFont = font;
            tnEle.SelectedImageIndex = tnEle.ImageIndex = 4;
            tn.Nodes.Add(tnEle);
          }
        }

        XmlNodeList nestedLevels = node.SelectNodes("levels/level");
        // Nested levels are processed before this level is attached, so the child count checked
        // below already includes child levels that survived the filter.
        ProcessLevel(nestedLevels, tn);

        if (tn.Nodes.Count > 0)
        {
          if (parentNode != null)
            parentNode.Nodes.Add(tn);
          else
            tvLevels.Nodes.Add(tn);
        }
      }
    }

    private void pnlElementSettings_Paint(object sender, PaintEventArgs e)
    {
      using (LinearGradientBrush brush = new LinearGradientBrush(((Panel)sender).ClientRectangle,
                                                                 ControlPaint.LightLight(SystemColors.ControlLight),
                                                                 SystemColors.Window, 0f))
      {
        e.Graphics.FillRectangle(brush, ((Panel)sender).ClientRectangle);
      }
    }
    
    /// <summary>
    /// Obsluha udalosti vyberu polozky v konfiguracnim stromu
    /// Zobrazi panel s nastavenim a obnovi preview panel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void tvLevels_AfterSelect(object sender, TreeViewEventArgs e)
    {

      try
      {
        ShowSelectedSettings();
      }
      catch (Exception ex)
        {
          ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    private void ShowSelectedSettings()
    {
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        if (tvLevels.SelectedNode != null)
        {
          CssXmlElement cssElement = (CssXmlElement)tvLevels.SelectedNode.Tag;
          if (cssElement == null)
          {
            pnlElementSettings.Visible = pnlElementSettingsClientArea.Visible = splPreview.Visible = pnlPreview.Visible = btnSetDefaultCss.Visible = false;
          }
          else
          {
            if (cssElement.IsLevel)
            {
              pnlElementSettings.Visible = true;

              pnlElementSettingsClientArea.Visible = splPreview.Visible = pnlPreview.Visible = btnSetDefaultCss.Visible = false;
            }
            else
            {
              pnlElementSettings.Visible = true;

              pnlElementSettingsClientArea.Visible = splPreview.Visible = pnlPreview.Visible = btnSetDefaultCss.Visible = true;
              ShowCssClientComponent((CssXmlElement)tvLevels.SelectedNode.Tag);
            }

            lblElementSettingsName.Text = cssElement.Description != string.Empty ? cssElement.Description : cssElement.Name;
          }
        }

        // The default-value button is only enabled for schemes that are not built-in; SelectedItem
        // must be a Schema here or the cast throws.
        btnSetDefaultCss.Enabled = !((cbSchemata.SelectedItem as Schema).ISObject.BuiltIn);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    private void ShowCssClientComponent(CssXmlElement selectedElement)
    {
      // disableEvents is set while the editor is being filled so its change events do not count as
      // user edits; an exception from the lookup below leaves it set to true.
      disableEvents = true;
      bool exists = false;

      // prejdeme vsechny schovame neaktivni a index aktivniho ulozime
      for (int i = 0; i <= cssClientComponentInstances.Count - 1; i++)
      {
        // pokus je aktivni vse ulozime a zobrazime
        if (string.Compare(cssClientComponentInstances[i].ElementID, selectedElement.ElementName, false) == 0)
        {
          cssClientComponentInstances[i].XmlElement = selectedElement;
          cssClientComponentInstances[i].Instance.DefaultValue = selectedElement.DefaultValue;
          cssClientComponentInstances[i].Instance.StyleName = selectedElement.StyleName;
          cssClientComponentInstances[i].Instance.Value = cssParser.GetElementData(selectedElement.StyleName, selectedElement.ElementName);
          cssClientComponentInstances[i].Instance.BeforeControlShow();
          cssClientComponentInstances[i].Instance.Control.Visible = true;
          exists = true;
          activeCssInstance = cssClientComponentInstances[i];
        }
        else
          cssClientComponentInstances[i].Instance.Control.Visible = false;
      }

      if (!exists)
      {
        // prvne najdeme komponentu podle elementID
        Type ctrlType = GetCssClientComponentType(selectedElement.ElementName);
        // An element type without a matching editor throws, and tvLevels_AfterSelect logs the
        // exception.
        if (ctrlType == null)
          throw new Exception("Unsupported element: " + selectedElement.ElementName);
        // container pro instancni promenne prvku 
        CssClientComponentInstance instanceContainer = new CssClientComponentInstance();
        instanceContainer.ElementID = selectedElement.ElementName;
        instanceContainer.XmlElement = selectedElement;
        // vytvorime instanci prvku a obslehneme udalost pro ulozeni a skryti aktivniho ovladace
        instanceContainer.Instance = (ICssSettingsClientComponent)Activator.CreateInstance(ctrlType);

        // Inicializace prvku
        instanceContainer.Instance.Control.Dock = DockStyle.Fill;

        ThemeColorManager.ThemeForm(instanceContainer.Instance.Control);
        instanceContainer.Instance.Control.BackColor = this.pnlElementSettingsClientArea.BackColor;

        this.pnlElementSettingsClientArea.Controls.Add(instanceContainer.Instance.Control);
        instanceContainer.Instance.Control.AutoScroll = true;
        instanceContainer.Instance.DefaultValue = selectedElement.DefaultValue;
        instanceContainer.Instance.Infrastructure = InstanceInfo.Infrastructure;
        instanceContainer.Instance.ParentWindow = this;
        instanceContainer.Instance.StyleName = selectedElement.StyleName;
        instanceContainer.Instance.ElementName = selectedElement.ElementName;
        // UpdateGUI runs before Value is assigned so the editor's child controls exist when the
        // value is loaded into them.
        instanceContainer.Instance.UpdateGUI();  // Inicializace komponent

        instanceContainer.Instance.Value = cssParser.GetElementData(selectedElement.StyleName, selectedElement.ElementName);
        instanceContainer.Instance.BeforeControlShow();
        instanceContainer.Instance.Control.Visible = true;
        activeCssInstance = instanceContainer;
        cssClientComponentInstances.Add(instanceContainer);
      }
      disableEvents = false;
    }

    private Type GetCssClientComponentType(string elementName)
    {
      // prohledani vazby vraci nam instanci odpovidajiciho ovladace

      // vcetne vstupniho assembly prohledame vsechny resi s atributem CssElementIndentifier
      Type[] types = this.GetType().Assembly.GetTypes();

      foreach (Type t in types)
      {
        // Only public, non-abstract types in this assembly that implement the editor interface
        // count; the ComponentID list is split on commas and compared without regard to case.
        if (t.IsPublic && !t.IsAbstract)
          if (t.GetInterface(typeof(ICssSettingsClientComponent).FullName) != null)
          {
            object[] attrs = t.GetCustomAttributes(typeof(CssElementIdentifier), false);
            foreach (CssElementIdentifier a in attrs)
            {
              string[] sarr = a.ComponentID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
              {
                foreach (string s in sarr)
                  if (string.Compare(s.Trim(), elementName, true) == 0)
                    return t;
              }
            }
          }
      }

      return null;
    }

    private void btnSetDefaultCss_Click(object sender, EventArgs e)
    {
      if (activeCssInstance != null && activeCssInstance.Instance != null)
      {
        activeCssInstance.Instance.SetDefaultValue();
        // SaveData is called right after reset so the default value is written through the same
        // path as a user edit.
        activeCssInstance.Instance.SaveData();
        this.btnSave.Enabled = true;
      }
    }

    public void SaveCssValue()
    {
      // A built-in scheme is never written; an edit starts the clone dialog and puts the editor
      // back to its default value instead.
      if (CanEditActualSchema())
      {
        Cursor.Current = Cursors.WaitCursor;
        try
        {
        if (activeCssInstance != null)
        {
          CssXmlElement xmlElement = activeCssInstance.XmlElement;
          cssParser.SetElementData(activeCssInstance.Instance.StyleName, activeCssInstance.ElementID, activeCssInstance.Instance.Value);
          if (xmlElement.NamesChain.Count > 0)
          {
            foreach (string sStyleName in xmlElement.NamesChain)
              cssParser.SetElementData(sStyleName, activeCssInstance.ElementID, activeCssInstance.Instance.Value);
          }
        }

        this.btnSave.Enabled = true;
      }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
      else
      {
        DoCloneActualSchema();
        if (activeCssInstance != null)
          activeCssInstance.Instance.Value = activeCssInstance.Instance.DefaultValue;  // Reload parameters
      }
    }

    public void ShowPreview(string html)
    {
       wbPreviewBrowser.DocumentText  = html;
    }

    /// <summary>
    /// Nahraje obrazky z databaze pokud jeste nebyly nahrany
    /// </summary>
    private void LoadImagesFromDatabase()
    {
      // Images are loaded from the database once per control; later calls return at once.
      if (imagesLoaded) return;

      Cursor.Current = Cursors.WaitCursor;
      try
      {
        sqlFileSystem.LoadFilesFromLevel(SQLLevels.Images, 0);
        imagesLoaded = true;
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Zjisti index v aktivnim skinu podle vybraneho layoutu
    /// </summary>
    /// <returns>-1 pokud nebyl nalezen, jinak kladne cislo</returns>
    private int GetActiveLayoutIndex()
    {
      Schema activeSchema = (Schema)cbSchemata.SelectedItem;
      int activeIndex = -1;
      if (btnPosLayout.Tag != null )
      {
        // Returns -1 when the layout on the button is not in the scheme's layout list.
        for( int i = 0; i <= activeSchema.LayoutIdentifiers.Count - 1; i++)
        {
          if (activeSchema.LayoutIdentifiers[i] == (Layout)btnPosLayout.Tag)
          {
            activeIndex = i;
            break;
          }
        }
      }
      return activeIndex;
    }

    /// <summary>
    /// Vrati nazev souboru CSS aktualni skinu a aktualni velikosti
    /// </summary>
    /// <returns>cela cesta souboru v databazi</returns>
    private string GetActiveLayoutCssFileName()
    {
      // Vybere aktulni index do skinu podle vybraneho layoutu, na zaklade teto hodnoty
      int activeIndex =     GetActiveLayoutIndex();

      Schema activeSchema = (Schema)cbSchemata.SelectedItem;

      if (activeIndex >= 0 && activeIndex < activeSchema.PossibleSchemata.Count)
        return activeSchema.Directory + "/" + activeSchema.PossibleSchemata[activeIndex];
      else
        return string.Empty;
    }
      /// <summary>
      /// Vrati nazev souboru CSS aktualni skinu a aktualni velikosti v originalu schematu
      /// </summary>
      /// <returns>cela cesta souboru v databazi</returns>
      private string GetActiveLayoutOriginalCssFileName()
      {
          Schema activeSchema = (Schema)cbSchemata.SelectedItem;
          // A layout whose CSS was inserted into the scheme has no original file, so an empty path
          // is returned.
          if (activeSchema.IsInsertedLayoutCss((Layout)btnPosLayout.Tag))
              return string.Empty;
          else
              return activeSchema.GetOriginalCssFile((Layout)btnPosLayout.Tag);
      }


      /// <summary>
      /// Vrati nazev path souboru CSS aktualniho globalniho skinu 
      /// </summary>
      /// <returns>cela cesta souboru v databazi</returns>

      private string GetDefaultLayoutCssFileName()
    {
      // Vybere aktulni index do skinu podle vybraneho layoutu, na zaklade teto hodnoty
      int activeIndex = GetActiveLayoutIndex();

      Schema activeSchema = (Schema)cbSchemata.SelectedItem;

      if (activeIndex >= 0 && activeIndex < activeSchema.PossibleSchemata.Count)
        return activeSchema.Directory + "/" + activeSchema.PossibleSchemata[activeIndex];
      else
        return string.Empty;
    }

    /// <summary>
    /// Nahraje soubory css z databaze pokud jeste nebyly nahrany
    /// </summary>
    private void LoadLayoutCssFromDatabase()
    {

      // Vybere cestu aktualniho CSSka podle vybraneho skinu
      string CSSFolderPath = GetActiveLayoutCssFileName();
      // Vybere podle cesty jeho ID v databazi
      int CSSFilesDirectoryID = CSSFolderPath.GetHashCode();

      // Smaze v instanci tabulky databazove soubory
      cssSQLFileSystem.InternalDeleteFiles();
     
      
      string originalText=string.Empty;
      string ownText=string.Empty;
        

      // Smaze vybrane soubory v cssSQLFileSystemu
      cssSQLFileSystem.Clear();

      // Nahraje na vybrane ID - tento metoda vybere vsechny soubory s danym parentem
      cssSQLFileSystem.LoadFilesFromLevel(SQLLevels.Css, CSSFilesDirectoryID);
      if (cssSQLFileSystem.Files.Count == 0)
      {
              // With no stored file the skin part starts as an empty config block wrapped in a CSS
              // comment, so the parser sees no own settings and the tree comes only from the
              // original text.
              string content = "/*<?xml version=\"1.0\" encoding=\"UTF-8\"?><css></css>*/";
              // Zjisti cestu k CSS aktivniho stylu,  
              originalText = GetActiveLayoutOriginalCssFileName();
              ownText = string.Empty;
              // Pokud takova cesta existuje a zaroven se nejedna o vlozeny skin napred zkusi nacte na zaklade 
              // ID cesty jeho stav v db
              if (originalText != string.Empty)
              {
                  cssSQLFileSystem.Files.Clear();
                  cssSQLFileSystem.LoadFilesFromLevel(SQLLevels.Css, ((string)originalText).GetHashCode());

                  // Pokud neni  nahraje z nazvu souboru - css cesty
                  if (cssSQLFileSystem.Files.Count != 0)
                      ownText = Encoding.UTF8.GetString(cssSQLFileSystem.Files[0].Data,
                                                         0, cssSQLFileSystem.Files[0].Data.Length);

              }

              // provede se rozparsovani obsahu zadanych souboru
              ParseCSSFile(ownText, content);

              // Ulozi do aktualniho index typ aktivniho layoutu
              ((Schema)cbSchemata.SelectedItem).SelectedLayout = (Layout)btnPosLayout.Tag;
              // Prida do aktualniho schematu do instance vlastnosti nazev cesty css k aktualni velikosti a orientaci 
              ((Schema)cbSchemata.SelectedItem).FilesPath = Path.GetFileName(CSSFolderPath);
      }
      else
      {

        // Jinak nytne z databaze zadany soubor 
        SQLFile file = cssSQLFileSystem.Files[0];
    
        // Uloze content souboru
        string content = Encoding.UTF8.GetString(file.Data, 0, file.Data.Length);


        // Zjisti cestu k CSS aktivniho stylu,  
        originalText = GetActiveLayoutOriginalCssFileName();
        ownText = string.Empty;
        // Pokud takova cesta existuje a zaroven se nejedna o vlozeny skin napred zkusi nacte na zaklade 
        // ID cesty jeho stav v db
        if (originalText != string.Empty)
        {
          cssSQLFileSystem.Files.Clear();
          cssSQLFileSystem.LoadFilesFromLevel(SQLLevels.Css, ((string)originalText).GetHashCode());

          // Pokud neni  nahraje z nazvu souboru - css cesty
          if (cssSQLFileSystem.Files.Count != 0)
            ownText = Encoding.UTF8.GetString(cssSQLFileSystem.Files[0].Data,
                                               0, cssSQLFileSystem.Files[0].Data.Length);

        }

        // provede se rozparsovani obsahu zadanych souboru
        ParseCSSFile(ownText, content);

        // Ulozi do aktualniho index typ aktivniho layoutu
        ((Schema)cbSchemata.SelectedItem).SelectedLayout = (Layout)btnPosLayout.Tag;
        // Prida do aktualniho schematu do instance vlastnosti nazev cesty css k aktualni velikosti a orientaci 
        ((Schema)cbSchemata.SelectedItem).FilesPath =  Path.GetFileName( CSSFolderPath);
        
          
        // Co je na prvni urovni zustava expandnute, co je na dalsich urovnich se sbali
        for (int j = 0; j < tvLevels.Nodes.Count; j++)
        {
          foreach (TreeNode tn in tvLevels.Nodes[j].Nodes)
            tn.Collapse(false);
          // posledni uroven se neexpanduje nic se na ni neprovadi
        }
      }
    }

    /// <summary>
    /// Ulozi zadany obsah zpet na danou databazi css souboru
    /// </summary>
    private void SaveCss()
    {
      string CSSFolderPath = GetActiveLayoutCssFileName();
      cssSQLFileSystem.Files.Clear();
      // The path hash is the parent id used by LoadFilesFromLevel in LoadLayoutCssFromDatabase, so
      // a save and a later load find the same row only while the path is unchanged.
      cssSQLFileSystem.LoadFilesFromLevel(SQLLevels.Css, CSSFolderPath.GetHashCode());
      // When no file exists yet one is created under the same hash id, and Files[0] below then
      // relies on CreateFile having added it to Files.
      if (cssSQLFileSystem.Files.Count == 0)
      {
        int id = CSSFolderPath.GetHashCode();
         cssSQLFileSystem.CreateFile(SQLLevels.Css, id);
      }
      SQLFile file = cssSQLFileSystem.Files[0];
      file.OriginalExtension = ".css";
      file.OriginalFileName = Path.GetFileNameWithoutExtension(CSSFolderPath);
      // Only the difference between the original and the own CSS is stored, not the whole merged
      // stylesheet.
      string content = cssParser.DifCss;
      byte[] contentByteArray = Encoding.UTF8.GetBytes(content);
      file.AssignDataFromArray(contentByteArray);
      cssSQLFileSystem.ApplyChanges();
    }

    /// <summary>
    /// Zpracovava event Click pro tlacitko ulozit
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        Cursor.Current = Cursors.WaitCursor;
        try
        {
            // Ulozi schema do databaze

            ((Schema)cbSchemata.SelectedItem).AssignForUpdate();
            ((Schema)cbSchemata.SelectedItem).Save();

            // Ulozi skin do databaze
            ((Skin)activeSkin).Save();

            // ulozi css do databaze tabulky temp
            if (!((cbSchemata.SelectedItem as Schema).ISObject.BuiltIn))
                SaveCss();

            // Ulozi profile do databaze
            ((Profile)this.profiles[this.cbProfiles.SelectedIndex]).Save();

            // The Save button stays enabled when any save throws, so the user can try again.
            this.btnSave.Enabled = false;
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Zjisti, zda lze upravovat aktualni schema
    /// </summary>
    private bool CanEditActualSchema()
    {
       return !((Schema)cbSchemata.SelectedItem).ISObject.BuiltIn;
    }

   /// <summary>
    /// Zjisti, zda lze upravovat aktualni skin
    /// </summary>
    private bool CanEditActualSkin()
    {
        return !((Skin)lbSkins.SelectedItem).ISObject.BuiltIn;
    }
    
    /// <summary>
    /// Vola proceduru na klonovani aktualniho skiny podle uzivatele
    /// </summary>
    private void DoCloneActualSkin()
    {
        
        // Ptani zda se ma klonovat aktualni skin
        if (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(2129), //lmgr_layoutModule_LayoutModuleBaseControl_NeedBuiltIn_title
                                    InstanceInfo.Infrastructure.LanguageManager.GetString(2128),//lmgr_layoutModule_LayoutModuleBaseControl_NeedBuiltIn_question
                                    MessageBoxButtons.YesNo, 
                                    MessageBoxIcon.Question,
                                    InstanceInfo.Infrastructure.LanguageManager) != DialogResult.Yes)
            return;
        
        // Do while kvuli kontrole
        short enter = 0;
        string text = string.Empty;
        do
        {
            if (!InputQuery.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(2130),//lmgr_layoutModule_LayoutModuleBaseControl_EnterStringIDForCloned_title'
                                 InstanceInfo.Infrastructure.LanguageManager.GetString(2130), //lmgr_layoutModule_LayoutModuleBaseControl_EnterStringIDForCloned_title'
                        " " + InstanceInfo.Infrastructure.LanguageManager.GetString(2131), //lmgr_layoutModule_LayoutModuleBaseControl_EnterStringIDForCloned'
                        InstanceInfo.Infrastructure.LanguageManager.GetString(2132),//lmgr_layoutModule_LayoutModuleBaseControl_EnterStringIDForCloned
                                text, InstanceInfo.Infrastructure, out text))
                return;
            // The name has its diacritics removed and is turned into an identifier; a result that
            // comes out empty asks again on OK and stops the clone on Cancel.
            text = DiacriticRemover.NormalizeToStringIdentifier(DiacriticRemover.RemoveDiacritic(text));
            if (text == string.Empty)
            {

              if (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(2130),
                                            //lmgr_layoutModule_LayoutModuleBaseControl_EnterBadStringIDForCloned_title
                              InstanceInfo.Infrastructure.LanguageManager.GetString(2133), //lmgr_layoutModule_LayoutModuleBaseControl_EnterBadStringIDForCloned
                              MessageBoxButtons.OKCancel,
                              MessageBoxIcon.Error ) == DialogResult.OK)
                        enter = 0;
              else
            enter = 2;
            }
            else
                enter = 1;
        } while (enter == 0);
        
        // Zrusi se zamer
        if (enter == 2)
            return;
        CloneActualSkin(text);
    }

    /// <summary>
    /// Vola proceduru na klonovani aktualniho layoutu podle uzivatele
    /// </summary>
    private void DoCloneActualSchema()
    {
      // force set to true asks for confirmation first; the flag name says the opposite of what the
      // check below does.
      DoCloneActualSchema(true);
    }

    private void CheckSchemaName(string StringID)
    {
    }

    /// <summary>
    /// Vola proceduru na klonovani aktualniho layoutu podle uzivatele
    /// </summary>
    /// <param name="force">Vyzdy pro prinucene klonovani</param>
    private void DoCloneActualSchema(bool force)
    {
      // Ptani pouze pokud bylo prikazano bez vynuceni
      if (force)
      {
      if (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(1525),
                      InstanceInfo.Infrastructure.LanguageManager.GetString(1524),
                                  MessageBoxButtons.YesNo,
                                  MessageBoxIcon.Question,
                                  InstanceInfo.Infrastructure.LanguageManager) != DialogResult.Yes)
          return;
      }

        // Do while kvuli kontrole
        short enter = 0;
        string text = string.Empty;
        do
        {
        if (!InputQuery.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(1519),//, lmgr_layoutModule_LayoutModuleBaseControl_DoCreateSchema_Title
                  InstanceInfo.Infrastructure.LanguageManager.GetString(1519),
                        " " + InstanceInfo.Infrastructure.LanguageManager.GetString(1520), //lmgr_layoutModule_LayoutModuleBaseControl_DoCreateSchema_EnterStringIDForCloned
                        InstanceInfo.Infrastructure.LanguageManager.GetString(1521), //lmgr_layoutModule_LayoutModuleBaseControl_DoCreateSchema_EnterStringIDForCloned.Label
                                text, InstanceInfo.Infrastructure, out text))
                return;

            // kontrola vyplnenosti
            if (CheckDuplicalSchema(ref text))
            {
                // A name rejected by the duplicate check stops the clone without asking again,
                // because the loop runs only while enter is 0.
                enter = 1;
            }
            else
                enter = 2;
        } while (enter == 0);
        
        // Zrusi se zamer
        if (enter == 2)
            return;
        CloneActualSchema(text);
    }
  }
}
