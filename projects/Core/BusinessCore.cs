using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Misc.Cache;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Misc.Logging;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// ISObject types that the programs name.
    /// </summary>
    public enum ValleTraObjectTypes
    {
        TemplateSet = 30
    }

    /// <summary>
    /// The business layer: the database, the business config, the cache, the data modules, the
    /// logged-in session and the languages, and the lookups of business objects.
    /// </summary>
    public partial class BusinessCore
    {
        private DBEngine _DBEngineMod;
        private LogObject _LogObject;
        private CacheManager _Cache;
        private BusinessLayerConfig _Config;
        private MicroCoreModule _MicroCore;
        private Quaretix.ValleTra.Modules.PriceModule.PriceModule _PriceModule;
        private Session _UserSession;
        private Language _ActiveLanguage;
        private ISObjectBase _ActiveProfile;
        internal Language _DefaultLanguage;
        private int _DefaultLangIDForCacheDisabled;
        private bool _ExchangeAllMode;
        private Dictionary<Type, BasicCollection> _ExchangeCollections = new Dictionary<Type, BasicCollection>();

        public BusinessCore(DBEngine DBEngineMod, LogObject LogObject, CacheManager Cache, Hashtable Attributes, BusinessLayerConfig Config)
        {
            _DBEngineMod = DBEngineMod;
            _LogObject = LogObject;
            _Cache = Cache;
            _Config = Config;
            _MicroCore = new MicroCoreModule(this);
            _PriceModule = new Quaretix.ValleTra.Modules.PriceModule.PriceModule(this);
        }

        public DBEngine DBEngineMod
        {
            get { return _DBEngineMod; }
        }

        public BusinessLayerConfig Config
        {
            get { return _Config; }
        }

        public CacheManager Cache
        {
            get { return _Cache; }
            set { _Cache = value; }
        }

        public MicroCoreModule MicroCore
        {
            get { return _MicroCore; }
        }

        public Quaretix.ValleTra.Modules.PriceModule.PriceModule PriceModule
        {
            get { return _PriceModule; }
        }

        #region Session

        public Session UserSession
        {
            get { return _UserSession; }
        }

        internal int UserNestID
        {
            get { return _UserSession == null || _UserSession.UserNest == null ? int.MinValue : _UserSession.UserNest.IDNest; }
        }

        /// <summary>
        /// Logs the user in; an unknown user name gives EdbItmNotExists, a wrong password or a
        /// disabled account ELoginFailed.
        /// </summary>
        public Session Login(string UserName, string Password)
        {
            Account account = new Account(this, UserName);
            if (account.Disabled || !account.ValidatePassword(Password))
                throw new ELoginFailed(string.Format("Login of {0} failed.", UserName));
            _UserSession = new Session(account);
            return _UserSession;
        }

        public Nest GetNest(string Name)
        {
            return new Nest(this, Name);
        }

        #endregion

        #region Languages

        public Language ActiveLanguage
        {
            get { return _ActiveLanguage; }
            set { _ActiveLanguage = value; }
        }

        /// <summary>
        /// The shop profile the designer works on; until one is set, the first profile.
        /// </summary>
        public ISObjectBase ActiveProfile
        {
            get
            {
                if (_ActiveProfile == null)
                {
                    Quaretix.ValleTra.LayoutModule.ProfileCollection profiles = new Quaretix.ValleTra.LayoutModule.ProfileCollection(this, "Profiles");
                    if (profiles.Count > 0)
                        _ActiveProfile = profiles[0];
                }
                return _ActiveProfile;
            }
            set { _ActiveProfile = value; }
        }

        /// <summary>
        /// The ID of the default language, kept until a language changes its default flag.
        /// </summary>
        public int DefaultLangIDForCacheDisabled
        {
            get { return _DefaultLangIDForCacheDisabled; }
            set { _DefaultLangIDForCacheDisabled = value; }
        }

        public int GetDefaultLanguageID()
        {
            if (_DefaultLangIDForCacheDisabled == 0)
                _DefaultLangIDForCacheDisabled = DefaultLanguage == null ? int.MinValue : DefaultLanguage.IDLanguage;
            return _DefaultLangIDForCacheDisabled;
        }

        /// <summary>
        /// The language marked as default, or null.
        /// </summary>
        private Language DefaultLanguage
        {
            get
            {
                if (_DefaultLanguage == null)
                {
                    BasicCollection languages = GetCollectionByISObjectType(Config.GetBusinessObject(typeof(Language)).ISObjectType);
                    for (int i = 0; i < languages.Count; i++)
                        if (((Language)languages[i]).IsDefault)
                            _DefaultLanguage = (Language)languages[i];
                }
                return _DefaultLanguage;
            }
        }

        #endregion

        #region Lookups

        public Currency GetCurrency(int IDCurrency)
        {
            return new Currency(this, IDCurrency);
        }

        public LanguageCollection GetLanguages() { return new LanguageCollection(this, "Languages"); }

        public CountryCollection GetCountries() { return new CountryCollection(this, "Countries"); }

        public CurrencyCollection GetCurrencies() { return new CurrencyCollection(this, "Currencies"); }

        public SupplierCollection GetSuppliers() { return new SupplierCollection(this, "Suppliers"); }

        public ManufacturerCollection GetManufacturers() { return new ManufacturerCollection(this, "Manufacturers"); }

        public PriceListCollection GetPriceLists() { return new PriceListCollection(this, "PriceLists"); }

        public VATRateCollection GetVATRates() { return new VATRateCollection(this, "VATRates"); }

        public AccountGroupCollection GetAccountGroups() { return new AccountGroupCollection(this, "AccountGroups"); }

        public DeliveryMethodCollection GetDeliveryMethods() { return new DeliveryMethodCollection(this, "DeliveryMethods"); }

        public ComponentGroupCollection GetComponentGroups() { return new ComponentGroupCollection(this, "ComponentGroups"); }

        /// <summary>
        /// The payment methods, with their texts in the active language when ForCurrentLang.
        /// </summary>
        public PaymentMethodCollection GetPayments(bool ForCurrentLang)
        {
            PaymentMethodCollection payments = new PaymentMethodCollection(this, "PaymentMethods");
            payments.DynamicSql.ForCurrentLang = ForCurrentLang;
            return payments;
        }

        public PropertyGroupCollection GetPropertyGroups(bool ForCurrentLang)
        {
            PropertyGroupCollection groups = new PropertyGroupCollection(this, "PropertyGroups");
            groups.DynamicSql.ForCurrentLang = ForCurrentLang;
            return groups;
        }

        public PropertyCollection GetProperties(bool ForCurrentLang)
        {
            PropertyCollection properties = new PropertyCollection(this, "Properties");
            properties.DynamicSql.ForCurrentLang = ForCurrentLang;
            return properties;
        }

        /// <summary>
        /// The property group with the ID.
        /// </summary>
        public PropertyGroup GetPropertyGroup(int IDPropertyGroup)
        {
            return new PropertyGroup(this, IDPropertyGroup);
        }

        /// <summary>
        /// Whether a payment method other than the given one is enabled.
        /// </summary>
        public bool AnyPaymentMethodEnabled(int IDPaymentMethodExcept)
        {
            PaymentMethodCollection payments = GetPayments(false);
            for (int i = 0; i < payments.Count; i++)
                if (payments[i].IDPaymentMethod != IDPaymentMethodExcept && payments[i].UsageEnabled)
                    return true;
            return false;
        }

        /// <summary>
        /// Every object of the ISObject type that is not deleted.
        /// </summary>
        public BasicCollection GetCollectionByISObjectType(int ISObjectType)
        {
            BusinessObjectConfig boConfig = GetObjectConfig(ISObjectType);
            if (boConfig == null)
                throw new EConstraintMissing(string.Format("ISObject type {0} is not defined in the business configuration.", ISObjectType));
            return new BasicCollection(this, boConfig);
        }

        /// <summary>
        /// The business configuration of the objects of the ISObject type, or null.
        /// </summary>
        public BusinessObjectConfig GetObjectConfig(int ISObjectType)
        {
            foreach (BusinessObjectConfig boConfig in _Config.BusinessObjects.Values)
                if (boConfig.ISObjectType == ISObjectType)
                    return boConfig;
            return null;
        }

        public ISObjectType GetISObjectTypeByConfigName(string ConfigName)
        {
            return new ISObjectType(this, ConfigName);
        }

        /// <summary>
        /// The object of this type with this external ID in the user's nest, or a new one.
        /// </summary>
        public ISObjectBase GetISObjectByExternalID(ISObjectType Type, string ExternalID)
        {
            foreach (BusinessObjectConfig boConfig in _Config.BusinessObjects.Values)
                if (boConfig.ISObjectType == Type.IDISObjectType)
                    return (ISObjectBase)Activator.CreateInstance(boConfig.ObjectType, this, ExternalID, UserNestID, false);
            throw new EConstraintMissing(string.Format("ISObject type {0} is not defined in the business configuration.", Type.IDISObjectType));
        }

        /// <summary>
        /// In exchange-all mode collections are read once for all their owners and kept here.
        /// </summary>
        public bool ExchangeAllMode
        {
            get { return _ExchangeAllMode; }
            set { _ExchangeAllMode = value; }
        }

        public BasicCollection GetCollectionInAllExchangeMode(Type CollectionType)
        {
            BasicCollection collection;
            if (!_ExchangeCollections.TryGetValue(CollectionType, out collection))
            {
                collection = (BasicCollection)Activator.CreateInstance(CollectionType, this, CollectionType.Name);
                _ExchangeCollections[CollectionType] = collection;
            }
            return collection;
        }

        #endregion

        #region Errors

        public Exception GetExceptionByResult(RESULT_STATE Result)
        {
            return GetExceptionByResult(Result, null);
        }

        public Exception GetExceptionByResult(RESULT_STATE Result, Exception InnerException)
        {
            if (Result == RESULT_STATE.NOTEXISTS)
                return new EdbItmNotExists("The item does not exist.");
            return new ESQLError("The database call failed.", InnerException);
        }

        /// <summary>
        /// Writes a trace line into the database's debug log.
        /// </summary>
        public void DebugToDB(string Message)
        {
            _DBEngineMod.ExecuteNonQuery("DSG_DebugLog_Insert", Message);
        }

        #endregion
    }
}

