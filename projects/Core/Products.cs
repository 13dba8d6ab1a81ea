using System;
using System.Collections.Generic;
using System.Reflection;
using Quaretix.ValleTra.BusinessLayer.DynSql;
using Quaretix.ValleTra.MicroCore;

namespace Quaretix.ValleTra.BusinessLayer
{
    // The catalogue: products with their texts, prices, levels, relations and parameters; the
    // level tree (store, departments, categorizations, categories); the countries' VAT rates.

    /// <summary>
    /// Level types (Level.Type): categories nest in categories, categorizations take no products;
    /// the root of the tree is the store.
    /// </summary>
    public enum EnumLevelType
    {
        /// <summary>
        /// Values follow declaration order (Department 0, Category 1, Categorization 2, Store 3)
        /// and are kept as short in Level.Type. Reordering changes what stored values mean.
        /// </summary>
        Department,
        Category,
        Categorization,
        Store
    }

    public enum SourceLevelConstants
    {
        /// <summary>
        /// Takes Store's value, which is 3 by declaration order.
        /// </summary>
        STORE = EnumLevelType.Store
    }

    public partial class Product
    {
        /// <summary>
        /// Collections and related objects are created or read on first access. Null means never
        /// read, and SaveAttrs skips null ones.
        /// </summary>
        private ProductBaseLangAttrsCollection _ProductLangAttrs;
        private ProductInLevelCollection _Inlevels;
        private ProductPriceCollection _Prices;
        private CoupledProductCollection _CoupledProducts;
        private ProductParameterCollection _ProductParameters;
        private Manufacturer _Manufacturer;
        private Supplier _Supplier;
        private VATRate _VATRate;
        private Currency _Currency;
        private PriceList _BuyingPriceList, _EndPriceList, _RecommendedPriceList;

