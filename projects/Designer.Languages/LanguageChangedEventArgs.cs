/*
 * Carries the newly selected language to handlers of the language-changed event; the value is set
 * once in the constructor and exposed read-only.
 */
using System;

namespace Quaretix.ValleTra.Designer.Languages
{
    public class LanguageChangedEventArgs : EventArgs
    {
        private LanguageInfo activeLanguage;

        public LanguageChangedEventArgs(LanguageInfo activeLanguage)
        {
            this.activeLanguage = activeLanguage;
        }

        public LanguageInfo ActiveLanguage
        {
            get
            {
                return activeLanguage;
            }
        }
    }
}
