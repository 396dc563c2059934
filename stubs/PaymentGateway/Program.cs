// Stand-in for the payment service of the booking engine's online payment: the payment API in front of
// Adyen's Checkout API that AdyenFunctions (001 IBE/V5/Konfiguration) posts to under
// <AdyenApiUrl>/paysvc/webapi/pay/Adyen/paymentPage/ (paymentMethods, payments, paymentDetails), the
// provider's page that a redirect payment method sends the guest to, and Adyen's Drop-in that helper.js
// loads in the browser from <AdyenDropInUrl>/checkoutshopper/sdk/5.53.2/ (adyen.js and adyen.css here).
// The payment service is a billing service and is not rebuilt. Every payment is answered unpaid
// (resultCode "Refused") unless a test's own call has set another answer:
//     POST /antwort?resultCode=Authorised[&aufruf=payments|paymentDetails]   (without aufruf: both)
// No start, setting, script or demo data sets it. Listens on http://127.0.0.1:5095 unless --urls is given.
using System.Collections.Concurrent;
using System.Net;
using System.Text.Json.Nodes;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrWhiteSpace(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5095");
}
WebApplication app = builder.Build();

// The answer of payments and paymentDetails: unpaid until a test sets another
ConcurrentDictionary<string, string> Antworten = new(StringComparer.OrdinalIgnoreCase) { ["payments"] = "Refused", ["paymentDetails"] = "Refused" };
// Payments that wait for the guest's step (3-D Secure, the provider's page), by their paymentData
ConcurrentDictionary<string, JsonNode> Offen = new();
// The payment methods and the currencies each takes (null: every currency)
(string sName, string sTyp, string[] Marken, string[] Waehrungen)[] Zahlarten =
{
    ("Kreditkarte", "scheme", new[] { "visa", "mc", "amex" }, null),
    ("PayPal", "paypal", null, new[] { "EUR", "USD", "GBP", "CHF" }),
    ("SEPA-Lastschrift", "sepadirectdebit", null, new[] { "EUR" }),
    ("TWINT", "twint", null, new[] { "CHF" }),
};
const string sPfad = "/paysvc/webapi/pay/Adyen/paymentPage/";

// The methods for the request's amount (minor units) and currency
app.MapPost(sPfad + "paymentMethods", async (HttpRequest Request) =>
{
    JsonNode Anfrage = await Lesen(Request);
    string sWaehrung = (string)Anfrage["amount"]?["currency"];
    long iBetrag = (long?)Anfrage["amount"]?["value"] ?? 0;
    JsonArray Liste = new();
    foreach (var Zahlart in Zahlarten.Where(o => iBetrag > 0 && sWaehrung != null && (o.Waehrungen == null || o.Waehrungen.Contains(sWaehrung))))
    {
        JsonObject Methode = new() { ["name"] = Zahlart.sName, ["type"] = Zahlart.sTyp };
        if (Zahlart.Marken != null)
        {
            Methode["brands"] = new JsonArray(Zahlart.Marken.Select(o => (JsonNode)o).ToArray());
        }
        Liste.Add(Methode);
    }
    return Results.Json(new JsonObject { ["paymentMethods"] = Liste });
});

app.MapPost(sPfad + "payments", async (HttpRequest Request) => Results.Json(Antwort(Antworten["payments"], await Lesen(Request), Request)));

// The payment that waits for details.threeDSResult / details.redirectResult (or paymentData)
app.MapPost(sPfad + "paymentDetails", async (HttpRequest Request) =>
{
    JsonNode Anfrage = await Lesen(Request);
    string sToken = (string)(Anfrage["details"]?["threeDSResult"] ?? Anfrage["details"]?["redirectResult"] ?? Anfrage["paymentData"]) ?? "";
    if (!Offen.TryRemove(sToken, out JsonNode Zahlung))
    {
        return Results.Json(new JsonObject { ["status"] = 422, ["errorCode"] = "14_002", ["message"] = "Invalid payload provided", ["errorType"] = "validation" }, statusCode: 422);
    }
    return Results.Json(Antwort(Antworten["paymentDetails"], Zahlung, Request));
});

// The provider's page of a redirect payment method: back to the shop's returnUrl with redirectResult
app.MapGet("/umleitung/{sToken}", (string sToken) =>
{
    if (!Offen.TryGetValue(sToken, out JsonNode Zahlung))
    {
        return Results.NotFound();
    }
    string sZurueck = (string)Zahlung["returnUrl"] + "?redirectResult=" + Uri.EscapeDataString(sToken);
    string sBetrag = ((long?)Zahlung["amount"]?["value"] ?? 0) / 100m + " " + (string)Zahlung["amount"]?["currency"];
    return Results.Content("<!DOCTYPE html><html lang=\"de\"><head><meta charset=\"utf-8\"><title>Zahlung</title></head><body><p>Zahlung mit " +
        WebUtility.HtmlEncode((string)Zahlung["paymentMethod"]?["type"]) + ": " + WebUtility.HtmlEncode(sBetrag) + "</p><p><a id=\"weiter\" href=\"" +
        WebUtility.HtmlEncode(sZurueck) + "\">Zurück zum Shop</a></p></body></html>", "text/html; charset=utf-8");
});

