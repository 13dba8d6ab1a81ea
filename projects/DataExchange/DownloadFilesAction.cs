/*
 * Downloads and unpacks server-side files into a local folder tree, as a single exchange step. It
 * runs only when the exchange configuration has child nodes. First it asks the server through
 * DataTransporter to pack the files. It then downloads the zip folder and fileinfos.xml, and
 * unpacks the archives locally. The transporter's download events and DataPacking's operation
 * event are routed into the base Next/Progress calls. _Cancel is checked between stages.
 */
using System;
using System.IO;
using Quaretix.ValleTra.Misc.General;
using Quaretix.ValleTra.DataTransfer;

namespace Quaretix.ValleTra.DataExchange
{
  public class DownloadFilesAction : BaseExchangeAction
  {
    private UserData _UserData;
    private DataTransporter _Transfer;

    private ExchangeConfig _ExchCfg;

    #region Progress

    /// <summary>
    /// Used both as the action's total count in Load and as the step count of the REMOTEPACKING
    /// sub-step.
    /// </summary>
    private const int MAX_STEPS = 1;

    protected override void Load()
    {
      _Count = MAX_STEPS;
      base.Load();
    }

    /// <summary>
    /// Reset by each UnPackingData call, so the first DataPacking callback opens the UNPACKING
    /// sub-step and every later callback only reports progress.
    /// </summary>
    private bool unPackingInit = false;

    public DownloadFilesAction(UserData userData, ExchangeConfig ExchCfg)
      : base()
    {
      _ExchCfg = ExchCfg;
      _UserData = userData;
      _Transfer = new DataTransporter(userData);
      // Subscribed once here, so every DownloadFiles call opens a DOWNLOAD sub-step with the file
      // count and then reports per-file progress through the handlers below.
      _Transfer.OnInitDownloadFiles += new DataTransporter.InitDownloadFiles(_Transfer_OnInitDownloadFiles);
      _Transfer.OnDownloadingFiles += new DataTransporter.DownloadingFiles(_Transfer_OnDownloadingFiles);
    }
    #endregion Progress

    protected override EnumFinishState ProcessAction()
    {
      // With no configured nodes nothing is packed or downloaded, and the action still ends with
      // SUCCESS.
      if (_ExchCfg.Configuration.ChildNodes.Count > 0){
        Next(EnumAction.REMOTEPACKING.ToString(), MAX_STEPS, out _Cancel, EnumFinishState.UNDEFINED);
        _Transfer.SendWWWRequest(DataTransporter.EnumWWWAction.PACK, null);
        RunFinishSubAction(EnumFinishState.SUCCESS);
        

        if (_Cancel){
          return EnumFinishState.CANCELLED;
        }

        // Two nested folders: with LocalInDir "C:\in" the archives go to "C:\in\files" and the
        // unpacked data to "C:\in\files\files"; the single CreateDirectory call creates both
        // levels.
        _UserData.LocalFilesZipInDir = Path.Combine(_UserData.LocalInDir, "files");
        _UserData.LocalFilesInDir = Path.Combine(_UserData.LocalFilesZipInDir, "files");
        Directory.CreateDirectory(_UserData.LocalFilesInDir);

        //Stažení souborů "files\zip"
        _Transfer.DownloadFiles(_UserData.RemoteOutDir + "\\files\\zip", _UserData.LocalFilesZipInDir);

        // fileinfos.xml is placed beside the unpacked data, not beside the downloaded archives.
        _Transfer.DownloadFile(_UserData.RemoteOutDir + @"\files\fileinfos.xml", Path.Combine(_UserData.LocalFilesInDir, "fileinfos.xml"));

        RunFinishSubAction(EnumFinishState.SUCCESS);
        if (_Cancel) {
          return EnumFinishState.CANCELLED; }

        UnPackingData(_UserData.LocalFilesZipInDir, _UserData.LocalFilesInDir);

        RunFinishSubAction(EnumFinishState.SUCCESS);
        if (_Cancel) {
          return EnumFinishState.CANCELLED; }
      }
      return EnumFinishState.SUCCESS;
    }

    public void UnPackingData(String Source, String Destination)
    {
      DataPacking dataPacking = new DataPacking();
      dataPacking.AllowLongPathNames = _UserData.AllowLongPathNames;
      unPackingInit = false;

      dataPacking.Comprime = true;
      dataPacking.Directory = Destination;
      dataPacking.OnOperation += new DataPacking.RunOperation(dataPacking_OnOperation);
      dataPacking.UnPack(Source);
    }

    public void dataPacking_OnOperation(long position, long count, String filename, out bool cancel)
    {
      if (!unPackingInit)
      {
        // On the first callback the reported count becomes the sub-step maximum; cancel is taken
        // straight from Next, and this call's position is not reported.
        Next(EnumAction.UNPACKING.ToString(), count, out cancel, EnumFinishState.SUCCESS);
        unPackingInit = true;
      }
      else
      {
        Progress(position, filename, out _Cancel);
        cancel = _Cancel;
      }

    }

    /// <summary>
    /// Stores the flag in _Cancel as well, so ProcessAction sees a cancel requested during the
    /// download once DownloadFiles returns.
    /// </summary>
    public void _Transfer_OnDownloadingFiles(long Position, out bool Cancel, string Name)
    {
      Progress(Position, Name, out _Cancel);
      Cancel = _Cancel;
    }

    public void _Transfer_OnInitDownloadFiles(long Count)
    {
      Next(EnumAction.DOWNLOAD.ToString(), Count, out _Cancel, EnumFinishState.SUCCESS);
    }
  }
}
