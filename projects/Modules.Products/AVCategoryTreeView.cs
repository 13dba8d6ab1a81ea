/*
 * Shows a hierarchy of levels (departments, categorizations, categories) in a WinForms tree. Users
 * can reorder, re-parent, rename, create and check levels, and drop products onto them. LoadTree
 * builds the nodes from a cached Tree through the recursive InsertNodes: the root node is tagged
 * with the root Level itself, and every other node with a TreeItem wrapping a Level. The IDs of
 * expanded nodes are stored as a string in SQLConfig; DoSaveNodeStates writes it before each
 * rebuild, and insertion reads it back. The drag handlers share draggedItem and call
 * MoveNodeToAnotherLevel or MoveNodeInSameLevel, which renumber Ordering, save, and then refresh
 * one branch or the whole tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using Quaretix.ValleTra.Designer.WaitForm;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class AVCategoryTreeView : TreeView
    {
        #region Fields

        /// <summary>
        /// Supplies the business core, the language manager and SQLConfig. LoadTree(Language)
        /// returns without building anything while this is null, so it must be set before the first
        /// load.
        /// </summary>
        private DesignerInfrastructure infrastructure;
        /// <summary>
        /// Cached level tree. LoadTree and GetDepartments fetch it only when it is null, and
        /// RefreshTree sets it to null to force a fresh read.
        /// </summary>
        private Tree tree;
        /// <summary>
        /// The fixed top node, whose Tag is the root Level rather than a TreeItem. It cannot be
        /// collapsed or renamed, and RefreshLevel cannot rebuild its children, so code that changes
        /// the root's children calls RefreshTree.
        /// </summary>
        private TreeNode rootNode;
        /// <summary>
        /// Set in OnItemDrag and read by OnDragOver and OnDragDrop to check and carry out category
        /// moves. It is not cleared after a drop.
        /// </summary>
        private TreeNode draggedItem;
        /// <summary>
        /// FullView shows every department. SimpleView shows only the children of the category with
        /// selectedCategoryID inside the department with selectedDepartmentID, and stores its
        /// expansion state under its own config section.
        /// </summary>
        private CategoryTreeViewMode viewMode = CategoryTreeViewMode.FullView;
        /// <summary>
        /// Together with selectedCategoryID, this picks the subtree shown in SimpleView and becomes
        /// part of the config section name. The value -1 matches no level, so SimpleView then shows
        /// an empty root.
        /// </summary>
        private int selectedDepartmentID = -1;
        private int selectedCategoryID = -1;

        /// <summary>
        /// When false, no expansion state is read or written, and InsertNodes never calls Expand or
        /// Collapse, so new nodes stay collapsed.
        /// </summary>
        private bool saveNodeStates = true;

        /// <summary>
        /// For example, SimpleView with department 7 and category 12 gives the section
        /// "...ViewMode:SimpleView.Department:7.Categorization:12". Each shown subtree therefore
        /// keeps its own expansion state.
        /// </summary>
        private const string SQLCONFIG_SECTION_NAME = "Modules.GUI.CategoryTreeView.ViewMode:{0}.Department:{1}.Categorization:{2}";
        /// <summary>
        /// FullView has one section per view mode, with no department or category in the name.
        /// </summary>
        private const string SQLCONFIG_SECTION_NAME_FULLVIEW = "Modules.GUI.CategoryTreeView.ViewMode:{0}";
        /// <summary>
        /// The value stored under this key is the "ID|ID|" string of expanded levels built by
        /// SaveNodeState.
        /// </summary>
        private const string SQLCONFIG_KEY_NAME = "ExpandedNodes";

        /// <summary>
        /// This switch also sets AllowDrop and decides whether labels may be edited; see
        /// AcceptDragDropOperations and OnBeforeLabelEdit.
        /// </summary>
        private bool acceptDragDropOperations = true;

        /// <summary>
        /// Holds the original colours and font of each checked node so that unchecking can restore
        /// them. LoadTree empties it because it replaces every node.
        /// </summary>
        private List<NodeStyleContainer> nodeStyles;

        private TreeNode lastOverNode = null;
        #endregion

        /// <summary>
        /// Konstruktor by se jinak implicitně dědil
        /// </summary>
        public AVCategoryTreeView()
        {
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            AllowDrop = true;

            // No lines are drawn. The level type is shown only through the icons, colours and
            // fonts set in InsertNodes and UpdateNodeText.
            ShowRootLines = false;
            ShowLines = false;

            // Renames are saved to the business layer by AVCategoryTreeView_AfterLabelEdit, which
            // InitializeComponent hooks up.
            LabelEdit = true;

            this.nodeStyles = new List<NodeStyleContainer>();

            this.InitializeComponent();
        }

        protected override void WndProc(ref System.Windows.Forms.Message messg)
        {
            base.WndProc(ref messg);
        }

        protected override void NotifyInvalidate(Rectangle invalidatedArea)
        {
            base.NotifyInvalidate(invalidatedArea);
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        /// <summary>
        /// Turning this off stops drops onto the control, stops drags from starting in it, and
        /// refuses label edits.
        /// </summary>
        public bool AcceptDragDropOperations
        {
            get { return this.acceptDragDropOperations; }
            set
            {
                this.acceptDragDropOperations = value;
                this.AllowDrop = value;
            }
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);

            // The root node holds everything the tree shows, so it must stay expanded; LoadTree
            // expands it after every rebuild.
            if (e.Node == rootNode)
                e.Cancel = true;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            // Label editing follows the drag-and-drop switch, so a tree with that switch off also
            // refuses renames. The root's text is never editable.
            if (!this.acceptDragDropOperations)
                e.CancelEdit = true;
            else
            {
                base.OnBeforeLabelEdit(e);

                e.CancelEdit = e.Node == rootNode;
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);

            if (this.lastOverNode != null)
                this.lastOverNode.NodeFont = new Font(this.lastOverNode.NodeFont, FontStyle.Regular);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            if (!this.acceptDragDropOperations)
                return;

            // Only left-button drags start. The root node cannot be dragged, and in that case the
            // base event is not raised.
            if (e.Button == MouseButtons.Left)
            {
                this.draggedItem = (TreeNode)e.Item;

                if (this.draggedItem == rootNode)
                    return;

                // The dragged node is selected before the drag starts. SetSelectedLevel finds it
                // again by its level ID.
                this.SetSelectedLevel(((Level)((TreeItem)this.draggedItem.Tag).Dataobject).IDLevel);

                // Set the drag node and initiate the DragDrop
                DoDragDrop(this.draggedItem, DragDropEffects.All);
            }

            // DoDragDrop returns only after the drag ends, so the base event is raised after
            // OnDragDrop has already saved any move.
            base.OnItemDrag(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            if (!this.acceptDragDropOperations)
                return;

            base.OnDragDrop(e);

            // The mouse locations are relative to the screen, so they must be 
            // converted to client coordinates.
            Point pt = this.PointToClient(new Point(e.X, e.Y));

            // This is null when the drop lands on empty space, and then neither branch below does
            // anything.
            TreeNode dropNode = this.GetNodeAt(pt.X, pt.Y);

            // DragData from a codebook means products are being dropped. Any other data is treated
            // as a node dragged inside this tree, using draggedItem.
            if (e.Data.GetDataPresent(typeof(BaseCodebook.DragData)))
            {
                if (dropNode != null)
                {
                    BaseCodebook.DragData dragData = (BaseCodebook.DragData)e.Data.GetData(typeof(BaseCodebook.DragData));

                    if (dragData.DragName.ToUpper() == "PRODUCT")    // Move/Copy product to category on which it was dropped ...
                    {
                        // Each dropped product is saved on its own. With Move (Shift held, see
                        // OnDragOver), its existing Inlevels are cleared first, so it ends up in
                        // the target level only. Copy keeps the old assignments and adds the
                        // target.
                        Level destinationLevel = this.GetLevel(dropNode);

                        for (int i = 0; i < dragData.Data.Length; i++)
                        {
                            Product currentProduct = (Product)dragData.Data[i];

                            // ... if operation is not Copy, remove all inlevels ...
                            if (e.Effect != DragDropEffects.Copy)
                                currentProduct.Inlevels.ClearItems();

                            // ... and add new level.
                            currentProduct.AddNewLevel(destinationLevel);

                            currentProduct.PrepareForUpdate();
                            // A save that throws ends the loop, but products saved before it stay
                            // saved.
                            currentProduct.Save();
                            currentProduct.Inlevels.Refresh();
                        }

                        // OnDragOver selects the node under the mouse, so the selected level is
                        // normally the drop target. Its product search and the products grid are
                        // reloaded to show the change.
                        this.GetSelectedLevel().SearchProducts.Refresh();
                        InstanceInfo.Instance.ProductsCodebook.RefreshGrid();
                    }
                }
            }
            else
            {
                // The effect was chosen in OnDragOver. Copy means the node gets a new parent, and
                // Move means it is reordered among its siblings.
                if (dropNode != null && dropNode != this.draggedItem)    // move node onto another node
                {
                    if (e.Effect == DragDropEffects.Copy)
                    {
                        // When the drop target is not the dragged node's current parent, the level
                        // is inserted first (index 0) among the target's children.
                        this.MoveNodeToAnotherLevel(this.draggedItem,
                            dropNode,
                            this.draggedItem.Parent != dropNode ? 0 : dropNode.Index);
                    }
                    else
                    {
                        // Dropping onto the parent moves the node to the first position. Dropping
                        // onto a sibling puts it at that sibling's index, counted after the
                        // dragged node has been taken out of the list.
                        if (e.Effect == DragDropEffects.Move)
                            this.MoveNodeInSameLevel(this.draggedItem,
                                this.draggedItem.Parent == dropNode ? 0 : dropNode.Index);
                    }
                }
            }

            if (this.lastOverNode != null)
                this.lastOverNode.NodeFont = new Font(this.lastOverNode.NodeFont, FontStyle.Regular);
        }

        /// <summary>
        /// On entry, only product drags from codebooks get an effect: Copy, or Move when Shift is
        /// held. Node drags from this tree start with None, and OnDragOver sets their real effect
        /// on the next mouse move.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (!this.acceptDragDropOperations)
                return;

            DragDropEffects result = DragDropEffects.None;

            if (drgevent.Data.GetDataPresent(typeof(BaseCodebook.DragData)))
            {
                BaseCodebook.DragData dragData = (BaseCodebook.DragData)drgevent.Data.GetData(typeof(BaseCodebook.DragData));

                if (dragData.DragName.ToUpper() == "PRODUCT")
                {
                    result = DragDropEffects.Copy;

                    // In DragEventArgs.KeyState the value 4 is the Shift key.
                    if ((drgevent.KeyState & 4) == 4)
                    {
                        result = DragDropEffects.Move;
                    }
                }
            }

            drgevent.Effect = result;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            if (!this.acceptDragDropOperations)
                return;

            // The effect is recomputed on every mouse move. A result of None shows the no-drop
            // cursor and refuses the drop.
            DragDropEffects result = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(BaseCodebook.DragData)))
            {
                BaseCodebook.DragData dragData = (BaseCodebook.DragData)e.Data.GetData(typeof(BaseCodebook.DragData));

                if (dragData.DragName.ToUpper() == "PRODUCT")
                {
                    result = DragDropEffects.Copy;

                    Point pt = this.PointToClient(new Point(e.X, e.Y));

                    TreeNode overNode = this.GetNodeAt(pt.X, pt.Y);

                    // Selecting the node under the mouse highlights the target while dragging.
                    // OnDragDrop later reads this selection to refresh the product list.
                    this.SelectedNode = overNode;

                    if (overNode != null)
                    {
                        int type = this.GetLevel(overNode).Type;

                        // Levels of type 2 refuse product drops. Other levels accept Copy, or Move
                        // when Shift is held.
                        if (type == 2)
                        {
                            result = DragDropEffects.None;
                        }
                        else
                        {
                            // presunout pokud je stisknut SHIFT
                            if ((e.KeyState & 4) == 4)
                            {
                                result = DragDropEffects.Move;
                            }
                        }
                    }
                }
            }
            else    // drag and drop categories 
            {
                Point pt = this.PointToClient(new Point(e.X, e.Y));

                TreeNode overNode = this.GetNodeAt(pt.X, pt.Y);

                this.SelectedNode = overNode;

                // A node cannot be dropped on itself. A drag that did not start in this tree has a
                // null draggedItem and gets no effect.
                if (overNode != null && this.draggedItem != null && overNode != this.draggedItem)
                {
                    // presunout pokud je stisknut SHIFT
                    if ((e.KeyState & 4) == 4)
                    {
                        // With Shift, the drag is a reorder. It is allowed only over a sibling or
                        // over the node's own parent, which are the two cases MoveNodeInSameLevel
                        // handles.
                        if (overNode.Parent == this.draggedItem.Parent ||
                            overNode == this.draggedItem.Parent)
                            result = DragDropEffects.Move;
                    }
                    else
                    {
                        TreeNode draggedNode = overNode;

                        bool motionIsOK = false;

                        // In SimpleView the root stands for the category with selectedCategoryID.
                        // MoveNodeToAnotherLevel makes that category the new parent, so any node
                        // may be copied onto the root.
                        if (draggedNode == this.rootNode && this.viewMode == CategoryTreeViewMode.SimpleView)
                            result = DragDropEffects.Copy;
                        else
                        {
                            // je dragged node plantovan na nizsi hierarchii nez cilovy node
                            while (draggedNode != null)
                            {
                                // The walk starts at the target's parent and climbs while
                                // ancestors have type 1, stopping at the root. Reaching
                                // draggedItem means the target lies inside the dragged node's
                                // branch.
                                draggedNode = draggedNode.Parent;

                                if (draggedNode == null || draggedNode == this.rootNode)
                                    break;

                                short nodeType = ((Level)((TreeItem)draggedNode.Tag).Dataobject).Type;

                                if (nodeType != 1)
                                    break;

                                if (draggedNode == this.draggedItem)
                                {
                                    motionIsOK = true;
                                    break;
                                }
                            }

                            // When motionIsOK is set, the target is under the dragged node, so the
                            // effect stays None and a node cannot be moved into its own branch.
                            // Otherwise the type rules below decide.
                            if (!motionIsOK)
                            {
                                // jiny typ nez korenova kategorie
                                if (overNode != this.rootNode)
                                {
                                    // A dragged category may go onto any target that is neither a
                                    // categorization nor a category. A categorization may go only
                                    // onto a department. Any other dragged type, and any drop on
                                    // the root in FullView, gets None.
                                    switch (((Level)((TreeItem)this.draggedItem.Tag).Dataobject).Type)
                                    {
                                        case (int)EnumLevelType.Category:

                                            if (((Level)((TreeItem)overNode.Tag).Dataobject).Type != (int)EnumLevelType.Categorization &&
                                                ((Level)((TreeItem)overNode.Tag).Dataobject).Type != (int)EnumLevelType.Category)
                                                result = DragDropEffects.Copy;

                                            break;
                                        // jedna se o categorization takze drag and drop jenom na department
                                        case (int)EnumLevelType.Categorization:

                                            if (((Level)((TreeItem)overNode.Tag).Dataobject).Type == (int)EnumLevelType.Department)
                                                result = DragDropEffects.Copy;

                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            e.Effect = result;

            base.OnDragOver(e);
        }

        #region Public methods and properties

        /// <summary>
        /// Load language categories tree
        /// </summary>
        public void LoadTree()
        {
            // LoadTree(Language) recomputes this flag against the active language, so setting it
            // here matters only when Infrastructure is null and that overload returns early. The
            // language itself comes from InstanceInfo.Infrastructure, not from the Infrastructure
            // property.
            this.SelectedLang = true;

            this.LoadTree(InstanceInfo.Infrastructure.BusinessCore.ActiveLanguage);
        }

        #region Language support in tree

        /// <summary>
        /// True when the shown language is the active one. Node texts then come from Level.Name;
        /// otherwise they come from the level's attributes for SelectedLangObject, falling back to
        /// DefaultLevelLangAttrs.
        /// </summary>
        bool SelectedLang = false;
        /// <summary>
        /// The language shown by the tree. Renames in AVCategoryTreeView_AfterLabelEdit are stored
        /// under this language.
        /// </summary>
        Language SelectedLangObject = null;

        /// <summary>
        /// Loads the tree.
        /// </summary>
        /// <param name="Language">The language.</param>
        public void LoadTree(Language Language)
        {
            // Stored before the null check, so a language passed before Infrastructure is set is
            // still used for later renames.
            this.SelectedLangObject = Language;

            if (this.infrastructure == null) return;

            this.SelectedLang = Language.IDLanguage == this.infrastructure.BusinessCore.ActiveLanguage.IDLanguage;

            // The old nodes are about to be discarded, so their saved check styles would point at
            // nodes that no longer exist.
            nodeStyles.Clear();

            // The selected level's ID is kept so that the finally block can select the same level
            // among the rebuilt nodes. The value -1 means nothing was selected.
            int levelID = this.GetSelectedLevel() != null ?  
                          this.GetSelectedLevel().IDLevel : -1;
            int selectedLevel = levelID;
            Level rootLevel = this.infrastructure.BusinessCore.GetLevelRoot();
            string expandedNodes = string.Empty;
            
            if (this.saveNodeStates)
            {
                // A failed config read is ignored, and a null value becomes an empty string, so
                // every node then simply starts collapsed.
                try
                {
                    if (this.viewMode == CategoryTreeViewMode.SimpleView)
                        expandedNodes = this.infrastructure.SQLConfig.ReadString(string.Format(SQLCONFIG_SECTION_NAME, this.viewMode.ToString(), this.selectedDepartmentID, this.selectedCategoryID),
                            SQLCONFIG_KEY_NAME);
                    else
                        expandedNodes = this.infrastructure.SQLConfig.ReadString(string.Format(SQLCONFIG_SECTION_NAME_FULLVIEW, this.viewMode.ToString()),
                            SQLCONFIG_KEY_NAME);
                }
                catch
                {
                }

                if (expandedNodes == null)
                    expandedNodes = string.Empty;
            }
            else
                expandedNodes = string.Empty;

            if (rootLevel == null)
                return;

            // Child levels are limited to the current language and sorted by the configured
            // LevelOrdering constraint. These settings are applied before the tree is fetched.
            rootLevel.ChildLevels.ViewFilter.ForCurrentLang = true;
            rootLevel.ChildLevels.ViewFilter.Ordering.Add(new Quaretix.ValleTra.BusinessLayer.DynSql.Ordering(this.infrastructure.BusinessCore.Config.GetConstraint("LevelOrdering")));

            // The tree is fetched only when nothing is cached. Repeated LoadTree calls reuse it
            // until RefreshTree clears it.
            if (this.tree == null)
            {
                this.tree = rootLevel.ChildLevels.GetTree(int.MaxValue);
            }
            tree.Collection.DynamicSql.ForCurrentLang = true;
            
            // BeginUpdate stops repainting while all nodes are replaced. EndUpdate in the finally
            // block turns repainting back on even if insertion throws.
            this.BeginUpdate();
            try
            {
                this.Nodes.Clear();

                this.rootNode = this.Nodes.Add(this.infrastructure.LanguageManager.GetString(440));    // Categories
                this.rootNode.ImageIndex = 0;
                this.rootNode.NodeFont = new Font(this.Font, FontStyle.Bold);
                this.rootNode.ForeColor = SystemColors.Highlight;
                // Because of this bare Level tag, GetLevel, GetSelectedLevel, CheckLevel,
                // ScanLevel and SaveNodeState all accept either tag kind.
                this.rootNode.Tag = rootLevel;

                if (this.viewMode == CategoryTreeViewMode.FullView)
                {
                    InsertNodes(tree, this.rootNode, expandedNodes);
                }
                else
                {
                    // SimpleView searches the top-level items for the department with
                    // selectedDepartmentID, then that department's children for
                    // selectedCategoryID. It inserts only that category's children under the root.
                    // If either ID is missing, the root stays empty.
                    for (int i = 0; i < tree.Count; i++)
                    {
                        if (((Level)tree.GetSubItem(i).Dataobject).IDLevel == this.selectedDepartmentID)
                        {
                            TreeItem department = tree.GetSubItem(i);

                            for (int j = 0; j < department.Count; j++)
                            {
                                if (((Level)department.GetSubItem(j).Dataobject).IDLevel == this.selectedCategoryID)
                                {
                                    InsertNodes(department.GetSubItem(j), this.rootNode, expandedNodes);
                                    break;
                                }
                            }

                            break;
                        }
                    }
                }

                this.rootNode.Expand();
                
            }
            finally
            {
                this.EndUpdate();
                // The level is reselected by ID because the old TreeNode objects are gone. If the
                // ID no longer exists, nothing is selected. The root (Nodes[0]) is selected only
                // when nothing was selected before the reload.
                if (selectedLevel != -1)
                    this.SetSelectedLevel(selectedLevel);
                else
                    if (this.Nodes.Count > 0)
                        this.SelectedNode = this.Nodes[0];
            }
        }

        #endregion

        /// <summary>
        /// Updates the text of the node according to its type and hidden state.
        /// </summary>
        /// <param name="node">The node.</param>
        private void UpdateNodeText(TreeNode node)
        {
            // Recomputes the text, colour, font and icon of an existing node using the same rules
            // as InsertNodes, for example after a rename creates new language attributes. The Tag
            // must be a TreeItem, so callers keep the root away from this method.
            Level level = (Level)((TreeItem)node.Tag).Dataobject;
            string levelText = string.Empty;
            int correctPath = 0;
            LevelLangAttrs langAttrs;

            // A null name shows language string 505 and sets correctPath to 2. That value picks
            // the placeholder icon (4 or 5) and maroon text below, while 0 picks the normal style.
            if (SelectedLang)
                if (level.Name != null)
                {
                    levelText = level.Name;
                    correctPath = 0;
                }
                else
                {
                    levelText = infrastructure.LanguageManager.GetString(505);
                    correctPath = 2;
                }
            else
            {
                langAttrs = level.GetLevelLangAttrs(SelectedLangObject);
                if (langAttrs != null)
                {
                    if (langAttrs.Name != null)
                    {
                        correctPath = 0;
                        levelText = langAttrs.Name;
                    }
                    else
                    {
                        levelText = infrastructure.LanguageManager.GetString(505);
                        correctPath = 2;
                    }
                }
                else
                    if (level.DefaultLevelLangAttrs != null)
                    {
                        levelText = level.DefaultLevelLangAttrs.Name;
                        correctPath = 0;
                    }
                    else
                    {
                        levelText = infrastructure.LanguageManager.GetString(505);
                        correctPath = 2;
                    }
            }
                
            node.Text = levelText;

            // Departments are bold and maroon with icon 1. Categorizations are bold with icon 2.
            // Other levels use icon 6 in red bold when hidden, icon 7 in blue bold when sale is
            // forbidden, and otherwise plain icon 3.
            if (level.Type == (short)EnumLevelType.Department)
            {
                node.NodeFont = new Font(this.Font, FontStyle.Bold);

                switch (correctPath)
                {
                    default:
                        node.ForeColor = Color.Maroon;
                        node.ImageIndex = 1;
                        break;
                    case 1:
                        node.ForeColor = Color.FromArgb(90, 90, 90);
                        node.ImageIndex = 4;
                        break;
                    case 2:
                        node.ForeColor = Color.Maroon;
                        node.ImageIndex = 4;
                        break;
                }
            }
            else
            {
                if (level.Type == (short)EnumLevelType.Categorization)
                {
                    node.NodeFont = new Font(this.Font, FontStyle.Bold);

                    switch (correctPath)
                    {
                        // In the normal case a categorization's ForeColor is not set, so it keeps
                        // whatever colour the node already had.
                        default:
                            node.ImageIndex = 2;
                            break;
                        case 1:
                            node.ForeColor = Color.FromArgb(90, 90, 90);
                            node.ImageIndex = 4;
                            break;
                        case 2:
                            node.ForeColor = Color.Maroon;
                            node.ImageIndex = 4;
                            break;
                    }
                }
                else
                    switch (correctPath)
                    {
                        default:
                            // Hidden is checked before SaleForbidden, so a level with both flags
                            // shows the hidden style.
                            if (level.Hidden)
                            {
                                node.ImageIndex = 6;
                                node.ForeColor = Color.Red;
                                node.NodeFont = new Font(this.Font, FontStyle.Bold);
                            }
                            else
                                if (level.SaleForbidden)
                                {
                                    node.ImageIndex = 7;
                                    node.ForeColor = Color.Blue;
                                    node.NodeFont = new Font(this.Font, FontStyle.Bold);
                                }
                                else
                                {
                                    node.ImageIndex = 3;
                                    node.ForeColor = SystemColors.ControlText;
                                    node.NodeFont = this.Font;
                                }

                            break;
                        case 1:
                            node.ForeColor = Color.FromArgb(90, 90, 90);
                            node.ImageIndex = 5;
                            break;
                        case 2:
                            node.ForeColor = Color.Maroon;
                            node.ImageIndex = 5;
                            break;
                    }
            }

            // The same icon is used for the selected state, so the picture does not change when a
            // node is selected.
            node.SelectedImageIndex = node.ImageIndex;
        }

        /// <summary>
        /// Inserts the nodes.
        /// </summary>
        /// <param name="treeItem">The item that will be inserted.</param>
        /// <param name="parentNode">The target node.</param>
        private void InsertNodes(TreeItem treeItem, TreeNode parentNode, string expandedNodes)
        {
            // path to language category
            int correctPath = 0;
            LevelLangAttrs langAttrs;


            // For each sub-item of treeItem, this adds a node under parentNode, styles it, tags it
            // with its TreeItem, recurses into its children, and then sets its expansion from
            // expandedNodes.
            for (int i = 0; i < treeItem.Count; i++)
            {
                TreeItem itm = treeItem.GetSubItem(i);
                Level level = (Level)itm.Dataobject;

                // Added empty spaces for correct checkbox spacing - there's no dedicated space between levels at all
                string levelText = string.Empty;

                // Text is chosen the same way as in UpdateNodeText. correctPath is set in every
                // branch, so no value carries over from the previous item.
                if (SelectedLang)
                    if (level.Name != null)
                    {
                        levelText = level.Name;
                        correctPath = 0;
                    }
                    else
                    {
                        levelText = infrastructure.LanguageManager.GetString(505);
                        correctPath = 2;
                    }
                else
                {
                    langAttrs = level.GetLevelLangAttrs(SelectedLangObject);
                    if (langAttrs != null)
                    {
                        // As in UpdateNodeText, a language attribute with a null Name shows the
                        // placeholder.
                        levelText = langAttrs.Name ?? infrastructure.LanguageManager.GetString(505);
                        correctPath = langAttrs.Name != null ? 0 : 2;
                    }
                    else
                        if (level.DefaultLevelLangAttrs != null)
                        {
                            levelText = level.DefaultLevelLangAttrs.Name;
                            correctPath = 0;
                        }
                        else
                        {
                            levelText = infrastructure.LanguageManager.GetString(505);
                            correctPath = 2;
                        }
                }

                // checkbox hotfix
                if (this.CheckBoxes)
                {
                    // In checkbox mode OnAfterCheck turns a checked node bold. The text is padded
                    // with trailing spaces so the wider bold label still has room.
                    using (Graphics g = Graphics.FromHwnd(this.Handle))
                    {
                        // Example: bold text 60 wide, regular text 50 and a space 4 give
                        // trueLength = 10 / (4 - 2) = 5, and PadRight then adds 5 + 1 = 6 spaces.
                        int trueLength = (int)((g.MeasureString(levelText, 
                            new Font(this.Font, FontStyle.Bold)).Width - g.MeasureString(levelText, this.Font).Width) / (g.MeasureString(" ", this.Font).Width-2));

                        levelText = levelText.PadRight(levelText.Length + trueLength +1, ' ');
                    }
                }

                TreeNode node = parentNode.Nodes.Add(levelText);

                // Same styling rules as UpdateNodeText, applied to the newly added node.
                if (level.Type == (short)EnumLevelType.Department)
                {
                    node.NodeFont = new Font(this.Font, FontStyle.Bold);
                    switch (correctPath)
                    {
                        default:
                            node.ForeColor = Color.Maroon;
                            node.ImageIndex = 1;
                            break;
                        case 1:
                            node.ForeColor = Color.FromArgb(90, 90, 90);
                            node.ImageIndex = 4;
                            break;
                        case 2:
                            node.ForeColor = Color.Maroon;
                            node.ImageIndex = 4;
                            break;
                    }
                }
                else
                {
                    if (level.Type == (short)EnumLevelType.Categorization)
                    {
                        node.NodeFont = new Font(this.Font, FontStyle.Bold);
                        switch (correctPath)
                        {
                            default:
                                node.ImageIndex = 2;
                                break;
                            case 1:
                                node.ForeColor = Color.FromArgb(90, 90, 90);
                                node.ImageIndex = 4;
                                break;
                            case 2:
                                node.ForeColor = Color.Maroon;
                                node.ImageIndex = 4;
                                break;
                        }
                    }
                    else
                        switch (correctPath)
                        {
                            default:
                                if (level.Hidden)
                                {
                                    node.ImageIndex = 6;
                                    node.ForeColor = Color.Red;
                                    node.NodeFont = new Font(this.Font, FontStyle.Bold);
                                }
                                else
                                    if (level.SaleForbidden)
                                    {
                                        node.ImageIndex = 7;
                                        node.ForeColor = Color.Blue;
                                        node.NodeFont = new Font(this.Font, FontStyle.Bold);
                                    }
                                    else
                                    {
                                        node.ImageIndex = 3;
                                        node.ForeColor = SystemColors.ControlText;
                                        node.NodeFont = this.Font;
                                    }

                                break;
                            case 1:
                                node.ForeColor = Color.FromArgb(90, 90, 90);
                                node.ImageIndex = 5;
                                break;
                            case 2:
                                node.ForeColor = Color.Maroon;
                                node.ImageIndex = 5;
                                break;
                        }
                }

                node.SelectedImageIndex = node.ImageIndex;
                // The Tag must be the TreeItem, not the Level, because the drag, move, refresh and
                // rename code casts it that way.
                node.Tag = itm;

                // Children are inserted before Expand is called, so an expanded node already has
                // children to show.
                InsertNodes(itm, node, expandedNodes);

                // Only IDs found in the saved string are expanded; every other node is collapsed
                // explicitly.
                if (this.saveNodeStates)
                {
                    // The saved state is a string of "ID|" entries; an ID is matched between
                    // separators, so ID 5 does not match inside "15|".
                    if (("|" + expandedNodes).IndexOf("|" + level.IDLevel.ToString() + "|") > -1)
                        node.Expand();
                    else
                        node.Collapse();
                }
            }
        }

        /// <summary>
        /// Returns departments which contain child levels
        /// </summary>
        /// <returns></returns>
        public List<Level> GetDepartments()
        {
            // Only top-level items count, and a department with no child levels is left out. If no
            // tree is cached yet, it is fetched here and kept for the next LoadTree.
            List<Level> result = new List<Level>();

            if (tree == null)
            {
                Level rootLevel = this.infrastructure.BusinessCore.GetLevelRoot();

                if (rootLevel == null)
                    return result;

                tree = rootLevel.ChildLevels.GetTree(int.MaxValue);
            }

            for (int i = 0; i <= tree.Collection.Count - 1; i++)
            {
                if (((Level)tree.Collection[i]).Type == (int)EnumLevelType.Department)
                    if (((Level)tree.Collection[i]).ChildLevels.Count > 0)
                        result.Add((Level)tree.Collection[i]);
            }

            return result;
        }

        /// <summary>
        /// Returns collection of categorizations in selected node.
        /// </summary>
        /// <param name="department"></param>
        /// <returns>Collection of categorization which in selected node</returns>
        public List<Level> GetCategorizations(Level department)
        {
            // Only the department's direct children are checked; deeper levels are not searched.
            List<Level> result = new List<Level>();

            for (int i = 0; i <= department.ChildLevels.Count - 1; i++)
            {
                if (((Level)department.ChildLevels[i]).Type == (int)EnumLevelType.Categorization)
                    result.Add((Level)department.ChildLevels[i]);
            }

            return result;
        }


        /// <summary>
        /// Returns list of "empty levels" ("empty level" is level without subcategories or products)
        /// </summary>
        /// <param name="startLevel"></param>
        /// <returns></returns>
        public List<Level> GetListOfEmptyLevels(Level startLevel, ref WaitFormHelper wait)
        {
            // A level with children is never added itself, only searched. A childless level is
            // added when it is of Category type and has no Inlevels entries. Example: called on a
            // department whose one categorization holds categories A (with Inlevels) and B
            // (without), it returns [B] after three progress steps.
            LevelCollection collectionOfLevels = startLevel.ChildLevels;
            List<Level> listOfEmptyLevels = new List<Level>();

            // Each call gathers its own list, the sub-levels' lists added to it. Each visited
            // level advances the wait form progress bar by one.
            foreach (Level item in collectionOfLevels)
            {
                wait.IncreaseProgressBarValue(1);

                if (item.ChildLevels.Count > 0)
                {
                    listOfEmptyLevels.AddRange(GetListOfEmptyLevels(item, ref wait));

                    continue;
                }
                else
                {
                    if (item.Inlevels == null || item.Inlevels.Count == 0)
                        if (item.Type == (int)EnumLevelType.Category)
                            listOfEmptyLevels.Add(item);
                }
            }

            return listOfEmptyLevels;
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return this.infrastructure; }
            set { this.infrastructure = value; }
        }

        /// <summary>
        /// A new mode takes effect only on the next LoadTree or RefreshTree.
        /// </summary>
        public CategoryTreeViewMode ViewMode
        {
            get { return this.viewMode; }
            set { this.viewMode = value; }
        }

        public int SelectedDepartmentID
        {
            get { return this.selectedDepartmentID; }
            set { this.selectedDepartmentID = value; }
        }

        public int SelectedCategoryID
        {
            get { return this.selectedCategoryID; }
            set { this.selectedCategoryID = value; }
        }

        /// <summary>
        /// Returns selected level. If root is selected returns root level.
        /// </summary>
        /// <returns></returns>
        public Level GetSelectedLevel()
        {
            // Handles both tag kinds: the root's bare Level and the TreeItem on every other node.
            // Returns null when nothing is selected.
            if (this.SelectedNode != null && this.SelectedNode.Tag != null)
                if (this.SelectedNode.Tag is TreeItem)
                    return (Level)(((TreeItem)this.SelectedNode.Tag).Dataobject);
                else
                    return ((Level)(this.SelectedNode.Tag));

            return null;
        }

        /// <summary>
        /// Returns level from param (if is null - returns null)
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public Level GetLevel(TreeNode node)
        {
            // Same tag handling as GetSelectedLevel, but for any node. The drag handlers use it
            // for the node under the mouse.
            if (node != null && node.Tag != null)
                if (node.Tag is TreeItem)
                    return (Level)(((TreeItem)node.Tag).Dataobject);
                else
                    return ((Level)(node.Tag));

            return null;
        }

        /// <summary>
        /// Returns true if root is selected
        /// </summary>
        /// <returns></returns>
        public bool IsRootSelected()
        {
            return (this.SelectedNode == rootNode);
        }

        /// <summary>
        /// Returns or sets value that responds on load expanded nodes. If is true you can see expanded nodes. If is false nodes are always collapsed.
        /// </summary>
        public bool SaveNodeStates
        {
            get { return this.saveNodeStates; }
            set { this.saveNodeStates = value; }
        }

        /// <summary>
        /// Sets the selected level.
        /// </summary>
        /// <param name="levelID">The level ID.</param>
        public void SetSelectedLevel(int levelID)
        {
            // If no node carries the ID, the current selection is left unchanged.
            this.CheckLevel(this.Nodes, levelID);
        }

        /// <summary>
        /// Pomocna metoda pro SetSelecteLevel(). Rekurzivne prohleda jednotlive urovne nastromu a pokud najde shodu s levelID,
        /// jako vybrany node pripojene stromu vybere.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="levelID"></param>
        /// <returns></returns>
        private bool CheckLevel(TreeNodeCollection nodes, int levelID)
        {
            // Depth-first search that checks each node before its children and stops at the first
            // node with a matching level ID. The returned true tells each caller higher up to stop
            // too.
            bool result = false;

            foreach (TreeNode item in nodes)
            {
                Level level;

                if (item.Tag != null)
                {
                    if (item.Tag is TreeItem)
                        level = ((Level)((TreeItem)item.Tag).Dataobject);
                    else
                        level = (Level)item.Tag;

                    if (level.IDLevel == levelID)
                    {
                        this.SelectedNode = item;

                        try
                        {
                            // EnsureVisible expands the node's ancestors and scrolls to it. An
                            // exception from it is ignored, and the node still counts as found.
                            item.EnsureVisible();
                        }
                        catch (Exception)
                        {
                        }

                        result = true;
                        break;
                    }
                }

                if (item.Nodes.Count > 0)
                {
                    result = this.CheckLevel(item.Nodes, levelID);

                    if (result)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Performs the save of node states
        /// </summary>
        public void DoSaveNodeStates()
        {
            // Collects the IDs of every expanded node, for example "1|7|" when the root level 1
            // and department 7 are expanded. LoadTree keeps the root expanded, so the string is
            // normally not empty.
            if (!this.saveNodeStates)
                return;

            StringBuilder heap = new StringBuilder();

            this.SaveNodeState(heap, this.Nodes);

            if (heap.Length > 0)
            {
                // Uses the same section choice as LoadTree and RefreshLevel, so state saved for
                // one view mode or subtree is read back only there.
                if (this.viewMode == CategoryTreeViewMode.SimpleView)
                    this.infrastructure.SQLConfig.WriteValue(string.Format(SQLCONFIG_SECTION_NAME, this.viewMode.ToString(), this.selectedDepartmentID, this.selectedCategoryID),
                        SQLCONFIG_KEY_NAME, heap.ToString());
                else
                    this.infrastructure.SQLConfig.WriteValue(string.Format(SQLCONFIG_SECTION_NAME_FULLVIEW, this.viewMode.ToString()),
                        SQLCONFIG_KEY_NAME, heap.ToString());
            }
        }

        private void SaveNodeState(StringBuilder heap, TreeNodeCollection nodes)
        {
            try
            {
                // Nothing is collected on a disposed control. Children of collapsed nodes are
                // visited as well, because they can still be expanded.
                if (!this.IsDisposed)
                    foreach (TreeNode node in nodes)
                    {
                        if (node != null && node.Tag != null && node.IsExpanded)
                        {
                            if (node.Tag is TreeItem)
                                heap.Append(((Level)((TreeItem)node.Tag).Dataobject).IDLevel);
                            else
                                heap.Append(((Level)node.Tag).IDLevel);

                            heap.Append("|");
                        }

                        if (node.Nodes.Count > 0)
                            SaveNodeState(heap, node.Nodes);
                    }
            }
            catch (Exception ex)
            {
                // A failure is logged with the partial string, the node count and the disposed
                // flag, and is otherwise swallowed, so a failed save does not stop the refresh
                // that called it.
                ProtocolSender.Instance.LogException(ex, this.infrastructure,
                    "\n heap: " + heap.ToString() +
                    "\n nodes.count: " + nodes.Count.ToString() +
                    "\n IsDisposed: " + this.IsDisposed.ToString());
            }
        }

        /// <summary>
        /// Moves node to another level
        /// </summary>
        /// <param name="node"></param>
        /// <param name="newParent"></param>
        /// <param name="newIndex"></param>
        public void MoveNodeToAnotherLevel(TreeNode node, TreeNode newParent, int newIndex)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Lists the target's current child levels in display order, inserts the moved
                // level at newIndex, then gives every entry a fresh Ordering and saves it.
                TreeNodeCollection children = newParent.Nodes;

                // Ulozit do docasneho pole pozice jednotlivych prvku collection (+ pozici prvku, ktery sem ted presunujem)
                List<Level> itemsPalette = new List<Level>();

                for (int i = 0; i <= children.Count - 1; i++)
                    itemsPalette.Add(((Level)((TreeItem)children[i].Tag).Dataobject));

                Level currentLevelItem = ((Level)(((TreeItem)node.Tag).Dataobject));

                // Pokud jsou v child node pozice jako v palete (nemusim nic presouvat), proste ho pridam na prislusnou pozici
                if (newIndex <= itemsPalette.Count - 1)
                    itemsPalette.Insert(newIndex, currentLevelItem);
                else
                    // jinak ho pridam do palety jako posledni
                    itemsPalette.Add(currentLevelItem);

                // Zmena poradi podle palety
                for (int i = 0; i <= itemsPalette.Count - 1; i++)
                {
                    itemsPalette[i].PrepareForUpdate();

                    itemsPalette[i].Ordering = (i + 1) * 10000;

                    if (itemsPalette[i] == currentLevelItem)  // do aktualniho node nastavi rodice
                    {
                        // Under the root, the new parent is the level with selectedCategoryID,
                        // which the root stands for in SimpleView.
                        if (newParent == this.rootNode)
                            currentLevelItem.ParentLevel = this.infrastructure.BusinessCore.GetLevel(this.selectedCategoryID, true);
                        else
                            currentLevelItem.ParentLevel = ((Level)((TreeItem)(newParent.Tag)).Dataobject);
                    }

                    itemsPalette[i].Save();
                }
            }
            finally
            {
                // node.Parent is still the old on-screen parent, because nodes are not moved by
                // hand. Only when that was already newParent is just that branch reloaded. A move
                // onto the root always goes through RefreshTree, because RefreshLevel cannot
                // rebuild the root's children.
                if (node.Parent == newParent && newParent != this.rootNode)
                    this.RefreshLevel(newParent);
                else
                    this.RefreshTree();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Moves node in it's level only
        /// </summary>
        /// <param name="node"></param>
        /// <param name="newIndex"></param>
        public void MoveNodeInSameLevel(TreeNode node, int newIndex)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // node.Parent must not be null. The moved level is removed from its index before
                // reinsertion, so newIndex counts positions without it. Example: siblings A, B, C,
                // D with D moved to index 1 give A, D, B, C with Ordering 10000 to 40000.
                TreeNodeCollection children = node.Parent.Nodes;

                List<Level> itemsPalette = new List<Level>();

                for (int i = 0; i <= children.Count - 1; i++)
                    itemsPalette.Add(((Level)((TreeItem)children[i].Tag).Dataobject));

                Level currentLevelItem = ((Level)(((TreeItem)node.Tag).Dataobject));

                itemsPalette.RemoveAt(node.Index);

                if (newIndex <= itemsPalette.Count - 1)
                    itemsPalette.Insert(newIndex, currentLevelItem);
                else
                    itemsPalette.Add(currentLevelItem);

                for (int i = 0; i <= itemsPalette.Count - 1; i++)
                {
                    itemsPalette[i].PrepareForUpdate();

                    itemsPalette[i].Ordering = (i + 1) * 10000;

                    itemsPalette[i].Save();
                }
            }
            finally
            {
                // The root's Tag is not a TreeItem, so RefreshLevel could not rebuild its
                // children; the whole tree is reloaded instead.
                if (node.Parent == rootNode)
                    this.RefreshTree();
                else
                    RefreshLevel(node.Parent);

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Refresh level node - if user did not entered any number it refreshed only selected node. If user entered number, level with that number is selected.
        /// </summary>
        /// <param name="node"></param>
        public void RefreshLevel(TreeNode node, params int[] selectedLevel)
        {
            int selectedItem;
            // With no extra argument, the currently selected level is selected again afterwards.
            // An explicit ID, as DoCreateNewNode passes, selects that level instead.
            if (selectedLevel.Length == 0)
                selectedItem = this.GetSelectedLevel() != null ? this.GetSelectedLevel().IDLevel : -1;
            else
                selectedItem = selectedLevel[0];

            try
            {
                // The state is saved first, so the string read back below already includes this
                // branch's current expansions.
                this.DoSaveNodeStates();

                node.Nodes.Clear();

                // Only a TreeItem-tagged node gets its children back. For the root, which is
                // tagged with a Level, the children are cleared and not replaced, which is why
                // callers use RefreshTree for it.
                if (node.Tag is TreeItem)
                {
                    TreeItem item = node.Tag as TreeItem;

                    // item.Refresh reloads the sub-levels from the business layer before
                    // InsertNodes recreates nodes from them.
                    item.Refresh();

                    string expandedNodes = string.Empty;
                    
                    // Unlike in LoadTree, an exception from this config read is not caught here.
                    if (this.saveNodeStates)
                    {
                        if (this.viewMode == CategoryTreeViewMode.SimpleView)
                            expandedNodes = this.infrastructure.SQLConfig.ReadString(string.Format(SQLCONFIG_SECTION_NAME, this.viewMode.ToString(), this.selectedDepartmentID, this.selectedCategoryID),
                                SQLCONFIG_KEY_NAME);
                        else
                            expandedNodes = this.infrastructure.SQLConfig.ReadString(string.Format(SQLCONFIG_SECTION_NAME_FULLVIEW, this.viewMode.ToString()),
                                SQLCONFIG_KEY_NAME);

                        if (expandedNodes == null)
                            expandedNodes = string.Empty;
                    }
                    else
                        expandedNodes = string.Empty;

                    this.InsertNodes(item, node, expandedNodes);
                }
            }
            finally
            {
                if (selectedItem != -1)
                    this.SetSelectedLevel(selectedItem);
                else
                    if (this.Nodes.Count > 0)
                        this.SelectedNode = this.Nodes[0];
            }
        }

        /// <summary>
        /// Refresh of tree
        /// </summary>
        public void RefreshTree()
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Expansion is saved before the cache is dropped. LoadTree() without an argument
                // also switches the shown language back to the active one.
                this.DoSaveNodeStates();

                this.tree = null;

                this.LoadTree();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Refreshes selected item in tree
        /// </summary>
        public void RefreshSelectedCategory()
        {
            TreeNode node = this.SelectedNode;

            // The root node holds the root level itself, not a TreeItem, and keeps its own text.
            if (node != null && node != this.rootNode)
                this.UpdateNodeText(node);
        }

        /// <summary>
        /// Returns full path of node
        /// </summary>
        /// <returns></returns>
        public string GetSelectedNodeFullPath(string separator)
        {
            // Walks up from the selected node and stops just below the root, putting each text in
            // front. Example: "Food", "Type", "Fruit" with separator " / " give "Food / Type /
            // Fruit". In checkbox mode the texts include the padding spaces added by InsertNodes.
            if (this.SelectedNode == null || this.SelectedNode == rootNode)
                return this.rootNode.Text;

            StringBuilder result = new StringBuilder();

            TreeNode currentNode = this.SelectedNode;

            while (currentNode != null && currentNode != rootNode)
            {
                if (result.Length == 0)
                    result.Append(currentNode.Text);
                else
                    result.Insert(0, currentNode.Text + separator);
                 
                currentNode = currentNode.Parent;
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns the level name.
        /// </summary>
        /// <returns></returns>
        public string GetSelectedLevelName()
        {
            if (this.SelectedNode == null || this.SelectedNode == rootNode)
                return this.rootNode.Text;

            return this.SelectedNode.Text;
        }

        /// <summary>
        /// Creates and saves new node. It is attached to the tree, but not started.
        /// </summary>
        /// <param name="levelType">Type of the level.</param>
        public void DoCreateNewNode(EnumLevelType levelType)
        {
            Level newLevel;

            // In FullView the new level goes under the selected level, or under the root level
            // when the root is selected. In SimpleView the root stands for the level with
            // selectedCategoryID.
            if (this.viewMode == CategoryTreeViewMode.FullView)
                newLevel = this.GetSelectedLevel().CreateSubLevel();
            else
            {
                if (this.SelectedNode == rootNode)
                    newLevel = this.infrastructure.BusinessCore.GetLevel(this.selectedCategoryID, false);
                else
                    newLevel = this.GetSelectedLevel();
                    
                if (newLevel != null)
                    newLevel = newLevel.CreateSubLevel();                 
            }

            newLevel.PrepareForUpdate();
            // Attributes are created for the active language and given a default name chosen by
            // level type (language strings 521 to 523), so the node has a label before the user
            // edits it.
            LevelLangAttrs levelLangAttrs = newLevel.AddNewLanguageAttrs(this.infrastructure.ActiveLanguage) as LevelLangAttrs;
            levelLangAttrs.PrepareForUpdate();

            // Defaultni hodnota pro nove pridavane levely
            switch ((EnumLevelType)newLevel.Type)
            {
                default: levelLangAttrs.Name = this.infrastructure.LanguageManager.GetString(521); break;
                case EnumLevelType.Department: levelLangAttrs.Name = this.infrastructure.LanguageManager.GetString(522); break;
                case EnumLevelType.Categorization: levelLangAttrs.Name = this.infrastructure.LanguageManager.GetString(523); break;
            }

            newLevel.Save();

            // A new department immediately gets one sub-level, named with language string 531 and
            // saved right away.
            if (newLevel.Type == (int)EnumLevelType.Department)
            {
                Level newEmptyCategorization = newLevel.CreateSubLevel();

                newEmptyCategorization.Name = this.infrastructure.LanguageManager.GetString(531);

                newEmptyCategorization.Save();                    
            }

            // RefreshLevel also selects the new level by its ID. After either refresh, the new
            // node is looked up and opened for editing, and AVCategoryTreeView_AfterLabelEdit
            // saves the name the user types.
            if (this.SelectedNode == this.rootNode)
                this.RefreshTree();
            else
                this.RefreshLevel(this.SelectedNode, newLevel.IDLevel);

            TreeNode node = this.GetLevelNode(newLevel.IDLevel);

            if (node != null)
                node.BeginEdit();
        }

        /// <summary>
        /// Returns the level node (if exists - if not returns null).
        /// </summary>
        /// <param name="levelID">ID of level.</param>
        /// <returns></returns>
        public TreeNode GetLevelNode(int levelID)
        {
            return this.ScanLevel(this.Nodes, levelID);
        }

        private TreeNode ScanLevel(TreeNodeCollection nodes, int levelID)
        {
            // Same depth-first order as CheckLevel, but it only returns the first matching node
            // without selecting it. Returns null when no node has the ID.
            TreeNode result = null;

            foreach (TreeNode item in nodes)
            {
                Level level;

                if (item.Tag != null)
                {
                    if (item.Tag is TreeItem)
                        level = ((Level)((TreeItem)item.Tag).Dataobject);
                    else
                        level = (Level)item.Tag;

                    if (level.IDLevel == levelID)
                    {
                        result = item;
                        break;
                    }
                }

                if (item.Nodes.Count > 0)
                {
                    result = this.ScanLevel(item.Nodes, levelID);

                    if (result != null)
                        break;
                }
            }

            return result;
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCheck(e);
            // pointa je aby se nezaskrtla ve FO typu EnumLevelType.Categorization

            Level nodeLevel = this.GetLevel(e.Node);

            // A node whose Tag yields no Level cannot be checked either.
            if (nodeLevel == null)
                e.Cancel = true;
            else
                e.Cancel = nodeLevel.Type == (int)EnumLevelType.Categorization;
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);

            // Checking stores the node's current back colour, fore colour and font, then shows the
            // node in info colours and bold. Unchecking puts those values back and drops the
            // entry.
            NodeStyleContainer temp = this.GetNodeStyle(e.Node);

            if (e.Node.Checked)
            {
                if (temp == null)
                {
                    temp = new NodeStyleContainer();
                    nodeStyles.Add(temp);
                }
                //uloz default barvu nodu + font
                temp.BackColor = e.Node.BackColor;
                temp.ForeColor = e.Node.ForeColor;
                temp.Font = e.Node.NodeFont;
                temp.Node = e.Node;
                // nastav barvu oznaceneho nodu
                e.Node.BackColor = SystemColors.Info;
                e.Node.ForeColor = SystemColors.InfoText;
                // A node without a NodeFont of its own uses the tree's font, so that font is made
                // bold instead.
                if (e.Node.NodeFont != null)
                {
                    e.Node.NodeFont = new Font(e.Node.NodeFont, FontStyle.Bold);
                }
                else
                {
                    e.Node.NodeFont = new Font(this.Font, FontStyle.Bold);
                }
            }
            else
            {
                if (temp != null)
                {
                    // vraceni do puvodni barvy
                    e.Node.BackColor = temp.BackColor;
                    e.Node.ForeColor = temp.ForeColor;
                    e.Node.NodeFont = temp.Font;
                    nodeStyles.Remove(temp);
                }
            }
        }

        /// <summary>
        /// Linear search by node reference. Returns null when the node has no saved style.
        /// </summary>
        private NodeStyleContainer GetNodeStyle(TreeNode node)
        {
            NodeStyleContainer ct = null;
            foreach (NodeStyleContainer item in nodeStyles)
            {
                if (item.Node == node)
                {
                    ct = item;
                    break;
                }
            }
            return ct;
        }

        /// <summary>
        /// When false, OnBeforeSelect cancels every selection change.
        /// </summary>
        private bool canSelectItem = true;

        /// <summary>
        /// Cancelling here also stops selections made in code through SelectedNode, such as those
        /// in CheckLevel, LoadTree and OnDragOver.
        /// </summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // zakaze vyber uzlu pokud je checkbox strom
            if (!this.CanSelectItem)
                e.Cancel = true;
            else
                if (this.CheckBoxes)
                {
                    e.Cancel = true;
                }
                else
                    base.OnBeforeSelect(e);
        }

        /// <summary>
        /// Clears the check boxes in tree.
        /// </summary>
        public void ClearCheckBoxes()
        {
            // Unchecking each checked node raises OnAfterCheck, which restores that node's saved
            // colours and font.
            this.ClearCheckBoxesInLevel(this.Nodes);
        }

        private void ClearCheckBoxesInLevel(TreeNodeCollection nodes)
        {
            foreach (TreeNode item in nodes)
            {
                item.Checked = false;

                if (item.Nodes.Count > 0)
                    this.ClearCheckBoxesInLevel(item.Nodes);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Public property CanSelectItem.
        /// </summary>
        public bool CanSelectItem
        {
            get { return canSelectItem; }
            set { this.canSelectItem = value; }
        }

        #endregion

        /// <summary>
        /// Called once from the constructor. It hooks up the rename and mouse-leave handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.LineColor = Color.Black;
            this.AfterLabelEdit += new NodeLabelEditEventHandler(AVCategoryTreeView_AfterLabelEdit);
            this.MouseLeave += new EventHandler(AVCategoryTreeView_MouseLeave);

            this.ResumeLayout(false);
        }

        private void AVCategoryTreeView_MouseLeave(object sender, EventArgs e)
        {
            if (this.lastOverNode != null)
                this.lastOverNode.NodeFont = new Font(this.lastOverNode.NodeFont, FontStyle.Regular);
        }

        private void AVCategoryTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // A null label means the user cancelled the edit. A blank label, or one equal to
                // the current text, saves nothing; both sides are trimmed because InsertNodes may
                // pad node texts with spaces.
                if (e.Label == null || e.Label.Trim() == string.Empty || e.Label.Trim() == e.Node.Text.Trim())
                    e.CancelEdit = true;

                if (!e.CancelEdit)
                {
                    // The root never gets here, because OnBeforeLabelEdit refuses to edit it, so
                    // the Tag is a TreeItem.
                    Level item = (Level)((TreeItem)e.Node.Tag).Dataobject;

                    item.PrepareForUpdate();

                    LevelLangAttrs langAttrs = null;

                    // The rename goes to the attributes of the language the tree shows, which are
                    // created if the level has none yet.
                    for (int i = 0; i <= item.LevelLangAttrs.Count -1; i++)
                        if (item.LevelLangAttrs[i].IDLanguage == SelectedLangObject.IDLanguage)
                        {
                            langAttrs = item.LevelLangAttrs[i];
                            break;
                        }

                    bool createdLang = false;

                    if (langAttrs == null)
                    {
                        langAttrs = item.AddNewLanguageAttrs(SelectedLangObject) as LevelLangAttrs;
                        createdLang = true;
                    }
                    
                    langAttrs.Name = e.Label.Trim();

                    
                    item.Save();
                    e.CancelEdit = false;

                    // Only newly created attributes trigger a reload and a full restyle. With
                    // existing attributes the node simply keeps the label the user typed.
                    if (createdLang)
                    {
                        item.Refresh();
                        this.UpdateNodeText(e.Node);
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
