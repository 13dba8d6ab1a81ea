/*
 * Runs the Money application for a channel and turns what it leaves on disk into states for the
 * base provider's events. Select and Update both call the application through the channel binding,
 * then check the expected data files. Select reports Ok whenever the files are there. Update reads
 * Money's XML reports from the result folder and marks each matching transfer record as Ok or
 * Error. The overridden CheckFiles resolves wildcard paths to a real file before the base check
 * runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.Log;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.Utils;

namespace Quaretix.ValleTra.MoneyConnectors
{
  class MoneyDataProvider : ProcessDataProvider
  {
    public MoneyDataProvider(Configuration configuration, IRelationDatabase relationDatabase)
      : base(configuration, relationDatabase)
    {
    }

    public override void Select(Channel channel)
    {

      States state = States.Unprocessed;
      try
      {
        // The source location is emptied before the run, so files left from an earlier export
        // cannot pass the check.
        channel.Locations.SourceDataLocation.TryClear();

        this.CallApplication(channel.Binding, channel.Entites);

        // Missing files go to OnSelectFailed, and OnSelectCompleted does not fire.
        if (!this.CheckFiles(CheckFilesMethod.Read, this.GetSourceDataFiles(channel, channel.Entites)))
          throw new DataProviderException("Aplikace Money nevyexportovala požadované datové soubory.");

        state = this.AnalyzeSelectResult(channel);
      }
      catch (Exception ex)
      {
        this.OnSelectFailed(new EventArgs<Exception>(ex));
        return;
      }

      this.OnSelectCompleted(new EventArgs<States>(state));
    }

    public override void Update(Channel channel)
    {
      States state = States.Unprocessed;

      try
      {
        this.CallApplication(channel.Binding, channel.Entites);

        // The results are analysed before the files are checked. If the check then throws, only
        // OnUpdateFailed fires.
        state = this.AnalyzeUpdateResult(channel);

        if (!this.CheckFiles(CheckFilesMethod.Write, this.GetTargetDataFiles(channel, channel.Entites)))
          throw new DataProviderException("Aplikace Money nenaimportovala požadované datové soubory.");
      }
      catch (Exception ex)
      {
        this.OnUpdateFailed(new EventArgs<Exception>(ex));
        return;
      }

      this.OnUpdateCompleted(new EventArgs<States>(state));
    }

    protected override States AnalyzeSelectResult(Channel channel)
    {
      return States.Ok;
    }

    protected override States AnalyzeUpdateResult(Channel channel)
    {
      States state = States.Unprocessed;

      string statusFile = channel.Binding.GetMetadata(MetadataTypes.ApplicationStatusFile).Value;
      // The status file is copied into the backup log and then deleted before the result folder is
      // read.
      if (File.Exists(statusFile))
      {
        LogManager.BackupFile(BackupFolder.BackupLog, statusFile);
        statusFile.TryDelete();
      }

      string resultFolder = channel.Binding.GetMetadata(MetadataTypes.ApplicationResultFolder).Value;
      if (Directory.Exists(resultFolder))
      {
        // Without a result folder the method returns Unprocessed. With one it starts at Ok, turns
        // Fatal when a report says FatalError, and drops to Unprocessed when a report cannot be
        // read; it never returns to Ok.
        state = States.Ok;
        string[] fileList = Directory.GetFiles(resultFolder, "*.xml");
        for (int i = 0; i < fileList.Length; i++)
        {
          string path = fileList[i];
          LogManager.BackupFile(BackupFolder.BackupLog, path);
          try
          {
            XPathNavigator navigator;
            using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
              navigator = new XPathDocument(reader).CreateNavigator();
            if (state != States.Fatal && navigator.SelectSingleNode("/MoneyReport/Status").Value == "FatalError")
              state = States.Fatal;

            // The last child of MoneyReport decides the kind: SeznamObjPrij means order records,
            // and any other element means customer records.
            string uri = navigator.SelectSingleNode("/MoneyReport/*[last()]").Name == "SeznamObjPrij" ? "Orders" : "Customers";

            States iState = States.Unprocessed;
            TransferRecord tr = null;
            foreach (XPathNavigator nav in navigator.Select("/MoneyReport/*[last()]/*"))
            {
              XPathNavigator statusNav = nav.SelectSingleNode("Status");
              if (statusNav == null)
                continue;

              // Items without a Status node are skipped; any status text containing Error marks
              // the item as failed.
              iState = statusNav.Value.Contains("Error") ? States.Error : States.Ok;

              tr = null;
              string id;
              // The second ID under Reference is the key matched against the transfers.
              id = nav.SelectSingleNode("Reference/ID[2]").Value;

              foreach (ExchangeEntity entity in channel.Entites)
              {
                foreach (Transfer transfer in entity.Transfers)
                {
                  // Orders are found by record name and customers by external ID; the first match
                  // across all entities and transfers wins.
                  if (uri == "Orders")
                    tr = transfer.GetTransferRecordByName(id, uri);
                  else
                    tr = transfer.GetTransferRecordByExternalID(id, uri);

                  if (tr != null)
                    break;
                }

                if (tr != null)
                  break;
              }

              if (tr != null)
              {
                tr.TransferState = iState;
                if (iState == States.Error)
                {
                  // The error text is looked up directly under the item first, then under its
                  // Osoba child; if neither exists, the message is left unchanged.
                  XPathNavigator infoNav = nav.SelectSingleNode("ErrorInfo/ErrorDescription");
                  if (infoNav != null)
                    tr.Message = infoNav.Value;
                  else
                  {
                    infoNav = nav.SelectSingleNode("Osoba/ErrorInfo/ErrorDescription");
                    if (infoNav != null)
                      tr.Message = infoNav.Value;
                  }
                }
                else
                {
                  //aktualizujeme cas posledniho prenosu
                  this.RelationDatabase.UpdateLastTransferTime(tr.ValleTraID, tr.ExternalID, tr.Table, DateTime.Now);
                }
              }
            }
          }
          catch (Exception ex)
          {
            LogManager.LogMessage(MessageType.Error, ex.Message);
            // A missing Status or ID node, or unreadable XML, throws here. The file is logged, the
            // overall state becomes Unprocessed, and the remaining files are still processed.
            state = States.Unprocessed;
          }
        }

        resultFolder.TryClear();
      }

      return state;
    }

    protected override bool CheckFiles(CheckFilesMethod method, IEnumerable<string> files)
    {
      List<string> list = new List<string>();
      foreach (string file in files)
      {
        if (file.Contains("*"))
        {
          // A wildcard entry is split at its last backslash and replaced by the first matching
          // file; for example, C:\Out\*.xml gives folder C:\Out and pattern *.xml.
          int pos = file.LastIndexOf('\\');
          string path = file.Substring(0, pos);
          string name = file.Substring(pos + 1);
          FileInfo[] fi = new DirectoryInfo(path).GetFiles(name);
          if (fi.Length == 0)
            return method == CheckFilesMethod.Read ? false : true;
          else
            list.Add(fi[0].FullName);
        }
        else
          list.Add(file);
      }

      return base.CheckFiles(method, list);
    }
  }
}
