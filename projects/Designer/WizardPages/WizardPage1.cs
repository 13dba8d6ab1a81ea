using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.WizardPages
{
    /// <summary>
    /// The SQL servers found (any other can be typed) and the login to the server; Next leads to
    /// the data store page the welcome page chose.
    /// </summary>
    public class WizardPage1 : UserControl, IWizardPage
    {
        private DesignerInfrastructure infrastructure;
        private Wizard wizard;
        private Label lblServers = new Label();
        private ComboBox cbServer = new ComboBox();
        private TextBox tbLogin = new TextBox();
        private TextBox tbPassword = new TextBox();

        public WizardPage1()
        {
            tbPassword.UseSystemPasswordChar = true;
            Controls.AddRange(new Control[] { tbPassword, tbLogin, cbServer, lblServers });
            foreach (Control control in Controls)
                control.Dock = DockStyle.Top;
            Padding = new Padding(20);
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set { infrastructure = value; }
        }

        public Wizard Wizard
        {
            get { return wizard; }
            set { wizard = value; }
        }

        public void UpdateGUI()
        {
            lblServers.Text = infrastructure.LanguageManager.GetString(1667);
        }

        public void PageShow(bool firstShow)
        {
            cbServer.Items.Clear();
            foreach (SQLServerInstanceInfo instance in wizard.SqlServerInstances)
                cbServer.Items.Add(instance.FullName);
            if (firstShow && cbServer.Items.Count > 0)
                cbServer.SelectedIndex = 0;
            wizard.UpdateWizardButtons(true, true, true);
        }

        /// <summary>
        /// Keeps the server and login for the data store page: page 9 to connect, else page 2.
        /// </summary>
        public int GetNextPageIndex(bool nextBottonPressed)
        {
            wizard.InternalParameters["Server"] = cbServer.Text.Trim();
            wizard.InternalParameters["Login"] = tbLogin.Text.Trim();
            wizard.InternalParameters["Password"] = tbPassword.Text;
            return wizard.InternalParameters.ContainsKey("Connect") ? 9 : 2;
        }
    }
}
