using System.Drawing;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// String ids of the product list's texts (language pack).
    /// </summary>
    public class LangID
    {
        /// <summary>
        /// The list's ids run from 7000 to 7039, while the detail's ids start at 7100. A new text
        /// takes the next free number in its own block, so two keys never share an id.
        /// </summary>
        public const int AppLimitProductsReached = 7000;
        public const int AskAboutDeletingHeader = 7001;
        public const int AskAboutDeletingProductsFromLevel = 7002;
        public const int AskAboutDeletingProductsFromLevelAll = 7003;
        public const int AskForCodebookRecordsClone = 7004;
        public const int AskForDeleteHeader = 7005;
        public const int CaptionProductCodebook = 7006;
        public const int CmdButtonCloneItem = 7007;
        public const int CmdButtonCloneItemWithoutPictures = 7008;
        public const int CmdButtonCurrencyRateChange = 7009;
        public const int CmdButtonDelete = 7010;
        public const int CmdButtonDeleteFromLevel = 7011;
        public const int CmdButtonDeleteFromLevelAll = 7012;
        public const int CmdButtonDeleteFromLevelShort = 7013;
        public const int CmdButtonMassPriceAmendment = 7014;
        public const int CmdGenerateThumbnails = 7015;
        public const int ColumnKindOfProduct = 7016;
        public const int ColumnKindOfProject = 7017;
        public const int ColumnKindOfnormal = 7018;
        public const int ColumnTypeDemo = 7019;
        public const int ColumnTypeHidden = 7020;
        public const int ColumnTypeIntern = 7021;
        public const int ColumnTypeNormal = 7022;
        public const int DeleteFromDepartment = 7023;
        public const int DeleteProductsFromDepartment = 7024;
        public const int DeletingItems = 7025;
        public const int HeaderProductCodebook = 7026;
        public const int Information = 7027;
        public const int NoLangAttrs = 7028;
        public const int NoMassReplaceOfColumn = 7029;
        public const int NoString = 7030;
        public const int PleaseWaitDisplayingData = 7031;
        public const int PleaseWaitPricesApply = 7032;
        public const int PleaseWaitUpdatingItems = 7033;
        public const int PleaseWaitUpdatingItemsFinished = 7034;
        public const int PriceExchangeResult = 7035;
        public const int ProductsLimitCaption = 7036;
        public const int SuccessfullyChanged = 7037;
        public const int UnknownAmountIsMarkedAsUnknowString = 7038;
        public const int YesString = 7039;
    }

    /// <summary>
    /// String ids of the product detail's texts (language pack).
    /// </summary>
    public class GenericCodes
    {
        /// <summary>
        /// The detail's ids run from 7100 to 7132, with 7150 taken by
        /// ProductCodes.EnumProductWeightUnit.
        /// </summary>
        public const int NotAvailable = 7100;
        public const int ProductDetailAmountInStore_s03 = 7101;
        public const int ProductDetailFlagValueAfirmative = 7102;
        public const int ProductDetailFlagValueNegative = 7103;
        public const int ProductDetailFlagsAction = 7104;
        public const int ProductDetailFlagsHidden = 7105;
        public const int ProductDetailFlagsNew = 7106;
        public const int ProductDetailFlagsNotInStore = 7107;
        public const int ProductDetailFlagsPreparing = 7108;
        public const int ProductDetailFlagsPriceHidden = 7109;
        public const int ProductDetailFlagsSale = 7110;
        public const int ProductDetailFlagsSaleForbidden = 7111;
        public const int ProductDetailFlagsSign_1 = 7112;
        public const int ProductDetailFlagsSign_2 = 7113;
        public const int ProductDetailFlagsSign_3 = 7114;
        public const int ProductDetailFlagsTip = 7115;
        public const int ProductDetailNoFlags = 7116;
        public const int ProductDetailNoKeywords = 7117;
        public const int ProductDetailProductKindNew = 7118;
        public const int ProductDetailProductKindReconditioned = 7119;
        public const int ProductDetailProductKindUsed = 7120;
        public const int ProductDetailProductTypeService = 7121;
        public const int ProductDetailProductTypeStoreItem = 7122;
        public const int ProductDetailProductTypeUnknown = 7123;
        public const int ProductDetailProductTypeVirtual = 7124;
        public const int ProductDetailTermDay_s = 7125;
        public const int ProductDetailWarrantyMonth_s = 7126;
        public const int ProductEditPriceListBuyingFunction = 7127;
        public const int ProductEditPriceListEndCustomerFunction = 7128;
        public const int ProductEditPriceListRecommendedFunction = 7129;
        public const int ProductFlagFreeShippingForOrder = 7130;
        public const int ProductFlagFreeShippingForProduct = 7131;
        public const int UnknownProductAbbrev = 7132;
    }

    /// <summary>
    /// The values of Product.Type and Product.Kind as the product detail names them, and the string
    /// id of the weight unit.
    /// </summary>
    public enum ProductCodes
    {
        EnumProductTypeStoreItem = 0,
        EnumProductTypeService = 1,
        EnumProductTypeVirtual = 2,
        EnumProductTypeUnknown = 3,
        /// <summary>
        /// Kind values reuse 0 to 2 of the Type values, so a ProductCodes value cast from an int
        /// cannot tell a type from a kind. ToString may return either name, and a switch cannot
        /// list, for example, both EnumProductTypeStoreItem and EnumProductKindNew as cases.
        /// </summary>
        EnumProductKindNew = 0,
        EnumProductKindUsed = 1,
        EnumProductKindReconditioned = 2,
        /// <summary>
        /// This is a string id, not a type or kind value. It sits above the GenericCodes block
        /// (7100 to 7132) and must stay clear of it and of the LangID ids.
        /// </summary>
        EnumProductWeightUnit = 7150
    }

    /// <summary>
    /// The values of Product.Type and Product.Kind as the product list names them.
    /// </summary>
    public class RecordLevels
    {
        public const short RL_NORMAL = 0;
        public const short RL_HIDDEN = 1;
        public const short RL_INTERN = 2;
        public const short RL_DEMO = 3;
    }

    public class RecordKinds
    {
        public const short KIND_NORMAL = 0;
        public const short KIND_MAIN_PRODUCT = 1;
        public const short KIND_REFERENCE = 2;
    }

    /// <summary>
    /// The kinds of related products (CoupledProduct.RelationType).
    /// </summary>
    public enum ProductsRelationsType
    {
        /// <summary>
        /// The members take the values 0, 1 and 2 by their order. Inserting or reordering members
        /// changes the number that each one stands for.
        /// </summary>
        RecommendedProducts,
        SpeciallyRecommendedProducts,
        AlternativeProducts
    }

    /// <summary>
    /// Reads the settings that the module keeps as text.
    /// </summary>
    public class MSHelper
    {
        /// <summary>
        /// The class holds no state, so one shared instance serves every caller.
        /// </summary>
        public static readonly MSHelper Instance = new MSHelper();

        /// <summary>
        /// The font of its invariant text ("Tahoma, 8.25pt, style=Bold"); null for an empty text.
        /// </summary>
        public Font ValueToFont(string value)
        {
            // Invariant parsing keeps the point-size format the same under any current culture. A
            // text that is only whitespace goes to the converter, and malformed text throws there.
            // Each call builds a new Font, which the caller then owns and disposes.
            return string.IsNullOrEmpty(value) ? null : (Font)new FontConverter().ConvertFromInvariantString(value);
        }
    }
}
