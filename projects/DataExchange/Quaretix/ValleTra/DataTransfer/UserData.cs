using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.DataConnectors;

namespace Quaretix.ValleTra.DataTransfer
{
    public enum EnumExchangeMode
    {
        ALL,
        CHANGES,
        All = ALL,
        Changes = CHANGES
    }

    /// <summary>
    /// Narrows the collection an export writes.
    /// </summary>
    public interface IExchangeFilter
    {
        void ApplyFilter(BasicCollection Collection, BusinessCore Core);
    }

    /// <summary>
    /// The settings of one data exchange: its folders, direction and mode, the shop's server and its
    /// login, the CSV import's schema and format, and the export's choices and results.
    /// </summary>
    public class UserData
    {
        public class ProxySettingsData
        {
            public IWebProxy WWWProxy;
        }

        public class ConfigTableData
        {
            /// <summary>The shop's web address with its scheme, e.g. http://127.0.0.1:8080.</summary>
            public string WWWAddress = string.Empty;
            public ProxySettingsData ProxySettings = new ProxySettingsData();
        }

        public class TxtExportAttribsData
        {
            public string IdiomSeparator = "\"";
            public string ColumnSeparator = ";";
            public bool ColumnLabelsEnabled = true;
        }

        // folders
        public string LocalInDir;
        public string LocalFilesZipInDir;
        public string LocalFilesInDir;
        /// <summary>The folder on the shop's server the exchange's files are packed in.</summary>
        public string RemoteOutDir = "out";
        public string OutputDir;
        public string ZipOutputDir;
        public bool AllowLongPathNames;

        // direction and mode
        public int ExchangeDirect;
        public EnumExchangeMode ExchangeMode = EnumExchangeMode.ALL;
        /// <summary>What is exchanged, e.g. "customers,catalogue".</summary>
        public string ExportType;

        // the shop's server
        public ConfigTableData ConfigTable = new ConfigTableData();
        public string ServerUser;
        public string ServerPassword;

        // CSV import
        public XmlDocument ImportCSVSchema;
        public string TxtTransformAssembly;
        public string TxtTransformType;
        public bool ImportFromValletra3;
        public string CSVImportPictureFile;
        public TxtExportAttribsData TxtExportAttribs = new TxtExportAttribsData();
        public bool ValleTra3Emulation;

        // export
        public IExchangeFilter Filter;
        public bool IsEsExchange;
        public DateTime LastModifiedDate;
        public DateTime ExportDateTime;
        /// <summary>An export of changes takes the objects saved after this time.</summary>
        public DateTime DateChanged;
        public int IDSelectedLanguage;
        public bool WithPictures;
        /// <summary>When each object type was last exported to the accounting program.</summary>
        public Dictionary<string, DateTime> ESLastExports = new Dictionary<string, DateTime>();
        public DataConnector DataConnector;
        public List<PictureInfo> DBFileInfos;
    }
}
