/*
 * Typed collection of ISObjectType objects, built either standalone or from a parent collection.
 * Its module is the price catalogue's discount module, and its indexer casts each stored item to
 * ISObjectType.
 */
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for ISObjectTypeCollection
    /// </summary>
    public class ISObjectTypeCollection : BasicCollection
    {
        public ISObjectTypeCollection(BasicCollection ParentCollection)
            : base(ParentCollection) { }

        public ISObjectTypeCollection(BusinessCore inpBussinessCore, string inpName)
            : base(inpBussinessCore, inpName) { }

        #region Module Implementation library

        internal override BaseModule Get_Module()
        {
            return _BusinessCore.MicroCore.Catalogue.Prices.Discount;
        }

        public new ISObjectType this[int index]
        {
            get { return (ISObjectType)GetObject(index); }
        }

        #endregion
    }
}
