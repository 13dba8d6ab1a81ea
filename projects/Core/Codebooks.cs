using System;
using Quaretix.ValleTra.MicroCore;

namespace Quaretix.ValleTra.BusinessLayer
{
    // The codebook objects of the shop (suppliers, manufacturers, price lists, VAT rates, payment and
    // delivery methods, countries, property groups and properties, component groups) and the texts
    // that an ISObject has per language.

    public class LanguageAttrsAttributes : BaseAttributes
    {
        /// <summary>
        /// int.MinValue marks an id that is not set. The reference setters write it back when they
        /// are given null.
        /// </summary>
        public int IDLanguageAttrs = int.MinValue;
        public int IDISObject = int.MinValue;
        public int IDLanguage = int.MinValue;
        public string Name = string.Empty;
        public string Description = string.Empty;

        public override int GetPrimaryKey() { return IDLanguageAttrs; }
        public override void SetPrimaryKey(int Value) { IDLanguageAttrs = Value; }
    }

    /// <summary>
    /// The name and description of an ISObject in one language.
    /// </summary>
    public class LanguageAttrs : BaseBusinessObject
    {
        private LanguageAttrsAttributes _Attributes = new LanguageAttrsAttributes();

        public LanguageAttrs(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public LanguageAttrs(BusinessCore inBusinessCore, Language Language)
            : base(inBusinessCore)
        {
            // The language is fixed at construction, because IDLanguage has no setter.
            _Attributes.IDLanguage = Language.IDLanguage;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLanguage { get { CheckAttributes("IDLanguage"); return _Attributes.IDLanguage; } }

        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            // The old value is read through the getter, so CheckAttributes runs before
            // SetAttrribute receives it.
            set { _Attributes.Name = SetAttrribute(Name, value); }
        }

        public string Description
        {
            get { CheckAttributes("Description"); return _Attributes.Description; }
            set { _Attributes.Description = SetAttrribute(Description, value); }
        }
    }

    /// <summary>
    /// The texts of an ISObject in the shop's languages.
    /// </summary>
    public class LanguageDependant
    {
        private BusinessCore _BusinessCore;
        private ISObjectBase _Owner;
        private LanguageAttrsCollection _LanguageAttrs;

        internal LanguageDependant(BusinessCore inBusinessCore, ISObjectBase Owner)
        {
            _BusinessCore = inBusinessCore;
            _Owner = Owner;
        }

        public LanguageAttrsCollection LanguageAttrs
        {
            // The collection is created on first access and kept afterwards. Loaded tells whether
            // that has happened.
            get { return _LanguageAttrs ?? (_LanguageAttrs = new LanguageAttrsCollection(_BusinessCore, "LanguageAttrs", _Owner.ISObject)); }
        }

        internal bool Loaded
        {
            // Reading LanguageAttrs would create the collection, so the field is tested directly.
            get { return _LanguageAttrs != null; }
        }

        /// <summary>
        /// The texts in the language, or null.
        /// </summary>
        public LanguageAttrs GetLangAttr(Language Language)
        {
            // A null language gives null rather than an exception.
            if (Language == null)
                return null;
            // This is a linear scan. When two entries share a language, the first one wins.
            for (int i = 0; i < LanguageAttrs.Count; i++)
                if (LanguageAttrs[i].IDLanguage == Language.IDLanguage)
                    return LanguageAttrs[i];
            return null;
        }
    }

    /// <summary>
    /// Property types (Property.Type).
    /// </summary>
    public enum PropertyTypes
    {
        /// <summary>
        /// Property.Type keeps these as ints, so the position of each member is its stored value:
        /// Boolean is 0, Money 4, DateInterval 9. Inserting or reordering members changes the
        /// meaning of every Type already stored.
        /// </summary>
        Boolean,
        Date,
        Float,
        Int,
        Money,
        String,
        DateTime,
        ValueList,
        NumericInterval,
        DateInterval
    }

    public class SupplierAttributes : ISObjectBaseAttributes
    {
        public int IDSupplier = int.MinValue;
        public string Name = string.Empty;

        public override int GetPrimaryKey() { return IDSupplier; }
        public override void SetPrimaryKey(int Value) { IDSupplier = Value; }
    }

    public class Supplier : ISObjectBase
    {
        private SupplierAttributes _Attributes = new SupplierAttributes();
        private PriceListCollection _PriceLists;

