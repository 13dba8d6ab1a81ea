using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Misc.Exceptions;

namespace Quaretix.ValleTra.BusinessLayer
{
    // What the product edit form (part 033) asks of the catalogue: the product's codes, flags,
    // SEO texts, parameters and selectable parameters (refinements of properties), component
    // groups, discounts, price adjustments and related products; text values of properties.

    /// <summary>
    /// The types of the properties that a product refines (Property.Type), in the numbering of
    /// PropertyTypes; each spelling of the editors is an alias.
    /// </summary>
    public enum EnumPropertyType
    {
        /// <summary>
        /// The aliases share their values, so a switch on EnumPropertyType can have only one case
        /// per value. A second case label under an alias does not compile.
        /// </summary>
        Boolean = PropertyTypes.Boolean, etpBoolean = Boolean,
        Date = PropertyTypes.Date,
        Numeric = PropertyTypes.Float, ptNumeric = Numeric,
        TextValue = PropertyTypes.String, eptTEXTVALUE = TextValue,
        ValueList = PropertyTypes.ValueList,
        NumericInterval = PropertyTypes.NumericInterval, Number = NumericInterval,
        DateInterval = PropertyTypes.DateInterval, etDateIntervalProperty = DateInterval
    }

    /// <summary>
    /// The product's flags as the edit form lists them.
    /// </summary>
    public enum ProductFlag
    {
        /// <summary>
        /// The values follow the order, 0 to 15; inserting a flag changes the value of every later
        /// one.
        /// </summary>
        Action, Hidden, New, NotInStore, Preparing, PriceHidden, Sale, SaleForbidden, Sign1, Sign2, Sign3, Tip,
        FreeShipping, FreeShippingForOrder, Forbidden, XmlForbidden
    }

    /// <summary>
    /// Product.Type: a standard product or a service have no components; a combination takes any
    /// components of each group, a universal product one of each group.
    /// </summary>
    public enum EnumProductType
    {
        Standard, Service, Combination, Universal,
        pt_GenericProduct = Standard, pt_SimpleProduct = Service
    }

    public enum ProductType
    {
        Product = EnumProductType.Standard,
        ExtraPay = EnumProductType.Service
    }

    /// <summary>
    /// CoupledProduct.RelationType.
    /// </summary>
    public enum EnumRelationType
    {
        /// <summary>
        /// Stored as an int in CoupledProduct.RelationType (0, 1 or 2); AddNewCoupledProduct
        /// compares it with the cast value.
        /// </summary>
        RecommendedProducts, SpeciallyRecommendedProducts, AlternativeProducts
    }

    /// <summary>
    /// The IDs of discount types (those above 100 are surcharges).
    /// </summary>
    public enum EnumDiscountType
    {
    }

    public partial class ProductAttributes
    {
        public string EAN = string.Empty, ProductNo = string.Empty;
        public bool Forbidden, XMLForbidden, DiscountsDisabled;
    }

    public partial class Product
    {
        private ProductSelectableParameterCollection _SelectableProps;
        private ComponentGroupForProductCollection _ComponentGroupForProducts;
        private ProductInDiscountCollection _ProductInDiscounts;
        private ProductPriceAdjustmentCollection _PriceAdjustments;

        public string EAN { get { CheckAttributes(); return _Attributes.EAN; } set { _Attributes.EAN = SetAttrribute(EAN, value); } }
        public string ProductNo { get { CheckAttributes(); return _Attributes.ProductNo; } set { _Attributes.ProductNo = SetAttrribute(ProductNo, value); } }
        public bool Forbidden { get { CheckAttributes(); return _Attributes.Forbidden; } set { _Attributes.Forbidden = SetAttrribute(Forbidden, value); } }
        public bool XMLForbidden { get { CheckAttributes(); return _Attributes.XMLForbidden; } set { _Attributes.XMLForbidden = SetAttrribute(XMLForbidden, value); } }
        public bool DiscountsDisabled { get { CheckAttributes(); return _Attributes.DiscountsDisabled; } set { _Attributes.DiscountsDisabled = SetAttrribute(DiscountsDisabled, value); } }

        public ProductBaseLangAttrsCollection ProductBaseLangAttrs
        {
            // The same collection as ProductLangAttrs, under the name the editors use.
            get { return ProductLangAttrs; }
        }

        /// <summary>
        /// The percentage of the product's VAT rate in the active VAT country (the rate's own value
        /// when the country has none; int.MinValue without a rate).
        /// </summary>
        public double VatRateValue
        {
            get
            {
                // int.MinValue as a double (-2147483648) means no rate; callers compare with it,
                // not with zero.
                if (VATRate == null)
                    return int.MinValue;
                // The active VAT country's value for the product's rate wins: a rate of 21 % for
                // which the country stores 20 % gives 20.
                CountryVATRate rate = _BusinessCore.PriceModule.ActiveVatCountry.CountryVATRates.FindValueByVATRate(IDVATRate);
                return rate != null ? rate.Value : VATRate.Value;
            }
        }

        /// <summary>
        /// A new product is sold by the piece.
        /// </summary>
        public void PrefillValues()
        {
            // AmountUnit and PieceAmount of 1 mean one unit per piece.
            AmountUnit = 1;
            PieceAmount = 1;
        }

        public ProductSelectableParameterCollection SelectableProps
        {
            get { return _SelectableProps ?? (_SelectableProps = new ProductSelectableParameterCollection(_BusinessCore, "SelectableProps", this)); }
        }

        /// <summary>
        /// A parameter of the property; EPropertyRefinementExists when the product has one.
        /// </summary>
        public ProductParameter AddNewProductParameter(Property Property)
        {
            return (ProductParameter)AddRefinement(ProductParameters, new ProductParameter(_BusinessCore), Property);
        }

        public ProductSelectableParameter AddNewSelectableProperty(Property Property)
        {
            return (ProductSelectableParameter)AddRefinement(SelectableProps, new ProductSelectableParameter(_BusinessCore), Property);
        }

        public void RemoveParameter(Property Property)
        {
            RemoveRefinement(ProductParameters, Property);
        }

        public void RemoveSelectableProperty(Property Property)
        {
            RemoveRefinement(SelectableProps, Property);
        }

        /// <summary>
        /// Adds the refinement of the property last in the collection's order.
        /// </summary>
        private ProductPropertyRefinement AddRefinement(BasicCollection Refinements, ProductPropertyRefinement Refinement, Property Property)
        {
            // The new refinement's Ordering is 100 above the highest one: orderings 0, 100 and 300
            // give 400, and an empty collection gives 0.
            int ordering = 0;
            for (int i = 0; i < Refinements.Count; i++)
            {
                ProductPropertyRefinement item = (ProductPropertyRefinement)Refinements[i];
                // A duplicate property throws before anything is changed, so one product has at
                // most one refinement of a property in the collection.
                if (item.Property.PrimaryKey == Property.PrimaryKey)
                    throw new EPropertyRefinementExists(string.Format("The product already has property {0}.", Property.PrimaryKey));
                ordering = Math.Max(ordering, item.Ordering + 100);
            }
            Refinement.Property = Property;
            Refinement.Ordering = ordering;
            Refinements.Add(Refinement);
            return Refinement;
        }

