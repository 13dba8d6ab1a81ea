using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Toolbar item with the data exchange buttons of one data kind (SyncStructure.SyncType). Each
    /// button raises BeforeAction (the button is the sender), then moves the data to or from the
    /// shop's web server (ShopDataTransfer).
    /// </summary>
    public class DataExchangeStrip : ToolStripControlHost
    {
        /// <summary>
        /// Which transfers a screen offers, and the data kind (e.g. "LAYOUT", "SETTINGS").
        /// </summary>
        public class SyncStructure
        {
            public bool DownloadAll;
            public bool UploadAll;
            public bool UploadChanges;
            public bool DownloadChanges;
            public bool SyncEnabled;
            public string SyncType;
        }

        // String ids of the button texts.
        private const int StrSync = 4903;
        private const int StrDownloadAll = 4904;
        private const int StrDownloadChanges = 4905;
        private const int StrUploadAll = 4906;
        private const int StrUploadChanges = 4907;

        private ToolStrip strip;
        private DesignerInfrastructure infrastructure;
        private string syncType;

        /// <summary>
        /// Raised before a transfer starts, so that the screen can save its pending changes.
        /// </summary>
        public event EventHandler BeforeAction;

        public DataExchangeStrip() : base(new ToolStrip())
        {
            strip = (ToolStrip)Control;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Dock = DockStyle.None;
            strip.BackColor = System.Drawing.Color.Transparent;
            foreach (string action in new string[] { "Sync", "DownloadAll", "DownloadChanges", "UploadAll", "UploadChanges" })
            {
                ToolStripButton button = new ToolStripButton();
                // The screens tell the buttons apart by these names (023 LayoutModule).
                button.Name = "ts" + action;
                button.Tag = action;
                button.DisplayStyle = ToolStripItemDisplayStyle.Text;
                button.Available = false;
                button.Click += new EventHandler(Button_Click);
                strip.Items.Add(button);
            }
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set { infrastructure = value; }
        }

        /// <summary>
        /// Shows the buttons that syncStructure allows. Set Infrastructure first: it gives the texts.
        /// </summary>
        public void LoadStrips(SyncStructure syncStructure)
        {
            syncType = syncStructure.SyncType;
            SetButton("tsSync", syncStructure.SyncEnabled, StrSync);
            SetButton("tsDownloadAll", syncStructure.DownloadAll, StrDownloadAll);
            SetButton("tsDownloadChanges", syncStructure.DownloadChanges, StrDownloadChanges);
            SetButton("tsUploadAll", syncStructure.UploadAll, StrUploadAll);
            SetButton("tsUploadChanges", syncStructure.UploadChanges, StrUploadChanges);
            strip.PerformLayout();
            Size = strip.PreferredSize;
        }

        private void SetButton(string name, bool available, int textId)
        {
            ToolStripItem button = strip.Items[name];
            button.Available = available;
            if (infrastructure != null && infrastructure.LanguageManager != null)
                button.Text = infrastructure.LanguageManager.GetString(textId);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (BeforeAction != null)
                BeforeAction(sender, EventArgs.Empty);
            try
            {
                new ShopDataTransfer(infrastructure, syncType).Run((string)((ToolStripItem)sender).Tag);
            }
            catch (Exception exception) when (exception is System.Net.WebException || exception is System.Xml.XmlException || exception is FormatException)
            {
                // The shop's web server unreachable, refusing the login or answering with something else
                // than the service's answer (a web page, no result): reported, the screen stays.
                Dialogs.StandardHTMLDialog.Show(((ToolStripItem)sender).Text, exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
