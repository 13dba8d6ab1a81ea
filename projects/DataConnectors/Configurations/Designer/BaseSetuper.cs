using System.Collections.Generic;

namespace Quaretix.ValleTra.DataConnectors.Configurations.Designer
{
    /// <summary>
    /// Base for setup tools. The constructor loads the configuration, and every property writes
    /// straight to that loaded object. Nothing reaches disk until Save.
    /// </summary>
    public class BaseSetuper
    {
        #region constants

        public const int DefaultTimeout = 10;

        #endregion

        #region fields

        private Configuration _configuration;
        private string configurationPath;
        #endregion

        #region constructors

        public BaseSetuper(string configurationPath)
        {
            // Load errors propagate from here, so no instance exists for a configuration that
            // cannot be read.
            Configuration = ConfigurationManager.Load(configurationPath);
            this.configurationPath = configurationPath;
        }

        #endregion

        #region properties

        /// <summary>
        /// Getter na konfiguraci, kterou konfigurátor využívá k nastavení.
        /// </summary>
        protected Configuration Configuration
        {
            get { return _configuration; }
            private set { _configuration = value; }
        }

        /// <summary>
        /// Getter na cestu ke konfiguraènímu souboru
        /// </summary>
        public string ConfigurationPath
        {
            get { return configurationPath; }
        }

        #region LogService

        /// <summary>
        /// Je povolený nativní logovací systém?
        /// </summary>
        public bool IsLogServiceEnable
        {
            // There is no null check. LogService and its Backup must be present in the loaded
            // configuration.
            get { return Configuration.LogService.IsEnable; }
            set { Configuration.LogService.IsEnable = value; }
        }

        /// <summary>
        /// Adresáø logování.
        /// </summary>
        public string LogFolder
        {
            get { return Configuration.LogService.Folder; }
            set { Configuration.LogService.Folder = value; }
        }

        /// <summary>
        /// Povolení zálohování.
        /// </summary>
        public bool IsBackupIsEnable
        {
            get { return Configuration.LogService.Backup.IsEnable; }
            set { Configuration.LogService.Backup.IsEnable = value; }
        }

        /// <summary>
        /// Urèuje kolik se má èekat v milisekundách mezi pokusi.
        /// </summary>
        public int BackupStayTime 
        {
            // Returns 1000 when unset. Writing that value back stores it explicitly, so later
            // default changes no longer apply.
            get { return Configuration.LogService.Backup.StayTime; }
            set { Configuration.LogService.Backup.StayTime = value; }
        }

        /// <summary>
        /// Urèuje poèet pokusù, kolikrát se má provést pøístup k source/target a backup adresáøi pøi pohybu se soubory.
        /// </summary>
        public int BackupAttempt
        {
            get { return Configuration.LogService.Backup.Attempt; }
            set { Configuration.LogService.Backup.Attempt = value; }
        }
        #endregion

        #region mappings
        /// <summary>
        /// Mapování druhù plateb.
        /// </summary>
        public List<Mapping> PaymentTypesMapping
        {
            // The mapping lists are returned by reference. Adding to or editing them changes what
            // Save writes, but the list itself cannot be replaced.
            get { return Configuration.PaymentTypesMapping; }
        }

        /// <summary>
        /// Mapování daòových sazeb.
        /// </summary>
        public List<Mapping> RateTypesMapping
        {
            get { return Configuration.RateTypesMapping; }
        }

        /// <summary>
        /// Mapování státù.
        /// </summary>
        public List<Mapping> CountryMapping
        {
            get { return Configuration.CountryMapping; }
        }

        /// <summary>
        /// Mapování cenových hladin.
        /// </summary>
        public List<Mapping> PricelistMapping
        {
            get { return Configuration.PricelistMapping; }
        }

        /// <summary>
        /// Mapování mìn.
        /// </summary>
        public List<Mapping> CurrencyMapping
        {
            get { return Configuration.CurrencyMapping; }
        }

        /// <summary>
        /// Mapování stav objednávky.
        /// </summary>
        public List<Mapping> OrderStateMapping
        {
            get { return Configuration.OrderStateMapping; }
        }
        #endregion

        #region locations
        /// <summary>
        /// Umístìní pro datový kanál import
        /// </summary>
        public Locations ImportLocations
        {
            // Channels and the Import channel must both be non-null, because the chain is read
            // without checks.
            get { return Configuration.Channels.Import.Locations; }
        }

        /// <summary>
        /// Umístìní pro datový kanál export
        /// </summary>
        public Locations ExportLocations
        {
            get { return Configuration.Channels.Export.Locations; }
        }
        #endregion

        public TransferRulesSetting TransferRulesSetting
        {
            get { return Configuration.TransferRulesSetting; }
        }
        #endregion

        /// <summary>
        /// Hlídá validitu konfigurace, tak aby pak bylo mozné ji uložit.
        /// Pokud není konfigurace validní, nedojde k volání metody Save, ale k vyhození výjimky
        /// InvalidConfigurationException.
        /// </summary>
        public virtual ValidResult Valid()
        {
            return new ValidResult();
        }

        /// <summary>
        /// Uloží změny do konfiguračního souboru
        /// </summary>
        public void Save()
        {
            ValidResult valid = Valid();

            if (!valid.IsValid)
                throw new Exceptions.InvalidConfigurationException(ExceptionsMessages.BaseSetuperSaveException, valid);

            PrepareToSave();

            ConfigurationManager.Save(Configuration, configurationPath);
        }

        /// <summary>
        /// Metoda je volána po zvalidování, ale ještě nepředa uložením konfigurace do souboru.
        /// </summary>
        protected virtual void PrepareToSave()
        {
            //nic se nedìlá v defaultní implementaci
        }
    }
}
