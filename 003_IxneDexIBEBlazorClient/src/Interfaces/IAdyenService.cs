using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Interfaces
{
    using IxneDex.BusinessLayer.IBE.V5;

    /// <summary>
    /// Client contract for the online payment through Adyen: the payment methods for a saved
    /// reservation, and the check of a payment that returns from a redirect (3-D Secure, PayPal
    /// and the like).
    /// </summary>
    public interface IAdyenService
    {
        Task<global::Adyen.Model.Checkout.PaymentMethodsResponse> GetPaymentMethods(string sResNr, string sHotelId, string sSprache);
        /// <summary>
        /// Returns the reservation with its payment state, or null when the server has no answer,
        /// so the caller reads the reservation itself.
        /// </summary>
        Task<IBE> CheckRedirectPayment(string sResNr, string sHotelId, string sSprache, string sPaymentMethod, string sRedirectResult);
    }
}
