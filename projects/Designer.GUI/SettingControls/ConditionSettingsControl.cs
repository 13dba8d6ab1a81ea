/*
 * Edits one SelectCondition in place: it shows the constraint description, offers the search
 * operators that fit the constraint's data type and hosts an editor for the value. Assigning
 * SelectCondition refills the operator list, selects the condition's operator and shows the
 * matching value editor; editors are created on first need and reused per kind, with only the
 * active one visible. Edits from the operator box or the value editor are written straight into
 * the condition and then reported through OnDataChanged, while the delete button only raises
 * OnConditionDelete.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Properties;
using Quaretix.ValleTra.Designer.SettingControls.ValuesControls;

namespace Quaretix.ValleTra.Designer.SettingControls {
    public partial class ConditionSettingsControl : UserControl {
        /// <summary>
        /// The condition being edited; changes are written into this object directly, so the caller
        /// sees them without copying back.
        /// </summary>
        private SelectCondition condition;
        DesignerInfrastructure infrastructure;

        /// <summary>
        /// Editor shown at present; ValueControl_OnDataChanged reads the new value from it.
        /// </summary>
        private UserControl actualControl;

        /// <summary>
        /// Cached editors keyed by typeof(StringValues) for the picker of possible values, or by
        /// the constraint's data type otherwise.
        /// </summary>
        private Hashtable valueControls = new Hashtable();

        public event EventHandler OnDataChanged;
        public event EventHandler OnConditionDelete;

        public ConditionSettingsControl(DesignerInfrastructure infrastructure) {
            InitializeComponent();
            this.infrastructure = infrastructure;
            // The button text is taken from LanguageManager by numeric key, replacing the text set
            // at design time.
            btnDelete.Text = infrastructure.LanguageManager.GetString(1764);


            ThemeColorManager.ThemeForm(this);
        }

        /// <summary>
        /// Operators not listed, ISEQUAL among them, fall to the default text.
        /// </summary>
        private string GetSearchOperatorFriendlyName(EnumSearchOperator actualOperator) {
            switch (actualOperator) {
                default:
                    return infrastructure.LanguageManager.GetString(1751);
                case EnumSearchOperator.HIGHEREQUAL:
                    return infrastructure.LanguageManager.GetString(1752);
                case EnumSearchOperator.HIGHER:
                    return infrastructure.LanguageManager.GetString(1753);
                case EnumSearchOperator.LESS:
                    return infrastructure.LanguageManager.GetString(1754);
                case EnumSearchOperator.LESSEQUAL:
                    return infrastructure.LanguageManager.GetString(1755);
                case EnumSearchOperator.LIKE:
                    return infrastructure.LanguageManager.GetString(1756);
                case EnumSearchOperator.NONEQUAL:
                    return infrastructure.LanguageManager.GetString(1757);
            }
        }

        private void cbOperator_Format(object sender, ListControlConvertEventArgs e) {
            // Items are enum values, so this renders each as its localized name.
            e.Value = GetSearchOperatorFriendlyName((EnumSearchOperator)e.ListItem);
        }

        /// <summary>
        /// Gives each operator its image; ISEQUAL and any unlisted value use the equal image.
        /// </summary>
        private void cbOperator_NeedBitmap(object sender, int index, object listItem, ref Image image) {
            switch ((EnumSearchOperator)listItem) {
                default:
                    image = Resources.btn_equal;
                    break;
                case EnumSearchOperator.HIGHEREQUAL:
                    image = Resources.btn_higher_equal;
                    break;
                case EnumSearchOperator.HIGHER:
                    image = Resources.btn_higher;
                    break;
                case EnumSearchOperator.LESS:
                    image = Resources.btn_lessthan;
                    break;
                case EnumSearchOperator.LESSEQUAL:
                    image = Resources.btn_less_equal;
                    break;
                case EnumSearchOperator.LIKE:
                    image = Resources.btn_like;
                    break;
                case EnumSearchOperator.NONEQUAL:
                    image = Resources.btn_nonequal;
                    break;
            }
        }

        public SelectCondition SelectCondition {
            get {
                return condition;
            }
            // The list must be filled before UpdateValues selects the condition's operator, or
            // that operator would not be found among the items.
            set {
                condition = value;
                ShowOperators();
                UpdateValues();
            }
        }

        private void UpdateValues() {
            lblConditionName.Text = condition.Constraint.ConstraintDescription;
            // Setting SelectedItem to a different item raises SelectedIndexChanged, which writes
            // the same operator back and raises OnDataChanged.
            cbOperator.SelectedItem = condition.SearchOperator;
            ActivateValueControl();
        }

        private void ShowOperators() {
            // BeginUpdate and EndUpdate in finally keep the combo box from redrawing per item and
            // always end the update, even if an Add throws.
            cbOperator.BeginUpdate();
            try {
                cbOperator.Items.Clear();
                cbOperator.Items.Add(EnumSearchOperator.ISEQUAL);
                // A string constraint with possible values allows only equality; otherwise a bool
                // gets equal and not equal, a string also LIKE, and other types the four
                // comparisons, e.g. an int with possible values gets every operator except LIKE.
                if (!(condition.Constraint.DataType == typeof(string) && condition.Constraint.PossibleValues.Count > 0)) {
                    cbOperator.Items.Add(EnumSearchOperator.NONEQUAL);
                    if (condition.Constraint.DataType == typeof(string))
                        cbOperator.Items.Add(EnumSearchOperator.LIKE);
                    if (condition.Constraint.DataType != typeof(bool)) {
                        cbOperator.Items.Add(EnumSearchOperator.LESS);
                        cbOperator.Items.Add(EnumSearchOperator.LESSEQUAL);
                        cbOperator.Items.Add(EnumSearchOperator.HIGHER);
                        cbOperator.Items.Add(EnumSearchOperator.HIGHEREQUAL);
                    }
                }
            } finally {
                cbOperator.EndUpdate();
            }
        }

        public void ActivateValueControl() {
            // One editor per kind: the picker of possible values, else the editor of the data type.
            object kind = condition.Constraint.PossibleValues.Count > 0 ? typeof(StringValues) : condition.Constraint.DataType;
            UserControl activeControl = (UserControl)valueControls[kind];
            if (activeControl == null) {
                UserControl control = null;
                // An int constraint with possible values also uses StringValues, which matches the
                // typeof(StringValues) key chosen above.
                if (condition.Constraint.DataType == typeof(string)) {
                    if (condition.Constraint.PossibleValues.Count == 0)
                        control = new StringValue();
                    else
                        control = new StringValues();
                } else if (condition.Constraint.DataType == typeof(int)) {
                    if (condition.Constraint.PossibleValues.Count == 0)
                        control = new IntegerValue();
                    else
                        control = new StringValues();
                } else if (condition.Constraint.DataType == typeof(double)) {
                    control = new DoubleValue();
                } else if (condition.Constraint.DataType == typeof(bool)) {
                    control = new BooleanValue();
                } else if (condition.Constraint.DataType == typeof(DateTime)) {
                    control = new DateTimeValue();
                }
                // Data types other than the five listed create no editor.
                if (control != null) {
                    control.Dock = DockStyle.Fill;
                    ((IConditionSettingControlInterface)control).Infrastructure = infrastructure;
                    ((IConditionSettingControlInterface)control).OnDataChanged += new EventHandler(ValueControl_OnDataChanged);
                    ThemeColorManager.ThemeForm(control);
                    pnlValueContainer.Controls.Add(control);
                    // Cached so switching between conditions of the same kind reuses the editor
                    // instead of adding another to the panel.
                    valueControls[kind] = control;
                    activeControl = control;
                }
            }
            actualControl = activeControl;
            // The picker gets the constraint, and with it the list of values, before the value is
            // applied.
            if (condition.Constraint.PossibleValues.Count > 0)
                ((StringValues)activeControl).Constraint = condition.Constraint;
            ((IConditionSettingControlInterface)activeControl).Value = condition.Value;
            // Editors stay in the panel once created, so all but the active one are hidden.
            foreach (Control c in pnlValueContainer.Controls)
                c.Visible = (c == activeControl);
        }

        void ValueControl_OnDataChanged(object sender, EventArgs e) {
            // Copies the edited value into the shared condition before notifying listeners.
            condition.Value = ((IConditionSettingControlInterface)actualControl).Value;
            if (OnDataChanged != null)
                OnDataChanged(this, e);
        }

        private void cbOperator_SelectedIndexChanged(object sender, EventArgs e) {
            // Stores the chosen operator in the condition at once; no separate apply step exists.
            condition.SearchOperator = (EnumSearchOperator)cbOperator.SelectedItem;
            if (OnDataChanged != null)
                OnDataChanged(this, e);
        }

        private void btnDelete_Click(object sender, EventArgs e) {
            // The control does not remove itself; the subscriber decides what to do with the
            // condition.
            if (OnConditionDelete != null)
                OnConditionDelete(this, e);
        }
    }
}
