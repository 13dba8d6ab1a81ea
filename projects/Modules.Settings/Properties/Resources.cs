namespace Quaretix.ValleTra.Designer.Modules.Settings.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan = new global::System.Resources.ResourceManager("Quaretix.ValleTra.Designer.Modules.Settings.Properties.Resources", typeof(Resources).Assembly);

        internal static System.Drawing.Bitmap seo_nadpis
        {
            // A missing resource makes GetObject return null, and the cast passes that null on.
            get { return (System.Drawing.Bitmap)resourceMan.GetObject("seo_nadpis"); }
        }
    }
}
