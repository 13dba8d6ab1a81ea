using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.BusinessLayer.DynSql
{
    public enum EnumBindOperator
    {
        BIND_AND,
        BIND_OR
    }

    /// <summary>
    /// The numeric values of the first eight members index FilterBindOperator.CompareSql, so their
    /// order must match that array. The mixed-case names are aliases of the same values, not
    /// further operators.
    /// </summary>
    public enum EnumCompareOperator
    {
        EQUAL,
        HIGHER,
        HIGHEREQUAL,
        LESS,
        LESSEQUAL,
        LIKE,
        NONEQUAL,
        /// <summary>
        /// Compared with "&lt;&gt;" like NONEQUAL; ToSql adds the IS NULL test for it.
        /// </summary>
        NotEqualOrNull,
        Equal = EQUAL, LessEqual = LESSEQUAL, NotEqual = NONEQUAL
    }

    /// <summary>
    /// The filter and ordering of a collection's query, by the named constraints of the business
    /// config; the query must offer each constraint used.
    /// </summary>
    public class DynamicSql
    {
        private bool _ForCurrentLang;
        private List<Ordering> _Ordering = new List<Ordering>();
        private FilterBindOperator _FilterRoot = new FilterBindOperator(EnumBindOperator.BIND_AND);

        /// <summary>
        /// The query's language is the active language; otherwise the default language.
        /// </summary>
        public bool ForCurrentLang
        {
            get { return _ForCurrentLang; }
            set { _ForCurrentLang = value; }
        }

        public List<Ordering> Ordering
        {
            get { return _Ordering; }
        }

        public FilterBindOperator FilterRoot
        {
            get { return _FilterRoot; }
        }

        internal string OrderingSql(DynSqlConfig query)
        {
            StringBuilder sql = new StringBuilder();
            foreach (Ordering ordering in _Ordering)
            {
                // An ordering whose constraint the query does not offer throws EConstraintMissing
                // rather than being skipped.
                OrderByConstraint constraint = new OrderByConstraint(query.AvalaibleOrderByConstraints.Find(c => c.Constraint == ordering.Constraint.Name) ?? Missing<AvalaibleOrderByConstraint>(query, ordering.Constraint));
                constraint.IsDesc = ordering.IsDesc;
                // Only the first ordering gets "ORDER BY "; with no orderings the result is an
                // empty string.
                sql.Append(sql.Length == 0 ? "ORDER BY " : ", ").Append(constraint.ToStoreProcSql());
            }
            return sql.ToString();
        }

        /// <summary>
        /// Always throws. The generic return type lets it stand on the right of ?? in place of the
        /// constraint that was not found.
        /// </summary>
        internal static T Missing<T>(DynSqlConfig query, ConstraintDef constraint)
        {
            throw new EConstraintMissing(string.Format("Query {0} does not offer constraint {1}.", query.Name, constraint.Name));
        }
    }

    public class Ordering
    {
        private ConstraintDef _Constraint;
        private bool _IsDesc;

        public Ordering(ConstraintDef Constraint)
        {
            _Constraint = Constraint;
        }

        internal ConstraintDef Constraint
        {
            get { return _Constraint; }
        }

        public bool IsDesc
        {
            get { return _IsDesc; }
            set { _IsDesc = value; }
        }
    }

    public class WhereFilterValue
    {
        private ConstraintDef _Constraint;
        private EnumCompareOperator _CompareOperator;
        private object _Value;

        internal WhereFilterValue(ConstraintDef Constraint)
        {
            _Constraint = Constraint;
        }

        internal ConstraintDef Constraint
        {
            get { return _Constraint; }
        }

        public EnumCompareOperator CompareOperator
        {
            get { return _CompareOperator; }
            set { _CompareOperator = value; }
        }

        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }

    /// <summary>
    /// A node of the filter tree: its values and child nodes joined with AND or OR.
    /// </summary>
    public class FilterBindOperator
    {
        /// <summary>
        /// Indexed by the numeric value of EnumCompareOperator; the last entry serves
        /// NotEqualOrNull.
        /// </summary>
        private static readonly string[] CompareSql = { "=", ">", ">=", "<", "<=", "LIKE", "<>", "<>" };
        private EnumBindOperator _Operator;
        private List<object> _Children = new List<object>();

        public FilterBindOperator(EnumBindOperator Operator)
        {
            _Operator = Operator;
        }

        public FilterBindOperator AddFilterOperator(EnumBindOperator Operator)
        {
            FilterBindOperator child = new FilterBindOperator(Operator);
            _Children.Add(child);
            return child;
        }

        /// <summary>
        /// Removes the values and child nodes; the node's own operator stays.
        /// </summary>
        public void Clear()
        {
            _Children.Clear();
        }

        public WhereFilterValue AddFilterValue(ConstraintDef Constraint)
        {
            WhereFilterValue value = new WhereFilterValue(Constraint);
            _Children.Add(value);
            return value;
        }

        /// <summary>
        /// The condition in SQL with its values as parameters; empty for an empty tree.
        /// </summary>
        internal string ToSql(DynSqlConfig query, List<SqlParameter> parameters)
        {
            BindOperator bind = new BindOperator(_Operator == EnumBindOperator.BIND_AND ? "AND" : "OR");
            List<string> parts = new List<string>();
            foreach (object child in _Children)
            {
                WhereFilterValue value = child as WhereFilterValue;
                if (value == null)
                {
                    // Only values and nodes are ever added, so a child that is not a value is a
                    // node. A nested node that gives no SQL is dropped, so no empty "()" appears.
                    string nested = ((FilterBindOperator)child).ToSql(query, parameters);
                    if (nested.Length > 0)
                        parts.Add(nested);
                    continue;
                }
                AvailableWhereConstraint available = query.AvalaibleWhereConstraints.Find(c => c.Constraint == value.Constraint.Name)
                    ?? DynamicSql.Missing<AvailableWhereConstraint>(query, value.Constraint);
                WhereConstraint constraint = new WhereConstraint(bind, available);
                constraint.Operator = CompareSql[(int)value.CompareOperator];
                // Names are numbered by the count of the list shared by the whole tree, so they
                // stay unique across nodes: the third value overall becomes @F2.
                constraint.SqlExpression = "@F" + parameters.Count;
                // A SqlParameter whose Value is null counts as not supplied; DBNull.Value sends
                // SQL NULL.
                parameters.Add(new SqlParameter(constraint.SqlExpression, value.Value ?? DBNull.Value));
                // "<>" never matches a NULL column, so NotEqualOrNull adds the IS NULL test on the
                // constraint's expression, e.g. "(x <> @F0 OR x IS NULL)".
                parts.Add(value.CompareOperator == EnumCompareOperator.NotEqualOrNull ? "(" + constraint.ToStoreProcSql() + " OR " + available.SqlExpression + " IS NULL)" : constraint.ToStoreProcSql());
            }
            // Even a single part is wrapped in parentheses, so the node keeps its grouping inside
            // a parent: parts a and b under OR give "(a OR b)". A node with no parts gives an
            // empty string.
            return parts.Count == 0 ? string.Empty : "(" + string.Join(" " + bind.Operator + " ", parts.ToArray()) + ")";
        }
    }
}
