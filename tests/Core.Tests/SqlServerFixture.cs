using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Misc.Cache;
using Quaretix.ValleTra.Misc.Logging;

namespace Core.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/sqlserver) on a free port with a fresh database made from
    /// database/schema.sql; one per test class.
    /// </summary>
    public class SqlServerFixture : IDisposable
    {
        private readonly Process server;
        private readonly string databaseFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public string ConnectionString { get; private set; }

        public static string RepoRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public SqlServerFixture() : this(new string[0])
        {
        }

        /// <summary>
        /// A new database from the schema and the further scripts of database/ named (login.sql: as the
        /// start command makes it).
        /// </summary>
        internal SqlServerFixture(params string[] scripts)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string root = RepoRoot();
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" \"{3}\"",
                Path.Combine(root, "stubs", "sqlserver", "bin", "SqlServerStandIn.exe"), port, databaseFile,
                Path.Combine(root, "database", "schema.sql")) + string.Concat(scripts.Select(f => " \"" + Path.Combine(root, "database", f) + "\"")));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            string line;
            while ((line = server.StandardOutput.ReadLine()) != "ready")
                if (line == null)
                    throw new InvalidOperationException("The SQL Server stand-in did not start.");

            ConnectionString = string.Format("Data Source=127.0.0.1,{0};Initial Catalog=shop;User ID=sa;Password=x;", port);
        }

        /// <summary>
        /// A business core as the programs make it, over the installed server config.
        /// </summary>
        public BusinessCore NewCore()
        {
            return new BusinessCore(new DBEngine(ConnectionString), new LogObject(), new CacheManager(), new System.Collections.Hashtable(),
                new BusinessLayerConfig(Path.Combine(RepoRoot(), "dist", "serverconfig")));
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            File.Delete(databaseFile);
        }
    }
}
