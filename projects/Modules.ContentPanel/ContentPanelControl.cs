using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// The content panel that the module puts on its dock panel.
    /// </summary>
    public class ContentPanelControl : UserControl
    {
        public ContentPanelControl()
        {
            Name = "ContentPanelControl";
        }
    }
}
