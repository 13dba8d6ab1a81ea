/*
 * Decides, per object and property, whether a value may be transferred, using rules grouped by
 * object ID plus a fallback flag. IsPropertyTransferEnable finds the rule through GetByIDs, which
 * goes through GetObjectByID and then the object's own property lookup. It then maps the rule and
 * the transfer mode to yes or no.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors.Configurations {
	public class TransferRulesSetting {
        private List<ObjectOfTransferPropertyRules> _objects;
        /// <summary>
        /// Defaults to true, so properties with no rule are transferred unless the XML attribute
        /// sets it to false.
        /// </summary>
        private bool _isEnableIfRuleNotFound = true;

        public TransferRulesSetting() {
            Objects = new List<ObjectOfTransferPropertyRules>();
        }

        [XmlAttribute]
        public bool IsEnableIfRuleNotFound {
            get { return _isEnableIfRuleNotFound; }
            set { _isEnableIfRuleNotFound = value; }
        }

        [XmlArray]
        public List<ObjectOfTransferPropertyRules> Objects {
            get { return _objects; }
            set { _objects = value; }
        }

        /// <summary>
        /// Uses the configured IsEnableIfRuleNotFound as the answer for properties that have no
        /// rule.
        /// </summary>
        public bool IsPropertyTransferEnable(string objectId, string propertyId, TransferMode transferMode) {
            return IsPropertyTransferEnable(objectId, propertyId, transferMode, IsEnableIfRuleNotFound);
        }

        /// <summary>
        /// None and Always are decided regardless of mode. OnlyNew passes only for Insert and
        /// OnlyUpdate only for Update, so OnlyNew with Update returns false. Any other rule value
        /// also gives false; only a missing rule falls back to isEnableIfRuleNotFound.
        /// </summary>
        public bool IsPropertyTransferEnable(string objectId, string propertyId, TransferMode transferMode, bool isEnableIfRuleNotFound) {
            TransferPropertyRule rule = GetByIDs(objectId, propertyId);

            if (rule == null) {
                return isEnableIfRuleNotFound;
            } else if (rule.Rule == UseableRules.None) {
                return false;
            } else if (rule.Rule == UseableRules.Always) {
                return true;
            } else if (rule.Rule == UseableRules.OnlyNew && transferMode == TransferMode.Insert) {
                return true;
            } else if (rule.Rule == UseableRules.OnlyUpdate && transferMode == TransferMode.Update) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first object whose ObjectID matches exactly, or null when none does.
        /// </summary>
        public ObjectOfTransferPropertyRules GetObjectByID(string objectId) {
            foreach (ObjectOfTransferPropertyRules o in Objects) {
                if (o.ObjectID == objectId) {
                    return o;
                }
            }

            return null;
        }

        /// <summary>
        /// Null when either the object or its property has no rule; the caller treats both cases
        /// alike as rule not found.
        /// </summary>
        public TransferPropertyRule GetByIDs(string objectId, string propertyId) {
            ObjectOfTransferPropertyRules o = GetObjectByID(objectId);

            if (o == null) {
                return null;
            } else {
                return o.GetByID(propertyId);
            }
        }
    }
}
