using System;

namespace Quaretix.ValleTra.DataConnectors.DataTransformLayer
{
  /// <summary>
  /// MarkTransformEvents parameters:
  /// BeginTransform, TransformCompleted and TransformFail
  /// </summary>
  public class TransformEventArgs : EventArgs
  {

    #region SourceDataFile
    private string
     _sourceDataFile;
    /// <summary>
    /// Source file path
    /// </summary>
    public string
      SourceDataFile
    {
      set { _sourceDataFile = value; }
      get { return _sourceDataFile; }
    }
    #endregion

    #region StyleSheetFile
    private string
     _styleSheetFile;
    /// <summary>
    /// Transform stylesheet file path.
    /// </summary>
    public string
      StyleSheetFile
    {
      set { _styleSheetFile = value; }
      get { return _styleSheetFile; }
    }
    #endregion

    #region StyleSheet
    string
     _styleSheet;
    /// <summary>
    /// Transform stylesheet file.
    /// </summary>
    public string
      StyleSheet
    {
      set { _styleSheet = value; }
      get { return _styleSheet; }
    }
    #endregion

    #region TargetDataFile
    private string
     _targetDataFile;
    /// <summary>
    /// Destination file path.
    /// </summary>
    public string
      TargetDataFile
    {
      set { _targetDataFile = value; }
      get { return _targetDataFile; }
    }
    #endregion

    #region JustCopy
    private bool
     _justCopy;
    /// <summary>
    /// Value to determine if the transform stylesheet file should be used.
    /// </summary>
    public bool
      JustCopy
    {
      set { _justCopy = value; }
      get { return _justCopy; }
    }
    #endregion

    #region DiscardTargetDataFile
    private bool _discardTargetDataFile;
    /// <summary>
    /// Value to indicate of the TargetDataFile should be processed.
    /// </summary>
    public bool
      DiscardTargetDataFile
    {
      set { _discardTargetDataFile = value; }
      get { return _discardTargetDataFile; }
    }
    #endregion

    public TransformEventArgs()
    {
    }

    /// <summary>
    /// Leaves JustCopy false, so the stylesheet is meant to be applied.
    /// </summary>
    public TransformEventArgs(string sourceDataFile, string styleSheetFile, string targetDataFile)
    {
      SourceDataFile = sourceDataFile;
      StyleSheetFile = styleSheetFile;
      TargetDataFile = targetDataFile;
    }

    /// <summary>
    /// Defaults JustCopy to false, the same as passing false to the three-argument constructor.
    /// </summary>
    public TransformEventArgs(string sourceDataFile, string targetDataFile)
      : this(sourceDataFile, targetDataFile, false)
    {
    }

    /// <summary>
    /// No stylesheet path is set here; with JustCopy true the source is meant to be copied as it
    /// is.
    /// </summary>
    public TransformEventArgs(string sourceDataFile, string targetDataFile, bool justCopy)
    {
      SourceDataFile = sourceDataFile;
      TargetDataFile = targetDataFile;
      JustCopy = justCopy;
    }
  }
}
