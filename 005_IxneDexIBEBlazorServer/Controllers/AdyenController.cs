using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.IBE.V5.Konfiguration;
using Microsoft.AspNetCore.Mvc;

namespace IxneDex.IBE.Blazor.Server.Controllers
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// Die Endpunkte unter /api/Adyen, die der AdyenService des Clients aufruft (Online-Zahlung).
    /// Beide laden die gespeicherte Reservierung und reichen an AdyenFunctions weiter.
    /// </summary>
    [Route("api/Adyen")]
    public class AdyenController : ControllerBase
    {
        // GET /api/Adyen/PaymentMethods/{resNr}/{hotelId}/{sprache}
        // Die Antwort des Zahlungsdienstes ist JSON (PaymentMethodsResponse) und geht als Text weiter.
        [HttpGet("PaymentMethods/{resNr}/{hotelId}/{sprache}")]
        public ContentResult PaymentMethods(string resNr, string hotelId, string sprache)
        {
            IBE IBE_Temp = new Functions().Get_BuchungV5(resNr, hotelId, sprache);
            return Content(new AdyenFunctions().GetPaymentMethods(IBE_Temp), "application/json");
        }

        // GET /api/Adyen/CheckRedirectPayment/{resNr}/{hotelId}/{sprache}?paymentMethod=&redirectResult=
        [HttpGet("CheckRedirectPayment/{resNr}/{hotelId}/{sprache}")]
        public ActionResult<IBE> CheckRedirectPayment(string resNr, string hotelId, string sprache, [FromQuery] string paymentMethod, [FromQuery] string redirectResult)
        {
            IBE IBE_Temp = new Functions().Get_BuchungV5(resNr, hotelId, sprache);
            return new AdyenFunctions().CheckRedirectPaymentAndResponse(redirectResult, IBE_Temp, paymentMethod ?? "");
        }
    }
}
