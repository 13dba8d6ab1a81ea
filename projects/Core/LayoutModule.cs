using System;
using System.Data;
using System.Data.SqlClient;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Misc.Cache;
using Quaretix.ValleTra.Misc.Logging;

namespace Quaretix.ValleTra.LayoutModule
{
    /// <summary>
    /// The layout data of the shop: its profiles and the tag groups whose tags hold per-profile
    /// property values.
    /// </summary>
    public class LayoutModule
    {
        private BusinessCore _BusinessCore;

        public LayoutModule(DBEngine DBEngine, LogObject LogObject, CacheManager Cache, BusinessCore BusinessCore)
        {
            _BusinessCore = BusinessCore;
        }

        public ProfileCollection GetProfiles()
        {
            // Each call builds a new collection; the module caches nothing.
            return new ProfileCollection(_BusinessCore, "Profiles");
        }

        public TagGroupsCollection GetTagGroups()
        {
            return new TagGroupsCollection(_BusinessCore, "TagGroups");
        }

        /// <summary>
        /// The tag group of the name, or null.
        /// </summary>
        public TagGroups GetTagGroups(string Name)
        {
            // Reads all groups on each call. The first group whose name matches exactly (ordinal,
            // case-sensitive) wins.
            return GetTagGroups().FindTagGroup(Name);
        }

        public TagGroups CreateTagGroup()
        {
            return new TagGroups(_BusinessCore);
        }

        /// <summary>
        /// The user text of the identifier, or null.
        /// </summary>
        public UserText GetUserText(string Identifier)
        {
            UserText text = new UserText(_BusinessCore, Identifier);
            // The identifier constructor leaves the object unsaved when no stored text has that
            // identifier.
            return text.ObjectNotSaved ? null : text;
        }

        public UserText CreateUserText()
        {
            return new UserText(_BusinessCore);
        }

        public SkinCollection GetAllSkins()
        {
            return new SkinCollection(_BusinessCore, "Skins");
        }

        public TemplateSetCollection GetTemplateSets()
        {
            return new TemplateSetCollection(_BusinessCore, "TemplateSets");
        }

        public SchemaCollection GetSchemata()
        {
            return new SchemaCollection(_BusinessCore, "Schemata");
        }

        public SkinUsageCondition CreateSkinUsageCondition()
        {
            return new SkinUsageCondition(_BusinessCore);
        }

        /// <summary>
        /// The image identifiers; their selected images are those of the active skin's scheme.
        /// </summary>
        public ImageIdentifierCollection GetAllImageIdentifiers()
        {
            return new ImageIdentifierCollection(_BusinessCore, "ImageIdentifiers");
        }

        public Image GetImage(int IDImage)
        {
            return new Image(_BusinessCore, IDImage);
        }

        /// <summary>
        /// True when an image other than the given one (of any identifier and scheme) still shows
        /// the given image's file.
        /// </summary>
        public bool IsImageUsedByOtherIdentifier(Image Image, ImageIdentifier Identifier, Schema Schema, Language Language)
        {
            // Images showing the same file share strGuid. Counted are those with another ID that
            // are attached to an identifier and whose ISObject is not marked deleted; a NULL flag
            // counts as not deleted. COUNT(*) is never NULL, so the conversion always gets a
            // number.
            return Convert.ToInt32(_BusinessCore.DBEngineMod.ExecuteScalar(CommandType.Text,
                "SELECT COUNT(*) FROM [Lay_Image] [I] INNER JOIN [ISObject] [S] ON [S].[intIDISObject] = [I].[intIDISObject] "
                + "WHERE [I].[strGuid] = @guid AND [I].[intIDImage] <> @id AND [I].[intIDImageIdentifier] IS NOT NULL AND ISNULL([S].[bitIsDeleted], 0) = 0",
                new SqlParameter[] { new SqlParameter("@guid", Image.Guid), new SqlParameter("@id", Image.PrimaryKey) })) > 0;
        }

        /// <summary>
        /// The tag of the name in any group, or null.
        /// </summary>
        public Tag GetTag(string Name)
        {
            TagGroupsCollection groups = GetTagGroups();
            // Groups are searched in collection order. A tag name found in several groups gives
            // the first group's tag.
            for (int i = 0; i < groups.Count; i++)
            {
                Tag tag = groups[i].Tags.FindTag(Name);
                if (tag != null)
                    return tag;
            }
            return null;
        }
    }

