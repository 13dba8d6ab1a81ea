/*
 * Edits a set of stored layout objects: one tag with five typed properties (enable flag, main ID,
 * main request server and two further flags) and three user texts (a customer message, plus a
 * per-language request server and a per-language ID). The constructor builds the layout module,
 * adds a data exchange strip whose BeforeAction saves pending edits, localizes captions, loads the
 * settings and adds a service status panel configured from the shop connection section.
 * LoadSettings runs again whenever the control becomes visible. It finds or creates the stored
 * objects and copies their values into the controls while eventsEnabled is false. After loading,
 * most handlers write each change straight into the in-memory tag or user texts and enable the
 * Save button. SaveSettings validates the form and persists all four objects, and the Save
 * button's enabled state serves as the dirty flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Codebooks;
using Heureka.Properties;
using Quaretix.ValleTra.LayoutModule;

namespace Quaretix.ValleTra.Designer.Modules.Heureka
{
  public partial class ModuleControl : UserControl
  {
    /// <summary>
    /// Order matters here: UpdateGui fills the main server combo before LoadSettings selects the
    /// stored server, and the layout module must exist before LoadSettings queries it. Any
    /// exception is logged and swallowed, so a failure partway through leaves a partly initialised
    /// control instead of failing the host.
    /// </summary>
    public ModuleControl()
    {
      try
      {
        InitializeComponent();

        // Every lookup and creation of tag groups and user texts in this class goes through this
        // module, built from the shared infrastructure services.
        layoutModule = new Quaretix.ValleTra.LayoutModule.LayoutModule(
                InstanceInfo.Infrastructure.DbEngine,
                InstanceInfo.Infrastructure.LogObject,
                InstanceInfo.Infrastructure.CacheManager,
                InstanceInfo.Infrastructure.BusinessCore);

        DataExchangeStrip des = new DataExchangeStrip();
        // The strip goes in at index 1, right after btnSaveChanges at index 0. SaveSettings casts
        // Items[1] back to DataExchangeStrip, so any item inserted before it would break that
        // cast.
        toolStrip1.Items.Insert(1, des);
        // BeforeAction calls SaveSettings, so edits marked pending by the Save button are
        // persisted before the strip performs its exchange.
        des.BeforeAction += new EventHandler(this.BeforeAction);

        // Flags handed to the strip through LoadStrips: DownloadAll, UploadAll and UploadChanges
        // on, DownloadChanges and SyncEnabled off, for the LAYOUT sync type.
        DataExchangeStrip.SyncStructure ss = new DataExchangeStrip.SyncStructure();
        ss.DownloadAll = true;
        ss.SyncType = "LAYOUT";
        ss.UploadAll = true;
        ss.UploadChanges = true;
        ss.DownloadChanges = false;
        ss.SyncEnabled = false;

        des.Infrastructure = InstanceInfo.Infrastructure;
        des.LoadStrips(ss);
        UpdateGui();

        // LoadSettings returns true on every path, because it logs its own exceptions, so the
        // control always ends up enabled here.
        this.Enabled = LoadSettings();

        // Connection values come from a per-warehouse section. For example, WarehouseIndex 2 gives
        // "Shop.Connection.2". Missing values stay empty strings rather than null.
        string serviceConfigSection = "Shop.Connection." + InstanceInfo.Infrastructure.WarehouseIndex.ToString();
        string url = string.Empty;
        string user = string.Empty;
        string pass = string.Empty;

        if (InstanceInfo.Infrastructure.ConfigManager.SectionExists(serviceConfigSection) && InstanceInfo.Infrastructure.ConfigManager.ValueExists(serviceConfigSection, "WWWAddress"))
        {
          url = InstanceInfo.Infrastructure.ConfigManager.ReadValue(serviceConfigSection, "WWWAddress");
        }

        // The user name and password are read only as a pair. If either key is missing, both stay
        // empty.
        if (InstanceInfo.Infrastructure.ConfigManager.SectionExists(serviceConfigSection) && InstanceInfo.Infrastructure.ConfigManager.ValueExists(serviceConfigSection, "ServerUser") && InstanceInfo.Infrastructure.ConfigManager.ValueExists(serviceConfigSection, "ServerPassword"))
        {
          user = InstanceInfo.Infrastructure.ConfigManager.ReadValue(serviceConfigSection, "ServerUser");
          pass = InstanceInfo.Infrastructure.ConfigManager.ReadValue(serviceConfigSection, "ServerPassword");
        }

        // The panel goes below the docked header stack and above pnlHeureka, which starts at 121.
        // That stack is tpMain, toolStrip1 and pnlDescription, with heights 25 + 25 + 32 = 82, so
        // the panel is placed at 88. No anchor is set here, so its width is taken once from the
        // control's width at construction.
        MSServiceStatusPanel msServiceStatusPanel = new MSServiceStatusPanel(url, "Heureka", InstanceInfo.Infrastructure);
        msServiceStatusPanel.ServerUser = user;
        msServiceStatusPanel.ServerPassword = pass;
        msServiceStatusPanel.Top = 88;
        msServiceStatusPanel.Width = this.Width;
        this.Controls.Add(msServiceStatusPanel);

        // This acts on the control itself within its parent's z-order, not on the status panel.
        this.BringToFront();
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    #region "Atributes"  

    /// <summary>
    /// UpdateGui adds these entries to cbMainHeurekaServer. Only a selection from that list is
    /// written to the tag.
    /// </summary>
    private string[] REQUEST_SERVERS = { "heureka.cz", "heureka.sk" };
    /// <summary>
    /// Holds localized string 3661, which the grid shows in place of the stored DISABLED marker.
    /// LoadLanguages sets it before building any rows, and CellEndEdit maps it back to DISABLED.
    /// </summary>
    private string VYPNUTO = string.Empty;
    private const string HEUREKA_TAGGROUP = "Heureka";
    private const string HEUREKA_TAG = "Heureka";
    private const string HEUREKA_TEXTGROUP = "Heureka";
    /// <summary>
    /// Identifier of the user text edited in tbHeurekaQuestionForCustomer. The four DEFTEXT
    /// constants seed its per-language defaults when it is first created.
    /// </summary>
    private const string HEUREKA_TEXT = "Heureka_CustomerConfirm";
    /// <summary>
    /// The ID and request server texts hold one value per language. CS, SK, EN and DE use the
    /// DefaultText fields, and every other language uses a text tied to the active profile.
    /// </summary>
    private const string HEUREKA_ID = "Heureka_ID";
    private const string HEUREKA_REQUEST_SERVER = "Heureka_Requestserver";
    private const string HEUREKA_DEFTEXTCS = @"Souhlasím se zařazením do průzkumu Heureka.cz - ověřeno zákazníky";
    private const string HEUREKA_DEFTEXTEN = @"I agree to the inclusion in the survey Heureka.cz - Verified Customers";
    private const string HEUREKA_DEFTEXTDE = @"Ich bin mit der Aufnahme in die Studie Heureka.cz - Verified Customer";
    private const string HEUREKA_DEFTEXTSK = @"Súhlasím so zaradením do prieskumu Heureka.cz - overené zákazníkmi";
    private const string CZECH = "CS";
    private const string SLOVAK = "SK";
    private const string ENGLISH = "EN";
    private const string DEUTCH = "DE";
    /// <summary>
    /// Serves both as the tag property name for the main server and as the DataPropertyName of the
    /// grid's server column.
    /// </summary>
    private const string REQUEST_SERVER = "RequestServer";
    /// <summary>
    /// Value stored in the request server texts when a row's VYPNUTO item is chosen. Only the
    /// display text is localized.
    /// </summary>
    private const string DISABLED = "disabled";
    /// <summary>
    /// LoadSettings and its helpers load or create these objects and the tag. The event handlers
    /// then edit them in memory until SaveSettings persists them.
    /// </summary>
    private Quaretix.ValleTra.LayoutModule.UserText userText;
    private Quaretix.ValleTra.LayoutModule.UserText requestServer;
    private Quaretix.ValleTra.LayoutModule.UserText heurekaId;
    private Quaretix.ValleTra.LayoutModule.LayoutModule layoutModule = null;
    private Quaretix.ValleTra.LayoutModule.TagGroups tagGroups = null;
    private Quaretix.ValleTra.LayoutModule.Tag tag = null;
    /// <summary>
    /// Cleared while LoadSettings fills the controls. The change handlers then only update colours
    /// and enabled states, instead of writing loaded values back and enabling Save.
    /// </summary>
    private bool eventsEnabled = true;

    #endregion

    #region "Methods"

    /// <summary>
    /// Nacte nastaveni
    /// </summary>
    private bool LoadSettings()
    {
      // Handler write-back stays suppressed for the whole load. The finally block restores it even
      // when loading fails.
      this.eventsEnabled = false;

      try
      {
        //nacitani dat
        try
        {
          // A lookup that throws is treated the same as a missing group.
          this.tagGroups = layoutModule.GetTagGroups(HEUREKA_TAGGROUP);
        }
        catch { }
        // On first use the group is created as built-in. It is saved together with the new tag
        // below, not here.
        if (tagGroups == null)
        {
          tagGroups = layoutModule.CreateTagGroup();
          tagGroups.ISObject.ExternalID = HEUREKA_TAGGROUP;
          tagGroups.Name = HEUREKA_TAGGROUP;
          tagGroups.Description = HEUREKA_TAGGROUP;
          tagGroups.ISObject.AssignAsBultIn();
        }

        try
        {
          tag = tagGroups.Tags.FindTag(HEUREKA_TAG);
        }
        catch { }
        // A missing tag is created with five typed properties: Enabled, ID, RequestServer,
        // OrderInfo and AskCustomer. The whole group is then saved at once, so a fresh store has
        // the full property set before any value is read.
        if (tag == null)
        {
          tag = new Tag(InstanceInfo.Infrastructure.BusinessCore);
          tag.TagGroups = tagGroups;
          tag.Name = HEUREKA_TAG;
          tag.Description = HEUREKA_TAG;
          tag.TagGroups.Tags.Add(tag);

          Quaretix.ValleTra.LayoutModule.TagProperties tp = new TagProperties(InstanceInfo.Infrastructure.BusinessCore);
          tp.Name = "Enabled";
          tp.TagItem = tag;
          tp.strType = "System.Boolean";
          tp.TextID = "Enabled";
          tp.Description = "Povolit Heureka";
          tag.TagProperties.Add(tp);

          tp = new TagProperties(InstanceInfo.Infrastructure.BusinessCore);
          tp.TagItem = tag;
          tp.Name = "ID";
          tp.strType = "System.String";
          tp.TextID = "ID";
          tp.Description = "Shop ID";
          tag.TagProperties.Add(tp);

          tp = new TagProperties(InstanceInfo.Infrastructure.BusinessCore);
          tp.TagItem = tag;
          tp.Name = REQUEST_SERVER;
          tp.strType = "System.String";
          tp.TextID = REQUEST_SERVER;
          tp.Description = "Server, na který bude přesměrován zákazník.";
          tag.TagProperties.Add(tp);

          tp = new TagProperties(InstanceInfo.Infrastructure.BusinessCore);
          tp.TagItem = tag;
          tp.Name = "OrderInfo";
          tp.strType = "System.Boolean";
          tp.TextID = "OrderInfo";
          tp.Description = "Povolit sledování obsahu objednávek.";
          tag.TagProperties.Add(tp);

          tp = new TagProperties(InstanceInfo.Infrastructure.BusinessCore);
          tp.TagItem = tag;
          tp.Name = "AskCustomer";
          tp.strType = "System.Boolean";
          tp.TextID = "AskCustomer";
          tp.Description = "Vyžadovat souhlas zákazníka se zařazením do průzkumu.";
          tag.TagProperties.Add(tp);

          tagGroups.Save();
        }

        //nacitani dat do gui z tagu
        object val = tag.GetTagValue("Enabled");
        // Each value falls back to a default when it is absent or has the wrong type. Setting
        // Checked raises CheckedChanged only on a real change, and with events off that only
        // toggles the dependent panel or text box.
        if (val != null && val is bool)
          chbHeurekaEnabled.Checked = (bool)val;
        else
          chbHeurekaEnabled.Checked = false;

        val = tag.GetTagValue("ID");
        if (val != null && val is string)
          avleHeurekaMainId.Text = (string)val;
        else
          avleHeurekaMainId.Text = string.Empty;

        // An empty or missing server leaves the selection alone and paints the combo salmon as a
        // warning. A non-empty server is assigned as the selected item, and the resulting
        // SelectedIndexChanged, with events off, only recolours the combo.
        val = tag.GetTagValue(REQUEST_SERVER);
        if (val != null && val is string)
        {
          string selectedCarrier = (string)val;

          if (string.IsNullOrEmpty(selectedCarrier))
            cbMainHeurekaServer.BackColor = Color.LightSalmon;
          else
            cbMainHeurekaServer.SelectedItem = selectedCarrier;
        }
        else
          cbMainHeurekaServer.BackColor = Color.LightSalmon;

        // Unlike the other flags, OrderInfo defaults to checked when no stored value exists.
        val = tag.GetTagValue("OrderInfo");
        if (val != null && val is bool)
          chbHeurekaOrderInfo.Checked = (bool)val;
        else
          chbHeurekaOrderInfo.Checked = true;

        val = tag.GetTagValue("AskCustomer");
        if (val != null && val is bool)
          chbHeurekaAskCustomer.Checked = (bool)val;
        else
          chbHeurekaAskCustomer.Checked = false;

        // The three user texts must be resolved before LoadLanguages, which reads heurekaId and
        // requestServer to fill the grid.
        GetUserText();
        GetUserTextHeurekaRequestServer();
        GetUserTextHeurekaId();
        LoadLanguages();
      }
      catch (Exception ex)
      {
        Quaretix.ValleTra.Designer.Codebooks.ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
      finally
      {
        this.eventsEnabled = true;
      }

      // Always true: failures above are logged, not reported to the caller.
      return true;
    }

    /// <summary>
    /// Nacte texty pro zpravu zakaznikovi.
    /// </summary>
    private void GetUserText()
    {
      try
      {
        try
        {
          // A lookup that throws is treated as not found.
          userText = layoutModule.GetUserText(HEUREKA_TEXT);
        }
        catch { }
        // On first use the text is created with the four default language texts, marked built-in
        // and saved. It is then added to the text group named by HEUREKA_TEXTGROUP. If building
        // that group from its name throws, a new built-in group is created in its place.
        if (userText == null)
        {
          userText = layoutModule.CreateUserText();
          userText.ISObject.ExternalID = HEUREKA_TEXT;
          userText.UserTextIdentifier = HEUREKA_TEXT;
          userText.DefaultTextCS = HEUREKA_DEFTEXTCS;
          userText.DefaultTextEN = HEUREKA_DEFTEXTEN;
          userText.DefaultTextSK = HEUREKA_DEFTEXTSK;
          userText.DefaultTextDE = HEUREKA_DEFTEXTDE;
          userText.ISObject.AssignAsBultIn();
          userText.Save();

          Quaretix.ValleTra.LayoutModule.TextGroup textGroup = null;
          try
          {
            textGroup = new Quaretix.ValleTra.LayoutModule.TextGroup(InstanceInfo.Infrastructure.BusinessCore, HEUREKA_TEXTGROUP, 1, true);
          }
          catch { }
          if (textGroup == null)
          {
            textGroup = new Quaretix.ValleTra.LayoutModule.TextGroup(InstanceInfo.Infrastructure.BusinessCore);
            textGroup.ISObject.ExternalID = HEUREKA_TEXTGROUP;
            textGroup.ISObject.TextID = HEUREKA_TEXTGROUP;
            textGroup.ISObject.AssignAsBultIn();
          }
          textGroup.Add(userText);
          textGroup.Save();

          // Both branches show TextValue. During LoadSettings events are off, so this assignment
          // does not write back into userText.
          tbHeurekaQuestionForCustomer.Text = userText.TextValue;
        }
        else
        {
          tbHeurekaQuestionForCustomer.Text = userText.TextValue;
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Ziska nebo vytvori text s id heureki.
    /// Pokud jiz existuje, nic se neprovede.
    /// </summary>
    private void GetUserTextHeurekaId()
    {
      try
      {
        try
        {
          heurekaId = layoutModule.GetUserText(HEUREKA_ID);
        }
        catch { }

        // Created with empty defaults in all four languages. LoadLanguages shows an empty value as
        // the bracketed 3656 placeholder.
        if (heurekaId == null)
        {
          heurekaId = layoutModule.CreateUserText();
          heurekaId.ISObject.ExternalID = HEUREKA_ID;
          heurekaId.UserTextIdentifier = HEUREKA_ID;
          heurekaId.DefaultTextCS = string.Empty;
          heurekaId.DefaultTextEN = string.Empty;
          heurekaId.DefaultTextSK = string.Empty;
          heurekaId.DefaultTextDE = string.Empty;
          heurekaId.ISObject.AssignAsBultIn();
          heurekaId.Save();
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Ziska nebo vytvori text s requestserverem heureki.
    /// Pokud jiz existuje, nic se neprovede.
    /// </summary>
    private void GetUserTextHeurekaRequestServer()
    {
      try
      {
        try
        {
          requestServer = layoutModule.GetUserText(HEUREKA_REQUEST_SERVER);
        }
        catch { }

        // Created with empty defaults in all four languages. LoadLanguages shows an empty value as
        // the bracketed 3670 placeholder.
        if (requestServer == null)
        {
          requestServer = layoutModule.CreateUserText();
          requestServer.ISObject.ExternalID = HEUREKA_REQUEST_SERVER;
          requestServer.UserTextIdentifier = HEUREKA_REQUEST_SERVER;
          requestServer.DefaultTextCS = string.Empty;
          requestServer.DefaultTextEN = string.Empty;
          requestServer.DefaultTextSK = string.Empty;
          requestServer.DefaultTextDE = string.Empty;
          requestServer.ISObject.AssignAsBultIn();
          requestServer.Save();
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary> 
    /// Nacte jazykove texty pro kazdy jazyk do DataGridView.
    /// </summary>
    private void LoadLanguages()
    {
      try
      {
        // VYPNUTO must be set before the rows are built, because both the load mapping below and
        // CellEndEdit compare against it.
        this.VYPNUTO = InstanceInfo.Infrastructure.LanguageManager.GetString(3661);

        Quaretix.ValleTra.BusinessLayer.LanguageCollection languages = InstanceInfo.Infrastructure.BusinessCore.GetLanguages();
        ProfileLanguageCollection plCol = ((Quaretix.ValleTra.LayoutModule.Profile)InstanceInfo.Infrastructure.BusinessCore.ActiveProfile).ProfileLanguages;

        // Columns are rebuilt on every load, and the handlers depend on their positions. Column 0
        // is the hidden language UniqueID used as the key, 1 is the read-only name, 2 is the
        // server combo and 3 is the ID text.
        dgvHeureka.Columns.Clear();
        dgvHeureka.Columns.Add("UniqueId", InstanceInfo.Infrastructure.LanguageManager.GetString(3655));
        dgvHeureka.Columns.Add("Language", InstanceInfo.Infrastructure.LanguageManager.GetString(2098));
        DataGridViewComboBoxColumn cmb = new DataGridViewComboBoxColumn();
        cmb.DataPropertyName = REQUEST_SERVER;
        cmb.HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(2292);
        // Choices offered: the two server names, the VYPNUTO text, and the bracketed 3670
        // placeholder that stands for an empty stored value.
        cmb.Items.AddRange("heureka.cz", "heureka.sk", InstanceInfo.Infrastructure.LanguageManager.GetString(3661), "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")");
        cmb.DisplayMember = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
        dgvHeureka.Columns.Add(cmb);
        dgvHeureka.Columns.Add("HeurekaId", InstanceInfo.Infrastructure.LanguageManager.GetString(3658));
        dgvHeureka.Columns[0].Visible = false;
        dgvHeureka.Columns[0].ReadOnly = true;
        dgvHeureka.Columns[1].ReadOnly = true;
        dgvHeureka.Columns[1].Width = 200;
        dgvHeureka.Columns[2].Width = 200;
        dgvHeureka.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        dgvHeureka.Columns[3].MinimumWidth = 200;

        // Fallback in case the helpers failed during LoadSettings, since the loop below
        // dereferences both texts.
        if (heurekaId == null)
          GetUserTextHeurekaId();

        if (requestServer == null)
          GetUserTextHeurekaRequestServer();

        // Each language becomes one row. For example, a DefaultTextSK server of "disabled" shows
        // as VYPNUTO, an empty one shows as the 3670 placeholder, and an empty SK ID shows as the
        // 3656 placeholder.
        foreach (Quaretix.ValleTra.BusinessLayer.Language lang in languages)
        {
          int i = -1;
          string heurekaRequestServer = string.Empty;
          string textForHeureka = string.Empty;

          //fallback nastaveni
          switch (lang.UniqueID)
          {
            case CZECH:
              heurekaRequestServer = string.Empty;
              textForHeureka = string.Empty;
              if (string.IsNullOrEmpty(heurekaId.DefaultTextCS))
              {
                textForHeureka = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
              }
              else
              {
                textForHeureka = heurekaId.DefaultTextCS;
              }

              if (string.IsNullOrEmpty(requestServer.DefaultTextCS))
              {
                heurekaRequestServer = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
              }
              else
              {
                heurekaRequestServer = (requestServer.DefaultTextCS == DISABLED) ? VYPNUTO : requestServer.DefaultTextCS;
              }
              i = dgvHeureka.Rows.Add(lang.UniqueID, lang.Name + " (" + lang.UniqueID + ")", heurekaRequestServer, textForHeureka);

              // Rows for languages missing from the active profile's language list are painted in
              // the Control colour. Their cells stay editable.
              if (plCol.FindBylanguage(lang.IDLanguage) == null)
                dgvHeureka.Rows[i].DefaultCellStyle.BackColor = Color.FromName("Control");
              break;

            case SLOVAK:
              textForHeureka = string.Empty;
              if (string.IsNullOrEmpty(heurekaId.DefaultTextSK))
              {
                textForHeureka = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
              }
              else
              {
                textForHeureka = heurekaId.DefaultTextSK;
              }

              heurekaRequestServer = string.Empty;
              if (string.IsNullOrEmpty(requestServer.DefaultTextSK))
              {
                heurekaRequestServer = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
              }
              else
              {
                heurekaRequestServer = (requestServer.DefaultTextSK == DISABLED) ? VYPNUTO : requestServer.DefaultTextSK;
              }
              i = dgvHeureka.Rows.Add(lang.UniqueID, lang.Name + " (" + lang.UniqueID + ")", heurekaRequestServer, textForHeureka);

              if (plCol.FindBylanguage(lang.IDLanguage) == null)
                dgvHeureka.Rows[i].DefaultCellStyle.BackColor = Color.FromName("Control");
              break;

            case ENGLISH:
              textForHeureka = string.Empty;
              if (string.IsNullOrEmpty(heurekaId.DefaultTextEN))
              {
                textForHeureka = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
              }
              else
              {
                textForHeureka = heurekaId.DefaultTextEN;
              }

              heurekaRequestServer = string.Empty;
              if (string.IsNullOrEmpty(requestServer.DefaultTextEN))
              {
                heurekaRequestServer = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
              }
              else
              {
                heurekaRequestServer = (requestServer.DefaultTextEN == DISABLED) ? VYPNUTO : requestServer.DefaultTextEN;
              }

              i = dgvHeureka.Rows.Add(lang.UniqueID, lang.Name + " (" + lang.UniqueID + ")", heurekaRequestServer, textForHeureka);

              if (plCol.FindBylanguage(lang.IDLanguage) == null)
                dgvHeureka.Rows[i].DefaultCellStyle.BackColor = Color.FromName("Control");
              break;

            case DEUTCH:
              textForHeureka = string.Empty;
              if (string.IsNullOrEmpty(heurekaId.DefaultTextDE))
              {
                textForHeureka = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
              }
              else
              {
                textForHeureka = heurekaId.DefaultTextDE;
              }

              heurekaRequestServer = string.Empty;
              if (string.IsNullOrEmpty(requestServer.DefaultTextDE))
              {
                heurekaRequestServer = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
              }
              else
              {
                heurekaRequestServer = (requestServer.DefaultTextDE == DISABLED) ? VYPNUTO : requestServer.DefaultTextDE;
              }

              i = dgvHeureka.Rows.Add(lang.UniqueID, lang.Name + " (" + lang.UniqueID + ")", heurekaRequestServer, textForHeureka);

              if (plCol.FindBylanguage(lang.IDLanguage) == null)
                dgvHeureka.Rows[i].DefaultCellStyle.BackColor = Color.FromName("Control");
              break;

            // Any other language reads the active profile's text for that language from each user
            // text. A missing text or an empty one shows the same placeholders as above.
            default:
              heurekaRequestServer = string.Empty;
              textForHeureka = string.Empty;

              Quaretix.ValleTra.LayoutModule.UserLanguageText text = heurekaId.AllUserLanguageTexts.GetByProfileAndLang((Quaretix.ValleTra.LayoutModule.Profile)InstanceInfo.Infrastructure.BusinessCore.ActiveProfile, lang);
              if (text == null || string.IsNullOrEmpty(text.Text))
              {
                textForHeureka = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
              }
              else
              {
                textForHeureka = text.Text;
              }

              Quaretix.ValleTra.LayoutModule.UserLanguageText request = requestServer.AllUserLanguageTexts.GetByProfileAndLang((Quaretix.ValleTra.LayoutModule.Profile)InstanceInfo.Infrastructure.BusinessCore.ActiveProfile, lang);
              if (request == null || string.IsNullOrEmpty(request.Text))
              {
                heurekaRequestServer = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
              }
              else
              {
                heurekaRequestServer = (request.Text == DISABLED) ? VYPNUTO : request.Text;
              }

              i = dgvHeureka.Rows.Add(lang.UniqueID, lang.Name + " (" + lang.UniqueID + ")", heurekaRequestServer, textForHeureka);

              if(plCol.FindBylanguage(lang.IDLanguage) == null)
                dgvHeureka.Rows[i].DefaultCellStyle.BackColor = Color.FromName("Control");
              break;
          }
        }

        // Makes the headers bold, based on the header font if one is set and on the grid font
        // otherwise.
        if (this.dgvHeureka.ColumnHeadersDefaultCellStyle.Font == null)
          this.dgvHeureka.ColumnHeadersDefaultCellStyle.Font = new Font(this.dgvHeureka.Font, FontStyle.Bold);
        else
          this.dgvHeureka.ColumnHeadersDefaultCellStyle.Font = new Font(this.dgvHeureka.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Uprava ovladacich prvku podle nastaveni LanguageManageru
    /// </summary>
    private void UpdateGui()
    {
      try
      {
        lblMainHeurekaServer.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3659);
        // Items are appended, so running UpdateGui a second time would list each server twice. It
        // runs once, from the constructor.
        cbMainHeurekaServer.Items.AddRange(REQUEST_SERVERS);
        avleHeurekaMainId.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(3660);

        lblTabDesc.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3524);
        tpMain.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3524);

        this.chbHeurekaEnabled.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3525);
        chbHeurekaAskCustomer.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3526);
        chbHeurekaOrderInfo.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3527);

        // One localized string serves as both the button caption and its tooltip.
        btnSaveChanges.Text = btnSaveChanges.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(3125);
        pbImage.Image = Resources.heureka_32x32;
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Publicka metoda, ktera ulozi nastaveni.
    /// </summary>
    public bool SaveSettings()
    {
      try
      {
        // The Save button's enabled state is the dirty flag. When nothing is pending, nothing is
        // saved and false is returned.
        if (btnSaveChanges.Enabled == true)
        {
          // With the enable box checked, a blank main ID or server blocks the save. A warning is
          // shown and focus moves to the ID field.
          if (CheckData() == false)
          {
            StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(3524), InstanceInfo.Infrastructure.LanguageManager.GetString(3528), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            this.avleHeurekaMainId.Focus();
            return false;
          }

          // All four objects are saved with Save(true), whether or not each one changed.
          this.tagGroups.Save(true);
          this.userText.Save(true);
          this.requestServer.Save(true);
          this.heurekaId.Save(true);

          DataExchangeStrip des = (DataExchangeStrip)this.toolStrip1.Items[1];
          // Disabling the button marks the state clean again.
          this.btnSaveChanges.Enabled = false;
          return true;
        }
      }
      catch (System.Exception ex)
      {
        Quaretix.ValleTra.Designer.Codebooks.ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }

      // Reached after a logged exception, and when nothing was pending.
      return false;
    }

    /// <summary>
    /// privatni metoda, ktera zkontroluje obsah a spravnost formularu v GUI.
    /// </summary>
    private bool CheckData()
    {
      // Runs only when the enable box is checked. Whitespace counts as blank, so an ID of "  "
      // fails. The combo's Text is tested, so typed text passes even when no list item is
      // selected.
      if (this.chbHeurekaEnabled.Checked)
      {
        if (string.IsNullOrEmpty(avleHeurekaMainId.Text.Trim())
          || string.IsNullOrEmpty(cbMainHeurekaServer.Text.Trim()))
          return false;
        else
          return true;
      }
      else
        return true;
    }

    /// <summary>
    /// Metoda se vola, pokud se zmenila globalni locale (globalni vyber jazyka)
    /// </summary>
    internal void ChangeLanguage()
    {
      try
      {
        // Re-reads the message text and shows its TextValue. eventsEnabled stays true here, so a
        // text that differs also runs the TextChanged handler, which writes the trimmed text back
        // and enables Save.
        userText = layoutModule.GetUserText(HEUREKA_TEXT);
        tbHeurekaQuestionForCustomer.Text = userText.TextValue;
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Aktualizuje text podle standardu.
    /// </summary>
    /// <param name="defaultText">texty v en a cs</param>
    private string UpdateText(string defaultText, string newValue)
    {
      // Returns the value to store and enables Save whenever it differs from the current one.
      // ("heureka.cz", "heureka.sk") enables Save and returns "heureka.sk". ("x", "x") returns "x"
      // and leaves Save alone. ("x", "") enables Save and returns the bracketed 3656 placeholder.
      // On an exception it logs and returns an empty string.
      try
      {
        //nezmenilo se nic
        if (defaultText == newValue)
          return defaultText;

        if (string.IsNullOrEmpty(newValue))
        {
          btnSaveChanges.Enabled = true;
          newValue = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
        }
        else
        {
          btnSaveChanges.Enabled = true;
        }

        return newValue;
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure, "UpdateText failed");
        return string.Empty;
      }
    }

    /// <summary>
    /// Like UpdateText for the shop ID, but the placeholder is kept as an empty value.
    /// </summary>
    private string UpdateIdText(string defaultText, string newValue)
    {
      // This method never returns the placeholder, because it maps the placeholder to empty on the
      // way in and on the way out. Example: stored "abc", cell cleared to "", so UpdateText
      // enables Save and returns the placeholder, and empty is stored. When the handler writes the
      // placeholder into the cell and the CellValidated pass runs again, it becomes "" once more,
      // equals the stored "", and nothing changes.
      string placeholder = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
      if (newValue == placeholder)
        newValue = string.Empty;
      // A null stored text is compared as empty, so a null default and an empty cell count as
      // unchanged.
      string update = UpdateText(defaultText ?? string.Empty, newValue);
      return (update == placeholder) ? string.Empty : update;
    }

    #endregion

    #region "Events Managment"

    private void BeforeAction(object Sender, EventArgs e)
    {
      try
      {
        // Flushes pending edits before the strip acts. A failed validation only shows the warning,
        // and this handler does not stop the strip's action.
        this.SaveSettings();
      }
      catch (System.Exception ex)
      {
        Quaretix.ValleTra.Designer.Codebooks.ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// click akce na button ulozeni
    /// </summary>
    private void btnSaveChanges_Click(object sender, EventArgs e)
    {
      try
      {
        // SaveSettings already disables the button on success, so this mainly routes the click
        // through validation and saving.
        if (SaveSettings())
          btnSaveChanges.Enabled = false;
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// chentBox povoleni posilani dat do heureka.cz
    /// </summary>
    private void chbHeurekaEnabled_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        // The settings panel follows the box even while loading, so a loaded false disables every
        // nested setting control. Only the tag write and enabling Save wait for eventsEnabled.
        pnlHeurekaSettings.Enabled = chbHeurekaEnabled.Checked;

        if (this.eventsEnabled)
        {
          tag.SetTagValue("Enabled", chbHeurekaEnabled.Checked);
          btnSaveChanges.Enabled = true;
        }
      }
      catch (System.Exception ex)
      {
        Quaretix.ValleTra.Designer.Codebooks.ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// textbox obchodniho ID
    /// </summary>
    private void avleHeurekaShopID_TextChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.eventsEnabled)
        {
          tag.SetTagValue("ID", avleHeurekaMainId.Text.Trim());
          btnSaveChanges.Enabled = true;
        }

        //musi mit 32 znaku
        if (avleHeurekaMainId.Text.Length == 32)
        {
          avleHeurekaMainId.BackColor = Color.LightGreen;
        }
        else
        {
          avleHeurekaMainId.BackColor = Color.Salmon;
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Checbox nastaveni ci se bude v EshopDesigneru nastavovat prizdkum heureka
    /// </summary>
    private void chbHeurekaAskCustomer_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        // The message box is usable only while the ask-customer box is checked. This also runs
        // during loading.
        tbHeurekaQuestionForCustomer.Enabled = chbHeurekaAskCustomer.Checked;

        if (this.eventsEnabled)
        {
          tag.SetTagValue("AskCustomer", chbHeurekaAskCustomer.Checked);
          btnSaveChanges.Enabled = true;
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Checbox nastaveni zda se budou posilat detaily o objednavce
    /// </summary>
    private void chbHeurekaOrderInfo_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.eventsEnabled)
        {
          // Writes the flag into the in-memory tag. It reaches storage only through SaveSettings.
          tag.SetTagValue("OrderInfo", chbHeurekaOrderInfo.Checked);
          btnSaveChanges.Enabled = true;
        }

      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// textBox zpravy pro zakaznika
    /// </summary>
    private void tbHeurekaQuestionForCustomer_TextChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.eventsEnabled)
        {
          // The trimmed text is stored, so leading or trailing spaces stay in the box but are not
          // saved.
          this.userText.TextValue = tbHeurekaQuestionForCustomer.Text.Trim();
          btnSaveChanges.Enabled = true;
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Metoda ktera nacte data z properties a nastavi je do gui. Volana pri zmene viditelnosti komponenty
    /// </summary>
    private void ModuleControl_VisibleChanged(object sender, EventArgs e)
    {
      try
      {
        // Each time the control becomes visible, the settings are reread from the layout module
        // and the grid is rebuilt, replacing whatever the controls showed. The finally block
        // resets the wait cursor.
        if ((sender as ModuleControl).Visible)
        {
          Cursor.Current = Cursors.WaitCursor;
          LoadSettings();
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Zapina btnSave
    /// </summary>
    private void dgvHeureka_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
      try
      {
        // Save is enabled as soon as a cell enters edit mode, even if the edit ends with the same
        // value.
        if (this.eventsEnabled)
        {
          btnSaveChanges.Enabled = true;
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// po editaci bunky
    /// </summary>
    private void dgvHeureka_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        // This handler is wired to both CellEndEdit and CellValidated, so it can run twice for one
        // edit. The second run sees whatever value the first run left in the cell.
        if (this.eventsEnabled)
        {
          string languageUniqueId = string.Empty;
          string newValue = string.Empty;
          //nove hodnota requestServeru
          if (e.ColumnIndex == 2)
          {
            // A null cell value is read as an empty string.
            newValue = dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null ? string.Empty : dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

            // The localized VYPNUTO item is stored as the DISABLED marker. For example, picking it
            // in the SK row stores "disabled" in DefaultTextSK.
            newValue = (newValue == this.VYPNUTO) ? DISABLED : newValue;
            // Column 0 holds the language UniqueID, which decides where the value is stored.
            languageUniqueId = dgvHeureka.Rows[e.RowIndex].Cells[0].Value.ToString();

            if (requestServer == null)
              GetUserTextHeurekaRequestServer();

            string update = string.Empty;
            switch (languageUniqueId)
            {
              case CZECH:
                update = UpdateText(requestServer.DefaultTextCS, newValue);
                // Picking the bracketed 3670 item stores an empty text, so the next load shows the
                // placeholder again.
                requestServer.DefaultTextCS = (update == "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")") ? string.Empty : update;

                // An empty cell is refilled with the placeholder for display.
                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
                break;

              case SLOVAK:
                update = UpdateText(requestServer.DefaultTextSK, newValue);
                requestServer.DefaultTextSK = (update == "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")") ? string.Empty : update;

                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
                break;

              case ENGLISH:
                update = UpdateText(requestServer.DefaultTextEN, newValue);
                requestServer.DefaultTextEN = (update == "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")") ? string.Empty : update;

                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
                break;

              case DEUTCH:
                update = UpdateText(requestServer.DefaultTextDE, newValue);
                requestServer.DefaultTextDE = (update == "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")") ? string.Empty : update;

                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3670) + ")";
                break;

              default:
                // Any other language: for the language whose UniqueID matches, AddLanguageText
                // gets a text tied to the active profile. That text is flagged UseUserText and
                // receives the value through UpdateText.
                Quaretix.ValleTra.BusinessLayer.LanguageCollection languages = InstanceInfo.Infrastructure.BusinessCore.GetLanguages();
                foreach (Quaretix.ValleTra.BusinessLayer.Language lang in languages)
                {
                  if (lang.UniqueID == languageUniqueId)
                  {
                    Quaretix.ValleTra.LayoutModule.UserLanguageText text = requestServer.AddLanguageText(lang, (Quaretix.ValleTra.LayoutModule.Profile)InstanceInfo.Infrastructure.BusinessCore.ActiveProfile);
                    if (text != null)
                    {
                      text.UseUserText = true;
                      text.Text = UpdateText(text.Text, newValue);
                    }
                  }
                }
                break;
            }
          }

          //nova hodnota id heureky
          if (e.ColumnIndex == 3)
          {
            // ID column: same lookup by language UniqueID. Values go through UpdateIdText, so the
            // bracketed 3656 placeholder is stored as empty.
            newValue = dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null ? string.Empty : dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            languageUniqueId = dgvHeureka.Rows[e.RowIndex].Cells[0].Value.ToString();

            if (heurekaId == null)
              GetUserTextHeurekaId();

            switch (languageUniqueId)
            {
              case CZECH:
                heurekaId.DefaultTextCS = UpdateIdText(heurekaId.DefaultTextCS, newValue);

                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
                break;

              case SLOVAK:
                heurekaId.DefaultTextSK = UpdateIdText(heurekaId.DefaultTextSK, newValue);

                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
                break;

              case ENGLISH:
                heurekaId.DefaultTextEN = UpdateIdText(heurekaId.DefaultTextEN, newValue);

                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
                break;

              case DEUTCH:
                heurekaId.DefaultTextDE = UpdateIdText(heurekaId.DefaultTextDE, newValue);

                if (string.IsNullOrEmpty(newValue))
                  dgvHeureka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "(" + InstanceInfo.Infrastructure.LanguageManager.GetString(3656) + ")";
                break;

              default:
                Quaretix.ValleTra.BusinessLayer.LanguageCollection languages = InstanceInfo.Infrastructure.BusinessCore.GetLanguages();
                foreach (Quaretix.ValleTra.BusinessLayer.Language lang in languages)
                {
                  if (lang.UniqueID == languageUniqueId)
                  {
                    // Any other language gets a text tied to the active profile, flagged
                    // UseUserText, holding the normalised ID.
                    Quaretix.ValleTra.LayoutModule.UserLanguageText text = heurekaId.AddLanguageText(lang, (Quaretix.ValleTra.LayoutModule.Profile)InstanceInfo.Infrastructure.BusinessCore.ActiveProfile);
                    if (text != null)
                    {
                      text.UseUserText = true;
                      text.Text = UpdateIdText(text.Text, newValue);
                    }
                  }
                }
                break;
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// combobox main heureka server
    /// </summary>
    private void cbMainHeurekaServer_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.eventsEnabled)
        {
          // The selected list item, not the typed text, is what goes into the tag.
          tag.SetTagValue(REQUEST_SERVER, cbMainHeurekaServer.SelectedItem.ToString());
          btnSaveChanges.Enabled = true;
        }

        // White when an item is selected, salmon when none is.
        if (cbMainHeurekaServer.SelectedIndex > -1)
          cbMainHeurekaServer.BackColor = Color.White;
        else
          cbMainHeurekaServer.BackColor = Color.LightSalmon;
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }

    }

    /// <summary>
    /// Typing only marks the form dirty and recolours the combo. It does not write the tag, so the
    /// stored server changes only through a list selection.
    /// </summary>
    private void cbMainHeurekaServer_TextChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.eventsEnabled)
        {
          btnSaveChanges.Enabled = true;
        }

        if (!string.IsNullOrEmpty(cbMainHeurekaServer.Text))
          cbMainHeurekaServer.BackColor = Color.White;
        else
          cbMainHeurekaServer.BackColor = Color.LightSalmon;
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Stores the ID as typed, without trimming, while CheckData judges it trimmed. Colour feedback
    /// happens only with events on, so a loaded ID does not recolour the field.
    /// </summary>
    private void avleHeurekaMainId_TextChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.eventsEnabled)
        {
          tag.SetTagValue("ID", avleHeurekaMainId.Text);
          btnSaveChanges.Enabled = true;

          if (!string.IsNullOrEmpty(avleHeurekaMainId.Text))
            avleHeurekaMainId.BackColor = Color.White;
          else
            avleHeurekaMainId.BackColor = Color.LightSalmon;
        }
      }
      catch (System.Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    #endregion
  }
}
