using System;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    /// <summary>
    /// Marks a configuration property that must not be kept in a standalone file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StandaloneDisableAttribute : Attribute
    {
    }
}
