using System;
using System.Collections.Generic;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.PohodaConnectors;
using Xunit;

namespace DataConnectors.Tests
{
    /// <summary>
    /// The XSLT extension functions the stylesheets call and the preference defaults they read.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The Customers table must exist in the relation database before the extension uses it.
        /// Route's DefaultRelationTable names the table that the calls without a table argument
        /// use.
        /// </summary>
        private static DataConnectorXslExtension NewExtension(Configuration configuration)
        {
            configuration.DefaultRelationDatabase.Tables.Add(new Table() { Name = "Customers", Records = new List<Quaretix.ValleTra.DataConnectors.Relations.Record>() });
            DataConnectorXslExtension extension = new DataConnectorXslExtension(configuration, configuration.DefaultRelationDatabase);
            extension.Route = new Route() { DefaultRelationTable = "Customers" };
            extension.Transform = new Transform();
            return extension;
        }

        [Fact]
        public void IDsAreTranslatedThroughTheRelationTable()
        {
            Configuration configuration = new Configuration();
            DataConnectorXslExtension extension = NewExtension(configuration);

            // An unknown external ID gets a new ID, and the relation is stored. The repeated call
            // returns the same ID instead of creating another one.
            string id = extension.TranslateExternalID("M1");
            Assert.Equal(id, extension.TranslateExternalID("M1"));
            Assert.Equal("M1", extension.TranslateValleTraID(id));
            // This call returns E7 and leaves a relation behind, which is why ExistsExternalID
            // finds E7 next.
            Assert.Equal("E7", extension.TranslateValleTraID("V7", "Customers", "E7"));
            Assert.True(extension.ExistsExternalID("E7"));
            Assert.Throws<EmptyIDException>(() => extension.TranslateExternalID(""));
            Assert.Throws<UknowRelationTableException>(() => extension.TranslateExternalID("M1", "Orders"));
            // A relation already transferred sends only the bound properties.
            configuration.DefaultRelationDatabase.GetRecordByValleTraID(id, "Customers").Updated = DateTime.Now;
            Assert.Equal(TransferMode.BindMode, extension.CreateTransferRecord(id, "M1", "Alfa"));
            // A record with no external ID has not been transferred yet, so it gets AllMode.
            Assert.Equal(TransferMode.AllMode, extension.CreateTransferRecord("V8", "", "Beta"));
        }

        [Fact]
        public void CodesAreLookedUpInTheMappings()
        {
            Configuration configuration = new Configuration();
            configuration.PaymentTypesMapping.Add(new Mapping("CASH", "hotově"));
            // A DefaultMapping answers for any code that has no mapping of its own, in both
            // directions: CARD and šekem below both fall back to it.
            configuration.PaymentTypesMapping.Add(new DefaultMapping("TRANSFER", "převodem"));
            configuration.PricelistMapping.Add(new Mapping("A", "Prodejní"));
            // Two shop codes share one external code, so the reverse lookup returns both of them.
            configuration.PricelistMapping.Add(new Mapping("B", "Prodejní"));
            DataConnectorXslExtension extension = NewExtension(configuration);

            Assert.Equal("hotově", extension.TranslateValleTraPaymentType("CASH"));
            Assert.Equal("převodem", extension.TranslateValleTraPaymentType("CARD"));
            Assert.Equal("TRANSFER", extension.TranslateExternalPaymentType("šekem"));
            Assert.Throws<UnmappingValueException>(() => extension.TranslateValleTraCountryType("CZ"));
            Assert.False(extension.CanTranslateExternalCountryType("Česko"));
            Assert.Equal(2, extension.TranslateExternalPricelistType("Prodejní").Count);
            Assert.Throws<UnmappingValueException>(() => extension.TranslateExternalPricelistType("Nákupní"));
        }

        [Fact]
        public void PreferencesFallBackToTheirDefaults()
        {
            List<Preference> preferences = new List<Preference>() { new Preference("NewLevelParentLevelType") { DefaultValue = "5" }, new Preference("UseAccountingYear") { Value = "True" } };
            PreferenceWraper wraper = new PreferenceWraper(preferences);

            Assert.Equal(5, wraper.NewLevelParentLevelType);
            Assert.True(wraper.UseAccountingYear);
            Assert.Equal(ServicesAsOrderItem.Always, wraper.PostageAsOrderItem);
            Assert.Equal("high", wraper.PackingAsOrderItemVatRate);
            Assert.Equal(DateTime.MaxValue, wraper.AccountingYearTo);
            // The count is 5: the 2 preferences given plus the 3 that were read above without
            // being in the list. Reading an absent preference adds it with its default.
            Assert.Equal(5, preferences.Count);
            PohodaPreferenceWraper pohoda = new PohodaPreferenceWraper(preferences);
            Assert.Equal(ProductImportRequestTypes.All, pohoda.ProductImportRequestType);
            // The setter writes into the shared list, so a new wrapper over the same list reads
            // the value back.
            pohoda.UseStorageTreeAsLevels = true;
            Assert.True(new PohodaPreferenceWraper(preferences).UseStorageTreeAsLevels);
        }
    }
}
