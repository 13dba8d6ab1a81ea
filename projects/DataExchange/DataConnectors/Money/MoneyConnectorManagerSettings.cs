using System;
using Quaretix.ValleTra.DataExchange.DataConnectors;
using System.Configuration;
using Quaretix.valleTra.DatabaseLayer.DBEngine;

namespace Quaretix.ValleTra.DataExchange.DataConnectors.Money
{
    /// <summary>
    /// Nastaveni pro modul na import/export dat s systemem Money.
    /// </summary>
    [SettingsProvider(typeof(SqlSettingsProvider))]
    [SettingsGroupName(MoneyConnectorManagerSettings.SettingsGroupName)]
    public class MoneyConnectorManagerSettings:DataConnectorSettings
    {
        /// <summary>
        /// Název skupiny nastavení.
        /// </summary>
        public const string SettingsGroupName = "Modules.EconomicsSystems.MoneyConnectorModule";
        #region Mapovani vazeb

        /// <summary>
        /// Doplnkovy popis u nazvu polozky.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string OrderDescription
        {
            // Setting keys come from the property names here, so renaming a property drops its
            // stored value.
            get { return ((string)(this["OrderDescription"])); }
            set { this["OrderDescription"] = value; }
        }

        #endregion


        #region Volby prenosu
        /// <summary>
        /// Export pouze za zvolene obchodni obdobi v polozkach
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool UseAccountingYear
        {
            get { return ((bool)(this["UseAccountingYear"])); }
            set { this["UseAccountingYear"] = value; }
        }

        /// <summary>
        /// (Importuje pouze za zvolene obchodni obdobi v polozkach
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool UseAccountingYearFromMoney
        {
            get { return ((bool)(this["UseAccountingYearFromMoney"])); }
            set { this["UseAccountingYearFromMoney"] = value; }
        }

        /// <summary>
        /// No default text beyond "false"; read as bool like the other switches.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool UsePriceWithVat
        {
            get { return ((bool)(this["UsePriceWithVat"])); }
            set { this["UsePriceWithVat"] = value; }
        }

        #endregion


        /// <summary>
        /// Pocatek obchodniho obdobi.
        /// </summary>
        [UserScopedSetting()]
        public DateTime AccountingYearFrom
        {
            // No DefaultSettingValue, so an unset value may come back null and the DateTime cast
            // would then throw.
            get { return ((DateTime)(this["AccountingYearFrom"])); }
            set { this["AccountingYearFrom"] = value; }
        }


        /// <summary>
        /// Konec obchodniho obdobi.
        /// </summary>
        [UserScopedSetting()]
        public DateTime AccountingYearTo
        {
            // Same as AccountingYearFrom: no default, and the cast needs a stored value.
            get { return ((DateTime)(this["AccountingYearTo"])); }
            set { this["AccountingYearTo"] = value; }
        }


        /// <summary>
        /// Cesta k aplikaci Money.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MoneyAppPath
        {
            get { return ((string)(this["MoneyAppPath"])); }
            set { this["MoneyAppPath"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MoneyAgend
        {
            get { return ((string)(this["MoneyAgend"])); }
            set { this["MoneyAgend"] = value; }
        }


        /// <summary>
        /// Heslo pro spusteni aplikace.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Password
        {
            // Kept as a plain user setting string, stored through the same provider as the other
            // values.
            get { return ((string)(this["Password"])); }
            set { this["Password"] = value; }
        }


        /// <summary>
        /// Rok do ktereho budou spolecne s objednavkou importovany polozky objednavek.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MoneyYear
        {
            // Kept as text, so a year value is not checked to be numeric here.
            get { return ((string)(this["MoneyYear"])); }
            set { this["MoneyYear"] = value; }
        }

        /// <summary>
        /// Export/import dat při změně fyzické adresy zákazníka i adresy dodací.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool SetDeliveryAddressInOrder
        {
            get { return ((bool)(this["SetDeliveryAddressInOrder"])); }
            set { this["SetDeliveryAddressInOrder"] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ProductParameterAsSelectable
        {
            get { return ((bool)(this["ProductParameterAsSelectable"])); }
            set { this["ProductParameterAsSelectable"] = value; }
        }


        /// <summary>
        /// Uspořádání úrovní
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("None")]
        public Quaretix.ValleTra.MoneyConnectors.LevelOrdering LevelsOrdering
        {
            // The default "None" must stay a member name of LevelOrdering for the default to
            // parse.
            get { return ((Quaretix.ValleTra.MoneyConnectors.LevelOrdering)(this["LevelsOrdering"])); }
            set { this["LevelsOrdering"] = value; }
        }

        /// <summary>
        /// Jako polozku objednavek exportovat dodaci adresu
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool IsDeliveryAddressAsItem
        {
            get { return ((bool)(this["IsDeliveryAddressAsItem"])); }
            set { this["IsDeliveryAddressAsItem"] = value; }
        }


        /// <summary>
        /// Popis polozky objednavek s dodaci adresou
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string DeliveryAddressItemDescription
        {
            get { return (string)(this["DeliveryAddressItemDescription"]); }
            set { this["DeliveryAddressItemDescription"] = value; }
        }


       
        
        
        /// <summary>
        /// Stav skladu skutečný a rezervovaný.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool UseRealStateStockStage
        {
            get { return ((bool)(this["UseRealStateStockStage"])); }
            set { this["UseRealStateStockStage"] = value; }
        }


        /// <summary>
        /// V této kategorii budou pro každého importovaného zákazníka vytvořeny účty, pokud ještě žádný v systému Money nemá
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string CustomerMoneyCategory
        {
            get { return (string)(this["CustomerMoneyCategory"]); }
            set { this["CustomerMoneyCategory"] = value; }
        }


        /// <summary>
        /// Detekovat slevu produktu jako jeho akci na urovni produktu.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool UseDiscountAsAction
        {
            get { return ((bool)(this["UseDiscountAsAction"])); }
            set { this["UseDiscountAsAction"] = value; }
        }

        /// <summary>
        /// Použít návaznost nasetovaných produktů v produktové sadě jako položky v rámci Objednávky
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool ItemsInSetAsItemsInOrder
        {
            get { return ((bool)(this["ItemsInSetAsItemsInOrder"])); }
            set { this["ItemsInSetAsItemsInOrder"] = value; }
        }


        /// <summary>
        /// Defaultní prumer naskladněna položka.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int DefaultAmountInStore
        {
            // Default 0; the cast expects a value convertible to int.
            get { return ((int)(this["DefaultAmountInStore"])); }
            set { this["DefaultAmountInStore"] = value; }
        }

    }
}
