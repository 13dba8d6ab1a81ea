using System.IO;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// Slouzi k manipulaci se souborem exchange_status.ini.
    /// Pomoci vlastnosti lze nastavit a docist vysledky poslednich akci vymeny dat.
    /// </summary>
    public class Exchange_Status_Ini
    {
        /// <summary>
        /// Název sekce pro upload obchodu
        /// </summary>
        const string STORE_UPLOAD = "store upload";
        /// <summary>
        /// Název sekce pro upload zákazníků
        /// </summary>
        const string CUSTOMERS_UPLOAD = "customers upload";
        /// <summary>
        /// Název sekce pro stahování zákazníků
        /// </summary>
        const string CUSTOMERS_DOWNLOAD = "customers download";
        /// <summary>
        /// Název sekce pro upload objednávek
        /// </summary>
        const string ORDERS_UPLOAD = "orders upload";
        /// <summary>
        /// Název sekce pro stahování objednávek
        /// </summary>
        const string ORDERS_DOWNLOAD = "orders download";

        /// <summary>
        /// Název klíče pro poslední stav
        /// </summary>
        const string LastStatus = "LastStatus";

        /// <summary>
        /// Vlastní třída pro práci s INI soubory
        /// </summary>
        INIFile Exchange_Status;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="DesignerPath">Cesta k adresáři designeru valleTra3 </param>
        public Exchange_Status_Ini(string DesignerPath)
        {
            // The file sits in the designer directory, next to valletra.exe.
            Exchange_Status = new INIFile(Path.Combine(DesignerPath, "exchange_status.ini"));
        }

        /// <summary>
        /// Zda poslední akce uploadu obchodu skončila úspěšně
        /// </summary>
        public bool StoreUpload
        {
            get
            {
                // A missing key or any value other than 0 or 1 reads as false.
                return GetLastStatus(STORE_UPLOAD) ?? false;
            }
            set
            {
                SetLastStatus(STORE_UPLOAD, value);
            }
        }
        /// <summary>
        /// Zda poslední akce stahování zákazníků skončila úspěšně
        /// </summary>
        public bool CustomersDownload
        {
            get
            {
                return GetLastStatus(CUSTOMERS_DOWNLOAD) ?? false;
            }
            set
            {
                SetLastStatus(CUSTOMERS_DOWNLOAD, value);
            }
        }
        /// <summary>
        /// Zda poslední akce uploadu zákazníků skončila úspěšně
        /// </summary>
        public bool CustomersUpload
        {
            get
            {
                return GetLastStatus(CUSTOMERS_UPLOAD) ?? false;
            }
            set
            {
                SetLastStatus(CUSTOMERS_UPLOAD, value);
            }
        }
        /// <summary>
        /// Zda poslední akce stahování objednávek skončila úspěšně
        /// </summary>
        public bool OrdersDownload
        {
            get
            {
                return GetLastStatus(ORDERS_DOWNLOAD) ?? false;
            }
            set
            {
                SetLastStatus(ORDERS_DOWNLOAD, value);
            }
        }
        /// <summary>
        /// Zda poslední akce uploadu objednávek skončila úspěšně
        /// </summary>
        public bool OrdersUpload
        {
            get
            {
                return GetLastStatus(ORDERS_UPLOAD) ?? false;
            }
            set
            {
                SetLastStatus(ORDERS_UPLOAD, value);
            }
        }

        /// <summary>
        /// Vrací hodnotu ve fromátu true, false, null pro zadanou sekci
        /// </summary>
        /// <param name="SectionName">Název sekce</param>
        /// <returns></returns>
        private bool? GetLastStatus(string SectionName)
        {
            // Only 1 maps to true and only 0 to false; anything else, including a missing value,
            // gives null.
            return IntToBool(Exchange_Status.ReadIntValue(SectionName, LastStatus));
        }
        /// <summary>
        /// Nastaví hodnotu (true, false) pro zadanou sekci
        /// </summary>
        /// <param name="SectionName">Název sekce</param>
        /// <param name="Value">Hodnota</param>
        private void SetLastStatus(string SectionName, bool? Value)
        {
            // Null is stored as -1, which reads back as null and so shows as false through the
            // properties.
            Exchange_Status.WriteIntValue(SectionName, LastStatus, BoolToInt(Value) ?? -1);
        }

        /// <summary>
        /// Uloží
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Changes made through the setters are written to the file only by this call.
            return Exchange_Status.Save();
        }


        /// <summary>
        /// Převede nullable int na nullable bool
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        private bool? IntToBool(int? Value)
        {
            if (!Value.HasValue)
                return null;
            else
                if ((Value == 1) && (Value.HasValue))
                return true;
            else
                    if ((Value == 0) && (Value.HasValue))
                return false;
            else
                return null;
        }
        /// <summary>
        /// Převede nulable bool na nullable int
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        private int? BoolToInt(bool? Value)
        {

            if (!Value.HasValue)
                return null;
            else
                if ((Value == true) && (Value.HasValue))
                return 1;
            else
                    if ((Value == false) && (Value.HasValue))
                return 0;
            else
                return null;
        }
    }

}
