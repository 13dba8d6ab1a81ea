namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// What the layout modules ask of the business core.
    /// </summary>
    public partial class BusinessCore
    {
        /// <summary>
        /// The skin the designer works on (whose scheme's images are shown).
        /// </summary>
        public ISObjectBase ActiveSkin { get; set; }
    }
}
