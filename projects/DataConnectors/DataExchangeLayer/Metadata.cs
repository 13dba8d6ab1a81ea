/*
 * A single metadata entry whose type, name and value are serialized by XmlSerializer as three XML
 * attributes of one element, and not as child elements.
 */
using System;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.DataTransformLayer;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    public class Metadata
    {
        #region private field
        
        private MetadataTypes _type;
        private string _name;
        private string _value;
        
        #endregion


        #region public properties
           
        [XmlAttribute]
        public MetadataTypes Type
        {
            get { return _type; }
            set { _type = value; }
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

        #endregion


        #region public methods

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances during
        /// deserialization.
        /// </summary>
        public Metadata() { }
        public Metadata(MetadataTypes type, string name, string value)
        {
            this.Type = type;
            this.Name = name;
            this.Value = value;
        }

        #endregion
        
    }
}
