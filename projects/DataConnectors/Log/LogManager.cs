/*
 * Keeps one process-wide log session in static fields. Start creates a protocol and a timestamped
 * log folder, optionally with backup subfolders and a copy of the configuration file. While a
 * session is active, the message methods, Transform and BackupFile add to the protocol. Finish
 * totals the transfer records per table, serializes the protocol to LogProtocol.xml, clears the
 * state and raises LogFinish. Every Start must be paired with Finish. No locking is used, so all
 * callers in the process share this state.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Collections.Generic;
using Quaretix.ValleTra.DataConnectors.Log.File;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors.Log
{
    public static class LogManager
    {
        public const string LogProtocol = "LogProtocol.xml";

        /// <summary>
        /// This flag is true only between a successful Start with logging enabled and the next
        /// Finish. Every message and backup method does nothing while it is false.
        /// </summary>
        private static bool logProcess = false;
        private static LogProtocol logProtocol;
        private static LogService logService;
        private static TransformSection actualTransform;

        public delegate void LogManagerEventHandler(LogManagerEventArgs e);
        public static event LogManagerEventHandler LogStart;
        public static event LogManagerEventHandler LogFinish;

        internal static void Start(Action action, Configuration setting, IEnumerable<ExchangeEntity> exchangeEntites)
        {
            // With logging disabled the flag is never set, so repeated Start calls without Finish
            // do not throw.
            if (logProcess) throw new DataConnectorException("Logování je aktuálně používané někým jiným. Pro ukončení logování je zapotřebí zavolat metodu Finish.");
            
            try
            {
                if (!setting.LogService.IsEnable) return;

                logProtocol = new LogProtocol();
                logProtocol.Header.Action = action;
                logProtocol.Header.Start = DateTime.Now;

                foreach (ExchangeEntity extis in exchangeEntites)
                {
                    logProtocol.Header.ExchangeEntityInfos.Add(new ExchangeEntityInfo(extis.Name, extis.Mode));
                }
                        
                // A copy of the configured LogService with a timestamped subfolder (for example
                // "...\31-12-2020-23-59-59"), so the configured folder stays as it is.
                logService = new LogService() { IsEnable = true, Backup = setting.LogService.Backup, Folder = Path.Combine(setting.LogService.Folder, DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")) };
                
                // The flag is set before the folders are created, because BackupFile below returns
                // early unless a session is active.
                logProcess = true;
                    
                // vytvoření adresáře pro logování
                if (!Directory.Exists(logService.Folder)) Directory.CreateDirectory(logService.Folder);
                // vytvoření adresářů pro logování
                if (logService.Backup.IsEnable)
                {
                    // One subfolder is created for each BackupFolder name. BackupFile builds its
                    // destination from the same enum names, so the two always match.
                    foreach (string folder in Enum.GetNames(typeof(BackupFolder)))
                    {
                        Directory.CreateDirectory(Path.Combine(logService.Folder, folder));
                    }

                    BackupFile(BackupFolder.Miscellaneously, setting.Path); // zálohování konfiguračního souboru
                }

                OnLogStart(new LogManagerEventArgs() { Action = action, LogFolder = logService.Folder });
            }
            catch(Exception ex)
            {
                // Clearing the flag on failure lets a later Start run instead of being rejected as
                // a session already in use.
                logProcess = false;
                throw ex;
            }
        }

        internal static void Finish(States completeState, IEnumerable<ExchangeEntity> exchangeEntites)
        {
            // The flag is cleared first, so messages logged after this point are dropped. Without
            // an active session, the method returns here and LogFinish is not raised.
            logProcess = false;

            if (logService == null || !logService.IsEnable) return;

            string logProtocolLocation = Path.Combine(logService.Folder, LogProtocol);

            try
            {
                logProtocol.Header.End = DateTime.Now;
                logProtocol.Header.ResultState = completeState;

                // Records are grouped by table key across all entities and transfers. For example,
                // key "Orders" holding 3 records in one transfer and 2 in another, one of them not
                // Success, gives one table with Count 5 and Unsuccess 1. A key whose lists are
                // empty or null still yields a table with Count 0.
                if (exchangeEntites != null)
                {
                    Dictionary<string, TransferRecordTable> trts = new Dictionary<string, TransferRecordTable>();
                    foreach (ExchangeEntity extis in exchangeEntites)
                    {
                        foreach (DataExchangeLayer.Transfer transfer in extis.Transfers)
                        {
                            foreach (KeyValuePair<string, List<TransferRecord>> transferRecords in transfer.TransferRecords)
                            {
                                if (!trts.ContainsKey(transferRecords.Key)) trts.Add(transferRecords.Key, new TransferRecordTable(transferRecords.Key, new List<TransferRecord>()));
                                if (transferRecords.Value != null && transferRecords.Value.Count > 0) trts[transferRecords.Key].TransferRecords.AddRange(transferRecords.Value);
                            }
                        }
                    }
                    foreach (TransferRecordTable trt in trts.Values)
                    {
                        trt.Count = trt.TransferRecords.Count;
                        trt.Unsuccess = trt.TransferRecords.FindAll(tr => tr.TransferState != States.Success).Count;
                        logProtocol.Header.TransferRecordTables.Add(trt);
                    }
                }

                // serializace logu do xml
                XmlSerializer serializer = new XmlSerializer(typeof(LogProtocol));

                using (Stream writer = System.IO.File.Create(logProtocolLocation))
                {
                    serializer.Serialize(writer, logProtocol);
                }
            }
            catch{ }

            // Failures in the totals or the file writing are swallowed above, so this event is
            // raised, and the protocol path reported, even when the file was not written.
            LogManagerEventArgs e = new LogManagerEventArgs();

            e.Action = logProtocol.Header.Action;
            e.LogFolder = logService.Folder;
            e.LogProtocolPath = logProtocolLocation;
            e.CompleteState = completeState;

            // Clearing these fields means the next session starts fresh and cannot add messages to
            // an old transform section.
            actualTransform = null;
            logService = null;
            logProtocol = null;

            OnLogFinish(e);
        }

        /// <summary>
        /// Reads any protocol file written by Finish and is independent of the active session.
        /// FileMode.Open throws if the file does not exist.
        /// </summary>
        public static LogProtocol Load(String file)
        {
            LogProtocol logProtocol = null;
            XmlSerializer serializer = new XmlSerializer(typeof(LogProtocol));

            using (Stream reader = System.IO.File.Open(file, FileMode.Open))
            {
                logProtocol = (LogProtocol)serializer.Deserialize(reader);
            }

            return logProtocol;
        }

        public static void DataProviderMessage(MessageType type, string message)
        {
            DataProviderMessage(type, message, null);
        }

        /// <summary>
        /// Messages sent before Start or after Finish are dropped without an error.
        /// </summary>
        public static void DataProviderMessage(MessageType type, string message, Exception error)
        {
            if (!logProcess) return;

            logProtocol.DataProviderSection.Messages.Add(new Message(type, message, error));
        }

        public static void LogMessage(MessageType type, string message)
        {
            LogMessage(type, message, null);
        }

        public static void LogMessage(MessageType type, string message, Exception error)
        {
            if (!logProcess) return;

            logProtocol.Header.Messages.Add(new Message(type, message, error));
        }

        /// <summary>
        /// Starts a new transform section; later TransformMessage calls attach to it until
        /// Transform is called again.
        /// </summary>
        public static void Transform(string sourceDataFile, string styleSheet, string targetDataFile)
        {
            if (!logProcess) return;

            actualTransform = new TransformSection();
            actualTransform.SourceDataFile = sourceDataFile;
            actualTransform.StyleSheet = styleSheet;
            actualTransform.TargetDataFile = targetDataFile;
            logProtocol.TransformSection.Add(actualTransform);
        }

        public static void TransformMessage(string message)
        {
            TransformMessage(MessageType.Info, message, null);
        }

        public static void TransformMessage(MessageType type, string message)
        {
            TransformMessage(type, message, null);
        }

        public static void TransformMessage(MessageType type, string message, Exception error)
        {
            if (!logProcess) return;

            // A message with no preceding Transform call gets a section whose file names are all
            // empty.
            if (actualTransform == null) Transform(string.Empty, string.Empty, string.Empty);
            actualTransform.Messages.Add(new Message(type, message, error));
        }

        public static void BackupFile(BackupFolder backupFolder, string file)
        {
            // An inline stylesheet or a configuration made in memory has no file.
            if (!logProcess || string.IsNullOrEmpty(file)) return;

            // The destination is the log folder, then the BackupFolder name, then the file name.
            // For example, "C:\cfg\a.xml" with Miscellaneously becomes "<log
            // folder>\Miscellaneously\a.xml", and an existing copy there is overwritten.
            TryBackupFile(file, Path.Combine(Path.Combine(logService.Folder, backupFolder.ToString()), new FileInfo(file).Name));
        }

        // pokus zálohovat soubory v několika pokusech s časovou prodlevou
        private static void TryBackupFile(string sourceFileName, string destFileName)
        {
            if (!logProcess || !logService.Backup.IsEnable) return;
                
            int actualAttempt = 0;
            Exception exception = null;
            // With Attempt set to 3, the copy is tried up to three times, sleeping StayTime before
            // the second and third tries. The first success returns immediately. An Attempt of
            // zero or less makes no copy and goes straight to the warning, with an empty exception
            // text.
            while (actualAttempt++ < logService.Backup.Attempt)
            {
                if (actualAttempt > 1) Thread.Sleep(logService.Backup.StayTime);

                try
                {
                    System.IO.File.Copy(sourceFileName, destFileName, true);
                }
                catch (Exception ex)
                {
                    exception = ex;
                    continue;
                }

                return;
            }

            // A failed backup is recorded as a warning in the protocol header and is never thrown
            // to the caller.
            logProtocol.Header.Messages.Add(new Message(MessageType.Warning, string.Format("Záloha souboru {0} do {1} se nezdařila. {2}", sourceFileName, destFileName, exception != null ? exception.Message : string.Empty)));
        }

        private static void OnLogStart(LogManagerEventArgs e)
        {
            if (LogStart != null) LogStart(e); 
        }

        private static void OnLogFinish(LogManagerEventArgs e)
        {
            if (LogFinish != null) LogFinish(e);
        }
    }
}
