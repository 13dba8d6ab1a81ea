using System;
using System.Collections;
using System.Xml;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// The errors of an import, kept in an XML file: one Error row per failed record with its unique ID,
    /// code, source, position, message and the exception's data.
    /// </summary>
    public class ImportErrorTable
    {
        private string _FileName;

        public ImportErrorTable(string FileName)
        {
            _FileName = FileName;
        }

        public string FileName
        {
            get { return _FileName; }
        }

        /// <summary>
        /// Starts an empty table.
        /// </summary>
        public void Create()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("ImportErrors"));
            document.Save(_FileName);
        }

        public void WriteError(Exception Error, string UniqueID, int Code, string Source, string Position)
        {
            XmlDocument document = new XmlDocument();
            document.Load(_FileName);
            XmlElement row = document.CreateElement("Error");
            row.SetAttribute("UniqueID", UniqueID ?? string.Empty);
            row.SetAttribute("Code", Code.ToString());
            row.SetAttribute("Source", Source);
            row.SetAttribute("Position", Position);
            row.SetAttribute("Message", (Error.InnerException ?? Error).Message);
            foreach (DictionaryEntry entry in Error.Data)
            {
                XmlElement data = document.CreateElement("Data");
                data.SetAttribute("Name", Convert.ToString(entry.Key));
                data.InnerText = Convert.ToString(entry.Value);
                row.AppendChild(data);
            }
            document.DocumentElement.AppendChild(row);
            document.Save(_FileName);
        }
    }
}
