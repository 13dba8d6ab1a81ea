/*
 * Passes data connector and transform events to LogManager for one configuration. Begin events for
 * import or export start a log run. Completion and failure events add provider or transform
 * messages and close the run. Transform events record each transformation and back up its files.
 * The only state kept is the configuration handed to LogManager.Start.
 */
using System;
using System.Xml.Xsl;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;

namespace Quaretix.ValleTra.DataConnectors.Log
{
    internal class LogManagerListener : IDataConnectorListener, ITransformListener
    {
        #region fields

        private Configuration actualConfiguration;

        #endregion

        #region consturctors

        internal LogManagerListener(Configuration configuration)
        {
            this.actualConfiguration = configuration;
        }
        #endregion

        #region IDataConnectorListener methods

        /// <summary>
        /// Only import and export actions start a run; any other action identifier is ignored here.
        /// </summary>
        public void ExecuteBeginHandler(object sender, ExecutedBeginEventArgs e)
        {
            if (e.ActionIdentifier == ActionsIdentifier.Import)
                LogManager.Start(Quaretix.ValleTra.DataConnectors.Log.Action.Import, actualConfiguration, e.ExchangeEntites);
            else if (e.ActionIdentifier == ActionsIdentifier.Export)
                LogManager.Start(Quaretix.ValleTra.DataConnectors.Log.Action.Export, actualConfiguration, e.ExchangeEntites);
        }

        /// <summary>
        /// Select and update completions only log an info line. The run is closed only when the
        /// event marks the whole execution complete, so step completions leave it open.
        /// </summary>
        public void ExecuteCompletedHandler(object sender, ExecutedCompletedEventArgs e)
        {
            switch (e.ActionIdentifier)
            {
                case ActionsIdentifier.DataProviderSelectData:
                    LogManager.DataProviderMessage(MessageType.Info, "Výběr dat dokončen.");
                    break;

                case ActionsIdentifier.DataProviderUpdateData:
                    LogManager.DataProviderMessage(MessageType.Info, "Aktualizace dat dokončena.");
                    break;
            }

            if (e.IsExecuteCompleted)
                LogManager.Finish(e.State, e.ExchangeEntites);
        }

        /// <summary>
        /// Logs an error for transform, select and update failures. Any failure, whatever its
        /// action, then closes the run as Failed.
        /// </summary>
        public void ExecuteFailedHandler(object sender, ExecutedFailEventArgs e)
        {
            switch (e.ActionIdentifier)
            {
                case ActionsIdentifier.TransformData:
                    // The base exception's message is used so the innermost cause shows in the
                    // log.
                    LogManager.TransformMessage(MessageType.Error,
                    e.Exception.GetBaseException().Message, e.Exception);
                    break;

                case ActionsIdentifier.DataProviderSelectData:
                    LogManager.DataProviderMessage(MessageType.Error, "Výběr dat selhal", e.Exception);
                    break;

                case ActionsIdentifier.DataProviderUpdateData:
                    LogManager.DataProviderMessage(MessageType.Error, "Aktualizace dat selhala", e.Exception);
                    break;
            }
            LogManager.Finish(States.Failed, e.ExchangeEntites);
        }
        #endregion

        #region ITransformListener methods

        /// <summary>
        /// Always records the files and backs up the source. When the file is only copied, a note
        /// is logged instead of backing up the stylesheet.
        /// </summary>
        public void BeforeTransformHandler(object sender, TransformEventArgs e)
        {
            LogManager.Transform(e.SourceDataFile, e.StyleSheetFile, e.TargetDataFile);
            LogManager.BackupFile(BackupFolder.SourceFiles, e.SourceDataFile);

            if (e.JustCopy)
                LogManager.TransformMessage(String.Format("Zdrojový soubor {0} nemá být transformován, ale pouze zkopírován jako {1}.",e.SourceDataFile,e.TargetDataFile));
            else
                LogManager.BackupFile(BackupFolder.StyleSheet, e.StyleSheetFile);
        }

        /// <summary>
        /// The target is backed up only when it is kept.
        /// </summary>
        public void AfterTransformHandler(object sender, TransformEventArgs e)
        {
            if (!e.DiscardTargetDataFile)
                LogManager.BackupFile(BackupFolder.TargetFiles, e.TargetDataFile);
        }

        /// <summary>
        /// XSLT messages are trimmed before logging; null or empty ones are dropped.
        /// </summary>
        public void XsltMessageEncounteredHandler(object sender, XsltMessageEncounteredEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Message))
                LogManager.TransformMessage(e.Message.Trim());
        }
        #endregion
    }
}
