/*
 * Implements the first wizard page, which discovers SQL Server instances once and then moves the
 * user on. On its first PageShow it reloads the warehouses and makes sure the SQLBrowser Windows
 * service is set to start automatically and is running. It then enumerates servers synchronously
 * on the calling thread and jumps to page 1. Instances come from two sources, SMO's network
 * enumeration and this machine's registry, and are merged into one list sorted by full name and
 * stored in the wizard's SqlServerInstances. Infrastructure and Wizard must be assigned before
 * PageShow or UpdateGUI runs, since both are used without null checks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Threading;
using Microsoft.Win32;

using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using System.Management;
using System.Diagnostics;
using System.ServiceProcess;

using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.WaitForm;

using SMOApplication = Microsoft.SqlServer.Management.Smo.SmoApplication;

namespace Quaretix.ValleTra.Designer.WizardPages
{
    public partial class WizardPage0 : UserControl, IWizardPage
    {
        private DesignerInfrastructure infrastructure;
        private Wizard wizard;
        /// <summary>
        /// Created and disposed only inside CheckSQLBrowserService. The finally block there checks
        /// for null because construction can fail before this field is assigned.
        /// </summary>
        private WaitFormHelper waitForm = null;

        public WizardPage0()
        {
            InitializeComponent();
        }

        #region SQL Browser servis

        /// <summary>
        /// Runs while a wait form is shown and hides it in the finally block on every path, the
        /// early return included. The service's StartMode decides which steps follow.
        /// </summary>
        private void CheckSQLBrowserService()
        {
            try
            {
                #region Zobrazi WaitForm

                this.waitForm = new WaitFormHelper(this.infrastructure, false);
                this.waitForm.SetInfoLabel(this.infrastructure.LanguageManager.GetString(3724));
                this.waitForm.progressBar = new ProgressBar();
                this.waitForm.Show();

                #endregion

                // Get forces the WMI lookup here, so a missing service is detected before
                // StartMode is read below.
                ManagementObject wmiService = new ManagementObject("Win32_Service.Name='SQLBrowser'");
                try
                {
                    wmiService.Get();
                }
                catch (Exception ex)
                {
                    //SQLBrowser službu nelze nalézt
                    return;
                }

                // Auto and Automatic already start at boot, so only the running state is handled.
                // Disabled, Manual and any unexpected value first have their startup type changed
                // to auto by SetStartupType and are then started. For example, a stopped Manual
                // service is reconfigured and then started.
                switch (wmiService["StartMode"].ToString())
                {
                    case "Auto":
                        CheckAndStartService();
                        break;

                    case "Automatic":
                        CheckAndStartService();
                        break;

                    case "Disabled":
                        SetStartupType(wmiService);
                        CheckAndStartService();
                        break;

                    case "Manual":
                        SetStartupType(wmiService);
                        CheckAndStartService();
                        break;

                    default:
                        ProtocolSender.Instance.LogEvent("Neočekávaný stav wmiService[\"StartMode\"].ToString() je " + wmiService["StartMode"].ToString());
                        SetStartupType(wmiService);
                        CheckAndStartService();
                        break;
                }
            }
            catch (InvalidOperationException ex)
            {
                // ServiceController.Start throws InvalidOperationException when the service cannot
                // be started. Its message is shown to the user with " . " collapsed to a single
                // space.
                StandardHTMLDialog.Show(this.infrastructure.LanguageManager.GetString(0), ex.Message.Replace(" . ", " "), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {
                // Every other failure is only logged, including the
                // System.ServiceProcess.TimeoutException that WaitForStatus throws after 30
                // seconds.
                ProtocolSender.Instance.LogException(ex, this.infrastructure, "Neni nainstalovan SQL Server nebo se nepodařilo nastartovat službu SQL Browser.");
            }
            finally
            {
                #region Skryje WaitForm

                if (this.waitForm != null)
                {
                    this.waitForm.Hide();
                    this.waitForm.Dispose();
                }

                #endregion
            }
        }

        /// <summary>
        /// Edits the service properties.
        /// </summary>
        /// <param name="wmiService">The WMI service.</param>
        private void SetStartupType(ManagementObject wmiService)
        {
            // Changes the SQLBrowser startup type by running sc with the runas verb, which asks
            // Windows to run it elevated, and then re-reads StartMode. Reassigning the parameter
            // does not affect the caller's object. Any failure, such as the user declining
            // elevation, is logged and not rethrown, so the caller still goes on to start the
            // service.
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                // The runas verb only takes effect with UseShellExecute set to true, and output
                // cannot be redirected in that mode.
                psi.UseShellExecute = true;
                psi.RedirectStandardOutput = false;
                psi.WorkingDirectory = Environment.CurrentDirectory;
                psi.FileName = "sc";
                psi.Verb = "runas";
                // On a machine named PC1 the arguments are \\PC1 config SQLBrowser start= auto; sc
                // needs the space after start=.
                psi.Arguments = "\\\\" + Environment.MachineName + " config SQLBrowser start= auto";
                Process p = new Process();
                p.StartInfo = psi;
                p = Process.Start(psi);
                // WaitForExit returns only after sc ends, so the start mode below is
                // read after sc has finished.
                p.WaitForExit();

                // A fresh ManagementObject makes StartMode get fetched again after sc has run,
                // instead of coming from the caller's earlier snapshot.
                wmiService = new ManagementObject("Win32_Service.Name='SQLBrowser'");

                string startMode = wmiService["StartMode"].ToString();

                // Any value other than WMI's Auto means the change was not applied, and a
                // localized warning is shown.
                if (startMode != "Auto")
                {
                    DialogResult dialogResult = StandardHTMLDialog.Show(this.infrastructure.LanguageManager.GetString(0), this.infrastructure.LanguageManager.GetString(3618), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, this.infrastructure);
            }
        }

        /// <summary>
        /// Checks the and start service.
        /// </summary>
        private void CheckAndStartService()
        {

            // Starts the service only when it is not running. WaitForStatus blocks until the
            // state is Running or the timeout passes. The caller then waits a further 5000 ms before
            // returning.
            ServiceController service = new ServiceController("SQLBrowser");

            if (service.Status != ServiceControllerStatus.Running)
            {
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                Thread.Sleep(5000);
            }

        }

        #endregion

        #region IWizardPage Members

        /// <summary>
        /// Pages the show.
        /// </summary>
        public void PageShow(bool firstShow)
        {
            // All work happens only on the first show; later shows return at once, so coming back
            // to this page does not search again. The steps run in order on one thread:
            // ReadWarehouses, the service check, the server search, then ShowPage(1). An exception
            // before ShowPage is logged, and the wizard stays on this page.
            try
            {
                if (!firstShow) return;

                this.wizard.UpdateWizardButtons(true, false, false);

                wizard.ReadWarehouses();

                CheckSQLBrowserService();

                // worker_DoWork is called directly rather than through a BackgroundWorker, so it
                // runs synchronously on the caller's thread. A FileNotFoundException escaping it
                // is ignored, and the completion handler below is then called with placeholder
                // arguments so the wizard still moves on.
                try
                {
                    //Hledani svr
                    worker_DoWork(new object(), new DoWorkEventArgs(""));
                }
                catch (FileNotFoundException ex)
                {
                }

                //simulace ukonceni vyhledávání
                worker_RunWorkerCompleted(new object(), new RunWorkerCompletedEventArgs(new object(), new Exception(), true));
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, this.infrastructure);
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the worker control.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ignores its arguments; its only effect is to move the wizard to page 1.
            this.wizard.ShowPage(1);
        }

        /// <summary>
        /// Handles the DoWork event of the worker control.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Instances are gathered in a local list and the wizard's list is touched only at the
            // end. A registry failure is therefore logged and leaves SqlServerInstances unchanged.
            List<SQLServerInstanceInfo> result = new List<SQLServerInstanceInfo>();
            try
            {
                // Passing false searches the network, not only this machine. Any failure here is
                // swallowed, and the search continues with the registry alone.
                DataTable table = SMOApplication.EnumAvailableSqlServers(false);

                if (table.Rows.Count > 0)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // Rows for this machine are skipped, compared case-insensitively; local
                        // instances come from the registry below, which also supplies their
                        // version.
                        if (string.Compare(row["Server"].ToString(), Environment.MachineName, true) == 0) continue;

                        SQLServerInstanceInfo ssii = new SQLServerInstanceInfo();
                        ssii.FullName = row["Name"].ToString();
                        ssii.ServerName = row["Server"].ToString();
                        ssii.InstanceName = row["Instance"].ToString();
                        ssii.Version = row["Version"].ToString();
                        // IsLocal is parsed from the row's text, matched case-insensitively
                        // against "true".
                        ssii.IsLocal = (string.Compare(row["IsLocal"].ToString(), "true", true) == 0);

                        result.Add(ssii);
                    }
                }
            }

            catch { }

            // registr:

            try
            {
                // The registry chain works like this: InstalledInstances lists the instance names,
                // Instance Names\SQL maps each name to an instance id, and that id's
                // MSSQLServer\CurrentVersion key holds CurrentVersion. An instance missing any
                // link in the chain is skipped.
                RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft SQL Server");

                if (k != null)
                {
                    string[] installedInstances = (string[])k.GetValue("InstalledInstances", null);
                    if (installedInstances != null)
                    {
                        RegistryKey k2 = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft SQL Server\Instance Names\SQL");
                        if (k2 != null)
                        {
                            foreach (string instance in installedInstances)
                            {
                                string instanceId = (string)k2.GetValue(instance, null);

                                if (instanceId != null)
                                {
                                    RegistryKey k3 = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\Microsoft SQL Server\{0}\MSSQLServer\CurrentVersion", instanceId));

                                    if (k3 != null)
                                    {
                                        string currentVersion = (string)k3.GetValue("CurrentVersion", null);

                                        if (currentVersion != null)
                                        {
                                            // Instance SQLEXPRESS on machine PC1 gives
                                            // PC1\SQLEXPRESS, which is compared case-insensitively
                                            // with the entries already collected.
                                            string fullName = Environment.MachineName + "\\" + instance;

                                            bool found = false;

                                            // An existing entry matches only if it is marked
                                            // IsLocal and has the same full name. It then keeps
                                            // its data and gets the registry version only when its
                                            // own version is empty; with no match, a new local
                                            // entry is added.
                                            for (int i = 0; i < result.Count; i++)
                                            {
                                                if (result[i].IsLocal)
                                                {
                                                    if (string.Compare(result[i].FullName, fullName, true) == 0)
                                                    {
                                                        found = true;
                                                        if (result[i].Version == String.Empty) result[i].Version = currentVersion;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (!found)
                                            {
                                                SQLServerInstanceInfo ssii = new SQLServerInstanceInfo();
                                                ssii.FullName = fullName;
                                                ssii.InstanceName = instance;
                                                ssii.ServerName = Environment.MachineName;
                                                ssii.Version = currentVersion;
                                                ssii.IsLocal = true;
                                                result.Add(ssii);
                                            }
                                        }

                                        k3.Close();
                                    }
                                }
                            }

                            k2.Close();
                        }
                    }

                    k.Close();
                }

                // The list is sorted by FullName, ignoring case, and the wizard's list is cleared
                // and refilled together inside the lock on this page.
                result.Sort(new SQLServerInstanceInfoComparer());
                lock (this)
                {
                    this.wizard.SqlServerInstances.Clear();
                    this.wizard.SqlServerInstances.AddRange(result);
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex);
            }
        }

          #region IComparer<SQLServerInstanceInfo> Members

        /// <summary>
        /// Orders instances by FullName, ignoring case, for the sort in worker_DoWork.
        /// </summary>
        private class SQLServerInstanceInfoComparer : IComparer<SQLServerInstanceInfo>
        {

          #region IComparer<SQLServerInstanceInfo> Members

            public int Compare(SQLServerInstanceInfo x, SQLServerInstanceInfo y)
            {
                return string.Compare(x.FullName, y.FullName, true);
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Updates the GUI.
        /// </summary>
        public void UpdateGUI()
        {
            // Replaces the designer's fixed search text with the localized string.
            this.lblSearching.Text = this.infrastructure.LanguageManager.GetString(1673);
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return this.infrastructure; }
            set { this.infrastructure = value; }
        }

        public Wizard Wizard
        {
            get { return this.wizard; }
            set { this.wizard = value; }
        }

        public int GetNextPageIndex(bool nextBottonPressed)
        {
            // Returns -1 for either button. This page leaves through ShowPage(1) in PageShow, not
            // through a next-page index.
            return -1;
        }

        #endregion
    }
}
