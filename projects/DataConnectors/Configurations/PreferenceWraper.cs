using System;
using System.Collections.Generic;
using System.Globalization;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    /// <summary>
    /// Typed access to the configuration's preferences. A preference that is missing is added to the list, so
    /// reading never gives null and saving keeps it; an empty value gives the default named here.
    /// </summary>
    public class PreferenceWraper
    {
        /// <summary>
        /// The list passed in is held, not copied, so the preferences GetSavePreference adds show
        /// up in the caller's list and are saved with it.
        /// </summary>
        private List<Preference> preferences;

        public PreferenceWraper(List<Preference> preferenceCollection)
        {
            preferences = preferenceCollection;
        }

        public Preference GetSavePreference(string name)
        {
            Preference preference = preferences.Find(p => p.Name == name);
            // Every read of a name not yet present leaves an entry without a value, which the next
            // save keeps.
            if (preference == null) preferences.Add(preference = new Preference(name));
            return preference;
        }

        public void SavePreference(string name, object value)
        {
            // Invariant culture so that the Parse calls below read the value back the same on any
            // machine; e.g. 1.5 is stored as "1.5" and true as "True".
            GetSavePreference(name).Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public string GetAsString(string name, string defaultValue)
        {
            string value = GetSavePreference(name).Value;
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public bool GetAsBoolean(string name, bool defaultValue)
        {
            // Only an empty or missing value gives the default; bool.Parse takes "True" or "false"
            // in any case, and any other text throws FormatException rather than falling back.
            return bool.Parse(GetAsString(name, defaultValue.ToString()));
        }

        public int GetAsInteger(string name, int defaultValue)
        {
            // A value that is not an integer throws FormatException instead of giving the default.
            return int.Parse(GetAsString(name, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public DateTime GetAsDateTime(string name, DateTime defaultValue)
        {
            // Null as the default tells an empty value apart, so it never reaches DateTime.Parse.
            string value = GetAsString(name, null);
            return value == null ? defaultValue : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        public T GetAsEnum<T>(string name)
        {
            string value = GetAsString(name, null);
            // An empty value gives default(T), the enum's zero value; names are matched ignoring
            // case, and an unknown name throws.
            return value == null ? default(T) : (T)Enum.Parse(typeof(T), value, true);
        }

        public bool UseAccountingYear { get { return GetAsBoolean("UseAccountingYear", false); } }
        public DateTime AccountingYearFrom { get { return GetAsDateTime("AccountingYearFrom", DateTime.MinValue); } }
        public DateTime AccountingYearTo { get { return GetAsDateTime("AccountingYearTo", DateTime.MaxValue); } }
        public DateTime OrderDateTimeIgnoreTo { get { return GetAsDateTime("OrderDateTimeIgnoreTo", DateTime.MinValue); } }
        public bool UsePriceWithVat { get { return GetAsBoolean("UsePriceWithVat", false); } }
        public bool UseChargesWithVat { get { return GetAsBoolean("UseChargesWithVat", false); } }
        public bool WithAlreadyExportedOrders { get { return GetAsBoolean("WithAlreadyExportedOrders", false); } }
        public bool WithOrdersWithoutAddress { get { return GetAsBoolean("WithOrdersWithoutAddress", false); } }
        public bool WithOrdersWithoutItems { get { return GetAsBoolean("WithOrdersWithoutItems", false); } }
        public bool ProductParameterAsSelectable { get { return GetAsBoolean("ProductParameterAsSelectable", false); } }
        public string IgnoreCustomers { get { return GetAsString("IgnoreCustomers", string.Empty); } }
        public string IgnoreOrderCustomers { get { return GetAsString("IgnoreOrderCustomers", string.Empty); } }
        public string NewLevelParentLevel { get { return GetAsString("NewLevelParentLevel", string.Empty); } }
        public int NewLevelParentLevelType { get { return GetAsInteger("NewLevelParentLevelType", 2); } }
        public string ExternalHomeCurrency { get { return GetAsString("ExternalHomeCurrency", string.Empty); } }
        public ServicesAsOrderItem PostageAsOrderItem { get { return GetAsEnum<ServicesAsOrderItem>("PostageAsOrderItem"); } }
        public ServicesAsOrderItem PackingAsOrderItem { get { return GetAsEnum<ServicesAsOrderItem>("PackingAsOrderItem"); } }
        public ServicesAsOrderItem PaymentAsOrderItem { get { return GetAsEnum<ServicesAsOrderItem>("PaymentAsOrderItem"); } }
        public string PostageAsOrderItemText { get { return GetAsString("PostageAsOrderItemText", string.Empty); } }
        public string PackingAsOrderItemText { get { return GetAsString("PackingAsOrderItemText", string.Empty); } }
        public string PaymentAsOrderItemText { get { return GetAsString("PaymentAsOrderItemText", string.Empty); } }
        public string PostageAsOrderItemVatRate { get { return GetAsString("PostageAsOrderItemVatRate", "high"); } }
        public string PackingAsOrderItemVatRate { get { return GetAsString("PackingAsOrderItemVatRate", "high"); } }
        public string PaymentAsOrderItemVatRate { get { return GetAsString("PaymentAsOrderItemVatRate", "high"); } }
    }
}
