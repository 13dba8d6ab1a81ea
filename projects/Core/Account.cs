/*
 * Represents a customer account in the business layer: its login data, preferences, links to other
 * business objects, and order statistics. Account data is loaded through the MicroCore account
 * module, either by primary key, external ID or user name. Related objects (subject, role, price
 * list, payment, delivery, currency, language, rights holder) are fetched lazily from their stored
 * IDs and cached in fields. SaveAttrs cascades a save through the subject and rights holder, then
 * the account row, then the group and bookmark link collections. Password hashing and reset codes
 * go through the same module. Order totals come from direct SQL over the Order table.
 */
using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.BusinessLayer{
	/// <summary>
	/// Summary description for Account.
	/// </summary>
	public class Account:ISObjectBase
	{
        #region Variable Declarations for related objects
        /// <summary>
        /// Cached related objects. Each one stays null until its property getter resolves it from
        /// the matching ID in _Attributes, or until a setter or factory method assigns it.
        /// </summary>
        Role _AccountRole;
        Subject _Subject;
        RightsHolder _RightsHolder;
        PriceList _PreSelectPriceList;
        PaymentMethod _PaymentMethod;
        Language _Language;
        Currency _Currency;
        DeliveryMethod _DeliveryMethod;
        Account _ParentAccount;
        WantedProductForWeddingCollection _WantedProductForWeddings;
        WishedProductCollection _WishedProducts;

        /// <summary>
        /// Dependent collections, created on first access by their property getters. Code that must
        /// not trigger a load, such as AddNewOrder and the bookmark methods, checks these fields
        /// for null instead of going through the properties.
        /// </summary>
        OrderCollection _Orders = null;
        DiscountForAccountCollection _DiscountForAccounts = null;
        AccountCollection _SubAccounts = null;
        AccountInAccountGroupCollectionForAccount _AccountInAccountGroups = null;
        AccountGroupCollectionForAccount _AccountGroupCollectionForAccount = null;
        BookmarkedProductCollectionForAccount _BookmarkedProductsColl = null;
        #endregion
        #region Konstruktors and Destructors

        /// <summary>
        /// construktor
        /// </summary>
        /// <param name="inBusinessCore">BussinessCore</param>
        /// <param name="PrimaryKey">int</param>
        public Account(BusinessCore inBusinessCore, int PrimaryKey)
            : base(inBusinessCore, PrimaryKey)
        {
        }


        /// <summary>
        /// Calls no base constructor with arguments, so the parameterless base constructor runs and
        /// _BusinessCore is still unset. It has to be assigned before LoadByUserName, which reaches
        /// the MicroCore module through it.
        /// </summary>
        internal Account(BusinessCore inBusinessCore, string UserName)
        {
            _BusinessCore = inBusinessCore;

            LoadByUserName(UserName);
        }

        /// <summary>
        /// construktor
        /// </summary>
        /// <param name="inBusinessCore">Business Core</param>
        /// <param name="inExternalID">string</param>
        /// <param name="NestID">int</param>
        /// <param name="InvokeErrorOnMissing">bool</param>

        public Account(int ISObjectType, BusinessCore inBusinessCore, string inExternalID, int NestID, bool InvokeErrorOnMissing)
            : base((int)Quaretix.ValleTra.MicroCore.EnumISObjectType.ACCOUNT, inBusinessCore, inExternalID, NestID, InvokeErrorOnMissing)
        {

        }

        /// <summary>
        /// construktor
        /// </summary>
        /// <param name="inBusinessCore">BussinesCore</param>
        /// <param name="Data"></param>
        public Account(BusinessCore inBusinessCore, MicroCore.ObjectData Data, string Property)
            : base(inBusinessCore, Data, Property)
        {
        }


        /// <summary>
        /// construktor
        /// </summary>
        /// <param name="inBusinessCore">BussinessCore</param>
        public Account(BusinessCore inBusinessCore)
            : base((int)Quaretix.ValleTra.MicroCore.EnumISObjectType.ACCOUNT, inBusinessCore)
        {
            // A brand-new account gets its own RightsHolder of type ACCOUNT at once. SaveAttrs
            // saves it first and copies its IDRightsHolder into the account attributes.
            _RightsHolder = new RightsHolder(_BusinessCore, Quaretix.ValleTra.MicroCore.EnumRightHolderType.ACCOUNT);
        }

        protected override void SaveDataToCache(Quaretix.ValleTra.MicroCore.ObjectData Data)
        {
            base.SaveDataToCache(Data);
        }

        /// <summary>
        /// Builds a sub-account through the plain new-account constructor, so it also receives a
        /// fresh RightsHolder, and then links it to its parent.
        /// </summary>
        internal Account(BusinessCore inBusinessCore, Account ParentAccount)
            : this(inBusinessCore)
        {
            // A parent still in INSERTED state has no stored row. Its IDAccount could not be
            // copied into IDParentAccount, so construction stops with EObjectNotInserted.
            if (ParentAccount.SaveState == Utils.EnumSaveState.INSERTED)
            {
                throw new Misc.Exceptions.EObjectNotInserted("Parent account not saved!");
            }
            this._ParentAccount = ParentAccount;
            this._Attributes.IDParentAccount = ParentAccount.IDAccount;
        }

        public Account(BusinessCore inBusinessCore, string inExternalID, int NestID, bool InvokeErrorOnMissing)
            : base((int)Quaretix.ValleTra.MicroCore.EnumISObjectType.ACCOUNT, inBusinessCore, inExternalID, NestID, InvokeErrorOnMissing)
        {
            // A fresh RightsHolder is attached only when base construction leaves the account in
            // INSERTED state. Otherwise the RightsHolder property loads the existing one lazily
            // from IDRightsHolder.
            if (_SaveState == Utils.EnumSaveState.INSERTED)
                _RightsHolder = new RightsHolder(_BusinessCore, Quaretix.ValleTra.MicroCore.EnumRightHolderType.ACCOUNT);
        }

        /// <summary>
        /// Cascades update preparation to the subject, but only when it has already been loaded or
        /// assigned. An unloaded subject is not fetched just for this.
        /// </summary>
        public override void PrepareForUpdate()
        {
            base.PrepareForUpdate();
            if (_Subject != null)
                _Subject.PrepareForUpdate();
        }

        /// <summary>
        /// Metoda slouží k načtení účtu podle uživatelského jména
        /// </summary>
        protected void LoadByUserName(String UserName)
        {
            Quaretix.ValleTra.MicroCore.RESULT_STATE status;

            int id = int.MinValue;

            if (id != int.MinValue)
            {
                this.LoadByPrimaryKey(id);
                return;
            }

            // Reads the account row by user name through the module, using the SQL name registered
            // for the "UserName" procedure. Basedata is filled by reference.
            MicroCore.BaseData Basedata = AssignDataToMicroCore();
            status = _BusinessCore.MicroCore.Users.Accounts.Account.ReadAccountByUsername(UserName, ref Basedata, this.GetProcedure("UserName").SqlName);

            // On FINISHED, the returned data gets that procedure's mapped tables, and the column
            // prefix and primary key are taken from it before it is cached. SetPrimaryKey must run
            // before SaveDataToCache, because the cache entry is keyed by this object. Any other
            // status is turned into an exception using the module's LastException, so a failed
            // lookup never leaves a half-loaded account.
            if (status == Quaretix.ValleTra.MicroCore.RESULT_STATE.FINISHED)
            {
                _BusinessCore.DebugToDB("ReadAccountByUserName status=finished");
                Basedata.Data.Tables = this.GetProcedure("UserName").MappedTables;
                _Prefix = BaseBusinessObject.GetDataPrefix(Basedata);
                _BusinessCore.DebugToDB("GetDataPrefix completed");
                SetPrimaryKey(Basedata.Data);
                _BusinessCore.DebugToDB("SetPrimaryKey completed");
                _BusinessCore.DebugToDB("SavePrimaryKeyForUserNameToCache completed");
                SaveDataToCache(Basedata.Data);
                _BusinessCore.DebugToDB("SaveDataToCache completed");
            }
            else
            {
                throw _BusinessCore.GetExceptionByResult(status, _BusinessCore.MicroCore.Users.Accounts.Account.LastException);
            }
        }

        /// <summary>
        /// kontrola hesla proti detabázi
        /// </summary>
        public bool ValidatePassword(string Password)
        {
            // Hashes the supplied password with the same CreateHash routine the Password setter
            // uses, and compares the result with the stored HashPassword.
            String newHash = String.Empty;
            MicroCore.MicroCoreModule.CreateHash(Password, ref newHash);
            bool rv = (newHash.CompareTo(this.HashPassword) == 0);

            //password is not valid, perhaphs login is case INSENSITIVE
            if (!rv)
            {
                // When the first comparison fails, the upper-cased password is hashed and compared
                // again. If the stored hash was made from "ABC", the inputs "ABC" and "abc" both
                // return true. Password must not be null here, since ToUpper is called on it.
                MicroCore.MicroCoreModule.CreateHash(Password.ToUpper(), ref newHash);
                rv = (newHash.CompareTo(HashPassword) == 0);
            }

            return rv;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // Simplifies to "not FromOrder, or state INSERTED". An account loaded as part of an
            // order writes its attributes only when it is new. An existing account reached through
            // an order is left untouched by this save.
            if (!FromOrder || (FromOrder && SaveState == Utils.EnumSaveState.INSERTED))
            {
                // Runs only when ObjectNotSaved is false. It lets a subject that has not been
                // saved yet mark this account as sent before anything is written.
                if (!ObjectNotSaved)
                    MarkAsChangedByDependantISObjectBases();

                //ulozeni vsech zavislosti
                if (_Subject != null)
                {
                    // The subject is saved before the account row, so its IDSubject exists and can
                    // be copied into the account attributes. Reversing the order would store a
                    // stale or empty IDSubject.
                    _Subject.Save(CheckVersion);
                    _Attributes.IDSubject = SetAttrribute(_Attributes.IDSubject, _Subject.IDSubject);
                }

                if (_RightsHolder != null)
                {
                    // Goes through the RightsHolder property rather than the field. Once the field
                    // is known to be non-null, this returns the same cached instance, and its new
                    // IDRightsHolder is copied before the base save.
                    RightsHolder.Save(CheckVersion);
                    _Attributes.IDRightsHolder = SetAttrribute(_Attributes.IDRightsHolder, RightsHolder.IDRightsHolder);
                }

                // Writes the account row itself. The link collections below are saved only after
                // this, so group and bookmark links are stored once the account has been saved.
                base.SaveAttrs(CheckVersion);

                //ulozeni asociacnich kolekci
                if (_AccountInAccountGroups != null)
                    _AccountInAccountGroups.SaveCollection(CheckVersion);

                if (_BookmarkedProductsColl!=null)_BookmarkedProductsColl.SaveCollection(CheckVersion); 
            }
        }


        /// <summary>
        /// Metoda talající se předmětů a provádějící validace a změny předmětů nutné pro provedení uložení vlastnosti lze za použít v modulech nesedících ne vlastní ISObjectBase-u
        /// bere v úvahu propagaci na permanentní objekty
        /// </summary>
        public override void MarkAsChangedByDependantISObjectBases()
        {
            // Propagation only reaches as far as the subject. If the subject is still unsaved
            // after its own marking, this account is marked as sent as well, so both are treated
            // as changed together.
            bool PermanentDependId = false;
            if (_Subject != null)
            {
                _Subject.MarkAsChangedByDependantISObjectBases();
                if (_Subject.ObjectNotSaved)
                    PermanentDependId = true;
            }

            //pŠenastav Permanentní ID, pokud se jedná o permanentní objekt
            if (PermanentDependId)
                MarkAsSend();
        }

        protected override Utils.EnumSaveState GetPropertiesState()
        {
            // Starts from the state of the account's own attributes. Each dependent object or
            // collection can only raise that state to UPDATED, never lower it.
            Utils.EnumSaveState state = base.GetPropertiesState();
            // Any changed subject (its contact address), RightsHolder, group link or bookmark turns the
            // whole state into UPDATED. If all of them are UNCHANGED, the base state is kept.
            state = WriteSinglePropertyToSaveInfos(_Subject, "Subject") == Utils.EnumSaveState.UNCHANGED ? state : Utils.EnumSaveState.UPDATED;
            state = WriteSinglePropertyToSaveInfos(_RightsHolder, "RightsHolder") == Utils.EnumSaveState.UNCHANGED ? state : Utils.EnumSaveState.UPDATED;
            state = WriteCollectionToSaveInfos(_AccountInAccountGroups, "_AccountInAccountGroups") == Utils.EnumSaveState.UNCHANGED ? state : Utils.EnumSaveState.UPDATED;
            state = WriteCollectionToSaveInfos(_BookmarkedProductsColl, "BookmarkedProducts") == Utils.EnumSaveState.UNCHANGED ? state : Utils.EnumSaveState.UPDATED;
            return state;
        }

        protected void SavePrimaryKeyForUserNameToCache()
        {
            // The cache key is built from the upper-cased full type name. For this class that
            // gives "$$__QUARETIX.VALLETRA.BUSINESSLAYER.ACCOUNT_ByUserName_&_". The user name is
            // the second key part, and the entry expires twenty minutes after it is written.
            string key = GetType().ToString().ToUpper();
            key = String.Format("$$__{0}_ByUserName_&_", key);
            _BusinessCore.Cache.Add(key, Username, Attributes.GetPrimaryKey(), 0, 0, 0, 0, 0, 3, DateTime.Now.AddMinutes(20));
        }

        /// <summary>
        /// Looks up the same key that SavePrimaryKeyForUserNameToCache writes. A missing entry, or
        /// one that is not an int, yields int.MinValue, the value this class uses for "no ID".
        /// </summary>
        protected int LoadPrimaryKeyForUserNameFromCache(string UserName)
        {
            string key = GetType().ToString().ToUpper();
            key = String.Format("$$__{0}_ByUserName_&_", key);
            object cached = _BusinessCore.Cache.Get(key, UserName, 0, 0, 0, 0, 0);
            if (cached != null && cached is int)
                return (int)cached;
            else
                return int.MinValue;
        }


        #endregion
        #region Read-only Properties

        #region PK, logická čísla
        /// <summary>
        /// primary kled p?ese vzdy ISOBJECT - id zakaznikova ucu
        /// </summary>
        public int IDAccount
        {
            get
            {
                // The account ID is the generic primary key held by the base attributes. No
                // separate account-ID column is read.
                return ((MicroCore.BaseAttributes)this._Attributes).GetPrimaryKey();
            }
        }

        #endregion

        #region BaseAttributes

        /// <summary>
        /// vraci informaci o tom, zda se jedna o Hosta
        /// </summary>
        public bool IsAnonymous
        {
            get
            {
                // Compares the upper-cased user name with "GUEST", so "guest" and "Guest" are also
                // anonymous. Username must be set, otherwise ToUpper throws.
                return (Username.ToUpper() == "GUEST");
            }
        }
        #endregion

        #endregion
        #region AttributeNames
        /// <summary>
        /// Přihlašovací jméno
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public string Username
        {
            get
            {
                // Every attribute getter first calls CheckAttributes with the attribute's name,
                // before reading the value from _Attributes.
                this.CheckAttributes("Username");
                return _Attributes.Username;
            }
            set
            {
                // Setters pass the old and new values through SetAttrribute and store whatever it
                // returns. Every writable attribute below follows the same pattern.
                _Attributes.Username = SetAttrribute(_Attributes.Username, value);
            }
        }

        /// <summary>
        /// Write-only property. It stores a hash of the given password, never the plain text.
        /// </summary>
        public String Password
        {
            set
            {
                // Null or empty input is ignored and leaves the existing hash unchanged. It cannot
                // be used to clear a password.
                if (value != String.Empty && value != null)
                {
                    String hash = String.Empty;
                    MicroCore.MicroCoreModule.CreateHash(value, ref hash);

                    _Attributes.Password = SetAttrribute(_Attributes.Password, hash);
                }
            }
        }

        /// <summary>
        /// Zahashované heslo pro přihlášení
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public string HashPassword
        {
            get
            {
                // Both this getter and the Password setter work on the same Password attribute.
                // HashPassword returns the stored hash as it is.
                this.CheckAttributes("Password");
                return _Attributes.Password;
            }

            set
            {
                // Stores the value without hashing it, so callers must pass an already hashed
                // string, for example one copied from another account.
                _Attributes.Password = SetAttrribute(_Attributes.Password, value);
            }
        }

        /// <summary>
        /// Počet neúspěšných pokusů o přihlášení
        /// </summary>
        public int LoginAttempts
        {
            get
            {
                this.CheckAttributes("LoginAttempts");
                return _Attributes.LoginAttempts;
            }
        }

        /// <summary>
        /// Uživatel nemůže používat key
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public bool Disabled
        {
            get
            {
                this.CheckAttributes("Disabled");
                return _Attributes.Disabled;
            }
            set
            {
                _Attributes.Disabled = SetAttrribute(_Attributes.Disabled, value);
            }
        }

        /// <summary>
        /// kdy-?e nastal posledni login
        /// </summary>
        public DateTime LastAccess
        {
            get
            {
                this.CheckAttributes("LastAccess");
                return _Attributes.LastAccess;
            }
        }

        /// <summary>
        /// poznámka
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public string Note
        {
            get
            {
                this.CheckAttributes("Note");
                return _Attributes.Note;
            }
            set
            {
                _Attributes.Note = SetAttrribute(_Attributes.Note, value);
            }
        }

        /// <summary>
        /// jestli je zakaznikova dorucovaci adresa verejna a jestli se maji zobrazovat jeho osobni udaje na pripadne verejne aukci
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public bool PublicDeliveryAddress
        {
            get
            {
                this.CheckAttributes("PublicDeliveryAddress");
                return _Attributes.PublicDeliveryAddress;
            }
            set
            {
                _Attributes.PublicDeliveryAddress = SetAttrribute(_Attributes.PublicDeliveryAddress, value);
            }
        }

        /// <summary>
        /// příznak zda-li zákazník chce dostávat novinky o Quaretix Software
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public bool SendNews
        {
            get
            {
                this.CheckAttributes("SendNews");
                return _Attributes.SendNews;
            }
            set
            {
                _Attributes.SendNews = SetAttrribute(_Attributes.SendNews, value);
            }
        }

        /// <summary>
        /// jestli je zákazník firma a potřebuje daňový doklad
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public bool TaxPaperNeeded
        {
            get
            {
                this.CheckAttributes("TaxPaperNeeded");
                return _Attributes.TaxPaperNeeded;
            }
            set
            {
                _Attributes.TaxPaperNeeded = SetAttrribute(_Attributes.TaxPaperNeeded, value);
            }
        }

        /// <summary>
        /// Jestli je účet dealer nebo koncový zákazník
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public bool IsDealer
        {
            get
            {
                this.CheckAttributes("IsDealer");
                return _Attributes.IsDealer;
            }
            set
            {
                _Attributes.IsDealer = SetAttrribute(_Attributes.IsDealer, value);
            }
        }

        /// <summary>
        /// ID držitele práv (obsolete)
        /// </summary>
        public int IDRightsHolder
        {
            get
            {
                this.CheckAttributes("IDRightsHolder");
                return _Attributes.IDRightsHolder;
            }
        }

        /// <summary>
        /// ID objektu v systemu
        /// </summary>
        public int IDISObject
        {
            get
            {
                this.CheckAttributes("IDISObject");
                return ((MicroCore.ISObjectBaseAttributes)_Attributes).IDISObject;
            }
        }

        /// <summary>
        /// primární cenová skupina (obsolete)
        /// </summary>
        public int IDPriceList
        {
            get
            {
                this.CheckAttributes("IDPriceList");
                return _Attributes.IDPriceList;
            }
        }

        /// <summary>
        /// ID úložiště informaci o tom kdo to je
        /// </summary>
        public int IDSubject
        {
            get
            {
                this.CheckAttributes("IDSubject");
                return _Attributes.IDSubject;
            }
        }

        /// <summary>
        /// ID role
        /// </summary>
        public int IDRole
        {
            get
            {
                CheckAttributes("IDRole");
                return _Attributes.IDRole;
            }
            set
            {
                // Values of zero or below are ignored. A positive value eagerly builds the Role
                // object and stores the ID. An UNCHANGED account is raised to UPDATED, while
                // INSERTED and UPDATED states are kept.
                if (value > 0)
                {
                    _AccountRole = new Role(_BusinessCore, value);
                    _Attributes.IDRole = value;
                    if (_SaveState == Utils.EnumSaveState.UNCHANGED)
                        _SaveState = Utils.EnumSaveState.UPDATED;
                }
            }
        }

        /// <summary>
        /// ID rodiciovskeho uctu pro vicekanalove nebo recelerske operace (obsolete)
        /// </summary>
        public int IDParentAccount
        {
            get
            {
                this.CheckAttributes("IDParentAccount");
                return _Attributes.IDParentAccount;
            }
        }

        /// <summary>
        /// jazyk pro tohoto zákazníka (viz komentář k IDInnerLanguage v Order.cs)
        /// </summary>
        public int IDLanguage
        {
            get
            {
                this.CheckAttributes("IDLanguage");
                return _Attributes.IDLanguage;
            }
        }

        /// <summary>
        /// preferovaný platební způsob
        /// </summary>
        public int IDPaymentMethod
        {
            get
            {
                this.CheckAttributes("IDPaymentMethod");
                return _Attributes.IDPaymentMethod;
            }
        }

        /// <summary>
        /// preferovaný způsob doručení
        /// </summary>
        public int IDDeliveryMethod
        {
            get
            {
                this.CheckAttributes("IDDeliveryMethod");
                return _Attributes.IDDeliveryMethod;
            }
        }

        /// <summary>
        /// měna
        /// </summary>
        public int IDCurrency
        {
            get
            {
                this.CheckAttributes("IDCurrency");
                return _Attributes.IDCurrency;
            }
        }
        #endregion
        #region Related Objects

        /// <summary>
        /// role
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public Role AccountRole
        {
            get
            {
                // GetPropertyValue receives the cached object and the current IDRole. Its result
                // is written back into _AccountRole, so later reads reuse it. The other
                // related-object getters below work the same way with their own ID.
                return (Role)(_AccountRole = (Role)GetPropertyValue("AccountRole", _AccountRole, IDRole));
            }
            set
            {
                // SetProperty updates IDRole by reference. It uses the new role's IDRole, or
                // int.MinValue when the role is cleared with null. The other related-object
                // setters below follow this pattern.
                _AccountRole = (Role)SetProperty(_AccountRole, value, ref _Attributes.IDRole, value != null ? value.IDRole : int.MinValue);
            }
        }

        /// <summary>
        /// vcetně informace o jménu a adrese účtu
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public Subject Subject
        {
            get
            {
                return (Subject)(_Subject = (Subject)GetPropertyValue("Subject", _Subject, IDSubject));
            }
            set
            {
                _Subject = (Subject)SetProperty(_Subject, value, ref _Attributes.IDSubject, value != null ? value.IDSubject : int.MinValue);
            }
        }

        public Subject SubjectObject
        {
            get
            {
                // Guarantees a Subject: when none is stored or linked, a new one is created and
                // assigned through the Subject setter. This links its IDSubject and makes
                // SaveAttrs save it with the account.
                if (this.Subject == null)
                {
                    this.Subject = new Subject(_BusinessCore);
                }

                return this.Subject;
            }
        }


        /// <summary>
        /// pokud existuje vazba na nadřízený úči tak tento účet
        /// </summary>
        public RightsHolder RightsHolder
        {
            get
            {
                // Read-only. A RightsHolder is either created by the new-account constructors or
                // loaded from IDRightsHolder, and cached in _RightsHolder after the first read.
                return _RightsHolder = (RightsHolder)GetPropertyValue("RightsHolder", (BaseBusinessObject)_RightsHolder, IDRightsHolder);
            }
        }

        /// <summary>
        /// preferovany ceník pro zákazníka 
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public PriceList PreSelectPriceList
        {
            get
            {
                return _PreSelectPriceList = (PriceList)GetPropertyValue("PreSelectPriceList", (BaseBusinessObject)_PreSelectPriceList, IDPriceList);
            }
            set
            {
                _PreSelectPriceList = (PriceList)SetProperty(_PreSelectPriceList, value, ref _Attributes.IDPriceList, value != null ? value.IDPriceList : int.MinValue);
            }
        }

        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public PaymentMethod PaymentMethod
        {
            get
            {
                return (PaymentMethod)(_PaymentMethod = (PaymentMethod)GetPropertyValue("PaymentMethod", (BaseBusinessObject)_PaymentMethod, IDPaymentMethod));
            }
            set
            {
                _PaymentMethod = (PaymentMethod)SetProperty(_PaymentMethod, value, ref _Attributes.IDPaymentMethod, value != null ? value.IDPaymentMethod : int.MinValue);
            }
        }

        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public Language Language
        {
            get
            {
                return (Language)(_Language = (Language)GetPropertyValue("Language", (BaseBusinessObject)_Language, IDLanguage));
            }
            set
            {
                _Language = (Language)SetProperty(_Language, value, ref _Attributes.IDLanguage, value != null ? value.IDLanguage : int.MinValue);
            }
        }

        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public Currency Currency
        {
            get
            {
                return (Currency)(_Currency = (Currency)GetPropertyValue("Currency", (BaseBusinessObject)_Currency, IDCurrency));
            }
            set
            {
                _Currency = (Currency)SetProperty(_Currency, value, ref _Attributes.IDCurrency, value != null ? value.IDCurrency : int.MinValue);
            }
        }

        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public DeliveryMethod DeliveryMethod
        {
            get
            {
                return (DeliveryMethod)(_DeliveryMethod = (DeliveryMethod)GetPropertyValue("DeliveryMethod", (BaseBusinessObject)_DeliveryMethod, IDDeliveryMethod));
            }
            set
            {
                _DeliveryMethod = (DeliveryMethod)SetProperty(_DeliveryMethod, value, ref _Attributes.IDDeliveryMethod, value != null ? value.IDDeliveryMethod : int.MinValue);
            }
        }

        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true)]
        public Account ParentAccount
        {
            get
            {
                // Read-only here. The parent is set only through the internal sub-account
                // constructor, which also writes IDParentAccount.
                return _ParentAccount = (Account)GetPropertyValue("ParentAccount", (BaseBusinessObject)_ParentAccount, IDParentAccount);
            }
        }

        private WantedProductForWeddingCollection WantedProductForWeddings
        {
            get
            {
                return _WantedProductForWeddings;
            }
            set
            {
                _WantedProductForWeddings = value;
            }
        }

        private WishedProductCollection WishedProducts
        {
            get
            {
                return _WishedProducts;
            }
            set
            {
                _WishedProducts = value;
            }
        }
        #endregion
        #region  Dependant properties
        /// <summary>
        /// Kolekce záložek zákazníka
        /// </summary>
        public BookmarkedProductCollectionForAccount BookmarkedProductsColl
        {
            get
            {
                // Created on first access and bound to this account. SaveAttrs saves it only when
                // it has been created, so untouched bookmarks cause no writes.
                if (_BookmarkedProductsColl == null)
                    _BookmarkedProductsColl = new BookmarkedProductCollectionForAccount(_BusinessCore, "BookmarkedProducts", this);
                return _BookmarkedProductsColl;
            }
        }
        public SelectedProductCollection BookmarkedProducts
        {
            get
            {
                // Built once, as a snapshot of BookmarkedProductsColl, with one SelectedProduct
                // per bookmark. After that it is kept in step only by AddBookmarkedProduct and
                // RemoveBookmarkedProduct, which update it if it already exists.
                if (_BookmarkedProducts == null)
                {
                    _BookmarkedProducts = new SelectedProductCollection(_BusinessCore, "BokmarkedProducts");
                    // ManuallyFilled is set before any item is added. The collection is then
                    // filled by the loop below from the bookmarks.
                    _BookmarkedProducts.ManuallyFilled = true;
                    for (int i = 0; i < BookmarkedProductsColl.Count; i++)
                    {
                        Quaretix.ValleTra.BusinessLayer.SelectedProduct SelProd = new SelectedProduct(_BusinessCore, BookmarkedProductsColl[i].Product);
                        _BookmarkedProducts.Add(SelProd);
                    }

                }

                return _BookmarkedProducts;
            }
        }

        /// <summary>
        /// collection of orders of this account
        /// </summary>
        public OrderCollection Orders
        {
            get
            {
                // The field is typed as OrderCollection but holds an AccountOrderCollection, built
                // for this account on first access.
                if (_Orders == null)
                    _Orders = new AccountOrderCollection(_BusinessCore, "Orders", this);

                return _Orders;
            }
        }

        /// <summary>
        /// Vytvoší novou objednávku a přidá ji do kolekce Orders, pokud je nějaká kolekce naplněna. Používat v případě, kdyz je účastnícká strana Order účet v Accountu
        /// </summary>
        public Order AddNewOrder()
        {
            Order resultOrder = new Order(_BusinessCore, this);
            // Adds the new order only when the Orders collection has already been created. Going
            // through the property when _Orders is null would create it just to hold one order.
            // With no collection yet, the caller gets the order alone.
            if (_Orders != null)
                Orders.Add(resultOrder);
            return resultOrder;
        }

        /// <summary>
        /// Vytvoší novou objednávku a přidá ji do kolekce Orders, pokud je nějaká kolekce naplněna. Používat v případě, kdyz je účastnícká strana Order účet v Parnerovi
        /// </summary>
        public Order AddNewOrder(Account Partner)
        {
            // Same rule as the single-argument overload. The Partner account is passed to the
            // Order constructor alongside this account.
            Order resultOrder = new Order(_BusinessCore, this, Partner);
            if (_Orders != null)
                Orders.Add(resultOrder);
            return resultOrder;
        }

        private DiscountForAccountCollection DiscountForAccounts
        {
            get
            {
                return _DiscountForAccounts;
            }
            set
            {
                _DiscountForAccounts = value;
            }
        }


        public AccountCollection SubAccounts
        {
            get
            {
                // Created from IDAccount rather than from this object, so it takes the account's
                // primary key as it is on first access.
                if (_SubAccounts == null)
                    _SubAccounts = new SubAccountCollection(_BusinessCore, "SubAccounts", IDAccount);
                return _SubAccounts;
            }
        }

        /// <summary>
        /// vazby ucet-skupina; erpovsky vztah v1:mn
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true, "Account")]
        public AccountInAccountGroupCollectionForAccount AccountInAccountGroups
        {
            get
            {
                // The link collection between this account and its groups. AddAccountGroup,
                // DefaultInPriceGroup and GroupDiscount all go through this property, so any of
                // them can cause it to be created.
                if (_AccountInAccountGroups == null)
                    _AccountInAccountGroups = new AccountInAccountGroupCollectionForAccount(_BusinessCore, "AccountInAccountGroups", this);
                return _AccountInAccountGroups;
            }
        }
        #endregion
        #region Module Handling

        protected override MicroCore.BaseAttributes Attributes
        {
            get
            {
                // Returns the concrete AccountAttributes instance that every attribute getter and
                // setter reads and writes.
                return _Attributes;
            }
        }

        /// <summary>
        /// Left empty because _Attributes is already created where it is declared.
        /// </summary>
        protected override void CreateAttributes()
        {
        }

        /// <summary>
        /// Every module call in this class, including the password-reset methods, goes to this
        /// account module. Those methods cast the result to AccountModule.
        /// </summary>
        protected override MicroCore.BaseModule Get_Module()
        {
            return _BusinessCore.MicroCore.Users.Accounts.Account;
        }
        #endregion
        #region Attributes

        /// <summary>
        /// Holds all column values of the account row. Created once per instance and filled by the
        /// base loading code.
        /// </summary>
        MicroCore.Users.Accounts.AccountAttributes _Attributes = new MicroCore.Users.Accounts.AccountAttributes();
        /// <summary>
        /// The derived SelectedProduct view of the bookmarks. It stays null until
        /// BookmarkedProducts is read.
        /// </summary>
        SelectedProductCollection _BookmarkedProducts = null;
        /// <summary>
        /// Set by callers through the FromOrder property. SaveAttrs reads it to decide whether an
        /// existing account is written at all.
        /// </summary>
        bool _FromOrder = false;
        /// <summary>
        /// The cached link to the default price group. DefaultInPriceGroup fills it from
        /// AccountInAccountGroups on first read.
        /// </summary>
        AccountInAccountGroup _DefaultInPriceGroup = null;

        #endregion
        #region GET Wrappers


        #endregion
        #region SET Wrappers

        #endregion
        #region Metody pro Vazby

        /// <summary>
        /// vytvori novou subjectovou polozku
        /// </summary>
        /// <returns>subject</returns>

        public Subject CreateNewSubject()
        {
            // Replaces the cached subject directly, without SetProperty, so IDSubject is not
            // changed here. SaveAttrs saves the new subject and then copies its ID into the
            // attributes.
            _Subject = new Subject(_BusinessCore);
            return this._Subject;
        }

        /// <summary>
        /// vytvori partnerskou ucet
        /// </summary>
        public Account CreateSubAccount()
        {
            // The new sub-account takes this account as its parent, so this account must already
            // have been saved or the constructor throws.
            return new Account(_BusinessCore, this);
        }

        public AccountGroupCollection AccountGroupCollection
        {
            get
            {
                // Built for this account on first access and cached for later reads.
                if (_AccountGroupCollectionForAccount == null)
                    _AccountGroupCollectionForAccount = new AccountGroupCollectionForAccount(_BusinessCore, "AccountGroupsForAccount", this);

                return _AccountGroupCollectionForAccount;
            }
        }
        #endregion
        #region Metody pro přidání a firmu

        /// <summary>
        /// Pøidání Skupiny do Účtu, prostřednictvím založení ISObjectBase typu ACCOUNTINACCOUNTGROUP.
        /// </summary>
        /// <param name="inAccountGroup"></param>
        public AccountInAccountGroup AddAccountGroup(AccountGroup inAccountGroup)
        {
            // Only creates the link object and adds it to AccountInAccountGroups. It is written
            // when the account is saved, because SaveAttrs saves that collection.
            AccountInAccountGroup result = new AccountInAccountGroup(_BusinessCore, this, inAccountGroup, true);
            AccountInAccountGroups.Add(result);
            return result;
        }

        /// <summary>
        /// Přidání zakrzné stránky do Bookmarks Kolekce
        /// </summary>
        /// <param name="Product"></param>
        public BookmarkedProduct AddBookmarkedProduct(Product Product)
        {
            // Looks for an existing bookmark by the product's primary key first. Adding the same
            // product twice returns the existing bookmark and creates no duplicate.
            BookmarkedProduct bkmProduct = BookmarkedProductsColl.FindBookmark(Product.PrimaryKey);

            if (bkmProduct == null)
            {
                bkmProduct = new BookmarkedProduct(_BusinessCore, Product, this, true);
                BookmarkedProductsColl.Add(bkmProduct);
                // Keeps the derived SelectedProduct view in step, but only when it has been built.
                // Otherwise its first build will include the new bookmark.
                if (_BookmarkedProducts != null)
                    _BookmarkedProducts.Add(new SelectedProduct(_BusinessCore, bkmProduct.Product));
            }

            return bkmProduct;
        }

        /// <summary>
        /// Přidání zakrzné stránky do Bookmarks Kolekce
        /// </summary>
        /// <param name="IDProduct"></param>
        public BookmarkedProduct AddBookmarkedProduct(int IDProduct)
        {
            // Builds a Product from the ID and delegates, so the same duplicate check applies.
            Product testProduct = new Product(_BusinessCore, IDProduct);
            return AddBookmarkedProduct(testProduct);
        }

        public void RemoveBookmarkedProduct(int IDProduct)
        {
            // Removes the bookmark from the link collection. Then it removes the first
            // SelectedProduct with the same IDProduct from the derived view, if that view exists.
            // The loop stops after one removal.
            BookmarkedProductsColl.RemoveBookmark(IDProduct);

            if (_BookmarkedProducts != null)
                for (int i = 0; i < _BookmarkedProducts.Count; i++)
                {
                    if (_BookmarkedProducts[i].IDProduct == IDProduct)
                    {
                        _BookmarkedProducts.Remove(i);
                        break;
                    }
                }
        }
        public void RemoveBookmarkedProduct(Product Product)
        {
            RemoveBookmarkedProduct(Product.IDProduct);
        }

        private void RemoveAccountGroup(AccountGroup AccountGroup)
        {
            // Unlike AddAccountGroup, the link is created with false as the last argument, marked
            // deleted and saved at once. It does not wait for the account's next save.
            AccountInAccountGroup accInAccGroup = new AccountInAccountGroup(_BusinessCore, this, AccountGroup, false);
            accInAccGroup.SignedAsDeleted(true);
            accInAccGroup.Save();

        }
        #endregion

        #region Metody pro práci s objednavkami

        public Order CreateNewOrder()
        {
            Order orderResult = null;
            // The new order is not added to Orders. CreateNewOrderAnAddToColl does that.
            orderResult = new Order(_BusinessCore, this);
            return orderResult;
        }

        public Order CreateNewOrderAnAddToColl()
        {
            Order Order = CreateNewOrder();
            // Goes through the Orders property, so the collection is created if needed before the
            // order is added. This differs from AddNewOrder, which skips the add when the
            // collection has not been created.
            Orders.Add(Order);
            return Order;
        }

        #endregion

        #region Metody pro obnovení hesla

        /// <summary>
        /// ztracené heslo - deaktivace platinosti žádostí PARAM_GeneratedPasswordValidityTime	IDAccount
        /// </summary>
        public void DisableNewPasswordReguest()
        {
            MicroCore.Users.Accounts.AccountModule module = (MicroCore.Users.Accounts.AccountModule)Get_Module();
            MicroCore.RESULT_STATE module_result;

            // Any result other than FINISHED becomes an exception built from the module's
            // LastException. On success the method returns nothing.
            if ((module_result = module.DisableRequestForNewPassword(IDAccount)) != Quaretix.ValleTra.MicroCore.RESULT_STATE.FINISHED)
                throw _BusinessCore.GetExceptionByResult(module_result, module.LastException);
        }

        /// <summary>
        /// Spušt¨ní žádostí o nov heslo
        /// </summary>
        /// <returns>doèasný kód, kter je poslán emailem</returns>
        public string WriteNewPasswordRequest()
        {
            // The "N" format gives 32 hex digits with no hyphens. This code is stored for the
            // account and returned only after the module reports FINISHED.
            string returnString = System.Guid.NewGuid().ToString("N");
            MicroCore.Users.Accounts.AccountModule module = (MicroCore.Users.Accounts.AccountModule)Get_Module();
            MicroCore.RESULT_STATE module_result;

            if ((module_result = module.WriteRequestForNewPassword(returnString, IDAccount)) == Quaretix.ValleTra.MicroCore.RESULT_STATE.FINISHED)
                return returnString;
            else
                throw _BusinessCore.GetExceptionByResult(module_result, module.LastException);
        }


        /// <summary>
        /// Metoda zjistí jestli je požadavek pro zmìnu hesla platný
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="ValidityTime">poèet dnu, platnosti žádosti</param>
        public bool ValidNewPasswordRequest(string Code, int ValidityTime)
        {
            bool returnBool = false;
            MicroCore.Users.Accounts.AccountModule module = (MicroCore.Users.Accounts.AccountModule)Get_Module();
            MicroCore.RESULT_STATE module_result;
            string Acode = String.Empty;
            DateTime Atime = new DateTime();

            // Reads back the stored code and its time for this account. Any non-FINISHED result
            // throws instead of returning false.
            if ((module_result = module.ReadRequestForNewPassword(IDAccount, ref Acode, ref Atime)) == Quaretix.ValleTra.MicroCore.RESULT_STATE.FINISHED)
            {
                // The request is valid while the stored time plus ValidityTime days is still in
                // the future. For example, a request stored at noon with ValidityTime 2 is
                // accepted until noon two days later.
                Atime = Atime.AddDays(ValidityTime);
                // The code comparison ignores case, and an empty stored code is always rejected.
                // Code must not be null, since ToLower is called on it.
                if ((System.DateTime.Now < Atime) &&
                    (Acode.ToLower().CompareTo(Code.ToLower()) == 0) &&
                    Acode != String.Empty)
                    returnBool = true;
                return returnBool;
            }
            else
                throw _BusinessCore.GetExceptionByResult(module_result, module.LastException);
        }

        #endregion

        #region Helper Metody
        /// <summary>
        /// urcuje zda-li se nacitaji vazby ze serece ci ne
        /// </summary>
        public bool FromOrder
        {
            get
            {
                return _FromOrder;
            }
            set
            {
                _FromOrder = value;
            }
        }

        /// <summary>
        /// vraci infomraci o typu uctu podle bludistvi a enumu viz BussinesConfig
        /// </summary>
        public EnumAccountType GetAccountType()
        {
            // Checked in order. IsDealer wins. Otherwise an account with no subject, or whose
            // subject has IDFirm equal to int.MinValue, is an end customer. Every other account is
            // a company.
            if (IsDealer)
                return EnumAccountType.DEALER;
            else
                if ((Subject == null) || (Subject.IDFirm == int.MinValue))
                return EnumAccountType.ENDCUSTOMER;
            else
                return EnumAccountType.COMPANY;
        }
        #endregion

        #region Pomocné properties

        #region Promo, spravuje web

        /// <summary>
        /// slevy, ktere akcepuje ucet
        /// </summary>
        [Quaretix.ValleTra.BusinessLayer.ExchangeAttrs(true, "Account", "RightsHolder")]
        public DiscountForRightsHolderCollection Discounts
        {
            get
            {
                // Reads discounts through the RightsHolder property, which loads the rights holder
                // from IDRightsHolder when it has not been cached.
                return RightsHolder.DiscountsForRightHolder;
            }
        }


        /// <summary>
        /// interni asociacni ucet, kterym se primarne urcuje sleva
        /// </summary>
        public AccountGroup DefaultPriceGroup
        {
            get
            {
                if (DefaultInPriceGroup != null)
                    return DefaultInPriceGroup.AccountGroup;
                return null;
            }

            set
            {
                // Four cases. An existing default replaced by a group with a different
                // IDAccountGroup has its link marked deleted, and a new link is added and cached.
                // The same group changes nothing. A null value marks the existing link deleted.
                // With no default yet, a link to the new group is only added.
                AccountInAccountGroup NewDefaultInPriceGroup = null;
                if (DefaultInPriceGroup != null)
                {
                    if (value != null)
                    {
                        if (value.IDAccountGroup != DefaultInPriceGroup.IDAccountGroup)
                        {
                            DefaultInPriceGroup.SignedAsDeleted(true);
                            NewDefaultInPriceGroup = AddAccountGroup(value);
                            // Only this branch updates the cache. After the null case the cache
                            // still points at the link marked deleted. After the first-add case it
                            // stays null, so the next read searches AccountInAccountGroups again.
                            _DefaultInPriceGroup = NewDefaultInPriceGroup;
                        }
                    }
                    else
                    {
                        if (DefaultInPriceGroup != null)
                            DefaultInPriceGroup.SignedAsDeleted(true);
                    }
                }
                else
                {
                    if (value != null)
                    {
                        AddAccountGroup(value);
                    }
                }
            }
        }


        /// <summary>
        /// interni vztah kyterym se primarne urcuje sleva
        /// </summary>
        public AccountInAccountGroup DefaultInPriceGroup
        {
            get
            {
                if (_DefaultInPriceGroup == null)
                {
                    // Picks the first link whose group has type PRICEACCOUNT. If there is none,
                    // the field stays null and every later read searches again.
                    _DefaultInPriceGroup = AccountInAccountGroups.FindFirstAccountGroupByType(AccountGroup.EnumAccountGroupType.PRICEACCOUNT);
                }
                return _DefaultInPriceGroup;
            }

            set
            {
                // Reads through the getter, so a not-yet-cached default is looked up first. Any
                // existing default link is marked deleted before being replaced by the new value,
                // which is not added to AccountInAccountGroups here.
                if (DefaultInPriceGroup == null)
                {
                    _DefaultInPriceGroup = value;
                }
                else
                {
                    DefaultInPriceGroup.SignedAsDeleted(true);
                    _DefaultInPriceGroup = value;
                }
            }
        }

        /// <summary>
        /// prímá osobní sleva uživatele
        /// </summary>
        public double PersonalDiscount
        {
            get
            {
                // Returns int.MinValue when the rights holder has no personal discount, so callers
                // must treat that value as "no discount" rather than as a number.
                if (this.RightsHolder.PersonalDiscount == null)
                    return int.MinValue;
                else
                    return this.RightsHolder.PersonalDiscount.Value;
            }
            set
            {
                Quaretix.ValleTra.BusinessLayer.Discount oDisc = this.RightsHolder.PersonalDiscount;

                // Creates the personal discount through the rights holder on first assignment.
                // Later assignments only change its Value.
                if (oDisc == null)
                {
                    oDisc = this.RightsHolder.AddPersonalDiscount();
                    oDisc.Value = value;
                }
                else
                {
                    oDisc.Value = value;
                }

            }
        }


        /// <summary>
        /// pokud existuje vazba na e-shopovou skupinu, pak procentuální sleva na skupinu
        /// </summary>
        public double GroupDiscount
        {
            get
            {
                // Returns the highest AccountGroupDiscount across all group links. For groups with
                // 5 and 12 it returns 12. With no links, the int.MinValue start value is returned.
                double result = int.MinValue;
                for (int i = 0; i < AccountInAccountGroups.Count; i++)
                {
                    if (AccountInAccountGroups[i].AccountGroup.AccountGroupDiscount > result)
                        result = AccountInAccountGroups[i].AccountGroup.AccountGroupDiscount;
                }
                return result;
            }
        }


        /// <summary>
        /// jméno kontaktní osoby
        /// </summary>
        public string ContactPersonSurname
        {
            get
            {
                // The contact getters read through the Subject property, which may load the
                // subject, and return null when there is no subject or contact address.
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    return this.Subject.ContactAddress.Surname;
                else
                    return null;
            }
            set
            {
                // Setting any contact field has no effect when there is no subject or contact
                // address. Nothing is created, and no error is raised.
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    this.Subject.ContactAddress.Surname = value;
            }
        }

        /// <summary>
        /// stát kontaktní osoby
        /// </summary>
        public string ContactPersonState
        {
            get
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    return this.Subject.ContactAddress.State;
                else
                    return null;
            }
            set
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    this.Subject.ContactAddress.State = value;
            }
        }


        /// <summary>
        /// email kontaktní osoby
        /// </summary>
        public string ContactPersonEmail
        {
            get
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    return this.Subject.ContactAddress.Email;
                else
                    return null;
            }
            set
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    this.Subject.ContactAddress.Email = value;
            }
        }


        /// <summary>
        /// telefon kontaktní osoby
        /// </summary>
        public string ContactPersonPhone
        {
            get
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    return this.Subject.ContactAddress.Phone;
                else
                    return null;
            }
            set
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    this.Subject.ContactAddress.Phone = value;
            }
        }

        /// <summary>
        /// fax kontaktní osoby
        /// </summary>
        public string ContactPersonFax
        {
            get
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    return this.Subject.ContactAddress.Fax;
                else
                    return null;
            }
            set
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    this.Subject.ContactAddress.Fax = value;
            }
        }

        /// <summary>
        /// jmeno kontaktní osoby
        /// </summary>
        public string ContactPersonFirstName
        {
            get
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    return this.Subject.ContactAddress.FirstName;
                else
                    return null;
            }
            set
            {
                if (this.Subject != null && this.Subject.ContactAddress != null)
                    this.Subject.ContactAddress.FirstName = value;
            }
        }

        public AccountOrdersSummary OrderSummary
        {
            get
            {
                // Queried once per Account instance on first read and cached. Orders added later
                // are not reflected until a new Account object is used.
                if (_OrdersSummary == null)
                {
                    _OrdersSummary = new AccountOrdersSummary();
                    _OrdersSummary.LoadOrdersSummary(_BusinessCore.DBEngineMod, this.PrimaryKey);
                }
                return _OrdersSummary;
            }
        }

        public MerchantAccountOrdersSummary MerchantOrderSummary
        {
            get
            {
                if (_MerchantOrdersSummary == null)
                {
                    // Loading and calculating happen together here, because CalculateSummary only
                    // folds the rows that LoadOrdersSummary collected.
                    _MerchantOrdersSummary = new MerchantAccountOrdersSummary();
                    _MerchantOrdersSummary.LoadOrdersSummary(_BusinessCore.DBEngineMod, this.PrimaryKey);
                    _MerchantOrdersSummary.CalculateSummary(_BusinessCore);
                }

                return _MerchantOrdersSummary;
            }
        }



        #endregion

        #endregion
        #region summary

        private AccountOrdersSummary _OrdersSummary = null;
        private MerchantAccountOrdersSummary _MerchantOrdersSummary = null;


        /// <summary>
        /// A plain holder for order counts and totals, filled by LoadOrdersSummary. Every field
        /// starts at zero, including IDCurrency, so an account with no matching orders reports zero
        /// everywhere.
        /// </summary>
        public class AccountOrdersSummary
        {
            double _Count = 0;
            double _TotalPrice = 0;
            double _TotalPriceWithVAT = 0;
            int _IDCurrency;
            double _OrderedItemsPrice = 0d;
            double _OrderedItemsPriceWithVat = 0; 

            public double Count
            {
                get
                {
                    return _Count;
                }

                set
                {
                    _Count = value;
                }
            }

            public double TotalPrice
            {
                get
                {
                    return _TotalPrice;
                }

                set
                {
                    _TotalPrice = value;
                }
            }

            public double TotalPriceWithVAT
            {
                get
                {
                    return _TotalPriceWithVAT;
                }

                set
                {
                    _TotalPriceWithVAT = value;
                }
            }

            public int IDCurrency
            {
                get
                {
                    return _IDCurrency;
                }

                set
                {
                    _IDCurrency = value;
                }
            }      

            internal virtual void LoadOrdersSummary(Quaretix.ValleTra.DatabaseLayer.DBEngine dbengine, int IDAccount)
            {
                System.Text.StringBuilder SbSQL = new System.Text.StringBuilder();   
                // Sums the merchant prices per currency over the account's orders. It leaves out
                // orders whose intInnerOrderState is 3 or 4, and orders whose ISObject row is
                // flagged as deleted.
                SbSQL.Append("SELECT Count(*),Sum(numMerchantPrice) as OrderItemsPrice, Sum(numMerchantPriceWithVAt) as OrderItemsPriceWithVat ,Sum(numMerchantPriceAndPayment) as TotalPrice, Sum(numMerchantPriceAndPaymentWithVAT) as TotalPriceWithVat,intIDCurrency ");
                SbSQL.Append(" FROM [Order] INNER JOIN ISOBJECT ON ISObject.intIDISObject = [Order].intIDISObject ");
                SbSQL.Append(String.Format(" WHERE intIDOrderingAccount ={0}  and intInnerOrderState<>3 and  intInnerOrderState<>4 ", IDAccount));
                SbSQL.Append(" AND IsNull(ISObject.bitIsDeleted,0)=0 ");
                SbSQL.Append(" GROUP BY intIDCurrency ");
                // Rows are sorted by TotalPrice, highest first, and only the first row is read
                // below. So the result describes the single currency with the largest total.
                // Orders in other currencies are not added in.
                SbSQL.Append(" ORDER BY TotalPrice desc");

                System.Data.SqlClient.SqlDataReader reader = dbengine.ExecuteReader(System.Data.CommandType.Text, SbSQL.ToString());
                try
                {
                    // With no rows, nothing is assigned and the zero defaults remain. Each column
                    // is checked for NULL separately, so a NULL sum leaves only that value at
                    // zero.
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0)) Count = reader.GetInt32(0);
                        if (!reader.IsDBNull(1)) OrderedItemsPrice = reader.GetDouble(1);
                        if (!reader.IsDBNull(2)) OrderedItemsPriceWithVat = reader.GetDouble(2);
                        if (!reader.IsDBNull(3)) TotalPrice = reader.GetDouble(3);
                        if (!reader.IsDBNull(4)) TotalPriceWithVAT = reader.GetDouble(4);
                        if (!reader.IsDBNull(5)) IDCurrency = reader.GetInt32(5);
                    }
                }
                finally
                {
                    // The reader is closed in finally, so it is released even when a read or
                    // conversion throws.
                    reader.Close();
                }

            }


            public double OrderedItemsPrice
            {
                get
                {
                    return _OrderedItemsPrice;
                }

                set
                {
                    _OrderedItemsPrice = value;
                }
            }

            public double OrderedItemsPriceWithVat
            {
                get
                {
                    return _OrderedItemsPriceWithVat;
                }

                set
                {
                    _OrderedItemsPriceWithVat = value;
                }
            }
        }

        /// <summary>
        /// Extends the plain summary by collecting one AccountOrdersSummary per root currency in
        /// list. CalculateSummary then folds them into its own totals, in the default currency.
        /// </summary>
        public class MerchantAccountOrdersSummary:AccountOrdersSummary
        {
            List<AccountOrdersSummary> list = new List<AccountOrdersSummary>();

            internal void CalculateSummary(BusinessCore Core)
            {
                // Rows already in the default currency are added as they are. All others are
                // converted with their currency's RootCurrencyExchangeRate through
                // CalcPrice.ExchangeCurrency.
                int iDDCUrr = Core.PriceModule.DefaultCurrency.IDCurrency;
                for (int i = 0; i < list.Count; i++)
                {
                    // Order counts are summed across all rows whatever their currency. Rows with 3
                    // and 2 orders give Count 5. The method must run once after loading, since
                    // every total uses += and a second call would add the rows again.
                    this.Count += list[i].Count;
                    if (list[i].IDCurrency == iDDCUrr)
                    {
                        OrderedItemsPrice += list[i].OrderedItemsPrice;
                        OrderedItemsPriceWithVat += list[i].OrderedItemsPriceWithVat;
                        TotalPrice += list[i].TotalPrice;
                        TotalPriceWithVAT += list[i].TotalPriceWithVAT;
                    }
                    else
                    {
                        Currency cur = Core.GetCurrency(list[i].IDCurrency);
                        this.OrderedItemsPrice += Modules.PriceModule.CalcPrice.ExchangeCurrency(list[i].OrderedItemsPrice, cur.RootCurrencyExchangeRate);
                        OrderedItemsPriceWithVat += Modules.PriceModule.CalcPrice.ExchangeCurrency(list[i].OrderedItemsPriceWithVat, cur.RootCurrencyExchangeRate);
                        TotalPrice += Modules.PriceModule.CalcPrice.ExchangeCurrency(list[i].TotalPrice, cur.RootCurrencyExchangeRate);
                        TotalPriceWithVAT += Modules.PriceModule.CalcPrice.ExchangeCurrency(list[i].TotalPriceWithVAT, cur.RootCurrencyExchangeRate);
                    }

                }
            }

            internal override void LoadOrdersSummary(Quaretix.ValleTra.DatabaseLayer.DBEngine dbengine, int IDAccount)
            {
                System.Text.StringBuilder SbSQL = new System.Text.StringBuilder();
                // Each price is multiplied by the exchange rate stored on its order, and the rows
                // are grouped by intIDRootCurrency. The filters match the base query, and there is
                // no ordering because every row is kept.
                SbSQL.Append("SELECT Count(*),Sum(numMerchantPrice * numExchangeRateUsedForConversion) as OrderItemsPrice, Sum(numMerchantPriceWithVAt * numExchangeRateUsedForConversion) as OrderItemsPriceWithVat ,Sum(numMerchantPriceAndPayment * numExchangeRateUsedForConversion) as TotalPrice, Sum(numMerchantPriceAndPaymentWithVAT * numExchangeRateUsedForConversion) as TotalPriceWithVat,intIDRootCurrency ");
                SbSQL.Append(" FROM [Order] INNER JOIN ISOBJECT ON ISObject.intIDISObject = [Order].intIDISObject ");
                SbSQL.Append(String.Format(" WHERE intIDOrderingAccount ={0}  and intInnerOrderState<>3 and  intInnerOrderState<>4 ", IDAccount));
                SbSQL.Append(" AND IsNull(ISObject.bitIsDeleted,0)=0 ");
                SbSQL.Append(" GROUP BY intIDRootCurrency ");

                System.Data.SqlClient.SqlDataReader reader = dbengine.ExecuteReader(System.Data.CommandType.Text, SbSQL.ToString());
                try
                {
                    // Reads every row, unlike the base version, adding one summary per root
                    // currency to list. The object's own totals stay at zero until
                    // CalculateSummary runs.
                    while (reader.Read())
                    {
                        AccountOrdersSummary aos = new AccountOrdersSummary();
                        if (!reader.IsDBNull(0)) aos.Count = reader.GetInt32(0);
                        if (!reader.IsDBNull(1)) aos.OrderedItemsPrice = reader.GetDouble(1);
                        if (!reader.IsDBNull(2)) aos.OrderedItemsPriceWithVat = reader.GetDouble(2);
                        if (!reader.IsDBNull(3)) aos.TotalPrice = reader.GetDouble(3);
                        if (!reader.IsDBNull(4)) aos.TotalPriceWithVAT = reader.GetDouble(4);
                        if (!reader.IsDBNull(5)) aos.IDCurrency = reader.GetInt32(5);
                        this.list.Add(aos);
                    }
                }
                finally
                {
                    reader.Close();
                }

            }
        }

        #endregion
    }
}
