using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.WizardPages;

namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// A page of the data store wizard (a Control).
    /// </summary>
    public interface IWizardPage
    {
        DesignerInfrastructure Infrastructure { get; set; }
        Wizard Wizard { get; set; }

        /// <summary>
        /// The page is shown (firstShow: for the first time); it sets the wizard's buttons.
        /// </summary>
        void PageShow(bool firstShow);

        void UpdateGUI();

        /// <summary>
        /// The index of the page Next leads to; -1: none (the page moves on, or ends the wizard, itself).
        /// </summary>
        int GetNextPageIndex(bool nextBottonPressed);
    }

    /// <summary>
    /// A SQL server instance that the search found.
    /// </summary>
    public class SQLServerInstanceInfo
    {
        public string FullName = string.Empty;
        public string ServerName = string.Empty;
        public string InstanceName = string.Empty;
        public string Version = string.Empty;
        public bool IsLocal;
    }

    /// <summary>
    /// The wizard of the designer's data stores, shown while the local config names none: the
    /// welcome page (a new data store or an existing one), the search for SQL servers (page 0), the
    /// server chosen (page 1), then the new data store created (page 2) or an existing one
    /// connected (page 9); either is saved into the config as a warehouse and closes the wizard
    /// with OK.
    /// </summary>
    public class Wizard : Form
    {
        private DesignerInfrastructure infrastructure;
        private Dictionary<int, IWizardPage> pages = new Dictionary<int, IWizardPage>();
        private IWizardPage welcomePage = new WizardPage00();
        private IWizardPage currentPage;
        private Stack<IWizardPage> previousPages = new Stack<IWizardPage>();
        private List<IWizardPage> shownPages = new List<IWizardPage>();
        private List<SQLServerInstanceInfo> sqlServerInstances = new List<SQLServerInstanceInfo>();
        private Dictionary<string, object> internalParameters = new Dictionary<string, object>();
        private List<WarehouseInfo> warehouses = new List<WarehouseInfo>();
        private Panel pnlPages = new Panel();
        private Button btnCancel = new Button();
        private Button btnBack = new Button();
        private Button btnNext = new Button();

        public Wizard(DesignerInfrastructure infrastructure)
        {
            this.infrastructure = infrastructure;
            Text = infrastructure.LanguageManager.GetString(1661);
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 34;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            btnCancel.Text = infrastructure.LanguageManager.GetString(1664);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnNext.Text = infrastructure.LanguageManager.GetString(1665);
            btnBack.Text = infrastructure.LanguageManager.GetString(1666);
            btnNext.Click += delegate { MoveNext(); };
            btnBack.Click += delegate { ShowPage(previousPages.Pop()); };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnNext, btnBack });
            pnlPages.Dock = DockStyle.Fill;
            Controls.Add(pnlPages);
            Controls.Add(buttons);
            CancelButton = btnCancel;
            ClientSize = new Size(480, 400);
            StartPosition = FormStartPosition.CenterScreen;

            AddPage(welcomePage);
            pages.Add(0, AddPage(new WizardPage0()));
            pages.Add(1, AddPage(new WizardPage1()));
            pages.Add(2, AddPage(new WizardPageDataStore(true)));
            pages.Add(9, AddPage(new WizardPageDataStore(false)));
            ShowPage(welcomePage);
        }

        public List<SQLServerInstanceInfo> SqlServerInstances
        {
            get { return sqlServerInstances; }
        }

        public Dictionary<string, object> InternalParameters
        {
            get { return internalParameters; }
        }

        /// <summary>
        /// The warehouses of the config (ReadWarehouses) that the new one joins.
        /// </summary>
        public List<WarehouseInfo> Warehouses
        {
            get { return warehouses; }
        }

        public void ReadWarehouses()
        {
            WarehouseInfo.ReadWareHouses(warehouses, infrastructure);
        }

        public void UpdateWizardButtons(bool cancelEnabled, bool backEnabled, bool nextEnabled)
        {
            btnCancel.Enabled = cancelEnabled;
            btnBack.Enabled = backEnabled && previousPages.Count > 0;
            btnNext.Enabled = nextEnabled;
        }

        public void ShowPage(int index)
        {
            ShowPage(pages[index]);
        }

        private IWizardPage AddPage(IWizardPage page)
        {
            page.Infrastructure = infrastructure;
            page.Wizard = this;
            page.UpdateGUI();
            Control control = (Control)page;
            control.Dock = DockStyle.Fill;
            control.Visible = false;
            pnlPages.Controls.Add(control);
            return page;
        }

        private void ShowPage(IWizardPage page)
        {
            if (currentPage != null)
                ((Control)currentPage).Visible = false;
            currentPage = page;
            ((Control)page).Visible = true;
            bool firstShow = !shownPages.Contains(page);
            if (firstShow)
                shownPages.Add(page);
            page.PageShow(firstShow);
        }

        /// <summary>
        /// The welcome page names the data store page; the servers are searched (page 0, once) and
        /// one is chosen (page 1) first, and page 1 leads on to it.
        /// </summary>
        private void MoveNext()
        {
            IWizardPage page = currentPage;
            int index = page.GetNextPageIndex(true);
            if (page == welcomePage)
                index = shownPages.Contains(pages[0]) ? 1 : 0;
            if (index < 0 || DialogResult == DialogResult.OK)
                return;
            previousPages.Push(page);
            ShowPage(index);
        }
    }
}
