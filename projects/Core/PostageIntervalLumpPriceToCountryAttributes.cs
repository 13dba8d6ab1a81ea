/*
 * Attribute holder for the lump postage price of one postage interval in one country. IDRow is its
 * primary key. Every field starts at Int32.MinValue as the not-set value, including the two price
 * fields, which hold that number as a double.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Summary description for PostageIntervalLumpPriceToCountryAttributes
    /// </summary>
    public class PostageIntervalLumpPriceToCountryAttributes : BaseAttributes
    {
        public override int GetPrimaryKey()
        {
            return IDRow;
        }
        public override void SetPrimaryKey(int Value)
        {
            IDRow = Value;
        }

        public int IDRow = Int32.MinValue;
        public double Price = Int32.MinValue;
        public double PriceWithVAT = Int32.MinValue;
        public int IDCountry = Int32.MinValue;
        public int IDPostageInterval = Int32.MinValue;
    }
}
