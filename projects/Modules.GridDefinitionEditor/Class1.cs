/*
 * Opens a modal editor for a data grid's definition and reports whether the edit was saved, and
 * holds static module-wide references.
 */
namespace Quaretix.ValleTra.Designer.Modules
{
    using System;
    using System.Reflection;
    public class MethodInvoker : Quaretix.ValleTra.Designer.Modules.Actions.ModuleMethodInvoker
    {
        /// <summary>
        /// Returns true only when the dialog closes with OK and the definition has been saved; any
        /// other result returns false.
        /// </summary>
        public bool EditGrid(Quaretix.ValleTra.Designer.GUI.Components.AVDataGrid grid)
        {
            bool retValue = false;
            GridDefinitionEditorForm editor = new GridDefinitionEditorForm();
            try
            {
                editor.LoadDefinition(grid);
                if (editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    editor.SaveDefinition();
                    retValue = true;
                }
            }
            finally
            {
                // Runs in finally so the form is disposed even if loading or showing throws.
                editor.Dispose();
            }
            return retValue;
        }
    }
    class InstanceInfo
    {
        public static GridDefinitionEditorForm Instance;
        public static InterModuleMethodInvoker Invoker;
        public static DesignerInfrastructure Infrastructure;
        public static IDesignerModule ModuleInstance;
        /// <summary>
        /// ModuleInstance must be assigned before this is called; a module named Grid yields
        /// "Modules.Grid".
        /// </summary>
        public static string GetSQLConfigModuleSectionName()
        {
            return String.Format("Modules.{0}", ModuleInstance.ModuleName);
        }
    }
}
