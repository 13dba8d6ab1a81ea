/*
 * Static holder for shared module references, plus a helper that names the module's configuration
 * section.
 */
using Quaretix.ValleTra.Designer.Modules;

namespace PreviewModule {
	 
	 internal class InstanceInfo {
		  public static ModuleControl Instance;
		  public static InterModuleMethodInvoker Invoker;
		  public static DesignerInfrastructure Infrastructure;
		  public static IDesignerModule ModuleInstance;
		  
		  public static string GetSQLConfigModuleSectionName()
		  {
				// ModuleInstance must be assigned before this call; a module named X yields
				// "Modules.X".
				return string.Format("Modules.{0}", ModuleInstance.ModuleName);
		  }
		  
	 }
	 
}
