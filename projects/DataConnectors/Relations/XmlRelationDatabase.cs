using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quaretix.ValleTra.DataConnectors.Exceptions;

namespace Quaretix.ValleTra.DataConnectors.Relations
{
  /// <summary>
  /// Relation store held in memory as a serializable list of tables, each mapping shop IDs to
  /// outside IDs.
  /// </summary>
  public class XmlRelationDatabase : IRelationDatabase
  {
    /// <summary>
    /// Initialize Xml relation database
    /// </summary>
    public XmlRelationDatabase()
    {
      Tables = new List<Table>();
    }

    #region Tables

    private List<Table> _tables;

    [XmlArray()]
    public List<Table> Tables
    {
      get { return _tables; }
      set { _tables = value; }
    }

    #endregion Tables

    /// <summary>
    /// Gets the table with the specified name.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Table GetTable(string name)
    {
      var result = Enumerable.FirstOrDefault(Tables, table => table.Name == name);
      if (result == null)
      {
        // An unknown table always throws, so every lookup, insert and delete below fails the same
        // way on a bad table name.
        throw new UknowRelationTableException(string.Format(ExceptionsMessages.UknowRelationTable, name));
      }
      return result;
    }

    /// <summary>
    /// Gets a record according to the ID application ValleTra relationship from the specified table
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public Record GetRecordByValleTraID(string valleTraID, string table)
    {
      // Returns null when the table exists but holds no matching record.
      return Enumerable.FirstOrDefault(GetTable(table).Records, record => record.ValleTraID == valleTraID);
    }

    /// <summary>
    /// Gets a record according to the external system ID in the specified table
    /// </summary>
    /// <param name="externalID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public Record GetRecordByExternalID(string externalID, string table)
    {
      return Enumerable.FirstOrDefault(GetTable(table).Records, record => record.ExternalID == externalID);
    }

    /// <summary>
    /// Return valleTraID and external ID exist in the specified table?
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="externalID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public bool Exists(string valleTraID, string externalID, string table)
    {
      return Enumerable.Any(GetTable(table).Records, record => record.ValleTraID == valleTraID && record.ExternalID == externalID);
    }

    /// <summary>
    /// Return external ID exists in the specified table?
    /// </summary>
    /// <param name="externalID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public bool ExistsByExternalID(string externalID, string table)
    {
      return Enumerable.Any(GetTable(table).Records, record => record.ExternalID == externalID);
    }

    /// <summary>
    /// Return valleTraID exists in the specified table?
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public bool ExistsByValleTraID(string valleTraID, string table)
    {
      return Enumerable.Any(GetTable(table).Records, record => record.ValleTraID == valleTraID);
    }

    /// <summary>
    /// Add a new record of the specified relationships
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="externalID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public Record Insert(string valleTraID, string externalID, string table)
    {
      if (ExistsByExternalID(externalID, table))
      {
        throw new MappingConflictIDException(string.Format(ExceptionsMessages.MappingConflictIDExceptionExternalID, table, externalID));
      }
      if (ExistsByValleTraID(valleTraID, table))
      {
        throw new MappingConflictIDException(string.Format(ExceptionsMessages.MappingConflictIDExceptionValleTraID, table, valleTraID));
      }

      Record record = new Record(valleTraID, externalID);
      GetTable(table).Records.Add(record);
      return record;
    }

    /// <summary>
    /// Delete record linking to specified table by the ID of application ValleTra.
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="externalID"></param>
    /// <param name="table"></param>
    public void Delete(string valleTraID, string externalID, string table)
    {
      Record record = GetRecordByValleTraID(valleTraID, table);
      if (record != null)
      {
        GetTable(table).Records.Remove(record);
      }
    }

    /// <summary>
    /// Delete record linking to specified table and ID application ValleTra
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="table"></param>
    public void DeleteByValleTraID(string valleTraID, string table)
    {
      Record record = GetRecordByValleTraID(valleTraID, table);
      if (record != null)
      {
        GetTable(table).Records.Remove(record);
      }
    }

    /// <summary>
    /// Delete record linking to the specified table and by the external system ID. 
    /// </summary>
    /// <param name="externalID"></param>
    /// <param name="table"></param>
    public void DeleteByExternalID(string externalID, string table)
    {
      Record record = GetRecordByExternalID(externalID, table);
      if (record != null)
      {
        GetTable(table).Records.Remove(record);
      }
    }

    /// <summary>
    /// Read all records linking to the specified table
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    public IEnumerable<Record> GetRecordsFromTable(string table)
    {
      // Returns the live list, so changes made through it alter the table.
      return GetTable(table).Records;
    }

    /// <summary>
    /// Delete all link to specified table
    /// </summary>
    /// <param name="table"></param>
    public void ClearTable(string table)
    {
      GetTable(table).Records.Clear();
    }

    public void UpdateLastTransferTime(string valleTraID, string externalID, string table, DateTime dateTime)
    {
    }
  }
}
