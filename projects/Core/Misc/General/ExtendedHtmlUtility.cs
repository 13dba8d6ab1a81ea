using System.Text;

namespace Quaretix.ValleTra.Misc.General
{
    public static class ExtendedHtmlUtility
    {
        /// <summary>
        /// The text without the characters XML does not allow (control characters other than tab,
        /// line feed and carriage return).
        /// </summary>
        public static string RemoveDisabledChars(string Text)
        {
            StringBuilder allowed = new StringBuilder(Text.Length);
            foreach (char c in Text)
                if (c >= ' ' || c == '\t' || c == '\n' || c == '\r')
                    allowed.Append(c);
            return allowed.ToString();
        }
    }
}
