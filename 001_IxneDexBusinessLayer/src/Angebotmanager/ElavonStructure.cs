/*
 * Plain property-bag classes for an order with its success, failure and cancel URLs, and for a
 * notification registration; they only hold data and have no logic.
 */
using IxneDex.Translation.IBE;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public class Orders
    {
        public Orders()
        {
            // Creates the nested Async up front so its URLs can be set at once without a null
            // check; assigning null to the property later undoes this.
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

     

    public class NotificationConcardis
    {
        public string notificationUrn { get; set; }
        public string notificationVersion { get; set; }

        public string[] notificationEvent { get; set; }

        

    }

}
