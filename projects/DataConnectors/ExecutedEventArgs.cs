/*
 * Event argument types for an action run: a base carrying the action identifier and the exchange
 * entities involved, plus begin, completed and fail variants. ExecutedBeginEventArgs lets a
 * handler set CancelRequired, ExecutedCompletedEventArgs reports a completion flag and a state,
 * and ExecutedFailEventArgs carries a message and an exception. The identifier, completion flag,
 * message and exception have private setters, so they are fixed once constructed. ExchangeEntites
 * and State keep public setters and can still change.
 */
using System;
using System.Collections.Generic;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors
{
  /// <summary>
  /// 事件过程动作
  /// </summary>
  public class ExecutedEventArgs : EventArgs
  {
    private ActionsIdentifier _actionIdentifier;
    private IEnumerable<ExchangeEntity> _exchangeEntites;

    /// <summary>
    /// ExchangeEntites starts null here; of the derived types, only the completed and fail
    /// constructors assign it.
    /// </summary>
    public ExecutedEventArgs(ActionsIdentifier actionIdentifier)
    {
      ActionIdentifier = actionIdentifier;
    }

    /// <summary>
    /// 动作标识
    /// </summary>
    public ActionsIdentifier ActionIdentifier
    {
      get { return _actionIdentifier; }
      private set { _actionIdentifier = value; }
    }

    /// <summary>
    /// 传输实体，会引起多个传输实体进程
    /// </summary>
    public IEnumerable<ExchangeEntity> ExchangeEntites
    {
      get { return _exchangeEntites; }
      set { _exchangeEntites = value; }
    }
  }

  /// <summary>
  /// 开始事件
  /// </summary>
  public class ExecutedBeginEventArgs : ExecutedEventArgs
  {
    /// <summary>
    /// Defaults to false; setting it only has an effect if the code raising the event reads it back
    /// after the handlers return.
    /// </summary>
    private bool _cancelRequired;

    public ExecutedBeginEventArgs(ActionsIdentifier actionIdentifier) : base(actionIdentifier)
    {
    }

    /// <summary>
    /// 事件如果需要取消
    /// </summary>
    public bool CancelRequired
    {
      get { return _cancelRequired; }
      set { _cancelRequired = value; }
    }
  }

  /// <summary>
  /// 完成动作事件
  /// </summary>
  public class ExecutedCompletedEventArgs : ExecutedEventArgs
  {
    private bool _isExecuteCompleted;
    private States _state;

    /// <summary>
    /// The short form reports the action as not completed, with state States.Undefine.
    /// </summary>
    public ExecutedCompletedEventArgs(ActionsIdentifier actionIdentifier, IEnumerable<ExchangeEntity> exchangeEntites)
      : this(actionIdentifier, false, States.Undefine, exchangeEntites)
    {
    }

    /// <summary>
    /// Initialize
    /// </summary>
    /// <param name="actionIdentifier"></param>
    /// <param name="isExecuteCompleted"></param>
    /// <param name="state"></param>
    /// <param name="exchangeEntites"></param>
    public ExecutedCompletedEventArgs(ActionsIdentifier actionIdentifier, bool isExecuteCompleted, States state, IEnumerable<ExchangeEntity> exchangeEntites)
      : base(actionIdentifier)
    {
      IsExecuteCompleted = isExecuteCompleted;
      State = state;
      ExchangeEntites = exchangeEntites;
    }

    /// <summary>
    /// 是否初始化完成
    /// </summary>
    public bool IsExecuteCompleted
    {
      get { return _isExecuteCompleted; }
      private set { _isExecuteCompleted = value; }
    }

    /// <summary>
    /// 动作执行情况（如果执行动作与初始化为一个进程，此为执行动作完成时的状态）
    /// </summary>
    public States State
    {
      get { return _state; }
      set { _state = value; }
    }
  }

  /// <summary>
  /// 运行动作失败
  /// </summary>
  public class ExecutedFailEventArgs : ExecutedEventArgs
  {
    private Exception _exception;
    private string _message;

    /// <summary>
    /// 创建一个运行动作失败事件的实例[Initialize]
    /// </summary>
    /// <param name="actionIdentifier"></param>
    /// <param name="message"></param>
    /// <param name="exception"></param>
    /// <param name="exchangeEntites"></param>
    public ExecutedFailEventArgs(ActionsIdentifier actionIdentifier, string message, Exception exception, IEnumerable<ExchangeEntity> exchangeEntites)
      : base(actionIdentifier)
    {
      // Message is stored apart from Exception, so it need not match Exception.Message, and either
      // may be null.
      Message = message;
      Exception = exception;
      ExchangeEntites = exchangeEntites;
    }

    /// <summary>
    /// 获取或设置异常信息
    /// </summary>
    public Exception Exception
    {
      get { return _exception; }
      private set { _exception = value; }
    }

    /// <summary>
    /// 获取或设置提示信息
    /// </summary>
    public string Message
    {
      get { return _message; }
      private set { _message = value; }
    }
  }
}
