/*
 * Reads a reservation retrieval response in OTA XML, turns each hotel reservation into the
 * system's own booking objects, and stores, modifies or cancels it according to its reservation
 * status. Save_Reservierung deserializes the whole document and walks each reservation. For each
 * one it builds a single IBE.V5.IBE with one BuchbareZimmer, filled from the room stays, services,
 * guests and global info. The guest and service reference ids collected from the room stays decide
 * which guests and services are carried over. One acknowledgment report for all handled
 * reservations is sent at the end. Any exception is logged, mailed and rethrown, so in that case
 * no report goes out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Viato
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Keeps no fields, so each call to Save_Reservierung creates its own helpers and calls share
    /// no data through an instance of this class.
    /// </summary>
    public class OTA_ResRetrieveRSFunctions
    {
        public OTA_ResRetrieveRSFunctions()
        {

        }

        /// <summary>
        /// Processes every reservation in sXml for the hotel sHotelId and returns nothing; the
        /// results are the stored, marked or deleted bookings plus the report sent at the end. sXml
        /// must deserialize as AntwortBuchungenHotel in the OTA 2003/05 namespace, otherwise the
        /// serializer throws and the catch block logs the error and rethrows it to the caller.
        /// </summary>
        public void Save_Reservierung(string sXml, string sHotelId)
        {
            // Created outside the try block because the catch handler needs it to write the error
            // protocol and the error mail.
            Functions clsFunctions = new Functions();

            try
            {
                // Used only by the CANCEL branch further down; it is created once per call and
                // shared by all reservations in the document.
                IBE.V5.StornierungFunctions clsStornierungFunctions = new IBE.V5.StornierungFunctions();

                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ViatoFunctions clsViatoFunction = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ViatoFunctions();
                // The channel settings are looked up once per call, before the XML is even read.
                // Their Id is passed to the room category mapping for every room rate, so a lookup
                // that yields no object would fail there and end in the catch block.
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Viato clsViato = clsViatoFunction.Get_Viato(sHotelId, "Webservice");

                // Sends the collected acknowledgments once, after the loop over all reservations
                // has finished.
                OTA_NotifReportRQFunctions clsReportFunctions = new OTA_NotifReportRQFunctions();
                // This single report gathers the acknowledgment entries of every reservation
                // handled in this call. It is wrapped into clsSuccess only after the loop.
                OTA_NotifReportRQ.HotelNotifReport clsNotifReport = new OTA_NotifReportRQ.HotelNotifReport();
                OTA_NotifReportRQ.ReservierungenSuccess clsSuccess = new OTA_NotifReportRQ.ReservierungenSuccess();

                // The serializer is built for the OTA 2003/05 namespace, so a document whose root
                // element uses a different namespace fails to deserialize.
                XmlSerializer clsSerializer = new XmlSerializer(typeof(OTA_ResRetrieveRS.AntwortBuchungenHotel), "http://www.opentravel.org/OTA/2003/05");
                // The whole string is read in one pass, so every reservation is available before
                // any of them is stored.
                OTA_ResRetrieveRS.AntwortBuchungenHotel clsAntwortBuchungenHotel = (OTA_ResRetrieveRS.AntwortBuchungenHotel)clsSerializer.Deserialize(new System.IO.StringReader(sXml));
                if (clsAntwortBuchungenHotel != null)
                {
                    // If the response holds no reservation list, the loops are skipped. An empty
                    // report is still added and sent below.
                    if (clsAntwortBuchungenHotel.List_HotelReservation != null)
                    {
                        for (Int32 i = 0; i < clsAntwortBuchungenHotel.List_HotelReservation.Count; i++)
                        {
                            // Reservations without a room stay list are skipped entirely: nothing
                            // is stored for them and they get no acknowledgment entry.
                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay != null)
                            {
                                // Starts true and is set false only when an insert fails or, for a
                                // cancellation, when the last delete returns false. While it is
                                // true the reservation is listed in the acknowledgment report.
                                // That includes BOOK reservations skipped as already present and
                                // reservations with a status none of the branches handle.
                                bool bFehler = true;

                                // Its Insert_Buchung stores the new or modified booking in the
                                // status branches at the end of this iteration.
                                IBE.V5.ZusammenfassungFunctions clsZusammenfassungFunctions = new IBE.V5.ZusammenfassungFunctions();

                                // Fresh per reservation, so no buyer, date or source data leaks
                                // from one reservation into the next.
                                IBE.V5.IBE clsV5IBE = new IBE.V5.IBE();
                                clsV5IBE.sHotelId = sHotelId;
                                // Default source; it is replaced by the company name of a primary
                                // booking channel if the reservation names one.
                                clsV5IBE.sQuelle = "Viato";
                                // Salutations start as no information and countries as Germany.
                                // These values stay for the invoice fields, and for the buyer
                                // fields when the global profile supplies nothing.
                                clsV5IBE.enumBestellerAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                clsV5IBE.enumRechnungAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                clsV5IBE.enumBestellerLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland;
                                clsV5IBE.enumRechnungLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland;
                                clsV5IBE.List_BuchbareZimmer = new List<IBE.V5.BuchbareZimmer>();

                                // All room stays of this reservation feed this one booking room
                                // entry. The room, arrangement and rate objects below are likewise
                                // created once per reservation, not once per room stay.
                                IBE.V5.BuchbareZimmer clsV5BuchbareZimmer = new IBE.V5.BuchbareZimmer();
                                clsV5BuchbareZimmer.bAktiv = true;
                                clsV5BuchbareZimmer.List_Zimmer = new List<IBE.V5.Zimmer>();
                                clsV5BuchbareZimmer.List_Extraleistungen = new List<IBE.V5.Extraleistung>();
                                clsV5BuchbareZimmer.List_Verpflegungen = new List<IBE.V5.Verpflegung>();
                                clsV5BuchbareZimmer.List_Gaeste = new List<IBE.V5.Gast>();

                                IBE.V5.Zimmer clsV5Zimmer = new IBE.V5.Zimmer();
                                clsV5Zimmer.bAktiv = true;
                                clsV5Zimmer.List_RatenArrangement = new List<IBE.V5.RatenArrangement>();

                                IBE.V5.RatenArrangement clsV5RatenArrangement = new IBE.V5.RatenArrangement();
                                clsV5RatenArrangement.bAktiv = true;
                                clsV5RatenArrangement.List_Raten = new List<IBE.V5.Raten>();

                                IBE.V5.Raten clsV5Raten = new IBE.V5.Raten();
                                clsV5Raten.bAktiv = true;
                                clsV5Raten.List_Preise = new List<IBE.V5.Preis>();

                                // Both stay DateTime.MinValue when no room stay carries a start or
                                // end string that passes Check_Datum.
                                DateTime dtAnreise = DateTime.MinValue;
                                DateTime dtAbreise = DateTime.MinValue;

                                // Remains Guid.Empty when no room rate carries a RoomID. Otherwise
                                // it holds the mapping result of the last room rate that does.
                                Guid gZimmerkategoriId = Guid.Empty;

                                // Receives the total of the last room stay with a Total element. A
                                // reservation with several room stays therefore keeps only the
                                // last one's amount.
                                double dGesamtbetrag = 0;
                                double dGesamtMwSt = 0;
                                // Starts empty so the currency switch falls to its Euro default
                                // when no room stay has a Total. A Total without a currency code
                                // overwrites it with that element's value.
                                string sCurrencyCode = "";

                                // Starts empty, so a reservation without a status matches none of
                                // the BOOK, MODIFIED or CANCEL branches and is only acknowledged.
                                string sResStatus = "";

                                // Reference ids collected from the room stays. Later, only guests
                                // and services whose RPH appears here are taken over, so
                                // unreferenced profiles and services are ignored.
                                List<string> lisGuestID = new List<string>();
                                List<string> lisServiceID = new List<string>();

                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].sResStatus != null)
                                {
                                    sResStatus = clsAntwortBuchungenHotel.List_HotelReservation[i].sResStatus;
                                }

                                // The last modification time fills both the booking date and the
                                // last change date. CreateDateTime is read afterwards and
                                // overrides only the booking date, so with both present the
                                // booking date is the creation time.
                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].sLastModifyDateTime != null)
                                {
                                    clsV5BuchbareZimmer.DateTime_Buchungsdatum = clsFunctions.Get_Datetime(clsAntwortBuchungenHotel.List_HotelReservation[i].sLastModifyDateTime);
                                    clsV5BuchbareZimmer.DateTime_DatumLetzteAenderung = clsFunctions.Get_Datetime(clsAntwortBuchungenHotel.List_HotelReservation[i].sLastModifyDateTime);
                                }

                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].sCreateDateTime != null)
                                {
                                    clsV5BuchbareZimmer.DateTime_Buchungsdatum = clsFunctions.Get_Datetime(clsAntwortBuchungenHotel.List_HotelReservation[i].sCreateDateTime);
                                }

                                // Takes the company name of a booking channel marked Primary "1".
                                // If several sources qualify, the last one wins; if none does, the
                                // source stays "Viato".
                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Source != null)
                                {
                                    for (Int32 j = 0; j < clsAntwortBuchungenHotel.List_HotelReservation[i].List_Source.Count; j++)
                                    {
                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Source[j].BookingChannel != null)
                                        {
                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Source[j].BookingChannel.sPrimary != null && clsAntwortBuchungenHotel.List_HotelReservation[i].List_Source[j].BookingChannel.sPrimary == "1" && clsAntwortBuchungenHotel.List_HotelReservation[i].List_Source[j].BookingChannel.CompanyName != null)
                                            {
                                                clsV5IBE.sQuelle = clsAntwortBuchungenHotel.List_HotelReservation[i].List_Source[j].BookingChannel.CompanyName;
                                            }
                                        }
                                    }
                                }

                                // Each room stay is read in order. Scalar values such as arrival,
                                // departure, total, currency and room category are overwritten by
                                // later room stays, while guest counts and prices accumulate.
                                for (Int32 j = 0; j < clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay.Count; j++)
                                {
                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].TimeSpan != null)
                                    {
                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart != null)
                                        {
                                            string sFrom = clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart;
                                            // The Check_Datum guard keeps Convert.ToDateTime from
                                            // throwing on unparsable text. A rejected start leaves
                                            // the previous value in place.
                                            if (clsFunctions.Check_Datum(sFrom))
                                            {
                                                dtAnreise = Convert.ToDateTime(sFrom);
                                            }
                                        }

                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd != null)
                                        {
                                            string sTo = clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd;
                                            if (clsFunctions.Check_Datum(sTo))
                                            {
                                                dtAbreise = Convert.ToDateTime(sTo);
                                            }
                                        }
                                    }

                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].Total != null)
                                    {
                                        // The amount arrives as an integer scaled by
                                        // DecimalPlaces. For example, if Get_Double reads 12550
                                        // and DecimalPlaces is 2, the total is 12550 / 10^2 =
                                        // 125.5. Without DecimalPlaces the divisor is 10^0 = 1.
                                        Int32 iDecimalPlaces = 0;

                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].Total.sDecimalPlaces != null)
                                        {
                                            iDecimalPlaces = clsFunctions.Get_Integer(clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].Total.sDecimalPlaces);
                                        }

                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax != null)
                                        {
                                            dGesamtbetrag = (clsFunctions.Get_Double(clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax, false) / Math.Pow(10, iDecimalPlaces));
                                        }

                                        // Copied even when null. The value decides enumWaehrung in
                                        // the switch before saving.
                                        sCurrencyCode = clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].Total.sCurrencyCode;
                                    }

                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_GuestCount != null)
                                    {
                                        // Counts from all guest count entries of all room stays
                                        // are added together into the one booking room entry.
                                        for (Int32 h = 0; h < clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_GuestCount.Count; h++)
                                        {
                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_GuestCount[h].sAgeQualifyingCode != null)
                                            {
                                                string sAgeQualifyingCode = clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_GuestCount[h].sAgeQualifyingCode;
                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_GuestCount[h].sCount != null)
                                                {
                                                    string sCount = clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_GuestCount[h].sCount;
                                                    // Only age qualifying code "10" counts toward
                                                    // adults. Every other code, whatever its value, is
                                                    // added to the children, so two entries "10"/2 and
                                                    // "8"/1 give 2 adults and 1 child.
                                                    if (sAgeQualifyingCode == "10")
                                                    {
                                                        clsV5BuchbareZimmer.iAnzahlErwachsene = clsV5BuchbareZimmer.iAnzahlErwachsene + clsFunctions.Get_Integer(sCount);
                                                    }
                                                    else
                                                    {
                                                        clsV5BuchbareZimmer.iAnzahlKinder = clsV5BuchbareZimmer.iAnzahlKinder + clsFunctions.Get_Integer(sCount);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ResGuestRPH != null)
                                    {
                                        for (Int32 h = 0; h < clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ResGuestRPH.Count; h++)
                                        {
                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ResGuestRPH[h].sRPH != null)
                                            {
                                                // Gathers the guest references of every room stay
                                                // into one list. The guest loop further down uses it
                                                // as a filter.
                                                lisGuestID.Add(clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ResGuestRPH[h].sRPH);
                                            }
                                        }
                                    }

                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ServiceRPH != null)
                                    {
                                        for (Int32 h = 0; h < clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ServiceRPH.Count; h++)
                                        {
                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ServiceRPH[h].sRPH != null)
                                            {
                                                // Likewise gathers service references. Only services
                                                // listed here can become extras.
                                                lisServiceID.Add(clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_ServiceRPH[h].sRPH);
                                            }
                                        }
                                    }

                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate != null)
                                    {
                                        for (Int32 h = 0; h < clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate.Count; h++)
                                        {
                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].sRoomID != null)
                                            {
                                                string sKategorieId = clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].sRoomID;
                                                // Translates the channel's room id into the system's
                                                // room category id through the stored
                                                // "VIATO"/"KATEGORIE_ID" mapping for this hotel and
                                                // channel. Each room rate with a RoomID overwrites
                                                // the previous result.
                                                gZimmerkategoriId = clsFunctions.Get_EinstellungIdZumMapping(sHotelId, sKategorieId, "VIATO", "KATEGORIE_ID", clsViato.Id.ToString());
                                            }

                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].sEffectiveDate != null)
                                            {
                                                string sEffectiveDate = clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].sEffectiveDate;

                                                // One price entry is created per room rate that has
                                                // an effective date. Its date comes from
                                                // Get_Datetime on that string.
                                                IBE.V5.Preis clsV5Preis = new IBE.V5.Preis();
                                                clsV5Preis.Datum = clsFunctions.Get_Datetime(sEffectiveDate);
                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].List_Rate != null)
                                                {
                                                    for (Int32 k = 0; k < clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].List_Rate.Count; k++)
                                                    {
                                                        // If a room rate holds several Rate elements, each
                                                        // Base overwrites dPreisNormal, so the last one with
                                                        // an amount decides the price. The same decimal
                                                        // scaling as for the total applies.
                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].List_Rate[k].Base != null)
                                                        {
                                                            Int32 iDecimalPlaces = 0;

                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].List_Rate[k].Base.sDecimalPlaces != null)
                                                            {
                                                                iDecimalPlaces = clsFunctions.Get_Integer(clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].List_Rate[k].Base.sDecimalPlaces);
                                                            }

                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].List_Rate[k].Base.sAmountAfterTax != null)
                                                            {
                                                                clsV5Preis.dPreisNormal = (clsFunctions.Get_Double(clsAntwortBuchungenHotel.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[h].List_Rate[k].Base.sAmountAfterTax, false) / Math.Pow(10, iDecimalPlaces));
                                                            }
                                                        }
                                                    }
                                                }

                                                // Added even when no Rate has a Base amount. The
                                                // entry then carries only its date and an unset
                                                // normal price.
                                                clsV5Raten.List_Preise.Add(clsV5Preis);
                                            }
                                        }
                                    }

                                    // Uses the category found so far, which is Guid.Empty when no
                                    // room rate had a RoomID.
                                    clsV5Zimmer.Id = gZimmerkategoriId;
                                    // The rate's overall price comes from the room stay total
                                    // computed above, after the decimal scaling.
                                    clsV5Raten.dGesamtpreis = dGesamtbetrag - dGesamtMwSt;
                                    clsV5RatenArrangement.List_Raten.Add(clsV5Raten);
                                    clsV5Zimmer.List_RatenArrangement.Add(clsV5RatenArrangement);
                                    // The booking room entry ends up holding the room object,
                                    // which in turn holds the arrangement and its rate with all
                                    // collected daily prices.
                                    clsV5BuchbareZimmer.List_Zimmer.Add(clsV5Zimmer);
                                }

                                // Services are read after all room stays, so lisServiceID already
                                // holds every service reference of the reservation.
                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service != null)
                                {
                                    for (Int32 j = 0; j < clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service.Count; j++)
                                    {
                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].sServiceRPH != null)
                                        {
                                            if (lisServiceID.Contains(clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].sServiceRPH))
                                            {
                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].sInclusive != null)
                                                {
                                                    // Only services explicitly marked Inclusive "false"
                                                    // (case and surrounding spaces ignored) become
                                                    // chargeable extras. Inclusive services and services
                                                    // without the attribute are dropped.
                                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].sInclusive.ToString().Trim().ToUpper() == "FALSE")
                                                    {
                                                        IBE.V5.Extraleistung clsV5Extraleistung = new IBE.V5.Extraleistung();
                                                        // Not linked to any configured extra of the hotel;
                                                        // it carries only the price, quantity and pricing
                                                        // type sent by the channel.
                                                        clsV5Extraleistung.Id = Guid.Empty;

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price != null)
                                                        {
                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.Total != null)
                                                            {
                                                                Int32 iDecimalPlaces = 0;

                                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.Total.sDecimalPlaces != null)
                                                                {
                                                                    iDecimalPlaces = clsFunctions.Get_Integer(clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.Total.sDecimalPlaces);
                                                                }

                                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.Total.sAmountAfterTax != null)
                                                                {
                                                                    // The Total amount is scaled by its DecimalPlaces
                                                                    // and written to both the price and the single
                                                                    // price, so both fields hold the service's total.
                                                                    clsV5Extraleistung.dPreis = (clsFunctions.Get_Double(clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.Total.sAmountAfterTax, false) / Math.Pow(10, iDecimalPlaces));
                                                                    clsV5Extraleistung.dEinzelpreis = (clsFunctions.Get_Double(clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.Total.sAmountAfterTax, false) / Math.Pow(10, iDecimalPlaces));
                                                                }
                                                            }

                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.sNumberOfUnits != null)
                                                            {
                                                                // Quantity is taken only from NumberOfUnits. Without
                                                                // it the extra keeps the quantity default of a new
                                                                // Extraleistung.
                                                                clsV5Extraleistung.iMenge = clsFunctions.Get_Integer(clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].Price.sNumberOfUnits);
                                                            }
                                                        }

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].sServicePricingType != null)
                                                        {
                                                            string sServicePricingType = clsAntwortBuchungenHotel.List_HotelReservation[i].List_Service[j].sServicePricingType;
                                                            // The pricing type text is compared trimmed and in
                                                            // upper case. "Per Stay" maps to per room, "Per
                                                            // Person" to per person, "Per Night" to per room per
                                                            // day, and "Per Person per Night" to per person per
                                                            // day. Any other text leaves the default of a new
                                                            // Extraleistung.
                                                            if (sServicePricingType.ToString().Trim().ToUpper() == "PER STAY")
                                                            {
                                                                clsV5Extraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
                                                            }
                                                            else if (sServicePricingType.ToString().Trim().ToUpper() == "PER PERSON")
                                                            {
                                                                clsV5Extraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson;
                                                            }
                                                            else if (sServicePricingType.ToString().Trim().ToUpper() == "PER NIGHT")
                                                            {
                                                                clsV5Extraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag;
                                                            }
                                                            else if (sServicePricingType.ToString().Trim().ToUpper() == "PER PERSON PER NIGHT")
                                                            {
                                                                clsV5Extraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag;
                                                            }
                                                        }

                                                        clsV5BuchbareZimmer.List_Extraleistungen.Add(clsV5Extraleistung);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }

                                // Guest profiles are taken only for ResGuests whose RPH was
                                // referenced by a room stay. Each profile with a person name
                                // becomes one guest.
                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest != null)
                                {
                                    for (Int32 j = 0; j < clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest.Count; j++)
                                    {
                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].sResGuestRPH != null)
                                        {
                                            if (lisGuestID.Contains(clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].sResGuestRPH))
                                            {
                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo != null)
                                                {
                                                    for (Int32 h = 0; h < clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo.Count; h++)
                                                    {
                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile != null)
                                                        {
                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer != null)
                                                            {
                                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.PersonName != null)
                                                                {
                                                                    IBE.V5.Gast clsV5Gast = new IBE.V5.Gast();
                                                                    // Guests are numbered from 1 in the order they are
                                                                    // added, across all ResGuests of this reservation.
                                                                    clsV5Gast.iNummer = clsV5BuchbareZimmer.List_Gaeste.Count + 1;


                                                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.PersonName.sCdataGivenName != null)
                                                                    {
                                                                        clsV5Gast.sVorname = clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.PersonName.sCdataGivenName;
                                                                    }

                                                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.PersonName.sCdataSurname != null)
                                                                    {
                                                                        clsV5Gast.sNachname = clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.PersonName.sCdataSurname;
                                                                    }

                                                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.sGender != null)
                                                                    {
                                                                        // The gender is compared trimmed and in upper case:
                                                                        // "MALE" gives Herr, "FEMALE" gives Frau, and any
                                                                        // other text gives no information. A missing gender
                                                                        // leaves the salutation default of a new Gast.
                                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.sGender.ToString().Trim().ToUpper() == "MALE")
                                                                        {
                                                                            clsV5Gast.enumAnrede = Admin.Verwaltung.EnumAnrede.Herr;
                                                                        }
                                                                        else if (clsAntwortBuchungenHotel.List_HotelReservation[i].List_ResGuest[j].List_ProfileInfo[h].Profile.Customer.sGender.ToString().Trim().ToUpper() == "FEMALE")
                                                                        {
                                                                            clsV5Gast.enumAnrede = Admin.Verwaltung.EnumAnrede.Frau;
                                                                        }
                                                                        else
                                                                        {
                                                                            clsV5Gast.enumAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                                                        }
                                                                    }

                                                                    clsV5BuchbareZimmer.List_Gaeste.Add(clsV5Gast);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The global info supplies the channel's reservation number and
                                // the buyer's contact data for the booking.
                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo != null)
                                {
                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID != null)
                                    {
                                        for (Int32 j = 0; j < clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID.Count; j++)
                                        {
                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value != null)
                                            {
                                                // The last non-null ResID value wins. This number is
                                                // the key for the duplicate check, for finding
                                                // earlier versions on MODIFIED and CANCEL, and for
                                                // the acknowledgment entry.
                                                clsV5IBE.sFremdsystemReservierungNr = clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value;
                                            }
                                        }
                                    }

                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo != null)
                                    {
                                        // If several profiles are present, later ones overwrite
                                        // the buyer's address, name and email. Phone numbers from
                                        // all of them are appended.
                                        for (Int32 j = 0; j < clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo.Count; j++)
                                        {
                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile != null)
                                            {
                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer != null)
                                                {
                                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer != null)
                                                    {
                                                        // Address parts are copied one by one, so a partial
                                                        // address only sets the parts it contains and leaves
                                                        // the rest unchanged.
                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address != null && clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCdataAddressLine != null)
                                                        {
                                                            clsV5IBE.sBestellerStrasse = clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCdataAddressLine;
                                                        }

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address != null && clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCdataCityName != null)
                                                        {
                                                            clsV5IBE.sBestellerOrt = clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCdataCityName;
                                                        }

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address != null && clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCdataPostalCode != null)
                                                        {
                                                            clsV5IBE.sBestellerPlz = clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCdataPostalCode;
                                                        }

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address != null && clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.CountryName != null)
                                                        {
                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.CountryName.sCode != null)
                                                            {
                                                                // Get_Land converts the channel's country code into
                                                                // the system's country enum, replacing the Germany
                                                                // default.
                                                                clsV5IBE.enumBestellerLand = clsFunctions.Get_Land(clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.CountryName.sCode);
                                                            }
                                                        }

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName != null)
                                                        {
                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sCdataGivenName != null)
                                                            {
                                                                clsV5IBE.sBestellerVorname = clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sCdataGivenName;
                                                            }

                                                            if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sCdataSurname != null)
                                                            {
                                                                clsV5IBE.sBestellerNachname = clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sCdataSurname;
                                                            }
                                                        }

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.List_Telephone != null)
                                                        {
                                                            for (Int32 k = 0; k < clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.List_Telephone.Count; k++)
                                                            {
                                                                if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.List_Telephone[k].sPhoneNumber != null)
                                                                {
                                                                    if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.List_Telephone[k].sPhoneTechType != null)
                                                                    {
                                                                        // Numbers with phone tech type "3" or without a tech
                                                                        // type are skipped. The rest are joined with ", ",
                                                                        // so numbers A and B become "A, B".
                                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.List_Telephone[k].sPhoneTechType != "3")
                                                                        {
                                                                            if (!String.IsNullOrWhiteSpace(clsV5IBE.sBestellerTelefon))
                                                                            {
                                                                                clsV5IBE.sBestellerTelefon += ", ";
                                                                            }
                                                                            clsV5IBE.sBestellerTelefon += clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.List_Telephone[k].sPhoneNumber;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        if (clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.sCdataEmail != null)
                                                        {
                                                            // The last profile carrying an email sets the buyer
                                                            // email.
                                                            clsV5IBE.sBestellerEmail = clsAntwortBuchungenHotel.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.sCdataEmail;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                clsV5IBE.sHotelId = sHotelId;
                                clsV5IBE.Anreise = dtAnreise;
                                clsV5IBE.Abreise = dtAbreise;

                                // The currency text is compared trimmed and in upper case. Only
                                // EUR, GBP, USD and CHF are recognized, and every other code is
                                // stored as Euro.
                                switch (sCurrencyCode.Trim().ToUpper())
                                {
                                    case "EUR":
                                        clsV5IBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                        break;
                                    case "GBP":
                                        clsV5IBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund;
                                        break;
                                    case "USD":
                                        clsV5IBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar;
                                        break;
                                    case "CHF":
                                        clsV5IBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken;
                                        break;
                                    default:
                                        clsV5IBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                        break;
                                }

                                // The room entry is attached before the status branches, because
                                // Insert_Buchung receives the complete IBE object with its rooms.
                                clsV5IBE.List_BuchbareZimmer.Add(clsV5BuchbareZimmer);
                                // The status is compared trimmed and in upper case. Any status
                                // other than BOOK, MODIFIED or CANCEL stores nothing but still
                                // leaves the reservation acknowledged.
                                if (sResStatus.Trim().ToUpper() == "BOOK")
                                {
                                    // A BOOK whose channel reservation number already exists for
                                    // the hotel is not inserted again. Because the flag stays
                                    // true, a repeated delivery is simply acknowledged once more.
                                    if (clsFunctions.Check_ReservierungVorhanden(sHotelId, "", clsV5IBE.sFremdsystemReservierungNr) == false)
                                    {
                                        // clsV5IBE is passed by reference, so Insert_Buchung can
                                        // change it before the statistics are written. Statistics
                                        // are written only after a successful insert.
                                        if (clsZusammenfassungFunctions.Insert_Buchung(ref clsV5IBE, "", "", false, false, true, false))
                                        {
                                            clsFunctions.Write_StatistikV5(clsV5IBE, "Viato");
                                        }
                                        else
                                        {
                                            // A failed insert keeps the reservation out of the
                                            // acknowledgment report.
                                            bFehler = false;
                                        }
                                    }
                                }
                                else if (sResStatus.Trim().ToUpper() == "MODIFIED")
                                {
                                    // Earlier versions of the booking are found by the channel's
                                    // reservation number taken from the global info.
                                    string sResOriginId = clsV5IBE.sFremdsystemReservierungNr;

                                    IBE.V5.Reservierung clsV5ReservierungAlt = clsFunctions.Get_ReservierungAltV5(sResOriginId, sHotelId, "", "", false, "", true);
                                    if (clsV5ReservierungAlt.Id != Guid.Empty)
                                    {
                                        // The loop ends only when the lookup returns an empty Id.
                                        // Each pass must therefore leave the found reservation no
                                        // longer returned by Get_ReservierungAltV5; otherwise the
                                        // loop repeats on the same record.
                                        while (clsV5ReservierungAlt.Id != Guid.Empty)
                                        {
                                            // Each earlier version is marked as edited, its
                                            // availability is handled through
                                            // Set_VerfuegbarkeitBuchungBearbeitet, and the edit is
                                            // counted in the statistics before the next lookup.
                                            clsFunctions.Set_StatusReservierungBearbeitet(clsV5ReservierungAlt.Id, sHotelId);
                                            clsFunctions.Set_VerfuegbarkeitBuchungBearbeitet(clsV5ReservierungAlt);
                                            clsFunctions.Write_StatistikBearbeitetV5(clsV5ReservierungAlt, "Viato");

                                            clsV5ReservierungAlt = clsFunctions.Get_ReservierungAltV5(sResOriginId, sHotelId, "", "", false, "", true);
                                        }
                                    }

                                    // Unlike the BOOK branch, this insert passes the result of the
                                    // last lookup's sResNr and sResCode and true as its final
                                    // argument. It runs even when no earlier version was found.
                                    if (clsZusammenfassungFunctions.Insert_Buchung(ref clsV5IBE, clsV5ReservierungAlt.sResNr, clsV5ReservierungAlt.sResCode, false, false, true, true))
                                    {
                                        clsFunctions.Write_StatistikV5(clsV5IBE, "Viato");
                                    }
                                    else
                                    {
                                        bFehler = false;
                                    }
                                }
                                else if (sResStatus.Trim().ToUpper() == "CANCEL")
                                {
                                    string sResOriginId = clsV5IBE.sFremdsystemReservierungNr;

                                    // Deletes every stored version found under the channel
                                    // reservation number, one per lookup, until the lookup returns
                                    // an empty Id.
                                    IBE.V5.Reservierung clsV5ReservierungAlt = clsFunctions.Get_ReservierungAltV5(sResOriginId, sHotelId, "", "", false, "", true);
                                    while (clsV5ReservierungAlt.Id != Guid.Empty)
                                    {
                                        // The flag takes the result of the most recent delete
                                        // only. If no version exists at all, it stays true and the
                                        // cancellation is still acknowledged.
                                        bFehler = clsStornierungFunctions.Delete_Reservierung(clsV5ReservierungAlt, false, "Viato");
                                        clsV5ReservierungAlt = clsFunctions.Get_ReservierungAltV5(sResOriginId, sHotelId, "", "", false, "", true);
                                    }
                                }

                                if (bFehler)
                                {
                                    // The acknowledgment identifies the reservation by the
                                    // channel's reservation number with unique id type "14". A
                                    // null number, when the global info supplied none, is passed
                                    // on as it is.
                                    clsNotifReport.List_HotelReservation.Add(new OTA_NotifReportRQ.HotelReservation { UniqueID = new OTA_NotifReportRQ.UniqueID { sID = clsV5IBE.sFremdsystemReservierungNr, sType = "14" } });
                                }
                            }
                        }
                    }
                }

                // Runs once per call, after every reservation has been handled, and also when
                // nothing was acknowledged.
                clsSuccess.List_HotelNotifReport.Add(clsNotifReport);
                clsReportFunctions.Send_ReservierungSuccess(clsSuccess, sHotelId);
            }
            catch (Exception ex)
            {
                // The error is written to the protocol and sent by mail under the hotel id, with
                // the class and method name taken at runtime.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrowing leaves the caller to handle the failure with the original stack
                // trace. Reservations stored before the exception stay stored, but since the send
                // step is skipped, none of them are acknowledged.
                throw;
            }
        }
    }
}