namespace Quaretix.ValleTra.Modules.PriceModule
{
    using Quaretix.ValleTra.BusinessLayer;

    /// <summary>
    /// Prices of the business core: the default currency.
    /// </summary>
    public partial class PriceModule
    {
        private BusinessCore _BusinessCore;
        private Currency _DefaultCurrency;

        public PriceModule(BusinessCore inBusinessCore)
        {
            _BusinessCore = inBusinessCore;
        }

        /// <summary>
        /// The currency marked as default.
        /// </summary>
        public Currency DefaultCurrency
        {
            get
            {
                if (_DefaultCurrency == null)
                    _DefaultCurrency = Currency.GetDefault(_BusinessCore);
                return _DefaultCurrency;
            }
        }
    }

    /// <summary>
    /// A price in a currency without and with the VAT of a country's rate (int.MinValue when not
    /// set), and the rounding of prices.
    /// </summary>
    public partial class CalcPrice
    {
        /// <summary>
        /// How RoundValueEx rounds to a multiple of its unit.
        /// </summary>
        public enum EnumRoundType
        {
            None,
            Mathematical,
            Up,
            Down
        }

        private Currency _Currency;
        private CountryVATRate _CountryVatRate;
        private double _Value = int.MinValue;
        private double _ValueWithVat = int.MinValue;

