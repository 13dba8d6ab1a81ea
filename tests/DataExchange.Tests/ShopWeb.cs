using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Core.Tests;
using Quaretix.ValleTra.DataTransfer;

namespace DataExchange.Tests
{
    /// <summary>
    /// The shop web server stand-in (stubs/shopweb) on a free port over a data file with the user
    /// admin/admin, its Money stamps and its file folder; the lines it prints are kept.
    /// </summary>
    public sealed class ShopWeb : System.IDisposable
    {
        private readonly Process web;
        public readonly string Files = Path.Combine(Path.GetTempPath(), "web-" + System.Guid.NewGuid().ToString("N"));
        public readonly List<string> Printed = new List<string>();
        public readonly string Address;

        public ShopWeb(string stamps)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(Files);
            string data = Path.Combine(Files, "shop.xml");
            // The stamps are pasted in as raw markup, so they must be a well-formed XML fragment
            // or empty. files="." serves the Files folder itself.
            File.WriteAllText(data, "<shop files=\".\"><user name=\"admin\" password=\"admin\"/>" + stamps + "</shop>");
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(SqlServerFixture.RepoRoot(), "stubs", "shopweb", "bin", "ShopWebStandIn.exe"), port, data));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            web = Process.Start(start);
            System.Threading.ManualResetEvent ready = new System.Threading.ManualResetEvent(false);
            // Output arrives on another thread, hence the lock. The first line, or the end of the
            // output, counts as the server being ready.
            web.OutputDataReceived += (s, e) => { lock (Printed) if (e.Data != null) Printed.Add(e.Data); ready.Set(); };
            web.BeginOutputReadLine();
            // Waits at most 10 seconds; the constructor goes on either way.
            ready.WaitOne(10000);
            Address = "http://127.0.0.1:" + port;
        }

        public UserData User(string password)
        {
            UserData user = new UserData { ServerUser = "admin", ServerPassword = password };
            user.ConfigTable.WWWAddress = Address;
            return user;
        }

        public void Dispose()
        {
            web.Kill();
            web.WaitForExit();
        }
    }
}
