/*
 * Runs the start page of a first-run wizard, where the user enters a shop name, a recipient and a
 * sender e-mail address, and can open the profile language dialog. The Load handler reads every
 * value from the layout module, the first profile and the shop-name user text, and ValidAndSave
 * validates the three inputs before writing them back to those same objects. A per-machine,
 * per-user flag in SQL configuration stores the "don't show again" choice. The enableEvents field
 * stops that flag from being rewritten while Load fills in the checkbox.
 */
using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.LayoutModule;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.GUI.Components;
using System.Text.RegularExpressions;
using Quaretix.ValleTra.Designer.Modules.LayoutModule;

namespace Quaretix.ValleTra.Designer.Modules.WizardModule
{
    public partial class WizardPageStart : UserControl, IWizardPage
    {
        /// <summary>
        /// Filled by the Load handler and refreshed by the language button; this page only ever
        /// reads or saves index 0 as the edited profile.
        /// </summary>
        ProfileCollection profiles = null;
        Quaretix.ValleTra.LayoutModule.LayoutModule layoutModule = null;
          UserText shopText = null;
          /// <summary>
          /// Cleared while Load fills the controls, so that setting the checkbox from stored
          /// configuration does not write the same value straight back.
          /// </summary>
          bool enableEvents = true;
          private const string EmailPattern =
                               "^[a-zA-Z][\\w\\.-]*@[a-zA-Z0-9][\\w\\.-]*\\.[a-zA-Z][a-zA-Z\\.]*[a-zA-Z]$";
        internal const string CONFIG_SECTION_NAME = "Modules.WizardModule.FirstRunWizard";
        /// <summary>
        /// Formatted with the machine name and user name, for example
        /// "DontShowFirstRunWizardAgain.PC01.user", so each user on each computer keeps a separate
        /// choice.
        /// </summary>
        internal const string SHOW_WIZARD_COMPUTER_USER_KEY = "DontShowFirstRunWizardAgain.{0}.{1}";

        public WizardPageStart()
        {
            InitializeComponent();
        }

        private DefaultWizard _wizard;

        #region IWizardPage Members
        public static string Key
        {
            get { return "WizardPageStart"; }
        }
        public string PageKey
        {
            get { return Key; }
        }

        public string PageCaption
        {
            get { return string.Empty; }
        }

        public string MainNextPageKey
        {
            get { return QuestionForServer.Key; }
        }

        /// <summary>
        /// Has no branches, so the wizard always goes on to the QuestionForServer page after this
        /// one.
        /// </summary>
        public string NextPageKey
        {
            get
            {
                    return MainNextPageKey;
            }
        }

        public DefaultWizard Wizard
        {
            get { return this._wizard; } 
            set { this._wizard = value; }
        }

