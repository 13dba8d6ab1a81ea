namespace Quaretix.ValleTra.Designer.Modules.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The pictures of the products module (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("Quaretix.ValleTra.Designer.Modules.Properties.Resources", typeof(Resources).Assembly)); }
        }

        private static Bitmap Get(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name);
        }

        internal static Bitmap category_root { get { return Get("category_root"); } }
        internal static Bitmap cube_brown_32 { get { return Get("cube_brown_32"); } }
        internal static Bitmap cube_bw_32 { get { return Get("cube_bw_32"); } }
        internal static Bitmap editovat_detail_10 { get { return Get("editovat_detail_10"); } }
        internal static Bitmap editovat_detail_11 { get { return Get("editovat_detail_11"); } }
        internal static Bitmap folder { get { return Get("folder"); } }
        internal static Bitmap folder_blue { get { return Get("folder_blue"); } }
        internal static Bitmap folder_bw { get { return Get("folder_bw"); } }
        internal static Bitmap folder_red { get { return Get("folder_red"); } }
        internal static Bitmap ico_big_thumb { get { return Get("ico_big_thumb"); } }
        internal static Bitmap ico_copy_item { get { return Get("ico_copy_item"); } }
        internal static Bitmap im { get { return Get("im"); } }
        internal static Bitmap kostka { get { return Get("kostka"); } }
        internal static Bitmap max_nobg { get { return Get("max_nobg"); } }
        internal static Bitmap min_nobg { get { return Get("min_nobg"); } }
        internal static Bitmap priplatky { get { return Get("priplatky"); } }
        internal static Bitmap remove { get { return Get("remove"); } }
        internal static Bitmap square_bw { get { return Get("square_bw"); } }
        internal static Bitmap square_red { get { return Get("square_red"); } }
        internal static Bitmap square_yellow { get { return Get("square_yellow"); } }
        internal static Bitmap cube_bw { get { return Get("cube_bw"); } }
        internal static Bitmap shadow_cube_orange { get { return Get("shadow_cube_orange"); } }
        internal static Bitmap shadow_cube_red { get { return Get("shadow_cube_red"); } }
        internal static Bitmap square_green { get { return Get("square_green"); } }
        internal static Bitmap square_yellow1 { get { return Get("square_yellow1"); } }
    }
}
