using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;
    using Angebotmanager = IxneDex.BusinessLayer.Angebotmanager;

    /// <summary>
    /// Online payment in the hotel demozahlung (payment required) through the server's routes as the client
    /// calls them: the booking saved for payment, the payment methods, the Drop-in's payment
    /// (/api/Adyen/Payments), the return to the booking engine (the booking read back, paid: confirmation,
    /// else deleted) and the payment service's notification (/api/Adyen/Webhook). The payment service is
    /// stubs/PaymentGateway (setting AdyenApiUrl), which refuses unless a test sets another answer.
    /// Stays: Today+90 to Today+99.
    /// </summary>
    [Collection("IBE")]
    public class ZahlungTests
    {
        private const string sHotelId = "demozahlung";
        private static readonly Guid DoppelzimmerId = new Guid("d5000000-0000-4000-8000-0000000000a1");
        private readonly IbeFixture f;

        public ZahlungTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public async Task Zahlung_OhneAntwortDesTests_AbgelehntUndBuchungGeloescht()
        {
            IBE IBE_Temp = await Buchen(DateTime.Today.AddDays(90));

            // the methods for the booking's amount in EUR
            var Methoden = await new AdyenService(f.Client).GetPaymentMethods(IBE_Temp.sReservierungsNr, sHotelId, IBE_Temp.sSprache);
            Assert.Equal(new[] { "scheme", "paypal", "sepadirectdebit" }, Methoden.PaymentMethods.Select(o => o.Type));

            Assert.Equal("Refused", (string)(await Bezahlen(IBE_Temp))["resultCode"]);

            // back in the booking engine: unpaid, so the booking is deleted (Index.razor.cs)
            IBE_Temp = (await f.HomeService.Get_Reservierung(IBE_Temp.sReservierungsNr, sHotelId, IBE_Temp.sSprache)).Value;
            Assert.False(IBE_Temp.bBezahlt);
            await f.HomeService.Delete_Reservierung(IBE_Temp);
            Assert.Equal(true, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "BEARBEITET"));
            Assert.NotEqual(true, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "BEZAHLT"));
        }

        [Fact]
        public async Task Zahlung_Authorised_BezahltKartendatenUndBestaetigungsmail()
        {
            IBE IBE_Temp = await Buchen(DateTime.Today.AddDays(93));
            string[] Mails_Vorher = BuchungTests.Get_Mails();
            JObject Antwort = await Bezahlen(IBE_Temp, "Authorised");
            Assert.Equal("Authorised", (string)Antwort["resultCode"]);

            Assert.Equal(true, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "BEZAHLT"));
            Assert.Equal(false, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "VORMERKUNG_ZAHLUNG"));
            Assert.Equal("visa", Lesen_Reservierung(IBE_Temp.sReservierungsNr, "KREDITKARTE_TYP"));
            Assert.Equal(Convert.ToInt32(IBE_Temp.dAdyenBetrag * 100).ToString(), Lesen_Reservierung(IBE_Temp.sReservierungsNr, "KREDITKARTE_BETRAG"));
            Assert.Equal("EUR", Lesen_Reservierung(IBE_Temp.sReservierungsNr, "KREDITKARTE_WAEHRUNG"));

            // back in the booking engine: paid, so the confirmation goes out
            IBE_Temp = (await f.HomeService.Get_Reservierung(IBE_Temp.sReservierungsNr, sHotelId, IBE_Temp.sSprache)).Value;
            Assert.True(IBE_Temp.bBezahlt);
            await f.HomeService.Send_Bestaetigung(IBE_Temp, sHotelId);
            string sMail = BuchungTests.Warten_Mail(Mails_Vorher, o => Regex.IsMatch(o, "^Subject: .*" + Regex.Escape("(" + IBE_Temp.sReservierungsNr + ")"), RegexOptions.Multiline));
            Assert.NotNull(sMail);
        }

        [Fact]
        public async Task Zahlung_Pending_BezahltErstMitDerBenachrichtigung()
        {
            IBE IBE_Temp = await Buchen(DateTime.Today.AddDays(96));
            JObject Antwort = await Bezahlen(IBE_Temp, "Pending");
            Assert.Equal("Pending", (string)Antwort["resultCode"]);
            Assert.NotEqual(true, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "BEZAHLT"));

            // the payment service's notification as Adyen sends it: a failed one pays nothing, a successful one pays
            JObject Benachrichtigung(string sSuccess) => JObject.FromObject(new
            {
                live = "false",
                notificationItems = new[] { new { NotificationRequestItem = new {
                    eventCode = "AUTHORISATION", success = sSuccess, merchantAccountCode = "DemoHotelAmSeeECOM",
                    merchantReference = (string)Antwort["merchantReference"], pspReference = (string)Antwort["pspReference"],
                    paymentMethod = "visa", amount = Antwort["amount"] } } }
            });
            Assert.Equal("[accepted]", await Senden("/api/Adyen/Webhook", Benachrichtigung("false")));
            Assert.NotEqual(true, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "BEZAHLT"));
            Assert.Equal("[accepted]", await Senden("/api/Adyen/Webhook", Benachrichtigung("true")));
            Assert.Equal(true, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "BEZAHLT"));
            Assert.True((await f.HomeService.Get_Reservierung(IBE_Temp.sReservierungsNr, sHotelId, IBE_Temp.sSprache)).Value.bBezahlt);
        }

        [Fact]
        public void Angebotmanager_Adyen_AnzahlungAddiertGutscheinEinmal()
        {
            // two rooms: 200 in full and a fixed deposit of 30; the voucher of 50 counts once
            Angebotmanager.IBE Anfrage = new Angebotmanager.IBE { sGutscheinNr = "i29g4-G1", dGutscheinBetrag = 50, enumAnzArt = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Euro };
            Anfrage.List_Zimmer.Add(new Angebotmanager.Zimmer { List_Angebote = { new Angebotmanager.ZimmerAngebote { bAusgewaehlt = true, dGesamtpreis = 200 } } });
            Anfrage.List_Zimmer.Add(new Angebotmanager.Zimmer { List_Angebote = { new Angebotmanager.ZimmerAngebote { bAusgewaehlt = true, bGarantie = true, dAnzahlung = 30, dGesamtpreis = 300 } } });
            double dBetrag = 0;
            string sWaehrung = "";
            new Angebotmanager.AdyenFunctions().GetData(ref dBetrag, ref sWaehrung, Anfrage);
            Assert.Equal(180.0, dBetrag);
        }

        /// <summary>
        /// Books the Doppelzimmer Classic at its overnight rate for two adults, two nights from Anreise, as
        /// Index.razor.cs does; with payment required, the booking is saved for payment (VORMERKUNG_ZAHLUNG).
        /// </summary>
        private async Task<IBE> Buchen(DateTime Anreise)
        {
            IBE IBE_Temp = (await f.HomeService.Initialize_IBE(sHotelId, Anreise.ToString("dd.MM.yyyy"), Anreise.AddDays(2).ToString("dd.MM.yyyy"))).Value;
            IBE_Temp.List_BuchbareZimmer[0].iAnzahlErwachsene = 2;
            IBE_Temp = (await f.HomeService.Get_Belegung(IBE_Temp, sHotelId)).Value;
            IBE_Temp = (await f.HomeService.Get_BuchbareZimmer(IBE_Temp, null, sHotelId, IBE_Temp.sKategorieId, IBE_Temp.sArrangementId, IBE_Temp.bNoArrangement)).Value;

            BuchbareZimmer Einheit = IBE_Temp.List_BuchbareZimmer[0];
            Zimmer Zimmer_Temp = Einheit.List_Zimmer.First(o => o.Id == DoppelzimmerId);
            RatenArrangement RatenArrangement_Temp = Zimmer_Temp.List_RatenArrangement.First(o => o.ArrangementId == Guid.Empty && o.VerpflegungId == Guid.Empty);
            Raten Raten_Temp = RatenArrangement_Temp.List_Raten[0];
            Zimmer_Temp.bAktiv = RatenArrangement_Temp.bAktiv = Raten_Temp.bAktiv = true;
            Einheit.dGesamtpreis = Raten_Temp.dGesamtpreis;

            IBE_Temp = (await f.HomeService.Get_BuchbareExtraleistung(IBE_Temp, sHotelId)).Value;
            IBE_Temp = (await f.HomeService.Get_Gastdaten(IBE_Temp, sHotelId)).Value;
            IBE_Temp.enumBestellerAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr;
            IBE_Temp.sBestellerVorname = "Max";
            IBE_Temp.sBestellerNachname = "Mustermann";
            IBE_Temp.sBestellerEmail = "max.mustermann@demo-gast.example";
            IBE_Temp.bDatenschutz = true;
            IBE_Temp = (await f.HomeService.Get_Zusammenfassung(IBE_Temp, sHotelId)).Value;

            // the payment step (Index.razor.cs): Adyen active, a merchant, an amount, payment required
            Assert.True(IBE_Temp.bAdyenAktiv && IBE_Temp.bZahlungPflicht);
            Assert.Equal("DemoHotelAmSeeECOM", IBE_Temp.sAdyenMerchantId);
            Assert.Equal(Raten_Temp.dGesamtpreis, IBE_Temp.dAdyenBetrag);
            IBE_Temp = (await f.HomeService.Save_Reservierung(IBE_Temp, sHotelId, true)).Value;
            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));
            Assert.Equal(true, Lesen_Reservierung(IBE_Temp.sReservierungsNr, "VORMERKUNG_ZAHLUNG"));
            return IBE_Temp;
        }

        /// <summary>
        /// The Drop-in's onSubmit as helper.js hands it on: a card in state.data, the payment service's answer.
        /// With sResultCode, the test's own call to the payment stand-in sets its answer for this payment.
        /// </summary>
        private async Task<JObject> Bezahlen(IBE IBE_Temp, string sResultCode = null)
        {
            JObject Daten = JObject.FromObject(new
            {
                paymentMethod = new { type = "scheme", encryptedCardNumber = "test_4111111111111111", encryptedExpiryMonth = "test_03", encryptedExpiryYear = "test_2030", encryptedSecurityCode = "test_737", holderName = "Max Mustermann" },
                browserInfo = new { acceptHeader = "*/*", colorDepth = 24, language = "de-DE", screenHeight = 1080, screenWidth = 1920, timeZoneOffset = -60, userAgent = "ZahlungTests" },
                clientStateDataIndicator = true
            });
            if (sResultCode != null)
            {
                await Setzen_Antwort(sResultCode);
            }
            try
            {
                return JObject.Parse(await Senden("/api/Adyen/Payments/" + IBE_Temp.sReservierungsNr + "/" + sHotelId + "/" + IBE_Temp.sSprache, Daten));
            }
            finally
            {
                if (sResultCode != null)
                {
                    await Setzen_Antwort("Refused");
                }
            }
        }

        private async Task<string> Senden(string sPfad, JObject Daten)
        {
            HttpResponseMessage Antwort = await f.Client.PostAsync(sPfad, new StringContent(Daten.ToString(), Encoding.UTF8, "application/json"));
            Antwort.EnsureSuccessStatusCode();
            return await Antwort.Content.ReadAsStringAsync();
        }

        /// <summary>The test's own call to the payment stand-in: its answer to payments from now on.</summary>
        private static async Task Setzen_Antwort(string sResultCode)
        {
            using (HttpClient Client = new HttpClient())
            {
                (await Client.PostAsync(ConfigurationManager.AppSettings["AdyenApiUrl"] + "/antwort?aufruf=payments&resultCode=" + sResultCode, null)).EnsureSuccessStatusCode();
            }
        }

        private static object Lesen_Reservierung(string sReservierungsNr, string sSpalte)
        {
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("select " + sSpalte + " from RESERVIERUNG where HOTEL_ID = @HOTEL_ID and RESERVIERUNGSNUMMER = @NR", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", sHotelId);
                sqlCommand.Parameters.AddWithValue("@NR", sReservierungsNr);
                object Wert = sqlCommand.ExecuteScalar();
                return Wert == DBNull.Value ? null : Wert;
            }
        }
    }
}
