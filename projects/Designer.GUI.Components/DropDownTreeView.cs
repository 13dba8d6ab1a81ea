/*
 * A tree view whose nodes each carry a combo box for picking one value from a list.
 * CreateTreeNodes builds the tree from a DropDownTreeViewPatternNode hierarchy, skipping invisible
 * pattern nodes but keeping their children. Clicking a node places its combo box over the node and
 * opens it; choosing a value or closing the list writes the selection back through SetupNodeValue,
 * which updates the pattern node and raises ValueChanged. SetToAll pushes one value to every
 * reachable node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class DropDownTreeView : TreeView
    {
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Node whose combo box is currently shown, or null when none is open; HideComboBox uses it
        /// to know what to detach and remove.
        /// </summary>
        private DropDownTreeNode currentNode;
        /// <summary>
        /// Cleared by expand and collapse so the click that toggled a node does not also open its
        /// combo box; OnNodeMouseClick sets it back to true after every click.
        /// </summary>
        private bool showComboBox;
        public DropDownTreeView()
        {
            currentNode = null;
            showComboBox = true;

           BeforeCollapse += (object sender, TreeViewCancelEventArgs e) => { showComboBox = false; };

           BeforeExpand += (object sender, TreeViewCancelEventArgs e) => { showComboBox = false; };
        }

        public void SetToAll(Object value)
        {
            foreach(TreeNode node in this.Nodes)
            {
                SetupNodeValue(node, value);
                SetupChildNodesValue(node, value);
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            if (showComboBox && e.Node is DropDownTreeNode)
            {
                currentNode = (DropDownTreeNode)e.Node;
                // The combo box becomes a child control of the tree so it draws over the node;
                // HideComboBox removes it again.
                this.Controls.Add(currentNode.ComboBox);
                // Shifted one pixel up and left to cover the node's text, with a fixed width of
                // 150.
                currentNode.ComboBox.SetBounds(currentNode.Bounds.X-1, currentNode.Bounds.Y-1, 150, currentNode.Bounds.Height);
                currentNode.ComboBox.SelectedItem = currentNode.PatternNode.SetValue;
                // Handlers are attached on each open and detached in HideComboBox, so they do not
                // pile up across clicks.
                currentNode.ComboBox.SelectedValueChanged += ComboBox_SelectedValueChanged;                
                currentNode.ComboBox.DropDownClosed += ComboBox_DropDownClosed;
                currentNode.ComboBox.Show();
                currentNode.ComboBox.DroppedDown = true;
            }

            showComboBox = true;
            base.OnNodeMouseClick(e);
        }

        void ComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            HideComboBox();
        }

        void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            HideComboBox();
        }

        /// <summary>
        /// Replaces all existing nodes; the root pattern node itself becomes a node only if it is
        /// visible.
        /// </summary>
        public void CreateTreeNodes(DropDownTreeViewPatternNode item)
        {
            Nodes.Clear();
            CreateTreeNodes(item, Nodes);
        }

        private void CreateTreeNodes(DropDownTreeViewPatternNode item, TreeNodeCollection treeNodeCollection)
        {
            TreeNodeCollection nodes;

            // Invisible pattern nodes get no tree node and their children go into the current
            // collection, e.g. a hidden root with children A and B yields A and B as top-level
            // nodes.
            if(item.Visible)
            {
                    DropDownTreeNode node = new DropDownTreeNode();
                    node.PatternNode = item;
                    node.Text = item.DisplayText;
                    // Storing the initial value this way raises ValueChanged with old and new
                    // value equal.
                    SetupNodeValue(node, node.PatternNode.SetValue);
                    node.ExpandAll();
                    node.ComboBox.DataSource = item.AvailableValues;
                    node.ComboBox.SelectedItem = item.SetValue;
                    
                    treeNodeCollection.Add(node);

                    nodes = node.Nodes;
            }
            else
            {
                nodes = treeNodeCollection;
            }

            foreach (DropDownTreeViewPatternNode nd in item.Items)
            {
                CreateTreeNodes(nd, nodes);
            }
        }

        private void HideComboBox()
        {
            if (currentNode != null)
            {
                currentNode.ComboBox.SelectedValueChanged -= new EventHandler(ComboBox_SelectedValueChanged);
                currentNode.ComboBox.DropDownClosed -= new EventHandler(ComboBox_DropDownClosed);
                // With nothing selected, the stored value is left as it was.
                if (currentNode.ComboBox.SelectedItem != null)
                {
                    SetupNodeValue(currentNode, currentNode.ComboBox.SelectedItem);
                }
                currentNode.ComboBox.Hide();
                currentNode.ComboBox.DroppedDown = false;
                this.Controls.Remove(currentNode.ComboBox);
                currentNode = null;
            }
        }

        /// <summary>
        /// Nodes that are not DropDownTreeNode are ignored. The event fires even when the value
        /// does not change, and carries the previous value.
        /// </summary>
        public void SetupNodeValue(TreeNode node, Object value)
        {
            DropDownTreeNode dnode = node as DropDownTreeNode;
            if (dnode == null) return;

            ValueChangedEventArgs e = new ValueChangedEventArgs();
            e.OldValue = dnode.PatternNode.SetValue;
            e.NewValue = value;
            e.DropDownTreeNode = dnode;
            

            dnode.PatternNode.SetValue = value;

            OnValueChanged(e);
            
        }

        private void SetupChildNodesValue(TreeNode node, Object value)
        {
            DropDownTreeNode dnode = node as DropDownTreeNode;

            if (dnode == null) return;

            foreach(TreeNode nd in dnode.Nodes)
            {
                SetupNodeValue(nd, value);
                dnode = nd as DropDownTreeNode;
                if (node == null)
                {
                    continue;
                }

                SetupChildNodesValue(nd, value);
            }
        }

        protected void OnValueChanged(ValueChangedEventArgs e)
        {
            if (ValueChanged == null) return;

            ValueChanged(this,e);
        }
    }

    public class DropDownTreeNode : TreeNode
    {
        private DropDownTreeViewPatternNode _patternNode;
        
        public DropDownTreeViewPatternNode PatternNode
        {
            get
            {
                return _patternNode;
            }
            set
            {
                _patternNode = value;
            }
        }

        private ComboBox _comboBox = new ComboBox();
        public ComboBox ComboBox
        {
            get
            {

                _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                return _comboBox;
            }
            set
            {
                _comboBox = value;
                _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }
    }
}
