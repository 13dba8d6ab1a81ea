using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Xml.Serialization;
using Quaretix.valleTra.DatabaseLayer.DBEngine;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataExchange.DataConnectors;

namespace Quaretix.ValleTra.DataExchange.DataConnectors
{
    /// <summary>
    /// Obecne nastaveni pro moduly jako jsou Pohoda connector nebo Money connector.
    /// </summary>
    public abstract class DataConnectorSettings : ApplicationSettingsBase
    {

        /// <summary>
        /// Lokalni adresa k aplikaci napojene na in.Shop.
        /// Napriklad C:\Program Files\Stormware\Pohoda
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ConnectorAppFolder
        {
            get { return ((string)(this["ConnectorAppFolder"])); }
            set { this["ConnectorAppFolder"] = value; }
        }


        /// <summary>
        /// Ulozeni systemovych funkci programu do logu
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool LogServiceEnable
        {
            get { return ((bool)(this["LogServiceEnable"])); }
            set { this["LogServiceEnable"] = value; }
        }


        /// <summary>
        /// Adresar s xslt transformacniumi sablonami pro prpedavana objektu v tabulku.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string StylesheetLocation
        {
            get { return ((string)(this["StylesheetLocation"])); }
            set { this["StylesheetLocation"] = value; }
        }


        /// <summary>
        /// Zobrazi se info formular pri spusteni.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool ShowInfoForm
        {
            get { return ((bool)(this["ShowInfoForm"])); }
            set { this["ShowInfoForm"] = value; }
        }


        /// <summary>
        /// Domaci menu ve které se provadi komunikace.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string HomeCurrency
        {
            get { return ((string)(this["HomeCurrency"])); }
            set { this["HomeCurrency"] = value; }
        }

        /// <summary>
        /// Level z nadrazene urovne - pouziva se pro exportni modul pro generovani podstromu pro nove uroven
        /// </summary>
        [UserScopedSetting()]
        [SqlSetting("NewLevelParentLevel")]
        [DefaultSettingValue("")]
        public string Level
        {
            // Stored under the SQL key "NewLevelParentLevel", not under the property name, so
            // renaming the property does not move the stored value but changing the attribute
            // does.
            get { return ((string)(this["Level"])); }
            set { this["Level"] = value; }
        }

        /// <summary>
        /// Level z nadrazene urovne - pouziva se pro exportni modul pro generovani podstromu pro nove uroven
        /// </summary>
        [UserScopedSetting()]
        [SqlSetting("NewLevelParentLevelType")]
        [DefaultSettingValue("2")]
        public int LevelType
        {
            // Stored under the SQL key "NewLevelParentLevelType"; the cast to int fails if the
            // stored text cannot be converted to int.
            get { return ((int)(this["LevelType"])); }
            set { this["LevelType"] = value; }
        }

        #region Mapovani vazeb

        /// <summary>
        /// Mapovani sazeb DPH v Money.
        /// Kontejner obsahuje stringove hodnoty ve tvaru HODNOTA_V_MONEY, JMENO_V_VALLETRA.
        /// </summary>
        [UserScopedSetting()]
        [SqlSetting("MoneyVatRateMapping", typeof(MappingSerializer))]
        public List<string> VatRateMapping
        {
            // Read and written through MappingSerializer as one semicolon-joined string under
            // "MoneyVatRateMapping". Items must not contain ';' or they split into extra items on
            // the next load.
            get { return (List<string>)(this["VatRateMapping"]); }
            set { this["VatRateMapping"] = value; }
        }


        /// <summary>
        /// Mapovani ceniku v MONEY. Kontejner obsahuje stringove hodnoty ve tvaru HODNOTA_V_MONEY, JMENO_V_VALLETRA.
        /// Neni nutne kdyz se na neco nemapuje. polozka v kontejneru pachazi z evidence/ceniku.
        /// </summary>
        [UserScopedSetting()]
        [SqlSetting("MoneyPriceListMapping", typeof(MappingSerializer))]
        public List<string> PriceListMapping
        {
            // Same semicolon-joined storage as VatRateMapping, under "MoneyPriceListMapping"; an
            // item containing ';' becomes two items after reload.
            get { return (List<string>)(this["PriceListMapping"]); }
            set { this["PriceListMapping"] = value; }
        }


