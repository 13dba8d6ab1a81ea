using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.LayoutModule;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
    /// <summary>
    /// Picks one of a scheme's layouts (placements of the preview window).
    /// </summary>
    public class LayoutForm : Form
    {
        private ListView lvLayouts = new ListView();

        public void InitForm(DesignerInfrastructure infrastructure, ImageList layoutImages, Schema schema)
        {
            Text = infrastructure.LanguageManager.GetString(StringId.Layouts);
            Size = new Size(420, 260);
            StartPosition = FormStartPosition.CenterParent;
            lvLayouts.Name = "lvLayouts";
            lvLayouts.Dock = DockStyle.Fill;
            lvLayouts.MultiSelect = false;
            lvLayouts.HideSelection = false;
            lvLayouts.LargeImageList = layoutImages;
            // The texts and images of SetImage: string 1477 and image 0 for NotSet, on by layout.
            foreach (Layout layout in schema.LayoutIdentifiers)
            {
                int index = layout - Quaretix.ValleTra.LayoutModule.Layout.NotSet;
                ListViewItem item = lvLayouts.Items.Add(infrastructure.LanguageManager.GetString(1477 + index), index);
                item.Tag = layout;
                item.Selected = layout == schema.SelectedLayout;
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;
            lvLayouts.ItemActivate += delegate { DialogResult = DialogResult.OK; };
            Controls.Add(lvLayouts);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>
        /// The chosen Layout; the scheme's first when none is selected.
        /// </summary>
        public object SelectedItem
        {
            get { return (lvLayouts.SelectedItems.Count > 0 ? lvLayouts.SelectedItems[0] : lvLayouts.Items[0]).Tag; }
        }
    }

    /// <summary>
    /// Picks a category from the category tree.
    /// </summary>
    public static class CategorySelectorHelper
    {
        /// <summary>
        /// The chosen level, or null.
        /// </summary>
        public static Level ShowDialog()
        {
            using (Form form = new Form())
            {
                TreeView tree = new TreeView();
                tree.Name = "tvCategories";
                tree.Dock = DockStyle.Fill;
                Level root = InstanceInfo.Infrastructure.BusinessCore.GetLevelRoot();
                if (root != null)
                    tree.Nodes.Add(Node(root));
                tree.ExpandAll();
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                form.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.DefCategory);
                form.Controls.Add(tree);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                return form.ShowDialog() == DialogResult.OK && tree.SelectedNode != null ? (Level)tree.SelectedNode.Tag : null;
            }
        }

        private static TreeNode Node(Level level)
        {
            TreeNode node = new TreeNode(level.Name);
            node.Tag = level;
            for (int i = 0; i < level.ChildLevels.Count; i++)
                node.Nodes.Add(Node(level.ChildLevels[i]));
            return node;
        }
    }
}
