using Quaretix.ValleTra.Designer.Modules.Actions;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// The content panel answers none of the host's calls: its menu items handle their own clicks.
    /// </summary>
    public class MethodInvoker : ModuleMethodInvoker
    {
    }
}
