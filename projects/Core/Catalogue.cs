using System;
using System.IO;
using Quaretix.ValleTra.MicroCore;

namespace Quaretix.ValleTra.BusinessLayer
{
    // Products, bookmarks, currencies and the codebook objects that accounts and languages refer to.

    public partial class ProductAttributes : ISObjectBaseAttributes
    {
        public int IDProduct = int.MinValue;
        public string Name = string.Empty;
        public string CatalogueNumber = string.Empty;
        public string MeasurementUnit = string.Empty;
        public string Picture = string.Empty;
        public string Thumbnail = string.Empty;
        public string IDPicture = string.Empty;
        public string IDThumbnail = string.Empty;
        /// <summary>
        /// These flags all start as false.
        /// </summary>
        public bool Action, Hidden, New, NotInStore, Preparing, PriceHidden, Sale, SaleForbidden, Sign1, Sign2, Sign3, Tip,
            FreeShipping, FreeShippingForOrder, AlwaysSeparatePack, OnlySellWholePackages, AllInOnePack, SupportPartialPacking;
        /// <summary>
        /// int.MinValue marks a number that was never set, so a new product reports int.MinValue
        /// for AmountInStore or Weight rather than 0. Test for it before summing or comparing.
        /// </summary>
        public double AmountUnit = int.MinValue, PieceAmount = int.MinValue, Guarantee = int.MinValue, DeliveryTime = int.MinValue,
            AmountInStore = int.MinValue, Weight = int.MinValue, PackingWeight = int.MinValue, PiecesInPackage = int.MinValue;
        public DateTime AddedOn = DateTime.MinValue, ChangedOn = DateTime.MinValue;
        public short Type, Kind;
        public int IDManufacturer = int.MinValue, IDSupplier = int.MinValue, IDVATRate = int.MinValue, IDCurrency = int.MinValue,
            IDBuyingPriceList = int.MinValue, IDEndPriceList = int.MinValue, IDRecommendedPriceList = int.MinValue;

        public override int GetPrimaryKey() { return IDProduct; }
        public override void SetPrimaryKey(int Value) { IDProduct = Value; }
    }

    public partial class Product : ISObjectBase
    {
        private ProductAttributes _Attributes = new ProductAttributes();

        public Product(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Product(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public Product(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(Product)).ISObjectType, inBusinessCore) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDProduct { get { return _Attributes.IDProduct; } }

        /// <summary>
        /// A relative file path placed under the absolute path; an absolute path or address stays.
        /// </summary>
        public static string ReUpdatePath(string Path, string AbsolutePath)
        {
            // A path containing "://" or a rooted path is returned unchanged. A null Path throws
            // here.
            if (Path.Contains("://") || System.IO.Path.IsPathRooted(Path))
                return Path;
            // Separators at the join are trimmed so exactly one "/" sits between the parts. For
            // example, "/var/www/" with "img/a.jpg" and "/var/www" with "img/a.jpg" both give
            // "/var/www/img/a.jpg". Separators inside either part are left as they are.
            return AbsolutePath.TrimEnd('/', '\\') + "/" + Path.TrimStart('/', '\\');
        }
    }

    /// <summary>
    /// A product picked into a list held in memory.
    /// </summary>
    public class SelectedProduct : BaseBusinessObject
    {
        private ProductAttributes _Attributes = new ProductAttributes();

        public SelectedProduct(BusinessCore inBusinessCore, Product Product)
            : base(inBusinessCore)
        {
            // Only the product key is copied. The other product attributes of this object stay at
            // their defaults.
            _Attributes.IDProduct = Product.IDProduct;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDProduct { get { return _Attributes.IDProduct; } }
    }

    public class SelectedProductCollection : BasicCollection
    {
        public SelectedProductCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new SelectedProduct this[int index] { get { return (SelectedProduct)GetObject(index); } }
    }

    public class BookmarkedProductAttributes : BaseAttributes
    {
        public int IDBookmarkedProduct = int.MinValue;
        public int IDAccount = int.MinValue;
        public int IDProduct = int.MinValue;

