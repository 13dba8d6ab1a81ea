/*
 * Hosts codebook controls, either inside a given parent or in a modal selection dialog.
 * InstantiateCodebook attaches the infrastructure and invoker, sets the named properties by
 * reflection, docks the codebook and adds it to the parent, and only then calls Initialize.
 * ShowCodebookForSelection builds the dialog around it, refreshes the grid and maps the selected
 * grid rows back to objects in DataCollection.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// A value for the codebook's public property of the name, set before the codebook is built.
    /// </summary>
    public class CodebookParameter
    {
        /// <summary>
        /// Must match a public instance property of the codebook's runtime type, and Value must be
        /// assignable to that property.
        /// </summary>
        public string Name;
        public object Value;

        public CodebookParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public static class CodebookHelper
    {
        /// <summary>
        /// Puts the codebook into the parent (filling it when dock) and builds it.
        /// </summary>
        public static void InstantiateCodebook(Control parent, bool dock, BaseCodebook codebook, DesignerInfrastructure infrastructure, InterModuleMethodInvoker invoker, params CodebookParameter[] parameters)
        {
            codebook.Infrastructure = infrastructure;
            codebook.Invoker = invoker;
            // GetProperty returns null for a name with no such property, so SetValue then throws.
            // The values are set before Initialize, so Initialize sees them.
            foreach (CodebookParameter parameter in parameters)
                codebook.GetType().GetProperty(parameter.Name, BindingFlags.Public | BindingFlags.Instance).SetValue(codebook, parameter.Value, null);
            if (dock)
                codebook.Dock = DockStyle.Fill;
            parent.Controls.Add(codebook);
            codebook.Initialize();
        }

        public static List<BaseBusinessObject> ShowCodebookForSelection(bool multiSelect, BaseCodebook codebook, DesignerInfrastructure infrastructure)
        {
            // Passes a null invoker.
            return ShowCodebookForSelection(multiSelect, codebook, infrastructure, null);
        }

        /// <summary>
        /// Shows the codebook in a dialog; the rows selected when it is closed with OK (or by a
        /// double click), an empty list when cancelled.
        /// </summary>
        public static List<BaseBusinessObject> ShowCodebookForSelection(bool multiSelect, BaseCodebook codebook, DesignerInfrastructure infrastructure, InterModuleMethodInvoker invoker)
        {
            List<BaseBusinessObject> selected = new List<BaseBusinessObject>();
            using (Form form = new Form())
            {
                form.Text = infrastructure.LanguageManager.GetString(LanguageConstants.SELECT_CAPTION);
                form.Size = new System.Drawing.Size(640, 480);
                form.StartPosition = FormStartPosition.CenterParent;
                Button btnOK = new Button();
                btnOK.Text = infrastructure.LanguageManager.GetString(LanguageConstants.CMD_OK);
                btnOK.DialogResult = DialogResult.OK;
                btnOK.Dock = DockStyle.Bottom;
                form.AcceptButton = btnOK;
                form.Controls.Add(btnOK);
                InstantiateCodebook(form, true, codebook, infrastructure, invoker);
                // Docking follows z-order. Bringing the codebook to the front makes it fill only
                // the space the bottom-docked OK button leaves.
                codebook.BringToFront();
                codebook.DataGrid.MultiSelect = multiSelect;
                // Setting DialogResult on a modal form closes it, so a double click acts like OK.
                codebook.DataGrid.CellDoubleClick += delegate { form.DialogResult = DialogResult.OK; };
                codebook.RefreshGrid();
                // Each selected row's Index is used as a position in DataCollection.
                if (form.ShowDialog() == DialogResult.OK)
                    foreach (DataGridViewRow row in codebook.DataGrid.SelectedRows)
                        selected.Add(codebook.DataCollection[row.Index]);
            }
            // Empty unless the dialog closed with OK.
            return selected;
        }
    }
}
