using System;
using System.IO;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// Writes exceptions and events of the designer to its log (Designer.log in the log folder of
    /// DesignerPaths; events before any infrastructure is known go to the temporary folder).
    /// </summary>
    public class ProtocolSender
    {
        private static readonly ProtocolSender instance = new ProtocolSender();
        /// <summary>
        /// Until a call brings an infrastructure with a log folder, entries are appended to
        /// Designer.log in the temporary folder.
        /// </summary>
        private string logFile = Path.Combine(Path.GetTempPath(), "Designer.log");

        public static ProtocolSender Instance
        {
            get { return instance; }
        }

        public void LogException(Exception exception)
        {
            LogException(exception, null, null);
        }

        public void LogException(Exception exception, DesignerInfrastructure infrastructure)
        {
            LogException(exception, infrastructure, null);
        }

        public void LogException(Exception exception, DesignerInfrastructure infrastructure, string message)
        {
            // Once an infrastructure with a non-empty Log is passed, the path switches and stays
            // there for all later entries, LogEvent included. A null infrastructure, or one
            // without paths, keeps the current file.
            if (infrastructure != null && infrastructure.DesignerPaths != null && !string.IsNullOrEmpty(infrastructure.DesignerPaths.Log))
                logFile = Path.Combine(infrastructure.DesignerPaths.Log, "Designer.log");
            Write((message == null ? string.Empty : message + Environment.NewLine) + exception);
        }

        public void Logger(Exception exception, DesignerInfrastructure infrastructure, string message)
        {
            LogException(exception, infrastructure, message);
        }

        public void Logger(Exception exception, DesignerInfrastructure infrastructure)
        {
            LogException(exception, infrastructure, null);
        }

        public void LogEvent(string message)
        {
            Write(message);
        }

        private void Write(string text)
        {
            // The lock serialises appends from several threads into the one file. The folder is
            // created on each write in case it is missing. Any IO error propagates to the caller.
            lock (this)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(logFile));
                // One timestamped line starts each entry. The text may itself span several lines,
                // such as a message followed by an exception with its stack trace.
                File.AppendAllText(logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, text, Environment.NewLine));
            }
        }
    }
}
