/*
 * Declares what a CSS setting editor exposes: its host infrastructure and parent window, its
 * WinForms UserControl, the element and style names it edits, its current and default values, and
 * operations to save, reset to the default, refresh the view and prepare before being shown.
 */
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents
{
    /// <summary>
    /// Rozhraní prvku pro nastavení CSS 
    /// </summary>
    public interface ICssSettingsClientComponent
    {
        DesignerInfrastructure Infrastructure
        {
            get;
            set;
        }
        LayoutModule.ModuleControl ParentWindow
        {
            get;
            set;
        }
        /// <summary>
        /// Control has only a getter, so each implementer decides which UserControl is shown.
        /// </summary>
        UserControl Control
        {
            get;
        }

        string StyleName
        {
            get;
            set;
        }

        string DefaultValue
        {
            get;
            set;
        }

        string Value
        {
            get;
            set;
        }

        string ElementName
        {
            get;
            set;
        }

        void SaveData();
        void SetDefaultValue();
        void UpdateGUI();
        void BeforeControlShow();
    }
}
