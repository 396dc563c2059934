using IxneDex.BusinessLayer;
using IxneDex.IBE.Blazor.Client.Interfaces;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Services
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// Thin client over the server's /api/Adyen endpoints, written like HomeService: one request
    /// per method; an exception is logged under the hotel id and rethrown.
    /// </summary>
    public class AdyenService : IAdyenService
    {
        private readonly HttpClient httpClient;

        public AdyenService(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<global::Adyen.Model.Checkout.PaymentMethodsResponse> GetPaymentMethods(string sResNr, string sHotelId, string sSprache)
        {
            try
            {
                return await httpClient.GetFromJsonAsync<global::Adyen.Model.Checkout.PaymentMethodsResponse>("/api/Adyen/PaymentMethods/" + Uri.EscapeDataString(sResNr) + "/" + Uri.EscapeDataString(sHotelId) + "/" + Uri.EscapeDataString(sSprache));
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public async Task<IBE> CheckRedirectPayment(string sResNr, string sHotelId, string sSprache, string sPaymentMethod, string sRedirectResult)
        {
            try
            {
                // The redirect result is an opaque token from Adyen; it is encoded because it may
                // hold characters that end a query value.
                return await httpClient.GetFromJsonAsync<IBE>("/api/Adyen/CheckRedirectPayment/" + Uri.EscapeDataString(sResNr) + "/" + Uri.EscapeDataString(sHotelId) + "/" + Uri.EscapeDataString(sSprache)
                    + "?paymentMethod=" + Uri.EscapeDataString(sPaymentMethod ?? "") + "&redirectResult=" + Uri.EscapeDataString(sRedirectResult ?? ""));
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
