/*
 * DataConnectorException subtype that adds no members. Its three constructors pass the message and
 * optional inner exception straight to the base class.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.Exceptions {
	public class ExecutedStornoException : DataConnectorException {
		public ExecutedStornoException() {}

		public ExecutedStornoException(string message)
			: base(message) { }

		public ExecutedStornoException(string message, Exception innerException)
			: base(message, innerException) { }
	}
}
