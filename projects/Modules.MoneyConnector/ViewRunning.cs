/*
 * Runs a data exchange with the MoneyConnector inside a hosted ExchangeClientControl as one wizard
 * page, then shows the outcome in an ActionResult control. Shown reads the connector manager's
 * settings into Mode fields. It then starts either a server synchronization download, for an
 * export with SynchronizeBeforeExport set, or goes straight to the connector exchange. The
 * completion handlers chain the steps: a successful download leads to LoadESExchange, and an
 * import can be followed by UpdateDataToServer. The final paths swap the panel to resultControl
 * and re-enable Next. exchangeActive is set before each asynchronous run and cleared by each
 * completion handler, which lets WizardClosing cancel a run in progress.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.MoneyConnectorModule
{
    /// <summary>
    /// Wizard page whose direction, import or export, is fixed by the constructor argument and read
    /// throughout the run.
    /// </summary>
    public class ViewRunning : UserControl, IWizardPage
    {
        /// <summary>
        /// Holds one child at a time: clientControl while an exchange runs, or resultControl once
        /// it ends; each swap clears the panel first.
        /// </summary>
        private System.Windows.Forms.Panel pControlHolder;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer-created components before the base control.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout: the holder panel fills the page, and the Load handler docks the page
        /// itself to its parent.
        /// </summary>
        private void InitializeComponent( ) {
            this.pControlHolder = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pControlHolder
            // 
            this.pControlHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pControlHolder.Location = new System.Drawing.Point(0, 0);
            this.pControlHolder.Name = "pControlHolder";
            this.pControlHolder.Size = new System.Drawing.Size(535, 378);
            this.pControlHolder.TabIndex = 0;
            // 
            // ViewRunning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pControlHolder);
            this.Name = "ViewRunning";
            this.Size = new System.Drawing.Size(535, 378);
            this.Load += new System.EventHandler(this.ViewRunning_Load);
            this.ResumeLayout(false);

        }

        #region IWizardPage Members
        /// <summary>
        /// True for an import run; chosen once by the constructor and read by the caption, the
        /// branch in Shown and the ES completion handler.
        /// </summary>
        private bool import = false;
        /// <summary>
        /// The Mode fields start Disabled, and the flags below start false; only GetOptions changes
        /// them, and it leaves a mode untouched when its setting is off.
        /// </summary>
        private Quaretix.ValleTra.DataConnectors.Mode importAccounts = DataConnectors.Mode.Disabled;
        private Quaretix.ValleTra.DataConnectors.Mode importOrders = DataConnectors.Mode.Disabled;
        private Quaretix.ValleTra.DataConnectors.Mode importProducts = DataConnectors.Mode.Disabled;
        private bool afterImportSendToServer = false;
        private Quaretix.ValleTra.DataConnectors.Mode exportAccounts = DataConnectors.Mode.Disabled;
        private Quaretix.ValleTra.DataConnectors.Mode exportOrders = DataConnectors.Mode.Disabled;
        private bool beforeExportDownloadFromServer = false;
        /// <summary>
        /// True from just before each RunActionAsync until the matching completion handler runs;
        /// WizardClosing checks it.
        /// </summary>
        private bool exchangeActive = false;

        /// <summary>
        /// Created once with the page and reused by every path that shows a result, including the
        /// exception path in Shown.
        /// </summary>
        private Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary.ActionResult resultControl = new Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary.ActionResult(InstanceInfo.Infrastructure);

        public ViewRunning( ) {
            InitializeComponent( );
        }

        /// <summary>
        /// Chains to the parameterless constructor so the layout is built before the direction flag
        /// is stored.
        /// </summary>
        public ViewRunning(bool import) : this() {
            this.import = import;
        }

        /// <summary>
        /// Turns the boolean settings into connector modes. For products, later checks override
        /// earlier ones, so Mirror beats UpdateOnly, which beats Enabled. Example: ImportProducts,
        /// ImportImages, ImportProductsChanges and ImportProductsMirror all true gives
        /// MirrorWithFiles; with ImportImages false the same settings give Mirror.
        /// </summary>
        private void GetOptions() {
            if (ExchangeWizard.ConnectorManager.Settings.ImportAccounts) importAccounts = ExchangeWizard.ConnectorManager.Settings.ImportAccountsChanges ? DataConnectors.Mode.UpdateOnly : DataConnectors.Mode.Enabled;
            if (ExchangeWizard.ConnectorManager.Settings.ImportOrders) importOrders = ExchangeWizard.ConnectorManager.Settings.ImportOrdersChanges ? DataConnectors.Mode.UpdateOnly : DataConnectors.Mode.Enabled;
            if (ExchangeWizard.ConnectorManager.Settings.ImportProducts) {
                importProducts = ExchangeWizard.ConnectorManager.Settings.ImportImages ? DataConnectors.Mode.EnabledWithFiles : DataConnectors.Mode.Enabled;
                if (ExchangeWizard.ConnectorManager.Settings.ImportProductsChanges) importProducts = ExchangeWizard.ConnectorManager.Settings.ImportImages ? DataConnectors.Mode.UpdateOnlyWithFiles : DataConnectors.Mode.UpdateOnly;
                if (ExchangeWizard.ConnectorManager.Settings.ImportProductsMirror) importProducts = ExchangeWizard.ConnectorManager.Settings.ImportImages ? DataConnectors.Mode.MirrorWithFiles : DataConnectors.Mode.Mirror;
            }
            afterImportSendToServer = ExchangeWizard.ConnectorManager.Settings.AfterImportSendToServer;

            beforeExportDownloadFromServer = ExchangeWizard.ConnectorManager.Settings.SynchronizeBeforeExport;
            if (ExchangeWizard.ConnectorManager.Settings.ExportAccounts) exportAccounts = ExchangeWizard.ConnectorManager.Settings.ExportAccountsChanges ? DataConnectors.Mode.UpdateOnly : DataConnectors.Mode.Enabled;
            if (ExchangeWizard.ConnectorManager.Settings.ExportOrders) exportOrders = ExchangeWizard.ConnectorManager.Settings.ExportOrdersChanges ? DataConnectors.Mode.UpdateOnly : DataConnectors.Mode.Enabled;
        }

        public string HelpKeyword
        {
            get
            {
                return string.Empty;
            }
        }


        static public string Key
        {
            get
            {
                return "ViewRunning";
            }
        }
        public string PageKey
        {
            get
            {
                return Key;
            }
        }

        public string PageCaption
        {
            get
            {
            // The caption text is looked up by a different language-string ID for import and
            // export runs.
            return InstanceInfo.Infrastructure.LanguageManager.GetString(import ? 3928 : 3929);
            }
        }

        /// <summary>
        /// Both next-page keys return this page's own Key.
        /// </summary>
        public string MainNextPageKey { get { return Key; } }

        public string NextPageKey
        {
            get 
            {
                return MainNextPageKey;
            }
        }

        private DefaultWizard _wizard;
        public DefaultWizard Wizard
        {
            get
            {
                return _wizard;
            }
            set
            {
                _wizard = value;
            }
        }

        /// <summary>
        /// Nothing on this page needs validating or saving, so it always reports success.
        /// </summary>
        public bool ValidAndSave()
        {
            return true;
        }

        /// <summary>
        /// Entry point of the run, called when the page is shown; each call builds a fresh
        /// clientControl.
        /// </summary>
        public void Shown()
        {
            try
            {
                // Must run first, because the branch below and every exchange step read the mode
                // fields it fills.
                GetOptions();

                clientControl = new Quaretix.ValleTra.DataExchange.ExchangeClientControl();
                pControlHolder.Controls.Clear();
                pControlHolder.Controls.Add(clientControl);
                
                // Only an export with pre-export synchronization downloads first; the download's
                // success handler then starts LoadESExchange.
                if (!import && beforeExportDownloadFromServer) LoadDataFromServer();
                else LoadESExchange();

                // Navigation is locked during the run and is unlocked again only by a completion
                // handler that shows the result.
                Wizard.DisableMoveToNextStep();
                Wizard.DisableMoveToBackStep();
            }
            catch (Exception e)
            {
                // On failure the exception is logged and the result control replaces the panel
                // contents; this path does not call EnableMoveToNextStep.
                Codebooks.ProtocolSender.Instance.LogException(e, InstanceInfo.Infrastructure);
                pControlHolder.Controls.Clear();
                pControlHolder.Controls.Add(resultControl);
                resultControl.Dock = DockStyle.Fill;
            }
        }

        public bool CanClose
        {
            get { return true; }
        }

        /// <summary>
        /// While an exchange runs, closing the wizard triggers the client's cancel action and keeps
        /// the form open; a later close succeeds once a completion handler has cleared
        /// exchangeActive.
        /// </summary>
        public void WizardClosing(object sender, FormClosingEventArgs e)
        {
            if (exchangeActive)
            {
                clientControl.btnCancel_Click(EventArgs.Empty);
                e.Cancel = true;
            }
        }
        #endregion

        private string esConnectorTemplatePath;
        private Quaretix.ValleTra.DataExchange.ExchangeClientControl clientControl;

        /// <summary>
        /// Docks the page to fill its parent when it loads.
        /// </summary>
        private void ViewRunning_Load(object sender, EventArgs e)
        {
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Server synchronization run before an export. SyncAgend is built by adding
        /// Synchronization values: Accounts is always added, Orders only when orders export is on,
        /// and AccountsChanges only when accounts export is on.
        /// </summary>
        private void LoadDataFromServer()
        {
            Exchange.PreExchange preEX = new Designer.Modules.Exchange.PreExchange();
            preEX.ExchangeMethod = Quaretix.ValleTra.DataExchange.EnumExchangeMethod.Synchronization;
            preEX.SyncAgend += (int)Quaretix.ValleTra.DataConnectors.Synchronization.Accounts;
            if (exportOrders != DataConnectors.Mode.Disabled) preEX.SyncAgend += (int)Quaretix.ValleTra.DataConnectors.Synchronization.Orders;
            if (exportAccounts != DataConnectors.Mode.Disabled) preEX.SyncAgend += (int)Quaretix.ValleTra.DataConnectors.Synchronization.AccountsChanges;
            preEX.ExchangeMode = 1;

            // The exchange directory is an ExchangeClient folder beside the folder that holds the
            // executable.
            preEX.ExchangeDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "..\\ExchangeClient");
            preEX.PrepareExchange();


            // The client is initialised with the application config file, the current session ID
            // and the warehouse index before the prepared templates and settings are copied onto
            // it.
            clientControl.InitCore(System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.ApplicationRoot, "Config\\config.xml"), InstanceInfo.Infrastructure.BusinessCore.UserSession.IDSession, InstanceInfo.Infrastructure.WarehouseIndex.ToString());
            clientControl.ImportXmlSchema = preEX.ImportTemplate;
            clientControl.ExportXmlSchema = preEX.ExportTemplate;

            clientControl.ExchangeMethod = preEX.ExchangeMethod;
            clientControl.ExchangeMode = preEX.ExchangeMode;
            clientControl.ExchangeType = preEX.ExchangeType;
            clientControl.ExchangeTypeNum = preEX.ExchangeTypeNum;
            clientControl.WithFiles = preEX.WithFiles;

            // Removing the ES handler before adding the download handler means only one completion
            // handler runs for this step.
            clientControl.OnCompletedAction -= clientControl_OnCompletedESAction;
            clientControl.OnCompletedAction += clientControl_OnCompletedDownloadAction;

            clientControl.Dock = DockStyle.Fill;

            // Server runs write to ExchangeProtocol.xml, while the connector run writes to
            // ExportProtocol.xml; the result control is later pointed at whichever was last set.
            clientControl.ProtocolPath = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.LocalUser, "ExchangeProtocol.xml");

            exchangeActive = true;
            clientControl.RunActionAsync();
        }

        /// <summary>
        /// Sends imported data to the server after a connector import. It starts SyncAgend from
        /// Accounts and adds Orders or AccountsChanges when those imports are on; it adds one more
        /// when products are imported.
        /// </summary>
        private void UpdateDataToServer()
        {
            Exchange.PreExchange preEX = new Designer.Modules.Exchange.PreExchange();
            preEX.ExchangeMethod = Quaretix.ValleTra.DataExchange.EnumExchangeMethod.Import;
            preEX.SyncAgend = (int)Quaretix.ValleTra.DataConnectors.Synchronization.Accounts;
            if (importOrders != DataConnectors.Mode.Disabled) preEX.SyncAgend += (int)Quaretix.ValleTra.DataConnectors.Synchronization.Orders;
            if (importAccounts != DataConnectors.Mode.Disabled) preEX.SyncAgend += (int)Quaretix.ValleTra.DataConnectors.Synchronization.AccountsChanges;
            if (importProducts != DataConnectors.Mode.Disabled) preEX.SyncAgend++;

            preEX.ExchangeMode = 1;
            // True only for the modes whose names contain WithFiles: EnabledWithFiles,
            // UpdateOnlyWithFiles and MirrorWithFiles.
            preEX.WithFiles = importProducts.ToString().Contains("WithFiles");

            preEX.ExchangeDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "..\\ExchangeClient");
            preEX.PrepareExchange();


            // Only the upload path gives the client the infrastructure ConfigManager before
            // InitCore.
            clientControl.ConfigManager = InstanceInfo.Infrastructure.ConfigManager;
            clientControl.InitCore(System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.ApplicationRoot, "Config\\config.xml"), InstanceInfo.Infrastructure.BusinessCore.UserSession.IDSession, InstanceInfo.Infrastructure.WarehouseIndex.ToString());
            clientControl.ImportXmlSchema = preEX.ImportTemplate;
            clientControl.ExportXmlSchema = preEX.ExportTemplate;

            clientControl.ExchangeMethod = preEX.ExchangeMethod;
            clientControl.ExchangeMode = preEX.ExchangeMode;
            clientControl.ExchangeType = preEX.ExchangeType;
            clientControl.ExchangeTypeNum = preEX.ExchangeTypeNum;
            clientControl.WithFiles = preEX.WithFiles;

            // Both other completion handlers are removed so the upload handler alone ends this
            // step.
            clientControl.OnCompletedAction -= clientControl_OnCompletedESAction;
            clientControl.OnCompletedAction -= clientControl_OnCompletedDownloadAction;
            clientControl.OnCompletedAction += clientControl_OnCompletedUploadAction;

            clientControl.ProtocolPath = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.LocalUser, "ExchangeProtocol.xml");

            // Navigation is locked again for the upload, because the ES handler's upload branch
            // does not unlock it.
            Wizard.DisableMoveToNextStep();
            Wizard.DisableMoveToBackStep();

            exchangeActive = true;
            clientControl.RunActionAsync();
        }


        /// <summary>
        /// Main connector exchange: builds a MoneyConnector, copies the five modes onto it,
        /// configures the client, generates the XML schema for the chosen direction and starts the
        /// run.
        /// </summary>
        private void LoadESExchange( )
        {
            // LogManager_LogFinish unsubscribes itself, so each subscription handles a single log
            // finish.
            Quaretix.ValleTra.DataConnectors.Log.LogManager.LogFinish += new Quaretix.ValleTra.DataConnectors.Log.LogManager.LogManagerEventHandler(LogManager_LogFinish);
            // The connector gets its deployed config path and a relation database named
            // MoneyConnector on the infrastructure database engine.
            Quaretix.ValleTra.DataConnectors.DataConnector dataConnector = new Quaretix.ValleTra.MoneyConnectors.MoneyConnector(Quaretix.ValleTra.DataExchange.DataConnectors.DataConnectorDeployer.GetConfigPath(typeof(Quaretix.ValleTra.MoneyConnectors.MoneyConnector)), new Quaretix.ValleTra.DataExchange.DataConnectors.DataConnectorRelationDatabase(InstanceInfo.Infrastructure.DbEngine, "MoneyConnector"));
            dataConnector.ImportCustomer = importAccounts;
            dataConnector.ImportOrder = importOrders;
            dataConnector.ImportProduct = importProducts;
            dataConnector.ExportCustomer = exportAccounts;
            dataConnector.ExportOrder = exportOrders;

            // For this run the cancel button is hidden and cancel confirmation is turned off.
            clientControl.VisibleCancelButton = false;
            clientControl.DisabledConfirmCancel = true;
            clientControl.Dock = DockStyle.Fill;

            clientControl.InitCore(System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.ApplicationRoot, "Config\\config.xml"), InstanceInfo.Infrastructure.BusinessCore.UserSession.IDSession, InstanceInfo.Infrastructure.WarehouseIndex.ToString());
            clientControl.ESConnector = dataConnector;

            clientControl.IDSelectedlanguage = InstanceInfo.Infrastructure.BusinessCore.ActiveLanguage.IDLanguage;
            clientControl.ForcedImportType = Quaretix.ValleTra.DataExchange.EnumImportMode.UseDataFile;

            clientControl.ExchangeMethod = import ? Quaretix.ValleTra.DataExchange.EnumExchangeMethod.ESImport : Quaretix.ValleTra.DataExchange.EnumExchangeMethod.ESExport;
            // Both flags follow the product import mode, even on an export run.
            clientControl.WithFiles = importProducts.ToString().Contains("WithFiles");
            clientControl.CreateImportFileList = importProducts.ToString().Contains("WithFiles");
            clientControl.ImportFileInfoPath = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.Temp, "importfileinfo.xml");

            // Data is read from the import channel's target location and written to the export
            // channel's source location; imported file paths are resolved from the input
            // directory.
            clientControl.InputDir = dataConnector.Configuration.Channels.Import.Locations.TargetDataLocation;
            clientControl.DestDir = dataConnector.Configuration.Channels.Export.Locations.SourceDataLocation;
            clientControl.ImportFileRootDir = clientControl.InputDir;
            clientControl.ExportTypeFile = Quaretix.ValleTra.DataExchange.EnumExchangeFile.XdtXml;

            clientControl.ProtocolPath = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.LocalUser, "ExportProtocol.xml");

            // Any download or upload handler is removed first, so only the ES handler completes
            // this run.
            clientControl.OnCompletedAction -= clientControl_OnCompletedDownloadAction;
            clientControl.OnCompletedAction -= clientControl_OnCompletedUploadAction;
            clientControl.OnCompletedAction += clientControl_OnCompletedESAction;

            // The schema is written to a fixed file in the Temp folder; the field keeps the path
            // so LogManager_LogFinish can copy it next to the logs.
            esConnectorTemplatePath = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.Temp, "esconnectortemplate.xml");
            if (import)
            {
                this.ExchangeWizard.ConnectorManager.GenerateValleTraImportSchema(esConnectorTemplatePath, importAccounts, importOrders, importProducts);
                clientControl.ImportXmlSchema = esConnectorTemplatePath;
            }
            else
            {
                this.ExchangeWizard.ConnectorManager.GenerateValleTraExportSchema(esConnectorTemplatePath, exportAccounts, exportOrders);
                clientControl.ExportXmlSchema = esConnectorTemplatePath;
            }

            exchangeActive = true;
            clientControl.RunActionAsync();
        }

        /// <summary>
        /// DeInitCore runs after every run because each following step calls InitCore again. On
        /// success the connector exchange starts; otherwise the failure is shown and Next is
        /// unlocked.
        /// </summary>
        private void clientControl_OnCompletedDownloadAction(Quaretix.ValleTra.DataExchange.ResultData args)
        {
            exchangeActive = false;
            clientControl.DeInitCore(); 
            if (args.Result == Quaretix.ValleTra.DataExchange.EnumFinishState.Success)
            {
                LoadESExchange();
            }
            else
            {
                pControlHolder.Controls.Clear();
                pControlHolder.Controls.Add(resultControl);

                resultControl.ProtocolPath = clientControl.ProtocolPath;
                resultControl.UpdateGuiData((int)args.Result, args.Error);
                resultControl.Dock = DockStyle.Fill;

                Wizard.EnableMoveToNextStep();
            }
        }

        /// <summary>
        /// Last step of an import that sends data to the server: it always shows the result,
        /// whatever the outcome.
        /// </summary>
        private void clientControl_OnCompletedUploadAction(Quaretix.ValleTra.DataExchange.ResultData args)
        {
            exchangeActive = false;
            clientControl.DeInitCore();

            pControlHolder.Controls.Clear();
            pControlHolder.Controls.Add(resultControl);

            resultControl.ProtocolPath = clientControl.ProtocolPath;
            resultControl.UpdateGuiData((int)args.Result, args.Error);
            resultControl.Dock = DockStyle.Fill;

            Wizard.EnableMoveToNextStep();
        }
        /// <summary>
        /// Example: an import with AfterImportSendToServer set that ends Success or WITHERRORS goes
        /// on to the upload. Any other outcome, and any export, shows the result.
        /// </summary>
        private void clientControl_OnCompletedESAction(Quaretix.ValleTra.DataExchange.ResultData args)
        {
            exchangeActive = false;
            clientControl.DeInitCore(); 
            if (import && afterImportSendToServer && (args.Result == Quaretix.ValleTra.DataExchange.EnumFinishState.Success || args.Result == Quaretix.ValleTra.DataExchange.EnumFinishState.WITHERRORS))
            {
                UpdateDataToServer();
            }
            else
            {
                // Progress is cleared before the result control replaces the client.
                clientControl.ClearProgress();
                pControlHolder.Controls.Clear();
                pControlHolder.Controls.Add(resultControl);

                resultControl.ProtocolPath = clientControl.ProtocolPath;
                resultControl.UpdateGuiData((int)args.Result, args.Error);
                resultControl.Dock = DockStyle.Fill;

                Wizard.EnableMoveToNextStep();
            }
        }

        /// <summary>
        /// Records the log folder on the result control and copies the generated schema into its
        /// Gui backup subfolder; any exception from the copy is caught and ignored, and the log
        /// folder is still recorded.
        /// </summary>
        private void LogManager_LogFinish(Quaretix.ValleTra.DataConnectors.Log.LogManagerEventArgs e)
        {
            Quaretix.ValleTra.DataConnectors.Log.LogManager.LogFinish -= LogManager_LogFinish;
            resultControl.LogFolder = e.LogFolder;
            try
            {
                // Example: Temp\esconnectortemplate.xml with log folder L is copied to
                // L\Gui\esconnectortemplate.xml.
                if (!string.IsNullOrEmpty(esConnectorTemplatePath)) System.IO.File.Copy(esConnectorTemplatePath, System.IO.Path.Combine(System.IO.Path.Combine(e.LogFolder, Quaretix.ValleTra.DataConnectors.Log.BackupFolder.Gui.ToString()), new System.IO.FileInfo(esConnectorTemplatePath).Name));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Casts the wizard this page was given; a wizard of another DefaultWizard type makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public ExchangeWizard ExchangeWizard
        {
            get
            {
                return (ExchangeWizard)Wizard;
            }
        }
    }
}
