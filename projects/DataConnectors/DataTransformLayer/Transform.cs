using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Exceptions;

namespace Quaretix.ValleTra.DataConnectors.DataTransformLayer
{
  /// <summary>
  /// Transform配置（配置一个数据来源文件的一种或多种转换方式（Route））
  /// </summary>
  public class Transform : Transfer
  {

    /// <summary>
    /// Starts with no routes; a source with no routes yields no output.
    /// </summary>
    public Transform()
    {
      Routes = new List<Route>();
    }

    public Transform(string sourceDataFile) : this()
    {
      SourceDataFile = sourceDataFile;
    }

    #region IsEnable
    private bool
     _isEnable;
    /// <summary>
    /// Is enable thes transfe?
    /// </summary>
    [XmlAttribute]
    public bool
      IsEnable
    {
      set { _isEnable = value; }
      get { return _isEnable; }
    }
    #endregion

    #region SourceDataFile
    private string
     _sourceDataFile;
    /// <summary>
    /// Source file path.
    /// </summary>
    [XmlAttribute]
    public string
      SourceDataFile
    {
      set { _sourceDataFile = value; }
      get { return _sourceDataFile; }
    }
    #endregion

    #region Rontes
    private List<Route> _routes;
    /// <summary>
    /// 装配
    /// </summary>
    [XmlArray]
    public List<Route>
      Routes
    {
      set { _routes = value; }
      get { return _routes; }
    }
    #endregion

    #region DeleteSourceDataFile
    private bool
     _deleteSourceDataFile;
    /// <summary>
    /// Determines the SourceDataFile should be deleted after the data transform process.
    /// </summary>
    [XmlAttribute]
    public bool
      DeleteSourceDataFile
    {
      set { _deleteSourceDataFile = value; }
      get { return _deleteSourceDataFile; }
    }
    #endregion

    #region CopySourceDataFile
    private bool
     _copySourceDataFile;
    /// <summary>
    /// Determines the SourceDataFile should be preserved (by copy) in the specified location during the transformation process.
    /// </summary>
    [XmlAttribute]
    public bool
      CopySourceDataFile
    {
      set { _copySourceDataFile = value; }
      get { return _copySourceDataFile; }
    }
    #endregion

    /// <summary>
    /// Get Route by ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Route GetRouteByID(string id)
    {
      // Route IDs compare case-sensitively; routes without an ID are never returned.
      if (string.IsNullOrEmpty(id))
      {
        throw new ArgumentNullException("id");
      }
      Route result = null;
      foreach (Route route in Routes)
      {
        if (route.ID == id)
        {
          // A duplicated ID is treated as a configuration error rather than quietly picking one
          // route.
          if (result != null)
          {
            throw new DataConnectorConfigurationException(string.Format("Too many route objects with ID {0}.", id));
          }
          result = route;
        }
      }
      // Null when no route has this ID.
      return result;
    }
  }
}
