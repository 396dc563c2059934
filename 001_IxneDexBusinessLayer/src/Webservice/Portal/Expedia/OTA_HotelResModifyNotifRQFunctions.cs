/*
 * Turns a SOAP reservation-modification message into a booking and returns the response XML as a
 * string. Save_Reservierung deserializes the envelope and reads the hotel code and credentials
 * from the header. It then checks the credentials against the passed system list, the hotel ID and
 * the hotel's channel setup, and returns an error response from OTA_HotelResModifyNotifRSFunctions
 * at the first failure. When reservations are enabled for the hotel, it builds a V5.IBE booking
 * tree from the room stay, rates, guests, payment card and special requests. It then marks every
 * older reservation with the same reservation number as processed and inserts the new booking,
 * retrying a few times. The Functions helper is shared by all steps for lookups, status updates,
 * statistics and error logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Reflection;

using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

using IxneDex.BusinessLayer.IBE.V5;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
    using V5 = global::IxneDex.BusinessLayer.IBE.V5;
    using Expedia = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Expedia;
    /// <summary>
    /// Has no state of its own; each call to Save_Reservierung creates all the helper and response
    /// objects it needs, so one instance can be reused.
    /// </summary>
    public class OTA_HotelResModifyNotifRQFunctions
    {
        #region Constructor
        /// <summary>
        /// Creates a new instance of the OTA_HotelResModifyNotifRQFunctions class.
        /// </summary>
        public OTA_HotelResModifyNotifRQFunctions()
        {
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Returns either a success or an error response string, or an empty string when the body
        /// holds no reservation block. sHotelId is passed by ref and is replaced by the internal
        /// hotel ID once the header code has been mapped, so the caller sees the mapped ID even
        /// when an error response or an exception follows. List_Systeme holds the accepted
        /// requestor/password pairs that the header credentials are matched against.
        /// </summary>
        public string Save_Reservierung(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            // Created outside the try block so that the catch handler can use the same helper to
            // write the error protocol and the error mail.
            Functions i = new Functions();

            try
            {
                // This fixed source label goes into every error and success response. IBE.sQuelle
                // may later be replaced by the requestor ID from the body, but this local keeps
                // its value.
                string sQuelle = "Expedia";
                // Both credentials start empty, so a header without Authentication data falls into
                // the authentication error branch below.
                string sSystemBenutzer = "";
                string sSystemPasswort = "";

                //Functions
                ExpediaFunctions ExpediaFunctions = new ExpediaFunctions();
                KategorieFunctions KategorieFunctions = new KategorieFunctions();
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();

                //Deserializes the XML data
                XmlSerializer oXmlSerializer = new XmlSerializer(typeof(OTA_HotelResModifyNotifRQ.SoapEnvelope));
                // Parses the whole SOAP envelope in one step. A malformed document throws here,
                // and the catch block logs it and rethrows instead of building an error response.
                OTA_HotelResModifyNotifRQ.SoapEnvelope ota_HotelResModifyNotifRQ = (OTA_HotelResModifyNotifRQ.SoapEnvelope)oXmlSerializer.Deserialize(new StringReader(sXml));

                //Get the Hotel-Id, Requestor Id & password
                if (ota_HotelResModifyNotifRQ != null && ota_HotelResModifyNotifRQ.SoapHeader != null && ota_HotelResModifyNotifRQ.SoapHeader.Interface != null && ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo != null)
                {
                    // Only the supplier hotel code is read from the payload reference. When it is
                    // missing, sHotelId keeps whatever value the caller passed in.
                    if (ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.PayloadDescriptor != null && ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference != null && ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode != null)
                    {
                        sHotelId = ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode;

                        // Maps the portal's hotel code to the internal hotel ID through the
                        // channel key "EXPEDIA". Every later lookup, mapping and save uses this
                        // mapped value.
                        sHotelId = i.Get_HotelIdIxneDex(sHotelId, "EXPEDIA", false);
                    }

                    // Username and password are read on their own, so a header can fill one and
                    // leave the other empty. That case is still rejected by the check below.
                    if (ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.CommDescriptor != null && ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication != null)
                    {
                        if (ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sUsername != null)
                        {
                            sSystemBenutzer = ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sUsername;
                        }

                        if (ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sPassword != null)
                        {
                            sSystemPasswort = ota_HotelResModifyNotifRQ.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sPassword;
                        }
                    }
                }

                //Authentication
                if (!string.IsNullOrWhiteSpace(sSystemBenutzer) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                {
                    // Matches requestor ID and password after trimming and upper-casing both
                    // sides, so " abc " matches "ABC" for either value. Only the first matching
                    // system is used, and it is used only to decide whether access is allowed.
                    var oSystem = List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemBenutzer.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper());
                    // No matching pair means the same authentication error as missing credentials,
                    // so the sender cannot tell which value was wrong.
                    if (oSystem == null)
                    {
                        OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                        return ota_HotelResModifyNotifRSFunctions.Create_Error("", "1001", "Authentication error: invalid username or password.", sHotelId, sQuelle, ota_HotelResModifyNotifRQ);
                    }
                }
                else
                {
                    // Reached when either credential is null, empty or whitespace only.
                    OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                    return ota_HotelResModifyNotifRSFunctions.Create_Error("", "1001", "Authentication error: invalid username or password.", sHotelId, sQuelle, ota_HotelResModifyNotifRQ);
                }

                //Check the Hotel-Id
                if (!i.Check_HotelId(sHotelId))
                {
                    OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                    return ota_HotelResModifyNotifRSFunctions.Create_Error("", "3202", "The property Identifier is missing or invalid", sHotelId, sQuelle, ota_HotelResModifyNotifRQ);
                }

                //Check the Hotel-Id setup
                Expedia oQuelle = ExpediaFunctions.Get_Expedia(sHotelId, "Webservice");
                // Loads the hotel's channel setup for the "Webservice" context. An inactive setup
                // rejects the request before anything in the body is read.
                if (!oQuelle.bAktiv)
                {
                    OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                    return ota_HotelResModifyNotifRSFunctions.Create_Error("", "3206", "Your system is not allowed to send data for this Hotel ID", sHotelId, sQuelle, ota_HotelResModifyNotifRQ);
                }

                //Check and save the data
                if (ota_HotelResModifyNotifRQ != null && ota_HotelResModifyNotifRQ.SoapBody != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies != null)
                {
                    // Is set to false only on the save-failure path, and that path returns at
                    // once. So the success response is built whenever control reaches the end of
                    // this block, also when reservations are switched off for the hotel.
                    bool bNoError = true;

                    // sRES holds the unique ID of the modification and is used both as the
                    // external reservation number on the booking and in the duplicate check during
                    // saving.
                    string sRES = "";
                    // sResNr is taken from the reservation ID of type "8" and is later used to
                    // find the older reservations that this message replaces.
                    string sResNr = "";
                    // sResId is taken from the reservation ID of type "3" and is stored as the
                    // external reservation ID on the booking.
                    string sResId = "";
                    // Stays empty when no reservation ID carries a date. It is passed as is to
                    // Get_Datetime and to the success response.
                    string sBuchungsdatum = "";

                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.UniqueID != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.UniqueID.sID != null)
                    {
                        sRES = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.UniqueID.sID;
                    }

                    //Reservierungsnummer
                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID != null)
                    {
                        // Walks every reservation ID entry. A later entry overwrites the booking
                        // date or number taken from an earlier one, so with two type "8" entries
                        // the last one wins.
                        for (int j = 0; j < ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID.Count; j++)
                        {
                            //Buchungsdatum
                            if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Date != null)
                            {
                                sBuchungsdatum = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Date;
                            }

                            if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Type != null)
                            {
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Type == "8" && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Value != null)
                                {
                                    sResNr = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Value;
                                }

                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Type == "3" && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Value != null)
                                {
                                    sResId = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID[j].sResID_Value;
                                }
                            }
                        }
                    }

                    // Only when the channel setup allows reservations is a booking built and
                    // saved. Otherwise the method skips to the success response without storing
                    // anything.
                    if (oQuelle.bReservierungen)
                    {
                        //V5.0
                        ZusammenfassungFunctions ZusammenfassungFunctions = new ZusammenfassungFunctions();

                        // The booking is built from the bottom up: Preis items go into Raten,
                        // Raten into RatenArrangement, RatenArrangement into Zimmer, Zimmer into
                        // BuchbareZimmer and BuchbareZimmer into IBE. The parts are attached to
                        // each other only after all fields have been read.
                        V5.IBE IBE = new V5.IBE();
                        IBE.sFremdsystemReservierungNr = sRES;
                        IBE.sFremdsystemReservierungId = sResId;
                        IBE.sQuelle = sQuelle;
                        IBE.sHotelId = sHotelId;

                        // Keeps the raw request XML on the booking next to the parsed values.
                        IBE.sXml = sXml;

                        // The message has no salutation or country for booker and invoice, so
                        // fixed defaults are set: no salutation, and the country enum value
                        // Deutschland.
                        IBE.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                        IBE.enumRechnungAnrede = EnumAnrede.KeineAngabe;
                        IBE.enumBestellerLand = EnumLand.Deutschland;
                        IBE.enumRechnungLand = EnumLand.Deutschland;
                        // Only one BuchbareZimmer entry is ever created per message, whatever the
                        // number of rooms booked.
                        IBE.List_BuchbareZimmer = new List<V5.BuchbareZimmer>();

                        V5.BuchbareZimmer BuchbareZimmer = new V5.BuchbareZimmer();
                        // The booking date comes from the last reservation ID that had one. It is
                        // converted by the helper, also when it is still the empty string.
                        BuchbareZimmer.DateTime_Buchungsdatum = i.Get_Datetime(sBuchungsdatum);
                        BuchbareZimmer.bAktiv = true;
                        BuchbareZimmer.List_Zimmer = new List<V5.Zimmer>();
                        BuchbareZimmer.List_Extraleistungen = new List<V5.Extraleistung>();
                        BuchbareZimmer.List_Verpflegungen = new List<V5.Verpflegung>();
                        BuchbareZimmer.List_Gaeste = new List<V5.Gast>();

                        V5.Zimmer Zimmer = new V5.Zimmer();
                        Zimmer.bAktiv = true;
                        Zimmer.List_RatenArrangement = new List<V5.RatenArrangement>();

                        V5.RatenArrangement RatenArrangement = new V5.RatenArrangement();
                        RatenArrangement.bAktiv = true;
                        RatenArrangement.List_Raten = new List<V5.Raten>();

                        // One Raten object collects the nightly prices of all room rates in the
                        // message and later receives the total from the Total element.
                        V5.Raten Raten = new Raten();
                        Raten.bAktiv = true;
                        Raten.List_Preise = new List<V5.Preis>();

                        // Is set to true when any rate plan code ends in "A". It decides whether
                        // the card amount branches below run.
                        bool bRatenTypPrepaid = false;
                        string sSonderwuensche_Temp = "";
                        // Is set from the last room rate's unit count and decides how many times
                        // the room is added to the booking.
                        int iAnzahlZimmer = 0;
                        // Stays Guid.Empty unless a rate mapping is found, and then no meal entry
                        // is built.
                        Guid gVerpflegungsId = Guid.Empty;
                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.POS != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.POS.Source != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.POS.Source.RequestorID != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.POS.Source.RequestorID.sID != null)
                        {
                            // The requestor ID from the body POS replaces the source label on the
                            // booking only; responses still use sQuelle.
                            IBE.sQuelle = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.POS.Source.RequestorID.sID;
                        }

                        //Room Stays
                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays != null)
                        {
                            //Room Stay
                            if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay != null)
                            {
                                //Kategorie
                                Kategorie Kategorie_Temp = null;
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.RoomTypes != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.RoomTypes.RoomType != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.RoomTypes.RoomType.sRoomTypeCode != null)
                                {
                                    // The room type code must map to an internal category,
                                    // otherwise the request is rejected before any dates or prices
                                    // are read.
                                    string sRoomTypeCode = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.RoomTypes.RoomType.sRoomTypeCode;

                                    // Looks up the internal category ID for this code within this
                                    // hotel and channel setup. Guid.Empty means no mapping exists.
                                    Zimmer.Id = i.Get_EinstellungIdZumMapping(sHotelId, sRoomTypeCode, "EXPEDIA", "KATEGORIE_ID", oQuelle.Id.ToString(), "");
                                    if (Zimmer.Id == Guid.Empty)
                                    {
                                        OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                                        return ota_HotelResModifyNotifRSFunctions.Create_Error("", "3203", "The Room Type Code is missing or invalid", sHotelId, sQuelle, ota_HotelResModifyNotifRQ);
                                    }

                                    // The loaded category is needed for the rate mapping, which
                                    // matches rates by this category's Id.
                                    Kategorie_Temp = KategorieFunctions.Get_Kategorie(Zimmer.Id, "", sHotelId);
                                }

                                //Time span
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.TimeSpan != null)
                                {
                                    DateTime DateTime_Dummy;

                                    DateTime_Dummy = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.TimeSpan.DateTime_Start;
                                    // Start and end are copied as sent. When TimeSpan is missing,
                                    // Anreise and Abreise keep the values they have on a new IBE.
                                    IBE.Anreise = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.TimeSpan.DateTime_Start;
                                    DateTime_Dummy = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.TimeSpan.DateTime_End;
                                    IBE.Abreise = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.TimeSpan.DateTime_End;
                                    // Compares calendar dates only, so a departure on the arrival
                                    // day passes this check and only a departure before arrival is
                                    // rejected.
                                    if (IBE.Anreise.Date > IBE.Abreise.Date)
                                    {
                                        OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                                        return ota_HotelResModifyNotifRSFunctions.Create_Error("", "3207", "The Check-out date is missing or invalid", sHotelId, sQuelle, ota_HotelResModifyNotifRQ);
                                    }
                                }

                                //Rates
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate != null)
                                {
                                    //RoomRate
                                    for (int j = 0; j < ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate.Count; j++)
                                    {
                                        // Overwritten on each room rate, so with two rates of 1
                                        // and 2 units the room is added twice.
                                        iAnzahlZimmer = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].iNumberOfUnits;

                                        //Rate Id
                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].sRatePlanCode != null)
                                        {
                                            string sMappingRate = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].sRatePlanCode;
                                            // The "A" suffix is checked case-insensitively and
                                            // removed before mapping. For example "1234a" becomes
                                            // "1234" and marks the booking as prepaid.
                                            if (sMappingRate.ToUpper().EndsWith("A"))
                                            {
                                                sMappingRate = sMappingRate.Substring(0, sMappingRate.Length - 1);
                                                bRatenTypPrepaid = true;
                                            }

                                            // Takes the first rate mapping whose mapped-system
                                            // text contains the code and whose RId equals the
                                            // category. The match is by substring, so a code "12"
                                            // also matches a mapping text "123". The mapping's VId
                                            // becomes the meal ID that is priced later.
                                            Mapping Mapping_R = oQuelle.L_R.FirstOrDefault(x => x.sMapSys.Contains(sMappingRate) && x.RId == Kategorie_Temp.Id);
                                            if (Mapping_R != null)
                                            {
                                                gVerpflegungsId = Mapping_R.VId;
                                            }
                                        }

                                        //Rate
                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate != null)
                                        {
                                            for (int k = 0; k < ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate.Count; k++)
                                            {
                                                // Is reset for each rate, so each Preis holds only
                                                // its own night's amount.
                                                double dPreis = 0;

                                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate[k].Base != null)
                                                {
                                                    // Uses the amount before tax. When Base is missing,
                                                    // the night starts at 0 and only the
                                                    // additional-guest amounts are counted.
                                                    dPreis = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate[k].Base.dAmountBeforeTax;
                                                }

                                                //Additional Guest Amount
                                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate[k].List_AdditionalGuestAmount != null)
                                                {
                                                    //Amount
                                                    for (int l = 0; l < ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate[k].List_AdditionalGuestAmount.Count; l++)
                                                    {
                                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate[k].List_AdditionalGuestAmount[l].Amount != null)
                                                        {
                                                            // Extra guest charges are added onto the base. For
                                                            // example a base of 80 and two extras of 10 each
                                                            // give a nightly price of 100.
                                                            dPreis += ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate[k].List_AdditionalGuestAmount[l].Amount.dAmountBeforeTax;
                                                        }
                                                    }
                                                }


                                                V5.Preis Preis = new V5.Preis();
                                                // Each rate becomes one Preis dated by its effective
                                                // date. Several rates for the same date therefore
                                                // give several Preis items.
                                                Preis.Datum = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_RoomRate[j].List_Rate[k].DateTime_EffectiveDate;
                                                Preis.dPreisNormal = dPreis;

                                                Raten.List_Preise.Add(Preis);
                                            }
                                        }
                                    }
                                }

                                //Guest Count
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount != null)
                                {
                                    // Counts children across all guest-count entries, so the ages
                                    // of a second child entry continue in the next free age slot.
                                    int iKinderNr = 0;

                                    //Guest Count
                                    for (int j = 0; j < ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount.Count; j++)
                                    {
                                        //Erwachsene
                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAgeQualifyingCode == 10)
                                        {
                                            // Assigned rather than added, so with more than one
                                            // adult entry only the last count is kept.
                                            BuchbareZimmer.iAnzahlErwachsene = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iCount;
                                        }
                                        else
                                        {
                                            // Adds up children from all non-adult entries. This
                                            // count keeps rising beyond the ten age slots.
                                            BuchbareZimmer.iAnzahlKinder += ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iCount;

                                            // Runs once per child in the entry and moves iKinderNr
                                            // on each time. For example an entry with count 2 and
                                            // age 5, followed by one with count 1 and age 8, gives
                                            // ages 5, 5 and 8 in slots 1 to 3.
                                            for (int k = 1; k <= ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iCount; iKinderNr++, k++)
                                            {
                                                // Only slots 0 to 9 have a case, so from the
                                                // eleventh child on the age is not stored, though
                                                // the child is still counted.
                                                switch (iKinderNr)
                                                {
                                                    case 0:
                                                        BuchbareZimmer.iAlterKind1 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 1:
                                                        BuchbareZimmer.iAlterKind2 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 2:
                                                        BuchbareZimmer.iAlterKind3 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 3:
                                                        BuchbareZimmer.iAlterKind4 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 4:
                                                        BuchbareZimmer.iAlterKind5 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 5:
                                                        BuchbareZimmer.iAlterKind6 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 6:
                                                        BuchbareZimmer.iAlterKind7 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 7:
                                                        BuchbareZimmer.iAlterKind8 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 8:
                                                        BuchbareZimmer.iAlterKind9 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                    case 9:
                                                        BuchbareZimmer.iAlterKind10 = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.GuestCounts.List_GuestCount[j].iAge;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }

                                //Total
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Total != null)
                                {
                                    //Currency code
                                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Total.sCurrencyCode != null)
                                    {
                                        // The code is trimmed and upper-cased before matching. Any
                                        // code other than EUR, GBP, USD and CHF falls back to
                                        // euro. When no currency code is sent, enumWaehrung keeps
                                        // the value it has on a new IBE.
                                        switch (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Total.sCurrencyCode.Trim().ToUpper())
                                        {
                                            case "EUR":
                                                IBE.enumWaehrung = EnumWaehrung.Euro;
                                                break;
                                            case "GBP":
                                                IBE.enumWaehrung = EnumWaehrung.BritischePfund;
                                                break;
                                            case "USD":
                                                IBE.enumWaehrung = EnumWaehrung.Dollar;
                                                break;
                                            case "CHF":
                                                IBE.enumWaehrung = EnumWaehrung.SchweizerFranken;
                                                break;
                                            default:
                                                IBE.enumWaehrung = EnumWaehrung.Euro;
                                                break;
                                        }
                                    }

                                    // Uses the amount after tax as the total. The meal price may
                                    // later be taken out of this value.
                                    Raten.dGesamtpreis = Convert.ToDouble(ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Total.dAmountAfterTax);
                                }

                                //Payment (at third party with expedia collect)
                                if (bRatenTypPrepaid == false)
                                {
                                    // Bookings without the "A" suffix get the fixed card-type
                                    // label and are marked as paid. A card in the Guarantee
                                    // section below can overwrite the label.
                                    IBE.sKKTyp = "Expedia Collect";

                                    IBE.bBezahlt = true;
                                    // The amount is stored in the smallest currency unit as text.
                                    // For example a total of 250.5 becomes "25050".
                                    BuchbareZimmer.sKKBetrag = (Raten.dGesamtpreis * 100).ToString();
                                    // Adds the new amount to whatever IBE.sKKBetrag already holds,
                                    // after Get_Double has read that value.
                                    IBE.sKKBetrag = (i.Get_Double(IBE.sKKBetrag, false) + Raten.dGesamtpreis * 100).ToString();
                                    // Turns the currency enum back into its three-letter code for
                                    // the card fields, with euro for any other value.
                                    switch (IBE.enumWaehrung)
                                    {
                                        case EnumWaehrung.Euro:
                                            IBE.sKKWaehrung = "EUR";
                                            break;
                                        case EnumWaehrung.Dollar:
                                            IBE.sKKWaehrung = "USD";
                                            break;
                                        case EnumWaehrung.BritischePfund:
                                            IBE.sKKWaehrung = "GBP";
                                            break;
                                        case EnumWaehrung.SchweizerFranken:
                                            IBE.sKKWaehrung = "CHF";
                                            break;
                                        default:
                                            IBE.sKKWaehrung = "EUR";
                                            break;
                                    }
                                }

                                //Payment (at third party with expedia prepaid)
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard != null)
                                {
                                    //Card code
                                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardCode != null)
                                    {
                                        // Card type, number, security code, expiry date and holder
                                        // are copied one by one, and only where the element was
                                        // sent.
                                        IBE.sKKTyp = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardCode;
                                    }

                                    //Card number
                                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardNumber != null)
                                    {
                                        IBE.sTokenKK = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sCardNumber;
                                    }

                                    //Card identification code
                                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sSeriesCode != null)
                                    {
                                        IBE.sTokenKKCvv = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sSeriesCode;
                                    }

                                    //Expire date
                                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sExpireDate != null)
                                    {
                                        //Month
                                        IBE.sKKGueltigBis = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.sExpireDate;
                                        // Expects month first, then year. Values shorter than four
                                        // characters are kept as sent.
                                        if (IBE.sKKGueltigBis.Length >= 4)
                                        {
                                            string sMonat = IBE.sKKGueltigBis.Substring(0, 2);
                                            // Everything after the first two characters is the
                                            // year. For example "0526" gives month "05" and year
                                            // "26".
                                            string sJahr = IBE.sKKGueltigBis.Substring(2);
                                            if (sJahr.Length < 4)
                                            {
                                                // A year shorter than four digits is moved into the
                                                // 2000s. If Get_Integer returns 26 for "26", the
                                                // expiry becomes "05.2026".
                                                sJahr = (i.Get_Integer(sJahr) + 2000).ToString();
                                            }

                                            IBE.sKKGueltigBis = sMonat + "." + sJahr;
                                        }
                                    }

                                    //Card holder name
                                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.CardHolderName != null)
                                    {
                                        IBE.sKKInhaber = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.Guarantee.GuaranteesAccepted.GuaranteeAccepted.PaymentCard.CardHolderName;

                                        // This card-holder path repeats the amount and currency
                                        // setup of the non-prepaid branch, so it again runs only
                                        // when the rate code had no "A" suffix.
                                        if (bRatenTypPrepaid == false)
                                        {
                                            IBE.bBezahlt = true;
                                            BuchbareZimmer.sKKBetrag = (Raten.dGesamtpreis * 100).ToString();
                                            // Like above, adds the total in the smallest currency
                                            // unit to the amount already on IBE instead of
                                            // replacing it.
                                            IBE.sKKBetrag = (i.Get_Double(IBE.sKKBetrag, false) + Raten.dGesamtpreis * 100).ToString();
                                            switch (IBE.enumWaehrung)
                                            {
                                                case EnumWaehrung.Euro:
                                                    IBE.sKKWaehrung = "EUR";
                                                    break;
                                                case EnumWaehrung.Dollar:
                                                    IBE.sKKWaehrung = "USD";
                                                    break;
                                                case EnumWaehrung.BritischePfund:
                                                    IBE.sKKWaehrung = "GBP";
                                                    break;
                                                case EnumWaehrung.SchweizerFranken:
                                                    IBE.sKKWaehrung = "CHF";
                                                    break;
                                                default:
                                                    IBE.sKKWaehrung = "EUR";
                                                    break;
                                            }
                                        }
                                    }
                                }

                                //Special Requests
                                if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_SpecialRequest != null)
                                {
                                    for (int j = 0; j < ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_SpecialRequest.Count; j++)
                                    {
                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_SpecialRequest[j].Text != null)
                                        {
                                            // Each request text is followed by ", ". Entries whose
                                            // Text element is missing are skipped.
                                            sSonderwuensche_Temp += ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.RoomStays.RoomStay.List_SpecialRequest[j].Text.sText + ", ";
                                        }
                                    }

                                    if (!string.IsNullOrWhiteSpace(sSonderwuensche_Temp))
                                    {
                                        // Removes the final ", ". For example "Late arrival, Cot,
                                        // " becomes "Late arrival, Cot".
                                        BuchbareZimmer.sSonderwuensche = sSonderwuensche_Temp.Substring(0, sSonderwuensche_Temp.Length - 2);
                                    }
                                }
                            }

                            //Profiles
                            if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest != null)
                            {
                                // Each guest profile overwrites the booker fields on IBE, so the
                                // last profile becomes the booker.
                                for (int j = 0; j < ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest.Count; j++)
                                {
                                    if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer != null)
                                    {
                                        //PersonName
                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName != null)
                                        {
                                            // Names are only overwritten when sent. A profile
                                            // without a given name therefore keeps the booker name
                                            // from the previous profile, and its guest entry takes
                                            // that name too.
                                            if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName != null)
                                            {
                                                IBE.sBestellerVorname = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName;
                                            }

                                            if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sMiddleName != null)
                                            {
                                                // The middle name is added to the given name with a
                                                // space in between, also when no given name was set
                                                // before.
                                                IBE.sBestellerVorname += " " + ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sMiddleName;
                                            }

                                            if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname != null)
                                            {
                                                IBE.sBestellerNachname = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname;
                                            }
                                        }

                                        //Telephone
                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Telephone != null && ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Telephone.sPhoneNumber != null)
                                        {
                                            IBE.sBestellerTelefon = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Telephone.sPhoneNumber;
                                        }

                                        //Address
                                        if (ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Email != null)
                                        {
                                            // Despite the Address comment, only the e-mail address
                                            // is taken from the customer data.
                                            IBE.sBestellerEmail = ota_HotelResModifyNotifRQ.SoapBody.Reservierungen.HotelResModifies.HotelResModify.List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Email;
                                        }

                                        V5.Gast Gast = new V5.Gast();
                                        // Guests are numbered from 1 in the order of the profiles,
                                        // and only profiles with full Customer data get a guest
                                        // entry.
                                        Gast.iNummer = BuchbareZimmer.List_Gaeste.Count + 1;
                                        Gast.enumAnrede = EnumAnrede.KeineAngabe;
                                        Gast.sVorname = IBE.sBestellerVorname;
                                        Gast.sNachname = IBE.sBestellerNachname;

                                        BuchbareZimmer.List_Gaeste.Add(Gast);
                                    }
                                }
                            }

                            //Verpflegung
                            if (gVerpflegungsId != Guid.Empty && BuchbareZimmer.List_Verpflegungen.Count == 0)
                            {
                                // Loads meal prices from arrival to the day before departure, so
                                // only nights are priced. For example arrival on the 1st and
                                // departure on the 4th gives the nights of the 1st, 2nd and 3rd.
                                Preisliste Preisliste = HpVpZuschlagPreiseFunctions.Get_Preise(sHotelId, "Connect", IBE.Anreise, IBE.Abreise.Subtract(new TimeSpan(1, 0, 0, 0)), gVerpflegungsId);
                                // Only the first price list entry is used. An empty or missing
                                // list leaves the booking without a meal.
                                if (Preisliste != null && Preisliste.L_P != null && Preisliste.L_P.Count > 0 && Preisliste.L_P[0].L_PD != null)
                                {
                                    double dPreis = 0;
                                    for (int j = 0; j < Preisliste.L_P[0].L_PD.Count; j++)
                                    {
                                        // Each day's price is multiplied by the adult count. For
                                        // example 3 days at 15 with 2 adults give 90, and children
                                        // add nothing here.
                                        dPreis += Preisliste.L_P[0].L_PD[j].dPreis * BuchbareZimmer.iAnzahlErwachsene;
                                    }

                                    Verpflegung Verpflegung = new Verpflegung
                                    {
                                        bAktiv = true,
                                        dPreis = dPreis,
                                        Id = gVerpflegungsId
                                    };
                                    BuchbareZimmer.List_Verpflegungen.Add(Verpflegung);

                                    // Takes the meal price out of the room total so it is not
                                    // counted twice. The card amounts set earlier were computed
                                    // from the full total and stay as they are.
                                    Raten.dGesamtpreis -= dPreis;
                                }
                            }

                            //Hinzufügen
                            RatenArrangement.List_Raten.Add(Raten);

                            Zimmer.List_RatenArrangement.Add(RatenArrangement);
                            // The same Zimmer instance is added once per unit. With a unit count
                            // of 0, no room is added.
                            for (int j = 1; j <= iAnzahlZimmer; j++)
                            {
                                BuchbareZimmer.List_Zimmer.Add(Zimmer);
                            }

                            // From here on the booking tree is complete, and only lookups and the
                            // save use it.
                            IBE.List_BuchbareZimmer.Add(BuchbareZimmer);

                            //Update   
                            V5.Reservierung Reservierung = i.Get_ReservierungAltV5(sResNr, sHotelId, "", "", false, "", true);
                            // Hold the number and code of the first older reservation found. They
                            // are passed to the insert and stay empty when there is none.
                            string sOriginalResnr = "";
                            string sOriginalResdlg = "";
                            if (Reservierung.Id != Guid.Empty)
                            {
                                sOriginalResnr = Reservierung.sResNr;
                                sOriginalResdlg = Reservierung.sResCode;
                            }

                            // Marks each older reservation with this reservation number as
                            // processed, frees its availability and writes its statistics, then
                            // looks again. The loop ends only when the lookup returns an empty Id,
                            // so it depends on the status change keeping a handled reservation
                            // from being returned again.
                            while (Reservierung.Id != Guid.Empty)
                            {
                                i.Set_StatusReservierungBearbeitet(Reservierung.Id, sHotelId);
                                i.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung);
                                i.Write_StatistikBearbeitetV5(Reservierung, "Expedia");

                                Reservierung = i.Get_ReservierungAltV5(sResNr, sHotelId, "", "", false, "", true);
                            }

                            //Save
                            bool bSave = false;
                            // Tries the insert up to five times with a 2-second pause after each
                            // failure, so a failing save takes about 10 seconds in total before
                            // the error response.
                            for (int j = 0; j < 5; j++)
                            {
                                if (j > 0)
                                {
                                    // From the second try on, a booking already stored under this
                                    // unique ID counts as saved, so a booking that was written
                                    // despite a failed report is not inserted twice.
                                    if (i.Check_ReservierungVorhanden(sHotelId, "", sRES))
                                    {
                                        bSave = true;
                                        break;
                                    }
                                }

                                // IBE is passed by ref, so the insert can change the booking
                                // object that is later used for the statistics.
                                bSave = ZusammenfassungFunctions.Insert_Buchung(ref IBE, sOriginalResnr, sOriginalResdlg, false, false, true, true);
                                if (bSave)
                                {
                                    break;
                                }
                                else
                                {
                                    Thread.Sleep(2000);
                                }
                            }

                            if (bSave)
                            {
                                // Statistics are written only after a confirmed save.
                                i.Write_StatistikV5(IBE, "Expedia");
                            }
                            else
                            {
                                // The error response follows straight after, so the older
                                // reservations stay marked as processed even when the new booking
                                // could not be saved.
                                bNoError = false;

                                OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                                return ota_HotelResModifyNotifRSFunctions.Create_Error("", "132", "Error while saving the booking", sHotelId, sQuelle, ota_HotelResModifyNotifRQ);
                            }
                        }
                    }

                    if (bNoError)
                    {
                        OTA_HotelResModifyNotifRSFunctions ota_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
                        // The response echoes the modification's unique ID and the booking date
                        // that was read, using the fixed source label.
                        return ota_HotelResModifyNotifRSFunctions.Create_Success(sHotelId, sQuelle, sRES, sBuchungsdatum, ota_HotelResModifyNotifRQ);
                    }
                }

                // Reached only when the envelope or its body has no HotelResModifies block; the
                // caller then gets an empty string instead of a SOAP response.
                return "";
            }
            catch (Exception ex)
            {
                // Writes the error to the protocol and sends an error mail with the hotel ID as it
                // is at that moment, which may still be the unmapped portal code.
                i.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                i.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Rethrows with the original stack trace, so the caller gets the exception and no
                // error response string.
                throw;
            }
        }
        #endregion
    }
}
