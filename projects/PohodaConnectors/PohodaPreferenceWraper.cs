using System.Collections.Generic;

using Quaretix.ValleTra.DataConnectors.Configurations;

namespace Quaretix.ValleTra.PohodaConnectors
{
    /// <summary>
    /// Typed view over the connector's preference list; each property reads and writes one named
    /// preference, so the key string must stay stable across saves.
    /// </summary>
    public class PohodaPreferenceWraper : PreferenceWraper
	{
        public PohodaPreferenceWraper(List<Preference> preferenceCollection) : base(preferenceCollection)
		{}

        #region Requests

        public string Ico
        {
            // Returns the stored string as is; unlike the boolean properties there is no default
            // here.
            get { return GetSavePreference("Ico").Value; }
            set { SavePreference("Ico", value); }
        }

        public string Year
        {
            get { return GetSavePreference("Year").Value; }
            set { SavePreference("Year", value); }
        }

		//Pokud je true, tak se pouzije strom skladu jako jaro sortimentu.
		public bool UseStorageTreeAsLevels
		{
			// Defaults to false when the preference is absent; true enables the product route
			// "Levels" and disables the separate "Levels" transfer in BeforeExecuteImport.
			get { return GetAsBoolean("UseStorageTreeAsLevels", false); }
			set { SavePreference("UseStorageTreeAsLevels", value); }
		}

		//Pokud je true, pak se vlastnost description nastavi jako pod produktu.
		public bool UseEnhancedDescriptionAsDescription
		{
			get { return GetAsBoolean("UseEnhancedDescriptionAsDescription", false); }
			set { SavePreference("UseEnhancedDescriptionAsDescription", value); }
		}

		//Urcuje, jake jednotky se ma exportovat.
		public string MeasureUnitNameForSale
		{
			get { return GetSavePreference("MeasureUnitNameForSale").Value; }
			set { SavePreference("MeasureUnitNameForSale", value); }
		}

		//Urcuje, jakym zpusobem se bude tahat zboží z pohody.
		public ProductImportRequestTypes ProductImportRequestType
		{
			// Read through GetAsEnum with no default supplied; ProductImportRequestValue holds the
			// extra value this choice needs.
			get { return GetAsEnum<ProductImportRequestTypes>("ProductImportRequestType"); }
			set { SavePreference("ProductImportRequestType", value); }
		}

		//Doplňková hodnota k předchozí hodnotě.
		public string ProductImportRequestValue
		{
			get { return GetSavePreference("ProductImportRequestValue").Value; }
			set { SavePreference("ProductImportRequestValue", value); }
		}

		//Zda prijmeni uzivatele ukladat do pole companyName v addressbooku.
		public bool SurnameToCompaneyName
		{
			get { return GetAsBoolean("SurnameToCompaneyName", false); }
			set { SavePreference("SurnameToCompaneyName", value); }
		}

		//Zda nezaregistrovane uzivatele ukladat do addressbooku.
		public bool UnregisteredToAddressbook
		{
			get { return GetAsBoolean("UnregisteredToAddressbook", false); }
			set { SavePreference("UnregisteredToAddressbook", value); }
		}

		//Urcuje, ktere kody platby se pouzivaji pro pocitani extra ceny exportovane objednavky.
		public string SettlingExtraPayCodes
		{
			// Kept as one string; splitting it into individual pay codes is left to the code that
			// consumes it.
			get { return GetSavePreference("SettlingExtraPayCodes").Value; }
			set { SavePreference("SettlingExtraPayCodes", value); }
		}

		//Urcuje, ktere kody platby se pouzivaji pro pocitani extra ceny importovane objednavky.
		public string AuthorExtraPayCodes
		{
			get { return GetSavePreference("AuthorExtraPayCodes").Value; }
			set { SavePreference("AuthorExtraPayCodes", value); }
		}

		//Urcuje, zda se pro pocitani ceny importovane objednavky pouzije cena i s dph.
		public bool IsExtraPayWithVat
		{
			get { return GetAsBoolean("IsExtraPayWithVat", false); }
			set{ SavePreference("IsExtraPayWithVat", value); }
		}

		//Poznamka v importovane objednavce.
		public string OrderComment
		{
			get { return GetSavePreference("OrderComment").Value; }
			set { SavePreference("OrderComment", value); }
		}

		//Popis v importovane objednavce.
		public string OrderText
		{
			get { return GetSavePreference("OrderText").Value; }
			set { SavePreference("OrderText", value); }
		}
 
		#endregion
	}
}
