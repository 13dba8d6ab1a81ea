/*
 * Uses an external program as the data provider. The binding parameters and each entity's exchange
 * query are joined into one command line, and the program at the binding address is started and
 * polled until it exits or its timeout passes. Select and Update each run the program and then the
 * matching result analysis. They report the outcome through Completed events carrying the state,
 * or through Failed events carrying the exception. The helpers build source and target data file
 * paths from the channel locations and test files for presence or absence, either once or by
 * polling until a deadline.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quaretix.ValleTra.DataConnectors.Configurations;

using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.Log;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// Represents a data provider that executes another application.
    /// </summary>
    public class ProcessDataProvider : DataProvider
    {
        #region public enumerator

        /// <summary>
        /// Method for checking the existence of files.
        /// </summary>
        public enum CheckFilesMethod
        {
            Exists,
            NotExists,
            /// <summary>
            /// Read and Exist share the value of Exists, and Write shares the value of NotExists,
            /// so the checks in CheckFiles treat each alias exactly like its target.
            /// </summary>
            Read = Exists, Exist = Exists, Write = NotExists
        }

        #endregion


        #region constructors

        protected ProcessDataProvider(Configuration configuration, IRelationDatabase relationDatabase) : base(configuration, relationDatabase) { }

        #endregion


        #region protected methods

        /// <summary>
        /// Start the extenal process (on this moment).
        /// </summary>
        /// <param name="fileName">The external application.</param>
        /// <param name="arguments">The parameters of external application.</param>
        /// <param name="timeout">The timeout of operation in seconds.</param>
        protected void CallApplication(string fileName, string arguments, int timeout)
        {
            // This check runs before anything is started or logged, so a missing program file
            // fails with InaccessibleAddressException and no process is created.
            if (!File.Exists(fileName)) throw new InaccessibleAddressException(string.Format(ExceptionsMessages.InaccessibleAddressException, fileName));
            // The logged text is the file name followed directly by the arguments, with nothing
            // inserted between them.
            LogManager.DataProviderMessage(MessageType.Info, string.Format("{0}{1}", fileName, arguments));
            Process p = null;

            try
            {
                p = Process.Start(fileName, arguments);
                // The deadline starts after the process is launched. With a timeout of 30, a
                // process still running 30 seconds later fails on the next pass; because each pass
                // waits up to one second, the failure comes at most about a second late.
                DateTime expire = DateTime.Now.AddSeconds(timeout);

                do
                {
                    // The first pass runs before any waiting. The exit code is logged only if the
                    // process had already exited when a pass began; an exit during the one-second
                    // wait ends the loop without that log entry. The exit code is never treated as
                    // an error.
                    if (!p.HasExited)
                    {
                        if (expire < DateTime.Now) throw new MethodTimeoutException(ExceptionsMessages.MethodTimeoutException);
                    }
                    else
                    {
                        LogManager.DataProviderMessage(MessageType.Info, string.Format("Process finished with exit code {0}", p.ExitCode));
                    }
                }
                while (!p.WaitForExit(1000));
            }
            finally
            {
                // Close releases the Process object's resources but does not end the program, so
                // after a timeout the external program may still be running.
                if (p != null) p.Close();
            }

        }

        /// <summary>
        /// Start the extenal process (on this moment).
        /// </summary>
        /// <param name="binding">The <see cref="Binding" /> of provider.</param>
        /// <param name="entites">The collection of <see cref="ExchangeEntity" /> for export.</param>
        protected void CallApplication(Binding binding, IEnumerable<ExchangeEntity> entites)
        {
            // The command line is the base parameter string followed by each entity's query
            // string, in entity order, with no separators added here. Entities without an Exchange
            // contribute nothing.
            StringBuilder sb = new StringBuilder(BuildBaseAppParamsString(binding.Parameters));

            foreach (ExchangeEntity item in entites)
            {
                if (item.Exchange == null) continue;

                sb.Append(ParseQueryString(item.Mode, item.Exchange.Query, item.Exchange.Parameters));
            }

            this.CallApplication(binding.Address, sb.ToString(), binding.Timeout);
        }

        /// <summary>
        /// Creating full query string (for process data provider) for <see cref="InternalService" />.
        /// </summary>
        /// <param name="parameters">The parameters collection of <see cref="InternalService" />.</param>
        /// <returns>The query string for <see cref="InternalService" /></returns>
        protected virtual string BuildBaseAppParamsString(IEnumerable<Parameter> parameters)
        {
            StringBuilder sb = new StringBuilder();

            foreach (Parameter item in parameters)
            {
                // Item.Format is a composite format in which {0} is the name and {1} is the value.
                // For example, " /{0}:{1}" with name "db" and value "x" appends " /db:x". A
                // placeholder index above 1 throws FormatException.
                sb.Append(string.Format(item.Format, item.Name, item.Value));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Check existence of files.
        /// </summary>
        /// <param name="method">The <see cref="CheckFilesMethod" /> enumerator.</param>
        /// <param name="files">The collection of files for existence inspection.</param>
        /// <returns>TRUE : Method is satisfied for all input files. FALSE : Method is not satisfied for all input files.</returns>
        protected virtual bool CheckFiles(CheckFilesMethod method, IEnumerable<string> files)
        {
            // The loop stops at the first file that fails the method and returns false. An empty
            // collection returns true.
            foreach (string file in files)
            {
                if ((method == CheckFilesMethod.Exists && !File.Exists(file)) 
                    || (method == CheckFilesMethod.NotExists && File.Exists(file))) return false;
            }

            return true;
        }

        /// <summary>
        /// Blocks until every file satisfies the method, or throws MethodTimeoutException once the
        /// deadline passes. An empty collection returns at once, even with a timeout of zero.
        /// </summary>
        protected virtual void CheckFiles(CheckFilesMethod method, IEnumerable<string> files, int timeout)
        {
            DateTime expire = DateTime.Now.AddSeconds(timeout);
            List<string> lFiles = new List<string>(files);

            while (lFiles.Count > 0)
            {
                // The deadline is checked before each pass. Passes do not pause unless an
                // exception occurs, so the loop keeps polling the file system until it finishes or
                // times out.
                if (expire < DateTime.Now) throw new MethodTimeoutException(ExceptionsMessages.MethodTimeoutException);

                try
                {
                    for (int i = 0; i < lFiles.Count; i++)
                    {
                        string file = lFiles[i];
                        if ((method == CheckFilesMethod.Exists && System.IO.File.Exists(file))
                            || (method == CheckFilesMethod.NotExists && !System.IO.File.Exists(file)))
                    {
                            LogManager.DataProviderMessage(MessageType.Info, string.Format("CheckFiles : File {0} {1}.", file, method));
                        lFiles.RemoveAt(i);
                        i--;
                            // The pass ends after the first satisfied file. For files [a, b] that
                            // both exist under Exists, pass one removes a, pass two removes b, and
                            // the loop ends.
                            break;
                        }
                    }
                }
                catch
                {
                    // Any exception during a pass is swallowed; the loop pauses 100 ms and then
                    // retries the remaining files.
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// One path is produced for each route of each transform of each entity, in that order,
        /// with duplicates kept. Path.Combine returns a rooted TargetDataFile unchanged.
        /// </summary>
        protected virtual IEnumerable<string> GetTargetDataFiles(Channel channel, IEnumerable<ExchangeEntity> entites)
        {
            List<string> files = new List<string>();

            foreach (ExchangeEntity exis in entites)
            {
                foreach (DataTransformLayer.Transform t in exis.Transfers)
                {
                    foreach (Route r in t.Routes)
                    {
                        files.Add(Path.Combine(channel.Locations.TargetDataLocation, r.TargetDataFile));
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// One path is produced for each transform, not each route, so a transform with several
        /// routes still contributes a single source file.
        /// </summary>
        protected virtual IEnumerable<string> GetSourceDataFiles(Channel channel, IEnumerable<ExchangeEntity> entites)
        {
            List<string> files = new List<string>();

            foreach (ExchangeEntity exis in entites)
            {
                foreach (DataTransformLayer.Transform t in exis.Transfers)
                {
                    files.Add(Path.Combine(channel.Locations.SourceDataLocation, t.SourceDataFile));
                }
            }

            return files;
        }

        #endregion


        #region pubic methods

        /// <summary>
        /// A failure in running the program or in analysing the result raises only SelectFailed and
        /// is not rethrown. SelectCompleted is raised outside the try, so an exception from one of
        /// its handlers reaches the caller.
        /// </summary>
        public override void Select(Channel channel)
        {
            // Uknow stays the state when the call fails; then only the Failed event fires.
            States states = States.Uknow;
            
            try
            {
                this.CallApplication(channel.Binding, channel.Entites);
                states = this.AnalyzeSelectResult(channel);
            }
            catch (Exception ex)
            {
                OnSelectFailed(new EventArgs<Exception>(ex));
                return;
            }

            OnSelectCompleted(new EventArgs<States>(states));
        }

        /// <summary>
        /// Follows the same flow as Select, using the update analysis and the Update events. The
        /// state stays Uknow when the call fails.
        /// </summary>
        public override void Update(Channel channel)
        {
            States states = States.Uknow;
            
            try
            {
                this.CallApplication(channel.Binding, channel.Entites);
                states = this.AnalyzeUpdateResult(channel);
            }
            catch (Exception ex)
            {
                OnUpdateFailed(new EventArgs<Exception>(ex));
                return;
            }

            OnUpdateCompleted(new EventArgs<States>(states));
        }
        
        #endregion
    }
}
