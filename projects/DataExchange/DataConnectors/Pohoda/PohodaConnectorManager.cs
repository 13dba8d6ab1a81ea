using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Quaretix.valleTra.DatabaseLayer.DBEngine;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Configurations.Designer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.DataExchange.DataConnectors.Pohoda
{
    /// <summary>
    /// The settings of the POHODA connector module.
    /// </summary>
    [SettingsProvider(typeof(SqlSettingsProvider))]
    [SettingsGroupName(PohodaConnectorManagerSettings.SettingsGroupName)]
    public class PohodaConnectorManagerSettings : DataConnectorSettings
    {
        public const string SettingsGroupName = "Modules.EconomicsSystems.PohodaConnectorModule";

        /// <summary>
        /// Orders made before this time are not exported.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("1753-01-01")]
        public DateTime OrderDateTimeIgnoreTo
        {
            get { return (DateTime)this["OrderDateTimeIgnoreTo"]; }
            set { this["OrderDateTimeIgnoreTo"] = value; }
        }

        /// <summary>
        /// The next export takes the orders from OrderDateTimeIgnoreTo on again, already exported ones too.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool WithAlreadyExportedOrders
        {
            get { return (bool)this["WithAlreadyExportedOrders"]; }
            set { this["WithAlreadyExportedOrders"] = value; }
        }

        /// <summary>
        /// Customers without an account go into POHODA's address book, so accounts are always exported.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool UnregisteredToAddressbook
        {
            get { return (bool)this["UnregisteredToAddressbook"]; }
            set { this["UnregisteredToAddressbook"] = value; }
        }
    }

    /// <summary>
    /// The POHODA connector with its settings.
    /// </summary>
    public class PohodaConnectorManager : DataConnectorManager
    {
        private PohodaConnectorManagerSettings _Settings;

        public PohodaConnectorManager(DesignerInfrastructure Infrastructure, string ConfigurationPath)
            : base(Infrastructure, ConfigurationPath)
        {
        }

        public PohodaConnectorManagerSettings Settings
        {
            get { return _Settings ?? (_Settings = new PohodaConnectorManagerSettings()); }
        }

        /// <summary>
        /// The connector takes orders from OrderDateTimeIgnoreTo on, already exported ones and customers
        /// without an account as the settings say; with WithAlreadyExportedOrders the stamp of the last
        /// order export is dropped, so the next export starts there again.
        /// </summary>
        protected override ValidResult WritePreferences(PreferenceWraper Preferences)
        {
            Preferences.SavePreference("OrderDateTimeIgnoreTo", Settings.OrderDateTimeIgnoreTo.ToString("s"));
            Preferences.SavePreference("WithAlreadyExportedOrders", Settings.WithAlreadyExportedOrders);
            Preferences.SavePreference("UnregisteredToAddressbook", Settings.UnregisteredToAddressbook);
            if (Settings.WithAlreadyExportedOrders)
                Infrastructure.BusinessCore.DBEngineMod.ExecuteNonQuery(CommandType.Text, "DELETE FROM [SVR_GARBAGE] WHERE [strKey] = @key", new SqlParameter("@key", "ES_EXPORT_ORDER"));
            return new ValidResult();
        }
    }
}
