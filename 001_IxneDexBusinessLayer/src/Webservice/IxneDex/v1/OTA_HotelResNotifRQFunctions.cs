/*
 * Parses incoming OTA hotel reservation XML and turns each reservation into a booking object that
 * is inserted, modified or cancelled according to its ResStatus, and also builds the outgoing
 * message of pending new, changed and cancelled reservations for one or more hotels.
 * Save_Reservierung deserializes the request, checks the RequestorID credentials against the
 * passed system list, maps hotel, category and service codes to internal ids, and falls back to
 * Get_Preise and Get_Preis to price the stay from the PREISE table when no gross total is sent.
 * Get_Reservierungen collects reservation lists per hotel and converts each entry with
 * Get_Reservierung or Get_Stornierung before serializing. Every public method catches all
 * exceptions, logs them and returns an error string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    /// <summary>
    /// Standardwebservice OTA_HotelResNotifRQ - Reservierung, Änderung, Storno
    /// </summary>
    public class OTA_HotelResNotifRQFunctions
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public OTA_HotelResNotifRQFunctions()
        {
        }


        /// <summary>
        /// Speichert eine oder mehrere Reservierungen
        /// </summary>
        /// <param name="sHotelId">HotelId, falls direkt an ein Hotel gesendet wurde. Leer, falls an Connect gesendet wurde.</param>
        /// <param name="sSystem">Name des Fremdsystems</param>
        /// <param name="List_Systeme">Liste der Systeme mit Zugriff auf die Schnittstelle</param>
        /// <param name="sXml">Der XML-Teil der Anfrage</param>
        /// <returns></returns>
        public string Save_Reservierung(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            // The helper objects are created fresh on every call, so the class keeps no state
            // between requests; RS builds every string this method returns, both errors and the
            // final success message.
            Functions F = new Functions();
            Database.SqlFunctions SqlFunc = new Database.SqlFunctions();
            OTA_HotelResNotifRSFunctions RS = new OTA_HotelResNotifRSFunctions();
            // Holds the foreign reservation number of the reservation currently being processed;
            // it is put into error texts and the final catch, and it is the key that the MODIFY
            // and CANCELED branches use to find the stored reservations.
            string sFremdbuchungsnr = "";

            // Filled from the POS/Source/RequestorID element and checked against List_Systeme
            // before any reservation is touched; sSystemId is also passed to every error and to
            // the interface and mapping lookups.
            string sSystemId = "";
            string sSystemPasswort = "";

            try
            {
                // Collects the response entries of reservations that were saved; only the RESERVED
                // and MODIFY branches add to it, so a request made only of cancellations answers
                // with an empty success list.
                OTA_HotelResNotifRS.ReservierungenSuccess ReservierungenSuccess_Temp = new OTA_HotelResNotifRS.ReservierungenSuccess();


                #region XML-Datei in Objekt "ReservierungenRequest" übergeben
                // A null, empty or whitespace-only request skips straight to the else branch at
                // the end and returns the "No data sent" error without touching the database.
                if (!string.IsNullOrWhiteSpace(sXml)) // Prüfung, ob überhaupt XML-Datei übergeben wurde
                {

                    // XML-Datei in Objekt "ReservierungenRequest" übergeben
                    XmlSerializer ReservierungenRequest = new XmlSerializer(typeof(OTA_HotelResNotifRQ.Reservierungen));
                    // XmlSerializer.Deserialize throws InvalidOperationException on XML that does
                    // not match the Reservierungen type; that exception lands in the outer catch
                    // and becomes the generic "Error" response.
                    OTA_HotelResNotifRQ.Reservierungen ReservierungenRequest_Temp = (OTA_HotelResNotifRQ.Reservierungen)ReservierungenRequest.Deserialize(new System.IO.StringReader(sXml));

                    // If deserialization yields null, all checks and processing are skipped and
                    // the method falls through to Create_Success with an empty reservation list.
                    if (ReservierungenRequest_Temp != null) // Prüfung, ob Objekt beim Deserialisieren übergeben wurde
                    {
                        #region RequestorID prüfen

                        // Each missing level of the POS/Source/RequestorID chain returns its own
                        // error text, all with code 4, so a caller can see which element was
                        // absent.
                        if (ReservierungenRequest_Temp.POS != null)
                        {
                            if (ReservierungenRequest_Temp.POS.Source != null)
                            {
                                if (ReservierungenRequest_Temp.POS.Source.RequestorID != null)
                                {
                                    if (ReservierungenRequest_Temp.POS.Source.RequestorID.ID != null)
                                    {
                                        sSystemId = ReservierungenRequest_Temp.POS.Source.RequestorID.ID;
                                        // sSystem is a ref parameter, so the caller's system name
                                        // is replaced by the RequestorID ID sent in the XML; later
                                        // mapping, statistics and the booking source use this
                                        // value.
                                        sSystem = sSystemId;
                                    }
                                    if (ReservierungenRequest_Temp.POS.Source.RequestorID.MessagePassword != null)
                                    {
                                        sSystemPasswort = ReservierungenRequest_Temp.POS.Source.RequestorID.MessagePassword;
                                    }
                                    // Falsch geschrieben in Beispiel-XML-Datei
                                    if (ReservierungenRequest_Temp.POS.Source.RequestorID.MessagePasswort != null)
                                    {
                                        // When both the correctly and the misspelled password
                                        // attribute are present, this second assignment runs last,
                                        // so the misspelled attribute's value wins.
                                        sSystemPasswort = ReservierungenRequest_Temp.POS.Source.RequestorID.MessagePasswort;
                                    }

                                    // Both ID and password must be non-blank; a blank value in
                                    // either one returns the "Attribute ID or MessagePassword
                                    // missing" error even if the other is set.
                                    if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                                    {
                                        // Both sides are trimmed and upper-cased before
                                        // comparison, so " abc " matches "ABC" for the ID and for
                                        // the password alike; a null List_Systeme or an entry with
                                        // a null sRequestorId or sPasswort throws here and ends in
                                        // the generic error of the catch block.
                                        if (List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper()) == null)
                                        {
                                            return RS.Create_Error("4", "", "RequestorID and MessagePassword not valid", sHotelId, sSystemId); // Fehler 4 Fremdsystem nicht zugelassen
                                        }
                                    }
                                    else
                                    {
                                        return RS.Create_Error("4", "", "Attribute ID or MessagePassword missing", sHotelId, sSystemId); // Fehler 4 Fremdsystem nicht zugelassen
                                    }
                                }
                                else
                                {
                                    return RS.Create_Error("4", "", "Tag RequestorID missing", sHotelId, sSystemId); // Fehler 4 Fremdsystem nicht zugelassen
                                }
                            }
                            else
                            {
                                return RS.Create_Error("4", "", "Tag Source missing", sHotelId, sSystemId); // Fehler 4 Fremdsystem nicht zugelassen
                            }
                        }
                        else
                        {
                            return RS.Create_Error("4", "", "Tag POS missing", sHotelId, sSystemId); // Fehler 4 Fremdsystem nicht zugelassen
                        }
                        #endregion
                        #region Reservierung speichern

                        // A message without any Reservierung elements passes the credential check
                        // and then returns success with an empty list.
                        if (ReservierungenRequest_Temp.List_Reservierung != null)
                        {
                            // Reservations are handled one after another and each is inserted or
                            // cancelled before the next starts; when a later reservation hits one
                            // of the error returns, the whole call answers with that single error
                            // while the earlier reservations of the same request stay saved.
                            for (int r = 0; r < ReservierungenRequest_Temp.List_Reservierung.Count; r++)
                            {
                                // Response entry for this reservation; it receives the
                                // HotelReservationID values further down and is added to the
                                // success list only after a successful insert.
                                OTA_HotelResNotifRS.Reservierung Reservierung_Temp = new OTA_HotelResNotifRS.Reservierung();

                                #region Daten vorbereiten

                                #region HotelId - Mapping

                                // Every room with a hotel id overwrites sHotelId, so the id of the
                                // last such room is used; because sHotelId is a ref parameter and
                                // is not reset per reservation, a reservation without any room
                                // hotel id keeps the value from the previous reservation or from
                                // the caller.
                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer != null)
                                {
                                    for (int z = 0; z < ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer.Count; z++)
                                    {
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].AllgemeineInfo != null)
                                        {
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].AllgemeineInfo.sHotelId != null)
                                            {
                                                string sHotelIdKeys_Temp = ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].AllgemeineInfo.sHotelId;

                                                // The sent key is first translated with
                                                // F.Get_HotelIdIxneDex using the upper-cased system
                                                // name; when that returns an empty string the key
                                                // itself is taken as the hotel id, so an internal id
                                                // can also be sent directly.
                                                sHotelId = F.Get_HotelIdIxneDex(sHotelIdKeys_Temp, sSystem.Trim().ToUpper(), true);
                                                if (sHotelId == "")
                                                {
                                                    sHotelId = sHotelIdKeys_Temp;
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion

                                #region Prüfung HotelId und Schnittstelle

                                // These checks run for every reservation with the hotel id just
                                // resolved, so reservations for different hotels in one request
                                // are each validated against their own hotel and interface.
                                if (!F.Check_HotelId(sHotelId))
                                {
                                    return RS.Create_Error("12", "", "HotelID does not exist", sHotelId, sSystemId); // Fehler 12 falsche HotelId
                                }
                                if (!F.Check_Schnittstelle(sHotelId, sSystemId, "", true))
                                {
                                    return RS.Create_Error("3", "", "Interface is not active", sHotelId, sSystemId); // Fehler 3 Schnittstelle nicht aktiv
                                }

                                // The account id returned here is passed as text to every
                                // following F.Get_IdZumMappingIxneDex call for services and
                                // categories of this reservation.
                                Guid g_AccountId = F.Get_SchnittstelleAccountId(sHotelId, true, sSystemId);

                                #endregion

                                #region Buchungsobjekt erstellen

                                // Its Insert_Buchung call at the end is what persists the booking
                                // for the RESERVED and MODIFY cases.
                                global::IxneDex.BusinessLayer.IBE.V5.ZusammenfassungFunctions ZusammenfassungFunctions_Temp = new global::IxneDex.BusinessLayer.IBE.V5.ZusammenfassungFunctions();

                                #region IBE-Objekt erstellen
                                // sQuelle starts as the system name but is replaced by any
                                // ResID_Source found in HotelReservationID, and the salutation and
                                // country defaults stay in effect for every orderer field the XML
                                // does not supply.
                                global::IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp = new global::IxneDex.BusinessLayer.IBE.V5.IBE()
                                {
                                    sHotelId = sHotelId,
                                    sQuelle = sSystem,
                                    enumBestellerAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe, // Fehler beim Erstellen der Buchungsbestätigung verhindern
                                    enumRechnungAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe, // Fehler beim Erstellen der Buchungsbestätigung verhindern
                                    enumBestellerLand = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland, // Optionales Feld, muss aber gefüllt werden auch wenn Feld leer
                                    enumRechnungLand = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland, // Optionales Feld, muss aber gefüllt werden auch wenn Feld leer
                                    List_BuchbareZimmer = new List<global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer>()
                                };
                                #endregion
                                #region BuchbareZimmer-Objekt erstellen

                                // zunächst nur ein buchbares Zimmer
                                global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer BuchbareZimmer_Temp = new global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer()
                                {
                                    // Only one bookable-room object is created per reservation:
                                    // all rooms of the reservation are appended to its
                                    // List_Zimmer, while guests, services, adult count and child
                                    // ages are stored once on it.
                                    bAktiv = true,
                                    List_Zimmer = new List<global::IxneDex.BusinessLayer.IBE.V5.Zimmer>(),
                                    List_Extraleistungen = new List<global::IxneDex.BusinessLayer.IBE.V5.Extraleistung>(),
                                    List_Verpflegungen = new List<global::IxneDex.BusinessLayer.IBE.V5.Verpflegung>(),
                                    List_Gaeste = new List<global::IxneDex.BusinessLayer.IBE.V5.Gast>()
                                };
                                #endregion

                                #region Variablen definieren
                                // These working values are declared per reservation, not per room,
                                // so when a reservation has several rooms a value set by one room
                                // carries into the next room unless that room overwrites it; dates
                                // left at DateTime.MinValue mean no date was sent.
                                DateTime Anreise_Temp = DateTime.MinValue;
                                DateTime Abreise_Temp = DateTime.MinValue;
                                Guid gKategorie_Temp = Guid.Empty;
                                double dPreisGesamt_Temp = 0;
                                double dPreisExtra_Temp = 0;
                                // Currency used when no room Total carries a sWaehrung; the switch
                                // further down also falls back to Euro for codes it does not know.
                                string sWaehrung = "EUR";
                                string sAnmerkungenGast = "";
                                string sBehandeln = "";
                                #endregion
                                #endregion

                                #region Werte zuweisen

                                #region BuchbareZimmer

                                // Erstellt
                                if (ReservierungenRequest_Temp.List_Reservierung[r].sErstelltDatum != null)
                                {
                                    // The creation date string is converted by F.Get_Datetime and
                                    // stored as the booking date of the bookable room.
                                    BuchbareZimmer_Temp.DateTime_Buchungsdatum = F.Get_Datetime(ReservierungenRequest_Temp.List_Reservierung[r].sErstelltDatum);
                                }

                                // Behandeln
                                if (ReservierungenRequest_Temp.List_Reservierung[r].sResStatus != null)
                                {
                                    // ResStatus decides the action at the end; when it is missing
                                    // sBehandeln stays empty, matches none of RESERVED, MODIFY or
                                    // CANCELED and produces the "No valid ResStatus" error after
                                    // all other checks have passed.
                                    sBehandeln = ReservierungenRequest_Temp.List_Reservierung[r].sResStatus;
                                }

                                #region ServiceInventoryCode - Mapping für Verpflegungen und Extraleistungen

                                // Each service code is looked up first as an extra service and
                                // only when that mapping returns Guid.Empty as a board surcharge;
                                // a code that matches neither is skipped without an error and its
                                // price is not subtracted from the room total.
                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service != null)
                                {
                                    for (int s = 0; s < ReservierungenRequest_Temp.List_Reservierung[r].List_Service.Count; s++)
                                    {
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].sServiceInventoryCode != null)
                                        {
                                            string sServiceInventoryCode_Temp = ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].sServiceInventoryCode;

                                            // The system id is upper-cased for the mapping lookup,
                                            // and the hotel id and the account id from the
                                            // interface limit the search to this hotel's mappings.
                                            Guid g_ExtraleistungZZZ = F.Get_IdZumMappingIxneDex(sHotelId, sServiceInventoryCode_Temp, sSystemId.Trim().ToUpper(), "EXTRALEISTUNG_ID", "EXTRALEISTUNG", g_AccountId.ToString());
                                            if (g_ExtraleistungZZZ == Guid.Empty)
                                            {
                                                // Zuschlag (da keine Extraleistung gefunden wurde)
                                                g_ExtraleistungZZZ = F.Get_IdZumMappingIxneDex(sHotelId, sServiceInventoryCode_Temp, sSystemId.Trim().ToUpper(), "HPVPZUSCHLAG_ID", "HPVPZUSCHLAEGE", g_AccountId.ToString());

                                                // For a surcharge only the price handling below
                                                // runs; the computed amount feeds dPreisExtra_Temp,
                                                // which is later subtracted from the room's gross
                                                // total.
                                                if (g_ExtraleistungZZZ != Guid.Empty)
                                                {
                                                    global::IxneDex.BusinessLayer.IBE.V5.Verpflegung V_Temp = new global::IxneDex.BusinessLayer.IBE.V5.Verpflegung()
                                                    {
                                                        Id = g_ExtraleistungZZZ,
                                                    };

                                                    if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price != null)
                                                    {
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total != null)
                                                        {
                                                            // Amounts are sent as integers plus a decimals
                                                            // count; without a sDezimalstellen attribute the
                                                            // divisor is 10^0 = 1 and the amount is taken as it
                                                            // stands.
                                                            int iDezimalstellen = 0;
                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sDezimalstellen != null)
                                                            {
                                                                iDezimalstellen = F.Get_Integer(ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sDezimalstellen);
                                                            }

                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sBetragBrutto != null)
                                                            {
                                                                // Worked example: sBetragBrutto "12550" with
                                                                // sDezimalstellen "2" gives 12550 / 10^2 = 125.50,
                                                                // which is added to the price of this surcharge and
                                                                // then to the running extra total of the
                                                                // reservation.
                                                                V_Temp.dPreis = V_Temp.dPreis + F.Get_Double(ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sBetragBrutto, false) / Math.Pow(10, iDezimalstellen);
                                                                dPreisExtra_Temp = dPreisExtra_Temp + V_Temp.dPreis; // Wird später zum Buchungsgesamtpreis abgezogen
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Quantity is fixed at 1, so the whole sent total
                                                // becomes both the total and the unit price of the
                                                // extra service.
                                                global::IxneDex.BusinessLayer.IBE.V5.Extraleistung E_Temp = new global::IxneDex.BusinessLayer.IBE.V5.Extraleistung()
                                                {
                                                    Id = g_ExtraleistungZZZ,
                                                    iMenge = 1
                                                };

                                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price != null)
                                                {
                                                    if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total != null)
                                                    {
                                                        int iDezimalstellen = 0;
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sDezimalstellen != null)
                                                        {
                                                            iDezimalstellen = F.Get_Integer(ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sDezimalstellen);
                                                        }

                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sBetragBrutto != null)
                                                        {
                                                            // The same scaled amount goes into dPreis and
                                                            // dEinzelpreis; for "4000" with two decimals both
                                                            // become 40.00, and the next line adds 40.00 to the
                                                            // reservation's extra total.
                                                            E_Temp.dPreis = E_Temp.dPreis + F.Get_Double(ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sBetragBrutto, false) / Math.Pow(10, iDezimalstellen);
                                                            E_Temp.dEinzelpreis = E_Temp.dEinzelpreis + F.Get_Double(ReservierungenRequest_Temp.List_Reservierung[r].List_Service[s].Price.Total.sBetragBrutto, false) / Math.Pow(10, iDezimalstellen);
                                                            dPreisExtra_Temp = dPreisExtra_Temp + E_Temp.dPreis; // Wird später zum Buchungsgesamtpreis abgezogen
                                                        }
                                                    }
                                                }

                                                // The extra service is attached even when no Price
                                                // element was sent; it then keeps the prices its
                                                // type starts with.
                                                BuchbareZimmer_Temp.List_Extraleistungen.Add(E_Temp);
                                            }
                                        }
                                    }
                                }
                                #endregion

                                #region Gäste

                                // Every ProfileInfo under every ResGuest that has a PersonName
                                // becomes one guest of the single bookable room, so guests of all
                                // rooms end up in one list.
                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest != null)
                                {
                                    for (int rg = 0; rg < ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest.Count; rg++)
                                    {
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo != null)
                                        {
                                            for (int p = 0; p < ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo.Count; p++)
                                            {
                                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile != null)
                                                {
                                                    if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer != null)
                                                    {
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName != null)
                                                        {
                                                            global::IxneDex.BusinessLayer.IBE.V5.Gast Gast_Temp = new global::IxneDex.BusinessLayer.IBE.V5.Gast()
                                                            {
                                                                // Numbers are given in order of creation starting at
                                                                // 1, so the third guest found gets iNummer 3.
                                                                iNummer = BuchbareZimmer_Temp.List_Gaeste.Count + 1
                                                            };

                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName.sVorname != null)
                                                            {
                                                                Gast_Temp.sVorname = ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName.sVorname;
                                                            }

                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName.sNachname != null)
                                                            {
                                                                Gast_Temp.sNachname = ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName.sNachname;
                                                            }

                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.sGeburtsdatum != null)
                                                            {
                                                                DateTime dt_Temp;
                                                                // DateTime.TryParse uses the current culture; a
                                                                // birth date it cannot parse is dropped silently and
                                                                // Geburtsdatum keeps its default.
                                                                if (DateTime.TryParse(ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.sGeburtsdatum, out dt_Temp))
                                                                {
                                                                    Gast_Temp.Geburtsdatum = dt_Temp;
                                                                }
                                                            }

                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName.sAnrede != null)
                                                            {
                                                                // Only "MRS" and "MR" after trimming and
                                                                // upper-casing are recognised, so "mrs " maps to
                                                                // Frau and "Ms" or "Dr" map to KeineAngabe; a
                                                                // missing salutation leaves enumAnrede at its
                                                                // initial value.
                                                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName.sAnrede.Trim().ToUpper() == "MRS")
                                                                {
                                                                    Gast_Temp.enumAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau;
                                                                }
                                                                else if (ReservierungenRequest_Temp.List_Reservierung[r].List_ResGuest[rg].List_ProfileInfo[p].Profile.Customer.PersonName.sAnrede.Trim().ToUpper() == "MR")
                                                                {
                                                                    Gast_Temp.enumAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr;
                                                                }
                                                                else
                                                                {
                                                                    Gast_Temp.enumAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                                                }
                                                            }

                                                            // The guest is added even when first name, last name
                                                            // and salutation are all missing, as long as a
                                                            // PersonName element exists.
                                                            BuchbareZimmer_Temp.List_Gaeste.Add(Gast_Temp);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }


                                }

                                #endregion

                                #endregion

                                #region IBE-Buchung

                                if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen != null)
                                {
                                    #region Bemerkungen (FR, EN)
                                    if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_Kommentar != null)
                                    {
                                        for (int k = 0; k < ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_Kommentar.Count; k++)
                                        {
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_Kommentar[k].sText != null)
                                            {
                                                sAnmerkungenGast = sAnmerkungenGast + ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_Kommentar[k].sText + ", ";
                                            }
                                        }
                                    }
                                    #endregion
                                    #region Reservierungsnummer (Fremd) ist immer vorhanden
                                    // When several HotelReservationID entries carry a value, the
                                    // last one becomes the foreign reservation number used for the
                                    // duplicate check, the MODIFY and CANCELED lookups and all
                                    // error texts.
                                    if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID != null)
                                    {
                                        for (int hr = 0; hr < ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID.Count; hr++)
                                        {
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[hr].sResID_Value != null)
                                            {
                                                IBE_Temp.sFremdsystemReservierungNr = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[hr].sResID_Value;
                                                sFremdbuchungsnr = IBE_Temp.sFremdsystemReservierungNr;
                                            }
                                            // Each entry also adds one HotelReservationID to the
                                            // response with type "14"; it carries the number and
                                            // source known at that point, so an entry without its
                                            // own value repeats the previous entry's number.
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[hr].sResID_Source != null)
                                            {
                                                IBE_Temp.sQuelle = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[hr].sResID_Source;
                                            }

                                            // Antwort vorbereiten
                                            Reservierung_Temp.AllgemeineInformationen.List_HotelReservationID.Add(new OTA_HotelResNotifRS.HotelReservationID() { sResID_Value = IBE_Temp.sFremdsystemReservierungNr, sResID_Type = "14", sResID_Source = IBE_Temp.sQuelle });
                                        }
                                    }
                                    #endregion
                                    #region Bestellerdaten
                                    // The orderer fields are taken from every profile in order, so
                                    // with several profiles the last one that supplies a given
                                    // field wins, while fields it lacks keep earlier values or the
                                    // defaults set on the IBE object.
                                    if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo != null)
                                    {
                                        for (int p = 0; p < ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo.Count; p++)
                                        {
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile != null)
                                            {
                                                if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer != null)
                                                {
                                                    #region Adresse
                                                    if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address != null)
                                                    {
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sAdresse != null)
                                                        {
                                                            IBE_Temp.sBestellerStrasse = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sAdresse;
                                                        }
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sFirma != null)
                                                        {
                                                            IBE_Temp.sBestellerFirma = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sFirma;
                                                        }
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sOrt != null)
                                                        {
                                                            IBE_Temp.sBestellerOrt = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sOrt;
                                                        }
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sPlz != null)
                                                        {
                                                            IBE_Temp.sBestellerPlz = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.sPlz;
                                                        }
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.Land != null)
                                                        {
                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.Land.sCode != null)
                                                            {
                                                                // The country code string is converted by
                                                                // F.Get_Land; without a code the orderer country
                                                                // stays at the default set when the IBE object was
                                                                // created.
                                                                IBE_Temp.enumBestellerLand = F.Get_Land(ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Address.Land.sCode);
                                                            }
                                                        }
                                                    #endregion
                                                    #region Person
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName != null)
                                                        {
                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sVorname != null)
                                                            {
                                                                IBE_Temp.sBestellerVorname = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sVorname;
                                                            }
                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sNachname != null)
                                                            {
                                                                IBE_Temp.sBestellerNachname = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sNachname;
                                                            }
                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sTitel != null)
                                                            {
                                                                IBE_Temp.sBestellerTitel = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sTitel;
                                                            }
                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sAnrede != null)
                                                            {
                                                                // Same salutation rule as for the guests: trimmed,
                                                                // upper-cased "MRS" or "MR", everything else
                                                                // KeineAngabe.
                                                                if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sAnrede.Trim().ToUpper() == "MRS")
                                                                {
                                                                    IBE_Temp.enumBestellerAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau;
                                                                }
                                                                else if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.PersonName.sAnrede.Trim().ToUpper() == "MR")
                                                                {
                                                                    IBE_Temp.enumBestellerAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr;
                                                                }
                                                                else
                                                                {
                                                                    IBE_Temp.enumBestellerAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                                                }
                                                            }
                                                        }
                                                    #endregion
                                                    #region Telefon
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Telephone != null)
                                                        {
                                                            if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Telephone.sTelefonnummer != null)
                                                            {
                                                                IBE_Temp.sBestellerTelefon = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.Telephone.sTelefonnummer;
                                                            }
                                                        }
                                                    #endregion
                                                    #region Mail

                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.sEmail != null)
                                                        {
                                                            IBE_Temp.sBestellerEmail = ReservierungenRequest_Temp.List_Reservierung[r].AllgemeineInformationen.List_ProfileInfo[p].Profile.Customer.sEmail;
                                                        }
                                                    }
                                                    #endregion
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }

                                // Each room element builds its own room, rate-arrangement and rate
                                // chain below, all hanging from the one bookable room of this
                                // reservation.
                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer != null)
                                {
                                    for (int z = 0; z < ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer.Count; z++)
                                    {
                                        // One Zimmer holds one RatenArrangement with one Raten
                                        // object, which collects the per-night prices of this
                                        // room.
                                        global::IxneDex.BusinessLayer.IBE.V5.Zimmer Zimmer_Temp = new global::IxneDex.BusinessLayer.IBE.V5.Zimmer()
                                        {
                                            bAktiv = true,
                                            List_RatenArrangement = new List<global::IxneDex.BusinessLayer.IBE.V5.RatenArrangement>()
                                        };

                                        global::IxneDex.BusinessLayer.IBE.V5.RatenArrangement RatenArrangement_Temp = new global::IxneDex.BusinessLayer.IBE.V5.RatenArrangement()
                                        {
                                            bAktiv = true,
                                            List_Raten = new List<global::IxneDex.BusinessLayer.IBE.V5.Raten>()
                                        };

                                        global::IxneDex.BusinessLayer.IBE.V5.Raten Raten_Temp = new global::IxneDex.BusinessLayer.IBE.V5.Raten()
                                        {
                                            bAktiv = true,
                                            List_Preise = new List<global::IxneDex.BusinessLayer.IBE.V5.Preis>()
                                        };

                                        // Anreise / Abreise
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].TimeSpan != null)
                                        {
                                            // Arrival and departure are taken from each room, so
                                            // with several rooms the dates of the last room that
                                            // sends them end up on the IBE object.
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].TimeSpan.sStart != null)
                                            {
                                                string sDatum = ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].TimeSpan.sStart;

                                                // A date that F.Check_Datum rejects ends the whole
                                                // request with an error; reservations already
                                                // processed earlier in the same request stay saved.
                                                if (F.Check_Datum(sDatum))
                                                {
                                                    Anreise_Temp = Convert.ToDateTime(sDatum);
                                                }
                                                else
                                                {
                                                    return RS.Create_Error("", "", "No valid arrival date", sHotelId, sSystemId); // Fehler Falsches Ankunftsdatum
                                                }
                                            }
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].TimeSpan.sEnde != null)
                                            {
                                                string sDatum = ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].TimeSpan.sEnde;

                                                if (F.Check_Datum(sDatum))
                                                {
                                                    Abreise_Temp = Convert.ToDateTime(sDatum);
                                                }
                                                else
                                                {
                                                    return RS.Create_Error("", "", "No valid departure date", sHotelId, sSystemId); // Fehler Falsches Abreisedatum
                                                }
                                            }
                                        }

                                        // Raten
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate != null)
                                        {
                                            // Each RoomRate becomes one Preis entry, in the order
                                            // sent; an entry is added even when its date or amount
                                            // is missing or invalid.
                                            for (int zr = 0; zr < ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate.Count; zr++)
                                            {
                                                global::IxneDex.BusinessLayer.IBE.V5.Preis Preis_Temp = new global::IxneDex.BusinessLayer.IBE.V5.Preis();

                                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate[zr].sDatum != null)
                                                {
                                                    string sDatum = ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate[zr].sDatum;

                                                    // Unlike arrival and departure, an invalid rate date
                                                    // is not an error; Datum simply keeps its default
                                                    // and the entry is still added.
                                                    if (F.Check_Datum(sDatum))
                                                    {
                                                        Preis_Temp.Datum = Convert.ToDateTime(sDatum);
                                                    }
                                                }
                                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate[zr].Total != null)
                                                {
                                                    int iDezimalstellen = 0;
                                                    if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate[zr].Total.sDezimalstellen != null)
                                                    {
                                                        iDezimalstellen = F.Get_Integer(ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate[zr].Total.sDezimalstellen);
                                                    }
                                                    if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate[zr].Total.sBetragBrutto != null)
                                                    {
                                                        string sPreis = ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerRate[zr].Total.sBetragBrutto;

                                                        // The rate amount is checked with F.Check_Decimal
                                                        // before F.Get_Decimal converts it; an amount that
                                                        // fails the check leaves dPreisNormal unset without
                                                        // an error.
                                                        if (F.Check_Decimal(sPreis))
                                                        {
                                                            // Same integer-plus-decimals scaling: "8900" with
                                                            // two decimals becomes 89.00 for that night.
                                                            Preis_Temp.dPreisNormal = Convert.ToDouble(F.Get_Decimal(sPreis)) / Math.Pow(10, iDezimalstellen);
                                                        }
                                                    }
                                                }

                                                Raten_Temp.List_Preise.Add(Preis_Temp);
                                            }
                                        }

                                        // Kategorie
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerTyp != null)
                                        {
                                            for (int zt = 0; zt < ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerTyp.Count; zt++)
                                            {
                                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerTyp[zt].sMapping != null)
                                                {
                                                    string sMapping = ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_ZimmerTyp[zt].sMapping;

                                                    // Each RoomType mapping is resolved against the
                                                    // hotel's category mappings; with several RoomType
                                                    // entries the last one decides, and a missing
                                                    // ZimmerTyp list leaves the previous room's category
                                                    // or Guid.Empty.
                                                    gKategorie_Temp = F.Get_IdZumMappingIxneDex(sHotelId, sMapping, sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", g_AccountId.ToString());
                                                    if (gKategorie_Temp == Guid.Empty)
                                                    {
                                                        // An unmapped code stops the request with an error
                                                        // that names the foreign reservation number, so the
                                                        // sender can see which booking failed.
                                                        return RS.Create_Error("", IBE_Temp.sFremdsystemReservierungNr, "Unknown category", sHotelId, sSystemId); // Fehler unbekannte / nicht zugeordnete Kategorie
                                                    }
                                                }
                                            }
                                        }

                                        // Preis
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].Total != null)
                                        {
                                            // The room's gross total uses the same decimals
                                            // scaling as services and rates.
                                            int iDezimalstellen = 0;
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].Total.sDezimalstellen != null)
                                            {
                                                iDezimalstellen = F.Get_Integer(ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].Total.sDezimalstellen);
                                            }

                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].Total.sBetragBrutto != null)
                                            {
                                                // This is an assignment, not a sum, so each room's
                                                // total replaces the one before instead of adding to
                                                // it.
                                                dPreisGesamt_Temp = F.Get_Double(ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].Total.sBetragBrutto, false) / Math.Pow(10, iDezimalstellen);
                                            }
                                            if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].Total.sWaehrung != null)
                                            {
                                                sWaehrung = ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].Total.sWaehrung;
                                            }
                                        }

                                        // Alter
                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste != null)
                                        {
                                            // iKind counts only entries that were read as
                                            // children, and that count is written to iAnzahlKinder
                                            // after the loop.
                                            int iKind = 0;
                                            for (int ag = 0; ag < ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste.Count; ag++)
                                            {
                                                if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste[ag].sAgeQualifyingCode != null)
                                                {
                                                    // Age code "10" sets the adult count from
                                                    // sAnzahlGaeste; a second entry with code "10"
                                                    // replaces the first instead of adding to it.
                                                    if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste[ag].sAgeQualifyingCode.Trim() == "10")
                                                    {
                                                        if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste[ag].sAnzahlGaeste != null)
                                                        {
                                                            BuchbareZimmer_Temp.iAnzahlErwachsene = F.Get_Integer(ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste[ag].sAnzahlGaeste);
                                                        }
                                                    }

                                                    else if (ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste[ag].sAlter != null)
                                                    {
                                                        // Any other age code with an age value is treated as
                                                        // one child, whatever count the entry carries;
                                                        // entries without a code, or without an age for a
                                                        // non-"10" code, are ignored.
                                                        iKind++;
                                                        int iAlter = F.Get_Integer(ReservierungenRequest_Temp.List_Reservierung[r].List_Zimmer[z].List_AnzahlGaeste[ag].sAlter);

                                                        // Ages fill the ten fixed slots in arrival order; an
                                                        // eleventh child still raises iKind but its age is
                                                        // not stored anywhere.
                                                        switch (iKind)
                                                        {
                                                            case 1:
                                                                BuchbareZimmer_Temp.iAlterKind1 = iAlter;
                                                                break;
                                                            case 2:
                                                                BuchbareZimmer_Temp.iAlterKind2 = iAlter;
                                                                break;
                                                            case 3:
                                                                BuchbareZimmer_Temp.iAlterKind3 = iAlter;
                                                                break;
                                                            case 4:
                                                                BuchbareZimmer_Temp.iAlterKind4 = iAlter;
                                                                break;
                                                            case 5:
                                                                BuchbareZimmer_Temp.iAlterKind5 = iAlter;
                                                                break;
                                                            case 6:
                                                                BuchbareZimmer_Temp.iAlterKind6 = iAlter;
                                                                break;
                                                            case 7:
                                                                BuchbareZimmer_Temp.iAlterKind7 = iAlter;
                                                                break;
                                                            case 8:
                                                                BuchbareZimmer_Temp.iAlterKind8 = iAlter;
                                                                break;
                                                            case 9:
                                                                BuchbareZimmer_Temp.iAlterKind9 = iAlter;
                                                                break;
                                                            case 10:
                                                                BuchbareZimmer_Temp.iAlterKind10 = iAlter;
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                            // Written only when the room sends guest counts, so a
                                            // room without counts keeps the child number from an
                                            // earlier room of the same reservation.
                                            BuchbareZimmer_Temp.iAnzahlKinder = iKind;
                                        }

                                        // ProPerson stays in effect when the category row is not
                                        // found; it is then passed on to Get_Preise.
                                        global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt enumPreisArt = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson;
                                        // Pricing mode and allowed occupancy are read from the
                                        // category row of the category resolved above.
                                        DataTable dt_Temp = SqlFunc.Get_DataFromDatabase("select PREISGESTALTUNG, BELEGUNG_MIN, BELEGUNG_MAX from KATEGORIE where ID='" + gKategorie_Temp.ToString() + "'");
                                        if (dt_Temp != null && dt_Temp.Rows.Count > 0)
                                        {
                                            // PREISGESTALTUNG is read through F.Check_NullValues
                                            // as an integer and cast straight to EnumPreisArt.
                                            enumPreisArt = (global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt)F.Check_NullValues(dt_Temp.Rows[0]["PREISGESTALTUNG"], "INT");
                                            int iBelegungMin = Convert.ToInt32(F.Check_NullValues(dt_Temp.Rows[0]["BELEGUNG_MIN"], "INT"));
                                            int iBelegungMax = Convert.ToInt32(F.Check_NullValues(dt_Temp.Rows[0]["BELEGUNG_MAX"], "INT"));
                                            // Only adults are checked against the category limits:
                                            // with BELEGUNG_MIN 1 and BELEGUNG_MAX 2, three
                                            // adults, or zero adults when no code "10" entry was
                                            // sent, return the occupancy error; children are not
                                            // counted here.
                                            if (iBelegungMin > BuchbareZimmer_Temp.iAnzahlErwachsene || iBelegungMax < BuchbareZimmer_Temp.iAnzahlErwachsene)
                                            {
                                                return RS.Create_Error("", IBE_Temp.sFremdsystemReservierungNr, "Occupancy not allowed for this category", sHotelId, sSystemId); // Fehler ungültige Belegung
                                            }
                                        }


                                        // Wenn kein Brutto-Preis gesendet wurde, dann selbst ausrechnen
                                        if (dPreisGesamt_Temp == 0)
                                        {
                                            // With no gross total, the stay is priced from the
                                            // PREISE table for the resolved category, dates,
                                            // adults and child ages; Get_Preise rethrows failures,
                                            // which end in the generic error of this method.
                                            Get_Preise(ref Raten_Temp, BuchbareZimmer_Temp, gKategorie_Temp, enumPreisArt, sHotelId, Anreise_Temp, Abreise_Temp);

                                            // The calculated total is used as the room total and
                                            // also keeps dPreisGesamt_Temp non-zero for any
                                            // following room of this reservation.
                                            dPreisGesamt_Temp = Raten_Temp.dGesamtpreis;
                                        }

                                        #region Werte

                                        Zimmer_Temp.Id = gKategorie_Temp;
                                        // Services are included in the sent gross total, so their
                                        // sum is taken off the room rate: a gross total of 300.00
                                        // with services of 40.00 gives a rate total of 260.00.
                                        Raten_Temp.dGesamtpreis = dPreisGesamt_Temp - dPreisExtra_Temp;

                                        // The chain is assembled bottom-up only after all values
                                        // are final, so an error return above leaves nothing half
                                        // attached.
                                        RatenArrangement_Temp.List_Raten.Add(Raten_Temp);
                                        Zimmer_Temp.List_RatenArrangement.Add(RatenArrangement_Temp);
                                        BuchbareZimmer_Temp.List_Zimmer.Add(Zimmer_Temp);
                                        #endregion
                                    }
                                }

                                #endregion

                                #region Werte-IBE

                                // The hotel id is set again because it may have changed through
                                // the room mapping after the IBE object was created.
                                IBE_Temp.sHotelId = sHotelId;
                                IBE_Temp.Anreise = Anreise_Temp;
                                IBE_Temp.Abreise = Abreise_Temp;

                                // Only EUR, GBP, USD and CHF are recognised after trimming and
                                // upper-casing; any other code, such as "SEK", is stored as Euro.
                                switch (sWaehrung.Trim().ToUpper())
                                {
                                    case "EUR":
                                        IBE_Temp.enumWaehrung = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                        break;
                                    case "GBP":
                                        IBE_Temp.enumWaehrung = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund;
                                        break;
                                    case "USD":
                                        IBE_Temp.enumWaehrung = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar;
                                        break;
                                    case "CHF":
                                        IBE_Temp.enumWaehrung = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken;
                                        break;
                                    default:
                                        IBE_Temp.enumWaehrung = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                        break;
                                }

                                // The single bookable room, with all rooms, guests and services
                                // gathered above, becomes the only entry of the booking.
                                IBE_Temp.List_BuchbareZimmer.Add(BuchbareZimmer_Temp);
                                #endregion

                                #region Handlung Reservieren, Ändern, Storno

                                // ResStatus values are compared after trimming and upper-casing,
                                // so "Reserved", "reserved " and "RESERVED" all take this branch.
                                if (sBehandeln.Trim().ToUpper() == "RESERVED")
                                {
                                    // A new reservation is refused when a reservation with the
                                    // same foreign number already exists for this hotel.
                                    if (!F.Check_ReservierungVorhanden(sHotelId, "", IBE_Temp.sFremdsystemReservierungNr))
                                    {
                                        // Unlike the MODIFY branch, no existing reservation number
                                        // or code is passed and the last flag is false.
                                        if (ZusammenfassungFunctions_Temp.Insert_Buchung(ref IBE_Temp, "", "", false, false, true, false))
                                        {
                                            // Statistics are written only after a successful
                                            // insert, using the system name taken from the
                                            // RequestorID.
                                            F.Write_StatistikV5(IBE_Temp, sSystem);

                                            ReservierungenSuccess_Temp.List_Reservierung.Add(Reservierung_Temp);
                                        }
                                        else
                                        {
                                            return RS.Create_Error("", IBE_Temp.sFremdsystemReservierungNr, "Error while saving the reservation " + sFremdbuchungsnr, sHotelId, sSystemId); // Fehler beim Speichern
                                        }
                                    }
                                    else
                                    {
                                        return RS.Create_Error("", IBE_Temp.sFremdsystemReservierungNr, "Reservation with number " + sFremdbuchungsnr + " already exists", sHotelId, sSystemId); // Fehler Reservierung bereits vorhanden
                                    }
                                }
                                else if (sBehandeln.Trim().ToUpper() == "MODIFY")
                                {
                                    #region ALTe Stornieren
                                    // Keep the number and code of the reservation being replaced
                                    // so the new booking can be inserted under them.
                                    string sResNr_Temp = "";
                                    string sResCode_Temp = "";

                                    global::IxneDex.BusinessLayer.IBE.V5.Reservierung Reservierung_Alt_Temp = F.Get_ReservierungAltV5(sFremdbuchungsnr, sHotelId, "", "", false, "", true);
                                    // Every stored reservation with this foreign number is
                                    // processed; the loop ends only when the lookup returns an Id
                                    // of Guid.Empty, so each pass must change the stored state far
                                    // enough that the same reservation is no longer returned.
                                    while (Reservierung_Alt_Temp.Id != Guid.Empty)
                                    {
                                        // With several matches, the number and code of the last
                                        // one processed are the ones reused.
                                        sResNr_Temp = Reservierung_Alt_Temp.sResNr;
                                        sResCode_Temp = Reservierung_Alt_Temp.sResCode;

                                        F.Set_StatusReservierungBearbeitet(Reservierung_Alt_Temp.Id, sHotelId);
                                        F.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_Alt_Temp);
                                        F.Write_StatistikBearbeitetV5(Reservierung_Alt_Temp, sSystem);

                                        Reservierung_Alt_Temp = F.Get_ReservierungAltV5(sFremdbuchungsnr, sHotelId, "", "", false, "", true); // Prüfen ob alte (bearbeitete / stornierte) Reservierung noch vorhanden ist
                                    }

                                    #endregion

                                    // The new version is inserted with the kept number and code
                                    // and the last flag set to true; when no older reservation was
                                    // found both strings are still empty.
                                    if (ZusammenfassungFunctions_Temp.Insert_Buchung(ref IBE_Temp, sResNr_Temp, sResCode_Temp, false, false, true, true))
                                    {
                                        F.Write_StatistikV5(IBE_Temp, sSystem);

                                        ReservierungenSuccess_Temp.List_Reservierung.Add(Reservierung_Temp);
                                    }
                                    else
                                    {
                                        return RS.Create_Error("", IBE_Temp.sFremdsystemReservierungNr, "Error while saving the reservation " + sFremdbuchungsnr, sHotelId, sSystemId); // Fehler beim Speichern
                                    }
                                }
                                else if (sBehandeln.Trim().ToUpper() == "CANCELED")
                                {
                                    // A cancellation builds no new booking: the IBE object
                                    // assembled above is not saved, and nothing is added to the
                                    // success list.
                                    global::IxneDex.BusinessLayer.IBE.V5.StornierungFunctions Stornierung = new IBE.V5.StornierungFunctions();

                                    global::IxneDex.BusinessLayer.IBE.V5.Reservierung Reservierung_Temp_ = F.Get_ReservierungAltV5(sFremdbuchungsnr, sHotelId, "", "", false, "", true);
                                    // The same lookup loop as for MODIFY, here marking each found
                                    // reservation as cancelled and sending a cancellation
                                    // confirmation for it.
                                    while (Reservierung_Temp_.Id != Guid.Empty)
                                    {
                                        F.Set_StatusReservierungStorniert(Reservierung_Temp_.Id, sHotelId, sSystem);
                                        F.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp_);
                                        F.Write_StatistikStorniertV5(Reservierung_Temp_, sSystem);


                                        Stornierung.Send_StornoBestaetigungBooking(Reservierung_Temp_);


                                        Reservierung_Temp_ = F.Get_ReservierungAltV5(sFremdbuchungsnr, sHotelId, "", "", false, "", true); // Prüfen ob alte (bearbeitete / stornierte) Reservierung noch vorhanden ist
                                    }
                                }
                                else
                                {
                                    // Reached for any ResStatus other than the three above,
                                    // including a missing one, after all hotel, category and
                                    // occupancy checks have already passed.
                                    return RS.Create_Error("", "", "No valid ResStatus", sHotelId, sSystemId); // Fehler fehlender / falscher ResStatus
                                }
                                #endregion

                                #endregion
                                #endregion
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    return RS.Create_Error("", "", "No data sent", sHotelId, sSystemId); // Fehler keine Daten
                }
                #endregion

                // Reached after all reservations were processed, or directly when the deserialized
                // object or its reservation list was null.
                return RS.Create_Success(ReservierungenSuccess_Temp, sHotelId, sSystemId);

            }
            catch (Exception ex)
            {
                // Every exception, including XML, database and lookup failures, is written to the
                // error log and sent by email before a generic error is returned.
                F.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                F.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // The error names the foreign number of the reservation being processed when the
                // exception happened, or is empty if none was read yet.
                return RS.Create_Error("", sFremdbuchungsnr, "Error", sHotelId, sSystemId); // Allgemeiner Fehler
            }
        }


        /// <summary>
        /// Gibt zukünftige Reservierungen zurück
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sSystem">Name des Fremdsystems</param>
        /// <returns>XML in String geparsed</returns>
        public string Get_Reservierungen(string sHotelId, string sSystem)
        {
            // Get_Reservierungen builds its message through the same request type that
            // Save_Reservierung parses, so the produced XML follows the same element layout.
            Functions F = new Functions();
            OTA_HotelResNotifRSFunctions RS = new OTA_HotelResNotifRSFunctions();

            string sFremdbuchungsnr = "";

            try
            {
                // Vorhandene HotelIds holen
                List<string> List_HotelIds = new List<string>();
                // A given hotel id is used alone; only a blank id triggers the lookup of every
                // hotel linked to the system's interface.
                if (!string.IsNullOrWhiteSpace(sHotelId)) // HotelId wird direkt gefunden, wichtig damit HotelIds, die nicht HTLxxxxxxx lauten ebenfalls gefunden werden können
                {
                    List_HotelIds.Add(sHotelId);
                }
                else // an Connect gesendet
                {
                    DataTable m_DataTable = F.Get_HotelIdsZurSchnittstelle(sSystem, "", "");
                    if (m_DataTable != null) // HotelsIds liste vorhanden
                    {
                        for (int i = 0; i < m_DataTable.Rows.Count; i++) // HotelIds in Liste einlesen
                        {
                            // Each HOTEL_ID cell passes through F.Check_NullValues as a string, so
                            // every returned row adds one entry to the hotel list.
                            List_HotelIds.Add(F.Check_NullValues(m_DataTable.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        }
                    }
                }

                Admin.Verwaltung.ReservierungenFunctions R = new Admin.Verwaltung.ReservierungenFunctions();
                // TimeStamp is the current UTC time in round-trip format, while EchoToken uses
                // local time: day plus month plus year minus 1000, followed directly by the
                // six-digit HHmmss time, so it changes every second.
                OTA_HotelResNotifRQ.Reservierungen ReservierungenRequest_Temp = new OTA_HotelResNotifRQ.Reservierungen()
                {
                    TimeStamp = DateTime.UtcNow.ToString("o"),
                    Version = "1.0",
                    PrimaryLangID = "eng",
                    Target = "Production",
                    EchoToken = ((Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000).ToString()) + (DateTime.Now.ToString("HHmmss")),
                    POS = new OTA_HotelResNotifRQ.POS()
                    {
                        Source = new OTA_HotelResNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelResNotifRQ.RequestorID()
                            {
                                ID = "IxneDex 4.0",
                            }
                        }
                    }
                };
                // For each hotel all new reservations come first, then all changes, then all
                // cancellations, and each group keeps the order of its list.
                for (int i = 0; i < List_HotelIds.Count; i++)
                {
                    Admin.Verwaltung.ReservierungListe Reservierungsliste = R.Get_ReservierunglisteConnect(List_HotelIds[i]); // Neue Reservierungen
                    Admin.Verwaltung.ReservierungListe ReservierungslisteAenderung = R.Get_ReservierunglisteAenderungConnect(List_HotelIds[i]); // Änderungen
                    Admin.Verwaltung.ReservierungListe ReservierungslisteStorno = R.Get_ReservierunglisteStornoConnect(List_HotelIds[i]); // Stornierungen

                    if (Reservierungsliste.L_R.Count > 0) // Neue Reservierungen
                    {
                        for (int g = 0; g < Reservierungsliste.L_R.Count; g++)
                        {
                            // New and changed reservations share one converter; only the ResStatus
                            // text passed in differs.
                            ReservierungenRequest_Temp.List_Reservierung.Add(Get_Reservierung(Reservierungsliste.L_R[g], "Reserved"));
                        }
                    }
                    if (ReservierungslisteAenderung.L_R.Count > 0) // Änderungen
                    {
                        for (int g = 0; g < ReservierungslisteAenderung.L_R.Count; g++)
                        {
                            ReservierungenRequest_Temp.List_Reservierung.Add(Get_Reservierung(ReservierungslisteAenderung.L_R[g], "Modify"));
                        }
                    }
                    if (ReservierungslisteStorno.L_R.Count > 0) // Stornierungen
                    {
                        for (int g = 0; g < ReservierungslisteStorno.L_R.Count; g++)
                        {
                            // Cancellations are converted by Get_Stornierung, which writes only
                            // status, creation date and reservation id.
                            ReservierungenRequest_Temp.List_Reservierung.Add(Get_Stornierung(ReservierungslisteStorno.L_R[g]));
                        }
                    }
                }

                // XmlSerializerNamespaces NEU erstellen (Namespaces überschreiben)
                XmlSerializerNamespaces Namespaces_RS = new XmlSerializerNamespaces();
                Namespaces_RS.Add(string.Empty, string.Empty); // Leeren Namespace hinzufügen

                XmlSerializer Response_RS = new XmlSerializer(typeof(OTA_HotelResNotifRQ.Reservierungen));
                // The response object is serialized as UTF-8 by F.Get_ResponseXml and returned as
                // a string.
                return F.Get_ResponseXml(Response_RS, ReservierungenRequest_Temp, null, "UTF-8");
            }
            catch (Exception ex)
            {
                F.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                F.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // On failure no partial list is returned; the caller gets a generic error built
                // from the hotel id and system passed in.
                return RS.Create_Error("", sFremdbuchungsnr, "Error", sHotelId, sSystem);
            }

        }





        /// <summary>
        /// Erstellt aus Reservierung-Datenbank Objekt ein Objekt für RS-XML Reservierung
        /// </summary>
        /// <param name="Reservierung_Datenbank">Datenbank Reservierung-Objekt</param>
        /// <param name="sResStatus">ResStatus im RS-XML für Reserviert</param>
        /// <returns>Reservierung-Objekt</returns>
        private OTA_HotelResNotifRQ.Reservierung Get_Reservierung(Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sResStatus)
        {
            // Maps one stored reservation to one outgoing reservation element; on an exception the
            // error is logged and mailed and the partly filled element is still returned, so the
            // outgoing message can contain incomplete entries.
            Functions F = new Functions();
            OTA_HotelResNotifRQ.Reservierung XmlReservierung = new OTA_HotelResNotifRQ.Reservierung();
            try
            {
                // RS-XML Daten vorbereiten
                string sWaeherung = "";
                // Reverse of the currency mapping in Save_Reservierung; a currency outside these
                // four leaves the code empty in every Total.
                switch (Reservierung_Datenbank.enumWaehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        sWaeherung = "EUR";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        sWaeherung = "USD";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        sWaeherung = "GBP";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        sWaeherung = "CHF";
                        break;
                }

                // Reservierung Main
                XmlReservierung.sResStatus = sResStatus;
                // The round-trip "o" format keeps the full date, time and offset, and
                // Save_Reservierung reads this attribute back through F.Get_Datetime.
                XmlReservierung.sErstelltDatum = Reservierung_Datenbank.Buchungsdatum.ToString("o");

                // Anmerkungen bzw Sonderwünsche zum Hotel
                if (Reservierung_Datenbank.sSonderwuensche != null)
                {
                    // Special wishes that are only whitespace are not sent; real text becomes its
                    // own comment entry.
                    if (Reservierung_Datenbank.sSonderwuensche.Trim().Length > 0)
                    {
                        XmlReservierung.AllgemeineInformationen.List_Kommentar.Add(new OTA_HotelResNotifRQ.Kommentar()
                        {
                            sText = Reservierung_Datenbank.sSonderwuensche,
                        });
                    }
                }

                // Geschenke und Wünsche
                if (Reservierung_Datenbank.L_Ges != null)
                {
                    if (Reservierung_Datenbank.L_Ges.Count > 0)
                    {
                        for (int i = 0; i < Reservierung_Datenbank.L_Ges.Count; i++)
                        {
                            // Only active gifts and wishes are sent, each as a separate comment
                            // with a bilingual prefix in front of its sBez.
                            if (Reservierung_Datenbank.L_Ges[i].bAktiv)
                            {
                                XmlReservierung.AllgemeineInformationen.List_Kommentar.Add(new OTA_HotelResNotifRQ.Kommentar()
                                {
                                    sText = "Geschenk/Present: " + Reservierung_Datenbank.L_Ges[i].sBez,
                                });
                            }
                        }
                    }
                }

                if (Reservierung_Datenbank.L_W != null)
                {
                    if (Reservierung_Datenbank.L_W.Count > 0)
                    {
                        for (int i = 0; i < Reservierung_Datenbank.L_W.Count; i++)
                        {
                            if (Reservierung_Datenbank.L_W[i].bAktiv)
                            {
                                XmlReservierung.AllgemeineInformationen.List_Kommentar.Add(new OTA_HotelResNotifRQ.Kommentar()
                                {
                                    sText = "Wunsch/Wish: " + Reservierung_Datenbank.L_W[i].sBez,
                                });
                            }
                        }
                    }
                }

                // Zimmer
                Admin.Konfiguration.KategorieFunctions K = new Admin.Konfiguration.KategorieFunctions();
                // The category is loaded for its board list and the flag checked in the board
                // section below.
                Admin.Konfiguration.Kategorie Kategorie_Temp = K.Get_Kategorie(Reservierung_Datenbank.KId, "", Reservierung_Datenbank.sHotelId);

                OTA_HotelResNotifRQ.Zimmer Zimmer_Temp = new OTA_HotelResNotifRQ.Zimmer();
                OTA_HotelResNotifRQ.ZimmerTyp ZimmerTyp_Temp = new OTA_HotelResNotifRQ.ZimmerTyp();


                // Zimmer Main
                Zimmer_Temp.AllgemeineInfo.sHotelId = Reservierung_Datenbank.sHotelId;
                // Dates are written as yyyy-MM-dd, a form Save_Reservierung accepts through
                // F.Check_Datum and Convert.ToDateTime.
                Zimmer_Temp.TimeSpan.sStart = Reservierung_Datenbank.Anreise.ToString("yyyy-MM-dd");
                Zimmer_Temp.TimeSpan.sEnde = Reservierung_Datenbank.Abreise.ToString("yyyy-MM-dd");
                // The stay price is sent in cents with two decimals, for example 249.90 becomes
                // "24990"; Convert.ToInt32 rounds to the nearest integer and takes the even one at
                // an exact half.
                Zimmer_Temp.Total.sBetragBrutto = Convert.ToInt32(Reservierung_Datenbank.dPreisNaechte * 100).ToString();
                Zimmer_Temp.Total.sDezimalstellen = "2";
                Zimmer_Temp.Total.sWaehrung = sWaeherung;

                // Zimmer Typ
                ZimmerTyp_Temp.sMapping = Reservierung_Datenbank.sKMap;

                // Zimmer Rate
                if (Reservierung_Datenbank.L_P != null)
                {
                    // Sortieren der Preise nach Tag aufsteigend
                    Reservierung_Datenbank.L_P = Reservierung_Datenbank.L_P.OrderBy(o => o.Datum).ToList();

                    // The number of nights is departure minus arrival in whole days; it is the
                    // divisor for spreading the rounding difference.
                    int gesamtTage = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
                    double dPreisGesamtSumme = 0;
                    bool bPlus = false;
                    double dDifferenz = 0;
                    double dDifferenzKlein = 0;
                    double dDifferenzRundungsfehler = 0;

                    // If the nights and the day prices do not agree, the count of day prices is
                    // used, so the spread difference always matches the entries actually written.
                    if (gesamtTage != Reservierung_Datenbank.L_P.Count)
                    {
                        // Fehlerbehandlung bei falschen Daten, diese dürfen nicht kommen!
                        gesamtTage = Reservierung_Datenbank.L_P.Count;
                    }

                    // GesamtPreisSumme berechnen für Rundungsdifferenz
                    for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                    {
                        dPreisGesamtSumme = dPreisGesamtSumme + Reservierung_Datenbank.L_P[i].dPreis;
                    }
                    // The daily prices may not add up to the stored stay price; the difference is
                    // spread over all nights so the sent rates sum to dPreisNaechte.
                    if (Reservierung_Datenbank.dPreisNaechte > dPreisGesamtSumme) // Unterschied pro Nacht runden und bei letzter Nacht Differenz wieder drauf rechen
                    {
                        bPlus = true;
                        dDifferenz = Reservierung_Datenbank.dPreisNaechte - dPreisGesamtSumme;
                        // Worked example: a stay price of 100.00 with daily prices 30, 30 and 30
                        // gives a difference of 10.00; 10 / 3 = 3.333 is truncated to 3.33 per
                        // night.
                        dDifferenzKlein = Math.Floor((dDifferenz / gesamtTage) * 100) / 100; // Mit Math.Floor auf 2 Dezimalstellen abschneiden, dadurch verbleibt ein Rest
                    }
                    else if (Reservierung_Datenbank.dPreisNaechte < dPreisGesamtSumme)
                    {
                        dDifferenz = dPreisGesamtSumme - Reservierung_Datenbank.dPreisNaechte;
                        dDifferenzKlein = Math.Floor((dDifferenz / gesamtTage) * 100) / 100; // Mit Math.Floor auf 2 Dezimalstellen abschneiden, dadurch verbleibt ein Rest
                    }

                    for (int j = 0; j < Reservierung_Datenbank.L_P.Count; j++)
                    {
                        double dPreisTag = Reservierung_Datenbank.L_P[j].dPreis;
                        // When the difference per night truncates to 0, for instance 0.02 over 3
                        // nights, no night is adjusted at all and the sent rates keep the small
                        // difference.
                        if (dDifferenzKlein > 0)
                        {
                            dDifferenzRundungsfehler = dDifferenzRundungsfehler + dDifferenzKlein;
                            if (bPlus)
                            {
                                dPreisTag = dPreisTag + dDifferenzKlein;
                                if (j == Reservierung_Datenbank.L_P.Count - 1) // letzte Nacht den Rundungsfehler hinzurechnen
                                {
                                    // Continuing the example: after three nights the running sum
                                    // is 9.99, so the last night gets 30 + 3.33 + 0.01 = 33.34 and
                                    // the rates total exactly 100.00.
                                    dPreisTag = dPreisTag + (dDifferenz - dDifferenzRundungsfehler);
                                }
                            }
                            else
                            {
                                dPreisTag = dPreisTag - dDifferenzKlein;
                                if (j == Reservierung_Datenbank.L_P.Count - 1) // letzte Nacht den Rundungsfehler hinzurechnen
                                {
                                    // For a stay price below the daily sum, the same logic
                                    // subtracts the per-night share and takes the remaining cent
                                    // off the last night.
                                    dPreisTag = dPreisTag - (dDifferenz - dDifferenzRundungsfehler);
                                }
                            }
                        }

                        // Each night is sent with its own date and its adjusted price in cents
                        // with two decimals, in ascending date order because of the sort above.
                        Zimmer_Temp.List_ZimmerRate.Add(new OTA_HotelResNotifRQ.ZimmerRate()
                        {
                            sDatum = Reservierung_Datenbank.L_P[j].Datum.ToString("yyyy-MM-dd"),
                            Total = new OTA_HotelResNotifRQ.Total()
                            {
                                sBetragBrutto = Convert.ToInt32(dPreisTag * 100).ToString(),
                                sDezimalstellen = "2",
                                sWaehrung = sWaeherung
                            }
                        });
                    }
                }

                // Verpflegungen
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sVMap) && !Kategorie_Temp.bHotlineV4Aktiv) // Hotline 4.0 hat dedizierte Verpflegungen im XML
                {
                    // A board plan is sent as a service only when a board mapping exists and the
                    // category flag is off; a VId not found in the category's board list sends
                    // nothing.
                    Admin.Konfiguration.Verpflegungen Verpflegung_Temp = Kategorie_Temp.L_V.FirstOrDefault(o => o.Id == Reservierung_Datenbank.VId);

                    if (Verpflegung_Temp != null)
                    {
                        if (!Verpflegung_Temp.bAktiv) // Verpflegung nur senden, falls nicht Aktiv ist, ansonsten liegt es bereits in der Buchung.
                        {
                            // The board price is the plain ToString of dPreisVerpf, neither scaled
                            // to cents nor given decimals or currency, unlike the room and rate
                            // totals.
                            XmlReservierung.List_Service.Add(new OTA_HotelResNotifRQ.Service()
                            {
                                iQuantity = "1",
                                sServiceInventoryCode = Reservierung_Datenbank.sVMap,
                                sServicePricingType = " per person per day",
                                Price = new OTA_HotelResNotifRQ.Price()
                                {
                                    Total = new OTA_HotelResNotifRQ.Total()
                                    {
                                        sBetragBrutto = Reservierung_Datenbank.dPreisVerpf.ToString(),
                                    }
                                },
                            });
                        }
                    }
                }

                // Extraleistungen
                if (Reservierung_Datenbank.L_E != null)
                {
                    for (int e = 0; e < Reservierung_Datenbank.L_E.Count; e++)
                    {
                        // Each extra service is sent with its count and its unit price as plain
                        // ToString text with the currency, without conversion to cents.
                        OTA_HotelResNotifRQ.Service Service_Temp = new OTA_HotelResNotifRQ.Service()
                        {
                            iQuantity = Reservierung_Datenbank.L_E[e].iAnzahl.ToString(),
                            sServiceInventoryCode = Reservierung_Datenbank.L_E[e].sMap,
                            Price = new OTA_HotelResNotifRQ.Price()
                            {
                                Total = new OTA_HotelResNotifRQ.Total()
                                {
                                    sBetragBrutto = Reservierung_Datenbank.L_E[e].dEinzelpreis.ToString(),
                                    sWaehrung = sWaeherung
                                }
                            }
                        };
                        // The pricing text is appended to the initial value of
                        // sServicePricingType; a pricing mode outside these four cases leaves it
                        // unchanged.
                        switch (Reservierung_Datenbank.L_E[e].enumPreisArt)
                        {
                            case global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                Service_Temp.sServicePricingType = Service_Temp.sServicePricingType + " per person";
                                break;
                            case global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                Service_Temp.sServicePricingType = Service_Temp.sServicePricingType + " per unit";
                                break;
                            case global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                Service_Temp.sServicePricingType = Service_Temp.sServicePricingType + " per unit per day";
                                break;
                            case global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                Service_Temp.sServicePricingType = Service_Temp.sServicePricingType + " per person per day";
                                break;
                        }

                        XmlReservierung.List_Service.Add(Service_Temp);
                    }
                }

                // Personen (erwachsene und Kinder)
                if (Reservierung_Datenbank.iAnzErw > 0)
                {
                    // Adults are sent once with age code "10", the code Save_Reservierung reads as
                    // the adult count.
                    Zimmer_Temp.List_AnzahlGaeste.Add(new OTA_HotelResNotifRQ.AnzahlGaeste()
                    {
                        sAgeQualifyingCode = "10",
                        sAnzahlGaeste = Reservierung_Datenbank.iAnzErw.ToString(),
                    });
                }
                if (Reservierung_Datenbank.iAnzKind > 0)
                {
                    // Each child gets its own entry with code "8" and its age; Save_Reservierung
                    // counts such entries one child each by their age value, so the ages travel in
                    // order.
                    for (int i = 1; i <= Reservierung_Datenbank.iAnzKind; i++)
                    {
                        // sAnzahlGaeste carries the total number of children on every child entry,
                        // not 1, so two children produce two entries each saying "2".
                        OTA_HotelResNotifRQ.AnzahlGaeste AnzahlGaeste_Temp = new OTA_HotelResNotifRQ.AnzahlGaeste()
                        {
                            sAgeQualifyingCode = "8",
                            sAnzahlGaeste = Reservierung_Datenbank.iAnzKind.ToString()
                        };

                        switch (i)
                        {
                            case 1:
                                // Ages come from the ten fixed child fields; a child count above
                                // ten produces entries without an age.
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK1.ToString();
                                break;
                            case 2:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK2.ToString();
                                break;
                            case 3:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK3.ToString();
                                break;
                            case 4:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK4.ToString();
                                break;
                            case 5:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK5.ToString();
                                break;
                            case 6:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK6.ToString();
                                break;
                            case 7:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK7.ToString();
                                break;
                            case 8:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK8.ToString();
                                break;
                            case 9:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK9.ToString();
                                break;
                            case 10:
                                AnzahlGaeste_Temp.sAlter = Reservierung_Datenbank.iAltK10.ToString();
                                break;
                        }

                        Zimmer_Temp.List_AnzahlGaeste.Add(AnzahlGaeste_Temp);
                    }
                }

                // Gäste
                // Feste Rückgabe von Frau und Herr, denn diese müssen übergeben werden, wenn Gäste-Informationen mitgeliefert werden
                OTA_HotelResNotifRQ.ResGuest ResGuest_Temp = new OTA_HotelResNotifRQ.ResGuest();
                // All guests go into one ResGuest, one ProfileInfo each, with salutation empty
                // unless the stored value is Frau or Herr.
                if (Reservierung_Datenbank.L_G != null)
                {
                    for (int i = 0; i < Reservierung_Datenbank.L_G.Count; i++)
                    {
                        OTA_HotelResNotifRQ.ProfileInfoGast Info_Temp = new OTA_HotelResNotifRQ.ProfileInfoGast();
                        Info_Temp.Profile.Customer.PersonName.sAnrede = "";
                        Info_Temp.Profile.Customer.PersonName.sVorname = Reservierung_Datenbank.L_G[i].sVorname;
                        Info_Temp.Profile.Customer.PersonName.sNachname = Reservierung_Datenbank.L_G[i].sNachname;


                        // Frau becomes "Mrs" and Herr "Mr", the two values Save_Reservierung maps
                        // back; any other salutation is sent as an empty string.
                        if (Reservierung_Datenbank.L_G[i].enumAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                        {
                            Info_Temp.Profile.Customer.PersonName.sAnrede = "Mrs";
                        }
                        else if (Reservierung_Datenbank.L_G[i].enumAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                        {
                            Info_Temp.Profile.Customer.PersonName.sAnrede = "Mr";
                        }

                        ResGuest_Temp.List_ProfileInfo.Add(Info_Temp);
                    }
                }
                // Besteller und Rechnungsadresse
                OTA_HotelResNotifRQ.ProfileInfoBesteller Info_Besteller = new OTA_HotelResNotifRQ.ProfileInfoBesteller();

                // Anrede
                Info_Besteller.Profile.Customer.PersonName.sAnrede = "";

                // Person
                Info_Besteller.Profile.Customer.PersonName.sVorname = Reservierung_Datenbank.sReVorname;
                // The orderer profile is filled from the billing fields, so name, phone, email and
                // address all come from the stored invoice data.
                Info_Besteller.Profile.Customer.PersonName.sNachname = Reservierung_Datenbank.sReNachname;
                Info_Besteller.Profile.Customer.Telephone.sTelefonnummer = Reservierung_Datenbank.sReTelefon;
                Info_Besteller.Profile.Customer.sEmail = Reservierung_Datenbank.sReEmail;

                // Adresse
                Info_Besteller.Profile.Customer.Address.sAdresse = Reservierung_Datenbank.sReStrasse;
                Info_Besteller.Profile.Customer.Address.sOrt = Reservierung_Datenbank.sReOrt;
                Info_Besteller.Profile.Customer.Address.sPlz = Reservierung_Datenbank.sRePlz;
                // The stored country value is turned into a country code by F.Get_Land.
                Info_Besteller.Profile.Customer.Address.Land.sCode = F.Get_Land(Reservierung_Datenbank.enumReLand);
                Info_Besteller.Profile.Customer.Address.sFirma = Reservierung_Datenbank.sReFirma;

                // Feste Rückgabe von Frau und Herr, denn diese müssen übergeben werden, wenn Rechnungs-Informationen mitgeliefert werden
                if (Reservierung_Datenbank.enumRechnungAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                {
                    // Same salutation rule as for guests, based on the billing salutation.
                    Info_Besteller.Profile.Customer.PersonName.sAnrede = "Mrs";
                }
                else if (Reservierung_Datenbank.enumRechnungAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                {
                    Info_Besteller.Profile.Customer.PersonName.sAnrede = "Mr";
                }


                // Reservierungsnummer mit Zusatz
                OTA_HotelResNotifRQ.HotelReservationID HotelReservationID_Temp = new OTA_HotelResNotifRQ.HotelReservationID();
                // The source of the reservation is sent back so the receiver can tell where the
                // booking came from.
                HotelReservationID_Temp.sResID_Source = Reservierung_Datenbank.sQuelle;

                // ResNr
                HotelReservationID_Temp.sResID_Value = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();

                // Falls eine Fremd-Reservierungsnummer vorhanden ist, wird diese anstelle der eigenen Reservierungsnummer übergeben
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    // A stored foreign number replaces the own number: a reservation with number
                    // 4711 and addition 2 is sent as "4711-2" only when no foreign number exists.
                    HotelReservationID_Temp.sResID_Value = Reservierung_Datenbank.sResNrFremd;
                }

                // XML aufbauen
                Zimmer_Temp.List_ZimmerTyp.Add(ZimmerTyp_Temp);
                // The room type is attached only now, after the room has its rates and guest
                // counts, and one room and one guest block are always added, even when the stored
                // lists were null.
                XmlReservierung.List_Zimmer.Add(Zimmer_Temp);
                XmlReservierung.List_ResGuest.Add(ResGuest_Temp);
                XmlReservierung.AllgemeineInformationen.List_ProfileInfo.Add(Info_Besteller);
                XmlReservierung.AllgemeineInformationen.List_HotelReservationID.Add(HotelReservationID_Temp);
            }
            catch (Exception ex)
            {
                // Logging uses the stored reservation's hotel id; the caller still receives
                // whatever was filled before the exception.
                F.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                F.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // Returned in both the normal and the error case; the caller adds it to the outgoing
            // list without checking.
            return XmlReservierung;
        }


        /// <summary>
        /// Erstellt aus Reservierung-Datenbank Objekt ein Objekt für RS-XML Stornierung
        /// </summary>
        /// <param name="Reservierung_Datenbank">Datenbank Reservierung-Objekt</param>
        /// <returns>Reservierung-Objekt</returns>
        private OTA_HotelResNotifRQ.Reservierung Get_Stornierung(Admin.Verwaltung.Reservierung Reservierung_Datenbank)
        {
            // Builds the reduced element for a cancelled reservation: status, creation date and
            // reservation id only, with no rooms, guests or prices.
            Functions F = new Functions();
            OTA_HotelResNotifRQ.Reservierung XmlStornierung = new OTA_HotelResNotifRQ.Reservierung();
            try
            {
                Admin.Konfiguration.KategorieFunctions K = new Admin.Konfiguration.KategorieFunctions();
                Admin.Konfiguration.Kategorie Kategorie_Temp = K.Get_Kategorie(Reservierung_Datenbank.KId, "", Reservierung_Datenbank.sHotelId);

                // Stornierung Main
                XmlStornierung.sResStatus = "Canceled";
                // Canceled is written with this spelling, which Save_Reservierung matches after
                // upper-casing as CANCELED.
                XmlStornierung.sErstelltDatum = Reservierung_Datenbank.Buchungsdatum.ToString("o");

                // ReservierungsId
                OTA_HotelResNotifRQ.HotelReservationID HotelReservationID_Temp = new OTA_HotelResNotifRQ.HotelReservationID();
                HotelReservationID_Temp.sResID_Source = Reservierung_Datenbank.sQuelle;
                // Same numbering rule as in Get_Reservierung, so a cancellation carries the same
                // id that the reservation was first sent with.
                HotelReservationID_Temp.sResID_Value = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();

                // Falls eine Fremd-Reservierungsnummer vorhanden ist, wird diese anstelle der eigenen Reservierungsnummer übergeben
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    HotelReservationID_Temp.sResID_Value = Reservierung_Datenbank.sResNrFremd;
                }

                // The id is attached only at the end; if an earlier step throws, the element is
                // returned without an id.
                XmlStornierung.AllgemeineInformationen.List_HotelReservationID.Add(HotelReservationID_Temp);
            }
            catch (Exception ex)
            {
                F.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                F.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // As in Get_Reservierung, the element is returned even after a logged exception.
            return XmlStornierung;
        }


        #region Preis

        /// <summary>
        /// Berechnet den Gesamtpreis und ergänzt die Liste Preise, falls dies noch nicht vorhanden ist
        /// </summary>
        /// <param name="Raten_Temp">Raten</param>
        /// <param name="BuchbareZimmer_Temp">Zimmer</param>
        /// <param name="KategorieId">KategorieId</param>
        /// <param name="enumPreisArt">Preisart</param>
        /// <param name="sHotelId">sHotelId</param>
        /// <param name="DateTime_Start"></param>
        /// <param name="DateTime_Ende"></param>
        private void Get_Preise(ref global::IxneDex.BusinessLayer.IBE.V5.Raten Raten_Temp, global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer BuchbareZimmer_Temp, Guid KategorieId, global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt enumPreisArt, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            // Splits the stay at year boundaries because Get_Preis reads day-of-year columns of a
            // single JAHR; the departure day itself is not charged, so the last priced night is
            // one day before departure.
            Functions F = new Functions();

            try
            {
                #region Prüfung Jahreswechsel - Bereich, da div. Berechnungsmethoden auf diesen basieren
                // kommt vor, wenn z.B. Reservierung am 20.11.2015 beginnt und am 25.11.2016 endet, dann muss dieses erneut getrennt werden
                // Wenn 15.08.2015 bis 15.08.2016 reserviert, dann wird in der letzten Schleife das Jahr 2016 komplett benötigt ohne dass 31.12.2016 in der Kalendertag-Funktion berechnet wird, wo dann Fehler auftritt
                if ((DateTime_Start.Year != (DateTime_Ende.Subtract(new TimeSpan(1, 0, 0, 0)).Year)))
                {
                    // Example: arrival on 30 December of year Y and departure on 3 January of Y+1
                    // make the last night 2 January; year Y is priced from 30 to 31 December and
                    // year Y+1 from 1 to 2 January, and any years in between are priced in full.
                    for (int i = DateTime_Start.Year; i <= DateTime_Ende.Subtract(new TimeSpan(1, 0, 0, 0)).Year; i++)
                    {
                        // Branches are checked in this order, so a stay that starts and ends in
                        // consecutive years never reaches the middle-year branch.
                        if (i == (DateTime_Start.Year))
                        {
                            #region Anreise Jahr 1
                            //1
                            Get_Preis(ref Raten_Temp, BuchbareZimmer_Temp, KategorieId, enumPreisArt, sHotelId, DateTime_Start, new DateTime(DateTime_Start.Year, 12, 31));
                            #endregion
                        }
                        else if (i == (DateTime_Ende.Subtract(new TimeSpan(1, 0, 0, 0)).Year))
                        {
                            #region Ende letztes Jahr vor Endjahr!
                            // 3
                            Get_Preis(ref Raten_Temp, BuchbareZimmer_Temp, KategorieId, enumPreisArt, sHotelId, new DateTime((DateTime_Ende.Subtract(new TimeSpan(1, 0, 0, 0)).Year), 1, 1), DateTime_Ende.Subtract(new TimeSpan(1, 0, 0, 0)));
                            #endregion
                        }
                        else
                        {
                            // 2
                            Get_Preis(ref Raten_Temp, BuchbareZimmer_Temp, KategorieId, enumPreisArt, sHotelId, new DateTime(i, 1, 1), new DateTime(i, 12, 31));
                        }
                    }
                }
                else
                {
                    // Within one year the range runs from arrival to the night before departure;
                    // when no dates were sent, subtracting a day from DateTime.MinValue throws,
                    // which is logged and rethrown to the caller.
                    Get_Preis(ref Raten_Temp, BuchbareZimmer_Temp, KategorieId, enumPreisArt, sHotelId, DateTime_Start, DateTime_Ende.Subtract(new TimeSpan(1, 0, 0, 0)));
                }

                #endregion
            }
            catch (Exception ex)
            {
                F.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The exception is rethrown after logging, so Save_Reservierung's catch turns it
                // into the generic error and mails it.
                throw;
            }
        }

        /// <summary>
        /// Ermittelt die Preise der Reservierung je Tag aus der Datenbank und ergänzt die Raten !WICHTIG Funktion darf nicht mehr als ein Kalenderjahr verarbeiten!
        /// </summary>
        /// <param name="Raten_Temp">Raten</param>
        /// <param name="KategorieId">KategorieId</param>
        /// <param name="enumPreisArt">Preisart</param>
        /// <param name="sHotelId">sHotelId</param>
        /// <param name="DateTime_Start">Anreise</param>
        /// <param name="DateTime_Ende">Abreise</param>
        private void Get_Preis(ref global::IxneDex.BusinessLayer.IBE.V5.Raten Raten_Temp, global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer BuchbareZimmer_Temp, Guid KategorieId, global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt enumPreisArt, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            // Adds the prices of one calendar-year slice to the rate: every matching row of PREISE
            // contributes one value per night to the total and to that night's Preis entry.
            Functions F = new Functions();
            Database.SqlFunctions SqlFunc = new Database.SqlFunctions();

            try
            {
                // Price rows are selected by adult count, so the adult number parsed from the
                // request directly picks which rows apply.
                int i_Personen = BuchbareZimmer_Temp.iAnzahlErwachsene;

                if (enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer)
                {
                    // For categories priced per room the lookup uses PERSONENANZAHL -1 instead of
                    // the adult count.
                    i_Personen = -1;
                }

                // Raten_Temp can arrive already holding entries from the sent RoomRates; new
                // prices are merged into them by date below.
                if (Raten_Temp.List_Preise == null)
                {
                    Raten_Temp.List_Preise = new List<global::IxneDex.BusinessLayer.IBE.V5.Preis>();
                }


                // Base columns of the price row; one TAGnnn column per night is appended below.
                string sSpaltenNamen = "ID, HOTEL_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR";

                // JAHR comes from the slice start, which is why Get_Preise must never pass a range
                // crossing the year end.
                string sWhere = "HOTEL_ID='" + F.Check_Eingaben(sHotelId, true, -1) + "' AND KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "' and PERSONENANZAHL='" + i_Personen.ToString() + "'";

                // Day of year is padded to three digits, so night 5 reads column TAG005 and night
                // 32 reads TAG032.
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sSpaltenNamen = sSpaltenNamen + ", TAG" + i.ToString().PadLeft(3, '0');
                }

                // Prüfung auf Kinder-Alter
                if (BuchbareZimmer_Temp.iAnzahlKinder > 0)
                {
                    string sWhereWeitere_Kinder = "";
                    // Each child's age from the fixed slots is turned into a child price stage
                    // through F.Get_KinderpreisstufeId; children whose age yields Guid.Empty add
                    // no condition.
                    for (int i = 0; i < BuchbareZimmer_Temp.iAnzahlKinder; i++)
                    {
                        int iAlterDesKindes = 0;
                        switch (i + 1)
                        {
                            case 1:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind1;
                                break;
                            case 2:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind2;
                                break;
                            case 3:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind3;
                                break;
                            case 4:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind4;
                                break;
                            case 5:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind5;
                                break;
                            case 6:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind6;
                                break;
                            case 7:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind7;
                                break;
                            case 8:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind8;
                                break;
                            case 9:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind9;
                                break;
                            case 10:
                                iAlterDesKindes = BuchbareZimmer_Temp.iAlterKind10;
                                break;
                        }
                        // The same age is passed as lower and upper bound, so the stage is looked
                        // up for that exact age.
                        Guid g_KinderpreisstufenID = F.Get_KinderpreisstufeId(sHotelId, iAlterDesKindes, iAlterDesKindes);
                        if (g_KinderpreisstufenID != Guid.Empty)
                        {
                            sWhereWeitere_Kinder = sWhereWeitere_Kinder + "KINDERPREISSTUFE_ID='" + g_KinderpreisstufenID.ToString() + "' or ";
                        }
                    }

                    // Falls Kinderpreisstufen gefunden wurden, das letzte " or " entfernen und die Bedingungen hinzufügen
                    if (!string.IsNullOrWhiteSpace(sWhereWeitere_Kinder))
                    {
                        // The last " or " is four characters long and is cut off, for example "A
                        // or B or " becomes "A or B", before the group is wrapped in brackets.
                        sWhereWeitere_Kinder = sWhereWeitere_Kinder.Substring(0, sWhereWeitere_Kinder.Length - 4);
                        // The child condition is ANDed onto the whole WHERE clause, so it applies
                        // to every row of the query; two children in the same stage still match
                        // that row only once.
                        sWhere = sWhere + " and (" + sWhereWeitere_Kinder + ")";
                    }
                }


                // A null result leaves the rate unchanged, so the booking then carries whatever
                // total and day prices it already had.
                DataTable DataTable_Preise_Temp = SqlFunc.Get_DataFromDatabase("select " + sSpaltenNamen + " from PREISE where " + sWhere);
                if (DataTable_Preise_Temp != null)
                {
                    for (int r = 0; r < DataTable_Preise_Temp.Rows.Count; r++)
                    {
                        // Each returned row is walked over every night of the slice, so two rows
                        // for the same night add both amounts to that night.
                        for (int z = DateTime_Start.DayOfYear; z <= DateTime_Ende.DayOfYear; z++)
                        {
                            string sTag = "TAG" + z.ToString().PadLeft(3, '0');
                            // Converts day of year back to a date: day 32 of year Y is 1 January
                            // plus 31 days, that is 1 February.
                            DateTime DateTime_Datum = new DateTime(DateTime_Start.Year, 1, 1).AddDays(z - 1);

                            // Falls ein Preis existiert, dann übergeben, ansonsten wird 0 für den Tag/Nacht unter dem Preise-Objekt übergeben
                            double p_Zimmer = Convert.ToDouble(F.Check_NullValues(DataTable_Preise_Temp.Rows[r][sTag], "DOUBLE"));
                            // The total grows by every cell read, so with rows of 50 and 20 for
                            // one night the total rises by 70.
                            Raten_Temp.dGesamtpreis = Raten_Temp.dGesamtpreis + p_Zimmer;

                            // Prüfung, ob Datum bereits vorhanden ist (z.B. bei mehreren Gästen)
                            global::IxneDex.BusinessLayer.IBE.V5.Preis P_Temp = Raten_Temp.List_Preise.FirstOrDefault(x => x.Datum.Date == DateTime_Datum.Date);
                            // The first price for a night creates its Preis entry; further rows
                            // for the same night, or an entry created from a sent RoomRate, are
                            // added to it instead of duplicated.
                            if (P_Temp == null)
                            {
                                Raten_Temp.List_Preise.Add(new global::IxneDex.BusinessLayer.IBE.V5.Preis()
                                {
                                    Datum = DateTime_Datum,
                                    dPreisNormal = p_Zimmer,
                                });
                            }
                            else // Ansonsten nur hinzufügen
                            {
                                // Continuing the example, the night's dPreisNormal becomes 50 + 20
                                // = 70, matching what was added to the total.
                                P_Temp.dPreisNormal = P_Temp.dPreisNormal + p_Zimmer;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                F.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging so Get_Preise and then Save_Reservierung see the failure
                // instead of a silently incomplete price.
                throw;
            }
        }
        #endregion
    }
}
