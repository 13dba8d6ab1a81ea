/*
 * RelationDatabaseException subtype with no added state, so callers can catch this case apart from
 * other relation database errors. Its constructors only forward to the base.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.Exceptions {
	public class MappingConflictIDException : RelationDatabaseException {
		public MappingConflictIDException() {}

		public MappingConflictIDException(string message)
			: base(message) { }

		public MappingConflictIDException(string message, Exception innerException)
			: base(message, innerException) { }
	}
}
