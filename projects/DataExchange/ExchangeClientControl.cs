using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataExchange.ValleTraServices;
using Quaretix.ValleTra.DataTransfer;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Misc.Cache;
using Quaretix.ValleTra.Misc.Configuration;
using Quaretix.ValleTra.Misc.Logging;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// What an exchange run does: Synchronization downloads the shop server's data and reads it into
    /// the shop, Import reads data files into the shop, ESImport runs the accounting connector's import
    /// and reads its target files, ESExport writes the shop's data into the connector's source files
    /// and runs its export.
    /// </summary>
    public enum EnumExchangeMethod { Synchronization, Import, ESImport, ESExport }

    /// <summary>
    /// Where an import takes its data from: UseDataFile reads the data files as they are.
    /// </summary>
    public enum EnumImportMode { UseDataFile }

    /// <summary>
    /// The format of the exported files: XdtXml, the shop's DATA files.
    /// </summary>
    public enum EnumExchangeFile { XdtXml }

    /// <summary>
    /// How an exchange run ended.
    /// </summary>
    public class ResultData
    {
        public EnumFinishState Result;
        public Exception Error;
    }

    /// <summary>
    /// Runs a data exchange in the background and shows its steps in a progress grid: the actions of
    /// ExchangeMethod over the exchange templates (ImportXmlSchema, ExportXmlSchema), with the shop of
    /// the config given to InitCore. The run's protocol is written to ProtocolPath; OnCompletedAction
    /// tells how it ended.
    /// </summary>
    public class ExchangeClientControl : UserControl
    {
        /// <summary>
        /// What the exchange's windows share: the designer's texts and the shop's web address.
        /// </summary>
        public static class InstanceInfo
        {
            public static LanguageManager LangManager { get; set; }

            public static string WWWAddress { get; set; }
        }

        public delegate void CompletedAction(ResultData args);

        public event CompletedAction OnCompletedAction;

        private ProgressGrid grid = new ProgressGrid();
        private Button btnCancel = new Button();
        private bool running;
        private BusinessCore core;
        private UserData userData = new UserData();
        private BaseExchangeAction currentAction;
        private Guid currentActionRow;
        private bool cancelled;
        private XmlDocument protocol;
        private bool visibleCancelButton = true;
        private List<Guid> actionRows = new List<Guid>();
        private HashSet<Guid> steps = new HashSet<Guid>();

        public ExchangeClientControl()
        {
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            btnCancel.Dock = DockStyle.Bottom;
            btnCancel.Text = InstanceInfo.LangManager == null ? "Storno" : InstanceInfo.LangManager.GetString(2);
            btnCancel.Click += delegate { btnCancel_Click(EventArgs.Empty); };
            Controls.Add(grid);
            Controls.Add(btnCancel);
        }

        public string ImportXmlSchema { get; set; }
        public string ExportXmlSchema { get; set; }
        public EnumExchangeMethod ExchangeMethod { get; set; }
        /// <summary>1: all objects, otherwise the changes.</summary>
        public int ExchangeMode { get; set; }
        public string ExchangeType { get; set; }
        public int ExchangeTypeNum { get; set; }
        public bool WithFiles { get; set; }
        public string ProtocolPath { get; set; }
        public ConfigManager ConfigManager { get; set; }
        public bool DisabledConfirmCancel { get; set; }
        public DataConnector ESConnector { get; set; }
        public int IDSelectedlanguage { get; set; }
        public EnumImportMode? ForcedImportType { get; set; }
        public bool CreateImportFileList { get; set; }
        public string ImportFileInfoPath { get; set; }
        public string InputDir { get; set; }
        public string DestDir { get; set; }
        public string ImportFileRootDir { get; set; }
        public EnumExchangeFile ExportTypeFile { get; set; }

        public bool VisibleCancelButton
        {
            get { return visibleCancelButton; }
            set { btnCancel.Visible = visibleCancelButton = value; }
        }

        /// <summary>
        /// Connects to the shop of the config (its database, business config and login by the warehouse
        /// index, the texts in its default language; its web server and login).
        /// </summary>
        public void InitCore(string ConfigPath, int IDSession, string WarehouseIndex)
        {
            ConfigPath = ConfigPath.Replace('\\', Path.DirectorySeparatorChar);
            if (ConfigManager == null)
            {
                ConfigManager = new ConfigManager();
                ConfigManager.LoadConfig(ConfigPath);
            }
            string shop = "Shop.DatabaseLayer.ConnectionString." + WarehouseIndex;
            string serverConfig = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(ConfigPath))), "serverconfig");
            core = new BusinessCore(new DBEngine(ConfigManager.ReadValue(shop, "CS")), new LogObject(), new CacheManager(), new Hashtable(), new BusinessLayerConfig(serverConfig));
            core.Login(ConfigManager.ReadValue(shop, "BusinessLayerUID"), ConfigManager.ReadValue(shop, "BusinessLayerPWD"));
            core.ActiveLanguage = core.GetDefaultLanguage();
            string connection = "Shop.Connection." + WarehouseIndex;
            if (ConfigManager.ValueExists(connection, "WWWAddress"))
            {
                InstanceInfo.WWWAddress = userData.ConfigTable.WWWAddress = Quaretix.ValleTra.Misc.General.ExchangeSoap.WebAddress(ConfigManager.ReadValue(connection, "WWWAddress"));
                userData.ServerUser = ConfigManager.ReadValue(connection, "ServerUser");
                userData.ServerPassword = ConfigManager.ReadValue(connection, "ServerPassword");
            }
        }

        public void DeInitCore()
        {
            core = null;
        }

        public void ClearProgress()
        {
            actionRows.ForEach(grid.DeleteAction);
            actionRows.Clear();
            grid.UpdateGridLayout();
        }

        /// <summary>
        /// Asks (unless DisabledConfirmCancel) and stops the run at its next step.
        /// </summary>
        public void btnCancel_Click(EventArgs e)
        {
            if (!running)
                return;
            if (!DisabledConfirmCancel && MessageBox.Show(this, InstanceInfo.LangManager == null ? "Storno?" : InstanceInfo.LangManager.GetString(2417), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            cancelled = true;
            BaseExchangeAction action = currentAction;
            if (action != null)
                action.Cancel = true;
        }

        public void RunActionAsync()
        {
            cancelled = false;
            userData.IDSelectedLanguage = IDSelectedlanguage;
            userData.WithPictures = WithFiles;
            userData.ExchangeMode = ExchangeMode == 1 ? EnumExchangeMode.ALL : EnumExchangeMode.CHANGES;
            running = true;
            new System.Threading.Thread(delegate()
            {
                ResultData result = Run();
                BeginInvoke((MethodInvoker)delegate
                {
                    running = false;
                    if (OnCompletedAction != null)
                        OnCompletedAction(result);
                });
            }).Start();
        }

        private ResultData Run()
        {
            protocol = new XmlDocument();
            protocol.AppendChild(protocol.CreateElement("Protocol")).Attributes.Append(protocol.CreateAttribute("Method")).Value = ExchangeMethod.ToString();
            ResultData result = new ResultData { Result = EnumFinishState.UNDEFINED };
            try
            {
                switch (ExchangeMethod)
                {
                    case EnumExchangeMethod.ESExport:
                        userData.OutputDir = DestDir;
                        userData.IsEsExchange = true;
                        userData.DataConnector = ESConnector;
                        result.Result = RunAction("Export", new LocalExportAction(core, userData, Template(ExportXmlSchema)));
                        if (result.Result == EnumFinishState.SUCCESS && !cancelled)
                            result.Result = RunConnector(false, result);
                        if (result.Result == EnumFinishState.SUCCESS || result.Result == EnumFinishState.WITHERRORS)
                            WriteESLastExports();
                        break;
                    case EnumExchangeMethod.ESImport:
                        result.Result = RunConnector(true, result);
                        if ((result.Result == EnumFinishState.SUCCESS || result.Result == EnumFinishState.WITHERRORS) && !cancelled)
                        {
                            EnumFinishState imported = RunAction("Import", new XmlImportAction(core, Template(ImportXmlSchema), InputDir));
                            result.Result = imported == EnumFinishState.SUCCESS ? result.Result : imported;
                        }
                        break;
                    case EnumExchangeMethod.Import:
                        result.Result = RunAction("Import", new XmlImportAction(core, Template(ImportXmlSchema), InputDir));
                        break;
                    case EnumExchangeMethod.Synchronization:
                        userData.LocalInDir = InputDir ?? Path.GetDirectoryName(ImportXmlSchema);
                        result.Result = RunAction("Download", new DownloadFilesAction(userData, Template(ImportXmlSchema)));
                        if (result.Result == EnumFinishState.SUCCESS && !cancelled)
                            result.Result = RunAction("Import", new XmlImportAction(core, Template(ImportXmlSchema), userData.LocalFilesInDir));
                        break;
                }
                if (ESConnector != null)
                    SendLogRecord(ESConnector.GetType().Name);
                if (cancelled)
                    result.Result = EnumFinishState.CANCELLED;
                if (result.Error == null && currentAction != null)
                    result.Error = currentAction.Error;
            }
            catch (Exception e)
            {
                result.Result = EnumFinishState.ABORT;
                result.Error = e;
            }
            protocol.DocumentElement.SetAttribute("Result", result.Result.ToString());
            if (result.Error != null)
                protocol.DocumentElement.AppendChild(protocol.CreateElement("Error")).InnerText = result.Error.ToString();
            if (!string.IsNullOrEmpty(ProtocolPath))
                protocol.Save(ProtocolPath);
            return result;
        }

        private static ExchangeConfig Template(string FileName)
        {
            XmlDocument template = new XmlDocument();
            template.Load(FileName);
            return new ExchangeConfig(template.DocumentElement);
        }

        /// <summary>
        /// Runs the action with a progress row and its steps below it, and notes it in the protocol.
        /// </summary>
        private EnumFinishState RunAction(string Name, BaseExchangeAction Action)
        {
            currentAction = Action;
            Guid row = currentActionRow = AddActionRow(Name);
            XmlElement entry = (XmlElement)protocol.DocumentElement.AppendChild(protocol.CreateElement("Action"));
            entry.SetAttribute("Name", Name);
            Action.Progressed += Action_Progressed;
            EnumFinishState state = Action.Execute();
            Invoke((MethodInvoker)delegate { grid.ProgressAction(row, 1, state.ToString()); });
            entry.SetAttribute("Result", state.ToString());
            foreach (string note in Action.Notes)
                entry.AppendChild(protocol.CreateElement("Note")).InnerText = note;
            if (Action.Error != null)
                entry.AppendChild(protocol.CreateElement("Error")).InnerText = Action.Error.Message;
            return state;
        }

        private Guid AddActionRow(string Name)
        {
            Guid row = Guid.NewGuid();
            actionRows.Add(row);
            Invoke((MethodInvoker)delegate
            {
                grid.AddAction(row, Name, string.Empty, -1, 0, 1);
                grid.UpdateGridLayout();
            });
            return row;
        }

        /// <summary>
        /// Shows the step; a step's start (its object type and count) goes into the protocol.
        /// </summary>
        private void Action_Progressed(object sender, ExchangeProgressEventArgs e)
        {
            e.Cancel = cancelled;
            if (steps.Add(e.SubAction))
            {
                XmlElement step = (XmlElement)protocol.DocumentElement.LastChild.AppendChild(protocol.CreateElement("Step"));
                step.SetAttribute("Name", e.Name ?? string.Empty);
                step.SetAttribute("Count", e.Count.ToString());
            }
            Guid action = currentActionRow;
            BeginInvoke((MethodInvoker)delegate
            {
                if (grid.GetSubAction(e.SubAction) == null)
                {
                    grid.AddSubAction(e.SubAction, action, e.Name, string.Empty, -1, 0, Math.Max(e.Count, 1));
                    grid.UpdateGridLayout();
                }
                else if (e.State != EnumFinishState.UNDEFINED)
                    grid.ProgressSubAction(e.SubAction, grid.GetSubAction(e.SubAction).MaximumProgress, e.State.ToString());
                else
                    grid.ProgressSubAction(e.SubAction, e.Position, e.Name);
            });
        }

        /// <summary>
        /// Runs the connector's import or export; its failure (a failure event: a refused login, an
        /// exception) ends the run ABORT with the failure's exception. A run that went through is
        /// WITHERRORS when a transfer record failed or the provider's state is WithErrors or Failed (some
        /// items refused), else SUCCESS.
        /// </summary>
        private EnumFinishState RunConnector(bool Import, ResultData Result)
        {
            string name = ESConnector.GetType().Name;
            Guid row = AddActionRow(name);
            States state = States.Undefine;
            bool failedRecords = false, aborted = false;
            ActionsIdentifier done = Import ? ActionsIdentifier.Import : ActionsIdentifier.Export;
            EventHandler<ExecutedCompletedEventArgs> completed = delegate(object sender, ExecutedCompletedEventArgs e)
            {
                if (e.ActionIdentifier != done)
                    return;
                state = e.State;
                failedRecords = e.ExchangeEntites.SelectMany(entity => entity.Transfers).SelectMany(transfer => transfer.TransferRecords.Values)
                    .Any(records => records.Exists(record => record.TransferState == States.Failed));
            };
            EventHandler<ExecutedFailEventArgs> failed = delegate(object sender, ExecutedFailEventArgs e) { aborted = true; Result.Error = e.Exception; };
            ESConnector.ExecuteCompleted += completed;
            ESConnector.ExecuteFailed += failed;
            try
            {
                if (Import) ESConnector.ExecuteImport(); else ESConnector.ExecuteExport();
            }
            finally
            {
                ESConnector.ExecuteCompleted -= completed;
                ESConnector.ExecuteFailed -= failed;
            }
            EnumFinishState result = aborted || (state != States.Success && state != States.WithErrors && state != States.Failed) ? EnumFinishState.ABORT
                : state == States.Success && !failedRecords ? EnumFinishState.SUCCESS : EnumFinishState.WITHERRORS;
            Invoke((MethodInvoker)delegate { grid.ProgressAction(row, 1, result.ToString()); });
            XmlElement entry = (XmlElement)protocol.DocumentElement.AppendChild(protocol.CreateElement("Action"));
            entry.SetAttribute("Name", name);
            entry.SetAttribute("Result", result.ToString());
            return result;
        }

        /// <summary>
        /// Tells the shop's logging service what the run transferred (the steps of its actions); a
        /// failure to send is noted in the protocol only.
        /// </summary>
        private void SendLogRecord(string ConnectorName)
        {
            if (string.IsNullOrEmpty(InstanceInfo.WWWAddress))
                return;
            try
            {
                LogRecord record = new LogRecord { ConnectorName = ConnectorName, ExchangeType = ExchangeMethod.ToString(), Source = Environment.MachineName };
                List<EntityTransferLogRecord> transfers = new List<EntityTransferLogRecord>();
                foreach (XmlElement step in protocol.SelectNodes("/Protocol/Action/Step"))
                    transfers.Add(new EntityTransferLogRecord { EntityName = step.GetAttribute("Name"), Count = int.Parse(step.GetAttribute("Count")) });
                record.EntityTransfers = transfers.ToArray();
                ValleTraControlService service = new ValleTraControlService();
                service.Url = InstanceInfo.WWWAddress + "/valletra/webservices/ControlService.asmx";
                service.LogRecord(record);
            }
            catch (Exception e)
            {
                protocol.DocumentElement.AppendChild(protocol.CreateElement("Note")).InnerText = "LogRecord: " + e.Message;
            }
        }

        /// <summary>
        /// Keeps the times of the exports to the accounting program as ES_EXPORT_{type} (en-US, to the
        /// millisecond: objects saved earlier in the same second are not changes), where the next export
        /// of changes starts.
        /// </summary>
        private void WriteESLastExports()
        {
            foreach (KeyValuePair<string, DateTime> export in userData.ESLastExports)
            {
                string key = "ES_EXPORT_" + export.Key;
                core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "DELETE FROM [SVR_GARBAGE] WHERE [strKey] = @key", new SqlParameter("@key", key));
                core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [SVR_GARBAGE] ([strKey], [strValue]) VALUES (@key, @value)",
                    new SqlParameter("@key", key), new SqlParameter("@value", export.Value.ToString("M/d/yyyy h:mm:ss.fff tt", CultureInfo.GetCultureInfo("en-US"))));
            }
        }
    }
}
