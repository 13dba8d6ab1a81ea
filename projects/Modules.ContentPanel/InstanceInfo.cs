namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// The content panel module's instance, and what the host handed it.
    /// </summary>
    internal class InstanceInfo
    {
        public static ContentPanelControl Instance;
        public static InterModuleMethodInvoker Invoker;
        public static DesignerInfrastructure Infrastructure;
        public static IDesignerModule ModuleInstance;
    }
}
