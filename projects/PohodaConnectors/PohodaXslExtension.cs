using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.PohodaConnectors
{
    /// <summary>
    /// The XSLT functions of the POHODA stylesheets and requests: the connector's functions plus the POHODA
    /// preferences.
    /// </summary>
    public class PohodaXslExtension : DataConnectorXslExtension
    {
        public PohodaXslExtension(Configuration configuration, IRelationDatabase relationDatabase)
            : base(configuration, relationDatabase)
        {
        }

        /// <summary>
        /// Which products the stock request asks for: All, Internet or Storage (with GetProductImportRequestValue).
        /// </summary>
        public string GetProductImportRequestType()
        {
            return Configuration.GetPreferenceWraper<PohodaPreferenceWraper>().ProductImportRequestType.ToString();
        }

        public string GetProductImportRequestValue()
        {
            return Configuration.GetPreferenceWraper<PohodaPreferenceWraper>().ProductImportRequestValue;
        }
    }
}
