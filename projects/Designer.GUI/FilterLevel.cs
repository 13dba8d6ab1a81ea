using System.Collections.Generic;

namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// A level of a filter: its conditions and child levels joined by one logical operator.
    /// </summary>
    public class FilterLevel
    {
        public int ID { get; set; }

        public EnumLogicalOperator LogicalOperator { get; set; }

        public List<FilterLevel> ChildLevels { get; } = new List<FilterLevel>();

        public List<SelectCondition> SelectConditions { get; } = new List<SelectCondition>();
    }

    /// <summary>
    /// A condition of a filter level: the constraint compared with the value by the operator.
    /// </summary>
    public class SelectCondition
    {
        public int ID { get; set; }

        public EnumSearchOperator SearchOperator { get; set; }

        public Constraint Constraint { get; set; }

        public object Value { get; set; }
    }
}
