/*
 * Carries data for logging calls: the final transfer state, the action performed, and the log
 * folder and protocol file paths. All four are plain settable properties with no checks.
 */
using System;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.DataConnectors.Log
{
  /// <summary>
  /// 记录事件参数,用于Log接口的方法
  /// </summary>
  public class LogManagerEventArgs : EventArgs
  {

    #region CompleteState
    /// <summary>
    /// Nullable, so it stays null until a completion state is assigned; the cast in the getter
    /// changes nothing.
    /// </summary>
    private States? completeState;
    /// <summary>
    /// Complete transmission state;
    /// </summary>
    public States? CompleteState
    {
      set { completeState = value; }
      get { return (States?)completeState; }
    }
    #endregion

    #region Action
    private Action
     _action;
    /// <summary>
    /// Operation performed
    /// </summary>
    public Action
      Action
    {
      set { _action = value; }
      get { return _action; }
    }
    #endregion

    #region LogFolder
    private string
     _logFolder;
    /// <summary>
    /// Log Folder Path
    /// </summary>
    public string
      LogFolder
    {
      set { _logFolder = value; }
      get { return _logFolder; }
    }
    #endregion

    #region LogProtocolPath
    /// <summary>
    /// LogProtocolPath is kept independently of LogFolder; nothing here combines the two paths or
    /// checks that either exists.
    /// </summary>
    private string
     _logProtocolPath;
    /// <summary>
    /// Log path file
    /// </summary>
    public string
      LogProtocolPath
    {
      set { _logProtocolPath = value; }
      get { return _logProtocolPath; }
    }
    #endregion
  }
}
