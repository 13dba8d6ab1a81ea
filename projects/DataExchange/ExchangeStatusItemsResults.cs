/*
 * Groups six result slots as public fields with no behavior of their own: an upload and a download
 * for each of store, customers and orders.
 */
namespace Quaretix.ValleTra.DataExchange
{
    public class ExchangeStatusItemsResults
    {
        public ExchangeStatusItemResult StoreUpload;
        public ExchangeStatusItemResult CustomersUpload;
        public ExchangeStatusItemResult OrdersUpload;

        public ExchangeStatusItemResult StoreDownload;
        public ExchangeStatusItemResult CustomersDownload;
        public ExchangeStatusItemResult OrdersDownload;        
    }

}
