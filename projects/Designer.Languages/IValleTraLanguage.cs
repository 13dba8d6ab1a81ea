using System.Drawing;

namespace Quaretix.ValleTra.Designer.Languages
{
    //IValleTraLanguage - definuje rozhrani pro jazyky
    //------------
    //Interface defines standard interface for all components that is language-interface-compliant.
    public interface IValleTraLanguage {

        //----------------------
        //Ziskavani dat z jazyka
        //----------------------

        //Vraci vlajku jazyka
        Bitmap LanguageFlag { get; }

        //Vraci jmeno jazyka
        string LanguageName {get;}

        //Vraci kod jazyka
        string LanguageCode{get;}

        //Vraci jmeno autora jazykového překladu
        string LanguageAuthor {get;}
        
        //vraci string z jazykoveho souboru
        string GetString(int stringID);

        //formatuje string s pocetnimi argumenty
        string FormatCountString(string format,params object[] parameters);

        //formatuje cislo do jazykovu specifickeho formatu
        string FormatNumber(double value, string unit);
        /// <summary>
        /// Overload that takes an explicit count of decimal places; the two-argument form leaves
        /// the precision to the pack. Each pack formats by its own language rules, so callers
        /// should not assume a particular decimal separator or unit placement.
        /// </summary>
        string FormatNumber(double value, string unit, int numOfDecimalPlaces);
    }
}
