// Client proxy of the shop's Money connector service (<shop>/valletra/webservices/MoneyConnectorConvertor.asmx,
// SOAP 1.1, document/literal): login, the stamps of the shop's full Money exchanges, logout.
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Quaretix.ValleTra.DataExchange.WebServices
{
    [WebServiceBinding(Name = "MoneyConnectorConvertorSoap", Namespace = Ns)]
    public class MoneyConnectorConvertor : SoapHttpClientProtocol
    {
        private const string Ns = "urn:shop-exchange";

        [SoapDocumentMethod(Ns + "/Login", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public RequestResult Login(string user, string password)
        {
            return (RequestResult)Invoke("Login", new object[] { user, password })[0];
        }

        [SoapDocumentMethod(Ns + "/GetServerMoneySvrGarbage", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string[] GetServerMoneySvrGarbage()
        {
            return (string[])Invoke("GetServerMoneySvrGarbage", new object[0])[0];
        }

        [SoapDocumentMethod(Ns + "/LogOut", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void LogOut()
        {
            Invoke("LogOut", new object[0]);
        }
    }

    /// <summary>
    /// Empty Error: the call succeeded.
    /// </summary>
    public class RequestResult
    {
        public string Error;
    }
}
