/*
 * Describes a query constraint as an SQL expression plus a constraint name, with a chain of
 * order-by subclasses. AvalaibleOrderByConstraint adds nothing of its own, while OrderByConstraint
 * adds a descending flag and renders the sort clause. An OrderByConstraint built from an available
 * one copies that one's expression into a private definition and its name into Constraint.
 */
using System.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	public class QueryConstraint
	{
		string _SqlExpression;
		public string SqlExpression
		{
			get { return _SqlExpression; }
			set { _SqlExpression = value; }
		}

		string _Constraint;
		public string Constraint
		{
			get { return _Constraint; }
			set { _Constraint = value; }
		}

		public QueryConstraint()
		{
		}

		public QueryConstraint( XmlNode node )
		{
			BusinessLayerConfig.LoadFromNode( this, node );
		}
	}

	public class AvalaibleOrderByConstraint : QueryConstraint
	{
		public AvalaibleOrderByConstraint()
		{
		}

		public AvalaibleOrderByConstraint( XmlNode node ) : base(node)
		{
		}
	}


	//pouziva sa v selecte - zoznam usporiadania
	public class OrderByConstraint : AvalaibleOrderByConstraint
	{
		private string _DynSqlDefinition;
		private bool _IsDesc = false;
		public bool IsDesc
		{
			get { return _IsDesc; }
			set { _IsDesc = value; }
		}

		public OrderByConstraint()
		{
		}

		public OrderByConstraint( XmlNode node ) : base(node)
		{
		}

		/// <summary>
		/// SqlExpression of the new object stays null here, so ToStoreProcSql relies on the copied
		/// definition instead.
		/// </summary>
		public OrderByConstraint( AvalaibleOrderByConstraint availConstr )
		{
			_DynSqlDefinition = availConstr.SqlExpression;
			this.Constraint = availConstr.Constraint;
		}

		public string ToStoreProcSql()
		{
			System.Text.StringBuilder Sb = new System.Text.StringBuilder();
			// The copied definition wins over SqlExpression when present; for example, definition
			// "[Name]" with IsDesc true gives "[Name] DESC". With neither set, Append adds nothing
			// for the null string, so the result is empty or just " DESC".
			Sb.Append( _DynSqlDefinition != null ? _DynSqlDefinition : this.SqlExpression );
			if (_IsDesc )
				Sb.Append( " DESC" );

			return Sb.ToString();
		}
	}
}
