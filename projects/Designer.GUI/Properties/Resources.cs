namespace Quaretix.ValleTra.Designer.Properties
{
    /// <summary>
    /// The images of the filter designer (Properties/Resources.resx of this part).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The base name differs from the other Resources class, so these are two separate resource
        /// sets. A key stored in one is never found through the other.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Quaretix.ValleTra.Designer.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Each getter reads its key anew and returns null if the key is missing from
        /// Resources.resx. The plain and _16 entries are separate images under separate keys, so
        /// renaming one does not rename the other.
        /// </summary>
        internal static System.Drawing.Bitmap btn_and { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_and"); } }

        internal static System.Drawing.Bitmap btn_nand { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_nand"); } }

        internal static System.Drawing.Bitmap btn_or { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_or"); } }

        internal static System.Drawing.Bitmap btn_nor { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_nor"); } }

        internal static System.Drawing.Bitmap btn_and_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_and_16"); } }

        internal static System.Drawing.Bitmap btn_nand_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_nand_16"); } }

        internal static System.Drawing.Bitmap btn_or_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_or_16"); } }

        internal static System.Drawing.Bitmap btn_nor_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_nor_16"); } }

        internal static System.Drawing.Bitmap btn_constraint { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_constraint"); } }

        internal static System.Drawing.Bitmap btn_equal { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_equal"); } }

        internal static System.Drawing.Bitmap btn_higher { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_higher"); } }

        internal static System.Drawing.Bitmap btn_higher_equal { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_higher_equal"); } }

        internal static System.Drawing.Bitmap btn_lessthan { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_lessthan"); } }

        internal static System.Drawing.Bitmap btn_less_equal { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_less_equal"); } }

        internal static System.Drawing.Bitmap btn_like { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_like"); } }

        internal static System.Drawing.Bitmap btn_nonequal { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_nonequal"); } }
    }
}
