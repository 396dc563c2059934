/*
 * Turns an incoming SOAP reservation notification into a booking in the internal IBE model and
 * returns a SOAP response string. Save_Reservierung deserializes the envelope and maps the partner
 * hotel code to an internal hotel id. It then checks the sender's credentials, the hotel id and
 * whether the hotel's Webservice channel is active, and answers each failed check with an error
 * built by OTA_HotelResNotifRSFunctions. A reservation already stored under its partner booking
 * number is answered with success without being rebuilt. Otherwise room, rates, nightly prices,
 * guest counts, payment card, guests and board are assembled into one IBE object graph. That graph
 * is stored through ZusammenfassungFunctions with up to five attempts, and a success or error
 * response is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Holds no fields, so every call to Save_Reservierung creates its own helper objects and calls
    /// share no state through an instance.
    /// </summary>
    public class OTA_HotelResNotifRQFunctions
    {
        #region +++ Save_Reservierung +++

        /// <summary>
        /// Speichert die Reservierung im Supportsystem
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="List_Systeme">Liste mit allen sendenden Systemen</param>
        /// <param name="sXml">Reservierungsdaten von Expedia</param>
        /// <returns>Antwort Xml</returns>
        public string Save_Reservierung(ref string sHotelId, List<global::IxneDex.BusinessLayer.Systeme> List_Systeme, string sXml)
        {
            // Shared helper for hotel id mapping, existence checks, text-to-date and
            // text-to-number parsing, statistics and error logging. It is created before the try
            // block so the catch block can still use it for logging.
            IxneDex.BusinessLayer.Functions functions = new IxneDex.BusinessLayer.Functions();

            try
            {
                // Source label passed to every response builder below. Unlike IBEDaten.sQuelle, it
                // is never replaced by the POS requestor id.
                string sQuelle = "Expedia";

                // Credentials start empty, so a header without an Authentication element, or
                // without one of its two values, ends in the authentication error branch below.
                string sSystemBenutzer = "";
                string sSystemPasswort = "";

                // ExpediaFunctions loads the hotel's interface settings for a channel, and
                // KategorieFunctions loads the room category once its id has been found through
                // mapping.
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.ExpediaFunctions ExpediaFunctions = new IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.ExpediaFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();

                // Supplies board surcharge price lists, used near the end to split the board cost
                // out of the room total.
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();

                // The whole SOAP envelope is deserialized from the raw request string. Malformed
                // XML throws here and reaches the catch block, which logs and rethrows, so
                // unreadable input produces an exception for the caller rather than a SOAP error
                // response.
                XmlSerializer mySerializer = new XmlSerializer(typeof(OTA_HotelResNotifRQ.SoapEnvelope));
                // This parsed envelope is passed to every Create_Error and Create_Success call
                // below, alongside the hotel id and the source label.
                OTA_HotelResNotifRQ.SoapEnvelope OTA_HotelResNotifRQ_Ist_SoapEnvelope = (OTA_HotelResNotifRQ.SoapEnvelope)mySerializer.Deserialize(new System.IO.StringReader(sXml));

                // +++ HotelId +++
                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo != null)
                {
                    // The supplier hotel code is read only when the whole PayloadReference path
                    // exists. Otherwise sHotelId keeps the caller's value and is judged by
                    // Check_HotelId further down.
                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode != null)
                    {
                        // The partner hotel code first lands in the ref parameter and is replaced
                        // on the next line by the internal id that Get_HotelIdIxneDex finds for
                        // the EXPEDIA system.
                        sHotelId = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode;
                        // Because sHotelId is a ref parameter, the caller sees this mapped id even
                        // when an error response or an exception follows.
                        sHotelId = functions.Get_HotelIdIxneDex(sHotelId, "EXPEDIA", false);
                    }

                    // +++ Pruefung Webservice-Zugang +++
                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication != null)
                    {
                        // Username and password are taken independently. A missing value stays
                        // empty and fails the non-blank check below.
                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sUsername != null) { sSystemBenutzer = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sUsername; }
                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sPassword != null) { sSystemPasswort = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sPassword; }
                    }
                }

                // Both values must be non-blank. Either one blank leads straight to error 1001 in
                // the else branch without List_Systeme being consulted.
                if (!String.IsNullOrWhiteSpace(sSystemBenutzer) && !String.IsNullOrWhiteSpace(sSystemPasswort))
                {
                    // Finds a configured sending system whose sRequestorId and sPasswort both
                    // match after trimming and upper-casing, so " abc" and "ABC" compare equal. No
                    // match yields null and error 1001.
                    global::IxneDex.BusinessLayer.Systeme System_Temp = List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemBenutzer.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper());
                    if (System_Temp == null)
                    {
                        IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                        // Each error response receives an empty first argument, the partner error
                        // code and text, the current hotel id, the source label and the parsed
                        // envelope. The built string is returned at once, so no later step runs.
                        return OTA_HotelResNotifRSFunctions.Create_Error("", "1001", "Authentication error: invalid username or password.", sHotelId, sQuelle, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                    }
                }
                else
                {
                    IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                    // Same error 1001 as for a failed match, so the sender cannot tell a blank
                    // credential from a wrong one.
                    return OTA_HotelResNotifRSFunctions.Create_Error("", "1001", "Authentication error: invalid username or password.", sHotelId, sQuelle, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                }

                // +++ Pruefung HotelId +++
                if (!functions.Check_HotelId(sHotelId))
                {
                    // Reached when Check_HotelId rejects the mapped id. This includes a request
                    // without a supplier hotel code, where the caller's original sHotelId is
                    // checked instead. The answer is error 3202.
                    IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                    return OTA_HotelResNotifRSFunctions.Create_Error("", "3202", "The property Identifier is missing or invalid", sHotelId, sQuelle, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                }

                // +++ Pruefung ob HotelId ueberhaupt Expedia.Webservice aktiv hat +++
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Expedia Expedia_Temp = ExpediaFunctions.Get_Expedia(sHotelId, "Webservice");
                // Expedia_Temp holds the hotel's settings for the "Webservice" channel. Its Id,
                // its L_R list and its bReservierungen flag are all used further down. An inactive
                // channel is answered with error 3206.
                if (!Expedia_Temp.bAktiv)
                {
                    IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                    return OTA_HotelResNotifRSFunctions.Create_Error("", "3206", "Your system is not allowed to send data for this Hotel ID", sHotelId, sQuelle, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                }

                // +++ Reservierungsdaten holen +++
                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations != null)
                {
                    // Gate for the final success response. It only turns false directly before the
                    // error return that follows failed storage.
                    bool bOk = true;

                    // Partner booking number. It stays empty when UniqueID or its sID is missing,
                    // and both duplicate checks then run with an empty number.
                    string sBuchungsnummerFS = "";
                    // Booking date text, filled from the ResGlobalInfo ids below and later parsed
                    // by Get_Datetime.
                    string sDatumBuchung = "";

                    // First duplicate check: a reservation already stored for this hotel under
                    // this partner number is answered with success at once. A resent notification
                    // therefore creates no second booking.
                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.UniqueID != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.UniqueID.sID != null)
                    {
                        sBuchungsnummerFS = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.UniqueID.sID;

                        if (functions.Check_ReservierungVorhanden(sHotelId, "", sBuchungsnummerFS))
                        {
                            IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                            // At this point sDatumBuchung is still empty, because the booking date
                            // is read only in the block that follows.
                            return OTA_HotelResNotifRSFunctions.Create_Success(sHotelId, sQuelle, sBuchungsnummerFS, sDatumBuchung, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                        }
                    }

                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.ResGlobalInfo != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.ResGlobalInfo.List_HotelReservationID != null)
                    {
                        // Every id entry carrying a date overwrites sDatumBuchung, so the last
                        // dated entry wins. With entries dated, undated, dated, the date of the
                        // third entry is kept.
                        for (int i = 0; i < OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.ResGlobalInfo.List_HotelReservationID.Count; i++)
                        {
                            if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.ResGlobalInfo.List_HotelReservationID[i].sResID_Date != null)
                            {
                                sDatumBuchung = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.ResGlobalInfo.List_HotelReservationID[i].sResID_Date;
                            }
                        }
                    }

                    // +++ Reservierung noch nicht vorhanden +++
                    if (Expedia_Temp.bReservierungen)
                    {
                        // A booking is built and stored only when the hotel's settings have
                        // bReservierungen set. When the flag is off, the code skips to the success
                        // response below without storing anything.
                        IxneDex.BusinessLayer.IBE.V5.ZusammenfassungFunctions ZusammenfassungFunctions = new IBE.V5.ZusammenfassungFunctions();
                        // Root of the booking graph. IBE holds orderer and payment data and a list
                        // of BuchbareZimmer; each BuchbareZimmer holds Zimmer, each Zimmer holds
                        // RatenArrangement, each arrangement holds Raten, and each rate holds
                        // Preise. The raw request is kept in sXml. Salutations start as
                        // KeineAngabe and countries as Deutschland, and no later step in this
                        // method changes them.
                        IxneDex.BusinessLayer.IBE.V5.IBE IBEDaten = new IBE.V5.IBE()
                        {
                            List_BuchbareZimmer = new List<IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer>(),
                            sFremdsystemReservierungNr = sBuchungsnummerFS,
                            sQuelle = sQuelle,
                            sHotelId = sHotelId,
                            sXml = sXml,
                            enumBestellerAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe,
                            enumRechnungAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe,
                            enumBestellerLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
                            enumRechnungLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland
                        };
                        // The booking date is parsed from sDatumBuchung, which may be empty when
                        // no dated reservation id was sent. What the date becomes in that case
                        // depends on Get_Datetime.
                        IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer BuchbaresZimmer = new IBE.V5.BuchbareZimmer()
                        {
                            DateTime_Buchungsdatum = functions.Get_Datetime(sDatumBuchung),
                            bAktiv = true,
                            List_Zimmer = new List<IxneDex.BusinessLayer.IBE.V5.Zimmer>(),
                            List_Extraleistungen = new List<IxneDex.BusinessLayer.IBE.V5.Extraleistung>(),
                            List_Verpflegungen = new List<IxneDex.BusinessLayer.IBE.V5.Verpflegung>(),
                            List_Gaeste = new List<IxneDex.BusinessLayer.IBE.V5.Gast>()
                        };

                        // Its Id is set further down to the mapped category id. This single room
                        // object is later added once per booked unit.
                        IxneDex.BusinessLayer.IBE.V5.Zimmer IBE_Zimmer = new IBE.V5.Zimmer()
                        {
                            bAktiv = true,
                            List_RatenArrangement = new List<IxneDex.BusinessLayer.IBE.V5.RatenArrangement>()
                        };
                        // Only one arrangement and one rate are built per notification. All
                        // nightly prices from all RoomRate entries end up in that single rate.
                        IxneDex.BusinessLayer.IBE.V5.RatenArrangement Arrangement = new IBE.V5.RatenArrangement()
                        {
                            bAktiv = true,
                            List_Raten = new List<IxneDex.BusinessLayer.IBE.V5.Raten>()
                        };
                        // Rate collects one Preis per nightly rate entry and carries the total
                        // price, which is reduced later by any board price.
                        IxneDex.BusinessLayer.IBE.V5.Raten Rate = new IBE.V5.Raten()
                        {
                            bAktiv = true,
                            List_Preise = new List<IxneDex.BusinessLayer.IBE.V5.Preis>()
                        };

                        // +++ Merker fuer Expedia Collect +++
                        bool bExpediaCollect = false;

                        // Special requests are collected as "text, " pieces, and the trailing
                        // separator is cut off once the loop ends.
                        string sSonderwuensche = "";

                        // Room count taken from the RoomRate entries. The same room object is
                        // added this many times at the end, and zero leaves List_Zimmer empty.
                        int iAnzahlZimmer = 0;

                        // Board id taken from the rate mapping. It stays Guid.Empty when no rate
                        // code matches, and the board step is then skipped.
                        Guid Verpflegung_Id = Guid.Empty;

                        // +++ Reservierungsspezifische Merkmale +++
                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.POS != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.POS.Source != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.POS.Source.RequestorID != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.POS.Source.RequestorID.sID != null)
                        {
                            // IBEDaten.sQuelle is replaced by the POS requestor id when present,
                            // while the local sQuelle used for the responses stays "Expedia".
                            IBEDaten.sQuelle = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.POS.Source.RequestorID.sID;
                        }

                        // Category, dates, prices, counts, total, payment and special requests are
                        // read only when a RoomStay exists. Guests are read separately below, but
                        // still inside this RoomStays block.
                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays != null)
                        {
                            if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay != null)
                            {
                                // Stays null when no room type code is sent. The rate mapping
                                // lookup below reads its Id.
                                IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie_Temp = null;

                                // +++ Kategorie +++
                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.RoomTypes != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.RoomTypes.RoomType != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.RoomTypes.RoomType.sRoomTypeCode != null)
                                {
                                    string sMappingKategorie = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.RoomTypes.RoomType.sRoomTypeCode;

                                    // Maps the partner room type code to an internal category id
                                    // through the EXPEDIA KATEGORIE_ID mapping, scoped to this
                                    // hotel and to the Id of its Webservice settings.
                                    IBE_Zimmer.Id = functions.Get_EinstellungIdZumMapping(sHotelId, sMappingKategorie, "EXPEDIA", "KATEGORIE_ID", Expedia_Temp.Id.ToString(), "");

                                    // Guid.Empty means no mapping was found, and error 3203 is
                                    // returned before anything is stored.
                                    if (IBE_Zimmer.Id == Guid.Empty)
                                    {
                                        IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                                        return OTA_HotelResNotifRSFunctions.Create_Error("", "3203", "The Room Type Code is missing or invalid", sHotelId, sQuelle, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                                    }

                                    // The category is loaded so that the rate mapping below
                                    // matches only entries whose RId equals its Id.
                                    Kategorie_Temp = KategorieFunctions.Get_Kategorie(IBE_Zimmer.Id, "", sHotelId);
                                }

                                // +++ Timespan +++
                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.TimeSpan != null)
                                {
                                    // Arrival and departure are taken directly from the TimeSpan
                                    // start and end values.
                                    IBEDaten.Anreise = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.TimeSpan.DateTime_Start;

                                    IBEDaten.Abreise = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.TimeSpan.DateTime_End;

                                    // Only the date parts are compared. Arrival after departure
                                    // gives error 3207, while arrival and departure on the same
                                    // day are accepted.
                                    if (IBEDaten.Anreise.Date > IBEDaten.Abreise.Date)
                                    {
                                        IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                                        return OTA_HotelResNotifRSFunctions.Create_Error("", "3207", "The Check-out date is missing or invalid", sHotelId, sQuelle, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                                    }
                                }

                                // +++ Raten +++
                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate != null)
                                {
                                    // Each RoomRate carries a unit count, a rate plan code and
                                    // nightly rates. Count and mapped board id are overwritten per
                                    // entry, so the last entry wins, while prices from every entry
                                    // are appended to the one Rate.
                                    for (int i = 0; i < OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate.Count; i++)
                                    {
                                        // +++ Anzahl +++
                                        iAnzahlZimmer = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].iNumberOfUnits;

                                        // +++ Verpflegung mit Suffix "A" wird ignoriert (Ausnahme Expedia Collect) +++
                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].sRatePlanCode != null)
                                        {
                                            string sMappingRate = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].sRatePlanCode;

                                            // A rate plan code ending in "A" or "a" loses that
                                            // last character before mapping and sets
                                            // bExpediaCollect, so "XYZA" is looked up as "XYZ".
                                            // Once set, the flag is never cleared by a later rate.
                                            if (sMappingRate.ToUpper().EndsWith("A"))
                                            {
                                                sMappingRate = sMappingRate.Substring(0, sMappingRate.Length - 1);
                                                bExpediaCollect = true;
                                            }

                                            // Picks the first L_R entry whose sMapSys contains the
                                            // code as a substring and whose RId equals the
                                            // category id, and its VId becomes the board id. With
                                            // no match, Verpflegung_Id keeps any value taken from
                                            // an earlier rate.
                                            IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping Mapping_Temp = Expedia_Temp.L_R.FirstOrDefault(x => x.sMapSys.Contains(sMappingRate) && x.RId == Kategorie_Temp.Id);
                                            if (Mapping_Temp != null)
                                            {
                                                Verpflegung_Id = Mapping_Temp.VId;
                                            }
                                        }

                                        // +++ Preise +++
                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate != null)
                                        {
                                            // One Preis is added per Rate entry, dated by that
                                            // entry's EffectiveDate.
                                            for (int j = 0; j < OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate.Count; j++)
                                            {
                                                // The amount is reset for each nightly entry, so an
                                                // entry without Base starts from zero plus its
                                                // additional guest amounts.
                                                double dPreisKeineVerpflegung = 0;

                                                // +++ Grundpreis +++
                                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate[j].Base != null)
                                                {
                                                    // The base amount before tax is the starting point
                                                    // for the nightly price.
                                                    dPreisKeineVerpflegung = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate[j].Base.dAmountBeforeTax;
                                                }

                                                // +++ Gaeste +++
                                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate[j].List_AdditionalGuestAmount != null)
                                                {
                                                    for (int k = 0; k < OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate[j].List_AdditionalGuestAmount.Count; k++)
                                                    {
                                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate[j].List_AdditionalGuestAmount[k].Amount != null)
                                                        {
                                                            // Additional guest amounts before tax are added onto
                                                            // the base. For example, a base of 80 with
                                                            // additional amounts of 20 and 15 stores 115 as
                                                            // dPreisNormal for that night.
                                                            dPreisKeineVerpflegung = dPreisKeineVerpflegung + OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate[j].List_AdditionalGuestAmount[k].Amount.dAmountBeforeTax;
                                                        }
                                                    }
                                                }

                                                Rate.List_Preise.Add(new IBE.V5.Preis() { Datum = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_RoomRate[i].List_Rate[j].DateTime_EffectiveDate, dPreisNormal = dPreisKeineVerpflegung });
                                            }
                                        }
                                    }
                                }

                                // +++ Gaeste +++
                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount != null)
                                {
                                    // Running position across all child GuestCount entries, so
                                    // ages from several entries fill consecutive iAlterKind slots.
                                    int iIndexAlter = 0;

                                    for (int i = 0; i < OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount.Count; i++)
                                    {
                                        // Age qualifying code 10 counts as adults, and the count
                                        // is assigned rather than added, so with two such entries
                                        // the last one wins. Every other code counts as children,
                                        // whose counts are summed.
                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAgeQualifyingCode == 10)
                                        {
                                            BuchbaresZimmer.iAnzahlErwachsene = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iCount;
                                        }
                                        else
                                        {
                                            BuchbaresZimmer.iAnzahlKinder = BuchbaresZimmer.iAnzahlKinder + OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iCount;

                                            // Writes the entry's single iAge once per child,
                                            // advancing iIndexAlter together with j. For example,
                                            // a non-adult entry with count 2 and age 5, followed
                                            // by one with count 1 and age 9, gives iAlterKind1 =
                                            // 5, iAlterKind2 = 5, iAlterKind3 = 9 and
                                            // iAnzahlKinder = 3.
                                            for (int j = 1; j <= OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iCount; iIndexAlter++, j++)
                                            {
                                                // Positions 0 to 9 fill iAlterKind1 to iAlterKind10.
                                                // An eleventh child or later still counts in
                                                // iAnzahlKinder, but no age is stored for it.
                                                switch (iIndexAlter)
                                                {
                                                    case 0:
                                                        BuchbaresZimmer.iAlterKind1 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 1:
                                                        BuchbaresZimmer.iAlterKind2 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 2:
                                                        BuchbaresZimmer.iAlterKind3 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 3:
                                                        BuchbaresZimmer.iAlterKind4 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 4:
                                                        BuchbaresZimmer.iAlterKind5 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 5:
                                                        BuchbaresZimmer.iAlterKind6 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 6:
                                                        BuchbaresZimmer.iAlterKind7 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 7:
                                                        BuchbaresZimmer.iAlterKind8 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 8:
                                                        BuchbaresZimmer.iAlterKind9 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                    case 9:
                                                        BuchbaresZimmer.iAlterKind10 = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.GuestCounts.List_GuestCount[i].iAge;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }

                                // +++ Endpreis +++
                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Total != null)
                                {
                                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Total.sCurrencyCode != null)
                                    {
                                        // The currency code is compared after trimming and
                                        // upper-casing, and unsupported codes fall back to Euro.
                                        // When Total carries no currency code, enumWaehrung keeps
                                        // whatever value it had before.
                                        switch (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Total.sCurrencyCode.Trim().ToUpper())
                                        {
                                            case "EUR": IBEDaten.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro; break;
                                            case "GBP": IBEDaten.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund; break;
                                            case "USD": IBEDaten.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar; break;
                                            case "CHF": IBEDaten.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken; break;
                                            default: IBEDaten.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro; break;
                                        }
                                    }

                                    // The after-tax total becomes the rate's total price. The
                                    // board step below may lower it.
                                    Rate.dGesamtpreis = Convert.ToDouble(OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Total.dAmountAfterTax);
                                }

                                // +++ Wenn Expedia Collect ist der Endkunde in der Zusammenfassung ausgefallen und Zahlart und Betrag nicht zugewiesen werden +++
                                if (!bExpediaCollect)
                                {
                                    // Runs when no rate plan code ended in "A". The card type
                                    // label is set to "Expedia Collect", the booking is marked
                                    // paid, and the amount and currency are filled in. A card code
                                    // in the guarantee block below replaces this label.
                                    IBEDaten.sKKTyp = "Expedia Collect";

                                    IBEDaten.bBezahlt = true;

                                    // The total is stored in hundredths as text, so 245.5 becomes
                                    // "24550". IBEDaten.sKKBetrag receives the same hundredths
                                    // added to the number Get_Double reads from its current text.
                                    BuchbaresZimmer.sKKBetrag = (Rate.dGesamtpreis * 100).ToString();
                                    IBEDaten.sKKBetrag = (functions.Get_Double(IBEDaten.sKKBetrag, false) + (Rate.dGesamtpreis * 100)).ToString();

                                    // The currency enum is turned back into its three-letter code
                                    // for the payment record, with EUR as the fallback.
                                    switch (IBEDaten.enumWaehrung)
                                    {
                                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro: IBEDaten.sKKWaehrung = "EUR"; break;
                                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar: IBEDaten.sKKWaehrung = "USD"; break;
                                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund: IBEDaten.sKKWaehrung = "GBP"; break;
                                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken: IBEDaten.sKKWaehrung = "CHF"; break;
                                        default: IBEDaten.sKKWaehrung = "EUR"; break;
                                    }
                                }

                                // +++ Garantie +++
                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard != null)
                                {
                                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardCode != null)
                                    {
                                        // A sent card code replaces the card type label set above.
                                        IBEDaten.sKKTyp = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardCode;
                                    }

                                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardNumber != null)
                                    {
                                        // Card number and series code are copied unchanged into
                                        // the token fields of IBEDaten.
                                        IBEDaten.sTokenKK = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardNumber;
                                    }

                                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sSeriesCode != null)
                                    {
                                        IBEDaten.sTokenKKCvv = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sSeriesCode;
                                    }

                                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sExpireDate != null)
                                    {
                                        // The expiry text is stored as sent first and reformatted
                                        // only if it has at least four characters; shorter values
                                        // stay unchanged.
                                        IBEDaten.sKKGueltigBis = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sExpireDate;

                                        if (IBEDaten.sKKGueltigBis.Length >= 4)
                                        {
                                            // The first two characters are taken as the month and
                                            // the rest as the year.
                                            string sKKGueltigBisMonat = IBEDaten.sKKGueltigBis.Substring(0, 2);
                                            string sKKGueltigBisJahr = IBEDaten.sKKGueltigBis.Substring(2);

                                            if (sKKGueltigBisJahr.Length < 4)
                                            {
                                                // A year shorter than four characters is parsed with
                                                // Get_Integer and 2000 is added, so the form MMYY
                                                // ends up as MM.20YY.
                                                sKKGueltigBisJahr = (functions.Get_Integer(sKKGueltigBisJahr) + 2000).ToString();
                                            }

                                            IBEDaten.sKKGueltigBis = sKKGueltigBisMonat + "." + sKKGueltigBisJahr;
                                        }
                                    }

                                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.CardHolderName != null)
                                    {
                                        // The card holder name is stored as sent. Only when a
                                        // holder name is present are the paid flag, amount and
                                        // currency set here a second time.
                                        IBEDaten.sKKInhaber = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.CardHolderName;

                                        if (!bExpediaCollect)
                                        {
                                            IBEDaten.bBezahlt = true;

                                            // Same hundredths conversion as in the block above,
                                            // again based on the rate total before any board
                                            // deduction.
                                            BuchbaresZimmer.sKKBetrag = (Rate.dGesamtpreis * 100).ToString();
                                            IBEDaten.sKKBetrag = (functions.Get_Double(IBEDaten.sKKBetrag, false) + (Rate.dGesamtpreis * 100)).ToString();

                                            // Same enum-to-code mapping as above, with EUR as the
                                            // fallback.
                                            switch (IBEDaten.enumWaehrung)
                                            {
                                                case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro: IBEDaten.sKKWaehrung = "EUR"; break;
                                                case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar: IBEDaten.sKKWaehrung = "USD"; break;
                                                case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund: IBEDaten.sKKWaehrung = "GBP"; break;
                                                case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken: IBEDaten.sKKWaehrung = "CHF"; break;
                                                default: IBEDaten.sKKWaehrung = "EUR"; break;
                                            }
                                        }
                                    }
                                }

                                // +++ Sonderwuensche +++
                                if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_SpecialRequest != null)
                                {
                                    for (int i = 0; i < OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_SpecialRequest.Count; i++)
                                    {
                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_SpecialRequest[i].Text != null)
                                        {
                                            // Only requests with a Text element contribute, each
                                            // followed by ", ".
                                            sSonderwuensche = sSonderwuensche + OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.RoomStays.RoomStay.List_SpecialRequest[i].Text.sText + ", ";
                                        }
                                    }

                                    if (!String.IsNullOrWhiteSpace(sSonderwuensche))
                                    {
                                        // The last two characters, the final separator, are
                                        // removed, so "Late arrival, " and "High floor, " become
                                        // "Late arrival, High floor".
                                        BuchbaresZimmer.sSonderwuensche = sSonderwuensche.Substring(0, sSonderwuensche.Length - 2);
                                    }
                                }
                            }

                            // +++ Gaeste/Ansprechpartner (letzter wird Besteller) +++
                            if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest != null)
                            {
                                // Each guest with a Customer profile overwrites the orderer's
                                // name, phone and email, so the last such guest becomes the
                                // orderer. Each one is also added to List_Gaeste in order.
                                for (int i = 0; i < OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest.Count; i++)
                                {
                                    if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer != null)
                                    {
                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.PersonName != null)
                                        {
                                            if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName != null)
                                            {
                                                IBEDaten.sBestellerVorname = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName;
                                            }

                                            if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.PersonName.sMiddleName != null)
                                            {
                                                // The middle name is appended to the given name with
                                                // a single space between them.
                                                IBEDaten.sBestellerVorname = IBEDaten.sBestellerVorname + " " + OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.PersonName.sMiddleName;
                                            }

                                            if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname != null)
                                            {
                                                IBEDaten.sBestellerNachname = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname;
                                            }
                                        }

                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.Telephone != null && OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.Telephone.sPhoneNumber != null)
                                        {
                                            IBEDaten.sBestellerTelefon = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.Telephone.sPhoneNumber;
                                        }

                                        if (OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.Email != null)
                                        {
                                            IBEDaten.sBestellerEmail = OTA_HotelResNotifRQ_Ist_SoapEnvelope.SoapBody.Reservierungen.HotelReservations.HotelReservation.List_ResGuest[i].Profiles.ProfileInfo.Profile.Customer.Email;
                                        }

                                        // The guest number is the list count before adding plus
                                        // one, giving 1, 2, 3 and so on. The guest name is copied
                                        // from the orderer fields as they stand after this guest's
                                        // values.
                                        BuchbaresZimmer.List_Gaeste.Add(new IBE.V5.Gast() { iNummer = BuchbaresZimmer.List_Gaeste.Count + 1, enumAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe, sVorname = IBEDaten.sBestellerVorname, sNachname = IBEDaten.sBestellerNachname });
                                    }
                                }
                            }

                            // +++ Verpflegung aus dem Mapping +++
                            if (Verpflegung_Id != Guid.Empty && BuchbaresZimmer.List_Verpflegungen.Count == 0)
                            {
                                // Board prices are requested from arrival to the day before
                                // departure, one per night. An arrival on day 1 with departure on
                                // day 4 asks for days 1 to 3.
                                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste  HpVpZuschlagPreisliste_Temp = HpVpZuschlagPreiseFunctions.Get_Preise(sHotelId, "Connect", IBEDaten.Anreise, IBEDaten.Abreise.Subtract(new TimeSpan(1, 0, 0, 0)), Verpflegung_Id);

                                // Only the first L_P entry is used, and only when it exists with a
                                // non-null L_PD.
                                if (HpVpZuschlagPreisliste_Temp != null && HpVpZuschlagPreisliste_Temp.L_P != null && HpVpZuschlagPreisliste_Temp.L_P.Count > 0 && HpVpZuschlagPreisliste_Temp.L_P[0].L_PD != null)
                                {
                                    double dHpVp = 0;

                                    for (int i = 0; i < HpVpZuschlagPreisliste_Temp.L_P[0].L_PD.Count; i++)
                                    {
                                        // Each L_PD price is multiplied by the number of adults
                                        // and summed. Three entries of 15 with 2 adults give 90.
                                        dHpVp = dHpVp + (HpVpZuschlagPreisliste_Temp.L_P[0].L_PD[i].dPreis * BuchbaresZimmer.iAnzahlErwachsene);
                                    }

                                    // The board is added with the summed price and the mapped
                                    // board id.
                                    BuchbaresZimmer.List_Verpflegungen.Add(new IBE.V5.Verpflegung() { bAktiv = true, dPreis = dHpVp, Id = Verpflegung_Id });

                                    // The board price is subtracted from the rate total, so a
                                    // total of 300 with board of 90 leaves 210 for the room.
                                    // Payment amounts written above still use the total from
                                    // before this step.
                                    Rate.dGesamtpreis = Rate.dGesamtpreis - dHpVp;
                                }
                            }

                            // The graph is assembled from the inside out: rate into arrangement,
                            // then arrangement into room.
                            Arrangement.List_Raten.Add(Rate);

                            IBE_Zimmer.List_RatenArrangement.Add(Arrangement);

                            // +++ Anzahl kann groesser 1 sein, aber entsprechend der Anzahl mit dem gleichen Zimmer einkaufen und dieses hinzufuegen +++
                            for (int j = 1; j <= iAnzahlZimmer; j++)
                            {
                                // The same IBE_Zimmer instance is added once per booked unit taken
                                // from iNumberOfUnits.
                                BuchbaresZimmer.List_Zimmer.Add(IBE_Zimmer);
                            }
                            
                            // The only bookable room entry is added to the booking, carrying
                            // guests, counts, ages, board and special requests.
                            IBEDaten.List_BuchbareZimmer.Add(BuchbaresZimmer);

                            // +++ nach dem Zusammenbau nochmal auf bereits vorhandene Reservierung pruefen (um Doppelte/Fehler abfischen zu koennen) +++
                            if (!functions.Check_ReservierungVorhanden(sHotelId, "", sBuchungsnummerFS))
                            {
                                // Becomes true either when Insert_Buchung reports success or when
                                // a later attempt finds the reservation already stored.
                                bool bBuchungAnlegenOk = false;

                                // +++ bis zu 5 Buchungsversuche +++
                                for (int iSchleife = 0; iSchleife < 5; iSchleife++)
                                {
                                    // From the second attempt on, an already stored reservation
                                    // counts as success, so a booking left by an earlier attempt
                                    // that reported failure is not inserted again.
                                    if (iSchleife > 0 && functions.Check_ReservierungVorhanden(sHotelId, "", sBuchungsnummerFS))
                                    {
                                        bBuchungAnlegenOk = true;
                                        break;
                                    }
                                    else
                                    {
                                        // Insert_Buchung receives IBEDaten by reference and may
                                        // change it. The returned flag decides whether the loop
                                        // stops.
                                        bBuchungAnlegenOk = ZusammenfassungFunctions.Insert_Buchung(ref IBEDaten, "", "", false, false, true, false);

                                        if (bBuchungAnlegenOk)
                                        {
                                            break;
                                        }
                                    }

                                    // A failed attempt waits two seconds, including after the
                                    // fifth, so five failures take about ten seconds of waiting.
                                    System.Threading.Thread.Sleep(2000);
                                }
                                
                                if (bBuchungAnlegenOk)
                                {
                                    // Statistics are written only after a booking was inserted or
                                    // found in the loop, using IBEDaten as Insert_Buchung left it.
                                    functions.Write_StatistikV5(IBEDaten, "Expedia");
                                }
                                else
                                {
                                    bOk = false;

                                    IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                                    // After five failed attempts the request is answered with
                                    // error 132.
                                    return OTA_HotelResNotifRSFunctions.Create_Error("", "132", "Error while saving the booking", sHotelId, sQuelle, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                                }
                            }
                        }
                    }

                    // +++ RS Meldung versenden +++
                    if (bOk)
                    {
                        IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions OTA_HotelResNotifRSFunctions = new IxneDex.BusinessLayer.Webservice.Portal.Expedia.OTA_HotelResNotifRSFunctions();
                        // Success is returned with the partner number and booking date. This is
                        // also reached when bReservierungen is off, or when the reservation
                        // already existed at the second check.
                        return OTA_HotelResNotifRSFunctions.Create_Success(sHotelId, sQuelle, sBuchungsnummerFS, sDatumBuchung, OTA_HotelResNotifRQ_Ist_SoapEnvelope);
                    }
                }
                
                // Reached when the body carries no HotelReservations. The caller then receives an
                // empty string instead of a SOAP response.
                return "";
            }
            catch (Exception error)
            {
                // Every exception, including deserialization failures, is logged with the hotel id
                // as it stands at that moment, the class name and the method name.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, error.Message, error.StackTrace);
                // The same error details are also sent through the error mail helper.
                functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, error.Message, error.StackTrace);

                // A bare throw rethrows the exception with its original stack trace, so the caller
                // receives the exception and no SOAP error response is built.
                throw;
            }
        }

        #endregion
    }
}
