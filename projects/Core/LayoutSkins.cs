using System;
using System.Collections.Generic;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.DynSql;
using Quaretix.ValleTra.MicroCore;

namespace Quaretix.ValleTra.LayoutModule
{
    // The skins of the shop (a template set and a colour scheme each), the conditions under which a
    // profile uses a skin, the colour schemes with their CSS files per layout, and the images of the
    // schemes by identifier.

    /// <summary>
    /// A collection whose query offers the constraints Priority and Using (the business config's
    /// query of the collection's name).
    /// </summary>
    public class PriorityCollection : BasicCollection
    {
        public PriorityCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public PriorityCollection(BusinessCore inpBussinessCore, string inpName, BaseBusinessObject Owner) : base(inpBussinessCore, inpName, Owner) { }

        /// <summary>
        /// Items in the order of their priority.
        /// </summary>
        public bool OrderByPriority
        {
            set
            {
                DynamicSql.Ordering.Clear();
                if (value)
                    DynamicSql.Ordering.Add(new Ordering(_BusinessCore.Config.GetConstraint("Priority")));
                Refresh();
            }
        }

        /// <summary>
        /// Only the items of this priority; 1 or Int32.MinValue: all.
        /// </summary>
        public int Priority
        {
            set { Filter("Priority", value > 1 ? value : int.MinValue); }
        }

        /// <summary>
        /// Only the items of this use; Int32.MinValue: all.
        /// </summary>
        public int Using
        {
            set { Filter("Using", value); }
        }

        private void Filter(string Constraint, int Value)
        {
            if (Value != int.MinValue)
                DynamicSql.FilterRoot.AddFilterValue(_BusinessCore.Config.GetConstraint(Constraint)).Value = Value;
            Refresh();
        }
    }

    public class SkinCollection : BasicCollection
    {
        public SkinCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new Skin this[int index] { get { return (Skin)GetObject(index); } }
    }

    public class TemplateSetCollection : BasicCollection
    {
        public TemplateSetCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new TemplateSet this[int index] { get { return (TemplateSet)GetObject(index); } }
    }

    public class SkinUsageConditionAttributes : BaseAttributes
    {
        public int IDSkinUsageCondition = int.MinValue;
        public int IDProfile = int.MinValue;
        public int IDSkin = int.MinValue;
        public bool IsDefault = false;

        public override int GetPrimaryKey() { return IDSkinUsageCondition; }
        public override void SetPrimaryKey(int Value) { IDSkinUsageCondition = Value; }
    }

    /// <summary>
    /// A profile uses the skin under this condition; the default condition names the profile's
    /// default skin.
    /// </summary>
    public class SkinUsageCondition : BaseBusinessObject
    {
        private SkinUsageConditionAttributes _Attributes = new SkinUsageConditionAttributes();
        private Profile _Profile;
        private Skin _Skin;

