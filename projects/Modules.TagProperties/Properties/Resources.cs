using System.Drawing;
using System.Resources;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's name, or GetObject throws
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager manager = new ResourceManager("Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap Search
        {
            get { return (Bitmap)manager.GetObject("Search"); }
        }

        internal static Bitmap kostka_small
        {
            get { return (Bitmap)manager.GetObject("kostka_small"); }
        }
    }
}
