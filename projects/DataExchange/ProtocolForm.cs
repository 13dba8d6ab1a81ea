using System;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.DataExchange 
{
    /// <summary>
    /// Okno pro zobrazeni protokolu opracovani prijatych dat.
    /// </summary>
    public partial class ProtocolForm : Form
    {

        /// <summary>
        /// Prostredni pro zobrazeni protokulu.
        /// </summary>
        ProtocolControl protocolControl = null;
        private string pf = string.Empty;


        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ProtocolForm() 
        {
            InitializeComponent();
            protocolControl = new ProtocolControl();
            ThemeColorManager.ThemeForm(this);
        }


        /// <summary>
        /// Zavola akci ulozeni protokolu.
        /// </summary>
        /// <param name="sender">...</param>
        /// <param name="e">...</param>
        private void btnSaveProtocol_Click(object sender, EventArgs e) 
        {
            protocolControl.SaveProtocol();
        }


        /// <summary>
        /// Zavola akci odeslani emailu se zpravou protokolu.
        /// </summary>
        /// <param name="sender">...</param>
        /// <param name="e">...</param>
        private void button3_Click(object sender, EventArgs e) 
        {
            // The dialog closes only when sending reports success; on failure it stays open so the
            // user can save or retry.
            if (protocolControl.SendProtocol())
                base.Close();
        }


        /// <summary>
        /// Aktualizace GUI dialogu.
        /// </summary>
        private void UpdateGui() {
            this.Text = ExchangeClientControl.InstanceInfo.LangManager.GetString(2414); //"Protokol datové výměny";
            btnSaveProtocol.Text = ExchangeClientControl.InstanceInfo.LangManager.GetString(2415);
            button3.Text = ExchangeClientControl.InstanceInfo.LangManager.GetString(2416);

            this.tpHeader.Text = ExchangeClientControl.InstanceInfo.LangManager.GetString(2414); //"Protokol datové výměny";
            this.button1.Text= ExchangeClientControl.InstanceInfo.LangManager.GetString(74);//"Zavřít";


            // Theming is applied again after the texts change, in addition to the constructor
            // call.
            ThemeColorManager.ThemeForm(this);
        }


        /// <summary>
        /// Nazev souboru protokolu.
        /// </summary>
        public string ProtocolFile  
        {
            get 
            {
                return protocolControl.FileName;
            }
            set 
            {
                // The setter only stores the path for loading on Shown; the getter returns the
                // control's own file name, so a value read back may differ from the one set.
                pf = value;
            }
        }

        /// <summary>
        /// Zobrazeni dialogu.
        /// </summary>
        /// <param name="sender">...</param>
        /// <param name="e">...</param>
        private void ProtocolForm_Shown(object sender, EventArgs e) {

            UpdateGui();

            // Clearing first keeps a single protocol control in the panel if Shown fires again.
            this.pBrowser.Controls.Clear();
            this.pBrowser.Controls.Add(this.protocolControl);
            this.protocolControl.Dock = DockStyle.Fill;

            // The control is created in the constructor but added to the panel and loaded only
            // here, when the form is first shown, so the path set through ProtocolFile before
            // ShowDialog is what gets displayed.
            this.protocolControl.ViewDocument(pf);
        }

    }
}