        public SkinUsageCondition(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public SkinUsageCondition(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDSkin
        {
            get { CheckAttributes("IDSkin"); return _Attributes.IDSkin; }
        }

        public bool IsDefault
        {
            get { CheckAttributes("IsDefault"); return _Attributes.IsDefault; }
            set { _Attributes.IsDefault = SetAttrribute(_Attributes.IsDefault, value); }
        }

        public Profile Profile
        {
            get { return _Profile = (Profile)GetPropertyValue("Profile", _Profile, _Attributes.IDProfile); }
            set { _Profile = (Profile)SetProperty(_Profile, value, ref _Attributes.IDProfile, value.IDProfile); }
        }

        public Skin Skin
        {
            get { return _Skin = (Skin)GetPropertyValue("Skin", _Skin, IDSkin); }
            set { _Skin = (Skin)SetProperty(_Skin, value, ref _Attributes.IDSkin, value.IDSkin); }
        }
    }

    public class SkinUsageConditionCollection : BasicCollection
    {
        public SkinUsageConditionCollection(BusinessCore inpBussinessCore, string inpName, BaseBusinessObject Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new SkinUsageCondition this[int index] { get { return (SkinUsageCondition)GetObject(index); } }
    }

    public class SchemaAttributes : ISObjectBaseAttributes
    {
        public int IDSchema = int.MinValue;
        public int IDTemplateSet = int.MinValue;
        public int IDOriginalSchema = int.MinValue;
        public string Directory = string.Empty;
        public string PossibleSchemata = string.Empty;
        public string LayoutIdentifiers = string.Empty;
        public int SelectedLayout = (int)Layout.NotSet;
        public string FilesPath = string.Empty;

        public override int GetPrimaryKey() { return IDSchema; }
        public override void SetPrimaryKey(int Value) { IDSchema = Value; }
    }

    /// <summary>
    /// A colour scheme: in its directory one CSS file per layout (PossibleSchemata[i] is the file of
    /// LayoutIdentifiers[i]). A cloned scheme stores only its differences from the CSS of the scheme
    /// it was cloned from (its original).
    /// </summary>
    public class Schema : ISObjectBase
    {
        private SchemaAttributes _Attributes = new SchemaAttributes();

        /// <summary>
        /// What the user of the scheme keeps with it (the layout module: whether the scheme belongs
        /// to the selected template set).
        /// </summary>
        public object Tag;

        public Schema(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(Schema)).ISObjectType, inBusinessCore) { }

        public Schema(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Schema(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDSchema { get { return _Attributes.IDSchema; } }

        public string TextID
        {
            get { return ISObject.TextID; }
            set { ISObject.TextID = value; }
        }

        public string Directory
        {
            get { CheckAttributes("Directory"); return _Attributes.Directory; }
        }

        public List<string> PossibleSchemata
        {
            get { CheckAttributes("PossibleSchemata"); return new List<string>(_Attributes.PossibleSchemata.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)); }
        }

        public List<Layout> LayoutIdentifiers
        {
            get
            {
                CheckAttributes("LayoutIdentifiers");
                return new List<string>(_Attributes.LayoutIdentifiers.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    .ConvertAll(name => (Layout)Enum.Parse(typeof(Layout), name));
            }
        }

        public Layout SelectedLayout
        {
            get { CheckAttributes("SelectedLayout"); return (Layout)_Attributes.SelectedLayout; }
            set { _Attributes.SelectedLayout = SetAttrribute(_Attributes.SelectedLayout, (int)value); }
        }

        /// <summary>
        /// The file name of the CSS last shown.
        /// </summary>
        public string FilesPath
        {
            set { _Attributes.FilesPath = SetAttrribute(_Attributes.FilesPath, value); }
        }

        public void AssignForUpdate()
        {
            PrepareForUpdate();
        }

        /// <summary>
        /// The scheme whose CSS this one changes: the one it was cloned from; itself when not cloned.
        /// </summary>
        private Schema Original
        {
            get { CheckAttributes("IDOriginalSchema"); return _Attributes.IDOriginalSchema == int.MinValue ? this : new Schema(_BusinessCore, _Attributes.IDOriginalSchema); }
        }

        /// <summary>
        /// True when the original has no CSS of the layout: this scheme's own file holds all of it.
        /// </summary>
        public bool IsInsertedLayoutCss(Layout Layout)
        {
            return Original.LayoutIdentifiers.IndexOf(Layout) < 0;
        }

        /// <summary>
        /// The path (directory/file) of the original's CSS of the layout.
        /// </summary>
        public string GetOriginalCssFile(Layout Layout)
        {
            Schema original = Original;
            return original.Directory + "/" + original.PossibleSchemata[original.LayoutIdentifiers.IndexOf(Layout)];
        }

        /// <summary>
        /// A saved copy of the scheme (not built in) named by the text ID, whose directory is the
        /// text ID; its images are copied. The CSS files are copied by the caller.
        /// </summary>
        public Schema Clone(string TextID)
        {
            CheckAttributes();
            Schema clone = new Schema(_BusinessCore);
            clone.ISObject.TextID = TextID;
            clone._Attributes.Directory = TextID;
            clone._Attributes.IDTemplateSet = _Attributes.IDTemplateSet;
            clone._Attributes.IDOriginalSchema = Original.IDSchema;
            clone._Attributes.PossibleSchemata = _Attributes.PossibleSchemata;
            clone._Attributes.LayoutIdentifiers = _Attributes.LayoutIdentifiers;
            clone._Attributes.SelectedLayout = _Attributes.SelectedLayout;
            clone.Save();
            ImageCollection images = new ImageCollection(_BusinessCore, "SchemaImages", this);
            for (int i = 0; i < images.Count; i++)
                images[i].CopyTo(clone);
            return clone;
        }
    }

    public class ImageIdentifierAttributes : BaseAttributes
    {
        public int IDImageIdentifier = int.MinValue;
        public string Description = string.Empty;
        public int Priority = 1;

        public override int GetPrimaryKey() { return IDImageIdentifier; }
        public override void SetPrimaryKey(int Value) { IDImageIdentifier = Value; }
    }

    /// <summary>
    /// A place of the shop's pages that shows an image; each scheme gives it its own image.
    /// </summary>
    public class ImageIdentifier : BaseBusinessObject
    {
        private ImageIdentifierAttributes _Attributes = new ImageIdentifierAttributes();
        private Image _SelectedImage;
        private bool _SelectedImageRead;

        public ImageIdentifier(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDImageIdentifier { get { return _Attributes.IDImageIdentifier; } }

        public string Description
        {
            get { CheckAttributes("Description"); return _Attributes.Description; }
        }

        /// <summary>
        /// 1: an image the user may change in a built-in scheme too.
        /// </summary>
        public int Priority
        {
            get { CheckAttributes("Priority"); return _Attributes.Priority; }
        }

        /// <summary>
        /// The image of the active skin's scheme (the latest attached), or null.
        /// </summary>
        public Image SelectedImage
        {
            get
            {
                if (!_SelectedImageRead)
                {
                    ImageCollection images = new ImageCollection(_BusinessCore, "Images", this);
                    int schema = ((Skin)_BusinessCore.ActiveSkin).Schema.IDSchema;
                    for (int i = 0; i < images.Count; i++)
                        if (images[i].IDSchema == schema)
                            _SelectedImage = images[i];
                    _SelectedImageRead = true;
                }
                return _SelectedImage;
            }
        }

        /// <summary>
        /// A new image of the identifier, stored when it is saved.
        /// </summary>
        public void CreateImage()
        {
            _SelectedImage = new Image(_BusinessCore);
            _SelectedImage.IDImageIdentifier = IDImageIdentifier;
            _SelectedImageRead = true;
        }

        /// <summary>
        /// A new image of the identifier showing the given image's file.
        /// </summary>
        public void UpdateImage(Image Image)
        {
            CreateImage();
            _SelectedImage.Guid = Image.Guid;
            _SelectedImage.Path = Image.Path;
            _SelectedImage.Width = Image.Width;
            _SelectedImage.Height = Image.Height;
        }

        /// <summary>
        /// Detaches the selected image from the identifier (saved at once); the image itself stays.
        /// </summary>
        public void DeleteImage()
        {
            if (SelectedImage != null)
            {
                _SelectedImage.IDImageIdentifier = int.MinValue;
                _SelectedImage.Save();
                _SelectedImage = null;
            }
        }
    }

    public class ImageIdentifierCollection : PriorityCollection
    {
        public ImageIdentifierCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new ImageIdentifier this[int index] { get { return (ImageIdentifier)GetObject(index); } }
    }

    public class ImageAttributes : ISObjectBaseAttributes
    {
        public int IDImage = int.MinValue;
        public int IDImageIdentifier = int.MinValue;
        public int IDSchema = int.MinValue;
        public string Guid = string.Empty;
        public string Path = string.Empty;
        public int Width = int.MinValue;
        public int Height = int.MinValue;

        public override int GetPrimaryKey() { return IDImage; }
        public override void SetPrimaryKey(int Value) { IDImage = Value; }
    }

    /// <summary>
    /// An image of a scheme: its file in the SQL file system (Guid) shown at an identifier;
    /// Width and Height Int32.MinValue: the file's own size.
    /// </summary>
    public class Image : ISObjectBase
    {
        private ImageAttributes _Attributes = new ImageAttributes();
        private Schema _Schema;

        public Image(BusinessCore inBusinessCore)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(Image)).ISObjectType, inBusinessCore) { }

        public Image(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Image(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDImageIdentifier
        {
            get { CheckAttributes("IDImageIdentifier"); return _Attributes.IDImageIdentifier; }
            set { _Attributes.IDImageIdentifier = SetAttrribute(_Attributes.IDImageIdentifier, value); }
        }

        public int IDSchema
        {
            get { CheckAttributes("IDSchema"); return _Attributes.IDSchema; }
        }

        public Schema Schema
        {
            get { return _Schema = (Schema)GetPropertyValue("Schema", _Schema, IDSchema); }
            set { _Schema = (Schema)SetProperty(_Schema, value, ref _Attributes.IDSchema, value.IDSchema); }
        }

        public string Guid
        {
            get { CheckAttributes("Guid"); return _Attributes.Guid; }
            set { _Attributes.Guid = SetAttrribute(_Attributes.Guid, value); }
        }

        public string Path
        {
            get { CheckAttributes("Path"); return _Attributes.Path; }
            set { _Attributes.Path = SetAttrribute(_Attributes.Path, value); }
        }

        public int Width
        {
            get { CheckAttributes("Width"); return _Attributes.Width; }
            set { _Attributes.Width = SetAttrribute(_Attributes.Width, value); }
        }

        public int Height
        {
            get { CheckAttributes("Height"); return _Attributes.Height; }
            set { _Attributes.Height = SetAttrribute(_Attributes.Height, value); }
        }

        /// <summary>
        /// Saves a copy of the image for the other scheme.
        /// </summary>
        internal void CopyTo(Schema Schema)
        {
            Image copy = new Image(_BusinessCore);
            copy.IDImageIdentifier = IDImageIdentifier;
            copy.Schema = Schema;
            copy.Guid = Guid;
            copy.Path = Path;
            copy.Width = Width;
            copy.Height = Height;
            copy.Save();
        }
    }

    public class ImageCollection : BasicCollection
    {
        public ImageCollection(BusinessCore inpBussinessCore, string inpName, BaseBusinessObject Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new Image this[int index] { get { return (Image)GetObject(index); } }
    }
}
