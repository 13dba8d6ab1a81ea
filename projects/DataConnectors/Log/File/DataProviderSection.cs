/*
 * Message section for the data provider part of a log, adding nothing to MessageSection.
 */
namespace Quaretix.ValleTra.DataConnectors.Log.File {
    public class DataProviderSection : MessageSection { }
}
