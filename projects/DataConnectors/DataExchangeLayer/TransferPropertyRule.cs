using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// The transfer rule of one property, with the rules of its nested properties.
    /// </summary>
    public class TransferPropertyRule
    {
        public TransferPropertyRule()
        {
            Properties = new List<TransferPropertyRule>();
            AvailableRules = new List<UseableRules>();
        }

        [XmlAttribute]
        public string PropertyID { get; set; }

        /// <summary>
        /// The language string id of the property's display name.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public UseableRules Rule { get; set; }

        /// <summary>
        /// The rules a user may pick for the property; empty means all of them.
        /// </summary>
        [XmlArray]
        public List<UseableRules> AvailableRules { get; set; }

        [XmlArray]
        public List<TransferPropertyRule> Properties { get; set; }

        public static IEnumerable<UseableRules> GetAvailableRules(List<UseableRules> availableRules)
        {
            return availableRules.Count > 0 ? availableRules : (IEnumerable<UseableRules>)Enum.GetValues(typeof(UseableRules));
        }

        /// <summary>
        /// This rule or the first nested rule with the property id, or null.
        /// </summary>
        public TransferPropertyRule GetByID(string propertyId)
        {
            if (PropertyID == propertyId) return this;
            foreach (TransferPropertyRule property in Properties)
            {
                TransferPropertyRule rule = property.GetByID(propertyId);
                if (rule != null) return rule;
            }
            return null;
        }
    }
}
