/*
 * Shows two auto-sized buttons in a fill-docked panel. One opens the exchange wizard over a single
 * connector manager built from the connector's config path. The other builds a converter over the
 * connector's relation database and opens the conversion wizard. The constructor creates the
 * manager once and shares it with every exchange wizard, so LoadSettings and SaveSettings work on
 * the same settings the wizard edits. ChangeLanguage sets both captions and must run after the
 * buttons exist, as the constructor does last.
 */
using System.Windows.Forms;
using Quaretix.ValleTra.DataExchange;
using Quaretix.ValleTra.DataExchange.DataConnectors;
using Quaretix.ValleTra.DataExchange.DataConnectors.Pohoda;
using Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule.DataConvertorWizard;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    /// <summary>
    /// The module's screen: the exchange wizard (import or export with its settings) and the wizard
    /// that moves the connector's relations into the shop's database.
    /// </summary>
    public class ModuleControl : UserControl
    {
        /// <summary>
        /// Created once in the constructor; every exchange wizard opened from this control gets
        /// this same instance.
        /// </summary>
        private PohodaConnectorManager connectorManager;
        private Button btnExchange = new Button();
        private Button btnConvert = new Button();

        public ModuleControl()
        {
            string configPath = DataConnectorDeployer.GetConfigPath(typeof(Quaretix.ValleTra.PohodaConnectors.PohodaConnector));
            connectorManager = new PohodaConnectorManager(InstanceInfo.Infrastructure, configPath);
            // Hands the language manager to the static instance info of the exchange client
            // control before any wizard can be opened.
            ExchangeClientControl.InstanceInfo.LangManager = InstanceInfo.Infrastructure.LanguageManager;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Fill;
            btnExchange.AutoSize = btnConvert.AutoSize = true;
            btnExchange.Click += delegate
            {
                using (ExchangeWizard wizard = new ExchangeWizard(connectorManager))
                    wizard.ShowDialog(FindForm());
            };
            btnConvert.Click += delegate
            {
                // A new converter and relation database are built on each click, so no converter
                // object is reused between runs.
                DataConnectorConvertor convertor = new DataConnectorConvertor(configPath, new DataConnectorRelationDatabase(InstanceInfo.Infrastructure.DbEngine, DataConnectorRelationDatabase.PohodaConnectorID));
                using (DataConvertorForm wizard = new DataConvertorForm(convertor))
                    wizard.ShowDialog(FindForm());
            };
            buttons.Controls.Add(btnExchange);
            buttons.Controls.Add(btnConvert);
            Controls.Add(buttons);
            // Called after the buttons exist, because it writes their Text.
            ChangeLanguage();
        }

        public void LoadSettings()
        {
            // Reloads the shared manager's settings, which the next exchange wizard opened will
            // see.
            connectorManager.Settings.Reload();
        }

        public void SaveSettings()
        {
            connectorManager.Settings.Save();
        }

        public void ChangeLanguage()
        {
            btnExchange.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3955);
            btnConvert.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.convertCaption);
        }
    }
}
