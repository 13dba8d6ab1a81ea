/*
 * Groups the data connector configuration and the transform configuration, each serialized as an
 * XML child element.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    public class Runtime
    {
        #region fields

        private DataConnectorConfiguration _dataConnectorConfiguration;
        private TransformConfiguration _transformConfiguration;

        #endregion

        #region constructors

        /// <summary>
        /// Both parts are created up front, so neither is null on a new object. During
        /// deserialization, an element absent from the XML leaves the constructor's instance in
        /// place.
        /// </summary>
        public Runtime()
        {
            DataConnectorConfiguration = new DataConnectorConfiguration();
            TransformConfiguration = new TransformConfiguration();
        }
        #endregion

        #region poperties

        [XmlElement()]
        public DataConnectorConfiguration DataConnectorConfiguration
        {
            get { return _dataConnectorConfiguration; }
            set { _dataConnectorConfiguration = value; }
        }

        [XmlElement()]
        public TransformConfiguration TransformConfiguration
        {
            get { return _transformConfiguration; }
            set { _transformConfiguration = value; }
        }
        #endregion
    }
}
