/*
 * Records an entity name and mode in the log as two XML attributes. The parameterless constructor
 * is the one the serializer uses; the other builds entries in code.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Log.File {
    public class ExchangeEntityInfo {
        private string _name;
        private Mode _mode;

        public ExchangeEntityInfo() {}

        public ExchangeEntityInfo(string name, Mode mode) {
            Name = name;
            _mode = mode;
        }

        [XmlAttribute]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public Mode Mode {
            get { return _mode; }
            set { _mode = value; }
        }
    }
}
