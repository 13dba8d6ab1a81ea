namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// The edit form's string ids (Misc.Constants.StringId) under the name its pieces use unqualified.
    /// </summary>
    internal class StringId : Quaretix.ValleTra.Misc.Constants.StringId
    {
    }

    /// <summary>
    /// String ids of the edit form's messages and of the property panels' texts (language pack).
    /// </summary>
    internal enum LangPhrases
    {
        CalcResult = 7320, CannotPerformOperationOnTemporaryItem, CopyProductsToRelation, ErrorTitle, Information, MenuSelectProductsCopyAllDescription,
        MissingLanguageTextField, PleaseEnterProductNumber, PleaseSaveBeforePerform, ProductExistLangTexts, SaveActualProduct, Warning
    }

    internal enum EnumLangKey
    {
        DefaultValue = 7340, FormatKeys_DefaultValue, InvertSelected, Numeric, ResetAsDefault, SelectAllDeselectAll, SelectableBoolean_Off, SelectableBoolean_On,
        SetAsDefault, ValueList_DefaultValue, ValueList_InvertSelectedQuickFilter, ValueList_SelectDeselectAllQuickFilter, Values, YesNo
    }

    internal enum LangKey
    {
        New = 7360
    }

    internal class DesignerLangID
    {
        public const int UseDefault = 775;
        public const int Value = 776;
        public const int PropertyName = 809;
    }

    internal class LanguageDesigner
    {
        public class Key
        {
            public const int UDS_DES_1333 = 1333;
            public const int UDS_DES_1334 = 1334;
            public const int UDS_DES_2884 = 2884;
            public const int UDS_DES_3369 = 3369;
            public const int UDS_DES_4135 = 4135;
        }
    }
}