        public CalcPrice(BusinessCore inBusinessCore, Currency Currency, CountryVATRate CountryVatRate)
        {
            _Currency = Currency;
            _CountryVatRate = CountryVatRate;
        }

        public Currency Currency { get { return _Currency; } }
        public CountryVATRate CountryVatRate { get { return _CountryVatRate; } }
        public double Value { get { return _Value; } set { _Value = value; } }
        public double ValueWithVat { get { return _ValueWithVat; } set { _ValueWithVat = value; } }

        /// <summary>
        /// Takes the rate and computes the price with VAT from the one without it (when that is
        /// set), else the price without VAT from the one with it; to two decimals.
        /// </summary>
        public void CalculatePricesForVat(CountryVATRate CountryVatRate)
        {
            _CountryVatRate = CountryVatRate;
            double factor = 1 + CountryVatRate.Value / 100;
            if (_Value != int.MinValue)
                _ValueWithVat = Math.Round(_Value * factor, 2);
            else if (_ValueWithVat != int.MinValue)
                _Value = Math.Round(_ValueWithVat / factor, 2);
        }

        /// <summary>
        /// The value rounded to a multiple of Unit (as it is for a unit that is not positive).
        /// </summary>
        public static double RoundValueEx(double Value, EnumRoundType RoundType, double Unit)
        {
            if (Unit <= 0 || RoundType == EnumRoundType.None)
                return Value;
            double units = Value / Unit;
            units = RoundType == EnumRoundType.Up ? Math.Ceiling(units) : RoundType == EnumRoundType.Down ? Math.Floor(units) : Math.Round(units, MidpointRounding.AwayFromZero);
            return Math.Round(units * Unit, 10);
        }

        /// <summary>
        /// The amount in the root currency, for a currency of the given exchange rate.
        /// </summary>
        public static double ExchangeCurrency(double Value, double ExchangeRate)
        {
            return Value * ExchangeRate;
        }
    }
}
