/*
 * Lists XSLT extension types and listener types as two serializable collections. Both are created
 * empty in the constructor, so a file without them yields empty lists rather than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.Log.File;
using Quaretix.ValleTra.DataConnectors.Log;
using Quaretix.ValleTra.DataConnectors.Relations;
    
namespace Quaretix.ValleTra.DataConnectors.Configurations {
    public class TransformConfiguration {

        private List<XslExtensionType> _xslExtensionTypes;
        private List<ListenerType> _listenerTypes;

        public TransformConfiguration() {
            XslExtensionTypes = new List<XslExtensionType>();
            ListenerTypes = new List<ListenerType>();
        }

				
        [XmlArray]				
        public List<XslExtensionType> XslExtensionTypes {
            get { return _xslExtensionTypes; }
            set { _xslExtensionTypes = value; }
        }
				
        /// <summary>
        /// Has no XML attribute, so the serializer applies its default list handling and names the
        /// element after the property.
        /// </summary>
        public List<ListenerType> ListenerTypes {
            get { return _listenerTypes; }
            set { _listenerTypes = value; }
        }
    }
}
