using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Modules.WizardModule
{
    /// <summary>
    /// A wizard window: a header (icon and the page's caption), the pages by key and the Back, Next
    /// (Finish on the last page) and Cancel buttons. StartWizard shows the first page added; Next
    /// moves on when the page accepts its values (ValidAndSave), Back returns along the pages shown.
    /// Pages may switch moving on and back off while they work. A page that cannot close keeps the
    /// wizard open.
    /// </summary>
    public class DefaultWizard : Form
    {
        protected PictureBox pbHeadLineIco = new PictureBox();
        private Label lblCaption = new Label();
        private Panel pnlPages = new Panel();
        private Button btnBack = new Button();
        private Button btnNext = new Button();
        private Button btnCancel = new Button();
        private Dictionary<string, IWizardPage> pages = new Dictionary<string, IWizardPage>();
        private Stack<IWizardPage> shownPages = new Stack<IWizardPage>();
        private string firstPageKey;
        private IWizardPage currentPage;

        public DefaultWizard()
        {
            Panel header = new Panel();
            header.Dock = DockStyle.Top;
            header.Height = 48;
            header.BackColor = Color.White;
            pbHeadLineIco.Dock = DockStyle.Right;
            pbHeadLineIco.Width = 48;
            lblCaption.Dock = DockStyle.Fill;
            lblCaption.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            header.Controls.Add(lblCaption);
            header.Controls.Add(pbHeadLineIco);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 34;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            btnCancel.Text = "Storno";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnNext.Text = "Další >";
            btnBack.Text = "< Zpět";
            btnNext.Click += delegate { MoveToNextStep(); };
            btnBack.Click += delegate { MoveToBackStep(); };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnNext, btnBack });

            pnlPages.Dock = DockStyle.Fill;
            Controls.Add(pnlPages);
            Controls.Add(header);
            Controls.Add(buttons);
            CancelButton = btnCancel;
            ClientSize = new Size(624, 444);
            StartPosition = FormStartPosition.CenterParent;
            FormClosing += new FormClosingEventHandler(DefaultWizard_FormClosing);
        }

        public IWizardPage CurrentPage
        {
            get { return currentPage; }
        }

        public void AddWizardPage(IWizardPage page)
        {
            page.Wizard = this;
            pages[page.PageKey] = page;
            if (firstPageKey == null)
                firstPageKey = page.PageKey;
            Control control = (Control)page;
            control.Visible = false;
            control.Dock = DockStyle.Fill;
            pnlPages.Controls.Add(control);
        }

        public void StartWizard()
        {
            shownPages.Clear();
            ShowPage(pages[firstPageKey]);
        }

        /// <summary>
        /// When the page accepts its values: the page it names next, or the end of the wizard (OK).
        /// </summary>
        public void MoveToNextStep()
        {
            if (!currentPage.ValidAndSave())
                return;
            string key = currentPage.NextPageKey;
            if (IsLastPage(currentPage))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            shownPages.Push(currentPage);
            ShowPage(pages[key]);
        }

        public void MoveToBackStep()
        {
            if (shownPages.Count > 0)
                ShowPage(shownPages.Pop());
        }

        public void EnableMoveToNextStep()
        {
            btnNext.Enabled = true;
        }

        public void DisableMoveToNextStep()
        {
            btnNext.Enabled = false;
        }

        public void EnableMoveToBackStep()
        {
            btnBack.Enabled = true;
        }

        public void DisableMoveToBackStep()
        {
            btnBack.Enabled = false;
        }

        /// <summary>
        /// A page that names no next page, or itself, is the last one.
        /// </summary>
        private static bool IsLastPage(IWizardPage page)
        {
            return string.IsNullOrEmpty(page.NextPageKey) || page.NextPageKey == page.PageKey;
        }

        private void ShowPage(IWizardPage page)
        {
            if (currentPage != null)
                ((Control)currentPage).Visible = false;
            currentPage = page;
            lblCaption.Text = page.PageCaption;
            btnBack.Enabled = shownPages.Count > 0;
            btnNext.Enabled = true;
            btnNext.Text = IsLastPage(page) ? "Dokončit" : "Další >";
            ((Control)page).Visible = true;
            page.Shown();
        }

        private void DefaultWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (currentPage == null)
                return;
            if (!currentPage.CanClose)
                e.Cancel = true;
            else
                currentPage.WizardClosing(sender, e);
        }
    }
}
