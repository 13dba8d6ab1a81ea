using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.DataConnectors.Configurations.Designer
{
    /// <summary>
    /// The outcome of a configuration check: valid while no error is listed.
    /// </summary>
    public class ValidResult
    {
        public ValidResult()
        {
            Errors = new List<string>();
        }

        public List<string> Errors { get; private set; }

        public bool IsValid
        {
            get { return Errors.Count == 0; }
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, Errors.ToArray());
        }
    }
}
