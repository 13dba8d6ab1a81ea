namespace Quaretix.ValleTra.DataExchange.ValleTraServices
{
    /// <summary>
    /// Called when an asynchronous call ends; the arguments' Error and Cancelled tell how it ended.
    /// </summary>
    public delegate void LogRecordCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
