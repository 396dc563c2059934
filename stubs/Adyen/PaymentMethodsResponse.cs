// Stand-in for the Adyen .NET library (NuGet package "Adyen", namespace Adyen.Model.Checkout),
// which the package registry here does not serve. It holds only what the IBE uses: the answer of
// Adyen's Checkout API call /paymentMethods, which the server hands to the client and the client
// passes on as JSON to Adyen's Drop-in in the browser. The JSON names are those of Adyen's API
// (paymentMethods, name, type, brands), as the library writes them through DataMember.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Adyen.Model.Checkout
{
    /// <summary>
    /// The payment methods available for one payment.
    /// </summary>
    [DataContract]
    public class PaymentMethodsResponse
    {
        [DataMember(Name = "paymentMethods", EmitDefaultValue = false)]
        public List<PaymentMethod> PaymentMethods { get; set; }
    }

    /// <summary>
    /// One payment method, e.g. type "scheme" (cards, with their brands) or "paypal".
    /// </summary>
    [DataContract]
    public class PaymentMethod
    {
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }

        [DataMember(Name = "brands", EmitDefaultValue = false)]
        public List<string> Brands { get; set; }
    }
}
