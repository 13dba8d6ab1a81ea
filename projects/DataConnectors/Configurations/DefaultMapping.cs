/*
 * A Mapping that also carries a default internal code and a default external code, both serialized
 * as XML attributes.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    public class DefaultMapping : Mapping
    {
        #region fields

        private string _defaultValleTraCode;
        private string _defaultExternalCode;

        #endregion

        #region constructors

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; both codes stay null until set.
        /// </summary>
        public DefaultMapping()
        {
        }

        public DefaultMapping(string defaultValleTraCode, string defaultExternalCode)
        {
            DefaultValleTraCode = defaultValleTraCode;
            DefaultExternalCode = defaultExternalCode;
        }
        #endregion

        #region propeties

        [XmlAttribute]
        public string DefaultValleTraCode
        {
            get { return _defaultValleTraCode; }
            set { _defaultValleTraCode = value; }
        }

        [XmlAttribute]
        public string DefaultExternalCode
        {
            get { return _defaultExternalCode; }
            set { _defaultExternalCode = value; }
        }
        #endregion
    }
}
