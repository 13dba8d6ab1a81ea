using System.Drawing;

namespace Quaretix.ValleTra.Designer.Languages
{
    /// <summary>
    /// Filled by LoadLanguages from the module's values at load time; Instance is the module object
    /// that does the translating and formatting.
    /// </summary>
    public class LanguageInfo
    {
        private string languageName;
        /// <summary>
        /// Gets or sets language name.
        /// </summary>
        public string LanguageName
        {
            get { return languageName; }
            set { languageName = value; }
        }

        private string languageCode;
        /// <summary>
        /// Gets or sets language code (sample: cs-cz), which is used to load specific langauge file.
        /// </summary>
        public string LanguageCode
        {
            get { return languageCode; }
            set { languageCode = value; }
        }

        private string languageAuthor;
        /// <summary>
        /// Gets or sets author of language.
        /// </summary>
        public string LanguageAuthor
        {
            get { return languageAuthor; }
            set { languageAuthor = value; }
        }

        /// <summary>
        /// Never null after LoadLanguages, which puts in a default flag when the module gives none.
        /// </summary>
        private Bitmap languageFlag;
        /// <summary>
        /// Gets or sets flag of language.
        /// </summary>
        public Bitmap LanguageFlag
        {
            get { return languageFlag; }
            set { languageFlag = value; }
        }

        private IValleTraLanguage instance;
        /// <summary>
        /// Instance of language interface.
        /// </summary>
        public IValleTraLanguage Instance
        {
            get { return instance; }
            set { instance = value; }
        }
    }
}