        /// <summary>
        /// Mapovani Currency v MONEY. Kontejner obsahuje stringove hodnoty ve tvaru HODNOTA_V_MONEY, JMENO_V_VALLETRA.
        /// </summary>
        [UserScopedSetting()]
        [SqlSetting("MoneyCurrencyMapping", typeof(MappingSerializer))]
        public List<string> CurrencyMapping
        {
            // Stored as one semicolon-joined string under "MoneyCurrencyMapping"; items must not
            // contain ';'.
            get { return (List<string>)(this["CurrencyMapping"]); }
            set { this["CurrencyMapping"] = value; }
        }

        /// <summary>
        /// Mapovani zemí v MONEY. Kontejner obsahuje stringove hodnoty ve tvaru HODNOTA_V_MONEY, JMENO_V_VALLETRA.
        /// Neni nutne kdyz se na neco nemapuje. polozka v kontejneru pachazi z ciselniku.
        /// </summary>
        [UserScopedSetting()]
        [SqlSetting("MoneyCountryMapping", typeof(MappingSerializer))]
        public List<string> CountryMapping
        {
            // Stored as one semicolon-joined string under "MoneyCountryMapping"; items must not
            // contain ';'.
            get { return (List<string>)(this["CountryMapping"]); }
            set { this["CountryMapping"] = value; }
        }

        /// <summary>
        /// Mapovani platebnich a dodacich typu v MONEY. Kontejner obsahuje stringove hodnoty ve tvaru HODNOTA_V_MONEY, JMENO_V_VALLETRA.
        /// </summary>
        [UserScopedSetting()]
        [SqlSetting("PaymentMapping", typeof(MappingSerializer))]
        public List<string> PaymentsMapping
        {
            // The SQL key is "PaymentMapping" while the property is "PaymentsMapping"; keep the
            // attribute key to stay compatible with saved data.
            get { return (List<string>)(this["PaymentsMapping"]); }
            set { this["PaymentsMapping"] = value; }
        }

        #endregion

        #region Doplnkove sluzby jako polozky objednavek

        /// <summary>
        /// Zda a kdy ma exportovat ceny dopravy jako produkty na objednavku
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Always")]
        public ServicesAsOrderItem PostageAsOrderItem
        {
            // The default "Always" is parsed into the ServicesAsOrderItem enum by name, so
            // renaming that enum member breaks the default and stored values.
            get { return (ServicesAsOrderItem)(this["PostageAsOrderItem"]); }
            set { this["PostageAsOrderItem"] = value; }
        }


        /// <summary>
        /// Zda a kdy ma exportovat ceny platby jako produkty na objednavku
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Always")]
        public ServicesAsOrderItem PaymentAsOrderItem
        {
            get { return (ServicesAsOrderItem)(this["PaymentAsOrderItem"]); }
            set { this["PaymentAsOrderItem"] = value; }
        }

        /// <summary>
        /// Zda a kdy ma exportovat ceny za zabaleni jako produkty na objednavku
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Always")]
        public ServicesAsOrderItem PackingAsOrderItem
        {
            get { return (ServicesAsOrderItem)(this["PackingAsOrderItem"]); }
            set { this["PackingAsOrderItem"] = value; }
        }

        /// <summary>
        /// Popis dopravy, ktery se ma doplnit do pozice objednavky
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string PostageAsOrderItemText
        {
            get { return (string)(this["PostageAsOrderItemText"]); }
            set { this["PostageAsOrderItemText"] = value; }
        }


