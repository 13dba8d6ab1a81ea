using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// The editor of one row that a MasterEditForm hosts.
    /// </summary>
    public interface IMasterEditControl
    {
        DesignerInfrastructure Infrastructure { get; set; }

        /// <summary>The edited object; setting it shows its values.</summary>
        BaseBusinessObject ActualItem { get; set; }

        EditorModes EditorMode { get; set; }

        MasterEditForm MasterEditForm { set; }

        bool IsDataChanged { get; }

        string CurrentWindowText { get; }

        /// <summary>A new object for the Add mode.</summary>
        BaseBusinessObject CreateNewItem();

        /// <summary>Checks the entered values, writes them to the object and saves it; false when refused.</summary>
        bool UpdateObject(bool showMessage, bool checkVersion);

        void FocusDefaultControl();

        void MasterFormClosing();
    }
}
