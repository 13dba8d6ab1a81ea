namespace System.IO.Win32
{
    /// <summary>
    /// Folder calls that can take paths longer than Windows' limit (AllowLongPathNames). The program
    /// runs under Mono, whose paths have no such limit, so both ways are System.IO.Directory's calls.
    /// </summary>
    public static class DirectoryFunctions
    {
        public static bool Exists(string Path, bool AllowLongPathNames)
        {
            return Directory.Exists(Path);
        }

        public static void CreateDirectory(string Path, bool AllowLongPathNames)
        {
            Directory.CreateDirectory(Path);
        }
    }
}
