using System;
using System.Drawing;
using System.Globalization;

namespace Quaretix.ValleTra.Designer.Languages.Czech
{
    /// <summary>
    /// The language pack that LanguageManager loads from the Languages folder. The first commit holds
    /// no texts, so GetString gives a placeholder made from the id, except the layout's CSS export
    /// filter (6202), which a save dialog needs in filter form; numbers and counts are formatted
    /// by the Czech rules. The pack has no flag of its own, so the manager puts in its default one.
    /// </summary>
    public class CzechLanguage : IValleTraLanguage
    {
        private static readonly CultureInfo culture = CultureInfo.GetCultureInfo("cs-CZ");

        public Bitmap LanguageFlag
        {
            get { return null; }
        }

        public string LanguageName
        {
            get { return "Čeština"; }
        }

        public string LanguageCode
        {
            get { return "cs-CZ"; }
        }

        public string LanguageAuthor
        {
            get { return "placeholder pack"; }
        }

        public string GetString(int stringID)
        {
            if (stringID == 6202)
                return "XML (*.xml)|*.xml";
            return "#" + stringID.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// parameters[0] is the count and becomes {0}; {1} is its plural index (0 for one, 1 for two
        /// to four, 2 for the rest); the further parameters follow from {2}.
        /// </summary>
        public string FormatCountString(string format, params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
                return format;

            object[] args = new object[parameters.Length + 1];
            args[0] = parameters[0];
            args[1] = PluralIndex(Convert.ToDouble(parameters[0], culture));
            Array.Copy(parameters, 1, args, 2, parameters.Length - 1);
            return string.Format(culture, format, args);
        }

        /// <summary>
        /// Groups thousands and shows at most two decimal places, dropping trailing zeros.
        /// </summary>
        public string FormatNumber(double value, string unit)
        {
            return AddUnit(value.ToString("#,0.##", culture), unit);
        }

        public string FormatNumber(double value, string unit, int numOfDecimalPlaces)
        {
            return AddUnit(value.ToString("N" + numOfDecimalPlaces.ToString(CultureInfo.InvariantCulture), culture), unit);
        }

        private static string AddUnit(string number, string unit)
        {
            return string.IsNullOrEmpty(unit) ? number : number + " " + unit;
        }

        private static int PluralIndex(double count)
        {
            double n = Math.Abs(count);
            if (n == 1)
                return 0;
            if (n >= 2 && n <= 4 && n == Math.Floor(n))
                return 1;
            return 2;
        }
    }
}
