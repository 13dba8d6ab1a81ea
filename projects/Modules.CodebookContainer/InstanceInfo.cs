using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Třída obsahující informace o instanci plugin-u.
    /// </summary>
    internal class InstanceInfo
    {
        /// <summary>
        /// Reference na instanci UserControl-u pluginu
        /// </summary>
        public static ModuleControl Instance;

        /// <summary>
        /// Reference na instanci zprostředkovatele invokování ostatních navazujících plugin-ů
        /// </summary>
        public static InterModuleMethodInvoker Invoker;

        /// <summary>
        /// Reference na instanci propojovacího objektu s jinými plugin-y
        /// </summary>
        public static DesignerInfrastructure Infrastructure;

        /// <summary>
        /// Rerefence na objektivní instanci plug-inu.
        /// </summary>
        public static IDesignerModule ModuleInstance;

        /// <summary>
        /// Metoda vrací název sekce ve které jsou v konfigurace pluginu definovány aktuální uloženné hodnoty.
        /// </summary>
        /// <returns>Název sekce uložené v konfiguračním úložišti.</returns>
        public static string GetSQLConfigModuleSectionName()
        {
            // For example, this returns "Modules.CodebookContainer". InitInfrastructure must have
            // set ModuleInstance first; if it has not, this throws NullReferenceException.
            return string.Format("Modules.{0}", ModuleInstance.ModuleName);
        }
    }
}
