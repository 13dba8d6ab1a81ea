using System;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.SettingControls
{
    /// <summary>
    /// Rozhrani pro prvky nastaveni filtru
    /// </summary>
    public interface IConditionSettingControlInterface
    {
        /// <summary>
        /// Vyvolano pro zmene dat v controlu
        /// </summary>
        event EventHandler OnDataChanged;

        /// <summary>
        /// Prostor pro specifickou hodnotu rozsireni
        /// </summary>
        object Value
        {
            // Each control decides the runtime type; StringValues returns an item from its
            // constraint's PossibleValues.
            set;
            get;

        }

        /// <summary>
        /// Infrastruktura designeru
        /// </summary>
        Quaretix.ValleTra.Designer.Modules.DesignerInfrastructure Infrastructure
        {
            // Write-only; an implementer may ignore it.
            set;
        }

        
    }
}
