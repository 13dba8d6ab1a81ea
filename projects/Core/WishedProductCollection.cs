/*
 * Collection class with only a parameterless constructor and no members of its own beyond
 * BasicCollection.
 */
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for WishedProductCollection
    /// </summary>
    public class WishedProductCollection : BasicCollection
    {
        public WishedProductCollection() { }
    }
}
