/*
 * Declares the enumerations of the layout module: logical operators for condition-tree nodes,
 * comparison operators for search conditions, layout identifiers and positions, numbered in order
 * from 0 unless a value is set.
 */
namespace Quaretix.ValleTra.LayoutModule
{
    /// <summary>
    /// Vyèet operátorù u uzlu výbìrové podmínky
    /// </summary>
    public enum EnumNodeOperator
    {
        AND,
        OR,
        NOT,
        XOR,
        XAND,
        NAND
    }

    public enum EnumSearchOperator
    {
        ISEQUAL,
        LESS,
        LESSEQUAL,
        LIKE,
        HIGHER,
        HIGHEREQUAL,
        NONEQUAL,
        FREETEXT,
        CONTAINS,
        ISNULL,
        ISNOTNULL
    }

    public enum Layout
    {
        /// <summary>
        /// Because H_3COL is 0, default(Layout) is H_3COL and not NotSet, which gets the value 6.
        /// </summary>
        H_3COL = 0,
        H_3COL_F,
        H_LEVY_HLAVNI,
        H_LEVY_HLAVNI_F,
        H_HLAVNI_PRAVY,
        H_HLAVNI_PRAVY_F,
        // The placement of the layout module's preview window (023).
        NotSet,
        Bottom,
        Left,
        Left25,
        Left75,
        Right
    }

    public enum Position
    {
        UP = 0,
        DOWN,
        LEFT,
        RIGHT,
        CENTER,
        TopLeft,
        TopCenter,
        BottomLeft,
        BottomRight,
        /// <summary>
        /// Top, Bottom, Left and Right reuse the values 0 to 3 of UP, DOWN, LEFT and RIGHT, so each
        /// pair compares equal.
        /// </summary>
        Top = UP,
        Bottom = DOWN,
        Left = LEFT,
        Right = RIGHT
    }
}
