/*
 * Declares lookups, inserts and deletes of records that pair a ValleTra ID with an external ID
 * within a named table. DataConnector passes the instance from GetRelationDatabase, by default the
 * configuration's DefaultRelationDatabase, to its DataConnectorTransformator.
 */
using System;
using System.Collections.Generic;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using System.Xml.Schema;

namespace Quaretix.ValleTra.DataConnectors.Relations
{
    public interface IRelationDatabase
    {
        Record GetRecordByValleTraID(string valleTraID, string table);

        Record GetRecordByExternalID(string externalID, string table);

        bool Exists(string valleTraID, string externalID, string table);

        bool ExistsByExternalID(string externalID, string table);

        bool ExistsByValleTraID(string valleTraID, string table);

        Record Insert(string valleTraID, string externalID, string table);

        void Delete(string valleTraID, string externalID, string table);

        void DeleteByValleTraID(string valleTraID, string table);

        void DeleteByExternalID(string externalID, string table);

        IEnumerable<Record> GetRecordsFromTable(string table);

        void ClearTable(string table);

        /// <summary>
        /// Takes the same ID pair and table as Exists and Delete, so one pairing is addressed by
        /// all three values.
        /// </summary>
        void UpdateLastTransferTime(string valleTraID, string externalID, string table, DateTime dateTime);
    }
}
