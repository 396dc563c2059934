/*
 * Turns one stored reservation into an OTA_HotelResNotifRQ booking message, posts it to a given
 * address and hands each reply to OTA_HotelResNotifRSFunctions so the reservation can be marked as
 * picked up. Send_Buchung first asks Functions whether the interface is enabled for the hotel and
 * system code. It then calls Create_Xml and, for every returned XML string, sends it, parses the
 * reply and writes both request and reply to the webservice log. Create_Xml fills the serializable
 * request model from the reservation: the room, per-day rates scaled so they add up to the nights
 * total, guest counts and names, meal plan, extras and free-text remarks. Errors in either method
 * are logged and mailed, not passed to the caller.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Holds no fields; each method creates its own Functions helper, so an instance carries no
    /// state between calls.
    /// </summary>
    public class OTA_HotelResNotifRQFunctions
    {
        public OTA_HotelResNotifRQFunctions()
        {
        }

        /// <summary>
        /// IxneDex - Buchung versenden
        /// </summary>
        /// <param name="Reservierung_Datenbank">Reseriverungsdaten aus der Datenbank</param>
        /// <param name="sSystem">Kurzbezeichnung System</param>
        /// <param name="sLink">Zieladresse</param>
        public void Send_Buchung(Reservierung Reservierung_Datenbank, string sSystem, string sLink)
        {
            Functions functions = new Functions();
            try
            {
                // The system code is trimmed and upper-cased before the check, so " abc " and
                // "ABC" are treated alike. When the check is false, nothing is built, sent or
                // logged.
                if (functions.Check_Schnittstelle(Reservierung_Datenbank.sHotelId, sSystem.Trim().ToUpper()))
                {
                    // Create_Xml yields at most one string. It yields an empty list when the
                    // reservation is null or building failed, and then the loop sends nothing.
                    List<string> listStr_Xml = Create_Xml(Reservierung_Datenbank);

                    for (int i = 0; i < listStr_Xml.Count; i++)
                    {
                        // Daten versenden
                        string sResult = functions.Send_Request(sLink, listStr_Xml[i]);

                        // Antwort abholen
                        OTA_HotelResNotifRSFunctions respOTA_HotelResNotifRS = new OTA_HotelResNotifRSFunctions();
                        // The reply is parsed before anything is logged. Get_Response rethrows
                        // parse errors, which skips both log entries for this message and jumps to
                        // the catch below. The key passed is sResNr-iResZusatz, e.g. 4711 and 2
                        // give "4711-2", even when the message itself carries sResNrFremd.
                        respOTA_HotelResNotifRS.Get_Response(sResult, Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz);

                        // Protokoll
                        functions.Write_ProtokollWebservice("Connect", listStr_Xml[i], "OTA_HotelResNotifRQ", sLink + " Request", Reservierung_Datenbank.sHotelId, sSystem);
                        functions.Write_ProtokollWebservice("Connect", sResult, "OTA_HotelResNotifRQ", sLink + " Response", Reservierung_Datenbank.sHotelId, sSystem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the check, from building, sending or reply parsing end here. They
                // are logged and mailed, and the method returns normally.
                functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns a list holding one serialized request. The list is empty when the reservation is
        /// null or any step throws, because it is only filled as the very last step of the try.
        /// </summary>
        private List<string> Create_Xml(Reservierung Reservierung_Datenbank)
        {
            List<string> listStrXml = new List<string>();
            Functions functions = new Functions();
            try
            {
                if (Reservierung_Datenbank != null)
                {
                    KategorieFunctions kategorieFunctions = new KategorieFunctions();
                    // The category supplies the meal-plan list and the bHotlineV4Aktiv flag, which
                    // together decide whether a meal-plan service is added below.
                    Kategorie kategorie = kategorieFunctions.Get_Kategorie(Reservierung_Datenbank.KId, "", Reservierung_Datenbank.sHotelId);

                    #region Erstelle XML

                    OTA_HotelResNotifRQ.Reservierungen resOTA_HotelResNotifRQ = new OTA_HotelResNotifRQ.Reservierungen();
                    // Format "o" on UTC time gives an ISO 8601 round-trip stamp ending in Z.
                    resOTA_HotelResNotifRQ.TimeStamp = DateTime.UtcNow.ToString("o");
                    resOTA_HotelResNotifRQ.Version = "1.0";
                    resOTA_HotelResNotifRQ.PrimaryLangID = "eng";
                    resOTA_HotelResNotifRQ.Target = "Production";
                    // Day, month and year are summed, 1000 is subtracted, and the local time as
                    // six digits is appended. E.g. a sum of 1032 and time 143015 give
                    // "1032143015".
                    resOTA_HotelResNotifRQ.EchoToken = (Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000).ToString() + DateTime.Now.ToString("HHmmss");
                    resOTA_HotelResNotifRQ.POS = new OTA_HotelResNotifRQ.POS()
                    {
                        Source = new OTA_HotelResNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelResNotifRQ.RequestorID()
                            {
                                ID = "IxneDex 4.0"
                            }
                        }
                    };

                    // The status is fixed to Book. The booking date also uses format "o", but
                    // without conversion to UTC, so its offset part depends on the DateTime kind.
                    OTA_HotelResNotifRQ.Reservierung reservierung = new OTA_HotelResNotifRQ.Reservierung()
                    {
                        sResStatus = "Book",
                        sErstelltDatum = Reservierung_Datenbank.Buchungsdatum.ToString("o"),
                    };

                    // Arrival and departure are sent as plain dates. The total is the nights price
                    // in cents with two declared decimal places, e.g. 123.45 becomes "12345";
                    // Convert.ToInt32 rounds the scaled double to the nearest integer.
                    OTA_HotelResNotifRQ.Zimmer zimmer = new OTA_HotelResNotifRQ.Zimmer()
                    {
                        AllgemeineInfo = new OTA_HotelResNotifRQ.BasicPropertyInfo()
                        {
                            sHotelId = Reservierung_Datenbank.sHotelId,
                        },
                        TimeSpan = new OTA_HotelResNotifRQ.TimeSpan()
                        {
                            sStart = Reservierung_Datenbank.Anreise.ToString("yyyy-MM-dd"),
                            sEnde = Reservierung_Datenbank.Abreise.ToString("yyyy-MM-dd"),
                        },
                        Total = new OTA_HotelResNotifRQ.Total()
                        {
                            sBetragBrutto = Convert.ToInt32(Reservierung_Datenbank.dPreisNaechte * 100).ToString(), // Serviceprice wird NICHT MITGESANDT !!!
                            sDezimalstellen = "2",
                        },
                    };

                    // The room type is identified only by the reservation's category mapping code.
                    OTA_HotelResNotifRQ.ZimmerTyp kategorieTyp = new OTA_HotelResNotifRQ.ZimmerTyp() // Ist gleichzeitig UnitId
                    {
                        sMapping = Reservierung_Datenbank.sKMap,
                    };

                    // One guest container collects all named guests below. It is attached to the
                    // reservation even when L_G is null or empty.
                    OTA_HotelResNotifRQ.ResGuest guestsRes = new OTA_HotelResNotifRQ.ResGuest();

                    // Booker profile from the invoice fields; the country code comes from
                    // Functions.Get_Land for the stored country value.
                    OTA_HotelResNotifRQ.ProfileInfoBesteller customerRes = new OTA_HotelResNotifRQ.ProfileInfoBesteller
                    {
                        Profile = new OTA_HotelResNotifRQ.ProfileBesteller()
                        {
                            Customer = new OTA_HotelResNotifRQ.CustomerBesteller()
                            {
                                sEmail = Reservierung_Datenbank.sReEmail,
                                PersonName = new OTA_HotelResNotifRQ.PersonNameBesteller()
                                {
                                    sAnrede = "", // Wird anschließend festgelegt
                                    sVorname = Reservierung_Datenbank.sReVorname,
                                    sNachname = Reservierung_Datenbank.sReNachname,
                                },
                                Telephone = new OTA_HotelResNotifRQ.Telephone()
                                {
                                    sTelefonnummer = Reservierung_Datenbank.sReTelefon,
                                },
                                Address = new OTA_HotelResNotifRQ.Address()
                                {
                                    sAdresse = Reservierung_Datenbank.sReStrasse,
                                    sOrt = Reservierung_Datenbank.sReOrt,
                                    sPlz = Reservierung_Datenbank.sRePlz,
                                    sFirma = Reservierung_Datenbank.sReFirma,
                                    Land = new OTA_HotelResNotifRQ.Land()
                                    {
                                        sCode = functions.Get_Land(Reservierung_Datenbank.enumReLand),
                                    },
                                },
                            },
                        }
                    };

                    // By default the reservation ID is the internal number and suffix joined by a
                    // hyphen, with sQuelle as its source.
                    OTA_HotelResNotifRQ.HotelReservationID hotelReservationRes = new OTA_HotelResNotifRQ.HotelReservationID() // Reservierungsnummer
                    {
                        sResID_Source = Reservierung_Datenbank.sQuelle,
                        sResID_Value = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz,
                    };
                    // A non-blank external reservation number replaces the value, while the source
                    // stays sQuelle.
                    if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                        hotelReservationRes.sResID_Value = Reservierung_Datenbank.sResNrFremd;

                    // Any salutation other than Frau or Herr leaves the empty string set above.
                    if (Reservierung_Datenbank.enumRechnungAnrede == EnumAnrede.Frau)
                        customerRes.Profile.Customer.PersonName.sAnrede = "Mrs.";
                    else if (Reservierung_Datenbank.enumRechnungAnrede == EnumAnrede.Herr)
                        customerRes.Profile.Customer.PersonName.sAnrede = "Mr.";

                    // An unmapped currency leaves sWaehrung unset on the room total. Each daily
                    // rate repeats the same mapping below.
                    switch (Reservierung_Datenbank.enumWaehrung)
                    {
                        case EnumWaehrung.Euro:
                            zimmer.Total.sWaehrung = "EUR";
                            break;
                        case EnumWaehrung.Dollar:
                            zimmer.Total.sWaehrung = "USD";
                            break;
                        case EnumWaehrung.BritischePfund:
                            zimmer.Total.sWaehrung = "GBP";
                            break;
                        case EnumWaehrung.SchweizerFranken:
                            zimmer.Total.sWaehrung = "CHF";
                            break;
                    }

                    // Preise pro Tag
                    if (Reservierung_Datenbank.L_P != null)
                    {
                        // The sorted list is assigned back to the passed reservation, so the
                        // caller also sees L_P ordered by date. The daily rates are emitted in
                        // this order.
                        Reservierung_Datenbank.L_P = Reservierung_Datenbank.L_P.OrderBy(o => o.Datum).ToList();

                        // The divisor ends up as the number of price entries, not nights. E.g. 3
                        // nights with 4 entries give iTage 4, so the difference is spread over
                        // every entry.
                        int iTage = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
                        double dSummeLeistungen = 0;
                        bool bPlus = false;
                        double dAbstand = 0;

                        double dTmpAbateilung = 0;
                        double dAbschlag = 0;

                        if (iTage != Reservierung_Datenbank.L_P.Count) // Ganzer Reservierungszeitraum muss Leistungen beinhalten
                            iTage = Reservierung_Datenbank.L_P.Count;

                        // The plain sum of the entries is compared with the nights total to find
                        // the gap to spread.
                        for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++) // Addiere alle Einzelleistungen
                            dSummeLeistungen += Reservierung_Datenbank.L_P[i].dPreis;

                        // Gesamtpreis > Summe Leistungen - Preis muss hochgerechnet werden
                        if (Reservierung_Datenbank.dPreisNaechte > dSummeLeistungen)
                        {
                            // bPlus records the direction: the nights total exceeds the entries,
                            // so each entry is raised.
                            bPlus = true;

                            dAbstand = Reservierung_Datenbank.dPreisNaechte - dSummeLeistungen;
                            // The per-entry share is floored to whole cents. E.g. a total of 100
                            // with entries summing 90 over 3 entries gives dAbstand 10 and
                            // dAbschlag floor(333.33)/100 = 3.33.
                            dAbschlag = Math.Floor((dAbstand / iTage) * 100) / 100;
                        }
                        // Gesamtpreis < Summe Leistungen - Preis muss runtergerechnet werden
                        else if (Reservierung_Datenbank.dPreisNaechte < dSummeLeistungen)
                        {
                            // Mirror case: a total of 90 with entries summing 100 over 3 entries
                            // gives 3.33 to subtract per entry. Equal totals skip both branches
                            // and keep dAbschlag at 0.
                            dAbstand = dSummeLeistungen - Reservierung_Datenbank.dPreisNaechte;
                            dAbschlag = Math.Floor((dAbstand / iTage) * 100) / 100;
                        }

                        for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                        {
                            double dPreisTmp = Reservierung_Datenbank.L_P[i].dPreis;

                            // Adjusting only happens for a positive floored share. Equal totals,
                            // or a gap under one cent per entry, leave every price unchanged,
                            // including the last.
                            if (dAbschlag > 0)
                            {
                                // Running total of the shares applied so far, used for the
                                // remainder on the last entry.
                                dTmpAbateilung += dAbschlag;

                                if (bPlus)
                                {
                                    // Continuing the example, after three entries dTmpAbateilung
                                    // is 9.99, so the last entry gets 3.33 + 0.01 = 3.34 and the
                                    // rates add up to 100.
                                    dPreisTmp += dAbschlag;

                                    // Am letzten Tag muss eventuelle Ungenauigkeit ausgeglichen werden
                                    if (i == Reservierung_Datenbank.L_P.Count - 1)
                                        dPreisTmp += dAbstand - dTmpAbateilung;
                                }
                                else
                                {
                                    // Same remainder rule downward: the last entry also loses the
                                    // gap left after flooring, so the rates add up to the nights
                                    // total.
                                    dPreisTmp -= dAbschlag;

                                    // Am letzten Tag muss eventuelle Ungenauigkeit ausgeglichen werden
                                    if (i == Reservierung_Datenbank.L_P.Count - 1)
                                        dPreisTmp -= dAbstand - dTmpAbateilung;
                                }
                            }

                            // Each rate is in cents, like the room total. Rounding in
                            // Convert.ToInt32 absorbs small floating errors, e.g. 3.3399999
                            // becomes 334.
                            OTA_HotelResNotifRQ.ZimmerRate zimmerRate = new OTA_HotelResNotifRQ.ZimmerRate
                            {
                                sDatum = Reservierung_Datenbank.L_P[i].Datum.ToString("yyyy-MM-dd"),
                                Total = new OTA_HotelResNotifRQ.Total()
                                {
                                    sBetragBrutto = Convert.ToInt32(dPreisTmp * 100).ToString(),
                                    sDezimalstellen = "2",
                                },
                            };

                            // Same currency mapping as the room total; an unmapped value leaves
                            // this rate without a currency.
                            switch (Reservierung_Datenbank.enumWaehrung)
                            {
                                case EnumWaehrung.Euro:
                                    zimmerRate.Total.sWaehrung = "EUR";
                                    break;
                                case EnumWaehrung.Dollar:
                                    zimmerRate.Total.sWaehrung = "USD";
                                    break;
                                case EnumWaehrung.BritischePfund:
                                    zimmerRate.Total.sWaehrung = "GBP";
                                    break;
                                case EnumWaehrung.SchweizerFranken:
                                    zimmerRate.Total.sWaehrung = "CHF";
                                    break;
                            }

                            // Rates are added one per price entry, in date order.
                            zimmer.List_ZimmerRate.Add(zimmerRate);
                        }
                    }

                    // Verpflegung
                    if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sVMap) && !kategorie.bHotlineV4Aktiv)
                    {
                        // Requires a non-blank meal mapping code and a category whose
                        // bHotlineV4Aktiv is false. The meal plan is then looked up by VId in the
                        // category's list.
                        Verpflegungen verpflegungen = kategorie.L_V.FirstOrDefault(o => o.Id == Reservierung_Datenbank.VId);
                        // The service is added only when a match exists and its bAktiv is false.
                        if (verpflegungen != null && !verpflegungen.bAktiv)
                        {
                            // Quantity is fixed at 1. The price is dPreisVerpf in the current
                            // culture's default double format, not scaled to cents and with no
                            // declared decimal places.
                            reservierung.List_Service.Add(new OTA_HotelResNotifRQ.Service
                            {
                                iQuantity = 1,
                                sServiceInventoryCode = Reservierung_Datenbank.sVMap,
                                sServicePricingType = " per person per day",
                                Price = new OTA_HotelResNotifRQ.Price
                                {
                                    Total = new OTA_HotelResNotifRQ.Total
                                    {
                                        sBetragBrutto = Reservierung_Datenbank.dPreisVerpf.ToString(),
                                    },
                                },
                            });
                        }
                    }

                    // Gästeanzahl
                    if (Reservierung_Datenbank.iAnzErw > 0)
                    {
                        // Adults form a single entry with age code "10" and the adult count.
                        zimmer.List_AnzahlGaeste.Add(new OTA_HotelResNotifRQ.AnzahlGaeste
                        {
                            sAgeQualifyingCode = "10",
                            sAnzahlGaeste = Reservierung_Datenbank.iAnzErw.ToString()
                        });
                    }
                    // A child count of zero or less adds no child entries.
                    if (Reservierung_Datenbank.iAnzKind > 0)
                    {
                        for (int i = 1; i <= Reservierung_Datenbank.iAnzKind; i++)
                        {
                            // Each child entry carries age code "8" and the total number of
                            // children, not 1. E.g. two children aged 4 and 7 give two entries,
                            // both with count "2", with ages "4" and "7".
                            OTA_HotelResNotifRQ.AnzahlGaeste anzahlGaste = new OTA_HotelResNotifRQ.AnzahlGaeste
                            {
                                sAgeQualifyingCode = "8",
                                sAnzahlGaeste = Reservierung_Datenbank.iAnzKind.ToString()
                            };

                            // Only the first ten children get an age. A further child entry is
                            // still added, but with sAlter left unset.
                            switch (i)
                            {
                                case 1: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK1.ToString(); break;
                                case 2: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK2.ToString(); break;
                                case 3: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK3.ToString(); break;
                                case 4: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK4.ToString(); break;
                                case 5: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK5.ToString(); break;
                                case 6: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK6.ToString(); break;
                                case 7: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK7.ToString(); break;
                                case 8: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK8.ToString(); break;
                                case 9: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK9.ToString(); break;
                                case 10: anzahlGaste.sAlter = Reservierung_Datenbank.iAltK10.ToString(); break;
                            }

                            zimmer.List_AnzahlGaeste.Add(anzahlGaste);
                        }
                    }

                    // Sonderwünsche
                    if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sSonderwuensche))
                        reservierung.AllgemeineInformationen.List_Kommentar.Add(new OTA_HotelResNotifRQ.Kommentar() { sText = Reservierung_Datenbank.sSonderwuensche });

                    // Geschenke
                    if (Reservierung_Datenbank.L_Ges != null && Reservierung_Datenbank.L_Ges.Count > 0)
                    {
                        // Only active gifts become remarks, each prefixed in German and English.
                        for (int i = 0; i < Reservierung_Datenbank.L_Ges.Count; i++)
                        {
                            if (Reservierung_Datenbank.L_Ges[i].bAktiv)
                                reservierung.AllgemeineInformationen.List_Kommentar.Add(new OTA_HotelResNotifRQ.Kommentar() { sText = "Geschenk/Present: " + Reservierung_Datenbank.L_Ges[i].sBez });
                        }
                    }

                    // Wünsche
                    if (Reservierung_Datenbank.L_W != null && Reservierung_Datenbank.L_W.Count > 0)
                    {
                        // Only active wishes become remarks, prefixed the same way.
                        for (int i = 0; i < Reservierung_Datenbank.L_W.Count; i++)
                        {
                            if (Reservierung_Datenbank.L_W[i].bAktiv)
                                reservierung.AllgemeineInformationen.List_Kommentar.Add(new OTA_HotelResNotifRQ.Kommentar() { sText = "Wunsch/Wish: " + Reservierung_Datenbank.L_W[i].sBez });
                        }
                    }

                    // Extraleistungen
                    if (Reservierung_Datenbank.L_E != null)
                    {
                        // Every extra is sent, with no active filter. Its quantity is iAnzahl, and
                        // its unit price is formatted like the meal price, not in cents.
                        for (int i = 0; i < Reservierung_Datenbank.L_E.Count; i++)
                        {
                            OTA_HotelResNotifRQ.Service service = new OTA_HotelResNotifRQ.Service
                            {
                                iQuantity = Reservierung_Datenbank.L_E[i].iAnzahl,
                                sServiceInventoryCode = Reservierung_Datenbank.L_E[i].sMap,
                                Price = new OTA_HotelResNotifRQ.Price
                                {
                                    Total = new OTA_HotelResNotifRQ.Total
                                    {
                                        sBetragBrutto = Reservierung_Datenbank.L_E[i].dEinzelpreis.ToString(),
                                    },
                                },
                            };

                            // The pricing type is built by appending to the property's current
                            // value. An unmatched price kind leaves it as it was.
                            switch (Reservierung_Datenbank.L_E[i].enumPreisArt)
                            {
                                case ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                    service.sServicePricingType += " per person";
                                    break;
                                case ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                    service.sServicePricingType += " per unit";
                                    break;
                                case ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                    service.sServicePricingType += " per unit per day";
                                    break;
                                case ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                    service.sServicePricingType += " per person per day";
                                    break;
                            }

                            reservierung.List_Service.Add(service);
                        }
                    }

                    // Guests
                    if (Reservierung_Datenbank.L_G != null)
                    {
                        // Each guest becomes one profile inside the single guest container, with
                        // the same salutation rule as the booker.
                        for (int i = 0; i < Reservierung_Datenbank.L_G.Count; i++)
                        {
                            OTA_HotelResNotifRQ.ProfileInfoGast guest = new OTA_HotelResNotifRQ.ProfileInfoGast()
                            {
                                Profile = new OTA_HotelResNotifRQ.ProfileGast()
                                {
                                    Customer = new OTA_HotelResNotifRQ.CustomerGast()
                                    {
                                        PersonName = new OTA_HotelResNotifRQ.PersonNameGast()
                                        {
                                            sAnrede = "", // Wird nachfolgend festgelegt
                                            sVorname = Reservierung_Datenbank.L_G[i].sVorname,
                                            sNachname = Reservierung_Datenbank.L_G[i].sNachname,
                                        },
                                    },
                                }
                            };

                            if (Reservierung_Datenbank.L_G[i].enumAnrede == EnumAnrede.Frau)
                                guest.Profile.Customer.PersonName.sAnrede = "Mrs.";
                            else if (Reservierung_Datenbank.L_G[i].enumAnrede == EnumAnrede.Herr)
                                guest.Profile.Customer.PersonName.sAnrede = "Mr.";

                            guestsRes.List_ProfileInfo.Add(guest);
                        }
                    }

                    // Assembly: one room with one room type, one guest container, the booker
                    // profile and the reservation ID form a single reservation under the root.
                    zimmer.List_ZimmerTyp.Add(kategorieTyp);
                    reservierung.List_Zimmer.Add(zimmer);
                    reservierung.List_ResGuest.Add(guestsRes);
                    reservierung.AllgemeineInformationen.List_ProfileInfo.Add(customerRes);
                    reservierung.AllgemeineInformationen.List_HotelReservationID.Add(hotelReservationRes);
                    resOTA_HotelResNotifRQ.List_Reservierung.Add(reservierung);

                    XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
                    xmlSerializerNamespaces.Add(string.Empty, string.Empty);
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelResNotifRQ.Reservierungen));

                    // The serialized text without its first 39 characters is the single list
                    // entry. A shorter string makes Substring throw, which leads to the catch with
                    // an empty list.
                    listStrXml.Add(functions.Get_ResponseXml(serializer, resOTA_HotelResNotifRQ).Substring(39));

                    #endregion
                }

                // A null reservation reaches this point with the empty list.
                return listStrXml;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The list is still empty here, because its only Add is the last step of the try,
                // so Send_Buchung sends nothing.
                return listStrXml;
            }
        }
    }
}
