using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace Quaretix.ValleTra.Misc.General
{
    /// <summary>
    /// A call of the shop's exchange web service (SOAP, /valletra/webservices/exchange.asmx).
    /// </summary>
    public static class ExchangeSoap
    {
        private const string ServiceNs = "urn:shop-exchange";

        /// <summary>
        /// The shop's web address with http:// when it names no scheme, without a trailing slash.
        /// </summary>
        public static string WebAddress(string WWWAddress)
        {
            WWWAddress = WWWAddress.TrimEnd('/');
            return WWWAddress.Contains("://") ? WWWAddress : "http://" + WWWAddress;
        }

        /// <summary>
        /// The address of the exchange service on the shop's web server.
        /// </summary>
        public static string ServiceUrl(string WWWAddress)
        {
            return WebAddress(WWWAddress) + "/valletra/webservices/exchange.asmx";
        }

        /// <summary>
        /// Posts the method with its arguments as name, value pairs on the request (address, session
        /// cookies, proxy set by the caller); gives the text of its result, empty when it has none.
        /// </summary>
        public static string Call(HttpWebRequest Request, string Method, params string[] Arguments)
        {
            StringBuilder body = new StringBuilder();
            for (int i = 0; i < Arguments.Length; i += 2)
                body.AppendFormat("<{0}>{1}</{0}>", Arguments[i], SecurityElement.Escape(Arguments[i + 1]));
            byte[] envelope = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + Method + " xmlns=\"" + ServiceNs + "\">" + body + "</" + Method + "></soap:Body></soap:Envelope>");
            Request.Method = "POST";
            Request.ContentType = "text/xml; charset=utf-8";
            Request.Headers.Add("SOAPAction", "\"" + ServiceNs + "/" + Method + "\"");
            using (Stream stream = Request.GetRequestStream())
                stream.Write(envelope, 0, envelope.Length);
            XmlDocument response = new XmlDocument();
            using (WebResponse answer = Request.GetResponse())
                response.Load(answer.GetResponseStream());
            XmlNamespaceManager ns = new XmlNamespaceManager(response.NameTable);
            ns.AddNamespace("x", ServiceNs);
            XmlNode result = response.SelectSingleNode("//x:" + Method + "Result", ns);
            return result == null ? string.Empty : result.InnerText;
        }
    }
}
