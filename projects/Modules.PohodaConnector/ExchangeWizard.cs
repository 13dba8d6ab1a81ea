using Quaretix.ValleTra.DataExchange.DataConnectors.Pohoda;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    /// <summary>
    /// The wizard of an exchange with POHODA: import or export, its settings, the run and its result.
    /// </summary>
    public class ExchangeWizard : DefaultWizard
    {
        private PohodaConnectorManager connectorManager;

        public ExchangeWizard(PohodaConnectorManager connectorManager)
        {
            this.connectorManager = connectorManager;
            Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3701);
            pbHeadLineIco.Image = global::PohodaConnectorModule.Properties.Resources.pohoda_16;
            // The pages are registered in this order, and only the first one is given the
            // connector manager.
            AddWizardPage(new ImportOrExport(connectorManager));
            AddWizardPage(new SettingForImport());
            AddWizardPage(new SettingForExport());
            AddWizardPage(new ViewRunning());
            // StartWizard waits for Load, so it runs after every page above has been added.
            Load += delegate { StartWizard(); };
        }

        public PohodaConnectorManager ConnectorManager
        {
            get { return connectorManager; }
        }
    }
}
