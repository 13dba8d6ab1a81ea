/*
 * Extends a read-query configuration with the SQL text variants a dynamic query needs: a main body
 * plus separate count, random and page bodies. It also keeps three lists of the WHERE constraints,
 * ORDER BY constraints and select fields that callers may use. The lists start empty, and the
 * AddNew methods each create a blank item, append it and return it for the caller to fill in.
 * Construction either leaves everything empty or passes the XML node to the base constructor,
 * which hands this object to BusinessLayerConfig.LoadFromNode.
 */
using System.Xml;
using System.Collections.Generic;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public class DynSqlConfig : SqlReadQueryConfig
	{
		private string _QueryBody;
		public string QueryBody
		{
			get{ return _QueryBody;}
			set{ _QueryBody = value;}
		}
		
		private string _CountQueryBody;
		public string CountQueryBody
		{
			get{ return _CountQueryBody;}
			set{ _CountQueryBody = value;}
		}

		private string _RandomQueryBody;
		public string RandomQueryBody
		{
			get{ return _RandomQueryBody;}
			set{ _RandomQueryBody = value;}
		}

		private string _PageQueryBody;
		public string PageQueryBody
		{
			get{ return _PageQueryBody;}
			set{ _PageQueryBody = value;}
		}
		
		#region Constraints&Sorting
		/// <summary>
		/// Each list is created once per object and never reassigned, so its getter always returns
		/// the same live list, and any change a caller makes is seen by every later reader.
		/// </summary>
		private List<AvailableWhereConstraint> _AvalaibleWhereConstraints = new List<AvailableWhereConstraint>();
		private List<AvalaibleOrderByConstraint> _AvalaibleOrderByConstraints = new List<AvalaibleOrderByConstraint>();
		private List<AvalaibleSelectField> _AvalaibleSelectFields = new List<AvalaibleSelectField>();

		public DynSqlConfig( BusinessLayerConfig Config ) : base(Config)
		{
		}

		public DynSqlConfig( BusinessLayerConfig Config, XmlNode Node ) : base(Config, Node)
		{
		}

		public AvailableWhereConstraint AddNewWhereConstraint()
		{
			AvailableWhereConstraint newWhereConstraint = new AvailableWhereConstraint();
			_AvalaibleWhereConstraints.Add( newWhereConstraint );

			return newWhereConstraint;
		}

		/// <summary>
		/// AvalaibleOrderByConstraint is a class, so the returned object is the one stored in the
		/// list, and setting its SqlExpression and Constraint after this call fills in the listed
		/// entry.
		/// </summary>
		public AvalaibleOrderByConstraint AddNewOrderByConstraint()
		{
			AvalaibleOrderByConstraint newOrderByConstraint = new AvalaibleOrderByConstraint();
			_AvalaibleOrderByConstraints.Add( newOrderByConstraint );

			return newOrderByConstraint;
		}

        /// <summary>
        /// Exposes the live list without a setter; AddNewWhereConstraint only appends to it, so
        /// callers may also add or remove entries directly.
        /// </summary>
        public List<AvailableWhereConstraint> AvalaibleWhereConstraints
		{
			get { return _AvalaibleWhereConstraints; }
		}

		public List<AvalaibleOrderByConstraint> AvalaibleOrderByConstraints
		{
			get { return _AvalaibleOrderByConstraints; }
		}
		#endregion

		#region New Constructs
        public List<AvalaibleSelectField> AvalaibleSelectFields
        {
            get{ return _AvalaibleSelectFields;}
        }
        #endregion

		public AvalaibleSelectField AddNewSelectField()
        {
            AvalaibleSelectField newSelectField = new AvalaibleSelectField();
			_AvalaibleSelectFields.Add( newSelectField );
            return newSelectField;
        }
	}
}