        /// <summary>
        /// The name in the active language, else the product's own name.
        /// </summary>
        public string Name
        {
            // The getter prefers the active language's text, while the setter changes only the
            // product's own name; ActiveLanguageName sets both.
            get { CheckAttributes(); return SelectedProductLangAttrs != null ? SelectedProductLangAttrs.Name : _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
        }

        /// <summary>
        /// The name as an exchange sets it: the product's own name and its text in the active language (created
        /// when the product has none; its other texts and languages stay).
        /// </summary>
        public string ActiveLanguageName
        {
            get { return Name; }
            // Name is set first, so the product's own name always changes. When the product has no
            // text in the active language one is added, which needs an active language; with none,
            // AddNewProductAttrs dereferences null.
            set { Name = value; (SelectedProductLangAttrs ?? AddNewProductAttrs(_BusinessCore.ActiveLanguage)).Name = value; }
        }

        public string CatalogueNumber { get { CheckAttributes(); return _Attributes.CatalogueNumber; } set { _Attributes.CatalogueNumber = SetAttrribute(CatalogueNumber, value); } }
        public string MeasurementUnit { get { CheckAttributes(); return _Attributes.MeasurementUnit; } set { _Attributes.MeasurementUnit = SetAttrribute(MeasurementUnit, value); } }
        public string Picture { get { CheckAttributes(); return _Attributes.Picture; } set { _Attributes.Picture = SetAttrribute(Picture, value); } }
        public string Thumbnail { get { CheckAttributes(); return _Attributes.Thumbnail; } set { _Attributes.Thumbnail = SetAttrribute(Thumbnail, value); } }
        public string IDPicture { get { CheckAttributes(); return _Attributes.IDPicture; } set { _Attributes.IDPicture = SetAttrribute(IDPicture, value); } }
        public string IDThumbnail { get { CheckAttributes(); return _Attributes.IDThumbnail; } set { _Attributes.IDThumbnail = SetAttrribute(IDThumbnail, value); } }
        public bool Action { get { CheckAttributes(); return _Attributes.Action; } set { _Attributes.Action = SetAttrribute(Action, value); } }
        public bool Hidden { get { CheckAttributes(); return _Attributes.Hidden; } set { _Attributes.Hidden = SetAttrribute(Hidden, value); } }
        public bool New { get { CheckAttributes(); return _Attributes.New; } set { _Attributes.New = SetAttrribute(New, value); } }
        public bool NotInStore { get { CheckAttributes(); return _Attributes.NotInStore; } set { _Attributes.NotInStore = SetAttrribute(NotInStore, value); } }
        public bool Preparing { get { CheckAttributes(); return _Attributes.Preparing; } set { _Attributes.Preparing = SetAttrribute(Preparing, value); } }
        public bool PriceHidden { get { CheckAttributes(); return _Attributes.PriceHidden; } set { _Attributes.PriceHidden = SetAttrribute(PriceHidden, value); } }
        public bool Sale { get { CheckAttributes(); return _Attributes.Sale; } set { _Attributes.Sale = SetAttrribute(Sale, value); } }
        public bool SaleForbidden { get { CheckAttributes(); return _Attributes.SaleForbidden; } set { _Attributes.SaleForbidden = SetAttrribute(SaleForbidden, value); } }
        public bool Sign1 { get { CheckAttributes(); return _Attributes.Sign1; } set { _Attributes.Sign1 = SetAttrribute(Sign1, value); } }
        public bool Sign2 { get { CheckAttributes(); return _Attributes.Sign2; } set { _Attributes.Sign2 = SetAttrribute(Sign2, value); } }
        public bool Sign3 { get { CheckAttributes(); return _Attributes.Sign3; } set { _Attributes.Sign3 = SetAttrribute(Sign3, value); } }
        public bool Tip { get { CheckAttributes(); return _Attributes.Tip; } set { _Attributes.Tip = SetAttrribute(Tip, value); } }
        public bool FreeShipping { get { CheckAttributes(); return _Attributes.FreeShipping; } set { _Attributes.FreeShipping = SetAttrribute(FreeShipping, value); } }
        public bool FreeShippingForOrder { get { CheckAttributes(); return _Attributes.FreeShippingForOrder; } set { _Attributes.FreeShippingForOrder = SetAttrribute(FreeShippingForOrder, value); } }
        public bool AlwaysSeparatePack { get { CheckAttributes(); return _Attributes.AlwaysSeparatePack; } set { _Attributes.AlwaysSeparatePack = SetAttrribute(AlwaysSeparatePack, value); } }
        public bool OnlySellWholePackages { get { CheckAttributes(); return _Attributes.OnlySellWholePackages; } set { _Attributes.OnlySellWholePackages = SetAttrribute(OnlySellWholePackages, value); } }
        public bool AllInOnePack { get { CheckAttributes(); return _Attributes.AllInOnePack; } set { _Attributes.AllInOnePack = SetAttrribute(AllInOnePack, value); } }
        public bool SupportPartialPacking { get { CheckAttributes(); return _Attributes.SupportPartialPacking; } set { _Attributes.SupportPartialPacking = SetAttrribute(SupportPartialPacking, value); } }
        public double AmountUnit { get { CheckAttributes(); return _Attributes.AmountUnit; } set { _Attributes.AmountUnit = SetAttrribute(AmountUnit, value); } }
        public double PieceAmount { get { CheckAttributes(); return _Attributes.PieceAmount; } set { _Attributes.PieceAmount = SetAttrribute(PieceAmount, value); } }
        public double Guarantee { get { CheckAttributes(); return _Attributes.Guarantee; } set { _Attributes.Guarantee = SetAttrribute(Guarantee, value); } }
        public double DeliveryTime { get { CheckAttributes(); return _Attributes.DeliveryTime; } set { _Attributes.DeliveryTime = SetAttrribute(DeliveryTime, value); } }
        public double AmountInStore { get { CheckAttributes(); return _Attributes.AmountInStore; } set { _Attributes.AmountInStore = SetAttrribute(AmountInStore, value); } }
        public double Weight { get { CheckAttributes(); return _Attributes.Weight; } set { _Attributes.Weight = SetAttrribute(Weight, value); } }
        public double PackingWeight { get { CheckAttributes(); return _Attributes.PackingWeight; } set { _Attributes.PackingWeight = SetAttrribute(PackingWeight, value); } }
        public double PiecesInPackage { get { CheckAttributes(); return _Attributes.PiecesInPackage; } set { _Attributes.PiecesInPackage = SetAttrribute(PiecesInPackage, value); } }
        public DateTime AddedOn { get { CheckAttributes(); return _Attributes.AddedOn; } set { _Attributes.AddedOn = SetAttrribute(AddedOn, value); } }
        /// <summary>
        /// No setter; SaveAttrs sets it on every save.
        /// </summary>
        public DateTime ChangedOn { get { CheckAttributes(); return _Attributes.ChangedOn; } }
        public short Type { get { CheckAttributes(); return _Attributes.Type; } set { _Attributes.Type = SetAttrribute(Type, value); } }
        public short Kind { get { CheckAttributes(); return _Attributes.Kind; } set { _Attributes.Kind = SetAttrribute(Kind, value); } }
        /// <summary>
        /// Read-only; these change through VATRate and EndPriceList.
        /// </summary>
        public int IDVATRate { get { CheckAttributes(); return _Attributes.IDVATRate; } }
        public int IDEndPriceList { get { CheckAttributes(); return _Attributes.IDEndPriceList; } }

        public Manufacturer Manufacturer
        {
            // The object read is kept in the field and passed back on the next read. Setting null
            // stores int.MinValue, the "not set" marker of every ID field here.
            get { CheckAttributes(); return _Manufacturer = (Manufacturer)GetPropertyValue("Manufacturer", _Manufacturer, _Attributes.IDManufacturer); }
            set { _Manufacturer = (Manufacturer)SetProperty(_Manufacturer, value, ref _Attributes.IDManufacturer, value == null ? int.MinValue : value.IDManufacturer); }
        }

        public Supplier Supplier
        {
            get { CheckAttributes(); return _Supplier = (Supplier)GetPropertyValue("Supplier", _Supplier, _Attributes.IDSupplier); }
            set { _Supplier = (Supplier)SetProperty(_Supplier, value, ref _Attributes.IDSupplier, value == null ? int.MinValue : value.IDSupplier); }
        }

        public VATRate VATRate
        {
            get { CheckAttributes(); return _VATRate = (VATRate)GetPropertyValue("VATRate", _VATRate, _Attributes.IDVATRate); }
            set { _VATRate = (VATRate)SetProperty(_VATRate, value, ref _Attributes.IDVATRate, value == null ? int.MinValue : value.IDVATRate); }
        }

        public Currency Currency
        {
            get { CheckAttributes(); return _Currency = (Currency)GetPropertyValue("Currency", _Currency, _Attributes.IDCurrency); }
            set { _Currency = (Currency)SetProperty(_Currency, value, ref _Attributes.IDCurrency, value == null ? int.MinValue : value.IDCurrency); }
        }

        public PriceList BuyingPriceList
        {
            get { CheckAttributes(); return _BuyingPriceList = (PriceList)GetPropertyValue("BuyingPriceList", _BuyingPriceList, _Attributes.IDBuyingPriceList); }
            set { _BuyingPriceList = (PriceList)SetProperty(_BuyingPriceList, value, ref _Attributes.IDBuyingPriceList, value == null ? int.MinValue : value.IDPriceList); }
        }

        public PriceList EndPriceList
        {
            get { CheckAttributes(); return _EndPriceList = (PriceList)GetPropertyValue("EndPriceList", _EndPriceList, _Attributes.IDEndPriceList); }
            set { _EndPriceList = (PriceList)SetProperty(_EndPriceList, value, ref _Attributes.IDEndPriceList, value == null ? int.MinValue : value.IDPriceList); }
        }

        public PriceList RecommendedPriceList
        {
            get { CheckAttributes(); return _RecommendedPriceList = (PriceList)GetPropertyValue("RecommendedPriceList", _RecommendedPriceList, _Attributes.IDRecommendedPriceList); }
            set { _RecommendedPriceList = (PriceList)SetProperty(_RecommendedPriceList, value, ref _Attributes.IDRecommendedPriceList, value == null ? int.MinValue : value.IDPriceList); }
        }

        /// <summary>
        /// The product's language-independent part: the product itself here.
        /// </summary>
        public Product ProductBase
        {
            get { return this; }
        }

        public ProductBaseLangAttrsCollection ProductLangAttrs
        {
            get { return _ProductLangAttrs ?? (_ProductLangAttrs = new ProductBaseLangAttrsCollection(_BusinessCore, "ProductLangAttrs", this)); }
        }

        /// <summary>
        /// The texts in the active language, or null.
        /// </summary>
        public ProductBaseLangAttrs SelectedProductLangAttrs
        {
            // With no active language this looks for IDLanguage int.MinValue, which matches only a
            // text whose language was never set.
            get { return GetLangAttrs(_BusinessCore.ActiveLanguage == null ? int.MinValue : _BusinessCore.ActiveLanguage.IDLanguage); }
        }

        public ProductBaseLangAttrs GetLangAttrs(int IDLanguage)
        {
            // When several texts share a language, the first one wins.
            for (int i = 0; i < ProductLangAttrs.Count; i++)
                if (ProductLangAttrs[i].IDLanguage == IDLanguage)
                    return ProductLangAttrs[i];
            return null;
        }

        /// <summary>
        /// Adds a text without checking for one in that language. While an earlier one exists,
        /// GetLangAttrs never returns the new one. Language must not be null.
        /// </summary>
        public ProductBaseLangAttrs AddNewProductAttrs(Language Language)
        {
            ProductBaseLangAttrs attrs = new ProductBaseLangAttrs(_BusinessCore);
            attrs.IDLanguage = Language.IDLanguage;
            ProductLangAttrs.Add(attrs);
            return attrs;
        }

        /// <summary>
        /// The levels the product is in.
        /// </summary>
        public ProductInLevelCollection Inlevels
        {
            get { return _Inlevels ?? (_Inlevels = new ProductInLevelCollection(_BusinessCore, "Inlevels", this)); }
        }

        /// <summary>
        /// There is no check for a placement in the same level, so calling this twice adds two.
        /// </summary>
        public void AddNewLevel(Level Level)
        {
            ProductInLevel inLevel = new ProductInLevel(_BusinessCore);
            inLevel.IDLevel = Level.IDLevel;
            Inlevels.Add(inLevel);
        }

        /// <summary>
        /// Takes the product out of every level of the department.
        /// </summary>
        public void DeleteFromDepartment(Level Department)
        {
            // Walks backwards so that Remove(i) does not shift entries still to be visited.
            // Placements whose level lies in no department are kept.
            for (int i = Inlevels.Count - 1; i >= 0; i--)
            {
                Level department = Inlevels[i].Level.Department;
                if (department != null && department.IDLevel == Department.IDLevel)
                    Inlevels.Remove(i);
            }
        }

        public ProductPriceCollection Prices
        {
            get { return _Prices ?? (_Prices = new ProductPriceCollection(_BusinessCore, "Prices", this)); }
        }

        /// <summary>
        /// The product's price of the currency and price list; a new one when it has none.
        /// </summary>
        public Price AddNewPrice(Currency Currency, PriceList PriceList)
        {
            // Looking the price up first keeps one price per currency and price list, so repeated
            // calls, CloneItem's included, reuse it. Neither argument may be null.
            Price price = Prices.FindPrice(Currency.IDCurrency, PriceList.IDPriceList);
            if (price == null)
            {
                price = new Price(_BusinessCore);
                // Overwrites the active currency that the Price constructor set.
                price.IDCurrency = Currency.IDCurrency;
                price.IDPriceList = PriceList.IDPriceList;
                Prices.Add(price);
            }
            return price;
        }

        /// <summary>
        /// The price list of the end prices: the product's, else the active profile's default.
        /// </summary>
        public int GetPriceListWithEndPrices()
        {
            // int.MinValue means the product has no end price list of its own. The profile's value
            // is unboxed by the cast, which throws unless it holds an int.
            return IDEndPriceList != int.MinValue ? IDEndPriceList : (int)_BusinessCore.ActiveProfile.GetValue("DefaultPriceListID");
        }

        public PriceList GetPriceListWithEndPricesEx()
        {
            return new PriceList(_BusinessCore, GetPriceListWithEndPrices());
        }

        /// <summary>
        /// The end price without VAT in the active currency; set, it is the price of the end price list
        /// (when the shop has a currency).
        /// </summary>
        public double EndPriceValue
        {
            // With no active currency or no price, the int.MinValue marker comes back as a double
            // (-2147483648). This is the same value an unset Price.Value holds, so callers must
            // test for it rather than for zero.
            get { Price price = EndPrice(); return price == null ? int.MinValue : price.Value; }
            // With no active currency the value is dropped without an error. An existing price of
            // that currency and list is overwritten, not duplicated.
            set { Currency currency = _BusinessCore.PriceModule.ActiveCurrency; if (currency != null) AddNewPrice(currency, GetPriceListWithEndPricesEx()).Value = value; }
        }

        public double EndPriceValueWithVat
        {
            get { Price price = EndPrice(); return price == null ? int.MinValue : price.ValueWithVat; }
        }

        /// <summary>
        /// The price of the end price list in the active currency.
        /// </summary>
        private Price EndPrice()
        {
            Currency currency = _BusinessCore.PriceModule.ActiveCurrency;
            return currency == null ? null : Prices.FindPrice(currency.IDCurrency, GetPriceListWithEndPrices());
        }

        public CoupledProductCollection CoupledProducts
        {
            get { return _CoupledProducts ?? (_CoupledProducts = new CoupledProductCollection(_BusinessCore, "CoupledProducts", this)); }
        }

        public ProductParameterCollection ProductParameters
        {
            get { return _ProductParameters ?? (_ProductParameters = new ProductParameterCollection(_BusinessCore, "ProductParameters", this)); }
        }

        /// <summary>
        /// A new product with this one's values, texts, levels, prices and parameters; with the
        /// pictures when withOtherFiles (their files are the original's until copied).
        /// </summary>
        public Product CloneItem(bool withOtherFiles)
        {
            CheckAttributes();
            Product clone = new Product(_BusinessCore);
            // Every public field of ProductAttributes is copied by reflection, inherited ones
            // included, so a field added later is cloned with no change here. The two keys are
            // skipped so the clone keeps its own keys instead of this product's.
            foreach (FieldInfo field in typeof(ProductAttributes).GetFields())
                if (field.Name != "IDProduct" && field.Name != "IDISObject")
                    field.SetValue(clone._Attributes, field.GetValue(_Attributes));
            // The chained assignment sets all four fields to string.Empty through their setters.
            if (!withOtherFiles)
                clone.Picture = clone.Thumbnail = clone.IDPicture = clone.IDThumbnail = string.Empty;
            // Copy makes new text objects, so editing the clone's texts leaves this product's
            // texts alone.
            for (int i = 0; i < ProductLangAttrs.Count; i++)
                clone.ProductLangAttrs.Add(ProductLangAttrs[i].Copy());
            for (int i = 0; i < Inlevels.Count; i++)
                clone.AddNewLevel(Inlevels[i].Level);
            for (int i = 0; i < Prices.Count; i++)
            {
                // When two of this product's prices share a currency and list, AddNewPrice reuses
                // the clone's price, so the later one's values win.
                Price price = clone.AddNewPrice(Prices[i].Currency, Prices[i].PriceList);
                price.Value = Prices[i].Value;
                price.ValueWithVat = Prices[i].ValueWithVat;
            }
            // Coupled products and the other collections saved in SaveAttrs are not copied.
            for (int i = 0; i < ProductParameters.Count; i++)
                clone.ProductParameters.Add(ProductParameters[i].Copy());
            return clone;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // The collections are asked in this order, and the loop stops once one reports a
            // change, so only the first changed one is written to the save infos. Collections
            // never read are still null here.
            foreach (BasicCollection collection in new BasicCollection[] { _ProductLangAttrs, _Inlevels, _Prices, _CoupledProducts, _ProductParameters, _SelectableProps, _ComponentGroupForProducts, _ProductInDiscounts, _PriceAdjustments })
                if (state == EnumSaveState.UNCHANGED)
                    state = WriteCollectionToSaveInfos(collection, null);
            return state;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            CheckBeforeSave(CheckVersion);
            // ChangedOn is stamped with local time after the checks and before the row is written,
            // so the saved row carries it. It has no public setter.
            _Attributes.ChangedOn = SetAttrribute(ChangedOn, DateTime.Now);
            base.SaveAttrs(CheckVersion);
            SetAssemblyKeys();
            // Collections are saved after the product's own row and SetAssemblyKeys. Those still
            // null were never read and are skipped.
            foreach (BasicCollection collection in new BasicCollection[] { _ProductLangAttrs, _Inlevels, _Prices, _CoupledProducts, _ProductParameters, _SelectableProps, _ComponentGroupForProducts, _ProductInDiscounts, _PriceAdjustments })
                if (collection != null)
                    collection.SaveCollection(CheckVersion);
        }
    }

