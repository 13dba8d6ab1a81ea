/*
 * Groups transfer property rules under one object ID and name for TransferRulesSetting. GetByID
 * asks each rule in turn to resolve the property ID and returns the first non-null answer.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.Configurations;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer {
    public class ObjectOfTransferPropertyRules {
        private string _objectID;
        private string _name;
        private List<TransferPropertyRule> _properties;

        public ObjectOfTransferPropertyRules() {
            Properties = new List<TransferPropertyRule>();
        }

        [XmlAttribute]
        public string ObjectID {
            get { return _objectID; }
            set { _objectID = value; }
        }

        [XmlAttribute]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        [XmlArray]
        public List<TransferPropertyRule> Properties {
            get { return _properties; }
            set { _properties = value; }
        }

        /// <summary>
        /// The match test itself lives in TransferPropertyRule.GetByID, and the first rule
        /// returning non-null wins. r ends as null when no rule answers or the list is empty.
        /// </summary>
        public TransferPropertyRule GetByID(string propertyId) {
            TransferPropertyRule r = null;

            foreach (TransferPropertyRule ptr in Properties) {
                if ((r = ptr.GetByID(propertyId)) != null) {
                    return r;
                }
            }

            return r;
        }
    }
}
