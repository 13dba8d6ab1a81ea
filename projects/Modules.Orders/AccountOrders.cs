/*
 * Lists one customer's orders: callers set Account first, because PrepareData and both captions
 * read it. PrepareData wraps the account's orders in a SortedCollection on the first call, and on
 * later calls refreshes those orders instead.
 */
using System.Text;
using Quaretix.ValleTra.Designer.Codebooks;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules.Orders
{
    /// <summary>
    /// Codebook pro zobrazované objednávky jednoho zákazníka
    /// </summary>
    [BaseClassType(typeof(OrdersCodebook))]
    public class AccountOrders:OrdersCodebook
    {
        private Account account;
        /// <summary>
        /// Zákazník, u kterého se zobrazují objednávky
        /// </summary>
        public Quaretix.ValleTra.BusinessLayer.Account Account
        {
            get
            {
                return account;
            }
            set
            {
                account = value;
            }
        }

        public override void PrepareData()
        {
            // A null DataCollection marks the first preparation; after that the existing
            // collection is kept.
            if (DataCollection == null)
                DataCollection = new SortedCollection(account.Orders);
            else
            {
                account.Orders.Refresh();
                // Runs the same collection through the DataCollection setter again once the orders
                // are refreshed.
                DataCollection = DataCollection;
            }
        }

        public override string ModalWindowCaption
        {
            get
            {
                // The account's Username fills the placeholder of the localized caption;
                // WindowCaption builds the same text.
                return string.Format(Infrastructure.LanguageManager.GetString(StringId.WINCAION_AccountOrders), account.Username);
            }
        }

        public override string WindowCaption
        {
            get
            {
                return string.Format(Infrastructure.LanguageManager.GetString(StringId.WINCAION_AccountOrders), account.Username);
            }
        }

    }
}
