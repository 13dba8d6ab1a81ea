using System.IO;

namespace Quaretix.ValleTra.Utils
{
    /// <summary>
    /// Folder and file jobs on path strings, for the connectors' locations.
    /// </summary>
    public static class PathStringExtensions
    {
        /// <summary>
        /// Empties the folder (files and subfolders), creating it when it is missing.
        /// </summary>
        public static void Clear(this string folder)
        {
            DirectoryInfo directory = Directory.CreateDirectory(folder);
            foreach (FileInfo file in directory.GetFiles()) file.Delete();
            foreach (DirectoryInfo subfolder in directory.GetDirectories()) subfolder.Delete(true);
        }

        /// <summary>
        /// Clear that ignores errors (no folder set, a file in use).
        /// </summary>
        public static void TryClear(this string folder)
        {
            try { folder.Clear(); }
            catch { }
        }

        /// <summary>
        /// Deletes the file, ignoring errors.
        /// </summary>
        public static void TryDelete(this string file)
        {
            try { File.Delete(file); }
            catch { }
        }
    }
}
