using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Misc.Cache
{
    /// <summary>
    /// Keeps objects in memory under a key, a sub key and five ids until their expiry. While not
    /// Enabled nothing is stored and every Get misses.
    /// </summary>
    public class CacheManager : IDisposable
    {
        private class Entry
        {
            public object Value;
            public DateTime Expires;
        }

        private Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        private bool enabled = true;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // Turning the cache off empties it, so turning it back on cannot bring back old
                // entries.
                enabled = value;
                if (!enabled)
                    Clear();
            }
        }

        public void Add(string key, string subKey, object value, int id1, int id2, int id3, int id4, int id5, int priority, DateTime expires)
        {
            if (!enabled)
                return;
            // Replaces any entry already stored under the same key, sub key and ids.
            lock (entries)
                entries[EntryKey(key, subKey, id1, id2, id3, id4, id5)] = new Entry { Value = value, Expires = expires };
        }

        /// <summary>
        /// Gives null on a miss or when the entry has expired.
        /// </summary>
        public object Get(string key, string subKey, int id1, int id2, int id3, int id4, int id5)
        {
            if (!enabled)
                return null;
            string entryKey = EntryKey(key, subKey, id1, id2, id3, id4, id5);
            lock (entries)
            {
                Entry entry;
                if (!entries.TryGetValue(entryKey, out entry))
                    return null;
                // Expiry is inclusive: an entry whose Expires equals now already misses. An
                // expired entry is dropped only when a Get finds it; entries never read again stay
                // in memory.
                if (entry.Expires <= DateTime.Now)
                {
                    entries.Remove(entryKey);
                    return null;
                }
                return entry.Value;
            }
        }

        public void Remove(string key, string subKey)
        {
            lock (entries)
                entries.Remove(EntryKey(key, subKey, 0, 0, 0, 0, 0));
        }

        private void Clear()
        {
            lock (entries)
                entries.Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        private static string EntryKey(string key, string subKey, int id1, int id2, int id3, int id4, int id5)
        {
            // The newline separator keeps the parts apart, e.g. key "a", subKey "b" and ids 1 to 5
            // give "a\nb\n1\n2\n3\n4\n5".
            return string.Join("\n", key, subKey, id1, id2, id3, id4, id5);
        }
    }
}
