namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// String ids of the codebooks' texts (language pack).
    /// </summary>
    public class LanguageConstants
    {
        /// <summary>
        /// These values are keys into the language pack. Changing one makes the code show a
        /// different text, so existing numbers must stay as they are.
        /// </summary>
        public const int CODEBOOK_PROPERTIES_HEADER_TEXT = 800;
        public const int PROPERTIES_SKUPINA_VLASTNOSTI = 802;
        public const int PARTNER_KB_ALL = 803;
        public const int PROPERTIES_TYPE_BOOL = 804;
        public const int PROPERTIES_TYPE_DATE = 805;
        public const int PROPERTIES_TYPE_FLOAT = 806;
        public const int PROPERTIES_TYPE_INT = 807;
        public const int PROPERTIES_TYPE_MONEY = 808;
        public const int PROPERTIES_TYPE_STRING = 809;
        public const int PROPERTIES_TYPE_DATETIME = 810;
        public const int EMPTY_NULL_turvalue = 811;
        public const int YES_LABEL_VALUE = 812;
        public const int NO_LABEL_VALUE = 813;
        // The record menu, the edit form and the messages of the codebook framework.
        public const int CMD_ADD = 6000;
        public const int CMD_EDIT = 6001;
        public const int CMD_DELETE = 6002;
        public const int CMD_IMPORT = 6003;
        public const int CMD_EXPORT = 6004;
        public const int CMD_OK = 6005;
        public const int CMD_APPLY = 6006;
        public const int CMD_CANCEL = 6007;
        public const int DELETE_CAPTION = 6008;
        public const int DELETE_QUESTION = 6009;
        public const int DELETE_BUILTIN = 6010;
        /// <summary>
        /// REQUIRED_FIELD and INVALID_NUMBER are the messages for failed field checks;
        /// PropertiesCodebookEdit refuses a bad default with INVALID_NUMBER.
        /// </summary>
        public const int REQUIRED_FIELD = 6011;
        public const int INVALID_NUMBER = 6012;
        /// <summary>
        /// The FIELD_ ids double as the labels of the edit controls' fields and are passed to
        /// AddTextField, AddCheckField and AddComboField.
        /// </summary>
        public const int FIELD_NAME = 6013;
        public const int FIELD_DESCRIPTION = 6014;
        public const int FIELD_VALUE = 6015;
        public const int FIELD_CODE = 6016;
        public const int FIELD_SYMBOL = 6017;
        public const int FIELD_RATE = 6018;
        public const int FIELD_DEFAULT = 6019;
        public const int FIELD_PRICE = 6020;
        public const int FIELD_PRICE_WITH_VAT = 6021;
        public const int FIELD_IDENT = 6022;
        public const int FIELD_ENABLED = 6023;
        public const int FIELD_UNIT = 6024;
        public const int FIELD_TYPE = 6025;
        public const int FIELD_GROUP = 6026;
        public const int FIELD_CURRENCY = 6027;
        public const int FIELD_SUPPLIER = 6028;
        public const int FIELD_DISCOUNT = 6029;
        public const int SELECT_CAPTION = 6030;
    }

    public class MsgCodes
    {
        /// <summary>
        /// These ids lie below the 800 to 813 range of LanguageConstants, so they don't collide
        /// with it.
        /// </summary>
        public const int EntityPropertyGroup = 781;
        public const int EntityPropertyGroups = 782;
    }

    public class CommonLocalization
    {
        public const int WARNING_CAPTION = 70;
        /// <summary>
        /// 6040 lies between LanguageConstants (up to 6030) and MSServiceStatusPanelLocalization
        /// (6041 to 6050). A new id must not reuse a number from either range.
        /// </summary>
        public const int CANNOT_OPEN_URL_IN_BROWSER = 6040;
    }
}

namespace Quaretix.ValleTra.Designer.Codebooks.Localizations
{
    public class MSServiceStatusPanelLocalization
    {
        public const int NETWORK_CHECK = 6041;
        public const int NETWORK_CHECK_DESC = 6042;
        public const int NETWORK_CHECK_BAD_PARAMS = 6043;
        public const int NETWORK_SAVE_PARAMS_AND_CHECK = 6044;
        public const int MODULE_ENABLED = 6045;
        public const int MODULE_DISABLED = 6046;
        public const int MODULE_NOT_FOUND = 6047;
        public const int MODULE_WRONG_SHOP_DOMAIN_IN_MANAGER = 6048;
        public const int RECHECK = 6049;
        public const int ACTIVATE_MODULE = 6050;
    }
}
