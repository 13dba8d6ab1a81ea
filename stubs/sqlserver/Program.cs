// SQL Server stand-in for this project (own code, not SQL Server).
// Entry point: creates the SQLite database from T-SQL schema scripts when needed, then serves
// TDS 7.4 on 127.0.0.1:<port>, one thread and one SQLite connection per client connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe <port> <database-file> [<schema.sql> ...]");
                return 2;
            }
            int port = int.Parse(args[0]);
            string dbPath = Path.GetFullPath(args[1]);
            bool fresh = !File.Exists(dbPath);
            using (var db = Engine.Open(dbPath, fresh))
            {
                if (fresh)
                {
                    for (int i = 2; i < args.Length; i++)
                    {
                        foreach (string batch in SplitBatches(File.ReadAllText(args[i])))
                        {
                            var engine = new Engine(db);
                            string error = engine.RunScriptBatch(batch);
                            if (error == null) continue;
                            Console.Error.WriteLine("schema " + args[i] + ": " + error + "\n--- batch ---\n" + batch);
                            db.Close();
                            foreach (string f in new[] { dbPath, dbPath + "-wal", dbPath + "-shm" })
                                if (File.Exists(f)) File.Delete(f);
                            return 1;
                        }
                    }
                }
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.Out.WriteLine("ready");
            Console.Out.Flush();
            int spid = 51;
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                var conn = new TdsConnection(client, spid++, dbPath);
                var thread = new Thread(conn.Run) { IsBackground = true };
                thread.Start();
            }
        }

        // T-SQL scripts are split into batches on lines that hold only GO.
        static IEnumerable<string> SplitBatches(string script)
        {
            var sb = new StringBuilder();
            foreach (string line in script.Replace("\r\n", "\n").Split('\n'))
            {
                // Only a line holding just GO ends a batch here; sqlcmd also accepts GO followed
                // by a count and runs the batch that many times, whereas this split keeps such a
                // line as text of the batch.
                if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                {
                    if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
                    sb.Clear();
                }
                else sb.Append(line).Append('\n');
            }
            if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
        }
    }
}
