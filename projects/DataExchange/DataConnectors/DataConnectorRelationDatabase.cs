using System;
using System.Collections.Generic;
using System.Text;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.DatabaseLayer;
using System.Data;
using System.Data.SqlClient;

namespace Quaretix.ValleTra.DataExchange.DataConnectors
{
    /// <summary>
    /// Databaze vztahu ValleTraID - ExternalID pro danou aplikaci.
    /// </summary>
    public class DataConnectorRelationDatabase:IRelationDatabase
    {
        /// <summary>
        /// Identifikátor konektoru systému Money.
        /// Používá se ve sloupečku ConnectorName.
        /// </summary>
        public const string MoneyConnectorID = "MoneyConnector";

        /// <summary>
        /// Identifikátor konektoru systému Pohoda.
        /// Používá se ve sloupečku ConnectorName.
        /// </summary>
        public const string PohodaConnectorID = "PohodaConnector";

        DBEngine dbEngine;
        string connectorName;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public DataConnectorRelationDatabase(DBEngine dbEngine, string connectorName)
        {
            // Each instance reads and writes only rows whose ConnectorName matches this value, so
            // Money and Pohoda share the table without seeing each other.
            this.dbEngine = dbEngine;
            this.connectorName = connectorName;

            // Adds the nullable Updated column when an older table lacks it; every SELECT below
            // reads it as the third column. This runs on each construction, and the reader it
            // returns is not kept.
            dbEngine.ExecuteReader(CommandType.Text, "if not exists (SELECT * FROM sys.columns WHERE object_id = OBJECT_ID(N'[dbo].[DataConnectorRelationDatabase]') AND name = N'Updated') ALTER TABLE dbo.DataConnectorRelationDatabase ADD Updated datetime NULL");
        }


     

        #region IRelationDatabase Members


