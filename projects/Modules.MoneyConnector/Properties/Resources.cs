namespace MoneyConnectorModule.Properties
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
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("MoneyConnectorModule.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap money_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("money_16"); } }
    }
}
