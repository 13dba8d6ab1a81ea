using System.Text.RegularExpressions;
using Quaretix.ValleTra.Misc.General;

namespace Quaretix.Utils
{
    /// <summary>
    /// Turns names typed by the user into identifiers (text IDs, directory names).
    /// </summary>
    internal static class DiacriticRemover
    {
        public static string RemoveDiacritic(string text)
        {
            return StringUtils.RemoveDiacriticsStr(text);
        }

        /// <summary>
        /// Letters, digits and '_' stay; every run of other characters becomes one '_', none at
        /// the ends ("Můj skin" with diacritics removed gives "Muj_skin").
        /// </summary>
        public static string NormalizeToStringIdentifier(string text)
        {
            return Regex.Replace(text, "[^A-Za-z0-9_]+", "_").Trim('_');
        }
    }
}
