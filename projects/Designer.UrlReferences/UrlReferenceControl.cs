using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.UrlReferences
{
    /// <summary>
    /// The pages an object refers to: a tool strip (standard page, own page settings, welcome page),
    /// the page mode and range, the tree of a reference's files and the position of the page.
    /// </summary>
    public class UrlReferenceControl : UserControl
    {
        private const int STANDARD_PAGE_TEXT = 2612;
        private const int OWN_PAGE_TEXT = 2613;
        private const int WELCOME_PAGE_TEXT = 2614;
        private const int PAGE_RANGE_TEXT = 2615;

        protected DesignerInfrastructure infrastructure;
        protected ISObjectBase ISObjectBase;
        protected ToolStrip toolStrip = new ToolStrip();
        private ToolStripButton btnOwnPageSetting;
        private Label lblPageMode = new Label();
        private CheckBox chbPageRange = new CheckBox();
        private ComboBox cbPagePosition = new ComboBox();
        private TreeView tvFiles = new TreeView();
        private bool showing;

        public event EventHandler DataChanged;

        public UrlReferenceControl(DesignerInfrastructure infrastructure, ISObjectBase isObjectBase)
        {
            this.infrastructure = infrastructure;
            ISObjectBase = isObjectBase;
            toolStrip.Items.Add(infrastructure.LanguageManager.GetString(STANDARD_PAGE_TEXT), null, delegate { SetStandardPageMode(); OnDataChanged(); });
            btnOwnPageSetting = (ToolStripButton)toolStrip.Items.Add(infrastructure.LanguageManager.GetString(OWN_PAGE_TEXT), null, delegate { OnOwnPageSettingClick(); });
            toolStrip.Items.Add(infrastructure.LanguageManager.GetString(WELCOME_PAGE_TEXT), null, delegate { ShowSettingWelcomePage(); });
            chbPageRange.Text = infrastructure.LanguageManager.GetString(PAGE_RANGE_TEXT);
            chbPageRange.CheckedChanged += delegate { if (!showing) OnDataChanged(); };
            cbPagePosition.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPagePosition.Items.AddRange(Enum.GetNames(typeof(URLReference.EnumUrlWindowPosition)));
            tvFiles.Dock = DockStyle.Fill;
            Controls.Add(tvFiles);
            foreach (Control control in new Control[] { cbPagePosition, chbPageRange, lblPageMode, toolStrip })
            {
                control.Dock = DockStyle.Top;
                Controls.Add(control);
            }
            UpdateVisibleComponents();
        }

        protected void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Makes the object's page a standard page (the derived controls know which).
        /// </summary>
        protected virtual void SetStandardPageMode()
        {
        }

        /// <summary>
        /// Shows the parts the derived control uses.
        /// </summary>
        protected virtual void UpdateVisibleComponents()
        {
        }

        protected virtual void OnOwnPageSettingClick()
        {
        }

        protected virtual void ShowSettingWelcomePage()
        {
        }

        protected void SetPageMode(string mode)
        {
            lblPageMode.Text = mode;
        }

        /// <summary>
        /// Whether the page serves the object's whole range (its sub-levels too); shown, not a change of
        /// the user's (the click that sets it raises DataChanged once).
        /// </summary>
        protected void SetPageRange(bool wholeRange)
        {
            showing = true;
            chbPageRange.Checked = wholeRange;
            showing = false;
        }

        /// <summary>
        /// The node that stands for the reference in the file tree.
        /// </summary>
        protected TreeNode CreateIndentityRoot(URLReference reference)
        {
            TreeNode root = new TreeNode(reference.URLAddress);
            root.Tag = reference;
            return root;
        }

        /// <summary>
        /// Shows the files of the list (separated by ';') under the root.
        /// </summary>
        protected void GetData(string fileList, TreeNode root, bool expand)
        {
            tvFiles.Nodes.Clear();
            tvFiles.Nodes.Add(root);
            foreach (string file in (fileList ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                root.Nodes.Add(file);
            if (expand)
                root.ExpandAll();
        }

        protected bool btnOwnPageSettingVisible
        {
            set { btnOwnPageSetting.Visible = value; }
        }

        protected bool PagePositionVisible
        {
            set { cbPagePosition.Visible = value; }
        }
    }
}