        /// <summary>
        /// A new object takes its ISObjectType from the configured business object for this class,
        /// so the config must list Supplier.
        /// </summary>
        public Supplier(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(Supplier)).ISObjectType, inBusinessCore) { }

        public Supplier(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Supplier(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        /// <summary>
        /// The key is read without CheckAttributes, unlike the other getters.
        /// </summary>
        public int IDSupplier { get { return _Attributes.IDSupplier; } }

        [ExchangeAttrs(true)]
        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(Name, value); }
        }

        /// <summary>
        /// The price lists of the supplier.
        /// </summary>
        public PriceListCollection PriceLists
        {
            // The collection is created on first access and reused for later reads.
            get { return _PriceLists ?? (_PriceLists = new PriceListCollection(_BusinessCore, "PriceListsOfSupplier", this)); }
        }
    }

    public class SupplierCollection : BasicCollection
    {
        public SupplierCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        /// <summary>
        /// This hides the base indexer. An item of another type throws InvalidCastException.
        /// </summary>
        public new Supplier this[int index] { get { return (Supplier)GetObject(index); } }
    }

    public class ManufacturerAttributes : ISObjectBaseAttributes
    {
        public int IDManufacturer = int.MinValue;
        public string Name = string.Empty;

        public override int GetPrimaryKey() { return IDManufacturer; }
        public override void SetPrimaryKey(int Value) { IDManufacturer = Value; }
    }

    public class Manufacturer : ISObjectBase
    {
        private ManufacturerAttributes _Attributes = new ManufacturerAttributes();

        public Manufacturer(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(Manufacturer)).ISObjectType, inBusinessCore) { }

