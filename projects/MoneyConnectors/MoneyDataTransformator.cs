using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.MoneyConnectors
{
  /// <summary>
  /// The transformator of the Money connector.
  /// </summary>
  class MoneyDataTransformator : DataConnectorTransformator
  {
    /// <summary>
    /// Adds nothing to the base class; the configuration and relation database are passed straight
    /// to it.
    /// </summary>
    public MoneyDataTransformator(Configuration configuration, IRelationDatabase relationDatabase)
      : base(configuration, relationDatabase)
    {
    }
  }
}
