using System;
using System.Collections.Generic;
using System.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
    public class CollectionSqlQuery
    {
        #region Serializovane vlastnosti

        private string _Identity;

        public string Identity
        {
            get { return _Identity; }
            set { _Identity = value; }
        }

        public List<MappedTable> MappedTables
        {
            get { return _MappedTables; }
        }
        private List<MappedTable> _MappedTables = new List<MappedTable>();

        #endregion
        
		#region Konstruktory

		public CollectionSqlQuery(XmlNode Node)
		{
			// All properties are filled from the XML node by the shared config loader. The
			// parameterless constructor leaves MappedTables empty.
			BusinessLayerConfig.LoadFromNode(this, Node);
		}

		public CollectionSqlQuery()
		{ }

		#endregion

        #region V. funkce

        /// <summary>
        /// The new table is already in MappedTables when returned, so the caller fills it in place.
        /// </summary>
        public MappedTable AddNewMappedTable()
        {
            MappedTable oNew = new MappedTable();
            MappedTables.Add(oNew);
            return oNew;
        }

        #endregion
    }

    public class EConstraintMissing : Exception
    {
        public EConstraintMissing()
        { }

        public EConstraintMissing(string Message)
            : base(Message)
        { }
    }
}
