/*
 * Holds static references shared across the module and builds its configuration section name from
 * the current module instance's name.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Modules.Settings
{
	class InstanceInfo
	{
		public static ModuleControl Instance;
		public static InterModuleMethodInvoker Invoker;
		public static DesignerInfrastructure Infrastructure;
		public static IDesignerModule ModuleInstance;

		public static string GetSQLConfigModuleSectionName()
		{
			// ModuleInstance must be assigned first, or this throws; a ModuleName of "Reports"
			// gives "Modules.Reports".
			return string.Format("Modules.{0}", ModuleInstance.ModuleName);
		}
	}
}
