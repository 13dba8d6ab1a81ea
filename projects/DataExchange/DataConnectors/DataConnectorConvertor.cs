using System;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.DataExchange.DataConnectors
{
    public class ExecuteCompletedEventArgs : EventArgs
    {
        public ExecuteCompletedEventArgs(bool IsSuccess, Exception Exception)
        {
            this.IsSuccess = IsSuccess;
            this.Exception = Exception;
        }

        public bool IsSuccess { get; private set; }

        public Exception Exception { get; private set; }
    }

    /// <summary>
    /// Moves a connector's ValleTraID-ExternalID pairs from the relation database of its configuration
    /// file into the shop's database (DataConnectorRelationDatabase), keeping each pair's last transfer
    /// time, and empties the file's tables.
    /// </summary>
    public class DataConnectorConvertor
    {
        private string configurationPath;
        private IRelationDatabase target;

        public event EventHandler<ExecuteCompletedEventArgs> ConvertCompleted;

        public DataConnectorConvertor(string configurationPath, IRelationDatabase target)
        {
            this.configurationPath = configurationPath;
            this.target = target;
        }

        public void Convert()
        {
            try
            {
                Configuration configuration = ConfigurationManager.Load(configurationPath);
                foreach (Table table in configuration.DefaultRelationDatabase.Tables)
                {
                    foreach (Record record in table.Records)
                    {
                        // The pair is inserted before its transfer time is set; a record without
                        // Updated gets no time.
                        target.Insert(record.ValleTraID, record.ExternalID, table.Name);
                        if (record.Updated.HasValue)
                            target.UpdateLastTransferTime(record.ValleTraID, record.ExternalID, table.Name, record.Updated.Value);
                    }
                    // A table is emptied only after all its records are inserted. A failed insert
                    // skips the save, so the file keeps every record, and another run inserts
                    // again the pairs already moved.
                    table.Records.Clear();
                }
                // The file is saved with its tables emptied, so a later run finds nothing left to
                // move.
                ConfigurationManager.Save(configuration, configurationPath);
            }
            catch (Exception e)
            {
                // Failures are not thrown on; they reach the caller only through ConvertCompleted
                // with IsSuccess false.
                OnConvertCompleted(new ExecuteCompletedEventArgs(false, e));
                return;
            }
            // Raised outside the try, so an exception from a handler is never reported as a failed
            // conversion.
            OnConvertCompleted(new ExecuteCompletedEventArgs(true, null));
        }

        private void OnConvertCompleted(ExecuteCompletedEventArgs e)
        {
            if (ConvertCompleted != null)
                ConvertCompleted(this, e);
        }
    }
}
