using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    /// <summary>
    /// Reprezentuje konfiguraci, která je uložena mimo MainConfiguration a samostatně
    /// se nastavuje a hlavnì se ukládá.
    /// Je tøeba si pøi vývoji hlídat, aby nedošlo k ulození nazpátek.
    /// K tomu slouží attribut StandaloneDisableAttribute.
    /// </summary>
    public class StandaloneConfiguration
    {
        #region fields

        private string _propertyPath;
        private string _file;

        #endregion


        /// <summary>
        /// ConfigurationManager rejects an empty value. Every segment must name a public property,
        /// and the last one must not carry StandaloneDisableAttribute.
        /// </summary>
        [XmlAttribute]
        /// <summary>
        /// Oddìlovaèem je '.'
        /// hodnota je naprázdno jako povinná.
        /// </summary>
        public string PropertyPath
        {
            get { return _propertyPath; }
            set { _propertyPath = value; }
        }

        /// <summary>
        /// A bare file name is resolved next to the main configuration file, and a name with a
        /// directory is used as written. An empty value is rejected.
        /// </summary>
        [XmlAttribute]
        public string File
        {
            get { return _file; }
            set { _file = value; }
        }

        public StandaloneConfiguration()
        {
        }
    }
}
