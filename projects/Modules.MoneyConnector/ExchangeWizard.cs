using System;
using Quaretix.ValleTra.DataExchange;
using Quaretix.ValleTra.DataExchange.DataConnectors;
using Quaretix.ValleTra.DataExchange.DataConnectors.Money;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.MoneyConnectorModule
{
    /// <summary>
    /// The wizard of an import from or an export to Money: its settings page, then the page that runs the
    /// exchange and shows the result.
    /// </summary>
    public class ExchangeWizard : DefaultWizard
    {
        private MoneyConnectorManager connectorManager;

        public ExchangeWizard(bool import)
        {
            connectorManager = new MoneyConnectorManager(InstanceInfo.Infrastructure, DataConnectorDeployer.GetConfigPath(typeof(Quaretix.ValleTra.MoneyConnectors.MoneyConnector)));
            ExchangeClientControl.InstanceInfo.LangManager = InstanceInfo.Infrastructure.LanguageManager;
            Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3700);
            AddWizardPage(new ViewSettings(import));
            AddWizardPage(new ViewRunning(import));
            Load += delegate { StartWizard(); };
        }

        public MoneyConnectorManager ConnectorManager
        {
            get { return connectorManager; }
        }
    }
}
