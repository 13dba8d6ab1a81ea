using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.DataConnectors.Configurations.Designer
{
    /// <summary>
    /// Representuje jednoduchý přístup k datům, které nevyžadují místní ani vzdálený sql server. Ani práci nad zápisem do souboru.
    /// </summary>
    public abstract class ExternalDataSourceAccess
    {
        /// <summary>
        /// Metoda vrací dostupné ceny.
        /// </summary>
        /// <returns>Vrací listu s objekty DatabaseRow., která reprezentují definice dostupných cen.</returns>
        public abstract List<DatabaseRow> GetPrices();
        /// <summary>
        /// Metoda vrací dostupné země.
        /// </summary>
        /// <returns>Vrací listu s objekty DatabaseRow., která reprezentují definice dostupných zemí.</returns>
        public abstract List<DatabaseRow> GetCountries();
        /// <summary>
        /// Metoda vrací dostupné měny.
        /// </summary>
        /// <returns>Vrací listu s objekty DatabaseRow., která reprezentují definice dostupných měn.</returns>
        public abstract List<DatabaseRow> GetCurrencies();
        /// <summary>
        /// Metoda vrací dostupné platební metody.
        /// </summary>
        /// <returns>Vrací listu s objekty DatabaseRow., která reprezentují definice dostupných platebních metodách.</returns>
        public abstract List<DatabaseRow> GetPaymentTypes();
        /// <summary>
        /// Metoda vrací dostupné daňové sazby.
        /// </summary>
        /// <returns>Vrací listu s objekty DatabaseRow., která reprezentují definice dostupných daňové sazby.</returns>
        public abstract List<DatabaseRow> GetVatRates();
    }

    /// <summary>
    /// Simple class representing row of database.
    /// </summary>
    public class DatabaseRow
    {
        private string _id;
        private string _code;

        /// <summary>
        /// Initializes an instance of DatabaseRow class.
        /// </summary>        
        public DatabaseRow()
        {            
        }

        /// <summary>
        /// Initializes an instance of DatabaseRow class.
        /// </summary>
        /// <param name="id">ID.</param>
        /// <param name="code">Code.</param>
        public DatabaseRow(string id, string code)
        {
            // ID and Code are stored independently, so the two values may differ. ToString shows
            // only Code.
            this.ID = id;
            this.Code = code;
        }

        /// <summary>
        /// Initializes an instance of DatabaseRow class.
        /// </summary>
        /// <param name="id">ID - Code.</param>
        public DatabaseRow(string id)
        {
            // With a single value, ID and Code hold the same string, so for example
            // DatabaseRow("CZ") has ID "CZ" and Code "CZ".
            this.ID = id;
            this.Code = id;
        }

        /// <summary>
        /// Gets or sets ID.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Returns string in form [Code].
        /// </summary>
        /// <returns>String in form [Code].</returns>
        public override string ToString()
        {
            // Returns Code even when it is null, so a row created with the parameterless
            // constructor shows as null until Code is set.
            return this.Code;
        }
    }
}
