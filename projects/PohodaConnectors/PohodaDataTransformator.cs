using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.PohodaConnectors
{
    /// <summary>
    /// The transformator of the POHODA connector.
    /// </summary>
    class PohodaDataTransformator : DataConnectorTransformator
    {
        /// <summary>
        /// Adds nothing to the base class; the configuration and relation database are passed
        /// straight to it.
        /// </summary>
        public PohodaDataTransformator(Configuration configuration, IRelationDatabase relationDatabase)
            : base(configuration, relationDatabase)
        {
        }
    }
}
