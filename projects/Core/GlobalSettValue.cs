/*
 * Represents one global setting value, found by section, sub-section and key name, and converts
 * its stored text to a typed value. Loading by key first asks the business-core cache for the
 * primary key. On a miss it reads the row through the global settings module and caches both the
 * key-to-ID mapping and the row data. The Value setter and GetSettValue share a marker text so
 * that an explicitly empty string can be told apart from an unset value, which falls back to
 * DefaultValue.
 */
using System;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Misc.Xml;
using System.Runtime.InteropServices;
using Quaretix.ValleTra.BusinessLayer;



namespace Quaretix.ValleTra.BusinessLayer
{
    public class GlobalSettValue : BaseBusinessObject
    {
        /// <summary>
        /// Marker stored in Value for an intentionally empty string, while an empty Value means
        /// unset.
        /// </summary>
        private const string STRINGEMPTY = "String.Empty";

        #region Constructors

        public GlobalSettValue(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey)
        {
        }

        /// <summary>
        /// necachovany konstruktor
	    /// </summary>
	    /// <param name="Data">Data objektu</param>
	    /// <param name="Property">ve svarem jazyce se Property ignoruje, Pro jazyk takovy, ktery nema kompletni property, se sahne pro zpracovane objektu pro default jazyk</param>
	    /// <remarks>Kontruktor neni cachovany! Pouziva JEN to CO NENI TREBA JEN PROPERTU objektu!!!! Pokud neni objekt naloaden cely, je potreba zalozit novy - nacachovany!!!</remarks>   
        public GlobalSettValue(BusinessCore inBusinessCore, ObjectData Data, string Property)
            : base(inBusinessCore, Data, Property)
        {

        }

        public GlobalSettValue(BusinessCore inBusinessCore, System.Reflection.PropertyInfo[] propertyInfos, object[] KeyObjects)
            : base(inBusinessCore, propertyInfos, KeyObjects)
        {

        }


        internal GlobalSettValue(BusinessCore inBusinessCore, GlobalSettSubSection ParentSubSection, string Key) : base(inBusinessCore)
        {
            try
            {
                LoadByKey(ParentSubSection.GlobalSettSection.SectionCode, ParentSubSection.SubSectionCode, Key);
            }
            catch (EdbItmNotExists)
            {
                // A setting that does not exist yet becomes a new, unsaved value tied to the given
                // sub-section and key. Other exceptions propagate.
                _GlobalSettSubSection = ParentSubSection;
                _Attributes.IDGlobalSettSubSection = ParentSubSection.IDGlobalSettSubSection;
                _Attributes.KeyName = Key;
            }
        }

        internal GlobalSettValue(BusinessCore inBusinessCore, string Section, string SubSection, string Key) : base(inBusinessCore)
        {
            // No fallback here: a missing setting throws from LoadByKey.
            LoadByKey(Section, SubSection, Key);
        }

        protected void LoadByKey(string Section, string SubSection, string Key)
        {
            RESULT_STATE result;
            // Example: section "Shop", sub-section "Mail" and key "Host" give the cache key
            // "Shop\Mail\Host".
            string CacheKey = Section + @"\" + SubSection + @"\" + Key;

            int ID = LoadPrimaryKeyForKeyFromCache(CacheKey);
            // Int32.MinValue is the miss marker returned by LoadPrimaryKeyForKeyFromCache.
            if (ID == Int32.MinValue)
            {
                BaseData TempData = AssignDataToMicroCore();
                GlobalSettingsModule Module = _BusinessCore.MicroCore.GlobalSettings;
                SimpleProcedure P = GetProcedure("KEYNAME");
                result = Module.ReadSettingByKey(Section, SubSection, Key, ref TempData, P.SqlName);

                // On success the row data is attached, the primary key is set from it, and both
                // the key-to-ID mapping and the data are cached, so the next lookup by the same
                // key goes through LoadByPrimaryKey. Any other result becomes the business core's
                // exception for that result.
                if (result == RESULT_STATE.SUCCESS)
                {
                    TempData.Data.Tables = P.MappedTables;
                    _Prefix = BaseBusinessObject.GetDataPrefix(TempData);
                    SetPrimaryKey(TempData.Data);

                    SavePrimaryKeyForKeyToCache(CacheKey, PrimaryKey);
                    SaveDataToCache(TempData.Data);
                }
                else throw _BusinessCore.GetExceptionByResult(result);
            }
            else
            {
                LoadByPrimaryKey(ID);
            }
        }

        protected void SavePrimaryKeyForKeyToCache(string Key, int Value)
        {
            // The cache group is named after the runtime type in upper case, so a subclass gets
            // its own group. LoadPrimaryKeyForKeyFromCache derives the same name, and the two must
            // stay in step. The entry expires twenty minutes after it is written.
            string CacheKey = GetType().ToString().ToUpper();
            CacheKey = string.Format("$$__{0}_ByKey_&_", CacheKey);

            _BusinessCore.Cache.Add(CacheKey, Key, Value,
                0,0,0,0,0,3,
                DateTime.Now.AddMinutes(20));
        }

