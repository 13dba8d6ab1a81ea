using System;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;
using Resources = Quaretix.ValleTra.Designer.Modules.Properties.Resources;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// The category tree of the products module with its tool strip (new sub-level of the selected
    /// level, rename); the tree is loaded when the control is first shown.
    /// </summary>
    public class CategoryTreeViewControl : UserControl
    {
        private const int NEW_SUBLEVEL_TEXT = 7400;
        private const int RENAME_TEXT = 7401;

        private AVCategoryTreeView categoryTreeView = new AVCategoryTreeView();

        public CategoryTreeViewControl()
        {
            // Icons by index: root, department, categorization, category, department or
            // categorization without a name, category without a name, hidden, sale forbidden.
            categoryTreeView.ImageList = new ImageList();
            categoryTreeView.ImageList.Images.AddRange(new Image[] { Resources.category_root, Resources.folder_red, Resources.folder_blue, Resources.folder,
                Resources.folder_bw, Resources.square_bw, Resources.square_red, Resources.square_yellow });
            categoryTreeView.Dock = DockStyle.Fill;
            ToolStrip tools = new ToolStrip();
            tools.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(NEW_SUBLEVEL_TEXT), Resources.kostka, delegate { categoryTreeView.DoCreateNewNode(EnumLevelType.Category); });
            tools.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(RENAME_TEXT), null, delegate { if (categoryTreeView.SelectedNode != null) categoryTreeView.SelectedNode.BeginEdit(); });
            Controls.Add(categoryTreeView);
            Controls.Add(tools);
        }

        public AVCategoryTreeView CategoryTreeView
        {
            get { return categoryTreeView; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            categoryTreeView.Infrastructure = InstanceInfo.Infrastructure;
            categoryTreeView.LoadTree();
        }
    }

    /// <summary>
    /// How the category tree shows the levels: all of them, or the categories of one
    /// categorization of one department. The names go into the SQLConfig keys of the tree.
    /// </summary>
    public enum CategoryTreeViewMode
    {
        FullView,
        SimpleView
    }

    /// <summary>
    /// A node's colours and font kept while it is checked.
    /// </summary>
    public class NodeStyleContainer
    {
        public Color BackColor;
        public Color ForeColor;
        public Font Font;
        public TreeNode Node;
    }
}
