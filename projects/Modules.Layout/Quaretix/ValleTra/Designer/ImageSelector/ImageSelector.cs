using System;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.ImageSelector
{
    public enum ImageSelectorReturnType
    {
        FromLocalDisk,
        EndFromWeb
    }

    /// <summary>
    /// Asks for a picture: a file on this computer or, when allowed, an address on the web.
    /// </summary>
    public static class ImageSelector
    {
        private const int TITLE = 6300, PROMPT = 6301, LABEL = 6302;

        /// <summary>
        /// False when cancelled. An http(s) address (when allowWeb) gives EndFromWeb and
        /// isFromWeb, anything else a file FromLocalDisk.
        /// </summary>
        public static bool SelectImage(DesignerInfrastructure infrastructure, out string fileName, out bool isFromWeb, out ImageSelectorReturnType returnType, bool allowWeb)
        {
            Languages.LanguageManager texts = infrastructure.LanguageManager;
            bool selected = InputQuery.Show(texts.GetString(TITLE), texts.GetString(TITLE), texts.GetString(PROMPT), texts.GetString(LABEL), string.Empty, infrastructure, out fileName);
            fileName = fileName.Trim();
            isFromWeb = allowWeb && Uri.IsWellFormedUriString(fileName, UriKind.Absolute) && fileName.StartsWith("http", StringComparison.OrdinalIgnoreCase);
            returnType = isFromWeb ? ImageSelectorReturnType.EndFromWeb : ImageSelectorReturnType.FromLocalDisk;
            return selected && fileName.Length > 0;
        }
    }
}
