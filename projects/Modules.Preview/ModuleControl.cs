using System.Windows.Forms;

namespace PreviewModule
{
    /// <summary>
    /// The preview module's client control that its InstanceInfo names; the part holds nothing more.
    /// </summary>
    internal class ModuleControl : UserControl
    {
    }
}
