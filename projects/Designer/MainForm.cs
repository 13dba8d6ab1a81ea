using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// The designer's main window: the menus, toolbars and tree that the modules create, the client
    /// area and the dock panels. Tree selections, menu clicks, dock panel events and language and
    /// currency changes go to the owning modules through InvokeMethod.
    /// </summary>
    public class MainForm : Form
    {
        private DesignerInfrastructure infrastructure;
        private ModuleManager moduleManager;
        private MenuItems menuItems = new MenuItems();
        private TreeItems treeItems = new TreeItems();
        private ToolBars toolBars = new ToolBars();
        private List<DockPanelInfo> dockPanels = new List<DockPanelInfo>();
        private MenuStrip mainMenu = new MenuStrip();
        private ToolStripPanel toolBarPanel = new ToolStripPanel();
        private ToolStrip dockButtons = new ToolStrip();
        private TreeView moduleTree = new TreeView();
        private Panel clientArea = new Panel();
        private StatusStrip statusStrip = new StatusStrip();
        private ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private ToolStrip choiceStrip = new ToolStrip();
        private ToolStripComboBox languageChoice = new ToolStripComboBox("languageChoice");
        private ToolStripComboBox currencyChoice = new ToolStripComboBox("currencyChoice");
        private LanguageCollection languages;
        private CurrencyCollection currencies;
        private bool fillingChoices;

        public MainForm(DesignerInfrastructure infrastructure)
        {
            this.infrastructure = infrastructure;
            this.moduleManager = infrastructure.ModuleManager;
            Name = "MainForm";
            Text = "Designer";
            Size = new Size(1024, 700);
            clientArea.Dock = DockStyle.Fill;
            clientArea.AutoScroll = true;
            moduleTree.Dock = DockStyle.Left;
            moduleTree.Width = 220;
            moduleTree.AfterSelect += new TreeViewEventHandler(moduleTree_AfterSelect);
            toolBarPanel.Dock = DockStyle.Top;
            toolBarPanel.Join(dockButtons);
            InitializeChoices();
            statusStrip.Items.Add(statusLabel);
            // WinForms docks controls from the last one added to the first. The status strip takes
            // the bottom edge first, then the menu and the toolbar panel stack at the top, then
            // the tree takes the left. The client area, added first, fills whatever is left.
            // Changing this order moves the bars.
            Controls.Add(clientArea);
            Controls.Add(moduleTree);
            Controls.Add(toolBarPanel);
            Controls.Add(mainMenu);
            Controls.Add(statusStrip);
            MainMenuStrip = mainMenu;

            // Set before any module is loaded or started, so the modules find the client area and
            // the core methods already in place.
            moduleManager.ClientArea = clientArea;
            moduleManager.Core = new CoreMethods(this);
            // Only running modules hear of the change; a module started later reads the current
            // value itself.
            infrastructure.OnActiveLanguageChanged += delegate { InvokeRunningModules("ActiveLanguageChanged", infrastructure.ActiveLanguage); };
            infrastructure.OnDefaultCurrencyChanged += delegate { InvokeRunningModules("DefaultCurrencyChanged", infrastructure.DefaultCurrency); };
            Load += new EventHandler(MainForm_Load);
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            try
            {
                // With no modules found, the reason goes to the status bar and BuildModuleItems is
                // skipped, so the form opens without menus, tree or toolbars.
                moduleManager.LoadModules(infrastructure.DesignerPaths.Modules);
            }
            catch (ENoModulesFound e)
            {
                statusLabel.Text = e.Message;
                return;
            }
            BuildModuleItems();
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
        }

        public MenuStrip MainMenu
        {
            get { return mainMenu; }
        }

        public List<DockPanelInfo> DockPanels
        {
            get { return dockPanels; }
        }

        public string StatusText
        {
            get { return statusLabel.Text; }
        }

        private void BuildModuleItems()
        {
            foreach (ModuleInfo info in moduleManager.Modules)
            {
                IDesignerModule module = info.ModuleInstance;
                // Comes before the Create calls because modules read what it stores: Heureka's
                // CreateTreeItems reads InstanceInfo.Infrastructure.
                module.InitInfrastructure(infrastructure, module, infrastructure.InterModuleMethodInvoker);
                module.CreateMenuItems(menuItems);
                module.CreateTreeItems(treeItems);
                module.CreateToolBars(toolBars);
            }
            // Sorting comes before the items are attached, so each menu, drop-down and tree level
            // shows in rank order.
            menuItems.SortItemsByRank();
            treeItems.SortItemsByRank();

            foreach (MenuItemInfo item in menuItems.Items)
            {
                MenuItemInfo parent = menuItems.GetMenuItemByItemID(item.ParentMenuItemID);
                // An item goes on the top bar when its parent id is -1, when no item has that id,
                // when it names itself, or when the parent is not a ToolStripMenuItem, such as a
                // separator.
                if (item.ParentMenuItemID == -1 || parent == null || parent == item || !(parent.ToolStripItem is ToolStripMenuItem))
                    mainMenu.Items.Add(item.ToolStripItem);
                else
                    ((ToolStripMenuItem)parent.ToolStripItem).DropDownItems.Add(item.ToolStripItem);
                // menuItem_Click expects each item's ToolStripItem.Tag to hold its MenuItemInfo.
                item.ToolStripItem.Click += new EventHandler(menuItem_Click);
            }

            // Every node is made before any is linked, so a child may come before its parent in
            // rank order. ItemIDs are the keys: a later duplicate replaces the earlier node here.
            Dictionary<int, TreeNode> nodes = new Dictionary<int, TreeNode>();
            foreach (TreeItemInfo item in treeItems.Items)
            {
                TreeNode node = new TreeNode(item.Text);
                node.ToolTipText = item.Tooltip;
                node.Tag = item;
                nodes[item.ItemID] = node;
            }
            foreach (TreeItemInfo item in treeItems.Items)
            {
                // A placeholder is made only when no item at all has that id. It shows the id as
                // its text and has no Tag, so selecting it does nothing. Without the layout
                // module, Heureka's node hangs under one titled "120100".
                if (item.ParentItemID == -1)
                    moduleTree.Nodes.Add(nodes[item.ItemID]);
                else
                {
                    // A parent that no module creates gets a node of its own.
                    if (!nodes.ContainsKey(item.ParentItemID))
                        moduleTree.Nodes.Add(nodes[item.ParentItemID] = new TreeNode(item.ParentItemID.ToString()));
                    nodes[item.ParentItemID].Nodes.Add(nodes[item.ItemID]);
                }
            }

            foreach (ToolBarInfo toolBar in toolBars.Items)
            {
                ToolStrip strip = new ToolStrip();
                strip.Text = toolBar.ToolBarName;
                foreach (ToolBarItemInfo item in toolBar.ToolBarItems.Items)
                    strip.Items.Add(item.ToolStripItem);
                // UpdateVisibility reads Instance, so it must be set before the call below.
                toolBar.Instance = strip;
                toolBarPanel.Join(strip);
            }

            // Permanent modules start first, because visibility depends on which modules are
            // running.
            moduleManager.StartPermanentModules();
            UpdateVisibility();
        }

        /// <summary>
        /// Menus and toolbars shown only while their module runs follow its state; Never items hide.
        /// </summary>
        private void UpdateVisibility()
        {
            // A module id that no loaded module has counts as not running, so its
            // OnlyIfModuleIsVisible items stay hidden.
            foreach (MenuItemInfo item in menuItems.Items)
                item.ToolStripItem.Visible = item.Visibility == MenuItemVisibility.Permanent
                    || (item.Visibility == MenuItemVisibility.OnlyIfModuleIsVisible && IsRunning(item.ModuleID));
            foreach (ToolBarInfo toolBar in toolBars.Items)
                toolBar.Instance.Visible = toolBar.Visibility == ToolBarVisibility.Permanent
                    || (toolBar.Visibility == ToolBarVisibility.OnlyIfModuleIsVisible && IsRunning(toolBar.ModuleID));
        }

        /// <summary>
        /// The choice of the active language among the shop's languages and of the default currency
        /// among its currencies; the running modules answer a change (ActiveLanguageChanged,
        /// DefaultCurrencyChanged). The lists are read again each time one opens.
        /// </summary>
        private void InitializeChoices()
        {
            languageChoice.ToolTipText = infrastructure.LanguageManager.GetString(291);
            currencyChoice.ToolTipText = infrastructure.LanguageManager.GetString(300);
            foreach (ToolStripComboBox choice in new ToolStripComboBox[] { languageChoice, currencyChoice })
            {
                choice.DropDownStyle = ComboBoxStyle.DropDownList;
                // Opening either list reads both lists anew from the business core.
                choice.DropDown += delegate { FillChoices(); };
                choiceStrip.Items.Add(choice);
            }
            // FillChoice sets SelectedIndex, and so does Clear (back to -1). The guard keeps those
            // changes from being written back as a user's choice.
            languageChoice.SelectedIndexChanged += delegate { if (!fillingChoices) infrastructure.ActiveLanguage = languages[languageChoice.SelectedIndex]; };
            currencyChoice.SelectedIndexChanged += delegate { if (!fillingChoices) infrastructure.DefaultCurrency = currencies[currencyChoice.SelectedIndex]; };
            toolBarPanel.Join(choiceStrip);
            // Fills the lists before any module is loaded, so the first list shows the current
            // language and currency.
            FillChoices();
        }

        private void FillChoices()
        {
            fillingChoices = true;
            languages = infrastructure.BusinessCore.GetLanguages();
            currencies = infrastructure.BusinessCore.GetCurrencies();
            // The delegates index the fields that were just read, so the text and the position
            // stay in step.
            FillChoice(languageChoice, languages, infrastructure.ActiveLanguage, delegate(int i) { return languages[i].Name; });
            FillChoice(currencyChoice, currencies, infrastructure.DefaultCurrency, delegate(int i) { return currencies[i].Symbol; });
            fillingChoices = false;
        }

        private static void FillChoice(ToolStripComboBox choice, BasicCollection items, BaseBusinessObject selected, Func<int, string> text)
        {
            // When selected is null or its key is not in the list, nothing is selected after the
            // Clear.
            choice.Items.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                choice.Items.Add(text(i));
                if (selected != null && items.GetObject(i).PrimaryKey == selected.PrimaryKey)
                    choice.SelectedIndex = i;
            }
        }

        private bool IsRunning(Guid moduleID)
        {
            // An unknown module id gives false.
            ModuleInfo info = moduleManager.GetModuleInfo(moduleID);
            return info != null && moduleManager.IsRunning(info);
        }

        private void InvokeRunningModules(string methodName, object argument)
        {
            foreach (ModuleInfo info in moduleManager.Modules)
                if (moduleManager.IsRunning(info))
                    info.ModuleInstance.InvokeMethod(methodName, argument);
        }

        private void moduleTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeItemInfo item = e.Node.Tag as TreeItemInfo;
            if (item == null)
                return;
            // ClientInstance is read after the call; a module's ClientInstance can be null, as
            // Heureka's is before CreatingInstance.
            moduleManager.InvokeModuleMethod(item.ModuleID, true, "ContentTreeNodeSelected", item);
            // The selected module's screen comes to the front of the client area.
            UserControl control = moduleManager.GetModuleInfo(item.ModuleID).ModuleInstance.ClientInstance;
            if (control != null)
                control.BringToFront();
            // Runs after the call, since the selected module's running state may have changed.
            UpdateVisibility();
        }

        private void menuItem_Click(object sender, EventArgs e)
        {
            MenuItemInfo item = (MenuItemInfo)((ToolStripItem)sender).Tag;
            moduleManager.InvokeModuleMethod(item.ModuleID, false, "OnMenuItemClick", item);
        }

        /// <summary>
        /// Puts a module's control on a new dock panel placed by the layout type; the panel's button
        /// reopens it when it is closed.
        /// </summary>
        public DockPanelInfo AddDockPanel(string caption, string description, Image image, string panelID, Guid moduleID, DesignerModuleLayoutType layoutType, UserControl control)
        {
            // The switch sends any other layout type, NoLayout and MDI included, to Fill.
            DockPanelInfo info = new DockPanelInfo(caption, description, image, panelID, layoutType, moduleManager.GetModuleInfo(moduleID));
            AVDockPanel panel = info.DockPanelInstance;
            switch (layoutType)
            {
                case DesignerModuleLayoutType.DockPanelLeft:
                case DesignerModuleLayoutType.DockFillLeft:
                case DesignerModuleLayoutType.StatusPanelLeft:
                    panel.Dock = DockStyle.Left;
                    break;
                case DesignerModuleLayoutType.DockPanelRight:
                case DesignerModuleLayoutType.DockFillRight:
                case DesignerModuleLayoutType.StatusPanelRight:
                    panel.Dock = DockStyle.Right;
                    break;
                case DesignerModuleLayoutType.DockPanelBottom:
                case DesignerModuleLayoutType.DockFillBottom:
                case DesignerModuleLayoutType.StatusPanelBottom:
                    panel.Dock = DockStyle.Bottom;
                    break;
                case DesignerModuleLayoutType.DockFillTop:
                case DesignerModuleLayoutType.StatusPanelTop:
                    panel.Dock = DockStyle.Top;
                    break;
                default:
                    panel.Dock = DockStyle.Fill;
                    break;
            }
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                panel.Controls.Add(control);
            }
            // A NoLayout panel keeps Fill and sits alone in a floating form owned by this one.
            if (layoutType == DesignerModuleLayoutType.NoLayout)
            {
                Form floating = new Form();
                floating.Text = caption;
                floating.Controls.Add(panel);
                floating.Show(this);
            }
            else if (panel.Dock == DockStyle.Fill)
                clientArea.Controls.Add(panel);
            else
            {
                Controls.Add(panel);
                // Moving the client area to the front makes it docked last, so it fills what the
                // edge panels leave instead of lying under them.
                clientArea.BringToFront();
            }
            // An unknown moduleID leaves OwnerModuleInfo null; InvokeOwner then calls nobody.
            panel.OnCloseButtonClick += delegate { CloseDockPanel(info); };
            panel.OnPinButtonClick += delegate { InvokeOwner(info, "OnDockPanelPinnedUp"); };
            panel.OnActivate += delegate { InvokeOwner(info, "OnDockPanelShow"); };
            info.ToolStripButtonInstance.Click += delegate { ReopenDockPanel(info); };
            dockButtons.Items.Add(info.ToolStripButtonInstance);
            dockPanels.Add(info);
            return info;
        }

        private void CloseDockPanel(DockPanelInfo info)
        {
            // Closing only hides the panel and shows its button in place of it; the panel and its
            // control are kept for ReopenDockPanel.
            info.DockPanelInstance.Visible = false;
            info.ToolStripButtonInstance.Visible = true;
            InvokeOwner(info, "OnDockPanelClosed");
        }

        private void ReopenDockPanel(DockPanelInfo info)
        {
            info.DockPanelInstance.Visible = true;
            info.ToolStripButtonInstance.Visible = false;
            InvokeOwner(info, "OnDockPanelReopened");
        }

        private void InvokeOwner(DockPanelInfo info, string methodName)
        {
            if (info.OwnerModuleInfo != null)
                info.OwnerModuleInfo.ModuleInstance.InvokeMethod(methodName, info);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Placement is stored per account.
            infrastructure.FormPlacementManager.LoadFormPlacement(this, infrastructure.Session.IDAccount);
            // A wizard module that reports a first-run need is started as soon as the form loads.
            foreach (ModuleInfo info in moduleManager.Modules)
                if (info.ModuleInstance is IWizardModule && ((IWizardModule)info.ModuleInstance).ShowFirstRunWizardNeeded())
                    moduleManager.StartModule(info);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Placement is saved first, while the form is still whole; infrastructure is disposed
            // last, after everything that uses it.
            infrastructure.FormPlacementManager.SaveFormPlacement(this, infrastructure.Session.IDAccount);
            moduleManager.DisposeModules();
            // What the modules left in SQLConfig when they closed (tree states, filters) is kept.
            infrastructure.SQLConfig.ApplyChanges();
            infrastructure.Dispose();
        }

        /// <summary>
        /// The methods that modules call on the module name "core".
        /// </summary>
        private class CoreMethods : ModuleMethodInvoker
        {
            private MainForm mainForm;

            /// <summary>
            /// Passes the calls through to the form.
            /// </summary>
            public CoreMethods(MainForm mainForm)
            {
                this.mainForm = mainForm;
            }

            public DockPanelInfo AddDockPanel(string caption, string description, Image image, string panelID, Guid moduleID, DesignerModuleLayoutType layoutType, UserControl control)
            {
                return mainForm.AddDockPanel(caption, description, image, panelID, moduleID, layoutType, control);
            }
        }
    }
}
