namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// Import mode
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// No import anytihng.
        /// </summary>
        None,
        /// <summary>
        /// Full import all entitites.
        /// </summary>
        All,
        /// <summary>
        /// Import only ie. new orders.
        /// </summary>
        OnlyChange,
        /// <summary>
        /// Full import all entities and related binary files.
        /// </summary>
        AllWithFiles,
        /// <summary>
        /// Import only new orders and related order entities and files.
        /// </summary>
        OnlyChangeWithFiles,
        /// <summary>
        /// Import all entities with mirroring removed entities.
        /// </summary>
        AllMirror,
        /// <summary>
        /// Import new or updated orders and mirroring removed entities.
        /// </summary>
        OnlyChangeMirror,
        /// <summary>
        /// Import all entities with mirroring removed entities and files.
        /// </summary>
        AllWithFilesMirror,
        /// <summary>
        /// Import only new or updated orders with mirroring removed entities and related files.
        /// </summary>
        OnlyChangeWithFilesMirror,
        Disabled = None, Enabled = All, UpdateOnly = OnlyChange, EnabledWithFiles = AllWithFiles, UpdateOnlyWithFiles = OnlyChangeWithFiles, Mirror = AllMirror, MirrorWithFiles = AllWithFilesMirror
    }
}
