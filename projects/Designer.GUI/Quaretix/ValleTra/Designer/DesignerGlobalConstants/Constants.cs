namespace Quaretix.ValleTra.Designer.DesignerGlobalConstants
{
    /// <summary>
    /// Enums shared by the designer's screens. Not static, so that Modules.Constants can inherit the
    /// nested enums (see there).
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Unit of the thumbnail size; the value is the index in MKThumbnailTool's unit combo.
        /// </summary>
        public enum EnumPictureSize
        {
            Pixels = 0,
            Factor = 1,
            psPixels = Pixels,
            psPercent = Factor
        }

        /// <summary>
        /// Property page of a product that the products module opens for editing.
        /// </summary>
        public enum EnumEditItemProperty
        {
            eipCategories,
            eipCommonProperties,
            eipKeyWords,
            eipProperties,
            eipPrices,
            eipRelations,
            eipDescription,
            eipPictures
        }
    }
}
