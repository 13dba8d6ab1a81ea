namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// Logicky operator pro spojovani podminek filtru
    /// </summary>
    public enum EnumLogicalOperator
    {
        /// <summary>
        /// Operator AND
        /// </summary>
        AND = 0,
        /// <summary>
        /// Operator OR
        /// </summary>
        OR = 1,
        /// <summary>
        /// operator NAND
        /// </summary>
        NAND = 2,
        /// <summary>
        /// Operator NOR
        /// </summary>
        NOR = 3
    }

    /// <summary>
    /// Operator pro porovnavani v konkretnich constraintech
    /// </summary>
    public enum EnumSearchOperator
    {
        /// <summary>
        /// nalezne polozku, pokud je zadana hodnota presne stejna
        /// </summary>
        ISEQUAL = 0,
        /// <summary>
        /// nalezne polozku, pokud je zadana hodnota mensi
        /// </summary>
        LESS = 1,
        /// <summary>
        /// nalezne polozku, pokud je zadana hodnota mensi nebo stejna
        /// </summary>
        LESSEQUAL = 2,
        /// <summary>
        /// nalezne polozku, pokud obsahuje zadanou hodnotu
        /// </summary>
        LIKE = 3,
        /// <summary>
        /// nalezne polozku, pokud je zadana hodnota vyssi
        /// </summary>
        HIGHER = 4,
        /// <summary>
        /// nalezne polozku, pokud je zadana hodnota vyssi nebo stejna
        /// </summary>
        HIGHEREQUAL = 5,
        /// <summary>
        /// nalezne polozku, pokud je zadana hodnota ruzna
        /// </summary>
        NONEQUAL = 6
    }
}