        /// <summary>
        /// Popis platby, ktery se ma doplnit do pozice objednavky
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string PaymentAsOrderItemText
        {
            get { return (string)(this["PaymentAsOrderItemText"]); }
            set { this["PaymentAsOrderItemText"] = value; }
        }

        /// <summary>
        /// Popis zabaleni, ktery se ma doplnit do pozice objednavky
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string PackingAsOrderItemText
        {
            get { return (string)(this["PackingAsOrderItemText"]); }
            set { this["PackingAsOrderItemText"] = value; }
        }


        /// <summary>
        /// Hodnota DPH pro polozky dopravy. Moznosti: high, low, none, third
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("high")]
        public string PostageAsOrderItemVatRate
        {
            // Free text, not an enum; a value outside high, low, none, third is not rejected here.
            get { return (string)(this["PostageAsOrderItemVatRate"]); }
            set { this["PostageAsOrderItemVatRate"] = value; }
        }


        /// <summary>
        /// Hodnota DPH pro polozky placeni. Moznosti: high, low, none, third
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("high")]
        public string PaymentAsOrderItemVatRate
        {
            get { return (string)(this["PaymentAsOrderItemVatRate"]); }
            set { this["PaymentAsOrderItemVatRate"] = value; }
        }

        /// <summary>
        /// Hodnota DPH pro polozky zabaleni. Moznosti: high, low, none, third
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("high")]
        public string PackingAsOrderItemVatRate
        {
            get { return (string)(this["PackingAsOrderItemVatRate"]); }
            set { this["PackingAsOrderItemVatRate"] = value; }
        }

        #endregion
       #region Ostatni nastaveni DE
        /// <summary>
        /// Příznak, že se mají synchronizovat data před exportem v externích systémech.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool SynchronizeBeforeExport
        {
            get { return ((bool)(this["SynchronizeBeforeExport"])); }
            set { this["SynchronizeBeforeExport"] = value; }
        }

        #endregion

        #region Volby prenosu

        /// <summary>
        /// Export uctu.
        /// At uz se jedna o novou verzi uctu nebo o updatovani fyzicke hodnoty systemove polozky na uctu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ExportAccounts
        {
            get { return ((bool)(this["ExportAccounts"])); }
            set { this["ExportAccounts"] = value; }
        }
        /// <summary>
        /// Export uctu v navaznosti na provedene zmeny udaju.
        /// </summary>
        [DefaultSettingValue("false")]
        [UserScopedSetting()]
        public bool ExportAccountsChanges
        {
            get { return ((bool)(this["ExportAccountsChanges"])); }
            set { this["ExportAccountsChanges"] = value; }
        }
        /// <summary>
        /// Export vsech ucty.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ExportAccountsAll
        {
            get { return ((bool)(this["ExportAccountsAll"])); }
            set { this["ExportAccountsAll"] = value; }
        }

        /// <summary>
        /// Export objednavek.
        /// At uz se jedna o novou verzi objednavek nebo o updatovani fyzicke hodnoty systemove polozky na objednavce, nebo zmena stavu objednavky.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ExportOrders
        {
            get { return ((bool)(this["ExportOrders"])); }
            set { this["ExportOrders"] = value; }
        }
        /// <summary>
        /// Export objednavek v navaznosti na provedene zmeny udaju.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ExportOrdersChanges
        {
            get { return ((bool)(this["ExportOrdersChanges"])); }
            set { this["ExportOrdersChanges"] = value; }
        }
        /// <summary>
        /// Export vsech objednavek.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ExportOrdersAll
        {
            get { return ((bool)(this["ExportOrdersAll"])); }
            set { this["ExportOrdersAll"] = value; }
        }


        /// <summary>
        /// Import uctu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportAccounts
        {
            get { return ((bool)(this["ImportAccounts"])); }
            set { this["ImportAccounts"] = value; }
        }
        /// <summary>
        /// Import uctu na zaklade zmen v systemu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportAccountsChanges
        {
            get { return ((bool)(this["ImportAccountsChanges"])); }
            set { this["ImportAccountsChanges"] = value; }
        }
        /// <summary>
        /// Import uctu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportAccountsAll
        {
            get { return ((bool)(this["ImportAccountsAll"])); }
            set { this["ImportAccountsAll"] = value; }
        }

        /// <summary>
        /// Import objednavek.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportOrders
        {
            get { return ((bool)(this["ImportOrders"])); }
            set { this["ImportOrders"] = value; }
        }

        /// <summary>
        /// Import/update objednavek na zaklade zmen v systemu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportOrdersChanges
        {
            get { return ((bool)(this["ImportOrdersChanges"])); }
            set { this["ImportOrdersChanges"] = value; }
        }

        /// <summary>
        /// Import objednavek.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportOrdersAll
        {
            get { return ((bool)(this["ImportOrdersAll"])); }
            set { this["ImportOrdersAll"] = value; }
        }


        /// <summary>
        /// Import produktu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportProducts
        {
            get { return ((bool)(this["ImportProducts"])); }
            set { this["ImportProducts"] = value; }
        }
        /// <summary>
        /// Import produktu na zaklade zmen v systemu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportProductsChanges
        {
            get { return ((bool)(this["ImportProductsChanges"])); }
            set { this["ImportProductsChanges"] = value; }
        }
        /// <summary>
        /// Import produktu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportProductsAll
        {
            get { return ((bool)(this["ImportProductsAll"])); }
            set { this["ImportProductsAll"] = value; }
        }
        /// <summary>
        /// Import modulu
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportProductsMirror
        {
            get { return ((bool)(this["ImportProductsMirror"])); }
            set { this["ImportProductsMirror"] = value; }
        }

        /// <summary>
        /// Import obrazku
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ImportImages
        {
            get { return ((bool)(this["ImportImages"])); }
            set { this["ImportImages"] = value; }
        }

        /// <summary>
        /// Znovunačtení stromu strome kategorií a produktů v interním formátu (DAL) do XML souboru.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool AfterImportSendToServer
        {
            get { return ((bool)(this["AfterImportSendToServer"])); }
            set { this["AfterImportSendToServer"] = value; }
        }

        #endregion


        #region Konstruktory

        /// <summary>
        /// Konstruktor.
        /// </summary>
        protected DataConnectorSettings()
        {
        }

        /// <summary>
        /// Turns a List&lt;string&gt; into one string and back for the SqlSetting mappings. A round
        /// trip keeps the items only when none contains ';'.
        /// </summary>
        public class MappingSerializer : ISqlSettingSerializer
        {
            /// <summary>
            /// Changing this separator makes values already saved with ';' load as a single item.
            /// </summary>
            public const char CollectionItemSeparator = ';';

            #region ISqlSettingSerializer Members

            /// <summary>
            /// Anything other than a List&lt;string&gt;, including null, is saved as an empty
            /// string.
            /// </summary>
            public string Serialize(object sourceValue, Type sourceValueType, string propertyName)
            {
                List<string> collection = sourceValue as List<string>;
                if (collection == null)
                    return string.Empty;

                StringBuilder data = new StringBuilder();
                foreach (string item in collection)
                {
                    // Separator goes only between items, so ["a","b"] gives "a;b" with no trailing
                    // ';'.
                    if (data.Length > 0)
                        data.Append(CollectionItemSeparator);
                        
                    data.Append(item);
                }

                return data.ToString();
            }

            /// <summary>
            /// Null and an empty string (an empty list saved) become an empty list.
            /// </summary>
            public object Deserialize(object sourceValue, Type targetValueType, string propertyName)
            {
                string data = sourceValue as string;
                if (string.IsNullOrEmpty(data))
                    return new List<string>();

                // Empty segments are kept: "a;;b" yields three items, the middle one empty.
                string[] split = data.Split(CollectionItemSeparator);

                return new List<string>(split);
            }

            #endregion
        }
        #endregion
    }
}
