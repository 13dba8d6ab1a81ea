using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
  /// <summary>
  /// One item's transfer outcome, keyed by shop ID, outside ID and relation table.
  /// </summary>
  public class TransferRecord
  {
    /// <summary>
    /// Both enums start as Undefine until a transfer result is recorded.
    /// </summary>
    public TransferRecord()
    {
      TransferState = States.Undefine;
      TransferMode = TransferMode.Undefine;
    }

    public TransferRecord(string valleTraID, string externalID, string table) : this()
    {
      ValleTraID = valleTraID;
      ExternalID = externalID;
      Table = table;
    }

    #region ValleTraID
    private string
     _valleTraID;
    /// <summary>
    /// Application ValleTra ID
    /// </summary>
    [XmlAttribute]
    public string
      ValleTraID
    {
      set { _valleTraID = value; }
      get { return _valleTraID; }
    }
    #endregion

    #region ExternalID
    private string
     _externalID;
    /// <summary>
    /// External system ID
    /// </summary>
    [XmlAttribute]
    public string
      ExternalID
    {
      set { _externalID = value; }
      get { return _externalID; }
    }
    #endregion

    #region Table
    private string
     _table;
    /// <summary>
    /// Relation table name
    /// </summary>
    [XmlAttribute]
    public string
      Table
    {
      set { _table = value; }
      get { return _table; }
    }
    #endregion

    #region Name
    private string
     _name;
    /// <summary>
    /// Field value to determine the item
    /// </summary>
    [XmlAttribute]
    public string
      Name
    {
      set { _name = value; }
      get { return _name; }
    }
    #endregion

    #region TransferState
    /// <summary>
    /// Serialized as an attribute holding the enum member name.
    /// </summary>
    private States
     _transferState;
    /// <summary>
    /// The state of the transfer
    /// </summary>
    [XmlAttribute]
    public States
      TransferState
    {
      set { _transferState = value; }
      get { return _transferState; }
    }
    #endregion

    #region TransferMode
    private TransferMode
     _transferMode;
    /// <summary>
    /// Transfer mode
    /// </summary>
    [XmlAttribute]
    public TransferMode
      TransferMode
    {
      set { _transferMode = value; }
      get { return _transferMode; }
    }
    #endregion

    #region Message
    /// <summary>
    /// Stays null unless a message is passed in, normally only when the transfer fails.
    /// </summary>
    private string
     _message;
    /// <summary>
    /// If the transfer fails, this field contains more information about the error
    /// </summary>
    [XmlAttribute]
    public string
      Message
    {
      set { _message = value; }
      get { return _message; }
    }
    #endregion
  }
}
