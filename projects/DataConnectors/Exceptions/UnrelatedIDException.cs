/*
 * Exception types for failures when translating IDs through the relation database: a general one
 * and a narrower one for unrelated IDs, which callers can catch through either type.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.Exceptions
{
    public class TranslateIDException : RelationDatabaseException
    {
        public TranslateIDException() { }
        public TranslateIDException(string message) : base(message) { }
        public TranslateIDException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class UnrelatedIDException : TranslateIDException
    {
        /// <summary>
        /// Only the message constructor is offered, so this exception cannot carry an inner
        /// exception.
        /// </summary>
        public UnrelatedIDException(string message) : base(message) { }
    }
}
