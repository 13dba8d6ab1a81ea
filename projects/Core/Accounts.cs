using System;
using Quaretix.ValleTra.MicroCore;

namespace Quaretix.ValleTra.BusinessLayer
{
    // The objects around an account: role, subject and address, rights holder and discounts, groups,
    // orders and sub-accounts.

    public enum EnumAccountType
    {
        DEALER,
        ENDCUSTOMER,
        COMPANY
    }

    public class RoleAttributes : BaseAttributes
    {
        /// <summary>
        /// int.MinValue marks a key that is not set. Every ID field in these attribute classes
        /// starts from it, so an object that was never saved carries int.MinValue rather than 0.
        /// </summary>
        public int IDRole = int.MinValue;
        public string Name = string.Empty;

        public override int GetPrimaryKey() { return IDRole; }
        public override void SetPrimaryKey(int Value) { IDRole = Value; }
    }

    public class Role : BaseBusinessObject
    {
        private RoleAttributes _Attributes = new RoleAttributes();

        public Role(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDRole { get { return _Attributes.IDRole; } }
    }

    public class AddressAttributes : BaseAttributes
    {
        public int IDAddress = int.MinValue;
        public string FirstName = string.Empty;
        public string Surname = string.Empty;
        public string State = string.Empty;
        public string Email = string.Empty;
        public string Phone = string.Empty;
        public string Fax = string.Empty;
        public string Street = string.Empty;
        public string City = string.Empty;
        public string ZIP = string.Empty;

        public override int GetPrimaryKey() { return IDAddress; }
        public override void SetPrimaryKey(int Value) { IDAddress = Value; }
    }

    public class Address : BaseBusinessObject
    {
        private AddressAttributes _Attributes = new AddressAttributes();

