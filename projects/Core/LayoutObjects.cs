using System;
using System.Collections.Generic;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Misc.Xml;
using Quaretix.ValleTra.MicroCore;

namespace Quaretix.ValleTra.LayoutModule
{
    // The layout objects that the select conditions, tag property values, config parameter values
    // and user texts refer to, and the template sets with their templates.

    public class TemplateSetAttributes : ISObjectBaseAttributes
    {
        public int IDTemplateSet = int.MinValue;
        public string Name = string.Empty;

        public override int GetPrimaryKey() { return IDTemplateSet; }
        public override void SetPrimaryKey(int Value) { IDTemplateSet = Value; }
    }

    public class TemplateSet : ISObjectBase
    {
        private TemplateSetAttributes _Attributes = new TemplateSetAttributes();

        public TemplateSet(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public TemplateSet(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// The object type comes from ValleTraObjectTypes, not from the business config as in the
        /// other new-object constructors.
        /// </summary>
        public TemplateSet(BusinessCore inBusinessCore, string inExternalID, int NestID, bool InvokeErrorOnMissing)
            : base((int)ValleTraObjectTypes.TemplateSet, inBusinessCore, inExternalID, NestID, InvokeErrorOnMissing) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        [ExchangeAttrs(true)]
        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
        }

        public SchemaForTemplateSetCollection Schemata
        {
            // A new collection on each read. The set keeps no reference to it, so it is neither
            // cached nor saved with the set.
            get { return new SchemaForTemplateSetCollection(_BusinessCore, "TemplateSetSchemata", this); }
        }
    }

    public class TemplateAttributes : BaseAttributes
    {
        public int IDTemplate = int.MinValue;
        public int IDTemplateSet = int.MinValue;

        public override int GetPrimaryKey() { return IDTemplate; }
        public override void SetPrimaryKey(int Value) { IDTemplate = Value; }
    }

    public class Template : BaseBusinessObject
    {
        private TemplateAttributes _Attributes = new TemplateAttributes();

        public Template(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }
    }

    public class SkinAttributes : ISObjectBaseAttributes
    {
        public int IDSkin = int.MinValue;
        public string Name = string.Empty;
        public int IDTemplateSet = int.MinValue;
        public int IDDefaultTemplateSet = int.MinValue;
        public int IDSchema = int.MinValue;
        public int IDDefaultSchema = int.MinValue;

        public override int GetPrimaryKey() { return IDSkin; }
        public override void SetPrimaryKey(int Value) { IDSkin = Value; }
    }

    /// <summary>
    /// A skin: a template set and a colour scheme, each with the default it started from.
    /// </summary>
    public class Skin : ISObjectBase
    {
        private SkinAttributes _Attributes = new SkinAttributes();
        private TemplateSet _TemplateSet, _DefaultTemplateSet;
        private Schema _Schema, _DefaultSchema;
        private SkinUsageConditionCollection _Conditions;

        /// <summary>
        /// What the user of the skin keeps with it (the layout module: its use in the profile).
        /// </summary>
        public object Tag;

        public Skin(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(Skin)).ISObjectType, inBusinessCore) { }

