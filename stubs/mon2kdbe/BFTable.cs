// Stand-in for Money S3's mon2kdbe COM table engine (own code, not Money's): the BFTable interface and its
// class over a plain file. The file is tab-separated text: the first line names the columns, each further
// line is a record. Text is handed over byte for byte (one character per byte), as the engine stores it.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace mon2kdbe
{
    public interface BFTable
    {
        int Open(string fileName);
        void Close();
        string get_ColName(int index);
        void Top();
        bool EOF { get; }
        void Next();
        object get_Value(string column);
        void set_Value(string column, object value);
        int MultiSeek2(string key1, string key2);
        void LockRec();
        int Update();
        void UnlockRec();
        void Append();
    }

    public class BFTableClass : BFTable
    {
        /// <summary>MultiSeek2 answer when a record with both keys was found.</summary>
        public const int Found = 7;
        /// <summary>MultiSeek2 answer when none was found.</summary>
        public const int NotFound = 4;
        private static readonly Encoding Bytes = Encoding.GetEncoding(28591);

        private string fileName;
        private string[] columns;
        private List<string[]> records;
        private int position;
        private string[] edited;

        public int Open(string fileName)
        {
            if (!File.Exists(fileName)) return 2;
            string[] lines = File.ReadAllLines(fileName, Bytes);
            if (lines.Length == 0) return 3;
            this.fileName = fileName;
            columns = lines[0].Split('\t');
            records = new List<string[]>();
            for (int i = 1; i < lines.Length; i++)
                if (lines[i].Length > 0) records.Add(Fit(lines[i].Split('\t')));
            position = 0;
            return 0;
        }

        public void Close()
        {
            records = null;
        }

        public string get_ColName(int index)
        {
            return columns[index];
        }

        public void Top()
        {
            position = 0;
        }

        public bool EOF
        {
            get { return position >= records.Count; }
        }

        public void Next()
        {
            position++;
        }

        public object get_Value(string column)
        {
            return records[position][Column(column)];
        }

        /// <summary>Changes the locked record; Update writes it.</summary>
        public void set_Value(string column, object value)
        {
            edited[Column(column)] = System.Convert.ToString(value);
        }

        /// <summary>Finds the first record whose first two columns are the keys and stands on it.</summary>
        public int MultiSeek2(string key1, string key2)
        {
            for (int i = 0; i < records.Count; i++)
            {
                if (records[i][0] == key1 && records[i][1] == key2)
                {
                    position = i;
                    return Found;
                }
            }
            return NotFound;
        }

        public void LockRec()
        {
            edited = (string[])records[position].Clone();
        }

        /// <summary>Stores the edited record and writes the table file; 0 when done.</summary>
        public int Update()
        {
            records[position] = edited;
            List<string> lines = new List<string>();
            lines.Add(string.Join("\t", columns));
            foreach (string[] record in records) lines.Add(string.Join("\t", record));
            File.WriteAllLines(fileName, lines.ToArray(), Bytes);
            return 0;
        }

        public void UnlockRec()
        {
            edited = null;
        }

        /// <summary>Adds an empty record at the end and stands on it.</summary>
        public void Append()
        {
            records.Add(Fit(new string[0]));
            position = records.Count - 1;
        }

        private int Column(string column)
        {
            return System.Array.IndexOf(columns, column);
        }

        private string[] Fit(string[] values)
        {
            string[] record = new string[columns.Length];
            for (int i = 0; i < record.Length; i++) record[i] = i < values.Length ? values[i] : string.Empty;
            return record;
        }
    }
}
