/*
 * Receives calls forwarded by name from the module's InvokeMethod. A language change makes the
 * live module control relabel itself if it exists, and tree selection is ignored.
 */
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    public class MethodInvoker : ModuleMethodInvoker
    {
        public void ContentTreeNodeSelected(TreeItemInfo treeItemInfo)
        {}

        public void ActiveLanguageChanged(Language language)
        {
			if (InstanceInfo.Instance != null) {
				  InstanceInfo.Instance.ChangeLanguage();
			}
        }
    }
}
