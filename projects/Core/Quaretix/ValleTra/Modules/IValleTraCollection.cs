namespace Quaretix.ValleTra.Modules
{
    /// <summary>
    /// A collection walked with a cursor (grids read Count, RecNo and CurrentItem).
    /// </summary>
    public interface IValleTraCollection
    {
        int Count { get; }
        int RecNo { get; set; }
        IValleTraItem CurrentItem();
        bool First();
        bool Next();
        bool Prev();
    }

    /// <summary>
    /// An item of an IValleTraCollection.
    /// </summary>
    public interface IValleTraItem
    {
    }
}