        /// <summary>
        /// Vrati zaznam na zaklade valleTraID.
        /// </summary>
        public Record GetRecordByValleTraID(string valleTraID, string table)
        {
            Record record = null;

            SqlDataReader reader = null;
            try
            {
                // The row is found by ValleTraID alone, so it relies on at most one row per ValleTraID
                // in a table and connector, which Insert keeps.
                reader = dbEngine.ExecuteReader(System.Data.CommandType.Text, "SELECT ValleTraID,ExternalID,Updated FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ValleTraID = @ValleTraID AND ConnectorName = @ConnectorName",
                    GetSqlParameters(valleTraID, null, table));

                // When more than one row matches, the last one read wins.
                while (reader.Read())
                {
                    // GetString throws if ValleTraID or ExternalID is NULL in the row.
                    record = new Record(reader.GetString(0), reader.GetString(1));
                    // Updated is nullable and stays unset on the record when NULL.
                    if (!reader.IsDBNull(2))
                        record.Updated = reader.GetDateTime(2);
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
            return record;
        }



        /// <summary>
        /// Vrati zaznam na zaklade externalID.
        /// </summary>
        public Record GetRecordByExternalID(string externalID, string table)
        {
            Record record = null;

            SqlDataReader reader = null;
            try
            {
                // Lookup by ExternalID alone; Insert keeps this unique per table and connector.
                reader = dbEngine.ExecuteReader(CommandType.Text, "SELECT ValleTraID,ExternalID,Updated FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ExternalID = @ExternalID AND ConnectorName = @ConnectorName",
                    GetSqlParameters(null, externalID, table));

                while (reader.Read())
                {
                    record = new Record(reader.GetString(0), reader.GetString(1));
                    if (!reader.IsDBNull(2))
                        record.Updated = reader.GetDateTime(2);
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
            return record;
        }



        /// <summary>
        /// Overeni exisence zaznamu.
        /// </summary>        
        public bool Exists(string valleTraID, string externalID, string table)
        {
            // COUNT returns int in SQL Server, so the unboxing cast to int matches. A null ID
            // never matches, because "= NULL" is not true in SQL.
            return 0 < (int)dbEngine.ExecuteScalar(CommandType.Text, "SELECT COUNT(RelationTable) FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ValleTraID = @ValleTraID AND ExternalID = @ExternalID AND ConnectorName = @ConnectorName",
                 GetSqlParameters(valleTraID, externalID, table));

        }



        /// <summary>
        /// Overeni existence zaznamu na zaklade externalID.
        /// </summary>
        public bool ExistsByExternalID(string externalID, string table)
        {
            return 0 < (int)dbEngine.ExecuteScalar(CommandType.Text, "SELECT COUNT(RelationTable) FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ExternalID = @ExternalID AND ConnectorName = @ConnectorName",
                GetSqlParameters(null, externalID, table));
        }


        /// <summary>
        /// Overeni existence zaznamu na zaklade valleTraID.
        /// </summary>
        public bool ExistsByValleTraID(string valleTraID, string table)
        {
            return 0 < (int)dbEngine.ExecuteScalar(CommandType.Text, "SELECT COUNT(RelationTable) FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ValleTraID = @ValleTraID AND ConnectorName = @ConnectorName",
                GetSqlParameters(valleTraID, null, table));
        }


        /// <summary>
        /// Vrati zaznam pro dane atributy - pokud neexistuje, tak jej vytvori 
        /// </summary>
        /// <returns></returns>
        public Record Insert(string valleTraID, string externalID, string table)
        {
            // A pair that already exists is returned with its stored Updated time, and nothing is
            // written.
            Record record = GetRecord(valleTraID,externalID,table) ;            

            if (record == null)
            {
                // The new record has no Updated value until UpdateLastTransferTime is called.
                record = new Record(valleTraID, externalID);
                //misto update sloupce mazu zaznammic kde vystupuje jako key
                DeleteByValleTraID(valleTraID, table);
                // Both deletes run first so that each ValleTraID and each ExternalID maps to only
                // one partner in a table; the lookups by a single ID depend on this. The deletes
                // and the insert are separate statements, not one transaction.
                DeleteByExternalID(externalID, table);
                // The Updated column is not set here and starts as NULL.
                dbEngine.ExecuteNonQuery(CommandType.Text, "INSERT INTO DataConnectorRelationDatabase(RelationTable,ExternalID,ValleTraID,ConnectorName) VALUES (@RelationTable,@ExternalID,@ValleTraID,@ConnectorName)",
                    GetSqlParameters(valleTraID, externalID, table));
            }

            return record;
        }



        /// <summary>
        /// Odstrani zaznam.
        /// </summary>
        public void Delete(string valleTraID, string externalID, string table)
        {
            // All four keys must match; a null ID matches nothing, so the call then deletes no
            // rows.
            dbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ExternalID = @ExternalID AND ValleTraID = @ValleTraID AND ConnectorName = @ConnectorName",
                GetSqlParameters(valleTraID, externalID, table));
        }


        /// <summary>
        /// Odstrani zaznam na zaklade ValleTraID.
        /// </summary>        
        public void DeleteByValleTraID(string valleTraID, string table)
        {
            dbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ValleTraID = @ValleTraID AND ConnectorName = @ConnectorName",
                GetSqlParameters(valleTraID, null, table));
        }


        /// <summary>
        /// Odstrani zaznam na zaklade ExternalID.
        /// </summary>
        public void DeleteByExternalID(string externalID, string table)
        {
            dbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ExternalID = @ExternalID AND ConnectorName = @ConnectorName",
                GetSqlParameters(null, externalID, table));
        }


        /// <summary>
        /// Vrati kolekci parovani pro danou tabulku. 
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Record> GetRecordsFromTable(string table)
        {
            List<Record> records = new List<Record>();

            SqlDataReader reader = null;
            try
            {
                // Returns every pair for the table and this connector, in no set order since there
                // is no ORDER BY.
                reader = dbEngine.ExecuteReader(System.Data.CommandType.Text, "SELECT ValleTraID,ExternalID,Updated FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ConnectorName = @ConnectorName",
                    GetSqlParameters(null, null, table));

                while (reader.Read())
                {
                    Record record = new Record(reader.GetString(0), reader.GetString(1));
                    if (!reader.IsDBNull(2))
                        record.Updated = reader.GetDateTime(2);
                    records.Add(record);
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
            return records;
        }


        /// <summary>
        /// Smaze cely zaznam.
        /// </summary>
        public void ClearTable(string table)
        {
            // Removes only this connector's rows for the table; other connectors' pairs remain.
            dbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ConnectorName = @ConnectorName",
                GetSqlParameters(null, null, table));
        }

        /// <summary>
        /// Aktualizuje datum posledního přenosu
        /// </summary>
        /// <param name="valleTraID"></param>
        /// <param name="externalID"></param>
        /// <param name="table"></param>
        /// <param name="dateTime"></param>
        public void UpdateLastTransferTime(string valleTraID, string externalID, string table, DateTime dateTime)
        {
            // Copies the shared parameters into a list so @DateTime can be added to them.
            List<SqlParameter> plist = new List<SqlParameter>(GetSqlParameters(valleTraID, externalID, table));
            plist.Add(new SqlParameter("@DateTime", dateTime));

            // Changes no rows if the exact pair is missing; no row is created.
            dbEngine.ExecuteNonQuery(CommandType.Text, "UPDATE [DataConnectorRelationDatabase] SET [Updated] = @DateTime WHERE RelationTable = @RelationTable AND ValleTraID = @ValleTraID AND ExternalID = @ExternalID AND ConnectorName = @ConnectorName", plist.ToArray());
        }



        /// <summary>
        /// Vrati konkretni zaznam.
        /// </summary>
        public Record GetRecord(string valleTraID, string externalID, string table)
        {
            Record record = null;

            SqlDataReader reader = null;
            try
            {
                reader = dbEngine.ExecuteReader(System.Data.CommandType.Text, "SELECT ValleTraID,ExternalID,Updated FROM DataConnectorRelationDatabase WHERE RelationTable = @RelationTable AND ValleTraID = @ValleTraID AND ExternalID = @ExternalID AND ConnectorName = @ConnectorName",
                    GetSqlParameters(valleTraID, externalID, table));

                // The pair is unique after Insert, so at most one row is expected.
                while (reader.Read())
                {
                    record = new Record(reader.GetString(0), reader.GetString(1));
                    if (!reader.IsDBNull(2))
                        record.Updated = reader.GetDateTime(2);
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
            return record;
        }
        #endregion

        #region pomucula


        private SqlParameter[] GetSqlParameters(string valleTraID, string externalID, string table)
        {
            // Always builds all four parameters; the unused ones carry null, which the queries
            // that leave them out simply ignore. A null SqlParameter value is not sent as DBNull,
            // so queries that use a null ID are not given a NULL to match.
            return new List<SqlParameter>()
					{
						new SqlParameter("@ConnectorName", connectorName),
						new SqlParameter("@ValleTraID", valleTraID),
						new SqlParameter("@ExternalID", externalID),
						new SqlParameter("@RelationTable", table),
					}.ToArray();
        }
        #endregion
    }
}