// The Drop-in (adyen.js, adyen.css of this folder) under Adyen's path
app.MapGet("/checkoutshopper/sdk/{sVersion}/{sDatei}", (string sDatei) => sDatei == "adyen.js" || sDatei == "adyen.css"
    ? Results.File(Path.Combine(AppContext.BaseDirectory, sDatei), sDatei.EndsWith(".js") ? "text/javascript" : "text/css")
    : Results.NotFound());

// A test's own call: the answer of payments and/or paymentDetails from now on
app.MapPost("/antwort", (HttpRequest Request) =>
{
    string sResultCode = Request.Query["resultCode"];
    string sAufruf = Request.Query["aufruf"];
    if (string.IsNullOrWhiteSpace(sResultCode))
    {
        return Results.BadRequest();
    }
    foreach (string sName in Antworten.Keys.Where(o => string.IsNullOrEmpty(sAufruf) || string.Equals(o, sAufruf, StringComparison.OrdinalIgnoreCase)))
    {
        Antworten[sName] = sResultCode;
    }
    return Results.Ok();
});

app.Run();

// The answer in the fields of Adyen's payments response: a refusal; an action for the guest's next step; or,
// for a payment (Authorised, Pending, Received ...), the amount and additionalData (payment method or card
// brand, card holder, expiry date).
JsonObject Antwort(string sResultCode, JsonNode Zahlung, HttpRequest Request)
{
    JsonNode Methode = Zahlung["paymentMethod"];
    string sTyp = (string)Methode?["type"] ?? "scheme";
    JsonObject Ergebnis = new()
    {
        ["pspReference"] = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(),
        ["resultCode"] = sResultCode,
        ["merchantReference"] = (string)Zahlung["reference"]
    };
    if (sResultCode == "Refused")
    {
        Ergebnis["refusalReason"] = "Refused";
        Ergebnis["refusalReasonCode"] = "2";
    }
    else if (sResultCode == "RedirectShopper" || sResultCode == "ChallengeShopper" || sResultCode == "IdentifyShopper")
    {
        string sToken = Guid.NewGuid().ToString("N");
        Offen[sToken] = Zahlung;
        Ergebnis["action"] = sResultCode == "RedirectShopper"
            ? new JsonObject { ["type"] = "redirect", ["method"] = "GET", ["url"] = Request.Scheme + "://" + Request.Host + "/umleitung/" + sToken, ["paymentMethodType"] = sTyp, ["paymentData"] = sToken }
            : new JsonObject { ["type"] = "threeDS2", ["subtype"] = sResultCode == "ChallengeShopper" ? "challenge" : "fingerprint", ["paymentMethodType"] = sTyp, ["paymentData"] = sToken, ["token"] = sToken };
    }
    else
    {
        Ergebnis["amount"] = Zahlung["amount"]?.DeepClone();
        JsonObject Zusatz = new() { ["paymentMethod"] = sTyp };
        if (sTyp == "scheme")
        {
            // The Drop-in's card fields: Adyen's unencrypted test form "test_<value>"
            string sNummer = Klartext(Methode?["encryptedCardNumber"]);
            Zusatz["paymentMethod"] = sNummer.StartsWith('4') ? "visa" : sNummer.StartsWith("34") || sNummer.StartsWith("37") ? "amex" : sNummer.StartsWith('5') || sNummer.StartsWith('2') ? "mc" : "scheme";
            Zusatz["cardHolderName"] = (string)Methode?["holderName"];
            Zusatz["expiryDate"] = Klartext(Methode?["encryptedExpiryMonth"]).TrimStart('0') + "/" + Klartext(Methode?["encryptedExpiryYear"]);
        }
        Ergebnis["additionalData"] = Zusatz;
    }
    return Ergebnis;
}

static string Klartext(JsonNode Feld) => ((string)Feld ?? "").Replace("test_", "");

static async Task<JsonNode> Lesen(HttpRequest Request)
{
    using StreamReader Reader = new(Request.Body);
    return JsonNode.Parse(await Reader.ReadToEndAsync(), new JsonNodeOptions { PropertyNameCaseInsensitive = true }) ?? new JsonObject();
}
