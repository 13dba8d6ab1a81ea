using System;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig.Schemes;
using Quaretix.ValleTra.Misc.Configuration;
using Quaretix.ValleTra.Misc.General;

namespace Quaretix.ValleTra.DataExchange.DataConnectors
{
    /// <summary>
    /// The rules of an import schema (an XML file whose elements are the imported objects and values):
    /// per element path Always, OnlyNew or None, kept in the designer's database in section
    /// "SchemaSetuper.{file name}".
    /// </summary>
    public class SchemaSetuper
    {
        private SQLConfig sqlConfig;

        public SchemaSetuper(SQLConfig sqlConfig)
        {
            this.sqlConfig = sqlConfig;
        }

        /// <summary>
        /// The schema's tree with the stored rule of each element (Always when none is stored); the
        /// root's path is "import", the others "import.{element}...".
        /// </summary>
        public SchemaSetuperItem GeSchemaWithDBValues(string schemaPath)
        {
            XmlDocument schema = new XmlDocument();
            schema.Load(schemaPath);
            return Item(Section(schemaPath), schema.DocumentElement, "import");
        }

        public void SaveSchemaValuesToDb(string schemaPath, SchemaSetuperItem item)
        {
            sqlConfig.WriteValue(Section(schemaPath), item.Path, item.DisplayValue);
            foreach (SchemaSetuperItem child in item.Items)
                SaveSchemaValuesToDb(schemaPath, child);
        }

        private SchemaSetuperItem Item(string section, XmlElement element, string path)
        {
            SchemaSetuperItem item = new SchemaSetuperItem();
            item.Path = path;
            item.DisplayText = StaticFunctions.GetAttributeValue(element, "DisplayText", element.Name);
            item.AvailableValues.AddRange(new[] { "Always", "OnlyNew", "None" });
            item.DisplayValue = sqlConfig.ValueExists(section, path) ? sqlConfig.ReadString(section, path) : "Always";
            item.Visible = true;
            foreach (XmlNode child in element.ChildNodes)
                if (child.NodeType == XmlNodeType.Element)
                    item.Items.Add(Item(section, (XmlElement)child, path + "." + child.Name));
            return item;
        }

        private static string Section(string schemaPath)
        {
            return "SchemaSetuper." + System.IO.Path.GetFileName(schemaPath);
        }
    }
}
