using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.DataExchange.DataConnectors.Money
{
    /// <summary>
    /// The Money connector with its settings.
    /// </summary>
    public class MoneyConnectorManager : DataConnectorManager
    {
        private MoneyConnectorManagerSettings _Settings;

        public MoneyConnectorManager(DesignerInfrastructure Infrastructure, string ConfigurationPath)
            : base(Infrastructure, ConfigurationPath)
        {
        }

        public MoneyConnectorManagerSettings Settings
        {
            // Created on the first read; every later read of this manager gives the same settings
            // object.
            get { return _Settings ?? (_Settings = new MoneyConnectorManagerSettings()); }
        }
    }
}
