/*
 * Logs the transfer records of one table, with a count and an unsuccess figure stored as XML
 * attributes. Count and Unsuccess are plain values set by callers and are not computed from
 * TransferRecords here.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors.Log.File {
	public class TransferRecordTable {
        private List<TransferRecord> _transferRecords;
        private string _tableName;
        private int _count;
        private int _unsuccess;

        public TransferRecordTable() {
            TransferRecords = new List<TransferRecord>();
        }

        /// <summary>
        /// Chains to the default constructor, then replaces its empty list with the caller's list,
        /// so passing null leaves TransferRecords null.
        /// </summary>
        public TransferRecordTable(string tableName, List<TransferRecord> transferRecords) : this() {
	        TableName = tableName;
	        TransferRecords = transferRecords;
	    }

        public List<TransferRecord> TransferRecords {
            get { return _transferRecords; }
            set { _transferRecords = value; }
        }

        [XmlAttribute]
        public string TableName {
            get { return _tableName; }
            set { _tableName = value; }
        }

        [XmlAttribute]
        public int Count {
            get { return _count; }
            set { _count = value; }
        }

        [XmlAttribute]
        public int Unsuccess {
            get { return _unsuccess; }
            set { _unsuccess = value; }
        }
	}
}
