using System;
using System.IO;
using System.Xml;
using Quaretix.valleTra.DatabaseLayer.DBEngine;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Configurations.Designer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.DataExchange.DataConnectors
{
    /// <summary>
    /// A connector as the designer's modules set it up: its configuration file (Setuper), the transfer
    /// rules and import schema values kept in the designer's database, the connector's preferences
    /// (GenerateConfig) and the exchange templates of a run (which objects the shop imports from the
    /// connector's target files or exports into its source files, and under which names).
    /// </summary>
    public class DataConnectorManager
    {
        private DesignerInfrastructure _Infrastructure;
        private string _ConfigurationPath;
        private BaseSetuper _Setuper;
        private ExportSchemaSetuper _ExportSchemaSetuper;
        private SchemaSetuper _SchemaSetuper;

        public DataConnectorManager(DesignerInfrastructure Infrastructure, string ConfigurationPath)
        {
            _Infrastructure = Infrastructure;
            _ConfigurationPath = ConfigurationPath;
            SqlSettingsProvider.SQLConfig = Infrastructure.SQLConfig;
            _ExportSchemaSetuper = new ExportSchemaSetuper(Infrastructure.SQLConfig);
            _SchemaSetuper = new SchemaSetuper(Infrastructure.SQLConfig);
        }

        public DesignerInfrastructure Infrastructure { get { return _Infrastructure; } }

        public string ConfigurationPath { get { return _ConfigurationPath; } }

        public BaseSetuper Setuper
        {
            get { return _Setuper ?? (_Setuper = new BaseSetuper(_ConfigurationPath)); }
        }

        public ExportSchemaSetuper ExportSchemaSetuper { get { return _ExportSchemaSetuper; } }

        public SchemaSetuper SchemaSetuper { get { return _SchemaSetuper; } }

        /// <summary>
        /// Writes the settings the connector reads as preferences into its configuration.
        /// </summary>
        public ValidResult GenerateConfig()
        {
            Configuration configuration = ConfigurationManager.Load(_ConfigurationPath);
            ValidResult result = WritePreferences(new PreferenceWraper(configuration.PreferenceSection));
            if (result.IsValid)
                ConfigurationManager.Save(configuration, _ConfigurationPath);
            return result;
        }

        protected virtual ValidResult WritePreferences(PreferenceWraper Preferences)
        {
            return new ValidResult();
        }

        /// <summary>
        /// The template of an import: the shop reads accounts from Customers.xml, orders from
        /// Orders.xml and products from Products.xml.
        /// </summary>
        public void GenerateValleTraImportSchema(string FileName, Mode Accounts, Mode Orders, Mode Products)
        {
            WriteExchangeTemplate(FileName, Accounts, Orders, Products);
        }

        /// <summary>
        /// The template of an export: accounts into Customers.xml, orders into Orders.xml.
        /// </summary>
        public void GenerateValleTraExportSchema(string FileName, Mode Accounts, Mode Orders)
        {
            WriteExchangeTemplate(FileName, Accounts, Orders, Mode.None);
        }

        /// <summary>
        /// An exchange template: a node per object type that is not None.
        /// </summary>
        public static void WriteExchangeTemplate(string FileName, Mode Accounts, Mode Orders, Mode Products)
        {
            XmlDocument template = new XmlDocument();
            template.AppendChild(template.CreateElement("EXCHANGE"));
            AddNode(template, "Customers", "ACCOUNT", Accounts, "COMPANY", "Username", "EMAIL", "ContactPersonEmail", "COUNTRY", "ContactPersonState");
            AddNode(template, "Orders", "ORDER", Orders);
            AddNode(template, "Products", "PRODUCT", Products);
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            template.Save(FileName);
        }

        /// <summary>
        /// A node of the template: the file (its name), the objects (ISOBJECTTYPE, written as elements
        /// named Property), ALL or CHANGES, and per exchanged value an element name and property path.
        /// </summary>
        private static void AddNode(XmlDocument Template, string Name, string ObjectType, Mode Mode, params string[] Items)
        {
            if (Mode == Mode.None)
                return;
            XmlElement node = (XmlElement)Template.DocumentElement.AppendChild(Template.CreateElement(Name));
            node.SetAttribute("ISOBJECTTYPE", ObjectType);
            node.SetAttribute("Property", ObjectType);
            node.SetAttribute("IMPORTFile", Name + ".xml");
            node.SetAttribute("ExchangeMode", Mode.ToString().StartsWith("OnlyChange") ? "CHANGES" : "ALL");
            for (int i = 0; i < Items.Length; i += 2)
                node.AppendChild(Template.CreateElement(Items[i])).Attributes.Append(Template.CreateAttribute("Property")).Value = Items[i + 1];
        }
    }
}
