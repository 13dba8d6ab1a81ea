// Stand-in for the shop's web server (own code): serves the exchange web service
// POST /valletra/webservices/exchange.asmx (SOAP 1.1, document/literal, namespace urn:shop-exchange)
// from an XML data file of users and modules. Each SOAP call is one public method of Exchange.
// Usage: ShopWebStandIn.exe <port> <shop.xml>
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text;
using System.Xml;

namespace ShopWebStandIn
{
    class Fault : Exception
    {
        public readonly string Code;
        public Fault(string code, string message) : base(message) { Code = code; }
    }

    static class Exchange
    {
        public static XmlDocument Data = new XmlDocument();
        static readonly HashSet<string> sessions = new HashSet<string>();

        static string Arg(XmlElement call, string name)
        {
            XmlElement arg = call[name, call.NamespaceURI];
            return arg == null ? null : arg.InnerText;
        }

        public static string SimpleLogin(XmlElement call, HttpListenerContext context)
        {
            foreach (XmlElement user in Data.SelectNodes("/shop/user"))
                if (user.GetAttribute("name") == Arg(call, "user") && user.GetAttribute("password") == Arg(call, "password"))
                {
                    string id = Guid.NewGuid().ToString("N");
                    sessions.Add(id);
                    context.Response.AppendHeader("Set-Cookie", "session=" + id + "; path=/");
                    return "<Result>true</Result>";
                }
            return "<Result>false</Result>";
        }

        public static string GetModuleStatus(XmlElement call, HttpListenerContext context)
        {
            Cookie session = context.Request.Cookies["session"];
            if (session == null || !sessions.Contains(session.Value))
                throw new Fault("Client", "Not logged in");
            foreach (XmlElement module in Data.SelectNodes("/shop/module"))
                if (module.GetAttribute("name") == Arg(call, "moduleName"))
                    return "<Status>" + SecurityElement.Escape(module.GetAttribute("status")) + "</Status>";
            throw new Fault("Client", "Module not found: " + Arg(call, "moduleName"));
        }

        // The licence data is never granted.
        public static string GetRestrictions(XmlElement call, HttpListenerContext context)
        {
            throw new Fault("Server", "Licence data refused");
        }
    }

    static class Program
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        static void Main(string[] args)
        {
            Exchange.Data.Load(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("ready");
            while (true)
                Serve(listener.GetContext());
        }

        static void Serve(HttpListenerContext context)
        {
            string body;
            try
            {
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/valletra/webservices/exchange.asmx")
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlElement call = (XmlElement)request.DocumentElement["Body", SoapNs].SelectSingleNode("*");
                MethodInfo method = typeof(Exchange).GetMethod(call.LocalName);
                if (method == null)
                    throw new Fault("Client", "Unknown call " + call.LocalName);
                string name = call.LocalName;
                body = "<" + name + "Response xmlns=\"urn:shop-exchange\"><" + name + "Result>"
                    + method.Invoke(null, new object[] { call, context })
                    + "</" + name + "Result></" + name + "Response>";
            }
            catch (Exception exception)
            {
                Exception cause = exception.InnerException ?? exception;
                Fault fault = cause as Fault ?? new Fault("Client", cause.Message);
                context.Response.StatusCode = 500;
                body = "<soap:Fault><faultcode>soap:" + fault.Code + "</faultcode><faultstring>"
                    + SecurityElement.Escape(fault.Message) + "</faultstring><detail/></soap:Fault>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\""
                + SoapNs + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
