/*
 * Exception for a string ID that has no entry; its Message is always the same fixed text.
 */
using System;

namespace Quaretix.ValleTra.Designer.Languages
{
    public class EInvalidStringIdentifier : Exception
    {
        public override string Message
        {
            get
            {
                return "String with this ID doesn't exists!";
            }
        }
    }
}
