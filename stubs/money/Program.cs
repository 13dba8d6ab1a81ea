// Stand-in for the Money S3 accounting program (own code, not Money), started by the Money connector.
// Command line (from the connector's binding and entity queries):
//   /A:<agenda file>  the agenda: <Agenda><SeznamFirem><Firma>..</Firma></SeznamFirem><SeznamObjPrij><ObjPrij>..</ObjPrij></SeznamObjPrij></Agenda>
//   /R:<folder>       where the import reports go (MoneyReport per imported file, named as the file)
//   /S:<file>         the status file written when the run ends
//   /E:<list>=<file>  export a list (SeznamFirem, SeznamObjPrij) as MoneyData XML; /Z exports only changed items
//   /I:<file>         import a MoneyData XML file into the agenda, report each item, delete the file
// Without the agenda the program exits with code 2 and writes nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MoneyS3StandIn
{
    /// <summary>
    /// Keeps the whole agenda as one XML document, loaded at start and saved back only after every
    /// export and import has run, whereas Money S3 itself keeps an agenda in its DAT tables under
    /// DATAROOT, as MoneySetuper and MoneyDatIniFileHelper read them.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            Dictionary<string, List<string>> options = new Dictionary<string, List<string>>();
            foreach (string arg in args)
            {
                int colon = arg.IndexOf(':');
                string key = colon < 0 ? arg : arg.Substring(0, colon);
                if (!options.ContainsKey(key)) options[key] = new List<string>();
                options[key].Add(colon < 0 ? string.Empty : arg.Substring(colon + 1));
            }
            string agendaFile = options.ContainsKey("/A") ? options["/A"][0] : null;
            if (agendaFile == null || !File.Exists(agendaFile))
            {
                Console.Error.WriteLine("Agenda not found: " + agendaFile);
                return 2;
            }
            XDocument agenda = XDocument.Load(agendaFile);
            bool changesOnly = options.ContainsKey("/Z");
            int exported = 0, imported = 0, errors = 0;

            foreach (string export in Values(options, "/E"))
            {
                string list = export.Substring(0, export.IndexOf('='));
                List<XElement> items = List(agenda, list).Elements().Where(i => !changesOnly || (string)i.Attribute("Changed") == "1").ToList();
                new XDocument(new XElement("MoneyData", new XElement(list, items.Select(i => new XElement(i.Name, i.Elements()))))).Save(export.Substring(list.Length + 1));
                items.ForEach(i => i.SetAttributeValue("Changed", null));
                exported += items.Count;
            }

            foreach (string file in Values(options, "/I"))
            {
                XElement report = new XElement("MoneyReport", new XElement("Status", "OK"));
                try
                {
                    foreach (XElement list in XDocument.Load(file).Root.Elements())
                    {
                        XElement reported = new XElement(list.Name);
                        foreach (XElement item in list.Elements())
                        {
                            string error = Import(agenda, list.Name.LocalName, item);
                            XElement line = new XElement(item.Name, new XElement("Status", error == null ? "OK" : "Error"),
                                new XElement("Reference", new XElement("ID", (string)item.Element("ID")), new XElement("ID", Key(item))));
                            if (error != null)
                            {
                                line.Add(new XElement("ErrorInfo", new XElement("ErrorDescription", error)));
                                report.Element("Status").Value = "Error";
                                errors++;
                            }
                            else imported++;
                            reported.Add(line);
                        }
                        report.Add(reported);
                    }
                }
                catch (Exception ex)
                {
                    report.Element("Status").Value = "FatalError";
                    report.Add(new XElement("ErrorInfo", new XElement("ErrorDescription", ex.Message)));
                }
                Directory.CreateDirectory(options["/R"][0]);
                report.Save(Path.Combine(options["/R"][0], Path.GetFileName(file)));
                File.Delete(file);
            }

            agenda.Save(agendaFile);
            File.WriteAllText(options["/S"][0], string.Format("Finished: exported {0}, imported {1}, errors {2}", exported, imported, errors));
            return 0;
        }

        static IEnumerable<string> Values(Dictionary<string, List<string>> options, string key)
        {
            return options.ContainsKey(key) ? options[key] : new List<string>();
        }

        static XElement List(XDocument agenda, string name)
        {
            XElement list = agenda.Root.Element(name);
            if (list == null) agenda.Root.Add(list = new XElement(name));
            return list;
        }

        /// <summary>The key the sender knows the item by: an order's number, a firm's GUID.</summary>
        static string Key(XElement item)
        {
            return (string)item.Element("Doklad") ?? (string)item.Element("GUID");
        }

        /// <summary>Adds or updates a firm or an order; gives the error text when the item is refused.</summary>
        static string Import(XDocument agenda, string list, XElement item)
        {
            XElement firms = List(agenda, "SeznamFirem");
            XElement existing;
            if (list == "SeznamFirem")
            {
                if (string.IsNullOrEmpty((string)item.Element("Nazev"))) return "Firma nemá vyplněný název.";
                existing = firms.Elements().FirstOrDefault(f => (string)f.Element("GUID") == (string)item.Element("GUID"));
            }
            else if (list == "SeznamObjPrij")
            {
                string customer = (string)item.Element("DodOdb").Element("GUID");
                if (!firms.Elements().Any(f => (string)f.Element("GUID") == customer)) return string.Format("Odběratel {0} není v adresáři.", customer);
                if (!item.Elements("Polozky").Elements().Any()) return string.Format("Doklad {0} nemá žádné položky.", (string)item.Element("Doklad"));
                if (List(agenda, list).Elements().Any(o => (string)o.Element("Doklad") == (string)item.Element("Doklad"))) return string.Format("Doklad {0} již existuje.", (string)item.Element("Doklad"));
                existing = null;
            }
            else return "Neznámý seznam " + list + ".";

            int id = existing != null ? (int)existing.Element("ID") : agenda.Root.Descendants("ID").Select(i => (int)i).DefaultIfEmpty(0).Max() + 1;
            XElement stored = new XElement(item.Name, new XAttribute("Changed", "1"), new XElement("ID", id), item.Elements().Where(e => e.Name != "ID"));
            if (existing != null) existing.ReplaceWith(stored);
            else List(agenda, list).Add(stored);
            item.SetElementValue("ID", id);
            return null;
        }
    }
}
