/*
 * Holds module-wide references in public static fields and the numeric ids of the module's texts.
 * The fields start as null and are shared by all code in the module, so anything reading them must
 * run after they are assigned.
 */
namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
    public static class InstanceInfo
    {
        /// <summary>
        /// Each of these four fields stays null until something assigns it, and a later assignment
        /// replaces the value for every reader.
        /// </summary>
        public static ModuleControl Instance;
        public static DesignerInfrastructure Infrastructure;
        public static InterModuleMethodInvoker Invoker;
        public static IDesignerModule ModuleInstance;
    }

    /// <summary>
    /// The ids of the module's texts.
    /// </summary>
    public static class LanguageManager
    {
        /// <summary>
        /// The ids mostly run from 3719 to 3734, but caption is 3956. A new id should not reuse any
        /// value already in this list.
        /// </summary>
        public static class KeyStrings
        {
            public const int afterImportSendToServer = 3720;
            public const int importAccounts = 3721;
            public const int importOrders = 3722;
            public const int importProducts = 3723;
            public const int importAll = 3724;
            public const int importChanges = 3725;
            public const int likeMirror = 3726;
            public const int importImages = 3727;
            public const int caption = 3956;
            public const int error = 3728;
            public const int error_select_at_least_one_export_of_documents = 3719;
            public const int not_map_price_list = 3729;
            public const int convertCaption = 3730;
            public const int lConvert = 3731;
            public const int sConvertFailed = 3732;
            public const int convertInfo = 3733;
            public const int convertDone = 3734;
        }
    }
}
