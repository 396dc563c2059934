/*
 * Turns an OTA reservation notification from the channel manager into bookings of the booking
 * engine. It deserializes the message and handles each hotel reservation on its own: it resolves
 * the internal hotel id from the reservation's room stays, checks that hotel's channel settings,
 * fills an IBE object with guest, payment, room and daily price data, and then books, rebooks or
 * cancels depending on the reservation status. A MODIFY first closes every stored reservation with
 * the same external number and then inserts the new state under the old internal number and code.
 * A CANCEL deletes all of them. Any exception is logged, mailed and rethrown, so one failing
 * reservation stops the rest of the message.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.BusinessLayer;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Verwaltung;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    /// <summary>
    /// Has no fields, so each call builds its own helper objects and one instance can serve any
    /// number of messages.
    /// </summary>
    public class OTA_HotelResNotifRQFunctions
    {
        #region OTA_HotelResNotifRQFunctions
        public OTA_HotelResNotifRQFunctions()
        {
        }
        #endregion

        #region Save_Reservierungen
        /// <summary>
        /// The incoming sHotelId is only a starting value, because every reservation sets it again
        /// from its own hotel code. Whatever value it holds when an exception occurs is the one the
        /// error log and mail receive.
        /// </summary>
        public void Save_Reservierungen(string sHotelId, string sXml)
        {
            // Created outside the try so that the catch block can still use it to write the error
            // protocol and send the mail.
            Functions myFunctions = new Functions();

            try
            {
                // Null, empty or whitespace-only input ends the call with no action and no log
                // entry.
                if (!string.IsNullOrWhiteSpace(sXml))
                {
                    #region XML Deserialisieren

                    #region Daten laden

                    // These helpers are created once per message and reused for every reservation
                    // in it.
                    SpiderFunctions myData_SpiderFunctions = new SpiderFunctions();
                    StornierungFunctions myData_StornierungFunctions = new StornierungFunctions();
                    ZusammenfassungFunctions myData_ZusammenfassungFunctionsV5 = new ZusammenfassungFunctions();

                    #endregion

                    // The serializer uses the OTA 2003/05 namespace as its default. A message
                    // whose root element does not match makes Deserialize throw, which lands in
                    // the catch and is rethrown.
                    XmlSerializer mySerializer = new XmlSerializer(typeof(OTA_HotelResNotifRQ.Reservierungen), @"http://www.opentravel.org/OTA/2003/05"); ;
                    // The whole message is read at once, so malformed XML fails before any
                    // reservation is processed.
                    OTA_HotelResNotifRQ.Reservierungen myReservierungen = (OTA_HotelResNotifRQ.Reservierungen)mySerializer.Deserialize(new StringReader(sXml));
                    if (myReservierungen != null)
                    {
                        // A message without reservation elements is accepted silently and nothing
                        // is written.
                        if (myReservierungen.List_HotelReservation != null)
                        {
                            // Each hotel reservation gets its own hotel id, settings lookup, IBE
                            // object and status branch, so one message can touch several hotels.
                            for (int i = 0; i < myReservierungen.List_HotelReservation.Count; i++)
                            {
                                #region HotelId ermitteln

                                // Holds the channel's own hotel code, as opposed to the internal
                                // id resolved from it.
                                string sHotelCode_Spider = "";

                                // Cleared before the lookup so a reservation with no hotel code
                                // cannot inherit the hotel of the previous reservation; it then
                                // reaches Check_HotelId with an empty id.
                                sHotelId = "";
                                if (myReservierungen.List_HotelReservation[i].List_RoomStay != null)
                                {
                                    for (int n = 0; n < myReservierungen.List_HotelReservation[i].List_RoomStay.Count; n++)
                                    {
                                        // Every room stay is checked and the last one carrying a
                                        // hotel code decides the hotel. For example, stays with
                                        // codes A, none and B are resolved through B.
                                        if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].AllgemeineInfo != null && myReservierungen.List_HotelReservation[i].List_RoomStay[n].AllgemeineInfo.sHotelCode != null)
                                        {
                                            sHotelCode_Spider = myReservierungen.List_HotelReservation[i].List_RoomStay[n].AllgemeineInfo.sHotelCode;
                                            // The channel hotel code is resolved together with the
                                            // interface name "Spider". The result is the id used
                                            // for every later lookup, mapping and insert of this
                                            // reservation.
                                            sHotelId = myFunctions.Get_HotelIdIxneDex(sHotelCode_Spider, "Spider");
                                        }
                                    }
                                }

                                #endregion

                                // Reservations whose resolved id fails this check are skipped
                                // without a log entry.
                                if (myFunctions.Check_HotelId(sHotelId))
                                {
                                    // Loads this hotel's channel settings. They supply the flags
                                    // checked next and, through mySpider.Id, the key for the room
                                    // category mapping further down.
                                    Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider mySpider = myData_SpiderFunctions.Get_Spider(sHotelId, "Connect");
                                    // Both the active flag and the reservations flag must be set;
                                    // otherwise the reservation is ignored.
                                    if (mySpider.bAktiv && mySpider.bReservierungen)
                                    {
                                        #region IBE Wert übergeben

                                        // One IBE object per reservation collects everything that
                                        // is later passed to Insert_Buchung. Fields absent from
                                        // the XML keep the defaults set here.
                                        IBE.V5.IBE myIBE = new IBE.V5.IBE();
                                        myIBE.sHotelId = sHotelId;
                                        // Default source, replaced later by the SourceContext of a
                                        // type "14" reservation id when one is present.
                                        myIBE.sQuelle = "HotelSpider";
                                        myIBE.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                        myIBE.enumRechnungAnrede = EnumAnrede.KeineAngabe;
                                        // The country defaults to Deutschland for both the orderer
                                        // and the invoice, because the profile mapping below never
                                        // sets a country.
                                        myIBE.enumBestellerLand = EnumLand.Deutschland;
                                        myIBE.enumRechnungLand = EnumLand.Deutschland;
                                        // Starts empty and gets exactly one entry per room stay in
                                        // the loop further down.
                                        myIBE.List_BuchbareZimmer = new List<BuchbareZimmer>();

                                        double dLeistungspreisGesamt = 0;
                                        string sWaehrung = "";
                                        string sBemerkung = "";
                                        string sReservationID = "";

                                        // The status stays empty when the attribute is missing. In
                                        // that case none of the BOOK, MODIFY or CANCEL branches
                                        // runs.
                                        string sResStatus = "";
                                        if (myReservierungen.List_HotelReservation[i].sResStatus != null)
                                        {
                                            sResStatus = myReservierungen.List_HotelReservation[i].sResStatus;
                                        }

                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo != null)
                                        {
                                            // Card data is copied from every accepted guarantee
                                            // that has a payment card. When there are several,
                                            // later entries overwrite earlier ones field by field,
                                            // so a field missing in the last entry keeps the
                                            // earlier value.
                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee != null && myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted != null)
                                            {
                                                for (int n = 0; n < myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted.Count; n++)
                                                {
                                                    if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard != null)
                                                    {
                                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.CardNumber != null)
                                                        {
                                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.CardNumber.sPlainText != null)
                                                            {
                                                                // The PlainText of the card number is stored in
                                                                // sTokenKK and that of the series code in
                                                                // sTokenKKCvv, exactly as received.
                                                                myIBE.sTokenKK = myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.CardNumber.sPlainText;
                                                            }
                                                        }
                                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.SeriesCode != null)
                                                        {
                                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.SeriesCode.sPlainText != null)
                                                            {
                                                                myIBE.sTokenKKCvv = myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.SeriesCode.sPlainText;
                                                            }
                                                        }
                                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.sCardHolderName != null)
                                                        {
                                                            myIBE.sKKInhaber = myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.sCardHolderName;
                                                        }
                                                        // The expiry date is copied as the raw attribute
                                                        // string, without parsing.
                                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.sExpireDate != null)
                                                        {
                                                            myIBE.sKKGueltigBis = myReservierungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[n].PaymentCard.sExpireDate;
                                                        }
                                                    }
                                                }
                                            }
                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_Comment != null)
                                            {
                                                for (int n = 0; n < myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_Comment.Count; n++)
                                                {
                                                    if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_Comment[n].sText != null)
                                                    {
                                                        sBemerkung = sBemerkung + myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_Comment[n].sText + ", ";
                                                    }
                                                }
                                            }
                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID != null)
                                            {
                                                for (int n = 0; n < myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID.Count; n++)
                                                {
                                                    // Only reservation ids of type "14" are used, and if
                                                    // there are several the last one wins. Its value
                                                    // becomes the external number that the BOOK, MODIFY
                                                    // and CANCEL branches look up. Without one,
                                                    // sReservationID stays empty and those lookups run
                                                    // with an empty number.
                                                    if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[n].sResID_Type != null && myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[n].sResID_Type == "14")
                                                    {
                                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[n].sResID_Value != null)
                                                        {
                                                            myIBE.sFremdsystemReservierungNr = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[n].sResID_Value;
                                                            sReservationID = myIBE.sFremdsystemReservierungNr;
                                                        }
                                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[n].sResID_SourceContext != null)
                                                        {
                                                            myIBE.sQuelle = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[n].sResID_SourceContext;
                                                        }
                                                    }
                                                }
                                            }
                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo != null)
                                            {
                                                // Profiles are applied in order, and each present
                                                // field overwrites the value from an earlier
                                                // profile.
                                                for (int n = 0; n < myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo.Count; n++)
                                                {
                                                    if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile != null)
                                                    {
                                                        if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer != null)
                                                        {
                                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.sGender != null)
                                                            {
                                                                // Gender is trimmed and upper-cased before
                                                                // comparing, so "female" and " Female " both map to
                                                                // Frau. Any other non-null text resets the
                                                                // salutation to KeineAngabe, while a missing gender
                                                                // leaves the previous value.
                                                                if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.sGender.Trim().ToUpper() == "FEMALE")
                                                                {
                                                                    myIBE.enumBestellerAnrede = EnumAnrede.Frau;
                                                                }
                                                                else if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.sGender.Trim().ToUpper() == "MALE")
                                                                {
                                                                    myIBE.enumBestellerAnrede = EnumAnrede.Herr;
                                                                }
                                                                else
                                                                {
                                                                    myIBE.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                                                }
                                                            }
                                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.PersonName != null)
                                                            {
                                                                if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.PersonName.sGivenName != null)
                                                                {
                                                                    // Given name and surname are set independently, so
                                                                    // one can come from a later profile and the other
                                                                    // from an earlier one.
                                                                    myIBE.sBestellerVorname = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.PersonName.sGivenName;
                                                                }
                                                                if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.PersonName.sSurname != null)
                                                                {
                                                                    myIBE.sBestellerNachname = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.PersonName.sSurname;
                                                                }
                                                            }
                                                            // Only the address line, city and postal code are
                                                            // taken over; they fill the orderer's street, town
                                                            // and postcode.
                                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Address != null)
                                                            {
                                                                if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Address.sAddressLine != null)
                                                                {
                                                                    myIBE.sBestellerStrasse = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Address.sAddressLine;
                                                                }
                                                                if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Address.sCityName != null)
                                                                {
                                                                    myIBE.sBestellerOrt = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Address.sCityName;
                                                                }
                                                                if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Address.sPostalCode != null)
                                                                {
                                                                    myIBE.sBestellerPlz = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Address.sPostalCode;
                                                                }
                                                            }
                                                            if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Email != null)
                                                            {
                                                                if (myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Email.sText != null)
                                                                {
                                                                    myIBE.sBestellerEmail = myReservierungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[n].Profile.Customer.Email.sText;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Each room stay becomes one BuchbareZimmer holding
                                        // exactly one Zimmer, one RatenArrangement and one Raten.
                                        // The Raten's price list carries one entry per dated room
                                        // rate.
                                        if (myReservierungen.List_HotelReservation[i].List_RoomStay != null)
                                        {
                                            for (int n = 0; n < myReservierungen.List_HotelReservation[i].List_RoomStay.Count; n++)
                                            {
                                                // All four objects are marked active and given empty
                                                // lists, so the Add calls below need no null checks.
                                                BuchbareZimmer myBuchbaresZimmer = new BuchbareZimmer();
                                                myBuchbaresZimmer.bAktiv = true;
                                                myBuchbaresZimmer.List_Zimmer = new List<Zimmer>();

                                                Zimmer myZimmer = new Zimmer();
                                                myZimmer.bAktiv = true;
                                                myZimmer.List_RatenArrangement = new List<RatenArrangement>();

                                                RatenArrangement myRatenArrangement = new RatenArrangement();
                                                myRatenArrangement.bAktiv = true;
                                                myRatenArrangement.List_Raten = new List<Raten>();

                                                Raten myRate = new Raten();
                                                myRate.bAktiv = true;
                                                myRate.List_Preise = new List<Preis>();

                                                // The reservation's last-modified time is stamped on
                                                // every room of the reservation rather than once on
                                                // the IBE object.
                                                if (myReservierungen.List_HotelReservation[i].sLastModifyDateTime != null)
                                                {
                                                    myBuchbaresZimmer.DateTime_DatumLetzteAenderung = myFunctions.Get_Datetime(myReservierungen.List_HotelReservation[i].sLastModifyDateTime);
                                                }
                                                if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomType != null)
                                                {
                                                    // When there are several room types, the last one
                                                    // carrying a RoomID sets the room id. Without any
                                                    // RoomID, myZimmer.Id keeps its default.
                                                    for (int m = 0; m < myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomType.Count; m++)
                                                    {
                                                        if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomType[m].sRoomID != null)
                                                        {
                                                            string sZimmerIdSpider = myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomType[m].sRoomID;
                                                            // The channel's room id is translated through the
                                                            // "SPIDER"/"KATEGORIE_ID" mapping for this hotel and
                                                            // this channel configuration (mySpider.Id).
                                                            myZimmer.Id = myFunctions.Get_EinstellungIdZumMapping(sHotelId, sZimmerIdSpider, "SPIDER", "KATEGORIE_ID", mySpider.Id.ToString(), "");
                                                        }
                                                    }
                                                }
                                                if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate != null)
                                                {
                                                    for (int m = 0; m < myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate.Count; m++)
                                                    {
                                                        // Room rates without an effective date are dropped
                                                        // entirely. Each dated rate adds exactly one Preis,
                                                        // carrying that date.
                                                        if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].sEffectiveDate != null)
                                                        {
                                                            Preis myPreis = new Preis();
                                                            myPreis.Datum = myFunctions.Get_Datetime(myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].sEffectiveDate);
                                                            if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].List_Rate != null)
                                                            {
                                                                for (int o = 0; o < myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].List_Rate.Count; o++)
                                                                {
                                                                    if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].List_Rate[o].Total != null)
                                                                    {
                                                                        int iAnzahlDezimalstellen = 0;
                                                                        if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].List_Rate[o].Total.sDecimalPlaces != null)
                                                                        {
                                                                            // DecimalPlaces is read per Rate total. When it is
                                                                            // missing the exponent stays 0, so the amount is
                                                                            // taken unscaled.
                                                                            iAnzahlDezimalstellen = myFunctions.Get_Integer(myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].List_Rate[o].Total.sDecimalPlaces);
                                                                        }
                                                                        if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].List_Rate[o].Total.sAmountAfterTax != null)
                                                                        {
                                                                            // All Rate totals under the same RoomRate are summed
                                                                            // into one daily price, each scaled by its own
                                                                            // decimal places. For example, an amount that
                                                                            // Get_Double reads as 12050 with DecimalPlaces "2"
                                                                            // adds 12050 / 10^2 = 120.5.
                                                                            myPreis.dPreisNormal = myPreis.dPreisNormal + (myFunctions.Get_Double(myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_RoomRate[m].List_Rate[o].Total.sAmountAfterTax, false) / (Math.Pow(10, iAnzahlDezimalstellen)));
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // The Preis is added even when it has no Rate
                                                            // totals, so every dated room rate yields one daily
                                                            // entry.
                                                            myRate.List_Preise.Add(myPreis);
                                                        }
                                                    }
                                                }

                                                if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_GuestCount != null)
                                                {
                                                    for (int m = 0; m < myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_GuestCount.Count; m++)
                                                    {
                                                        if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_GuestCount[m].sAgeQualifyingCode != null)
                                                        {
                                                            // These are OTA age codes: "10" fills the adult
                                                            // count and "8" the child count, and other codes are
                                                            // ignored. A repeated code overwrites rather than
                                                            // adds; for example, two "10" entries with counts 2
                                                            // and 1 leave 1 adult.
                                                            if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_GuestCount[m].sAgeQualifyingCode == "10")
                                                            {
                                                                myBuchbaresZimmer.iAnzahlErwachsene = myFunctions.Get_Integer(myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_GuestCount[m].sCount);
                                                            }
                                                            else if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_GuestCount[m].sAgeQualifyingCode == "8")
                                                            {
                                                                myBuchbaresZimmer.iAnzahlKinder = myFunctions.Get_Integer(myReservierungen.List_HotelReservation[i].List_RoomStay[n].List_GuestCount[m].sCount);
                                                            }
                                                        }
                                                    }
                                                }

                                                if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].TimeSpan != null)
                                                {
                                                    if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].TimeSpan.sStart != null)
                                                    {
                                                        string TimeSpan_Start = myReservierungen.List_HotelReservation[i].List_RoomStay[n].TimeSpan.sStart;
                                                        if (myFunctions.Check_Datum(TimeSpan_Start))
                                                        {
                                                            DateTime myDateTimeStart = Convert.ToDateTime(TimeSpan_Start);
                                                        }
                                                    }
                                                    if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].TimeSpan.sEnd != null)
                                                    {
                                                        string TimeSpan_End = myReservierungen.List_HotelReservation[i].List_RoomStay[n].TimeSpan.sEnd;
                                                        if (myFunctions.Check_Datum(TimeSpan_End))
                                                        {
                                                            DateTime myDateTimeEnd = Convert.ToDateTime(TimeSpan_End);
                                                        }
                                                    }
                                                }

                                                if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].Total != null)
                                                {
                                                    int iAnzahlDezimalstellen = 0;
                                                    if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].Total.sDecimalPlaces != null)
                                                    {
                                                        iAnzahlDezimalstellen = myFunctions.Get_Integer(myReservierungen.List_HotelReservation[i].List_RoomStay[n].Total.sDecimalPlaces);
                                                    }
                                                    if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].Total.sAmountAfterTax != null)
                                                    {
                                                        dLeistungspreisGesamt = dLeistungspreisGesamt + (myFunctions.Get_Double(myReservierungen.List_HotelReservation[i].List_RoomStay[n].Total.sAmountAfterTax, false) / (Math.Pow(10, iAnzahlDezimalstellen)));
                                                    }
                                                    // The currency of the last room stay that has one
                                                    // wins, and it decides enumWaehrung below.
                                                    if (myReservierungen.List_HotelReservation[i].List_RoomStay[n].Total.sCurrencyCode != null)
                                                    {
                                                        sWaehrung = myReservierungen.List_HotelReservation[i].List_RoomStay[n].Total.sCurrencyCode;
                                                    }
                                                }

                                                // The object chain is attached even when no rate,
                                                // room type or guest count was found, so every room
                                                // stay yields one room entry.
                                                myRatenArrangement.List_Raten.Add(myRate);
                                                myZimmer.List_RatenArrangement.Add(myRatenArrangement);
                                                myBuchbaresZimmer.List_Zimmer.Add(myZimmer);
                                                myIBE.List_BuchbareZimmer.Add(myBuchbaresZimmer);
                                            }
                                        }

                                        myIBE.sHotelId = sHotelId;
                                        // The complete raw message, including any other
                                        // reservations in it, is stored on every IBE object built
                                        // from it.
                                        myIBE.sXml = sXml;
                                        // The code is trimmed and upper-cased before matching. An
                                        // empty code, or any code other than EUR, GBP, USD or CHF,
                                        // falls back to Euro; for example, "sek" becomes Euro.
                                        switch (sWaehrung.Trim().ToUpper())
                                        {
                                            case "EUR":
                                                myIBE.enumWaehrung = EnumWaehrung.Euro;
                                                break;
                                            case "GBP":
                                                myIBE.enumWaehrung = EnumWaehrung.BritischePfund;
                                                break;
                                            case "USD":
                                                myIBE.enumWaehrung = EnumWaehrung.Dollar;
                                                break;
                                            case "CHF":
                                                myIBE.enumWaehrung = EnumWaehrung.SchweizerFranken;
                                                break;
                                            default:
                                                myIBE.enumWaehrung = EnumWaehrung.Euro;
                                                break;
                                        }
                                        #endregion

                                        // The status is compared trimmed and case-insensitively.
                                        // Any status other than BOOK, MODIFY or CANCEL is ignored
                                        // without a log entry.
                                        if (sResStatus.Trim().ToUpper() == "BOOK")
                                        {
                                            #region Buchung
                                            // A BOOK whose external number is already stored for
                                            // this hotel is skipped, so a message delivered twice
                                            // does not create a second booking.
                                            if (!myFunctions.Check_ReservierungVorhanden(sHotelId, "", sReservationID))
                                            {
                                                // Statistics are written only when the insert
                                                // reports success.
                                                if (myData_ZusammenfassungFunctionsV5.Insert_Buchung(ref myIBE, "", "", false, false, true, false))
                                                {
                                                    myFunctions.Write_StatistikV5(myIBE, "Spider");
                                                }
                                            }
                                            #endregion
                                        }
                                        else if (sResStatus.Trim().ToUpper() == "MODIFY")
                                        {
                                            #region Änderung
                                            // Internal number and code start empty and stay empty
                                            // when no stored reservation matches. An unknown
                                            // MODIFY is still inserted, just without internal
                                            // number and code.
                                            string sResNr_Intern = "";
                                            string sResCode_Intern = "";
                                            Reservierung myReservierung = myFunctions.Get_ReservierungAltV5(sReservationID, sHotelId, "", "", false);
                                            if (myReservierung.Id != Guid.Empty)
                                            {
                                                // Every stored reservation with this external number
                                                // is closed in turn: its status is set to processed,
                                                // it is passed to
                                                // Set_VerfuegbarkeitBuchungBearbeitet, and a
                                                // processed-statistics entry is written. The loop
                                                // ends only when the lookup returns an id of
                                                // Guid.Empty, so each pass must keep the reservation
                                                // it just closed out of the next lookup.
                                                while (myReservierung.Id != Guid.Empty)
                                                {
                                                    myFunctions.Set_StatusReservierungBearbeitet(myReservierung.Id, sHotelId);
                                                    myFunctions.Set_VerfuegbarkeitBuchungBearbeitet(myReservierung);
                                                    myFunctions.Write_StatistikBearbeitetV5(myReservierung, "Spider");
                                                    // Number and code are overwritten on each pass, so
                                                    // the replacement booking reuses those of the last
                                                    // reservation closed.
                                                    sResNr_Intern = myReservierung.sResNr;
                                                    sResCode_Intern = myReservierung.sResCode;
                                                    myReservierung = myFunctions.Get_ReservierungAltV5(sReservationID, sHotelId, "", "", false);
                                                }
                                            }

                                            // Runs in every MODIFY case, after the loop. Unlike
                                            // the BOOK branch, it passes the internal number and
                                            // code and sets the last argument to true.
                                            if (myData_ZusammenfassungFunctionsV5.Insert_Buchung(ref myIBE, sResNr_Intern, sResCode_Intern, false, false, true, true))
                                            {
                                                myFunctions.Write_StatistikV5(myIBE, "Spider");
                                            }
                                            #endregion
                                        }
                                        else if (sResStatus.Trim().ToUpper() == "CANCEL")
                                        {
                                            #region Stornierung
                                            // CANCEL removes every stored reservation with this
                                            // external number one by one, looping until the lookup
                                            // returns Guid.Empty. When none exists nothing is
                                            // done, and a cancellation never inserts a booking.
                                            Reservierung myReservierung = myFunctions.Get_ReservierungAltV5(sReservationID, sHotelId, "", "", false);
                                            if (myReservierung.Id != Guid.Empty)
                                            {
                                                while (myReservierung.Id != Guid.Empty)
                                                {
                                                    // Each deletion is recorded with the source "Spider"
                                                    // and an empty final argument.
                                                    myData_StornierungFunctions.Delete_Reservierung(myReservierung, false, "Spider", "");
                                                    myReservierung = myFunctions.Get_ReservierungAltV5(sReservationID, sHotelId, "", "", false);
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The error is written to the protocol and sent by mail, both tagged with the
                // class and method name, using the hotel id current at that moment.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                myFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The rethrow lets the caller see the failure, and any remaining reservations of
                // the message are left unprocessed.
                throw;
            }
        }
        #endregion
    }
}
