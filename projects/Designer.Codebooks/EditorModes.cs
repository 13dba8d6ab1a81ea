namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// What an edit form does with its row: adds a new one or edits an existing one.
    /// </summary>
    public enum EditorModes
    {
        Add,
        Edit,
        ADD = Add,
        AddNew = Add,
        Insert = Add,
        EDIT = Edit
    }
}
