/*
 * Defines the attribute record and the business object for a URL reference: a link or page tied to
 * an ISObject, with icon, display and window settings, a file list and per-language attributes.
 * Properties read and write the attribute record through CheckAttributes and SetAttrribute. The
 * ISObject and the language attribute collection are resolved or created on demand, and Save
 * writes the reference before its language attributes. SimpleLink picks the reference type from
 * the address, and ReUpdateFilePaths rewrites the stored paths and saves.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Misc.Xml;
using Quaretix.ValleTra.Misc.Exceptions;
using System.Collections.Generic;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for URLReferenceAttributes
    /// </summary>
    public class UrlReferenceAttributes : BaseAttributes
    {
        public override int GetPrimaryKey()
        {
            return IDURLReference;
        }
        public override void SetPrimaryKey(int Value)
        {
            IDURLReference = Value;
        }

        /// <summary>
        /// Int32.MinValue means no key yet. IDISObject and Ordering also start at Int32.MinValue,
        /// the strings start empty and the Int16 codes start at zero.
        /// </summary>
        public int IDURLReference = Int32.MinValue;
        public string Icon = string.Empty;
        public Int16 ReferenceType = 0;
        public Int16 DisplayText = 0;
        public int IDISObject = Int32.MinValue;
        public string Guid = string.Empty;
        public bool LangInDependent = false;
        public string URLAddress = string.Empty;
        public string Description = string.Empty;
        public int Ordering = Int32.MinValue;
        public string IconGuid = string.Empty;
        public Int16 WindowType = 0;
        public string FileList = string.Empty;

    }

    /// <summary>
    /// URL odkaz
    /// </summary>
    public class URLReference : BaseBusinessObject
    {
        #region Constatns

        /// <summary>
        /// Startovaci stranka
        /// </summary>
        public const string STANDARDSTARTPAGE = "WELCOME";

        /// <summary>
        /// Startovaci stranka katalogu
        /// </summary>
        public const string CATALOGUESTARTPAGE = "CATALOGUE";

        #endregion

        #region Module Implementation library

        private UrlReferenceAttributes _Attributes = new UrlReferenceAttributes();

        protected override BaseAttributes Attributes
        {
            get { return _Attributes; }
        }

        #endregion

        #region Public Atrributes

        public int IDURLReference
        {
            // Read straight from the attribute record's primary key, without CheckAttributes.
            get { return this.Attributes.GetPrimaryKey(); }
        }

        public string Icon
        {
            get { CheckAttributes("Icon"); return _Attributes.Icon; }
            set { _Attributes.Icon = SetAttrribute(_Attributes.Icon, value); }
        }

        /// <summary>
        /// Typ odkazu
        /// </summary>
        public Int16 ReferenceType
        {
            get { CheckAttributes("ReferenceType"); return _Attributes.ReferenceType; }
            set { _Attributes.ReferenceType = SetAttrribute(_Attributes.ReferenceType, value); }
        }

        /// <summary>
        /// Seznam souboru pokud tohle neni prazdne potom to je url referens s HTML nastavenim zobrazujcim jednotliva slozeni stranky
        /// </summary>
        public string FileList
        {
            get
            {
                CheckAttributes("Filelist");
                return _Attributes.FileList;
            }
            set { _Attributes.FileList = SetAttrribute(_Attributes.FileList, value); }
        }

        /// <summary>
        /// Údaj, který typ obsahu se má objevit ve stránce
        /// </summary>
        public Int16 DisplayText
        {
            get { CheckAttributes("DisplayText"); return _Attributes.DisplayText; }
            set { _Attributes.DisplayText = SetAttrribute(_Attributes.DisplayText, value); }
        }

        /// <summary>
        /// ID v DB pro IDISObject ke kterému toto URL odkazuje 
        /// </summary>
        public int IDISobject
        {
            get { CheckAttributes("IDISObject"); return _Attributes.IDISObject; }
            internal set { _Attributes.IDISObject = SetAttrribute(_Attributes.IDISObject, value); }
        }

        /// <summary>
        /// GUID souboru  ikonky - tohle se nemusi rozlisovat podle jazyka, takze je to v parentu
        /// </summary>
        public string IconGuid
        {
            get { CheckAttributes("IconGuid"); return _Attributes.IconGuid; }
            set { _Attributes.IconGuid = SetAttrribute(_Attributes.IconGuid, value); }
        }

        /// <summary>
        /// Typ okna s odkazem
        /// </summary>
        public Int16 WindowType
        {
            get { CheckAttributes("WindowType"); return _Attributes.WindowType; }
            set { _Attributes.WindowType = SetAttrribute(_Attributes.WindowType, value); }
        }

        public string Guid
        {
            get { CheckAttributes("Guid"); return _Attributes.Guid; }
            set { _Attributes.Guid = SetAttrribute(_Attributes.Guid, value); }
        }

        public bool LangInDependent
        {
            get { CheckAttributes("LangInDependent"); return _Attributes.LangInDependent; }
            set { _Attributes.LangInDependent = SetAttrribute(_Attributes.LangInDependent, value); }
        }

        public int Ordering
        {
            get { CheckAttributes("Ordering"); return _Attributes.Ordering; }
            set { _Attributes.Ordering = SetAttrribute(_Attributes.Ordering, value); }
        }

        /// <summary>
        /// Adresa kam odkaz vede.
        /// </summary>
        public string URLAddress
        {
            get { CheckAttributes("URLAddress"); return _Attributes.URLAddress; }
            set { _Attributes.URLAddress = SetAttrribute(_Attributes.URLAddress, value); }
        }

        /// <summary>
        /// Description of this object in way of that language
        /// </summary>
        public string LangDescription
        {
            // Another name for Description; reading or writing either one uses the same attribute.
            get { return this.Description; }
            set { this.Description = value; }
        }

        /// <summary>
        /// Description of this object
        /// </summary>
        public string Description
        {
            get { CheckAttributes("Description"); return _Attributes.Description; }
            set { _Attributes.Description = SetAttrribute(_Attributes.Description, value); }
        }

        #endregion
        #region ISObject

        private ISObject _ISObject = null;
        public ISObject ISObject
        {
            // Resolves the ISObject for IDISobject through GetPropertyValue, passing the field as
            // the object already known.
            get { return (ISObject)GetPropertyValue("ISObject", _ISObject, IDISobject); }
            // Setting keeps the field and IDISObject in step; null stores Int32.MinValue.
            internal set { _ISObject = (ISObject)SetProperty(_ISObject, value, ref _Attributes.IDISObject, value != null ? value.IDISObject : Int32.MinValue); }
        }

        #endregion

        #region URLReferenceLangAttrs
        private URLReferenceLangAttrsCollection _URLReferenceLangAttrs = null;
        
        [ExchangeAttrs(true,"URLReference")]
        public URLReferenceLangAttrsCollection URLReferenceLangAttrs
        {
            get
            {
                // Created on first access with this reference as owner. Save and
                // GetPropertiesState read the field, so they never create it.
                if (_URLReferenceLangAttrs == null)
                    _URLReferenceLangAttrs = new URLReferenceLangAttrsCollection(_BusinessCore, "UrlLangAttrs", this);
                return _URLReferenceLangAttrs;
            }
        }

        /// <summary>
        /// Vrati jazykove atributy odkazu pro dany jazyk, pripadne je zalozi a prida
        /// </summary>
        /// <param name="Language">Jazyk</param>
        public URLReferenceLangAttrs AddURLReferenceLangAttrs(Language Language)
        {
            // Returns the existing entry for the language when there is one, so repeated calls
            // with the same language add only one entry.
            URLReferenceLangAttrs ReferenceLangAttrs = URLReferenceLangAttrs.FindAttrsByLang(Language);
            if (ReferenceLangAttrs == null)
            {
                ReferenceLangAttrs = new URLReferenceLangAttrs(_BusinessCore);
                ReferenceLangAttrs.Language = Language;
                // The new entry is linked to both the language and this reference before it joins
                // the collection.
                ReferenceLangAttrs.URLReference = this;
                URLReferenceLangAttrs.Add(ReferenceLangAttrs);
            }

            return ReferenceLangAttrs;
        }

        #endregion

        /// <summary>
        /// Konstruktor URL Odkazu.
        /// </summary>
        /// <param name="inBusinessCore">BusinessCore</param>
        /// <param name="PrimaryKey">ID odkazu</param>
        public URLReference(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// Konstruktor URL Odkazu.
        /// </summary>
        /// <param name="inBusinessCore">BusinessCore</param>
        internal URLReference(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        /// <summary>
        /// Nestovany objekt 
        /// </summary>
        /// <param name="inBusinessCore"></param>
        /// <param name="Data"></param>
        public URLReference(BusinessCore inBusinessCore, ObjectData Data, string Property): base(inBusinessCore, Data,Property){ }

        public URLReference(BusinessCore inBusinessCore, System.Reflection.PropertyInfo[] propertyInfos, BaseBusinessObject[] KeyObjects)
            : base(inBusinessCore, propertyInfos, KeyObjects) { }

        public URLReference(BusinessCore inBusinessCore, System.Reflection.PropertyInfo[] propertyInfos, object[] KeyObjects)
            : base(inBusinessCore, propertyInfos, KeyObjects) { }

        public override void Save(bool CheckVersion)
        {
            // The reference itself is saved first, then its language attributes, and those only if
            // the collection was created.
            base.Save(CheckVersion);
            if (_URLReferenceLangAttrs != null)
                this.URLReferenceLangAttrs.SaveCollection(CheckVersion);
        }

        protected override EnumBaseBusinessObject.EnumSaveState GetPropertiesState()
        {
            // The state starts from the object's own attributes; changes in the language attributes
            // also mark the object as changed.
            EnumSaveState result = base.GetPropertiesState();

            // Passes the field, so a collection never accessed is handed over as null rather than
            // created.
            result = WriteCollectionToSaveInfos(_URLReferenceLangAttrs, "URLReferenceLangAttrs") == EnumSaveState.UNCHANGED ? result : EnumSaveState.CHANGED;

            return result;
        }

        public enum EnumUrlWindowPosition
        {
            MAINFRAME = 1,
            ALONEWINDOW = 2,
            NEWWINDOW = 3
        }

        public enum EnumLinkDisplayType
        {
            ICONLEFT = 1,
            ICONABOVE = 2,
            ICONUNDER = 3,
            ICONRIGHT = 4,
            ONLYICON = 5,
            ONLYTEXT = 6,
            DEFAULT = 7
        }

        /// <summary>
        /// The numbers reuse EnumLinkDisplayType: DEFAULTPAGE 1, LINK 2, SEARCHPAGE 3, ASSOCIATED
        /// and LEFTPAGE both 4, TOPPAGE 5, RIGHTPAGE 6, BOTTOMPAGE 7 and REMOTELINK 8. Because
        /// ASSOCIATED and LEFTPAGE share 4, a stored ReferenceType of 4 matches either.
        /// </summary>
        public enum EnumUrlReferenceType
        {
            DEFAULTPAGE = (int)EnumLinkDisplayType.ICONLEFT,
            LINK = (int)EnumLinkDisplayType.ICONABOVE,
            SEARCHPAGE = (int)EnumLinkDisplayType.ICONUNDER,
            ASSOCIATED = (int)EnumLinkDisplayType.ICONRIGHT,
            LEFTPAGE = (int)EnumLinkDisplayType.ICONRIGHT,
            TOPPAGE = (int)EnumLinkDisplayType.ONLYICON,
            RIGHTPAGE = (int)EnumLinkDisplayType.ONLYTEXT,
            BOTTOMPAGE = (int)EnumLinkDisplayType.DEFAULT,
            REMOTELINK = 8
        }

        /// <summary>
        /// Jednoducha URL adresa v  reference
        /// </summary>
        public string SimpleLink
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.ToLower().StartsWith("http://") || value.ToLower().StartsWith("https://"))
                    {
                        ReferenceType = (Int16)EnumUrlReferenceType.REMOTELINK;
                        URLAddress = value;
                        FileList = String.Empty;
                    }
                    else
                    {
                        // Any other text becomes a LINK (2). The address seeds FileList only when
                        // that list is still empty, so an existing list is kept. Example:
                        // "pages/a.html" with an empty list sets both to "pages/a.html".
                        ReferenceType = (Int16)EnumUrlReferenceType.LINK;
                        URLAddress = value;
                        if(string.IsNullOrEmpty(FileList)) FileList = URLAddress;
                    }
                }
                else
                {
                    // Null or empty input clears both the address and the file list to null and
                    // leaves ReferenceType unchanged.
                    URLAddress = null;
                    FileList = null;
                }
            }
            get
            {
                return URLAddress;
            }
        }

        /// <summary>
        /// Prepise cesty k souborum odkazu podle absolutni cesty a ulozi odkaz
        /// </summary>
        /// <param name="AbsolutePath">absolutni cesta</param>
        public override void ReUpdateFilePaths(string AbsolutePath)
        {
            // Each path goes through Product.ReUpdatePath with the absolute path, and empty fields
            // are left untouched.
            if (!string.IsNullOrEmpty(Icon)) this.Icon = Product.ReUpdatePath(Icon, AbsolutePath);
            if (!string.IsNullOrEmpty(URLAddress)) this.URLAddress = Product.ReUpdatePath(URLAddress, AbsolutePath);
            if (!string.IsNullOrEmpty(FileList))
            {
                // FileList entries are separated by ';' and empty entries are dropped, so
                // "a.gif;;b.gif" is rewritten as two paths joined by a single ';'.
                string[] files = FileList.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                List<string> newFileList = new List<string>();
                foreach (string UrlImageSrc in files) newFileList.Add(Product.ReUpdatePath(UrlImageSrc, AbsolutePath));
                FileList = string.Join(";", newFileList.ToArray());
                     
            }
            // Saves the reference every time, even when no path was rewritten.
            Save();
        }
    }
}
