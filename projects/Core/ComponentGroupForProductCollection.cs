/*
 * Holds the component-group links of one parent product. They are either loaded normally or, in
 * exchange-all mode, taken from one shared exchange collection. ReadFromAllItems copies the
 * parent's run of items out of that shared list and removes the run once the scan passes its end,
 * so later parents scan a shorter list. FindByComponentGroup looks items up by component group.
 */
using System.Collections.Generic;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for ComponentGroupForProductCollection
    /// </summary>
    public class ComponentGroupForProductCollection : BasicCollection
    {
        /// <summary>
        /// Acts only in exchange-all mode. The shared list is expected to be sorted by
        /// IDProductAssembly: the scan stops at the first larger ID, or just after the parent's
        /// run. Example: IDs 3,5,5,7 with parent key 5 add items 1 and 2, then at 7 delete indexes
        /// 2 and 1 and stop.
        /// </summary>
        internal void ReadFromAllItems()
        {
            if (_BusinessCore.ExchangeAllMode)
            {
                // The shared collection must be of this exchange type. Otherwise the as-cast
                // yields null and the loop fails on Count.
                ComponentGroupForProductCollectionForExchange ProductAssemblyCollection =
                    _BusinessCore.GetCollectionInAllExchangeMode(typeof(ComponentGroupForProductCollectionForExchange)) as ComponentGroupForProductCollectionForExchange;
                // Marks the collection as manually filled before items from the shared list are
                // added to it.
                this.ManuallyFilled = true;
                bool itemFounded = false;
                List<int> IndexesToDelete = new List<int>();
                for (int i = 0; i < ProductAssemblyCollection.Count; i++)
                {
                    if (ProductAssemblyCollection[i].IDProductAssembly == ParentObject.PrimaryKey)
                    {
                        itemFounded = true;
                        IndexesToDelete.Add(i);
                        Add(ProductAssemblyCollection[i]);
                    }
                    else
                    {
                        if (itemFounded)
                        {
                            //smazani pro dalsi direct reading
                            for (int j = IndexesToDelete.Count - 1; j >= 0; j--) ProductAssemblyCollection.ClearItemFromMemoryAndList(IndexesToDelete[j]);
                            break;
                        }
                        else if (ProductAssemblyCollection[i].IDProductAssembly > ParentObject.PrimaryKey)
                        {
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Kolekce pro parenta - soucasti dilu
        /// </summary>
        public ComponentGroupForProductCollection(BusinessCore inpBussinessCore, string inpName, BaseBusinessObject Owner)
            : base(inpBussinessCore, inpName, Owner)
        { }

        public ComponentGroupForProductCollection(BasicCollection ParentCollection)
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

        /// <summary>
        /// najde ..
        /// </summary>
        /// <param name="IDComponentGroup"></param>
        /// <returns></returns>
        public ComponentGroupForProduct FindByComponentGroup(int IDComponentGroup)
        {
            ComponentGroupForProduct defaultVattype = null;
            // Linear scan that returns the first item with that component group, or null when none
            // match or the collection is empty.
            for (int i = 0; i < Count; i++)
                if (this[i].IDComponentGroup == IDComponentGroup) return this[i];
            return defaultVattype;
        }

        #endregion
    }
}
