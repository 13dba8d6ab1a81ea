/*
 * A where-constraint with a comparison operator and a parent BindOperator, built from XML or from
 * an available constraint. ToStoreProcSql joins the dynamic SQL definition, the operator and the
 * SQL expression with single spaces.
 */
using System.Text;
using System.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	public class WhereConstraint : AvailableWhereConstraint, ITreeNode

	{
		string _Operator;
		BindOperator _Parent;
		string _DynSqlDefinition;		

		public WhereConstraint() 
		{
		}

		public WhereConstraint(XmlNode node)
			: base(node)
		{
		}

		public WhereConstraint(BindOperator Parent, AvailableWhereConstraint availConstr)
			: this(Parent)
		{
			_DynSqlDefinition = availConstr.SqlExpression;
			Constraint = availConstr.Constraint;
			SqlExpression = "@" + Constraint;
		}

		public WhereConstraint(BindOperator Parent, XmlNode Node)
		{
			BusinessLayerConfig.LoadAttributesFromNode(this, Node);
			_Parent = Parent;
		}

		public WhereConstraint(BindOperator Parent)
		{
			_Parent = Parent;
		}

		public string GetLabel()
		{
			return SqlExpression;
		}

		public string Operator
		{
			get { return _Operator; }
			set { _Operator = value; }
		}

		public string ToStoreProcSql()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(_DynSqlDefinition);
			sb.Append(" " + Operator + " ");
			sb.Append(SqlExpression);
			return sb.ToString();
		}
	}
}
