/*
 * Lists suppliers in a grid, showing each supplier's price lists, and opens one edit form per new
 * or selected record. Each edit form takes its position and size from per-machine, per-user values
 * in the SQL configuration. After that, every move or resize of the form writes the new values
 * back and applies them at once. AddItem clears eventsEnabled while the new form is prepared and
 * shown, so the handlers skip writing during that time, while EditItem leaves it set. Form
 * creation goes through GetMasterEditFormForEdit, which returns null when an editor for the record
 * is already open.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.GUI.Components;
using System.Drawing;
using Quaretix.ValleTra.Designer.Codebooks.Properties;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Codebooks
{
	public class SuppliersCodebook : BaseCodebook
	{
        /// <summary>
        /// Formatted with machine name and user name, e.g. "Left_PC1_user1", so each user on each
        /// computer keeps their own editor geometry.
        /// </summary>
        private const string LEFT_COMPUTER_USER_KEY = "Left_{0}_{1}";
        private const string TOP_COMPUTER_USER_KEY = "Top_{0}_{1}";
        private const string WIDTH_COMPUTER_USER_KEY = "Width_{0}_{1}";
        private const string HEIGHT_COMPUTER_USER_KEY = "Height_{0}_{1}";
		Type CLIENT_USER_CONTROL_TYPE = typeof(SuppliersCodebookEdit);

        /// <summary>
        /// Read by the move and resize handlers; when false they write nothing to the
        /// configuration.
        /// </summary>
        private bool eventsEnabled = true;

        public override string ModalWindowCaption
        {
            get
            {
                if (Infrastructure != null)
                    return Infrastructure.LanguageManager.GetString(331);

                return string.Empty;
            }
        }

        /// <summary>
        /// In Edit mode an open editor for the same primary key is restored, activated and returned
        /// as null instead of a new form.
        /// </summary>
        public override MasterEditForm GetMasterEditFormForEdit(EditorModes editorMode, int index)
		{
			if (editorMode == EditorModes.Edit)
			{
                MasterEditForm currentMasterForm = GetOpenedMasterForm(DataCollection[index].PrimaryKey);

                if (currentMasterForm != null)
                {
                    if (currentMasterForm.WindowState == FormWindowState.Minimized)
                        currentMasterForm.WindowState = FormWindowState.Normal;

                    currentMasterForm.Activate();

                    return null;
                }
			}

			MasterEditForm meForm = new MasterEditForm(this.GetType().Name, Infrastructure, Infrastructure.InterModuleMethodInvoker, editorMode);
            meForm.Codebook = this;
            meForm.DataCollection = DataCollection;

            if (editorMode != EditorModes.Add)
                meForm.Index = index;

            meForm.ClientUserControl = (UserControl)Activator.CreateInstance(CLIENT_USER_CONTROL_TYPE);
			
			return meForm;
		}

        /// <summary>
        /// Delegates to the inherited DeleteItem(string) overload with a localized text.
        /// </summary>
        public override void DeleteItem()
        {
            this.DeleteItem(Infrastructure.LanguageManager.GetString(332));
        }

		public override void PrepareGUI()
		{
            HeaderText = Infrastructure.LanguageManager.GetString(330);
            ImageList.Images.Add(Resources.kostka);
		}

		public override void PrepareData()
		{
			DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetSuppliers());
		}

        /// <summary>
        /// Joins the text IDs of all price lists with ", ": lists with IDs A, B and C give "A, B,
        /// C"; a null or empty list gives an empty string.
        /// </summary>
        private string GetPriceLists(Supplier supplier)
        {
            if (supplier.PriceLists == null || (supplier.PriceLists != null && supplier.PriceLists.Count == 0))
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i <= supplier.PriceLists.Count - 1; i++)
            {
                sb.Append(supplier.PriceLists[i].ISObject.TextID);

                if (i < supplier.PriceLists.Count - 1)
                    sb.Append(", ");
            }

            return sb.ToString();
        }

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SuppliersCodebook
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "SuppliersCodebook";
			this.ResumeLayout(false);

		}

        /// <summary>
        /// The form is positioned before Show, and handlers attached then stay subscribed for the
        /// form's lifetime.
        /// </summary>
        public override void AddItem()
        {
            try
            {
                eventsEnabled = false;
                MasterEditForm frm = this.GetMasterEditFormForEdit(EditorModes.Add, 0);
                // Null means an existing editor was brought forward, so nothing new is prepared or
                // shown.
                if (frm == null)
                    return;

                this.PrepareMasterEditForm(frm);

                SetPositionOfMasterEditForm(ref frm);

                frm.Show(ParentForm);

                // Reset only after Show, so any move or resize raised while the new form is shown
                // is not saved.
                eventsEnabled = true;
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure);
            }
        }

        /// <summary>
        /// One editor per selected row, in the order of SelectedRows; rows whose record already has
        /// an editor get that editor activated instead.
        /// </summary>
        public override void EditItem()
        {
            try
            {
                List<int> indices = new List<int>();


                foreach (DataGridViewRow cell in this.DataGrid.SelectedRows)
                    indices.Add(cell.Index);

                int i;

                for (i = 0; i < indices.Count; i++)
                    ProcessEditOneItem(indices[i], i * 20, i * 20);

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
                MasterEditForm frm = GetMasterEditFormForEdit(EditorModes.Edit, index);
                if (frm == null)
                    return;

                this.PrepareMasterEditForm(frm);

                SetPositionOfMasterEditForm(ref frm);

                frm.TopLevel = true;
                frm.Show(ParentForm);
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure, "index: " + index.ToString() + ", xoffset: " + xoffset + ", yoffset:" + yoffset.ToString());
            }
        }

        /// <summary>
        /// Position is restored only when both left and top are stored, and size only when both
        /// width and height are; with no stored position the form is centred on its parent.
        /// </summary>
        private void SetPositionOfMasterEditForm(ref MasterEditForm frm)
        {
            try
            {
                string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                string leftKey = string.Format(LEFT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                string topKey = string.Format(TOP_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);

                if (Infrastructure.SQLConfig.ValueExists(section, leftKey) && Infrastructure.SQLConfig.ValueExists(section, topKey))
                {
                    Int32 left = Infrastructure.SQLConfig.ReadInteger(section, leftKey);
                    Int32 top = Infrastructure.SQLConfig.ReadInteger(section, topKey);
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Location = new Point(left, top);
                }
                else
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                }

                string widthKey = string.Format(WIDTH_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                string heightKey = string.Format(HEIGHT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);

                if (Infrastructure.SQLConfig.ValueExists(section, widthKey) && Infrastructure.SQLConfig.ValueExists(section, heightKey))
                {
                    Int32 width = Infrastructure.SQLConfig.ReadInteger(section, widthKey);
                    Int32 height = Infrastructure.SQLConfig.ReadInteger(section, heightKey);
                    frm.Size = new Size(width, height);
                }

                // Attached after Location and Size are set, so applying the stored values does not
                // write them back straight away.
                frm.SizeChanged += new EventHandler(frm_SizeChanged);
                frm.LocationChanged += new EventHandler(frm_LocationChanged);
         
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, Infrastructure);
            }
        }

        protected override void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            try
            {
                base.PaintCellBitmap(sender, e);

                // Unlike the value handler, this looks the column up by name, so the icon follows
                // the "name" column wherever it sits.
                if (DataGrid.GridDefinition.Columns[e.GridViewCellPaintingEventArgs.ColumnIndex].Name == "name")
                    e.ImageIndex = 0;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        protected override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                // The base supplies the name text; every column other than "name" is then
                // overwritten with the supplier's joined price list IDs.
                base.CellValueNeeded(sender, e);

                if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name == "name")
                    e.Value = "       " + e.Value;
                else
                    e.Value = this.GetPriceLists((Supplier)DataCollection[e.RowIndex]);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Saves the form's new left and top for this machine and user unless writing is paused or
        /// the form is minimized, so a minimized position never replaces the stored one.
        /// </summary>
        void frm_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                    string left = string.Format(LEFT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    string top = string.Format(TOP_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    Infrastructure.SQLConfig.WriteValue(section, left, ((Form)sender).Left);
                    Infrastructure.SQLConfig.WriteValue(section, top, ((Form)sender).Top);
                    // Applied on each move, so the stored value always matches the latest
                    // position.
                    Infrastructure.SQLConfig.ApplyChanges();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Same rule as the location handler: a minimized form's size is never stored.
        /// </summary>
        void frm_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (eventsEnabled && ((Form)sender).WindowState != FormWindowState.Minimized)
                {
                    string section = string.Format(CONFIG_SECTION_NAME, this.GetType().Name);
                    string width = string.Format(WIDTH_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    string height = string.Format(HEIGHT_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
                    Infrastructure.SQLConfig.WriteValue(section, width, ((Form)sender).Width);
                    Infrastructure.SQLConfig.WriteValue(section, height, ((Form)sender).Height);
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
