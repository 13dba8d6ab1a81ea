using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.LayoutModule;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
    /// <summary>
    /// The profile's default language: the shop language chosen becomes it on OK (added to the
    /// profile's languages when missing) and the profile is saved.
    /// </summary>
    public class ProfileSupportedLanguages : Form
    {
        private ComboBox cbLanguages = new ComboBox();
        private Profile profile;

        public ProfileSupportedLanguages()
        {
            Button btnOK = new Button();
            btnOK.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageConstants.CMD_OK);
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Dock = DockStyle.Bottom;
            cbLanguages.Dock = DockStyle.Top;
            cbLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLanguages.DisplayMember = "Name";
            Controls.Add(cbLanguages);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
            ClientSize = new Size(300, 60);
            StartPosition = FormStartPosition.CenterParent;
            // Runs only for OK with a language chosen; any other close changes nothing.
            FormClosed += delegate { if (DialogResult == DialogResult.OK && cbLanguages.SelectedItem != null) SetDefault((Language)cbLanguages.SelectedItem); };
        }

        public Profile Profile
        {
            get { return profile; }
            // Set this once, before showing, because the items are added without clearing the
            // list. A null profile throws here.
            set
            {
                profile = value;
                LanguageCollection languages = InstanceInfo.Infrastructure.BusinessCore.GetLanguages();
                ProfileLanguage current = profile.ProfileLanguages.FindDefaultInProfile();
                for (int i = 0; i < languages.Count; i++)
                {
                    cbLanguages.Items.Add(languages[i]);
                    // Matches the combo box index because the items are added in this order to an
                    // empty list.
                    if (current != null && current.IDLanguage == languages[i].IDLanguage)
                        cbLanguages.SelectedIndex = i;
                }
            }
        }

        private void SetDefault(Language language)
        {
            ProfileLanguageCollection languages = profile.ProfileLanguages;
            // Added only when missing, so this never adds the same language twice.
            if (languages.FindBylanguage(language.IDLanguage) == null)
            {
                ProfileLanguage added = new ProfileLanguage(InstanceInfo.Infrastructure.BusinessCore);
                added.IDLanguage = language.IDLanguage;
                languages.Add(added);
            }
            // Only the chosen language keeps the default flag; all the others are cleared.
            for (int i = 0; i < languages.Count; i++)
                languages[i].IsDefault = languages[i].IDLanguage == language.IDLanguage;
            // The profile is saved here, as the dialog closes.
            profile.Save();
        }
    }
}
