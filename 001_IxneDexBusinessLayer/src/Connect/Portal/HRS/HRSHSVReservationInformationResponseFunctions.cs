/*
 * Turns an HRS reservation response into internal bookings for one hotel, then books, rebooks or
 * cancels them. The single method deserializes the XML and walks the reservations of each
 * reservation process. It skips reservations that are already stored. For each new one it fills a
 * fresh IBE object with booker, guest, rate, board, price, currency and payment data, nested as
 * one bookable room, one room, one rate arrangement and one rate. Nothing is written unless the
 * room category mapping resolves; the reservation status then decides between inserting, replacing
 * predecessors or deleting them. Any exception is logged, mailed and rethrown.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.IBE.V5;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.Schema;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS_Cloud;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    /// <summary>
    /// The class has no fields, so instances carry no data between calls; every helper and booking
    /// object is created inside Save_Reservierungen.
    /// </summary>
    public class HRSHSVReservationInformationResponseFunctions
    {
        /// <summary>
        /// Needs no setup, because all collaborators are created per call.
        /// </summary>
        public HRSHSVReservationInformationResponseFunctions()
        { }

        /// <summary>
        /// sHotelId scopes every duplicate check, lookup, mapping and write. sXml is the raw
        /// response text: it is deserialized from its 40th character on, and the unshortened text
        /// is stored on each booking object built. The method returns nothing, so its effects show
        /// only in the bookings, statistics and error logs it writes.
        /// </summary>
        public void Save_Reservierungen(string sHotelId, string sXml)
        {
            // One data-access helper serves the whole run: duplicate checks, date and country
            // conversion, category mapping, predecessor lookups, status updates and error logging.
            // It is created before the try so the catch block can still use it.
            Functions dc = new Functions();
            try
            {
                int iReservierungen;

                // XmlSerializer reports malformed XML as an InvalidOperationException, which is
                // handled by the catch block below.
                XmlSerializer HRSHSVReservationInformationResponseSerializer = new XmlSerializer(typeof(HRSHSVReservationInformationResponse));
                // The first 39 characters are dropped before parsing. A string shorter than that
                // makes Substring throw ArgumentOutOfRangeException, which also ends in the catch
                // block.
                StringReader HRSHSVReservationInformationResponseRead = new StringReader(sXml.Substring(39));

                HRSHSVReservationInformationResponse HRSHSVReservationInformationResponse_Temp =
                    (HRSHSVReservationInformationResponse)HRSHSVReservationInformationResponseSerializer.Deserialize(HRSHSVReservationInformationResponseRead);

                // The helpers for cancellation, channel settings, prices and availability, and
                // board-surcharge definitions and prices are created once and shared by all
                // reservations of the document.
                StornierungFunctions sf = new StornierungFunctions();
                HRSFunctions hs = new HRSFunctions();
                PreiseVerfuegbarkeitenFunctions pv = new PreiseVerfuegbarkeitenFunctions();
                HpVpZuschlagDatenFunctions hpvpd = new HpVpZuschlagDatenFunctions();
                HpVpZuschlagPreiseFunctions hpvpp = new HpVpZuschlagPreiseFunctions();

                // Channel configuration of this hotel in the Connect context. Its Id is a mapping
                // key below and it is the input for reading the hotel's own board type, so both
                // steps depend on this lookup.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS hh = hs.Get_HRS(sHotelId, "Connect");
                // All board-surcharge definitions of the hotel are loaded once; the rate loop
                // filters this list in memory instead of querying for each rate.
                List<HpVpZuschlagDaten> LHpVpZuschlagDaten = hpvpd.Get_HpVpZuschlaege(sHotelId);

                // A document that deserializes to null or has no reservation processes leads to no
                // action and no error.
                if (HRSHSVReservationInformationResponse_Temp != null)
                {
                    if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses != null)
                    {
                        for (iReservierungen = 0; iReservierungen < HRSHSVReservationInformationResponse_Temp.reservationsProcesses.Length; iReservierungen++)
                        {
                            // A process without reservations is skipped; the other processes are
                            // still handled.
                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations != null)
                            {
                                // Reservations inside a process run from last to first, so three
                                // entries are handled in the order index 2, 1, 0, while the
                                // processes themselves run in document order.
                                for (int iReservierung = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations.Length - 1; iReservierung >= 0; iReservierung--)
                                {
                                    // Becomes true only when the room category mapping yields a
                                    // non-empty Id; without it nothing is booked, changed or
                                    // cancelled for this reservation.
                                    bool bZimmerErfolgreich = false;
                                    // Filled from reservationStatus and later compared trimmed and
                                    // upper-cased with RESERVED, RESERVEDCHANGED and CANCELED; any
                                    // other status leads to no write at all.
                                    string sBuchungsStatus = "";
                                    // Sums reservedRates over the rates that carry a rateColumn.
                                    int iZimmer = 0;
                                    // Holds the trimmed rateKey of the last priced rate; it only
                                    // decides the offer type, HOTDEAL against the daily price.
                                    string sRatencode = "";
                                    // Room type used as a mapping key. It is overwritten by each
                                    // rate while the room Id is still empty, so the last rate with
                                    // a roomType decides.
                                    string sZimmertyp = "";
                                    // ISO currency taken from totalPrice. It stays empty when
                                    // missing, which makes the currency switch fall back to Euro.
                                    string sWaehrung = "";
                                    // Holds the categoryType of the last rate that has one. When
                                    // it is set it becomes the main mapping key, and the room type
                                    // is passed as the second key.
                                    string sUmgebuchteRatencode = "";

                                    // Board-surcharge definition that matches the booked board.
                                    // Every rate with a boardType overwrites it, so the last such
                                    // rate decides.
                                    HpVpZuschlagDaten hpvpdItem = null;
                                    // True when the channel's board goes beyond what the hotel's
                                    // configured board already contains, meaning the channel total
                                    // includes a surcharge that has to be split out. Once any rate
                                    // sets it, it stays true for this reservation.
                                    bool bInclusive = false;

                                    // A fresh booking object and insert helper for each
                                    // reservation, so no field values carry over from the previous
                                    // reservation.
                                    ZusammenfassungFunctions zf = new ZusammenfassungFunctions();
                                    IBE.V5.IBE IBE_Temp = new IBE.V5.IBE();

                                    // sQuelle starts as HRS; a bookedVia value is appended after a
                                    // hyphen further down, giving HRS- followed by that value.
                                    IBE_Temp.sHotelId = sHotelId;
                                    IBE_Temp.sQuelle = "HRS";
                                    // The complete response text is attached here, not just the
                                    // part for this reservation.
                                    IBE_Temp.sXml = sXml;

                                    // Salutations start as unspecified and both countries as
                                    // Germany. Only a billing address iso3Country can change the
                                    // booker country, and the invoice country is not changed
                                    // anywhere in this method.
                                    IBE_Temp.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                    IBE_Temp.enumRechnungAnrede = EnumAnrede.KeineAngabe;

                                    IBE_Temp.enumBestellerLand = EnumLand.Deutschland;
                                    IBE_Temp.enumRechnungLand = EnumLand.Deutschland;

                                    // The nesting is IBE, then bookable room, room, rate
                                    // arrangement and rate, with one object on each level. They
                                    // are linked to each other only in the object-building step
                                    // after pricing.
                                    IBE_Temp.List_BuchbareZimmer = new List<BuchbareZimmer>();
                                    // Adult and child counts come straight from the reservation;
                                    // the adult count later multiplies the per-day board
                                    // surcharge. Special wishes are appended to sSonderwuensche
                                    // after a hyphen.
                                    BuchbareZimmer bz = new BuchbareZimmer()
                                    {
                                        bAktiv = true,
                                        iAnzahlErwachsene = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].adultCount,
                                        iAnzahlKinder = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].childCount,
                                        List_Zimmer = new List<Zimmer>(),
                                        List_Extraleistungen = new List<Extraleistung>(),
                                        List_Verpflegungen = new List<Verpflegung>(),
                                        List_Gaeste = new List<Gast>()
                                    };

                                    // Id stays unset until the category mapping after the rate
                                    // loop, and that is why each rate can still overwrite
                                    // sZimmertyp.
                                    Zimmer zz = new Zimmer()
                                    {
                                        bAktiv = true,
                                        List_RatenArrangement = new List<RatenArrangement>()
                                    };

                                    RatenArrangement ra = new RatenArrangement()
                                    {
                                        bAktiv = true,
                                        List_Raten = new List<Raten>()
                                    };

                                    // Collects one Preis per stay date; dGesamtpreis is filled
                                    // later from totalPrice.
                                    Raten r = new Raten()
                                    {
                                        bAktiv = true,
                                        List_Preise = new List<Preis>()
                                    };

                                    //ReservierungsId
                                    if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservationProcessKey != null)
                                    { IBE_Temp.sFremdsystemReservierungId = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservationProcessKey; }

                                    //ReservierungsNr
                                    if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservationKey != null)
                                    { IBE_Temp.sFremdsystemReservierungNr = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservationKey; }

                                    // Reservations already stored under the same hotel, process
                                    // key and reservation key are skipped entirely, so receiving
                                    // the same document again adds no duplicates. A missing key
                                    // leaves that IBE field at its default for this check.
                                    if (!dc.Check_ReservierungVorhanden(IBE_Temp.sHotelId, IBE_Temp.sFremdsystemReservierungId, IBE_Temp.sFremdsystemReservierungNr))
                                    {
                                        //Buchungsstatus
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservationStatus != null)
                                        { sBuchungsStatus = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservationStatus; }

                                        //Buchungsdatum
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].modificationTimestamp.HasValue)
                                        { bz.DateTime_Buchungsdatum = dc.Get_Datetime(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].modificationTimestamp.ToString()); }
                                        // modificationTimestamp fills both the booking date and
                                        // the last-change date.
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].modificationTimestamp.HasValue)
                                        { bz.DateTime_DatumLetzteAenderung = dc.Get_Datetime(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].modificationTimestamp.ToString()); }
                                        // The reservation timestamp, when present, overwrites the
                                        // booking date set just above, so it takes precedence over
                                        // modificationTimestamp.
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservation.HasValue)
                                        { bz.DateTime_Buchungsdatum = dc.Get_Datetime(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservation.ToString()); }

                                        //Anreise
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].from.HasValue)
                                        { IBE_Temp.Anreise = Convert.ToDateTime(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].from); }

                                        //Abreise
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].to.HasValue)
                                        { IBE_Temp.Abreise = Convert.ToDateTime(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].to); }

                                        //Besteller
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress != null)
                                        {
                                            //Firma
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.company != null)
                                            { IBE_Temp.sBestellerFirma = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.company; }

                                            //Anrede
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.title != null)
                                            { IBE_Temp.sBestellerTitel = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.title; }

                                            // First name and middle name are joined with a space:
                                            // first name A and middle name B give "A B".
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.firstName != null)
                                            { IBE_Temp.sBestellerVorname = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.firstName; }

                                            // The middle name is appended even when firstName was
                                            // null, so the result then starts with whatever the
                                            // booker first name held before.
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.middleName != null)
                                            { IBE_Temp.sBestellerVorname += " " + HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.middleName; }

                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.lastName != null)
                                            { IBE_Temp.sBestellerNachname = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.lastName; }

                                            //Strasse
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.street != null)
                                            { IBE_Temp.sBestellerStrasse = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.street; }

                                            //PLZ
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.postalCode != null)
                                            { IBE_Temp.sBestellerPlz = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.postalCode; }

                                            //Ort
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.city != null)
                                            { IBE_Temp.sBestellerOrt = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.city; }

                                            //Land
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.iso3Country != null)
                                            { IBE_Temp.enumBestellerLand = dc.Get_Land(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].billingAddress.iso3Country); }
                                        }

                                        //Orderer
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer != null)
                                        {
                                            //E-Mail
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.email != null)
                                            { IBE_Temp.sBestellerEmail = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.email; }

                                            //Telefon
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.phone != null)
                                            { IBE_Temp.sBestellerTelefon = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.phone; }

                                            //Anrede
                                            if (IBE_Temp.sBestellerTitel == "" && HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.title != null)
                                            { IBE_Temp.sBestellerTitel = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.title; }

                                            //Vorname
                                            if (IBE_Temp.sBestellerVorname == "")
                                            {
                                                // The orderer's names fill the booker only where the
                                                // billing address left the field equal to the empty
                                                // string; billing address values always win.
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.firstName != null)
                                                { IBE_Temp.sBestellerVorname = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.firstName; }

                                                // Joined after a space, the same way as for the
                                                // billing address.
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.middleName != null)
                                                { IBE_Temp.sBestellerVorname += " " + HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.middleName; }
                                            }

                                            //Nachname
                                            if (IBE_Temp.sBestellerNachname == "" && HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.lastName != null)
                                            { IBE_Temp.sBestellerNachname = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].orderer.lastName; }
                                        }

                                        // Each guest entry becomes a guest of the single bookable
                                        // room. If the booker still has no name, the first guest
                                        // supplies it.
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests != null)
                                        {
                                            for (int iGast = 0; iGast < HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests.Length; iGast++)
                                            {
                                                // Guest numbers follow list order starting at 1,
                                                // because Count grows with each Add: the first guest
                                                // gets 1, the second 2.
                                                Gast g = new Gast()
                                                {
                                                    iNummer = bz.List_Gaeste.Count + 1,
                                                    enumAnrede = EnumAnrede.KeineAngabe
                                                };

                                                // Name parts are copied one by one; a missing part
                                                // stays at the guest's default, and the middle name
                                                // is appended after a space.
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests[iGast].firstName != null)
                                                { g.sVorname = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests[iGast].firstName; }

                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests[iGast].middleName != null)
                                                { g.sVorname += " " + HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests[iGast].middleName; }

                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests[iGast].lastName != null)
                                                { g.sNachname = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].guests[iGast].lastName; }

                                                // The guest is added before the booker check below,
                                                // which reads its names.
                                                bz.List_Gaeste.Add(g);

                                                // Only the guest at index 0 can fill the booker, and
                                                // only when both booker first and last name are
                                                // null, empty or whitespace. A booker with just a
                                                // last name keeps it and gets no first name from the
                                                // guests.
                                                if (string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname) && string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname) && iGast == 0)
                                                {
                                                    IBE_Temp.sBestellerVorname = g.sVorname;
                                                    IBE_Temp.sBestellerNachname = g.sNachname;
                                                }
                                            }
                                        }

                                        //bookedVia
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].bookedVia != null)
                                        { IBE_Temp.sQuelle += "-" + HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].bookedVia; }

                                        //Sonderwünsche
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservationWish != null)
                                        { bz.sSonderwuensche = bz.sSonderwuensche + "-" + HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].reservationWish; }

                                        //Raten
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates != null)
                                        {
                                            // Each rate entry contributes a board type, room type,
                                            // category, rate code and one day's price. The
                                            // collected keys are turned into the room mapping only
                                            // after this loop.
                                            for (int iRate = 0; iRate < HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates.Length; iRate++)
                                            {
                                                //Verpflegungstyp
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].boardType != null)
                                                {
                                                    // Stays KeineVerpflegung when no branch below
                                                    // matches. This happens, for example, when the
                                                    // channel sends inclusiveHalfBoard while the hotel
                                                    // is configured with inclusiveFullBoard or
                                                    // allInclusive, or when the board value is none of
                                                    // the four the code knows.
                                                    EnumZuschlagTyp enumZuschlagTyp = EnumZuschlagTyp.KeineVerpflegung;

                                                    // Trimmed but compared case-sensitively, so the
                                                    // channel value must match the spelling in the
                                                    // branches exactly.
                                                    string strHRS_BoardType = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].boardType.Trim();
                                                    // The hotel's own board for the arrival year. The
                                                    // branches below compare it with the channel's board
                                                    // to tell whether the channel price contains an
                                                    // extra surcharge.
                                                    string strCAESAR_BoardType = pv.Get_Verpflegung(hh, IBE_Temp.Anreise.Year, sHotelId);

                                                    // The branches rank allInclusive above
                                                    // inclusiveFullBoard, above inclusiveHalfBoard,
                                                    // above inclusiveBreakfast. A channel board above
                                                    // the hotel's sets bInclusive; an equal one only
                                                    // sets the type. Example: channel inclusiveHalfBoard
                                                    // against hotel inclusiveBreakfast gives Halbpension
                                                    // with bInclusive true.
                                                    if (strHRS_BoardType == "allInclusive" && strCAESAR_BoardType != "allInclusive")
                                                    {
                                                        enumZuschlagTyp = EnumZuschlagTyp.AllInclusive;
                                                        bInclusive = true;
                                                    }
                                                    else if (strHRS_BoardType == "allInclusive" && strCAESAR_BoardType == "allInclusive")
                                                    {
                                                        // Same board on both sides, so the type is set for
                                                        // the surcharge lookup but bInclusive is left as it
                                                        // is. Unless another rate has set it, a zero-priced
                                                        // board line is added later.
                                                        enumZuschlagTyp = EnumZuschlagTyp.AllInclusive;
                                                    }
                                                    else if (strHRS_BoardType == "inclusiveFullBoard" && strCAESAR_BoardType != "allInclusive" && strCAESAR_BoardType != "inclusiveFullBoard")
                                                    {
                                                        enumZuschlagTyp = EnumZuschlagTyp.Vollpension;
                                                        bInclusive = true;
                                                    }
                                                    else if (strHRS_BoardType == "inclusiveFullBoard" && strCAESAR_BoardType == "inclusiveFullBoard")
                                                    {
                                                        enumZuschlagTyp = EnumZuschlagTyp.Vollpension;
                                                    }
                                                    else if (strHRS_BoardType == "inclusiveHalfBoard" && strCAESAR_BoardType != "allInclusive" && strCAESAR_BoardType != "inclusiveFullBoard" && strCAESAR_BoardType != "inclusiveHalfBoard")
                                                    {
                                                        enumZuschlagTyp = EnumZuschlagTyp.Halbpension;
                                                        bInclusive = true;
                                                    }
                                                    else if (strHRS_BoardType == "inclusiveHalfBoard" && strCAESAR_BoardType == "inclusiveHalfBoard")
                                                    {
                                                        enumZuschlagTyp = EnumZuschlagTyp.Halbpension;
                                                    }
                                                    else if (strHRS_BoardType == "inclusiveBreakfast" && strCAESAR_BoardType != "allInclusive" && strCAESAR_BoardType != "inclusiveFullBoard" && strCAESAR_BoardType != "inclusiveHalfBoard" && strCAESAR_BoardType != "inclusiveBreakfast" && strCAESAR_BoardType != "inclusive")
                                                    {
                                                        enumZuschlagTyp = EnumZuschlagTyp.Fruehstueck;
                                                        bInclusive = true;
                                                    }
                                                    else if (strHRS_BoardType == "inclusiveBreakfast" && (strCAESAR_BoardType == "inclusiveBreakfast" || strCAESAR_BoardType == "inclusive"))
                                                    {
                                                        // A hotel value of inclusive counts the same as
                                                        // inclusiveBreakfast here. A channel
                                                        // inclusiveBreakfast against either of them is
                                                        // treated as equal and adds no surcharge.
                                                        enumZuschlagTyp = EnumZuschlagTyp.Fruehstueck;
                                                    }

                                                    // Takes the first surcharge definition of the chosen
                                                    // type that has an entry for the arrival year with
                                                    // an active day on the arrival date. If none
                                                    // qualifies, hpvpdItem becomes null and no board
                                                    // line is added for this reservation unless a later
                                                    // rate matches.
                                                    hpvpdItem = (from o in (from o in LHpVpZuschlagDaten where o.enumZuschlagTyp == enumZuschlagTyp select o).ToList() where o.L_Z != null && o.L_Z.Any(y => y.iJahr == IBE_Temp.Anreise.Year && y.L_A != null && y.L_A.Any(z => z.Datum.Date == IBE_Temp.Anreise.Date && z.bAktiv)) select o).FirstOrDefault();
                                                }

                                                //Preis
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].rateColumn.HasValue)
                                                {
                                                    // Only rates that carry a rateColumn add their
                                                    // reservedRates here.
                                                    iZimmer += HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].reservedRates;

                                                    if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].rateKey != null)
                                                    {
                                                        // Each priced rate with a rateKey overwrites the
                                                        // previous code.
                                                        sRatencode = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].rateKey.Trim();
                                                    }

                                                    if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].categoryType != null)
                                                    {
                                                        // categoryType is read in both branches, so the last
                                                        // rate with a category wins, whether it is priced or
                                                        // not.
                                                        sUmgebuchteRatencode = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].categoryType;
                                                    }

                                                    // zz.Id is assigned only after this loop, so while
                                                    // it keeps its initial value each roomType replaces
                                                    // the previous one.
                                                    if (zz.Id == Guid.Empty && HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].roomType != null)
                                                    {
                                                        sZimmertyp = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].roomType;
                                                    }
                                                }
                                                else
                                                {
                                                    // Rates without a rateColumn still supply category
                                                    // and room type, but add nothing to iZimmer and give
                                                    // no rate code.
                                                    if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].categoryType != null)
                                                    {
                                                        sUmgebuchteRatencode = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].categoryType;
                                                    }

                                                    if (zz.Id == Guid.Empty && HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].roomType != null)
                                                    {
                                                        sZimmertyp = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].roomType;
                                                    }
                                                }

                                                // Prices are keyed by the rate's start date. The
                                                // first rate for a date creates the Preis, and later
                                                // rates for the same date add their amount to it.
                                                // Example: two rates on the same day with 80 and 20
                                                // give one Preis of 100.
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].from.HasValue)
                                                {
                                                    // The stored date's day part is compared with the
                                                    // converted from value as it is, so a match needs
                                                    // from to carry no time of day.
                                                    Preis p = (from o in r.List_Preise where o.Datum.Date == Convert.ToDateTime(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].@from) select o).FirstOrDefault();
                                                    if (p == null)
                                                    {
                                                        // A new entry whose rate has no price or no amount
                                                        // keeps the default dPreisNormal.
                                                        p = new Preis() { Datum = Convert.ToDateTime(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].from) };

                                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].price != null)
                                                        {
                                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].price.amount.HasValue)
                                                            { p.dPreisNormal = Convert.ToDouble(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].price.amount); }
                                                        }

                                                        // Added only when the date is new, which keeps the
                                                        // list at one entry per date.
                                                        r.List_Preise.Add(p);
                                                    }
                                                    else
                                                    {
                                                        // Adds this rate's amount to the entry already
                                                        // stored for that day.
                                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].price.amount.HasValue)
                                                        { p.dPreisNormal += Convert.ToDouble(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].rates[iRate].price.amount); }
                                                    }
                                                }
                                            }

                                            //Zimmerkategorie, Zimmer
                                            if (!string.IsNullOrWhiteSpace(sZimmertyp))
                                            {
                                                // With a categoryType the mapping is searched by
                                                // category, with the room type as second key.
                                                // Otherwise the room type alone is the key and the
                                                // second key is empty. Both searches use source HRS,
                                                // setting KATEGORIE_ID and the channel
                                                // configuration's Id.
                                                if (!string.IsNullOrWhiteSpace(sUmgebuchteRatencode))
                                                { zz.Id = dc.Get_EinstellungIdZumMapping(IBE_Temp.sHotelId, sUmgebuchteRatencode, "HRS", "KATEGORIE_ID", hh.Id.ToString(), sZimmertyp); }
                                                else
                                                { zz.Id = dc.Get_EinstellungIdZumMapping(IBE_Temp.sHotelId, sZimmertyp, "HRS", "KATEGORIE_ID", hh.Id.ToString(), ""); }
                                            }

                                            // This is the only place bZimmerErfolgreich becomes
                                            // true, and it sits inside the rates block, so a
                                            // reservation without rates is never booked, changed
                                            // or cancelled.
                                            if (zz.Id != Guid.Empty)
                                            { bZimmerErfolgreich = true; }
                                        }

                                        //Gesamtpreis
                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].totalPrice != null)
                                        {
                                            // dGesamtpreis starts as the channel total and may be
                                            // reduced later by a board surcharge that is split
                                            // out.
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].totalPrice.amount.HasValue)
                                            { r.dGesamtpreis = Convert.ToDouble(HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].totalPrice.amount); }

                                            // The raw currency code is kept for the card currency
                                            // below; only the enum is normalized.
                                            if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].totalPrice.isoCurrency != null)
                                            { sWaehrung = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].totalPrice.isoCurrency; }
                                        }

                                        //Währung und Kreditkartenbetrag
                                        switch (sWaehrung.Trim().ToUpper())
                                        {
                                            // Matching is on the trimmed, upper-cased code.
                                            // Unknown or missing codes fall back to Euro in the
                                            // default branch, while sKKWaehrung still gets the raw
                                            // code.
                                            case "EUR":
                                                IBE_Temp.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                                break;
                                            case "GBP":
                                                IBE_Temp.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund;
                                                break;
                                            case "USD":
                                                IBE_Temp.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar;
                                                break;
                                            case "CHF":
                                                IBE_Temp.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken;
                                                break;
                                            default:
                                                IBE_Temp.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                                break;
                                        }

                                        if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].paymentMethod != null)
                                        {
                                            // Trimmed and upper-cased, so case and surrounding
                                            // spaces in the channel value make no difference.
                                            string sKKTyp = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].paymentMethod.Trim().ToUpper();

                                            // Only these payment methods mark the booking as paid
                                            // by virtual card; any other method leaves the payment
                                            // fields at their defaults.
                                            if (sKKTyp == "A_CTO_HRS" || sKKTyp == "A_CTO_HRS_EXTRAS" || sKKTyp == "A_CTO_COMPANY" || sKKTyp == "A_CTO_COMPANY_EXTRAS" || sKKTyp == "A_CTO_COMPANY_GUEST_PAYS_BREAKFAST" || sKKTyp == "CONFERENCE_A_CTO_COMPANY_INCL_LOGIS" || sKKTyp == "CONFERENCE_A_CTO_COMPANY_INCL_LOGIS_EXTRAS" || sKKTyp == "PAY_TYPE_AIR_PLUS_VIRTUAL_CREDIT_CARD" || sKKTyp == "PAY_TYPE_AIR_PLUS_COMPANY_ACCOUNT_HOTEL_MERCHANT" || sKKTyp == "PAY_TYPE_AIR_PLUS_COMPANY_ACCOUNT_HRSMERCHANT")
                                            {
                                                IBE_Temp.bBezahlt = true;
                                                IBE_Temp.sKKWaehrung = sWaehrung;
                                                IBE_Temp.sKKTyp = "VCC";
                                                // The amount is stored in the minor unit as text: a
                                                // total of 150 becomes "15000". It is taken before
                                                // the board surcharge is subtracted below, so it
                                                // reflects the full channel total.
                                                IBE_Temp.sKKBetrag = (r.dGesamtpreis * 100).ToString();
                                                bz.sKKBetrag = (r.dGesamtpreis * 100).ToString();
                                            }
                                        }

                                        //Angebotsart
                                        if (sRatencode.Trim().ToUpper() == "HOTDEAL")
                                        { r.enumAngebotArt = EnumAngebotArt.HotDeal; }
                                        else
                                        { r.enumAngebotArt = EnumAngebotArt.Tagespreis; }

                                        //HbHpVp
                                        if (hpvpdItem != null)
                                        {
                                            // Only a surcharge that is included in the channel
                                            // total is priced and split off; in the other case a
                                            // zero-priced board line just records the board.
                                            if (bInclusive)
                                            {
                                                // The period ends one day before departure, so it
                                                // covers only the nights: arrival on the 1st and
                                                // departure on the 4th asks for the 1st to the 3rd.
                                                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste hpvpPreisliste = hpvpp.Get_Preise(sHotelId, "Connect", IBE_Temp.Anreise, IBE_Temp.Abreise.Subtract(new TimeSpan(1, 0, 0, 0)), hpvpdItem.Id);
                                                if (hpvpPreisliste != null)
                                                {
                                                    if (hpvpPreisliste.L_P != null)
                                                    {
                                                        // Only the first entry of the price list is used;
                                                        // further entries are ignored.
                                                        if (hpvpPreisliste.L_P.Count > 0)
                                                        {
                                                            if (hpvpPreisliste.L_P[0].L_PD != null)
                                                            {
                                                                double dGesamtpreis = 0;

                                                                // Each day price is multiplied by the number of
                                                                // adults, and children add nothing. Example: three
                                                                // days at 10 with 2 adults gives 60.
                                                                for (int iPreis = 0; iPreis < hpvpPreisliste.L_P[0].L_PD.Count; iPreis++)
                                                                { dGesamtpreis += hpvpPreisliste.L_P[0].L_PD[iPreis].dPreis * bz.iAnzahlErwachsene; }

                                                                // The board line carries the summed surcharge and
                                                                // the Id of the matched definition.
                                                                bz.List_Verpflegungen.Add(new Verpflegung()
                                                                {
                                                                    bAktiv = true,
                                                                    dPreis = dGesamtpreis,
                                                                    Id = hpvpdItem.Id
                                                                });

                                                                // Subtracting keeps the rate price plus the board
                                                                // line equal to the channel total: a total of 300
                                                                // with 60 of board leaves 240 for the rate.
                                                                r.dGesamtpreis -= dGesamtpreis;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Records the booked board without a price, because
                                                // the channel total already matches what the hotel's
                                                // board includes.
                                                bz.List_Verpflegungen.Add(new Verpflegung()
                                                {
                                                    bAktiv = true,
                                                    dPreis = 0,
                                                    Id = hpvpdItem.Id
                                                });
                                            }
                                        }

                                        //Objektbildung
                                        ra.List_Raten.Add(r);
                                        // Links the single rate, arrangement, room and bookable
                                        // room into the booking object. This happens for each
                                        // non-duplicate reservation, even when the mapping failed
                                        // and nothing is written.
                                        zz.List_RatenArrangement.Add(ra);
                                        bz.List_Zimmer.Add(zz);
                                        IBE_Temp.List_BuchbareZimmer.Add(bz);

                                        //Buchungserstellung
                                        if (bZimmerErfolgreich)
                                        {
                                            // RESERVED inserts a new booking with no predecessor
                                            // number or code. Statistics are written only when the
                                            // insert reports success.
                                            if (sBuchungsStatus.Trim().ToUpper() == "RESERVED")
                                            {
                                                if (zf.Insert_Buchung(ref IBE_Temp, "", "", false, false, true, false))
                                                { dc.Write_StatistikV5(IBE_Temp, "Hrs"); }
                                            }
                                            else if (sBuchungsStatus.Trim().ToUpper() == "RESERVEDCHANGED")
                                            {
                                                // A change without predecessorReservationKey is
                                                // dropped completely, and no new booking is inserted
                                                // for it.
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].predecessorReservationKey != null)
                                                {
                                                    string sRes_NrAlt = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].predecessorReservationKey;

                                                    // The predecessor is looked up by its channel key
                                                    // within this hotel, with the same extra arguments
                                                    // used by the loop below.
                                                    Reservierung oReservierung_Alt = dc.Get_ReservierungAltV5(sRes_NrAlt, IBE_Temp.sHotelId, "", "", false, "", true);

                                                    string sResNrAlt = "";
                                                    string sResCodeAlt = "";

                                                    // The number and code of the first predecessor found
                                                    // are saved before the loop, because the loop keeps
                                                    // replacing oReservierung_Alt until its Id is empty.
                                                    if (oReservierung_Alt.Id != Guid.Empty)
                                                    {
                                                        sResNrAlt = oReservierung_Alt.sResNr;
                                                        sResCodeAlt = oReservierung_Alt.sResCode;
                                                    }

                                                    // Repeats until the lookup returns an object with an
                                                    // empty Id, so it depends on the calls inside making
                                                    // the same key stop resolving. Each pass sets the
                                                    // processed status, updates availability and writes
                                                    // processed statistics.
                                                    while (oReservierung_Alt.Id != Guid.Empty)
                                                    {
                                                        dc.Set_StatusReservierungBearbeitet(oReservierung_Alt.Id, sHotelId);
                                                        dc.Set_VerfuegbarkeitBuchungBearbeitet(oReservierung_Alt);
                                                        dc.Write_StatistikBearbeitetV5(oReservierung_Alt, "Hrs");

                                                        oReservierung_Alt = dc.Get_ReservierungAltV5(sRes_NrAlt, sHotelId, "", "", false, "", true);
                                                    }

                                                    // The follow-up booking carries the predecessor's
                                                    // number and code, with the last flag set, unlike
                                                    // the RESERVED path. If no predecessor was found,
                                                    // both values are empty strings.
                                                    if (zf.Insert_Buchung(ref IBE_Temp, sResNrAlt, sResCodeAlt, false, false, true, true))
                                                    { dc.Write_StatistikV5(IBE_Temp, "Hrs"); }
                                                }
                                            }
                                            else if (sBuchungsStatus.Trim().ToUpper() == "CANCELED")
                                            {
                                                // A cancellation only removes stored predecessors;
                                                // no new booking is created, and without
                                                // predecessorReservationKey nothing happens.
                                                if (HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].predecessorReservationKey != null)
                                                {
                                                    string sRes_NrAlt = HRSHSVReservationInformationResponse_Temp.reservationsProcesses[iReservierungen].reservations[iReservierung].predecessorReservationKey;
                                                    Reservierung oReservierung_Alt = dc.Get_ReservierungAltV5(sRes_NrAlt, IBE_Temp.sHotelId, "", "", false, "", true);

                                                    if (oReservierung_Alt != null)
                                                    {
                                                        // Deletes and looks up again until the lookup
                                                        // returns an empty Id, so every reservation the key
                                                        // keeps resolving to is removed in turn.
                                                        while (oReservierung_Alt.Id != Guid.Empty)
                                                        {
                                                            sf.Delete_Reservierung(oReservierung_Alt, false, "Hrs", "");
                                                            
                                                            oReservierung_Alt = dc.Get_ReservierungAltV5(sRes_NrAlt, sHotelId, "", "", false, "", true);
                                                        }
                                                    }
                                                }
                                            }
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
                // The one try covers the whole document, so a single failing reservation stops all
                // the ones after it. The error is written to the protocol and sent by mail under
                // the class and method name.
                dc.Write_ProtokollFehler(sHotelId, "IxneDex.Webservices", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                dc.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw passes the original exception and its stack trace on to the caller.
                throw;
            }
        }
    }
}
