using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Quaretix.ValleTra.Misc.Configuration
{
    /// <summary>
    /// Settings kept in an XML file of sections with keyed values:
    /// &lt;configuration&gt;&lt;section name="..."&gt;&lt;value key="..."&gt;text&lt;/value&gt;...
    /// Changes stay in memory until SaveConfig.
    /// </summary>
    public class ConfigManager
    {
        private XmlDocument document = NewDocument();

        private static XmlDocument NewDocument()
        {
            XmlDocument document = new XmlDocument();
            // The new document holds just the root, so WriteValue has a DocumentElement to add to
            // even before LoadConfig.
            document.AppendChild(document.CreateElement("configuration"));
            return document;
        }

        public void LoadConfig(string fileName)
        {
            XmlDocument loaded = new XmlDocument();
            loaded.Load(fileName);
            // Load runs into a separate document, which is swapped in only on success. A missing
            // or malformed file therefore leaves the current settings as they were.
            document = loaded;
        }

        public void SaveConfig(string fileName)
        {
            document.Save(fileName);
        }

        public bool SectionExists(string section)
        {
            return GetSection(section) != null;
        }

        public bool ValueExists(string section, string key)
        {
            return GetValue(section, key) != null;
        }

        /// <summary>
        /// Gives null when the section or the key is missing.
        /// </summary>
        public string ReadValue(string section, string key)
        {
            XmlElement value = GetValue(section, key);
            return value == null ? null : ValueText(value);
        }

        /// <summary>
        /// All values of a section by key; empty when the section is missing.
        /// </summary>
        public Hashtable ReadValues(string section)
        {
            Hashtable values = new Hashtable();
            XmlElement sectionNode = GetSection(section);
            if (sectionNode != null)
                foreach (XmlElement value in sectionNode.SelectNodes("value"))
                    values[value.GetAttribute("key")] = ValueText(value);
            return values;
        }

        public void WriteValue(string section, string key, string value)
        {
            WriteValue(section, key, value, false);
        }

        /// <summary>
        /// With encrypt the value is kept protected for the current user (logins, passwords,
        /// addresses), and ReadValue gives it back in plain.
        /// </summary>
        public void WriteValue(string section, string key, string value, bool encrypt)
        {
            XmlElement sectionNode = GetSection(section);
            if (sectionNode == null)
            {
                sectionNode = document.CreateElement("section");
                sectionNode.SetAttribute("name", section);
                document.DocumentElement.AppendChild(sectionNode);
            }
            XmlElement valueNode = GetValue(section, key);
            if (valueNode == null)
            {
                valueNode = document.CreateElement("value");
                valueNode.SetAttribute("key", key);
                sectionNode.AppendChild(valueNode);
            }
            // A null is stored as empty text, so ReadValue then returns "" rather than null.
            value = value ?? string.Empty;
            if (encrypt)
            {
                valueNode.SetAttribute("encrypted", "true");
                // The value is Base64 of bytes protected for the current Windows user. Reading it
                // under another account makes Unprotect in ValueText throw.
                valueNode.InnerText = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
            }
            else
            {
                // Drops any earlier flag so that plain text is not later passed to Unprotect.
                valueNode.RemoveAttribute("encrypted");
                valueNode.InnerText = value;
            }
        }

        public void DeleteSection(string section)
        {
            XmlElement sectionNode = GetSection(section);
            if (sectionNode != null)
                sectionNode.ParentNode.RemoveChild(sectionNode);
        }

        private static string ValueText(XmlElement value)
        {
            // Only the exact text "true" marks a value as protected.
            if (value.GetAttribute("encrypted") == "true")
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value.InnerText), null, DataProtectionScope.CurrentUser));
            return value.InnerText;
        }

        private XmlElement GetSection(string section)
        {
            // The first section with a matching name wins. Duplicates after it are never read or
            // written.
            foreach (XmlElement node in document.DocumentElement.SelectNodes("section"))
                if (node.GetAttribute("name") == section)
                    return node;
            return null;
        }

        private XmlElement GetValue(string section, string key)
        {
            XmlElement sectionNode = GetSection(section);
            if (sectionNode != null)
                foreach (XmlElement node in sectionNode.SelectNodes("value"))
                    if (node.GetAttribute("key") == key)
                        return node;
            return null;
        }
    }
}
