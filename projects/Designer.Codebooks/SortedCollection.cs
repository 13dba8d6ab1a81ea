using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.DynSql;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// The rows of a codebook grid: a business collection in the order of its query.
    /// </summary>
    public class SortedCollection
    {
        private BasicCollection basicCollection;

        public SortedCollection(BasicCollection basicCollection)
        {
            // This holds the collection itself, not a copy, so Count, the indexer and DynamicSql
            // all read the live collection.
            this.basicCollection = basicCollection;
        }

        public BasicCollection BasicCollection
        {
            get { return basicCollection; }
        }

        public DynamicSql DynamicSql
        {
            get { return basicCollection.DynamicSql; }
        }

        public int Count
        {
            get { return basicCollection.Count; }
        }

        public BaseBusinessObject this[int index]
        {
            get { return basicCollection.GetObject(index); }
        }

        /// <summary>
        /// This saves the whole wrapped collection in one call.
        /// </summary>
        public void SaveCollection(bool checkVersion)
        {
            basicCollection.SaveCollection(checkVersion);
        }
    }
}
