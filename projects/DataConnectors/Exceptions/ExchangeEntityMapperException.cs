/*
 * DataConnectorException subtype with only a parameterless constructor and a message constructor,
 * so it cannot carry an inner exception.
 */
namespace Quaretix.ValleTra.DataConnectors.Exceptions {
    public class ExchangeEntityMapperException : DataConnectorException {
        public ExchangeEntityMapperException() { }

        public ExchangeEntityMapperException(string message)
            : base(message) { }
    }
}
