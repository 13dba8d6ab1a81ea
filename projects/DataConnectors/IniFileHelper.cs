using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quaretix.ValleTra.DataConnectors.Exceptions;

namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// An INI file in memory: sections are keyed with their brackets ("[XML]"), keys and sections ignore case.
    /// </summary>
    public class IniFileHelper
    {
        /// <summary>
        /// Section keys keep their brackets, so callers index with "[XML]", not "XML".
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, string> this[string section]
        {
            // A section that was neither loaded nor set throws KeyNotFoundException.
            get { return sections[section]; }
        }

        public void Load(string path)
        {
            Load(path, Encoding.Default);
        }

        public void Load(string path, Encoding encoding)
        {
            string section = null;
            foreach (string line in File.ReadAllLines(path, encoding))
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                // Any line starting with "[" opens a section, stored as the whole trimmed line.
                // Lines before the first section, lines without '=' and lines starting with '='
                // are skipped, and a repeated key keeps its last value.
                if (text.StartsWith("[")) section = text;
                else if (section != null && equals > 0) TrySetValue(section, text.Substring(0, equals).Trim(), text.Substring(equals + 1).Trim());
            }
        }

        /// <summary>
        /// Sets the key's value, adding the section and the key when they are missing.
        /// </summary>
        public void TrySetValue(string section, string key, string value)
        {
            if (!sections.ContainsKey(section)) sections.Add(section, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
            sections[section][key] = value;
        }

        public void SaveAs(string path, Encoding encoding)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(path, false, encoding))
                {
                    foreach (KeyValuePair<string, Dictionary<string, string>> section in sections)
                    {
                        // The key is written as stored, brackets included, so Load reads it back
                        // as the same section.
                        writer.WriteLine(section.Key);
                        foreach (KeyValuePair<string, string> pair in section.Value)
                            writer.WriteLine("{0}={1}", pair.Key, pair.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing is rethrown with the path in the message and the
                // original exception as the inner one.
                throw new DataConnectorException(string.Format(ExceptionsMessages.IniFileHelperSaveExecption, path), ex);
            }
        }
    }
}
