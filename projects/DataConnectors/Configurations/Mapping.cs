/*
 * Pairs a ValleTra code with an external code and carries a list of Parameter entries;
 * XmlSerializer writes both codes as attributes and the list as an array element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    public class Mapping
    {
        string _valleTraCode;
        string _externalCode;
        List<Parameter> _parameters;

        public Mapping()
        {
            // Starts with an empty list so Parameters is not null after construction, though the
            // setter still accepts null.
            Parameters = new List<Parameter>();
        }

        public Mapping(string valleTraCode, string externalCode)
            :this()
        {
            ValleTraCode = valleTraCode;
            ExternalCode = externalCode;
        }

        [XmlAttribute]
        public string ValleTraCode
        {
            get { return _valleTraCode; }
            set { _valleTraCode = value; }
        }

        [XmlAttribute]
        public string ExternalCode
        {
            get { return _externalCode; }
            set { _externalCode = value; }
        }

        [XmlArray]
        public List<Parameter> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }
    }
}
