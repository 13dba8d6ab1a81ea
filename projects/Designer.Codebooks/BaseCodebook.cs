/*
 * Shows a codebook's business objects in a grid and opens one MasterEditForm per edited row.
 * Callers set Infrastructure and Invoker and then call Initialize, since Initialize and most
 * members dereference the infrastructure. Every reload goes through RefreshGrid: the overridable
 * PrepareData refills dataCollection, the active filter narrows it, the DataCollection setter
 * rebinds the grid, and GridSelectionChanged updates the detail. Open edit forms are tracked in
 * openedForms so a row's form is reused and closed on delete, and their placement is kept in
 * SQLConfig. Rows can be exported to XML and imported back, keyed by UniqueID, through properties
 * marked with ExchangeAttrs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// A codebook: a header, the filter toolbar, the record menu, the codebook's own tool strip and
    /// a grid whose columns come from the grid definition of the logged-in account (the grid is named
    /// after the codebook class). Rows are added and edited in MasterEditForms, one per row, whose
    /// client is the codebook's edit control ("{codebook class}Edit" unless the codebook says
    /// otherwise).
    /// </summary>
    public partial class BaseCodebook : UserControl
    {
        /// <summary>
        /// SQLConfig section of a codebook ({0} = the codebook's class name).
        /// </summary>
        public const string CONFIG_SECTION_NAME = "Modules.GUI.Codebooks.{0}";

        /// <summary>
        /// Each key is formatted with the machine name and the user name, e.g. "Left_{0}_{1}"
        /// becomes "Left_MACHINE_USER", so every computer and user pair keeps its own edit form
        /// placement within the codebook's section.
        /// </summary>
        private const string LEFT_COMPUTER_USER_KEY = "Left_{0}_{1}";
        private const string TOP_COMPUTER_USER_KEY = "Top_{0}_{1}";
        private const string WIDTH_COMPUTER_USER_KEY = "Width_{0}_{1}";
        private const string HEIGHT_COMPUTER_USER_KEY = "Height_{0}_{1}";

        /// <summary>
        /// Set through Infrastructure before Initialize; nearly every method reads it without a
        /// null check.
        /// </summary>
        private DesignerInfrastructure infrastructure;
        private InterModuleMethodInvoker invoker;
        private SortedCollection dataCollection;
        private AVDataGrid dataGrid;
        private ImageList imageList;
        private Label lblHeader;
        private FilterToolbarControl filterToolbarControl;
        private ToolStrip recordToolStrip;
        private ToolStrip userToolStrip;
        private ContextMenuStrip contextMenu;
        private ToolStripItem[] importExportItems;
        /// <summary>
        /// Filled by PrepareMasterEditForm and emptied by each form's FormClosed handler;
        /// GetOpenedMasterForm searches it, and CloseOpenedForms walks a copy because closing a
        /// form removes it from this list.
        /// </summary>
        private List<MasterEditForm> openedForms = new List<MasterEditForm>();
        /// <summary>
        /// An empty name hides the matching context menu item (see the Opening handler in
        /// CreateRecordMenu).
        /// </summary>
        private string exportFileName = string.Empty;
        private string importFileName = string.Empty;
        /// <summary>
        /// Null until Initialize calls SetSyncStructure.
        /// </summary>
        protected DataExchangeStrip.SyncStructure syncStructure;

        public BaseCodebook()
        {
            imageList = new ImageList();
            dataGrid = new AVDataGrid();
            dataGrid.Dock = DockStyle.Fill;
            // Grid events are forwarded to virtual methods so derived codebooks can override them
            // without re-subscribing.
            dataGrid.CellValueNeeded += delegate(object sender, DataGridViewCellValueEventArgs e) { CellValueNeeded(sender, e); };
            dataGrid.OnPaintCellBitmap += delegate(object sender, PaintCellBitmapEventArgs e) { PaintCellBitmap(sender, e); };
            // RowIndex is -1 for a header double-click, which must not open an edit form.
            dataGrid.CellDoubleClick += delegate(object sender, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) EditItem(); };
            dataGrid.MouseMove += new MouseEventHandler(dataGrid_MouseMove);

            contextMenu = new ContextMenuStrip();
            recordToolStrip = new ToolStrip();
            userToolStrip = new ToolStrip();
            // Stays hidden unless Initialize adds a data exchange strip to it.
            userToolStrip.Visible = false;
            filterToolbarControl = new FilterToolbarControl();
            filterToolbarControl.Dock = DockStyle.Top;
            filterToolbarControl.OnGridRefreshClicked += delegate { RefreshGrid(); };
            lblHeader = new Label();
            lblHeader.Dock = DockStyle.Top;
            lblHeader.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            lblHeader.Height = 24;
            dataGrid.ContextMenuStrip = contextMenu;

            // WinForms docks the last-added control outermost, so the header ends up on top,
            // followed by the filter toolbar, the record strip and the user strip; the grid, added
            // first with Fill, takes the space left over.
            Controls.Add(dataGrid);
            Controls.Add(userToolStrip);
            Controls.Add(recordToolStrip);
            Controls.Add(filterToolbarControl);
            Controls.Add(lblHeader);
        }

        #region Properties

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set
            {
                infrastructure = value;
                // The same infrastructure also goes to MSRestrictions.Instance.
                MSRestrictions.Instance.Infrastructure = value;
            }
        }

        public InterModuleMethodInvoker Invoker
        {
            get { return invoker; }
            set { invoker = value; }
        }

        /// <summary>
        /// The rows of the grid; setting it shows them.
        /// </summary>
        public SortedCollection DataCollection
        {
            get { return dataCollection; }
            set
            {
                dataCollection = value;
                // The grid binds to BasicCollection rather than to the SortedCollection itself; a
                // null value also zeroes RowCount so no stale rows remain. RefreshGrid assigns the
                // field back through this setter to rebind the grid.
                dataGrid.Collection = value == null ? null : value.BasicCollection;
                if (value == null)
                    dataGrid.RowCount = 0;
                dataGrid.Invalidate();
            }
        }

        public AVDataGrid DataGrid
        {
            get { return dataGrid; }
        }

        /// <summary>
        /// The images that PaintCellBitmap draws by index.
        /// </summary>
        public ImageList ImageList
        {
            get { return imageList; }
        }

        public string HeaderText
        {
            get { return lblHeader.Text; }
            set { lblHeader.Text = value; }
        }

        public ToolStrip UserToolStrip
        {
            get { return userToolStrip; }
        }

        public FilterToolbarControl FilterToolbarControl
        {
            get { return filterToolbarControl; }
        }

        /// <summary>
        /// The file name the rows are exported to (empty: no export).
        /// </summary>
        public string ExportFileName
        {
            get { return exportFileName; }
            set { exportFileName = value; }
        }

        /// <summary>
        /// The file name rows are imported from (empty: no import).
        /// </summary>
        public string ImportFileName
        {
            get { return importFileName; }
            set { importFileName = value; }
        }

        /// <summary>
        /// Read by PrepareMasterEditForm as each edit form's caption; it stays empty unless a
        /// codebook overrides it.
        /// </summary>
        public virtual string ModalWindowCaption
        {
            get { return string.Empty; }
        }

        #endregion

        #region Set-up

        /// <summary>
        /// Builds the screen once the infrastructure is set: the sync structure, the grid columns of
        /// the account's grid definition, the codebook's own GUI and the menus.
        /// </summary>
        internal void Initialize()
        {
            // Must run before syncStructure.SyncEnabled is read on the next line; overrides
            // replace the default structure.
            SetSyncStructure();
            if (syncStructure.SyncEnabled)
            {
                DataExchangeStrip strip = new DataExchangeStrip();
                strip.Infrastructure = infrastructure;
                strip.LoadStrips(syncStructure);
                userToolStrip.Items.Add(strip);
                userToolStrip.Visible = true;
            }
            dataGrid.Name = GetType().Name;
            // The engine and account are set before the structure is loaded, so the loaded columns
            // are those of the logged-in account.
            dataGrid.GridDefinition.DBEngine = infrastructure.DbEngine;
            dataGrid.GridDefinition.AccountID = infrastructure.BusinessCore.UserSession.IDAccount;
            dataGrid.LoadStructureFromGridDefinition();
            infrastructure.GlobalUtils.SetGridColumnHeaders(infrastructure.LanguageManager, dataGrid);

            // PrepareGUI runs before InitializeFilterToolbar, whose LoadFilters reads moduleID, so
            // a codebook sets ModuleID either before Initialize or inside PrepareGUI.
            PrepareGUI();
            filterToolbarControl.Infrastructure = infrastructure;
            filterToolbarControl.Invoker = invoker;
            InitializeFilterToolbar();
            CreateRecordMenu();
            // Runs last because it calls UpdateContextMenu, which can then see the items
            // CreateRecordMenu has added.
            HookDetailParts();
        }

        private void CreateRecordMenu()
        {
            Quaretix.ValleTra.Designer.Languages.LanguageManager lm = infrastructure.LanguageManager;
            // texts and handlers are parallel arrays: index 0 is add, 1 edit, 2 delete, and each
            // pair goes into both the record strip and the context menu.
            string[] texts = { lm.GetString(LanguageConstants.CMD_ADD), lm.GetString(LanguageConstants.CMD_EDIT), lm.GetString(LanguageConstants.CMD_DELETE) };
            EventHandler[] handlers = { delegate { AddItem(); }, delegate { EditItem(); }, delegate { DeleteItem(); } };
            for (int i = 0; i < texts.Length; i++)
            {
                recordToolStrip.Items.Add(texts[i], null, handlers[i]);
                contextMenu.Items.Add(texts[i], null, handlers[i]);
            }
            // The Opening handler below relies on these positions: 0 separator, 1 import, 2
            // export.
            importExportItems = new ToolStripItem[] { new ToolStripSeparator(),
                new ToolStripMenuItem(lm.GetString(LanguageConstants.CMD_IMPORT), null, delegate { ImportItems(); }),
                new ToolStripMenuItem(lm.GetString(LanguageConstants.CMD_EXPORT), null, delegate { ExportItems(); }) };
            contextMenu.Items.AddRange(importExportItems);
            contextMenu.Opening += delegate
            {
                // Example: importFileName "Units" with exportFileName "" shows the separator and
                // Import and hides Export; with both empty none of the three is shown.
                importExportItems[0].Visible = importFileName.Length > 0 || exportFileName.Length > 0;
                importExportItems[1].Visible = importFileName.Length > 0;
                importExportItems[2].Visible = exportFileName.Length > 0;
            };
        }

        /// <summary>
        /// Which transfers the codebook offers; none unless the codebook says so.
        /// </summary>
        protected virtual void SetSyncStructure()
        {
            syncStructure = new DataExchangeStrip.SyncStructure();
        }

        public virtual void PrepareGUI()
        {
        }

        /// <summary>
        /// Overrides are expected to fill dataCollection; the base does nothing, so the base
        /// RefreshGrid just re-shows the current collection.
        /// </summary>
        public virtual void PrepareData()
        {
        }

        /// <summary>
        /// Reads the rows again (those the active filter lets through) and shows them with the
        /// selected one's detail.
        /// </summary>
        public virtual void RefreshGrid()
        {
            // The order matters: the filter is applied after PrepareData, so each reload is
            // filtered again, and rebinding comes before GridSelectionChanged so the detail reads
            // the new rows.
            PrepareData();
            ApplyActiveFilter();
            DataCollection = dataCollection;
            GridSelectionChanged();
        }

        /// <summary>
        /// A change of language or currency reloads the rows, since displayed values can depend on
        /// either.
        /// </summary>
        public virtual void ActiveLanguageChanged(Language language)
        {
            RefreshGrid();
        }

        public virtual void DefaultCurrencyChanged(Currency currency)
        {
            RefreshGrid();
        }

        #endregion

        #region Cells

        public object GetItemFromCollection(int index)
        {
            // No bounds or null check; an index outside the collection fails in the collection's
            // indexer.
            return dataCollection[index];
        }

        /// <summary>
        /// The value of the column's property path (e.g. "SelectedLangAttrs.Name") on the row's
        /// object; nothing when the path cannot be read, and nothing for the Int32.MinValue marker.
        /// </summary>
        protected virtual void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Returns without setting a value when no rows are loaded, when the grid asks for a
            // row past the collection's end, or when the column has no property path.
            GridColumn column = dataGrid.GridDefinition.GetColumnByIndex(e.ColumnIndex);
            if (dataCollection == null || e.RowIndex >= dataCollection.Count || column == null || string.IsNullOrEmpty(column.PropertyFullName))
                return;
            object value;
            try
            {
                // A property getter that throws surfaces as TargetInvocationException; the cell is
                // then left blank instead of failing the paint.
                value = ((BaseBusinessObject)dataCollection[e.RowIndex]).GetValue(column.PropertyFullName);
            }
            catch (TargetInvocationException)
            {
                value = null;
            }
            // Both checks are needed because a boxed double never equals a boxed int: -2147483648
            // as an int and -2147483648.0 as a double both show blank, while any other value, e.g.
            // 0, is shown as it is.
            e.Value = value == null || value.Equals(int.MinValue) || value.Equals((double)int.MinValue) ? null : value;
        }

        protected virtual void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            // Every bitmap cell draws from this codebook's ImageList.
            e.ImageList = imageList;
        }

        #endregion

        #region Records

        /// <summary>
        /// The open edit form of the row with the key, or null.
        /// </summary>
        public MasterEditForm GetOpenedMasterForm(int primaryKey)
        {
            // Unsaved (new) objects are skipped, so Add forms never match a primary key.
            foreach (MasterEditForm form in openedForms)
                if (form.ActualItem != null && !form.ActualItem.ObjectNotSaved && form.ActualItem.PrimaryKey == primaryKey)
                    return form;
            return null;
        }

        /// <summary>
        /// A new edit form of the row (null when the row's form is open already: it is activated).
        /// </summary>
        public virtual MasterEditForm GetMasterEditFormForEdit(EditorModes editorMode, int index)
        {
            // Only Edit mode looks for an existing form; every Add opens a new one.
            if (editorMode == EditorModes.Edit)
            {
                MasterEditForm opened = GetOpenedMasterForm(dataCollection[index].PrimaryKey);
                if (opened != null)
                {
                    if (opened.WindowState == FormWindowState.Minimized)
                        opened.WindowState = FormWindowState.Normal;
                    opened.Activate();
                    // Null tells ShowMasterEditForm to do nothing, so editing a row whose form is
                    // open just restores and focuses that form.
                    return null;
                }
            }
            MasterEditForm form = new MasterEditForm(GetType().Name, infrastructure, infrastructure.InterModuleMethodInvoker, editorMode);
            form.Codebook = this;
            form.DataCollection = dataCollection;
            // In Add mode the index is not used, which is why callers pass 0.
            if (editorMode != EditorModes.Add)
                form.Index = index;
            form.ClientUserControl = CreateEditControl();
            return form;
        }

        private UserControl CreateEditControl()
        {
            // Example: a codebook class A.Units gets an A.UnitsEdit from the same assembly; with
            // throwOnError true, a missing class throws, and the class needs a parameterless
            // constructor.
            return (UserControl)Activator.CreateInstance(GetType().Assembly.GetType(GetType().FullName + "Edit", true));
        }

        /// <summary>
        /// Gives the form its caption and keeps it among the open forms until it closes.
        /// </summary>
        public void PrepareMasterEditForm(MasterEditForm form)
        {
            form.Text = ModalWindowCaption;
            openedForms.Add(form);
            // Removing the form on close keeps openedForms limited to forms that are still open.
            form.FormClosed += delegate { openedForms.Remove(form); };
        }

        public virtual void AddItem()
        {
            try
            {
                // Failures are logged through ProtocolSender and not shown to the user.
                ShowMasterEditForm(GetMasterEditFormForEdit(EditorModes.Add, 0));
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, infrastructure);
            }
        }

        /// <summary>
        /// Opens an edit form for each selected row.
        /// </summary>
        public virtual void EditItem()
        {
            try
            {
                // Indexes come sorted, so forms open in row order; an exception stops the forms
                // for the remaining rows.
                foreach (int index in SelectedIndexes())
                    ShowMasterEditForm(GetMasterEditFormForEdit(EditorModes.Edit, index));
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, infrastructure);
            }
        }

        /// <summary>
        /// Shows the form where the last edit form of this codebook stood, with its size, and keeps
        /// its moves and resizes in SQLConfig for this computer and user.
        /// </summary>
        private void ShowMasterEditForm(MasterEditForm form)
        {
            // A null form means the row's form was already open and has been activated.
            if (form == null)
                return;
            PrepareMasterEditForm(form);
            Quaretix.ValleTra.Misc.Configuration.SQLConfig config = infrastructure.SQLConfig;
            // Example: a codebook class Units uses the section "Modules.GUI.Codebooks.Units".
            string section = string.Format(CONFIG_SECTION_NAME, GetType().Name);
            string[] keys = { LEFT_COMPUTER_USER_KEY, TOP_COMPUTER_USER_KEY, WIDTH_COMPUTER_USER_KEY, HEIGHT_COMPUTER_USER_KEY };
            for (int i = 0; i < keys.Length; i++)
                keys[i] = string.Format(keys[i], Environment.MachineName, Environment.UserName);
            // The position is restored only when both Left and Top were stored; otherwise the form
            // is centred. The size is restored independently below.
            if (config.ValueExists(section, keys[0]) && config.ValueExists(section, keys[1]))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(config.ReadInteger(section, keys[0]), config.ReadInteger(section, keys[1]));
            }
            else
                form.StartPosition = FormStartPosition.CenterParent;
            if (config.ValueExists(section, keys[2]) && config.ValueExists(section, keys[3]))
                form.Size = new Size(config.ReadInteger(section, keys[2]), config.ReadInteger(section, keys[3]));
            // The handlers are attached after Show, so the initial placement is not written back;
            // from then on each move or resize writes and applies at once.
            form.Show(ParentForm);
            form.LocationChanged += delegate
            {
                // Positions and sizes of a minimized window are not stored, so a restore returns
                // to the last normal placement.
                if (form.WindowState == FormWindowState.Minimized) return;
                config.WriteValue(section, keys[0], form.Left);
                config.WriteValue(section, keys[1], form.Top);
                config.ApplyChanges();
            };
            form.SizeChanged += delegate
            {
                if (form.WindowState == FormWindowState.Minimized) return;
                config.WriteValue(section, keys[2], form.Width);
                config.WriteValue(section, keys[3], form.Height);
                config.ApplyChanges();
            };
        }

        private List<int> SelectedIndexes()
        {
            List<int> indexes = new List<int>();
            foreach (DataGridViewRow row in dataGrid.SelectedRows)
                indexes.Add(row.Index);
            // SelectedRows does not come in row order; sorting gives edit, delete and drag a
            // consistent ascending order.
            indexes.Sort();
            return indexes;
        }

        public virtual void DeleteItem()
        {
            DeleteItem(infrastructure.LanguageManager.GetString(LanguageConstants.DELETE_QUESTION));
        }

        /// <summary>
        /// After the question is answered Yes, deletes the selected rows that CanDeleteItem allows
        /// and closes their edit forms; a built-in row stops the deleting with a message.
        /// </summary>
        public virtual void DeleteItem(string message)
        {
            // With no selected rows the question is not asked and nothing happens.
            List<int> indexes = SelectedIndexes();
            if (indexes.Count == 0 || StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(LanguageConstants.DELETE_CAPTION), message,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                foreach (int index in indexes)
                {
                    BaseBusinessObject item = dataCollection[index];
                    // Rows refused by CanDeleteItem are skipped silently while the others are
                    // still deleted.
                    if (!CanDeleteItem(item))
                        continue;
                    item.SignedAsDeleted(false);
                    // The deletion takes effect through Save; a form still open for the row is
                    // then closed.
                    item.Save();
                    MasterEditForm form = GetOpenedMasterForm(item.PrimaryKey);
                    if (form != null)
                        form.Close();
                }
            }
            catch (EDeleteBuiltInObject)
            {
                ShowMessageEDeleteBuiltIn();
            }
            RefreshGrid();
        }

        /// <summary>
        /// Hook for derived codebooks; the base allows every row.
        /// </summary>
        public virtual bool CanDeleteItem(BaseBusinessObject obj)
        {
            return true;
        }

        protected void ShowMessageEDeleteBuiltIn()
        {
            StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION),
                infrastructure.LanguageManager.GetString(LanguageConstants.DELETE_BUILTIN), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Drags the selected rows' objects (a DragData named DragName) when DragAndDropEnabled.
        /// </summary>
        private void dataGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only on a left-button move over a grid that has rows and a selection,
            // and only when DragAndDropEnabled is set.
            if (!DragAndDropEnabled || e.Button != MouseButtons.Left || dataCollection == null || dataGrid.SelectedRows.Count == 0)
                return;
            List<BaseBusinessObject> items = new List<BaseBusinessObject>();
            foreach (int index in SelectedIndexes())
                items.Add(dataCollection[index]);
            // The drop target reads DragName to recognise the source and chooses between copy and
            // move.
            dataGrid.DoDragDrop(new DragData() { DragName = DragName, Data = items.ToArray() }, DragDropEffects.Copy | DragDropEffects.Move);
        }

        #endregion

        #region Import and export

        private void ExportItems()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // Example: an exportFileName of "Units" proposes "Units.xml"; the import dialog
                // works the same way.
                dialog.FileName = exportFileName + ".xml";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ExportItems(dialog.FileName);
            }
        }

        private void ImportItems()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.FileName = importFileName + ".xml";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ImportItems(dialog.FileName);
            }
        }

        /// <summary>
        /// Writes the rows into an XML file named by ExportFileName: an element a row with the
        /// row's UniqueID and its exchanged properties as attributes.
        /// </summary>
        public void ExportItems(string fileName)
        {
            XmlDocument document = new XmlDocument();
            // The root element takes exportFileName as its name, so that name has to be a valid
            // XML name; the context menu only offers export when it is non-empty.
            XmlElement root = (XmlElement)document.AppendChild(document.CreateElement(exportFileName));
            for (int i = 0; i < dataCollection.Count; i++)
            {
                // Every row must implement ISObjectBase, or the cast throws.
                ISObjectBase item = (ISObjectBase)dataCollection[i];
                XmlElement element = (XmlElement)root.AppendChild(document.CreateElement("Item"));
                element.SetAttribute("UniqueID", item.UniqueID);
                foreach (PropertyInfo property in item.GetType().GetProperties())
                {
                    // Only properties marked with ExchangeAttrs that have ExchangeEnabled become
                    // attributes; null values and getters that throw leave the attribute out.
                    ExchangeAttrs exchange = (ExchangeAttrs)Attribute.GetCustomAttribute(property, typeof(ExchangeAttrs));
                    if (exchange != null && exchange.ExchangeEnabled)
                    {
                        object value = null;
                        try { value = property.GetValue(item, null); }
                        catch (TargetInvocationException) { }
                        if (value != null)
                            element.SetAttribute(property.Name, XmlFormatter.Format(value));
                    }
                }
            }
            document.Save(fileName);
        }

        /// <summary>
        /// Reads rows from an XML file written by ExportItems: a row whose UniqueID is in the
        /// codebook is updated, another is added (ItemImportMode of an element as the exchange has it).
        /// </summary>
        public void ImportItems(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            // Only direct children named Item of the root are read; the root's own name is not
            // checked.
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Item"))
            {
                ISObjectBase item = null;
                // A linear search per element that stops at the first row with the same UniqueID.
                for (int i = 0; i < dataCollection.Count && item == null; i++)
                    if (((ISObjectBase)dataCollection[i]).UniqueID == element.GetAttribute("UniqueID"))
                        item = (ISObjectBase)dataCollection[i];
                if (item == null)
                {
                    // A new object comes from the codebook's edit control, which is given the
                    // infrastructure before CreateNewItem is called.
                    IMasterEditControl control = (IMasterEditControl)CreateEditControl();
                    control.Infrastructure = infrastructure;
                    item = (ISObjectBase)control.CreateNewItem();
                }
                // The same element serves both as the data and as the source of the ExchConfigItem
                // that steers the loading.
                item.LoadFromXml(element, new Quaretix.ValleTra.BusinessLayer.DataExchangeConfig.ExchConfigItem(element));
            }
            // The refresh reloads the rows through PrepareData, so the imported changes are shown.
            RefreshGrid();
        }

        #endregion
    }
}
