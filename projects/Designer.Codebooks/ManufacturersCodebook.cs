/*
 * Lists manufacturers loaded from the business core and opens a MasterEditForm hosting a
 * ManufacturersCodebookEdit control to add or edit them. The Add and Edit commands both go through
 * GetMasterEditFormForEdit, then PrepareMasterEditForm and SetPositionOfMasterEditForm, before the
 * form is shown with the parent form as its owner. The edit window's position and size are
 * restored from SQL configuration and saved back to it. The keys are built from the machine name
 * and the user name, so each user on each computer keeps a separate layout. The eventsEnabled flag
 * gates the handlers that save the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Codebooks.Properties;

namespace Quaretix.ValleTra.Designer.Codebooks
{
	/// <summary>
	/// Manufacturers codebook
	/// </summary>
	public class ManufacturersCodebook : BaseCodebook
	{
		#region Konstanty

		/// <summary>
		/// Each key template takes the machine name as {0} and the user name as {1}; for machine
		/// PC1 and user jan the left key becomes "Supliers_Left_PC1_jan". Left/top and width/height
		/// are always read and written as pairs.
		/// </summary>
		private const string MANUFACTURER_LEFT_COMPUTER_USER_KEY = "Supliers_Left_{0}_{1}";
		private const string MANUFACTURER_TOP_COMPUTER_USER_KEY = "Supliers_Top_{0}_{1}";
		private const string MANUFACTURER_WIDTH_COMPUTER_USER_KEY = "Supliers_Width_{0}_{1}";
		private const string MANUFACTURER_HEIGHT_COMPUTER_USER_KEY = "Supliers_Height_{0}_{1}";

		#endregion

        /// <summary>
        /// The caption is looked up in the language manager, and an empty string is returned while
        /// Infrastructure is still null.
        /// </summary>
        public override string ModalWindowCaption
        {
            get
            {
                if (Infrastructure != null)
                {
                    return Infrastructure.LanguageManager.GetString(351);
                }
                return string.Empty;
            }
        }

        /// <summary>
		/// Client user control type.
		/// </summary>
		private Type CLIENT_USER_CONTROL_TYPE = typeof(ManufacturersCodebookEdit);



        /// <summary>
        /// Cleared by AddItem until the new form has been shown, and checked by frm_LocationChanged
        /// and frm_SizeChanged before they save anything.
        /// </summary>
        bool eventsEnabled = true;

        #region "Constructors, Destructors"

        /// <summary>
        /// Class constructor
        /// </summary>
        public ManufacturersCodebook()
        {		
            // setting file names used for import and export
            ExportFileName = "MANUFACTURER";
            // The same base name is used for both import and export files of this codebook.
            ImportFileName = "MANUFACTURER";
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Process creating of MasterEditForm.
        /// </summary>
        /// <param name="editorMode">Editor mode.</param>
        /// <param name="index">Collection index</param>
        /// <returns></returns>
        public override MasterEditForm GetMasterEditFormForEdit(EditorModes editorMode, int index)
        {
            MasterEditForm res;

            // Only edits are deduplicated; each Add opens a new window.
            if (editorMode == EditorModes.Edit)
            {
                // If a form for this item's primary key is already open, it is restored from
                // minimized and activated. Null is then returned so that callers show no second
                // window.
                res = GetOpenedMasterForm((((BaseBusinessObject)DataCollection[index]).PrimaryKey));
                if (res != null)
                {
                    if (res.WindowState == FormWindowState.Minimized)
                        res.WindowState = FormWindowState.Normal;
                    res.Activate();
                    return null;
                }
            }

            res = new MasterEditForm(this.GetType().Name, Infrastructure,
				Infrastructure.InterModuleMethodInvoker, editorMode);
			
            res.Codebook = this;
            res.DataCollection = DataCollection;

            // In Add mode the index is ignored, which is why AddItem can pass 0.
            if (editorMode != EditorModes.Add)
				res.Index = index;

			// The control is created by reflection from CLIENT_USER_CONTROL_TYPE, so every form
			// gets its own instance.
			res.ClientUserControl = (UserControl)Activator.CreateInstance(CLIENT_USER_CONTROL_TYPE);

            return res;
        }	
                
        /// <summary>
        /// Process deleting of selected item.
        /// </summary>
        public override void DeleteItem()
        {

            // Passes a localized string from the language manager to the base DeleteItem overload,
            // which does the actual deletion.
            DeleteItem(Infrastructure.LanguageManager.GetString(352));
        }

        /// <summary>
        /// Prepare GUI
        /// </summary>
        public override void PrepareGUI()
        {
			HeaderText = Infrastructure.LanguageManager.GetString(350);

            // PaintCellBitmap sets ImageIndex 0 for every row, which refers to the first image in
            // ImageList.
            ImageList.Images.Add(Resources.kostka);
        }

        /// <summary>
        /// Prepare data
        /// </summary>
        public override void PrepareData()
        {
            // Replaces the whole collection on each call; the indexes later passed to
            // GetMasterEditFormForEdit refer to this SortedCollection.
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetManufacturers());			
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ManufacturersCodebook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ManufacturersCodebook";
            this.ResumeLayout(false);

        }

        #endregion

        #region "Event handlers"

        /// <summary>
        /// Occures when "Add item" command is executed.
        /// </summary>
        public override void AddItem()
        {
            try
            {
                eventsEnabled = false;
                // Index 0 is a placeholder because Add mode does not set Index on the form.
                MasterEditForm frm = GetMasterEditFormForEdit(EditorModes.Add, 0);
                if (frm == null)
                    return;

                PrepareMasterEditForm(frm);
                SetPositionOfMasterEditForm(ref frm);

                // Shown as a modeless window owned by ParentForm. The flag is restored only after
                // Show, so location or size changes raised while the form appears are not saved.
                frm.Show(this.ParentForm);
                eventsEnabled = true;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Occures when "Edit item" command is executed.
        /// </summary>
        public override void EditItem()
        {
            try
            {
                // The selected row indexes are copied first, and only then is a form opened for
                // each one.
                List<int> rowIndexes = new List<int>();

                // get selected rows
                foreach (DataGridViewRow row in DataGrid.SelectedRows)
                {
                    // The grid row index is used directly as the index into DataCollection.
                    rowIndexes.Add(row.Index);
                }

                // open all selected rows in codebook
                for (int i = 0; i < rowIndexes.Count; i++)
                {
                    // The offset grows by 20 for each selected row, so the third selected row gets
                    // 40 for both x and y.
                    ProcessEditOneItem(rowIndexes[i], i * 20, i * 20);
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        private void ProcessEditOneItem(int index, int xoffset, int yoffset)
        {
            try
            {
                MasterEditForm frm = GetMasterEditFormForEdit(EditorModes.Edit, index);
                if (frm == null)
                    return;

                PrepareMasterEditForm(frm);
                // Makes the editor its own top-level window rather than a child control.
                frm.TopLevel = true;
                SetPositionOfMasterEditForm(ref frm);

                frm.Show(this.ParentForm);
            }
            catch (Exception ex)
            {
                // The index and offsets are logged with the exception so the failing row can be
                // identified.
                ProtocolSender.Instance.LogException(ex, Infrastructure, "index: " + index.ToString()
                    + ", xoffset: " + xoffset + ", yoffset:" + yoffset.ToString());
            }
        }

        private void SetPositionOfMasterEditForm(ref MasterEditForm frm)
        {
            try
            {
                // nastaveni polohy
                string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                string key = string.Format(MANUFACTURER_LEFT_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                string key2 = string.Format(MANUFACTURER_TOP_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                // A stored location is applied only when both left and top exist; otherwise the
                // form is centered on its parent.
                if (Infrastructure.SQLConfig.ValueExists(section, key) && Infrastructure.SQLConfig.ValueExists(section, key2))
                {
                    int left = Infrastructure.SQLConfig.ReadInteger(section, key);
                    int top = Infrastructure.SQLConfig.ReadInteger(section, key2);
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Location = new Point(left, top);
                }
                else
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                }

                // nastaveni velikosti
                string key3 = string.Format(MANUFACTURER_WIDTH_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                string key4 = string.Format(MANUFACTURER_HEIGHT_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);

                // A stored size is applied only when both width and height exist; otherwise the
                // form keeps its designed size.
                if (Infrastructure.SQLConfig.ValueExists(section, key3) && Infrastructure.SQLConfig.ValueExists(section, key4))
                {
                    int width = Infrastructure.SQLConfig.ReadInteger(section, key3);
                    int height = Infrastructure.SQLConfig.ReadInteger(section, key4);

                    frm.Size = new Size(width, height);
                }


                // The handlers are attached after the stored values have been applied, so
                // restoring the location and size does not immediately write them back.
                frm.SizeChanged += new EventHandler(frm_SizeChanged);
                frm.LocationChanged += new EventHandler(frm_LocationChanged);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Occurs on painting cell bitmap.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">PaintCellBitmapEventArgs.</param>
        protected override void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            try
            {
                base.PaintCellBitmap(sender, e);
                // Every manufacturer row uses the same image, whatever the base method chose.
                e.ImageIndex = 0;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Occurs on cell value need.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">DataGridViewCellValueEventArgs.</param>
        protected override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                base.CellValueNeeded(sender, e);
                // Seven leading spaces are added to the base value, shifting the manufacturer name
                // to the right within the cell.
                e.Value = "       " + e.Value;// nazev vyrobce
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        void frm_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                // Nothing is saved while minimized, because a minimized window reports a position
                // that should not be restored later.
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    // ulozeni nove polohy
                    string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                    string key = string.Format(MANUFACTURER_LEFT_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                    string key2 = string.Format(MANUFACTURER_TOP_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                    Infrastructure.SQLConfig.WriteValue(section, key, ((Form)sender).Left);
                    Infrastructure.SQLConfig.WriteValue(section, key2, ((Form)sender).Top);
                    // ApplyChanges runs after both writes, so left and top are committed together.
                    Infrastructure.SQLConfig.ApplyChanges();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        void frm_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // As with the location, sizes reported while minimized are skipped.
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    // ulozeni nove velikosti
                    string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                    string key = string.Format(MANUFACTURER_WIDTH_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                    string key2 = string.Format(MANUFACTURER_HEIGHT_COMPUTER_USER_KEY, System.Environment.MachineName, System.Environment.UserName);
                    Infrastructure.SQLConfig.WriteValue(section, key, ((Form)sender).Width);
                    Infrastructure.SQLConfig.WriteValue(section, key2, ((Form)sender).Height);
                    // Width and height are committed together after both are written.
                    Infrastructure.SQLConfig.ApplyChanges();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

		#endregion
	}
}
