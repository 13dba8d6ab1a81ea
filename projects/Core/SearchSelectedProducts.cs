namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// A level's products for the search engines' feeds (query SearchSelectedProducts), filtered and
    /// ordered by the constraints of ViewFilter.
    /// </summary>
    public class SearchSelectedProductCollection : BasicCollection
    {
        public SearchSelectedProductCollection(BusinessCore inpBussinessCore, string inpName, Level Owner)
            : base(inpBussinessCore, inpName, Owner)
        {
            DynamicSql.ForCurrentLang = true;
        }

        private SearchSelectedProductCollection(SearchSelectedProductCollection Collection)
            : base(Collection)
        {
        }

        public new Product this[int index] { get { return (Product)GetObject(index); } }

        public DynSql.DynamicSql ViewFilter
        {
            get { return DynamicSql; }
        }

        /// <summary>
        /// The number of products a page of the view holds.
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// The products read by the filter.
        /// </summary>
        public BasicCollection GetView()
        {
            return new SearchSelectedProductCollection(this);
        }
    }
}
