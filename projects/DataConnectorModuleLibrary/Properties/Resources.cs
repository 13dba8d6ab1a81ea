namespace Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary.Properties
{
    /// <summary>
    /// The library's images (Resources.resx): the transfer rules' icons.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first use and then reused. The name must match the
                // embedded resources' full name, or every lookup fails.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// GetObject returns null for a key that is absent from the resource file, and each of
        /// these properties then returns null.
        /// </summary>
        internal static System.Drawing.Bitmap Always { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Always"); } }

        internal static System.Drawing.Bitmap None { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("None"); } }

        internal static System.Drawing.Bitmap OnlyNew { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OnlyNew"); } }
    }
}
