/*
 * Runs the external application as a batch process in both directions of exchange. Select clears
 * the working locations, writes the INI file from the binding metadata, renders one XSLT request
 * per entity parameter, launches the application and checks its login log; it then requires every
 * expected source data file to exist. Update launches only when something was exported, then reads
 * each route's response file to set record states and store new ID relations, and clears the
 * working locations afterwards. Errors reach callers through the Failed events, not as exceptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System;


using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Log;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.Utils;
using Quaretix.ValleTra.PohodaConnectors.Utils;

namespace Quaretix.ValleTra.PohodaConnectors
{
    public class PohodaDataProvider : ProcessDataProvider
    {
        public PohodaDataProvider(Configuration configuration, IRelationDatabase relationDatabase) : base(configuration, relationDatabase)
		{}

		public override void Select(Channel channel)
        {
            try
            {
                #region Data Location

                // The locations are cleared before anything is generated, so the existence check
                // further down looks at what this run produced.
                channel.Locations.TemplateLocation.Clear();
                channel.Locations.SourceDataLocation.Clear();
                channel.Locations.TargetDataLocation.Clear();
				channel.Locations.RequestLocation.Clear();

                #endregion

                // The order matters: the INI and request files are written before CallApplication,
                // and the login log and data files are inspected only after it returns.
                GenerateIniFile(channel);

                GenerateRequests(channel.Locations.RequestLocation, channel.Entites);

                CallApplication(channel.Binding, channel.Entites);

                AnalyzeLogin(channel);

                // Only existence is checked. A login failure has already thrown in AnalyzeLogin,
                // so missing files here mean the application ran but produced no data.
                if (!CheckFiles(CheckFilesMethod.Exist, GetSourceDataFiles(channel, channel.Entites)))
                    throw new DataProviderException("Aplikace Pohoda nevygenerovala požadované datové soubory.");

                OnSelectCompleted(new EventArgs<States>(States.Ok));
            }
            catch (Exception ex)
            {
                // Every exception ends here, including the DataConnectorException and
                // DataProviderException thrown by the helpers. It is reported to subscribers
                // instead of propagating.
                OnSelectFailed(new EventArgs<Exception>(ex));
            }
        }
        
		public override void Update(Channel channel)
        {
            try
            {
				// Stays Ok when the launch is skipped, so an empty export still completes
				// successfully.
				States state = States.Ok;
				//Call pohody only when some data are exported.
				if (channel.getAreDataExported() == true)
				{
					GenerateIniFile(channel);

					CallApplication(channel.Binding, channel.Entites);

					AnalyzeLogin(channel);

					state = AnalyzeUpdateResult(channel);
				}
				else
				{
					LogManager.DataProviderMessage(MessageType.Info, string.Format("NEBYLA VYEXPORTOVÁNA ŽÁDNÁ DATA, VYNECHÁVÁ SE SPUŠTĚNÍ POHODY."));
				}

                OnUpdateCompleted(new EventArgs<States>(state));
            }
            catch (Exception ex)
            {
                OnUpdateFailed(new EventArgs<Exception>(ex));
            }
            finally
            {
                // Cleanup errors are only logged, so they cannot replace the completed or failed
                // event already raised. The source data location is not cleared here.
                try
                {
                    channel.Locations.TargetDataLocation.Clear();
					channel.Locations.TemplateLocation.Clear();
					channel.Locations.RequestLocation.Clear();
                }
                catch (Exception ex)
                {
                    LogManager.DataProviderMessage(MessageType.Exception, ex.Message);
                }
            }
		}

		/// <summary>
		/// Reads response file and updates relation database.
		/// </summary>
		/// <param name="channel"> represent a object which provide detail about access to data. </param>
		protected override States AnalyzeUpdateResult(Channel channel)
		{
			// Set to Error when any route's pack is invalid. Processing carries on, so every
			// record in every route still gets its state.
			States result = States.Ok;

			foreach (var entity in channel.Entites)
			{
				foreach (Transform transfer in entity.Transfers)
				{
					foreach (var route in transfer.Routes)
					{
						if (route.DiscardTargetDataFile)
							continue;

						// The response for a route is read from the request folder under that
						// route's TargetDataFile name. Routes that discard their target file are
						// skipped.
						string responseFile = Path.Combine(channel.Locations.RequestLocation, route.TargetDataFile);
						LogManager.BackupFile(BackupFolder.Temp, responseFile);

						ResponsePack pack = ResponseParser.Parse(responseFile);

						foreach (ResponsePackItem item in pack.ResponsePackItems)
						{
							// Items are matched to records by their id attribute within the
							// route's default relation table. Items with no matching record are
							// ignored.
							TransferRecord record = ((Transfer)transfer).GetTransferRecordByValleTraID(item.ID, route.DefaultRelationTable);
							if (record == null)
								continue;

							if (item.State == ResponseResultState.Ok)
							{
								// The produced ID is stored first and cleared again below if the
								// nested response reports Error. Error details are appended to
								// Message.
								record.ExternalID = item.Response.ProducedDetails.ID;

								foreach(ImportDetail detail in item.Response.ImportDetails)
									if (detail.State == ResponseResultState.Error)
										record.Message += string.Format("{0} : {1}", detail.Errno, detail.Note);

								switch (item.Response.State)
								{
									case ResponseResultState.Ok:
										record.TransferState = States.Ok;
										break;
									case ResponseResultState.Warning:
										record.TransferState = States.Warning;
										break;
									case ResponseResultState.Error:
										record.TransferState = States.Error;
										record.ExternalID = null;
										break;
								}

							}
							else
							{
								record.TransferState = States.Error;
								record.ExternalID = null;
								record.Message = item.Note;
							}

							// A relation is written only for Ok or Warning records whose ValleTra
							// ID, external ID and table are all non-empty. For example, an Ok item
							// whose response had no rdc:id keeps ExternalID null, so nothing is
							// inserted.
							if ((record.TransferState == States.Ok || record.TransferState == States.Warning) && 
								(!string.IsNullOrEmpty(record.ValleTraID) && !string.IsNullOrEmpty(record.ExternalID)) &&  !string.IsNullOrEmpty(record.Table))
							{
								base.RelationDatabase.Insert(record.ValleTraID, record.ExternalID, record.Table);
								base.RelationDatabase.UpdateLastTransferTime(record.ValleTraID, record.ExternalID, record.Table, DateTime.Now);
							}
						}

						// An invalid pack makes the whole result Error. The log line is written
						// only when the pack-level state is not Ok, so failures that exist only on
						// items show up just on the records.
						if (!pack.IsValid())
						{
							result = States.Error;
							if(pack.State != ResponseResultState.Ok)
								LogManager.DataProviderMessage(MessageType.DataRequestError, string.Format("{0} : {1} {2} ", entity.Name, Path.GetFileName(responseFile), pack.Note));						 
						}
					}
				}
			}

			return result;
		}

		//Zpracovani vysledku, ktery zanechala aplikace pohoda.
		private void AnalyzeLogin(Channel channel)
		{
			ResponsePack pack = null;

			//Vysledek se se nachazi ve spousteci slozce aplikace Pohoda.
            try
            {
				// The log is expected in a Log subfolder next to the executable named by the
				// binding address. For example, an address ending in \App\app.exe gives
				// \App\Log\xml_err.xml.
				string responsePath = Path.Combine(new FileInfo(channel.Binding.Address).DirectoryName, "Log\\xml_err.xml");
                if (File.Exists(responsePath))
                {
					LogManager.BackupFile(BackupFolder.Temp, responsePath);

					pack = ResponseParser.Parse(responsePath);
                    // Deleting the file after parsing keeps a later run from reading this run's
                    // errors.
                    File.Delete(responsePath);
                }
            }
            catch{}

            // If parsing throws, pack stays null and nothing is reported. If only the delete
            // throws, the parsed pack is still analysed.
            if (pack != null && !pack.IsValid())
            {
               List<ErrorDescribe> errors = pack.GetErrors();
               // The no-file-found message is left out of the log; the text is compared after
               // ToLower.
               foreach (ErrorDescribe error in errors)
                   if (error.Describe.ToLower() != "nebyl nalezen žádný soubor pro zpracování.")
                       LogManager.DataProviderMessage(MessageType.DataRequestError, string.Format("Chyba při přihlášení : {0}", error.Describe));

               // Login failure is fatal only when it is the only error. A single note containing
               // the login message throws, but the same text next to other notes is only logged.
               if (errors.Count == 1 && errors[0].Describe.Contains("Nepodařilo se přihlásit"))
                  throw new DataProviderException(errors[0].Describe);
                    
            }
		}

		private void GenerateIniFile(Channel channel)
		{
			// The ini parameter of the binding gives the path to write, and it is required.
			Parameter parameter = channel.Binding.GetParameterByIdentifier("ini");
			if(parameter == null)
				throw new DataConnectorException("V konfiguraci datového konektoru nebyl specifikován INI soubor.");

			string path = parameter.Value;

			try
			{
				var isi = new IniFileHelper();
				foreach (Metadata pair in channel.Binding.Metadata)
				{
					// Every metadata pair becomes a key in the [XML] section with its value
					// wrapped in double quotes. For example, Name Ico with Value 123 is written as
					// Ico="123".
					isi.TrySetValue("[XML]", pair.Name, string.Format("\"{0}\"", pair.Value));
				}
				// Written in the windows-1250 code page, not UTF-8.
				isi.SaveAs(path, System.Text.Encoding.GetEncoding("windows-1250"));

				LogManager.DataProviderMessage(MessageType.Info, string.Format("Vygenerován INI soubor {0}.", path));
				LogManager.BackupFile(BackupFolder.Temp, path);	
			}
			catch (Exception ex)
			{
				throw new DataConnectorException(string.Format("Nepovedlo se vygenerovat INI soubor {0} pro aplikaci Pohoda.", path), ex);
			}
		}

        /// <summary>
        /// Generuje pozadavky pro aplikaci Pohoda.
        /// </summary>
        /// <param name="requestsFolder">The requests folder.</param>
        /// <param name="entites">The entites.</param>
        /// <returns></returns>
		private List<string> GenerateRequests(string requestsFolder, IEnumerable<ExchangeEntity> entites)
		{
			var result = new List<string>();
			var arguments = new XsltArgumentList();
			// Registered under the name xslExtension, which is how the templates reach it. It
			// carries the configuration and the shared relation database.
			arguments.AddExtensionObject("xslExtension", new PohodaXslExtension(Configuration, base.RelationDatabase));

		    // One transform object is reused and reloaded for each parameter, so each request is
		    // rendered only by its own template.
		    var transform = new XslCompiledTransform();

			foreach (var entity in entites)
			{
				foreach (var parameter in entity.Exchange.Parameters)
				{
					try
					{
						// The template name comes from the parameter value, e.g. value "Stock"
						// loads resource "Quaretix.ValleTra.PohodaConnectors.Requests.Stock.xslt".
						using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
									string.Format("Quaretix.ValleTra.PohodaConnectors.Requests.{0}.xslt", parameter.Value)))
						{
							using (var reader = XmlReader.Create(stream))
							{
								// XsltSettings(true, true) enables the document() function and
								// embedded script, and the XmlUrlResolver lets templates load
								// external resources.
								transform.Load(reader, new XsltSettings(true, true), new XmlUrlResolver());
					        
								string request = Path.Combine(requestsFolder, string.Format("{0}.xml", parameter.Value));
								using (var writer = XmlWriter.Create(request))
								{
									// The input is an empty document, so the output comes entirely
									// from the template and its calls into xslExtension.
									transform.Transform(new XmlDocument().CreateNavigator(), arguments, writer);
									// The returned list holds bare file names such as Stock.xml,
									// not full paths.
									result.Add(string.Format("{0}.xml", parameter.Value));
								}
								LogManager.BackupFile(BackupFolder.Temp, request);

                                LogManager.DataProviderMessage(MessageType.Info, string.Format("Vygenerovan požadavek jako soubor {0}.", request));
							}
						}
					}
					catch (Exception exp)
					{
						// A missing resource makes the stream null, so XmlReader.Create throws and
						// the failure is reported here as a bad or missing entity parameter.
						throw new DataConnectorException(string.Format("V konfiguraci entity {0} není buď uveden žádný parametr, nebo je jeho hodnota špatná.", entity.Name), exp);
					}
				}
			}

			return result;
		}
    }
}
