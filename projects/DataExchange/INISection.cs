/*
 * Names one INI section and holds its key/value pairs in a dictionary whose keys are matched
 * without regard to case.
 */
using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.DataExchange
{
    public class INISection
    {
        private Dictionary<string, string> _Data;

        public string Name;

        public Dictionary<string, string> Data;

        public INISection(string Name)
        {
            this.Name = Name;
            // Keys that differ only in case, such as LastStatus and laststatus, map to the same
            // entry under the current culture's rules.
            Data = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        }
    }
}