        /// <summary>
        /// Returns true only when every check passes and every save completes; any exception is
        /// logged and gives false.
        /// </summary>
        public bool ValidAndSave()
        {
            try
            {
                // The && chain stops at the first failing field, so the user sees only one error
                // dialog at a time, checked in order: shop name, recipient, sender.
                if (CheckInput(this.tbShopName)
                    && ValidEmail(this.txMerchantReceiver)
                    && ValidEmail(this.txMerchantSender)
                    )
                {
                    (profiles[0] as Profile).Save(false);
                    InstanceInfo.Infrastructure.BusinessCore.ActiveProfile = profiles[0] as Profile;

                    // The shop name is stored as typed, but the two addresses below are trimmed
                    // before they are stored.
                    shopText.TextValue = this.tbShopName.Text;
                    shopText.Save();

		            // Writing goes through the EmailCommunication tag group and then saves the
		            // whole group, whereas Load reads the same MailBasic tag directly with GetTag.
		            TagGroups mailTagGroups = layoutModule.GetTagGroups().FindTagGroup("EmailCommunication");
		            Tag mailTag = mailTagGroups.Tags.FindTag("MailBasic");
		            mailTag.SetTagValue("RecipientAddress", this.txMerchantReceiver.Text.Trim());
		            mailTag.SetTagValue("SenderAddress", this.txMerchantSender.Text.Trim());
		            mailTagGroups.Save();

                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
                return false;
            }
        }

        public string HelpKeyword
        {
            get { return String.Empty; }
        }
        public void Shown()
        {
        }

        public bool CanClose
        {
            get { return true; }
        }

        public void WizardClosing(object sender, FormClosingEventArgs e)
        {
        }
        #endregion

        #region Event handlery
        private void WizardPageStart_Load(object sender, EventArgs e)
        {
            try
            {
	            // Stays false until every control is filled, so the checkbox assignment below does
	            // not trigger a configuration write.
	            enableEvents = false;
	            this.Dock = DockStyle.Fill;
	
	            if (InstanceInfo.Infrastructure != null 
                    && InstanceInfo.Infrastructure.SQLConfig != null)
	            {
                    // CONFIG_SECTION_NAME contains no placeholder, so the type name is ignored and
                    // this is the same section that cbDontShowAgain_CheckedChanged writes to.
                    string configSectionName = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
		            string computerUserKey = string.Format(SHOW_WIZARD_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                    // The stored value is applied only if it exists; otherwise the checkbox keeps
                    // its designer default, unchecked.
                    if (InstanceInfo.Infrastructure.SQLConfig.ValueExists(configSectionName, computerUserKey))
			            this.cbDontShowAgain.Checked = InstanceInfo.Infrastructure.SQLConfig.ReadBoolean(configSectionName, computerUserKey);
	            }
	
                this.tbShopName.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(CodebookKeyConstants.CB_Name);
	            this.lblShopNameInfo.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.WizardPageStart_LabelShopName);
	            this.lblDefaultLanguage.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.WizardPageStart_LabelDefaultLanguage);
	            this.lblEmails.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.WizardPageStart_LabelEmails);
                this.cbDontShowAgain.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.WizardPageStart_LabelDontShowAgain);
	
	            layoutModule = new Quaretix.ValleTra.LayoutModule.LayoutModule(InstanceInfo.Infrastructure.DbEngine, InstanceInfo.Infrastructure.LogObject, InstanceInfo.Infrastructure.CacheManager, InstanceInfo.Infrastructure.BusinessCore );
	            profiles = layoutModule.GetProfiles();
                // Created only on the first load, so a repeated Load reuses the same UserText
                // object that ValidAndSave later saves.
                if (shopText == null)
                    shopText = new UserText(InstanceInfo.Infrastructure.BusinessCore, "ShopName");
	            // Looks up the text for the currently active profile and language; if there is
	            // none, the field is left empty, which also keeps its salmon highlight.
	            UserLanguageText ult
		            = shopText.AllUserLanguageTexts.GetByProfileAndLang(InstanceInfo.Infrastructure.BusinessCore.ActiveProfile as Profile, InstanceInfo.Infrastructure.BusinessCore.ActiveLanguage );
	            if (ult !=null)
		            this.tbShopName.Text = ult.Text;
	            else
		            this.tbShopName.Text = String.Empty;                  
	
	            // The default language comes from the first profile, the same one that
	            // LoadProfileParams shows after the language dialog closes.
	            ProfileLanguage defaultLanguage = ((Profile)profiles[0]).ProfileLanguages.FindDefaultInProfile();
	            if (defaultLanguage != null)
		            this.leDefaultLanguage.Text = defaultLanguage.Language.Name;
	            else
		            this.leDefaultLanguage.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.DefaultLanguage);
	
	            // Setting these texts raises avle_TextChanged, which turns each filled field
	            // white.
	            this.txMerchantReceiver.Text = this.layoutModule.GetTag("MailBasic").GetTagValue("RecipientAddress").ToString();
	            this.txMerchantSender.Text = this.layoutModule.GetTag("MailBasic").GetTagValue("SenderAddress").ToString();
	
