// Stand-in for the insurer's cancellation insurance service: the SOAP service (OTA messages in the namespace
// http://xml.elvia-merlin.de/2005/) that IBE/V5/AllianzFunctions.cs posts to at the setting AllianzServiceUrl
// after a booking. It listens on http://127.0.0.1:5097/ (the first argument gives another port) and answers
// the two requests the booking engine sends:
// - Elvia_InsurancePlanSearchRQ: one plan for the stay, its premium 4 % of the request's TotalTripCost plus
//   2.50 per traveller (SearchTravelers), in the request's currency; the quote is kept for the booking;
// - Elvia_InsuranceBookRQ: books a plan of a kept quote (PlanID, QuoteIDRef) and answers a new policy number,
//   the address of the policy's details and its status (a quote is booked once).
// Each answer is a SOAP 1.1 envelope whose body holds the answer's element, unprefixed and declaring the
// insurer's namespace itself (the code cuts that element out of the envelope and reads it alone). GET on the
// addresses handed out (the plan's product sheet and conditions, a policy) answers their text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace IxneDex.Stubs.Allianz
{
    public static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://xml.elvia-merlin.de/2005/";
        const string sPlanID = "HOTELSTORNO";
        const string sGesellschaft = "STANDIN";
        const string sTarif = "HSO";
        const string sTitel = "Hotel-Stornoschutz";
        const string sTarifTitel = "Stornokosten ohne Selbstbehalt";
        const decimal dSatz = 0.04m;
        const decimal dJeReisender = 2.50m;

        class Angebot
        {
            public decimal dPraemie;
            public string sWaehrung;
            public int iReisende;
        }

        /// <summary>
        /// Quotes and policies live only in this process's memory. After a restart, an earlier
        /// QuoteID can no longer be booked and an earlier policy's address answers 404, which a
        /// real insurer's service would not do.
        /// </summary>
        static readonly Dictionary<string, Angebot> Angebote = new Dictionary<string, Angebot>();
        static readonly Dictionary<string, string> Policen = new Dictionary<string, string>();
        static int iAngebot;
        // a new number each booking, also after a restart
        static long iPolice = long.Parse(DateTime.Now.ToString("yyMMddHHmmss")) * 100;

        public static void Main(string[] args)
        {
            string sPort = args.Length > 0 ? args[0] : "5097";
            HttpListener Listener = new HttpListener();
            Listener.Prefixes.Add("http://127.0.0.1:" + sPort + "/");
            Listener.Start();
            Console.WriteLine("Allianz stand-in on http://127.0.0.1:" + sPort + "/");
            while (true)
            {
                HttpListenerContext Kontext = Listener.GetContext();
                string sAntwort;
                string sTyp = "text/xml; charset=utf-8";
                try
                {
                    string sBasis = Kontext.Request.Url.GetLeftPart(UriPartial.Authority);
                    if (Kontext.Request.HttpMethod == "GET")
                    {
                        sTyp = "text/plain; charset=utf-8";
                        sAntwort = Get_Text(Kontext.Request.Url.AbsolutePath);
                        if (sAntwort == null)
                        {
                            Kontext.Response.StatusCode = 404;
                            sAntwort = "not found";
                        }
                    }
                    else
                    {
                        string sAnfrage = new StreamReader(Kontext.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        XElement Anfrage = XDocument.Parse(sAnfrage).Root.Element(Soap + "Body").Elements().First();
                        XElement Antwort;
                        if (Anfrage.Name == Ns + "Elvia_InsurancePlanSearchRQ")
                        {
                            Antwort = Suchen(Anfrage, sBasis);
                        }
                        else if (Anfrage.Name == Ns + "Elvia_InsuranceBookRQ")
                        {
                            Antwort = Buchen(Anfrage, sBasis);
                        }
                        else
                        {
                            throw new InvalidOperationException("unknown request " + Anfrage.Name);
                        }
                        sAntwort = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap),
                            new XElement(Soap + "Body", Antwort)).ToString(SaveOptions.DisableFormatting);
                    }
                }
                catch (Exception ex)
                {
                    Kontext.Response.StatusCode = 500;
                    sAntwort = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap),
                        new XElement(Soap + "Body", new XElement(Soap + "Fault", new XElement("faultcode", "soapenv:Client"),
                            new XElement("faultstring", ex.Message)))).ToString(SaveOptions.DisableFormatting);
                }
                byte[] Bytes = Encoding.UTF8.GetBytes(sAntwort);
                Kontext.Response.ContentType = sTyp;
                Kontext.Response.ContentLength64 = Bytes.Length;
                Kontext.Response.OutputStream.Write(Bytes, 0, Bytes.Length);
                Kontext.Response.Close();
            }
        }

        /// <summary>The plan search: one plan whose premium follows from the trip's cost and its travellers.</summary>
        static XElement Suchen(XElement Anfrage, string sBasis)
        {
            XElement Kosten = Anfrage.Element(Ns + "SearchTripInfo").Element(Ns + "TotalTripCost");
            decimal dKosten = long.Parse((string)Kosten.Attribute("Amount")) / (decimal)Math.Pow(10, int.Parse((string)Kosten.Attribute("DecimalPlaces")));
            List<string> L_Reisende = Anfrage.Element(Ns + "SearchTravInfo").Element(Ns + "SearchTravelers").Elements(Ns + "SearchTraveler")
                .Select(o => (string)o.Attribute("ID")).ToList();
            if (L_Reisende.Count == 0)
            {
                return Antwort(Anfrage, "Elvia_InsurancePlanSearchRS", "no travellers");
            }

            Angebot Angebot_Temp = new Angebot
            {
                dPraemie = Math.Round(dKosten * dSatz + dJeReisender * L_Reisende.Count, 2),
                sWaehrung = (string)Kosten.Attribute("CurrencyCode"),
                iReisende = L_Reisende.Count
            };
            string sQuoteID = "Q" + (++iAngebot).ToString("D6");
            Angebote[sQuoteID] = Angebot_Temp;

            return Antwort(Anfrage, "Elvia_InsurancePlanSearchRS", null,
                new XElement(Ns + "AvailablePlans",
                    new XElement(Ns + "AvailablePlan", new XAttribute("PlanID", sPlanID), new XAttribute("InsuranceCompany", sGesellschaft),
                        new XElement(Ns + "PlanDetail",
                            new XElement(Ns + "PlanDescription", new XAttribute("Title", sTitel), new XAttribute("Language", "de"),
                                new XElement(Ns + "URL", sBasis + "/Produktblatt"))),
                        new XElement(Ns + "Quote", new XAttribute("ID", sQuoteID),
                            new XElement(Ns + "Services",
                                new XElement(Ns + "Service", new XAttribute("ID", "1"),
                                    new XElement(Ns + "Tariff",
                                        new XElement(Ns + "TariffCode", sTarif),
                                        Betrag("Premium", Angebot_Temp),
                                        new XElement(Ns + "TariffDescription",
                                            new XElement(Ns + "Title", sTarifTitel),
                                            new XElement(Ns + "URL", sBasis + "/Bedingungen"))),
                                    new XElement(Ns + "TravelerAllocations", L_Reisende.Select((o, i) =>
                                        new XElement(Ns + "TravelerAllocation", new XAttribute("ID", i + 1), new XAttribute("TravelerIDRef", o),
                                            new XAttribute("CoInsured", i > 0 ? "true" : "false")))),
                                    Betrag("ServiceTotalPremium", Angebot_Temp)),
                                Betrag("TotalPremium", Angebot_Temp))))));
        }

        /// <summary>The booking of a quoted plan: a new policy, kept for its details' address.</summary>
        static XElement Buchen(XElement Anfrage, string sBasis)
        {
            XElement Plan = Anfrage.Element(Ns + "PlanForBookRQ");
            string sQuoteID = (string)Plan.Element(Ns + "QuoteIDRef") ?? "";
            XElement Service = Plan.Element(Ns + "BookServices")?.Element(Ns + "Service");
            Angebot Angebot_Temp;
            if ((string)Plan.Attribute("PlanID") != sPlanID || !Angebote.TryGetValue(sQuoteID, out Angebot_Temp)
                || Service == null || (string)Service.Attribute("ID") != "1" || (string)Service.Element(Ns + "QuotedTariff")?.Element(Ns + "TariffCode") != sTarif)
            {
                return Antwort(Anfrage, "Elvia_InsuranceBookRS", "unknown plan, quote or tariff");
            }
            XElement Name = Plan.Element(Ns + "InsuranceCustomer").Element(Ns + "PersonName");
            string sPolice = (++iPolice).ToString();
            Policen[sPolice] = "Police " + sPolice + ": " + sTitel + " (" + sTarifTitel + ") für " + Angebot_Temp.iReisende + " Reisende, "
                + "Versicherungsnehmer " + (string)Name.Element(Ns + "GivenName") + " " + (string)Name.Element(Ns + "Surname") + ", Prämie "
                + Angebot_Temp.dPraemie.ToString("0.00", CultureInfo.InvariantCulture) + " " + Angebot_Temp.sWaehrung + ".";
            Angebote.Remove(sQuoteID);

            return Antwort(Anfrage, "Elvia_InsuranceBookRS", null,
                new XElement(Ns + "PlanForBookRS", new XAttribute("PlanID", sPlanID), new XAttribute("InsuranceCompany", sGesellschaft),
                    new XElement(Ns + "PolicyDetail", new XAttribute("OrderDate", DateTime.Now.ToString("yyyy-MM-dd")),
                        new XElement(Ns + "PolicyNumber", new XAttribute("ID", sPolice)),
                        new XElement(Ns + "PolicyDetailURL", sBasis + "/Police/" + sPolice),
                        new XElement(Ns + "Status", "Confirmed"))));
        }

        /// <summary>An answer element with the request's Target and Version: Success and its content, or Errors.</summary>
        static XElement Antwort(XElement Anfrage, string sName, string sFehler, params object[] Inhalt)
        {
            return new XElement(Ns + sName,
                new XAttribute("TimeStamp", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz")),
                new XAttribute("Target", (string)Anfrage.Attribute("Target") ?? "Production"),
                new XAttribute("Version", (string)Anfrage.Attribute("Version") ?? "2005.1"),
                sFehler == null
                    ? new object[] { new XElement(Ns + "Success"), Inhalt }
                    : new object[] { new XElement(Ns + "Errors", new XElement(Ns + "Error", new XAttribute("Type", "3"), new XAttribute("ShortText", sFehler))) });
        }

        /// <summary>The quote's premium as an amount element (Amount with its decimal places, as the page shows it).</summary>
        static XElement Betrag(string sName, Angebot Angebot_Temp)
        {
            return new XElement(Ns + sName, new XAttribute("Amount", Angebot_Temp.dPraemie.ToString("0.00", CultureInfo.InvariantCulture)),
                new XAttribute("CurrencyCode", Angebot_Temp.sWaehrung), new XAttribute("DecimalPlaces", "2"));
        }

        static string Get_Text(string sPfad)
        {
            string sRegel = "Prämie: " + (dSatz * 100).ToString("0.#", CultureInfo.InvariantCulture) + " % des Reisepreises und "
                + dJeReisender.ToString("0.00", CultureInfo.InvariantCulture) + " je Reisenden.";
            if (sPfad == "/Produktblatt")
            {
                return sTitel + ": ersetzt die Stornokosten des Hotels, wenn die Reise aus versichertem Grund nicht angetreten wird. " + sRegel;
            }
            if (sPfad == "/Bedingungen")
            {
                return sTarifTitel + ": versichert sind die Stornokosten der Buchung für alle genannten Reisenden. " + sRegel;
            }
            string sPolice;
            return sPfad.StartsWith("/Police/") && Policen.TryGetValue(sPfad.Substring(8), out sPolice) ? sPolice : null;
        }
    }
}
