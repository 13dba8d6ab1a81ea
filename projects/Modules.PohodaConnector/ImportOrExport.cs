/*
 * A wizard page offering a choice between import and export, and naming the next page from
 * whichever radio button is checked. The constructor that takes a connector manager first builds
 * the controls through the parameterless one. It then replaces the captions with localized
 * strings, stores itself in the static instance field and keeps the manager. Import starts checked
 * from the designer, so the page is valid as soon as it appears.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.WizardModule;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.DataExchange.DataConnectors.Pohoda;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using system=System;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    public partial class ImportOrExport : UserControl, IWizardPage
    {
        /// <summary>
        /// Assigned only by the constructor taking a connector manager, and overwritten by each
        /// later such construction, so it refers to the most recent one or stays null.
        /// </summary>
        private static ImportOrExport instance = null;
		public static string Key { get { return "ImportOrExport"; } }
		#region public properties
        public static ImportOrExport Instance
        {
			get { return instance; }
		}
        #endregion

        private DefaultWizard _wizard;
        public DefaultWizard Wizard
        {
            get
            {
                return _wizard;
            }
            set
            {
                _wizard = value;
            }
        }
        private PohodaConnectorManager connectorManager;

        public ImportOrExport()
        {
            InitializeComponent();
        }
        public ImportOrExport(PohodaConnectorManager connectorManager)
            : this()
        {
            try
            {
                // If any GetString call throws, the exception is logged and the remaining
                // assignments are skipped, including instance and connectorManager.
                gbImportOrExport.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3707);
                rbImport.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3705) + " " + InstanceInfo.Infrastructure.LanguageManager.GetString(0);
                rbExport.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3706) + " " + InstanceInfo.Infrastructure.LanguageManager.GetString(0);

                instance = this;
                this.connectorManager = connectorManager;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
        #region ImportWizard Members

        public string HelpKeyword
        {
            get { return string.Empty; }
        }

        public string PageKey
        {
            get { return ImportOrExport.Key; }
        }

        public string PageCaption
        {
            get { return InstanceInfo.Infrastructure.LanguageManager.GetString(3955); }
        }

		/// <summary>
		/// Export is the main branch: NextPageKey returns this key when Export is checked, and the
		/// import page key otherwise.
		/// </summary>
		public string MainNextPageKey
		{
            get { return SettingForExport.Key; }
        }
        public string NextPageKey
        {
            get
            {
                // The empty-string result below is reached only when neither radio button is
                // checked.
                if (rbExport.Checked)
                    return MainNextPageKey;
                else if (rbImport.Checked)
                    return SettingForImport.Key;
                
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Nothing is stored here, because the choice is read live by NextPageKey. The method
        /// returns true when either option is checked, and false after a logged exception.
        /// </summary>
        public bool ValidAndSave()
        {
            try
            {
                if (rbImport.Checked || rbExport.Checked)
                    return true;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
            return false;
        }

        public void Shown()
        {}

        public bool CanClose
        {
            get { return true; }
        }

        public void WizardClosing(object sender, FormClosingEventArgs e)
        {}

        #endregion

        /// <summary>
        /// Filling the parent happens on Load, and a failure is logged instead of thrown.
        /// </summary>
        private void ImportOrExport_Load(object sender, EventArgs e)
        {
            try
            {
                this.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
    }
}