        protected int LoadPrimaryKeyForKeyFromCache(string Key)
        {
            string CacheKey = GetType().ToString().ToUpper();
            CacheKey = string.Format("$$__{0}_ByKey_&_", CacheKey);

            object TempID = _BusinessCore.Cache.Get(CacheKey, Key, 0, 0, 0, 0, 0);
            // Anything absent or not an Int32 counts as a miss.
            if (TempID != null && TempID is Int32) return (int)TempID;

            return Int32.MinValue;
        }




        #endregion
        #region Public Atrributes
        public int IDGlobalSettValue
        {
            get { return _Attributes.IDGlobalSettValue; }            
        }
        public string KeyName
        {
            get { CheckAttributes("KeyName"); return _Attributes.KeyName; }
            set { _Attributes.KeyName = SetAttrribute(_Attributes.KeyName, value); }
        }
        public string ValueType
        {
            get { CheckAttributes("ValueType"); return _Attributes.ValueType; }
            set { _Attributes.ValueType = SetAttrribute(_Attributes.ValueType, value); }
        }
        public string Value
        {
            get { CheckAttributes("Value"); return _Attributes.Value; }
            set
            {
                // Reads ValueType from the attributes directly, so ValueType must be set before
                // Value for an empty string to be stored as the marker. For other types an empty
                // string is stored as is and later reads as unset.
                if (value == string.Empty && _Attributes.ValueType.ToLower() == "system.string")
                    _Attributes.Value = SetAttrribute(_Attributes.Value, STRINGEMPTY);
                else
                    _Attributes.Value = SetAttrribute(_Attributes.Value, value);
            }
        }
        public string DefaultValue
        {
            get { CheckAttributes("DefaultValue"); return _Attributes.DefaultValue; }
            set { _Attributes.DefaultValue = SetAttrribute(_Attributes.DefaultValue, value); }
        }

        /// <summary>
        /// Id of GlobalSettValue.GlobalSettSubSection
        /// </summary>
        public int IDGlobalSettSubSection
        {
            get
            {
                CheckAttributes("IDGlobalSettSubSection");
                return _Attributes.IDGlobalSettSubSection;
            }
        }

        /// <summary>
        /// GlobalSettValue.GlobalSettSubSection - GET to read object of Parent Subsection, internal SET to attach it
        /// </summary>
        public GlobalSettSubSection GlobalSettSubSection
        {
            // Loads the sub-section for IDGlobalSettSubSection through GetPropertyValue and keeps
            // it in the field for later reads.
            get { return _GlobalSettSubSection = (GlobalSettSubSection)GetPropertyValue("GlobalSettSubSection", _GlobalSettSubSection, IDGlobalSettSubSection); }
            // Keeps the object and its ID in step; null sets the ID to Int32.MinValue.
            internal set { _GlobalSettSubSection = (GlobalSettSubSection)SetProperty(_GlobalSettSubSection, value, ref _Attributes.IDGlobalSettSubSection, value != null ? value.IDGlobalSettSubSection : Int32.MinValue); }
        }

        #endregion

        #region GlobalSettSubSection
        GlobalSettSubSection _GlobalSettSubSection = null;
        #endregion

        #region Module Implementation library

        private Quaretix.ValleTra.MicroCore.GlobalSettValueAttributes _Attributes = new Quaretix.ValleTra.MicroCore.GlobalSettValueAttributes();

        protected override BaseAttributes Attributes
        {
            get { return _Attributes; }
        }

        protected override BaseModule Get_Module()
        {
            return _BusinessCore.MicroCore.GlobalSettings;
        }

        public string SetValue(object Value)
        {
            // Only returns the XML-formatter text of the given value and does not change this
            // object.
            return Quaretix.ValleTra.Misc.Xml.XmlFormatter.Format(Value);
        }

        public object GetSettValue()
        {
            try
            {
                // Case-insensitive lookup that yields null instead of throwing for an unknown type
                // name, in which case string is assumed.
                Type valueType = Type.GetType(ValueType,false,true);
                if (valueType == null) valueType = typeof(String);

                // An unset value parses the default text instead. Example: ValueType System.Int32,
                // an empty Value and DefaultValue "5" give 5.
                if (string.IsNullOrEmpty(Value)  || Value == null)
                    //az kdyz neni nastavena se string bere jako prazdny string
                    return XmlFormatter.Parse(this.DefaultValue, valueType);

                // The marker reads back as an empty string for string settings and as a parse of
                // null for any other type.
                if (Value == STRINGEMPTY && ValueType.ToLower() == "system.string")
                    return XmlFormatter.Parse(string.Empty, valueType);

                if (Value == STRINGEMPTY)
                    return XmlFormatter.Parse(null, valueType);

                return XmlFormatter.Parse(Value, valueType);                                
            }
            catch (Exception)
            {
                // Any lookup or parse failure returns null instead of throwing.
                return null;
            }
        }
        #endregion

    }
}
