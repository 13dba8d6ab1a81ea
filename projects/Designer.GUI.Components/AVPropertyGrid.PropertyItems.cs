/*
 * Holds one item class per editor kind. Each keeps a row's ID, caption and value, together with
 * the label, editor and optional button that the grid creates for that row. Every Value setter
 * stores the value and, once an editor is attached, copies it into that editor through a cast to
 * the editor's own type, so the value must already be the type the editor expects. Each Component
 * setter casts to the single control type its class uses. The grid assigns Value before Component
 * while building a row, so that first assignment only stores the value and the grid fills the
 * editor itself.
 */
using System;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public partial class AVPropertyGrid
    {
        /// <summary>
        /// Column type in AVPropertyGrid
        /// </summary>
        public enum AVPropertyGridColumnType 
        { 
            /// <summary>
            /// Numbering starts at 1, so the enum's default value 0 matches none of the named
            /// kinds.
            /// </summary>
            String = 1,
            Integer = 2,
            Float = 3,
            Date = 4,
            Time = 5,
            DateTime = 6,
            Boolean = 7,
            ComboBox = 8
        };

        /// <summary>
        /// Interface of property item in AVPropertyGrid
        /// </summary>
        public interface IPropertyItem
        {
            /// <summary>
            /// Identification of item
            /// </summary>
            string ID { get; set; }

            /// <summary>
            /// Friendly name of item
            /// </summary>
            string FriendlyName { get; set; }

            /// <summary>
            /// Value of item
            /// </summary>
            Object Value { get; set; }

            /// <summary>
            /// Type of column
            /// </summary>
            AVPropertyGridColumnType ColumnType { get; }

            /// <summary>
            /// Control ... textbox, currency edit, datetimepicker, ...
            /// </summary>
            Control Component { get; set; }

            /// <summary>
            /// Button (for example for opening selector)
            /// </summary>
            Button Button { get; set; }    
        
            /// <summary>
            /// Label with friendlyName
            /// </summary>
            Label Label { get; set; }
        }

        /// <summary>
        /// Class of String property item
        /// </summary>
        class StringPropertyItem : IPropertyItem
        {
            /// <summary>
            /// Backing fields for a text row. The editor is held as a TextBox so that Value can
            /// write its Text directly.
            /// </summary>
            string id;
            string friendlyName;
            Object value;
            System.Windows.Forms.TextBox component;
            System.Windows.Forms.Button button;
            System.Windows.Forms.Label label;

            /// <summary>
            /// Fixed per class and exposed read-only through ColumnType, so a row's kind cannot
            /// change after creation.
            /// </summary>
            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.String;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }
            
            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            /// <summary>
            /// Typed as object on the interface so one list can hold every row kind; each class
            /// decides which runtime type it accepts.
            /// </summary>
            public Object Value
            {
                get { return value; }
                set
                {
                    this.value = value;
                    // The editor is null while the grid is still building the row, and then only
                    // the stored value changes. The string cast accepts null and throws
                    // InvalidCastException for any other type.
                    if (component != null)
                        component.Text = (string)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            public Control Component
            {
                get { return component; }
                // Casting here keeps the typed field in step with the interface property; a
                // control that is not a TextBox throws InvalidCastException.
                set { component = (TextBox)value; }
            }

            public Button Button
            {
                get { return button; }
                set { button = value; }
            }
        }

        /// <summary>
        /// Class of Date property item
        /// </summary>
        class DatePropertyItem : IPropertyItem
        {
            /// <summary>
            /// The Date, Time and DateTime items share this shape and all hold a DateTimePicker.
            /// They differ only in ColumnType, and the grid gives each picker a different Format.
            /// </summary>
            string id;
            string friendlyName;
            Object value;
            DateTimePicker component;
            Label label;
            Button button;

            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.Date;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public System.Windows.Forms.Button Button
            {
                get { return button; }
                set { button = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            public Object Value
            {
                get { return value; }
                set 
                {
                    this.value = value;
                    // Once a picker is attached, unboxing requires a boxed DateTime; null or any
                    // other type throws. The picker itself also rejects dates outside its MinDate
                    // to MaxDate range.
                    if (component != null)
                        component.Value = (DateTime)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            /// <summary>
            /// Accepts any DateTimePicker, including the AVDateTimePicker the grid creates, since
            /// the grid also handles that control as a DateTimePicker.
            /// </summary>
            public Control Component
            {
                get { return component; }
                set { component = (DateTimePicker)value; }
            }

        }

        /// <summary>
        /// Class of Time property item
        /// </summary>
        class TimePropertyItem : IPropertyItem
        {
            /// <summary>
            /// Same layout as the Date item; only ColumnType differs, and the picker the grid
            /// attaches shows the time.
            /// </summary>
            string id;
            string friendlyName;
            Object value;
            DateTimePicker component;
            Button button;
            Label label;

            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.Time;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public System.Windows.Forms.Button Button
            {
                get { return button; }
                set { button = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            public Object Value
            {
                get { return value; }
                set
                {
                    this.value = value;
                    // As in the Date item, only a boxed DateTime can be pushed into the attached
                    // picker.
                    if (component != null)
                        component.Value = (DateTime)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            public Control Component
            {
                get { return component; }
                set { component = (DateTimePicker)value; }
            }

        }

        /// <summary>
        /// Class of DateTime property item
        /// </summary>
        class DateTimePropertyItem : IPropertyItem
        {
            /// <summary>
            /// Same layout as the Date item, reported as DateTime; the grid gives its picker a
            /// custom format that shows date and time together.
            /// </summary>
            string id;
            string friendlyName;
            Object value;
            DateTimePicker component;
            Button button;
            Label label;

            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.DateTime;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public System.Windows.Forms.Button Button
            {
                get { return button; }
                set { button = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            public Object Value
            {
                get { return value; }
                set 
                {
                    this.value = value;
                    // The picker's Value is set only after the grid has attached a picker; before
                    // that the value is just stored.
                    if( component != null)
                        component.Value = (DateTime)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            public Control Component
            {
                get { return component; }
                set { component = (DateTimePicker)value; }
            }

        }

        /// <summary>
        /// Class of Boolean property item
        /// </summary>
        class BooleanPropertyItem : IPropertyItem
        {
            /// <summary>
            /// Backing fields for a checkbox row; Value holds a boxed bool.
            /// </summary>
            string id;
            string friendlyName;
            Object value;
            CheckBox component;
            Button button;
            Label label;

            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.Boolean;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public System.Windows.Forms.Button Button
            {
                get { return button; }
                set { button = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            public Object Value
            {
                get { return value; }
                set 
                {
                    this.value = value;
                    // Unboxing needs a boxed bool. Setting Checked to a different state raises the
                    // checkbox's CheckedChanged, which the grid handles by writing the state back
                    // and raising its own ValueChanged.
                    if (component != null)
                        component.Checked = (bool)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            public Control Component
            {
                get { return component; }
                // Any control other than a CheckBox throws InvalidCastException here.
                set { component = (CheckBox)value; }
            }

        }

        /// <summary>
        /// Serves both combo kinds the grid builds: string combos store the chosen text and index
        /// combos store a boxed int, so the type of Value depends on how the row was added. The
        /// value and component fields are protected so the editable subclass can use them directly.
        /// </summary>
        class ComboBoxPropertyItem : IPropertyItem
        {
            string id;
            string friendlyName;
            protected Object value;
            protected ComboBox component;
            Button button;
            Label label;

            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.ComboBox;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public System.Windows.Forms.Button Button
            {
                get { return button; }
                set { button = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            /// <summary>
            /// Virtual so the editable variant can push the value into the combo as text instead of
            /// as an index.
            /// </summary>
            public virtual Object Value
            {
                get { return value; }
                set 
                {
                    this.value = value;
                    // Only an int is pushed into the combo, as its SelectedIndex; a string is
                    // stored but leaves the combo untouched, which is why the grid sets a string
                    // combo's Text itself. For example, Value = 2 selects the third entry, while a
                    // string value only updates the stored field. An int outside -1 to Items.Count
                    // - 1 makes ComboBox throw ArgumentOutOfRangeException.
                    if(component != null && value is int)
                        component.SelectedIndex = (int)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            public Control Component
            {
                get { return component; }
                set { component = (ComboBox)value; }
            }
        }

        /// <summary>
        /// Variant whose Value drives the combo's text instead of its selected index.
        /// </summary>
        class ComboBoxPropertyEditableItem : ComboBoxPropertyItem
        {
            public override Object Value
            {
                get { return value; }
                set
                {
                    this.value = value;
                    // This setter writes the text whenever it runs, so Component must already be
                    // assigned and the value must be a string or null; a boxed int throws
                    // InvalidCastException.
                    component.Text = (string)value;
                }
            }
        }

        /// <summary>
        /// Class of Float property item
        /// </summary>
        class FloatPropertyItem : IPropertyItem
        {
            /// <summary>
            /// Backing fields for a decimal-number row edited through a CurrencyEdit; Integer rows
            /// use the same control with a different number format.
            /// </summary>
            string id;
            string friendlyName;
            Object value;
            CurrencyEdit component;
            Button button;
            Label label;

            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.Float;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public System.Windows.Forms.Button Button
            {
                get { return button; }
                set { button = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            public Object Value
            {
                get { return value; }
                set
                {
                    this.value = value;
                    // Once an editor is attached, the value must be a boxed double; a boxed int
                    // does not unbox to double and throws InvalidCastException.
                    if (component != null)
                        component.Value = (double)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            /// <summary>
            /// The cast to CurrencyEdit means only that control type can be attached.
            /// </summary>
            public Control Component
            {
                get { return component; }
                set { component = (CurrencyEdit)value; }
            }
        }

        /// <summary>
        /// Class of Integer property item
        /// </summary>
        class IntegerPropertyItem : IPropertyItem
        {
            /// <summary>
            /// Same layout as the Float item, reported as Integer; the grid gives its CurrencyEdit
            /// a truncating number format.
            /// </summary>
            string id;
            string friendlyName;
            Object value;
            CurrencyEdit component;
            Button button;
            Label label;

            AVPropertyGridColumnType columnType = AVPropertyGridColumnType.Integer;

            public System.Windows.Forms.Label Label
            {
                get { return label; }
                set { label = value; }
            }

            public System.Windows.Forms.Button Button
            {
                get { return button; }
                set { button = value; }
            }

            public string ID
            {
                get { return id; }
                set { id = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            /// <summary>
            /// The grid first stores a boxed int here while no editor is attached, but its change
            /// handler later writes a boxed double. After the first edit, Value therefore holds a
            /// double even for this integer row.
            /// </summary>
            public Object Value
            {
                get { return value; }
                set
                {
                    this.value = value;
                    // Unboxing needs a boxed double, so after the editor exists callers pass a
                    // double; a boxed int throws InvalidCastException.
                    if (component != null)
                        component.Value = (double)value;
                }
            }

            public AVPropertyGridColumnType ColumnType
            {
                get { return columnType; }
            }

            public Control Component
            {
                get { return component; }
                set { component = (CurrencyEdit)value; }
            }
        }
    }
}
