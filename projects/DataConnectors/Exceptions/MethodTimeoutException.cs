/*
 * DataProviderException subtype with no extra members, so any handler for DataProviderException
 * also catches it. Its constructors only forward the message and inner exception.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.Exceptions {
    public class MethodTimeoutException : DataProviderException {
        public MethodTimeoutException() { }

        public MethodTimeoutException(string message)
            : base(message) { }

        public MethodTimeoutException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
