using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Quaretix.ValleTra.DataTransfer
{
    /// <summary>
    /// Unpacks the zip archives of a folder into Directory (with Comprime; without it the files are
    /// copied as they are), reporting each file through OnOperation.
    /// </summary>
    public class DataPacking
    {
        /// <summary>
        /// Setting Cancel to true stops UnPack after the file just reported.
        /// </summary>
        public delegate void RunOperation(long Position, long Count, string FileName, out bool Cancel);

        public event RunOperation OnOperation;

        public bool AllowLongPathNames;
        public bool Comprime;
        public string Directory;

        /// <summary>
        /// The first report gives the number of files (position 0), each further one a file done.
        /// </summary>
        public void UnPack(string Source)
        {
            List<ZipArchive> archives = new List<ZipArchive>();
            try
            {
                string[] files = System.IO.Directory.GetFiles(Source);
                long count = files.Length;
                // With Comprime every file in Source is opened as an archive, and the count is the
                // total of their entries, folder entries included, so there is one report per
                // entry. A file that is no zip archive throws; the archives opened so far are
                // still disposed in the finally block.
                if (Comprime)
                {
                    count = 0;
                    foreach (string file in files)
                    {
                        ZipArchive archive = ZipFile.OpenRead(file);
                        archives.Add(archive);
                        count += archive.Entries.Count;
                    }
                }
                long position = 0;
                // Cancelling at the first report ends the call before anything is written.
                if (Report(position, count, string.Empty))
                    return;
                // Without Comprime no archive is opened, so the extraction loop below does
                // nothing.
                if (!Comprime)
                    foreach (string file in files)
                    {
                        // A file of the same name in Directory is overwritten.
                        File.Copy(file, Path.Combine(Directory, Path.GetFileName(file)), true);
                        if (Report(++position, count, Path.GetFileName(file)))
                            return;
                    }
                foreach (ZipArchive archive in archives)
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string target = Path.Combine(Directory, entry.FullName);
                        // Entries can lie in subfolders, so the folder is made first. A folder
                        // entry (empty Name) only makes its folder but still counts as a step.
                        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(target));
                        if (entry.Name.Length > 0)
                            entry.ExtractToFile(target, true);
                        if (Report(++position, count, entry.FullName))
                            return;
                    }
            }
            finally
            {
                // The archives stay open until the end and are disposed on cancel and on failure
                // too.
                archives.ForEach(a => a.Dispose());
            }
        }

        private bool Report(long Position, long Count, string FileName)
        {
            bool cancel = false;
            if (OnOperation != null)
                OnOperation(Position, Count, FileName, out cancel);
            return cancel;
        }
    }
}
