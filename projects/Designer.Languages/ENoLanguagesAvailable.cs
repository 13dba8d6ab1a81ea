/*
 * Thrown by the manager after loading finds no language modules, so selection and lookup cannot
 * proceed; Message is fixed.
 */
using System;

namespace Quaretix.ValleTra.Designer.Languages
{
    public class ENoLanguagesAvailable : System.Exception
    {
        public ENoLanguagesAvailable()
            : base()
        {
        }
        
        public override string Message
        {
            get
            {
                return "No any language module available.";
            }
        }
    }
}
