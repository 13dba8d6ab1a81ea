namespace Quaretix.ValleTra.Designer.Modules.Menu
{
    /// <summary>
    /// Defines how and where the menu item will appear
    /// </summary>
    public enum MenuItemVisibility
    {
        /// <summary>
        /// Values start at 1, so the default value 0 of an unset field matches none of the named
        /// members.
        /// </summary>
        Permanent = 1,
        OnlyIfModuleIsVisible = 2,
        Never = 3,
        // The name that modules written against another version of this contract use.
        ApplicationItem = Permanent
    }

    /// <summary>
    /// Defines how and where the toolbar item will appear
    /// </summary>
    public enum ToolBarVisibility
    {
        /// <summary>
        /// Same numbering as MenuItemVisibility, with 0 not named, so a value cast between the two
        /// enums keeps its name.
        /// </summary>
        Permanent = 1,
        OnlyIfModuleIsVisible = 2,
        Never = 3
    }
}
