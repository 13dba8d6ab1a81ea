/*
 * Lists property groups in a grid and opens non-modal MasterEditForm windows to add or edit them.
 * Each window's position and size is remembered per machine and user in SQLConfig. PrepareData
 * fills DataCollection, and CellValueNeeded reads cell text from it on demand. CellValueNeeded
 * also sets langtype, which PaintCellBitmap reads to grey out rows that show a TextID instead of a
 * name. AddItem and EditItem both go through GetMasterEditFormForEdit, PrepareMasterEditForm and
 * SetPositionOfMasterEditForm before showing the form. The move and resize handlers attached there
 * write the new bounds back to config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    public class PropertyGroupsCodebook : BaseCodebook
    {
        /// <summary>
        /// Instantiated through Activator.CreateInstance for every new editor form and cast to
        /// UserControl, so it needs a public parameterless constructor and must derive from
        /// UserControl.
        /// </summary>
        private Type CLIENT_USER_CONTROL_TYPE = typeof(PropertyGroupsCodebookEdit);
        /// <summary>
        /// Shared state between CellValueNeeded and PaintCellBitmap: 0 when the last name cell came
        /// from Name, 1 when it fell back to ISObject.TextID. Painting uses whatever value the most
        /// recent value request left.
        /// </summary>
        int langtype = 0;
        /// <summary>
        /// The four key formats take the machine name and the user name, e.g. "Left_MACHINE_USER",
        /// so each computer and account keeps its own window bounds.
        /// </summary>
        private const string LEFT_COMPUTER_USER_KEY = "Left_{0}_{1}";
        private const string TOP_COMPUTER_USER_KEY = "Top_{0}_{1}";
        private const string WIDTH_COMPUTER_USER_KEY = "Width_{0}_{1}";
        private const string HEIGHT_COMPUTER_USER_KEY = "Height_{0}_{1}";

        /// <summary>
        /// AddItem sets this to false while it builds and positions a new form, so the move and
        /// resize handlers do not write bounds during that setup.
        /// </summary>
        private bool eventsEnabled = true;

        public override string ModalWindowCaption
        {
            // Returns an empty caption when Infrastructure is null, instead of throwing.
            get { if (Infrastructure != null) return Infrastructure.LanguageManager.GetString(MsgCodes.EntityPropertyGroup); else return string.Empty; }
        }

        /// <summary>
        /// In Edit mode an already open editor for the item's primary key is reused rather than
        /// duplicated. A new form is bound to this codebook and to the whole DataCollection, and
        /// Index is assigned only outside Add mode.
        /// </summary>
        public override MasterEditForm GetMasterEditFormForEdit(EditorModes editorMode, int index)
        {
            MasterEditForm result;

            if (editorMode == EditorModes.Edit)
            {
                result = GetOpenedMasterForm(DataCollection[index].PrimaryKey);
                if (result != null)
                {
                    // A minimized existing editor is restored before it is activated, so it
                    // becomes visible to the user.
                    if (result.WindowState == FormWindowState.Minimized)
                        result.WindowState = FormWindowState.Normal;

                    result.Activate();

                    // Returning null tells AddItem and ProcessEditOneItem that nothing new needs
                    // to be prepared or shown.
                    return null;
                }
            }

            result = new MasterEditForm(this.GetType().Name, Infrastructure, Infrastructure.InterModuleMethodInvoker, editorMode);
            
            result.Codebook = this;
            result.DataCollection = DataCollection;
            if (editorMode != EditorModes.Add)
                result.Index = index;
            result.ClientUserControl = (UserControl)Activator.CreateInstance(CLIENT_USER_CONTROL_TYPE);

            return result;
        }

        #region INITIALIZATION

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(MsgCodes.EntityPropertyGroups);
            // This image gets index 0, which PaintCellBitmap assigns to cells of the first grid
            // column.
            ImageList.Images.Add(Properties.Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetPropertyGroups(true));
        }

        #endregion

        #region ITEMS-MANIPULATION OPERATIONS

        public override void AddItem()
        {
            try
            {
                eventsEnabled = false;
                // Index 0 has no effect here, because in Add mode GetMasterEditFormForEdit neither
                // reads DataCollection nor sets Index.
                MasterEditForm frm = GetMasterEditFormForEdit(EditorModes.Add, 0);
                if (frm == null)
                    return;

                PrepareMasterEditForm(frm);

                SetPositionOfMasterEditForm(ref frm);

                // Show with ParentForm as owner keeps the editor non-modal but tied to the main
                // window.
                frm.Show(this.ParentForm);
                eventsEnabled = true;
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, Infrastructure);
            }
        }

        public override void EditItem()
        {
            try
            {
                // Selected row indexes are copied into a list first, then each row's editor is
                // opened in turn.
                List<int> indexes = new List<int>();
                foreach (DataGridViewRow row in DataGrid.SelectedRows)
                    indexes.Add(row.Index);

                // Offsets grow by 20 per selected row (0, 20, 40 and so on), and
                // ProcessEditOneItem includes them in any logged exception.
                for (int x = 0; x < indexes.Count; x++)
                    ProcessEditOneItem(indexes[x], x * 20, x * 20);
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, Infrastructure);
            }
        }

        /// <summary>
        /// The grid row index is used directly as the DataCollection index. Exceptions are logged
        /// per row, so one failing row does not stop the others from opening.
        /// </summary>
        private void ProcessEditOneItem(int index, int xoffset, int yoffset)
        {
            try
            {
                MasterEditForm frm = GetMasterEditFormForEdit(EditorModes.Edit, index);
                if (frm == null)
                    return;

                PrepareMasterEditForm(frm);

                SetPositionOfMasterEditForm(ref frm);

                frm.TopLevel = true;
                
                frm.Show(this.ParentForm);
            }
            catch (Exception exc)
            {
                // Adds the row index and offsets to the log entry so a failure can be traced to a
                // specific selection.
                ProtocolSender.Instance.LogException(exc, Infrastructure, "index: " + index.ToString() + ", xoffset: " + xoffset + ", yoffset:" + yoffset.ToString());
            }
        }

        /// <summary>
        /// The section name comes from the base CONFIG_SECTION_NAME formatted with the concrete
        /// class name. A saved location is applied only when both left and top exist, otherwise the
        /// form is centred on its parent. Size is applied only when both width and height exist,
        /// otherwise the form keeps its default size.
        /// </summary>
        private void SetPositionOfMasterEditForm(ref MasterEditForm frm)
        {
            try
            {
                string cfg_section_name = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                string cfg_left_key = string.Format(LEFT_COMPUTER_USER_KEY,
                    Environment.MachineName, Environment.UserName);
                string cfg_top_key = string.Format(TOP_COMPUTER_USER_KEY,
                    Environment.MachineName, Environment.UserName);

                if (Infrastructure.SQLConfig.ValueExists(cfg_section_name, cfg_left_key) &&
                    Infrastructure.SQLConfig.ValueExists(cfg_section_name, cfg_top_key))
                {
                    int left = Infrastructure.SQLConfig.ReadInteger(cfg_section_name, cfg_left_key);
                    int top = Infrastructure.SQLConfig.ReadInteger(cfg_section_name, cfg_top_key);

                    // Manual start position is required for the assigned Location to be honoured
                    // when the form is shown.
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Location = new System.Drawing.Point(left, top);
                }
                else
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                }

                string cfg_width_key = string.Format(WIDTH_COMPUTER_USER_KEY,
                    Environment.MachineName, Environment.UserName);
                string cfg_height_key = string.Format(HEIGHT_COMPUTER_USER_KEY,
                    Environment.MachineName, Environment.UserName);

                if (Infrastructure.SQLConfig.ValueExists(cfg_section_name, cfg_width_key) &&
                    Infrastructure.SQLConfig.ValueExists(cfg_section_name, cfg_height_key))
                {
                    int width = Infrastructure.SQLConfig.ReadInteger(cfg_section_name, cfg_width_key);
                    int height = Infrastructure.SQLConfig.ReadInteger(cfg_section_name, cfg_height_key);

                    frm.Size = new System.Drawing.Size(width, height);
                }

                // Attached after the saved bounds are applied. From then on every move or resize
                // of this form is saved.
                frm.SizeChanged += new EventHandler(frm_SizeChanged);
                frm.LocationChanged += new EventHandler(frm_LocationChanged);
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, Infrastructure);
            }
        }
        
        #endregion

        #region CELL PAINTING

        /// <summary>
        /// Base painting runs first. The first column then gets image 0, and rows whose name fell
        /// back to a TextID are drawn in grey (90, 90, 90).
        /// </summary>
        protected override void PaintCellBitmap(object sender, Designer.GUI.Components.PaintCellBitmapEventArgs e)
        {
            try
            {
                base.PaintCellBitmap(sender, e);
                //icon
                if (DataGrid.GridDefinition.Columns[e.GridViewCellPaintingEventArgs.ColumnIndex].Index == 0) e.ImageIndex = 0;

                if (langtype != 0)
                {
                    e.GridViewCellPaintingEventArgs.CellStyle.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
                }
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, Infrastructure);
            }
        }

        /// <summary>
        /// Supplies cell values on demand. Requests for rows past the end of DataCollection are
        /// ignored. The name column shows Name when it is non-empty, otherwise ISObject.TextID, and
        /// it also falls back to TextID if reading Name throws.
        /// </summary>
        protected override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                if (e.RowIndex > DataCollection.Count - 1)
                    return;

                if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name == "name")
                {
                    try
                    {
                        if (!String.IsNullOrEmpty(((PropertyGroup)GetItemFromCollection(e.RowIndex)).Name))
                        {
                            e.Value = ((PropertyGroup)GetItemFromCollection(e.RowIndex)).Name;
                            langtype = 0;
                        }
                        else
                        {
                            e.Value = ((PropertyGroup)GetItemFromCollection(e.RowIndex)).ISObject.TextID;
                            langtype = 1;
                        }
                    }
                    catch
                    {
                        e.Value = ((PropertyGroup)GetItemFromCollection(e.RowIndex)).ISObject.TextID;
                        langtype = 1;
                    }                    
                }
                else if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name == "description")
                {
                    try
                    {
                        // Description is shown only when SelectedLangAttrs is set; a null value or
                        // any exception yields an empty string.
                        if (((PropertyGroup)GetItemFromCollection(e.RowIndex)).SelectedLangAttrs != null)
                            e.Value = ((PropertyGroup)GetItemFromCollection(e.RowIndex)).Description;
                        else
                            e.Value = String.Empty;
                    }
                    catch
                    {
                        e.Value = String.Empty;
                    }
                }
                // Seven leading spaces in the first column leave room for the icon that
                // PaintCellBitmap draws in the same cell.
                if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Index == 0) e.Value = "       " + e.Value;
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, Infrastructure);
            }
        }

        /// <summary>
        /// Saves the form's left and top under this machine and user, and applies them immediately.
        /// Moves are skipped while eventsEnabled is false or the window is minimized, so a
        /// minimized window's position is not stored.
        /// </summary>
        private void frm_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    string cfg_left_key = string.Format(LEFT_COMPUTER_USER_KEY,
                        Environment.MachineName, Environment.UserName);
                    string cfg_top_key = string.Format(TOP_COMPUTER_USER_KEY,
                        Environment.MachineName, Environment.UserName);

                    string cfg_section_name = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);

                    Infrastructure.SQLConfig.WriteValue(cfg_section_name, cfg_left_key, ((Form)sender).Left);
                    Infrastructure.SQLConfig.WriteValue(cfg_section_name, cfg_top_key, ((Form)sender).Top);
                    Infrastructure.SQLConfig.ApplyChanges();
                }
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, Infrastructure);
            }
        }

        /// <summary>
        /// Stores the form's width and height the same way as the location handler, with the same
        /// conditions for skipping, so the next editor opens at the last size.
        /// </summary>
        private void frm_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    string cfg_width_key = string.Format(WIDTH_COMPUTER_USER_KEY,
                        Environment.MachineName, Environment.UserName);
                    string cfg_height_key = string.Format(HEIGHT_COMPUTER_USER_KEY,
                        Environment.MachineName, Environment.UserName);

                    string cfg_section_name = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);

                    Infrastructure.SQLConfig.WriteValue(cfg_section_name, cfg_width_key, ((Form)sender).Width);
                    Infrastructure.SQLConfig.WriteValue(cfg_section_name, cfg_height_key, ((Form)sender).Height);
                    Infrastructure.SQLConfig.ApplyChanges();
                }
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, Infrastructure);
            }
        }

        #endregion
    }
}
