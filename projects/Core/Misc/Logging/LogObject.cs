namespace Quaretix.ValleTra.Misc.Logging
{
    /// <summary>
    /// The log handed from the host to the business core and the modules. No caller writes to it
    /// yet, so it has no members.
    /// </summary>
    public class LogObject
    {
    }
}
