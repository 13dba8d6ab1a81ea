using System;
using System.IO;

namespace Quaretix.ValleTra.DataExchange.SearchEngines
{
    /// <summary>
    /// One feed of ses.xml: the data it exports (ExportTemplate for the type "level" or products, in a
    /// language, currency, domain, below a category) and the stylesheet that turns the data into the
    /// feed (OutputFile).
    /// </summary>
    public class SettingItem
    {
        public string Name;
        public string Type = "product";
        public string LangCode;
        public string CurrencyCode;
        public string Domain;
        public string LevelTextID;
        public string ExportTemplate;
        public string TransformTemplate;
        public string OutputFile;
        public bool Disabled;
        public bool SkipOnCurencyMissing;
        public bool SkipOnLanguageMissing;
        public bool SkipOnLevelMissing;
        public bool ShowSaleForbiddenDisabled;
        public bool ShowHidden;
        public bool SkipRoot;

        /// <summary>
        /// The data file the feed is made from, beside the feed.
        /// </summary>
        public string GetTempFile()
        {
            return OutputFile + ".data.xml";
        }

        /// <summary>
        /// A feed needs a name and both its templates.
        /// </summary>
        public bool CheckItem()
        {
            return !String.IsNullOrEmpty(Name) && File.Exists(ExportTemplate) && File.Exists(TransformTemplate);
        }

        /// <summary>
        /// Whether the other feed exports the same data (so its data file serves this one).
        /// </summary>
        public bool IsSameExportSchema(SettingItem Other)
        {
            return String.Compare(ExportTemplate, Other.ExportTemplate, true) == 0 && String.Compare(Type, Other.Type, true) == 0
                && LangCode == Other.LangCode && CurrencyCode == Other.CurrencyCode && Domain == Other.Domain
                && LevelTextID == Other.LevelTextID && ShowHidden == Other.ShowHidden
                && ShowSaleForbiddenDisabled == Other.ShowSaleForbiddenDisabled && SkipRoot == Other.SkipRoot;
        }
    }
}
