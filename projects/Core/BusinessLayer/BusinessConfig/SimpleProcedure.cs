/*
 * Describes a procedure by a type string, an SQL name and a list of mapped tables. The XML
 * constructor fills these through BusinessLayerConfig.LoadFromNode. AddNewMappedTable is how
 * callers grow the list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	public class SimpleProcedure
    {
        string _Type = string.Empty;
        string _SqlName = string.Empty;
        List<MappedTable> _MappedTables = new List<MappedTable>();

        public SimpleProcedure()
        {
        }

        public SimpleProcedure(XmlNode Node)
        {
            BusinessLayerConfig.LoadFromNode(this, Node);
        }

        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public string SqlName
        {
            get { return _SqlName; }
            set { _SqlName = value; }
        }

        public List<MappedTable> MappedTables
        {
            get { return _MappedTables; }
        }

        /// <summary>
        /// Creates an empty table, appends it first and then returns it, so the caller fills in a
        /// table that is already part of the list.
        /// </summary>
        public MappedTable AddNewMappedTable()
        {
            MappedTable Table = new MappedTable();
            _MappedTables.Add(Table);
            return Table;
        }        
	}
}
