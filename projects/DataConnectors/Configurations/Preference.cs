/*
 * Describes one named setting, serialized as XML attributes, whose Value falls back to
 * DefaultValue when no value of its own was set.
 */
using System.Xml.Serialization;
using System.Xml;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
  /// <summary>
  /// Define preference
  /// </summary>
  public class Preference
  {
    public Preference()
    {
      // Starts empty so Value returns an empty string, not null, for a preference with nothing
      // set.
      DefaultValue = string.Empty;
    }

    public Preference(string name)
      : this()
    {
      Name = name;
    }

    #region Name
    private string
     _name;
    /// <summary>
    /// preference name
    /// </summary>
    [XmlAttribute]
    public string
      Name
    {
      set { _name = value; }
      get { return _name; }
    }
    #endregion

    #region DefaultValue
    private string
     _defaultValue;
    /// <summary>
    /// preference default value
    /// </summary>
    [XmlAttribute]
    public string
      DefaultValue
    {
      set { _defaultValue = value; }
      get { return _defaultValue; }
    }
    #endregion

    #region Value
    private string _value;
    /// <summary>
    /// preference value
    /// </summary>
    [XmlAttribute]
    public string Value
    {
      set { _value = value; }
      // Null and empty both count as unset: after Value = "" with DefaultValue "5", reads return
      // "5".
      get { return string.IsNullOrEmpty(_value) ? DefaultValue : _value; }
    }
    #endregion
  }
}
