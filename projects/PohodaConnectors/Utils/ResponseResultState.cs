namespace Quaretix.ValleTra.PohodaConnectors.Utils
{
    /// <summary>
    /// The state attribute of POHODA's responses (ok, warning, error).
    /// </summary>
    enum ResponseResultState
    {
        Ok,
        Warning,
        Error
    }
}
