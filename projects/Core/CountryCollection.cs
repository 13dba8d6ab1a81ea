/*
 * Typed collection of Country objects tied to the users' subjects country module. Its indexer
 * casts each stored item to Country, so every element must be a Country.
 */
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for CountryCollection
    /// </summary>
    public class CountryCollection : BasicCollection
    {
        public CountryCollection(BusinessCore inpBussinessCore, string inpName)
            : base(inpBussinessCore, inpName) { }

        #region Module Implementation library

        internal override BaseModule Get_Module()
        {
            return _BusinessCore.MicroCore.Users.Subjects.Country;
        }

        public new Country this[int index]
        {
            get { return (Country)GetObject(index); }
        }

        #endregion
    }
}
