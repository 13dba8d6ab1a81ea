using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.DataTransformLayer
{
  /// <summary>
  /// One XSLT route from a transform's source to a target file; every field serializes as an XML
  /// attribute except Stylesheet.
  /// </summary>
  public class Route
  {
    public Route()
    {
    }

    /// <summary>
    /// Leaves StylesheetFile null, so the route has only a target until a stylesheet is set.
    /// </summary>
    public Route(string targetDataFile)
    {
      TargetDataFile = targetDataFile;
    }

    /// <summary>
    /// Chains to the target constructor first, so both paths are set before the body runs.
    /// </summary>
    public Route(string stylesheetFile,string targetDataFile) : this(targetDataFile)
    {
      StylesheetFile = stylesheetFile;
    }

    #region ID
    private string
     _id;
    /// <summary>
    /// Route ID
    /// </summary>
    [XmlAttribute]
    public string
      ID
    {
      set { _id = value; }
      get{return _id; }
    }
    #endregion

    #region IsEnable
    private bool
     _isEnable;
    /// <summary>
    /// Is enable thes route?
    /// </summary>
    [XmlAttribute]
    public bool
      IsEnable
    {
      set { _isEnable = value; }
      get { return _isEnable; }
    }
    #endregion

    #region JustCopy
    private bool
     _justCopy;
    /// <summary>
    /// Value to determine if the transform stylesheet file should be used.
    /// </summary>
    [XmlAttribute]
    public bool
      JustCopy
    {
      set { _justCopy = value; }
      get { return _justCopy; }
    }
    #endregion

    #region DiscardTargetDataFile
    /// <summary>
    /// This flag can also be set from a stylesheet through
    /// BaseXslExtension.SetDiscardTargetDataFile during the transform.
    /// </summary>
    private bool _discardTargetDataFile;
    /// <summary>
    /// Value to indicate of the TargetDataFile should be processed.
    /// </summary>
    [XmlAttribute]
    public bool
      DiscardTargetDataFile
    {
      set { _discardTargetDataFile = value; }
      get { return _discardTargetDataFile; }
    }
    #endregion

    #region AutoCreateTransferTable
    private bool _autoCreateTransferTable;
    /// <summary> 
    /// Value to indicate of the transform process container destination tables. 
    /// </summary>
    [XmlAttribute]
    public bool
      AutoCreateTransferTable
    {
      set { _autoCreateTransferTable = value; }
      get { return _autoCreateTransferTable; }
    }
    #endregion

    #region Stylesheet
    private string
     _stylesheetFile;
    /// <summary>
    /// Transform stylesheet file path.
    /// </summary>
    [XmlAttribute]
    public string
      StylesheetFile
    {
      set { _stylesheetFile = value; }
      get { return _stylesheetFile; }
    }
    #endregion

    #region Stylesheet
    /// <summary>
    /// Serialized as an element rather than an attribute, so the stylesheet text can span many
    /// lines.
    /// </summary>
    private string
     _stylesheet;
    /// <summary>
    /// Transform stylesheet file.
    /// </summary>
    [XmlElement()]
    public string
      Stylesheet
    {
      set { _stylesheet = value; }
      get { return _stylesheet; }
    }
    #endregion

    #region TargetDataFile
    private string
     _targetDataFile;
    /// <summary>
    /// Destination file path.
    /// </summary>
    [XmlAttribute]
    public string
      TargetDataFile
    {
      set { _targetDataFile = value; }
      get { return _targetDataFile; }
    }
    #endregion

    #region TargetEncoding
    private string
     _targetEncoding;
    /// <summary>
    /// Destination file encoding.
    /// </summary>
    [XmlAttribute]
    public string
      TargetEncoding
    {
      set { _targetEncoding = value; }
      get { return _targetEncoding; }
    }
    #endregion

    #region DefaultRelationTable
    private string
     _defaultRelationTable;
    /// <summary>
    /// Default relation table.
    /// </summary>
    [XmlAttribute]
    public string
      DefaultRelationTable
    {
      set { _defaultRelationTable = value; }
      get { return _defaultRelationTable; }
    }
    #endregion
  }
}
