using System;

namespace Quaretix.ValleTra.Designer.Languages
{
    /// <summary>
    /// Exception is thrown when is called <see cref="LanguageManager.GetString"/> method
    /// but no language wasn't loaded yet.
    /// </summary>
    public class ENoLanguagesLoaded : System.Exception
    {
        /// <summary>
        /// Thrown by SelectLanguage and GetString before LoadLanguages has completed without error;
        /// a failed load leaves this state in place.
        /// </summary>
        public ENoLanguagesLoaded()
            : base()
        {
        }

        public override string Message
        {
            get
            {
                return "No languages loaded yet! You must first fire 'LoadLanguages()' method.";
            }
        }
    }
}
