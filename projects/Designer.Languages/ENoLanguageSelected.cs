/*
 * Signals a string request made while no language is selected; Message always returns the same
 * fixed text.
 */
using System;

namespace Quaretix.ValleTra.Designer.Languages
{
    public class ENoLanguageSelected : System.Exception
    {
        public ENoLanguageSelected()
            : base()
        {
        }
        
        public override string Message
        {
            get
            {
                return "No active language selected!";
            }
        }
    }
}
