/*
 * Reads a channel manager's reservation-retrieve reply for one hotel and turns each reservation in
 * it into a stored booking, then confirms those it handled. The XML is deserialized into
 * BuchungenRS. Each HotelReservation then becomes one IBE booking in two passes: room stays first
 * (bookable units, nightly prices, currency), then guests (booker details and per-unit guests and
 * ages). A ZimmerZuordnung list built in the room pass tells the guest pass which unit a guest
 * belongs to, so the room pass must run first. Depending on the reservation's UniqueID type, the
 * booking is inserted, the stored one is replaced, or the stored one is cancelled. Every
 * reservation that ends with bOk true gets an entry in one OTA_HotelResNotifRQ message, which is
 * posted and logged after the loop.
 */
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.IBE.V5;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    /// <summary>
    /// Keeps no fields; every helper it needs is created inside Save_Reservierungen on each call,
    /// so separate calls share no in-memory state.
    /// </summary>
    public class OTA_ResRetrieveRSFunctions
    {
        /// <summary>
        /// The constructor does nothing, so an instance is ready to use at once and callers may
        /// create one per call.
        /// </summary>
        public OTA_ResRetrieveRSFunctions()
        { }

        /// <summary>
        /// Entry point, called with the hotel's own id and the raw reply XML. A null, empty or
        /// whitespace-only sXml skips everything: nothing is read, stored, sent or logged. Any
        /// exception is logged and rethrown, and that includes an exception from a single
        /// reservation. Because the confirmation is sent only after the loop, one failing
        /// reservation leaves all reservations of the batch without a confirmation, even those
        /// already stored.
        /// </summary>
        public void Save_Reservierungen(string sHotelId, string sXml)
        {
            // Stays unassigned until deserialization succeeds. It is only read inside the
            // IsNullOrWhiteSpace branch, after Deserialize has set it.
            OTA_ResRetrieveRS.BuchungenRS BuchungenRS_Temp;
            // Index of the reservation being processed. It is declared at method level but used
            // only by the outer for loop.
            Int32 iReservierung;

            // Created before the try so the catch block can use it to write the error log and the
            // error mail.
            Functions Functions_Temp = new Functions();

            try
            {
                // Guard for input with no content. Without it, Deserialize would throw on an empty
                // string and the catch block would log and email an error for an empty reply.
                if (!String.IsNullOrWhiteSpace(sXml))
                {
                    // These helpers are created once per call and reused for every reservation in
                    // the reply.
                    CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();
                    StornierungFunctions StornierungFunctions_Temp = new StornierungFunctions();
                    ZusammenfassungFunctions ZusammenfassungFunctions_Temp = new ZusammenfassungFunctions();
                    HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new HpVpZuschlagPreiseFunctions();
                    OTA_HotelResNotifRQFunctions OTA_HotelResNotifRQFunctions_Temp = new OTA_HotelResNotifRQFunctions();

                    // Loads the hotel's settings for this channel. Two of its values are used
                    // below: sHotelIdCultuzz becomes the requestor id in the confirmation header,
                    // and Id is passed to the category mapping lookup as a string.
                    global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");

                    // The second argument makes the OTA 2003/05 namespace the default namespace
                    // for root and elements that declare none, so elements in the reply must carry
                    // that namespace to bind. Malformed XML or a wrong root element makes
                    // Deserialize throw, and the catch block handles it.
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_ResRetrieveRS.BuchungenRS), "http://www.opentravel.org/OTA/2003/05");
                    // StringReader wraps the whole reply string, so the complete document is read
                    // in one go.
                    BuchungenRS_Temp = (OTA_ResRetrieveRS.BuchungenRS)XmlSerializer_Temp.Deserialize(new StringReader(sXml));

                    // The confirmation envelope is built once, before the loop, and collects one
                    // HotelReservation per reservation that was handled. Its header values are
                    // fixed literals except sID. TimeStamp uses the "o" round-trip format on
                    // UtcNow, which gives an ISO 8601 timestamp ending in Z.
                    OTA_HotelResNotifRQ.AntwortReservierungen AntwortReservierungen_Temp = new OTA_HotelResNotifRQ.AntwortReservierungen()
                    {
                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                        sTarget = "Production",
                        sVersion = "3.30",
                        sPrimaryLangID = "en",
                        sResStatus = "Commit",
                        POS = new OTA_HotelResNotifRQ.POS()
                        {
                            Source = new OTA_HotelResNotifRQ.Source()
                            {
                                sAgentSine = "13",
                                sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER",
                                RequestorID = new OTA_HotelResNotifRQ.RequestorID()
                                {
                                    sID = Cultuzz_Temp.sHotelIdCultuzz,
                                    sIDContext = "CLTZ",
                                    sType = "10"
                                },
                                BookingChannel = new OTA_HotelResNotifRQ.BookingChannel()
                                {
                                    sType = "4"
                                }
                            }
                        }
                    };

                    // A document that deserializes to null simply leads to no confirmation being
                    // sent.
                    if (BuchungenRS_Temp != null)
                    {
                        // A reply that has no reservation list also yields no confirmation.
                        if (BuchungenRS_Temp.List_HotelReservation != null)
                        {
                            // Each pass handles one reservation on its own: it gets its own IBE
                            // model, mapping list, currency, type and confirmation entry. Nothing
                            // carries over from one pass to the next.
                            for (iReservierung = 0; iReservierung < BuchungenRS_Temp.List_HotelReservation.Count; iReservierung++)
                            {
                                // Starts true and turns false only when an insert fails or the
                                // last delete call of a cancellation returns false. It decides on
                                // its own whether this reservation is confirmed.
                                Boolean bOk = true;

                                // The confirmation entry is created up front but added to the
                                // envelope only when bOk is still true at the end of the pass.
                                OTA_HotelResNotifRQ.HotelReservation HotelReservation_Temp = new OTA_HotelResNotifRQ.HotelReservation()
                                {
                                    sCreateDateTime = DateTime.UtcNow.ToString("o"),
                                    sResStatus = "Commit",
                                    sRoomStayReservation = "true"
                                };

                                // Defaults that stay in place when the guest data lack them:
                                // salutations are KeineAngabe and both countries are
                                // EnumLand.Deutschland. sQuelle can later be replaced by the
                                // source of the ModifiedTo reservation id. List_BuchbareZimmer is
                                // filled with one entry per booked unit.
                                IBE.V5.IBE IBE_Temp = new IBE.V5.IBE()
                                {
                                    sHotelId = sHotelId,
                                    sQuelle = "Cultuzz",
                                    enumBestellerAnrede = EnumAnrede.KeineAngabe,
                                    enumRechnungAnrede = EnumAnrede.KeineAngabe,
                                    enumBestellerLand = EnumLand.Deutschland,
                                    enumRechnungLand = EnumLand.Deutschland,
                                    List_BuchbareZimmer = new List<BuchbareZimmer>()
                                };

                                // Links each booked unit to its position in List_BuchbareZimmer.
                                // The guest pass finds units by category code plus the unit's
                                // running number.
                                List<ZimmerZuordnung> List_ZimmerZuordnung_Temp = new List<ZimmerZuordnung>();

                                DateTime dtAnkunftFrueheste = DateTime.MaxValue;
                                DateTime dtAbreiseSpaeteste = DateTime.MinValue;

                                // Stays empty when no room stay has a Total currency code. In that
                                // case the currency switch below falls to its default, Euro.
                                String sWaehrung = "";
                                String sKommentar = "";
                                // Set only from a ModifiedTo reservation id. It is the key for
                                // both the duplicate check and the lookup of the stored
                                // reservation.
                                String sFremdsystemReservierungsNr = "";
                                // Read from UniqueID.sType and compared trimmed and upper-cased
                                // further down. A missing UniqueID leaves it empty, so none of the
                                // three action branches runs, yet the reservation is still
                                // confirmed because bOk stays true.
                                String sTypeReservation = "";

                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].UniqueID != null)
                                {
                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].UniqueID.sType != null)
                                    {
                                        sTypeReservation = BuchungenRS_Temp.List_HotelReservation[iReservierung].UniqueID.sType;
                                    }
                                }

                                // A reservation with no room stays produces a booking with no
                                // units, and its guests then find no unit to attach to.
                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay != null)
                                {
                                    // Currency is taken from every room stay, so with several
                                    // stays the last one that has a currency wins.
                                    for (Int32 iZimmer = 0; iZimmer < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay.Count; iZimmer++)
                                    {
                                        //Zimmer, Ratenarrangements und Raten
                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType != null)
                                        {
                                            // Each RoomType forms its own category: one
                                            // BuchbareZimmer template holding one Zimmer, one
                                            // RatenArrangement and one Raten.
                                            for (Int32 iKategorie = 0; iKategorie < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType.Count; iKategorie++)
                                            {
                                                // A RoomType with no code is skipped completely,
                                                // together with its units, prices and any guests
                                                // that would map to it.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType[iKategorie].sRoomTypeCode != null)
                                                {
                                                    // Buchbar_Temp is never added to the booking itself.
                                                    // It only collects the booking date and the price
                                                    // total, which are copied into one BuchbareZimmer
                                                    // per unit further down.
                                                    BuchbareZimmer Buchbar_Temp = new BuchbareZimmer()
                                                    {
                                                        bAktiv = true,
                                                        List_Zimmer = new List<Zimmer>()
                                                    };

                                                    // This single Zimmer instance, with its arrangement
                                                    // and prices, is shared by reference by every unit
                                                    // of this category.
                                                    Zimmer Zimmer_Temp = new Zimmer()
                                                    {
                                                        bAktiv = true,
                                                        List_RatenArrangement = new List<RatenArrangement>()
                                                    };

                                                    // One arrangement and one rate per category. All
                                                    // nightly prices found for the category go into this
                                                    // one Raten.
                                                    RatenArrangement RatenArrangement_Temp = new RatenArrangement()
                                                    {
                                                        bAktiv = true,
                                                        List_Raten = new List<Raten>()
                                                    };

                                                    Raten Raten_Temp = new Raten()
                                                    {
                                                        bAktiv = true,
                                                        List_Preise = new List<Preis>()
                                                    };

                                                    // The category code is the key for three things: the
                                                    // room id mapping, matching rates to this category,
                                                    // and matching room-level guests to units.
                                                    String sKategorieCode = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType[iKategorie].sRoomTypeCode;

                                                    // Turns the channel's category code into the hotel's
                                                    // own room id through the stored mapping settings,
                                                    // looked up per hotel and channel configuration.
                                                    Zimmer_Temp.Id = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, sKategorieCode, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                                                    // Every category of the reservation gets the same
                                                    // booking date, the reservation's CreateDateTime.
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].sCreateDateTime != null)
                                                    {
                                                        Buchbar_Temp.DateTime_Buchungsdatum = Functions_Temp.Get_Datetime(BuchungenRS_Temp.List_HotelReservation[iReservierung].sCreateDateTime);
                                                    }

                                                    // All RoomRates of the room stay are scanned again
                                                    // for each RoomType, and only the matching ones
                                                    // below add prices to this category.
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate != null)
                                                    {
                                                        for (Int32 iRate = 0; iRate < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate.Count; iRate++)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].List_Rate != null)
                                                            {
                                                                // RoomRates with no own room type code are skipped
                                                                // before the lookup.
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].sRoomTypeCode != null)
                                                                {
                                                                    // Cuts the first two characters off the current
                                                                    // rate's room type code and looks for the RoomRate
                                                                    // in the same stay whose rate plan id equals what is
                                                                    // left. For example, with a code "XY123" it looks
                                                                    // for sRatePlanID "123". Substring(2) needs at least
                                                                    // two characters; a shorter code throws, and the
                                                                    // catch block receives it. The prices read later
                                                                    // still come from the current rate, iRate, and not
                                                                    // from the rate found here.
                                                                    var RoomRate_Temp = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate.FirstOrDefault(o => o.sRatePlanID == BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].sRoomTypeCode.Substring(2));
                                                                    // When no RoomRate carries that plan id, the current
                                                                    // rate adds no prices.
                                                                    if (RoomRate_Temp != null)
                                                                    {
                                                                        if (!String.IsNullOrWhiteSpace(RoomRate_Temp.sRoomTypeCode))
                                                                        {
                                                                            // The nightly prices of the current rate count only
                                                                            // when the plan found above is for this category.
                                                                            // This is how a rate is tied to one RoomType.
                                                                            if (RoomRate_Temp.sRoomTypeCode == sKategorieCode)
                                                                            {
                                                                                // One Preis per Rate element, so each date in the
                                                                                // list becomes one nightly price.
                                                                                for (Int32 iDatum = 0; iDatum < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].List_Rate.Count; iDatum++)
                                                                                {
                                                                                    Preis Preis_Temp = new Preis();

                                                                                    // A Rate with no EffectiveDate still becomes a
                                                                                    // Preis, but its Datum keeps its default value.
                                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].List_Rate[iDatum].sEffectiveDate != null)
                                                                                    {
                                                                                        // Get_Datetime parses the date text into the Preis
                                                                                        // date.
                                                                                        Preis_Temp.Datum = Functions_Temp.Get_Datetime(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].List_Rate[iDatum].sEffectiveDate);

                                                                                        if (Preis_Temp.Datum < dtAnkunftFrueheste)
                                                                                        {
                                                                                            dtAnkunftFrueheste = Preis_Temp.Datum;
                                                                                        }

                                                                                        if (Preis_Temp.Datum > dtAbreiseSpaeteste)
                                                                                        {
                                                                                            dtAbreiseSpaeteste = Preis_Temp.Datum;
                                                                                        }
                                                                                    }

                                                                                    // The amount after tax is the only amount read. When
                                                                                    // Base or AmountAfterTax is missing, the Preis keeps
                                                                                    // its default price and adds nothing to the totals.
                                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].List_Rate[iDatum].Base != null)
                                                                                    {
                                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].List_Rate[iDatum].Base.sAmountAfterTax != null)
                                                                                        {
                                                                                            // Get_Double parses the amount text.
                                                                                            Preis_Temp.dPreisNormal = Functions_Temp.Get_Double(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iRate].List_Rate[iDatum].Base.sAmountAfterTax);

                                                                                            // The same amount is added at three levels: the
                                                                                            // rate, the category template and the whole booking.
                                                                                            // For example, nights of 80 and 90 give 170 on
                                                                                            // Raten_Temp and on Buchbar_Temp, and add 170 to
                                                                                            // IBE_Temp.
                                                                                            Raten_Temp.dGesamtpreis += Preis_Temp.dPreisNormal;
                                                                                            Buchbar_Temp.dGesamtpreis += Preis_Temp.dPreisNormal;
                                                                                            IBE_Temp.dGesamtpreis += Preis_Temp.dPreisNormal;
                                                                                        }
                                                                                    }

                                                                                    // Every Preis is added, even one without a date or
                                                                                    // an amount.
                                                                                    Raten_Temp.List_Preise.Add(Preis_Temp);
                                                                                    // The Contains checks stop the one rate and the one
                                                                                    // arrangement from being added again on every date.
                                                                                    // They are linked only when at least one date has
                                                                                    // been processed, so a category with no matching
                                                                                    // rate ends up with an empty arrangement list.
                                                                                    if (!RatenArrangement_Temp.List_Raten.Contains(Raten_Temp))
                                                                                    {
                                                                                        RatenArrangement_Temp.List_Raten.Add(Raten_Temp);
                                                                                    }
                                                                                    if (!Zimmer_Temp.List_RatenArrangement.Contains(RatenArrangement_Temp))
                                                                                    {
                                                                                        Zimmer_Temp.List_RatenArrangement.Add(RatenArrangement_Temp);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Units are created only when NumberOfUnits is
                                                    // present. A category without it adds prices to the
                                                    // booking total but no bookable unit to
                                                    // List_BuchbareZimmer.
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType[iKategorie].sNumberOfUnits != null)
                                                    {
                                                        // Get_Integer is evaluated again on every check of
                                                        // the loop condition. For example, "2" creates two
                                                        // units, and a count of zero creates none.
                                                        for (Int32 iAnzahl = 0; iAnzahl < Functions_Temp.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType[iKategorie].sNumberOfUnits); iAnzahl++)
                                                        {
                                                            // iAnzahl is the unit's 1-based number within its
                                                            // category. iIndex is the position the unit is about
                                                            // to take in List_BuchbareZimmer, because Count is
                                                            // read before the Add below. For example, the first
                                                            // category with two units gives (code, 1, 0) and
                                                            // (code, 2, 1).
                                                            List_ZimmerZuordnung_Temp.Add(new ZimmerZuordnung()
                                                            {
                                                                sMapping = sKategorieCode,
                                                                iAnzahl = iAnzahl + 1,
                                                                iIndex = IBE_Temp.List_BuchbareZimmer.Count
                                                            });

                                                            // Each unit copies the template's active flag,
                                                            // booking date and price total as they stand now,
                                                            // after all rates were summed. So every unit of a
                                                            // category carries the category's full total: two
                                                            // units with 170 each show 170.
                                                            BuchbareZimmer BuchbarEinheit_Temp = new BuchbareZimmer()
                                                            {
                                                                bAktiv = Buchbar_Temp.bAktiv,
                                                                DateTime_Buchungsdatum = Buchbar_Temp.DateTime_Buchungsdatum,
                                                                dGesamtpreis = Buchbar_Temp.dGesamtpreis,
                                                                List_Zimmer = new List<Zimmer>()
                                                            };

                                                            // Every unit's List_Zimmer holds the same shared
                                                            // Zimmer_Temp instance, so a change made through one
                                                            // unit shows in all of them.
                                                            BuchbarEinheit_Temp.List_Zimmer.Add(Zimmer_Temp);
                                                            IBE_Temp.List_BuchbareZimmer.Add(BuchbarEinheit_Temp);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The currency code is overwritten by each later room stay
                                        // that has one.
                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].Total != null)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].Total.sCurrencyCode != null)
                                            {
                                                sWaehrung = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].Total.sCurrencyCode;
                                            }
                                        }

                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_Comment != null)
                                        {
                                            for (Int32 iKommentar = 0; iKommentar < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_Comment.Count; iKommentar++)
                                            {
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_Comment[iKommentar].sText != null)
                                                {
                                                    sKommentar += BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_Comment[iKommentar].sText + ", ";
                                                }
                                            }
                                        }
                                    }
                                }

                                //Gäste
                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest != null)
                                {
                                    // A ResGuest entry is handled in one of two ways. With a
                                    // non-blank RPH and a blank group event code, it supplies the
                                    // booker's data. With both present, it supplies the guests and
                                    // guest counts of one unit.
                                    for (Int32 iGast = 0; iGast < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest.Count; iGast++)
                                    {
                                        // Entries that meet neither test are ignored, for example
                                        // one whose RPH is null or blank and whose group event
                                        // code is null.
                                        if (!String.IsNullOrWhiteSpace(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].sResGuestRPH) && String.IsNullOrWhiteSpace(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].sGroupEventCode))
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo != null)
                                            {
                                                // Every profile of this entry is applied in turn, so
                                                // when several profiles fill the same field, the
                                                // last one wins.
                                                for (Int32 iGast2 = 0; iGast2 < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo.Count; iGast2++)
                                                {
                                                    // Profiles without both a Profile and a Customer are
                                                    // skipped.
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer != null)
                                                    {
                                                        // Set per profile. When any address of this profile
                                                        // has use type "3", only those addresses fill the
                                                        // booker data, and the person, phone, email and
                                                        // unformatted-address fallback below is skipped for
                                                        // this profile.
                                                        Boolean bAdresse = false;

                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address != null)
                                                        {
                                                            // When several addresses have use type "3", each one
                                                            // overwrites the previous values, so the last one
                                                            // wins.
                                                            for (Int32 iAdresse = 0; iAdresse < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address.Count; iAdresse++)
                                                            {
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sUseType != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sUseType == "3")
                                                                {
                                                                    bAdresse = true;

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].List_AddressLine != null)
                                                                    {
                                                                        // Only an address with exactly three lines is split
                                                                        // into salutation, surname and street. With any
                                                                        // other count of lines, only the city, postal code
                                                                        // and country below are taken.
                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].List_AddressLine.Count == 3)
                                                                        {
                                                                            // The first line is trimmed and upper-cased before
                                                                            // the compare, so "mr " and "Mr" both count as "MR".
                                                                            // Any other value sets KeineAngabe and overwrites an
                                                                            // earlier salutation.
                                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].List_AddressLine[0].Trim().ToUpper() == "MR")
                                                                            {
                                                                                IBE_Temp.enumBestellerAnrede = EnumAnrede.Herr;
                                                                            }
                                                                            else if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].List_AddressLine[0].Trim().ToUpper() == "MRS")
                                                                            {
                                                                                IBE_Temp.enumBestellerAnrede = EnumAnrede.Frau;
                                                                            }
                                                                            else
                                                                            {
                                                                                IBE_Temp.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                                                            }

                                                                            IBE_Temp.sBestellerNachname = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].List_AddressLine[1];
                                                                            IBE_Temp.sBestellerStrasse = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].List_AddressLine[2];
                                                                        }
                                                                    }

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCityName != null)
                                                                    {
                                                                        IBE_Temp.sBestellerOrt = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCityName;
                                                                    }

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sPostalCode != null)
                                                                    {
                                                                        IBE_Temp.sBestellerPlz = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sPostalCode;
                                                                    }

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCountryName != null)
                                                                    {
                                                                        // Here the country comes from the free-text
                                                                        // sCountryName. The unformatted address below uses
                                                                        // CountryName.sCode instead. Both go through
                                                                        // Get_Land.
                                                                        IBE_Temp.enumBestellerLand = Functions_Temp.Get_Land(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCountryName);
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Fallback for a profile without a use-type "3"
                                                        // address. It reads the booker's data from the
                                                        // person, phone, email and unformatted addresses.
                                                        if (!bAdresse)
                                                        {
                                                            // Gender is compared trimmed and upper-cased, so
                                                            // "female" and " Male " are recognised. Any other
                                                            // value sets KeineAngabe.
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.sGender != null)
                                                            {
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.sGender.Trim().ToUpper() == "FEMALE")
                                                                {
                                                                    IBE_Temp.enumBestellerAnrede = EnumAnrede.Frau;
                                                                }
                                                                else if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.sGender.Trim().ToUpper() == "MALE")
                                                                {
                                                                    IBE_Temp.enumBestellerAnrede = EnumAnrede.Herr;
                                                                }
                                                                else
                                                                {
                                                                    IBE_Temp.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                                                }
                                                            }

                                                            // Each name part is copied only when present, so a
                                                            // missing part keeps the value from an earlier
                                                            // profile or the default.
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName != null)
                                                            {
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sGivenName != null)
                                                                {
                                                                    IBE_Temp.sBestellerVorname = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sGivenName;
                                                                }

                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sSurname != null)
                                                                {
                                                                    IBE_Temp.sBestellerNachname = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sSurname;
                                                                }

                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sNameTitle != null)
                                                                {
                                                                    IBE_Temp.sBestellerTitel = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sNameTitle;
                                                                }
                                                            }

                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.Telephone != null)
                                                            {
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.Telephone.sPhoneNumber != null)
                                                                {
                                                                    IBE_Temp.sBestellerTelefon = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.Telephone.sPhoneNumber;
                                                                }
                                                            }

                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.sEmail != null)
                                                            {
                                                                IBE_Temp.sBestellerEmail = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.sEmail;
                                                            }

                                                            // Only addresses whose FormattedInd is exactly the
                                                            // lowercase string "false" are read here. Any other
                                                            // value, for example "False", skips the address.
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address != null)
                                                            {
                                                                for (Int32 iAdresse = 0; iAdresse < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address.Count; iAdresse++)
                                                                {
                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sFormattedInd != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sFormattedInd == "false")
                                                                    {
                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sStreetNmbr != null)
                                                                        {
                                                                            // sStreetNmbr is the only street value read from
                                                                            // these addresses. It goes straight into
                                                                            // sBestellerStrasse.
                                                                            IBE_Temp.sBestellerStrasse = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sStreetNmbr;
                                                                        }

                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCityName != null)
                                                                        {
                                                                            IBE_Temp.sBestellerOrt = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCityName;
                                                                        }

                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sPostalCode != null)
                                                                        {
                                                                            IBE_Temp.sBestellerPlz = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sPostalCode;
                                                                        }

                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].CountryName != null)
                                                                        {
                                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].CountryName.sCode != null)
                                                                            {
                                                                                IBE_Temp.enumBestellerLand = Functions_Temp.Get_Land(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].CountryName.sCode);
                                                                            }
                                                                        }

                                                                        // A company name is taken only from such an
                                                                        // unformatted address.
                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCompanyName != null)
                                                                        {
                                                                            IBE_Temp.sBestellerFirma = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.List_Address[iAdresse].sCompanyName;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // These comment texts belong to booker entries only.
                                            // Comments of unit-guest entries are not read.
                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_Comment != null)
                                            {
                                                for (Int32 iKommentar = 0; iKommentar < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_Comment.Count; iKommentar++)
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_Comment[iKommentar].sText != null)
                                                    {
                                                        sKommentar += BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_Comment[iKommentar].sText + ", ";
                                                    }
                                                }
                                            }
                                        }
                                        else if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].sResGuestRPH != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].sGroupEventCode != null)
                                        {
                                            // Finds the unit this entry belongs to. The category
                                            // part is the RPH with its first three characters
                                            // removed, taken up to the last "-". The unit number
                                            // is the group event code as an integer. For example,
                                            // an RPH "abcDZ1-7" with group code "2" matches the
                                            // mapping with code "DZ1" and iAnzahl 2. An RPH
                                            // without such a "-" gives a negative length, and
                                            // Substring throws.
                                            ZimmerZuordnung ZimmerZuordnung_Temp = List_ZimmerZuordnung_Temp.FirstOrDefault(o => o.sMapping == BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].sResGuestRPH.Substring(3, BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].sResGuestRPH.LastIndexOf("-") - 3) && o.iAnzahl == Functions_Temp.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].sGroupEventCode));
                                            // A guest entry whose category and unit number match
                                            // no unit built in the room pass is ignored without a
                                            // message.
                                            if (ZimmerZuordnung_Temp != null)
                                            {
                                                if (!String.IsNullOrWhiteSpace(ZimmerZuordnung_Temp.sMapping))
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts != null)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount != null)
                                                        {
                                                            // Counts are read in order. Entries with an age
                                                            // qualifying code set the adult count, and entries
                                                            // without one but with an age add children.
                                                            for (Int32 iZaehler = 0; iZaehler < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount.Count; iZaehler++)
                                                            {
                                                                // Any non-null AgeQualifyingCode is taken as the
                                                                // adult count, and the value replaces the earlier
                                                                // one instead of adding to it. With several such
                                                                // entries, the last one wins.
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount[iZaehler].sAgeQualifyingCode != null)
                                                                {
                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount[iZaehler].sCount != null)
                                                                    {
                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAnzahlErwachsene = Functions_Temp.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount[iZaehler].sCount);
                                                                    }
                                                                }
                                                                else if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount[iZaehler].sAge != null)
                                                                {
                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount[iZaehler].sCount != null)
                                                                    {
                                                                        // Each GuestCount entry has one age and a count, and
                                                                        // that age is written into each child slot it fills.
                                                                        Int32 iAlter = Functions_Temp.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount[iZaehler].sAge);
                                                                        Int32 iAnzahl = Functions_Temp.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].GuestCounts.List_GuestCount[iZaehler].sCount);

                                                                        // Continues from the next free slot. For example,
                                                                        // one child already stored plus a new entry with
                                                                        // count 2 and age 5 fills slots 2 and 3 with age 5.
                                                                        // The bounds are read from iAnzahlKinder, which
                                                                        // changes only after the loop.
                                                                        for (Int32 iKind = IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAnzahlKinder + 1; iKind <= IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAnzahlKinder + iAnzahl; iKind++)
                                                                        {
                                                                            // There are ten age slots. Children past the tenth
                                                                            // match no case and their age is not stored, but
                                                                            // they are still counted.
                                                                            switch (iKind)
                                                                            {
                                                                                case 1:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind1 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 2:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind2 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 3:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind3 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 4:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind4 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 5:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind5 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 6:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind6 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 7:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind7 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 8:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind8 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 9:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind9 = iAlter;

                                                                                        break;
                                                                                    }
                                                                                case 10:
                                                                                    {
                                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAlterKind10 = iAlter;

                                                                                        break;
                                                                                    }
                                                                            }
                                                                        }

                                                                        // Raised after the loop, so the loop bounds above
                                                                        // stay fixed while it runs.
                                                                        IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].iAnzahlKinder += iAnzahl;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Each profile with a person name becomes one guest
                                                    // on the mapped unit.
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo != null)
                                                    {
                                                        for (Int32 iGast2 = 0; iGast2 < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo.Count; iGast2++)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer != null)
                                                            {
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName != null)
                                                                {
                                                                    // Guests are numbered from 1 in the order they are
                                                                    // added to the unit. A unit that already has two
                                                                    // guests gets number 3 next.
                                                                    Gast Gast_Temp = new Gast()
                                                                    {
                                                                        iNummer = IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].List_Gaeste.Count + 1
                                                                    };

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sGivenName != null)
                                                                    {
                                                                        Gast_Temp.sVorname = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sGivenName;
                                                                    }

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sSurname != null)
                                                                    {
                                                                        Gast_Temp.sNachname = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGast].List_ProfileInfo[iGast2].Profile.Customer.PersonName.sSurname;
                                                                    }

                                                                    // A guest is added even when neither name part is
                                                                    // present. It then carries only its number.
                                                                    IBE_Temp.List_BuchbareZimmer[ZimmerZuordnung_Temp.iIndex].List_Gaeste.Add(Gast_Temp);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Reservation-wide data: more comments and the external
                                // reservation id.
                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo != null)
                                {
                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment != null)
                                    {
                                        for (Int32 iKommentar = 0; iKommentar < BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment.Count; iKommentar++)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment[iKommentar].sText != null)
                                            {
                                                sKommentar += BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment[iKommentar].sText + ", ";
                                            }
                                        }
                                    }

                                    // The external number and the source come only from ids whose
                                    // SourceContext, trimmed and upper-cased, is "MODIFIEDTO".
                                    // With several such ids, the last one wins. Without any, the
                                    // number stays empty and the source keeps its initial literal.
                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID != null)
                                    {
                                        for (Int32 iNummer = 0; iNummer < BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID.Count; iNummer++)
                                        {
                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iNummer].sResID_SourceContext != null)
                                            {
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iNummer].sResID_SourceContext.Trim().ToUpper() == "MODIFIEDTO")
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iNummer].sResID_Value != null)
                                                    {
                                                        // Kept both on the booking and in the local variable
                                                        // that is used for the duplicate check and the
                                                        // lookup of the stored reservation.
                                                        IBE_Temp.sFremdsystemReservierungNr = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iNummer].sResID_Value;
                                                        sFremdsystemReservierungsNr = IBE_Temp.sFremdsystemReservierungNr;
                                                    }

                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iNummer].sResID_Source != null)
                                                    {
                                                        // Replaces the initial source literal with the
                                                        // source given on that id.
                                                        IBE_Temp.sQuelle = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iNummer].sResID_Source;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Set again after all mapping, so the booking always carries the
                                // caller's hotel id.
                                IBE_Temp.sHotelId = sHotelId;
                                // Every booking stores the complete reply XML, which may hold
                                // other reservations too, and not just its own part.
                                IBE_Temp.sXml = sXml;

                                // The code is trimmed and upper-cased first. Any unknown or empty
                                // code, for example "SEK" or "", falls to the Euro default, the
                                // same as "EUR".
                                switch (sWaehrung.Trim().ToUpper())
                                {
                                    case "EUR":
                                        {
                                            IBE_Temp.enumWaehrung = EnumWaehrung.Euro;

                                            break;
                                        }
                                    case "GBP":
                                        {
                                            IBE_Temp.enumWaehrung = EnumWaehrung.BritischePfund;

                                            break;
                                        }
                                    case "USD":
                                        {
                                            IBE_Temp.enumWaehrung = EnumWaehrung.Dollar;

                                            break;
                                        }
                                    case "CHF":
                                        {
                                            IBE_Temp.enumWaehrung = EnumWaehrung.SchweizerFranken;

                                            break;
                                        }
                                    default:
                                        {
                                            IBE_Temp.enumWaehrung = EnumWaehrung.Euro;

                                            break;
                                        }
                                }

                                //Neue Buchung
                                if (sTypeReservation.Trim().ToUpper() == "14")
                                {
                                    // Duplicate protection: when a reservation with this external
                                    // number already exists for the hotel, nothing is inserted.
                                    // bOk stays true, so a resent new booking is confirmed again
                                    // without being stored twice.
                                    if (!Functions_Temp.Check_ReservierungVorhanden(sHotelId, "", sFremdsystemReservierungsNr))
                                    {
                                        // IBE_Temp is passed by ref, so Insert_Buchung may change
                                        // or replace it. The confirmation below reads the external
                                        // number from IBE_Temp after this call.
                                        if (ZusammenfassungFunctions_Temp.Insert_Buchung(ref IBE_Temp, "", "", false, false, true, false))
                                        {
                                            // Statistics are written only after a successful
                                            // insert.
                                            Functions_Temp.Write_StatistikV5(IBE_Temp, "Cultuzz");
                                        }
                                        else
                                        {
                                            bOk = false;
                                        }
                                    }
                                }

                                //Änderung der Buchung
                                else if (sTypeReservation.Trim().ToUpper() == "16")
                                {
                                    // Stay empty when no stored reservation is found. When one or
                                    // more are found, they end up holding the number and code of
                                    // the last one processed, and the replacement booking reuses
                                    // them.
                                    String sResNr = "";
                                    String sResCode = "";

                                    // Get_ReservierungAltV5 is called again after each reservation
                                    // is processed. The while loop ends only when it returns an Id
                                    // of Guid.Empty, so it relies on the marking calls inside to
                                    // keep a processed reservation from being returned again.
                                    Reservierung Reservierung_Old_Temp = Functions_Temp.Get_ReservierungAltV5(sFremdsystemReservierungsNr, sHotelId, "", "");

                                    if (Reservierung_Old_Temp.Id != Guid.Empty)
                                    {
                                        while (Reservierung_Old_Temp.Id != Guid.Empty)
                                        {
                                            // Each old reservation is marked as processed, its
                                            // availability is updated and its statistics entry is
                                            // written before the next lookup.
                                            Functions_Temp.Set_StatusReservierungBearbeitet(Reservierung_Old_Temp.Id, sHotelId);
                                            Functions_Temp.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_Old_Temp);

                                            Functions_Temp.Write_StatistikBearbeitetV5(Reservierung_Old_Temp, "Cultuzz");

                                            sResNr = Reservierung_Old_Temp.sResNr;
                                            sResCode = Reservierung_Old_Temp.sResCode;

                                            Reservierung_Old_Temp = Functions_Temp.Get_ReservierungAltV5(sFremdsystemReservierungsNr, sHotelId, "", "");
                                        }
                                    }

                                    // The new version is inserted whether or not an old
                                    // reservation was found. Compared with a new booking, only the
                                    // reused number and code and the last flag differ.
                                    if (ZusammenfassungFunctions_Temp.Insert_Buchung(ref IBE_Temp, sResNr, sResCode, false, false, true, true))
                                    {
                                        Functions_Temp.Write_StatistikV5(IBE_Temp, "Cultuzz");
                                    }
                                    else
                                    {
                                        bOk = false;
                                    }
                                }

                                //Stornierung der Buchung
                                else if (sTypeReservation.Trim().ToUpper() == "15")
                                {
                                    // Every stored reservation returned for the external number is
                                    // deleted, one per loop pass, until the lookup returns
                                    // Guid.Empty. When nothing is found, bOk stays true and the
                                    // cancellation is still confirmed.
                                    Reservierung Reservierung_Old_Temp = Functions_Temp.Get_ReservierungAltV5(sFremdsystemReservierungsNr, sHotelId, "", "");

                                    if (Reservierung_Old_Temp.Id != Guid.Empty)
                                    {
                                        while (Reservierung_Old_Temp.Id != Guid.Empty)
                                        {
                                            // bOk is overwritten on every pass, so it ends up with
                                            // the result of the last deletion only, and an earlier
                                            // false is lost.
                                            bOk = StornierungFunctions_Temp.Delete_Reservierung(Reservierung_Old_Temp, false, "Cultuzz", "");

                                            Reservierung_Old_Temp = Functions_Temp.Get_ReservierungAltV5(sFremdsystemReservierungsNr, sHotelId, "", "");
                                        }
                                    }
                                }

                                //Bestätigung der Buchung
                                if (bOk)
                                {
                                    // The confirmation gives back the external number and echoes
                                    // the reservation's own type value, with fixed source and
                                    // context literals.
                                    HotelReservation_Temp.ResGlobalInfo.List_HotelReservationID.Add(new OTA_HotelResNotifRQ.HotelReservationID()
                                    {
                                        sResID_Source = "CLTZ",
                                        sResID_SourceContext = "BookingID",
                                        sResID_Value = IBE_Temp.sFremdsystemReservierungNr,
                                        sResID_Type = sTypeReservation
                                    });

                                    // Only reservations that were handled without a failure are
                                    // confirmed. The others are left out, and only their absence
                                    // from the message marks them.
                                    AntwortReservierungen_Temp.List_HotelReservation.Add(HotelReservation_Temp);
                                }
                            }
                        }
                    }

                    // Nothing is sent when no reservation was confirmed, for example when the
                    // reply holds no reservations or all of them failed.
                    if (AntwortReservierungen_Temp.List_HotelReservation.Count > 0)
                    {
                        // Create_Success serializes the collected envelope into the request XML.
                        // The appended CRLF is also part of the logged text.
                        String sErgebnis = OTA_HotelResNotifRQFunctions_Temp.Create_Success(AntwortReservierungen_Temp) + "\r\n";
                        // Posts the request as text/xml and waits for the reply text, which gets a
                        // CRLF appended for the log. No check is made on what the reply contains.
                        String sAntwort = Functions_Temp.Send_Request("https://cultswitch.cultuzz.de:8443/cultswitch/processOTA", sErgebnis, "", "", "text/xml", false, null, "POST", "") + "\r\n";

                        // Both the sent request and the received reply are logged under the same
                        // type and label, so the two entries differ only in content and in their
                        // order.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sErgebnis, "OTA_HotelResNotifRQ", "OTA_HotelResNotifRQ Request", sHotelId, "Cultuzz");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sAntwort, "OTA_HotelResNotifRQ", "OTA_HotelResNotifRQ Request", sHotelId, "Cultuzz");
                    }
                }
            }
            catch (Exception Ex)
            {
                // The error log gets the hotel, the class, the method name, the message and the
                // stack trace. A mail with the same details follows.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                // The rethrow keeps the original stack trace and lets the caller know the batch
                // failed. Anything already stored stays stored, and no confirmation has been sent.
                throw;
            }
        }
    }
}