        public Manufacturer(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Manufacturer(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDManufacturer { get { return _Attributes.IDManufacturer; } }

        [ExchangeAttrs(true)]
        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(Name, value); }
        }
    }

    public class ManufacturerCollection : BasicCollection
    {
        public ManufacturerCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new Manufacturer this[int index] { get { return (Manufacturer)GetObject(index); } }
    }

    public class PriceListAttributes : ISObjectBaseAttributes
    {
        public int IDPriceList = int.MinValue;
        public int IDSupplier = int.MinValue;
        public string Name = string.Empty;

        public override int GetPrimaryKey() { return IDPriceList; }
        public override void SetPrimaryKey(int Value) { IDPriceList = Value; }
    }

    public class PriceList : ISObjectBase
    {
        private PriceListAttributes _Attributes = new PriceListAttributes();
        private Supplier _Supplier;

        public PriceList(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(PriceList)).ISObjectType, inBusinessCore) { }

        public PriceList(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public PriceList(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDPriceList { get { return _Attributes.IDPriceList; } }

        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(Name, value); }
        }

        /// <summary>
        /// The supplier whose price list this is, or null.
        /// </summary>
        public Supplier Supplier
        {
            get
            {
                CheckAttributes("IDSupplier");
                // The result is kept in _Supplier, which GetPropertyValue receives again on the
                // next read together with the id.
                return _Supplier = (Supplier)GetPropertyValue("Supplier", _Supplier, _Attributes.IDSupplier);
            }
            // Null clears the id to the int.MinValue marker.
            set { _Supplier = (Supplier)SetProperty(_Supplier, value, ref _Attributes.IDSupplier, value == null ? int.MinValue : value.IDSupplier); }
        }
    }

    public class PriceListCollection : BasicCollection
    {
        public PriceListCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public PriceListCollection(BusinessCore inpBussinessCore, string inpName, Supplier Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new PriceList this[int index] { get { return (PriceList)GetObject(index); } }
    }

    public class VATRateAttributes : ISObjectBaseAttributes
    {
        public int IDVATRate = int.MinValue;
        public string Description = string.Empty;
        /// <summary>
        /// The not-set marker is int.MinValue widened to double, -2147483648.0. It converts
        /// exactly, so a comparison with int.MinValue finds it.
        /// </summary>
        public double Value = int.MinValue;

        public override int GetPrimaryKey() { return IDVATRate; }
        public override void SetPrimaryKey(int Value) { IDVATRate = Value; }
    }

    public class VATRate : ISObjectBase
    {
        private VATRateAttributes _Attributes = new VATRateAttributes();

        public VATRate(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(VATRate)).ISObjectType, inBusinessCore) { }

        public VATRate(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public VATRate(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDVATRate { get { return _Attributes.IDVATRate; } }

        public string Description
        {
            get { CheckAttributes("Description"); return _Attributes.Description; }
            set { _Attributes.Description = SetAttrribute(Description, value); }
        }

        /// <summary>
        /// The rate in percent (int.MinValue when not set).
        /// </summary>
        public double Value
        {
            get { CheckAttributes("Value"); return _Attributes.Value; }
            set { _Attributes.Value = SetAttrribute(Value, value); }
        }
    }

    public class VATRateCollection : BasicCollection
    {
        public VATRateCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new VATRate this[int index] { get { return (VATRate)GetObject(index); } }
    }

    public class PaymentMethodAttributes : ISObjectBaseAttributes
    {
        public int IDPaymentMethod = int.MinValue;
        public bool UsageEnabled = false;
        public string PaymentIdent = string.Empty;
        /// <summary>
        /// Both prices start at the int.MinValue marker. PaymentPriceWithVat is stored on its own
        /// and is not derived from PaymentPrice here.
        /// </summary>
        public double PaymentPrice = int.MinValue;
        public double PaymentPriceWithVat = int.MinValue;
        public int IDCurrency = int.MinValue;

        public override int GetPrimaryKey() { return IDPaymentMethod; }
        public override void SetPrimaryKey(int Value) { IDPaymentMethod = Value; }
    }

    public class PaymentMethod : ISObjectBase
    {
        private PaymentMethodAttributes _Attributes = new PaymentMethodAttributes();
        private Currency _Currency;

        public PaymentMethod(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(PaymentMethod)).ISObjectType, inBusinessCore) { }

        public PaymentMethod(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public PaymentMethod(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDPaymentMethod { get { return _Attributes.IDPaymentMethod; } }

        /// <summary>
        /// The name in the active language (NullReferenceException when it has none).
        /// </summary>
        public string Name
        {
            get { return SelectedLangAttrs.Name; }
        }

        public bool UsageEnabled
        {
            get { CheckAttributes("UsageEnabled"); return _Attributes.UsageEnabled; }
            set { _Attributes.UsageEnabled = SetAttrribute(UsageEnabled, value); }
        }

        public string PaymentIdent
        {
            get { CheckAttributes("PaymentIdent"); return _Attributes.PaymentIdent; }
            set { _Attributes.PaymentIdent = SetAttrribute(PaymentIdent, value); }
        }

        public double PaymentPrice
        {
            get { CheckAttributes("PaymentPrice"); return _Attributes.PaymentPrice; }
            set { _Attributes.PaymentPrice = SetAttrribute(PaymentPrice, value); }
        }

        public double PaymentPriceWithVat
        {
            get { CheckAttributes("PaymentPriceWithVat"); return _Attributes.PaymentPriceWithVat; }
            set { _Attributes.PaymentPriceWithVat = SetAttrribute(PaymentPriceWithVat, value); }
        }

        public Currency Currency
        {
            get
            {
                CheckAttributes("IDCurrency");
                // The currency is kept in _Currency and handed back to GetPropertyValue with the
                // id on each read.
                return _Currency = (Currency)GetPropertyValue("Currency", _Currency, _Attributes.IDCurrency);
            }
            set { _Currency = (Currency)SetProperty(_Currency, value, ref _Attributes.IDCurrency, value == null ? int.MinValue : value.IDCurrency); }
        }
    }

    public class PaymentMethodCollection : BasicCollection
    {
        public PaymentMethodCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new PaymentMethod this[int index] { get { return (PaymentMethod)GetObject(index); } }
    }

    public class DeliveryMethodAttributes : ISObjectBaseAttributes
    {
        public int IDDeliveryMethod = int.MinValue;
        public double Price = int.MinValue;

        public override int GetPrimaryKey() { return IDDeliveryMethod; }
        public override void SetPrimaryKey(int Value) { IDDeliveryMethod = Value; }
    }

    public class DeliveryMethod : ISObjectBase
    {
        private DeliveryMethodAttributes _Attributes = new DeliveryMethodAttributes();

        public DeliveryMethod(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(DeliveryMethod)).ISObjectType, inBusinessCore) { }

        public DeliveryMethod(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public DeliveryMethod(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDDeliveryMethod { get { return _Attributes.IDDeliveryMethod; } }

        public double Price
        {
            get { CheckAttributes("Price"); return _Attributes.Price; }
            set { _Attributes.Price = SetAttrribute(Price, value); }
        }
    }

    public class DeliveryMethodCollection : BasicCollection
    {
        public DeliveryMethodCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new DeliveryMethod this[int index] { get { return (DeliveryMethod)GetObject(index); } }
    }

    public class CountryAttributes : BaseAttributes
    {
        public int IDCountry = int.MinValue;
        public string Name = string.Empty;
        public string Code = string.Empty;

        public override int GetPrimaryKey() { return IDCountry; }
        public override void SetPrimaryKey(int Value) { IDCountry = Value; }
    }

    /// <summary>
    /// Country derives from BaseBusinessObject, not ISObjectBase, so its new-object constructor
    /// passes no ISObjectType.
    /// </summary>
    public class Country : BaseBusinessObject
    {
        private CountryAttributes _Attributes = new CountryAttributes();
        private CountryVATRateCollection _CountryVATRates;

        public Country(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public Country(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(Name, value); }
        }

        public string Code
        {
            get { CheckAttributes("Code"); return _Attributes.Code; }
            set { _Attributes.Code = SetAttrribute(Code, value); }
        }

        /// <summary>
        /// The VAT rates of the country.
        /// </summary>
        public CountryVATRateCollection CountryVATRates
        {
            get { return _CountryVATRates ?? (_CountryVATRates = new CountryVATRateCollection(_BusinessCore, "CountryVATRates", this)); }
        }

        /// <summary>
        /// A country is known by its code.
        /// </summary>
        public string UniqueID
        {
            // Two countries with the same code have the same UniqueID.
            get { return Code; }
        }
    }

    public class PropertyGroupAttributes : ISObjectBaseAttributes
    {
        public int IDPropertyGroup = int.MinValue;

        public override int GetPrimaryKey() { return IDPropertyGroup; }
        public override void SetPrimaryKey(int Value) { IDPropertyGroup = Value; }
    }

    public class PropertyGroup : ISObjectBase
    {
        private PropertyGroupAttributes _Attributes = new PropertyGroupAttributes();
        private PropertyCollection _Properties;

        public PropertyGroup(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(PropertyGroup)).ISObjectType, inBusinessCore) { }

        public PropertyGroup(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public PropertyGroup(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDPropertyGroup { get { return _Attributes.IDPropertyGroup; } }

        public string Name
        {
            // Throws NullReferenceException when SelectedLangAttrs is null. The same holds for
            // Description.
            get { return SelectedLangAttrs.Name; }
        }

        public string Description
        {
            get { return SelectedLangAttrs.Description; }
        }

        /// <summary>
        /// The properties of the group.
        /// </summary>
        public PropertyCollection Properties
        {
            get { return _Properties ?? (_Properties = new PropertyCollection(_BusinessCore, "PropertiesOfGroup", this)); }
        }
    }

    public class PropertyGroupCollection : BasicCollection
    {
        public PropertyGroupCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new PropertyGroup this[int index] { get { return (PropertyGroup)GetObject(index); } }
    }

    public class PropertyAttributes : ISObjectBaseAttributes
    {
        public int IDProperty = int.MinValue;
        public int IDPropertyGroup = int.MinValue;
        /// <summary>
        /// 0 is PropertyTypes.Boolean, so a new property is Boolean until Type is set.
        /// </summary>
        public int Type = 0;
        public string Unit = string.Empty;
        /// <summary>
        /// Null, not empty, means no default. Only a non-null text reaches ParseValue.
        /// </summary>
        public string DefaultValue = null;

        public override int GetPrimaryKey() { return IDProperty; }
        public override void SetPrimaryKey(int Value) { IDProperty = Value; }
    }

    public partial class Property : ISObjectBase
    {
        private PropertyAttributes _Attributes = new PropertyAttributes();
        private PropertyGroup _PropertyGroup;

        public Property(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(Property)).ISObjectType, inBusinessCore) { }

        public Property(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDProperty { get { return _Attributes.IDProperty; } }

        [ExchangeAttrs(true)]
        public string Name
        {
            get { return SelectedLangAttrs.Name; }
            // When SelectedLangAttrs is null, the setter adds texts for the active language and
            // writes the name there. The getter has no such fallback and throws
            // NullReferenceException in that case.
            set { (SelectedLangAttrs ?? (LanguageAttrs)AddNewLanguageAttrs(_BusinessCore.ActiveLanguage)).Name = value; }
        }

        /// <summary>
        /// A PropertyTypes value.
        /// </summary>
        [ExchangeAttrs(true)]
        public int Type
        {
            get { CheckAttributes("Type"); return _Attributes.Type; }
            set { _Attributes.Type = SetAttrribute(Type, value); }
        }

        [ExchangeAttrs(true)]
        public string Unit
        {
            get { CheckAttributes("Unit"); return _Attributes.Unit; }
            set { _Attributes.Unit = SetAttrribute(Unit, value); }
        }

        /// <summary>
        /// The default value typed by the property's type (bool, DateTime, int, double or string),
        /// or null when none is set.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                CheckAttributes("DefaultValue");
                // The text is parsed on every read against the current Type. Changing Type after a
                // default was set can make this getter throw FormatException. A null text stays
                // null without parsing.
                return _Attributes.DefaultValue == null ? null : ParseValue((PropertyTypes)Type, _Attributes.DefaultValue);
            }
            // The old value given to SetAttrribute is the raw text, not DefaultValue, so the
            // comparison never parses. Values are written with the invariant culture so ParseValue
            // can read them back. For example, 1.5 is stored as "1.5" whatever the thread culture,
            // and true as "True".
            set { _Attributes.DefaultValue = SetAttrribute(_Attributes.DefaultValue, value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The text as a value of the type (invariant culture); FormatException when it is none.
        /// </summary>
        public static object ParseValue(PropertyTypes Type, string Value)
        {
            switch (Type)
            {
                // bool.Parse accepts only "True" or "False", in any case and with surrounding
                // white space. "1" throws FormatException.
                case PropertyTypes.Boolean: return bool.Parse(Value);
                case PropertyTypes.Date:
                // Date and DateTime both give a DateTime. The date-only type keeps whatever time
                // the text holds.
                case PropertyTypes.DateTime: return DateTime.Parse(Value, System.Globalization.CultureInfo.InvariantCulture);
                case PropertyTypes.Int: return int.Parse(Value, System.Globalization.CultureInfo.InvariantCulture);
                case PropertyTypes.Float:
                case PropertyTypes.Money: return double.Parse(Value, System.Globalization.CultureInfo.InvariantCulture);
                // String, ValueList, NumericInterval, DateInterval and any int outside the enum
                // come back as the unparsed text.
                default: return Value;
            }
        }

        public PropertyGroup PropertyGroup
        {
            get
            {
                CheckAttributes("IDPropertyGroup");
                // The group is kept in _PropertyGroup and handed back to GetPropertyValue with the
                // id on each read.
                return _PropertyGroup = (PropertyGroup)GetPropertyValue("PropertyGroup", _PropertyGroup, _Attributes.IDPropertyGroup);
            }
            // Null clears the id to the int.MinValue marker.
            set { _PropertyGroup = (PropertyGroup)SetProperty(_PropertyGroup, value, ref _Attributes.IDPropertyGroup, value == null ? int.MinValue : value.IDPropertyGroup); }
        }
    }

    public class PropertyCollection : BasicCollection
    {
        public PropertyCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public PropertyCollection(BusinessCore inpBussinessCore, string inpName, PropertyGroup Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new Property this[int index] { get { return (Property)GetObject(index); } }
    }

    public class ComponentGroupAttributes : ISObjectBaseAttributes
    {
        public int IDComponentGroup = int.MinValue;

        public override int GetPrimaryKey() { return IDComponentGroup; }
        public override void SetPrimaryKey(int Value) { IDComponentGroup = Value; }
    }

    public partial class ComponentGroup : ISObjectBase
    {
        private ComponentGroupAttributes _Attributes = new ComponentGroupAttributes();

        public ComponentGroup(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(ComponentGroup)).ISObjectType, inBusinessCore) { }

        public ComponentGroup(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDComponentGroup { get { return _Attributes.IDComponentGroup; } }
    }

    public class ComponentGroupCollection : BasicCollection
    {
        public ComponentGroupCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new ComponentGroup this[int index] { get { return (ComponentGroup)GetObject(index); } }
    }

    public class CurrencyCollection : BasicCollection
    {
        public CurrencyCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new Currency this[int index] { get { return (Currency)GetObject(index); } }
    }

    public class LanguageCollection : BasicCollection
    {
        public LanguageCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new Language this[int index] { get { return (Language)GetObject(index); } }
    }
}
