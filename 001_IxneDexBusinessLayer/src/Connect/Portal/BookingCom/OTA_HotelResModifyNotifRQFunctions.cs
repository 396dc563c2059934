/*
 * Pulls pending Booking.com reservation messages, imports each reservation as a booking and posts
 * the outcome back to the same endpoint. Get_Reservierungen fetches the batch, deserializes it
 * with a serializer from Get_XmlSerializer and walks the reservations. A reservation with rooms is
 * rebuilt and stored; its matching stored rooms are marked processed and the unmatched ones
 * cancelled. A reservation with an empty room list cancels the stored booking found by its ID.
 * Reservations that pass are echoed as confirmed when bBestaetigen is set, while failures become
 * numbered error entries posted in a message of their own. Get_XmlSerializer lets the modify
 * classes also read new-booking messages, caching those serializers statically.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Connect.Portal.BookingCom;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
    using BestaetigungFunctions = global::IxneDex.BusinessLayer.IBE.V5.BestaetigungFunctions;
    using IxneDex = global::IxneDex;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Holds no instance state: every call builds its own helper objects, and the only state shared
    /// between calls is the static serializer cache behind Get_XmlSerializer, so one instance can
    /// serve repeated polls.
    /// </summary>
    public class OTA_HotelResModifyNotifRQFunctions
    {
        /// <summary>
        ///     Funktion für Onlinebuchungen nach IBE 5.0
        /// </summary>
        public void Get_ReservierungenGeaendertStorniert()
        {
            // Polls the modify feed (bNeu false) with no extra URL parameters and with
            // confirmation switched on, so each reservation handled without an error entry is
            // reported back as received.
            Get_Reservierungen(false, "", true);
        }

        /// <summary>
        /// Holt Buchungen von Booking.com, speichert sie und meldet das Ergebnis zurück. bNeu: neue
        /// Buchungen (OTA_HotelResNotif, siehe OTA_HotelResNotifRQFunctions) statt geänderter und
        /// stornierter (OTA_HotelResModifyNotif); beide haben denselben Aufbau. sParameter wird an die
        /// Abfrage-URL gehängt. Ohne bBestaetigen wird Booking.com der Erfolg nicht gemeldet.
        /// </summary>
        internal void Get_Reservierungen(bool bNeu, string sParameter, bool bBestaetigen)
        {
            // The message name drives the endpoint, the protocol entries (name plus RQ or RS) and,
            // through bNeu, the element names the serializers expect.
            string sNachricht = bNeu ? "OTA_HotelResNotif" : "OTA_HotelResModifyNotif";
            // The fetch appends sParameter to this URL, while the success and error replies at the
            // end post to it without the parameter.
            string sUrl = "https://secure-supply-xml.booking.com/hotels/ota/" + sNachricht;
            // One Functions instance serves the whole run for HTTP, protocol logging, parsing,
            // mapping lookups and status changes; SqlFunctions is only used for the query of open
            // reservation rows.
            Functions clsFunctions = new Functions();
            SqlFunctions clsSql = new SqlFunctions();
            // Collects one response entry per reservation that passed. It is only serialized and
            // sent after the loop and after the catch block, so reservations handled before an
            // exception are still confirmed.
            OTA_HotelResModifyNotifRS.ReservierungenSuccess clsUebergabeReservierungen = new OTA_HotelResModifyNotifRS.ReservierungenSuccess();
            // Same response type as the success list, but only its List_Error is filled. The list
            // is created on the first failure, and a non-empty list is posted as its own message
            // whether or not bBestaetigen is set.
            OTA_HotelResModifyNotifRS.ReservierungenSuccess clsUebergabeReservierungenFehler = new OTA_HotelResModifyNotifRS.ReservierungenSuccess();
            // Kept outside the loop and the try block so that every error entry, including the one
            // written in the catch block, can name a record. It is never reset per reservation, so
            // it holds the last number read and is 0 until a reservation supplies one.
            string sReservierungsNummer = "0";
            // Declared outside the try block so the catch block can log against the hotel being
            // processed; it is cleared at the start of each reservation.
            string sHotelId = "";
            // Kept outside the try block because the support mail for errors includes the raw
            // fetched batch.
            string sResponse = "";

            try
            {
                // These four are shared by every reservation and room of the run. In each path
                // that reads one of them it is assigned first (package code, meal id, extra id,
                // extra price), so no value from an earlier room is used.
                string sResort = "";
                Guid gVerpflegungId = Guid.Empty;
                Guid gExtraleistungId = Guid.Empty;
                double dPreis = 0d;

                // The request is logged before sending with an empty hotel id, because hotels are
                // only known once the reservations are parsed.
                clsFunctions.Write_ProtokollWebservice("Connect", "", sNachricht + "RQ", sUrl + " Request", "", "Booking", null, null);
                // Pulls the pending reservations with an empty body. The reply may hold
                // reservations of several hotels, since the hotel is resolved per reservation
                // below.
                sResponse = clsFunctions.Send_RequestDatatrans(sUrl + sParameter, "", "YOUR_BOOKING_USERNAME", "YOUR_BOOKING_PASSWORD", "text/xml", null);
                // The raw reply is logged before parsing, so a batch that fails to deserialize can
                // still be inspected in the protocol.
                clsFunctions.Write_ProtokollWebservice("Connect", sResponse, sNachricht + "RQ", sUrl + " Response", "", "Booking", null, null);
                // An empty or blank reply skips all processing; neither list gets entries, so
                // nothing is posted back.
                if (!String.IsNullOrWhiteSpace(sResponse))
                {
                    // With bNeu the serializer maps the OTA_HotelResNotifRQ root and the
                    // HotelReservations list onto the same classes; otherwise the element names
                    // from the class attributes apply.
                    XmlSerializer clsXml = Get_XmlSerializer(typeof(OTA_HotelResModifyNotifRQ.Reservierungen), bNeu);
                    StringReader srStringReader = new StringReader(sResponse);
                    // Malformed XML makes Deserialize throw, which ends the whole run in the catch
                    // block with a single 999 error and no reservation processed.
                    OTA_HotelResModifyNotifRQ.Reservierungen clsAnfrage = (OTA_HotelResModifyNotifRQ.Reservierungen)clsXml.Deserialize(srStringReader);
                    // A batch without a reservation list ends here with nothing to report.
                    if (clsAnfrage != null && clsAnfrage.List_Reservierung != null)
                    {
                        // Reservations are handled one at a time. An error branch only marks the
                        // current reservation through bReservierungenHinzufuegen; an exception
                        // instead stops the loop for all remaining ones.
                        for (int i = 0; i < clsAnfrage.List_Reservierung.Count; i++)
                        {
                            string sHotelCode = "";
                            // Hotel code and hotel id are cleared per reservation, so a
                            // reservation without a hotel code cannot inherit the hotel of the
                            // previous one.
                            sHotelId = "";
                            // Every error branch clears this flag; only reservations still flagged
                            // at the end are echoed in the success response.
                            bool bReservierungenHinzufuegen = true;

                            // Each reservation is serialized back to its own XML string. The text
                            // is logged under its hotel and becomes clsIBE.sXml; the cancellation
                            // path below parses the sXml of a stored reservation with these same
                            // classes.
                            XmlSerializer clsXmlAnfrageRequest = Get_XmlSerializer(typeof(OTA_HotelResModifyNotifRQ.Reservierung), bNeu);
                            // Written as UTF-8 through the shared response helper, with the
                            // element names chosen by bNeu.
                            string sAnfrageXml = clsFunctions.Get_ResponseXml(clsXmlAnfrageRequest, clsAnfrage.List_Reservierung[i], null, "UTF-8");

                            // The echo for this reservation. It only ever receives
                            // HotelReservationID entries carrying the incoming IDs.
                            OTA_HotelResModifyNotifRS.Reservierung clsUebergabeReservierung = new OTA_HotelResModifyNotifRS.Reservierung();

                            //Hotel-Id suchen
                            if (clsAnfrage.List_Reservierung[i].List_Zimmer != null)
                            {
                                // A non-empty room list means a new or changed booking and runs
                                // the import below. An empty list runs the cancellation path in
                                // the else branch. A missing list runs neither, so such a
                                // reservation is neither confirmed nor reported.
                                if (clsAnfrage.List_Reservierung[i].List_Zimmer.Count > 0)
                                {
                                    //Alle Zimmer durchgehen
                                    for (int j = 0; j < clsAnfrage.List_Reservierung[i].List_Zimmer.Count; j++)
                                    {
                                        // The first room carrying a hotel code decides the hotel
                                        // for the whole reservation; later rooms are not checked.
                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].AllgemeineInfo != null && clsAnfrage.List_Reservierung[i].List_Zimmer[j].AllgemeineInfo.sHotelId != null)
                                        {
                                            sHotelCode = clsAnfrage.List_Reservierung[i].List_Zimmer[j].AllgemeineInfo.sHotelId;
                                            // Translates the external hotel code into the internal
                                            // hotel id through the BOOKING mapping.
                                            sHotelId = clsFunctions.Get_HotelIdIxneDex(sHotelCode, "BOOKING");
                                            // Logs the single reservation's XML under the resolved
                                            // hotel, so each hotel's protocol shows its own
                                            // bookings.
                                            clsFunctions.Write_ProtokollWebservice("Connect", sAnfrageXml, sNachricht + "RQ", sUrl + " Response", sHotelId, "Booking", null, null);
                                            break;
                                        }
                                    }

                                    //Überprüfen ob die Hotel-Id existiert
                                    if (clsFunctions.Check_HotelId(sHotelId))
                                    {
                                        // Loads this hotel's interface settings for the given
                                        // hotel code. Its Id scopes every mapping lookup below,
                                        // and its L_R list holds the rate-to-package mappings.
                                        Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom clsBookingCom = new BookingComFunctions().Get_BookingCom(sHotelId, "Webservice", sHotelCode);
                                        // General hotel data, read for the language check that
                                        // picks German or English room texts.
                                        Allgemein clsAllgemeinDaten = new AllgemeinFunctions().Get_Allgemein(sHotelId);

                                        //Überprüfen ob Webservice aktiv ist
                                        if (clsBookingCom.bAktiv && clsBookingCom.bReservierungen)
                                        {
                                            // Will hold the stored reservation rows that match
                                            // this booking; each lookup further down replaces it.
                                            Reservierung clsReservierung_Datenbank = new Reservierung();

                                            // Used once, to store the finished booking through
                                            // Insert_Buchung.
                                            ZusammenfassungFunctions clsZusammenfassung = new ZusammenfassungFunctions();
                                            // The booking being assembled: guest, payment and room
                                            // data are filled in from the message and then stored
                                            // as a whole. Salutations start at KeineAngabe and
                                            // countries at Deutschland; only the booker country is
                                            // overwritten later, and only when the profile
                                            // supplies a country code.
                                            IxneDex.BusinessLayer.IBE.V5.IBE clsIBE = new IxneDex.BusinessLayer.IBE.V5.IBE()
                                            {
                                                sHotelId = sHotelId,
                                                sQuelle = "Booking.com",
                                                sXml = sAnfrageXml,
                                                enumBestellerAnrede = EnumAnrede.KeineAngabe,
                                                enumRechnungAnrede = EnumAnrede.KeineAngabe,
                                                enumBestellerLand = Allgemein.EnumLand.Deutschland,
                                                enumRechnungLand = Allgemein.EnumLand.Deutschland,
                                                List_BuchbareZimmer = new List<BuchbareZimmer>()
                                            };
                                            // Set from the total of each room that has one, so the
                                            // currency of the last such room is used for the whole
                                            // booking; if no room has a total it stays empty and
                                            // maps to Euro.
                                            string sWaehrung = "";
                                            // Reservation comments joined with a comma and space;
                                            // every room description starts with this text.
                                            string sBestellerInfo = "";
                                            // Room-level reservation codes in message order; they
                                            // decide which stored rooms count as changed rather
                                            // than removed.
                                            List<string> lResCode = new List<string>();
                                            // IDs of the stored open rows for this reservation
                                            // number. Rows matched by a room code are taken out,
                                            // and whatever remains after saving is cancelled.
                                            List<Guid> lResIdZuStornieren = new List<Guid>();


                                            //Allgemeine Informationen
                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen != null)
                                            {
                                                //Kommentare
                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_Kommentar != null)
                                                {
                                                    //Alle Kommentare durchgehen
                                                    for (int j = 0; j < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_Kommentar.Count; j++)
                                                    {
                                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_Kommentar[j].sText != null)
                                                        {
                                                            // Two comments A and B give "A, B, " with the
                                                            // separator kept after the last one.
                                                            sBestellerInfo = sBestellerInfo + clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_Kommentar[j].sText + ", ";
                                                        }
                                                    }
                                                }

                                                //Zahlungsinfo
                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee != null && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted != null)
                                                {
                                                    //Alle Kreditkarten durchgehen
                                                    for (int j = 0; j < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted.Count; j++)
                                                    {
                                                        // Every accepted guarantee is read, so when several
                                                        // cards are listed the last one supplying a field
                                                        // wins for that field.
                                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard != null)
                                                        {
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardHolderName != null)
                                                            {
                                                                clsIBE.sKKInhaber = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardHolderName;
                                                            }

                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sExpireDate != null)
                                                            {
                                                                clsIBE.sKKGueltigBis = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sExpireDate;

                                                                // Shorter values are stored exactly as received.
                                                                if (clsIBE.sKKGueltigBis.Length >= 4)
                                                                {
                                                                    // The first two characters are the month and the
                                                                    // rest the year; for 1234 this gives 12 and 34.
                                                                    string sMonat = clsIBE.sKKGueltigBis.Substring(0, 2);
                                                                    string sJahr = clsIBE.sKKGueltigBis.Substring(2);
                                                                    if (sJahr.Length < 4)
                                                                    {
                                                                        // A year shorter than four characters is read as a
                                                                        // number and 2000 is added: 34 becomes 2034, so 1234
                                                                        // ends as 12.2034. A four-digit year is kept, so
                                                                        // 122034 also gives 12.2034.
                                                                        sJahr = (clsFunctions.Get_Integer(sJahr) + 2000).ToString();
                                                                    }
                                                                    clsIBE.sKKGueltigBis = sMonat + "." + sJahr;
                                                                }
                                                            }

                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardNumber != null)
                                                            {
                                                                // The card number goes into the token field and the
                                                                // card code into sTokenKKCvv, both copied as
                                                                // received.
                                                                clsIBE.sTokenKK = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardNumber;
                                                            }

                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardCode != null)
                                                            {
                                                                clsIBE.sTokenKKCvv = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardCode;
                                                            }
                                                        }
                                                    }
                                                }

                                                //ReservierungsId
                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID != null)
                                                {
                                                    //Alle ReservierungsIDs durchgehen
                                                    for (int j = 0; j < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID.Count; j++)
                                                    {
                                                        // IDs without a value are skipped.
                                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value != null)
                                                        {
                                                            // With several IDs the last value wins; it also
                                                            // becomes the number used for database lookups and
                                                            // error records.
                                                            clsIBE.sFremdsystemReservierungNr = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value;
                                                            sReservierungsNummer = clsIBE.sFremdsystemReservierungNr;

                                                            // Each incoming ID is echoed into the response
                                                            // entry; this is what marks it as received once the
                                                            // success message is sent.
                                                            clsUebergabeReservierung.AllgemeineInformationen.List_HotelReservationID.Add(new OTA_HotelResModifyNotifRS.HotelReservationID()
                                                            {
                                                                sResID_Value = clsIBE.sFremdsystemReservierungNr,
                                                                sResID_Type = "14",
                                                                sResID_Source = "BOOKING.COM"
                                                            });
                                                        }
                                                    }
                                                }

                                                //ProfilInfo
                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo != null)
                                                {
                                                    //Alle Profile durchgehen
                                                    for (int j = 0; j < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo.Count; j++)
                                                    {
                                                        // Only profiles with customer and address are read.
                                                        // Each field is overwritten per profile, so the last
                                                        // profile supplying a field wins.
                                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile != null && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer != null && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address != null)
                                                        {
                                                            //Adresse
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sAdresse != null)
                                                            {
                                                                clsIBE.sBestellerStrasse = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sAdresse;
                                                            }
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sFirma != null)
                                                            {
                                                                clsIBE.sBestellerFirma = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sFirma;
                                                            }
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sOrt != null)
                                                            {
                                                                clsIBE.sBestellerOrt = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sOrt;
                                                            }
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sPlz != null)
                                                            {
                                                                clsIBE.sBestellerPlz = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.sPlz;
                                                            }
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.Land != null && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.Land.sCode != null)
                                                            {
                                                                // The country code is translated by Get_Land;
                                                                // without one, the default Deutschland from the
                                                                // booking set-up remains.
                                                                clsIBE.enumBestellerLand = clsFunctions.Get_Land(clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Address.Land.sCode);
                                                            }

                                                            //Person
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.PersonName != null)
                                                            {
                                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.PersonName.sVorname != null)
                                                                {
                                                                    clsIBE.sBestellerVorname = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.PersonName.sVorname;
                                                                }
                                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.PersonName.sNachname != null)
                                                                {
                                                                    clsIBE.sBestellerNachname = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.PersonName.sNachname;
                                                                }
                                                            }

                                                            //Telefon
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Telephone != null && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Telephone.sTelefonnummer != null)
                                                            {
                                                                clsIBE.sBestellerTelefon = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.Telephone.sTelefonnummer;
                                                            }

                                                            //E-Mail
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.sEmail != null)
                                                            {
                                                                clsIBE.sBestellerEmail = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_ProfileInfo[j].Profile.Customer.sEmail;
                                                            }
                                                        }
                                                    }
                                                }

                                                //Voranmeldung
                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments != null
                                                    && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment != null
                                                    && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.sGarantieTyp != null 
                                                    && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.sGarantieTyp.Trim().ToUpper() == "PREPAY")
                                                {
                                                    // Only a PREPAY guarantee marks the booking as paid
                                                    // and typed as a virtual card; any other guarantee
                                                    // type leaves both untouched.
                                                    clsIBE.bBezahlt = true;
                                                    clsIBE.sKKTyp = "VCC"; //Virtual Credit Card

                                                    if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.AmountPercent != null)
                                                    {
                                                        int iDezimalstellen = 0;
                                                        // Decimals default to 0, so an amount without them
                                                        // is taken as a whole number.
                                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.AmountPercent.sDezimalstellen != null)
                                                        {
                                                            iDezimalstellen = clsFunctions.Get_Integer(clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.AmountPercent.sDezimalstellen);
                                                        }
                                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.AmountPercent.sBetrag != null)
                                                        {
                                                            // The amount is scaled by its decimals and stored in
                                                            // hundredths: 12345 with 2 decimals is 123.45, times
                                                            // 100 gives 12345. The per-room deposit split below
                                                            // compares room totals in the same unit.
                                                            clsIBE.sKKBetrag = ((clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.AmountPercent.sBetrag, false) / Math.Pow(10, iDezimalstellen)) * 100).ToString();
                                                        }
                                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.AmountPercent.sWaehrung != null)
                                                        {
                                                            clsIBE.sKKWaehrung = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.DepositPayments.GuaranteePayment.AmountPercent.sWaehrung;
                                                        }
                                                    }
                                                }
                                            }

                                            //Zimmer
                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer != null)
                                            {
                                                //Alle Zimmer durchgehen
                                                for (int j = 0; j < clsAnfrage.List_Reservierung[i].List_Zimmer.Count; j++)
                                                {
                                                    // All per-room values are declared inside the room
                                                    // loop, so nothing carries over from the previous
                                                    // room.
                                                    Guid guidKategorieId = Guid.Empty;
                                                    string sKategorie = "";
                                                    // MinValue marks a missing date until the first rate
                                                    // supplies one.
                                                    DateTime dtAnreise = DateTime.MinValue;
                                                    DateTime dtAbreise_Zimmer = DateTime.MinValue;
                                                    // Package id resolved from the rate mapping; it
                                                    // prices the board from the hotel's own list when
                                                    // the room brings no meal supplement of its own.
                                                    Guid gZahlungsartId = Guid.Empty;
                                                    // Room total including exclusive taxes.
                                                    double dGesamtpreis = 0d;
                                                    // Sum of meal supplements, extras and house-priced
                                                    // board for this room; it is split off from the room
                                                    // rate when the rate is built.
                                                    double dGesamtpreisVerpflegung = 0d;
                                                    // One price per rate entry, that is one per night,
                                                    // in message order.
                                                    List<Preis> lPreise = new List<Preis>();

                                                    // The last-change time is the moment of import.
                                                    BuchbareZimmer clsBuchbaresZimmer = new BuchbareZimmer()
                                                    {
                                                        bAktiv = true,
                                                        DateTime_DatumLetzteAenderung = DateTime.Now,
                                                        List_Zimmer = new List<Zimmer>(),
                                                        List_Extraleistungen = new List<Extraleistung>(),
                                                        List_Verpflegungen = new List<Verpflegung>(),
                                                        List_Gaeste = new List<Gast>()
                                                    };

                                                    // Each room description starts from the reservation
                                                    // comments and then collects room name, board text,
                                                    // guest comments and special requests.
                                                    string sZimmerBeschreibung = sBestellerInfo;

                                                    //ReservierungsCode
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].sReservierungsnummer != null)
                                                    {
                                                        // The code links this room to a stored room when a
                                                        // later modification arrives; it is also collected
                                                        // in lResCode for matching.
                                                        clsBuchbaresZimmer.sFremdsystemReservierungsCode = clsAnfrage.List_Reservierung[i].List_Zimmer[j].sReservierungsnummer;
                                                        lResCode.Add(clsBuchbaresZimmer.sFremdsystemReservierungsCode);
                                                    }

                                                    //Buchungsdatum
                                                    if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID != null)
                                                    {
                                                        // The first ID carrying a date sets the booking
                                                        // date; every room of the reservation gets the same
                                                        // one.
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID.Count; k++)
                                                        {
                                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[k].sResID_Date != null)
                                                            {
                                                                clsBuchbaresZimmer.DateTime_Buchungsdatum = clsFunctions.Get_Datetime(clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[k].sResID_Date);
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    //Gäste (Belegung)
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste != null)
                                                    {
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste.Count; k++)
                                                        {
                                                            // A blank age code or 0 counts the guests as adults,
                                                            // as does code 10; every other code counts them as
                                                            // children.
                                                            if (!String.IsNullOrWhiteSpace(clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].sAlterCode) && clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].sAlterCode != "0")
                                                            {
                                                                if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].sAlterCode == "10")
                                                                {
                                                                    clsBuchbaresZimmer.iAnzahlErwachsene += clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAnzahlGaeste;
                                                                }
                                                                else
                                                                {
                                                                    clsBuchbaresZimmer.iAnzahlKinder += clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAnzahlGaeste;
                                                                    // The age slot is chosen by the running child total
                                                                    // after adding this entry: a single child fills
                                                                    // iAlterKind1, while one entry with count 2 moves
                                                                    // the total from 0 to 2 and only writes iAlterKind2.
                                                                    // Totals above 10 store no age.
                                                                    switch (clsBuchbaresZimmer.iAnzahlKinder)
                                                                    {
                                                                        case 1:
                                                                            clsBuchbaresZimmer.iAlterKind1 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 2:
                                                                            clsBuchbaresZimmer.iAlterKind2 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 3:
                                                                            clsBuchbaresZimmer.iAlterKind3 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 4:
                                                                            clsBuchbaresZimmer.iAlterKind4 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 5:
                                                                            clsBuchbaresZimmer.iAlterKind5 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 6:
                                                                            clsBuchbaresZimmer.iAlterKind6 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 7:
                                                                            clsBuchbaresZimmer.iAlterKind7 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 8:
                                                                            clsBuchbaresZimmer.iAlterKind8 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 9:
                                                                            clsBuchbaresZimmer.iAlterKind9 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                        case 10:
                                                                            clsBuchbaresZimmer.iAlterKind10 = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAlter;
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                clsBuchbaresZimmer.iAnzahlErwachsene += clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_AnzahlGaeste[k].iAnzahlGaeste;
                                                            }
                                                        }
                                                    }

                                                    //Zimmer (Kategorie)
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp != null)
                                                    {
                                                        //Alle ZimmerTypen durchgehen
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp.Count; k++)
                                                        {
                                                            // A room type with a mapping sets the category; with
                                                            // several room types, the last mapped one wins.
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp[k].sMapping != null)
                                                            {
                                                                sKategorie = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp[k].sMapping;
                                                                // Looks up the internal category for the external
                                                                // room code, scoped to this hotel and interface id.
                                                                // Guid.Empty means unmapped, and such a room is
                                                                // skipped further down.
                                                                guidKategorieId = clsFunctions.Get_EinstellungIdZumMapping(sHotelId, sKategorie, "BOOKING", "KATEGORIE_ID", clsBookingCom.Id.ToString(), "");
                                                            }
                                                            // Room name and board text only feed the
                                                            // description.
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp[k].ZimmerBeschreibung != null)
                                                            {
                                                                if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp[k].ZimmerBeschreibung.sName != null)
                                                                {
                                                                    sZimmerBeschreibung = sZimmerBeschreibung + clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp[k].ZimmerBeschreibung.sName + ", ";
                                                                }
                                                                if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp[k].ZimmerBeschreibung.sVerpflegung != null)
                                                                {
                                                                    sZimmerBeschreibung = sZimmerBeschreibung + clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerTyp[k].ZimmerBeschreibung.sVerpflegung + ", ";
                                                                }
                                                            }
                                                        }
                                                    }

                                                    //Pakete (ZimmerRate)
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate != null)
                                                    {
                                                        // The first rate decides arrival and package; an
                                                        // empty rate list leaves both unset.
                                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate.Count > 0)
                                                        {
                                                            //Datum
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[0].sDatum != null)
                                                            {
                                                                string sDatum = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[0].sDatum;
                                                                // An invalid first date leaves arrival at MinValue,
                                                                // and departure is still derived from that value.
                                                                if (clsFunctions.Check_Datum(sDatum))
                                                                {
                                                                    dtAnreise = Convert.ToDateTime(sDatum);
                                                                }

                                                                // Departure is arrival plus one day per rate entry:
                                                                // three rates starting on the arrival date give a
                                                                // departure three days later.
                                                                dtAbreise_Zimmer = dtAnreise.AddDays(clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate.Count);
                                                            }

                                                            //Pakete
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[0].sMapping != null)
                                                            {
                                                                // The rate code of the first night identifies the
                                                                // package for the whole room.
                                                                sResort = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[0].sMapping;
                                                                // A package mapping must match both the rate code
                                                                // and the category found above, so the room type
                                                                // block has to run before this one.
                                                                Mapping clsMapping = clsBookingCom.L_R.FirstOrDefault(x => x.sMapSys == sResort && x.RId == guidKategorieId);
                                                                if (clsMapping != null)
                                                                {
                                                                    // The mapping's VId is the package used for board
                                                                    // house prices.
                                                                    gZahlungsartId = clsMapping.VId;
                                                                }
                                                            }
                                                        }
                                                        //Alle Raten durchgehen
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate.Count; k++)
                                                        {
                                                            //Datum
                                                            Preis clsPreis = new Preis();
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].sDatum != null)
                                                            {
                                                                // Dates here are parsed with Convert.ToDateTime
                                                                // without the check used above, so an unparseable
                                                                // value throws and ends the run in the catch block.
                                                                clsPreis.Datum = Convert.ToDateTime(clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].sDatum);
                                                            }

                                                            //Betrag
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate != null && clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate.Count > 0)
                                                            {
                                                                // Only the first rate of each night is read.
                                                                if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate[0].Total != null)
                                                                {
                                                                    int iDezimalstellen = 0;

                                                                    //Dezimalstellen
                                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate[0].Total.sDezimalstellen != null)
                                                                    {
                                                                        // Unlike the other decimal fields this one uses
                                                                        // Convert.ToInt32, which throws on non-numeric text.
                                                                        iDezimalstellen = Convert.ToInt32(clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate[0].Total.sDezimalstellen);
                                                                    }

                                                                    //Betrag
                                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate[0].Total.sBetragBrutto != null)
                                                                    {
                                                                        // Gross is preferred over net; 8900 with 2 decimals
                                                                        // is stored as 89.
                                                                        clsPreis.dPreisNormal = clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate[0].Total.sBetragBrutto, false) / Math.Pow(10, iDezimalstellen);
                                                                    }
                                                                    else if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate[0].Total.sBetragNetto != null)
                                                                    {
                                                                        clsPreis.dPreisNormal = clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ZimmerRate[k].List_Rate[0].Total.sBetragNetto, false) / Math.Pow(10, iDezimalstellen);
                                                                    }
                                                                }
                                                            }

                                                            // A night is added even without date or amount, so
                                                            // the list keeps one entry per rate.
                                                            lPreise.Add(clsPreis);
                                                        }
                                                    }

                                                    //Extraleistungen (SpecialRequests)
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ServiceRPH != null)
                                                    {
                                                        //Alle EL durchgehen
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ServiceRPH.Count; k++)
                                                        {
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ServiceRPH[k].sRPH != null)
                                                            {
                                                                string sServiceRPH = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ServiceRPH[k].sRPH;
                                                                if (clsAnfrage.List_Reservierung[i].List_Service != null)
                                                                {
                                                                    //Alle SpecialRequests durchgehen
                                                                    for (int l = 0; l < clsAnfrage.List_Reservierung[i].List_Service.Count; l++)
                                                                    {
                                                                        // Services of the reservation are linked to this
                                                                        // room by their RPH; every service with the same RPH
                                                                        // and an inventory code is applied.
                                                                        if (clsAnfrage.List_Reservierung[i].List_Service[l].sServiceRPH != null && sServiceRPH == clsAnfrage.List_Reservierung[i].List_Service[l].sServiceRPH && clsAnfrage.List_Reservierung[i].List_Service[l].sServiceInventoryCode != null)
                                                                        {
                                                                            // The inventory code is first tried as an extra, and
                                                                            // only if that mapping yields Guid.Empty is it tried
                                                                            // as a meal supplement. A code mapping to neither
                                                                            // adds nothing.
                                                                            gExtraleistungId = clsFunctions.Get_IdZumMappingIxneDex(sHotelId, clsAnfrage.List_Reservierung[i].List_Service[l].sServiceInventoryCode, "BOOKING", "EXTRALEISTUNG_ID", "EXTRALEISTUNG", clsBookingCom.Id.ToString());
                                                                            if (gExtraleistungId == Guid.Empty)
                                                                            {
                                                                                gVerpflegungId = clsFunctions.Get_IdZumMappingIxneDex(sHotelId, clsAnfrage.List_Reservierung[i].List_Service[l].sServiceInventoryCode, "BOOKING", "HPVPZUSCHLAG_ID", "HPVPZUSCHLAEGE", clsBookingCom.Id.ToString());
                                                                                if (gVerpflegungId != Guid.Empty)
                                                                                {
                                                                                    // A meal supplement carries the mapped id and,
                                                                                    // below, the sum of its fees as price.
                                                                                    Verpflegung clsVerpflegung = new Verpflegung()
                                                                                    {
                                                                                        bAktiv = true,
                                                                                        Id = gVerpflegungId
                                                                                    };
                                                                                    if (clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails != null && clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee != null)
                                                                                    {
                                                                                        //Alle Kosten durchgehen
                                                                                        for (int m = 0; m < clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee.Count; m++)
                                                                                        {
                                                                                            if (clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee[m].sBetrag != null)
                                                                                            {
                                                                                                // Fee amounts pass true as Get_Double's second
                                                                                                // argument, unlike rate and total amounts, which
                                                                                                // pass false.
                                                                                                double dBetrag = clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee[m].sBetrag, true);
                                                                                                clsVerpflegung.dPreis = clsVerpflegung.dPreis + dBetrag;
                                                                                                // Meal amounts also count into the room's board
                                                                                                // share.
                                                                                                dGesamtpreisVerpflegung = dGesamtpreisVerpflegung + dBetrag;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    clsBuchbaresZimmer.List_Verpflegungen.Add(clsVerpflegung);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // Reset for each service because the variable is
                                                                                // shared across the whole run.
                                                                                dPreis = 0d;
                                                                                string sPricingType = "";

                                                                                //Preis
                                                                                if (clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails != null && clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee != null)
                                                                                {
                                                                                    //Alle Kosten durchgehen
                                                                                    for (int m = 0; m < clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee.Count; m++)
                                                                                    {
                                                                                        if (clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee[m].sBetrag != null)
                                                                                        {
                                                                                            // All fees of the service add up to its total price.
                                                                                            dPreis = dPreis + clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Service[l].ServiceDetails.List_Fee[m].sBetrag, true);
                                                                                        }
                                                                                    }
                                                                                }

                                                                                //Preisgestaltung
                                                                                if (clsAnfrage.List_Reservierung[i].List_Service[l].sServicePricingType != null)
                                                                                {
                                                                                    sPricingType = clsAnfrage.List_Reservierung[i].List_Service[l].sServicePricingType;
                                                                                }

                                                                                //Extraleistung hinzufügen
                                                                                Extraleistung clsExtraleistung = new Extraleistung()
                                                                                {
                                                                                    Id = gExtraleistungId,
                                                                                    iMenge = 1
                                                                                };

                                                                                clsExtraleistung.dPreis = clsExtraleistung.dPreis + dPreis;
                                                                                // Extras are added to the same share as meals, so
                                                                                // their price is also taken out of the room rate.
                                                                                dGesamtpreisVerpflegung = dGesamtpreisVerpflegung + dPreis;

                                                                                // The pricing type decides the unit price: 1 and
                                                                                // unknown types per room, 2 per adult, 3 per night,
                                                                                // 4 per adult and night. A fee of 60 with type 4, 2
                                                                                // adults and 3 nights gives 60 / 2 / 3 = 10 as unit
                                                                                // price, while dPreis stays 60.
                                                                                switch (sPricingType.Trim())
                                                                                {
                                                                                    case "1":
                                                                                        clsExtraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
                                                                                        break;
                                                                                    case "2":
                                                                                        clsExtraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson;
                                                                                        // Only adults divide the price; children are not
                                                                                        // counted.
                                                                                        dPreis = dPreis / clsBuchbaresZimmer.iAnzahlErwachsene;
                                                                                        break;
                                                                                    case "3":
                                                                                        clsExtraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag;
                                                                                        // Nights come from the dates derived from the rates,
                                                                                        // so this depends on the rate block having run
                                                                                        // first.
                                                                                        dPreis = dPreis / dtAbreise_Zimmer.Subtract(dtAnreise).Days;
                                                                                        break;
                                                                                    case "4":
                                                                                        clsExtraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag;
                                                                                        dPreis = dPreis / clsBuchbaresZimmer.iAnzahlErwachsene;
                                                                                        dPreis = dPreis / dtAbreise_Zimmer.Subtract(dtAnreise).Days;
                                                                                        break;
                                                                                    default:
                                                                                        clsExtraleistung.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
                                                                                        break;
                                                                                }
                                                                                // The unit price is kept apart from the total held
                                                                                // in dPreis.
                                                                                clsExtraleistung.dEinzelpreis = clsExtraleistung.dEinzelpreis + dPreis;

                                                                                clsBuchbaresZimmer.List_Extraleistungen.Add(clsExtraleistung);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    //Gesamtpreis
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total != null)
                                                    {
                                                        // Total is preferred; PriceDetails.GuestView.Total
                                                        // is only read when Total is missing.
                                                        int iDezimalstellenGesamtpreis = 0;
                                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.sDezimalstellen != null)
                                                        {
                                                            iDezimalstellenGesamtpreis = clsFunctions.Get_Integer(clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.sDezimalstellen);
                                                        }
                                                        // Gross before net, then scaled by the decimals:
                                                        // 20000 with 2 decimals is 200.
                                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.sBetragBrutto != null)
                                                        {
                                                            dGesamtpreis = clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.sBetragBrutto, false) / Math.Pow(10, iDezimalstellenGesamtpreis);
                                                        }
                                                        else if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.sBetragNetto != null)
                                                        {
                                                            dGesamtpreis = clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.sBetragNetto, false) / Math.Pow(10, iDezimalstellenGesamtpreis);
                                                        }

                                                        //Steuern hinzurechnen
                                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes != null && clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax != null)
                                                        {
                                                            //Alle Steuern durchgehen
                                                            for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax.Count; k++)
                                                            {
                                                                // Only taxes typed EXCLUSIVE are added, each scaled
                                                                // by its own decimals: 200 plus 1500 with 2 decimals
                                                                // gives 215. Taxes of other types are not added.
                                                                if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax[k].sType != null && clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax[k].sType.Trim().ToUpper() == "EXCLUSIVE")
                                                                {
                                                                    int iDezimalstellenSteuern = 0;
                                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax[k].sDezimalstellen != null)
                                                                    {
                                                                        iDezimalstellenSteuern = clsFunctions.Get_Integer(clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax[k].sDezimalstellen);
                                                                    }
                                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax[k].sBetrag != null)
                                                                    {
                                                                        dGesamtpreis = dGesamtpreis + (clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.Taxes.List_Tax[k].sBetrag, false) / Math.Pow(10, iDezimalstellenSteuern));
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // The currency of this room's total becomes the
                                                        // booking currency unless a later room's total
                                                        // overrides it.
                                                        sWaehrung = clsAnfrage.List_Reservierung[i].List_Zimmer[j].Total.sWaehrung;
                                                    }
                                                    else if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails != null
                                                            && clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView != null
                                                            && clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total != null)
                                                    {
                                                        // Same reading as the Total branch, taken from the
                                                        // guest view of the price details.
                                                        int iDezimalstellenGesamtpreis = 0;
                                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.sDezimalstellen != null)
                                                        {
                                                            iDezimalstellenGesamtpreis = clsFunctions.Get_Integer(clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.sDezimalstellen);
                                                        }
                                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.sBetragBrutto != null)
                                                        {
                                                            dGesamtpreis = clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.sBetragBrutto, false) / Math.Pow(10, iDezimalstellenGesamtpreis);
                                                        }
                                                        else if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.sBetragNetto != null)
                                                        {
                                                            dGesamtpreis = clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.sBetragNetto, false) / Math.Pow(10, iDezimalstellenGesamtpreis);
                                                        }

                                                        //Steuern hinzurechnen
                                                        if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes != null && clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax != null)
                                                        {
                                                            //Alle Steuern durchgehen
                                                            for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax.Count; k++)
                                                            {
                                                                if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax[k].sType != null && clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax[k].sType.Trim().ToUpper() == "EXCLUSIVE")
                                                                {
                                                                    int iDezimalstellenSteuern = 0;
                                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax[k].sDezimalstellen != null)
                                                                    {
                                                                        iDezimalstellenSteuern = clsFunctions.Get_Integer(clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax[k].sDezimalstellen);
                                                                    }
                                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax[k].sBetrag != null)
                                                                    {
                                                                        dGesamtpreis = dGesamtpreis + (clsFunctions.Get_Double(clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.Taxes.List_Tax[k].sBetrag, false) / Math.Pow(10, iDezimalstellenSteuern));
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        sWaehrung = clsAnfrage.List_Reservierung[i].List_Zimmer[j].PriceDetails.GuestView.Total.sWaehrung;
                                                    }

                                                    //Überprüfen ob die Anzahlung den Gesamtpreis übersteigt oder nicht
                                                    if (!String.IsNullOrWhiteSpace(clsIBE.sKKBetrag))
                                                    {
                                                        // Both sides are compared in hundredths. A deposit
                                                        // above the room total is capped at that total; a
                                                        // smaller one is divided evenly by the number of
                                                        // rooms in the message; an equal one is kept. For a
                                                        // room of 215, 30000 becomes 21500, while 10000 with
                                                        // two rooms becomes 5000 per room.
                                                        if (clsFunctions.Get_Double(clsIBE.sKKBetrag, false) > dGesamtpreis * 100)
                                                        {
                                                            //Anzahlung übersteigt den Gesamtpreis
                                                            clsBuchbaresZimmer.sKKBetrag = (dGesamtpreis * 100).ToString();
                                                        }
                                                        else if (clsFunctions.Get_Double(clsIBE.sKKBetrag, false) < dGesamtpreis * 100)
                                                        {
                                                            //Anzahlung wird zwischen den Zimmern aufgeteilt
                                                            clsBuchbaresZimmer.sKKBetrag = (clsFunctions.Get_Double(clsIBE.sKKBetrag, false) / clsAnfrage.List_Reservierung[i].List_Zimmer.Count).ToString();
                                                        }
                                                        else
                                                        {
                                                            clsBuchbaresZimmer.sKKBetrag = clsIBE.sKKBetrag;
                                                        }
                                                    }

                                                    //GYC
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_Kommentar != null)
                                                    {
                                                        //Alle Kommentare durchgehen
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_Kommentar.Count; k++)
                                                        {
                                                            // Guest comments and then special requests are
                                                            // appended after the booking comments and room
                                                            // texts.
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_Kommentar[k].sText != null)
                                                            {
                                                                sZimmerBeschreibung = sZimmerBeschreibung + clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_Kommentar[k].sText + ", ";
                                                            }
                                                        }
                                                    }

                                                    //Sonderwünsche
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_SpecialRequest != null)
                                                    {
                                                        //Alle Sonderwünsche durchgehen
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_SpecialRequest.Count; k++)
                                                        {
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_SpecialRequest[k].sText != null)
                                                            {
                                                                sZimmerBeschreibung = sZimmerBeschreibung + clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_SpecialRequest[k].sText + ", ";
                                                            }
                                                        }
                                                    }

                                                    //Hauspreise wenn es kein Paket gibt
                                                    if (gZahlungsartId != Guid.Empty && clsBuchbaresZimmer.List_Verpflegungen.Count == 0)
                                                    {
                                                        // Board is priced from the hotel's own price list
                                                        // only when the rate mapped to a package and no meal
                                                        // supplement came with the message; the query spans
                                                        // arrival to departure for that package.
                                                        Preisliste clsPreisliste = new HpVpZuschlagPreiseFunctions().Get_Preise(sHotelId, "Connect", dtAnreise, dtAbreise_Zimmer, gZahlungsartId);
                                                        // Only the first price entry and its day prices are
                                                        // used.
                                                        if (clsPreisliste != null && clsPreisliste.L_P != null && clsPreisliste.L_P.Count > 0 && clsPreisliste.L_P[0].L_PD != null)
                                                        {
                                                            double dPreisVp = 0d;

                                                            //Preise durchgehen
                                                            for (int k = 0; k < clsPreisliste.L_P[0].L_PD.Count; k++)
                                                            {
                                                                // Each day price is multiplied by the adults: three
                                                                // days at 12.5 with 2 adults give 75.
                                                                dPreisVp = dPreisVp + (clsPreisliste.L_P[0].L_PD[k].dPreis * clsBuchbaresZimmer.iAnzahlErwachsene);
                                                            }

                                                            // The board is recorded under the package id itself.
                                                            clsBuchbaresZimmer.List_Verpflegungen.Add(new Verpflegung()
                                                            {
                                                                bAktiv = true,
                                                                dPreis = dPreisVp,
                                                                Id = gZahlungsartId

                                                            });
                                                            // House-priced board also counts into the share
                                                            // split off the room rate.
                                                            dGesamtpreisVerpflegung = dGesamtpreisVerpflegung + dPreisVp;
                                                        }
                                                    }

                                                    //ResGuestRPH
                                                    if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ResGuestRPH != null)
                                                    {
                                                        //Alle Gäste durchgehen
                                                        for (int k = 0; k < clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ResGuestRPH.Count; k++)
                                                        {
                                                            if (clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ResGuestRPH[k].sRPH != null)
                                                            {
                                                                // Guests are linked to the room through their RPH.
                                                                string sGastNr = clsAnfrage.List_Reservierung[i].List_Zimmer[j].List_ResGuestRPH[k].sRPH;

                                                                //Gast
                                                                if (clsAnfrage.List_Reservierung[i].List_ResGuest != null)
                                                                {
                                                                    // Only the first ResGuest with that RPH is used.
                                                                    OTA_HotelResModifyNotifRQ.ResGuest clsResGast = clsAnfrage.List_Reservierung[i].List_ResGuest.FirstOrDefault(o => o.sResGuestRPH == sGastNr);
                                                                    if (clsResGast != null && clsResGast.List_ProfileInfo != null)
                                                                    {
                                                                        for (int l = 0; l < clsResGast.List_ProfileInfo.Count; l++)
                                                                        {
                                                                            if (clsResGast.List_ProfileInfo[l].Profile != null && clsResGast.List_ProfileInfo[l].Profile.Customer != null && clsResGast.List_ProfileInfo[l].Profile.Customer.PersonName != null)
                                                                            {
                                                                                // Guests are numbered from 1 within each room in the
                                                                                // order their profiles appear.
                                                                                Gast clsGast = new Gast()
                                                                                {
                                                                                    iNummer = clsBuchbaresZimmer.List_Gaeste.Count + 1,
                                                                                    enumAnrede = EnumAnrede.KeineAngabe
                                                                                };
                                                                                //Vorname
                                                                                if (clsResGast.List_ProfileInfo[l].Profile.Customer.PersonName.sVorname != null)
                                                                                {
                                                                                    clsGast.sVorname = clsResGast.List_ProfileInfo[l].Profile.Customer.PersonName.sVorname;
                                                                                }
                                                                                //Nachname
                                                                                if (clsResGast.List_ProfileInfo[l].Profile.Customer.PersonName.sNachname != null)
                                                                                {
                                                                                    clsGast.sNachname = clsResGast.List_ProfileInfo[l].Profile.Customer.PersonName.sNachname;
                                                                                }

                                                                                clsBuchbaresZimmer.List_Gaeste.Add(clsGast);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // A room is only added to the booking with a mapped
                                                    // category; an unmapped room is logged and dropped,
                                                    // and the rest of the booking is still stored.
                                                    if (guidKategorieId != Guid.Empty)
                                                    {
                                                        // Loads the category texts for this hotel.
                                                        Kategorie clsKategorie = new KategorieFunctions().Get_Kategorie(guidKategorieId, "", sHotelId);
                                                        // Arrival, departure and total on the booking are
                                                        // overwritten by each mapped room, so with several
                                                        // rooms they carry the values of the last one.
                                                        clsIBE.Anreise = dtAnreise;
                                                        clsIBE.Abreise = dtAbreise_Zimmer;
                                                        clsIBE.dGesamtpreis = dGesamtpreis;

                                                        // The room keeps its own description and total next
                                                        // to the booking-level values.
                                                        clsBuchbaresZimmer.sSonderwuensche = sZimmerBeschreibung;
                                                        clsBuchbaresZimmer.dGesamtpreis = dGesamtpreis;

                                                        // Each room gets exactly one Zimmer holding one rate
                                                        // arrangement with one rate.
                                                        Zimmer clsZimmerZiel = new Zimmer()
                                                        {
                                                            Id = guidKategorieId,
                                                            sBezeichnung = clsKategorie.sBezDe,
                                                            sBeschreibung = clsKategorie.sBesDe,
                                                            bAktiv = true,
                                                            List_RatenArrangement = new List<RatenArrangement>()
                                                        };
                                                        RatenArrangement clsRatenArrangementZiel = new RatenArrangement()
                                                        {
                                                            bAktiv = true,
                                                            List_Raten = new List<Raten>()
                                                        };
                                                        // The rate price excludes the board and extras
                                                        // share, which is kept separately: a total of 215
                                                        // with 75 board gives 140.
                                                        Raten clsRatenZiel = new Raten()
                                                        {
                                                            dGesamtpreis = dGesamtpreis - dGesamtpreisVerpflegung,
                                                            dPreisanteilVerpflegung = dGesamtpreisVerpflegung,
                                                            bAktiv = true,
                                                            List_Preise = new List<Preis>()
                                                        };
                                                        // The per-night prices replace the empty list
                                                        // created in the initializer.
                                                        clsRatenZiel.List_Preise = lPreise;
                                                        // Any hotel language other than German shows the
                                                        // English category texts.
                                                        if (clsAllgemeinDaten.enumSprache != Allgemein.EnumSprache.deutsch)
                                                        {
                                                            clsZimmerZiel.sBezeichnung = clsKategorie.sBezEn;
                                                            clsZimmerZiel.sBeschreibung = clsKategorie.sBesEn;
                                                        }

                                                        clsRatenArrangementZiel.List_Raten.Add(clsRatenZiel);
                                                        clsZimmerZiel.List_RatenArrangement.Add(clsRatenArrangementZiel);
                                                        clsBuchbaresZimmer.List_Zimmer.Add(clsZimmerZiel);
                                                        clsIBE.List_BuchbareZimmer.Add(clsBuchbaresZimmer);
                                                    }
                                                    else
                                                    {
                                                        clsFunctions.Write_ProtokollWebservice("Connect", "Kategorie ist nicht gemappt -> Reservierung kann nicht importiert werden", sNachricht + "RQ", "", sHotelId, "Booking");
                                                    }
                                                }
                                            }

                                            // Currency codes other than EUR, GBP, USD and CHF fall
                                            // back to Euro.
                                            switch (sWaehrung.Trim().ToUpper())
                                            {
                                                case "EUR":
                                                    clsIBE.enumWaehrung = Allgemein.EnumWaehrung.Euro;
                                                    break;
                                                case "GBP":
                                                    clsIBE.enumWaehrung = Allgemein.EnumWaehrung.BritischePfund;
                                                    break;
                                                case "USD":
                                                    clsIBE.enumWaehrung = Allgemein.EnumWaehrung.Dollar;
                                                    break;
                                                case "CHF":
                                                    clsIBE.enumWaehrung = Allgemein.EnumWaehrung.SchweizerFranken;
                                                    break;
                                                default:
                                                    clsIBE.enumWaehrung = Allgemein.EnumWaehrung.Euro;
                                                    break;
                                            }

                                            //Alle Reservierungen durchgehen
                                            string sResCode = "";
                                            if (lResCode.Count > 0)
                                            {
                                                // Only the first room code starts the matching; the
                                                // loop below takes later codes from lResCode.
                                                sResCode = lResCode[0];

                                                // Selects this hotel's rows that are neither
                                                // processed, pending payment nor cancelled and whose
                                                // reservation number or foreign number equals the
                                                // incoming number; the flags are compared with the
                                                // text False. Hotel id and number pass through
                                                // Check_Eingaben before being joined into the query.
                                                string sAbfrage = "select * from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and STORNIERT='" + false.ToString() + "' and HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId) + "' and (RESERVIERUNGSNUMMER='" + clsFunctions.Check_Eingaben(sReservierungsNummer) + "' or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + clsFunctions.Check_Eingaben(sReservierungsNummer) + "')";
                                                System.Data.DataTable dt_Reservierung_Id = clsSql.Get_DataFromDatabase(sAbfrage);
                                                if (dt_Reservierung_Id != null)
                                                {
                                                    //Alle Reservierungen durchgehen
                                                    for (int k = 0; k < dt_Reservierung_Id.Rows.Count; k++)
                                                    {
                                                        // Every open row starts as a cancellation candidate.
                                                        lResIdZuStornieren.Add((Guid)clsFunctions.Check_NullValues(dt_Reservierung_Id.Rows[k]["ID"], "GUID"));
                                                    }
                                                }
                                            }

                                            // Both stay empty for a booking not stored before;
                                            // they are passed to Insert_Buchung.
                                            string sReservierungsCode = "";
                                            string sQuoteId = "";

                                            //Reservierung suchen
                                            clsReservierung_Datenbank = clsFunctions.Get_ReservierungAltV5(sReservierungsNummer, sHotelId, sResCode, "", false);
                                            // When no stored room carries the first code, the
                                            // lookup is repeated with KEINCODE.
                                            if (clsReservierung_Datenbank == null || clsReservierung_Datenbank.Id == Guid.Empty)
                                            {
                                                clsReservierung_Datenbank = clsFunctions.Get_ReservierungAltV5(sReservierungsNummer, sHotelId, "KEINCODE", "", false);
                                            }
                                            // A match supplies the stored reservation number and
                                            // code that are handed to Insert_Buchung.
                                            if (clsReservierung_Datenbank.Id != Guid.Empty)
                                            {
                                                sReservierungsCode = clsReservierung_Datenbank.sResNr;
                                                sQuoteId = clsReservierung_Datenbank.sResCode;
                                            }

                                            //Solange die Reservierungsnummer vorkommt
                                            while (clsReservierung_Datenbank.Id != Guid.Empty)
                                            {
                                                //Allgemeine Reservierungsdaten zuweisen
                                                BuchbareZimmer buchbaresZimmer2 = clsIBE.List_BuchbareZimmer.FirstOrDefault(x => x.sFremdsystemReservierungsCode == clsReservierung_Datenbank.sFremdResCode);
                                                // The new room with the same foreign code takes over
                                                // the stored room's suffix. Each matched stored room
                                                // is then dropped from lResCode and from the
                                                // cancellation candidates, marked processed, its
                                                // availability updated and a processed statistic
                                                // written, all before the changed booking is
                                                // inserted.
                                                if (buchbaresZimmer2 != null)
                                                {
                                                    buchbaresZimmer2.sFremdsystemReservierungsZusatz = clsReservierung_Datenbank.iResZusatz;
                                                }

                                                //Status für den ResCode ändern (Resservierung bearbeitet)
                                                lResCode.Remove(sResCode);

                                                //Ids der zu ändernden Reservierungen entfernen
                                                lResIdZuStornieren.Remove(clsReservierung_Datenbank.Id);

                                                //Statuswechsel in der Datenbank = Reservierung bearbeitet
                                                clsFunctions.Set_StatusReservierungBearbeitet(clsReservierung_Datenbank.Id, sHotelId);

                                                //Verfügbarkeit ändern
                                                clsFunctions.Set_VerfuegbarkeitBuchungBearbeitet(clsReservierung_Datenbank);

                                                //Statistik
                                                clsFunctions.Write_StatistikBearbeitetV5(clsReservierung_Datenbank, "Booking");

                                                //Neuen Wert (ResCode) suchen
                                                //Erster Wert
                                                if (lResCode.Count > 0)
                                                {
                                                    // The next code is the first one left, since each
                                                    // pass removes the code just used.
                                                    sResCode = lResCode[0];

                                                    //Reservierung suchen
                                                    clsReservierung_Datenbank = clsFunctions.Get_ReservierungAltV5(sReservierungsNummer, sHotelId, sResCode, "", false);
                                                    // Falls back to KEINCODE as for the first code.
                                                    if (clsReservierung_Datenbank == null || clsReservierung_Datenbank.Id == Guid.Empty)
                                                    {
                                                        clsReservierung_Datenbank = clsFunctions.Get_ReservierungAltV5(sReservierungsNummer, sHotelId, "KEINCODE", "", false);
                                                    }
                                                }
                                                //Alle restlichen Werte
                                                else
                                                {
                                                    sResCode = "";
                                                    // No codes left: a fresh Reservierung takes the
                                                    // place of the last match.
                                                    clsReservierung_Datenbank = new Reservierung();
                                                }
                                            }

                                            //Reservierung speichern
                                            if (clsZusammenfassung.Insert_Buchung(ref clsIBE, sReservierungsCode, sQuoteId, false, false, true, true))
                                            {
                                                // Only a successfully stored booking writes the
                                                // booking statistic and sends the confirmation.
                                                clsFunctions.Write_StatistikV5(clsIBE, "Booking");

                                                BestaetigungFunctions clsBestaetigung = new BestaetigungFunctions();
                                                clsBestaetigung.Send_Bestaetigung(clsIBE, true, true);
                                            }
                                            else
                                            {
                                                //Fehler beim Schreiben in die Datenbank
                                                if (clsUebergabeReservierungenFehler.List_Error == null)
                                                {
                                                    clsUebergabeReservierungenFehler.List_Error = new List<OTA_HotelResModifyNotifRS.Error>();
                                                }
                                                // A failed insert reports 427 under the reservation
                                                // number and keeps the reservation out of the
                                                // success list; the matched stored rooms are already
                                                // marked processed by then.
                                                clsUebergabeReservierungenFehler.List_Error.Add(new OTA_HotelResModifyNotifRS.Error()
                                                {
                                                    sCode = "427",
                                                    sRecordID = sReservierungsNummer,
                                                    sShortText = "Error while saving the booking"
                                                });
                                                bReservierungenHinzufuegen = false;
                                            }

                                            //Alle Reservierungen streichen die zu ändern sind
                                            if (lResIdZuStornieren.Count > 0)
                                            {
                                                //Alle IDs durchgehen
                                                for (int k = 0; k < lResIdZuStornieren.Count; k++)
                                                {
                                                    //Reservierung suchen
                                                    clsReservierung_Datenbank = clsFunctions.Get_ReservierungAltV5(sReservierungsNummer, sHotelId, "", "", false, lResIdZuStornieren[k].ToString());
                                                    // Stored rows that no room code matched are
                                                    // cancelled whether or not the insert succeeded:
                                                    // each is looked up again by its id, then status,
                                                    // availability, cancellation statistic and a
                                                    // cancellation confirmation follow.
                                                    if (clsReservierung_Datenbank != null && clsReservierung_Datenbank.Id != Guid.Empty)
                                                    {
                                                        //Statuswechsel in der Datenbank = Reservierung storniert
                                                        clsFunctions.Set_StatusReservierungStorniert(clsReservierung_Datenbank.Id, sHotelId, "Booking.com");

                                                        //Verfügbarkeit ändern
                                                        clsFunctions.Set_VerfuegbarkeitBuchungBearbeitet(clsReservierung_Datenbank);

                                                        //Statistik
                                                        clsFunctions.Write_StatistikStorniertV5(clsReservierung_Datenbank, "Booking");

                                                        //Stornierungsbestätigung -> Hotel und Gast
                                                        new StornierungFunctions().Send_StornoBestaetigungBooking(clsReservierung_Datenbank);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //Reservierungsnummer auslesen
                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen != null)
                                            {
                                                // Reads the reservation number for the error record;
                                                // the last ID with a value wins.
                                                for (int j = 0; j < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID.Count; j++)
                                                {
                                                    if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value != null)
                                                    {
                                                        sReservierungsNummer = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value;
                                                    }
                                                }
                                            }

                                            //Fehler hinzufügen
                                            if (clsUebergabeReservierungenFehler.List_Error == null)
                                            {
                                                clsUebergabeReservierungenFehler.List_Error = new List<OTA_HotelResModifyNotifRS.Error>();
                                            }
                                            // Error 375: the hotel is known but its interface or
                                            // reservation import is switched off.
                                            clsUebergabeReservierungenFehler.List_Error.Add(new OTA_HotelResModifyNotifRS.Error()
                                            {
                                                sCode = "375",
                                                sRecordID = sReservierungsNummer,
                                                sShortText = "Access denied for hotel " + sHotelCode
                                            });
                                            bReservierungenHinzufuegen = false;
                                        }
                                    }
                                    else
                                    {
                                        //Reservierungsnummer auslesen
                                        if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen != null)
                                        {
                                            // Same reading of the reservation number as in the
                                            // branch above, for the error record.
                                            for (int j = 0; j < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID.Count; j++)
                                            {
                                                if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value != null)
                                                {
                                                    sReservierungsNummer = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value;
                                                }
                                            }
                                        }

                                        //Fehler hinzufügen
                                        if (clsUebergabeReservierungenFehler.List_Error == null)
                                        {
                                            clsUebergabeReservierungenFehler.List_Error = new List<OTA_HotelResModifyNotifRS.Error>();
                                        }
                                        // Error 392: the mapped hotel id did not pass the hotel
                                        // check.
                                        clsUebergabeReservierungenFehler.List_Error.Add(new OTA_HotelResModifyNotifRS.Error()
                                        {
                                            sCode = "392",
                                            sRecordID = sReservierungsNummer,
                                            sShortText = "Access denied for hotel " + sHotelCode
                                        });
                                        bReservierungenHinzufuegen = false;
                                    }
                                }
                                else
                                {
                                    //IBE 5.0 Prüfung über UniqueId
                                    if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen != null && clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID != null)
                                    {
                                        // A reservation with an empty room list is treated as a
                                        // cancellation: each ID with a value is looked up among
                                        // the stored reservations.
                                        for (int j = 0; j < clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID.Count; j++)
                                        {
                                            if (clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value != null)
                                            {
                                                string sUniqueId = clsAnfrage.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[j].sResID_Value;

                                                // Searched by the ID alone, with no hotel, because
                                                // without rooms the message carries no hotel code.
                                                Reservierung clsReservierung = clsFunctions.Get_ReservierungAltV5(sUniqueId, "", "", "", false);

                                                // The hotel comes from the stored reservation, and
                                                // the hotel code is recovered from the XML stored
                                                // with it.
                                                if (clsReservierung != null && !String.IsNullOrWhiteSpace(clsReservierung.sXml))
                                                {
                                                    sHotelId = clsReservierung.sHotelId;

                                                    // Stored text containing HOTELRESMODIFY, in any
                                                    // letter case, is read with the modify classes;
                                                    // anything else with the new-booking classes.
                                                    if(clsReservierung.sXml.ToUpper().Contains("HOTELRESMODIFY"))
                                                    {
                                                        // A plain XmlSerializer is used, so the element
                                                        // names of the class attributes apply here.
                                                        XmlSerializer clsXmlResModify = new XmlSerializer(typeof(OTA_HotelResModifyNotifRQ.Reservierung));
                                                        StringReader srStringReaderResModify = new StringReader(clsReservierung.sXml.Substring(39));
                                                        OTA_HotelResModifyNotifRQ.Reservierung clsReservierungAlteXml = (OTA_HotelResModifyNotifRQ.Reservierung)clsXmlResModify.Deserialize(srStringReaderResModify);
                                                        // The hotel code is taken from the first room of the
                                                        // stored message.
                                                        if (clsReservierungAlteXml != null && clsReservierungAlteXml.List_Zimmer != null && clsReservierungAlteXml.List_Zimmer.Count > 0 && clsReservierungAlteXml.List_Zimmer[0].AllgemeineInfo != null && clsReservierungAlteXml.List_Zimmer[0].AllgemeineInfo.sHotelId != null)
                                                        {
                                                            sHotelCode = clsReservierungAlteXml.List_Zimmer[0].AllgemeineInfo.sHotelId;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        XmlSerializer clsXmlRes = new XmlSerializer(typeof(OTA_HotelResNotifRQ.Reservierung));
                                                        StringReader srStringReaderRes = new StringReader(clsReservierung.sXml.Substring(39));
                                                        OTA_HotelResNotifRQ.Reservierung clsReservierungAlteXml = (OTA_HotelResNotifRQ.Reservierung)clsXmlRes.Deserialize(srStringReaderRes);
                                                        if (clsReservierungAlteXml != null && clsReservierungAlteXml.List_Zimmer != null && clsReservierungAlteXml.List_Zimmer.Count > 0 && clsReservierungAlteXml.List_Zimmer[0].AllgemeineInfo != null && clsReservierungAlteXml.List_Zimmer[0].AllgemeineInfo.sHotelId != null)
                                                        {
                                                            sHotelCode = clsReservierungAlteXml.List_Zimmer[0].AllgemeineInfo.sHotelId;
                                                        }
                                                    }
                                                }

                                                // Without a stored reservation or hotel, nothing is
                                                // cancelled and no error is added, yet the ID is
                                                // still echoed below.
                                                if(clsReservierung != null && !String.IsNullOrWhiteSpace(sHotelId))
                                                {
                                                    // Logs the reservation under the hotel of the stored
                                                    // booking.
                                                    clsFunctions.Write_ProtokollWebservice("Connect", sAnfrageXml, sNachricht + "RQ", sUrl + " Response", sHotelId, "Booking", null, null);
                                                    // Same hotel and interface checks as the import
                                                    // path, except that an empty hotel code also fails
                                                    // the hotel check. While the lookup by the ID keeps
                                                    // returning a room, each one is cancelled with
                                                    // status, availability, statistic and a cancellation
                                                    // confirmation, and the lookup is repeated for the
                                                    // next room.
                                                    Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom clsBookingCom = new BookingComFunctions().Get_BookingCom(sHotelId, "Webservice", sHotelCode);
                                                    Allgemein clsAllgemeinDaten = new AllgemeinFunctions().Get_Allgemein(sHotelId);
                                                    //Überprüfen ob die Hotel-Id existiert
                                                    if (clsFunctions.Check_HotelId(sHotelId) && sHotelCode != "")
                                                    {
                                                        //Überprüfen ob Webservice aktiv ist
                                                        if (clsBookingCom.bAktiv && clsBookingCom.bReservierungen)
                                                        {
                                                            //Solange die Res-Id vorkommt
                                                            while (clsReservierung.Id != Guid.Empty)
                                                            {
                                                                //Statuswechsel in der Datenbank = Reservierung storniert
                                                                clsFunctions.Set_StatusReservierungStorniert(clsReservierung.Id, sHotelId, "Booking.com");

                                                                //Verfügbarkeit ändern
                                                                clsFunctions.Set_VerfuegbarkeitBuchungBearbeitet(clsReservierung);

                                                                //Statistik
                                                                clsFunctions.Write_StatistikStorniertV5(clsReservierung, "Booking");

                                                                //Stornierungsbestätigung -> Hotel und Gast
                                                                new StornierungFunctions().Send_StornoBestaetigungBooking(clsReservierung);

                                                                //Nächstes Zimmer
                                                                clsReservierung = clsFunctions.Get_ReservierungAltV5(sUniqueId, "", "", "", false);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            //Fehler hinzufügen
                                                            if (clsUebergabeReservierungenFehler.List_Error == null)
                                                            {
                                                                clsUebergabeReservierungenFehler.List_Error = new List<OTA_HotelResModifyNotifRS.Error>();
                                                            }
                                                            // Error 375, as in the import path: interface or
                                                            // reservation import switched off.
                                                            clsUebergabeReservierungenFehler.List_Error.Add(new OTA_HotelResModifyNotifRS.Error()
                                                            {
                                                                sCode = "375",
                                                                sRecordID = sReservierungsNummer,
                                                                sShortText = "Access denied for hotel " + sHotelCode
                                                            });
                                                            bReservierungenHinzufuegen = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //Fehler hinzufügen
                                                        if (clsUebergabeReservierungenFehler.List_Error == null)
                                                        {
                                                            clsUebergabeReservierungenFehler.List_Error = new List<OTA_HotelResModifyNotifRS.Error>();
                                                        }
                                                        // Error 392: the hotel check failed or no hotel code
                                                        // could be recovered.
                                                        clsUebergabeReservierungenFehler.List_Error.Add(new OTA_HotelResModifyNotifRS.Error()
                                                        {
                                                            sCode = "392",
                                                            sRecordID = sReservierungsNummer,
                                                            sShortText = "Access denied for hotel " + sHotelCode
                                                        });
                                                        bReservierungenHinzufuegen = false;
                                                    }
                                                }
                                                // The ID is echoed whether or not a stored booking
                                                // was found or cancelled.
                                                clsUebergabeReservierung.AllgemeineInformationen.List_HotelReservationID.Add(new OTA_HotelResModifyNotifRS.HotelReservationID()
                                                {
                                                    sResID_Value = sUniqueId,
                                                    sResID_Type = "14",
                                                    sResID_Source = "BOOKING.COM"
                                                });
                                            }
                                        }
                                    }
                                }

                                // Only reservations without an error entry are confirmed; the
                                // success list is created on first use.
                                if (bReservierungenHinzufuegen)
                                {
                                    if (clsUebergabeReservierungen.List_Reservierung == null)
                                    {
                                        clsUebergabeReservierungen.List_Reservierung = new List<OTA_HotelResModifyNotifRS.Reservierung>();
                                    }
                                    clsUebergabeReservierungen.List_Reservierung.Add(clsUebergabeReservierung);
                                }
                            }
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                //Fehler
                if (clsUebergabeReservierungenFehler.List_Error == null)
                {
                    clsUebergabeReservierungenFehler.List_Error = new List<OTA_HotelResModifyNotifRS.Error>();
                }
                // Any exception stops the remaining reservations and adds one 999 entry under the
                // last reservation number read.
                clsUebergabeReservierungenFehler.List_Error.Add(new OTA_HotelResModifyNotifRS.Error()
                {
                    sCode = "999",
                    sRecordID = sReservierungsNummer,
                    sShortText = "Unknown error"
                });
                // Writes the exception to the error protocol and sends an error mail, both tagged
                // with the current hotel id, which is still empty if no hotel was resolved.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            //Success
            if (bBestaetigen && clsUebergabeReservierungen.List_Reservierung != null && clsUebergabeReservierungen.List_Reservierung.Count > 0)
            {
                // A non-null value makes XmlSerializer write the success element, which it leaves
                // out for a null string.
                clsUebergabeReservierungen.sSuccess = "";
                // Uses the same element naming as the fetch, so the reply matches the message
                // type.
                XmlSerializer clsXmlResponse = Get_XmlSerializer(typeof(OTA_HotelResModifyNotifRS.ReservierungenSuccess), bNeu);
                string sXml = clsFunctions.Get_ResponseXml(clsXmlResponse, clsUebergabeReservierungen, null, "UTF-8");
                // Posted to the base URL without sParameter; the reply is only logged.
                string sResponse1 = clsFunctions.Send_Request(sUrl, sXml, "YOUR_BOOKING_USERNAME", "YOUR_BOOKING_PASSWORD", "text/xml", false) + "\r\n";
                // The reply is logged once under the hotel of the last reservation and then as
                // request and response without a hotel.
                clsFunctions.Write_ProtokollWebservice("Connect", sXml, sNachricht + "RQ", "", sHotelId, "Booking");
                clsFunctions.Write_ProtokollWebservice("Connect", sXml, sNachricht + "RS", sUrl + " Request", "", "Booking");
                clsFunctions.Write_ProtokollWebservice("Connect", sResponse1, sNachricht + "RS", sUrl + " Response", "", "Booking");
            }

            //Error
            if (clsUebergabeReservierungenFehler.List_Error != null && clsUebergabeReservierungenFehler.List_Error.Count > 0)
            {
                // Errors are posted whether or not bBestaetigen is set.
                XmlSerializer clsXmlResponse2 = Get_XmlSerializer(typeof(OTA_HotelResModifyNotifRS.ReservierungenSuccess), bNeu);
                string sXml2 = clsFunctions.Get_ResponseXml(clsXmlResponse2, clsUebergabeReservierungenFehler, null, "UTF-8");
                string sResponse2 = clsFunctions.Send_Request(sUrl, sXml2, "YOUR_BOOKING_USERNAME", "YOUR_BOOKING_PASSWORD", "text/xml", false) + "\r\n";
                // Support receives the originally fetched batch together with the error message.
                clsFunctions.Write_EmailFehlerConnectFuerSupport("", sResponse, sXml2, "Booking", "");
                clsFunctions.Write_ProtokollWebservice("Connect", sXml2, sNachricht + "RQ", "", sHotelId, "Booking");
                clsFunctions.Write_ProtokollWebservice("Connect", sXml2, sNachricht + "RS", sUrl + " Request", "", "Booking");
                clsFunctions.Write_ProtokollWebservice("Connect", sResponse2, sNachricht + "RS", sUrl + " Response", "", "Booking");
            }
        }

        /// <summary>
        /// Shared by all instances and calls; holds one serializer per type with the new-booking
        /// overrides and is only touched under the lock in Get_XmlSerializer.
        /// </summary>
        private static readonly Dictionary<Type, XmlSerializer> Dictionary_XmlSerializerNeu = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Neue Buchungen (OTA_HotelResNotif) werden mit den Klassen der geänderten gelesen und
        /// beantwortet; nur Wurzel, Liste und Buchung heißen dort OTA_HotelResNotifRQ/RS,
        /// HotelReservations und HotelReservation. Diese Serializer werden je Typ einmal erzeugt, da
        /// jeder mit Überschreibungen eine eigene Assembly lädt.
        /// </summary>
        private static XmlSerializer Get_XmlSerializer(Type tTyp, bool bNeu)
        {
            if (!bNeu)
            {
                // The modify message uses the element names from the class attributes, so a plain
                // serializer is enough and nothing is cached.
                return new XmlSerializer(tTyp);
            }

            // The dictionary is static, so concurrent polls must not look up and add at the same
            // time.
            lock (Dictionary_XmlSerializerNeu)
            {
                XmlSerializer clsXml;
                // Built only on the first request for a type; the overrides are the same for every
                // type, so the type alone is a sufficient cache key.
                if (!Dictionary_XmlSerializerNeu.TryGetValue(tTyp, out clsXml))
                {
                    XmlAttributeOverrides clsUeberschreibungen = new XmlAttributeOverrides();
                    // Root of the request batch, in the OTA namespace.
                    clsUeberschreibungen.Add(typeof(OTA_HotelResModifyNotifRQ.Reservierungen), new XmlAttributes { XmlRoot = new XmlRootAttribute("OTA_HotelResNotifRQ") { Namespace = "http://www.opentravel.org/OTA/2003/05" } });
                    // A single reservation serialized on its own, as done for logging and sXml,
                    // gets HotelReservation as root.
                    clsUeberschreibungen.Add(typeof(OTA_HotelResModifyNotifRQ.Reservierung), new XmlAttributes { XmlRoot = new XmlRootAttribute("HotelReservation") });
                    // Root of the reply message.
                    clsUeberschreibungen.Add(typeof(OTA_HotelResModifyNotifRS.ReservierungenSuccess), new XmlAttributes { XmlRoot = new XmlRootAttribute("OTA_HotelResNotifRS") });
                    // Each pair names a container type and its item type: the request batch with
                    // its reservations, and the success reply with its reservation echoes.
                    foreach (Type[] tListe in new[] { new[] { typeof(OTA_HotelResModifyNotifRQ.Reservierungen), typeof(OTA_HotelResModifyNotifRQ.Reservierung) },
                                                      new[] { typeof(OTA_HotelResModifyNotifRS.ReservierungenSuccess), typeof(OTA_HotelResModifyNotifRS.Reservierung) } })
                    {
                        // List_Reservierung of the container is written as the HotelReservations
                        // array with one HotelReservation element per item.
                        XmlAttributes clsListe = new XmlAttributes { XmlArray = new XmlArrayAttribute("HotelReservations") };
                        clsListe.XmlArrayItems.Add(new XmlArrayItemAttribute("HotelReservation", tListe[1]));
                        clsUeberschreibungen.Add(tListe[0], "List_Reservierung", clsListe);
                    }

                    // The same overrides serve every requested type; a root override only takes
                    // effect for the type serialized at the top.
                    clsXml = new XmlSerializer(tTyp, clsUeberschreibungen);
                    // Stored while the lock is held, so each type is built only once.
                    Dictionary_XmlSerializerNeu.Add(tTyp, clsXml);
                }
                return clsXml;
            }
        }
    }
}
