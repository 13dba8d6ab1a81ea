using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// Slouzi ke komunikaci s valleTra3 Designerem.
    /// </summary>
    public class ValleTra3Designer
    {
        /// <summary>
        /// Navratove hodnoty funkci ze spousteni designeru
        /// </summary>
        public enum RunResultEnum { SUCCESS, FILE_NOT_FOUND, ACCESS_DENIED, DESIGNER_EXITED_UNEXPECTEDLY, UNKNOWN_ERROR, CANCELLED };

        /// <summary>
        /// Zprava vyvolana Designerem, pokud se podari exportnout XML pro ValleTra4
        /// </summary>
        protected const string DesignerExportSuccededMessageName = "Quaretix_Valletra_Designer_Export_For_ValleTra4_Finished";
        /// <summary>
        /// Zprava vyvolana Designerem, pokud se behem exportu do XML pro ValleTra4 objevi nejaka doposud neznama chyba.
        /// </summary>
        protected const string DesignerExportErrorMessageName = "Quaretix_Valletra_Designer_Export_For_ValleTra4_Error";


        /// <summary>
        /// Vysledek exportu do XML pro ValleTra4 oznameny designerem
        /// </summary>
        RunResultEnum _AsyncResult;

        /// <summary>
        /// Spusti se (nastavi se), pokud se doslo k exportu databaze do XML pro ValleTra4
        /// </summary>
        ManualResetEvent _ExportFinished;

        /// <summary>
        /// Je cesta k vyvojovemu prostredi valleTra3 Designer
        /// </summary>
        string _DesignerPath;

        /// <summary>
        /// Slouzi k zachytavani windwos zprav od valleTra3 Designeru pro export dat
        /// </summary>
        MessageCatcher _DesignerMessageCatcher;

        /// <summary>
        /// Proces ve kterem byl spusten designer
        /// </summary>
        Process DesignerProcess;

        /// <summary>
        /// Control, jehoz formular je vlastnikem dotazu na ukonceni exportu
        /// </summary>
        Control _Control;

        /// <summary>
        /// Objekt pro synchronizaci pristupu k priznaku informujicimu o pozadavku na ukonceni exportu
        /// </summary>
        object CancelSyncObj = new Object();

        /// <summary>
        /// Priznak, ktery se nastavi na True, je-li pozadavek na ukonceni exportu
        /// </summary>
        bool _Cancelling;

        /// <summary>
        /// Zda-li prave probiha zpracovani pozadavku na ukonceni exportu
        /// </summary>
        public bool Cancelling
        {
            get
            {
                lock (CancelSyncObj)
                {
                    return _Cancelling;
                }
            }
            set
            {
                lock (CancelSyncObj)
                {
                    _Cancelling = value;
                }
            }
        }

        /// <summary>
        /// Slouzi k otestovani, ze uz nebyl zahajen zpracovani pozadavku na ukonceni exportu
        /// </summary>
        bool _CancellingHandled;

        /// <summary>
        /// Zpracuje pozadavek na ukonceni exportu - ukonci proces s designerem, pokud jeste bezi.
        /// </summary>
        protected void HandleCancelRequest()
        {
            try
            {
                // Kill throws if the process ends between the check and the call; the catch below
                // absorbs that, but then the flags are not reset.
                if (!DesignerProcess.HasExited)
                {
                    DesignerProcess.Kill();
                }

                lock (CancelSyncObj)
                {
                    // Clearing _Cancelling and setting _CancellingHandled together lets Cancel ask
                    // again and keeps CancelHandlingRequestWaiting false until the next request.
                    _Cancelling = false;
                    _CancellingHandled = true;
                }
            }
            catch
            {
                // Pokud neuspesne zavreme proces s designerem, nemuzeme s tim stejne nic delat.
            }
        }

        /// <summary>
        /// Testuje, zda-li je pozadavek na ukonceni exportu a jesli ano, pak zda neni zpracovan.
        /// </summary>
        /// <returns></returns>
        protected bool CancelHandlingRequestWaiting()
        {
            lock (CancelSyncObj)
            {
                // Both flags are read under one lock so a request set by Cancel on another thread
                // is seen as a whole.
                if ((_Cancelling) && (!_CancellingHandled))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Slouzi k pozadavku na predcasne ukonceni exportu
        /// </summary>
        public void Cancel()
        {
            // While a request is pending the confirmation is not shown again. _Control must have
            // been set by RunAsExportToValleTra4_Init first.
            if (!Cancelling)
            {
                if (MessageBox.Show(_Control.FindForm(),"Opravdu si přejete ukončit export dat z valleTra3 Designeru ?","DataExchange",MessageBoxButtons.YesNo) == DialogResult.Yes) 
                {
                    lock (CancelSyncObj)
                    {
                        _Cancelling = true;
                        _CancellingHandled = false;
                    }
                }
            }
        }


        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="DesignerPath">Cesta k adresari vyvojoveho prostredi</param>
        public ValleTra3Designer(string DesignerPath)
        {
            _DesignerPath = DesignerPath;
        }
        /// <summary>
        /// Spousti valleTra3 Designer s danymi parametry.
        /// </summary>
        /// <param name="Arguments">Parametry, ktere se budou designeru predavat.</param>
        /// <param name="DesignerProcess">Proces, ve kterem byl designer spusten.</param>
        /// <returns>Pokud se pusteni podari, vraci SUCCESS, jinak neco jineho.</returns>
        protected RunResultEnum Run(string Arguments, out Process DesignerProcess)
        {
            RunResultEnum Result = RunResultEnum.UNKNOWN_ERROR;
            try
            {
                ProcessStartInfo Si = new ProcessStartInfo();
                Si.FileName = Path.Combine(_DesignerPath, "valletra.exe");
                Si.Arguments = Arguments;
                Si.ErrorDialog = false;
                // With UseShellExecute, Process.Start can return null when no new process is
                // started, and that case stays UNKNOWN_ERROR.
                Si.UseShellExecute = true;

                DesignerProcess = Process.Start(Si);
                if (DesignerProcess != null)
                    Result = RunResultEnum.SUCCESS;
            }
            catch (System.ComponentModel.Win32Exception E)
            {
                DesignerProcess = null;
                // Win32 error 2 means the file was not found and 5 means access was denied; every
                // other code becomes UNKNOWN_ERROR.
                if (E.NativeErrorCode == 2)
                    Result = RunResultEnum.FILE_NOT_FOUND;
                else if (E.NativeErrorCode == 5)
                    Result = RunResultEnum.ACCESS_DENIED;
                else
                    Result = RunResultEnum.UNKNOWN_ERROR;
            }
            catch (Exception)
            {
                DesignerProcess = null;
                Result = RunResultEnum.UNKNOWN_ERROR;
            }
            return Result;
        }


        /// <summary>
        /// Pripravi zachytavani zprav od designeru o vysledku exportu do XML pro ValleTra4.
        /// </summary>
        /// <param name="Control">Control, jehoz formular je vlastnikem dotazu na ukonceni exportu</param>
        public void RunAsExportToValleTra4_Init(Control Control)
        {
            // Pokazde, kdyz je v odchytavacich windwos zpav zachycena urcita definovana zprava, podejme o tom zpravu hlavni aplikaci.
            _Control = Control;
            // A new event is created for each Init, so a signal from an earlier export cannot
            // finish a later one.
            _ExportFinished = new ManualResetEvent(false);
            // With null, the filter is registered on the calling thread, so Init must run on the
            // UI thread whose message loop receives the designer's broadcast.
            _DesignerMessageCatcher = new MessageCatcher(null);
            _DesignerMessageCatcher.MessageCatched += new EventHandler<MessageCatcher.MessageCatched_EventArgs>(HandleMessageFromDesigner);
            _DesignerMessageCatcher.StartCatching(DesignerExportSuccededMessage);
            _DesignerMessageCatcher.StartCatching(DesignerExportErrorMessage);
        }

        /// <summary>
        /// Needs RunAsExportToValleTra4_Init first. The waiting blocks the calling thread, so it must
        /// not be the thread whose loop pumps the designer's messages.
        /// </summary>
        public RunResultEnum RunAsExportToValleTra4_Start(string ShopKey)
        {
            RunResultEnum Result = RunResultEnum.UNKNOWN_ERROR;

            try
            {
                // Formovani argumentu pro spusteni vyvojoveho prostredi, aby data udelalo ihned export pro valleTra4.
                string Arguments = "ExportForValleTra4=1";

                if (!string.IsNullOrEmpty(ShopKey))
                {
                    // A key with whitespace or a quote would split or break the command line, so
                    // such a key is refused before the designer is started.
                    if (ShopKey.IndexOfAny(new char[] { ' ', '\t', '\r', '\n', '"' }) >= 0)
                        return RunResultEnum.UNKNOWN_ERROR;
                    Arguments = Arguments + " ShopKey=" + ShopKey;
                }

                // A cancel confirmed before the start skips launching the designer altogether.
                if (CancelHandlingRequestWaiting())
                {
                    lock (CancelSyncObj)
                    {
                        _Cancelling = false;
                        _CancellingHandled = true;
                    }
                    return RunResultEnum.CANCELLED;
                }

                RunResultEnum RunResult = Run(Arguments, out DesignerProcess);
                if (RunResult == RunResultEnum.SUCCESS)
                {
                    bool IsFinished = false;
                    // Cekame na dokonceni exportu, dokud proces s designerem bezi
                    IsFinished = _ExportFinished.WaitOne(1000, false);
                    // The wait is done in one-second slices so cancel requests and the designer's
                    // exit are noticed within about a second.
                    while (!IsFinished && !DesignerProcess.HasExited)
                    {
                        if (CancelHandlingRequestWaiting())
                        {
                            HandleCancelRequest();
                            return RunResultEnum.CANCELLED;
                        }

                        IsFinished = _ExportFinished.WaitOne(1000, false);
                    }

                    // The event may be set just as the process exits; IsFinished is checked first,
                    // so a reported result wins over an unexpected exit.
                    if (IsFinished)
                    {
                        if (_AsyncResult == RunResultEnum.SUCCESS)
                            Result = RunResultEnum.SUCCESS;
                        else
                            Result = RunResultEnum.UNKNOWN_ERROR;
                    }
                    else
                        Result = RunResultEnum.DESIGNER_EXITED_UNEXPECTEDLY;
                }
                else
                {
                    Result = RunResult;
                }
            }
            catch 
            {
            }

            return Result;
        }
        /// <summary>
        /// Zruseni moznosti sledovani eventu vyvolanych z valleTra3 Designeru
        /// </summary>
        public void RunAsExportToValleTra4_Finish()
        {
            // Without StopCatching the filter would stay on the thread's message loop and keep
            // swallowing the two messages.
            _DesignerMessageCatcher.StopCatching();
            _DesignerMessageCatcher = null;
        }


        /// <summary>
        /// Spusti valleTra3 Designer s danymi parametry a ceka na jeho ukonceni
        /// </summary>
        /// <param name="Arguments">Parametry, ktere se designeru predavaji</param>
        /// <returns>Vraci SUCCESS, pokud se designer podari spustit, jinak duvod selhani.</returns>
        public RunResultEnum RunAndWaitForExit(string Arguments)
        {
            RunResultEnum Result = RunResultEnum.UNKNOWN_ERROR;
            try
            {
                Process DesignerProcess;
                RunResultEnum RunResult = RunResultEnum.UNKNOWN_ERROR;
                RunResult = Run(Arguments, out DesignerProcess);
                if (RunResult == RunResultEnum.SUCCESS)
                {
                    // Waits without a timeout; this returns only once the designer closes.
                    DesignerProcess.WaitForExit();
                    Result = RunResultEnum.SUCCESS;
                }
                else
                    Result = RunResult;
            }
            catch (Exception)
            {
                Result = RunResultEnum.UNKNOWN_ERROR;
            }
            return Result;
        }


        /// <summary>
        /// Testuje, jaka zprava prisla od valleTra3 Designeru, zda-li o tom, ze se exportovalo uspesne, nebo se o tom, ze se neexportovalo. 
        /// </summary>
        /// <param name="Sender">Objekt, ktery zpravu zachytil</param>
        /// <param name="Args">Parametry zpravy obsahujici parametry windows message od valleTra3 Designeru</param>
        protected void HandleMessageFromDesigner(object Sender, MessageCatcher.MessageCatched_EventArgs Args)
        {
            // The last message received decides _AsyncResult; any other code is treated as an
            // error.
            if (Args.CatchedMessage.Msg == DesignerExportSuccededMessage)
                _AsyncResult = RunResultEnum.SUCCESS;
            else
                if (Args.CatchedMessage.Msg == DesignerExportErrorMessage)
                    _AsyncResult = RunResultEnum.UNKNOWN_ERROR;
                else
                    _AsyncResult = RunResultEnum.UNKNOWN_ERROR;

            _ExportFinished.Set();
        }
        /// <summary>
        /// RegisterWindowMessage returns the same number for the same name in every process, which
        /// is how the designer and this library agree on the codes.
        /// </summary>
        int DesignerExportSuccededMessage = Win32API.RegisterWindowMessage(DesignerExportSuccededMessageName);
        int DesignerExportErrorMessage = Win32API.RegisterWindowMessage(DesignerExportErrorMessageName);


        /// <summary>
        /// Spusti se, jakmile se nejak spusti designer
        /// </summary>
        public event EventHandler<EventArgs> DesignerStarted;
        /// <summary>
        /// Spusti se, jakmile se dokonci export do XML z designeru
        /// </summary>
        public event EventHandler<EventArgs> ExportToValleTra4Finished;
    }
}
