/*
 * Typed collection of ComponentGroupForProduct items with no owning object. In exchange-all mode
 * it serves as the shared list that the per-product collection reads from and removes items from.
 * Its indexer casts each stored item to ComponentGroupForProduct.
 */
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for ComponentGroupForProductCollection
    /// </summary>
    public class ComponentGroupForProductCollectionForExchange : BasicCollection
    {
        public ComponentGroupForProductCollectionForExchange(BusinessCore inpBussinessCore, string inpName)
            : base(inpBussinessCore, inpName)
        { }

        public ComponentGroupForProductCollectionForExchange(BasicCollection ParentCollection)
            : base(ParentCollection) { }

        #region Module Implementation library

        internal override BaseModule Get_Module()
        {
            return _BusinessCore.MicroCore.Catalogue.Prices.Currency;
        }

        public new ComponentGroupForProduct this[int index]
        {
            get { return (ComponentGroupForProduct)GetObject(index); }
        }

        #endregion
    }
}
