/*
 * Business object for a language: its name, default flag, linked currency and the collection of
 * currencies enabled for it. The linked currency is resolved lazily from IDCurrency, and the
 * enabled-currency collection is created on first access. Saving writes the language's own
 * attributes, then the enabled currencies if that collection was created, and finally clears the
 * business core's cached default language. Any change inside the collection also marks the
 * language as changed.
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
using Quaretix.ValleTra.Misc;
using Quaretix.ValleTra.Misc.Xml;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Misc.Cache;

namespace Quaretix.ValleTra.BusinessLayer
{       
    public class Language:ISObjectBase
    {
        public Language(BusinessCore inBusinessCore, int PrimaryKey):base(inBusinessCore, PrimaryKey){}
        public Language(BusinessCore inBusinessCore) : base(11, inBusinessCore) { }
        public Language(BusinessCore inBusinessCore, Quaretix.ValleTra.MicroCore.ObjectData Data, string Property): base(inBusinessCore, Data,Property){ }


        #region Constructors
        //v langu je podrizeny kolekci objektu PropertyTextValue
        //a objektu URLReference

        
        public Language(BusinessCore inBusinessCore, string inExternalID, int NestID, bool InvokeErrorOnMissing)
            : base(11, inBusinessCore, inExternalID, NestID, InvokeErrorOnMissing) { }

        #endregion

        #region Public Atrributes

        /// <summary>
        /// ID v databazi pro Language
        /// </summary>
        public int IDLanguage
        {
            get { return _Attributes.IDLanguage; }
        }

        /// <summary>
        /// Nazev jazyka
        /// </summary>
        [ExchangeAttrs(true)]
        public string Name
        {
            get
            {
                // Unlike the other getters, checks attributes without naming the property.
                CheckAttributes();
                return _Attributes.Name;
            }
            set { _Attributes.Name = SetAttrribute(_Attributes.Name, value); }
        }

        [ExchangeAttrs(true)]
        public bool IsDefault
        {
            get
            {
                CheckAttributes("IsDefault");
                return _Attributes.IsDefault;
            }
            set
            {
                _Attributes.IsDefault = SetAttrribute(_Attributes.IsDefault, value);
                // Every assignment, even of the same value, resets the business core's
                // DefaultLangIDForCacheDisabled to 0.
                _BusinessCore.DefaultLangIDForCacheDisabled = 0;
            }
        }

        public int IDCurrency
        {
            get
            {
                CheckAttributes("IDCurrency");
                return _Attributes.IDCurrency;
            }
        }
        #endregion

        #region Public Properties

        private Currency _Currency;
        /// <summary>
        /// Mena jazyka
        /// </summary>
        public Currency Currency
        {
            // Resolves the currency for IDCurrency through GetPropertyValue and keeps it in the
            // field.
            get { return _Currency = (Currency)GetPropertyValue("Currency", _Currency, IDCurrency); }
            // Assigning keeps the object and IDCurrency in step; null sets the ID to
            // Int32.MinValue.
            set { _Currency = (Currency)SetProperty(_Currency, value, ref _Attributes.IDCurrency, value != null ? value.IDCurrency : Int32.MinValue); }
        }
        #endregion

        #region Related objects 1:N

        #region related_PropertyTextValueLangAttrss

        private PropertyTextValueLangAttrsCollection _related_PropertyTextValueLangAttrss;

        private PropertyTextValueLangAttrsCollection related_PropertyTextValueLangAttrss
        {
            get { return _related_PropertyTextValueLangAttrss; }
            set { _related_PropertyTextValueLangAttrss = value; }
        }
        #endregion

        #region related_URLReferenceLangAttrss

        private URLReferenceLangAttrsCollection _related_URLReferenceLangAttrss;

        private URLReferenceLangAttrsCollection related_URLReferenceLangAttrss
        {
            get { return _related_URLReferenceLangAttrss; }
            set { _related_URLReferenceLangAttrss = value; }
        }
        #endregion

        #region related_LanguageAttrss

        private LanguageAttrsCollection _related_LanguageAttrss;

        private LanguageAttrsCollection related_LanguageAttrss
        {
            get { return _related_LanguageAttrss; }
            set { _related_LanguageAttrss = value; }
        }
        #endregion

        #region related_LevelLangAttrss

        private LevelLangAttrsCollection _related_LevelLangAttrss;

        private LevelLangAttrsCollection related_LevelLangAttrss
        {
            get { return _related_LevelLangAttrss; }
            set { _related_LevelLangAttrss = value; }
        }
        #endregion

        #region related_ProductBaseLangAttrss

        private ProductBaseLangAttrsCollection _related_ProductBaseLangAttrss;

        private ProductBaseLangAttrsCollection related_ProductBaseLangAttrss
        {
            get { return _related_ProductBaseLangAttrss; }
            set { _related_ProductBaseLangAttrss = value; }
        }
        #endregion

        #region related_Accounts

        private AccountCollection _related_Accounts;

        private AccountCollection related_Accounts
        {
            get { return _related_Accounts; }
            set { _related_Accounts = value; }
        }
        #endregion

        #region related_DecidedProductPropertyLangAttrss

        private DecidedProductPropertyLangAttrsCollection _related_DecidedProductPropertyLangAttrss;

        private DecidedProductPropertyLangAttrsCollection related_DecidedProductPropertyLangAttrss
        {
            get { return _related_DecidedProductPropertyLangAttrss; }
            set { _related_DecidedProductPropertyLangAttrss = value; }
        }
        #endregion
        #endregion

        #region EnabledCurrencies
        private CurrenciesForLanguageCollection _EnabledCurrencies = null;
        /// <summary>
        /// The exchange attribute passes "Language" as the parent property of the items in this
        /// collection.
        /// </summary>
        [ExchangeAttrs(true, "Language")]
        public CurrenciesForLanguageCollection EnabledCurrencies
        {
            get
            {
                // Created on first access with this language as owner. Code that must not create
                // the collection reads the field instead.
                if (_EnabledCurrencies == null)
                    _EnabledCurrencies = new CurrenciesForLanguageCollection(_BusinessCore, "EnabledCurrencies", this);
                return _EnabledCurrencies;
            }
        }

        public void AddEnabledCurrency(Currency inpCurrency)
        {
            // Adds a new link for the given currency, creating the collection if needed. No
            // duplicate check is made here.
            this.EnabledCurrencies.Add(new CurrenciesForLanguage(_BusinessCore, inpCurrency, this, true));
        }
        #endregion

        #region Module Implementation library

        private LanguageAttributes _Attributes = new LanguageAttributes();

        protected override BaseAttributes Attributes
        {
            get { return _Attributes; }
        }

        protected override void CreateAttributes()
        {
            // Recreates the attribute holder only if it has been cleared.
            if (_Attributes == null)
                _Attributes = new LanguageAttributes();
        }

        protected override BaseModule Get_Module()
        {
            return _BusinessCore.MicroCore.Language;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            base.SaveAttrs(CheckVersion);

            // Checks the field so that an untouched, never-created collection is not built only to
            // save nothing.
            if (_EnabledCurrencies != null)
                this.EnabledCurrencies.SaveCollection(CheckVersion);

            // Cleared after every save, so the business core does not keep a default language
            // object from before the save.
            _BusinessCore._DefaultLanguage = null;
        }

        protected override EnumBaseBusinessObject.EnumSaveState GetPropertiesState()
        {
            EnumSaveState result = base.GetPropertiesState();
            // Any collection state other than UNCHANGED turns the result into CHANGED; otherwise
            // the base state stands. The field is passed, so a collection never accessed is handed
            // over as null.
            result = WriteCollectionToSaveInfos(_EnabledCurrencies, "EnabledCurrencies") == EnumSaveState.UNCHANGED ? result : EnumSaveState.CHANGED;
            return result;
        }

        #endregion
    }
}
