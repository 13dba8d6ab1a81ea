/*
 * Runs one exchange when the page is shown, then swaps in the result view. Shown locks navigation,
 * turns the settings into modes, builds a connector, wires the client control and a schema file,
 * and starts the action asynchronously. The completion handler clears exchangeActive, releases the
 * client's core, shows the result and re-enables Next. While exchangeActive is set, WizardClosing
 * asks the client to cancel and keeps the form open. The log handler subscribed in Shown removes
 * itself on its first call and passes the log folder to the result view.
 */
using System;
using System.Windows.Forms;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataExchange;
using Quaretix.ValleTra.DataExchange.DataConnectors;
using Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    /// <summary>
    /// The last page of the exchange wizard: runs the POHODA connector's import (products) or export
    /// (orders) by the settings and shows the result.
    /// </summary>
    public class ViewRunning : UserControl, IWizardPage
    {
        /// <summary>
        /// Replaced by a new control on each Shown.
        /// </summary>
        private ExchangeClientControl clientControl;
        private ActionResult resultControl = new ActionResult(InstanceInfo.Infrastructure);
        /// <summary>
        /// True from starting the action until the completion handler runs; WizardClosing reads it.
        /// </summary>
        private bool exchangeActive;

        public static string Key { get { return "ViewRunning"; } }

        public string PageKey { get { return Key; } }

        public string PageCaption { get { return InstanceInfo.Infrastructure.LanguageManager.GetString(IsImport ? 3928 : 3929); } }

        /// <summary>
        /// Whether the wizard's first page chose the import (else the export).
        /// </summary>
        private bool IsImport
        {
            // The direction is not stored; it is read from where the first page routes next.
            get { return ImportOrExport.Instance.NextPageKey == SettingForImport.Key; }
        }

        /// <summary>
        /// An empty key marks this as the last page.
        /// </summary>
        public string MainNextPageKey { get { return string.Empty; } }

        public string NextPageKey { get { return MainNextPageKey; } }

        public DefaultWizard Wizard { get; set; }

        public string HelpKeyword { get { return string.Empty; } }

        public bool CanClose { get { return true; } }

        public bool ValidAndSave()
        {
            return true;
        }

        private ExchangeWizard ExchangeWizard
        {
            // The cast throws InvalidCastException if the page is hosted by any other wizard type.
            get { return (ExchangeWizard)Wizard; }
        }

        public void Shown()
        {
            // Both moves stay off during the run; completion re-enables only Next.
            Wizard.DisableMoveToNextStep();
            Wizard.DisableMoveToBackStep();
            DataExchange.DataConnectors.Pohoda.PohodaConnectorManagerSettings settings = ExchangeWizard.ConnectorManager.Settings;
            // Priority: ImportProducts false gives None; otherwise the mirror flag wins over the
            // changes flag. For example, mirror and changes both true gives AllMirror, and neither
            // gives All.
            Mode products = !settings.ImportProducts ? Mode.None : settings.ImportProductsMirror ? Mode.AllMirror : settings.ImportProductsChanges ? Mode.OnlyChange : Mode.All;
            // ExportOrders false gives None; otherwise the changes flag chooses OnlyChange over
            // All.
            Mode orders = !settings.ExportOrders ? Mode.None : settings.ExportOrdersChanges ? Mode.OnlyChange : Mode.All;
            DataConnector connector = new Quaretix.ValleTra.PohodaConnectors.PohodaConnector(ExchangeWizard.ConnectorManager.ConfigurationPath,
                new DataConnectorRelationDatabase(InstanceInfo.Infrastructure.DbEngine, DataConnectorRelationDatabase.PohodaConnectorID));
            // Only one direction runs; the other is set to None.
            connector.ImportProduct = IsImport ? products : Mode.None;
            connector.ExportOrder = IsImport ? Mode.None : orders;
            // Subscribed to the static event before the run starts, so this run's log finish is
            // caught.
            DataConnectors.Log.LogManager.LogFinish += LogManager_LogFinish;

            clientControl = new ExchangeClientControl();
            clientControl.Dock = DockStyle.Fill;
            clientControl.DisabledConfirmCancel = true;
            // Removes the result view of a previous run.
            Controls.Clear();
            Controls.Add(clientControl);
            clientControl.InitCore(System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.ApplicationRoot, "Config\\config.xml"), InstanceInfo.Infrastructure.BusinessCore.UserSession.IDSession, InstanceInfo.Infrastructure.WarehouseIndex.ToString());
            clientControl.ESConnector = connector;
            clientControl.ExchangeMethod = IsImport ? EnumExchangeMethod.ESImport : EnumExchangeMethod.ESExport;
            clientControl.InputDir = connector.Configuration.Channels.Import.Locations.TargetDataLocation;
            clientControl.DestDir = connector.Configuration.Channels.Export.Locations.SourceDataLocation;
            clientControl.ProtocolPath = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.LocalUser, "ExportProtocol.xml");
            string template = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.Temp, "esconnectortemplate.xml");
            // The temp folder must exist before the schema is written into it.
            System.IO.Directory.CreateDirectory(InstanceInfo.Infrastructure.DesignerPaths.Temp);
            // The template path is stored on the client and passed as the file to generate in one
            // expression; only this run's direction gets a schema.
            if (IsImport)
                ExchangeWizard.ConnectorManager.GenerateValleTraImportSchema(clientControl.ImportXmlSchema = template, Mode.None, Mode.None, products);
            else
                ExchangeWizard.ConnectorManager.GenerateValleTraExportSchema(clientControl.ExportXmlSchema = template, Mode.None, orders);
            // Attached before RunActionAsync so the completion cannot be missed.
            clientControl.OnCompletedAction += clientControl_OnCompletedAction;
            exchangeActive = true;
            clientControl.RunActionAsync();
        }

        public void WizardClosing(object sender, FormClosingEventArgs e)
        {
            // A running exchange is cancelled instead of closed; the form stays open until the
            // completion handler clears the flag.
            if (exchangeActive)
            {
                clientControl.btnCancel_Click(EventArgs.Empty);
                e.Cancel = true;
            }
        }

        private void clientControl_OnCompletedAction(ResultData args)
        {
            // Cleared first, so a later close is no longer blocked.
            exchangeActive = false;
            clientControl.DeInitCore();
            Controls.Clear();
            Controls.Add(resultControl);
            resultControl.Dock = DockStyle.Fill;
            // The result view reads the same protocol file the client wrote.
            resultControl.ProtocolPath = clientControl.ProtocolPath;
            resultControl.UpdateGuiData((int)args.Result, args.Error);
            Wizard.EnableMoveToNextStep();
        }

        private void LogManager_LogFinish(DataConnectors.Log.LogManagerEventArgs e)
        {
            // Unsubscribes at once so the static event does not keep calling this page after the
            // run.
            DataConnectors.Log.LogManager.LogFinish -= LogManager_LogFinish;
            resultControl.LogFolder = e.LogFolder;
        }
    }
}
