/*
 * Describes one direction of data exchange: a binding, the locations and a list of named exchange
 * entities. GetExchangeEntity looks up an entity by name and treats a missing one as a
 * configuration error. getAreDataExported walks entities, their transfers and each transfer's
 * routes to see whether any target data file is kept.
 */
using System.Collections.Generic;

using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Exceptions;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer {
    public class Channel {
        private Binding _binding;
        private List<ExchangeEntity> _entites;
        private Locations _locations;

        public Channel() {
            this.Binding = new Binding();
            Entites = new List<ExchangeEntity>();
            this._locations = new Locations();
        }

        [System.Xml.Serialization.XmlElement]
        public Binding Binding {
            get { return _binding; }
            set { _binding = value; }
        }

        
        [System.Xml.Serialization.XmlArray]
        public List<ExchangeEntity> Entites {
            get { return _entites; }
            set { _entites = value; }
        }

        
        [System.Xml.Serialization.XmlElement]
        public Locations Locations {
            get { return _locations; }
            set { _locations = value; }
        }

        /// <summary>
        /// Returns the first entity with an exactly matching name. Unlike the lookups in the
        /// configuration classes, it never returns null; it throws
        /// DataConnectorConfigurationException with the name in the message.
        /// </summary>
        public ExchangeEntity GetExchangeEntity(string name) {
            foreach (ExchangeEntity e in Entites) {
                if (e.Name == name) {
                    return e;
                }
            }

            throw new DataConnectorConfigurationException(string.Format("Nastavení neobsahuje definici entity s názvem '{0}'.", name));
        }

        /// <summary>
        /// Returns true as soon as any route has DiscardTargetDataFile false. For example, two
        /// entities whose routes all discard give false, while a single keeping route gives true.
        /// The foreach casts each Transfer to Transform, which matches lists read from XML because
        /// ExchangeEntity declares Transform as their only item type.
        /// </summary>
        public bool getAreDataExported() {
            foreach (ExchangeEntity e in Entites) {
                foreach (Transform transform in e.Transfers) {
                    foreach (Route r in transform.Routes) {
                        if (!r.DiscardTargetDataFile) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
