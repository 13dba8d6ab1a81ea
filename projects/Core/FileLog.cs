/*
 * Buffers log lines in memory and appends them to a text file, rotating the file to a ".old" copy
 * once it reaches a size limit. Each write takes a shared lock, passes a priority check against a
 * precalculated threshold, and is timestamped into a queue. The first queued line starts a
 * one-shot timer, and the queue is written out when that timer fires, when it grows past a line
 * limit, or on an explicit flush or dispose. Subscribers learn the effective threshold, which
 * becomes NONE while the log is disabled or disposed.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.IO;
namespace Quaretix.ValleTra.Misc.FileLog {
    public class FileLog : IDisposable {
        public delegate void LoggingPriorityChangeDelegate(LoggingPriority NewLoggingPriority);
        /// <summary>
        /// A new subscriber is called at once, inside the lock, with the raw _MinPriority rather
        /// than the precalculated value that later notifications pass.
        /// </summary>
        public event LoggingPriorityChangeDelegate LoggingPriorityChanged {
            add {
                lock (CacheAndTimerLock) {
                    _LoggingPriorityChangedDelegates += value;
                    if (value != null)
                        value(_MinPriority);
                }
            }
            remove {
                lock (CacheAndTimerLock)
                    _LoggingPriorityChangedDelegates -= value;
            }
        }
        public FileLog(string FileName, int Interval, LoggingPriority MinPriority, int MaxFileSize)
            : this(FileName, Interval, MinPriority, MaxFileSize, null) { }
        private int _MaxCachedLines = 300;
        private object CacheAndTimerLock = new object();
        private bool _Disposed = false;
        /// <summary>
        /// Read unlocked by PriorityEnabledTest, and compared by both Write overloads. It is
        /// recomputed only in FireLoggingPriorityChanged.
        /// </summary>
        private LoggingPriority _PrecalculatedMinLoggingPriority = LoggingPriority.NORMAL;
        private bool _Enabled = true;
        /// <summary>
        /// A PriorityChanged callback passed here is invoked twice: once by the event's add
        /// accessor with MinPriority, then again by FireLoggingPriorityChanged with the
        /// precalculated value.
        /// </summary>
        public FileLog(string FileName, int Interval, LoggingPriority MinPriority, int MaxFileSize, LoggingPriorityChangeDelegate PriorityChanged) {
            this._FileName = FileName;
            this._Interval = Interval;
            this._MinPriority = MinPriority;
            this._FlushErrorCounter = 0;
            this._MaxFileSize = MaxFileSize;
            if (PriorityChanged != null)
                LoggingPriorityChanged += PriorityChanged;
            FireLoggingPriorityChanged();
        }
        /// <summary>
        /// Recomputes the effective threshold from _Enabled, _Disposed and _MinPriority, then
        /// notifies every subscriber while still holding the lock.
        /// </summary>
        private void FireLoggingPriorityChanged() {
            {
                lock (CacheAndTimerLock) {
                    {
                        if (_Enabled && !_Disposed)
                            _PrecalculatedMinLoggingPriority = _MinPriority;
                        else
                            _PrecalculatedMinLoggingPriority = LoggingPriority.NONE;

                        if (_LoggingPriorityChangedDelegates != null)
                            _LoggingPriorityChangedDelegates(_PrecalculatedMinLoggingPriority);
                    }
                }
            }
        }
        /// <summary>
        /// Dispose(false) still flushes the queue, so pending lines can reach the file during
        /// finalization. It skips dropping the cache and disposing the timer.
        /// </summary>
        ~FileLog() {
            Dispose(false);
        }
        private string _FileName;
        private int _Interval;
        public bool Enabled {
            get {
                lock (CacheAndTimerLock)
                    return _Enabled;
            }
            set {
                lock (CacheAndTimerLock) {
                    if (_Enabled != value) {
                        _Enabled = value;
                        FireLoggingPriorityChanged();
                    }
                }
            }
        }
        public int MaxCachedLines {
            get {
                lock (CacheAndTimerLock)
                    return _MaxCachedLines;
            }
            // Lowering the limit below the current queue length writes the queue out immediately.
            set {
                lock (CacheAndTimerLock) {
                    _MaxCachedLines = value;
                    if (Cache != null) {
                        if (Cache.Count > _MaxCachedLines) {
                            _Flush();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lets callers skip building expensive text. It takes no lock, so it may see a threshold
        /// that is being changed on another thread.
        /// </summary>
        public bool PriorityEnabledTest(LoggingPriority Priority) {
            return Priority >= _PrecalculatedMinLoggingPriority;
        }
        public void Write(string Text, LoggingPriority Priority) {
            lock (CacheAndTimerLock) {
                if (Priority >= _PrecalculatedMinLoggingPriority) {
                    this.ProtectedWrite(Text);
                }
            }
        }
        /// <summary>
        /// Message and stack trace are appended with no separator. At most 10 inner exceptions are
        /// followed, so a deeper chain is cut off.
        /// </summary>
        private string GetExceptionErrorString(Exception E) {
            if (E == null)
                return "No Exception to log.";

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append(E.Message);
            strBuilder.Append(E.StackTrace);
            //Append InnerException messages, up to 10 levels if current Exception has any
            Exception exInner = E.InnerException;
            for (int i = 0; exInner != null && i < 10; i++) {
                strBuilder.Append("\r\nInnerException=");
                strBuilder.Append(exInner.Message);
                strBuilder.Append(exInner.StackTrace);
                exInner = exInner.InnerException;
            }
            return strBuilder.ToString();
        }
        /// <summary>
        /// Flushes even if the priority check dropped the line. That flush does nothing when no
        /// lines are queued.
        /// </summary>
        public void Write(Exception E, LoggingPriority Priority) {
            this.Write(this.GetExceptionErrorString(E), Priority);
            this.Flush();
        }
        /// <summary>
        /// Ignores message priority: the line is queued unless the precalculated threshold, cast to
        /// int, equals int.MaxValue.
        /// </summary>
        public void Write(string Text) {
            lock (CacheAndTimerLock) {
                if ((int)_PrecalculatedMinLoggingPriority < int.MaxValue) {
                    this.ProtectedWrite(Text);
                }
            }
        }
        protected void ProtectedWrite(string Text) {
            if (Cache == null)
                Cache = new Queue<string>();
            // Null or empty text becomes a blank line without a timestamp.
            if (String.IsNullOrEmpty(Text))
                Cache.Enqueue("");
            else {
                DateTime dtDateTime = DateTime.Now;
                string strDateTime;
                strDateTime = dtDateTime.ToString("dd.MM.yyyy HH:mm:ss.fff");
                Cache.Enqueue(strDateTime + " - " + Text);
            }
            // The timer is one-shot (AutoReset false) and is set to null after a flush that
            // empties the queue. So a timer exists only while lines are pending, and the next
            // write starts a fresh interval.
            if (CacheFlushTimer == null) {
                CacheFlushTimer = new Timer();
                CacheFlushTimer.Interval = _Interval;
                CacheFlushTimer.AutoReset = false;
                CacheFlushTimer.Elapsed += new ElapsedEventHandler(CacheFlushTimer_Elapsed);
                CacheFlushTimer.Start();
            }
            // With the default limit of 300, the 301st pending line triggers an immediate flush
            // inside this call. The lock is re-entrant, so _Flush can take it again.
            if (Cache.Count > _MaxCachedLines) {
                _Flush();
            }
        }
        private void CacheFlushTimer_Elapsed(object sender, ElapsedEventArgs e) {
            _Flush();
        }
        public void Flush() {
            _Flush();
        }
        /// <summary>
        /// Runs on the timer's thread-pool thread, from writes, or from Flush and Dispose. The
        /// shared lock serializes all of these.
        /// </summary>
        private void _Flush() {
            lock (CacheAndTimerLock) {
                if (Cache != null) {
                    try {
                        FileInfo fFile;
                        fFile = new FileInfo(_FileName);
                        // A MaxFileSize of zero or less turns rotation off, so the file grows
                        // without limit.
                        if (_MaxFileSize > 0) {
                            if (fFile.Exists) {
                                if (fFile.Length >= _MaxFileSize) {
                                    string m;
                                    m = null;
                                    // If rotation fails, the error text is queued and then
                                    // appended to the same oversized file.
                                    if (!this.BackupFile(out m))
                                        Cache.Enqueue(m);
                                    // Recreated so that any cached Exists or Length state reflects
                                    // the file after rotation.
                                    fFile = new FileInfo(_FileName);
                                }
                            }
                        }
                        using (StreamWriter Out = fFile.AppendText()) {
                            while (Cache.Count > 0) {
                                Out.WriteLine(Cache.Dequeue());
                            }
                        }
                        _FlushErrorCounter = 0;
                    } catch (Exception e) {
                        _FlushErrorCounter++;
                        if (_FlushErrorCounter <= 5) {
                            Cache.Enqueue("EXCEPTION! " + e.Message + " v " + e.Source);
                        } else {
                            Cache.Clear();
                            Enabled = false;
                        }
                    }
                    // Clearing both fields marks the idle state that ProtectedWrite checks before
                    // creating a new queue and timer.
                    if (Cache.Count == 0) {
                        Cache = null;
                        CacheFlushTimer = null;
                    } else if (CacheFlushTimer != null) {
                        // A failed write is tried again after the interval.
                        CacheFlushTimer.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Rotation: an existing ".old" is moved to ".old.old", the current file becomes ".old",
        /// and then ".old.old" is deleted. After it succeeds, only one backup remains. Failures are
        /// reported through ErrorMessage instead of being thrown.
        /// </summary>
        protected bool BackupFile(out string ErrorMessage) {
            try {
                FileInfo fStandardFile;
                fStandardFile = new FileInfo(_FileName);
                if (fStandardFile.Exists) {
                    string strOldFile, strOld2File;
                    strOldFile = _FileName + ".old";
                    strOld2File = _FileName + ".old.old";
                    FileInfo fOld;
                    fOld = new FileInfo(strOldFile);
                    if (fOld.Exists) {
                        {
                            FileInfo fOld2;
                            fOld2 = new FileInfo(strOld2File);
                            if (fOld2.Exists)
                                fOld2.Delete();
                            fOld.MoveTo(strOld2File);
                        }
                    }
                    fStandardFile.MoveTo(strOldFile);
                    {
                        FileInfo fOld2;
                        fOld2 = new FileInfo(strOld2File);
                        if (fOld2.Exists)
                            fOld2.Delete();
                    }
                }
            } catch (Exception e) {
                ErrorMessage = e.Message + e.StackTrace;
                return false;
            }
            ErrorMessage = null;
            return true;
        }
        public String FileName {
            get {
                lock (CacheAndTimerLock) {
                    return _FileName;
                }
            }
        }
        public LoggingPriority MinPriority {
            get {
                lock (CacheAndTimerLock) {
                    return _MinPriority;
                }
            }
            set {
                lock (CacheAndTimerLock) {
                    if (_MinPriority != value) {
                        _MinPriority = value;
                        FireLoggingPriorityChanged();
                    }
                }
            }
        }
        private Queue<string> Cache;
        private Timer CacheFlushTimer;
        private int _FlushErrorCounter;
        private LoggingPriority _MinPriority;
        private int _MaxFileSize;
        private LoggingPriorityChangeDelegate _LoggingPriorityChangedDelegates;
        /// <summary>
        /// Guarded by _Disposed, so repeated calls do nothing. Pending lines are flushed first.
        /// Setting _Disposed and firing the change sends the NONE threshold to subscribers.
        /// </summary>
        public void Dispose(bool disposing) {
            lock (CacheAndTimerLock) {
                if (!_Disposed) {
                    _Flush();
                    // Only an explicit dispose releases the timer. The finalizer path leaves
                    // managed objects alone.
                    if (disposing) {
                        this.Cache = null;
                        if (CacheFlushTimer != null) {
                            CacheFlushTimer.Dispose();
                            CacheFlushTimer = null;
                        }
                    }
                    _Disposed = true;
                    FireLoggingPriorityChanged();
                }
            }
        }
        /// <summary>
        /// Reachable only through an IDisposable reference. Code holding a FileLog must call
        /// Dispose(true) directly.
        /// </summary>
        void IDisposable.Dispose() {
            Dispose(true);
        }
    }
}
