using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace Quaretix.ValleTra.DataTransfer
{
    /// <summary>
    /// Talks to the shop's web server: logs in through its exchange web service (SOAP), asks it to pack
    /// the exchange's files and downloads files and folder listings from /files/ with the login's session.
    /// </summary>
    public class DataTransporter
    {
        /// <summary>
        /// TEST only logs in; SendWWWRequest does nothing more for it.
        /// </summary>
        public enum EnumWWWAction { PACK, TEST }

        public delegate void InitDownloadFiles(long Count);
        public delegate void DownloadingFiles(long Position, out bool Cancel, string Name);

        public event InitDownloadFiles OnInitDownloadFiles;
        public event DownloadingFiles OnDownloadingFiles;

        private UserData _UserData;
        private CookieContainer _Cookies;

        public DataTransporter(UserData UserData)
        {
            _UserData = UserData;
        }

        /// <summary>
        /// Logs in (a refused login throws); PACK then packs the files of RemoteOutDir on the server.
        /// </summary>
        public void SendWWWRequest(EnumWWWAction Action, object Parameters)
        {
            // Every request logs in again, replacing the session cookies.
            Login();
            if (Action == EnumWWWAction.PACK)
                Call("PackFiles", "dir", _UserData.RemoteOutDir);
        }

        public string[] ListDirectory(string RemoteDir)
        {
            // Logs in only when there is no session yet; a refused login leaves none, so the next
            // call tries again.
            if (_Cookies == null)
                Login();
            // The trailing slash asks the server for the folder's listing, read as one name per
            // line; e.g. "out\orders\" becomes "out/orders/".
            string path = RemotePath(RemoteDir).TrimEnd('/') + "/";
            using (StreamReader reader = new StreamReader(Get(path).GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void DownloadFile(string RemoteFile, string LocalFile)
        {
            if (_Cookies == null)
                Login();
            // An existing local file is overwritten.
            using (WebResponse response = Get(RemotePath(RemoteFile)))
            using (Stream input = response.GetResponseStream())
            using (FileStream output = File.Create(LocalFile))
                input.CopyTo(output);
        }

        /// <summary>
        /// Downloads each file of the server's folder into the local folder; stops when a handler cancels.
        /// </summary>
        public void DownloadFiles(string RemoteDir, string LocalDir)
        {
            // Listing (and any login) happens before OnInitDownloadFiles gets the count.
            string[] names = ListDirectory(RemoteDir);
            if (OnInitDownloadFiles != null)
                OnInitDownloadFiles(names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                // Reported after the download, with a position counted from 1, so a cancel leaves
                // exactly that many files on disk.
                DownloadFile(RemoteDir + "/" + names[i], Path.Combine(LocalDir, names[i]));
                bool cancel = false;
                if (OnDownloadingFiles != null)
                    OnDownloadingFiles(i + 1, out cancel, names[i]);
                if (cancel)
                    return;
            }
        }

        private void Login()
        {
            // A fresh container before the login call, so the session cookie set by the login is
            // kept and sent by every later NewRequest.
            _Cookies = new CookieContainer();
            // The service replies with "true" or "false" as text.
            if (!bool.Parse(Call("SimpleLogin", "user", _UserData.ServerUser, "password", _UserData.ServerPassword, "version", "1")))
            {
                // Cleared so the next download logs in again instead of using a refused session.
                _Cookies = null;
                throw new WebException(string.Format("Login of {0} to {1} failed.", _UserData.ServerUser, _UserData.ConfigTable.WWWAddress));
            }
        }

        private string Call(string Method, params string[] Arguments)
        {
            return Quaretix.ValleTra.Misc.General.ExchangeSoap.Call(NewRequest(Quaretix.ValleTra.Misc.General.ExchangeSoap.ServiceUrl(_UserData.ConfigTable.WWWAddress)), Method, Arguments);
        }

        private WebResponse Get(string Path)
        {
            return NewRequest(_UserData.ConfigTable.WWWAddress + "/files/" + Path).GetResponse();
        }

        private HttpWebRequest NewRequest(string Url)
        {
            HttpWebRequest web = (HttpWebRequest)WebRequest.Create(Url);
            // Before the first login no cookies are sent.
            web.CookieContainer = _Cookies;
            // The request's own proxy is replaced only when one is configured.
            if (_UserData.ConfigTable.ProxySettings.WWWProxy != null)
                web.Proxy = _UserData.ConfigTable.ProxySettings.WWWProxy;
            return web;
        }

        private static string RemotePath(string Path)
        {
            // Backslashes become slashes and outer slashes go; e.g. "\out\a.zip" becomes
            // "out/a.zip".
            return Path.Replace('\\', '/').Trim('/');
        }
    }
}
