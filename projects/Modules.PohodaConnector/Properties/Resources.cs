namespace PohodaConnectorModule.Properties
{
    /// <summary>
    /// The module's images (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is made on first use. Its base name must match the embedded
                // resources' name, or no image is found.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PohodaConnectorModule.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// A resource name that is not in the file gives null here, not an exception.
        /// </summary>
        internal static System.Drawing.Bitmap pohoda_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pohoda_16"); } }

        internal static System.Drawing.Bitmap Convert32x32 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Convert32x32"); } }
    }
}
