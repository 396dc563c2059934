using System.Configuration;
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.IBE.V5.Konfiguration;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;

namespace IxneDex.IBE.Blazor.Server.Controllers
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// Die Endpunkte unter /api/Adyen, die der AdyenService des Clients aufruft (Online-Zahlung).
    /// Sie laden die gespeicherte Reservierung und reichen an AdyenFunctions weiter; dazu die Adresse
    /// des Drop-in für helper.js und die Benachrichtigung (Webhook) des Zahlungsdienstes.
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

        // POST /api/Adyen/Payments/{resNr}/{hotelId}/{sprache}  Body: Daten des Drop-in (state.data)
        // Die Antwort des Zahlungsdienstes geht als JSON-Text weiter (action oder Ergebnis); eine
        // bestätigte Zahlung wird an der Reservierung vermerkt.
        [HttpPost("Payments/{resNr}/{hotelId}/{sprache}")]
        public ContentResult Payments(string resNr, string hotelId, string sprache, [FromBody] AdyenHelperModels.PaymentData PaymentData_Temp)
        {
            AdyenFunctions AdyenFunctions = new AdyenFunctions();
            IBE IBE_Temp = new Functions().Get_BuchungV5(resNr, hotelId, sprache);
            string sAntwort = AdyenFunctions.CheckPayment(PaymentData_Temp, IBE_Temp);
            AdyenFunctions.CheckResponse(sAntwort, IBE_Temp, PaymentData_Temp != null && PaymentData_Temp.paymentMethod != null ? PaymentData_Temp.paymentMethod.type : "");
            return Content(sAntwort, "application/json");
        }

        // POST /api/Adyen/PaymentDetails/{resNr}/{hotelId}/{sprache}  Body: Zusatzdaten des Drop-in (state.data)
        // 3D-Secure (details.threeDSResult) oder die Daten anderer Zahlarten; die Antwort geht als
        // JSON-Text weiter.
        [HttpPost("PaymentDetails/{resNr}/{hotelId}/{sprache}")]
        public ContentResult PaymentDetails(string resNr, string hotelId, string sprache, [FromBody] AdyenHelperModels.PaymentAdditionalDataResponse PaymentAdditionalDataResponse_Temp)
        {
            IBE IBE_Temp = new Functions().Get_BuchungV5(resNr, hotelId, sprache);
            string sThreeDSResult = PaymentAdditionalDataResponse_Temp != null && PaymentAdditionalDataResponse_Temp.details != null ? PaymentAdditionalDataResponse_Temp.details.threeDSResult : null;
            return Content(new AdyenFunctions().CheckRedirectPayment(sThreeDSResult, IBE_Temp, PaymentAdditionalDataResponse_Temp), "application/json");
        }

        // GET /api/Adyen/DropIn
        // Die Adresse, von der helper.js den Drop-in lädt (Einstellung AdyenDropInUrl); leer, wenn
        // nicht gesetzt: dann lädt helper.js von Adyen.
        [HttpGet("DropIn")]
        public ContentResult DropIn()
        {
            return Content(ConfigurationManager.AppSettings["AdyenDropInUrl"] ?? "", "text/plain");
        }

        // POST /api/Adyen/Webhook  Body: Benachrichtigung des Zahlungsdienstes (notificationItems mit
        // NotificationRequestItem). Jede erfolgreiche Autorisierung (etwa einer zunächst offenen Zahlung)
        // geht an CheckWebhook, das die Reservierung als bezahlt vermerkt; die Antwort "[accepted]"
        // bestätigt den Empfang.
        [HttpPost("Webhook")]
        public ContentResult Webhook([FromBody] JObject Benachrichtigung)
        {
            foreach (JToken Eintrag in Benachrichtigung?["notificationItems"] ?? new JArray())
            {
                JToken Item = Eintrag["NotificationRequestItem"];
                if (Item != null && (string)Item["eventCode"] == "AUTHORISATION" && (string)Item["success"] == "true")
                {
                    new AdyenFunctions().CheckWebhook((string)Item["merchantReference"], (string)Item["merchantAccountCode"], (string)Item["paymentMethod"],
                        (string)Item["pspReference"], (string)Item["amount"]?["value"], (string)Item["amount"]?["currency"]);
                }
            }
            return Content("[accepted]", "text/plain");
        }
    }
}
