using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for URLReferenceCollection
    /// </summary>
    public class URLReferenceCollection : BasicCollection
    {
        public URLReferenceCollection(BusinessCore inpBussinessCore, string inpName)
            : base(inpBussinessCore, inpName)
        { }
        public URLReferenceCollection(BusinessCore inpBussinessCore, string inpName,
            BaseBusinessObject Owner)
            : base(inpBussinessCore, inpName, Owner)
        { }

        public URLReferenceCollection(BasicCollection ParentCollection)
            : base(ParentCollection) { }
        
        #region Module Implementation library

        public new URLReference this[int index]
        {
            get { return (URLReference)GetObject(index); }
        }

        /// <summary>
        /// Vrati prvni odkaz daneho typu
        /// </summary>
        /// <param name="ReferenceType">typ odkazu</param>
        /// <returns>prvni odkaz daneho typu</returns>
        public URLReference FindFirstUrlReference(int ReferenceType)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ReferenceType == ReferenceType)
                    return this[i];
            }
            return null;
        }
        /// <summary>
        /// Vrati prvni odkaz daneho typu
        /// </summary>
        /// <param name="ReferenceType">typ odkazu</param>
        /// <returns>prvni odkaz daneho typu</returns>
        public URLReference FindFirstUrlReference(URLReference.EnumUrlReferenceType ReferenceType)
        {
            return FindFirstUrlReference((int)ReferenceType);
        }

        #endregion
    }
}
