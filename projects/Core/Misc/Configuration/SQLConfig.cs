using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using Quaretix.ValleTra.DatabaseLayer;

namespace Quaretix.ValleTra.Misc.Configuration
{
    /// <summary>
    /// Settings kept in the database (table DSG_SQLConfig) by section and key, each with the type it
    /// was written with, so ReadValue gives back an int written as an int. Written values are seen at
    /// once by this instance and reach the database on ApplyChanges.
    /// </summary>
    public class SQLConfig
    {
        private DBEngine dbEngine;
        private Dictionary<string, object> pending = new Dictionary<string, object>();

        public SQLConfig(DBEngine dbEngine)
        {
            this.dbEngine = dbEngine;
        }

        public bool ValueExists(string section, string key)
        {
            return ReadValue(section, key) != null;
        }

        /// <summary>
        /// Gives null when there is no such value.
        /// </summary>
        public object ReadValue(string section, string key)
        {
            object value;
            if (pending.TryGetValue(PendingKey(section, key), out value))
                return value;

            using (SqlDataReader reader = dbEngine.ExecuteReader("DSG_SQLConfig_Read", section, key))
            {
                if (!reader.Read())
                    return null;
                return Convert.ChangeType(reader.GetString(0), Type.GetType(reader.GetString(1)), CultureInfo.InvariantCulture);
            }
        }

        public string ReadString(string section, string key)
        {
            return Convert.ToString(ReadValue(section, key), CultureInfo.InvariantCulture);
        }

        public int ReadInteger(string section, string key)
        {
            return Convert.ToInt32(ReadValue(section, key), CultureInfo.InvariantCulture);
        }

        public bool ReadBoolean(string section, string key)
        {
            return Convert.ToBoolean(ReadValue(section, key), CultureInfo.InvariantCulture);
        }

        public void WriteValue(string section, string key, object value)
        {
            pending[PendingKey(section, key)] = value;
        }

        public void ApplyChanges()
        {
            dbEngine.BeginTransaction();
            try
            {
                foreach (KeyValuePair<string, object> change in pending)
                {
                    string[] sectionAndKey = change.Key.Split('\n');
                    dbEngine.ExecuteNonQuery("DSG_SQLConfig_Write", sectionAndKey[0], sectionAndKey[1],
                        Convert.ToString(change.Value, CultureInfo.InvariantCulture), change.Value.GetType().FullName);
                }
                dbEngine.CommitTransaction();
            }
            catch
            {
                dbEngine.RollbackTransaction();
                throw;
            }
            pending.Clear();
        }

        private static string PendingKey(string section, string key)
        {
            return section + "\n" + key;
        }
    }
}
