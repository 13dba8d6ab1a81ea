namespace WizardModule.Properties
{
    internal class Resources
    {
        /// <summary>
        /// GetObject throws MissingManifestResourceException when this base name matches no
        /// embedded resource.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan = new global::System.Resources.ResourceManager("WizardModule.Properties.Resources", typeof(Resources).Assembly);

        internal static System.Drawing.Bitmap ShopName
        {
            get { return (System.Drawing.Bitmap)resourceMan.GetObject("ShopName"); }
        }
    }
}
