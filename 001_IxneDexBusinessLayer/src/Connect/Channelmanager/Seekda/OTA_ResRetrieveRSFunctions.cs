/*
 * Reads a channel-manager reservation response and stores, changes or cancels the matching
 * bookings, depending on the status the caller passes in. Save_Reservierungen strips the namespace
 * prefixes and deserializes the XML into BuchungenRS. For each hotel reservation it builds one IBE
 * object in a fixed order: global info (comments, IDs, currency), then one bookable room per room
 * stay with its mapped category, rate plan, daily prices, guest counts and card guarantee, then
 * the guests, then mapped extra services split across the rooms. The status then picks the action:
 * RESERVED inserts only unknown external numbers, MODIFY retires every stored booking with that
 * number and inserts the new one under the old number and code, and CANCELLED deletes each match.
 * One try block covers the whole run, so an exception ends every later reservation of the call,
 * and the error is logged and mailed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using static IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_ResRetrieveRS;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.Database;
using ExtraleistungDaten = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Seekda
{
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    /// <summary>
    /// Keeps no fields. Every call to Save_Reservierungen creates its own helper objects, so one
    /// instance can serve several calls one after another.
    /// </summary>
    public class OTA_ResRetrieveRSFunctions
    {
        /// <summary>
        /// Does nothing. All setup, including the surcharge list, happens inside
        /// Save_Reservierungen on each call.
        /// </summary>
        public OTA_ResRetrieveRSFunctions()
        {
        }

        /// <summary>
        /// sHotelId scopes every mapping lookup and database query. Only Seekda_Temp.Id is used, as
        /// the key for code mappings. sReservierungsstatus is trimmed and upper-cased and then
        /// compared with RESERVED, MODIFY and CANCELLED. Any other value still builds the full IBE
        /// object but stores nothing. The method returns nothing. Failures surface only through the
        /// protocol and email calls in the catch block.
        /// </summary>
        public void Save_Reservierungen(string sHotelId, string sXml, global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Seekda Seekda_Temp, string sReservierungsstatus)
        {
            // Created outside the try block because the catch block needs it to write the error
            // protocol and send the error email.
            Functions Functions_Temp = new Functions();
            // Used only for the raw SQL update of special requests in the MODIFY pre-step.
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Null, empty or whitespace-only input returns at once, without logging and
                // without touching the database.
                if (!string.IsNullOrWhiteSpace(sXml))
                {
                    StornierungFunctions StornierungFunctions_Temp = new StornierungFunctions();
                    ZusammenfassungFunctions ZusammenfassungFunctions_Temp = new ZusammenfassungFunctions();
                    HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                    // Loaded once per call and shared by all reservations in the message. It is
                    // read only by the last meal fallback, when a rate plan code has neither an
                    // ARRANGEMENT_ID nor a RATE_KATEGORIE_ID mapping.
                    List<HpVpZuschlagDaten> List_HpVp = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                    // Removes the prefixes so the serializer sees unprefixed element names:
                    // "<ota:RoomStay>" becomes "<RoomStay>". The replace is plain text, so the
                    // same sequence inside attribute values or comment text is removed too. The
                    // stripped text is what later ends up in IBE_Temp.sXml.
                    sXml = sXml.Replace("ota:", "");
                    sXml = sXml.Replace("seekda:", "");
                    XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(BuchungenRS));
                    // Tells the XmlReader to skip any DTD and not to resolve external resources
                    // while the XML is read.
                    XmlReaderSettings xmlReaderSettings_Temp = new XmlReaderSettings
                    {
                        DtdProcessing = DtdProcessing.Ignore,
                        XmlResolver = null
                    };
                    // XmlSerializer.Deserialize throws InvalidOperationException on malformed XML
                    // or an unexpected root element. That lands in the catch block, so nothing is
                    // stored for the whole message.
                    BuchungenRS BuchungenRS_Temp = (BuchungenRS)xmlSerializer_Temp.Deserialize(XmlReader.Create(new StringReader(sXml), xmlReaderSettings_Temp));
                    if (BuchungenRS_Temp != null)
                    {
                        if (BuchungenRS_Temp.List_HotelReservation != null)
                        {
                            // Each reservation gets a fresh IBE object and fresh local counters.
                            // Bookings stored for earlier reservations stay stored if a later one
                            // throws.
                            for (int j = 0; j < BuchungenRS_Temp.List_HotelReservation.Count; j++)
                            {
                                // Salutation and country start at "none" and Germany for both the
                                // booker and the invoice address, until guest data overwrites
                                // them. sQuelle stays "Seekda" unless a reservation ID carries a
                                // source.
                                IBE.V5.IBE IBE_Temp = new IBE.V5.IBE
                                {
                                    sHotelId = sHotelId,
                                    sQuelle = "Seekda",
                                    enumBestellerAnrede = EnumAnrede.KeineAngabe,
                                    enumRechnungAnrede = EnumAnrede.KeineAngabe,
                                    enumBestellerLand = EnumLand.Deutschland,
                                    enumRechnungLand = EnumLand.Deutschland,
                                    List_BuchbareZimmer = new List<BuchbareZimmer>(),
                                };
                                // Stays empty when no currency code is sent, which the currency
                                // switch further below turns into Euro.
                                string sWaehrungsString = "";
                                // The external reservation number. It is the key for every
                                // existence check, lookup and update further below. It stays empty
                                // when no ID carries a value.
                                string sXmlReservierungsnr = "";
                                // Sums every guest count, adults and children, across all room
                                // stays of this reservation. The per-person split of extra
                                // services uses this reservation-wide total as its divisor.
                                int iGesamtAnzahlPersonen = 0;

                                if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo != null)
                                {
                                    if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_Comments != null)
                                    {
                                        // Comments are joined in message order. A comment element
                                        // without text is skipped.
                                        for (int l = 0; l < BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_Comments.Count; l++)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_Comments[l].Text != null)
                                            {
                                                if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_Comments[l].Text.sText != null)
                                                {
                                                    // Each text gets ", " appended, so the result always
                                                    // ends with a trailing separator. For example, "Late
                                                    // arrival" and "Quiet room" give "Late arrival,
                                                    // Quiet room, ". Concatenating with a null starting
                                                    // value in C# treats the null as empty, so no
                                                    // leading separator appears.
                                                    IBE_Temp.sSonderwuensche = IBE_Temp.sSonderwuensche + BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_Comments[l].Text.sText + ", ";
                                                }
                                            }
                                        }
                                    }

                                    if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs != null)
                                    {
                                        // With several ID entries, each field keeps the last
                                        // non-null value it sees. Number, PIN and source may
                                        // therefore come from different entries.
                                        for (int k = 0; k < BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs.Count; k++)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs[k].sResID_Value != null)
                                            {
                                                IBE_Temp.sFremdsystemReservierungNr = BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs[k].sResID_Value;
                                                sXmlReservierungsnr = IBE_Temp.sFremdsystemReservierungNr;
                                            }
                                            if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs[k].sResID_PIN != null)
                                            {
                                                IBE_Temp.sFremdsystemReservierungId = BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs[k].sResID_PIN;
                                            }
                                            if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs[k].sResID_Source != null)
                                            {
                                                // Adds the sending channel to the source label, for
                                                // example "Seekda - " followed by the source value.
                                                // With several sources, the last one wins.
                                                IBE_Temp.sQuelle = "Seekda - " + BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.List_HotelReservationIDs[k].sResID_Source;
                                            }
                                        }
                                    }

                                    if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.Total != null)
                                    {
                                        if (BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.Total.sCurrencyCode != null)
                                        {
                                            // Only the currency code is taken from the total. The
                                            // amount itself is ignored, because all totals are
                                            // rebuilt from the daily rates below.
                                            sWaehrungsString = BuchungenRS_Temp.List_HotelReservation[j].ResGlobalInfo.Total.sCurrencyCode;
                                        }
                                    }
                                }

                                // For a modification that matches an existing booking, the
                                // special requests are written back first. Rooms, guests and
                                // prices are then applied by the MODIFY branch further below,
                                // which replaces the earlier booking.
                                if (sReservierungsstatus.Trim().ToUpper() == "MODIFY")
                                {
                                    bool bReservierungModiefiziert = false;

                                    // A non-empty Id means a booking with this hotel and external
                                    // number is already stored. Only then are its special requests
                                    // overwritten with the comments of this message.
                                    if (Functions_Temp.Get_ReservierungAltV5(sXmlReservierungsnr, sHotelId, "", "", false, "", true).Id != Guid.Empty)
                                    {
                                        bReservierungModiefiziert = true;
                                        // The WHERE clause matches every row of this hotel with
                                        // the external number, so all of them receive the new
                                        // text. Each value goes through Get_SqlWert, which doubles
                                        // single quotes before they are spliced into the
                                        // statement.
                                        SqlFunctions_Temp.Save_DataToDatabase("update RESERVIERUNG set SONDERWUENSCHE='" + Get_SqlWert(IBE_Temp.sSonderwuensche) + "' where HOTEL_ID='" + Get_SqlWert(sHotelId) + "' and FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Get_SqlWert(sXmlReservierungsnr) + "'", false);
                                    }
                                    if (bReservierungModiefiziert)
                                    {
                                        IBE_Temp.sFremdsystemReservierungNr = sXmlReservierungsnr;
                                    }
                                }

                                if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays != null)
                                {
                                    // Each room stay becomes one bookable room holding exactly one
                                    // Zimmer, one RatenArrangement and one Raten. The room list
                                    // therefore has one entry per room stay, in message order.
                                    for (int k = 0; k < BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays.Count; k++)
                                    {
                                        BuchbareZimmer BuchbareZimmer_Temp = new BuchbareZimmer
                                        {
                                            bAktiv = true,
                                            List_Zimmer = new List<Zimmer>(),
                                            List_Extraleistungen = new List<Extraleistung>(),
                                            List_Gaeste = new List<Gast>()
                                        };
                                        Zimmer Zimmer_Temp = new Zimmer
                                        {
                                            bAktiv = true,
                                            List_RatenArrangement = new List<RatenArrangement>()
                                        };
                                        RatenArrangement RatenArrangement_Temp = new RatenArrangement
                                        {
                                            bAktiv = true,
                                            List_Raten = new List<Raten>()
                                        };
                                        Raten Raten_Temp = new Raten
                                        {
                                            bAktiv = true,
                                            List_Preise = new List<Preis>()
                                        };

                                        // Every room of the reservation gets the same booking
                                        // date.
                                        if (BuchungenRS_Temp.List_HotelReservation[j].sReservedDateTime != null)
                                        {
                                            // Convert.ToDateTime parses with the current thread
                                            // culture, so the format the server accepts depends on
                                            // its culture settings.
                                            BuchbareZimmer_Temp.DateTime_Buchungsdatum = Convert.ToDateTime(BuchungenRS_Temp.List_HotelReservation[j].sReservedDateTime);
                                        }

                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates != null)
                                        {
                                            // All room rates of a stay feed into the same single
                                            // chain. A later rate's room type or rate plan mapping
                                            // overwrites the one set by an earlier rate, while the
                                            // daily prices of all rates accumulate.
                                            for (int l = 0; l < BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates.Count; l++)
                                            {
                                                if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].sRoomTypeCode != null)
                                                {
                                                    string sRoomTypeCode = BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].sRoomTypeCode;
                                                    // Maps the channel's room type code to the hotel's
                                                    // own category for this connection. The result is
                                                    // assigned without a check, so whatever the lookup
                                                    // returns for an unmapped code becomes the room id.
                                                    Zimmer_Temp.Id = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, sRoomTypeCode, "SEEKDA", "KATEGORIE_ID", Seekda_Temp.Id.ToString(), "");
                                                }
                                                if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].sRatePlanCode != null)
                                                {
                                                    string sRatePlanCode = BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].sRatePlanCode;
                                                    // The rate plan code is tried in three steps. First
                                                    // as a package mapping, which sets ArrangementId.
                                                    // Then as a rate category mapping, whose result goes
                                                    // into VerpflegungId. Last comes the no-meal
                                                    // surcharge search below.
                                                    Guid ArrangementId = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, sRatePlanCode, "SEEKDA", "ARRANGEMENT_ID", Seekda_Temp.Id.ToString(), "");
                                                    if (ArrangementId != Guid.Empty)
                                                    {
                                                        RatenArrangement_Temp.ArrangementId = ArrangementId;
                                                    }
                                                    else
                                                    {
                                                        ArrangementId = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, sRatePlanCode, "SEEKDA", "RATE_KATEGORIE_ID", Seekda_Temp.Id.ToString(), "");
                                                        if (ArrangementId != Guid.Empty)
                                                        {
                                                            RatenArrangement_Temp.VerpflegungId = ArrangementId;
                                                        }
                                                        else
                                                        {
                                                            // Picks the first no-meal surcharge that has a year
                                                            // entry for the arrival year and an active day entry
                                                            // on the arrival date of this room stay. If none
                                                            // matches, VerpflegungId stays unset.
                                                            DateTime dAnreise = (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan != null && BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan.DateTime_Start != null)
                                                                ? (DateTime)BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan.DateTime_Start : IBE_Temp.Anreise;
                                                            // Candidates keep the order Get_HpVpZuschlaege
                                                            // returned. If the room stay has no start date, the
                                                            // date falls back to IBE_Temp.Anreise, which holds
                                                            // an earlier room stay's start or the object's
                                                            // initial value.
                                                            HpVpZuschlagDaten HpVpZuschlag_Temp = List_HpVp.Where(o => o.enumZuschlagTyp == EnumZuschlagTyp.KeineVerpflegung).ToList()
                                                                .Where(x => (x.L_Z != null) && x.L_Z.Any(y => (y.iJahr == dAnreise.Year) && (y.L_A != null) &&
                                                                    y.L_A.Any(z => (z.Datum.Date == dAnreise.Date) && (z.bAktiv)))).FirstOrDefault();
                                                            if (HpVpZuschlag_Temp != null)
                                                            {
                                                                RatenArrangement_Temp.VerpflegungId = HpVpZuschlag_Temp.Id;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates != null)
                                                {
                                                    // Each rate stands for an inclusive date range and
                                                    // creates one price per day with the same after-tax
                                                    // amount. For example, a range from day 1 to day 3
                                                    // at 80 gives three Preis entries and adds 240 to
                                                    // each of the three totals.
                                                    for (int m = 0; m < BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates.Count; m++)
                                                    {
                                                        DateTime dEffectiveDate = DateTime.MinValue;
                                                        // The MinValue defaults decide what happens when
                                                        // dates are missing. If only the expire date is
                                                        // absent, the start date is later than MinValue, the
                                                        // day loop never runs, and the rate adds nothing.
                                                        DateTime dExpireDate = DateTime.MinValue;
                                                        double dPrice = 0;
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates[m].DateTime_EffectiveDate != null)
                                                        {
                                                            dEffectiveDate = (DateTime)BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates[m].DateTime_EffectiveDate;
                                                        }
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates[m].DateTime_ExpireDate != null)
                                                        {
                                                            dExpireDate = (DateTime)BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates[m].DateTime_ExpireDate;
                                                        }
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates[m].Base != null)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates[m].Base.sAmountAfterTax != null)
                                                            {
                                                                // Parsed with the invariant culture, so "120.50"
                                                                // reads as 120.5 whatever the server culture is. A
                                                                // missing amount leaves 0, and zero-price day
                                                                // entries are still created.
                                                                dPrice = Convert.ToDouble(BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_RoomRates[l].List_Rates[m].Base.sAmountAfterTax, CultureInfo.InvariantCulture);
                                                            }
                                                        }
                                                        for (DateTime dt = dEffectiveDate.Date; dt <= dExpireDate.Date; dt = dt.AddDays(1))
                                                        {
                                                            Preis Preis_Temp = new Preis
                                                            {
                                                                Datum = dt,
                                                                dPreisNormal = dPrice
                                                            };
                                                            // The same daily price is added at three levels: the
                                                            // rate, the room and the whole booking.
                                                            // IBE_Temp.dGesamtpreis therefore ends as the sum
                                                            // over all rooms and days.
                                                            Raten_Temp.dGesamtpreis += Preis_Temp.dPreisNormal;
                                                            BuchbareZimmer_Temp.dGesamtpreis += Preis_Temp.dPreisNormal;
                                                            IBE_Temp.dGesamtpreis += Preis_Temp.dPreisNormal;
                                                            // Prices are added in date order per rate, but rates
                                                            // follow message order, so the list is not sorted
                                                            // across rates.
                                                            Raten_Temp.List_Preise.Add(Preis_Temp);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Guest counts fill the adult and child fields that later
                                        // decide how many guests each room takes and how
                                        // per-person service prices are split.
                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts != null)
                                        {
                                            for (int l = 0; l < BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts.Count; l++)
                                            {
                                                if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sAgeQualifyingCode != null)
                                                {
                                                    // Age code "10" counts as adults. Every other code
                                                    // is treated as a child whose age is the code minus
                                                    // 100, so "108" means age 8.
                                                    if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sAgeQualifyingCode == "10")
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sCount != null)
                                                        {
                                                            BuchbareZimmer_Temp.iAnzahlErwachsene += Convert.ToInt32(BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sCount);
                                                            // Adds the same count to the room's adults and to
                                                            // the reservation-wide total.
                                                            iGesamtAnzahlPersonen += Convert.ToInt32(BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sCount);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The -1 markers show whether code and count were
                                                        // actually read. A child entry updates the room only
                                                        // when both are present.
                                                        int iAkterKind = -1;
                                                        int iKind = -1;

                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sAgeQualifyingCode != null)
                                                        {
                                                            // A non-numeric code makes Convert.ToInt32 throw
                                                            // FormatException, which aborts the whole call. A
                                                            // code below 100 gives a negative age, for example
                                                            // "8" gives -92. The room's children are then
                                                            // skipped, but the count has still gone into the
                                                            // reservation total.
                                                            iAkterKind = Convert.ToInt32(BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sAgeQualifyingCode);
                                                            iAkterKind = iAkterKind - 100;
                                                        }
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sCount != null)
                                                        {
                                                            iKind = Convert.ToInt32(BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sCount);
                                                            iGesamtAnzahlPersonen += Convert.ToInt32(BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].List_GuestCounts[l].sCount);
                                                        }
                                                        if (iAkterKind > -1 && iKind != -1)
                                                        {
                                                            // Age slots continue after the children already
                                                            // counted in this room. For example, with 1 child
                                                            // recorded and a new entry of 2 children aged 5, i
                                                            // runs 2 to 3, so iAlterKind2 and iAlterKind3 become
                                                            // 5. Children past the tenth get no age slot but are
                                                            // still counted.
                                                            for (int i = BuchbareZimmer_Temp.iAnzahlKinder + 1; i <= (BuchbareZimmer_Temp.iAnzahlKinder + iKind); i++)
                                                            {
                                                                switch (i)
                                                                {
                                                                    case 1:
                                                                        BuchbareZimmer_Temp.iAlterKind1 = iAkterKind;
                                                                        break;
                                                                    case 2:
                                                                        BuchbareZimmer_Temp.iAlterKind2 = iAkterKind;
                                                                        break;
                                                                    case 3:
                                                                        BuchbareZimmer_Temp.iAlterKind3 = iAkterKind;
                                                                        break;
                                                                    case 4:
                                                                        BuchbareZimmer_Temp.iAlterKind4 = iAkterKind;
                                                                        break;
                                                                    case 5:
                                                                        BuchbareZimmer_Temp.iAlterKind5 = iAkterKind;
                                                                        break;
                                                                    case 6:
                                                                        BuchbareZimmer_Temp.iAlterKind6 = iAkterKind;
                                                                        break;
                                                                    case 7:
                                                                        BuchbareZimmer_Temp.iAlterKind7 = iAkterKind;
                                                                        break;
                                                                    case 8:
                                                                        BuchbareZimmer_Temp.iAlterKind8 = iAkterKind;
                                                                        break;
                                                                    case 9:
                                                                        BuchbareZimmer_Temp.iAlterKind9 = iAkterKind;
                                                                        break;
                                                                    case 10:
                                                                        BuchbareZimmer_Temp.iAlterKind10 = iAkterKind;
                                                                        break;
                                                                }
                                                            }

                                                            // Raised only after the loop, because the loop
                                                            // bounds read the old count.
                                                            BuchbareZimmer_Temp.iAnzahlKinder = BuchbareZimmer_Temp.iAnzahlKinder + iKind;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Arrival and departure are read after prices and guest
                                        // counts, so the surcharge search above cannot rely on
                                        // them for the current stay.
                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan != null)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan.DateTime_Start != null)
                                            {
                                                // Arrival and departure are booking-wide, so with
                                                // several room stays the last one read sets them.
                                                // They are set after the rate loop of the same room
                                                // stay, so the surcharge fallback above reads the
                                                // start date of its room stay directly.
                                                IBE_Temp.Anreise = (DateTime)BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan.DateTime_Start;
                                            }
                                            // Departure follows the same rule as arrival: the last
                                            // room stay that carries an end date sets it for the
                                            // whole booking.
                                            if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan.DateTime_End != null)
                                            {
                                                IBE_Temp.Abreise = (DateTime)BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].TimeSpan.DateTime_End;
                                            }
                                        }

                                        // Card data is booking-wide. With several guarantees or
                                        // room stays, each field keeps the last non-null value
                                        // seen.
                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee != null)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted != null)
                                            {
                                                for (int l = 0; l < BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted.Count; l++)
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].sGuaranteeId != null)
                                                    {
                                                        // The guarantee ID goes into the card token field
                                                        // and the series code into the CVV token field, as
                                                        // the channel delivers them.
                                                        IBE_Temp.sTokenKK = BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].sGuaranteeId;
                                                    }
                                                    if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].sGuaranteeSeriesCodeId != null)
                                                    {
                                                        IBE_Temp.sTokenKKCvv = BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].sGuaranteeSeriesCodeId;
                                                    }
                                                    if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].PaymentCard != null)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].PaymentCard.sCardHolderName != null)
                                                        {
                                                            IBE_Temp.sKKInhaber = BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].PaymentCard.sCardHolderName;
                                                        }
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].PaymentCard.sExpireDate != null)
                                                        {
                                                            IBE_Temp.sKKGueltigBis = BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].PaymentCard.sExpireDate;
                                                        }
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].PaymentCard.sCardCode != null)
                                                        {
                                                            string sKKTyp = BuchungenRS_Temp.List_HotelReservation[j].RoomStays.List_RoomStays[k].Guarantee.List_GuaranteesAccepted[l].PaymentCard.sCardCode;
                                                            // Two-letter card codes are compared trimmed and
                                                            // case-insensitively and turned into display names.
                                                            // Any other code is stored exactly as received,
                                                            // without trimming.
                                                            switch (sKKTyp.Trim().ToUpper())
                                                            {
                                                                case "VI":
                                                                    IBE_Temp.sKKTyp = "Visa";
                                                                    break;
                                                                case "MC":
                                                                    IBE_Temp.sKKTyp = "Mastercard";
                                                                    break;
                                                                case "JC":
                                                                    IBE_Temp.sKKTyp = "JCB";
                                                                    break;
                                                                case "DC":
                                                                    IBE_Temp.sKKTyp = "Diners";
                                                                    break;
                                                                case "AX":
                                                                    IBE_Temp.sKKTyp = "Amex";
                                                                    break;
                                                                case "DS":
                                                                    IBE_Temp.sKKTyp = "Discover";
                                                                    break;
                                                                default:
                                                                    IBE_Temp.sKKTyp = sKKTyp;
                                                                    break;
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // The chain is built bottom-up only after everything for
                                        // this stay has been read. A room is added even when it
                                        // has no mapped category or no rates.
                                        RatenArrangement_Temp.List_Raten.Add(Raten_Temp);
                                        Zimmer_Temp.List_RatenArrangement.Add(RatenArrangement_Temp);
                                        BuchbareZimmer_Temp.List_Zimmer.Add(Zimmer_Temp);
                                        IBE_Temp.List_BuchbareZimmer.Add(BuchbareZimmer_Temp);
                                    }
                                }

                                // Guests are handled after all rooms exist, because they are
                                // spread over the rooms' capacities. Without ResGuests the rooms
                                // get no guests, and the booker fields keep their defaults.
                                if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests != null)
                                {
                                    // Set when a non-primary guest has type BOOKER. Without such a
                                    // guest, the primary booker is added to the guest list later
                                    // with number 0.
                                    bool bBooker = false;

                                    // Collects the guests who may occupy rooms, each tagged with
                                    // its position in the message.
                                    List<Gast> List_Guests = new List<Gast>();
                                    for (int k = 0; k < BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests.Count; k++)
                                    {
                                        // Reset for every guest so that no value carries over from
                                        // the previous one. Within one guest, a later profile
                                        // overwrites each field it carries.
                                        string sGastVorname = "";
                                        string sGastNachname = "";
                                        string sGastFirma = "";
                                        string sGastStrasse = "";
                                        string sGastOrt = "";
                                        string sGastPlz = "";
                                        string sGastLand = "";
                                        string sGastTelefon = "";
                                        string sGastEmail = "";
                                        EnumAnrede enumAnrede = EnumAnrede.KeineAngabe;

                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles != null)
                                        {
                                            for (int l = 0; l < BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles.Count; l++)
                                            {
                                                if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile != null)
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer != null)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.PersonName != null)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.PersonName.sGivenName != null)
                                                            {
                                                                sGastVorname = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.PersonName.sGivenName;
                                                            }
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.PersonName.sSurname != null)
                                                            {
                                                                sGastNachname = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.PersonName.sSurname;
                                                            }
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.sGender != null)
                                                        {
                                                            string sGender = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.sGender;
                                                            // Compared trimmed and case-insensitively. Any value
                                                            // other than MALE or FEMALE leaves the salutation at
                                                            // "none".
                                                            if (sGender.Trim().ToUpper() == "MALE")
                                                            {
                                                                enumAnrede = EnumAnrede.Herr;
                                                            }
                                                            else if (sGender.Trim().ToUpper() == "FEMALE")
                                                            {
                                                                enumAnrede = EnumAnrede.Frau;
                                                            }
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Telephone != null)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Telephone.sCountryAccessCode != null)
                                                            {
                                                                // The country code gets a "+" prefix and the number
                                                                // is appended, so "12" and "345" become "+12345". A
                                                                // number without a country code is stored without
                                                                // "+".
                                                                sGastTelefon = "+" + BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Telephone.sCountryAccessCode;
                                                            }
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Telephone.sPhoneNumber != null)
                                                            {
                                                                sGastTelefon = sGastTelefon + BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Telephone.sPhoneNumber;
                                                            }
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Email != null)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Email.sText != null)
                                                            {
                                                                sGastEmail = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Email.sText;
                                                            }
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address != null)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.sAddressLine != null)
                                                            {
                                                                sGastStrasse = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.sAddressLine;
                                                            }
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.sCityName != null)
                                                            {
                                                                sGastOrt = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.sCityName;
                                                            }
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.sPostalCode != null)
                                                            {
                                                                sGastPlz = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.sPostalCode;
                                                            }
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.CountryName != null)
                                                            {
                                                                if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.CountryName.sCode != null)
                                                                {
                                                                    // Only the country code is kept. It is turned into
                                                                    // the country enum only for the primary guest,
                                                                    // through Get_Land.
                                                                    sGastLand = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.Customer.Address.CountryName.sCode;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.CompanyInfo != null)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.CompanyInfo.CompanyName != null)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.CompanyInfo.CompanyName.sText != null)
                                                            {
                                                                sGastFirma = BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].List_Profiles[l].Profile.CompanyInfo.CompanyName.sText;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The primary guest fills the booker fields and is not
                                        // added to the guest list here. It reaches a room only
                                        // through the fallback after the loop.
                                        if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].bPrimaryIndicator == true)
                                        {
                                            IBE_Temp.sBestellerEmail = sGastEmail;
                                            IBE_Temp.sBestellerFirma = sGastFirma;
                                            IBE_Temp.sBestellerNachname = sGastNachname;
                                            IBE_Temp.sBestellerOrt = sGastOrt;
                                            IBE_Temp.sBestellerPlz = sGastPlz;
                                            IBE_Temp.sBestellerStrasse = sGastStrasse;
                                            IBE_Temp.sBestellerTelefon = sGastTelefon;
                                            IBE_Temp.sBestellerVorname = sGastVorname;
                                            // Get_Land turns the profile's country code into the
                                            // country enum and replaces the Germany default.
                                            IBE_Temp.enumBestellerLand = Functions_Temp.Get_Land(sGastLand);
                                            IBE_Temp.enumBestellerAnrede = enumAnrede;
                                        }
                                        else
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].sPersonType != null)
                                            {
                                                // A COMPANY guest fills only the invoice address and
                                                // never occupies a room. Its phone and email are not
                                                // stored.
                                                if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].sPersonType.Trim().ToUpper() == "COMPANY")
                                                {
                                                    IBE_Temp.sRechnungFirma = sGastFirma;
                                                    IBE_Temp.sRechnungNachname = sGastNachname;
                                                    IBE_Temp.sRechnungOrt = sGastOrt;
                                                    IBE_Temp.sRechnungPlz = sGastPlz;
                                                    IBE_Temp.sRechnungStrasse = sGastStrasse;
                                                    IBE_Temp.sRechnungVorname = sGastVorname;
                                                    IBE_Temp.enumRechnungAnrede = enumAnrede;
                                                }
                                                else if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].sPersonType.Trim().ToUpper() == "BOOKER")
                                                {
                                                    bBooker = true;
                                                    // iNummer = k keeps the guest's position in the
                                                    // message, so the sort below restores message order.
                                                    List_Guests.Add(new Gast
                                                    {
                                                        iNummer = k,
                                                        sVorname = sGastVorname,
                                                        sNachname = sGastNachname,
                                                        sEmail = sGastEmail,
                                                        enumAnrede = enumAnrede
                                                    });
                                                }
                                                else if (BuchungenRS_Temp.List_HotelReservation[j].List_ResGuests[k].sPersonType.Trim().ToUpper() == "TRAVELER")
                                                {
                                                    // Travellers and unlabelled guests are added the
                                                    // same way as a BOOKER guest, but without setting
                                                    // bBooker. A person type other than COMPANY, BOOKER
                                                    // or TRAVELER drops the guest entirely.
                                                    List_Guests.Add(new Gast
                                                    {
                                                        iNummer = k,
                                                        sVorname = sGastVorname,
                                                        sNachname = sGastNachname,
                                                        sEmail = sGastEmail,
                                                        enumAnrede = enumAnrede
                                                    });
                                                }
                                            }
                                            else
                                            {
                                                List_Guests.Add(new Gast
                                                {
                                                    iNummer = k,
                                                    sVorname = sGastVorname,
                                                    sNachname = sGastNachname,
                                                    sEmail = sGastEmail,
                                                    enumAnrede = enumAnrede
                                                });
                                            }
                                        }
                                    }

                                    if (!bBooker)
                                    {
                                        // Number 0 puts the booker at the front of the sorted
                                        // list. If a non-primary guest also sits at index 0,
                                        // OrderBy is stable, so that guest stays first because it
                                        // was added earlier.
                                        List_Guests.Add(new Gast
                                        {
                                            iNummer = 0,
                                            sVorname = IBE_Temp.sBestellerVorname,
                                            sNachname = IBE_Temp.sBestellerNachname,
                                            sEmail = IBE_Temp.sBestellerEmail,
                                            enumAnrede = IBE_Temp.enumBestellerAnrede
                                        });
                                    }

                                    // Sorted by message position, so rooms are filled in the order
                                    // the guests were sent.
                                    List_Guests = List_Guests.OrderBy(x => x.iNummer).ToList();
                                    // Guests are handed out in sequence: each room takes up to
                                    // adults plus children from the front of the list, numbered
                                    // from 1 per room. For example, rooms of 2+0 and 1+1 with
                                    // guests A, B, C give A and B to the first room, C to the
                                    // second, and one empty place. Guests left over after all
                                    // places are filled are dropped.
                                    for (int k = 0; k < IBE_Temp.List_BuchbareZimmer.Count; k++)
                                    {
                                        for (int l = 1; l <= (IBE_Temp.List_BuchbareZimmer[k].iAnzahlErwachsene + IBE_Temp.List_BuchbareZimmer[k].iAnzahlKinder); l++)
                                        {
                                            if (List_Guests.Count > 0)
                                            {
                                                IBE_Temp.List_BuchbareZimmer[k].List_Gaeste.Add(new Gast
                                                {
                                                    enumAnrede = List_Guests[0].enumAnrede,
                                                    sEmail = List_Guests[0].sEmail,
                                                    sNachname = List_Guests[0].sNachname,
                                                    sVorname = List_Guests[0].sVorname,
                                                    iNummer = IBE_Temp.List_BuchbareZimmer[k].List_Gaeste.Count + 1
                                                });
                                                List_Guests.RemoveAt(0);
                                            }
                                        }
                                    }
                                }

                                // Extra services are read only after all rooms and guest counts
                                // are known, because their prices are split by room count or by
                                // total persons.
                                if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions != null)
                                {
                                    if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services != null)
                                    {
                                        for (int l = 0; l < BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services.Count; l++)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].sServiceCode != null)
                                            {
                                                string sServiceCode = BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].sServiceCode;
                                                // Only service codes with an EXTRALEISTUNG_ID
                                                // mapping for this connection are imported. All
                                                // other codes are skipped silently.
                                                Guid ExtraleistungId = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, sServiceCode, "SEEKDA", "EXTRALEISTUNG_ID", Seekda_Temp.Id.ToString(), "");
                                                if (ExtraleistungId != Guid.Empty)
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates != null)
                                                    {
                                                        // Quantity and price must both end non-zero, or the
                                                        // service is skipped.
                                                        int iMenge = 0;
                                                        string sPricebase = "";
                                                        double dPreis = 0;

                                                        if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.sNumberOfUnits != null)
                                                        {
                                                            iMenge = Convert.ToInt32(BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.sNumberOfUnits);
                                                        }
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.sPriceBase != null)
                                                        {
                                                            sPricebase = BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.sPriceBase;
                                                        }
                                                        if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.List_ServiceRate != null)
                                                        {
                                                            // dPreis ends as the last non-null amount over all
                                                            // service rates and per-guest amounts. The amounts
                                                            // are not summed.
                                                            for (int m = 0; m < BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.List_ServiceRate.Count; m++)
                                                            {
                                                                if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.List_ServiceRate[m].List_BaseByGuestAmts != null)
                                                                {
                                                                    for (int n = 0; n < BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.List_ServiceRate[m].List_BaseByGuestAmts.Count; n++)
                                                                    {
                                                                        if (BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.List_ServiceRate[m].List_BaseByGuestAmts[n].sAmountAfterTax != null)
                                                                        {
                                                                            dPreis = Convert.ToDouble(BuchungenRS_Temp.List_HotelReservation[j].TPA_Extensions.List_Services[l].ServiceRates.List_ServiceRate[m].List_BaseByGuestAmts[n].sAmountAfterTax, CultureInfo.InvariantCulture);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        if ((iMenge != 0) && (dPreis != 0))
                                                        {
                                                            // dPreisAlt becomes the per-unit share, and
                                                            // dPreisGesamt collects the rounded shares of every
                                                            // room except the last, which receives the
                                                            // remainder.
                                                            double dPreisAlt = dPreis;
                                                            double dPreisGesamt = 0;
                                                            ExtraleistungDaten.EnumPreisgestaltung enumPreisgestaltung_Temp;

                                                            // Per-person bases divide by the reservation's total
                                                            // persons, and per-room bases divide by the room
                                                            // count. For example, PERSON at 90 with 3 persons
                                                            // gives 30 each. An unrecognised base is priced per
                                                            // room but keeps the full amount as its share.
                                                            switch (sPricebase.Trim().ToUpper())
                                                            {
                                                                case "PERSON":
                                                                    enumPreisgestaltung_Temp = ExtraleistungDaten.EnumPreisgestaltung.ProPerson;
                                                                    dPreisAlt = dPreis / iGesamtAnzahlPersonen;
                                                                    break;
                                                                case "PERSONNIGHT":
                                                                    enumPreisgestaltung_Temp = ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag;
                                                                    dPreisAlt = dPreis / iGesamtAnzahlPersonen;
                                                                    break;
                                                                case "ROOM":
                                                                    enumPreisgestaltung_Temp = ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
                                                                    dPreisAlt = dPreis / IBE_Temp.List_BuchbareZimmer.Count;
                                                                    break;
                                                                case "ROOMNIGHT":
                                                                    enumPreisgestaltung_Temp = ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag;
                                                                    dPreisAlt = dPreis / IBE_Temp.List_BuchbareZimmer.Count;
                                                                    break;
                                                                default:
                                                                    enumPreisgestaltung_Temp = ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
                                                                    break;
                                                            }

                                                            // With no price base, the whole service goes to the
                                                            // first room only, at full price. A non-empty but
                                                            // unrecognised base instead gives every room an
                                                            // entry at the full price, because neither branch
                                                            // below adjusts it.
                                                            if (sPricebase == "")
                                                            {
                                                                IBE_Temp.List_BuchbareZimmer[0].List_Extraleistungen.Add(new Extraleistung
                                                                {
                                                                    Id = ExtraleistungId,
                                                                    iMenge = iMenge,
                                                                    dPreis = dPreis,
                                                                    dEinzelpreis = dPreis,
                                                                    enumPreisgestaltung = enumPreisgestaltung_Temp
                                                                });
                                                            }
                                                            else
                                                            {
                                                                // Each room gets its own entry with the same mapped
                                                                // service ID and quantity. Only the price differs
                                                                // between rooms.
                                                                for (int m = 0; m < IBE_Temp.List_BuchbareZimmer.Count; m++)
                                                                {
                                                                    Extraleistung Extraleistung_Temp = new Extraleistung
                                                                    {
                                                                        Id = ExtraleistungId,
                                                                        iMenge = iMenge,
                                                                        dPreis = dPreis,
                                                                        dEinzelpreis = dPreis,
                                                                        enumPreisgestaltung = enumPreisgestaltung_Temp
                                                                    };

                                                                    if ((sPricebase.Trim().ToUpper() == "PERSON") || (sPricebase.Trim().ToUpper() == "PERSONNIGHT"))
                                                                    {
                                                                        // Every room but the last gets its rounded share,
                                                                        // and the last gets the remainder so the parts add
                                                                        // up to the total exactly. For example, PERSON at
                                                                        // 100 with rooms of 2 and 1 persons gives a share of
                                                                        // 33.333. The first room gets Round(66.667, 2) =
                                                                        // 66.67 and the last gets 100 - 66.67 = 33.33.
                                                                        if (m != (IBE_Temp.List_BuchbareZimmer.Count - 1))
                                                                        {
                                                                            // The share is scaled by the number of persons in
                                                                            // this room, counting adults and children.
                                                                            Extraleistung_Temp.dPreis = Math.Round(dPreisAlt *
                                                                                (IBE_Temp.List_BuchbareZimmer[m].iAnzahlErwachsene + IBE_Temp.List_BuchbareZimmer[m].iAnzahlKinder), 2);
                                                                            Extraleistung_Temp.dEinzelpreis = Extraleistung_Temp.dPreis;
                                                                            dPreisGesamt = dPreisGesamt + Extraleistung_Temp.dPreis;
                                                                        }
                                                                        else
                                                                        {
                                                                            Extraleistung_Temp.dPreis = dPreis - dPreisGesamt;
                                                                            Extraleistung_Temp.dEinzelpreis = Extraleistung_Temp.dPreis;
                                                                        }
                                                                    }
                                                                    else if ((sPricebase.Trim().ToUpper() == "ROOM") || (sPricebase.Trim().ToUpper() == "ROOMNIGHT"))
                                                                    {
                                                                        if (m != (IBE_Temp.List_BuchbareZimmer.Count - 1))
                                                                        {
                                                                            // Rooms share equally and the last room absorbs the
                                                                            // rounding. For example, 100 over 3 rooms gives
                                                                            // 33.33, 33.33 and 33.34.
                                                                            Extraleistung_Temp.dPreis = Math.Round(dPreisAlt, 2);
                                                                            Extraleistung_Temp.dEinzelpreis = Extraleistung_Temp.dPreis;
                                                                            dPreisGesamt = dPreisGesamt + Extraleistung_Temp.dPreis;
                                                                        }
                                                                        else
                                                                        {
                                                                            Extraleistung_Temp.dPreis = dPreis - dPreisGesamt;
                                                                            Extraleistung_Temp.dEinzelpreis = Extraleistung_Temp.dPreis;
                                                                        }
                                                                    }
                                                                    IBE_Temp.List_BuchbareZimmer[m].List_Extraleistungen.Add(Extraleistung_Temp);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // sXml stores the prefix-stripped message, not the text that was
                                // received.
                                IBE_Temp.sHotelId = sHotelId;
                                IBE_Temp.sXml = sXml;

                                // Compared trimmed and case-insensitively. A missing or unlisted
                                // currency code falls back to Euro.
                                switch (sWaehrungsString.Trim().ToUpper())
                                {
                                    case "EUR":
                                        IBE_Temp.enumWaehrung = EnumWaehrung.Euro;
                                        break;
                                    case "GBP":
                                        IBE_Temp.enumWaehrung = EnumWaehrung.BritischePfund;
                                        break;
                                    case "USD":
                                        IBE_Temp.enumWaehrung = EnumWaehrung.Dollar;
                                        break;
                                    case "CHF":
                                        IBE_Temp.enumWaehrung = EnumWaehrung.SchweizerFranken;
                                        break;
                                    default:
                                        IBE_Temp.enumWaehrung = EnumWaehrung.Euro;
                                        break;
                                }

                                // A new booking is inserted only when no booking with this
                                // external number exists for the hotel. A repeated message
                                // therefore creates no duplicate.
                                if (sReservierungsstatus.Trim().ToUpper() == "RESERVED")
                                {
                                    if (!Functions_Temp.Check_ReservierungVorhanden(sHotelId, "", sXmlReservierungsnr))
                                    {
                                        // The IBE object is passed by ref, so Insert_Buchung may
                                        // change it before the statistics call. Statistics are
                                        // written only when the insert succeeds.
                                        if (ZusammenfassungFunctions_Temp.Insert_Buchung(ref IBE_Temp, "", "", false, false, true, false))
                                        {
                                            Functions_Temp.Write_StatistikV5(IBE_Temp, "Seekda");
                                        }
                                    }
                                }
                                else if (sReservierungsstatus.Trim().ToUpper() == "MODIFY")
                                {
                                    string sResNrAlt = "";
                                    string sResCodeAlt = "";

                                    // Every stored booking with this external number is retired
                                    // one by one. The loop ends only when the lookup returns an
                                    // empty Id, so each pass must change what the lookup finds.
                                    Reservierung ReservierungAlt_Temp = Functions_Temp.Get_ReservierungAltV5(sXmlReservierungsnr, sHotelId, "", "", false, "", true);
                                    if (ReservierungAlt_Temp.Id != Guid.Empty)
                                    {
                                        while (ReservierungAlt_Temp.Id != Guid.Empty)
                                        {
                                            Functions_Temp.Set_StatusReservierungBearbeitet(ReservierungAlt_Temp.Id, sHotelId);
                                            Functions_Temp.Set_VerfuegbarkeitBuchungBearbeitet(ReservierungAlt_Temp);
                                            Functions_Temp.Write_StatistikBearbeitetV5(ReservierungAlt_Temp, "Seekda");

                                            // Keeps the number and code of the last retired
                                            // booking so the new booking is inserted under them.
                                            // If none was found, both stay empty.
                                            sResNrAlt = ReservierungAlt_Temp.sResNr;
                                            sResCodeAlt = ReservierungAlt_Temp.sResCode;

                                            ReservierungAlt_Temp = Functions_Temp.Get_ReservierungAltV5(sXmlReservierungsnr, sHotelId, "", "", false, "", true);
                                        }
                                    }

                                    // Unlike RESERVED, no existence check comes first and the last
                                    // flag is true. The rebuilt booking is inserted even when no
                                    // earlier booking was found.
                                    if (ZusammenfassungFunctions_Temp.Insert_Buchung(ref IBE_Temp, sResNrAlt, sResCodeAlt, false, false, true, true))
                                    {
                                        Functions_Temp.Write_StatistikV5(IBE_Temp, "Seekda");
                                    }
                                }
                                else if (sReservierungsstatus.Trim().ToUpper() == "CANCELLED")
                                {
                                    // Cancellation uses only the external number. The rooms,
                                    // guests and prices parsed above are not used here.
                                    Reservierung ReservierungAlt_Temp = Functions_Temp.Get_ReservierungAltV5(sXmlReservierungsnr, sHotelId, "", "", false, "", true);
                                    if (ReservierungAlt_Temp.Id != Guid.Empty)
                                    {
                                        // Deletes matching bookings one at a time until the lookup
                                        // returns an empty Id. Each deletion must therefore take
                                        // that booking out of the lookup's results.
                                        while (ReservierungAlt_Temp.Id != Guid.Empty)
                                        {
                                            StornierungFunctions_Temp.Delete_Reservierung(ReservierungAlt_Temp, false, "Seekda", "");

                                            ReservierungAlt_Temp = Functions_Temp.Get_ReservierungAltV5(sXmlReservierungsnr, sHotelId, "", "", false, "", true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error protocol and the email carry the hotel ID, class name, method name,
                // message and stack trace. The exception is not rethrown, so the caller sees a
                // normal return.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        private static string Get_SqlWert(string sWert)
        {
            // A null value becomes an empty string, and each single quote is doubled, so "O'Neil"
            // becomes "O''Neil". The result is only meant for splicing into a quoted SQL string.
            return (sWert ?? "").Replace("'", "''");
        }
    }
}
