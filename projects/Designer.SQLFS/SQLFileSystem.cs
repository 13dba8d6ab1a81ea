using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.SQLFS
{
    /// <summary>
    /// The kinds of owners whose files the file system keeps (the sub-level ID names the owner).
    /// </summary>
    public enum SQLLevels
    {
        Products = 1,
        URLReferences = 2,
        URLReferencesLang = 3,
        BaseStyle = 4,
        Css = 5,
        Images = BaseStyle,
        Product = Products,
        slProduct = Products
    }

    /// <summary>
    /// A file kept in the database (table DSG_SQLFile): its data, a thumbnail, where it came from and
    /// the image's size.
    /// </summary>
    public class SQLFile
    {
        public Guid ID { get; private set; }
        public SQLLevels Level { get; set; }
        public int SubLevelID { get; set; }
        public byte[] Data { get; set; }
        public byte[] Thumbnail { get; set; }
        public bool DataAssigned { get; set; }
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        public string OriginalPath { get; set; }
        public string FileDescription { get; set; }
        public int Size { get; set; }
        public int DataWidth { get; set; }
        public int DataHeight { get; set; }
        public int ImageType { get; set; }
        internal bool Stored { get; set; }

        public SQLFile() : this(Guid.NewGuid())
        {
        }

        internal SQLFile(Guid id)
        {
            ID = id;
            OriginalFileName = OriginalExtension = OriginalPath = FileDescription = string.Empty;
        }

        /// <summary>
        /// The file's data as an image, or null without data.
        /// </summary>
        public Image OriginalImage
        {
            get { return Data == null ? null : Image.FromStream(new MemoryStream(Data)); }
        }

        public Image GetThumbnailAsImage()
        {
            return Image.FromStream(new MemoryStream(Thumbnail));
        }

        /// <summary>
        /// Takes the other file's data, thumbnail, origin and size (not its ID and owner).
        /// </summary>
        public void AssignFromSqlFile(SQLFile file)
        {
            Data = file.Data;
            Thumbnail = file.Thumbnail;
            DataAssigned = file.DataAssigned;
            OriginalFileName = file.OriginalFileName;
            OriginalExtension = file.OriginalExtension;
            OriginalPath = file.OriginalPath;
            FileDescription = file.FileDescription;
            Size = file.Size;
            DataWidth = file.DataWidth;
            DataHeight = file.DataHeight;
            ImageType = file.ImageType;
        }

        public void AssignThumbnailFromStream(Stream stream)
        {
            Thumbnail = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(Thumbnail, 0, Thumbnail.Length);
        }

        public bool IsThumbnailAssigned()
        {
            return Thumbnail != null;
        }

        public bool IsDataAssigned()
        {
            return Data != null;
        }

        public string GetFileSizeString()
        {
            return Size < 1024 ? Size + " B" : (Size / 1024.0).ToString("0.#") + " kB";
        }

        /// <summary>
        /// New data of the file; ApplyChanges stores it (a stored file is replaced).
        /// </summary>
        public void AssignDataFromArray(byte[] data)
        {
            Data = data;
            Size = data.Length;
            DataAssigned = true;
            Stored = false;
        }

        /// <summary>
        /// The kind of a file by its extension (".jpg" gives "JPG").
        /// </summary>
        public static string GetFileDescription(string extension)
        {
            return (extension ?? string.Empty).TrimStart('.').ToUpperInvariant();
        }

        public void AssignDataFromFile(string fileName)
        {
            Data = File.ReadAllBytes(fileName);
            Size = Data.Length;
            DataAssigned = true;
        }
    }

    /// <summary>
    /// The files of owners, kept in the database. Files are loaded by owner; new files and
    /// deletions are written by ApplyChanges.
    /// </summary>
    public class SQLFileSystem
    {
        private const string COLUMNS = "[strIDFile], [intLevel], [intSubLevelID], [strOriginalFileName], [strOriginalExtension], [strOriginalPath], [strFileDescription], [intSize], [intDataWidth], [intDataHeight], [intImageType], [binData], [binThumbnail]";

        private DesignerInfrastructure infrastructure;
        private List<SQLFile> files = new List<SQLFile>();
        private List<string> deletedIDs = new List<string>();

        public SQLFileSystem(DesignerInfrastructure infrastructure)
        {
            this.infrastructure = infrastructure;
        }

        public List<SQLFile> Files
        {
            get { return files; }
        }

        /// <summary>
        /// Adds the stored files of the owner to Files.
        /// </summary>
        public void LoadFilesFromLevel(SQLLevels level, int subLevelID)
        {
            using (SqlDataReader reader = infrastructure.DbEngine.ExecuteReader(CommandType.Text, "SELECT " + COLUMNS + " FROM [DSG_SQLFile] WHERE [intLevel] = @level AND [intSubLevelID] = @subLevelID",
                new SqlParameter[] { new SqlParameter("@level", (int)level), new SqlParameter("@subLevelID", subLevelID) }))
            {
                while (reader.Read())
                {
                    if (GetFileByID(reader.GetString(0)) != null)
                        continue;
                    SQLFile file = new SQLFile(new Guid(reader.GetString(0)));
                    file.Level = level;
                    file.SubLevelID = subLevelID;
                    file.OriginalFileName = reader.GetString(3);
                    file.OriginalExtension = reader.GetString(4);
                    file.OriginalPath = reader.GetString(5);
                    file.FileDescription = reader.GetString(6);
                    file.Size = reader.GetInt32(7);
                    file.DataWidth = reader.GetInt32(8);
                    file.DataHeight = reader.GetInt32(9);
                    file.ImageType = reader.GetInt32(10);
                    file.Data = reader.IsDBNull(11) ? null : (byte[])reader[11];
                    file.Thumbnail = reader.IsDBNull(12) ? null : (byte[])reader[12];
                    file.DataAssigned = file.Data != null;
                    file.Stored = true;
                    files.Add(file);
                }
            }
        }

        /// <summary>
        /// The loaded file with the ID, or null.
        /// </summary>
        public SQLFile GetFileByID(string id)
        {
            return files.Find(f => string.Equals(f.ID.ToString(), id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A new file of the owner, stored by ApplyChanges.
        /// </summary>
        public SQLFile CreateFile(SQLLevels level, int subLevelID)
        {
            SQLFile file = new SQLFile();
            file.Level = level;
            file.SubLevelID = subLevelID;
            files.Add(file);
            return file;
        }

        /// <summary>
        /// Takes the file out; ApplyChanges deletes it.
        /// </summary>
        public void DeleteFile(string id)
        {
            files.RemoveAll(f => string.Equals(f.ID.ToString(), id, StringComparison.OrdinalIgnoreCase));
            deletedIDs.Add(id);
        }

        /// <summary>
        /// Deletes the owner's files now.
        /// </summary>
        public void DeleteFileImmediately(SQLLevels level, int subLevelID)
        {
            infrastructure.DbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM [DSG_SQLFile] WHERE [intLevel] = @level AND [intSubLevelID] = @subLevelID",
                new SqlParameter[] { new SqlParameter("@level", (int)level), new SqlParameter("@subLevelID", subLevelID) });
        }

        public void SetFileDescription(SQLFile file, string description)
        {
            file.FileDescription = description;
        }

        /// <summary>
        /// Forgets the loaded files.
        /// </summary>
        public void InternalDeleteFiles()
        {
            files.Clear();
        }

        /// <summary>
        /// Forgets the loaded files and the changes not yet applied.
        /// </summary>
        public void Clear()
        {
            files.Clear();
            deletedIDs.Clear();
        }

        /// <summary>
        /// Deletes the deleted files and stores the new and changed ones.
        /// </summary>
        public void ApplyChanges()
        {
            foreach (string id in deletedIDs)
                infrastructure.DbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM [DSG_SQLFile] WHERE [strIDFile] = @id", new SqlParameter[] { new SqlParameter("@id", id) });
            deletedIDs.Clear();
            foreach (SQLFile file in files)
            {
                if (file.Stored)
                    continue;
                object[] values = { file.ID.ToString(), (int)file.Level, file.SubLevelID, file.OriginalFileName, file.OriginalExtension, file.OriginalPath, file.FileDescription,
                    file.Size, file.DataWidth, file.DataHeight, file.ImageType, file.Data, file.Thumbnail };
                SqlParameter[] parameters = new SqlParameter[values.Length];
                for (int i = 0; i < values.Length; i++)
                    parameters[i] = new SqlParameter("@p" + i, values[i] ?? DBNull.Value);
                parameters[11].SqlDbType = parameters[12].SqlDbType = SqlDbType.VarBinary;
                infrastructure.DbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM [DSG_SQLFile] WHERE [strIDFile] = @p0; INSERT INTO [DSG_SQLFile] (" + COLUMNS + ") VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)", parameters);
                file.Stored = true;
            }
        }
    }
}
