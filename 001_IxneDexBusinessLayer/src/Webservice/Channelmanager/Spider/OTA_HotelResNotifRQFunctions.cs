/*
 * Reads a Spider channel-manager OTA reservation notification and turns each reservation in it
 * into a new booking, a modification or a cancellation in the V5 booking system, then returns the
 * OTA response text. The XML is deserialized into OTA_HotelResNotifRQ.Reservierungen. For each
 * reservation the hotel code is mapped to an internal id and access is checked. Header, payment,
 * booker, guest and room data are then copied into a V5.IBE object, and the stay status of the
 * last room picks the action. Errors from every reservation collect in one ReservierungenSuccess
 * object that OTA_HotelResNotifRSFunctions turns into the reply. Any exception is logged, mailed
 * and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Reflection;
using System.Security.Cryptography;
using System.Net.Mail;
using System.IO;
using System.Security;
using System.Xml.Schema;
using System.Xml.Serialization;
using V5 = IxneDex.BusinessLayer.IBE.V5;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Spider
{
    /// <summary>
    /// Holds no fields, so every call to Save_Reservierung builds its own helpers and nothing
    /// carries over from one call to the next.
    /// </summary>
    public class OTA_HotelResNotifRQFunctions
    {
        public OTA_HotelResNotifRQFunctions()
        {
        }

        /// <summary>
        /// Nachricht beim Channelmanager Spider einlesen und speichern.
        /// </summary>
        /// <param name="sHotelId">Hotelcode im Quellsystem</param>
        /// <param name="List_Systeme">Liste mit den zugriffberechtigten Systemen</param>
        /// <param name="sXml">Die eingehende Nachricht</param>
        /// <returns>Die Antwortnachricht</returns>
        public string Save_Reservierung(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            // Declared outside the try block so that the catch block can still use it to write the
            // error log and the error mail.
            Functions F = new Functions();
            try
            {
                // The requestor name is fixed here rather than read from the message. It is
                // matched against List_Systeme and also passed to Check_Schnittstelle and
                // Create_Success.
                string sSystem = "spider";

                // These helpers are created once per call and shared by all reservations in the
                // message. d_ReservierungenSuccess gathers the errors of every reservation, so one
                // reply reports problems for the whole batch.
                V5.ZusammenfassungFunctions ZF = new V5.ZusammenfassungFunctions();
                V5.StornierungFunctions StF = new V5.StornierungFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.SpiderFunctions SpF = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.SpiderFunctions();
                OTA_HotelResNotifRSFunctions OTAF = new OTA_HotelResNotifRSFunctions();
                OTA_HotelResNotifRS.ReservierungenSuccess d_ReservierungenSuccess = new OTA_HotelResNotifRS.ReservierungenSuccess();

                XmlSerializer serializerOTA = new XmlSerializer(typeof(OTA_HotelResNotifRQ.Reservierungen));
                // Malformed XML, or a root element that does not match the Reservierungen type,
                // makes Deserialize throw an InvalidOperationException. That exception goes to the
                // catch block, so no reply text is returned.
                OTA_HotelResNotifRQ.Reservierungen d_Reservierungen = (OTA_HotelResNotifRQ.Reservierungen)serializerOTA.Deserialize(new StringReader(sXml));

                // With no deserialized object, or no reservation list, the loop is skipped and the
                // reply is built from the empty success object.
                if (d_Reservierungen != null)
                {
                    if (d_Reservierungen.List_Reservierung != null)
                    {
                        // Each reservation is checked and saved on its own; a failed check skips
                        // only the current reservation, and the loop moves on to the next.
                        for (int ir = 0; ir < d_Reservierungen.List_Reservierung.Count; ir++)
                        {
                            if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen != null)
                            {
                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.BasicPropertyInfo != null)
                                {
                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.BasicPropertyInfo.sHotelId != null)
                                    {
                                        // sHotelId is passed by ref and is not reset per
                                        // reservation. A reservation without a hotel code
                                        // therefore reuses the previous reservation's id, or the
                                        // caller's value for the first one. The caller also sees
                                        // the last value after the call.
                                        sHotelId = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.BasicPropertyInfo.sHotelId;
                                        // Replaces the Spider hotel code with the internal hotel
                                        // id. All later checks, lookups and the booking itself use
                                        // this mapped id.
                                        sHotelId = F.Get_HotelIdIxneDex(sHotelId, "SPIDER");
                                    }
                                }
                            }

                            // All three checks below run even after one fails, so a single
                            // reservation can add several errors before it is skipped.
                            bool bZugriffErlaubt = true;

                            if (!String.IsNullOrWhiteSpace(sSystem))
                            {
                                // Both sides are trimmed and upper-cased, so an entry " SPIDER "
                                // matches "spider". Trim is called on every sRequestorId, and
                                // List_Systeme itself is dereferenced. A null list or a null entry
                                // therefore throws and ends in the catch block.
                                if (List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystem.Trim().ToUpper()) == null)
                                {
                                    bZugriffErlaubt = false;
                                    OTAF.Add_Error(ref d_ReservierungenSuccess, "4", "175", "NotProcessed", "username (" + sSystem + ") is not authenticated");
                                }
                            }
                            else
                            {
                                bZugriffErlaubt = false;
                                OTAF.Add_Error(ref d_ReservierungenSuccess, "4", "175", "NotProcessed", "username (" + sSystem + ") is not authenticated");
                            }

                            // Checks the mapped internal id, not the raw code from the message.
                            if (!F.Check_HotelId(sHotelId)) { bZugriffErlaubt = false; OTAF.Add_Error(ref d_ReservierungenSuccess, "6", "392", "NotProcessed", "Cannot find hotelier with code " + sHotelId); }
                            // Checks that this hotel accepts data from the Spider system. The
                            // third argument is passed empty.
                            if (!F.Check_Schnittstelle(sHotelId, sSystem, ""))
                            {
                                bZugriffErlaubt = false;
                                OTAF.Add_Error(ref d_ReservierungenSuccess, "6", "180", "NotProcessed", "Hotelier with code " + sHotelId + " does not allow " + sSystem + " to alter data");
                            }

                            // Skips to the next reservation only after every check has had a
                            // chance to add its error.
                            if (!bZugriffErlaubt)
                            {
                                continue;
                            }

                            // Loads this hotel's Spider settings. Their Id is used further down as
                            // the key when room codes are mapped to internal categories.
                            Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider d_SpiderVerfuegbarkeiten = SpF.Get_Spider(sHotelId, "Webservice");
                            // When the Spider settings are not active, the reservation is not
                            // processed. No error and no confirmation are added for it.
                            if (d_SpiderVerfuegbarkeiten.bAktiv)
                            {
                                // Booker and invoice salutation start as "no entry" and both
                                // countries start as Germany. The booker country is replaced only
                                // when a profile supplies a country code.
                                V5.IBE d_IBE = new V5.IBE();
                                d_IBE.sHotelId = sHotelId;
                                d_IBE.sQuelle = "HotelSpider";
                                d_IBE.enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                d_IBE.enumRechnungAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                d_IBE.enumBestellerLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland;
                                d_IBE.enumRechnungLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland;

                                // The lists are created empty so that the later Add calls for
                                // guests, rooms and rates never run into a null list.
                                d_IBE.List_BuchbareZimmer = new List<V5.BuchbareZimmer>();
                                V5.BuchbareZimmer d_BuchbareZimmer = new V5.BuchbareZimmer();
                                d_BuchbareZimmer.bAktiv = true;
                                d_BuchbareZimmer.List_Zimmer = new List<V5.Zimmer>();
                                d_BuchbareZimmer.List_Extraleistungen = new List<V5.Extraleistung>();
                                d_BuchbareZimmer.List_Verpflegungen = new List<V5.Verpflegung>();
                                d_BuchbareZimmer.List_Gaeste = new List<V5.Gast>();

                                // Confirmation holder for this reservation; Add_Reservierung fills
                                // it by ref once a booking or cancellation succeeds.
                                OTA_HotelResNotifRS.Reservierung d_Reservierung = new OTA_HotelResNotifRS.Reservierung();
                                // These locals are declared inside the loop so that ids, status
                                // and guest reference never leak from one reservation into the
                                // next. With no qualifying reservation id, sResID_Value stays "".
                                string sResID_Value = "", sResID_SourceContext = "", sResID_Source = "", sKommentar = "", sCompanyName = "";
                                int ig_ResGuestRPHs = 0;
                                string sAdult = "";

                                #region Headerdaten lesen
                                // F.Get_Datetime converts the message's last-modified timestamp
                                // into the change date of the room set.
                                if (d_Reservierungen.List_Reservierung[ir].sLastModifyDateTime != null) { d_BuchbareZimmer.DateTime_DatumLetzteAenderung = F.Get_Datetime(d_Reservierungen.List_Reservierung[ir].sLastModifyDateTime); }

                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen != null)
                                {
                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee != null)
                                    {
                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted != null)
                                        {
                                            // When several accepted guarantees carry card data,
                                            // each later one overwrites the card fields. A field
                                            // missing from a later guarantee keeps the value of an
                                            // earlier one.
                                            for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted.Count; i++)
                                            {
                                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard != null)
                                                {
                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.CardNumber != null)
                                                    {
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.CardNumber.sMask != null)
                                                        {
                                                            // The masked card number is stored as the card
                                                            // token; the card code, holder and expiry date below
                                                            // go to their own fields.
                                                            d_IBE.sTokenKK = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.CardNumber.sMask;
                                                        }
                                                    }

                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.sCardCode != null) { d_IBE.sTokenKKCvv = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.sCardCode; }
                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.sCardHolderName != null) { d_IBE.sKKInhaber = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.sCardHolderName; }
                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.sExpireDate != null) { d_IBE.sKKGueltigBis = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[i].PaymentCard.sExpireDate; }
                                                }
                                            }
                                        }
                                    }

                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo != null)
                                    {
                                        // Every profile writes to the same booker fields, so with
                                        // several profiles the values of the last one win, field
                                        // by field.
                                        for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo.Count; i++)
                                        {
                                            if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile != null)
                                            {
                                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer != null)
                                                {
                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName != null)
                                                    {
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sVorname != null) { d_IBE.sBestellerVorname = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sVorname; }
                                                        // The middle name is appended to the first name with
                                                        // a space, so "Anna" and "Maria" become "Anna
                                                        // Maria". Without a first name, C# string
                                                        // concatenation treats null as empty, giving "
                                                        // Maria".
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sMiddleName != null) { d_IBE.sBestellerVorname = d_IBE.sBestellerVorname + " " + d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sMiddleName; }
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sNachname != null) { d_IBE.sBestellerNachname = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sNachname; }
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sNameTitle != null) { d_IBE.sBestellerTitel = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.PersonName.sNameTitle; }
                                                    }

                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Telephone != null)
                                                    {
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Telephone.sPhoneNumber != null) { d_IBE.sBestellerTelefon = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Telephone.sPhoneNumber; }
                                                    }

                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.sEmail != null) { d_IBE.sBestellerEmail = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.sEmail; }

                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address != null)
                                                    {
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sAddressLine != null) { d_IBE.sBestellerStrasse = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sAddressLine; }
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sCityName != null) { d_IBE.sBestellerOrt = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sCityName; }
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sPostalCode != null) { d_IBE.sBestellerPlz = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sPostalCode; }
                                                        // The street number is appended to the address line
                                                        // with a space, so "Hauptstrasse" and "5" give
                                                        // "Hauptstrasse 5".
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sStreetNmbr != null) { d_IBE.sBestellerStrasse = d_IBE.sBestellerStrasse + " " + d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.sStreetNmbr; }
                                                        if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.CountryName != null)
                                                        {
                                                            if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.CountryName.sCode != null)
                                                            {
                                                                // F.Get_Land converts the message's country code
                                                                // into the internal country enum, replacing the
                                                                // Germany default.
                                                                d_IBE.enumBestellerLand = F.Get_Land(d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.Customer.Address.CountryName.sCode);
                                                            }
                                                        }
                                                    }
                                                }

                                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.CompanyInfo != null)
                                                {
                                                    // The company name from the profile becomes the
                                                    // booker's company.
                                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.CompanyInfo.CompanyName != null) { d_IBE.sBestellerFirma = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_ProfileInfo[i].Profile.CompanyInfo.CompanyName; }
                                                }
                                            }
                                        }
                                    }

                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_Kommentar != null)
                                    {
                                        for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_Kommentar.Count; i++)
                                        {
                                            if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_Kommentar[i].sText != null) { sKommentar += d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_Kommentar[i].sText + ", "; }
                                        }
                                    }

                                    #region fremdsystemReservierungsNr
                                    if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID != null)
                                    {
                                        for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID.Count; i++)
                                        {
                                            // IDs whose type is null or "40" are ignored. For the
                                            // rest, each non-null value overwrites the one before,
                                            // so the last qualifying ID decides the external
                                            // reservation number, source context and source.
                                            if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_Type != null && d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_Type != "40")
                                            {
                                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_Value != null) { sResID_Value = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_Value; }
                                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_SourceContext != null) { sResID_SourceContext = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_SourceContext; }
                                                if (d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_Source != null) { sResID_Source = d_Reservierungen.List_Reservierung[ir].AllgemeineInformationen.List_HotelReservationID[i].sResID_Source; }
                                            }
                                        }
                                    }
                                    #endregion
                                }

                                if (d_Reservierungen.List_Reservierung[ir].POS != null)
                                {
                                    if (d_Reservierungen.List_Reservierung[ir].POS.Source != null)
                                    {
                                        if (d_Reservierungen.List_Reservierung[ir].POS.Source.RequestorID != null)
                                        {
                                            if (d_Reservierungen.List_Reservierung[ir].POS.Source.RequestorID.BookingChannel != null)
                                            {
                                                if (d_Reservierungen.List_Reservierung[ir].POS.Source.RequestorID.BookingChannel.sCompanyName != null)
                                                {
                                                    sCompanyName = d_Reservierungen.List_Reservierung[ir].POS.Source.RequestorID.BookingChannel.sCompanyName;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (d_Reservierungen.List_Reservierung[ir].List_ResGuest != null)
                                {
                                    for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].List_ResGuest.Count; i++)
                                    {
                                        // Guests are read before the room loop, which is where
                                        // ig_ResGuestRPHs gets set. At this point it still holds
                                        // 0, so a guest is taken only when its RPH is absent or
                                        // F.Get_Integer of it equals 0.
                                        if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].sResGuestRPH == null || ig_ResGuestRPHs == F.Get_Integer(d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].sResGuestRPH))
                                        {
                                            if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo != null)
                                            {
                                                for (int j = 0; j < d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo.Count; j++)
                                                {
                                                    if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile != null)
                                                    {
                                                        if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer != null)
                                                        {
                                                            if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer.PersonName != null)
                                                            {
                                                                V5.Gast d_Gast = new V5.Gast();
                                                                // Guests are numbered from 1 in the order they are
                                                                // added: the first becomes 1, the second 2, and so
                                                                // on.
                                                                d_Gast.iNummer = d_BuchbareZimmer.List_Gaeste.Count + 1;
                                                                if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer.PersonName.sVorname != null) { d_Gast.sVorname = d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer.PersonName.sVorname; }
                                                                if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer.PersonName.sMiddleName != null) { d_Gast.sVorname += " " + d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer.PersonName.sMiddleName; }
                                                                if (d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer.PersonName.sNachname != null) { d_Gast.sNachname = d_Reservierungen.List_Reservierung[ir].List_ResGuest[i].List_ProfileInfo[j].Profile.Customer.PersonName.sNachname; }
                                                                d_BuchbareZimmer.List_Gaeste.Add(d_Gast);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (d_Reservierungen.List_Reservierung[ir].List_Zimmer != null)
                                {
                                    #region Zimmer
                                    // Builds one V5.Zimmer per room stay. Status, arrival,
                                    // departure and guest reference are overwritten room by room,
                                    // so the last room's values win.
                                    for (int il_Zimmer = 0; il_Zimmer < d_Reservierungen.List_Reservierung[ir].List_Zimmer.Count; il_Zimmer++)
                                    {
                                        V5.Zimmer d_Zimmer = new V5.Zimmer(); d_Zimmer.bAktiv = true; d_Zimmer.List_RatenArrangement = new List<V5.RatenArrangement>();

                                        V5.RatenArrangement d_RatenArrangement = new V5.RatenArrangement(); d_RatenArrangement.bAktiv = true; d_RatenArrangement.List_Raten = new List<V5.Raten>();
                                        V5.Raten d_Raten = new V5.Raten(); d_Raten.bAktiv = true; d_Raten.List_Preise = new List<V5.Preis>();

                                        string sRoomID = "";

                                        // The room stay status (BOOK, MODIFY or CANCEL) is kept in
                                        // sAdult. After the loop it decides which action is taken
                                        // for the whole reservation.
                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].sRoomStayStatus != null) { sAdult = d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].sRoomStayStatus; }

                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerTyp != null)
                                        {
                                            for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerTyp.Count; i++)
                                            {
                                                if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerTyp[i].sRoomID != null)
                                                {
                                                    sRoomID = d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerTyp[i].sRoomID;

                                                    // When several room types are given, the last RoomID
                                                    // wins. It is mapped to the internal category id
                                                    // through the SPIDER/KATEGORIE_ID mapping stored
                                                    // under this hotel's Spider settings id.
                                                    d_Zimmer.Id = F.Get_EinstellungIdZumMapping(d_IBE.sHotelId, sRoomID, "SPIDER", "KATEGORIE_ID", d_SpiderVerfuegbarkeiten.Id.ToString());
                                                }
                                            }
                                        }
                                        // An unknown room category only adds an error. Processing
                                        // does not stop, so the booking is still saved further
                                        // down.
                                        if (!F.Check_Kategorie(sHotelId, d_Zimmer.Id)) { OTAF.Add_Error(ref d_ReservierungenSuccess, "1", "402", "NotProcessed", "Room code " + sRoomID + " not found at hotel with the code " + sHotelId); }

                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate != null)
                                        {
                                            for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate.Count; i++)
                                            {
                                                if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate != null)
                                                {
                                                    for (int j = 0; j < d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate.Count; j++)
                                                    {
                                                        double d_Rate = 0;
                                                        // A rate without an effective date is stored with
                                                        // DateTime.MinValue as its date.
                                                        DateTime d_Datum = DateTime.MinValue;

                                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate[j].Base != null)
                                                        {
                                                            // The amount after tax is preferred. The amount
                                                            // before tax is used only when no after-tax amount
                                                            // is given, and 0 when neither exists. Example:
                                                            // AmountAfterTax "120" and AmountBeforeTax "100"
                                                            // give a price of 120.
                                                            if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate[j].Base.sAmountAfterTax != null)
                                                            {
                                                                d_Rate = F.Get_Double(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate[j].Base.sAmountAfterTax, false);
                                                            }
                                                            else if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate[j].Base.sAmountBeforeTax != null)
                                                            {
                                                                d_Rate = F.Get_Double(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate[j].Base.sAmountBeforeTax, false);
                                                            }
                                                        }

                                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate[j].sEffectiveDate != null)
                                                        {
                                                            d_Datum = F.Get_Datetime(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_ZimmerRate[i].List_Rate[j].sEffectiveDate);
                                                        }

                                                        d_Raten.List_Preise.Add(new V5.Preis
                                                        {
                                                            Datum = d_Datum,
                                                            dPreisNormal = d_Rate
                                                        });

                                                        d_RatenArrangement.List_Raten.Add(d_Raten);
                                                        d_Zimmer.List_RatenArrangement.Add(d_RatenArrangement);
                                                    }
                                                }
                                            }
                                        }

                                        #region GuestCounts
                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_AnzahlGaeste != null)
                                        {
                                            for (int i = 0; i < d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_AnzahlGaeste.Count; i++)
                                            {
                                                int ig_Anzahl = 0;

                                                if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_AnzahlGaeste[i].sAnzahlGaeste != null)
                                                {
                                                    // A missing guest count adds 0 to whichever total
                                                    // applies.
                                                    ig_Anzahl = F.Get_Integer(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_AnzahlGaeste[i].sAnzahlGaeste);
                                                }

                                                if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_AnzahlGaeste[i].sAgeQualifyingCode != null)
                                                {
                                                    // An age code of 10 or more counts as adults,
                                                    // anything lower as children. Example: code "10"
                                                    // with count "2" adds 2 adults, and code "8" with
                                                    // count "1" adds 1 child. Entries without an age
                                                    // code are not counted at all.
                                                    if (F.Get_Integer(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].List_AnzahlGaeste[i].sAgeQualifyingCode) >= 10)
                                                    {
                                                        d_BuchbareZimmer.iAnzahlErwachsene += ig_Anzahl;
                                                    }
                                                    else
                                                    {
                                                        d_BuchbareZimmer.iAnzahlKinder += ig_Anzahl;
                                                    }
                                                }
                                            }
                                        }
                                        #endregion
                                        #region Reservierungszeitraum
                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].TimeSpan != null)
                                        {
                                            if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].TimeSpan.sStart != null)
                                            {
                                                // Convert.ToDateTime parses with the current
                                                // culture. A value it cannot parse throws a
                                                // FormatException, which aborts the whole message
                                                // through the catch block rather than just this
                                                // reservation.
                                                d_IBE.Anreise = Convert.ToDateTime(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].TimeSpan.sStart);
                                            }

                                            if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].TimeSpan.sEnd != null)
                                            {
                                                d_IBE.Abreise = Convert.ToDateTime(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].TimeSpan.sEnd);
                                            }
                                        }
                                        #endregion

                                        if (d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].sResGuestRPHs != null)
                                        {
                                            // The room's guest reference is stored only after the
                                            // guest loop above has already run.
                                            ig_ResGuestRPHs = F.Get_Integer(d_Reservierungen.List_Reservierung[ir].List_Zimmer[il_Zimmer].sResGuestRPHs);
                                        }
                                    }
                                    #endregion
                                }

                                // The external reservation number is stored on the booking. The
                                // same value is the key for the duplicate check and for finding
                                // older reservations.
                                d_IBE.sFremdsystemReservierungNr = sResID_Value;
                                d_IBE.sHotelId = sHotelId;
                                // Trimmed and upper-cased before comparison, so " book " counts as
                                // BOOK. Any other status, or an empty one when the reservation has
                                // no rooms, leads to no action and no reply entry.
                                if (sAdult.Trim().ToUpper() == "BOOK")
                                {
                                    // A reservation whose external number is already stored for
                                    // this hotel is skipped without an error or a confirmation, so
                                    // a repeated BOOK message does not create a second booking.
                                    if (!F.Check_ReservierungVorhanden(sHotelId, "", sResID_Value))
                                    {
                                        // The two empty strings stand where MODIFY passes the
                                        // number and code of the replaced reservation, since a new
                                        // booking replaces nothing. d_IBE goes by ref, so values
                                        // set during the insert can be read afterwards.
                                        bool b_OK = ZF.Insert_Buchung(ref d_IBE, "", "", false, false, true, false);

                                        if (b_OK)
                                        {
                                            // Statistics are written only after a successful
                                            // insert. The confirmation then pairs the external
                                            // number with d_IBE.sReservierungsNr, read after
                                            // Insert_Buchung has run.
                                            F.Write_StatistikV5(d_IBE, "Spider");
                                            OTAF.Add_Reservierung(ref d_Reservierung, sResID_Value, "14", d_IBE.sReservierungsNr, sResID_SourceContext, sResID_Source);
                                        }
                                        else
                                        {
                                            // A failed insert adds an error to the shared success
                                            // object; the loop then moves on to the next
                                            // reservation.
                                            OTAF.Add_Error(ref d_ReservierungenSuccess, "1", "132", "NotProcessed", "Error while saving the booking");
                                        }
                                    }
                                }
                                else if (sAdult.Trim().ToUpper() == "MODIFY")
                                {
                                    string sResNrAlt = "", sCode = "";
                                    // Looks up an already stored reservation by external number
                                    // and hotel; an empty Id means nothing was found.
                                    V5.Reservierung d_Reservierung_Alt = F.Get_ReservierungAltV5(sResID_Value, sHotelId, "", "", false, "", true);
                                    if (d_Reservierung_Alt.Id != Guid.Empty)
                                    {
                                        // The loop ends only when the lookup returns an empty Id.
                                        // The three calls inside must therefore stop the same
                                        // reservation from being found again. When several
                                        // reservations match, each is processed, and the number
                                        // and code of the last one are kept.
                                        while (d_Reservierung_Alt.Id != Guid.Empty)
                                        {
                                            F.Set_StatusReservierungBearbeitet(d_Reservierung_Alt.Id, sHotelId);
                                            F.Set_VerfuegbarkeitBuchungBearbeitet(d_Reservierung_Alt);
                                            F.Write_StatistikBearbeitetV5(d_Reservierung_Alt, "Spider");

                                            sResNrAlt = d_Reservierung_Alt.sResNr;
                                            sCode = d_Reservierung_Alt.sResCode;
                                            d_Reservierung_Alt = F.Get_ReservierungAltV5(sResID_Value, sHotelId, "", "", false, "", true);
                                        }
                                    }

                                    // Runs even when no older reservation was found. In that case
                                    // sResNrAlt and sCode stay empty and a MODIFY message creates
                                    // a booking just as BOOK would.
                                    bool b_OK = ZF.Insert_Buchung(ref d_IBE, sResNrAlt, sCode, false, false, true, true);

                                    if (b_OK)
                                    {
                                        F.Write_StatistikV5(d_IBE, "Spider");
                                        // Confirmation after a successful modification, built the
                                        // same way as for a new booking.
                                        OTAF.Add_Reservierung(ref d_Reservierung, sResID_Value, "14", d_IBE.sReservierungsNr, sResID_SourceContext, sResID_Source);
                                    }
                                    else
                                    {
                                        OTAF.Add_Error(ref d_ReservierungenSuccess, "1", "132", "NotProcessed", "Error while saving the booking");
                                    }
                                }
                                else if (sAdult.Trim().ToUpper() == "CANCEL")
                                {
                                    // Uses the same lookup as MODIFY, keyed on the external number
                                    // and the hotel.
                                    V5.Reservierung d_Reservierung_Alt = F.Get_ReservierungAltV5(sResID_Value, sHotelId, "", "", false, "", true);
                                    if (d_Reservierung_Alt.Id != Guid.Empty)
                                    {
                                        // Each matching reservation is deleted and the lookup
                                        // repeated. The loop ends only once Delete_Reservierung
                                        // leaves no further match.
                                        while (d_Reservierung_Alt.Id != Guid.Empty)
                                        {
                                            StF.Delete_Reservierung(d_Reservierung_Alt, false, "Spider", "");

                                            d_Reservierung_Alt = F.Get_ReservierungAltV5(sResID_Value, sHotelId, "", "", false, "", true);
                                        }

                                        // The cancellation is confirmed only when at least one
                                        // stored reservation was found and the delete loop has
                                        // run.
                                        OTAF.Add_Reservierung(ref d_Reservierung, sResID_Value, "15", d_IBE.sReservierungsNr, sResID_SourceContext, sResID_Source);
                                    }
                                    else
                                    {
                                        // A cancellation for an unknown external number adds an
                                        // error and deletes nothing.
                                        OTAF.Add_Error(ref d_ReservierungenSuccess, "1", "3201", "NotProcessed", "The supplier confirmation number is missing or invalid");
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }

                // Builds the reply from all errors collected across the reservations. It uses the
                // hotel id of the last reservation that was read.
                return OTAF.Create_Success(d_ReservierungenSuccess, sHotelId, sSystem);
            }
            catch (Exception ex)
            {
                // Logs the failure and sends an error mail, then rethrows with the original stack
                // trace. The caller gets the exception instead of a reply, and nothing done here
                // undoes reservations that earlier loop passes already handled.
                F.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                F.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
