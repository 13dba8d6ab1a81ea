using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.SettingControls.ValuesControls
{
    /// <summary>
    /// An editor of a condition's value; tells of each change by OnDataChanged.
    /// </summary>
    public abstract class ValueControl : UserControl, IConditionSettingControlInterface
    {
        public event EventHandler OnDataChanged;

        /// <summary>
        /// Derived classes create their editor in a public constructor and pass it through a
        /// private one. That way the same instance is docked here and kept in their field.
        /// </summary>
        protected ValueControl(Control editor)
        {
            editor.Dock = DockStyle.Top;
            Controls.Add(editor);
        }

        /// <summary>
        /// The handler shared by all editors. It re-raises with this ValueControl as sender, so
        /// listeners never see the inner editor.
        /// </summary>
        protected void Changed(object sender, EventArgs e)
        {
            if (OnDataChanged != null) OnDataChanged(this, e);
        }

        public abstract object Value { get; set; }

        /// <summary>
        /// Setter only, and ignored here. BooleanValue reads its caption from it, so it needs a
        /// non-null value there.
        /// </summary>
        public virtual DesignerInfrastructure Infrastructure
        {
            set { }
        }
    }

    /// <summary>
    /// Free text.
    /// </summary>
    public class StringValue : ValueControl
    {
        protected TextBox edit;

        public StringValue() : this(new TextBox()) { }

        private StringValue(TextBox edit) : base(edit)
        {
            this.edit = edit;
            edit.TextChanged += Changed;
        }

        public override object Value
        {
            get { return edit.Text; }
            // Null becomes an empty text. Setting Value from code raises OnDataChanged whenever
            // the text actually changes.
            set { edit.Text = Convert.ToString(value); }
        }
    }

    /// <summary>
    /// A whole number; no value (null) while the text is none.
    /// </summary>
    public class IntegerValue : StringValue
    {
        public override object Value
        {
            // Text that does not parse, whether empty, letters or outside the int range, gives
            // null rather than 0.
            get { int value; return int.TryParse(edit.Text, out value) ? (object)value : null; }
            set { base.Value = value; }
        }
    }

    /// <summary>
    /// A number; no value (null) while the text is none.
    /// </summary>
    public class DoubleValue : StringValue
    {
        public override object Value
        {
            // The setter writes and the getter parses in the current culture, so a stored value
            // such as 1.5 round-trips. Letters or empty text give null.
            get { double value; return double.TryParse(edit.Text, out value) ? (object)value : null; }
            set { base.Value = value; }
        }
    }

    public class BooleanValue : ValueControl
    {
        private CheckBox check;

        public BooleanValue() : this(new CheckBox()) { }

        private BooleanValue(CheckBox check) : base(check)
        {
            this.check = check;
            check.CheckedChanged += Changed;
        }

        public override object Value
        {
            get { return check.Checked; }
            // Anything but a boxed true, null included, unchecks the box.
            set { check.Checked = value is bool && (bool)value; }
        }

        public override DesignerInfrastructure Infrastructure
        {
            set { check.Text = value.LanguageManager.GetString(1762); }
        }
    }

    public class DateTimeValue : ValueControl
    {
        private DateTimePicker picker;

        public DateTimeValue() : this(new DateTimePicker()) { }

        private DateTimeValue(DateTimePicker picker) : base(picker)
        {
            this.picker = picker;
            picker.ValueChanged += Changed;
        }

        public override object Value
        {
            get { return picker.Value; }
            // A non-DateTime value, null included, shows the current time instead, so the getter
            // never returns null. A DateTime outside the picker's MinDate..MaxDate throws.
            set { picker.Value = value is DateTime ? (DateTime)value : DateTime.Now; }
        }
    }
}