        public Skin(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Skin(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDSkin { get { return _Attributes.IDSkin; } }

        public int IDSchema { get { CheckAttributes("IDSchema"); return _Attributes.IDSchema; } }

        public int IDDefaultSchema { get { CheckAttributes("IDDefaultSchema"); return _Attributes.IDDefaultSchema; } }

        public string TextID
        {
            // The text ID lives on the ISObject, not in the skin's fields.
            get { return ISObject.TextID; }
            set { ISObject.TextID = value; }
        }

        public string Name
        {
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
        }

        public TemplateSet TemplateSet
        {
            get { CheckAttributes(); return _TemplateSet = (TemplateSet)GetPropertyValue("TemplateSet", _TemplateSet, _Attributes.IDTemplateSet); }
            // A null template set throws, as its key is read.
            set { _TemplateSet = (TemplateSet)SetProperty(_TemplateSet, value, ref _Attributes.IDTemplateSet, value.PrimaryKey); }
        }

        public TemplateSet DefaultTemplateSet
        {
            get { CheckAttributes(); return _DefaultTemplateSet = (TemplateSet)GetPropertyValue("DefaultTemplateSet", _DefaultTemplateSet, _Attributes.IDDefaultTemplateSet); }
            set { _DefaultTemplateSet = (TemplateSet)SetProperty(_DefaultTemplateSet, value, ref _Attributes.IDDefaultTemplateSet, value.PrimaryKey); }
        }

        public Schema Schema
        {
            // Reads the key through IDSchema, which loads the fields first.
            get { return _Schema = (Schema)GetPropertyValue("Schema", _Schema, IDSchema); }
            // The key is taken from value.IDSchema; a null schema throws.
            set { _Schema = (Schema)SetProperty(_Schema, value, ref _Attributes.IDSchema, value.IDSchema); }
        }

        public Schema DefaultSchema
        {
            get { return _DefaultSchema = (Schema)GetPropertyValue("DefaultSchema", _DefaultSchema, IDDefaultSchema); }
            set { _DefaultSchema = (Schema)SetProperty(_DefaultSchema, value, ref _Attributes.IDDefaultSchema, value.IDSchema); }
        }

        /// <summary>
        /// The conditions (of all profiles) under which the skin is used; saved with the skin.
        /// </summary>
        public SkinUsageConditionCollection AllSkinUsageConditions
        {
            // Created on first read; until then, saving skips the conditions.
            get { return _Conditions ?? (_Conditions = new SkinUsageConditionCollection(_BusinessCore, "SkinUsageConditions", this)); }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return WriteCollectionToSaveInfos(_Conditions, "AllSkinUsageConditions") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The skin's row is saved before its conditions.
            base.SaveAttrs(CheckVersion);
            if (_Conditions != null)
                _Conditions.SaveCollection(CheckVersion);
        }
    }

    public class ProfileAttributes : ISObjectBaseAttributes
    {
        public int IDProfile = int.MinValue;
        public int IDDefaultPriceList = int.MinValue;
        public int IDDefaultLevel = int.MinValue;

        public override int GetPrimaryKey() { return IDProfile; }
        public override void SetPrimaryKey(int Value) { IDProfile = Value; }
    }

    /// <summary>
    /// A shop profile with its languages.
    /// </summary>
    public class Profile : ISObjectBase
    {
        private ProfileAttributes _Attributes = new ProfileAttributes();
        private ProfileLanguageCollection _ProfileLanguages;
        private SkinUsageConditionCollection _Conditions;
        private PriceList _DefaultPriceList;
        private Level _DefaultLevel;

        public Profile(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(Profile)).ISObjectType, inBusinessCore) { }

        public Profile(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Profile(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDProfile { get { return _Attributes.IDProfile; } }

        public ProfileLanguageCollection ProfileLanguages
        {
            get
            {
                // Created on first read; until then, saving skips the languages.
                if (_ProfileLanguages == null)
                    _ProfileLanguages = new ProfileLanguageCollection(_BusinessCore, "ProfileLanguages", this);
                return _ProfileLanguages;
            }
        }

        /// <summary>
        /// The profile's default language, or null.
        /// </summary>
        public Language DefaultLanguage
        {
            get
            {
                // Null when no language of the profile is marked default.
                ProfileLanguage language = ProfileLanguages.FindDefaultInProfile();
                return language == null ? null : language.Language;
            }
        }

        /// <summary>
        /// The ID of the default price list (int.MinValue when none).
        /// </summary>
        public int DefaultPriceListID
        {
            get { CheckAttributes(); return _Attributes.IDDefaultPriceList; }
        }

        public PriceList DefaultPriceList
        {
            get { CheckAttributes(); return _DefaultPriceList = (PriceList)GetPropertyValue("DefaultPriceList", _DefaultPriceList, _Attributes.IDDefaultPriceList); }
            set { _DefaultPriceList = (PriceList)SetProperty(_DefaultPriceList, value, ref _Attributes.IDDefaultPriceList, value.PrimaryKey); }
        }

        public Level DefaultLevel
        {
            get { CheckAttributes(); return _DefaultLevel = (Level)GetPropertyValue("DefaultLevel", _DefaultLevel, _Attributes.IDDefaultLevel); }
            // Keyed by value.IDLevel; a null level throws.
            set { _DefaultLevel = (Level)SetProperty(_DefaultLevel, value, ref _Attributes.IDDefaultLevel, value.IDLevel); }
        }

        /// <summary>
        /// The conditions under which the profile uses its skins; saved with the profile.
        /// </summary>
        public SkinUsageConditionCollection AllSkinUsageConditions
        {
            get { return _Conditions ?? (_Conditions = new SkinUsageConditionCollection(_BusinessCore, "SkinUsageConditions", this)); }
        }

        public void AddNewSkinUsageCondition(SkinUsageCondition Condition)
        {
            // Stored on the profile's next Save.
            AllSkinUsageConditions.Add(Condition);
        }

        /// <summary>
        /// Takes the condition out; the next Save deletes it.
        /// </summary>
        public void DeleteSkinUsageCondition(SkinUsageCondition Condition)
        {
            for (int i = 0; i < AllSkinUsageConditions.Count; i++)
                if (AllSkinUsageConditions[i] == Condition)
                    AllSkinUsageConditions.Remove(i);
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            if (WriteCollectionToSaveInfos(_Conditions, "AllSkinUsageConditions") != EnumSaveState.UNCHANGED)
                return EnumSaveState.UPDATED;
            return WriteCollectionToSaveInfos(_ProfileLanguages, "ProfileLanguages") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The profile's row is saved first, then its languages, then its conditions.
            base.SaveAttrs(CheckVersion);
            if (_ProfileLanguages != null)
                _ProfileLanguages.SaveCollection(CheckVersion);
            if (_Conditions != null)
                _Conditions.SaveCollection(CheckVersion);
        }
    }

    public class ProfileLanguageAttributes : BaseAttributes
    {
        public int IDProfileLanguage = int.MinValue;
        public int IDProfile = int.MinValue;
        public int IDLanguage = int.MinValue;
        public bool IsDefault = false;

        public override int GetPrimaryKey() { return IDProfileLanguage; }
        public override void SetPrimaryKey(int Value) { IDProfileLanguage = Value; }
    }

    /// <summary>
    /// A language offered by a profile.
    /// </summary>
    public class ProfileLanguage : BaseBusinessObject
    {
        private ProfileLanguageAttributes _Attributes = new ProfileLanguageAttributes();
        private Language _Language;

        public ProfileLanguage(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public ProfileLanguage(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDLanguage
        {
            get { CheckAttributes("IDLanguage"); return _Attributes.IDLanguage; }
            set { _Attributes.IDLanguage = SetAttrribute(_Attributes.IDLanguage, value); }
        }

        public bool IsDefault
        {
            get { CheckAttributes("IsDefault"); return _Attributes.IsDefault; }
            set { _Attributes.IsDefault = SetAttrribute(_Attributes.IsDefault, value); }
        }

        public Language Language
        {
            get { return _Language = (Language)GetPropertyValue("Language", _Language, IDLanguage); }
        }
    }

    public class ConfigParamAttributes : BaseAttributes
    {
        public int IDConfigParam = int.MinValue;

        public override int GetPrimaryKey() { return IDConfigParam; }
        public override void SetPrimaryKey(int Value) { IDConfigParam = Value; }
    }

    public class ConfigParam : BaseBusinessObject
    {
        private ConfigParamAttributes _Attributes = new ConfigParamAttributes();

        public ConfigParam(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDConfigParam { get { return _Attributes.IDConfigParam; } }
    }

    public class TagPropertiesAttributes : BaseAttributes
    {
        public int IDTagProperties = int.MinValue;
        public int IDTag = int.MinValue;
        public string Name = string.Empty;
        public string Type = string.Empty;
        public string DefaultValue = string.Empty;
        public string TextID = string.Empty;
        public string Description = string.Empty;
        public string PossibleValues = string.Empty;
        public string PossibleTexts = string.Empty;
        public int Priority = 0;
        public int Using = 0;

        public override int GetPrimaryKey() { return IDTagProperties; }
        public override void SetPrimaryKey(int Value) { IDTagProperties = Value; }
    }

    /// <summary>
    /// A property of a layout tag, whose values (per profile) are of the type it names.
    /// </summary>
    public class TagProperties : BaseBusinessObject
    {
        private TagPropertiesAttributes _Attributes = new TagPropertiesAttributes();
        private TagPropertiesValues _TagValue;

        public TagProperties(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public TagProperties(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public TagProperties(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDTagProperties { get { return _Attributes.IDTagProperties; } }

        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
        }

        public Tag TagItem
        {
            // Set-only; a null tag throws, as its key is read.
            set { _Attributes.IDTag = SetAttrribute(_Attributes.IDTag, value.PrimaryKey); }
        }

        /// <summary>
        /// The identifier of the user text that names the property to the shop's customers.
        /// </summary>
        public string TextID
        {
            get { CheckAttributes("TextID"); return _Attributes.TextID; }
            set { _Attributes.TextID = SetAttrribute(_Attributes.TextID, value); }
        }

        public string Description
        {
            get { CheckAttributes("Description"); return _Attributes.Description; }
            set { _Attributes.Description = SetAttrribute(_Attributes.Description, value); }
        }

        public Type Type
        {
            // Resolved from strType on each read. The name is matched ignoring case, and an
            // unknown name throws instead of giving null.
            get { return Type.GetType(strType, true, true); }
        }

        /// <summary>
        /// The values the property may take ('|'-separated when stored); empty: any.
        /// </summary>
        public List<string> PossibleValues
        {
            // Empty entries are dropped: "a||b|" gives [a, b], and an empty stored text gives an
            // empty list.
            get { CheckAttributes("PossibleValues"); return new List<string>(_Attributes.PossibleValues.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)); }
        }

        /// <summary>
        /// The texts shown for the possible values, by index (a bool's: true, false).
        /// </summary>
        public List<string> PossibleTexts
        {
            // Empty entries are dropped here too, so each text must be non-empty to stay at the
            // index of its value.
            get { CheckAttributes("PossibleTexts"); return new List<string>(_Attributes.PossibleTexts.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)); }
        }

        /// <summary>
        /// Deletes the profile's value at once: the property shows its default there again.
        /// </summary>
        public void RemoveValueForProfile(int IDProfile)
        {
            // Loads the stored value of this property and profile and deletes it at once, not with
            // the property's save.
            TagPropertiesValues value = new TagPropertiesValues(_BusinessCore, IDTagProperties, IDProfile);
            value.SignedAsDeleted(false);
            value.Save();
            // Cleared so the next read of TagValue loads again for the active profile.
            _TagValue = null;
        }

        public object DefaultValue
        {
            // The default is stored as text and parsed to Type on each read.
            get { CheckAttributes("DefaultValue"); return GetOverTypedValue(_Attributes.DefaultValue); }
        }

        /// <summary>
        /// The active profile's value, else the default.
        /// </summary>
        public object Value
        {
            get { return TagValue != null ? TagValue.Value : DefaultValue; }
        }

        /// <summary>
        /// The stored value of the active profile, or null.
        /// </summary>
        public TagPropertiesValues TagValue
        {
            get
            {
                // The cache holds one profile's value and is reloaded when the active profile
                // changes. A value made by CreateTagPropertiesValue is returned before it is
                // saved, since it is cached for its profile.
                int profile = _BusinessCore.ActiveProfile.PrimaryKey;
                if (_TagValue == null || _TagValue.IDProfile != profile)
                {
                    TagPropertiesValues value = new TagPropertiesValues(_BusinessCore, IDTagProperties, profile);
                    // Nothing is cached when no value is stored, so each read queries again until
                    // one exists.
                    if (value.ObjectNotSaved)
                        return null;
                    _TagValue = value;
                }
                return _TagValue;
            }
        }

        /// <summary>
        /// A new value of the active profile; it is stored with the property.
        /// </summary>
        public TagPropertiesValues CreateTagPropertiesValue()
        {
            // Replaces the cached value even when one is stored for the profile; the new one is
            // saved with the property.
            _TagValue = new TagPropertiesValues(_BusinessCore, IDTagProperties, _BusinessCore.ActiveProfile.PrimaryKey);
            _TagValue.TagProperties = this;
            return _TagValue;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // A changed value marks the property UPDATED so saving reaches it.
            return WriteSinglePropertyToSaveInfos(_TagValue, "TagValue") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            base.SaveAttrs(CheckVersion);
            // The value is saved after the property's row.
            if (_TagValue != null)
                _TagValue.Save(CheckVersion);
        }

        /// <summary>
        /// The .NET type name of the values.
        /// </summary>
        public string strType
        {
            // Backed by the Type field; this name is kept because Type is the resolved
            // System.Type.
            get { CheckAttributes("Type"); return _Attributes.Type; }
            set { _Attributes.Type = SetAttrribute(_Attributes.Type, value); }
        }

        /// <summary>
        /// A stored value text read as the property's type.
        /// </summary>
        public object GetOverTypedValue(string Value)
        {
            // Enum.Parse reads member names or numbers, is case-sensitive, and throws on unknown
            // text. Other types go through XmlFormatter.
            return Type.IsEnum ? Enum.Parse(Type, Value) : XmlFormatter.Parse(Value, Type);
        }
    }

    public class UserTextAttributes : ISObjectBaseAttributes
    {
        public int IDUserText = int.MinValue;
        public string UserTextIdentifier = string.Empty;
        public string DefaultTextCS = string.Empty;
        public string DefaultTextEN = string.Empty;
        public string DefaultTextSK = string.Empty;
        public string DefaultTextDE = string.Empty;

        public override int GetPrimaryKey() { return IDUserText; }
        public override void SetPrimaryKey(int Value) { IDUserText = Value; }
    }

    /// <summary>
    /// A text the user can change, known by its identifier.
    /// </summary>
    public class UserText : ISObjectBase
    {
        private UserTextAttributes _Attributes = new UserTextAttributes();
        private UserLanguageTextCollection _Texts;

        public UserText(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(UserText)).ISObjectType, inBusinessCore) { }

        public UserText(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// The stored text of this identifier, or a new one.
        /// </summary>
        public UserText(BusinessCore inBusinessCore, string UserTextIdentifier)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(UserText)).ISObjectType, inBusinessCore)
        {
            // When no text has this identifier, the object stays unsaved (ObjectNotSaved), which
            // GetUserText relies on.
            LoadByForeignKeys(new string[] { "UserTextIdentifier" }, new object[] { UserTextIdentifier });
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDUserText { get { return _Attributes.IDUserText; } }

        public string UserTextIdentifier
        {
            set { _Attributes.UserTextIdentifier = SetAttrribute(_Attributes.UserTextIdentifier, value); }
        }

        public string DefaultTextCS
        {
            get { CheckAttributes("DefaultTextCS"); return _Attributes.DefaultTextCS; }
            set { _Attributes.DefaultTextCS = SetAttrribute(_Attributes.DefaultTextCS, value); }
        }

        public string DefaultTextEN
        {
            get { CheckAttributes("DefaultTextEN"); return _Attributes.DefaultTextEN; }
            set { _Attributes.DefaultTextEN = SetAttrribute(_Attributes.DefaultTextEN, value); }
        }

        public string DefaultTextSK
        {
            get { CheckAttributes("DefaultTextSK"); return _Attributes.DefaultTextSK; }
            set { _Attributes.DefaultTextSK = SetAttrribute(_Attributes.DefaultTextSK, value); }
        }

        public string DefaultTextDE
        {
            get { CheckAttributes("DefaultTextDE"); return _Attributes.DefaultTextDE; }
            set { _Attributes.DefaultTextDE = SetAttrribute(_Attributes.DefaultTextDE, value); }
        }

        /// <summary>
        /// The built-in text in the language (CS, EN, SK, DE); empty in the others.
        /// </summary>
        public string GetDefaultText(Language Language)
        {
            // The comparison is case-sensitive: "cs" gives an empty text.
            switch (Language.UniqueID)
            {
                case "CS": return DefaultTextCS;
                case "EN": return DefaultTextEN;
                case "SK": return DefaultTextSK;
                case "DE": return DefaultTextDE;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The text of the profile in the language, a new one when there is none yet; it is saved with
        /// the user text.
        /// </summary>
        public UserLanguageText AddLanguageText(Language Language, Profile Profile)
        {
            // At most one text per profile and language, because an existing one is reused. Both
            // must be non-null, as their keys are read for a new text.
            UserLanguageText text = AllUserLanguageTexts.GetByProfileAndLang(Profile, Language);
            if (text == null)
                AllUserLanguageTexts.Add(text = new UserLanguageText(_BusinessCore, Profile.IDProfile, Language.IDLanguage));
            return text;
        }

        public UserLanguageTextCollection AllUserLanguageTexts
        {
            get { return _Texts ?? (_Texts = new UserLanguageTextCollection(_BusinessCore, "UserLanguageTexts", this)); }
        }

        /// <summary>
        /// The text of the active profile in the active language: the user's text when set, else the
        /// built-in one. Setting it sets the user's text, stored with the user text.
        /// </summary>
        public string TextValue
        {
            get
            {
                // The active profile must be a Profile, or the cast throws.
                UserLanguageText text = AllUserLanguageTexts.GetByProfileAndLang((Profile)_BusinessCore.ActiveProfile, _BusinessCore.ActiveLanguage);
                // Without UseUserText the built-in text is shown even when Text is set.
                return text != null && text.UseUserText ? text.Text : GetDefaultText(_BusinessCore.ActiveLanguage);
            }
            set
            {
                UserLanguageText text = AddLanguageText(_BusinessCore.ActiveLanguage, (Profile)_BusinessCore.ActiveProfile);
                text.Text = value;
                // Makes the text just set take effect in the getter.
                text.UseUserText = true;
            }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return WriteCollectionToSaveInfos(_Texts, "AllUserLanguageTexts") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            base.SaveAttrs(CheckVersion);
            if (_Texts != null)
                _Texts.SaveCollection(CheckVersion);
        }
    }

    public class TextGroupAttributes : ISObjectBaseAttributes
    {
        public int IDTextGroup = int.MinValue;

        public override int GetPrimaryKey() { return IDTextGroup; }
        public override void SetPrimaryKey(int Value) { IDTextGroup = Value; }
    }

    public class TextGroup : ISObjectBase
    {
        private TextGroupAttributes _Attributes = new TextGroupAttributes();
        private UserTextInTextGroupCollection _Texts;

        /// <summary>
        /// The group of this external ID in the nest; a missing one throws when InvokeErrorOnMissing.
        /// </summary>
        public TextGroup(BusinessCore inBusinessCore, string inExternalID, int NestID, bool InvokeErrorOnMissing)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(TextGroup)).ISObjectType, inBusinessCore, inExternalID, NestID, InvokeErrorOnMissing) { }

        public TextGroup(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(TextGroup)).ISObjectType, inBusinessCore) { }

        public TextGroup(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDTextGroup { get { return _Attributes.IDTextGroup; } }

        /// <summary>
        /// Puts the (saved) user text into the group; stored when the group is saved.
        /// </summary>
        public void Add(UserText Text)
        {
            // Created only on the first Add, so it holds just the links added through this object,
            // and saving skips it when none were added.
            if (_Texts == null)
                _Texts = new UserTextInTextGroupCollection(_BusinessCore, "UserTextsInTextGroup", this);
            UserTextInTextGroup link = new UserTextInTextGroup(_BusinessCore);
            link.UserText = Text;
            _Texts.Add(link);
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return WriteCollectionToSaveInfos(_Texts, "Texts") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            base.SaveAttrs(CheckVersion);
            if (_Texts != null)
                _Texts.SaveCollection(CheckVersion);
        }
    }

    public class UserTextInTextGroupCollection : BasicCollection
    {
        public UserTextInTextGroupCollection(BusinessCore inpBussinessCore, string inpName, TextGroup Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new UserTextInTextGroup this[int index] { get { return (UserTextInTextGroup)GetObject(index); } }
    }

    public class SelectConditionAttributes : BaseAttributes
    {
        public int SelectConditionID = int.MinValue;
        public string PossibleValues = string.Empty;
        public int SearchOperator = int.MinValue;
        public string Constraint = string.Empty;
        public bool IsDynamicCondition = false;
        public int IDSelectConditionNode = int.MinValue;

        public override int GetPrimaryKey() { return SelectConditionID; }
        public override void SetPrimaryKey(int Value) { SelectConditionID = Value; }
    }

    public class SelectConditionNodeAttributes : BaseAttributes
    {
        public int IDSelectConditionNode = int.MinValue;
        public short Operator = 0;
        public int IDSelectConditionNodeParent = int.MinValue;

        public override int GetPrimaryKey() { return IDSelectConditionNode; }
        public override void SetPrimaryKey(int Value) { IDSelectConditionNode = Value; }
    }

    public class SelectConditionCollection : BasicCollection
    {
        public SelectConditionCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new SelectCondition this[int index] { get { return (SelectCondition)GetObject(index); } }
    }

    /// <summary>
    /// A filter of layout pages: a tree of select condition nodes.
    /// </summary>
    public class Filter : BaseBusinessObject
    {
        private FilterAttributes _Attributes = new FilterAttributes();

        public Filter(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }
    }

    public class FilterAttributes : BaseAttributes
    {
        public int IDFilter = int.MinValue;

        public override int GetPrimaryKey() { return IDFilter; }
        public override void SetPrimaryKey(int Value) { IDFilter = Value; }
    }
}