	            enableEvents = true;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Událost na stisknutí tlačítka pro nastavení jazyků profilu
        /// </summary>
        private void btnDefaultLanguage_Click(object sender, EventArgs e)
        {
            try
            {
                // Profiles are fetched again so that the dialog edits a fresh object; this also
                // replaces the field, so ValidAndSave later saves this refreshed profile.
                profiles = layoutModule.GetProfiles();

                using (ProfileSupportedLanguages psl = new ProfileSupportedLanguages())
                {
                    psl.Profile = (Profile)profiles[0];
                    psl.ShowDialog(this);
                }

                // Runs after the modal dialog closes, so the read-only language field shows the
                // default language as it is after the dialog.
                LoadProfileParams((Profile)profiles[0]);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
        private void cbDontShowAgain_CheckedChanged(object sender, System.EventArgs
e)
        {
            try
            {
                // Ignores changes made by Load, which clears this flag while it sets the checkbox
                // from stored configuration.
                if (enableEvents)
                {
                    if (InstanceInfo.Infrastructure != null && 
                        InstanceInfo.Infrastructure.SQLConfig != null)
                    {
                        string computerUserKey = string.Format(SHOW_WIZARD_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                        InstanceInfo.Infrastructure.SQLConfig.WriteValue(CONFIG_SECTION_NAME, computerUserKey, this.cbDontShowAgain.Checked);
                        // Changes are applied immediately, so the choice is kept even if the
                        // wizard is cancelled afterwards.
                        InstanceInfo.Infrastructure.SQLConfig.ApplyChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
        #endregion

        /// <summary>
        /// Načte hlavní jazyk profilu.
        /// </summary>
        private void LoadProfileParams(Profile profile)
        {
            try
            {
                // Uses the same rule as the Load handler: the default language name if one exists,
                // otherwise the localized "default language" text.
                ProfileLanguage defaultLanguage = profile.ProfileLanguages.FindDefaultInProfile();

                if (defaultLanguage != null)
                    this.leDefaultLanguage.Text = defaultLanguage.Language.Name;
                else
                    this.leDefaultLanguage.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.DefaultLanguage);

            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
        /// <summary>
        /// Checks emptiness first via CheckInput, then the trimmed text against EmailPattern. A bad
        /// format shows the same "must be filled" message, naming the field's label, and selects
        /// the text so it can be retyped.
        /// </summary>
        private bool ValidEmail(AVLabeledEdit edit)
        {
            if (CheckInput(edit))
            {
                if (!Regex.IsMatch(edit.Text.Trim(), EmailPattern))
                {
                    StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.Error),
                                              String.Format(
                                                   InstanceInfo.Infrastructure.LanguageManager.GetString(
                                                       DesignerMessageConstants.ExceptionMessageMustBeFilled),
                                                   edit.LabelText),
                                              MessageBoxButtons.OK,
                                              MessageBoxIcon.Error);
                    edit.Focus();
                    edit.SelectAll();
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }
        private bool CheckInput(AVLabeledEdit edit)
        {
            // Tests only for null or empty text, so whitespace passes here; for the address
            // fields, ValidEmail then rejects it because the trimmed text does not match the
            // pattern.
            if (String.IsNullOrEmpty(edit.Text))
            {
                StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.Error),
                                          String.Format(
                                               InstanceInfo.Infrastructure.LanguageManager.GetString(
                                                   DesignerMessageConstants.ExceptionMessageMustBeFilled),
                                               edit.LabelText),
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
                edit.Focus();
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Událost na změnu zadané hodnoty. Prvek dočasně zvýrazní.
        /// </summary>
        private void avle_TextChanged(object sender, EventArgs e)
        {
            try
            {
                #region zvýraznění prvku
                // Shared by all four labeled edits; the salmon colour marks an empty field,
                // matching the colour the designer gives each field at start.
                if (sender is GUI.Components.AVLabeledEdit)
                {
                    GUI.Components.AVLabeledEdit labeledEdit = sender as GUI.Components.AVLabeledEdit;

                    if (string.IsNullOrEmpty(labeledEdit.Text))
                        labeledEdit.BackColor = System.Drawing.Color.LightSalmon;
                    else
                        labeledEdit.BackColor = System.Drawing.Color.White;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
    }
}
