/*
 * A DataConnectorException subtype with no members of its own; its constructors pass message and
 * inner exception straight to the base.
 */
using System;
namespace Quaretix.ValleTra.DataConnectors.Exceptions
{
	public class RelationDatabaseException : DataConnectorException
	{
		public RelationDatabaseException()
		{
		}

        public RelationDatabaseException(string message)
			: base(message)
		{
		}

        public RelationDatabaseException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
