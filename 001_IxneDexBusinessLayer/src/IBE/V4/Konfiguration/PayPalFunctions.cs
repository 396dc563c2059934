/*
 * Plain data classes describing a payment order and the return addresses used after an
 * asynchronous payment step. Orders carries the amount, currency, transaction type and order
 * details.
 */
using IxneDex.Database;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    public class Orders
    {
        public Orders()
        {
            // The constructor creates the nested Async object, so its URLs can be set right away
            // without a null check.
            async = new Async();
        }

        public int initialAmount { get; set; }
        public string currency { get; set; }
        public string transactionType { get; set; }

        public Async async { get; set; }

        public string merchantOrderId { get; set; }
        public string description { get; set; }
        public string locale { get; set; }
        public string source { get; set; }
    }

    public class Async
    {
        public string successUrl { get; set; }
        public string failureUrl { get; set; }
        public string cancelUrl { get; set; }
    }
}
