using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// The languages an object has texts in: choose the language edited, add a language, delete
    /// one, copy the default language's texts into the chosen one.
    /// </summary>
    public class LangAttributesToolbar : ToolStrip
    {
        private const int ADD_TEXT = 7410;
        private const int DELETE_TEXT = 7411;
        private const int COPY_DEFAULT_TEXT = 7412;

        private ToolStripComboBox cbLanguages = new ToolStripComboBox();
        private bool disableEvents;

        public event EventHandler OnAddLanguageClicked;
        public event EventHandler OnDeleteLanguageClicked;
        public event EventHandler OnLanguageChanged;
        public event EventHandler OnCopyDefaultLangAttrs;

        public LangAttributesToolbar()
        {
            cbLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLanguages.ComboBox.DisplayMember = "Name";
            cbLanguages.SelectedIndexChanged += delegate { if (!disableEvents && OnLanguageChanged != null) OnLanguageChanged(this, EventArgs.Empty); };
            Items.Add(cbLanguages);
            Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(ADD_TEXT), null, delegate { if (OnAddLanguageClicked != null) OnAddLanguageClicked(this, EventArgs.Empty); });
            Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(DELETE_TEXT), null, delegate { if (OnDeleteLanguageClicked != null) OnDeleteLanguageClicked(this, EventArgs.Empty); });
            Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(COPY_DEFAULT_TEXT), null, delegate { if (OnCopyDefaultLangAttrs != null) OnCopyDefaultLangAttrs(this, EventArgs.Empty); });
        }

        /// <summary>
        /// Lists the languages of the texts (items with Language); the language chosen stays
        /// chosen, else the active language or the first one.
        /// </summary>
        public void RefreshLanguages(BasicCollection LangAttrs)
        {
            int selected = GetSelectedLanguageID();
            disableEvents = true;
            try
            {
                cbLanguages.Items.Clear();
                for (int i = 0; i < LangAttrs.Count; i++)
                    cbLanguages.Items.Add(((BaseBusinessObject)LangAttrs[i]).GetValue("Language"));
                if (!SelectLanguage(selected) && !SelectLanguage(InstanceInfo.Infrastructure.BusinessCore.ActiveLanguage.IDLanguage) && cbLanguages.Items.Count > 0)
                    cbLanguages.SelectedIndex = 0;
            }
            finally
            {
                disableEvents = false;
            }
        }

        public Language GetSelectedLanguage()
        {
            return cbLanguages.SelectedItem as Language;
        }

        /// <summary>
        /// The ID of the chosen language, -1 when none is chosen.
        /// </summary>
        public int GetSelectedLanguageID()
        {
            return GetSelectedLanguage() == null ? -1 : GetSelectedLanguage().IDLanguage;
        }

        /// <summary>
        /// The texts of the language, or null.
        /// </summary>
        public object GetLanguageAttribute(BasicCollection LangAttrs, int IDLanguage)
        {
            for (int i = 0; i < LangAttrs.Count; i++)
                if ((int)((BaseBusinessObject)LangAttrs[i]).GetValue("IDLanguage") == IDLanguage)
                    return LangAttrs[i];
            return null;
        }

        public bool LanguageExists(int IDLanguage)
        {
            return IndexOf(IDLanguage) >= 0;
        }

        /// <summary>
        /// Chooses the language (without OnLanguageChanged); false when it is not listed.
        /// </summary>
        public bool SelectLanguage(int IDLanguage)
        {
            int index = IndexOf(IDLanguage);
            if (index < 0)
                return false;
            bool events = disableEvents;
            disableEvents = true;
            cbLanguages.SelectedIndex = index;
            disableEvents = events;
            return true;
        }

        public int ComboBoxSelectedIndex
        {
            get { return cbLanguages.SelectedIndex; }
        }

        private int IndexOf(int IDLanguage)
        {
            for (int i = 0; i < cbLanguages.Items.Count; i++)
                if (((Language)cbLanguages.Items[i]).IDLanguage == IDLanguage)
                    return i;
            return -1;
        }
    }
}
