// Stand-in for the shop's web server (own code): serves its web services (SOAP 1.1, document/literal,
// POST to any .asmx: the exchange service, the Money connector service, the logging and protocol services)
// from an XML data file of users, modules and Money exchange stamps, and the shop's files (GET /files/...,
// a folder's names for a path ending in '/') from the folder the data file's files attribute names, for a
// logged-in session. Each SOAP call is one public method of Exchange; calls and protocols it takes are
// printed, one line each.
// Usage: ShopWebStandIn.exe <port> <shop.xml>
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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

        public static string Files;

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

        public static bool LoggedIn(HttpListenerContext context)
        {
            Cookie session = context.Request.Cookies["session"];
            return session != null && sessions.Contains(session.Value);
        }

        static void CheckSession(HttpListenerContext context)
        {
            if (!LoggedIn(context))
                throw new Fault("Client", "Not logged in");
        }

        public static string GetModuleStatus(XmlElement call, HttpListenerContext context)
        {
            CheckSession(context);
            foreach (XmlElement module in Data.SelectNodes("/shop/module"))
                if (module.GetAttribute("name") == Arg(call, "moduleName"))
                    return "<Status>" + SecurityElement.Escape(module.GetAttribute("status")) + "</Status>";
            throw new Fault("Client", "Module not found: " + Arg(call, "moduleName"));
        }

        // The Money connector service: login with an error text, the stamps of the shop's full Money exchanges.
        public static string Login(XmlElement call, HttpListenerContext context)
        {
            return SimpleLogin(call, context) == "<Result>true</Result>" ? "<Error/>" : "<Error>Invalid user or password</Error>";
        }

        public static string GetServerMoneySvrGarbage(XmlElement call, HttpListenerContext context)
        {
            CheckSession(context);
            StringBuilder keys = new StringBuilder();
            foreach (XmlElement stamp in Data.SelectNodes("/shop/moneystamp"))
                keys.Append("<string>" + SecurityElement.Escape(stamp.GetAttribute("key")) + "</string>");
            return keys.ToString();
        }

        public static string LogOut(XmlElement call, HttpListenerContext context)
        {
            Cookie session = context.Request.Cookies["session"];
            if (session != null)
                sessions.Remove(session.Value);
            return string.Empty;
        }

        // Packs the files of <files>/<dir>/files/src into <dir>/files/zip/files.zip and lists them in <dir>/files/fileinfos.xml.
        public static string PackFiles(XmlElement call, HttpListenerContext context)
        {
            CheckSession(context);
            string dir = Path.Combine(Files, Arg(call, "dir"), "files");
            Directory.CreateDirectory(Path.Combine(dir, "zip"));
            string zip = Path.Combine(dir, "zip", "files.zip");
            File.Delete(zip);
            XmlDocument infos = new XmlDocument();
            infos.AppendChild(infos.CreateElement("files"));
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                foreach (string file in Directory.GetFiles(Path.Combine(dir, "src")))
                {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
                    XmlElement info = (XmlElement)infos.DocumentElement.AppendChild(infos.CreateElement("file"));
                    info.SetAttribute("name", Path.GetFileName(file));
                    info.SetAttribute("size", new FileInfo(file).Length.ToString());
                }
            infos.Save(Path.Combine(dir, "fileinfos.xml"));
            return "true";
        }

        // The connectors' logging service: each record is printed.
        public static string LogRecord(XmlElement call, HttpListenerContext context)
        {
            XmlElement record = (XmlElement)call.FirstChild;
            StringBuilder line = new StringBuilder("LogRecord " + Arg(record, "ConnectorName") + " " + Arg(record, "ExchangeType"));
            foreach (XmlElement entity in record.GetElementsByTagName("EntityTransferLogRecord", call.NamespaceURI))
                line.Append(" " + Arg(entity, "EntityName") + "=" + Arg(entity, "Count"));
            Console.WriteLine(line);
            return string.Empty;
        }

        // The protocol service takes a protocol that is well-formed XML and prints its name and root.
        public static string SendProtocol(XmlElement call, HttpListenerContext context)
        {
            XmlDocument protocol = new XmlDocument();
            try { protocol.LoadXml(Arg(call, "protocol")); }
            catch (XmlException) { return "false"; }
            Console.WriteLine("Protocol " + Arg(call, "fileName") + " " + protocol.DocumentElement.Name + " " + protocol.DocumentElement.GetAttribute("Result"));
            return "true";
        }

        // The designer's data of a sync type (data/table[@name,@key]/row): an upload of all replaces the
        // server's copy, an upload of changes replaces its rows of the same keys; a download gives the copy.
        static readonly Dictionary<string, XmlDocument> synced = new Dictionary<string, XmlDocument>();

        public static string UploadData(XmlElement call, HttpListenerContext context)
        {
            CheckSession(context);
            XmlDocument data = new XmlDocument();
            data.LoadXml(Arg(call, "data"));
            XmlDocument copy;
            if (Arg(call, "changes") != "true" || !synced.TryGetValue(Arg(call, "type"), out copy))
                synced[Arg(call, "type")] = copy = data;
            else
                foreach (XmlElement table in data.SelectNodes("data/table"))
                {
                    XmlElement target = (XmlElement)copy.SelectSingleNode("data/table[@name='" + table.GetAttribute("name") + "']")
                        ?? (XmlElement)copy.DocumentElement.AppendChild(copy.ImportNode(table.CloneNode(false), false));
                    foreach (XmlElement row in table.SelectNodes("row"))
                    {
                        XmlNode old = target.SelectSingleNode("row[@" + table.GetAttribute("key") + "='" + row.GetAttribute(table.GetAttribute("key")) + "']");
                        if (old != null)
                            target.RemoveChild(old);
                        target.AppendChild(copy.ImportNode(row, true));
                    }
                }
            Console.WriteLine("UploadData " + Arg(call, "type") + " " + data.SelectNodes("data/table/row").Count);
            return "true";
        }

        public static string DownloadData(XmlElement call, HttpListenerContext context)
        {
            CheckSession(context);
            XmlDocument copy;
            return SecurityElement.Escape(synced.TryGetValue(Arg(call, "type"), out copy) ? copy.OuterXml : "<data/>");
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
            if (Exchange.Data.DocumentElement.HasAttribute("files"))
                Exchange.Files = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[1])), Exchange.Data.DocumentElement.GetAttribute("files"));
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
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                if (context.Request.HttpMethod == "GET" && path.StartsWith("/files/") && Exchange.Files != null)
                {
                    ServeFile(context, path.Substring("/files/".Length));
                    return;
                }
                if (context.Request.HttpMethod != "POST" || !path.EndsWith(".asmx"))
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlElement call = (XmlElement)request.DocumentElement["Body", SoapNs].SelectSingleNode("*");
                // The call is picked by the body element's local name on any .asmx path, with no
                // regard to the SOAPAction header, unlike ASP.NET web services, where each .asmx
                // has its own methods and calls are routed by SOAPAction by default.
                MethodInfo method = typeof(Exchange).GetMethod(call.LocalName);
                if (method == null)
                    throw new Fault("Client", "Unknown call " + call.LocalName);
                string name = call.LocalName;
                string result = (string)method.Invoke(null, new object[] { call, context });
                body = "<" + name + "Response xmlns=\"" + call.NamespaceURI + "\">"
                    + (result.Length == 0 ? string.Empty : "<" + name + "Result>" + result + "</" + name + "Result>") + "</" + name + "Response>";
            }
            catch (Exception exception)
            {
                Exception cause = exception.InnerException ?? exception;
                // Any exception that is not a Fault is reported with the code Client, while an
                // ASP.NET web service reports an exception thrown in a web method as soap:Server.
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

        // A file of the shop's file folder, or the names in a folder (path ending in '/'), for a logged-in session.
        static void ServeFile(HttpListenerContext context, string relative)
        {
            string local = Path.Combine(Exchange.Files, relative.TrimEnd('/'));
            byte[] bytes = null;
            if (!Exchange.LoggedIn(context))
                context.Response.StatusCode = 403;
            else if (relative.EndsWith("/") && Directory.Exists(local))
                bytes = Encoding.UTF8.GetBytes(string.Join("\n", Array.ConvertAll(Directory.GetFiles(local), Path.GetFileName)));
            else if (!relative.EndsWith("/") && File.Exists(local))
                bytes = File.ReadAllBytes(local);
            else
                context.Response.StatusCode = 404;
            if (bytes != null)
            {
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }
    }
}