    /// <summary>
    /// Products read by a query: a level's products (every product of the store for the store),
    /// filtered by the first letter of the name and, in the store, to those in no level.
    /// </summary>
    public class ProductCollection : BasicCollection
    {
        private FilterBindOperator _Filter;
        private string _StartsWith;
        private bool _ShowUnSorted;

        public ProductCollection(BusinessCore inpBussinessCore, string inpName, Level Owner)
            : base(inpBussinessCore, inpName, Owner)
        {
            // This operator is replaced the first time StartsWith or ShowUnSorted is set.
            _Filter = DynamicSql.FilterRoot.AddFilterOperator(EnumBindOperator.BIND_AND);
            DynamicSql.ForCurrentLang = true;
        }

        public new Product this[int index] { get { return (Product)GetObject(index); } }

        /// <summary>
        /// The first letters of the names shown (null: all); read on the next Refresh.
        /// </summary>
        public string StartsWith
        {
            get { return _StartsWith; }
            // Each set rebuilds the whole filter from both values, so setting one keeps the
            // other's condition.
            set { _StartsWith = value; SetFilter(); }
        }

        public bool ShowUnSorted
        {
            get { return _ShowUnSorted; }
            set { _ShowUnSorted = value; SetFilter(); }
        }

        /// <summary>
        /// Builds the whole filter tree again, so the conditions of a grid filter applied before
        /// (the filter toolbar's, applied again while it is active) are dropped.
        /// </summary>
        private void SetFilter()
        {
            DynamicSql.FilterRoot.Clear();
            _Filter = DynamicSql.FilterRoot.AddFilterOperator(EnumBindOperator.BIND_AND);
            if (_StartsWith != null)
            {
                WhereFilterValue value = _Filter.AddFilterValue(_BusinessCore.Config.GetConstraint("ProductNameStartsWith"));
                value.CompareOperator = EnumCompareOperator.LIKE;
                // The value goes into a LIKE pattern, so % and _ in it act as wildcards. "Ab"
                // becomes "Ab%".
                value.Value = _StartsWith + "%";
            }
            if (_ShowUnSorted)
                _Filter.AddFilterValue(_BusinessCore.Config.GetConstraint("ProductLevelCount")).Value = 0;
        }
    }

