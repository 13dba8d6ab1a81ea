using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataConnectors.Tests
{
    /// <summary>
    /// A connector installed in a fresh folder as the installed layout ships it: the configuration from
    /// dist/Bin with its root C:\ValleTra\{connector} pointed at the folder (and Unix separators: Mono parses
    /// a process's command line the POSIX way, where a backslash escapes), the stylesheets, and the
    /// stand-in program in Program\. Records what the connector reports.
    /// </summary>
    public class Workplace
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "dc-" + Guid.NewGuid().ToString("N"));
        public readonly List<ExecutedCompletedEventArgs> Completed = new List<ExecutedCompletedEventArgs>();
        public readonly List<ExecutedFailEventArgs> Failed = new List<ExecutedFailEventArgs>();

        public static string RepoRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
                dir = dir.Parent;
            return dir.FullName;
        }

        /// <param name="connector">MoneyConnector or PohodaConnector</param>
        /// <param name="program">stubs/money/bin/MoneyS3.exe or stubs/pohoda/bin/Pohoda.exe</param>
        public Workplace(string connector, string program, string stylesheets)
        {
            string bin = Path.Combine(RepoRoot(), "dist", "Bin");
            Directory.CreateDirectory(Path.Combine(Root, "Program"));
            File.Copy(Path.Combine(RepoRoot(), program), Path.Combine(Root, "Program", Path.GetFileName(program)));
            foreach (string folder in new[] { "Data", "Stylesheets", @"Import\Target", @"Import\Backup", @"Export\Source", @"Export\Target" })
                Directory.CreateDirectory(Path.Combine(Root, folder));
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Stylesheets", stylesheets)))
                File.Copy(file, Path.Combine(Root, "Stylesheets", Path.GetFileName(file)));
            ConfigPath = Path.Combine(Root, connector + ".config.xml");
            File.WriteAllText(ConfigPath, File.ReadAllText(Path.Combine(bin, connector + ".config.xml")).Replace(@"C:\ValleTra\" + connector, Root).Replace('\\', '/'));
        }

        public string ConfigPath { get; private set; }

        public string this[string relativePath]
        {
            get { return Path.Combine(Root, relativePath); }
        }

        public T Watch<T>(T connector) where T : DataConnector
        {
            connector.ExecuteCompleted += (s, e) => Completed.Add(e);
            connector.ExecuteFailed += (s, e) => Failed.Add(e);
            return connector;
        }

        public void Write(string relativePath, string xml)
        {
            XDocument.Parse(xml).Save(this[relativePath]);
        }

        /// <summary>The single run folder under Log\ (dd-MM-yyyy-HH-mm-ss).</summary>
        public string LogFolder
        {
            get { return Directory.GetDirectories(this["Log"]).Single(); }
        }

        public XDocument LogProtocol
        {
            get { return XDocument.Load(Path.Combine(LogFolder, "LogProtocol.xml")); }
        }

        /// <summary>The relation records of a table as "ValleTraID=ExternalID", read back from the saved relations file.</summary>
        public List<string> Relations(string connector, string table)
        {
            return XDocument.Load(this[connector + ".relations.xml"]).Descendants("Table").Single(t => (string)t.Attribute("Name") == table)
                .Descendants("Record").Select(r => (string)r.Attribute("ValleTraID") + "=" + (string)r.Attribute("ExternalID")).ToList();
        }
    }
}
