namespace Quaretix.ValleTra.Designer.GUI.Components.Properties
{
    /// <summary>
    /// The images of the filter toolbar (Properties/Resources.resx of this assembly).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Created on first use and then reused. The base name must name this assembly's embedded
        /// Resources. If that set is absent, GetObject throws MissingManifestResourceException.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Each call asks the ResourceManager again. The string is the key in Resources.resx and
        /// must match it exactly, otherwise the getter returns null.
        /// </summary>
        internal static System.Drawing.Bitmap FilterOff { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FilterOff"); } }

        internal static System.Drawing.Bitmap FilterOn { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FilterOn"); } }

        internal static System.Drawing.Bitmap nezarazeny_vyrobek011 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("nezarazeny_vyrobek011"); } }

        internal static System.Drawing.Bitmap kostka_small_orange { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("kostka_small_orange"); } }

        internal static System.Drawing.Bitmap kostka_red { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("kostka_red"); } }

        internal static System.Drawing.Bitmap kostka { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("kostka"); } }
    }
}