    public partial class ProductLangAttrsAttributes : BaseAttributes
    {
        public int IDProductLangAttrs = int.MinValue;
        public int IDProduct = int.MinValue;
        public int IDLanguage = int.MinValue;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string EnhancedDescription = string.Empty;
        public string Keywords = string.Empty;

        public override int GetPrimaryKey() { return IDProductLangAttrs; }
        public override void SetPrimaryKey(int Value) { IDProductLangAttrs = Value; }
    }

    /// <summary>
    /// A product's texts in one language.
    /// </summary>
    public partial class ProductBaseLangAttrs : BaseBusinessObject
    {
        private ProductLangAttrsAttributes _Attributes = new ProductLangAttrsAttributes();

        public ProductBaseLangAttrs(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public ProductBaseLangAttrs(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLanguage { get { CheckAttributes(); return _Attributes.IDLanguage; } set { _Attributes.IDLanguage = SetAttrribute(IDLanguage, value); } }
        public string Name { get { CheckAttributes(); return _Attributes.Name; } set { _Attributes.Name = SetAttrribute(Name, value); } }
        public string Description { get { CheckAttributes(); return _Attributes.Description; } set { _Attributes.Description = SetAttrribute(Description, value); } }
        public string EnhancedDescription { get { CheckAttributes(); return _Attributes.EnhancedDescription; } set { _Attributes.EnhancedDescription = SetAttrribute(EnhancedDescription, value); } }
        public string Keywords { get { CheckAttributes(); return _Attributes.Keywords; } set { _Attributes.Keywords = SetAttrribute(Keywords, value); } }

        internal ProductBaseLangAttrs Copy()
        {
            ProductBaseLangAttrs copy = new ProductBaseLangAttrs(_BusinessCore);
            copy.IDLanguage = IDLanguage;
            CopyTexts(this, copy);
            return copy;
        }
    }

    public class ProductInLevelAttributes : BaseAttributes
    {
        public int IDProductInLevel = int.MinValue;
        public int IDProduct = int.MinValue;
        public int IDLevel = int.MinValue;

        public override int GetPrimaryKey() { return IDProductInLevel; }
        public override void SetPrimaryKey(int Value) { IDProductInLevel = Value; }
    }

    /// <summary>
    /// A product placed in a level.
    /// </summary>
    public class ProductInLevel : BaseBusinessObject
    {
        private ProductInLevelAttributes _Attributes = new ProductInLevelAttributes();
        private Level _Level;

        public ProductInLevel(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public ProductInLevel(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLevel
        {
            get { CheckAttributes(); return _Attributes.IDLevel; }
            set { _Attributes.IDLevel = SetAttrribute(IDLevel, value); }
        }

        public Level Level
        {
            get { return _Level = (Level)GetPropertyValue("Level", _Level, IDLevel); }
            set { _Level = (Level)SetProperty(_Level, value, ref _Attributes.IDLevel, value == null ? int.MinValue : value.IDLevel); }
        }
    }

    public class ProductInLevelCollection : BasicCollection
    {
        public ProductInLevelCollection(BusinessCore inpBussinessCore, string inpName, BaseBusinessObject Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ProductInLevel this[int index] { get { return (ProductInLevel)GetObject(index); } }
    }

    public class PriceAttributes : BaseAttributes
    {
        public int IDPrice = int.MinValue;
        public int IDProduct = int.MinValue;
        public int IDCurrency = int.MinValue;
        public int IDPriceList = int.MinValue;
        /// <summary>
        /// int.MinValue stored as a double marks an unset price.
        /// </summary>
        public double Value = int.MinValue;
        public double ValueWithVat = int.MinValue;

        public override int GetPrimaryKey() { return IDPrice; }
        public override void SetPrimaryKey(int Value) { IDPrice = Value; }
    }

    /// <summary>
    /// A product's price in one currency and price list, without and with VAT (int.MinValue when
    /// not set); a new one is in the active currency until another is set.
    /// </summary>
    public class Price : BaseBusinessObject
    {
        private PriceAttributes _Attributes = new PriceAttributes();
        private Currency _Currency;
        private PriceList _PriceList;

        public Price(BusinessCore inBusinessCore) : base(inBusinessCore)
        {
            // With no active currency, IDCurrency stays int.MinValue.
            Currency currency = inBusinessCore.PriceModule.ActiveCurrency;
            if (currency != null)
                IDCurrency = currency.IDCurrency;
        }

        public Price(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDCurrency { get { CheckAttributes(); return _Attributes.IDCurrency; } set { _Attributes.IDCurrency = SetAttrribute(IDCurrency, value); } }
        public int IDPriceList { get { CheckAttributes(); return _Attributes.IDPriceList; } set { _Attributes.IDPriceList = SetAttrribute(IDPriceList, value); } }
        public double Value { get { CheckAttributes(); return _Attributes.Value; } set { _Attributes.Value = SetAttrribute(Value, value); } }
        public double ValueWithVat { get { CheckAttributes(); return _Attributes.ValueWithVat; } set { _Attributes.ValueWithVat = SetAttrribute(ValueWithVat, value); } }

        public Currency Currency
        {
            // Read-only; the currency changes through IDCurrency.
            get { return _Currency = (Currency)GetPropertyValue("Currency", _Currency, IDCurrency); }
        }

        public PriceList PriceList
        {
            get { return _PriceList = (PriceList)GetPropertyValue("PriceList", _PriceList, IDPriceList); }
            set { _PriceList = (PriceList)SetProperty(_PriceList, value, ref _Attributes.IDPriceList, value == null ? int.MinValue : value.IDPriceList); }
        }
    }

    public class ProductPriceCollection : BasicCollection
    {
        private int _IDCurrency = int.MinValue;

        /// <summary>
        /// An unowned collection, used for the views.
        /// </summary>
        public ProductPriceCollection() { }

        public ProductPriceCollection(BusinessCore inpBussinessCore, string inpName, Product Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new Price this[int index] { get { return (Price)GetObject(index); } }

        /// <summary>
        /// The currency that GetView shows.
        /// </summary>
        public int IDCurrency
        {
            get { return _IDCurrency; }
            set { _IDCurrency = value; }
        }

        /// <summary>
        /// The prices of IDCurrency.
        /// </summary>
        public ProductPriceCollection GetView()
        {
            // The view holds the same Price objects, so changes made through it change these
            // prices.
            ProductPriceCollection view = new ProductPriceCollection();
            for (int i = 0; i < Count; i++)
                if (this[i].IDCurrency == _IDCurrency)
                    view.Add(this[i]);
            return view;
        }

        /// <summary>
        /// The price of the currency and price list, or null.
        /// </summary>
        public Price FindPrice(int IDCurrency, int IDPriceList)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].IDCurrency == IDCurrency && this[i].IDPriceList == IDPriceList)
                    return this[i];
            return null;
        }
    }

    public class CoupledProductAttributes : BaseAttributes
    {
        public int IDCoupledProduct = int.MinValue;
        public int IDProduct = int.MinValue;
        public int IDBandedProduct = int.MinValue;
        public int RelationType = 0;
        public int Ordering = 0;

        public override int GetPrimaryKey() { return IDCoupledProduct; }
        public override void SetPrimaryKey(int Value) { IDCoupledProduct = Value; }
    }

    /// <summary>
    /// A product related to a product (recommended, specially recommended, alternative).
    /// </summary>
    public partial class CoupledProduct : BaseBusinessObject
    {
        private CoupledProductAttributes _Attributes = new CoupledProductAttributes();
        private Product _BandedProduct;

        public CoupledProduct(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int RelationType { get { CheckAttributes(); return _Attributes.RelationType; } }
        /// <summary>
        /// Stored as int, read as short: the cast keeps only the low 16 bits of a value outside the
        /// short range.
        /// </summary>
        public short Ordering { get { CheckAttributes(); return (short)_Attributes.Ordering; } set { _Attributes.Ordering = SetAttrribute(_Attributes.Ordering, (int)value); } }

        public Product BandedProduct
        {
            get { CheckAttributes(); return _BandedProduct = (Product)GetPropertyValue("BandedProduct", _BandedProduct, _Attributes.IDBandedProduct); }
        }
    }

    public class CoupledProductCollection : BasicCollection
    {
        public CoupledProductCollection(BusinessCore inpBussinessCore, string inpName, Product Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new CoupledProduct this[int index] { get { return (CoupledProduct)GetObject(index); } }
    }

    public class LevelAttributes : ISObjectBaseAttributes
    {
        public int IDLevel = int.MinValue;
        public int IDParentLevel = int.MinValue;
        public short Type = 0;
        public int Ordering = 0;
        public bool Hidden = false;
        public bool SaleForbidden = false;

        public override int GetPrimaryKey() { return IDLevel; }
        public override void SetPrimaryKey(int Value) { IDLevel = Value; }
    }

    /// <summary>
    /// A node of the category tree with its names per language, its sub-levels and products.
    /// </summary>
    public class Level : ISObjectBase
    {
        private LevelAttributes _Attributes = new LevelAttributes();
        private Level _ParentLevel;
        private LevelLangAttrsCollection _LevelLangAttrs;
        private LevelCollection _ChildLevels;
        private ProductInLevelCollection _Inlevels;
        private ProductCollection _ProductsInLevel;

        public Level(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(Level)).ISObjectType, inBusinessCore) { }

        public Level(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Level(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLevel { get { return _Attributes.IDLevel; } }

        public short Type { get { CheckAttributes(); return _Attributes.Type; } set { _Attributes.Type = SetAttrribute(Type, value); } }
        public int Ordering { get { CheckAttributes(); return _Attributes.Ordering; } set { _Attributes.Ordering = SetAttrribute(Ordering, value); } }
        public bool Hidden { get { CheckAttributes(); return _Attributes.Hidden; } set { _Attributes.Hidden = SetAttrribute(Hidden, value); } }
        public bool SaleForbidden { get { CheckAttributes(); return _Attributes.SaleForbidden; } set { _Attributes.SaleForbidden = SetAttrribute(SaleForbidden, value); } }

        public Level ParentLevel
        {
            get { CheckAttributes(); return _ParentLevel = (Level)GetPropertyValue("ParentLevel", _ParentLevel, _Attributes.IDParentLevel); }
            set { _ParentLevel = (Level)SetProperty(_ParentLevel, value, ref _Attributes.IDParentLevel, value == null ? int.MinValue : value.IDLevel); }
        }

        /// <summary>
        /// The department the level lies in (itself for a department), or null.
        /// </summary>
        public Level Department
        {
            get
            {
                // Follows ParentLevel upwards. The store, or a chain that ends without a
                // department, gives null. The parent chain must not loop, or this recurses without
                // end.
                if (Type == (short)EnumLevelType.Department)
                    return this;
                return ParentLevel == null ? null : ParentLevel.Department;
            }
        }

        /// <summary>
        /// The name in the active language (null when it has none); setting it creates the texts.
        /// </summary>
        public string Name
        {
            get { return SelectedLevelLangAttrs == null ? null : SelectedLevelLangAttrs.Name; }
            // Needs an active language when the level has no text in it.
            set { (SelectedLevelLangAttrs ?? AddNewLanguageAttrs(_BusinessCore.ActiveLanguage)).Name = value; }
        }

        public LevelLangAttrsCollection LevelLangAttrs
        {
            get { return _LevelLangAttrs ?? (_LevelLangAttrs = new LevelLangAttrsCollection(_BusinessCore, "LevelLangAttrs", this)); }
        }

        public LevelLangAttrs SelectedLevelLangAttrs
        {
            get { return GetLevelLangAttrs(_BusinessCore.ActiveLanguage); }
        }

        public LevelLangAttrs DefaultLevelLangAttrs
        {
            get { return GetLevelLangAttrs(_BusinessCore.GetDefaultLanguageID()); }
        }

        public LevelLangAttrs GetLevelLangAttrs(Language Language)
        {
            // A null language looks for int.MinValue.
            return GetLevelLangAttrs(Language == null ? int.MinValue : Language.IDLanguage);
        }

        public LevelLangAttrs GetLevelLangAttrs(int IDLanguage)
        {
            return LevelLangAttrs.FindValueByLanguage(IDLanguage);
        }

        public LevelLangAttrs AddNewLanguageAttrs(Language Language)
        {
            LevelLangAttrs attrs = new LevelLangAttrs(_BusinessCore);
            attrs.IDLanguage = Language.IDLanguage;
            LevelLangAttrs.Add(attrs);
            return attrs;
        }

        public LevelCollection ChildLevels
        {
            get { return _ChildLevels ?? (_ChildLevels = new LevelCollection(_BusinessCore, "ChildLevels", this)); }
        }

        /// <summary>
        /// The products placed in this level.
        /// </summary>
        public ProductInLevelCollection Inlevels
        {
            get { return _Inlevels ?? (_Inlevels = new ProductInLevelCollection(_BusinessCore, "LevelProducts", this)); }
        }

        public ProductCollection ProductsInLevel
        {
            get { return _ProductsInLevel ?? (_ProductsInLevel = new ProductCollection(_BusinessCore, "ProductsInLevel", this)); }
        }

        public ProductCollection SearchProducts
        {
            get { return ProductsInLevel; }
        }

        /// <summary>
        /// The level's products as the search engines' feeds list them.
        /// </summary>
        public SearchSelectedProductCollection SearchSelectedProducts
        {
            // A new collection is built on each read, not cached.
            get { return new SearchSelectedProductCollection(_BusinessCore, "SearchSelectedProducts", this); }
        }

        /// <summary>
        /// A new level under this one: a department under the store, a categorization under a
        /// department, a category under the others; it comes last among its siblings.
        /// </summary>
        public Level CreateSubLevel()
        {
            Level level = new Level(_BusinessCore);
            level.ParentLevel = this;
            // Under a categorization or a category, the new level is a category.
            level.Type = (short)(Type == (short)EnumLevelType.Store ? EnumLevelType.Department
                : Type == (short)EnumLevelType.Department ? EnumLevelType.Categorization : EnumLevelType.Category);
            // Siblings are spaced in steps of 10000 after the number of children read so far: with
            // three children the new level gets 40000. The new level is not added to ChildLevels
            // here.
            level.Ordering = (ChildLevels.Count + 1) * 10000;
            return level;
        }

        internal static Level GetRoot(BusinessCore inBusinessCore)
        {
            Level root = new Level(inBusinessCore);
            // A root still marked unsaved after loading means no store level was found.
            root.LoadByForeignKeys(new string[] { "Type" }, new object[] { (short)EnumLevelType.Store });
            return root.ObjectNotSaved ? null : root;
        }

        /// <summary>
        /// Reads the texts, sub-levels and products again.
        /// </summary>
        public void Refresh()
        {
            // Unsaved changes in the dropped collections are lost. Inlevels and ParentLevel stay
            // as read.
            _LevelLangAttrs = null;
            _ChildLevels = null;
            _ProductsInLevel = null;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // Only the names are checked and saved with the level; sub-levels and products are
            // not.
            return state == EnumSaveState.UNCHANGED ? WriteCollectionToSaveInfos(_LevelLangAttrs, "LevelLangAttrs") : state;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            base.SaveAttrs(CheckVersion);
            if (_LevelLangAttrs != null)
                _LevelLangAttrs.SaveCollection(CheckVersion);
        }
    }

    public class LevelCollection : BasicCollection
    {
        public LevelCollection(BusinessCore inpBussinessCore, string inpName, Level Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new Level this[int index] { get { return (Level)GetObject(index); } }

        public DynamicSql ViewFilter
        {
            get { return DynamicSql; }
        }

        /// <summary>
        /// The levels and their sub-levels down to the depth, read as they are first reached.
        /// </summary>
        public Tree GetTree(int Depth)
        {
            return new Tree(this, Depth);
        }

        /// <summary>
        /// The index of the level of the ID, or -1.
        /// </summary>
        public int IndexOf(int IDLevel)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].IDLevel == IDLevel)
                    return i;
            return -1;
        }
    }

    /// <summary>
    /// A level in a tree and its sub-levels, which take the tree's ordering.
    /// </summary>
    public class TreeItem
    {
        private BaseBusinessObject _Dataobject;
        protected LevelCollection _Collection;
        private int _Depth;
        private List<TreeItem> _SubItems;

        internal TreeItem(BaseBusinessObject Dataobject, LevelCollection Collection, int Depth)
        {
            _Dataobject = Dataobject;
            _Collection = Collection;
            _Depth = Depth;
        }

        public BaseBusinessObject Dataobject
        {
            get { return _Dataobject; }
        }

        public int Count
        {
            get { return SubItems.Count; }
        }

        public TreeItem GetSubItem(int index)
        {
            return SubItems[index];
        }

        /// <summary>
        /// Reads the sub-levels again.
        /// </summary>
        public void Refresh()
        {
            _Collection.Refresh();
            // Dropped so the sub-items are built again from the collection on next use.
            _SubItems = null;
        }

        private List<TreeItem> SubItems
        {
            get
            {
                if (_SubItems == null)
                {
                    _SubItems = new List<TreeItem>();
                    // Depth counts the layers of items built. GetTree(2) lists the collection's
                    // levels, each with its children, and those children have no sub-items;
                    // GetTree(0) lists nothing. Children are read only when an item's Count or
                    // GetSubItem is first used.
                    for (int i = 0; _Depth > 0 && i < _Collection.Count; i++)
                    {
                        LevelCollection children = _Collection[i].ChildLevels;
                        // Each level's children are sorted like the tree's top collection. The
                        // ordering is appended to whatever the child collection already holds.
                        children.DynamicSql.Ordering.AddRange(_Collection.DynamicSql.Ordering);
                        _SubItems.Add(new TreeItem(_Collection[i], children, _Depth - 1));
                    }
                }
                return _SubItems;
            }
        }
    }

    public class Tree : TreeItem
    {
        /// <summary>
        /// The root item has no Dataobject.
        /// </summary>
        internal Tree(LevelCollection Collection, int Depth) : base(null, Collection, Depth) { }

        public LevelCollection Collection
        {
            get { return _Collection; }
        }
    }

    public class LevelLangAttrsAttributes : BaseAttributes
    {
        public int IDLevelLangAttrs = int.MinValue;
        public int IDLevel = int.MinValue;
        public int IDLanguage = int.MinValue;
        public string Name = string.Empty;

        public override int GetPrimaryKey() { return IDLevelLangAttrs; }
        public override void SetPrimaryKey(int Value) { IDLevelLangAttrs = Value; }
    }

    /// <summary>
    /// A level's name in one language.
    /// </summary>
    public class LevelLangAttrs : BaseBusinessObject
    {
        private LevelLangAttrsAttributes _Attributes = new LevelLangAttrsAttributes();

        public LevelLangAttrs(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public LevelLangAttrs(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLanguage { get { CheckAttributes(); return _Attributes.IDLanguage; } set { _Attributes.IDLanguage = SetAttrribute(IDLanguage, value); } }
        public string Name { get { CheckAttributes(); return _Attributes.Name; } set { _Attributes.Name = SetAttrribute(Name, value); } }
    }

    public class CountryVATRateAttributes : BaseAttributes
    {
        public int IDCountryVATRate = int.MinValue;
        public int IDCountry = int.MinValue;
        public int IDVATRate = int.MinValue;
        public double Value = int.MinValue;

        public override int GetPrimaryKey() { return IDCountryVATRate; }
        public override void SetPrimaryKey(int Value) { IDCountryVATRate = Value; }
    }

    /// <summary>
    /// The percentage of a VAT rate in a country.
    /// </summary>
    public class CountryVATRate : BaseBusinessObject
    {
        private CountryVATRateAttributes _Attributes = new CountryVATRateAttributes();

        public CountryVATRate(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public CountryVATRate(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDVATRate { get { CheckAttributes(); return _Attributes.IDVATRate; } set { _Attributes.IDVATRate = SetAttrribute(IDVATRate, value); } }
        public double Value { get { CheckAttributes(); return _Attributes.Value; } set { _Attributes.Value = SetAttrribute(Value, value); } }
    }

    public class CountryVATRateCollection : BasicCollection
    {
        public CountryVATRateCollection(BusinessCore inpBussinessCore, string inpName, Country Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new CountryVATRate this[int index] { get { return (CountryVATRate)GetObject(index); } }

        /// <summary>
        /// The country's rate of the VAT rate, or null.
        /// </summary>
        public CountryVATRate FindValueByVATRate(int IDVATRate)
        {
            // When several rates match, the first one wins.
            for (int i = 0; i < Count; i++)
                if (this[i].IDVATRate == IDVATRate)
                    return this[i];
            return null;
        }
    }
}
