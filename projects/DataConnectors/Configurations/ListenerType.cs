/*
 * Holds the type name of an event listener, read from an XML attribute, and turns a sequence of
 * these entries into live objects of a requested type T. GetListenersInstance resolves each name
 * with Type.GetType, creates the object through its parameterless constructor and checks that it
 * is a T. Every failure, including its own configuration errors, leaves the method as one wrapping
 * DataConnectorConfigurationException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    public class ListenerType
    {
        #region private field

        private string _type;

        #endregion


        #region public properties

        [XmlAttribute]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        #endregion


        #region constructor

        public ListenerType() { }
        public ListenerType(string type)
        {
            this.Type = type;
        }

        #endregion
        
        #region internal method

        /// <summary>
        /// The result keeps the input order, and an empty sequence gives an empty list. A null
        /// sequence fails inside the try and is therefore wrapped as well.
        /// </summary>
        internal static List<T> GetListenersInstance<T>(IEnumerable<ListenerType> listenerTypes)
        {
            List<T> listeners = new List<T>();

            try
            {
                Type type = null;
                object o = null;
                
                foreach (ListenerType listenerType in listenerTypes)
                {
                    if (string.IsNullOrEmpty(listenerType.Type)) throw new DataConnectorConfigurationException("V konfiguraci datového konektoru nebyla vyplněna hodnota atributu Type definující typ posluchače události.");

                    // Type.GetType returns null rather than throwing for an unknown name. Without
                    // an assembly-qualified name, only the calling assembly and mscorlib are
                    // searched.
                    type = System.Type.GetType(listenerType.Type);
                    if (type == null) throw new DataConnectorConfigurationException(string.Format("Typ {0} použitý v konfiguraci datového konektoru pro posluchače událostí nebyl nalezen.", listenerType.Type));

                    // Activator.CreateInstance needs a public parameterless constructor; a type
                    // without one throws here, and the catch below wraps that exception.
                    o = Activator.CreateInstance(type);
                    if (!(o is T)) throw new DataConnectorConfigurationException(string.Format("Typ {0} použitý v konfiguraci datového konektoru pro posluchače událostí musí implementovat typ {1}.", type, typeof(T)));

                    listeners.Add((T)o);
                }
            }
            catch (Exception ex)
            {
                // The specific messages thrown above, such as an empty Type attribute or an
                // unknown type, reach callers only as InnerException of this exception.
                throw new DataConnectorConfigurationException("Z konfigurace datového konektoru se nepovedlo vytvořit některého z posluchačů událostí.", ex);
            }

            return listeners;
        }

        #endregion
    }
}