        private static void RemoveRefinement(BasicCollection Refinements, Property Property)
        {
            // Only the first refinement of the property is removed, and AddRefinement keeps it the
            // only one. Returning at once also keeps the removal from shifting the loop's index; a
            // property that has no refinement is ignored.
            for (int i = 0; i < Refinements.Count; i++)
                if (((ProductPropertyRefinement)Refinements[i]).Property.PrimaryKey == Property.PrimaryKey)
                {
                    Refinements.Remove(i);
                    return;
                }
        }

        public ComponentGroupForProductCollection ComponentGroupForProducts
        {
            get { return _ComponentGroupForProducts ?? (_ComponentGroupForProducts = new ComponentGroupForProductCollection(_BusinessCore, "ComponentGroupForProducts", this)); }
        }

        public ComponentGroupForProduct AddComponentGroup(ComponentGroup ComponentGroup)
        {
            // For a new product IDProduct is not yet a key, and SetAssemblyKeys sets it on the
            // groups again.
            ComponentGroupForProduct group = new ComponentGroupForProduct(_BusinessCore, this, ComponentGroup);
            ComponentGroupForProducts.Add(group);
            return group;
        }

        public ProductInDiscountCollection ProductInDiscounts
        {
            get { return _ProductInDiscounts ?? (_ProductInDiscounts = new ProductInDiscountCollection(_BusinessCore, "ProductInDiscounts", this)); }
        }

        public ProductPriceAdjustmentCollection PriceAdjustments
        {
            get { return _PriceAdjustments ?? (_PriceAdjustments = new ProductPriceAdjustmentCollection(_BusinessCore, "PriceAdjustments", this)); }
        }

        public ProductPriceAdjustment ActionDiscount { get { return PriceAdjustments.Find(ProductPriceAdjustment.EnumKind.ActionDiscount); } }
        public ProductPriceAdjustment MarginToBuyingPrice { get { return PriceAdjustments.Find(ProductPriceAdjustment.EnumKind.MarginToBuyingPrice); } }
        public ProductPriceAdjustment DiscountToRecommendedPrice { get { return PriceAdjustments.Find(ProductPriceAdjustment.EnumKind.DiscountToRecommendedPrice); } }
        public ProductPriceAdjustment MinimalMarginToBuyingPrice { get { return PriceAdjustments.Find(ProductPriceAdjustment.EnumKind.MinimalMarginToBuyingPrice); } }

        public ProductPriceAdjustment AddActionDiscount() { return PriceAdjustments.Add(ProductPriceAdjustment.EnumKind.ActionDiscount); }
        public ProductPriceAdjustment AddMarginToBuyingPrice() { return PriceAdjustments.Add(ProductPriceAdjustment.EnumKind.MarginToBuyingPrice); }
        public ProductPriceAdjustment AddDiscountToRecommendedPrice() { return PriceAdjustments.Add(ProductPriceAdjustment.EnumKind.DiscountToRecommendedPrice); }
        public ProductPriceAdjustment AddMinimalMarginToBuyingPrice() { return PriceAdjustments.Add(ProductPriceAdjustment.EnumKind.MinimalMarginToBuyingPrice); }

        public void RemoveActionDiscount() { PriceAdjustments.Remove(ProductPriceAdjustment.EnumKind.ActionDiscount); }
        public void RemoveMarginToToBuyingPrice() { PriceAdjustments.Remove(ProductPriceAdjustment.EnumKind.MarginToBuyingPrice); }
        public void RemoveDiscountToRecommendedPrice() { PriceAdjustments.Remove(ProductPriceAdjustment.EnumKind.DiscountToRecommendedPrice); }
        public void RemoveMinimalMarginToToBuyingPrice() { PriceAdjustments.Remove(ProductPriceAdjustment.EnumKind.MinimalMarginToBuyingPrice); }

        /// <summary>
        /// Relates the product (last in the order of its kind).
        /// </summary>
        public CoupledProduct AddNewCoupledProduct(Product Product, EnumRelationType RelationType)
        {
            short ordering = 0;
            // Only relations of the same kind count: recommended products with orderings 0, 1 and
            // 4 give 5, and the first alternative product gets 0.
            for (int i = 0; i < CoupledProducts.Count; i++)
                if (CoupledProducts[i].RelationType == (int)RelationType)
                    ordering = (short)Math.Max(ordering, CoupledProducts[i].Ordering + 1);
            CoupledProduct coupled = new CoupledProduct(_BusinessCore, Product, RelationType);
            coupled.Ordering = ordering;
            CoupledProducts.Add(coupled);
            return coupled;
        }

        /// <summary>
        /// Whether the product has a text in the language.
        /// </summary>
        public override bool ExistLangTexts(Language Language)
        {
            ProductBaseLangAttrs attrs = GetLangAttrs(Language.IDLanguage);
            // Only these four texts count: a language with only a Title or a FriendlyName is
            // treated as having no texts. A null text concatenates as empty.
            return attrs != null && (attrs.Name + attrs.Description + attrs.EnhancedDescription + attrs.Keywords).Length > 0;
        }

        /// <summary>
        /// Copies the texts of the default language into the language.
        /// </summary>
        public override void CopyLangTexts(Language Language)
        {
            ProductBaseLangAttrs source = GetLangAttrs(_BusinessCore.GetDefaultLanguageID());
            // Nothing is copied when the default language has no texts or is the target language
            // itself. A missing target is created, and existing target texts are overwritten.
            if (source == null || source.IDLanguage == Language.IDLanguage)
                return;
            BusinessLayer.ProductBaseLangAttrs.CopyTexts(source, GetLangAttrs(Language.IDLanguage) ?? AddNewProductAttrs(Language));
        }

        /// <summary>
        /// Before the product is written: EObjectOldVersion when CheckVersion and the stored product
        /// changed since it was read (it is read again next time); ESQLError DUPLICATECATALOGUENUMBER when another product has
        /// its catalogue number.
        /// </summary>
        private void CheckBeforeSave(bool CheckVersion)
        {
            // Only a stored product is checked, and only when CheckVersion. A stored value that is
            // not a DateTime, such as a missing row or a null column, passes.
            if (CheckVersion && !ObjectNotSaved)
            {
                object stored = _BusinessCore.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT [datChangedOn] FROM [Product] WHERE [intIDProduct] = @p0",
                    new SqlParameter[] { new SqlParameter("@p0", IDProduct) });
                // Differences up to 10 ms count as the same version: stored and read times 4 ms
                // apart pass, 11 ms apart throw.
                if (stored is DateTime && Math.Abs(((DateTime)stored - _Attributes.ChangedOn).TotalMilliseconds) > 10)
                {
                    // The cached product is dropped before the throw, so the next read loads the
                    // stored one.
                    RemoveFromCache();
                    throw new EObjectOldVersion(string.Format("Product {0} was changed by someone else.", IDProduct));
                }
            }
            // An empty catalogue number is never checked. Only products not marked deleted in
            // ISObject count, and a null bitIsDeleted counts as not deleted, so a deleted product
            // may share the number.
            if (!string.IsNullOrEmpty(CatalogueNumber) && Convert.ToInt32(_BusinessCore.DBEngineMod.ExecuteScalar(CommandType.Text,
                "SELECT COUNT(*) FROM [Product] [P] INNER JOIN [ISObject] [S] ON [S].[intIDISObject] = [P].[intIDISObject] WHERE ISNULL([S].[bitIsDeleted], 0) = 0 AND [P].[strCatalogueNumber] = @p0 AND [P].[intIDProduct] <> @p1",
                new SqlParameter[] { new SqlParameter("@p0", CatalogueNumber), new SqlParameter("@p1", IDProduct) })) > 0)
                throw new ESQLError("DUPLICATECATALOGUENUMBER", null);
        }

