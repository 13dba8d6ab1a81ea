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
        /// Orders.xml, the levels of the products from Levels.xml, then the products from Products.xml.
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
        /// The values of an account, an order (its lines under ITEMS), a product (its prices per price list, stock,
        /// VAT rate and levels) and a level (its parent and type) in the connectors' data files: element name and
        /// property path of the business object.
        /// </summary>
        private const string AccountItems = "<COMPANY Property='Username'/><EMAIL Property='SubjectObject.ContactAddressObject.Email'/>"
            + "<STREET Property='SubjectObject.ContactAddressObject.Street'/><CITY Property='SubjectObject.ContactAddressObject.City'/>"
            + "<ZIP Property='SubjectObject.ContactAddressObject.ZIP'/><COUNTRY Property='SubjectObject.ContactAddressObject.State'/>";
        private const string OrderItems = "<NUMBER Property='Number'/><DATE Property='Created'/><ACCOUNT Property='OrderingAccount'/>"
            + "<COMPANY Property='OrderingAccount.Username'/><ITEMS Property='OrderedProducts'><ITEM><NAME Property='OrderedProductBaseObject.ProductNameForCust'/>"
            + "<QUANTITY Property='OrderedProductBaseObject.Pieces'/><PRICE Property='OrderedProductBaseObject.PiecePrice'/></ITEM></ITEMS>";
        private const string ProductItems = "<CODE Property='CatalogueNumber'/><NAME Property='ActiveLanguageName'/><PRICES Property='Prices'><PRICE><PRICELIST Property='PriceList'/><VALUE Property='Value'/></PRICE></PRICES><STOCK Property='AmountInStore'/><VAT Property='VATRate'/>"
            + "<LEVELS Property='Inlevels'><LEVEL><ID Property='Level'/></LEVEL></LEVELS>";
        private const string LevelItems = "<NAME Property='Name'/><PARENT Property='ParentLevel'/><TYPE Property='Type'/>";

        /// <summary>
        /// An exchange template: a node per object type that is not None.
        /// </summary>
        public static void WriteExchangeTemplate(string FileName, Mode Accounts, Mode Orders, Mode Products)
        {
            XmlDocument template = new XmlDocument();
            template.AppendChild(template.CreateElement("EXCHANGE"));
            AddNode(template, "Customers", "ACCOUNT", Accounts, AccountItems);
            AddNode(template, "Orders", "ORDER", Orders, OrderItems);
            AddNode(template, "Levels", "LEVEL", Products, LevelItems);
            AddNode(template, "Products", "PRODUCT", Products, ProductItems);
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            template.Save(FileName);
        }

        /// <summary>
        /// A node of the template: the file (its name), the objects (ISOBJECTTYPE, written as elements
        /// named Property), ALL or CHANGES (by the mode's value: its names have aliases), and per
        /// exchanged value an element with its property path.
        /// </summary>
        private static void AddNode(XmlDocument Template, string Name, string ObjectType, Mode Mode, string Items)
        {
            if (Mode == Mode.None)
                return;
            XmlElement node = (XmlElement)Template.DocumentElement.AppendChild(Template.CreateElement(Name));
            node.SetAttribute("ISOBJECTTYPE", ObjectType);
            node.SetAttribute("Property", ObjectType);
            node.SetAttribute("IMPORTFile", Name + ".xml");
            bool changes = Mode == Mode.OnlyChange || Mode == Mode.OnlyChangeWithFiles || Mode == Mode.OnlyChangeMirror || Mode == Mode.OnlyChangeWithFilesMirror;
            node.SetAttribute("ExchangeMode", changes ? "CHANGES" : "ALL");
            node.InnerXml = Items;
        }
    }
}
