// Client proxy of the protocol sending service (SOAP 1.1, document/literal; its address is the setting
// ExchangeClientControl_cz_valletra_www_SendProtocolService unless the shop's own is given).
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Quaretix.ValleTra.DataExchange.cz.valletra.www
{
    [WebServiceBinding(Name = "SendProtocolSoap", Namespace = Ns)]
    public class SendProtocolService : SoapHttpClientProtocol
    {
        private const string Ns = "urn:shop-exchange";

        public SendProtocolService()
        {
            Url = Properties.Settings.Default.ExchangeClientControl_cz_valletra_www_SendProtocolService;
        }

        /// <summary>
        /// Hands the protocol (the file's name and text) over; true when it was taken.
        /// </summary>
        [SoapDocumentMethod(Ns + "/SendProtocol", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool SendProtocol(string fileName, string protocol)
        {
            return (bool)Invoke("SendProtocol", new object[] { fileName, protocol })[0];
        }
    }
}
