using System;
using System.Reflection;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer.DataExchangeConfig;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// A business object with an ISObject row: its type, the nest it belongs to, its external and
    /// unique IDs, text ID, built-in and deleted flags. The ISObject is saved before the object, and
    /// deleting the object only marks its ISObject as deleted.
    /// </summary>
    public abstract class ISObjectBase : BaseBusinessObject
    {
        private ISObject _ISObject;
        private LanguageDependant _LanguageDependant;
        private URLReferenceCollection _UrlReferences;

        public ISObjectBase() { }

        public ISObjectBase(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public ISObjectBase(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        /// <summary>
        /// A new object of the given ISObject type in the user's nest.
        /// </summary>
        public ISObjectBase(int ISObjectType, BusinessCore inBusinessCore)
            : base(inBusinessCore)
        {
            _ISObject = new ISObject(inBusinessCore, ISObjectType, null, inBusinessCore.UserNestID);
        }

        /// <summary>
        /// The object with this external ID in the nest; when there is none, a new one with this
        /// external ID, or EdbItmNotExists when InvokeErrorOnMissing.
        /// </summary>
        public ISObjectBase(int ISObjectType, BusinessCore inBusinessCore, string inExternalID, int NestID, bool InvokeErrorOnMissing)
            : base(inBusinessCore)
        {
            _ISObject = new ISObject(inBusinessCore, ISObjectType, inExternalID, NestID);
            if (!_ISObject.ObjectNotSaved)
                LoadByForeignKeys(new string[] { "IDISObject" }, new object[] { _ISObject.IDISObject });
            else if (InvokeErrorOnMissing)
                throw new EdbItmNotExists(string.Format("Object {0} of type {1} does not exist.", inExternalID, ISObjectType));
        }

        private ISObjectBaseAttributes ISAttributes
        {
            get { return (ISObjectBaseAttributes)Attributes; }
        }

        public ISObject ISObject
        {
            get
            {
                CheckAttributes("IDISObject");
                return _ISObject = (ISObject)GetPropertyValue("ISObject", _ISObject, ISAttributes.IDISObject);
            }
        }

        public string UniqueID
        {
            get { return ISObject.UniqueID; }
        }

        public bool IsDeleted
        {
            get { return ISObject.IsDeleted; }
        }

        /// <summary>
        /// The pages and files the object refers to; saved with the object.
        /// </summary>
        public URLReferenceCollection UrlReferences
        {
            get { return _UrlReferences ?? (_UrlReferences = new URLReferenceCollection(_BusinessCore, "UrlReferences", ISObject)); }
        }

        /// <summary>
        /// The object's texts per language.
        /// </summary>
        public LanguageDependant LanguageDependant
        {
            get { return _LanguageDependant ?? (_LanguageDependant = new LanguageDependant(_BusinessCore, this)); }
        }

        /// <summary>
        /// The texts in the active language, or null.
        /// </summary>
        public LanguageAttrs SelectedLangAttrs
        {
            get { return LanguageDependant.GetLangAttr(_BusinessCore.ActiveLanguage); }
        }

        /// <summary>
        /// Adds the object's texts in the language; they are saved with the object.
        /// </summary>
        public virtual BaseBusinessObject AddNewLanguageAttrs(Language Language)
        {
            LanguageAttrs attrs = new LanguageAttrs(_BusinessCore, Language);
            LanguageDependant.LanguageAttrs.Add(attrs);
            return attrs;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            if (state == EnumSaveState.UNCHANGED && _LanguageDependant != null && _LanguageDependant.Loaded)
                state = _LanguageDependant.LanguageAttrs.GetSaveState();
            if (state == EnumSaveState.UNCHANGED)
                state = WriteCollectionToSaveInfos(_UrlReferences, null);
            return state == EnumSaveState.UNCHANGED && _ISObject != null ? _ISObject.SaveState : state;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            if (!IsSignedAsDeleted)
            {
                ISObject.Updated = DateTime.Now;
                ISObject.Save(CheckVersion);
                ISAttributes.IDISObject = _ISObject.IDISObject;
            }
            base.SaveAttrs(CheckVersion);
            if (!IsSignedAsDeleted && _LanguageDependant != null && _LanguageDependant.Loaded)
                _LanguageDependant.LanguageAttrs.SaveCollection(CheckVersion);
            if (!IsSignedAsDeleted && _UrlReferences != null)
                _UrlReferences.SaveCollection(CheckVersion);
        }

        protected override void DeleteRow()
        {
            ISObject.IsDeleted = true;
            ISObject.Updated = DateTime.Now;
            ISObject.Save();
        }

        /// <summary>
        /// Takes the exchanged properties (those marked ExchangeAttrs(true)) from the element's
        /// attributes of the same name, the unique ID from its UniqueID attribute, and saves the
        /// object. An INSERT item leaves stored objects as they are; a NONE item imports nothing.
        /// </summary>
        public void LoadFromXml(XmlElement Element, ExchConfigItem Item)
        {
            if (Item.ImportMode == ExchConfigItem.EnumItemImportMode.NONE
                || (Item.ImportMode == ExchConfigItem.EnumItemImportMode.INSERT && !ObjectNotSaved))
                return;
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                ExchangeAttrs exchange = (ExchangeAttrs)Attribute.GetCustomAttribute(property, typeof(ExchangeAttrs));
                if (exchange != null && exchange.ExchangeEnabled && property.CanWrite && Element.HasAttribute(property.Name))
                    property.SetValue(this, XmlFormatter.Parse(Element.GetAttribute(property.Name), property.PropertyType), null);
            }
            if (Element.HasAttribute("UniqueID"))
                ISObject.UniqueID = Element.GetAttribute("UniqueID");
            Save();
        }
    }

    public class ISObjectAttributes : BaseAttributes
    {
        public int IDISObject = int.MinValue;
        public int IDISObjectType = int.MinValue;
        public int IDNest = int.MinValue;
        public string ExternalID = string.Empty;
        public string UniqueID = string.Empty;
        public string TextID = string.Empty;
        public bool BuiltIn = false;
        public bool IsDeleted = false;
        public DateTime Updated = DateTime.MinValue;
        public DateTime ServerUpdating = DateTime.MinValue;

        public override int GetPrimaryKey() { return IDISObject; }
        public override void SetPrimaryKey(int Value) { IDISObject = Value; }
    }

    /// <summary>
    /// The identity row of an ISObjectBase object.
    /// </summary>
    public class ISObject : BaseBusinessObject
    {
        private ISObjectAttributes _Attributes = new ISObjectAttributes();

        public ISObject(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public ISObject(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        /// <summary>
        /// The ISObject of this type with this external ID in the nest, or a new one with a new
        /// unique ID (always new without an external ID).
        /// </summary>
        internal ISObject(BusinessCore inBusinessCore, int ISObjectType, string ExternalID, int NestID)
            : base(inBusinessCore)
        {
            if (ExternalID != null)
                LoadByForeignKeys(new string[] { "IDISObjectType", "ExternalID", "IDNest" }, new object[] { ISObjectType, ExternalID, NestID });
            else
            {
                _Attributes.IDISObjectType = ISObjectType;
                _Attributes.IDNest = NestID;
            }
            if (ObjectNotSaved)
                _Attributes.UniqueID = Guid.NewGuid().ToString();
        }

        protected override BaseAttributes Attributes
        {
            get { return _Attributes; }
        }

        public int IDISObject
        {
            get { return _Attributes.IDISObject; }
        }

        public string ExternalID
        {
            get { CheckAttributes("ExternalID"); return _Attributes.ExternalID; }
            set { _Attributes.ExternalID = SetAttrribute(_Attributes.ExternalID, value); }
        }

        public string UniqueID
        {
            get { CheckAttributes("UniqueID"); return _Attributes.UniqueID; }
            set { _Attributes.UniqueID = SetAttrribute(_Attributes.UniqueID, value); }
        }

        public string TextID
        {
            get { CheckAttributes("TextID"); return _Attributes.TextID; }
            set { _Attributes.TextID = SetAttrribute(_Attributes.TextID, value); }
        }

        public bool BuiltIn
        {
            get { CheckAttributes("BuiltIn"); return _Attributes.BuiltIn; }
        }

        public void AssignAsBultIn()
        {
            _Attributes.BuiltIn = SetAttrribute(_Attributes.BuiltIn, true);
        }

        public bool IsDeleted
        {
            get { CheckAttributes("IsDeleted"); return _Attributes.IsDeleted; }
            set { _Attributes.IsDeleted = SetAttrribute(_Attributes.IsDeleted, value); }
        }

        /// <summary>
        /// When the object was last saved (what exports of changes select by).
        /// </summary>
        public DateTime Updated
        {
            get { CheckAttributes("Updated"); return _Attributes.Updated; }
            set { _Attributes.Updated = SetAttrribute(_Attributes.Updated, value); }
        }

        /// <summary>
        /// When the object was last sent to the shop's server; DateTime.MinValue when never.
        /// </summary>
        public DateTime ServerUpdating
        {
            get { CheckAttributes("ServerUpdating"); return _Attributes.ServerUpdating; }
        }

        /// <summary>
        /// A new URL reference of this object.
        /// </summary>
        public URLReference AddNewUrlReference()
        {
            URLReference reference = new URLReference(_BusinessCore);
            reference.ISObject = this;
            return reference;
        }
    }

    public class ISObjectTypeAttributes : BaseAttributes
    {
        public int IDISObjectType = int.MinValue;
        public string ConfigName = string.Empty;

        public override int GetPrimaryKey() { return IDISObjectType; }
        public override void SetPrimaryKey(int Value) { IDISObjectType = Value; }
    }

    /// <summary>
    /// A kind of ISObject, known by its number and by the name the configs use for it.
    /// </summary>
    public class ISObjectType : BaseBusinessObject
    {
        private ISObjectTypeAttributes _Attributes = new ISObjectTypeAttributes();

        public ISObjectType(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        internal ISObjectType(BusinessCore inBusinessCore, string ConfigName)
            : base(inBusinessCore)
        {
            LoadByForeignKeys(new string[] { "ConfigName" }, new object[] { ConfigName });
            if (ObjectNotSaved)
                throw new EdbItmNotExists(string.Format("ISObject type {0} does not exist.", ConfigName));
        }

        protected override BaseAttributes Attributes
        {
            get { return _Attributes; }
        }

        public int IDISObjectType
        {
            get { return _Attributes.IDISObjectType; }
        }
    }

    public class NestAttributes : BaseAttributes
    {
        public int IDNest = int.MinValue;
        public string Name = string.Empty;

        public override int GetPrimaryKey() { return IDNest; }
        public override void SetPrimaryKey(int Value) { IDNest = Value; }
    }

    /// <summary>
    /// A nest: the place (server, shop) that objects and external IDs belong to.
    /// </summary>
    public class Nest : BaseBusinessObject
    {
        private NestAttributes _Attributes = new NestAttributes();

        internal Nest(BusinessCore inBusinessCore, string Name)
            : base(inBusinessCore)
        {
            LoadByForeignKeys(new string[] { "Name" }, new object[] { Name });
            if (ObjectNotSaved)
                throw new EdbItmNotExists(string.Format("Nest {0} does not exist.", Name));
        }

        protected override BaseAttributes Attributes
        {
            get { return _Attributes; }
        }

        public int IDNest
        {
            get { return _Attributes.IDNest; }
        }
    }

    /// <summary>
    /// The logged-in user and the nest the user works in.
    /// </summary>
    public class Session
    {
        private Account _Account;
        private Nest _UserNest;

        internal Session(Account Account)
        {
            _Account = Account;
        }

        public int IDAccount
        {
            get { return _Account.IDAccount; }
        }

        /// <summary>
        /// The session is known by its account: one session per logged-in account.
        /// </summary>
        public int IDSession
        {
            get { return _Account.IDAccount; }
        }

        public Nest UserNest
        {
            get { return _UserNest; }
            set { _UserNest = value; }
        }
    }
}
