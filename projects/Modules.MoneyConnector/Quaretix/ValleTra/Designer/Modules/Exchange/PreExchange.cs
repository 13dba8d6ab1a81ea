using System.Collections.Generic;
using System.IO;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataExchange;
using Quaretix.ValleTra.DataExchange.DataConnectors;

namespace Quaretix.ValleTra.Designer.Modules.Exchange
{
    /// <summary>
    /// Prepares an exchange with the shop's server in ExchangeDir: from what SyncAgend adds up
    /// (1 products, Synchronization.Accounts, Orders, AccountsChanges) the import and export templates,
    /// and what is exchanged as text (ExchangeType) and as the number (ExchangeTypeNum).
    /// </summary>
    public class PreExchange
    {
        public EnumExchangeMethod ExchangeMethod;
        public int SyncAgend;
        /// <summary>1: all objects, otherwise the changes.</summary>
        public int ExchangeMode;
        public string ExchangeDir;
        public bool WithFiles;
        public string ImportTemplate;
        public string ExportTemplate;
        public string ExchangeType;
        public int ExchangeTypeNum;

        public void PrepareExchange()
        {
            Directory.CreateDirectory(ExchangeDir);
            Mode all = ExchangeMode == 1 ? (WithFiles ? Mode.AllWithFiles : Mode.All) : (WithFiles ? Mode.OnlyChangeWithFiles : Mode.OnlyChange);
            Mode accounts = (SyncAgend & (int)Synchronization.AccountsChanges) != 0 ? Mode.OnlyChange : (SyncAgend & (int)Synchronization.Accounts) != 0 ? all : Mode.None;
            Mode orders = (SyncAgend & (int)Synchronization.Orders) != 0 ? all : Mode.None;
            Mode products = (SyncAgend & 1) != 0 ? all : Mode.None;
            ImportTemplate = Path.Combine(ExchangeDir, "import.xml");
            ExportTemplate = Path.Combine(ExchangeDir, "export.xml");
            DataConnectorManager.WriteExchangeTemplate(ImportTemplate, accounts, orders, products);
            DataConnectorManager.WriteExchangeTemplate(ExportTemplate, accounts, orders, Mode.None);
            List<string> types = new List<string>();
            if (accounts != Mode.None) types.Add("customers");
            if (orders != Mode.None) types.Add("orders");
            if (products != Mode.None) types.Add("catalogue");
            ExchangeType = string.Join(",", types.ToArray());
            ExchangeTypeNum = SyncAgend;
        }
    }
}