        /// <summary>
        /// The component groups take the product's key.
        /// </summary>
        private void SetAssemblyKeys()
        {
            // Only a collection that was read is walked; the loop condition tests for null, so the
            // collection is not created here.
            for (int i = 0; _ComponentGroupForProducts != null && i < _ComponentGroupForProducts.Count; i++)
                _ComponentGroupForProducts[i].AssignAssembly(this);
        }
    }

    public partial class ProductLangAttrsAttributes
    {
        public string EnhancedName = string.Empty, FriendlyName = string.Empty, Title = string.Empty, PageDescription = string.Empty;
    }

    public partial class ProductBaseLangAttrs
    {
        private Language _Language;

        public string EnhancedName { get { CheckAttributes(); return _Attributes.EnhancedName; } set { _Attributes.EnhancedName = SetAttrribute(EnhancedName, value); } }
        public string FriendlyName { get { CheckAttributes(); return _Attributes.FriendlyName; } set { _Attributes.FriendlyName = SetAttrribute(FriendlyName, value); } }
        public string Title { get { CheckAttributes(); return _Attributes.Title; } set { _Attributes.Title = SetAttrribute(Title, value); } }
        public string PageDescription { get { CheckAttributes(); return _Attributes.PageDescription; } set { _Attributes.PageDescription = SetAttrribute(PageDescription, value); } }

        /// <summary>
        /// The texts of one language (names, descriptions, keywords, SEO texts) onto another's.
        /// </summary>
        internal static void CopyTexts(ProductBaseLangAttrs source, ProductBaseLangAttrs target)
        {
            // The texts are found by name through reflection: renaming one of these properties
            // compiles but fails here at run time. Empty source texts are copied too, so the
            // target's texts end up equal to the source's.
            foreach (string name in new string[] { "Name", "Description", "EnhancedDescription", "Keywords", "EnhancedName", "FriendlyName", "Title", "PageDescription" })
            {
                PropertyInfo property = typeof(ProductBaseLangAttrs).GetProperty(name);
                property.SetValue(target, property.GetValue(source, null), null);
            }
        }

        public Language Language
        {
            get { return _Language = (Language)GetPropertyValue("Language", _Language, IDLanguage); }
        }
    }

    public partial class CoupledProduct
    {
        internal CoupledProduct(BusinessCore inBusinessCore, Product BandedProduct, EnumRelationType RelationType)
            : base(inBusinessCore)
        {
            // Both the object and its key are set, so the related product need not be loaded
            // again.
            _BandedProduct = BandedProduct;
            _Attributes.IDBandedProduct = BandedProduct.IDProduct;
            _Attributes.RelationType = (int)RelationType;
        }
    }

    #region Refinements of properties

    public class ProductParameterAttributes : BaseAttributes
    {
        public int IDProductParameter = int.MinValue;
        public int IDProduct = int.MinValue;
        public int IDProperty = int.MinValue;
        public int Ordering = 0;
        public bool Selectable, MustChoose;
        /// <summary>
        /// An int rather than a bool so that int.MinValue can mean no default of the product's own.
        /// </summary>
        public int DefaultBool = int.MinValue;
        public DateTime DateFrom = DateTime.MinValue, DateTo = DateTime.MinValue, DefaultDate = DateTime.MinValue;
        /// <summary>
        /// int.MinValue stored in a double means not set, so a real value of exactly -2147483648
        /// would read as not set.
        /// </summary>
        public double NumberFrom = int.MinValue, NumberTo = int.MinValue, DefaultNumber = int.MinValue, IntervalStep = int.MinValue, IntervalStepExtraCharge = int.MinValue;
        public int IDDefaultPropertyTextValue = int.MinValue;

        public override int GetPrimaryKey() { return IDProductParameter; }
        public override void SetPrimaryKey(int Value) { IDProductParameter = Value; }
    }

    /// <summary>
    /// A product's refinement of a property: a parameter (its value) or a selectable parameter
    /// (what the customer chooses from: the property's text values, an interval with a step and its
    /// surcharge). The DB_ members hold the product's own values (int.MinValue, DateTime.MinValue
    /// or null when none); the others give them, else the property's default ("from;to" for an
    /// interval).
    /// </summary>
    public abstract class ProductPropertyRefinement : BaseBusinessObject
    {
        protected ProductParameterAttributes _Attributes = new ProductParameterAttributes();
        private Property _Property;
        private PropertyTextValue _DefaultPropertyTextValue;
        private ProductPropertyTextValueRefinementCollection _TextValueRefinements;

        /// <summary>
        /// The refinement's index in its product's collection.
        /// </summary>
        public int CollectionIndex;

        protected ProductPropertyRefinement(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        protected ProductPropertyRefinement(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public Property Property
        {
            get { CheckAttributes(); return _Property = (Property)GetPropertyValue("Property", _Property, _Attributes.IDProperty); }
            // The value must not be null: its IDProperty is read for the key.
            set { _Property = (Property)SetProperty(_Property, value, ref _Attributes.IDProperty, value.IDProperty); }
        }

        public int Ordering { get { CheckAttributes(); return _Attributes.Ordering; } set { _Attributes.Ordering = SetAttrribute(Ordering, value); } }

        public bool MustChoose { get { CheckAttributes(); return _Attributes.MustChoose; } }
        public bool DB_MustChoose { get { return MustChoose; } set { _Attributes.MustChoose = SetAttrribute(MustChoose, value); } }

        public bool? DB_DefaultBool
        {
            // The stored int maps int.MinValue to null, 0 to false and any other value to true;
            // the setter maps back to int.MinValue, 1 and 0.
            get { CheckAttributes(); return _Attributes.DefaultBool == int.MinValue ? (bool?)null : _Attributes.DefaultBool != 0; }
            set { _Attributes.DefaultBool = SetAttrribute(_Attributes.DefaultBool, value == null ? int.MinValue : (value.Value ? 1 : 0)); }
        }

        /// <summary>
        /// Without the product's own default, the property's default is used when it is a bool,
        /// else false.
        /// </summary>
        public bool DefaultBool { get { return DB_DefaultBool ?? (Property.DefaultValue as bool? ?? false); } }

        public DateTime DB_DateFrom { get { CheckAttributes(); return _Attributes.DateFrom; } set { _Attributes.DateFrom = SetAttrribute(DB_DateFrom, value); } }
        public DateTime DB_DateTo { get { CheckAttributes(); return _Attributes.DateTo; } set { _Attributes.DateTo = SetAttrribute(DB_DateTo, value); } }
        public DateTime DB_DefaultDate { get { CheckAttributes(); return _Attributes.DefaultDate; } set { _Attributes.DefaultDate = SetAttrribute(DB_DefaultDate, value); } }
        public double DB_NumberFrom { get { CheckAttributes(); return _Attributes.NumberFrom; } set { _Attributes.NumberFrom = SetAttrribute(DB_NumberFrom, value); } }
        public double DB_NumberTo { get { CheckAttributes(); return _Attributes.NumberTo; } set { _Attributes.NumberTo = SetAttrribute(DB_NumberTo, value); } }
        public double DB_DefaultNumber { get { CheckAttributes(); return _Attributes.DefaultNumber; } set { _Attributes.DefaultNumber = SetAttrribute(DB_DefaultNumber, value); } }
        public double IntervalStep { get { CheckAttributes(); return _Attributes.IntervalStep; } set { _Attributes.IntervalStep = SetAttrribute(IntervalStep, value); } }
        public double IntervalStepExtraCharge { get { CheckAttributes(); return _Attributes.IntervalStepExtraCharge; } set { _Attributes.IntervalStepExtraCharge = SetAttrribute(IntervalStepExtraCharge, value); } }

        /// <summary>
        /// The product's own value wins when set; otherwise the property's default is used if it
        /// has the right type, else the sentinel or zero.
        /// </summary>
        public DateTime DefaultDate { get { return DB_DefaultDate != DateTime.MinValue ? DB_DefaultDate : Property.DefaultValue as DateTime? ?? DateTime.MinValue; } }
        /// <summary>
        /// With the property's default "2;10", NumberFrom is 2 and NumberTo 10. A default "2" gives
        /// NumberTo int.MinValue, and so does an unparsable part; the same holds for the dates with
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DateFrom { get { return DB_DateFrom != DateTime.MinValue ? DB_DateFrom : ParseDate(Bound(0)); } }
        public DateTime DateTo { get { return DB_DateTo != DateTime.MinValue ? DB_DateTo : ParseDate(Bound(1)); } }
        public double DefaultNumber { get { return DB_DefaultNumber != int.MinValue ? DB_DefaultNumber : Property.DefaultValue as double? ?? 0; } }
        public double NumberFrom { get { return DB_NumberFrom != int.MinValue ? DB_NumberFrom : ParseNumber(Bound(0)); } }
        public double NumberTo { get { return DB_NumberTo != int.MinValue ? DB_NumberTo : ParseNumber(Bound(1)); } }

        /// <summary>
        /// A part of the property's default "from;to".
        /// </summary>
        private string Bound(int Part)
        {
            // A null default becomes an empty string, so every bound of it parses to the sentinel.
            string[] parts = Convert.ToString(Property.DefaultValue, CultureInfo.InvariantCulture).Split(';');
            return parts.Length > Part ? parts[Part].Trim() : string.Empty;
        }

        private static DateTime ParseDate(string Text)
        {
            DateTime value;
            return DateTime.TryParse(Text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
        }

        private static double ParseNumber(string Text)
        {
            double value;
            // NumberStyles.Float with the invariant culture takes a sign, a decimal point and an
            // exponent but no thousands separator, so "1,5" gives int.MinValue.
            return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : int.MinValue;
        }

        /// <summary>
        /// The product's default text value (null: the property's).
        /// </summary>
        public PropertyTextValue DefaultPropertyTextValue
        {
            get { CheckAttributes(); return _DefaultPropertyTextValue = (PropertyTextValue)GetPropertyValue("DefaultPropertyTextValue", _DefaultPropertyTextValue, _Attributes.IDDefaultPropertyTextValue); }
            // A null value clears the key to int.MinValue, so the property's default applies
            // again.
            set { _DefaultPropertyTextValue = (PropertyTextValue)SetProperty(_DefaultPropertyTextValue, value, ref _Attributes.IDDefaultPropertyTextValue, value == null ? int.MinValue : value.PrimaryKey); }
        }

        public PropertyTextValue Default_PropertyTextValue
        {
            get { return DefaultPropertyTextValue; }
        }

        /// <summary>
        /// The text values offered to the customer.
        /// </summary>
        public ProductPropertyTextValueRefinementCollection ProductPropertyTextValueRefinements
        {
            get { return _TextValueRefinements ?? (_TextValueRefinements = new ProductPropertyTextValueRefinementCollection(_BusinessCore, "ProductPropertyTextValueRefinements", this)); }
        }

        /// <summary>
        /// The offered text value that is the default, or null.
        /// </summary>
        public ProductPropertyTextValueRefinement DefaultProductPropertyTextValueRefinement
        {
            get
            {
                // Without a default text value the collection is not read and the result is null.
                // Compare matches an unsaved value by its RowID.
                for (int i = 0; DefaultPropertyTextValue != null && i < ProductPropertyTextValueRefinements.Count; i++)
                    if (ProductPropertyTextValueRefinements[i].PropertyTextValue.Compare(DefaultPropertyTextValue))
                        return ProductPropertyTextValueRefinements[i];
                return null;
            }
        }

        public ProductPropertyTextValueRefinement AddProductPropertyTextValueRefinement(PropertyTextValue Value)
        {
            ProductPropertyTextValueRefinement refinement = new ProductPropertyTextValueRefinement(_BusinessCore, Value);
            ProductPropertyTextValueRefinements.Add(refinement);
            return refinement;
        }

        /// <summary>
        /// A new text value of the property, offered and the product's default.
        /// </summary>
        public ProductPropertyTextValueRefinement AddNewDefaultTextValue()
        {
            // The new text value is unsaved here; SaveAttrs saves it as the default before the
            // row, and it is saved again through its refinement after the row.
            ProductPropertyTextValueRefinement refinement = AddProductPropertyTextValueRefinement(new PropertyTextValue(_BusinessCore, Property));
            DefaultPropertyTextValue = refinement.PropertyTextValue;
            return refinement;
        }

        /// <summary>
        /// The value as text: the product's or the property's default.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                // Property.Type is taken in the numbering of EnumPropertyType. TextValue,
                // ValueList and any other type fall to the default case, which shows a text value.
                switch ((EnumPropertyType)Property.Type)
                {
                    case EnumPropertyType.Boolean: return DefaultBool.ToString();
                    case EnumPropertyType.Date: return DefaultDate == DateTime.MinValue ? string.Empty : DefaultDate.ToShortDateString();
                    // Empty only when neither the product nor the property has a default. A
                    // property default that is not a double shows as 0.
                    case EnumPropertyType.Numeric: return DB_DefaultNumber == int.MinValue && Property.DefaultValue == null ? string.Empty : DefaultNumber.ToString();
                    // Numbers and dates are formatted in the current culture, e.g. "2 - 10".
                    case EnumPropertyType.NumericInterval: return NumberFrom == int.MinValue ? string.Empty : NumberFrom + " - " + NumberTo;
                    case EnumPropertyType.DateInterval: return DateFrom == DateTime.MinValue ? string.Empty : DateFrom.ToShortDateString() + " - " + DateTo.ToShortDateString();
                    default:
                        // The product's default text value comes first, then the property's, shown
                        // in the active language or else in the first language the value has.
                        PropertyTextValue value = DefaultPropertyTextValue ?? Property.DefaultPropertyTextValue;
                        return value == null ? string.Empty : value.GetValue(_BusinessCore.ActiveLanguage);
                }
            }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // The refinement's own state comes first, then that of its default text value; the
            // offered text values are asked only while both are unchanged.
            if (state == EnumSaveState.UNCHANGED && _DefaultPropertyTextValue != null)
                state = _DefaultPropertyTextValue.GetTotalSaveState();
            return state == EnumSaveState.UNCHANGED ? WriteCollectionToSaveInfos(_TextValueRefinements, null) : state;
        }

        /// <summary>
        /// A new default text value is saved first; the offered text values after the row.
        /// </summary>
        protected override void SaveAttrs(bool CheckVersion)
        {
            // A default text value is saved before the row so that the row gets its key. Without
            // this, a new default made by AddNewDefaultTextValue would leave
            // IDDefaultPropertyTextValue int.MinValue. Nothing is saved for a refinement signed as
            // deleted.
            if (_DefaultPropertyTextValue != null && !IsSignedAsDeleted)
            {
                _DefaultPropertyTextValue.Save(CheckVersion);
                _Attributes.IDDefaultPropertyTextValue = _DefaultPropertyTextValue.PrimaryKey;
            }
            base.SaveAttrs(CheckVersion);
            // The offered text values are saved after the row and only while it is not signed as
            // deleted.
            if (_TextValueRefinements != null && !IsSignedAsDeleted)
                _TextValueRefinements.SaveCollection(CheckVersion);
        }
    }

    public class ProductParameter : ProductPropertyRefinement
    {
        public ProductParameter(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public ProductParameter(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        /// <summary>
        /// A new parameter with this one's values.
        /// </summary>
        internal ProductParameter Copy()
        {
            // The attributes are loaded first, or the copy could get the unloaded defaults.
            CheckAttributes();
            ProductParameter copy = new ProductParameter(_BusinessCore);
            // Every public attribute field is copied, including IDProperty, Ordering and
            // Selectable. The keys of the parameter and of its product are not copied, so the copy
            // belongs to no product until it is added to one; the offered text values are not
            // copied.
            foreach (FieldInfo field in typeof(ProductParameterAttributes).GetFields())
                if (field.Name != "IDProductParameter" && field.Name != "IDProduct")
                    field.SetValue(copy._Attributes, field.GetValue(_Attributes));
            return copy;
        }
    }

    public class ProductSelectableParameter : ProductPropertyRefinement
    {
        public ProductSelectableParameter(BusinessCore inBusinessCore) : base(inBusinessCore)
        {
            // Only new selectable parameters are marked here; loaded ones take the flag from their
            // row.
            _Attributes.Selectable = true;
        }

        public ProductSelectableParameter(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }
    }

    public class ProductParameterCollection : BasicCollection
    {
        public ProductParameterCollection(BusinessCore inpBussinessCore, string inpName, Product Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ProductParameter this[int index]
        {
            get
            {
                ProductParameter parameter = (ProductParameter)GetObject(index);
                // Each read refreshes the index, which is otherwise never updated when items are
                // removed.
                parameter.CollectionIndex = index;
                return parameter;
            }
        }
    }

    public class ProductSelectableParameterCollection : BasicCollection
    {
        public ProductSelectableParameterCollection(BusinessCore inpBussinessCore, string inpName, Product Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ProductSelectableParameter this[int index]
        {
            get
            {
                ProductSelectableParameter parameter = (ProductSelectableParameter)GetObject(index);
                parameter.CollectionIndex = index;
                return parameter;
            }
        }
    }

    public class ProductPropertyTextValueRefinementAttributes : BaseAttributes
    {
        public int IDProductPropertyTextValueRefinement = int.MinValue;
        public int IDProductParameter = int.MinValue;
        public int IDPropertyTextValue = int.MinValue;

        public override int GetPrimaryKey() { return IDProductPropertyTextValueRefinement; }
        public override void SetPrimaryKey(int Value) { IDProductPropertyTextValueRefinement = Value; }
    }

    /// <summary>
    /// A text value of the property that a refinement offers.
    /// </summary>
    public class ProductPropertyTextValueRefinement : BaseBusinessObject
    {
        private ProductPropertyTextValueRefinementAttributes _Attributes = new ProductPropertyTextValueRefinementAttributes();
        private PropertyTextValue _PropertyTextValue;

        public ProductPropertyTextValueRefinement(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        internal ProductPropertyTextValueRefinement(BusinessCore inBusinessCore, PropertyTextValue Value)
            : base(inBusinessCore)
        {
            _PropertyTextValue = Value;
            // A new value has no key yet; SaveAttrs saves it and takes its key before the row is
            // written.
            _Attributes.IDPropertyTextValue = Value.PrimaryKey;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public PropertyTextValue PropertyTextValue
        {
            get { CheckAttributes(); return _PropertyTextValue = (PropertyTextValue)GetPropertyValue("PropertyTextValue", _PropertyTextValue, _Attributes.IDPropertyTextValue); }
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            if (!IsSignedAsDeleted)
            {
                // The text value is saved before the row so that a new one has a key to store.
                _PropertyTextValue.Save(CheckVersion);
                _Attributes.IDPropertyTextValue = _PropertyTextValue.PrimaryKey;
            }
            base.SaveAttrs(CheckVersion);
        }
    }

    public class ProductPropertyTextValueRefinementCollection : BasicCollection
    {
        public ProductPropertyTextValueRefinementCollection(BusinessCore inpBussinessCore, string inpName, ProductPropertyRefinement Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ProductPropertyTextValueRefinement this[int index] { get { return (ProductPropertyTextValueRefinement)GetObject(index); } }
    }

    public class PropertyTextValueAttributes : BaseAttributes
    {
        public int IDPropertyTextValue = int.MinValue;
        public int IDProperty = int.MinValue;
        public bool IsDefault;

        public override int GetPrimaryKey() { return IDPropertyTextValue; }
        public override void SetPrimaryKey(int Value) { IDPropertyTextValue = Value; }
    }

    /// <summary>
    /// A value of a text property, with its text per language.
    /// </summary>
    public class PropertyTextValue : BaseBusinessObject
    {
        private PropertyTextValueAttributes _Attributes = new PropertyTextValueAttributes();
        private PropertyTextValueLangAttrsCollection _LangAttrs;

        public PropertyTextValue(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public PropertyTextValue(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public PropertyTextValue(BusinessCore inBusinessCore, Property Property)
            : base(inBusinessCore)
        {
            _Attributes.IDProperty = Property.IDProperty;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        /// <summary>
        /// The property's default value.
        /// </summary>
        public bool IsDefault { get { CheckAttributes(); return _Attributes.IsDefault; } set { _Attributes.IsDefault = SetAttrribute(IsDefault, value); } }

        public PropertyTextValueLangAttrsCollection PropertyTextValueLangAttrss
        {
            get { return _LangAttrs ?? (_LangAttrs = new PropertyTextValueLangAttrsCollection(_BusinessCore, "PropertyTextValueLangAttrss", this)); }
        }

        public PropertyTextValueLangAttrs AddNewLangTextValue(Language Language)
        {
            PropertyTextValueLangAttrs attrs = new PropertyTextValueLangAttrs(_BusinessCore, Language);
            PropertyTextValueLangAttrss.Add(attrs);
            return attrs;
        }

        /// <summary>
        /// The text in the language, else the first one.
        /// </summary>
        public string GetValue(Language Language)
        {
            // With a null Language the first text is returned, and with no texts an empty string.
            for (int i = 0; i < PropertyTextValueLangAttrss.Count; i++)
                if (Language != null && PropertyTextValueLangAttrss[i].IDLanguage == Language.IDLanguage)
                    return PropertyTextValueLangAttrss[i].Value;
            return PropertyTextValueLangAttrss.Count > 0 ? PropertyTextValueLangAttrss[0].Value : string.Empty;
        }

        /// <summary>
        /// The same stored value, or the same new one.
        /// </summary>
        public bool Compare(PropertyTextValue Value)
        {
            // When either side is unsaved, RowID decides, since an unsaved key does not identify
            // the value; two stored values are equal by PrimaryKey, and null never matches.
            return Value != null && (ObjectNotSaved || Value.ObjectNotSaved ? RowID == Value.RowID : PrimaryKey == Value.PrimaryKey);
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return state == EnumSaveState.UNCHANGED ? WriteCollectionToSaveInfos(_LangAttrs, null) : state;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The texts per language are saved after the value's row.
            base.SaveAttrs(CheckVersion);
            if (_LangAttrs != null)
                _LangAttrs.SaveCollection(CheckVersion);
        }
    }

    public class PropertyTextValueCollection : BasicCollection
    {
        public PropertyTextValueCollection(BusinessCore inpBussinessCore, string inpName, Property Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new PropertyTextValue this[int index] { get { return (PropertyTextValue)GetObject(index); } }
    }

    public class PropertyTextValueLangAttrsAttributes : BaseAttributes
    {
        public int IDPropertyTextValueLangAttrs = int.MinValue;
        public int IDPropertyTextValue = int.MinValue;
        public int IDLanguage = int.MinValue;
        public string Value = string.Empty;

        public override int GetPrimaryKey() { return IDPropertyTextValueLangAttrs; }
        public override void SetPrimaryKey(int Value) { IDPropertyTextValueLangAttrs = Value; }
    }

    public class PropertyTextValueLangAttrs : BaseBusinessObject
    {
        private PropertyTextValueLangAttrsAttributes _Attributes = new PropertyTextValueLangAttrsAttributes();
        private Language _Language;

        public PropertyTextValueLangAttrs(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        internal PropertyTextValueLangAttrs(BusinessCore inBusinessCore, Language Language)
            : base(inBusinessCore)
        {
            _Attributes.IDLanguage = Language.IDLanguage;
            _Language = Language;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLanguage { get { CheckAttributes(); return _Attributes.IDLanguage; } }

        public Language Language
        {
            get { return _Language = (Language)GetPropertyValue("Language", _Language, IDLanguage); }
        }

        public string Value { get { CheckAttributes(); return _Attributes.Value; } set { _Attributes.Value = SetAttrribute(Value, value); } }
    }

    public partial class Property
    {
        private PropertyTextValueCollection _PropertyTextValues;

        public Property(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public PropertyTextValueCollection PropertyTextValues
        {
            get { return _PropertyTextValues ?? (_PropertyTextValues = new PropertyTextValueCollection(_BusinessCore, "PropertyTextValues", this)); }
        }

        /// <summary>
        /// The text value marked as default, or null.
        /// </summary>
        public PropertyTextValue DefaultPropertyTextValue
        {
            get
            {
                // When several values are marked default, the first of them wins.
                for (int i = 0; i < PropertyTextValues.Count; i++)
                    if (PropertyTextValues[i].IsDefault)
                        return PropertyTextValues[i];
                return null;
            }
        }
    }

    #endregion

    #region Components

    public partial class ComponentGroupForProductAttributes
    {
        public int GroupOrdering = 0;
        public bool CanChooseMoreParts, CanChooseDifferentAmountThanDefault, Required;
        public short ChoosingMethod;
        public double DefaultAmount = int.MinValue;
    }

    /// <summary>
    /// A component group of a product with the components chosen for it.
    /// </summary>
    public partial class ComponentGroupForProduct
    {
        private ComponentGroup _ComponentGroup;
        private ComponentForProductCompGroupCollection _Components;

        internal ComponentGroupForProduct(BusinessCore inBusinessCore, Product Product, ComponentGroup ComponentGroup)
            : base(inBusinessCore)
        {
            // The product's key as it is now; AssignAssembly replaces it once the product has one.
            _Attributes.IDProductAssembly = Product.IDProduct;
            _Attributes.IDComponentGroup = ComponentGroup.IDComponentGroup;
            _ComponentGroup = ComponentGroup;
        }

        public ComponentGroup ComponentGroup
        {
            get { CheckAttributes(); return _ComponentGroup = (ComponentGroup)GetPropertyValue("ComponentGroup", _ComponentGroup, _Attributes.IDComponentGroup); }
        }

        public int GroupOrdering { get { CheckAttributes(); return _Attributes.GroupOrdering; } set { _Attributes.GroupOrdering = SetAttrribute(GroupOrdering, value); } }
        public bool CanChooseMoreParts { get { CheckAttributes(); return _Attributes.CanChooseMoreParts; } set { _Attributes.CanChooseMoreParts = SetAttrribute(CanChooseMoreParts, value); } }
        public bool CanChooseDifferentAmountThanDefault { get { CheckAttributes(); return _Attributes.CanChooseDifferentAmountThanDefault; } set { _Attributes.CanChooseDifferentAmountThanDefault = SetAttrribute(CanChooseDifferentAmountThanDefault, value); } }
        public bool Required { get { CheckAttributes(); return _Attributes.Required; } set { _Attributes.Required = SetAttrribute(Required, value); } }
        public short ChoosingMethod { get { CheckAttributes(); return _Attributes.ChoosingMethod; } set { _Attributes.ChoosingMethod = SetAttrribute(ChoosingMethod, value); } }
        public double DefaultAmount { get { CheckAttributes(); return _Attributes.DefaultAmount; } set { _Attributes.DefaultAmount = SetAttrribute(DefaultAmount, value); } }

        internal void AssignAssembly(Product Product)
        {
            // Going through SetAttrribute keeps the change of the key known to the object.
            _Attributes.IDProductAssembly = SetAttrribute(_Attributes.IDProductAssembly, Product.IDProduct);
        }

        public ComponentForProductCompGroupCollection ComponentForProductCompGroups
        {
            get { return _Components ?? (_Components = new ComponentForProductCompGroupCollection(_BusinessCore, "ComponentForProductCompGroups", this)); }
        }

        /// <summary>
        /// Chooses the product as a component of the group (one piece, the product's own price).
        /// </summary>
        public ComponentForProductCompGroup AddNewComponent(Product Product)
        {
            ComponentForProductCompGroup component = new ComponentForProductCompGroup(_BusinessCore, Product);
            ComponentForProductCompGroups.Add(component);
            return component;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return state == EnumSaveState.UNCHANGED ? WriteCollectionToSaveInfos(_Components, null) : state;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The components are saved after the group's row and not for a group signed as
            // deleted.
            base.SaveAttrs(CheckVersion);
            if (_Components != null && !IsSignedAsDeleted)
                _Components.SaveCollection(CheckVersion);
        }
    }

    public class ComponentForProductCompGroupAttributes : BaseAttributes
    {
        public int IDComponentForProductCompGroup = int.MinValue;
        public int IDComponentGroupForProduct = int.MinValue;
        public int IDComponentProduct = int.MinValue;
        public bool IsDefault, UseGivenPrice, IncludeInWeightCalculation;
        /// <summary>
        /// A new component counts one piece; int.MinValue prices mean the product's own price is
        /// used.
        /// </summary>
        public double Amount = 1, Price = int.MinValue, PriceWithVAT = int.MinValue;
        public short PriceRounding, ComponentDiscountApplyWay;

        public override int GetPrimaryKey() { return IDComponentForProductCompGroup; }
        public override void SetPrimaryKey(int Value) { IDComponentForProductCompGroup = Value; }
    }

    /// <summary>
    /// How a product is a component: its amount, a price of its own (int.MinValue when not set),
    /// the price rounding, how discounts apply, whether its weight counts.
    /// </summary>
    public abstract class ComponentOfProduct : BaseBusinessObject
    {
        protected ComponentForProductCompGroupAttributes _Attributes = new ComponentForProductCompGroupAttributes();
        private Product _Product;

        protected ComponentOfProduct(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        protected ComponentOfProduct(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public Product Product
        {
            get { CheckAttributes(); return _Product = (Product)GetPropertyValue("Product", _Product, _Attributes.IDComponentProduct); }
            // The value must not be null: its IDProduct is read for the key.
            protected set { _Product = (Product)SetProperty(_Product, value, ref _Attributes.IDComponentProduct, value.IDProduct); }
        }

        public double Amount { get { CheckAttributes(); return _Attributes.Amount; } set { _Attributes.Amount = SetAttrribute(Amount, value); } }
        public double Price { get { CheckAttributes(); return _Attributes.Price; } set { _Attributes.Price = SetAttrribute(Price, value); } }
        public double PriceWithVAT { get { CheckAttributes(); return _Attributes.PriceWithVAT; } set { _Attributes.PriceWithVAT = SetAttrribute(PriceWithVAT, value); } }
        public bool UseGivenPrice { get { CheckAttributes(); return _Attributes.UseGivenPrice; } set { _Attributes.UseGivenPrice = SetAttrribute(UseGivenPrice, value); } }
        public bool IncludeInWeightCalculation { get { CheckAttributes(); return _Attributes.IncludeInWeightCalculation; } set { _Attributes.IncludeInWeightCalculation = SetAttrribute(IncludeInWeightCalculation, value); } }
        public short PriceRounding { get { CheckAttributes(); return _Attributes.PriceRounding; } set { _Attributes.PriceRounding = SetAttrribute(PriceRounding, value); } }
        public short ComponentDiscountApplyWay { get { CheckAttributes(); return _Attributes.ComponentDiscountApplyWay; } set { _Attributes.ComponentDiscountApplyWay = SetAttrribute(ComponentDiscountApplyWay, value); } }
    }

    /// <summary>
    /// A product chosen as a component of a product's component group (the default one when
    /// IsDefault).
    /// </summary>
    public class ComponentForProductCompGroup : ComponentOfProduct
    {
        public ComponentForProductCompGroup(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        internal ComponentForProductCompGroup(BusinessCore inBusinessCore, Product Component)
            : base(inBusinessCore)
        {
            // Set through the Product setter so that IDComponentProduct takes the product's key
            // together with the object.
            Product = Component;
        }

        public bool IsDefault { get { CheckAttributes(); return _Attributes.IsDefault; } set { _Attributes.IsDefault = SetAttrribute(IsDefault, value); } }

        public ComponentOfProduct ComponentOfProduct
        {
            get { return this; }
        }
    }

    public class ComponentForProductCompGroupCollection : BasicCollection
    {
        public ComponentForProductCompGroupCollection(BusinessCore inpBussinessCore, string inpName, ComponentGroupForProduct Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ComponentForProductCompGroup this[int index] { get { return (ComponentForProductCompGroup)GetObject(index); } }
    }

    public class ComponentInComponentGroupAttributes : BaseAttributes
    {
        public int IDComponentInComponentGroup = int.MinValue;
        public int IDComponentGroup = int.MinValue;
        public int IDProduct = int.MinValue;

        public override int GetPrimaryKey() { return IDComponentInComponentGroup; }
        public override void SetPrimaryKey(int Value) { IDComponentInComponentGroup = Value; }
    }

    /// <summary>
    /// A product that a component group offers.
    /// </summary>
    public class ComponentInComponentGroup : BaseBusinessObject
    {
        private ComponentInComponentGroupAttributes _Attributes = new ComponentInComponentGroupAttributes();
        private Product _Product;

        public ComponentInComponentGroup(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public ComponentInComponentGroup(BusinessCore inBusinessCore, Product Product)
            : base(inBusinessCore)
        {
            _Attributes.IDProduct = Product.IDProduct;
            _Product = Product;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public Product Product
        {
            get { CheckAttributes(); return _Product = (Product)GetPropertyValue("Product", _Product, _Attributes.IDProduct); }
        }
    }

    public class ComponentInComponentGroupCollection : BasicCollection
    {
        public ComponentInComponentGroupCollection(BusinessCore inpBussinessCore, string inpName, ComponentGroup Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ComponentInComponentGroup this[int index] { get { return (ComponentInComponentGroup)GetObject(index); } }
    }

    public partial class ComponentGroup
    {
        private ComponentInComponentGroupCollection _ComponentInComponentGroups;

        public ComponentGroup(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public ComponentInComponentGroupCollection ComponentInComponentGroups
        {
            get { return _ComponentInComponentGroups ?? (_ComponentInComponentGroups = new ComponentInComponentGroupCollection(_BusinessCore, "ComponentInComponentGroups", this)); }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return state == EnumSaveState.UNCHANGED ? WriteCollectionToSaveInfos(_ComponentInComponentGroups, null) : state;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The offered products are saved after the group's row and not for a group signed as
            // deleted.
            base.SaveAttrs(CheckVersion);
            if (_ComponentInComponentGroups != null && !IsSignedAsDeleted)
                _ComponentInComponentGroups.SaveCollection(CheckVersion);
        }
    }

    #endregion

    #region Discounts and price adjustments

    public class ProductPriceAdjustmentAttributes : BaseAttributes
    {
        public int IDProductPriceAdjustment = int.MinValue;
        public int IDProduct = int.MinValue;
        public int Kind;
        public double Value = 0;
        public DateTime ValidSince = DateTime.MinValue, ValidThru = DateTime.MinValue;

        public override int GetPrimaryKey() { return IDProductPriceAdjustment; }
        public override void SetPrimaryKey(int Value) { IDProductPriceAdjustment = Value; }
    }

    /// <summary>
    /// A percentage that adjusts a product's price: its action discount (valid in a period), the
    /// margin or minimal margin over its buying price, the discount off its recommended price.
    /// </summary>
    public class ProductPriceAdjustment : BaseBusinessObject
    {
        public enum EnumKind
        {
            ActionDiscount, MarginToBuyingPrice, DiscountToRecommendedPrice, MinimalMarginToBuyingPrice
        }

        private ProductPriceAdjustmentAttributes _Attributes = new ProductPriceAdjustmentAttributes();

        public ProductPriceAdjustment(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        internal ProductPriceAdjustment(BusinessCore inBusinessCore, EnumKind Kind)
            : base(inBusinessCore)
        {
            // The kind is set only when the adjustment is made; nothing shown changes it later.
            _Attributes.Kind = (int)Kind;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        internal EnumKind Kind { get { CheckAttributes(); return (EnumKind)_Attributes.Kind; } }

        public double Value { get { CheckAttributes(); return _Attributes.Value; } set { _Attributes.Value = SetAttrribute(Value, value); } }
        public DateTime ValidSince { get { CheckAttributes(); return _Attributes.ValidSince; } set { _Attributes.ValidSince = SetAttrribute(ValidSince, value); } }
        public DateTime ValidThru { get { CheckAttributes(); return _Attributes.ValidThru; } set { _Attributes.ValidThru = SetAttrribute(ValidThru, value); } }
    }

    public class ProductPriceAdjustmentCollection : BasicCollection
    {
        public ProductPriceAdjustmentCollection(BusinessCore inpBussinessCore, string inpName, Product Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ProductPriceAdjustment this[int index] { get { return (ProductPriceAdjustment)GetObject(index); } }

        /// <summary>
        /// Returns the first adjustment of the kind, or null.
        /// </summary>
        internal ProductPriceAdjustment Find(ProductPriceAdjustment.EnumKind Kind)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Kind == Kind)
                    return this[i];
            return null;
        }

        internal ProductPriceAdjustment Add(ProductPriceAdjustment.EnumKind Kind)
        {
            // Adding a kind that the product already has returns the existing adjustment, so these
            // Add methods keep at most one adjustment of each kind.
            ProductPriceAdjustment adjustment = Find(Kind);
            if (adjustment == null)
            {
                // With a stored product's key at once: the edit form saves the adjustment before the product.
                Add(adjustment = new ProductPriceAdjustment(_BusinessCore, Kind));
                adjustment.SetForeignKey(ParentObject.Config.PrimaryKey, ParentObject.PrimaryKey);
            }
            return adjustment;
        }

        internal void Remove(ProductPriceAdjustment.EnumKind Kind)
        {
            // The loop runs backwards so that removing an item does not skip the next one; every
            // adjustment of the kind goes.
            for (int i = Count - 1; i >= 0; i--)
                if (this[i].Kind == Kind)
                    Remove(i);
        }
    }

    public class ProductInDiscountAttributes : BaseAttributes
    {
        public int IDProductInDiscount = int.MinValue;
        public int IDProduct = int.MinValue;
        public int IDDiscount = int.MinValue;

        public override int GetPrimaryKey() { return IDProductInDiscount; }
        public override void SetPrimaryKey(int Value) { IDProductInDiscount = Value; }
    }

    /// <summary>
    /// A discount (or surcharge) that applies to a product.
    /// </summary>
    public class ProductInDiscount : BaseBusinessObject
    {
        private ProductInDiscountAttributes _Attributes = new ProductInDiscountAttributes();
        private Discount _Discount;

        public ProductInDiscount(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        /// <summary>
        /// The stored one of the product and discount, or a new one (always when New).
        /// </summary>
        public ProductInDiscount(BusinessCore inBusinessCore, Product Product, Discount Discount, bool New)
            : base(inBusinessCore)
        {
            // The stored row is loaded by both keys only when not New. The keys are assigned
            // afterwards either way.
            if (!New)
                LoadByForeignKeys(new string[] { "IDProduct", "IDDiscount" }, new object[] { Product.IDProduct, Discount.IDDiscount });
            _Attributes.IDProduct = Product.IDProduct;
            _Attributes.IDDiscount = Discount.IDDiscount;
            _Discount = Discount;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDDiscount { get { CheckAttributes(); return _Attributes.IDDiscount; } }

        public Discount Discount
        {
            get { return _Discount = (Discount)GetPropertyValue("Discount", _Discount, IDDiscount); }
        }
    }

    public class ProductInDiscountCollection : BasicCollection
    {
        public ProductInDiscountCollection(BusinessCore inpBussinessCore, string inpName, Product Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ProductInDiscount this[int index] { get { return (ProductInDiscount)GetObject(index); } }
    }

    public partial class DiscountAttributes
    {
        public int DiscountType = int.MinValue;
    }

    public partial class Discount
    {
        public Discount(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// The key is read without CheckAttributes, so it is available without loading the
        /// attributes.
        /// </summary>
        public int IDDiscount { get { return _Attributes.IDDiscount; } }

        /// <summary>
        /// The ID of the discount's type.
        /// </summary>
        public int DiscountType { get { CheckAttributes(); return _Attributes.DiscountType; } set { _Attributes.DiscountType = SetAttrribute(DiscountType, value); } }

        public string FormatedValue
        {
            // "0.##" keeps at most two decimals in the current culture: 12.5 gives "12.5 %", 10
            // gives "10 %" and 3.456 gives "3.46 %".
            get { return string.Format("{0:0.##} %", Value); }
        }

        public override string ToString()
        {
            return FormatedValue;
        }
    }

    /// <summary>
    /// Discounts; setting DiscountType keeps those of the type.
    /// </summary>
    public class DiscountCollection : BasicCollection
    {
        public DiscountCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new Discount this[int index] { get { return (Discount)GetObject(index); } }

        public DiscountCollection GetView()
        {
            // A new collection named "Discounts", not a copy of this one's items.
            return new DiscountCollection(_BusinessCore, "Discounts");
        }

        public EnumDiscountType DiscountType
        {
            set
            {
                // The loop runs backwards so that removing an item does not skip the next one. The
                // setter only filters, and the type cannot be read back.
                for (int i = Count - 1; i >= 0; i--)
                    if (this[i].DiscountType != (int)value)
                        ClearItemFromMemoryAndList(i);
            }
        }
    }

    public class DiscountTypeAttributes : BaseAttributes
    {
        public int IDDiscountType = int.MinValue;
        public string Description = string.Empty;

        public override int GetPrimaryKey() { return IDDiscountType; }
        public override void SetPrimaryKey(int Value) { IDDiscountType = Value; }
    }

    /// <summary>
    /// A type of discounts (above 100: surcharges).
    /// </summary>
    public class DiscountType : BaseBusinessObject
    {
        private DiscountTypeAttributes _Attributes = new DiscountTypeAttributes();

        public DiscountType(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        /// <summary>
        /// The key is read without CheckAttributes, so it is available without loading the
        /// attributes.
        /// </summary>
        public int IDDiscountType { get { return _Attributes.IDDiscountType; } }

        public string Description { get { CheckAttributes(); return _Attributes.Description; } }
    }

    public class DiscountTypeCollection : BasicCollection
    {
        public DiscountTypeCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new DiscountType this[int index] { get { return (DiscountType)GetObject(index); } }

        public DiscountTypeCollection GetView()
        {
            return new DiscountTypeCollection(_BusinessCore, "DiscountTypes");
        }
    }

    #endregion

    #region Own fields

    public class OwnFieldValueAttributes : BaseAttributes
    {
        public int IDOwnFieldValue = int.MinValue;
        public int IDISObject = int.MinValue;
        public int IDLanguage = int.MinValue;
        public string Name = string.Empty;
        public string Value = string.Empty;

        public override int GetPrimaryKey() { return IDOwnFieldValue; }
        public override void SetPrimaryKey(int Value) { IDOwnFieldValue = Value; }
    }

    /// <summary>
    /// A value of a field that the shop defines for its objects: for all languages
    /// (IDLanguage int.MinValue) or for one.
    /// </summary>
    public class OwnFieldValue : BaseBusinessObject
    {
        private OwnFieldValueAttributes _Attributes = new OwnFieldValueAttributes();

        public OwnFieldValue(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        /// <summary>
        /// An IDLanguage of int.MinValue makes the value apply to all languages.
        /// </summary>
        public OwnFieldValue(BusinessCore inBusinessCore, string Name, int IDLanguage)
            : base(inBusinessCore)
        {
            _Attributes.Name = Name;
            _Attributes.IDLanguage = IDLanguage;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLanguage { get { CheckAttributes(); return _Attributes.IDLanguage; } }
        public string Name { get { CheckAttributes(); return _Attributes.Name; } }
        public string Value { get { CheckAttributes(); return _Attributes.Value; } set { _Attributes.Value = SetAttrribute(Value, value); } }
    }

    public class OwnFieldValueCollection : BasicCollection
    {
        public OwnFieldValueCollection(BusinessCore inpBussinessCore, string inpName, ISObject Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new OwnFieldValue this[int index] { get { return (OwnFieldValue)GetObject(index); } }
    }

    #endregion
}
