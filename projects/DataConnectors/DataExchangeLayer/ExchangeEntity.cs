/*
 * Configures one named entity: its object type, an exchange query and the transfers that carry its
 * data. Transfers are read from and written to XML only as Transform items, while Mode is kept out
 * of the XML and must be set in code. GetTransferByID finds a transfer by ID and requires that ID
 * to be unique.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Exceptions;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer {
    /// <summary>
    ///  Entita představuje výměnu dat mezi zdrojovým a cílovým úložištěm.
    /// </summary>
    public class ExchangeEntity {
        private string _name;
        private string _objectType;
        private Mode _mode;
        private List<Transfer> _transfers;
        private Exchange _exchange;

        public ExchangeEntity() {
            Transfers = new List<Transfer>();
        }

        /// <summary>
        /// Unlike Transfers, this is not created by the constructor, so it stays null when the XML
        /// has no Exchange element.
        /// </summary>
        [XmlElement]
        public Exchange Exchange {
            get { return _exchange; }
            set { _exchange = value; }
        }

        
        [XmlAttribute]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }
        
        
        [XmlAttribute]
        public string ObjectType {
            get { return _objectType; }
            set { _objectType = value; }
        }


        /// <summary>
        /// Excluded from XML, so after loading it holds the enum's default value until code assigns
        /// one.
        /// </summary>
        [XmlIgnore]
        public Mode Mode {
            get { return _mode; }
            set { _mode = value; }
        }


        /// <summary>
        /// Only Transform is declared as an item type, so entries are written as Transform elements
        /// and read back as Transform objects.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(typeof(Transform))]
        public List<Transfer> Transfers {
            get { return _transfers; }
            set { _transfers = value; }
        }

        /// <summary>
        /// Scans the whole list rather than stopping at the first hit, so a duplicate ID is
        /// detected: for IDs A, B, A and id A, the second A throws. A null or empty id throws
        /// ArgumentNullException, and no match returns null.
        /// </summary>
        public Transfer GetTransferByID(string id) {
            if (String.IsNullOrEmpty(id)) {
                throw new ArgumentNullException("id");
            } else {
                Transfer result = null;
                foreach (Transfer t in Transfers) {
                    if (t.ID == id) {
                        if (result != null) {
                            throw new DataConnectorConfigurationException(string.Format("Too many transfer objects with ID {0}.", id));
                        }
                        result = t;
                    }
                }
                return result;
            }
        }
    }
}
