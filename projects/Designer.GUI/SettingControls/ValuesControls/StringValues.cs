/*
 * Offers a constraint's fixed values in a drop-down list, showing PossibleValuesDescription and
 * returning the PossibleValues entry at the same position. Constraint must be set before Value is
 * used, and each selection change is reported through OnDataChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.SettingControls.ValuesControls
{
    /// <summary>
    /// Control obsahujici seznam predpripravenych hodnot pro vyhledavani v konkretnich polozkach
    /// </summary>
    public partial class StringValues : UserControl, IConditionSettingControlInterface
    {
        private Constraint constraint;
        
        /// <summary>
        /// Vybrana hodnota pro konkretni constraint
        /// </summary>
        public object Value
        {
            // The two lists are matched by index, so description i must describe value i. With no
            // selection the index is -1 and the lookup throws.
            get { return constraint.PossibleValues[cbValues.SelectedIndex]; }
            // A value that is not in the list makes IndexOf return -1, which clears the selection.
            set { cbValues.SelectedIndex = constraint.PossibleValues.IndexOf(value); }
        }

        public StringValues()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Infrastruktura designeru
        /// </summary>
        public Quaretix.ValleTra.Designer.Modules.DesignerInfrastructure Infrastructure
        {
            set { }
        }

        public Constraint Constraint
        {
            set
            {
                constraint = value;
                // Redrawing is paused while the list is refilled, and the finally block resumes it
                // even if adding the items fails.
                cbValues.BeginUpdate();
                try
                {
                    cbValues.Items.Clear();
                    cbValues.Items.AddRange(constraint.PossibleValuesDescription.ToArray());
                }
                finally
                {
                    cbValues.EndUpdate();
                }
                
            }
        }

        private void cbValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (OnDataChanged != null) OnDataChanged(sender, e);
        }
        public event EventHandler OnDataChanged;
    }
}