    public class ProfileCollection : BasicCollection
    {
        public ProfileCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        /// <summary>
        /// Hides the base indexer with a typed one; an item of another type throws
        /// InvalidCastException.
        /// </summary>
        public new Profile this[int index] { get { return (Profile)GetObject(index); } }
    }

    public class TagGroupsAttributes : ISObjectBaseAttributes
    {
        public int IDTagGroups = int.MinValue;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public int Priority = 0;

        public override int GetPrimaryKey() { return IDTagGroups; }
        public override void SetPrimaryKey(int Value) { IDTagGroups = Value; }
    }

    /// <summary>
    /// A named group of tags; saving it saves its tags with their values.
    /// </summary>
    public class TagGroups : ISObjectBase
    {
        private TagGroupsAttributes _Attributes = new TagGroupsAttributes();
        private TagCollection _Tags;

        /// <summary>
        /// The ISObject type of a new group comes from the business config entry for TagGroups.
        /// </summary>
        public TagGroups(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(TagGroups)).ISObjectType, inBusinessCore) { }

        public TagGroups(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
        }

        public string Description
        {
            get { CheckAttributes("Description"); return _Attributes.Description; }
            set { _Attributes.Description = SetAttrribute(_Attributes.Description, value); }
        }

        public TagCollection Tags
        {
            // Created on first read only; until then, change tracking and saving skip the tags.
            get { return _Tags ?? (_Tags = new TagCollection(_BusinessCore, "Tags", this)); }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // Any change in the tags marks the group UPDATED even when its own fields are
            // unchanged, so saving the group reaches them.
            return WriteCollectionToSaveInfos(_Tags, "Tags") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The group's own row is saved before its tags.
            base.SaveAttrs(CheckVersion);
            if (_Tags != null)
                _Tags.SaveCollection(CheckVersion);
        }
    }

    public class TagGroupsCollection : PriorityCollection
    {
        public TagGroupsCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new TagGroups this[int index] { get { return (TagGroups)GetObject(index); } }

        /// <summary>
        /// First match by exact, case-sensitive name; null when none.
        /// </summary>
        public TagGroups FindTagGroup(string Name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == Name)
                    return this[i];
            return null;
        }
    }

    public class TagAttributes : BaseAttributes
    {
        public int IDTag = int.MinValue;
        public int IDTagGroups = int.MinValue;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public int Priority = 0;
        public int Using = 0;

        public override int GetPrimaryKey() { return IDTag; }
        public override void SetPrimaryKey(int Value) { IDTag = Value; }
    }

    /// <summary>
    /// A tag of the shop's templates with its properties, whose values are kept per profile.
    /// </summary>
    public class Tag : BaseBusinessObject
    {
        private TagAttributes _Attributes = new TagAttributes();
        private TagPropertiesCollection _TagProperties;
        private TagGroups _TagGroups;

        public Tag(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public Tag(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
        }

        public string Description
        {
            get { CheckAttributes("Description"); return _Attributes.Description; }
            set { _Attributes.Description = SetAttrribute(_Attributes.Description, value); }
        }

        public TagGroups TagGroups
        {
            // CheckAttributes loads the fields before IDTagGroups is read.
            get { CheckAttributes(); return _TagGroups = (TagGroups)GetPropertyValue("TagGroups", _TagGroups, _Attributes.IDTagGroups); }
            // A null group throws, as its key is read.
            set { _TagGroups = (TagGroups)SetProperty(_TagGroups, value, ref _Attributes.IDTagGroups, value.PrimaryKey); }
        }

        public TagPropertiesCollection TagProperties
        {
            get { return _TagProperties ?? (_TagProperties = new TagPropertiesCollection(_BusinessCore, "TagProperties", this)); }
        }

        /// <summary>
        /// The active profile's value of the property, else its default; null for an unknown property.
        /// </summary>
        public object GetTagValue(string Name)
        {
            // An unknown property gives null, not an error.
            TagProperties property = TagProperties.FindProperty(Name);
            return property == null ? null : property.Value;
        }

        /// <summary>
        /// Sets the active profile's value of the property; it is stored when the tag group is saved.
        /// </summary>
        public void SetTagValue(string Name, object Value)
        {
            // The property must exist, since an unknown name throws. The active profile's stored
            // value is changed when there is one; otherwise a new value is created.
            TagProperties property = TagProperties.FindProperty(Name);
            (property.TagValue ?? property.CreateTagPropertiesValue()).Value = Value;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // Changes in property values mark the tag UPDATED so saving reaches them.
            return WriteCollectionToSaveInfos(_TagProperties, "TagProperties") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The tag's own row is saved before its properties.
            base.SaveAttrs(CheckVersion);
            if (_TagProperties != null)
                _TagProperties.SaveCollection(CheckVersion);
        }
    }

    public class TagCollection : PriorityCollection
    {
        public TagCollection(BusinessCore inpBussinessCore, string inpName, TagGroups Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new Tag this[int index] { get { return (Tag)GetObject(index); } }

        public Tag FindTag(string Name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == Name)
                    return this[i];
            return null;
        }
    }

    public class TagPropertiesCollection : PriorityCollection
    {
        public TagPropertiesCollection(BusinessCore inpBussinessCore, string inpName, Tag Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new TagProperties this[int index] { get { return (TagProperties)GetObject(index); } }

        public TagProperties FindProperty(string Name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == Name)
                    return this[i];
            return null;
        }
    }

    public class UserLanguageTextAttributes : BaseAttributes
    {
        public int IDUserLanguageText = int.MinValue;
        public int IDUserText = int.MinValue;
        public int IDProfile = int.MinValue;
        public int IDLanguage = int.MinValue;
        public string Text = string.Empty;
        public bool UseUserText = false;

        public override int GetPrimaryKey() { return IDUserLanguageText; }
        public override void SetPrimaryKey(int Value) { IDUserLanguageText = Value; }
    }

    /// <summary>
    /// A user text in one language of one profile.
    /// </summary>
    public class UserLanguageText : BaseBusinessObject
    {
        private UserLanguageTextAttributes _Attributes = new UserLanguageTextAttributes();

        public UserLanguageText(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public UserLanguageText(BusinessCore inBusinessCore, int IDProfile, int IDLanguage)
            : base(inBusinessCore)
        {
            _Attributes.IDProfile = IDProfile;
            _Attributes.IDLanguage = IDLanguage;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDProfile
        {
            get { CheckAttributes("IDProfile"); return _Attributes.IDProfile; }
        }

        public int IDLanguage
        {
            get { CheckAttributes("IDLanguage"); return _Attributes.IDLanguage; }
        }

        public string Text
        {
            get { CheckAttributes("Text"); return _Attributes.Text; }
            set { _Attributes.Text = SetAttrribute(_Attributes.Text, value); }
        }

        public bool UseUserText
        {
            get { CheckAttributes("UseUserText"); return _Attributes.UseUserText; }
            set { _Attributes.UseUserText = SetAttrribute(_Attributes.UseUserText, value); }
        }

        /// <summary>
        /// The user text's built-in text in this text's language.
        /// </summary>
        public string DefaultText
        {
            // Loads the user text by its key on each read.
            get { CheckAttributes(); return new UserText(_BusinessCore, _Attributes.IDUserText).GetDefaultText(new Language(_BusinessCore, IDLanguage)); }
        }
    }

    public class UserLanguageTextCollection : BasicCollection
    {
        public UserLanguageTextCollection(BusinessCore inpBussinessCore, string inpName, UserText Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new UserLanguageText this[int index] { get { return (UserLanguageText)GetObject(index); } }

        /// <summary>
        /// The text of the profile in the language, or null.
        /// </summary>
        public UserLanguageText GetByProfileAndLang(Profile Profile, Language Language)
        {
            // A null profile or language ends the loop at once and gives null. Matching is by key,
            // so another object of the same profile also matches.
            for (int i = 0; Profile != null && Language != null && i < Count; i++)
                if (this[i].IDProfile == Profile.IDProfile && this[i].IDLanguage == Language.IDLanguage)
                    return this[i];
            return null;
        }
    }
}
