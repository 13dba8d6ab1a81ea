namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// String ids of the designer's dialogs. Code in the namespace Designer.Modules that names
    /// DesignerGlobalConstants' Constants finds this class first, so it inherits their enums.
    /// </summary>
    public class Constants : DesignerGlobalConstants.Constants
    {
        public const int FormInputQueryButtonOK = 4901;
        public const int FormInputQueryButtonCancel = 4902;
    }
}
