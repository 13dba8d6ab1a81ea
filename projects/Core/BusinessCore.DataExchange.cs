using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// What the data exchange (CSV import, export) asks of the business core.
    /// </summary>
    public partial class BusinessCore
    {
        private bool _ServerMode;
        private Dictionary<string, string> _ColumnMappingTable = new Dictionary<string, string>();

        /// <summary>
        /// Whether the core runs on the shop's server (exports prepare the changes of the user's nest)
        /// rather than in the designer.
        /// </summary>
        public bool ServerMode
        {
            get { return _ServerMode; }
            set { _ServerMode = value; }
        }

        /// <summary>
        /// The price lists that the CSV import fills with the price categories A to D; none unless set.
        /// </summary>
        public PriceList ImportEndPriceListA { get; set; }
        public PriceList ImportEndPriceListB { get; set; }
        public PriceList ImportEndPriceListC { get; set; }
        public PriceList ImportEndPriceListD { get; set; }

        public Language GetLanguage(int IDLanguage)
        {
            return new Language(this, IDLanguage);
        }

        /// <summary>
        /// The unique ID given to the object of the type whose property holds the value, or null when
        /// none is known yet (see AddExternaIDByProperty).
        /// </summary>
        public string GetExternalIDByProperty(string TypeName, string Property, object Value)
        {
            string uniqueID;
            return _ColumnMappingTable.TryGetValue(MappingKey(TypeName, Property, Value), out uniqueID) ? uniqueID : null;
        }

        public void AddExternaIDByProperty(string TypeName, string Property, object Value, string UniqueID)
        {
            _ColumnMappingTable[MappingKey(TypeName, Property, Value)] = UniqueID;
        }

        /// <summary>
        /// Forgets the unique IDs given by property values.
        /// </summary>
        public void ClearColumnMappingTable()
        {
            _ColumnMappingTable.Clear();
        }

        /// <summary>
        /// Forgets the collections kept in exchange-all mode.
        /// </summary>
        public void ClearCollectionStore()
        {
            _ExchangeCollections.Clear();
        }

        /// <summary>
        /// The shop's web domain, where the feeds name none.
        /// </summary>
        public string TargetWebAppDomain { get; set; }
        public string WebAppDomain { get; set; }

        /// <summary>
        /// What the feed being written uses: the domain of its links, its category root, feed mode.
        /// </summary>
        public string DomainForSEO { get; set; }
        public Level LevelRootForSEO { get; set; }
        public bool XmlFeedMode { get; set; }

        public Language GetDefaultLanguage()
        {
            return DefaultLanguage;
        }

        /// <summary>
        /// The language of the unique ID (its code, e.g. "CS"), or null.
        /// </summary>
        public Language GetLanguageByExtID(string UniqueID)
        {
            LanguageCollection languages = GetLanguages();
            for (int i = 0; i < languages.Count; i++)
                if (String.Compare(((Language)languages.GetObject(i)).UniqueID, UniqueID, true) == 0)
                    return (Language)languages.GetObject(i);
            return null;
        }

        /// <summary>
        /// The currency of the unique ID (its code, e.g. "CZK"), or null.
        /// </summary>
        public Currency GetCurrency(string UniqueID)
        {
            CurrencyCollection currencies = GetCurrencies();
            for (int i = 0; i < currencies.Count; i++)
                if (String.Compare(((Currency)currencies.GetObject(i)).UniqueID, UniqueID, true) == 0)
                    return (Currency)currencies.GetObject(i);
            return null;
        }

        /// <summary>
        /// The level of the unique ID, or null.
        /// </summary>
        public Level GetLevelByExternalID(string UniqueID)
        {
            object id = _DBEngineMod.ExecuteScalar(System.Data.CommandType.Text, "SELECT [L].[intIDLevel] FROM [Level] [L] INNER JOIN [ISObject] [S] ON [S].[intIDISObject] = [L].[intIDISObject] WHERE [S].[strUniqueID] = @id",
                new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", UniqueID ?? string.Empty) });
            return id == null ? null : new Level(this, Convert.ToInt32(id));
        }

        /// <summary>
        /// Forgets what the exchange kept: the collections and the unique IDs by property values.
        /// </summary>
        public void ClearContainer()
        {
            ClearCollectionStore();
            ClearColumnMappingTable();
        }

        private static string MappingKey(string TypeName, string Property, object Value)
        {
            return TypeName.ToUpper() + "\n" + Property.ToUpper() + "\n" + Convert.ToString(Value);
        }
    }
}

namespace Quaretix.ValleTra.Modules.PriceModule
{
    using Quaretix.ValleTra.BusinessLayer;

    public partial class PriceModule
    {
        private Currency _ActiveCurrency;

        /// <summary>
        /// The shop's home country; none unless set.
        /// </summary>
        public Country DefaultCountry { get; set; }

        /// <summary>
        /// The currency prices are given in; the default currency until another is set.
        /// </summary>
        public Currency ActiveCurrency
        {
            get { return _ActiveCurrency ?? DefaultCurrency; }
            set { _ActiveCurrency = value; }
        }
    }
}
