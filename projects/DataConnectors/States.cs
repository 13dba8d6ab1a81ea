namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// Transfer States
    /// </summary>
    public enum States
    {
        /// <summary>
        /// State is not defined.
        /// </summary>
        Undefine,
        /// <summary>
        /// Unknown State.
        /// </summary>
        Uknow,
        /// <summary>
        /// Operation ended successfully without errors.
        /// </summary>
        Success,
        /// <summary>
        /// Operation ended successfully with some errors.
        /// </summary>
        WithErrors,
        /// <summary>
        /// Operation ended with eroors.
        /// </summary>
        Failed,
        /// <summary>
        /// The state is ignored and left to the application default settings.
        /// </summary>
        Ignored,
        DataNotFound,
        Validation,
        Ok = Success, DataProcessed = Success, Warning = WithErrors, Error = Failed, Fatal = Failed, Unprocessed = Uknow
    }
}
