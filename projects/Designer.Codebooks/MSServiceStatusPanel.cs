/*
 * Shows, in a 30-pixel strip, whether a named module is enabled for a shop domain, and remembers
 * the last answer in the SQL configuration under a key built from the class name, domain and
 * module name. The public constructor paints the remembered state. If that state is unchecked, it
 * fills in missing connection values from the configuration manager and checks the server on a
 * worker thread. The check logs in through the exchange web-service proxy at the domain, asks for
 * the module status, saves it and updates colour, label and buttons. The worker hands control
 * changes to the UI thread with Invoke. The recheck button runs the same check synchronously
 * behind a wait form, and the activate button opens the request form in the browser.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Threading;

using wwwService = Quaretix.ValleTra.Designer.Codebooks.cz.valletra.www;

using Quaretix.ValleTra.Designer.WaitForm;
using Quaretix.ValleTra.Designer.Codebooks.Localizations;
using Quaretix.ValleTra.Designer.GUI.Dialogs;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// The background colour carries the state: LightGreen for enabled, Salmon for disabled and the
    /// ActiveBorder system colour for unchecked or failed. The label carries the matching localized
    /// text.
    /// </summary>
    public class MSServiceStatusPanel : Panel
    {
        /// <summary>
        /// Filled with this.GetType().Name, so a derived panel class reads and writes its own
        /// section, for example "Modules.GUI.Codebooks.MSServiceStatusPanel" for this class.
        /// </summary>
        private const string CONFIG_STATUS_SECTION_NAME = "Modules.GUI.Codebooks.{0}";
        /// <summary>
        /// Filled with domain then module name; for domain "shop.example.com" and module "Export"
        /// the key is "shop.example.com.Export", so each domain and module pair keeps its own
        /// remembered state.
        /// </summary>
        private const string CONFIG_STATUS_DOMAIN_SERVICE_KEY = "{0}.{1}";
        /// <summary>
        /// Supplies localized strings, the SQL configuration, the configuration manager and the
        /// warehouse index; it is assigned only by the public constructor.
        /// </summary>
        Modules.DesignerInfrastructure infrastructure;

        /// <summary>
        /// The label and both buttons are created in InitializeComponent and placed, captioned and
        /// wired up in SetControls, which must run after it.
        /// </summary>
        private Label lblServiceStatus;
        private Button btnServiceCheck;
        private Button btnActivateService;

        /// <summary>
        /// Setting this only changes the field; no check runs, and the configuration key used by
        /// LoadLastState and SaveLastState follows the new value.
        /// </summary>
        public string DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }

        /// <summary>
        /// Needed for the network check together with the password; when still empty,
        /// CheckParameters reads it from the shop connection section.
        /// </summary>
        public string ServerUser
        {
            get { return serverUser; }
            set { serverUser = value; }
        }

        public string ServerPassword
        {
            get { return serverPassword; }
            set { serverPassword = value; }
        }

        /// <summary>
        /// Used as the module name in GetModuleStatus, in the state key and in the activation form
        /// query.
        /// </summary>
        public string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }
        private bool revers = true;
        /// <summary>
        /// Empty defaults let every string.IsNullOrEmpty test treat an unset value as missing.
        /// </summary>
        private string domainName = string.Empty;
        private string serviceName = string.Empty;
        private string serverUser = string.Empty;
        private string serverPassword = string.Empty;

        /// <summary>
        /// Disposed in Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Saved to the configuration as its int value: ENABLED 0, DISABLED 1, UNCHECKED 2. A
        /// stored int outside this range is still cast and returned by LoadLastState but matches
        /// none of the switch cases that act on it.
        /// </summary>
        public enum ServiceState: int
        {
            ENABLED = 0,
            DISABLED,
            UNCHECKED
        };

        #region Contructors
        /// <summary>
        /// Builds the controls but sets no domain, module or infrastructure, and neither loads
        /// state nor starts a check.
        /// </summary>
        private MSServiceStatusPanel()
        {
            InitializeComponent();

            SetControls();
        }
        /// <summary>
        /// Adds the panel to the container first, so the container disposes it together with its
        /// other components.
        /// </summary>
        private MSServiceStatusPanel(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();

            SetControls();
        }
        /// <summary>
        /// The order matters: controls must exist before SetControls lays them out, and
        /// infrastructure must be assigned before SetControls reads localized captions from it.
        /// User and password are not passed here; they come from the properties or from
        /// CheckParameters.
        /// </summary>
        public MSServiceStatusPanel(string domainName, string serviceName, Modules.DesignerInfrastructure Infrastructure)
        {
            InitializeComponent();

            this.domainName = domainName;
            this.serviceName = serviceName;

            infrastructure = Infrastructure;

            SetControls();
            // Paints the remembered colour and label; the returned state is not used here, because
            // CheckStateAfterStart reads it again to decide what to do.
            LoadLastState();
            CheckStateAfterStart();
        }
        #endregion


        #region Checks
        /// <summary>
        /// Chooses the start-up action from the remembered state: enabled hides the activate
        /// button, disabled shows it, and unchecked launches a network check. The check button is
        /// disabled while deciding and re-enabled in finally, but the worker disables it again
        /// through Invoke until its result arrives.
        /// </summary>
        private void CheckStateAfterStart()
        {
            btnServiceCheck.Enabled = false;

            try
            {
                switch (LoadLastState())
                {
                    case ServiceState.ENABLED:
                        btnActivateService.Visible = false;
                        break;
                    case ServiceState.DISABLED:
                        btnActivateService.Visible = true;
                        break;
                    case ServiceState.UNCHECKED:
                        // Fills in any empty domain, user and password from the configuration
                        // before the worker thread reads those fields.
                        CheckParameters();
                        // The handle is made here, on the panel's thread, before the worker starts,
                        // so the worker can hand its changes of the panel's controls to this thread
                        // with Invoke.
                        CreateControl();
                        // The thread is not joined, so the constructor returns at once and the
                        // result reaches the controls later through Invoke.
                        Thread thread = new Thread(new ThreadStart(CheckServiceInThread));
                        thread.Start();
                        break;
                }
            }
            catch (Exception exception)
            {
                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);
            }
            finally
            {
                btnServiceCheck.Enabled = true;
            }
        }
        /// <summary>
        /// Runs on the worker thread, so every change to a control goes through Invoke, while
        /// SaveLastState and logging run directly on this thread. Outcomes reach ResultMethod as
        /// codes: 1 enabled, 2 disabled, 4 login refused, 5 any exception.
        /// </summary>
        private void CheckServiceInThread()
        {
            try
            {
                wwwService.ExchangeLogin exchangeLogin;
                string www;
                wwwService.RequestResult lr;
                wwwService.EnumModuleStatus result;

                this.Invoke((MethodInvoker)delegate
                {
                    btnServiceCheck.Enabled = false;
                    lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.NETWORK_CHECK);
                });

                // All four values are required; with an empty password, for example, the panel
                // turns grey, asks for the parameters to be saved, stores UNCHECKED and makes no
                // network call.
                if (string.IsNullOrEmpty(serviceName) || string.IsNullOrEmpty(domainName) || string.IsNullOrEmpty(serverUser) || string.IsNullOrEmpty(serverPassword))
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.NETWORK_SAVE_PARAMS_AND_CHECK);
                        btnServiceCheck.Enabled = true;
                    });
                    SaveLastState(ServiceState.UNCHECKED);
                    return;
                }
                else
                {
                    exchangeLogin = new wwwService.ExchangeLogin();

                    www = domainName.TrimEnd('/');
                    www = www.StartsWith("http://") || www.StartsWith("https://") ? www : "http://" + www;

                    // A cookie container on the proxy makes cookies returned by SimpleLogin go out
                    // again with GetModuleStatus on the same proxy instance.
                    exchangeLogin.CookieContainer = new System.Net.CookieContainer();

                    www += "/valletra/webservices/exchange.asmx";
                    exchangeLogin.Url = www;

                    lr = exchangeLogin.SimpleLogin(serverUser, serverPassword, "1");


                    // The module status is asked for only after a successful login; a refused
                    // login leaves the state UNCHECKED and reports code 4.
                    if (lr.Result)
                    {
                        // A status other than ENABLED or DISABLED only logs an event; nothing is
                        // saved and the controls are not updated.
                        result = exchangeLogin.GetModuleStatus(serviceName).Status;

                        if (result == wwwService.EnumModuleStatus.ENABLED)
                        {
                            this.Invoke((MethodInvoker)delegate { this.BackColor = System.Drawing.Color.LightGreen; });
                            SaveLastState(ServiceState.ENABLED);

                            // If Invoke throws InvalidOperationException, which Control.Invoke
                            // raises when the panel has no usable handle, ResultMethod is called
                            // directly on this thread instead.
                            try
                            {
                                // The code is passed as a boxed int through resultDelegate, which
                                // is why ResultMethod tests for int before switching.
                                this.Invoke(new resultDelegate(ResultMethod), 1);
                            }
                            catch (InvalidOperationException)
                            {
                                ResultMethod(1);
                            }
                        }
                        else if (result == wwwService.EnumModuleStatus.DISABLED)
                        {
                            this.Invoke((MethodInvoker)delegate { this.BackColor = System.Drawing.Color.Salmon; });
                            SaveLastState(ServiceState.DISABLED);

                            try
                            {
                                this.Invoke(new resultDelegate(ResultMethod), 2);
                            }
                            catch (InvalidOperationException)
                            {
                                ResultMethod(2);
                            }
                        }
                        else
                        {
                            ProtocolSender.Instance.LogEvent("Byl zaznamenám jiný stav než EnumModuleStatus.ENABLED, DISABLED");
                        }
                    }
                    else
                    {
                        // Login refused: grey colour and UNCHECKED are saved, and ResultMethod
                        // shows the not-found text with the activate button.
                        this.Invoke((MethodInvoker)delegate { this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder); });
                        SaveLastState(ServiceState.UNCHECKED);

                        this.Invoke(new resultDelegate(ResultMethod), 4);
                    }
                }
            }
            catch (System.Web.Services.Protocols.SoapException soapException)
            {
                this.Invoke((MethodInvoker)delegate { this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder); });
                SaveLastState(ServiceState.UNCHECKED);

                try
                {
                    this.Invoke(new resultDelegate(ResultMethod), 5);
                }
                catch (InvalidOperationException)
                {
                    // Fallback when Invoke fails: controls are set directly, and any exception
                    // from doing so is swallowed so the handler can still log.
                    try
                    {
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                        btnActivateService.Visible = true;
                        btnServiceCheck.Enabled = true;
                    }
                    catch { }
                }

                ProtocolSender.Instance.Logger(soapException, infrastructure, "Na '" + domainName + "' není aktivována webová služba pro '" + serviceName + "'");
            }
            catch (System.Net.WebException webException)
            {
                this.Invoke((MethodInvoker)delegate { this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder); });
                SaveLastState(ServiceState.UNCHECKED);

                try
                {
                    this.Invoke(new resultDelegate(ResultMethod), 5);
                }
                catch (InvalidOperationException)
                {
                    try
                    {
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                        btnActivateService.Visible = true;
                        btnServiceCheck.Enabled = true;
                    }
                    catch { }
                }

                this.Invoke((MethodInvoker)delegate
                {
                    StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION), 
                        infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_WRONG_SHOP_DOMAIN_IN_MANAGER), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Information);
                });

                ProtocolSender.Instance.LogException(webException, infrastructure, "Na '" + domainName + "' nemají v manažeru správně zadanou adresu s www, protože používají přesměrování.'");
            }
            catch (Exception exception)
            {
                this.Invoke((MethodInvoker)delegate { this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder); });
                SaveLastState(ServiceState.UNCHECKED);

                try
                {
                    this.Invoke(new resultDelegate(ResultMethod), 5);
                }
                catch (InvalidOperationException)
                {
                    try
                    {
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                        btnActivateService.Visible = true;
                        btnServiceCheck.Enabled = true;
                    }
                    catch { }
                }

                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);
            }
        }

        /// <summary>
        /// Must run on the UI thread because it sets control properties. Code 1 shows the enabled
        /// text and hides the activate button. Code 2 shows the disabled text. Codes 3 to 5 and any
        /// non-int argument show the not-found text, and these cases show the activate button. An
        /// int with no case, for example 6, changes nothing.
        /// </summary>
        private void ResultMethod(object resultNumber)
        {
            if (resultNumber is int)
            {
                switch ((int)resultNumber)
                {
                    case 1:
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_ENABLED);
                        btnActivateService.Visible = false;
                        btnServiceCheck.Enabled = true;
                        break;
                    case 2:
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_DISABLED);
                        btnActivateService.Visible = true;
                        btnServiceCheck.Enabled = true;
                        break;
                    case 3:
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                        btnActivateService.Visible = true;
                        btnServiceCheck.Enabled = true;
                        break;
                    case 4:
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                        btnActivateService.Visible = true;
                        btnServiceCheck.Enabled = true;
                        break;
                    case 5:
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                        btnActivateService.Visible = true;
                        btnServiceCheck.Enabled = true;
                        break;
                }
            }
            else
            {
                lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                btnActivateService.Visible = true;
                btnServiceCheck.Enabled = true;
            }
        }
        #endregion

        #region SQLConfig
        /// <summary>
        /// Returns the remembered state and paints its colour and label. An empty module or domain,
        /// a missing value, a value that is not an int, or a read error all give UNCHECKED. The
        /// activate button is not touched here.
        /// </summary>
        private ServiceState LoadLastState()
        {
            try
            {
                if (string.IsNullOrEmpty(serviceName) || string.IsNullOrEmpty(domainName))
                {
                    this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                }
                else
                {
                    // Reads, for example, section "Modules.GUI.Codebooks.MSServiceStatusPanel" and
                    // key "shop.example.com.Export".
                    object o = infrastructure.SQLConfig.ReadValue(string.Format(CONFIG_STATUS_SECTION_NAME, this.GetType().Name), string.Format(CONFIG_STATUS_DOMAIN_SERVICE_KEY, domainName, serviceName));

                    if (o == null)
                    {
                        this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                    }
                    else if (o is int)
                    {
                        // Unboxing works because ServiceState's underlying type is int; a stored 1
                        // becomes DISABLED.
                        ServiceState state = (ServiceState)o;

                        switch (state)
                        {
                            case ServiceState.ENABLED:
                                this.BackColor = System.Drawing.Color.LightGreen;
                                lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_ENABLED);
                                break;
                            case ServiceState.DISABLED:
                                this.BackColor = System.Drawing.Color.Salmon;
                                lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_DISABLED);
                                break;
                            case ServiceState.UNCHECKED:
                                this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                                break;
                        }

                        return state;
                    }
                }

                return ServiceState.UNCHECKED;
            }
            catch (Exception exception)
            {
                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);
                return ServiceState.UNCHECKED;
            }
        }

        /// <summary>
        /// Writes the state as an int under the same section and key as LoadLastState. Nothing is
        /// written when the module or domain is empty. Exceptions are logged and not rethrown, so
        /// calls made from inside the check's catch blocks cannot raise a second exception.
        /// </summary>
        private void SaveLastState(ServiceState serviceState)
        {
            try
            {
                if (!string.IsNullOrEmpty(serviceName) && !string.IsNullOrEmpty(domainName))
                {
                    infrastructure.SQLConfig.WriteValue(string.Format(CONFIG_STATUS_SECTION_NAME, this.GetType().Name), string.Format(CONFIG_STATUS_DOMAIN_SERVICE_KEY, domainName, serviceName), (int)serviceState);
                }

            }
            catch (Exception exception)
            {
                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);
            }
        }
        #endregion
        /// <summary>
        /// Buttons get their Left position only in the Resize handler, so their placement follows
        /// the panel width. Captions come from the language manager, which must already be
        /// available.
        /// </summary>
        private void SetControls()
        {
            //panel height
            this.Height = 30;
            this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);

            //Resize handlers
            this.Resize += new EventHandler(MSServiceStatusPanel_Resize);

            //anchors
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            //lblServiceStatus
            lblServiceStatus.Left = 7;
            lblServiceStatus.Top = 7;
            lblServiceStatus.Font = new Font("Microsoft Sans Serif", 10);
            this.Controls.Add(lblServiceStatus);

            //btnServiceCheck
            btnServiceCheck.Width = btnServiceCheck.PreferredSize.Width;
            btnServiceCheck.Height = btnServiceCheck.PreferredSize.Height;
            btnServiceCheck.Top = 3;
            btnServiceCheck.Click += new EventHandler(btnServiceCheck_Click);
            btnServiceCheck.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.RECHECK);

            this.Controls.Add(btnServiceCheck);

            //btnActivateService
            btnActivateService.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.ACTIVATE_MODULE);
            btnActivateService.Width = btnActivateService.PreferredSize.Width;
            btnActivateService.Height = btnActivateService.PreferredSize.Height;
            btnActivateService.Top = 3;
            btnActivateService.Click += new EventHandler(btnActivateService_Click);
            btnActivateService.Visible = true; //default visiblity
            this.Controls.Add(btnActivateService);

            //bringtofront buttons
            btnServiceCheck.BringToFront();
            btnActivateService.BringToFront();
        }

        /// <summary>
        /// Check Method
        /// </summary>
        private void CheckServiceStatus()
        {
            try
            {
                // Same four required values as the worker check; when any is missing, nothing is
                // sent to the server.
                if (string.IsNullOrEmpty(serviceName) || string.IsNullOrEmpty(serverPassword) || string.IsNullOrEmpty(serverUser) || string.IsNullOrEmpty(domainName))
                {
                    this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                    lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.NETWORK_SAVE_PARAMS_AND_CHECK);
                    SaveLastState(ServiceState.UNCHECKED);
                    btnServiceCheck.Enabled = true;
                    return;
                }

                wwwService.ExchangeLogin exchangeLogin = new wwwService.ExchangeLogin();

                string www = domainName.TrimEnd('/');
                www = www.StartsWith("http://") || www.StartsWith("https://") ? www : "http://" + www;

                exchangeLogin.CookieContainer = new System.Net.CookieContainer();

                www += "/valletra/webservices/exchange.asmx";
                exchangeLogin.Url = www;

                wwwService.RequestResult lr = exchangeLogin.SimpleLogin(serverUser, serverPassword, "1");

                if (lr.Result)
                {
                    // A status other than ENABLED or DISABLED leaves colour, label and saved state
                    // as they were.
                    wwwService.EnumModuleStatus result = exchangeLogin.GetModuleStatus(serviceName).Status;

                    if (result == wwwService.EnumModuleStatus.ENABLED)
                    {
                        this.BackColor = System.Drawing.Color.LightGreen;
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_ENABLED);
                        SaveLastState(ServiceState.ENABLED);
                        btnActivateService.Visible = false;
                    }
                    else if (result == wwwService.EnumModuleStatus.DISABLED)
                    {
                        this.BackColor = System.Drawing.Color.Salmon;
                        lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_DISABLED);
                        SaveLastState(ServiceState.DISABLED);
                        btnActivateService.Visible = true;
                    }
                }
                else
                {
                    // Refused login: not-found text and UNCHECKED are shown and saved, with the
                    // activate button hidden.
                    lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                    this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                    SaveLastState(ServiceState.UNCHECKED);
                    btnActivateService.Visible = false;
                }

            }
            catch (System.Web.Services.Protocols.SoapException soapException)
            {
                lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                SaveLastState(ServiceState.UNCHECKED);

                btnActivateService.Visible = true;

                ProtocolSender.Instance.LogException(soapException, infrastructure, "Na '" + domainName + "' není aktivována webová služba pro '" + serviceName + "'");
            }
            catch (System.Net.WebException webException)
            {
                lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                SaveLastState(ServiceState.UNCHECKED);

                btnActivateService.Visible = true;

                // Shown while still inside the click handler, so the dialog appears before the
                // wait form is hidden.
                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION),
                    infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_WRONG_SHOP_DOMAIN_IN_MANAGER),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                ProtocolSender.Instance.LogException(webException, infrastructure, "Na '" + domainName + "' nemají v manažeru správně zadanou adresu s www, protože používají přesměrování.'");
            }
            catch (Exception exception)
            {
                MessageBox.Show(infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.NETWORK_CHECK_BAD_PARAMS), infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION));
                lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.MODULE_NOT_FOUND);
                this.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ActiveBorder);
                SaveLastState(ServiceState.UNCHECKED);

                btnActivateService.Visible = true;

                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);
            }
        }

        /// <summary>
        /// Reads section "Shop.Connection." plus the warehouse index, for example
        /// "Shop.Connection.2", and fills only the fields that are still empty. Values from the
        /// constructor or properties therefore win, and the module name is never filled here.
        /// Without infrastructure nothing happens, and read errors are logged.
        /// </summary>
        private void CheckParameters()
        {
            try
            {
                if (infrastructure != null)
                {
                    string section = "Shop.Connection." + infrastructure.WarehouseIndex.ToString();

                    if (infrastructure.ConfigManager.SectionExists(section))
                    {
                        if (string.IsNullOrEmpty(domainName))
                        {
                            if (infrastructure.ConfigManager.ValueExists(section, "WWWAddress"))
                            {
                                domainName = infrastructure.ConfigManager.ReadValue(section, "WWWAddress");
                            }
                        }
                        if (string.IsNullOrEmpty(serverUser))
                        {
                            if (infrastructure.ConfigManager.ValueExists(section, "ServerUser"))
                            {
                                serverUser = infrastructure.ConfigManager.ReadValue(section, "ServerUser");
                            }
                        }
                        if (string.IsNullOrEmpty(serverPassword))
                        {
                            if (infrastructure.ConfigManager.ValueExists(section, "ServerPassword"))
                            {
                                serverPassword = infrastructure.ConfigManager.ReadValue(section, "ServerPassword");
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);
            }
        }

        #region events
        /// <summary>
        /// Disables the check button, fills missing parameters and runs the synchronous check;
        /// finally re-enables the button even when the check throws.
        /// </summary>
        private void CheckService()
        {
            try
            {
                btnServiceCheck.Enabled = false;

                CheckParameters();

                CheckServiceStatus();
            }
            catch (Exception exception)
            {
                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);
            }
            finally
            {
                btnServiceCheck.Enabled = true;
            }
        }

        /// <summary>
        /// Places the buttons 4 pixels apart from the right edge. With a panel width of 400 and a
        /// check button 90 wide, its Left is 306; an activate button 110 wide then gets 306 − 114 =
        /// 192.
        /// </summary>
        void MSServiceStatusPanel_Resize(object sender, EventArgs e)
        {
            btnServiceCheck.Left = this.Width - (btnServiceCheck.Width + 4);
            btnActivateService.Left = btnServiceCheck.Left - (btnActivateService.Width + 4);
        }

        /// <summary>
        /// The check runs synchronously on the UI thread, so the wait form's bar sits at a fixed 50
        /// of 100 while the call blocks. The caption switches to the checking text first.
        /// </summary>
        void btnServiceCheck_Click(object sender, EventArgs e)
        {
            lblServiceStatus.Text = infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.NETWORK_CHECK);

            btnServiceCheck.Enabled = false;

            WaitFormHelper waitFormHelper = null;

            try
            {
                waitFormHelper = new WaitFormHelper(infrastructure, false);
                waitFormHelper.SetInfoLabel(infrastructure.LanguageManager.GetString(MSServiceStatusPanelLocalization.NETWORK_CHECK_DESC));
                waitFormHelper.SetProgressBarMaxValue(100);
                waitFormHelper.Show();

                waitFormHelper.SetProgressBarValue(50);

                CheckService();

                waitFormHelper.Hide();
                waitFormHelper.Dispose();
                waitFormHelper.Dispose();
            }
            catch (Exception exception)
            {
                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName);

                if (waitFormHelper != null) waitFormHelper.Dispose();
            }
            finally
            {
                // The button is re-enabled here as well, so it comes back even if the wait form
                // cannot be created or shown.
                btnServiceCheck.Enabled = true;

                if (waitFormHelper != null) waitFormHelper.Dispose();
            }
        }

        /// <summary>
        /// Opens the activation request form by starting a process whose file name is the URL.
        /// Module and domain are added as query values only when present, escaped with
        /// Uri.EscapeDataString; for example, "my shop" becomes "my%20shop".
        /// </summary>
        void btnActivateService_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process pr = new System.Diagnostics.Process();

            try
            {
                if (string.IsNullOrEmpty(serviceName) && string.IsNullOrEmpty(domainName))
                    pr.StartInfo.FileName = "http://www.vendor-portal.example/Specialni-moduly/Zadost-o-aktivaci-modulu/";
                else if (string.IsNullOrEmpty(serviceName) && !string.IsNullOrEmpty(domainName))
                    pr.StartInfo.FileName = "http://www.vendor-portal.example/Specialni-moduly/Zadost-o-aktivaci-modulu/?ShopDomain=" + Uri.EscapeDataString(domainName);
                else if (!string.IsNullOrEmpty(serviceName) && string.IsNullOrEmpty(domainName))
                    pr.StartInfo.FileName = "http://www.vendor-portal.example/Specialni-moduly/Zadost-o-aktivaci-modulu/?ModuleName=" + Uri.EscapeDataString(serviceName);
                else
                    pr.StartInfo.FileName = "http://www.vendor-portal.example/Specialni-moduly/Zadost-o-aktivaci-modulu/?ModuleName=" + Uri.EscapeDataString(serviceName) + "&ShopDomain=" + Uri.EscapeDataString(domainName);


                pr.Start();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION),
                    string.Format(infrastructure.LanguageManager.GetString(CommonLocalization.CANNOT_OPEN_URL_IN_BROWSER), pr.StartInfo.FileName) + "<br>" +
                    @"Požadovaný formulář je na adrese <a>http://www.vendor-portal.example/Specialni-moduly/Zadost-o-aktivaci-modulu/</a>",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            catch (Exception exception)
            {
                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION),
                    string.Format(infrastructure.LanguageManager.GetString(CommonLocalization.CANNOT_OPEN_URL_IN_BROWSER), pr.StartInfo.FileName) + "<br>" +
                    @"Požadovaný formulář je na adrese <a>http://www.vendor-portal.example/Specialni-moduly/Zadost-o-aktivaci-modulu/</a>",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                ProtocolSender.Instance.LogException(exception, infrastructure, serviceName + "\npr.StartInfo.FileName: " + pr.StartInfo.FileName);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Disposes the container's components before the base Panel disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Matches ResultMethod's object parameter, so the outcome code can be passed through
        /// Control.Invoke's argument array.
        /// </summary>
        private delegate void resultDelegate(object o);

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Creates the three controls with default captions; SetControls replaces the button
        /// captions with localized text, and the label text is replaced whenever a state is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblServiceStatus = new System.Windows.Forms.Label();
            this.btnServiceCheck = new System.Windows.Forms.Button();
            this.btnActivateService = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblServiceStatus
            // 
            this.lblServiceStatus.AutoSize = true;
            this.lblServiceStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblServiceStatus.Location = new System.Drawing.Point(0, 0);
            this.lblServiceStatus.Name = "lblServiceStatus";
            this.lblServiceStatus.Size = new System.Drawing.Size(100, 23);
            this.lblServiceStatus.TabIndex = 0;
            this.lblServiceStatus.Text = "Stav služby";
            // 
            // btnServiceCheck
            // 
            this.btnServiceCheck.Location = new System.Drawing.Point(0, 0);
            this.btnServiceCheck.Name = "btnServiceCheck";
            this.btnServiceCheck.Size = new System.Drawing.Size(75, 23);
            this.btnServiceCheck.TabIndex = 0;
            this.btnServiceCheck.Text = "Service Check";
            this.btnServiceCheck.UseVisualStyleBackColor = true;
            // 
            // btnActivateService
            // 
            this.btnActivateService.Location = new System.Drawing.Point(0, 0);
            this.btnActivateService.Name = "btnActivateService";
            this.btnActivateService.Size = new System.Drawing.Size(75, 23);
            this.btnActivateService.TabIndex = 0;
            this.btnActivateService.Text = "Activate Service";
            this.btnActivateService.UseVisualStyleBackColor = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
