namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// Wrapper interface for data connector events.
    /// </summary>
    public interface IDataConnectorListener
    {
        /// <summary>
        /// Event zpracovávající událost zahájení činnosti konektoru.
        /// </summary>
        /// <param name="sender">Objekt, ze kterého událost pochází.</param>
        /// <param name="e">Informující argumenty o události.</param>
        void ExecuteBeginHandler(object sender, ExecutedBeginEventArgs e);

        /// <summary>
        /// Event zpracovávající událost ukončení činnosti konektoru.
        /// </summary>
        /// <param name="sender">Objekt, ze kterého událost pochází.</param>
        /// <param name="e">Informující argumenty o události.</param>
        void ExecuteCompletedHandler(object sender, ExecutedCompletedEventArgs e);

        /// <summary>
        /// Event zpracovávající událost selhání činnosti konektoru.
        /// </summary>
        /// <param name="sender">Objekt, ze kterého událost pochází.</param>
        /// <param name="e">Informující argumenty o události.</param>
        void ExecuteFailedHandler(object sender, ExecutedFailEventArgs e);
    }
}