        public override int GetPrimaryKey() { return IDBookmarkedProduct; }
        public override void SetPrimaryKey(int Value) { IDBookmarkedProduct = Value; }
    }

    /// <summary>
    /// A product bookmarked by an account.
    /// </summary>
    public class BookmarkedProduct : BaseBusinessObject
    {
        private BookmarkedProductAttributes _Attributes = new BookmarkedProductAttributes();
        private Product _Product;

        public BookmarkedProduct(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public BookmarkedProduct(BusinessCore inBusinessCore, Product Product, Account Account, bool New)
            : base(inBusinessCore)
        {
            // With New false, the stored bookmark is looked up first, and both keys are assigned
            // afterwards. They therefore match the arguments whether or not a bookmark was found.
            if (!New)
                LoadByForeignKeys(new string[] { "IDAccount", "IDProduct" }, new object[] { Account.IDAccount, Product.IDProduct });
            _Attributes.IDAccount = Account.IDAccount;
            _Attributes.IDProduct = Product.IDProduct;
            // Keeping the passed product lets the Product property return it without a second
            // load.
            _Product = Product;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public Product Product
        {
            get
            {
                CheckAttributes("IDProduct");
                return _Product = (Product)GetPropertyValue("Product", _Product, _Attributes.IDProduct);
            }
        }

        internal int IDProduct
        {
            get { CheckAttributes("IDProduct"); return _Attributes.IDProduct; }
        }
    }

    public class BookmarkedProductCollectionForAccount : BasicCollection
    {
        public BookmarkedProductCollectionForAccount(BusinessCore inpBussinessCore, string inpName, Account Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new BookmarkedProduct this[int index] { get { return (BookmarkedProduct)GetObject(index); } }

        public BookmarkedProduct FindBookmark(int IDProduct)
        {
            // A linear scan. With duplicate bookmarks of one product the first is returned, and
            // null when there is none.
            for (int i = 0; i < Count; i++)
                if (this[i].IDProduct == IDProduct)
                    return this[i];
            return null;
        }

        /// <summary>
        /// Removes the bookmark of the product; a stored one is deleted by SaveCollection.
        /// </summary>
        public void RemoveBookmark(int IDProduct)
        {
            // Only the first matching bookmark is removed. Returning right after Remove also keeps
            // the loop from running on over indices that have shifted down.
            for (int i = 0; i < Count; i++)
                if (this[i].IDProduct == IDProduct)
                {
                    Remove(i);
                    return;
                }
        }
    }

    public class CurrencyAttributes : ISObjectBaseAttributes
    {
        public int IDCurrency = int.MinValue;
        /// <summary>
        /// A new currency converts one to one to the root currency until a rate is set.
        /// </summary>
        public double RootCurrencyExchangeRate = 1;
        public bool IsDefault = false;
        public string Symbol = string.Empty;
        public double RoundProductPrice = int.MinValue;

        public override int GetPrimaryKey() { return IDCurrency; }
        public override void SetPrimaryKey(int Value) { IDCurrency = Value; }
    }

    public class Currency : ISObjectBase
    {
        private CurrencyAttributes _Attributes = new CurrencyAttributes();

        public Currency(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Currency(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public Currency(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(Currency)).ISObjectType, inBusinessCore)
        {
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDCurrency { get { return _Attributes.IDCurrency; } }

        /// <summary>
        /// How many units of the root currency one unit of this currency is worth.
        /// </summary>
        public double RootCurrencyExchangeRate
        {
            // For example, with a rate of 25, a price of 4 in this currency is 100 in the root
            // currency.
            get { CheckAttributes("RootCurrencyExchangeRate"); return _Attributes.RootCurrencyExchangeRate; }
            set { _Attributes.RootCurrencyExchangeRate = SetAttrribute(RootCurrencyExchangeRate, value); }
        }

        public bool IsDefault
        {
            get { CheckAttributes("IsDefault"); return _Attributes.IsDefault; }
            set { _Attributes.IsDefault = SetAttrribute(IsDefault, value); }
        }

        public string Symbol
        {
            get { CheckAttributes("Symbol"); return _Attributes.Symbol; }
            set { _Attributes.Symbol = SetAttrribute(Symbol, value); }
        }

        /// <summary>
        /// The unit that product prices in this currency are rounded to (int.MinValue when not set).
        /// </summary>
        public double RoundProductPrice
        {
            get { CheckAttributes("RoundProductPrice"); return _Attributes.RoundProductPrice; }
            set { _Attributes.RoundProductPrice = SetAttrribute(RoundProductPrice, value); }
        }

        /// <summary>
        /// The price with two decimals and the currency's symbol.
        /// </summary>
        public string FormatPrice(double Price)
        {
            // N2 follows the current thread culture: 1234.5 with the symbol "USD" gives "1,234.50
            // USD" under en-US and is grouped differently under other cultures. TrimEnd removes
            // the trailing space left when Symbol adds no text.
            return string.Format("{0:N2} {1}", Price, Symbol).TrimEnd();
        }

        /// <summary>
        /// The currency marked as default, or null.
        /// </summary>
        internal static Currency GetDefault(BusinessCore inBusinessCore)
        {
            Currency currency = new Currency(inBusinessCore);
            // Looks up a stored currency whose IsDefault is true. When none is found the object
            // stays unsaved, and null is returned instead of that blank currency.
            currency.LoadByForeignKeys(new string[] { "IsDefault" }, new object[] { true });
            return currency.ObjectNotSaved ? null : currency;
        }
    }

    public class CurrenciesForLanguageAttributes : BaseAttributes
    {
        public int IDCurrenciesForLanguage = int.MinValue;
        public int IDCurrency = int.MinValue;
        public int IDLanguage = int.MinValue;

        public override int GetPrimaryKey() { return IDCurrenciesForLanguage; }
        public override void SetPrimaryKey(int Value) { IDCurrenciesForLanguage = Value; }
    }

    /// <summary>
    /// A currency enabled for a language.
    /// </summary>
    public class CurrenciesForLanguage : BaseBusinessObject
    {
        private CurrenciesForLanguageAttributes _Attributes = new CurrenciesForLanguageAttributes();

        public CurrenciesForLanguage(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public CurrenciesForLanguage(BusinessCore inBusinessCore, Currency Currency, Language Language, bool New)
            : base(inBusinessCore)
        {
            // Uses the same pattern of loading then assigning. After construction both keys equal
            // the arguments, found or not.
            if (!New)
                LoadByForeignKeys(new string[] { "IDCurrency", "IDLanguage" }, new object[] { Currency.IDCurrency, Language.IDLanguage });
            _Attributes.IDCurrency = Currency.IDCurrency;
            _Attributes.IDLanguage = Language.IDLanguage;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDCurrency
        {
            get { CheckAttributes("IDCurrency"); return _Attributes.IDCurrency; }
        }
    }

    public class CurrenciesForLanguageCollection : BasicCollection
    {
        public CurrenciesForLanguageCollection(BusinessCore inpBussinessCore, string inpName, Language Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new CurrenciesForLanguage this[int index] { get { return (CurrenciesForLanguage)GetObject(index); } }

        /// <summary>
        /// The language's entry of the currency, or null when the language does not offer it.
        /// </summary>
        public CurrenciesForLanguage FindByCurrency(int IDCurrency)
        {
            // Returns the first entry for the currency.
            for (int i = 0; i < Count; i++)
                if (this[i].IDCurrency == IDCurrency)
                    return this[i];
            return null;
        }
    }

    public partial class ComponentGroupForProductAttributes : BaseAttributes
    {
        public int IDComponentGroupForProduct = int.MinValue;
        public int IDProductAssembly = int.MinValue;
        public int IDComponentGroup = int.MinValue;

        public override int GetPrimaryKey() { return IDComponentGroupForProduct; }
        public override void SetPrimaryKey(int Value) { IDComponentGroupForProduct = Value; }
    }

    /// <summary>
    /// A component group of a product assembly.
    /// </summary>
    public partial class ComponentGroupForProduct : BaseBusinessObject
    {
        private ComponentGroupForProductAttributes _Attributes = new ComponentGroupForProductAttributes();

        public ComponentGroupForProduct(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDProductAssembly
        {
            get { CheckAttributes("IDProductAssembly"); return _Attributes.IDProductAssembly; }
        }

        public int IDComponentGroup
        {
            get { CheckAttributes("IDComponentGroup"); return _Attributes.IDComponentGroup; }
        }
    }

    public class URLReferenceLangAttrsAttributes : BaseAttributes
    {
        public int IDURLReferenceLangAttrs = int.MinValue;
        public int IDURLReference = int.MinValue;
        public int IDLanguage = int.MinValue;

        public override int GetPrimaryKey() { return IDURLReferenceLangAttrs; }
        public override void SetPrimaryKey(int Value) { IDURLReferenceLangAttrs = Value; }
    }

    /// <summary>
    /// The language part of a URL reference.
    /// </summary>
    public class URLReferenceLangAttrs : BaseBusinessObject
    {
        private URLReferenceLangAttrsAttributes _Attributes = new URLReferenceLangAttrsAttributes();
        private Language _Language;
        private URLReference _URLReference;

        public URLReferenceLangAttrs(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public URLReferenceLangAttrs(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        internal int IDLanguage
        {
            get { CheckAttributes("IDLanguage"); return _Attributes.IDLanguage; }
        }

        public Language Language
        {
            // This property is set-only. Null clears IDLanguage to int.MinValue, and the key is
            // read back through the internal IDLanguage property.
            set { _Language = (Language)SetProperty(_Language, value, ref _Attributes.IDLanguage, value != null ? value.IDLanguage : int.MinValue); }
        }

        public URLReference URLReference
        {
            set { _URLReference = (URLReference)SetProperty(_URLReference, value, ref _Attributes.IDURLReference, value != null ? value.IDURLReference : int.MinValue); }
        }
    }

    public class URLReferenceLangAttrsCollection : BasicCollection
    {
        public URLReferenceLangAttrsCollection(BusinessCore inpBussinessCore, string inpName, URLReference Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new URLReferenceLangAttrs this[int index] { get { return (URLReferenceLangAttrs)GetObject(index); } }

        public URLReferenceLangAttrs FindAttrsByLang(Language Language)
        {
            // Language must not be null, since its IDLanguage is read for each entry. Matching is
            // by key, not by object identity, so a separately loaded Language still finds its
            // entry.
            for (int i = 0; i < Count; i++)
                if (this[i].IDLanguage == Language.IDLanguage)
                    return this[i];
            return null;
        }
    }

    // Language-attribute collections that a language refers to.

    public class PropertyTextValueLangAttrsCollection : BasicCollection
    {
        public PropertyTextValueLangAttrsCollection(BusinessCore inpBussinessCore, string inpName, PropertyTextValue Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new PropertyTextValueLangAttrs this[int index] { get { return (PropertyTextValueLangAttrs)GetObject(index); } }
    }

    public class LanguageAttrsCollection : BasicCollection
    {
        public LanguageAttrsCollection(BusinessCore inpBussinessCore, string inpName, ISObject Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new LanguageAttrs this[int index] { get { return (LanguageAttrs)GetObject(index); } }
    }

    public class LevelLangAttrsCollection : BasicCollection
    {
        public LevelLangAttrsCollection(BusinessCore inpBussinessCore, string inpName, Level Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new LevelLangAttrs this[int index] { get { return (LevelLangAttrs)GetObject(index); } }

        /// <summary>
        /// The level's names in the language, or null.
        /// </summary>
        public LevelLangAttrs FindValueByLanguage(int IDLanguage)
        {
            // Matches by key and returns the first match, or null when the level has no names in
            // that language.
            for (int i = 0; i < Count; i++)
                if (this[i].IDLanguage == IDLanguage)
                    return this[i];
            return null;
        }
    }

    public class ProductBaseLangAttrsCollection : BasicCollection
    {
        public ProductBaseLangAttrsCollection(BusinessCore inpBussinessCore, string inpName, Product Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ProductBaseLangAttrs this[int index] { get { return (ProductBaseLangAttrs)GetObject(index); } }
    }

    public class DecidedProductPropertyLangAttrsCollection : BasicCollection
    {
    }
}
