using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// The window that edits one row of a codebook through its IMasterEditControl: OK saves and
    /// closes, Apply saves, Cancel closes without saving. A saved row refreshes the codebook.
    /// </summary>
    public class MasterEditForm : Form
    {
        private DesignerInfrastructure infrastructure;
        private EditorModes editorMode;
        private BaseCodebook codebook;
        private SortedCollection dataCollection;
        private int index = -1;
        private IMasterEditControl editControl;
        private Panel clientArea;
        private BaseBusinessObject newItem;
        private bool forceClose;
        private System.Collections.Generic.List<BasicCollection> registeredCollections = new System.Collections.Generic.List<BasicCollection>();

        public MasterEditForm(string typeName, DesignerInfrastructure infrastructure, InterModuleMethodInvoker invoker, EditorModes editorMode)
        {
            this.infrastructure = infrastructure;
            this.editorMode = editorMode;
            Name = typeName + "Edit";
            Size = new System.Drawing.Size(460, 360);
            ShowInTaskbar = false;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            Button btnCancel = new Button();
            btnCancel.Text = infrastructure.LanguageManager.GetString(LanguageConstants.CMD_CANCEL);
            btnCancel.Click += delegate { Close(); };
            Button btnApply = new Button();
            btnApply.Text = infrastructure.LanguageManager.GetString(LanguageConstants.CMD_APPLY);
            btnApply.Click += delegate { SaveItem(); };
            Button btnOK = new Button();
            btnOK.Text = infrastructure.LanguageManager.GetString(LanguageConstants.CMD_OK);
            btnOK.Click += delegate { if (SaveItem()) Close(); };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnApply, btnOK });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            clientArea = new Panel();
            clientArea.Dock = DockStyle.Fill;
            Controls.Add(clientArea);
            Controls.Add(buttons);
        }

        public BaseCodebook Codebook
        {
            get { return codebook; }
            set { codebook = value; }
        }

        public SortedCollection DataCollection
        {
            get { return dataCollection; }
            set { dataCollection = value; }
        }

        /// <summary>
        /// The edited row of DataCollection (unset when adding).
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public UserControl ClientUserControl
        {
            get { return (UserControl)editControl; }
            set
            {
                editControl = (IMasterEditControl)value;
                value.Dock = DockStyle.Fill;
                clientArea.Controls.Add(value);
            }
        }

        public EditorModes EditorMode
        {
            get { return editorMode; }
        }

        /// <summary>
        /// The edited object (null before the form is loaded).
        /// </summary>
        public BaseBusinessObject ActualItem
        {
            get { return editControl == null ? null : editControl.ActualItem; }
        }

        /// <summary>
        /// The caption of an edited row: {0} its name, {1} the mode text.
        /// </summary>
        public string TaskBarTextFormat
        {
            get { return "{0} - {1}"; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            editControl.Infrastructure = infrastructure;
            editControl.EditorMode = editorMode;
            editControl.MasterEditForm = this;
            editControl.ActualItem = newItem ?? (editorMode == EditorModes.Add ? editControl.CreateNewItem() : dataCollection[index]);
            UpdateCaption();
            editControl.FocusDefaultControl();
        }

        /// <summary>
        /// The edit control's data changed: the caption marks it.
        /// </summary>
        public void DataChanged()
        {
            UpdateCaption();
        }

        private void UpdateCaption()
        {
            string text = editControl.CurrentWindowText;
            if (!string.IsNullOrEmpty(text))
                Text = text + (editControl.IsDataChanged ? " *" : string.Empty);
        }

        /// <summary>
        /// Saves the row through the edit control; an added row is edited from then on.
        /// </summary>
        public bool SaveItem()
        {
            if (!editControl.UpdateObject(false, true))
                return false;
            editorMode = EditorModes.Edit;
            editControl.EditorMode = editorMode;
            UpdateCaption();
            if (codebook != null)
                codebook.RefreshGrid();
            return true;
        }

        /// <summary>
        /// The object that the Add mode adds instead of a new one (a copy).
        /// </summary>
        internal BaseBusinessObject NewItem
        {
            set { newItem = value; }
        }

        /// <summary>
        /// Shows the stored version of the edited row again (the edits are dropped).
        /// </summary>
        public void RefreshActualItem()
        {
            BaseBusinessObject item = editControl.ActualItem;
            editControl.ActualItem = item.ObjectNotSaved ? item : (BaseBusinessObject)Activator.CreateInstance(item.GetType(), infrastructure.BusinessCore, item.PrimaryKey);
            UpdateCaption();
        }

        /// <summary>
        /// The collections the edit control registered with the core's event listener; those left
        /// are unregistered when the form closes.
        /// </summary>
        public void AddRegisteredCollection(BasicCollection collection)
        {
            registeredCollections.Add(collection);
        }

        public void RemoveRegisteredCollection(BasicCollection collection)
        {
            registeredCollections.Remove(collection);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (BasicCollection collection in registeredCollections)
                infrastructure.BusinessCore.EventListener.UnRegisterObject(collection);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Closes the form without the edit control's closing questions.
        /// </summary>
        public void ForceClose()
        {
            forceClose = true;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!forceClose)
                editControl.MasterFormClosing();
            base.OnFormClosing(e);
        }
    }
}
