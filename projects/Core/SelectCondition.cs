/*
 * Declares business objects and collections for the layout module on top of BaseBusinessObject and
 * BasicCollection. Each object keeps its column values in a private attributes instance and hands
 * it to the base class through the Attributes override. Property getters call CheckAttributes with
 * the attribute name before reading a field, and setters pass the old and new value through
 * SetAttrribute. A related object is kept in a private cache field and fetched with
 * GetPropertyValue using its foreign-key ID. Assigning a related object passes that ID field by
 * ref to SetProperty, with Int32.MinValue standing for null. The collections add typed indexers
 * and lookups over BasicCollection items.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Modules;
using System.Web;
using System.Reflection;

namespace Quaretix.ValleTra.LayoutModule
{
    /// <summary>
    /// Holds one condition: a constraint string, a possible-values string, an integer search
    /// operator, a dynamic flag and a link to its SelectConditionNode.
    /// </summary>
    public class SelectCondition : BaseBusinessObject
    {
        public SelectCondition(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// Has no BusinessCore argument, so the base class gets its parameterless constructor; the
        /// three values are assigned through the property setters and therefore go through
        /// SetAttrribute.
        /// </summary>
        public SelectCondition(string strConstraint, string strPossibleValues, int intSearchOperator)
        {
            this.Constraint = strConstraint;
            this.PossibleValues = strPossibleValues;
            this.SearchOperator = intSearchOperator;
        }

        public SelectCondition(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public SelectCondition(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        /// <summary>
        /// Gives the base class this instance's attribute store, so base logic and these properties
        /// work on the same fields.
        /// </summary>
        protected override BaseAttributes Attributes { get { return this._Attributes; } }

        private SelectConditionAttributes _Attributes = new SelectConditionAttributes();

        /// <summary>
        /// Has no setter, so the ID cannot be changed through this class.
        /// </summary>
        public int SelectConditionID { get { this.CheckAttributes("SelectConditionID"); return this._Attributes.SelectConditionID; } }

        public string PossibleValues
        {
            get { this.CheckAttributes("PossibleValues"); return this._Attributes.PossibleValues; }
            set { this._Attributes.PossibleValues = this.SetAttrribute(this._Attributes.PossibleValues, value); }
        }

        public int SearchOperator
        {
            get { this.CheckAttributes("SearchOperator"); return this._Attributes.SearchOperator; }
            set { this._Attributes.SearchOperator = this.SetAttrribute(this._Attributes.SearchOperator, value); }
        }

        public string Constraint
        {
            get { this.CheckAttributes("Constraint"); return this._Attributes.Constraint; }
            set { this._Attributes.Constraint = this.SetAttrribute(this._Attributes.Constraint, value); }
        }

        public bool IsDynamicCondition
        {
            get { this.CheckAttributes("IsDynamicCondition"); return this._Attributes.IsDynamicCondition; }
            set { this._Attributes.IsDynamicCondition = this.SetAttrribute(this._Attributes.IsDynamicCondition, value); }
        }

        public int IDSelectConditionNode
        {
            get { this.CheckAttributes("IDSelectConditionNode"); return this._Attributes.IDSelectConditionNode; }
            set { this._Attributes.IDSelectConditionNode = this.SetAttrribute(this._Attributes.IDSelectConditionNode, value); }
        }

        SelectConditionNode _SelectConditionNode;
        public SelectConditionNode SelectConditionNode
        {
            get
            {
                // The result is written back into _SelectConditionNode, which is passed in again
                // on the next read; the UserText, TextGroup and Profile getters below return the
                // value without storing it.
                return this._SelectConditionNode = (SelectConditionNode)GetPropertyValue(
                    "SelectConditionNode", _SelectConditionNode, IDSelectConditionNode);
            }
            set
            {
                // IDSelectConditionNode is passed by ref along with the new key, so the foreign
                // key and the cached node change together; assigning null passes Int32.MinValue as
                // the key.
                _SelectConditionNode = (SelectConditionNode)SetProperty(
                    _SelectConditionNode, value, ref _Attributes.IDSelectConditionNode,
                    value != null ? value.IDSelectConditionNode : Int32.MinValue
                );
            }
        }
    }

    // kolekce dotazovacich podminek pro schema
    public class SchemaCollection : BasicCollection
    {
        public SchemaCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }
        public SchemaCollection(BusinessCore inpBussinessCore, string inpName, Skin Owner) : base(inpBussinessCore, inpName, Owner) { }
        /// <summary>
        /// Hides the base indexer and casts the GetObject result to Schema; an item of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public new Schema this[int index] { get { return (Schema)GetObject(index); } }
        /// <summary>
        /// Being protected, this TemplateSet-owner constructor can only be reached through a
        /// subclass such as SchemaForTemplateSetCollection.
        /// </summary>
        protected SchemaCollection(BusinessCore inpBussinessCore, string inpName, TemplateSet Owner) : base(inpBussinessCore, inpName, Owner) { }
    }

    // schema for szablon_set
    public class SchemaForTemplateSetCollection : SchemaCollection
    {
        public SchemaForTemplateSetCollection(BusinessCore inpBussinessCore, string inpName, TemplateSet Owner) : base(inpBussinessCore, inpName, Owner) { }
    }

    // kolekce spolecnych indetifikacnich podminek pro stranky vytvorene ze sablon
    public class PageIdentifierCollection : BasicCollection
    {
        public PageIdentifierCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }
        /// <summary>
        /// Protected like the Schema one; PageIdentifierForTemplateCollection is the public way to
        /// build a collection owned by a Template.
        /// </summary>
        protected PageIdentifierCollection(BusinessCore inpBussinessCore, string inpName, Template Owner) : base(inpBussinessCore, inpName, Owner) { }
    }

    // PageIdentifier for Template
    public class PageIdentifierForTemplateCollection : PageIdentifierCollection
    {
        public PageIdentifierForTemplateCollection(BusinessCore inpBussinessCore, string inpName, Template Owner) : base(inpBussinessCore, inpName, Owner) { }
    }


    /// <summary>
    /// Link row between a UserText and a TextGroup. Every ID defaults to int.MinValue, the marker
    /// for an unset key used throughout this file.
    /// </summary>
    public class UserTextInTextGroupAttributes : BaseAttributes
    {
        public int IDUserTextInTextGroup = int.MinValue;
        public int IDUserText = int.MinValue;
        public int IDTextGroup = int.MinValue;
        /// <summary>
        /// Lets the base class read and write the key without knowing which field holds it; here
        /// that field is IDUserTextInTextGroup.
        /// </summary>
        public override int GetPrimaryKey() { return this.IDUserTextInTextGroup; }
        public override void SetPrimaryKey(int Value)  { this.IDUserTextInTextGroup = Value; }
    }

    public class UserTextInTextGroup : BaseBusinessObject
    {
        public UserTextInTextGroup(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }
        public UserTextInTextGroup(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }
        public UserTextInTextGroup(BusinessCore inBusinessCore) : base(inBusinessCore) { }
        public UserTextInTextGroup(BusinessCore inBusinessCore, PropertyInfo[] propertyInfos, BaseBusinessObject[] KeyObjects) : base(inBusinessCore, propertyInfos, KeyObjects) { }
        public UserTextInTextGroup(BusinessCore inBusinessCore, PropertyInfo[] propertyInfos, object[] KeyObjects) : base(inBusinessCore, propertyInfos, KeyObjects) { }

        protected override BaseAttributes Attributes { get { return this._Attributes; } }

        private UserTextInTextGroupAttributes _Attributes = new UserTextInTextGroupAttributes();
        /// <summary>
        /// IDUserText and IDTextGroup have no setters; they change only when the UserText or
        /// TextGroup object is assigned, because those setters pass the ID field by ref to
        /// SetProperty.
        /// </summary>
        public int IDUserText { get { this.CheckAttributes("IDUserText"); return this._Attributes.IDUserText; } }
        public int IDTextGroup { get { this.CheckAttributes("IDTextGroup"); return this._Attributes.IDTextGroup; } }
        public int IDUserTextInTextGroup { get { this.CheckAttributes("IDUserTextInTextGroup"); return this._Attributes.IDUserTextInTextGroup; } set { this._Attributes.IDUserTextInTextGroup = this.SetAttrribute(this._Attributes.IDUserTextInTextGroup, value); } }
        UserText _UserText;
        public UserText UserText
        {
            // The fetched object is not stored in _UserText, so the cache field only changes
            // through the setter.
            get { return (UserText)this.GetPropertyValue("UserText", this._UserText, this.IDUserText); }
            set { _UserText = (UserText)this.SetProperty(this._UserText, value, ref _Attributes.IDUserText, value != null ? value.IDUserText : Int32.MinValue); }
        }

        TextGroup _TextGroup;
        public TextGroup TextGroup
        {
            get { return (TextGroup)this.GetPropertyValue("TextGroup", this._TextGroup, this.IDTextGroup); }
            set { _TextGroup = (TextGroup)this.SetProperty(this._TextGroup, value, ref _Attributes.IDTextGroup, value != null ? value.IDTextGroup : Int32.MinValue); }
        }
    }

    /// <summary>
    /// Stores one tag property's value for one profile. Value is always kept as a string and starts
    /// empty.
    /// </summary>
    public class TagPropertiesValuesAttributes : BaseAttributes
    {
        public int IDTagPropertiesValues = int.MinValue;
        public int IDTagProperties = int.MinValue;
        public int IDProfile = int.MinValue;
        public string Value = string.Empty;
        public override int GetPrimaryKey() { return IDTagPropertiesValues; }
        public override void SetPrimaryKey(int Value) { this.IDTagPropertiesValues = Value; }
    }

    public class TagPropertiesValues : BaseBusinessObject
    {
        public TagPropertiesValues(BusinessCore inBusinessCore, int PrimaryKey)
            : base(inBusinessCore, PrimaryKey)
        { }
        public TagPropertiesValues(BusinessCore inBusinessCore)
            : base(inBusinessCore)
        { }
        /// <summary>
        /// Looks the row up by the pair of foreign keys rather than by primary key; the name and
        /// value arrays match by position. For example (core, 5, 2) searches for IDTagProperties 5
        /// together with IDProfile 2.
        /// </summary>
        public TagPropertiesValues(BusinessCore inBusinessCore, int IDTagProperties, int IDProfile)
            : base(inBusinessCore)
        { this.LoadByForeignKeys(new string[] { "IDTagProperties", "IDProfile" }, new object[] { IDTagProperties, IDProfile }); }
        public TagPropertiesValues(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }
        public TagPropertiesValues(BusinessCore inBusinessCore, PropertyInfo[] propertyInfos, BaseBusinessObject[] KeyObjects) : base(inBusinessCore, propertyInfos, KeyObjects) { }
        public TagPropertiesValues(BusinessCore inBusinessCore, PropertyInfo[] propertyInfos, object[] KeyObjects) : base(inBusinessCore, propertyInfos, KeyObjects) { }

        protected override BaseAttributes Attributes { get { return this._Attributes; } }

        private TagPropertiesValuesAttributes _Attributes = new TagPropertiesValuesAttributes();
        public int IDTagPropertiesValues { get { this.CheckAttributes("IDTagPropertiesValues"); return this._Attributes.IDTagPropertiesValues; } }
        public int IDTagProperties
        {
            get { this.CheckAttributes("IDTagProperties"); return this._Attributes.IDTagProperties; }
            set { this._Attributes.IDTagProperties = this.SetAttrribute(this._Attributes.IDTagProperties, value); }
        }
        public int IDProfile
        {
            get { this.CheckAttributes("IDProfile"); return this._Attributes.IDProfile; }
            set { this._Attributes.IDProfile = this.SetAttrribute(this._Attributes.IDProfile, value); }
        }
        /// <summary>
        /// Parameter value
        /// </summary>
        public string strValue 
        {
            // Reads the raw stored string; both strValue and Value check the attribute named
            // "Value" and share the same field.
            get { this.CheckAttributes("Value"); return this._Attributes.Value; }
            set { this._Attributes.Value = this.SetAttrribute(this._Attributes.Value, value); }
        }

        public object Value
        {
            // Turns the stored string back into a typed value through
            // TagProperties.GetOverTypedValue, so each read also resolves the TagProperties object
            // through its getter.
            get { this.CheckAttributes("Value"); return this.TagProperties.GetOverTypedValue(this._Attributes.Value); }
            set { 
                // The value is saved through ToString, so setting the integer 12 stores "12" and a
                // later read converts it back through the tag property.
                string val = value.ToString();
                this._Attributes.Value = this.SetAttrribute(this._Attributes.Value, val); }
        }


        TagProperties _TagProperties;
        public TagProperties TagProperties
        {
            get { return (TagProperties)this.GetPropertyValue("TagProperties", this._TagProperties, this.IDTagProperties); }
            // Assigning null passes Int32.MinValue, leaving IDTagProperties unset.
            set { _TagProperties = (TagProperties)this.SetProperty(this._TagProperties, value, ref _Attributes.IDTagProperties, value != null ? value.IDTagProperties : Int32.MinValue); }
        }

        Profile _Profile;
        public Profile Profile
        {
            get { return (Profile)this.GetPropertyValue("Profile", this._Profile, this.IDProfile); }
            set { _Profile = (Profile)this.SetProperty(this._Profile, value, ref _Attributes.IDProfile, value != null ? value.IDProfile : Int32.MinValue); }
        }
    }

    #region SelectConditionNodeCollection

    public class SelectConditionNodeCollection : BasicCollection
    {
        public SelectConditionNodeCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }
        /// <summary>
        /// Protected constructor whose owner is a parent SelectConditionNode;
        /// SelectConditionNodeForParentCollection exposes it for the child nodes of one parent.
        /// </summary>
        protected SelectConditionNodeCollection(BusinessCore inpBussinessCore, string inpName, SelectConditionNode Owner) : base(inpBussinessCore, inpName, Owner) { }
    }

    // SelectConditionNode for parent SelectConditionNode
    public class SelectConditionNodeForParentCollection : SelectConditionNodeCollection
    {
        public SelectConditionNodeForParentCollection(BusinessCore inpBussinessCore, string inpName, SelectConditionNode Owner) : base(inpBussinessCore, inpName, Owner) { }
    }

    #endregion

    ///discrete languages collectimg
    public class LayLanguageCollection : BasicCollection
    {
        /// <summary>
        /// Uses the parameterless base constructor, so no BusinessCore or collection name is given.
        /// </summary>
        public LayLanguageCollection() : base() { }

    }

    /// <summary>
    /// Holds one configuration value with a slot per kind (string, number, date, and a logical flag
    /// stored as short) plus ValueType. These fields have no initializers, so ints start at 0
    /// rather than int.MinValue.
    /// </summary>
    public class ConfigParamValueAttributes : BaseAttributes
    {
        public int ValueType;
        public string StringValue;
        public double NumberValue;
        public DateTime DateValue;
        public short LogicalValue;

        public int IDProfile;
        public int IDConfigParam;

        /// <summary>
        /// The key reported to the base class is IDProfile, so SetPrimaryKey overwrites the profile
        /// ID.
        /// </summary>
        public override int GetPrimaryKey() { return IDProfile; }
        public override void SetPrimaryKey(int Value) { IDProfile = Value; }
    }
    public class ConfigParamValue : BaseBusinessObject
    {
        public ConfigParamValue(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) 
        {
        }

        public ConfigParamValue(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public ConfigParamValue(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        /// <summary>
        /// Unlike the other classes here, no overload takes an object[] of key values.
        /// </summary>
        public ConfigParamValue(BusinessCore inBusinessCore, PropertyInfo[] propertyInfos, BaseBusinessObject[] KeyObjects) : base(inBusinessCore, propertyInfos, KeyObjects) { }

        protected override BaseAttributes Attributes { get { return this._Attributes; } }

        private ConfigParamValueAttributes _Attributes = new ConfigParamValueAttributes();

        public int ValueType
        {
            get { this.CheckAttributes("ValueType"); return this._Attributes.ValueType; }
            set { this._Attributes.ValueType = this.SetAttrribute(this._Attributes.ValueType, value); }
        }

        public string StringValue
        {
            get { this.CheckAttributes("StringValue"); return this._Attributes.StringValue; }
            set { this._Attributes.StringValue = this.SetAttrribute(this._Attributes.StringValue, value); }
        }

        public double NumberValue
        {
            get { this.CheckAttributes("NumberValue"); return this._Attributes.NumberValue; }
            set { this._Attributes.NumberValue = this.SetAttrribute(this._Attributes.NumberValue, value); }
        }

        public DateTime DateValue
        {
            get { this.CheckAttributes("DateValue"); return this._Attributes.DateValue; }
            set { this._Attributes.DateValue = this.SetAttrribute(this._Attributes.DateValue, value); }
        }

        public short LogicalValue
        {
            get { this.CheckAttributes("LogicalValue"); return this._Attributes.LogicalValue; }
            set { this._Attributes.LogicalValue = this.SetAttrribute(this._Attributes.LogicalValue, value); }
        }

        /// <summary>
        /// IDProfile and IDConfigParam are read-only in public; the Profile and ConfigParam
        /// properties below are private, so these keys can only change from inside this class.
        /// </summary>
        public int IDProfile
        {
            get { this.CheckAttributes("IDProfile"); return this._Attributes.IDProfile; }
        }
        public int IDConfigParam
        {
            get { this.CheckAttributes("IDConfigParam"); return this._Attributes.IDConfigParam; }
        }

        private Profile _Profile;
        private Profile Profile
        {
            get { return (Profile)this.GetPropertyValue("Profile", this._Profile, this.IDProfile); }
            set { _Profile = (Profile)this.SetProperty(this._Profile, value, ref _Attributes.IDProfile, value != null ? value.IDProfile : Int32.MinValue); }
        }

        private ConfigParam _ConfigParam;
        private ConfigParam ConfigParam
        {
            // Resolves the ConfigParam from IDConfigParam on each read without storing it in
            // _ConfigParam.
            get { return (ConfigParam)this.GetPropertyValue("ConfigParam", this._ConfigParam, this.IDConfigParam); }
            set { _ConfigParam = (ConfigParam)this.SetProperty(this._ConfigParam, value, ref _Attributes.IDConfigParam, value != null ? value.IDConfigParam : Int32.MinValue); }
        }

    }//end of ConfigParamValue

    #region ProfileLanguageCollection
    /// <summary>
    /// profile languages
    /// </summary>
    public class ProfileLanguageCollection : BasicCollection
    {
        public ProfileLanguageCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }
        public ProfileLanguageCollection(BusinessCore inpBussinessCore, string inpName, Profile Owner) : base(inpBussinessCore, inpName, Owner) { }

        /// <summary>
        /// Item indexer
        /// </summary>
        new public ProfileLanguage this[int index] { get { return (ProfileLanguage)this.GetObject(index); } }

        /// <summary>
        /// Default language on this profile
        /// </summary>
        public ProfileLanguage FindDefaultInProfile()
        {
            // Returns the first item whose IsDefault is true, so when several are flagged the
            // lowest index wins; an empty collection or none flagged gives null.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].IsDefault) return this[i];
            }
            return null;
        }

        /// <summary>
        /// Find a language
        /// </summary>
        /// <returns>profile language</returns>
        public ProfileLanguage FindBylanguage(int idlang)
        {
            for(int i = 0; i < this.Count; i++)
            {
                // An IDLanguage of Int32.MinValue means the key is unset, so the code falls back
                // to the loaded Language object's ID. For example, an item with IDLanguage unset
                // but Language.IDLanguage 3 matches idlang 3.
                if (this[i].IDLanguage != Int32.MinValue)
                {
                    if (this[i].IDLanguage == idlang)
                        return this[i];
                }
                else
                {
                    if (this[i].Language.IDLanguage == idlang)
                        return this[i];
                }
            }
            // Reached when no item matches, including on an empty collection.
            return null;
        }


        /// <summary>
        /// Removes a language
        /// </summary>
        /// <param name="profileLang"></param>
        public void Remove(ProfileLanguage profileLang)
        {
            // A null argument is ignored and nothing is removed.
            if (profileLang != null)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    // Matching is by RowID rather than by reference, so a different instance that
                    // represents the same row is still found.
                    if (profileLang.RowID == this[i].RowID)
                    {
                        // Calls the index overload to remove position i; break stops after the
                        // first match, so no later index is read after the items have shifted.
                        this.Remove(i);
                        break;
                    }
                }
            }//if 
        }//Remove 

    }//end of ProfileLanguageCollection

    #endregion


}//end of namespace
