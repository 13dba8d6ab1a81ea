using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// An INI file: [section] lines followed by key=value lines, read when made and written by Save.
    /// </summary>
    public class INIFile
    {
        private string _FileName;
        private List<INISection> _Sections = new List<INISection>();

        public INIFile(string FileName)
        {
            _FileName = FileName;
            // A missing file gives an empty INI; Save creates the file.
            if (!File.Exists(FileName))
                return;
            INISection section = null;
            foreach (string raw in File.ReadAllLines(FileName, Encoding.Default))
            {
                string line = raw.Trim();
                // Only "[name]" lines open a section, with the brackets stripped, and a repeated
                // name joins the earlier section. Lines before the first section, ";" lines and
                // lines without '=' are skipped; the value is everything after the first '=', and
                // a repeated key keeps its last value.
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = Section(line.Substring(1, line.Length - 2), true);
                else if (section != null && line.Contains("=") && !line.StartsWith(";"))
                    section.Data[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        /// <summary>
        /// Null when the key is missing or not a number.
        /// </summary>
        public int? ReadIntValue(string SectionName, string Key)
        {
            INISection section = Section(SectionName, false);
            string value;
            int number;
            // Values are trimmed when loaded; e.g. "12" gives 12, while "1.5" or "abc" gives null.
            if (section == null || !section.Data.TryGetValue(Key, out value) || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return null;
            return number;
        }

        public void WriteIntValue(string SectionName, string Key, int Value)
        {
            // Adds the section when it is missing; invariant culture so ReadIntValue reads the
            // value back.
            Section(SectionName, true).Data[Key] = Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// False when the file cannot be written.
        /// </summary>
        public bool Save()
        {
            // Sections are written in the order they were first read or added; skipped lines of
            // the file are not written back.
            StringBuilder text = new StringBuilder();
            foreach (INISection section in _Sections)
            {
                text.AppendLine("[" + section.Name + "]");
                foreach (KeyValuePair<string, string> value in section.Data)
                    text.AppendLine(value.Key + "=" + value.Value);
            }
            try
            {
                // Written with the same encoding the constructor reads.
                File.WriteAllText(_FileName, text.ToString(), Encoding.Default);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private INISection Section(string Name, bool Create)
        {
            // Section names match ignoring case, so "Status" and "STATUS" are one section.
            INISection section = _Sections.Find(s => String.Compare(s.Name, Name, true) == 0);
            if (section == null && Create)
                _Sections.Add(section = new INISection(Name));
            return section;
        }
    }

    /// <summary>
    /// How the last exchange of a kind ended (the LastStatus of exchange_status.ini).
    /// </summary>
    public enum ExchangeStatusItemResult
    {
        Unknown = -1,
        Failed = 0,
        Success = 1
    }
}