        public Address(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public Address(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDAddress { get { return _Attributes.IDAddress; } }

        public string FirstName
        {
            get { CheckAttributes("FirstName"); return _Attributes.FirstName; }
            set { _Attributes.FirstName = SetAttrribute(_Attributes.FirstName, value); }
        }

        public string Surname
        {
            get { CheckAttributes("Surname"); return _Attributes.Surname; }
            set { _Attributes.Surname = SetAttrribute(_Attributes.Surname, value); }
        }

        public string State
        {
            get { CheckAttributes("State"); return _Attributes.State; }
            set { _Attributes.State = SetAttrribute(_Attributes.State, value); }
        }

        public string Email
        {
            get { CheckAttributes("Email"); return _Attributes.Email; }
            set { _Attributes.Email = SetAttrribute(_Attributes.Email, value); }
        }

        public string Phone
        {
            get { CheckAttributes("Phone"); return _Attributes.Phone; }
            set { _Attributes.Phone = SetAttrribute(_Attributes.Phone, value); }
        }

        public string Fax
        {
            get { CheckAttributes("Fax"); return _Attributes.Fax; }
            set { _Attributes.Fax = SetAttrribute(_Attributes.Fax, value); }
        }

        public string Street
        {
            get { CheckAttributes("Street"); return _Attributes.Street; }
            set { _Attributes.Street = SetAttrribute(_Attributes.Street, value); }
        }

        public string City
        {
            get { CheckAttributes("City"); return _Attributes.City; }
            set { _Attributes.City = SetAttrribute(_Attributes.City, value); }
        }

        public string ZIP
        {
            get { CheckAttributes("ZIP"); return _Attributes.ZIP; }
            set { _Attributes.ZIP = SetAttrribute(_Attributes.ZIP, value); }
        }
    }

    public class SubjectAttributes : BaseAttributes
    {
        public int IDSubject = int.MinValue;
        public int IDFirm = int.MinValue;
        public int IDContactAddress = int.MinValue;

        public override int GetPrimaryKey() { return IDSubject; }
        public override void SetPrimaryKey(int Value) { IDSubject = Value; }
    }

    /// <summary>
    /// Who an account is: a person or a firm, with a contact address.
    /// </summary>
    public class Subject : BaseBusinessObject
    {
        private SubjectAttributes _Attributes = new SubjectAttributes();
        private Address _ContactAddress;

        public Subject(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public Subject(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDSubject { get { return _Attributes.IDSubject; } }

        public int IDFirm
        {
            get { CheckAttributes("IDFirm"); return _Attributes.IDFirm; }
        }

        public Address ContactAddress
        {
            get
            {
                CheckAttributes("IDContactAddress");
                // Loaded on first access through GetPropertyValue from IDContactAddress and kept
                // in _ContactAddress; later reads pass the kept object back in.
                return _ContactAddress = (Address)GetPropertyValue("ContactAddress", _ContactAddress, _Attributes.IDContactAddress);
            }
        }

        /// <summary>
        /// The contact address, a new one when the subject has none; saved with the subject.
        /// </summary>
        public Address ContactAddressObject
        {
            // A new Address created here stays in _ContactAddress, so SaveAttrs saves it and
            // writes its key into IDContactAddress when the subject is saved.
            get { return ContactAddress ?? (_ContactAddress = new Address(_BusinessCore)); }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // A changed contact address marks the subject UPDATED even when its own attributes are
            // unchanged, so the address change is not skipped on save.
            return WriteSinglePropertyToSaveInfos(_ContactAddress, "ContactAddress") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The address is saved before the subject's own attributes. A new address only gets
            // its IDAddress on save, and the subject must store that key; saving the base first
            // would write IDContactAddress while it still holds the old value or int.MinValue.
            if (_ContactAddress != null)
            {
                _ContactAddress.Save(CheckVersion);
                _Attributes.IDContactAddress = SetAttrribute(_Attributes.IDContactAddress, _ContactAddress.IDAddress);
            }
            base.SaveAttrs(CheckVersion);
        }
    }

    public class RightsHolderAttributes : BaseAttributes
    {
        public int IDRightsHolder = int.MinValue;
        public int RightHolderType = int.MinValue;

        public override int GetPrimaryKey() { return IDRightsHolder; }
        public override void SetPrimaryKey(int Value) { IDRightsHolder = Value; }
    }

    /// <summary>
    /// Holds rights and discounts for an account; its first discount is the personal one.
    /// </summary>
    public class RightsHolder : BaseBusinessObject
    {
        private RightsHolderAttributes _Attributes = new RightsHolderAttributes();
        private DiscountForRightsHolderCollection _Discounts;

        public RightsHolder(BusinessCore inBusinessCore, EnumRightHolderType Type)
            : base(inBusinessCore)
        {
            // The type is stored as its int value. Only a holder built with this constructor gets
            // it here.
            _Attributes.RightHolderType = (int)Type;
        }

        public RightsHolder(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDRightsHolder { get { return _Attributes.IDRightsHolder; } }

        public DiscountForRightsHolderCollection DiscountsForRightHolder
        {
            get
            {
                // The collection is created on first access, so reading PersonalDiscount also
                // creates it. SaveAttrs and GetPropertiesState skip it while it is still null.
                if (_Discounts == null)
                    _Discounts = new DiscountForRightsHolderCollection(_BusinessCore, "DiscountsForRightHolder", this);
                return _Discounts;
            }
        }

        public Discount PersonalDiscount
        {
            // The personal discount is defined by position, index 0 of the collection. With no
            // discounts this returns null, not a new Discount.
            get { return DiscountsForRightHolder.Count == 0 ? null : DiscountsForRightHolder[0]; }
        }

        public Discount AddPersonalDiscount()
        {
            // The new discount is appended at the end. It becomes PersonalDiscount only when the
            // collection was empty; when discounts already exist, PersonalDiscount keeps returning
            // the first one.
            Discount discount = new Discount(_BusinessCore);
            DiscountsForRightHolder.Add(discount);
            return discount;
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // Added, removed or changed discounts mark the holder UPDATED even when its own
            // attributes are unchanged.
            return WriteCollectionToSaveInfos(_Discounts, "DiscountsForRightHolder") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // Here the holder is saved before its discounts, the reverse of Subject. Each discount
            // refers to its holder through IDRightsHolder, so a new holder needs its key first.
            base.SaveAttrs(CheckVersion);
            if (_Discounts != null)
                _Discounts.SaveCollection(CheckVersion);
        }
    }

    public partial class DiscountAttributes : BaseAttributes
    {
        public int IDDiscount = int.MinValue;
        public int IDRightsHolder = int.MinValue;
        /// <summary>
        /// An int.MinValue in a double field is the same not-set marker the keys use. A discount
        /// that was never given a value reads as int.MinValue percent, not 0.
        /// </summary>
        public double Value = int.MinValue;

        public override int GetPrimaryKey() { return IDDiscount; }
        public override void SetPrimaryKey(int Value) { IDDiscount = Value; }
    }

    public partial class Discount : BaseBusinessObject
    {
        private DiscountAttributes _Attributes = new DiscountAttributes();

        public Discount(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public Discount(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        /// <summary>
        /// The discount in percent.
        /// </summary>
        public double Value
        {
            get { CheckAttributes("Value"); return _Attributes.Value; }
            set { _Attributes.Value = SetAttrribute(_Attributes.Value, value); }
        }
    }

    public class DiscountForRightsHolderCollection : BasicCollection
    {
        public DiscountForRightsHolderCollection(BusinessCore inpBussinessCore, string inpName, RightsHolder Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new Discount this[int index] { get { return (Discount)GetObject(index); } }
    }

    public class DiscountForAccountCollection : BasicCollection
    {
    }

    public class AccountGroupAttributes : BaseAttributes
    {
        public int IDAccountGroup = int.MinValue;
        public string Name = string.Empty;
        public int AccountGroupType = int.MinValue;
        /// <summary>
        /// Uses the same marker, so an unset group discount reads as int.MinValue.
        /// </summary>
        public double AccountGroupDiscount = int.MinValue;

        public override int GetPrimaryKey() { return IDAccountGroup; }
        public override void SetPrimaryKey(int Value) { IDAccountGroup = Value; }
    }

    public class AccountGroup : BaseBusinessObject
    {
        public enum EnumAccountGroupType
        {
            PRICEACCOUNT = 1
        }

        private AccountGroupAttributes _Attributes = new AccountGroupAttributes();

        public AccountGroup(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public AccountGroup(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public AccountGroup(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDAccountGroup { get { return _Attributes.IDAccountGroup; } }

        public string Name
        {
            get { CheckAttributes("Name"); return _Attributes.Name; }
            // The current value is read through the property, so CheckAttributes runs before
            // SetAttrribute receives the old value.
            set { _Attributes.Name = SetAttrribute(Name, value); }
        }

        public EnumAccountGroupType AccountGroupType
        {
            // The stored int is cast without a check. PRICEACCOUNT (1) is the only named value,
            // and an unset field gives (EnumAccountGroupType)int.MinValue, which matches no
            // member.
            get { CheckAttributes("AccountGroupType"); return (EnumAccountGroupType)_Attributes.AccountGroupType; }
        }

        public double AccountGroupDiscount
        {
            get { CheckAttributes("AccountGroupDiscount"); return _Attributes.AccountGroupDiscount; }
            set { _Attributes.AccountGroupDiscount = SetAttrribute(AccountGroupDiscount, value); }
        }
    }

    public class AccountGroupCollection : BasicCollection
    {
        public AccountGroupCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        protected AccountGroupCollection(BusinessCore inpBussinessCore, string inpName, Account Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new AccountGroup this[int index] { get { return (AccountGroup)GetObject(index); } }
    }

    /// <summary>
    /// The groups of an account (a query of the business config).
    /// </summary>
    public class AccountGroupCollectionForAccount : AccountGroupCollection
    {
        public AccountGroupCollectionForAccount(BusinessCore inpBussinessCore, string inpName, Account Owner) : base(inpBussinessCore, inpName, Owner) { }
    }

    public class AccountInAccountGroupAttributes : BaseAttributes
    {
        public int IDAccountInAccountGroup = int.MinValue;
        public int IDAccount = int.MinValue;
        public int IDAccountGroup = int.MinValue;

        public override int GetPrimaryKey() { return IDAccountInAccountGroup; }
        public override void SetPrimaryKey(int Value) { IDAccountInAccountGroup = Value; }
    }

    /// <summary>
    /// The link of an account to a group.
    /// </summary>
    public class AccountInAccountGroup : BaseBusinessObject
    {
        private AccountInAccountGroupAttributes _Attributes = new AccountInAccountGroupAttributes();
        private AccountGroup _AccountGroup;

        public AccountInAccountGroup(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        /// <summary>
        /// A new link, or (New false) the stored link of the account to the group.
        /// </summary>
        public AccountInAccountGroup(BusinessCore inBusinessCore, Account Account, AccountGroup AccountGroup, bool New)
            : base(inBusinessCore)
        {
            // With New false, the stored link is looked up by the account and group keys. The keys
            // are assigned after the load, so the object carries these two keys whether or not a
            // stored link was found.
            if (!New)
                LoadByForeignKeys(new string[] { "IDAccount", "IDAccountGroup" }, new object[] { Account.IDAccount, AccountGroup.IDAccountGroup });
            _Attributes.IDAccount = Account.IDAccount;
            _Attributes.IDAccountGroup = AccountGroup.IDAccountGroup;
            // Keeping the passed group lets the AccountGroup property return it without loading it
            // again.
            _AccountGroup = AccountGroup;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDAccountGroup
        {
            get { CheckAttributes("IDAccountGroup"); return _Attributes.IDAccountGroup; }
        }

        public AccountGroup AccountGroup
        {
            // IDAccountGroup already calls CheckAttributes, so the check runs before the key is
            // used here.
            get { return _AccountGroup = (AccountGroup)GetPropertyValue("AccountGroup", _AccountGroup, IDAccountGroup); }
        }
    }

    public class AccountInAccountGroupCollectionForAccount : BasicCollection
    {
        public AccountInAccountGroupCollectionForAccount(BusinessCore inpBussinessCore, string inpName, Account Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new AccountInAccountGroup this[int index] { get { return (AccountInAccountGroup)GetObject(index); } }

        /// <summary>
        /// Returns the first link in collection order whose group has the type, or null. Each test
        /// reads AccountGroup, which may load the group of every link it passes.
        /// </summary>
        public AccountInAccountGroup FindFirstAccountGroupByType(AccountGroup.EnumAccountGroupType Type)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].AccountGroup.AccountGroupType == Type)
                    return this[i];
            return null;
        }
    }

    public class AccountCollection : BasicCollection
    {
        public AccountCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        public new Account this[int index] { get { return (Account)GetObject(index); } }
    }

    /// <summary>
    /// The accounts whose parent is the given account (a query of the business config).
    /// </summary>
    public class SubAccountCollection : AccountCollection
    {
        public SubAccountCollection(BusinessCore inpBussinessCore, string inpName, int IDParentAccount)
            : base(inpBussinessCore, inpName)
        {
            // Restricts the query to accounts whose parent key equals IDParentAccount. The filter
            // comes from the config constraint of that name.
            DynamicSql.FilterRoot.AddFilterValue(inpBussinessCore.Config.GetConstraint("IDParentAccount")).Value = IDParentAccount;
        }
    }

    public class OrderAttributes : ISObjectBaseAttributes
    {
        public int IDOrder = int.MinValue;
        public int IDOrderingAccount = int.MinValue;
        public int IDPartnerAccount = int.MinValue;
        /// <summary>
        /// Unlike the keys, the state and totals start at 0 and the exchange rate at 1. A new order
        /// therefore has zero totals and converts one to one until these are set.
        /// </summary>
        public int InnerOrderState = 0;
        public int IDCurrency = int.MinValue;
        public int IDRootCurrency = int.MinValue;
        public double ExchangeRateUsedForConversion = 1;
        public double MerchantPrice = 0;
        public double MerchantPriceWithVAT = 0;
        public double MerchantPriceAndPayment = 0;
        public double MerchantPriceAndPaymentWithVAT = 0;
        public string Number = string.Empty;
        public DateTime Created = DateTime.MinValue;

        public override int GetPrimaryKey() { return IDOrder; }
        public override void SetPrimaryKey(int Value) { IDOrder = Value; }
    }

    /// <summary>
    /// An order of an account, with its totals in its currency.
    /// </summary>
    public class Order : ISObjectBase
    {
        private OrderAttributes _Attributes = new OrderAttributes();
        private OrderedProductCollection _OrderedProducts;
        private Account _OrderingAccount;

        /// <summary>
        /// A new order takes its ISObjectType from the config entry for Order. The constructors
        /// that load by key or by data do not set it.
        /// </summary>
        public Order(BusinessCore inBusinessCore) : base(inBusinessCore.Config.GetBusinessObject(typeof(Order)).ISObjectType, inBusinessCore) { }

        public Order(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public Order(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        public Order(BusinessCore inBusinessCore, Account OrderingAccount)
            : base(inBusinessCore.Config.GetBusinessObject(typeof(Order)).ISObjectType, inBusinessCore)
        {
            _Attributes.IDOrderingAccount = OrderingAccount.IDAccount;
        }

        /// <summary>
        /// Chains to the two-argument constructor, so the ordering account key is set before the
        /// partner key.
        /// </summary>
        public Order(BusinessCore inBusinessCore, Account OrderingAccount, Account Partner)
            : this(inBusinessCore, OrderingAccount)
        {
            _Attributes.IDPartnerAccount = Partner.IDAccount;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDOrder { get { return _Attributes.IDOrder; } }

        public double MerchantPrice { get { CheckAttributes("MerchantPrice"); return _Attributes.MerchantPrice; } }

        public double MerchantPriceWithVAT { get { CheckAttributes("MerchantPriceWithVAT"); return _Attributes.MerchantPriceWithVAT; } }

        public string Number { get { CheckAttributes("Number"); return _Attributes.Number; } set { _Attributes.Number = SetAttrribute(Number, value); } }

        public DateTime Created { get { CheckAttributes("Created"); return _Attributes.Created; } set { _Attributes.Created = SetAttrribute(Created, value); } }

        public Account OrderingAccount
        {
            get { CheckAttributes("IDOrderingAccount"); return _OrderingAccount = (Account)GetPropertyValue("OrderingAccount", _OrderingAccount, _Attributes.IDOrderingAccount); }
            // Assigning null clears the key to int.MinValue, the not-set marker.
            set { _OrderingAccount = (Account)SetProperty(_OrderingAccount, value, ref _Attributes.IDOrderingAccount, value == null ? int.MinValue : value.IDAccount); }
        }

        public OrderedProductCollection OrderedProducts
        {
            // Created on first access. Until then, SaveAttrs and GetPropertiesState skip the
            // products.
            get { return _OrderedProducts ?? (_OrderedProducts = new OrderedProductCollection(_BusinessCore, "OrderedProducts", this)); }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            return WriteCollectionToSaveInfos(_OrderedProducts, "OrderedProducts") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            // The order is saved before its products, so a new order has its key before the
            // product collection is saved.
            base.SaveAttrs(CheckVersion);
            if (_OrderedProducts != null)
                _OrderedProducts.SaveCollection(CheckVersion);
        }
    }

    public class OrderCollection : BasicCollection
    {
        public OrderCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }

        protected OrderCollection(BusinessCore inpBussinessCore, string inpName, Account Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new Order this[int index] { get { return (Order)GetObject(index); } }
    }

    /// <summary>
    /// The orders of an account (a query of the business config).
    /// </summary>
    public class AccountOrderCollection : OrderCollection
    {
        public AccountOrderCollection(BusinessCore inpBussinessCore, string inpName, Account Owner) : base(inpBussinessCore, inpName, Owner) { }
    }

    public class WantedProductForWeddingCollection : BasicCollection
    {
    }
}
