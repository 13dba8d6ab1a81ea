using System;
using Quaretix.ValleTra.DataConnectors.Configurations.Designer;

namespace Quaretix.ValleTra.DataConnectors.Exceptions
{
    /// <summary>
    /// Catching this type also catches StandaloneDisableException and
    /// InvalidConfigurationException.
    /// </summary>
    public class DataConnectorConfigurationException : DataConnectorException
    {
        public DataConnectorConfigurationException(string message) : base(message) { }
        public DataConnectorConfigurationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class StandaloneDisableException : DataConnectorConfigurationException
    {
        public StandaloneDisableException(string message) : base(message) { }
    }

    public class InvalidConfigurationException : DataConnectorConfigurationException
    {
        /// <summary>
        /// The message carries the validation result's text on a new line; the result itself stays
        /// on ValidResult for callers that need its details.
        /// </summary>
        public InvalidConfigurationException(string message, ValidResult validResult) : base(message + Environment.NewLine + validResult)
        {
            ValidResult = validResult;
        }

        public ValidResult ValidResult { get; private set; }
    }

    /// <summary>
    /// Catching this type also catches UnmappingValueException.
    /// </summary>
    public class DataTransformException : DataConnectorException
    {
        public DataTransformException(string message) : base(message) { }
    }

    public class UnmappingValueException : DataTransformException
    {
        public UnmappingValueException(string message) : base(message) { }
    }

    public class EmptyIDException : TranslateIDException
    {
        public EmptyIDException(string message) : base(message) { }
    }

    public class UknowRelationTableException : RelationDatabaseException
    {
        public UknowRelationTableException(string message) : base(message) { }
    }
}
