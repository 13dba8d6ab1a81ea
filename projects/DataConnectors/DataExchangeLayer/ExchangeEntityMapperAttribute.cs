/*
 * Marks properties of type Mode whose values ApplyMappers copies onto exchange entities matched by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// Označuje vlastnost typu Mode, jejíž hodnota se přenese do exchange entity stejného jména.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ExchangeEntityMapperAttribute : Attribute
    {
        private string _exchangeEntityName;
        /// <summary>
        /// Jméno exchange entity, do které se zapíše hodnota property.
        /// Pokud není nastaveno, použije se jméno property.
        /// </summary>
        public string ExchangeEntityName
        {
            get { return _exchangeEntityName; }
            set { _exchangeEntityName = value; }
        }

        public ExchangeEntityMapperAttribute()
        {
        }


        public ExchangeEntityMapperAttribute(string exchangeEntityName)
        {
            ExchangeEntityName = exchangeEntityName;
        }


        /// <summary>
        /// Collects every marked property of source into a name-to-Mode map, keyed by
        /// ExchangeEntityName or, when that is empty, by the property name. It then sets Mode on
        /// each entity whose Name is a key, with case-sensitive matching; other entities keep their
        /// mode. For example, a property marked with "Orders" makes the entity named "Orders" take
        /// its value. A marked property of another type throws, and two properties mapping to one
        /// name make Dictionary.Add throw.
        /// </summary>
        public static void ApplyMappers(object source, IEnumerable<ExchangeEntity> items)
        {
            Dictionary<string,Mode> exchangeCollector = new Dictionary<string, Mode>();
            foreach (PropertyInfo pi in source.GetType().GetProperties())
            {
                object[] paret = pi.GetCustomAttributes(typeof(ExchangeEntityMapperAttribute), true);
                if (paret.Length == 0) continue;

                if (!pi.PropertyType.Equals(typeof(Mode)))
                    throw new Quaretix.ValleTra.DataConnectors.Exceptions.ExchangeEntityMapperException(
                        string.Format(Quaretix.ValleTra.DataConnectors.ExceptionsMessages.ExchangeEntityMapperExceptionPropertyInvalidType,
                        pi.Name,typeof(Mode)));

                ExchangeEntityMapperAttribute atribut = (ExchangeEntityMapperAttribute)paret[0];

                exchangeCollector.Add(
                    string.IsNullOrEmpty(atribut.ExchangeEntityName) ? pi.Name : atribut.ExchangeEntityName,
                    (Mode)pi.GetValue(source, null));
            }

            foreach (ExchangeEntity exchange in items)
            {
                if (exchangeCollector.ContainsKey(exchange.Name))
                    exchange.Mode = exchangeCollector[exchange.Name];
            }
        }
    }
}
