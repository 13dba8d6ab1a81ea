namespace Quaretix.ValleTra.Designer.Codebooks.Properties
{
    /// <summary>
    /// The images of the codebooks (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first use without a lock. Concurrent first calls may
                // each create one, and the last assignment is kept.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Quaretix.ValleTra.Designer.Codebooks.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// This returns null when the resx has no entry by that name.
        /// </summary>
        internal static System.Drawing.Bitmap kostka { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("kostka"); } }

        internal static System.Drawing.Bitmap kostka_red { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("kostka_red"); } }
    }
}
