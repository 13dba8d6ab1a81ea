/*
 * Shows a grid of properties that the user can filter by property group, and opens edit windows
 * for adding or changing them. A toolbar combo lists an "all" entry followed by every property
 * group, and keeps the group IDs in a parallel List<int> stored in its Tag. Choosing an entry
 * rebuilds DataCollection through PrepareData, and the grid then pulls each cell through
 * CellValueNeeded. The edit windows are placed and sized from config values kept per machine and
 * per user, and those values are written back whenever a window is moved or resized. The langtype
 * field is shared by ShowPropertyGroups, CellValueNeeded and PaintCellBitmap, and it holds
 * whatever value was last written to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Modules;
using Quaretix.ValleTra.Designer.Modules;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// Modal codebook for properties, filtered by property group
    /// </summary>
    public class PropertiesCodebook : BaseCodebook
    {
        #region Ukladani pozice a velikosti editacniho okna
        /// <summary>
        /// These four keys are formatted with Environment.MachineName and Environment.UserName, so
        /// each machine and user pair stores its own window geometry; for example, machine WS01 and
        /// user operator give "Left_WS01_operator".
        /// </summary>
        private const string LEFT_COMPUTER_USER_KEY = "Left_{0}_{1}";
        private const string TOP_COMPUTER_USER_KEY = "Top_{0}_{1}";
        private const string WIDTH_COMPUTER_USER_KEY = "Width_{0}_{1}";
        private const string HEIGHT_COMPUTER_USER_KEY = "Height_{0}_{1}";
        #endregion

        #region Vlastnosti
        private ToolStripLabel lblPropertyGroups;
        private ToolStripComboBox cbPropertyGroups;
        /// <summary>
        /// GetMasterEditFormForEdit passes this type to Activator.CreateInstance, so every edit
        /// form gets its own new client control.
        /// </summary>
        private Type CLIENT_USER_CONTROL_TYPE = typeof(PropertiesCodebookEdit);
        /// <summary>
        /// Indikuje, zda se maji registrovat udalosti move a resize editacniho okna
        /// Nema se registrovat, pokud neni k dispozici aplikacni databaze
        /// </summary>
        private bool eventsEnabled = true;
        #endregion

        #region Konstruktor
        /// <summary>
        /// Default constructor
        /// </summary>
        public PropertiesCodebook()
            : base()
        {
            // The group filter is built in code and appended to the base class's UserToolStrip.
            // DropDownList lets the user pick only entries from the list.
            lblPropertyGroups = new ToolStripLabel();
            cbPropertyGroups = new ToolStripComboBox();
            cbPropertyGroups.DropDownStyle = ComboBoxStyle.DropDownList;
            // SelectedIndexChanged reloads the grid data. Click rebuilds the group list and keeps
            // the current selection.
            cbPropertyGroups.SelectedIndexChanged += new EventHandler(cbPropertyGroups_SelectedIndexChanged);
            cbPropertyGroups.Click += new EventHandler(cbPropertyGroups_Click);
            this.UserToolStrip.Items.Add(this.lblPropertyGroups);
            this.UserToolStrip.Items.Add(this.cbPropertyGroups);
            // AutoSize is turned off so that the fixed width of 250 takes effect.
            cbPropertyGroups.AutoSize = false;
            cbPropertyGroups.Width = 250;
            this.UserToolStrip.Visible = true;
            ExportFileName = "PROPERTY";
            ImportFileName = "PROPERTY";
        }
        #endregion

        /// <summary>
        /// Caption modalniho okna
        /// </summary>
        public override string ModalWindowCaption
        {
            get
            {
                // An empty caption is returned while Infrastructure is unset, so the caption can
                // be read before the codebook is wired up.
                if (Infrastructure != null)
                    return Infrastructure.LanguageManager.GetString(801);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns MasterEditForm instance fo rgiven mode of edit
        /// </summary>
        /// <param name="editorMode">Mode of edit (add, edit)</param>
        /// <returns></returns>
        public override MasterEditForm GetMasterEditFormForEdit(EditorModes editorMode, int index)
        {
            // In Edit mode an edit window that is already open for the same primary key is reused:
            // it is restored if minimized and then activated. Null is returned to tell the caller
            // that there is nothing new to show.
            if (editorMode == EditorModes.Edit)
            {
                //check whether edit form is allready opened
                MasterEditForm masterEditFormInstance = GetOpenedMasterForm(((BaseBusinessObject)DataCollection[index]).PrimaryKey);
                if (masterEditFormInstance != null)
                {
                    if (masterEditFormInstance.WindowState == FormWindowState.Minimized)
                        masterEditFormInstance.WindowState = FormWindowState.Normal;
                    masterEditFormInstance.Activate();
                    return null;
                }
            }
            // The form is named after the runtime type of this codebook, and it shares the
            // codebook's DataCollection.
            MasterEditForm masterEditForm = new MasterEditForm(GetType().Name, Infrastructure, Infrastructure.InterModuleMethodInvoker, editorMode);
            masterEditForm.Codebook = this;
            masterEditForm.DataCollection = DataCollection;
            // In Add mode Index is left unset, so the index argument is ignored (AddItem passes
            // 0).
            if (editorMode != EditorModes.Add)
                masterEditForm.Index = index;

            masterEditForm.ClientUserControl = (UserControl)Activator.CreateInstance(CLIENT_USER_CONTROL_TYPE);
            return masterEditForm;
        }

        public override void PrepareGUI()
        {
            // Unlike ModalWindowCaption, this needs Infrastructure to be set already.
            this.HeaderText = Infrastructure.LanguageManager.GetString(LanguageConstants.CODEBOOK_PROPERTIES_HEADER_TEXT);
            lblPropertyGroups.Text = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_SKUPINA_VLASTNOSTI);
            // Fills the combo and selects entry 0, which raises SelectedIndexChanged and so loads
            // the first data set.
            ShowPropertyGroups();

            // Adds the image to the codebook's ImageList. PaintCellBitmap requests image index 0
            // for the first column.
            ImageList.Images.Add(Quaretix.ValleTra.Designer.Codebooks.Properties.Resources.kostka); //Bitmap - Image
        }

        private void ShowPropertyGroups()
        {
            ShowPropertyGroups(true);
        }

        private void ShowPropertyGroups(bool SetSelected)
        {
            // BeginUpdate holds back redrawing while the list is rebuilt. The finally block makes
            // sure EndUpdate runs even if loading the groups throws.
            cbPropertyGroups.BeginUpdate();
            try
            {
                // Tag holds the group ID for each position in Items. Both lists are cleared and
                // refilled together so the positions stay aligned.
                if (cbPropertyGroups.Tag == null)
                    cbPropertyGroups.Tag = new List<int>();
                cbPropertyGroups.Items.Clear();
                ((List<int>)cbPropertyGroups.Tag).Clear();
                PropertyGroupCollection rpg = Infrastructure.BusinessCore.GetPropertyGroups(true);
                // Entry 0 is "all" with the ID -1. For example, groups with IDs 7 and 12 give
                // Items [all, name7, name12] and Tag [-1, 7, 12].
                cbPropertyGroups.Items.Add(Infrastructure.LanguageManager.GetString(LanguageConstants.PARTNER_KB_ALL));
                ((List<int>)cbPropertyGroups.Tag).Add(-1);
                for (int i = 0; i <= rpg.Count - 1; i++)
                {
                    string name = string.Empty;
                    // Uses the name in the selected language when language attributes exist, and
                    // otherwise falls back to the TextID of the ISObject. langtype is updated for
                    // each group, so the last group's result stays in it.
                    if (rpg[i].SelectedLangAttrs != null)
                    {
                        name = ((PropertyGroup)rpg[i]).SelectedLangAttrs.Name;
                        langtype = 0;
                    }
                    else
                    {
                        name = (rpg[i]).ISObject.TextID;
                        langtype = 1;
                    }
                    cbPropertyGroups.Items.Add(name);
                    ((List<int>)cbPropertyGroups.Tag).Add(rpg[i].IDPropertyGroup);
                }
                // The Click handler passes false so that it can restore the previous selection by
                // ID itself.
                if (SetSelected)
                    cbPropertyGroups.SelectedIndex = 0;
            }
            finally
            {
                cbPropertyGroups.EndUpdate();
            }
        }

        public override void PrepareData()
        {
            // When nothing is selected, the "all" entry is used.
            if (cbPropertyGroups.SelectedIndex < 0)
                cbPropertyGroups.SelectedIndex = 0;
            // Index 0 loads every property. Any other index is mapped to a group ID through the
            // Tag list.
            if (cbPropertyGroups.SelectedIndex == 0)
                DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetProperties(true));
            else
            {
                PropertyGroup pg = Infrastructure.BusinessCore.GetPropertyGroup(((List<int>)cbPropertyGroups.Tag)[cbPropertyGroups.SelectedIndex]);
                // If the group can no longer be found, DataCollection is set to null and no rows
                // are loaded.
                if (pg == null)
                    DataCollection = null;
                else
                {
                    DataCollection = new SortedCollection(pg.Properties);
                    // ForCurrentLang is set only on collections filtered by group, not on the full
                    // list.
                    DataCollection.DynamicSql.ForCurrentLang = true;
                }
            }
        }

        public override void AddItem()
        {
            try
            {
                // Saving geometry is switched off while the new form is positioned and first
                // shown, so the initial Location and Size changes are not written back to config.
                // It is switched back on after Show.
                eventsEnabled = false;
                MasterEditForm frm = GetMasterEditFormForEdit(EditorModes.Add, 0);
                if (frm == null)
                    return;
                PrepareMasterEditForm(frm);
                SetPositionOfMasterEditForm(ref frm);
                frm.Show(this.ParentForm);
                eventsEnabled = true;
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure);
            }
        }

        public override void EditItem()
        {
            try
            {
                // The row indexes are collected before any form opens. The n-th selected row gets
                // the offset n*20 on both axes; for example, the third row gets 40 and 40.
                List<int> indexes = new List<int>();
                foreach (DataGridViewRow row in DataGrid.SelectedRows)
                    indexes.Add(row.Index);
                for (int _n = 0; _n < indexes.Count; _n++)
                    ProcessEditOneItem(indexes[_n], _n * 20, _n * 20);
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure);
            }

        }

        private void ProcessEditOneItem(int index, int xoffset, int yoffset)
        {
            try
            {
                // Null means an edit window for this row was already open and has been brought to
                // the front.
                MasterEditForm frm = GetMasterEditFormForEdit(EditorModes.Edit, index);
                if (frm == null)
                    return;
                PrepareMasterEditForm(frm);
                SetPositionOfMasterEditForm(ref frm);
                // Each call has its own try/catch, so a failure on one row is logged with its
                // index and offsets while the remaining rows in EditItem still open.
                frm.TopLevel = true;
                frm.Show(this.ParentForm);
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure, "index: " + index.ToString() + ", xoffset: " + xoffset + ", yoffset:" + yoffset.ToString());
            }
        }

        /// <summary>
        /// Vyhleda slozku s ulozenou predlozi editacniho okna a umisti/zvetsi dane editacni okno do teto polohy a velikosti.
        /// Pokud neexistuje ulozena predloha editacniho okna, je spusten editacni proces editacniho okna standardnim zpusobem.
        /// </summary>
        /// <param name="frm">MasterEditForm editacniho procesu, pro ktery je predloha hledana</param>
        private void SetPositionOfMasterEditForm(ref MasterEditForm frm)
        {
            try
            {

                // CONFIG_SECTION_NAME is formatted with the runtime type name, so each codebook
                // class has its own config section.
                string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                string positionLeftKey = string.Format(LEFT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                string positionTopKey = string.Format(TOP_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                int left, top;
                // The saved position is used only when both Left and Top exist. Otherwise the form
                // is centered on its parent.
                if (Infrastructure.SQLConfig.ValueExists(section, positionLeftKey) && Infrastructure.SQLConfig.ValueExists(section, positionTopKey))
                {
                    left = Infrastructure.SQLConfig.ReadInteger(section, positionLeftKey);
                    top = Infrastructure.SQLConfig.ReadInteger(section, positionTopKey);
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Location = new Point(left, top);
                }
                else
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                }

                string sizeWidthKey = string.Format(WIDTH_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                string sizeHeightKey = string.Format(HEIGHT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                // The size is applied only when both Width and Height are stored. Otherwise the
                // form keeps its default size.
                if (Infrastructure.SQLConfig.ValueExists(section, sizeWidthKey) && Infrastructure.SQLConfig.ValueExists(section, sizeHeightKey))
                {
                    int width = Infrastructure.SQLConfig.ReadInteger(section, sizeWidthKey);
                    int height = Infrastructure.SQLConfig.ReadInteger(section, sizeHeightKey);
                    frm.Size = new System.Drawing.Size(width, height);
                }

                //registrace udalosti pro zmenu pozice a velikosti editacniho okna
                frm.SizeChanged += new EventHandler(frm_SizeChanged);
                // The handlers are attached after Location and Size have been assigned, so those
                // assignments do not trigger a save.
                frm.LocationChanged += new EventHandler(frm_LocationChanged);
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure);
            }
        }

        void cbPropertyGroups_Click(object Sender, EventArgs Args)
        {
            try
            {
                // Remembers the ID of the current selection, not its position, because the
                // positions can shift when the list is rebuilt.
                int selectedId = cbPropertyGroups.SelectedIndex >= 0 ? ((List<int>)cbPropertyGroups.Tag)[cbPropertyGroups.SelectedIndex] : -1;
                ShowPropertyGroups(false);
                int newIndex = ((List<int>)cbPropertyGroups.Tag).IndexOf(selectedId);
                // Selects the same group again at its new position, or falls back to "all" (0) if
                // it is gone. For example, if ID 12 moves from index 2 to index 1, index 1 is
                // selected. Setting the index raises SelectedIndexChanged, which reloads the data.
                cbPropertyGroups.SelectedIndex = newIndex >= 0 ? newIndex : 0;
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure);
            }
        }

        /// <summary>
        /// Event pri zmene v cbPropertyGroups
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbPropertyGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The combo is disabled while data loads. For a negative index, setting index 0
                // runs this handler again, and that nested run re-enables the combo.
                cbPropertyGroups.Enabled = false;
                if (cbPropertyGroups.SelectedIndex < 0)
                {
                    cbPropertyGroups.SelectedIndex = 0;
                }
                else
                {
                    try
                    {
                        PrepareData();
                    }
                    finally
                    {
                        // The combo is re-enabled even when PrepareData throws.
                        cbPropertyGroups.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        protected override void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            try
            {
                base.PaintCellBitmap(sender, e);

                //nastaveni barvy podle typu jazyka
                if (langtype != 0)
                {
                    // Text is drawn grey (90, 90, 90) when the last name was taken from the TextID
                    // fallback instead of the selected language.
                    e.GridViewCellPaintingEventArgs.CellStyle.ForeColor = Color.FromArgb(90, 90, 90);
                }

                // Every cell in the first column gets image 0 from the codebook's ImageList.
                if (DataGrid.GridDefinition.Columns[e.GridViewCellPaintingEventArgs.ColumnIndex].Index == 0)
                    e.ImageIndex = 0;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Written by ShowPropertyGroups and by CellValueNeeded for the name column, and read by
        /// PaintCellBitmap.
        /// </summary>
        int langtype = 0; // 0=zaznam vybraneho jazyka,1=zaznam plneci textu

        protected override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name == "name")
                {
                    try
                    {
                        //hledani nazvu podle vybraneho jazyka
                        try
                        {
                            // If reading Name throws, the inner catch uses the TextID instead. If
                            // that throws as well, the outer catch tries TextID again.
                            e.Value = ((Property)GetItemFromCollection(e.RowIndex)).Name;
                            langtype = 0;
                        }
                        //ak neexistuje, tak najdete text jeho záznamu
                        catch (Exception)
                        {
                            e.Value = ((Property)GetItemFromCollection(e.RowIndex)).ISObject.TextID;
                            langtype = 1;
                        }
                    }
                    catch
                    {
                        e.Value = ((Property)GetItemFromCollection(e.RowIndex)).ISObject.TextID;
                        langtype = 1;
                    }

                }
                else if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name == "type")
                {
                    // Maps the numeric property type to a localized label. A type matching none of
                    // these cases leaves e.Value as it was.
                    switch (((Property)GetItemFromCollection(e.RowIndex)).Type)
                    {
                        case (int)PropertyTypes.Boolean:
                            e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_TYPE_BOOL);
                            break;
                        case (int)PropertyTypes.Date:
                            e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_TYPE_DATE);
                            break;
                        case (int)PropertyTypes.Float:
                            e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_TYPE_FLOAT);
                            break;
                        case (int)PropertyTypes.Int:
                            e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_TYPE_INT);
                            break;
                        case (int)PropertyTypes.Money:
                            e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_TYPE_MONEY);
                            break;
                        case (int)PropertyTypes.String:
                            e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_TYPE_STRING);
                            break;
                        case (int)PropertyTypes.DateTime:
                            e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.PROPERTIES_TYPE_DATETIME);
                            break;

                    }
                }
                else if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name.ToLower() == "defaultvalue")
                {
                    // Unlike the other columns, this one is matched by name case-insensitively. A
                    // null default value is shown as the localized empty label.
                    object val = ((Property)GetItemFromCollection(e.RowIndex)).DefaultValue;
                    if (val == null)
                        e.Value = Infrastructure.LanguageManager.GetString(LanguageConstants.EMPTY_NULL_turvalue);
                    else if (val.GetType() == typeof(bool))
                    {
                        e.Value = ((bool)val) ? Infrastructure.LanguageManager.GetString(LanguageConstants.YES_LABEL_VALUE) : Infrastructure.LanguageManager.GetString(LanguageConstants.NO_LABEL_VALUE);
                    }
                    else if (val.GetType() == typeof(DateTime))
                    {
                        // A DateTime equal to DBEngine.DATETIME_NULL_VALUE is treated as empty.
                        e.Value = ((DateTime)val == Quaretix.ValleTra.DatabaseLayer.DBEngine.DATETIME_NULL_VALUE) ? Infrastructure.LanguageManager.GetString(LanguageConstants.EMPTY_NULL_turvalue) : val.ToString();
                    }
                    else if (val.GetType() == typeof(int))
                    {
                        // int.MinValue marks an empty integer and is shown as the empty label.
                        e.Value = ((int)val == int.MinValue) ? Infrastructure.LanguageManager.GetString(LanguageConstants.EMPTY_NULL_turvalue) : val.ToString();
                    }
                    else if (val.GetType() == typeof(double))
                    {
                        // A double is also compared with int.MinValue, so only exactly
                        // -2147483648.0 is shown as empty.
                        e.Value = ((double)val == int.MinValue) ? Infrastructure.LanguageManager.GetString(LanguageConstants.EMPTY_NULL_turvalue) : val.ToString();
                    }
                    else
                        e.Value = val.ToString();
                }
                else
                    base.CellValueNeeded(sender, e);

                // Seven spaces are added in front of the first column's text, leaving room on the
                // left for the image that PaintCellBitmap puts in that column.
                if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Index == 0)
                    e.Value = "       " + e.Value;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        private void frm_LocationChanged(object sender, EventArgs e)
        {
            //zapamatovani nove pozice editacniho okna
            try
            {
                // Nothing is saved while saving is switched off or the window is minimized, so a
                // minimized window's coordinates are never stored.
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                    string positionLeftKey = string.Format(LEFT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    string positionTopKey = string.Format(TOP_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    Infrastructure.SQLConfig.WriteValue(section, positionLeftKey, ((Form)sender).Left);
                    Infrastructure.SQLConfig.WriteValue(section, positionTopKey, ((Form)sender).Top);
                    // ApplyChanges runs after both coordinates are written, so they are stored
                    // together.
                    Infrastructure.SQLConfig.ApplyChanges();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        private void frm_SizeChanged(object sender, EventArgs e)
        {
            //zapamatovani nove velikosti editacniho okna
            try
            {
                // Only minimized windows are skipped, so the size of a maximized window is stored.
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                    string sizeWidthKey = string.Format(WIDTH_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    string sizeHeightKey = string.Format(HEIGHT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    Infrastructure.SQLConfig.WriteValue(section, sizeWidthKey, ((Form)sender).Width);
                    Infrastructure.SQLConfig.WriteValue(section, sizeHeightKey, ((Form)sender).Height);
                    // Width and Height are applied together, like the position keys in
                    // frm_LocationChanged.
                    Infrastructure.SQLConfig.ApplyChanges();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }
    }
}
