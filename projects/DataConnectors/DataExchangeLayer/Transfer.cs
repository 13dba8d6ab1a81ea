using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
  /// <summary>
  /// Holds transfer records grouped by relation table name.
  /// </summary>
  public class Transfer
  {

    public Transfer()
    {
      TransferRecords = new Dictionary<string, List<TransferRecord>>();
    }

    #region ID
    private string _id;
    /// <summary>
    /// Transfer ID
    /// </summary>
    [XmlAttribute]
    public string ID
    {
      set { _id = value; }
      get { return _id; }
    }
    #endregion

    #region TransferRecords
    private Dictionary<string, List<TransferRecord>> _transferRecords;
    /// <summary>
    /// datas Dictionary: Key------ tableName  Value------ list of transfer records
    /// </summary>
    [XmlIgnore()]
    public Dictionary<string, List<TransferRecord>> TransferRecords
    {
      set { _transferRecords = value; }
      get { return _transferRecords; }
    }
    #endregion

    #region Method

    /// <summary>
    /// Create a transfer table.
    /// </summary>
    /// <param name="table"></param>
    public bool CreateTransferTable(string table)
    {
      if (TransferRecords.ContainsKey(table))
      {
        return false;
      }
      TransferRecords.Add(table, new List<TransferRecord>());
      return true;
    }

    /// <summary>
    /// Create a transfer record.
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="extrenalID"></param>
    /// <param name="name"></param>
    /// <param name="table"></param>
    /// <param name="message"></param>
    /// <param name="transferState"></param>
    public void CreateTransferRecord(string valleTraID, string extrenalID, string name, string table, string message, States transferState, TransferMode transferMode)
    {
      // Duplicates are allowed: adding a record never checks for an existing one with the same
      // IDs.
      TransferRecord record = new TransferRecord(valleTraID, extrenalID, table);
      //
      record.Name = name;
      record.Message = message;
      record.TransferState = transferState;
      record.TransferMode = transferMode;
      //
      CreateTransferTable(table);
      TransferRecords[table].Add(record);
    }

    /// <summary>
    /// Gets the transfer record by ValleTra ID.
    /// </summary>
    /// <param name="valleTraID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public TransferRecord GetTransferRecordByValleTraID(string valleTraID, string table)
    {
      if (string.IsNullOrEmpty(valleTraID))
      {
        throw new ArgumentNullException("valleTraID");
      }
      //
      if (string.IsNullOrEmpty(table))
      {
        throw new ArgumentNullException("table");
      }
      //
      if (!TransferRecords.ContainsKey(table))
      {
        return null;
      }
      foreach (TransferRecord record in TransferRecords[table])
      {
        // A stored record with a null ValleTraID throws NullReferenceException here.
        if (record.ValleTraID.ToLower() == valleTraID.ToLower())
        {
          return record;
        }
      }
      return null;
    }

    /// <summary>
    /// Gets the transfer record by external ID
    /// </summary>
    /// <param name="externalID"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public TransferRecord GetTransferRecordByExternalID(string externalID, string table)
    {
      if (string.IsNullOrEmpty(externalID))
      {
        throw new ArgumentNullException("externalID");
      }
      //
      if (string.IsNullOrEmpty(table))
      {
        throw new ArgumentNullException("table");
      }
      //
      if (!TransferRecords.ContainsKey(table))
      {
        return null;
      }
      foreach (TransferRecord record in TransferRecords[table])
      {
        // A stored record with a null ExternalID is skipped here.
        if (record.ExternalID != null && record.ExternalID.ToLower() == externalID.ToLower())
        {
          return record;
        }
      }
      return null;
    }

    /// <summary>
    /// Gets the transfer record by custom name
    /// </summary>
    /// <param name="name"></param>
    /// <param name="table"></param>
    /// <returns></returns>
    public TransferRecord GetTransferRecordByName(string name, string table)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }
      //
      if (string.IsNullOrEmpty(table))
      {
        throw new ArgumentNullException("table");
      }
      //
      if (!TransferRecords.ContainsKey(table))
      {
        return null;
      }
      foreach (TransferRecord record in TransferRecords[table])
      {
        // A stored record with a null Name is skipped here.
        if (record.Name != null && record.Name.ToLower() == name.ToLower())
        {
          return record;
        }
      }
      return null;
    }

    #endregion

  }
}
