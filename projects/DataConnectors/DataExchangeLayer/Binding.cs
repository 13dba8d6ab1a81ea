using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// How a channel reaches the outside program: its address (the program file), the command line parameters,
    /// the timeout in seconds and the typed metadata (files and folders the program reads or writes).
    /// </summary>
    public class Binding
    {
        public Binding()
        {
            Parameters = new List<Parameter>();
            Metadata = new List<Metadata>();
        }

        [XmlAttribute]
        public string Address { get; set; }

        [XmlAttribute]
        public int Timeout { get; set; }

        [XmlArray]
        public List<Parameter> Parameters { get; set; }

        [XmlArray]
        public List<Metadata> Metadata { get; set; }

        /// <summary>
        /// The first metadata of the type, or null.
        /// </summary>
        public Metadata GetMetadata(MetadataTypes type)
        {
            return Metadata.Find(m => m.Type == type);
        }

        /// <summary>
        /// The first parameter with the identifier, or null.
        /// </summary>
        public Parameter GetParameterByIdentifier(string identifier)
        {
            return Parameters.Find(p => p.Identifier == identifier);
        }
    }
}
