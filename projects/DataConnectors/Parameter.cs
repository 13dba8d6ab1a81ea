/*
 * Describes one named value with an optional identifier and a composite format string, serialized
 * as attributes plus a Format element.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors
{
    public class Parameter
    {
        /// <summary>
        /// Leading space then two placeholders; used when no format is stored.
        /// </summary>
        public const string DefaultFormat = " {0}{1}";

        string _name;
        string _value;
        string _identifier;
        string _format;

        public Parameter()
        {

        }

        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [XmlAttribute]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        [XmlElement]
        public string Format
        {
            // Null and empty stored formats both read back as DefaultFormat, so XmlSerializer
            // writes the default even when none was set.
            get { return string.IsNullOrEmpty(_format) ? DefaultFormat : _format; }
            set { _format = value; }
        }
    }
}
