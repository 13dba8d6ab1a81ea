using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// The edit control of a codebook row in its plainest form: a labelled field a value. A codebook
    /// control adds its fields, shows the object's values (ShowItem), checks and writes them back
    /// (CheckItem, WriteItem); saving and the MasterEditForm plumbing are here.
    /// </summary>
    public abstract class CodebookEditControl : UserControl, IMasterEditControl
    {
        private DesignerInfrastructure infrastructure;
        private BaseBusinessObject actualItem;
        private EditorModes editorMode;
        private MasterEditForm masterEditForm;
        private bool dataChanged;
        private bool loading;
        private TableLayoutPanel fields;
        private Control firstField;

        protected CodebookEditControl()
        {
            // Two columns: labels at a fixed 140 pixels and fields taking the rest, one auto-sized
            // row per field.
            fields = new TableLayoutPanel();
            fields.Dock = DockStyle.Fill;
            fields.ColumnCount = 2;
            fields.AutoScroll = true;
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(fields);
        }

        #region Fields

        private T AddField<T>(int labelTextId, T control) where T : Control
        {
            Label label = new Label();
            // The label's text id is kept in Tag and turned into text when Infrastructure is set,
            // so fields must be added before that or their labels stay empty.
            label.Tag = labelTextId;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            control.Dock = DockStyle.Fill;
            control.TextChanged += delegate { DataChanged(); };
            fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // Label first, then the control, so with two columns each pair fills one row.
            fields.Controls.Add(label);
            fields.Controls.Add(control);
            // The first field added gets the default focus, sets the window title and gives the
            // TextID of an object that has none.
            if (firstField == null)
                firstField = control;
            return control;
        }

        protected TextBox AddTextField(int labelTextId)
        {
            return AddField(labelTextId, new TextBox());
        }

        protected CheckBox AddCheckField(int labelTextId)
        {
            CheckBox check = AddField(labelTextId, new CheckBox());
            // Checking a box does not change its text, so CheckedChanged is needed to mark the
            // change.
            check.CheckedChanged += delegate { DataChanged(); };
            return check;
        }

        protected ComboBox AddComboField(int labelTextId)
        {
            ComboBox combo = AddField(labelTextId, new ComboBox());
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.SelectedIndexChanged += delegate { DataChanged(); };
            return combo;
        }

        /// <summary>
        /// Fills the combo with an empty entry and the objects, selecting the one with the key.
        /// </summary>
        protected void FillCombo<T>(ComboBox combo, BasicCollection items, Func<T, string> text, T selected) where T : BaseBusinessObject
        {
            List<T> objects = new List<T>();
            combo.Items.Clear();
            // The empty entry at index 0 stands for none; the object at objects[i] sits at combo
            // index i + 1.
            combo.Items.Add(string.Empty);
            combo.SelectedIndex = 0;
            for (int i = 0; i < items.Count; i++)
            {
                T item = (T)items.GetObject(i);
                objects.Add(item);
                combo.Items.Add(text(item));
                // Left on the empty entry when selected is null or no key matches.
                if (selected != null && selected.PrimaryKey == item.PrimaryKey)
                    combo.SelectedIndex = objects.Count;
            }
            // SelectedObject reads this list, so it needs a combo filled here with the same T.
            combo.Tag = objects;
        }

        /// <summary>
        /// The object selected in a combo filled by FillCombo, or null.
        /// </summary>
        protected T SelectedObject<T>(ComboBox combo) where T : BaseBusinessObject
        {
            // The empty entry (index 0) and no selection (-1) both give null.
            return combo.SelectedIndex <= 0 ? null : ((List<T>)combo.Tag)[combo.SelectedIndex - 1];
        }

        /// <summary>
        /// The object's texts in the active language, added when it has none yet.
        /// </summary>
        protected LanguageAttrs LangAttrs(ISObjectBase item)
        {
            return item.SelectedLangAttrs ?? (LanguageAttrs)item.AddNewLanguageAttrs(infrastructure.BusinessCore.ActiveLanguage);
        }

        protected static string FormatNumber(double value)
        {
            // Int32.MinValue marks an empty number; e.g. ReadNumber on "" gives -2147483648, which
            // shows here as "".
            return value == int.MinValue ? string.Empty : value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The number in the field (Int32.MinValue when empty); false with a message when it is no
        /// number.
        /// </summary>
        protected bool ReadNumber(TextBox field, out double value)
        {
            // Set before parsing because an empty field skips TryParse and must still give the
            // marker.
            value = int.MinValue;
            // Current culture, matching FormatNumber, so a number is read as it was shown.
            if (field.Text.Trim().Length == 0 || double.TryParse(field.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                return true;
            return Refuse(field, LanguageConstants.INVALID_NUMBER);
        }

        /// <summary>
        /// False with a message when the field is empty.
        /// </summary>
        protected bool Required(TextBox field)
        {
            // A field holding only spaces counts as empty.
            return field.Text.Trim().Length > 0 || Refuse(field, LanguageConstants.REQUIRED_FIELD);
        }

        /// <summary>
        /// Shows the message, focuses the field and gives false.
        /// </summary>
        protected bool Refuse(Control field, int messageTextId)
        {
            // Needs Infrastructure to be set for the texts.
            StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION),
                infrastructure.LanguageManager.GetString(messageTextId), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            field.Focus();
            return false;
        }

        #endregion

        #region The codebook's part

        public abstract BaseBusinessObject CreateNewItem();

        protected abstract void ShowItem();

        /// <summary>
        /// Checks the entered values; false (with a message) refuses the save.
        /// </summary>
        protected abstract bool CheckItem();

        protected abstract void WriteItem();

        #endregion

        #region IMasterEditControl Members

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set
            {
                infrastructure = value;
                // Only labels carry a text id in Tag; the fields are left alone.
                foreach (Control control in fields.Controls)
                    if (control is Label)
                        control.Text = infrastructure.LanguageManager.GetString((int)control.Tag);
            }
        }

        public BaseBusinessObject ActualItem
        {
            get { return actualItem; }
            set
            {
                actualItem = value;
                // While ShowItem fills the fields their change events must not mark the data
                // changed; the finally block keeps an exception from leaving changes ignored for
                // good.
                loading = true;
                try
                {
                    ShowItem();
                }
                finally
                {
                    loading = false;
                }
                // A freshly shown item counts as unchanged.
                dataChanged = false;
            }
        }

        public EditorModes EditorMode
        {
            get { return editorMode; }
            set { editorMode = value; }
        }

        public MasterEditForm MasterEditForm
        {
            set { masterEditForm = value; }
        }

        public bool IsDataChanged
        {
            get { return dataChanged; }
        }

        public string CurrentWindowText
        {
            get
            {
                string mode = infrastructure.LanguageManager.GetString(editorMode == EditorModes.Add ? LanguageConstants.CMD_ADD : LanguageConstants.CMD_EDIT);
                // Only the mode text until the first field has text; then the form's format gets
                // that text as {0} and the mode as {1}.
                return firstField == null || firstField.Text.Trim().Length == 0 || masterEditForm == null ? mode : string.Format(masterEditForm.TaskBarTextFormat, firstField.Text, mode);
            }
        }

        public virtual bool UpdateObject(bool showMessage, bool checkVersion)
        {
            // A refused check leaves the object unwritten and unsaved.
            if (!CheckItem())
                return false;
            WriteItem();
            ISObjectBase isObject = actualItem as ISObjectBase;
            // An object without a TextID takes the first field's text; this expects at least one
            // field to have been added.
            if (isObject != null && isObject.ISObject.TextID.Length == 0)
                isObject.ISObject.TextID = firstField.Text;
            // If Save throws, the data stays marked as changed.
            actualItem.Save(checkVersion);
            dataChanged = false;
            return true;
        }

        public void FocusDefaultControl()
        {
            if (firstField != null)
                firstField.Focus();
        }

        public void MasterFormClosing()
        {
        }

        public void DataChanged()
        {
            // Changes are ignored while loading and before a MasterEditForm is set.
            if (!loading && masterEditForm != null)
            {
                dataChanged = true;
                masterEditForm.DataChanged();
            }
        }

        #endregion
    }
}
