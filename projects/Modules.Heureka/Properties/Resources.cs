using System.Drawing;
using System.Resources;

namespace Heureka.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager manager = new ResourceManager("Heureka.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The name must match the resource's; a missing resource gives null.
        /// </summary>
        internal static Bitmap heureka_32x32
        {
            get { return (Bitmap)manager.GetObject("heureka_32x32"); }
        }
    }
}
