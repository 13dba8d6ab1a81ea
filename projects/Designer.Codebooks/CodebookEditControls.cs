using System;
using System.Globalization;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    // The edit controls of the codebooks: a field for each column that the codebook's grid shows.

    public class LanguagesCodebookEdit : CodebookEditControl
    {
        /// <summary>
        /// Each edit class pairs one field with one column. ShowItem copies the item into the
        /// fields, CheckItem validates them, and WriteItem copies them back into the same item.
        /// </summary>
        private TextBox tbName;
        private CheckBox cbDefault;

        public LanguagesCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            cbDefault = AddCheckField(LanguageConstants.FIELD_DEFAULT);
        }

        /// <summary>
        /// This is a cast of ActualItem, so the edited object must be of the type that
        /// CreateNewItem returns, or the cast throws InvalidCastException.
        /// </summary>
        private Language Item { get { return (Language)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new Language(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.Name;
            cbDefault.Checked = Item.IsDefault;
        }

        protected override bool CheckItem() { return Required(tbName); }

        protected override void WriteItem()
        {
            Item.Name = tbName.Text;
            Item.IsDefault = cbDefault.Checked;
        }
    }

    public class CountriesCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private TextBox tbCode;

        public CountriesCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            tbCode = AddTextField(LanguageConstants.FIELD_CODE);
        }

        private Country Item { get { return (Country)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new Country(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.Name;
            tbCode.Text = Item.Code;
        }

        protected override bool CheckItem() { return Required(tbName); }

        protected override void WriteItem()
        {
            Item.Name = tbName.Text;
            Item.Code = tbCode.Text;
        }
    }

    public class CurrenciesCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private TextBox tbSymbol;
        private TextBox tbRate;
        private CheckBox cbDefault;
        /// <summary>
        /// ReadNumber fills this in CheckItem and WriteItem reads it. WriteItem must therefore run
        /// only after CheckItem has succeeded on the same input, or it writes the value from an
        /// earlier check.
        /// </summary>
        private double rate;

        public CurrenciesCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            tbSymbol = AddTextField(LanguageConstants.FIELD_SYMBOL);
            tbRate = AddTextField(LanguageConstants.FIELD_RATE);
            cbDefault = AddCheckField(LanguageConstants.FIELD_DEFAULT);
        }

        private Currency Item { get { return (Currency)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new Currency(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            // SelectedLangAttrs can be null, which shows as an empty name; writing goes through
            // LangAttrs instead.
            tbName.Text = Item.SelectedLangAttrs == null ? string.Empty : Item.SelectedLangAttrs.Name;
            tbSymbol.Text = Item.Symbol;
            tbRate.Text = FormatNumber(Item.RootCurrencyExchangeRate);
            cbDefault.Checked = Item.IsDefault;
        }

        /// <summary>
        /// The order matters because &amp;&amp; stops at the first failing check. An empty rate
        /// reports the required-field error before any parsing, and rate is assigned only once the
        /// name and the rate are both present.
        /// </summary>
        protected override bool CheckItem() { return Required(tbName) && Required(tbRate) && ReadNumber(tbRate, out rate); }

        protected override void WriteItem()
        {
            LangAttrs(Item).Name = tbName.Text;
            Item.Symbol = tbSymbol.Text;
            Item.RootCurrencyExchangeRate = rate;
            Item.IsDefault = cbDefault.Checked;
        }
    }

    public class SuppliersCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;

        public SuppliersCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
        }

        private Supplier Item { get { return (Supplier)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new Supplier(Infrastructure.BusinessCore); }

        protected override void ShowItem() { tbName.Text = Item.Name; }

        protected override bool CheckItem() { return Required(tbName); }

        protected override void WriteItem() { Item.Name = tbName.Text; }
    }

    public class ManufacturersCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;

        public ManufacturersCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
        }

        private Manufacturer Item { get { return (Manufacturer)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new Manufacturer(Infrastructure.BusinessCore); }

        protected override void ShowItem() { tbName.Text = Item.Name; }

        protected override bool CheckItem() { return Required(tbName); }

        protected override void WriteItem() { Item.Name = tbName.Text; }
    }

    public class PriceListsCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private ComboBox cbSupplier;

        public PriceListsCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            cbSupplier = AddComboField(LanguageConstants.FIELD_SUPPLIER);
        }

        private PriceList Item { get { return (PriceList)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new PriceList(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.Name;
            // The supplier list is reloaded on every ShowItem, and the item's current supplier is
            // passed for selection.
            FillCombo<Supplier>(cbSupplier, Infrastructure.BusinessCore.GetSuppliers(), s => s.Name, Item.Supplier);
        }

        protected override bool CheckItem() { return Required(tbName); }

        protected override void WriteItem()
        {
            Item.Name = tbName.Text;
            Item.Supplier = SelectedObject<Supplier>(cbSupplier);
        }
    }

    public class VATRatesCodebookEdit : CodebookEditControl
    {
        private TextBox tbDescription;
        private TextBox tbValue;
        /// <summary>
        /// This follows the same contract as CurrenciesCodebookEdit.rate: CheckItem fills it, and
        /// WriteItem and UpdateObject read it.
        /// </summary>
        private double value;

        public VATRatesCodebookEdit()
        {
            tbDescription = AddTextField(LanguageConstants.FIELD_DESCRIPTION);
            tbValue = AddTextField(LanguageConstants.FIELD_VALUE);
        }

        private VATRate Item { get { return (VATRate)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new VATRate(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbDescription.Text = Item.Description;
            tbValue.Text = FormatNumber(Item.Value);
        }

        protected override bool CheckItem() { return Required(tbDescription) && Required(tbValue) && ReadNumber(tbValue, out value); }

        protected override void WriteItem()
        {
            Item.Description = tbDescription.Text;
            Item.Value = value;
        }

        /// <summary>
        /// Saves the rate with its rate in the shop's VAT country (added when missing), as login.sql
        /// does for the seeded rates: the prices read the value from there.
        /// </summary>
        public override bool UpdateObject(bool showMessage, bool checkVersion)
        {
            // The VAT rate itself is saved first. If that fails, the country rate is neither
            // looked up nor changed, and Item.IDVATRate is read only after the save.
            if (!base.UpdateObject(showMessage, checkVersion))
                return false;
            // Only the active VAT country's rates are touched; rates of other countries keep their
            // values.
            CountryVATRateCollection rates = Infrastructure.BusinessCore.PriceModule.ActiveVatCountry.CountryVATRates;
            CountryVATRate rate = rates.FindValueByVATRate(Item.IDVATRate);
            // When this rate has no row yet in the country (a new rate, or one missing there), a
            // row linked by IDVATRate is added.
            if (rate == null)
                rates.Add(rate = new CountryVATRate(Infrastructure.BusinessCore) { IDVATRate = Item.IDVATRate });
            // value is the number parsed by CheckItem, the same one WriteItem stores in
            // Item.Value.
            rate.Value = value;
            // This saves the whole collection, so any unsaved changes to the country's other rates
            // are written too.
            rates.SaveCollection(checkVersion);
            return true;
        }
    }

    public class AccountGroupsCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private TextBox tbDiscount;
        private double discount;

        public AccountGroupsCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            tbDiscount = AddTextField(LanguageConstants.FIELD_DISCOUNT);
        }

        private AccountGroup Item { get { return (AccountGroup)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new AccountGroup(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.Name;
            tbDiscount.Text = FormatNumber(Item.AccountGroupDiscount);
        }

        /// <summary>
        /// The discount has no Required check, so an empty field is left to ReadNumber to accept or
        /// refuse.
        /// </summary>
        protected override bool CheckItem() { return Required(tbName) && ReadNumber(tbDiscount, out discount); }

        protected override void WriteItem()
        {
            Item.Name = tbName.Text;
            Item.AccountGroupDiscount = discount;
        }
    }

    public class PaymentsCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private CheckBox cbEnabled;
        private TextBox tbIdent;
        private TextBox tbPrice;
        private TextBox tbPriceWithVat;
        private ComboBox cbCurrency;
        private double price;
        private double priceWithVat;

        public PaymentsCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            cbEnabled = AddCheckField(LanguageConstants.FIELD_ENABLED);
            tbIdent = AddTextField(LanguageConstants.FIELD_IDENT);
            tbPrice = AddTextField(LanguageConstants.FIELD_PRICE);
            tbPriceWithVat = AddTextField(LanguageConstants.FIELD_PRICE_WITH_VAT);
            cbCurrency = AddComboField(LanguageConstants.FIELD_CURRENCY);
        }

        private PaymentMethod Item { get { return (PaymentMethod)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new PaymentMethod(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.SelectedLangAttrs == null ? string.Empty : Item.SelectedLangAttrs.Name;
            cbEnabled.Checked = Item.UsageEnabled;
            tbIdent.Text = Item.PaymentIdent;
            tbPrice.Text = FormatNumber(Item.PaymentPrice);
            tbPriceWithVat.Text = FormatNumber(Item.PaymentPriceWithVat);
            // Currencies are listed by ISObject.TextID, not by a localized name.
            FillCombo<Currency>(cbCurrency, Infrastructure.BusinessCore.GetCurrencies(), c => c.ISObject.TextID, Item.Currency);
        }

        protected override bool CheckItem()
        {
            // Only the name is required. Both prices must still pass ReadNumber, and each is
            // stored on its own.
            return Required(tbName) && ReadNumber(tbPrice, out price) && ReadNumber(tbPriceWithVat, out priceWithVat);
        }

        protected override void WriteItem()
        {
            LangAttrs(Item).Name = tbName.Text;
            Item.UsageEnabled = cbEnabled.Checked;
            Item.PaymentIdent = tbIdent.Text;
            Item.PaymentPrice = price;
            Item.PaymentPriceWithVat = priceWithVat;
            Item.Currency = SelectedObject<Currency>(cbCurrency);
        }
    }

    public class DeliveryMethodsCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private TextBox tbPrice;
        private double price;

        public DeliveryMethodsCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            tbPrice = AddTextField(LanguageConstants.FIELD_PRICE);
        }

        private DeliveryMethod Item { get { return (DeliveryMethod)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new DeliveryMethod(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.SelectedLangAttrs == null ? string.Empty : Item.SelectedLangAttrs.Name;
            tbPrice.Text = FormatNumber(Item.Price);
        }

        protected override bool CheckItem() { return Required(tbName) && ReadNumber(tbPrice, out price); }

        protected override void WriteItem()
        {
            LangAttrs(Item).Name = tbName.Text;
            Item.Price = price;
        }
    }

    public class PropertyGroupsCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private TextBox tbDescription;

        public PropertyGroupsCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            tbDescription = AddTextField(LanguageConstants.FIELD_DESCRIPTION);
        }

        private PropertyGroup Item { get { return (PropertyGroup)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new PropertyGroup(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.SelectedLangAttrs == null ? string.Empty : Item.SelectedLangAttrs.Name;
            tbDescription.Text = Item.SelectedLangAttrs == null ? string.Empty : Item.SelectedLangAttrs.Description;
        }

        protected override bool CheckItem() { return Required(tbName); }

        protected override void WriteItem()
        {
            LangAttrs(Item).Name = tbName.Text;
            LangAttrs(Item).Description = tbDescription.Text;
        }
    }

    public class PropertiesCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;
        private ComboBox cbType;
        private TextBox tbUnit;
        private TextBox tbDefault;
        private ComboBox cbGroup;

        public PropertiesCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
            cbType = AddComboField(LanguageConstants.FIELD_TYPE);
            // Enum.GetNames lists names in order of value. An index therefore equals a
            // PropertyTypes value only while the values run 0, 1, 2 and so on without gaps, and
            // ShowItem, CheckItem and WriteItem all rely on that.
            cbType.Items.AddRange(Enum.GetNames(typeof(PropertyTypes)));
            tbUnit = AddTextField(LanguageConstants.FIELD_UNIT);
            tbDefault = AddTextField(LanguageConstants.FIELD_DEFAULT);
            cbGroup = AddComboField(LanguageConstants.FIELD_GROUP);
        }

        private Property Item { get { return (Property)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new Property(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.SelectedLangAttrs == null ? string.Empty : Item.SelectedLangAttrs.Name;
            // Item.Type must be a valid index. SelectedIndex throws ArgumentOutOfRangeException
            // below -1 or past the last type, and -1 clears the selection.
            cbType.SelectedIndex = Item.Type;
            tbUnit.Text = Item.Unit;
            // The invariant culture keeps the shown default (for example 1.5) independent of the
            // user's locale.
            tbDefault.Text = Item.DefaultValue == null ? string.Empty : Convert.ToString(Item.DefaultValue, CultureInfo.InvariantCulture);
            // When a group's SelectedLangAttrs is null, its ISObject.TextID is shown instead of
            // Name.
            FillCombo<PropertyGroup>(cbGroup, Infrastructure.BusinessCore.GetPropertyGroups(true), g => g.SelectedLangAttrs == null ? g.ISObject.TextID : g.Name, Item.PropertyGroup);
        }

        /// <summary>
        /// The name is required and a default value must be of the property's type.
        /// </summary>
        protected override bool CheckItem()
        {
            if (!Required(tbName))
                return false;
            // The default is trimmed before checking. A blank default is valid for any type and is
            // stored as null.
            string text = tbDefault.Text.Trim();
            try
            {
                if (text.Length > 0)
                    Property.ParseValue((PropertyTypes)cbType.SelectedIndex, text);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                // Only format and overflow errors become a field error; any other exception from
                // ParseValue propagates.
                return Refuse(tbDefault, LanguageConstants.INVALID_NUMBER);
            }
        }

        protected override void WriteItem()
        {
            LangAttrs(Item).Name = tbName.Text;
            Item.Type = cbType.SelectedIndex;
            Item.Unit = tbUnit.Text;
            Item.DefaultValue = tbDefault.Text.Trim().Length == 0 ? null : tbDefault.Text.Trim();
            Item.PropertyGroup = SelectedObject<PropertyGroup>(cbGroup);
        }
    }

    public class ComponentGroupsCodebookEdit : CodebookEditControl
    {
        private TextBox tbName;

        public ComponentGroupsCodebookEdit()
        {
            tbName = AddTextField(LanguageConstants.FIELD_NAME);
        }

        private ComponentGroup Item { get { return (ComponentGroup)ActualItem; } }

        public override BaseBusinessObject CreateNewItem() { return new ComponentGroup(Infrastructure.BusinessCore); }

        protected override void ShowItem()
        {
            tbName.Text = Item.SelectedLangAttrs == null ? string.Empty : Item.SelectedLangAttrs.Name;
        }

        protected override bool CheckItem() { return Required(tbName); }

        protected override void WriteItem() { LangAttrs(Item).Name = tbName.Text; }
    }
}
