// Client proxy of the shop's exchange web service (/valletra/webservices/exchange.asmx, SOAP 1.1,
// document/literal): login, a module's status and the licence restrictions of the shop.
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Quaretix.ValleTra.Designer.Codebooks.cz.valletra.www
{
    /// <summary>
    /// The namespace must equal the service's, and each SOAP action is formed as Ns plus "/" plus
    /// the method name.
    /// </summary>
    [WebServiceBinding(Name = "ExchangeLoginSoap", Namespace = Ns)]
    public class ExchangeLogin : SoapHttpClientProtocol
    {
        private const string Ns = "urn:shop-exchange";

        [SoapDocumentMethod(Ns + "/SimpleLogin", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public RequestResult SimpleLogin(string user, string password, string version)
        {
            // Invoke finds the proxy method by this name, so the string must match the C# method
            // name. The first element of the reply is the result.
            return (RequestResult)Invoke("SimpleLogin", new object[] { user, password, version })[0];
        }

        [SoapDocumentMethod(Ns + "/GetModuleStatus", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public ModuleStatusResult GetModuleStatus(string moduleName)
        {
            return (ModuleStatusResult)Invoke("GetModuleStatus", new object[] { moduleName })[0];
        }

        [SoapDocumentMethod(Ns + "/GetRestrictions", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public RestrictionsResult GetRestrictions()
        {
            return (RestrictionsResult)Invoke("GetRestrictions", new object[0])[0];
        }
    }

    public class RequestResult
    {
        public bool Result;
    }

    public class ModuleStatusResult
    {
        public EnumModuleStatus Status;
    }

    /// <summary>
    /// The member names are the XML values exchanged, so renaming one breaks reading the status.
    /// </summary>
    public enum EnumModuleStatus { ENABLED, DISABLED }

    public class RestrictionsResult
    {
        public string Licence;
        public MSRestrictionProxy[] Restrictions;
    }
}
