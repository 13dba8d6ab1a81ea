using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// Hodnota ulozena v registru s volitelnym cachovanim cteni a zapisu.
    /// </summary>
    public abstract class RegistryValue<RegistryDataType>
        where RegistryDataType : class
    {
        /// <summary>
        /// The key is not opened or owned here; the caller keeps it valid for as long as the object
        /// lives.
        /// </summary>
        private RegistryKey RootKey;  // RootKey (e.g. HKEY_CLASSES_ROOT)
        private string RegistryKeyName;  // e.g. .txt
        private string RegistryValueName;  // e.g. ""

        // Value cache and cache controllers
        private RegistryDataType fValue;
        private bool fReadCacheEnabled;
        private bool fWriteCacheEnabled;

        /// <summary>
        /// Creates the value with a default that is used when reading
        /// from the Registry fails.
        /// </summary>
        public RegistryValue(RegistryKey kRootKey, string kRegistryKeyName, string kRegistryValueName, RegistryDataType kDefault, bool kReadCacheEnabled, bool kWriteCacheEnabled)
        {
            // cache attributes for use by child objects
            RootKey = kRootKey;
            RegistryKeyName = kRegistryKeyName;
            RegistryValueName = kRegistryValueName;
            DefaultValue = kDefault;

            // setup cache control variables for access by methods
            ReadExceptionEnabled = false;
            // Both cache flags are stored; only the read cache is primed here.
            fReadCacheEnabled = kReadCacheEnabled;
            fWriteCacheEnabled = kWriteCacheEnabled;
            if (kReadCacheEnabled == true)
                fValue = ReadFromRegistry();
            
        }

        /// <summary>
        /// Creates the value without a default.
        /// </summary>
        public RegistryValue(RegistryKey kRootKey, string kRegistryKeyName, string kRegistryValueName, bool kReadCacheEnabled, bool kWriteCacheEnabled)
        {
            // cache attributes for use by child objects
            RootKey = kRootKey;
            RegistryKeyName = kRegistryKeyName;
            RegistryValueName = kRegistryValueName;

            // setup cache control variables for access by methods
            ReadExceptionEnabled = false;
            fReadCacheEnabled = kReadCacheEnabled;
            fWriteCacheEnabled = kWriteCacheEnabled;
            if (kReadCacheEnabled == true)
                fValue = ReadFromRegistry();
    
        }

        /// <summary>
        /// Pokud je nastaveno a pri cteni Registry nastane chyba, je vyvolana vyjimka.
        /// </summary>
        private bool ReadExceptionEnabled;
        private RegistryDataType DefaultValue;

        /// <summary>
        /// A finalizer runs on the finalizer thread and in no fixed order, so the write here should
        /// not be relied on to happen.
        /// </summary>
        ~RegistryValue()
        {
            try { if (!IsFlushed) FlushCaches(); }
            catch { }
        }

        private bool IsFlushed = true;

        /// <summary>
        /// Hodnota v registru, pripadne z cache
        /// </summary>
        public RegistryDataType Value
        {
            get
            {
                if (fReadCacheEnabled) return fValue;
                else return ReadFromRegistry();
            }
            set
            {
                IsFlushed = false;
                // A value held by the write cache reaches the registry only through FlushCaches or
                // by turning WriteCacheEnabled off.
                if (WriteCacheEnabled) fValue = value;
                else { WriteToRegistry(value); if (fReadCacheEnabled) fValue = value; }
            }
        }

        public void FlushCaches()
        {
            // Flushing writes the buffered value whenever the write cache holds one.
            if (fWriteCacheEnabled && !IsFlushed)
                    WriteToRegistry(fValue);
        }

        /// <summary>
        /// Set to true if you want the value to only be read the
        /// first time it is accessed.  Any time afterwards, the
        /// cached value will be returned.
        /// </summary>
        public bool ReadCacheEnabled
        {
            get { return fReadCacheEnabled; }
            set
            {
                // Turning the read cache on reloads the value from the registry, unless a write is
                // still held in fValue by the write cache.
                if (fReadCacheEnabled == false)
                    if (value == true && (!fWriteCacheEnabled || IsFlushed))
                        // refresh the cached value
                        fValue = ReadFromRegistry();
                fReadCacheEnabled = value;
            }
        }

        /// <summary>
        /// Set to true in order to buffer all write actions to registry. The buffered value is written when the cache is disabled.
        /// </summary>
        public bool WriteCacheEnabled
        {
            get { return fWriteCacheEnabled; }
            set {
                if (fWriteCacheEnabled == true)
                    if (value == false) WriteToRegistry(fValue);
                fWriteCacheEnabled = value;                
            }
        }

        protected virtual RegistryDataType GetValue(RegistryKey Key, string RegistryValueName)
        {
            return Key.GetValue(RegistryValueName) as RegistryDataType;
        }

        protected virtual void SetValue(RegistryKey Key, string RegistryValueName, RegistryDataType Value)
        {
                Key.SetValue(RegistryValueName, Value);
        }

        /// <summary>
        /// Native read access
        /// </summary>
        private RegistryDataType ReadFromRegistry()
        {
            bool AccessOK = false;
            // DefaultValue is null when the constructor without a default was used.
            RegistryDataType ValueFromReg = DefaultValue;
            try
            {
                RegistryKey Key = RootKey.OpenSubKey(RegistryKeyName);
                if (Key != null)
                {
                    ValueFromReg = GetValue(Key, RegistryValueName);
                    AccessOK = true;
                    
                }
            }
            catch { };
            // A missing key or any exception from GetValue lands here; by default the default
            // value is returned with no error raised.
            if (!AccessOK)
            {
                if (ReadExceptionEnabled)
                    throw new Exception("ERROR: Nelze precist hodnotu z registru: " + RootKey.Name + "\\" + RegistryKeyName + "\\" + RegistryValueName);
                else
                    ValueFromReg = DefaultValue;
            }
            return ValueFromReg;           
        }

        /// <summary>
        /// Zapise hodnotu do registru, klic v pripade potreby zalozi.
        /// </summary>
        private bool WriteToRegistry(RegistryDataType NewValue)
        {
            bool AccessOK = false;
            try
            {
                RegistryKey Key = RootKey.OpenSubKey(RegistryKeyName, true);
                if (Key == null)
                {
                    // CreateSubKey and the reopen need write access to RootKey. Exceptions are not
                    // caught here, so a failed write throws and IsFlushed stays false.
                    RootKey.CreateSubKey(RegistryKeyName);
                    Key = RootKey.OpenSubKey(RegistryKeyName, true);
                };
                SetValue( Key, RegistryValueName, NewValue);
                AccessOK = true;
            }                
            finally
            {
            }
            if (AccessOK) IsFlushed = true;
            return AccessOK;
        }
    }

    /// <summary>
    /// Provides concrete type RegistryValue&lt;string&gt;
    /// </summary>
    public class RegistryString : RegistryValue<System.String>
    {
        public RegistryString(RegistryKey kRootKey, string kRegistryKeyName, string kRegistryValueName, string kDefault, bool kReadCacheEnabled, bool kWriteCacheEnabled) :
            base(kRootKey, kRegistryKeyName, kRegistryValueName, kDefault, kReadCacheEnabled, kWriteCacheEnabled)
        {
        }

        public RegistryString(RegistryKey kRootKey, string kRegistryKeyName, string kRegistryValueName, bool kReadCacheEnabled, bool kWriteCacheEnabled) :
            base(kRootKey, kRegistryKeyName, kRegistryValueName, kReadCacheEnabled, kWriteCacheEnabled)
        {
        }

        protected override string GetValue(RegistryKey Key, string RegistryValueName)
        {
            object RegistryValue = Key.GetValue(RegistryValueName);
            // Throwing on a missing value lets ReadFromRegistry return the default instead of a
            // null.
            if (RegistryValue == null) throw new Exception("Nelze načíst neexistující hodnotu " + RegistryValueName + " z registru");
            return RegistryValue.ToString();
        }

        protected override void SetValue(RegistryKey Key, string RegistryValueName, string Value)
        {
            // Stored as REG_SZ whatever the string holds.
            Key.SetValue(RegistryValueName, Value, RegistryValueKind.String);
        }
    }
}
