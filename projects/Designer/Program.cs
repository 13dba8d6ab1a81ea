/*
 * Starts the designer: Main takes the folder above the executable's own as the application root
 * and runs the main window that CreateMainForm builds. CreateMainForm derives all paths from that
 * root and the user's profile, loads the local config and the languages, and runs the installer
 * check before anything touches the database. Only after that check passes does it read the first
 * warehouse's connection string and credentials, log in to the business core and assemble the full
 * infrastructure that the main window receives.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Misc.Cache;
using Quaretix.ValleTra.Misc.Configuration;
using Quaretix.ValleTra.Misc.Logging;

namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// Starts the designer from its installed layout (Bin/, Config/, Languages/, Modules/,
    /// serverconfig/): the services of the infrastructure, the logged-in business core, the modules
    /// and the main window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // The executable sits in Bin, so its parent is the root; for example,
            // …/App/Bin/Designer.exe gives …/App.
            MainForm form = CreateMainForm(Directory.GetParent(Path.GetDirectoryName(Application.ExecutablePath)).FullName);
            // A null form means the installer check did not pass, so the application ends without
            // a message loop.
            if (form != null)
                Application.Run(form);
        }

        /// <summary>
        /// The infrastructure over the installed layout under applicationRoot, for the first shop of
        /// the local config, and the main window with the modules loaded; null when the config names
        /// no data store and the data store wizard was cancelled.
        /// </summary>
        public static MainForm CreateMainForm(string applicationRoot)
        {
            DesignerPaths paths = new DesignerPaths();
            paths.ApplicationRoot = applicationRoot;
            paths.Bin = Path.Combine(applicationRoot, DefaultDirectorySettings.BinDirectory);
            paths.Languages = Path.Combine(applicationRoot, DefaultDirectorySettings.LanguagesDirectory);
            paths.Modules = Path.Combine(applicationRoot, DefaultDirectorySettings.ModulesDirectory);
            paths.Log = Path.Combine(applicationRoot, DefaultDirectorySettings.LogFileDirectory);
            paths.Appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Temp and Cache live under the local profile rather than the install folder, and Temp
            // is created at once.
            paths.LocalUser = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Native code (GDI+ saving pictures) is given this path as it is, so it takes this
            // system's separators.
            paths.Temp = Path.Combine(paths.LocalUser, DefaultDirectorySettings.TempDirectory.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(paths.Temp);
            paths.Cache = Path.Combine(paths.LocalUser, DefaultDirectorySettings.CacheDirectory);

            ConfigManager configManager = new ConfigManager();
            configManager.LoadConfig(Path.Combine(applicationRoot, DefaultDirectorySettings.ConfigFileName));
            LanguageManager languageManager = new LanguageManager();
            languageManager.LanguageDirectory = paths.Languages;
            languageManager.LoadLanguages();
            // The first loaded language is selected before any string lookups, so the installer
            // check below can already read localized strings.
            languageManager.SelectLanguage(languageManager.AvailableLanguages[0].LanguageCode);

            // This throwaway infrastructure carries only the config, the languages and the paths;
            // every database-backed service is still null, so the check must come before anything
            // uses one.
            if (new SQLInstaller(new DesignerInfrastructure(null, null, null, configManager, null, languageManager, paths, null, null, null, null, null)).CheckConfig() != SQLInstaller.EnumInstallerResult.OK)
                return null;
            int warehouseIndex = 0;
            // With index 0 the section is "Shop.DatabaseLayer.ConnectionString.0"; its CS,
            // BusinessLayerUID and BusinessLayerPWD keys supply the connection string and the
            // login.
            string shopSection = "Shop.DatabaseLayer.ConnectionString." + warehouseIndex;

            DBEngine dbEngine = new DBEngine(configManager.ReadValue(shopSection, "CS"));
            LogObject logObject = new LogObject();
            CacheManager cacheManager = new CacheManager();
            Hashtable businessDllAttributes = new Hashtable();
            string serverConfig = Path.Combine(applicationRoot, "serverconfig");
            // The Shop.Modules ConfigPath value is resolved under serverconfig; for example, a
            // value of modules.xml gives <root>/serverconfig/modules.xml.
            businessDllAttributes.Add("ConfigPath", Path.Combine(serverConfig, configManager.ReadValue("Shop.Modules", "ConfigPath")));
            BusinessCore businessCore = new BusinessCore(dbEngine, logObject, cacheManager, businessDllAttributes, new BusinessLayerConfig(serverConfig));
            Session session = businessCore.Login(configManager.ReadValue(shopSection, "BusinessLayerUID"), configManager.ReadValue(shopSection, "BusinessLayerPWD"));

            FormPlacementManager formPlacementManager = new FormPlacementManager();
            formPlacementManager.DBEngine = dbEngine;
            ModuleManager moduleManager = new ModuleManager();
            DesignerInfrastructure infrastructure = new DesignerInfrastructure(dbEngine, logObject, cacheManager, configManager, businessCore,
                languageManager, paths, new ConfigManager(), formPlacementManager, new SQLConfig(dbEngine), new GlobalUtils(), moduleManager);
            // The invoker is attached after construction and is built over the same module manager
            // the infrastructure holds.
            infrastructure.InterModuleMethodInvoker = new InterModuleMethodInvoker(moduleManager);
            infrastructure.SetObjectToHashtable(DesignerInfrastructure.ObjectIdentifier.FilterManager, new FilterManager(infrastructure));
            int defaultLanguageID = businessCore.GetDefaultLanguageID();
            // int.MinValue signals that there is no default language; then DefaultLanguage and
            // ActiveLanguage are left unset.
            if (defaultLanguageID != int.MinValue)
            {
                infrastructure.DefaultLanguage = new Language(businessCore, defaultLanguageID);
                infrastructure.ActiveLanguage = infrastructure.DefaultLanguage;
            }
            infrastructure.DefaultCurrency = businessCore.PriceModule.DefaultCurrency;
            infrastructure.Session = session;
            // The warehouse index stored here matches the section the connection string and login
            // were read from.
            infrastructure.WarehouseIndex = warehouseIndex;

            return new MainForm(infrastructure);
        }
    }
}
