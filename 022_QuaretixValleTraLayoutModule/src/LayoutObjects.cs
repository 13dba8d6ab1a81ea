using System;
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

        public TemplateSet(BusinessCore inBusinessCore, string inExternalID, int NestID, bool InvokeErrorOnMissing)
            : base((int)ValleTraObjectTypes.TemplateSet, inBusinessCore, inExternalID, NestID, InvokeErrorOnMissing) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        [ExchangeAttrs(true)]
        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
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

        public override int GetPrimaryKey() { return IDSkin; }
        public override void SetPrimaryKey(int Value) { IDSkin = Value; }
    }

    public class Skin : ISObjectBase
    {
        private SkinAttributes _Attributes = new SkinAttributes();

        public Skin(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }
    }

    public class ProfileAttributes : ISObjectBaseAttributes
    {
        public int IDProfile = int.MinValue;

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
                if (_ProfileLanguages == null)
                    _ProfileLanguages = new ProfileLanguageCollection(_BusinessCore, "ProfileLanguages", this);
                return _ProfileLanguages;
            }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return WriteCollectionToSaveInfos(_ProfileLanguages, "ProfileLanguages") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            base.SaveAttrs(CheckVersion);
            if (_ProfileLanguages != null)
                _ProfileLanguages.SaveCollection(CheckVersion);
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
        }

        public object DefaultValue
        {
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
                int profile = _BusinessCore.ActiveProfile.PrimaryKey;
                if (_TagValue == null || _TagValue.IDProfile != profile)
                {
                    TagPropertiesValues value = new TagPropertiesValues(_BusinessCore, IDTagProperties, profile);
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
            _TagValue = new TagPropertiesValues(_BusinessCore, IDTagProperties, _BusinessCore.ActiveProfile.PrimaryKey);
            _TagValue.TagProperties = this;
            return _TagValue;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return WriteSinglePropertyToSaveInfos(_TagValue, "TagValue") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            base.SaveAttrs(CheckVersion);
            if (_TagValue != null)
                _TagValue.Save(CheckVersion);
        }

        /// <summary>
        /// The .NET type name of the values.
        /// </summary>
        public string strType
        {
            get { CheckAttributes("Type"); return _Attributes.Type; }
            set { _Attributes.Type = SetAttrribute(_Attributes.Type, value); }
        }

        /// <summary>
        /// A stored value text read as the property's type.
        /// </summary>
        public object GetOverTypedValue(string Value)
        {
            return XmlFormatter.Parse(Value, Type.GetType(strType, true, true));
        }
    }

    public class UserTextAttributes : ISObjectBaseAttributes
    {
        public int IDUserText = int.MinValue;
        public string UserTextIdentifier = string.Empty;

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

        public UserText(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// The stored text of this identifier, or a new one.
        /// </summary>
        public UserText(BusinessCore inBusinessCore, string UserTextIdentifier)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(UserText)).ISObjectType, inBusinessCore)
        {
            LoadByForeignKeys(new string[] { "UserTextIdentifier" }, new object[] { UserTextIdentifier });
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDUserText { get { return _Attributes.IDUserText; } }

        public UserLanguageTextCollection AllUserLanguageTexts
        {
            get { return _Texts ?? (_Texts = new UserLanguageTextCollection(_BusinessCore, "UserLanguageTexts", this)); }
        }

        /// <summary>
        /// Sets the text of the active profile in the active language (used instead of the default
        /// text); it is stored with the user text.
        /// </summary>
        public string TextValue
        {
            set
            {
                Profile profile = (Profile)_BusinessCore.ActiveProfile;
                UserLanguageText text = AllUserLanguageTexts.GetByProfileAndLang(profile, _BusinessCore.ActiveLanguage);
                if (text == null)
                    AllUserLanguageTexts.Add(text = new UserLanguageText(_BusinessCore, profile.IDProfile, _BusinessCore.ActiveLanguage.IDLanguage));
                text.Text = value;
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

        public TextGroup(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(TextGroup)).ISObjectType, inBusinessCore) { }

        public TextGroup(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDTextGroup { get { return _Attributes.IDTextGroup; } }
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
