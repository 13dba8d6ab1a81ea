// Stand-in for the LumenWorks CSV reader variant that the CSV import (part 009) uses (own code, not
// LumenWorks'): records of delimited fields, quoted fields (with doubled or escaped quotes, line breaks
// inside quotes), comment lines, an optional header record; a record shorter than the header gets empty
// fields (MissingFieldAction.ReplaceByEmpty).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public enum QuoteHandlingMethod { Quoted }

    public enum MissingFieldAction { ParseError, ReplaceByEmpty }

    public class CsvReader : IDisposable
    {
        private readonly TextReader reader;
        private readonly bool hasHeaders;
        private readonly char delimiter, quote, escape, comment;
        private readonly bool trimSpaces;
        private string[] headers;
        private string[] record;
        private string[] firstRecord;
        private long index = -1;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, QuoteHandlingMethod quoteHandling, char escape, char comment, bool trimSpaces)
        {
            this.reader = reader;
            this.hasHeaders = hasHeaders;
            this.delimiter = delimiter;
            this.quote = quote;
            QuoteHandling = quoteHandling;
            this.escape = escape;
            this.comment = comment;
            this.trimSpaces = trimSpaces;
            MissingFieldAction = MissingFieldAction.ParseError;
        }

        public MissingFieldAction MissingFieldAction { get; set; }

        public QuoteHandlingMethod QuoteHandling { get; private set; }

        public bool HasHeaders { get { return hasHeaders; } }

        public long CurrentRecordIndex { get { return index; } }

        /// <summary>The header's field count, or the first record's without a header.</summary>
        public int FieldCount
        {
            get
            {
                Start();
                return hasHeaders ? headers.Length : firstRecord == null ? 0 : firstRecord.Length;
            }
        }

        public string[] GetFieldHeaders()
        {
            Start();
            return headers ?? new string[0];
        }

        public bool ReadNextRecord()
        {
            Start();
            string[] next = firstRecord ?? ReadRecord();
            firstRecord = null;
            if (next == null)
                return false;
            if (next.Length < FieldCount)
            {
                // This stub throws IOException, while LumenWorks throws MissingFieldCsvException,
                // so a handler for one misses the other.
                if (MissingFieldAction != MissingFieldAction.ReplaceByEmpty)
                    throw new IOException(string.Format("Record {0} has {1} fields, {2} expected.", index + 1, next.Length, FieldCount));
                int length = next.Length;
                Array.Resize(ref next, FieldCount);
                for (int i = length; i < next.Length; i++)
                    next[i] = string.Empty;
            }
            record = next;
            index++;
            return true;
        }

        public string this[int field]
        {
            get
            {
                if (record == null || field < 0 || field >= record.Length)
                    throw new ArgumentOutOfRangeException("field", field, "No such field in the current record.");
                return record[field];
            }
        }

        public void CopyCurrentRecordTo(string[] array)
        {
            // This stub copies only what fits, while LumenWorks throws ArgumentException when the
            // array is too small.
            Array.Copy(record, array, Math.Min(record.Length, array.Length));
        }

        public void Dispose()
        {
            reader.Dispose();
        }

        private bool started;

        private void Start()
        {
            if (started)
                return;
            started = true;
            if (hasHeaders)
                headers = ReadRecord() ?? new string[0];
            else
                firstRecord = ReadRecord();
        }

        /// <summary>The next record's fields, or null at the end; comment and empty lines are skipped.</summary>
        private string[] ReadRecord()
        {
            int c;
            while ((c = reader.Peek()) == comment || c == '\r' || c == '\n')
                if (c == comment) reader.ReadLine(); else reader.Read();
            if (c < 0)
                return null;
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false, wasQuoted = false;
            while (true)
            {
                c = reader.Read();
                if (quoted)
                {
                    if (c < 0)
                        throw new IOException(string.Format("Record {0} ends inside a quoted field.", index + 2));
                    if (c == escape && escape != quote && reader.Peek() == quote)
                        field.Append((char)reader.Read());
                    else if (c == quote && reader.Peek() == quote)
                        field.Append((char)reader.Read());
                    else if (c == quote)
                        quoted = false;
                    else
                        field.Append((char)c);
                    continue;
                }
                if (c == quote && field.ToString().Trim().Length == 0)
                {
                    field.Length = 0;
                    quoted = wasQuoted = true;
                }
                else if (c == delimiter || c == '\n' || c == '\r' || c < 0)
                {
                    fields.Add(trimSpaces && !wasQuoted ? field.ToString().Trim() : field.ToString());
                    field.Length = 0;
                    wasQuoted = false;
                    if (c == '\r' && reader.Peek() == '\n')
                        reader.Read();
                    if (c != delimiter)
                        return fields.ToArray();
                }
                else
                    field.Append((char)c);
            }
        }
    }
}
