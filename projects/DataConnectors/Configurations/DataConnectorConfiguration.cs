using System.Collections.Generic;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
  /// <summary>
  /// Objekt pro konfiguraci odposlechu požadavků ze vzdáleného strany. Pokud není definován,
  /// nedojde k odposlechu příkazů ze vzdáleného strany.
  /// </summary>
  public class DataConnectorConfiguration
  {

    /// <summary>
    /// Starts with an empty list so callers can add listener types without a null check.
    /// </summary>
    public DataConnectorConfiguration()
    {
      ListenerTypes = new List<ListenerType>();
    }

    private List<ListenerType> _listenerTypes;

    public List<ListenerType> ListenerTypes
    {
      get { return _listenerTypes; }
      set { _listenerTypes = value; }
    }
  }
}
