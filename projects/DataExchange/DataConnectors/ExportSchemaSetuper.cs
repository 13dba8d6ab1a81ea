/*
 * Saves and restores the rule of each transfer property of one object through SQLConfig, using one
 * section per object built from its ObjectID. Save and load walk the nested property tree
 * recursively and build the same dotted key at each level, so a nested rule is read back from the
 * path it was written to. On load, a stored value that is empty or is not a defined UseableRules
 * name leaves the property's current rule unchanged.
 */
using System;
using System.Collections.Generic;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Misc.Configuration;

namespace Quaretix.ValleTra.DataExchange.DataConnectors
{
    /// <summary>
    /// Ukladani shemat exportu pro MONEY pripojeni.
    /// </summary>
    public class ExportSchemaSetuper
    {



        SQLConfig sqlConfig;


        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ExportSchemaSetuper(SQLConfig sqlConfig)
        {
            this.sqlConfig = sqlConfig;
        }


        /// <summary>
        /// Ulozi shemata daneho objektu do databaze po konci aplikace.
        /// </summary>
        public void SaveSchemaValuesToDb(ObjectOfTransferPropertyRules objectOfTransferPropertyRules)
        {
            SaveSchema(GetSectionName(objectOfTransferPropertyRules), String.Empty, objectOfTransferPropertyRules.Properties);
        }


        /// <summary>
        /// Nacte shemata daneho objektu z databaze pri startu aplikace.
        /// </summary>
        public void LoadSchemaValuesFromDb(ObjectOfTransferPropertyRules objectOfTransferPropertyRules)
        {
            LoadSchema(GetSectionName(objectOfTransferPropertyRules), String.Empty, objectOfTransferPropertyRules.Properties);
        }



        private void SaveSchema(string section, string key, IEnumerable<TransferPropertyRule> properties)
        {
            string newKey;
            foreach (TransferPropertyRule property in properties)
            {
                // The key is the parent's path plus the PropertyID, with no dot at the top level:
                // for example "Price" at the top, then "Price.Vat" for its child.
                newKey = String.Format("{0}{1}{2}", key, key.Length > 0 ? "." : "", property.PropertyID); 

                sqlConfig.WriteValue(section,
                    newKey, property.Rule.ToString());

                SaveSchema(section, newKey, property.Properties);            
            }
        }

        private void LoadSchema(string section, string key, IEnumerable<TransferPropertyRule> properties)
        {
            string newKey, stringValue;

            foreach (TransferPropertyRule property in properties)
            {
                newKey = String.Format("{0}{1}{2}", key, key.Length  > 0 ? "." : "", property.PropertyID);

                stringValue = sqlConfig.ReadString(section, newKey);
                // Enum.IsDefined matches names exactly and is case-sensitive, so the
                // case-insensitive Parse below only ever receives exact names.
                if (!String.IsNullOrEmpty(stringValue) && Enum.IsDefined(typeof(UseableRules), stringValue))
                    property.Rule = (UseableRules)Enum.Parse(typeof(UseableRules), stringValue, true);


                LoadSchema(section, newKey, property.Properties);
            }
        }


        private string GetSectionName(ObjectOfTransferPropertyRules objectOfTransferPropertyRules)
        {
            // For example, an ObjectID of "Order" gives the section "ExportSchemaSetuper.Order".
            return String.Format("ExportSchemaSetuper.{0}", objectOfTransferPropertyRules.ObjectID);
        }


    }
}
