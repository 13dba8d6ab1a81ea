using System;
using System.Collections.Generic;
using System.Xml;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// How an action or a whole exchange ended; the numbers are what the result page shows.
    /// </summary>
    public enum EnumFinishState
    {
        UNDEFINED = 0,
        SUCCESS = 1,
        WITHERRORS = 2,
        CANCELLED = 3,
        ABORT = 4,
        BROKEN_LICENCE = 5,
        SKIPPED = 6,
        Success = SUCCESS
    }

    /// <summary>
    /// The steps of the transfer actions, named on their progress rows.
    /// </summary>
    public enum EnumAction { REMOTEPACKING, DOWNLOAD, UNPACKING, TESTWWW, TESTFTP }

    /// <summary>
    /// 0: from the shop's server, 1: to it, 2: both ways.
    /// </summary>
    public enum EnumExchangeDirect { DOWNLOAD, UPLOAD, BOTH }

    public class EEXchangeModeNotSupported : Exception
    {
        public EEXchangeModeNotSupported() : base("The exchange mode is not supported.") { }
    }

    /// <summary>
    /// A step of an action: started (Name, Count), moved on (Position, Name the item) or finished
    /// (State); a handler sets Cancel to stop the action.
    /// </summary>
    public class ExchangeProgressEventArgs : EventArgs
    {
        public Guid SubAction;
        public string Name;
        public long Position;
        public long Count;
        public EnumFinishState State;
        public bool Cancel;
    }

    /// <summary>
    /// An action of a data exchange, run by Execute: Load counts its steps, ProcessAction does the
    /// work and reports each step (sub-action) through Progressed.
    /// </summary>
    public abstract class BaseExchangeAction
    {
        protected int _Count;
        protected bool _Cancel;
        protected int _Cursor = -1;
        protected Guid _CurrentGuid;
        private List<string> _Notes = new List<string>();
        private Exception _Error;

        public event EventHandler<ExchangeProgressEventArgs> Progressed;

        protected BaseExchangeAction()
        {
        }

        /// <summary>
        /// Set to stop the action at its next step.
        /// </summary>
        public bool Cancel
        {
            get { return _Cancel; }
            set { _Cancel = value; }
        }

        public List<string> Notes
        {
            get { return _Notes; }
        }

        /// <summary>
        /// The number of steps, known after Load.
        /// </summary>
        public int Count
        {
            get { return _Count; }
        }

        /// <summary>
        /// Why the last Execute ended with ABORT.
        /// </summary>
        public Exception Error
        {
            get { return _Error; }
        }

        /// <summary>
        /// Runs the action; an exception ends it with ABORT and is kept in Error.
        /// </summary>
        public EnumFinishState Execute()
        {
            _Error = null;
            try
            {
                Load();
                return ProcessAction();
            }
            catch (Exception e)
            {
                _Error = e;
                return EnumFinishState.ABORT;
            }
        }

        protected virtual void Load()
        {
            _Cursor = -1;
        }

        protected abstract EnumFinishState ProcessAction();

        protected virtual void Next(string ActionName, long Count, out bool Cancel, EnumFinishState PreviousState)
        {
            _Cursor++;
            RunNext(ActionName, Count, out Cancel, PreviousState);
        }

        /// <summary>
        /// Finishes the running step with PreviousState (unless UNDEFINED) and starts the next one.
        /// </summary>
        protected void RunNext(string ActionName, long Count, out bool Cancel, EnumFinishState PreviousState)
        {
            if (PreviousState != EnumFinishState.UNDEFINED && _CurrentGuid != Guid.Empty)
                RunFinishSubAction(PreviousState);
            _CurrentGuid = Guid.NewGuid();
            Cancel = Raise(new ExchangeProgressEventArgs { SubAction = _CurrentGuid, Name = ActionName, Count = Count });
        }

        protected void Progress(long Position, string Name, out bool Cancel)
        {
            Cancel = Raise(new ExchangeProgressEventArgs { SubAction = _CurrentGuid, Name = Name, Position = Position });
        }

        protected void RunFinishSubAction(EnumFinishState State)
        {
            Raise(new ExchangeProgressEventArgs { SubAction = _CurrentGuid, State = State });
            _CurrentGuid = Guid.Empty;
        }

        private bool Raise(ExchangeProgressEventArgs e)
        {
            if (Progressed != null)
                Progressed(this, e);
            _Cancel |= e.Cancel;
            return _Cancel;
        }
    }

    /// <summary>
    /// The exchange config an action works by: its child nodes name the exchanged objects.
    /// </summary>
    public class ExchangeConfig
    {
        private XmlNode _Configuration;

        public ExchangeConfig(XmlNode Configuration)
        {
            _Configuration = Configuration;
        }

        public XmlNode Configuration
        {
            get { return _Configuration; }
        }
    }

    /// <summary>
    /// The objects an export writes, one row per node of the exchange config, each its own progress row.
    /// </summary>
    public class MainExchanger
    {
        public class ObjectTable
        {
            public string ConfigName;
            public string Description;
            public string DescriptionID;
            public long MaxCount;
            public Guid guid = Guid.NewGuid();

            public ObjectTable(string ConfigName)
            {
                this.ConfigName = ConfigName;
            }
        }
    }

    /// <summary>
    /// A check that the shop's data allow the exchange (IsEnable: whether it is made).
    /// </summary>
    public interface IDataChecker
    {
        string Name { get; set; }
        bool IsEnable { get; set; }
        string FailedReason { get; }
        bool CheckData(bool isContextCheck);
        void MarkLocalDataAsCheck();
    }
}
