using System;
using System.Collections.Generic;
using Quaretix.ValleTra.BusinessLayer.DynSql;

namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// Trida reprezentujici objekt filtru
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// ID and AccountID stay at int.MinValue, and Name stays empty, until they are assigned.
        /// </summary>
        private int id = int.MinValue;
        private int accountID = int.MinValue;
        private string name = string.Empty;
        private Guid moduleID = Guid.Empty;

        /// <summary>
        /// ID filtru
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// ID uctu, ke kteremu se bude u ukladani tohoto filtru, pokud se ma ukladat zvlast pro kazdy ucet
        /// </summary>
        public int AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }
        /// <summary>
        /// Jmeno filtru
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// ID modulu, ke kteremu se bude tento filtr aplikovat
        /// </summary>
        public Guid ModuleID
        {
            get { return moduleID; }
            set { moduleID = value; }
        }

        /// <summary>
        /// Only a getter is exposed, so callers fill this list in place; ApplyFilter walks it in
        /// list order.
        /// </summary>
        private List<FilterLevel> levels = new List<FilterLevel>();
        /// <summary>
        /// Kolekce hladin filtru a jeji vyhodnoceni dohromady
        /// </summary>
        public List<FilterLevel> Levels
        {
            get { return levels; }
        }




        /// <summary>
        /// Metoda prevede typ logickeho operatoru z enumerace pouzivane ve filtrech do enumerace pouzivane v ValleTra
        /// </summary>
        private EnumBindOperator GetEnumBindOperator(EnumLogicalOperator logicalOperator)
        {
            // NAND and NOR give the same bind operator as AND and OR. Any value outside the four
            // cases falls back to BIND_AND.
            switch (logicalOperator)
            {
                case EnumLogicalOperator.AND: return EnumBindOperator.BIND_AND;
                case EnumLogicalOperator.NAND: return EnumBindOperator.BIND_AND;
                case EnumLogicalOperator.OR: return EnumBindOperator.BIND_OR;
                case EnumLogicalOperator.NOR: return EnumBindOperator.BIND_OR;
            }

            return EnumBindOperator.BIND_AND;
        }

        /// <summary>
        /// Any search operator not listed falls back to EQUAL.
        /// </summary>
        private EnumCompareOperator GetEnumCompareOperator(EnumSearchOperator searchOperator)
        {
            switch (searchOperator)
            {
                case EnumSearchOperator.ISEQUAL: return EnumCompareOperator.EQUAL;
                case EnumSearchOperator.HIGHER: return EnumCompareOperator.HIGHER;
                case EnumSearchOperator.HIGHEREQUAL: return EnumCompareOperator.HIGHEREQUAL;
                case EnumSearchOperator.LESS: return EnumCompareOperator.LESS;
                case EnumSearchOperator.LESSEQUAL: return EnumCompareOperator.LESSEQUAL;
                case EnumSearchOperator.LIKE: return EnumCompareOperator.LIKE;
                case EnumSearchOperator.NONEQUAL: return EnumCompareOperator.NONEQUAL;
                default: return EnumCompareOperator.EQUAL;
            }
        }



        /// <summary>
        /// Metoda registruje filtr do kolekce
        /// </summary>
        public void ApplyFilter(BusinessLayer.BasicCollection collection, BusinessLayer.BusinessCore core)
        {
            // Starts with no parent operator, so the first level's operator is added under the
            // collection's filter root.
            ApplyFilter(levels, collection, null, core);          
        }

        /// <summary>
        /// Privatni metoda k tomu, aby ApplyFilter mohla byt rekurzivni
        /// </summary>
        private void ApplyFilter(List<FilterLevel> levels, BusinessLayer.BasicCollection collection, BusinessLayer.DynSql.FilterBindOperator parentBind, BusinessLayer.BusinessCore core)
        {
            foreach (FilterLevel level in levels)
            {
                // Each level's operator is added under its parent level's operator (a top level
                // under the root), so siblings stay side by side.
                FilterBindOperator childBindOperator = (parentBind ?? collection.DynamicSql.FilterRoot).AddFilterOperator(GetEnumBindOperator(level.LogicalOperator));
                foreach (SelectCondition condition in level.SelectConditions)
                {
                    // The constraint is looked up by name in the core configuration, so
                    // ConstraintName must match a name known there.
                    WhereFilterValue filterValue = childBindOperator.AddFilterValue(core.Config.GetConstraint(condition.Constraint.ConstraintName));
                    filterValue.CompareOperator = GetEnumCompareOperator(condition.SearchOperator);
                    // Only string values used with LIKE are rewritten. Other operators and
                    // non-string values are passed through unchanged.
                    if ((condition.SearchOperator == EnumSearchOperator.LIKE) && (condition.Value.GetType() == typeof(string)))
                    {
                        // '%' and '_' are bracketed before '*' becomes '%', so a typed percent sign
                        // or underscore stays literal while a typed asterisk becomes a wildcard.
                        // Example: " 50%*off_ " becomes "50[%]%off[_]".
                        string value = ((string)condition.Value).Trim().Replace("%", "[%]").Replace("_", "[_]").Replace('*', '%');
                        // Wraps the value for a contains match, so "50[%]%off" becomes
                        // "%50[%]%off%". Blank or whitespace-only input becomes "%", which matches
                        // any value.
                        if (value == string.Empty) value = "%"; else value = "%" + value + "%";       
                        filterValue.Value = value;
                    }
                    else filterValue.Value = condition.Value;
                }
                if (level.ChildLevels.Count > 0)
                {
                    ApplyFilter(level.ChildLevels, collection, childBindOperator, core);
                }
            }
        }
    }
}
