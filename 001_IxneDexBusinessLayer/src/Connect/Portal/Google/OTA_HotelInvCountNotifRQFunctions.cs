/*
 * Pushes hotel room availability to Google's hotel inventory upload service as serialized
 * OTA_HotelInvCountNotifRQ.Verfuegbarkeiten requests, in three ways: setting every Kategorie to
 * zero from today to the end of the year two years ahead, sending a full recalculation over the
 * current and next two calendar years compressed into date ranges, and sending single-day values
 * taken from a table of pending changes. Both sending paths compute a day's value the same way:
 * the stored day count, minus the Google configuration's value for the Kategorie, minus the
 * allotments of active, unexpired Kontingente on that day; it is forced to zero on days with an
 * active entry in the ArrangementZulassenListe and clamped at zero. Every request is logged before
 * and after the HTTP call, and a reply without SUCCESS triggers a support email unless it reports
 * an internal message processing error. Exceptions end the running method and are logged and
 * mailed instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Arrangements;
using System.Reflection;
using System.Xml.Serialization;
using Par = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;

namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    using Preisliste = global::IxneDex.BusinessLayer.Admin.Preise.Preisliste;
    using Preise = global::IxneDex.BusinessLayer.Admin.Preise.Preise;
    using IxneDex = global::IxneDex;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Dient per OTA 10.2 zum Aktualisieren von Inventardaten
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        /// <summary>
        /// Dient per OTA 10.2 dem Aktualisieren von Inventardaten
        /// </summary>
        public OTA_HotelInvCountNotifRQFunctions()
        {
        }

        // ==================================================
        /// <summary>
        /// Löschen aller Verfügbarkeiten
        /// </summary>
        /// <param name="Google_Temp">Google Konfigurationsdaten</param>
        public void Delete_AlleVerfuegbarkeiten(Par.Google Google_Temp)
        {
            // Created outside the try block so the catch handler can still use it to log and mail
            // an exception; the same instance serializes, logs and sends every request of this
            // method.
            Functions Functions_Temp = new Functions();

            // Any exception, from loading the Kategorie list to a failed HTTP call, ends the loop
            // at once: the remaining Kategorien get no request and Update_PropertyData is not
            // reached.
            try
            {
                KategorieFunctions Kategorie_Functions = new KategorieFunctions();
                // Loads the hotel's Kategorie list; the loop below sends one request per entry, so
                // an empty list sends nothing and goes straight on to Update_PropertyData.
                List<Kategorie> List_Kategorie = Kategorie_Functions.Get_Kategorieliste(Google_Temp.sHotelId, false, "");   

                // One HTTP call per Kategorie rather than one batched request, so a failure reply
                // for one Kategorie does not keep the following ones from being sent.
                for (int i = 0; i < List_Kategorie.Count; i++)
                {
                    // Each request here carries exactly one Inventory. EchoToken is the local time
                    // down to ten-thousandths of a second, and TimeStamp is the local time with
                    // its UTC offset; the T in that format is copied literally because it is not a
                    // .NET format specifier.
                    var RQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten
                                      {
                                          EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                                          TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                                          Version = "3.0",
                                          Pos = new OTA_HotelInvCountNotifRQ.Pos
                                                    {
                                                        Source = new OTA_HotelInvCountNotifRQ.Source
                                                                     {
                                                                         RequestorID =
                                                                             new OTA_HotelInvCountNotifRQ.RequestorID
                                                                                 {
                                                                                     ID = Common.sSystemNameGoogle
                                                                                 }
                                                                     }
                                                    },
                                          Inventories = new OTA_HotelInvCountNotifRQ.Inventories
                                                            {
                                                                HotelCode = Google_Temp.sHotelId,
                                                                Inventory =
                                                                    new List<OTA_HotelInvCountNotifRQ.Inventory>
                                                                        {
                                                                            new OTA_HotelInvCountNotifRQ.Inventory
                                                                                {
                                                                                    // The range starts today and ends on 31 December of
                                                                                    // the year two years ahead, so a run in year Y
                                                                                    // covers today through 31 December of Y+2, the same
                                                                                    // last day that Send_DatenKomplett fills.
                                                                                    // InvTypeCode is the Kategorie Id as a string, the
                                                                                    // code the sending methods also use, so this zero
                                                                                    // overwrites exactly the ranges they send.
                                                                                    StatusApplicationControl =
                                                                                        new OTA_HotelInvCountNotifRQ
                                                                                        .StatusApplicationControl
                                                                                            {
                                                                                                Start =
                                                                                                    DateTime.Now.ToString
                                                                                                    ("yyyy-MM-dd"),
                                                                                                End =
                                                                                                    new DateTime(
                                                                                                    DateTime.Now.AddYears
                                                                                                        (2).Year, 12, 31).
                                                                                                        ToString
                                                                                                    ("yyyy-MM-dd"),
                                                                                                InvTypeCode =
                                                                                                    List_Kategorie[i].Id
                                                                                                                     .
                                                                                                                     ToString()
                                                                                            },
                                                                                    InvCounts =
                                                                                        new List
                                                                                        <OTA_HotelInvCountNotifRQ.
                                                                                            InvCount>
                                                                                            {
                                                                                                new OTA_HotelInvCountNotifRQ
                                                                                                    .InvCount
                                                                                                    {
                                                                                                        // Count is zero for the whole range; CountType
                                                                                                        // carries the same value as in every other request
                                                                                                        // built in this class.
                                                                                                        Count = "0",
                                                                                                        CountType = "2"
                                                                                                    }
                                                                                            }
                                                                                }
                                                                        }
                                                            }
                                      };

                    // Serialized with an XmlSerializer for the request type, with UTF-8 passed to
                    // Get_ResponseXml as the encoding.
                    string sXml = Functions_Temp.Get_ResponseXml(new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten)), RQ_Temp, null, "UTF-8");
                    // The request is written to the webservice protocol before it is sent, so it
                    // is recorded even if Send_Request throws; the fourth argument is a label made
                    // of the endpoint followed by the word Request.
                    Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "OTA_HotelInvCountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif Request", Google_Temp.sHotelId, "Google");
                    // Posts the XML and waits for the reply; the reply string is only logged and
                    // checked below, never parsed.
                    string sResponse =
                        Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif", sXml);
                    // The reply is logged under the same label with Response, so request and reply
                    // can be paired in the protocol by hotel and operation name.
                    Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif Response", Google_Temp.sHotelId, "Google");
                    // Both checks uppercase the reply first, so matching is case-insensitive. A
                    // reply containing SUCCESS anywhere is accepted; a reply containing the
                    // internal message processing error text is not mailed; any other reply is
                    // mailed to support together with the request XML. Nothing is retried, and the
                    // loop moves on to the next Kategorie in every case.
                    if (!sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                    {
                        // The support mail gets the hotel id, the sent XML and the full reply,
                        // which is enough to reproduce the call.
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(Google_Temp.sHotelId, sXml, sResponse, "Google");
                    }
                }

                PropertyDataFunctions PropertyData_Functions = new PropertyDataFunctions();
                // Runs only after every Kategorie was processed without an exception; failure
                // replies that were only mailed do not prevent it. The configuration is passed by
                // ref, so the callee can replace the object the caller holds; this path passes
                // false where Send_DatenKomplett passes true.
                PropertyData_Functions.Update_PropertyData(ref Google_Temp, false);
            }
            catch (Exception ex)
            {
                // Logs the exception with the hotel id, a layer label, the runtime type name and
                // the current method name read through reflection.
                Functions_Temp.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Mails the same error data; the method then returns normally, so callers never
                // see the exception and cannot tell whether every Kategorie was cleared.
                Functions_Temp.Write_EmailFehler(Google_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        // ==================================================
        /// <summary>
        /// Verfügbarkeiten senden
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">Benutzer</param>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Recalculates and sends every Kategorie for the current and next two calendar years.
            // Configuration, Kontingente, ArrangementZulassenListe, Kategorien and mappings are
            // loaded first and expired or inactive Kontingente are dropped; then each year and
            // Kategorie yields at most one request whose Inventory entries cover runs of days with
            // equal values. Functions_Temp is created outside the try so the catch can use it.
            Functions Functions_Temp = new Functions();

            try
            {
                // Declared with defaults and assigned later; iJahr_Temp only supplies the first
                // year of the year loop.
                int? iJahr_Temp = default(int?);
                List<KontingentDaten> List_Kontingente = default(List<KontingentDaten>);
                List<Kategorie> List_Kategorie = default(List<Kategorie>);

                Par.GoogleFunctions Google_Functions = new Par.GoogleFunctions();
                KategorieFunctions Kategorie_Functions = new KategorieFunctions();
                PreiseFunctions Preise_Functions = new PreiseFunctions();
                KontingentDatenFunctions KontingentDaten_Functions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeit_Functions = new KontingentVerfuegbarkeitFunctions();
                ArrangementZulassenFunctions ArrangementZulassen_Functions = new ArrangementZulassenFunctions();

                // Loaded with the context Connect; its sHotelId, Id, bAktiv and
                // List_Verfuegbarkeiten drive the gates and the subtraction further down.
                Par.Google Google_Temp = Google_Functions.Get_Google(sHotelId, "Connect");

                // Every Kontingent of the hotel is loaded here; the loop below filters the same
                // list in place, so all later code sees only the active, unexpired ones.
                List_Kontingente = KontingentDaten_Functions.Get_KontingentListe(sHotelId);
                ArrangementZulassenListe ArrangementZulassenListe_Temp = ArrangementZulassen_Functions.Get_ArrangementZulassenListe(sHotelId, "Connect");
                List_Kategorie = Kategorie_Functions.Get_Kategorieliste(sHotelId, false, "");   
                MappingFunctions Mapping_Functions = new MappingFunctions();
                // Mappings are read for the GOOGLEHOTELS key and the configuration's Id. This
                // happens before the Check_HotelId and bAktiv gates, so the mapping calls run even
                // when nothing is sent afterwards.
                List<Mapping> List_Mapping = Mapping_Functions.Get_MappingListe(Google_Temp.sHotelId, "GOOGLEHOTELS", Google_Temp.Id.ToString());
                // Kategorie
                Google_Temp.L_MHS = new List<Mapping>();
                // Both lists on the configuration are reset to empty before the two mapping calls
                // below.
                Google_Temp.L_K = new List<Mapping>();
                // Each mapping call takes the configuration, the loaded List_Mapping, the user and
                // the GOOGLEHOTELS key, and returns a configuration that is assigned back, so the
                // second call works on the result of the first and the rest of the method uses the
                // result of the second.
                Google_Temp = Functions_Temp.Get_MappingKategorie(Google_Temp, List_Mapping, Mapping_Functions, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS");                
                Google_Temp = Functions_Temp.Get_MappingRatenGoogle(Google_Temp, List_Mapping, Mapping_Functions, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS", false);                

                // Removes every Kontingent that is inactive or whose sVerfallsdatum, parsed with
                // Convert.ToDateTime, lies before today; the i-- after RemoveAt keeps the next
                // element from being skipped. Example: for [inactive A, active B expired
                // yesterday, active C], A is removed at index 0, i returns to 0, B is removed, and
                // C stays at index 0. An expiry date equal to today is kept; an unparsable date
                // throws and ends the method in the catch.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(i);
                        i--;
                    }
                }

                // Nothing is sent unless the hotel id passes Check_HotelId and the configuration
                // is active; otherwise the method ends without requests and without updating
                // property data.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    if (Google_Temp.bAktiv)
                    {
                        if (Google_Temp.Id.ToString() != "")
                        {
                            // PropertyData
                            PropertyDataFunctions PropertyData_Functions = new PropertyDataFunctions();
                            // Property data is updated before any availability is sent. Because it
                            // is passed by ref, the code below works on whatever configuration
                            // object the call leaves in Google_Temp.
                            PropertyData_Functions.Update_PropertyData(ref Google_Temp, true);

                            // Berechnung      
                            iJahr_Temp = DateTime.Now.Year;

                            // Covers three calendar years: run in year Y, j takes Y, Y+1 and Y+2,
                            // ending on the same 31 December up to which
                            // Delete_AlleVerfuegbarkeiten clears.
                            for (int j = iJahr_Temp.Value; j <= DateTime.Now.AddYears(2).Year; j++)
                            {
                                // For the current year the day loop starts today, so past days are
                                // never sent; later years start on 1 January. DateTime_Temp keeps
                                // the time of day in the current year, which is why every
                                // comparison below uses .Date.
                                DateTime DateTime_Temp = DateTime.Now;
                                if (j != DateTime.Now.Year)
                                {
                                    DateTime_Temp = new DateTime(j, 1, 1);
                                }

                                // Preiseliste holen
                                Preisliste Preisliste_Save = Preise_Functions.Get_Preiseliste(sHotelId, "Connect", j);

                                // Verfügbarkeiten reduzieren
                                List<KontingentVerfuegbarkeitListe> List_Verfuegbarkeiten = new List<KontingentVerfuegbarkeitListe>();
                                // Loads twelve month lists per remaining Kontingent for year j, so
                                // the list holds the Kontingent count times 12 entries. It is
                                // rebuilt for each year, so the later lookup by Kontingent Id and
                                // month alone finds the month of year j. The price list for j,
                                // loaded just above, is likewise fetched per year.
                                for (int i = 0; i < List_Kontingente.Count; i++)
                                {
                                    for (int k = 1; k <= 12; k++)
                                    {
                                        // Each call is a separate load per Kontingent and month,
                                        // so three years with two Kontingente make 72 loads before
                                        // any request is built.
                                        List_Verfuegbarkeiten.Add(KontingentVerfuegbarkeit_Functions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[i].Id, j, k));
                                    }
                                }

                                // Zulassen
                                Zulassen Zulassen_Temp = null;
                                if (ArrangementZulassenListe_Temp != null)
                                {
                                    if (ArrangementZulassenListe_Temp.L_Z != null)
                                    {
                                        // Takes the first Zulassen entry whose iJahr is j; with no
                                        // list or no matching entry Zulassen_Temp stays null and
                                        // no day of this year is forced to zero.
                                        Zulassen_Temp = ArrangementZulassenListe_Temp.L_Z.FirstOrDefault(x => x.iJahr == j);
                                    }
                                }

                                // Kategorienschleife
                                for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                {
                                    // BestehendeVerfügbarkeiten
                                    int iVerfuegbarkeit_Bestehend = 0;
                                    // The configuration's stored value for this Kategorie, matched
                                    // by KId, is subtracted from every day's price count; with no
                                    // list or no matching entry nothing is subtracted.
                                    if (Google_Temp.List_Verfuegbarkeiten != null)
                                    {
                                        Verfuegbarkeit Verfuegbarkeit_Temp = Google_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                        if (Verfuegbarkeit_Temp != null)
                                        {
                                            iVerfuegbarkeit_Bestehend = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                        }
                                    }      
                                    
                                    // Schleife über Datum des Jahres
                                    var RQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten
                                                      {
                                                          EchoToken =
                                                              DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                                                          TimeStamp =
                                                              DateTime.Now.ToString(
                                                                  "yyyy-MM-ddTHH:mm:sszzz"),
                                                          Version = "3.0",
                                                          Pos = new OTA_HotelInvCountNotifRQ.Pos
                                                                    {
                                                                        Source =
                                                                            new OTA_HotelInvCountNotifRQ.
                                                                                Source
                                                                                {
                                                                                    RequestorID =
                                                                                        new OTA_HotelInvCountNotifRQ.
                                                                                            RequestorID
                                                                                            {
                                                                                                ID =
                                                                                                    Common.
                                                                                                    sSystemNameGoogle
                                                                                            }
                                                                                }
                                                                    },
                                                          Inventories =
                                                              new OTA_HotelInvCountNotifRQ.Inventories
                                                                  {
                                                                      HotelCode = sHotelId
                                                                  }
                                                      };
                                    // Finds the price entry of this Kategorie in the year's price
                                    // list. With no entry, or an entry whose L_V is null, no
                                    // Inventory is added and the count check before sending skips
                                    // the request for this Kategorie and year.
                                    Preise Preise_Kategorie_Temp = Preisliste_Save.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (Preise_Kategorie_Temp != null)
                                    {
                                        if (Preise_Kategorie_Temp.L_V != null)
                                        {
                                            // DateTime_Datum_Vorherig marks the first day of the
                                            // range being collected and iVerfDifferenz the value
                                            // all its days share; together they merge consecutive
                                            // days with equal values into one Inventory.
                                            DateTime DateTime_Datum_Vorherig = DateTime_Temp;
                                            int iVerfDifferenz = 0;
                                            // Visits every day from the start day to 31 December
                                            // of j. A day without a matching L_V entry is passed
                                            // over: it neither closes the open range nor gets a
                                            // value of its own, so it ends up inside whichever
                                            // range is open at the time and is sent with that
                                            // range's value.
                                            for (DateTime DateTime_Schleife = DateTime_Temp.Date;
                                                 DateTime_Schleife <= new DateTime(j, 12, 31);
                                                 DateTime_Schleife = DateTime_Schleife.AddDays(1))
                                            {
                                                // Verfügbarkeiten von Preisen
                                                IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Preise =
                                                    Preise_Kategorie_Temp.L_V.FirstOrDefault(
                                                        o => o.Datum.Date == DateTime_Schleife.Date);
                                                if (Verfuegbarkeit_Preise != null)
                                                {
                                                    // Worked example: iAnz 10 on the day and a stored
                                                    // configuration value of 2 give 8 before any
                                                    // Kontingent is subtracted.
                                                    int iVerfuegbarkeitPreise = Verfuegbarkeit_Preise.iAnz -
                                                                                iVerfuegbarkeit_Bestehend;

                                                    // Verfügbarkeiten von Kontingenten
                                                    for (int iKontingent = 0;
                                                         iKontingent < List_Kontingente.Count;
                                                         iKontingent++)
                                                    {
                                                        // The expiry date is parsed again for each day; a
                                                        // Kontingent reduces the day only while its
                                                        // sVerfallsdatum is on or after that day, so it
                                                        // still counts on the expiry date itself.
                                                        DateTime DateTime_Bis =
                                                            Convert.ToDateTime(
                                                                List_Kontingente[iKontingent].sVerfallsdatum);
                                                        if (DateTime_Bis.Date >= DateTime_Schleife.Date)
                                                        {
                                                            // Looks up the Kontingent's month list by its Id and
                                                            // the day's month, then the Kategorie inside it by
                                                            // KId, then the day's entry; a missing level at any
                                                            // step leaves the value unchanged.
                                                            KontingentVerfuegbarkeitListe
                                                                KontingentVerfuegbarkeitListe_Temp =
                                                                    List_Verfuegbarkeiten.FirstOrDefault(
                                                                        o =>
                                                                        o.Id ==
                                                                        List_Kontingente[iKontingent].Id &&
                                                                        o.iMonat ==
                                                                        DateTime_Schleife.Month);
                                                            if (KontingentVerfuegbarkeitListe_Temp != null)
                                                            {
                                                                if (KontingentVerfuegbarkeitListe_Temp.L_K !=
                                                                    null)
                                                                {
                                                                    IxneDex.BusinessLayer.Admin.
                                                                        Zusatzoptionen.Kontingent.
                                                                        Kategorie Kategorie_Temp =
                                                                        KontingentVerfuegbarkeitListe_Temp.
                                                                            L_K.FirstOrDefault(
                                                                                o =>
                                                                                o.KId ==
                                                                                List_Kategorie[
                                                                                    iKategorie].Id);
                                                                    if (Kategorie_Temp != null)
                                                                    {
                                                                        if (Kategorie_Temp.L_V != null)
                                                                        {
                                                                            IxneDex.BusinessLayer.Admin.
                                                                                Zusatzoptionen.Kontingent.
                                                                                Verfuegbarkeit Verfuegbarkeit_Kontingent
                                                                                    =
                                                                                    Kategorie_Temp.L_V.
                                                                                        FirstOrDefault(
                                                                                            o =>
                                                                                            o.Datum.Date ==
                                                                                            DateTime_Schleife.
                                                                                                Date);
                                                                            if (
                                                                                Verfuegbarkeit_Kontingent !=
                                                                                null)
                                                                            {
                                                                                // Every matching Kontingent is subtracted in turn,
                                                                                // so the result can fall below zero. Example: 8 with
                                                                                // Kontingente of 3 and 2 on that day gives 3; with 6
                                                                                // and 4 it gives -2, which the clamp below turns
                                                                                // into 0.
                                                                                iVerfuegbarkeitPreise -=
                                                                                    Verfuegbarkeit_Kontingent
                                                                                        .iAnz;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Zulassen
                                                    if (Zulassen_Temp != null)
                                                    {
                                                        if (Zulassen_Temp.L_A != null)
                                                        {
                                                            // An Aktiv entry for the day with bAktiv true sets
                                                            // the value to zero regardless of prices and
                                                            // Kontingente; an entry with bAktiv false, or no
                                                            // entry, leaves the value as computed.
                                                            Aktiv Aktiv_Temp =
                                                                Zulassen_Temp.L_A.FirstOrDefault(
                                                                    x => x.Datum.Date == DateTime_Schleife.Date);
                                                            if (Aktiv_Temp != null)
                                                            {
                                                                if (Aktiv_Temp.bAktiv)
                                                                {
                                                                    iVerfuegbarkeitPreise = 0;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Negative values, caused by Kontingente or the
                                                    // stored configuration value exceeding iAnz, are
                                                    // sent as 0.
                                                    if (iVerfuegbarkeitPreise < 0)
                                                    {
                                                        iVerfuegbarkeitPreise = 0;
                                                    }

                                                    // On the loop's start day the open range simply
                                                    // takes that day's value, so no range is closed
                                                    // there. When the start day has no L_V entry this
                                                    // never runs, iVerfDifferenz stays 0, and the first
                                                    // range, beginning on the start day, carries 0 until
                                                    // a day with a different value closes it.
                                                    if (DateTime_Schleife.Date == DateTime_Temp.Date)
                                                    {
                                                        iVerfDifferenz = iVerfuegbarkeitPreise;
                                                    }

                                                    // A change of value closes the open range, which
                                                    // runs from DateTime_Datum_Vorherig to the day
                                                    // before the current one with the old value; a new
                                                    // range then opens on the current day with the new
                                                    // value. Example: values 5, 5, 3 on 1 to 3 January
                                                    // send 1 to 2 January with Count 5 and open a range
                                                    // on 3 January with 3.
                                                    if (iVerfDifferenz != iVerfuegbarkeitPreise)
                                                    {
                                                        RQ_Temp.Inventories.Inventory.Add(
                                                            new OTA_HotelInvCountNotifRQ.Inventory
                                                                {
                                                                    StatusApplicationControl =
                                                                        new OTA_HotelInvCountNotifRQ.
                                                                            StatusApplicationControl
                                                                            {
                                                                                Start =
                                                                                    DateTime_Datum_Vorherig
                                                                                    .Date.ToString(
                                                                                        "yyyy-MM-dd"),
                                                                                End =
                                                                                    DateTime_Schleife.
                                                                                      Subtract(
                                                                                          new TimeSpan(1, 0,
                                                                                                       0,
                                                                                                       0)).
                                                                                      Date.ToString(
                                                                                          "yyyy-MM-dd"),
                                                                                InvTypeCode =
                                                                                    List_Kategorie[
                                                                                        iKategorie].Id.
                                                                                        ToString()
                                                                            },
                                                                    InvCounts =
                                                                        new List
                                                                        <OTA_HotelInvCountNotifRQ.InvCount>
                                                                            {
                                                                                new OTA_HotelInvCountNotifRQ
                                                                                    .InvCount
                                                                                    {
                                                                                        // Count is the value of the range being closed, not
                                                                                        // of the current day; the current day's value
                                                                                        // becomes the open range's value just after this
                                                                                        // Add.
                                                                                        Count =
                                                                                            iVerfDifferenz.
                                                                                            ToString(),
                                                                                        CountType = "2"
                                                                                    }
                                                                            }
                                                                });
                                                        DateTime_Datum_Vorherig = DateTime_Schleife;
                                                        iVerfDifferenz = iVerfuegbarkeitPreise;
                                                    }
                                                    // 31 December always closes the open range, even
                                                    // when nothing changed, so the year's last range is
                                                    // sent up to and including that day. If the value
                                                    // changed on 31 December, the branch above already
                                                    // closed the previous range through 30 December, and
                                                    // this adds a one-day range for 31 December with its
                                                    // new value. If 31 December has no L_V entry, this
                                                    // block is not reached and the open range is not
                                                    // added.
                                                    if (DateTime_Schleife.Date ==
                                                        new DateTime(j, 12, 31).Date)
                                                    {
                                                        RQ_Temp.Inventories.Inventory.Add(
                                                            new OTA_HotelInvCountNotifRQ.Inventory
                                                                {
                                                                    StatusApplicationControl =
                                                                        new OTA_HotelInvCountNotifRQ.
                                                                            StatusApplicationControl
                                                                            {
                                                                                Start =
                                                                                    DateTime_Datum_Vorherig
                                                                                    .Date.ToString(
                                                                                        "yyyy-MM-dd"),
                                                                                End =
                                                                                    DateTime_Schleife.Date.
                                                                                      ToString(
                                                                                          "yyyy-MM-dd"),
                                                                                InvTypeCode =
                                                                                    List_Kategorie[
                                                                                        iKategorie].Id.
                                                                                        ToString()
                                                                            },
                                                                    InvCounts =
                                                                        new List
                                                                        <OTA_HotelInvCountNotifRQ.InvCount>
                                                                            {
                                                                                new OTA_HotelInvCountNotifRQ
                                                                                    .InvCount
                                                                                    {
                                                                                        // At this point iVerfDifferenz always equals the
                                                                                        // current day's value, because it either matched
                                                                                        // already or the change branch above has just
                                                                                        // assigned it.
                                                                                        Count =
                                                                                            iVerfDifferenz.
                                                                                            ToString(),
                                                                                        CountType = "2"
                                                                                    }
                                                                            }
                                                                });
                                                        DateTime_Datum_Vorherig = DateTime_Schleife;
                                                        iVerfDifferenz = iVerfuegbarkeitPreise;
                                                    }
                                                }
                                            }
                                        }
                                    }                                    

                                    // XML schreiben
                                    if (RQ_Temp.Inventories.Inventory.Count > 0)
                                    {
                                        // One request per Kategorie and year holding all its
                                        // ranges, sent only when at least one range was added.
                                        // Example: three years and four Kategorien send at most
                                        // twelve requests.
                                        string sXml = Functions_Temp.Get_ResponseXml(new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten)), RQ_Temp, null, "UTF-8");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "OTA_HotelInvCountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif Request", sHotelId, "Google");
                                        string sResponse =
                                            Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif", sXml);
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif Response", sHotelId, "Google");
                                        // Same reply handling as in Delete_AlleVerfuegbarkeiten:
                                        // no retry and no status kept; the loops continue with the
                                        // next Kategorie and year whatever the reply says.
                                        if (!sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR")) 
                                        {
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, sResponse, "Google");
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
                // An exception stops all remaining years and Kategorien; requests already sent
                // stay sent and are not undone.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        // ==================================================
        /// <summary>
        /// Senden Verfügbarkeitsänderungen an Google
        /// </summary>
        /// <param name="DataTable_Temp">Tabelle mit Änderungen der Verfügbarkeiten</param>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Sends single-day values from a table of pending changes as one batched request, then
            // hands the table to Update_AenderungenSchnittstelle unless that request failed. Each
            // row must provide GOOGLEHOTELS, KATEGORIE_ID, JAHR, TAG and WERT_NEU; rows whose
            // GOOGLEHOTELS is true are ignored. Functions_Temp sits outside the try so the catch
            // can use it.
            Functions Functions_Temp = new Functions();

            try
            {
                // Set only when a request was sent and its reply lacked SUCCESS; it stays false
                // when nothing was sent, so the table is still passed on in that case.
                bool bError = false;

                Par.GoogleFunctions Google_Functions = new Par.GoogleFunctions();
                KategorieFunctions Kategorie_Functions = new KategorieFunctions();
                KontingentDatenFunctions KontingentDaten_Functions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeit_Functions = new KontingentVerfuegbarkeitFunctions();
                ArrangementZulassenFunctions ArrangementZulassen_Functions = new ArrangementZulassenFunctions();

                // Kategorien, configuration, Kontingente and the ArrangementZulassenListe are
                // loaded once for the whole table, not per row.
                List<Kategorie> List_Kategorie = Kategorie_Functions.Get_Kategorieliste(sHotelId, false, "");   
                Par.Google Google_Temp = Google_Functions.Get_Google(sHotelId, "Connect");
                List<KontingentDaten> List_Kontingente = KontingentDaten_Functions.Get_KontingentListe(sHotelId); 
                ArrangementZulassenListe ArrangementZulassenListe_Temp = ArrangementZulassen_Functions.Get_ArrangementZulassenListe(sHotelId, "Connect");

                // Same in-place filter as in Send_DatenKomplett: inactive Kontingente and those
                // expired before today are removed, with i-- compensating for RemoveAt.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(i);
                        i--;
                    }
                }

                // A single request is built up front and collects one Inventory per usable row, so
                // every change of the table travels in one HTTP call.
                var RQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten
                                  {
                                      EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                                      TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                                      Version = "3.0",
                                      Pos = new OTA_HotelInvCountNotifRQ.Pos
                                                {
                                                    Source = new OTA_HotelInvCountNotifRQ.Source
                                                                 {
                                                                     RequestorID =
                                                                         new OTA_HotelInvCountNotifRQ.RequestorID
                                                                             {
                                                                                 ID = Common.sSystemNameGoogle
                                                                             }
                                                                 }
                                                },
                                      Inventories = new OTA_HotelInvCountNotifRQ.Inventories
                                                        {
                                                            HotelCode = sHotelId
                                                        }
                                  };

                // Rows are processed only when the hotel id passes Check_HotelId and the
                // configuration is active; otherwise nothing is sent, bError stays false and the
                // table is still handed to Update_AenderungenSchnittstelle at the end.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    if (Google_Temp.bAktiv)
                    {
                        if (Google_Temp.Id.ToString() != "")
                        {                        
                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                // Rows whose GOOGLEHOTELS column converts to true are skipped.
                                // Convert.ToBoolean throws on DBNull, which ends the whole method
                                // in the catch.
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["GOOGLEHOTELS"]))
                                {
                                    // KATEGORIE_ID passes through Check_NullValues with GUID and
                                    // is cast to Guid; a row whose Kategorie is not in the hotel's
                                    // list adds nothing.
                                    Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                    if (Kategorie_Temp != null)
                                    {
                                        // Rebuilt for each row, so the month lists loaded below
                                        // belong to this row's year and month only.
                                        List<KontingentVerfuegbarkeitListe> List_Verfuegbarkeiten = new List<KontingentVerfuegbarkeitListe>();

                                        int iVerfuegbarkeit_Bestehend = 0;
                                        // The configuration's stored value for this Kategorie is
                                        // looked up per row; without a list or a match nothing is
                                        // subtracted.
                                        if (Google_Temp.List_Verfuegbarkeiten != null)
                                        {
                                            Verfuegbarkeit Verfuegbarkeit_Temp = Google_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                iVerfuegbarkeit_Bestehend = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                            }
                                        }      

                                        int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                        // The row holds the day as its position in the year: 1
                                        // January of JAHR is advanced by TAG minus one days, so
                                        // TAG 1 is 1 January and TAG 32 is 1 February.
                                        DateTime DateTime_Datum = (new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1)).AddDays(iTag - 1);
                                        // WERT_NEU is read as a string and turned into an integer
                                        // by Get_Integer; it is the new total before any
                                        // subtraction.
                                        int iVerfuegbarkeit = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());                                

                                        // Subtracting the stored configuration value first gives
                                        // the same formula as Send_DatenKomplett. Example:
                                        // WERT_NEU 10, stored value 2, Kontingente of 3 and 2 on
                                        // that day give 3.
                                        iVerfuegbarkeit -= iVerfuegbarkeit_Bestehend;
                                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                        {
                                            // The month list is loaded for every remaining
                                            // Kontingent, but only Kontingente whose
                                            // sVerfallsdatum is on or after the row's date reduce
                                            // the value.
                                            List_Verfuegbarkeiten.Add(KontingentVerfuegbarkeit_Functions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));
                              
                                            if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                            {
                                                // Looks up this Kontingent's list for the row's
                                                // month, then the Kategorie by KId, then the day's
                                                // entry; a missing level at any step leaves the
                                                // value unchanged.
                                                KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_Verfuegbarkeiten.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                                if (KontingentVerfuegbarkeitListe_Temp != null)
                                                {
                                                    if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                    {
                                                        IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Verfuegbarkeit_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                        if (Kategorie_Verfuegbarkeit_Temp != null)
                                                        {
                                                            if (Kategorie_Verfuegbarkeit_Temp.L_V != null)
                                                            {
                                                                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Kontingent = Kategorie_Verfuegbarkeit_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                if (Verfuegbarkeit_Kontingent != null)
                                                                {
                                                                    iVerfuegbarkeit -= Verfuegbarkeit_Kontingent.iAnz;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Zulassen
                                        if (ArrangementZulassenListe_Temp != null)
                                        {
                                            if (ArrangementZulassenListe_Temp.L_Z != null)
                                            {
                                                // The row's year selects the Zulassen entry; an
                                                // Aktiv entry for the date with bAktiv true forces
                                                // the value to zero, as in Send_DatenKomplett.
                                                Zulassen Zulassen_Temp = ArrangementZulassenListe_Temp.L_Z.FirstOrDefault(x => x.iJahr == DateTime_Datum.Year);
                                                if (Zulassen_Temp != null)
                                                {
                                                    if (Zulassen_Temp.L_A != null)
                                                    {
                                                        Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Datum.Date);
                                                        if (Aktiv_Temp != null)
                                                        {
                                                            if (Aktiv_Temp.bAktiv)
                                                            {
                                                                iVerfuegbarkeit = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Negative Verfügbarkeiten auf 0 setzen
                                        if (iVerfuegbarkeit < 0)
                                        {
                                            // Values pushed below zero by Kontingente or the
                                            // stored configuration value are sent as 0.
                                            iVerfuegbarkeit = 0;
                                        }

                                        // XML generieren
                                        if (!(DateTime_Datum.Date < DateTime.Now.Date))
                                        {
                                            // Rows dated before today add nothing but remain in
                                            // the table that is passed on at the end. Each other
                                            // row becomes its own Inventory with Start equal to
                                            // End, so two rows for the same Kategorie and day both
                                            // appear in the request, in table order.
                                            RQ_Temp.Inventories.Inventory.Add(
                                                new OTA_HotelInvCountNotifRQ.Inventory
                                                    {
                                                        StatusApplicationControl = 
                                                            new OTA_HotelInvCountNotifRQ.StatusApplicationControl
                                                                    {
                                                                        Start = DateTime_Datum.Date.ToString("yyyy-MM-dd"), 
                                                                        End = DateTime_Datum.Date.ToString("yyyy-MM-dd"), 
                                                                        InvTypeCode = Kategorie_Temp.Id.ToString()
                                                                    },
                                                        InvCounts = new List
                                                                    <OTA_HotelInvCountNotifRQ.InvCount>
                                                                        {
                                                                            new OTA_HotelInvCountNotifRQ
                                                                                .InvCount
                                                                                {
                                                                                    // Count is this row's computed value; CountType
                                                                                    // matches the other requests of the class.
                                                                                    Count = iVerfuegbarkeit.ToString(),
                                                                                    CountType = "2"
                                                                                }
                                                                        }
                                                });
                                        }
                                    }
                                }
                            }

                            // Nothing is sent when no row produced an Inventory, which leaves
                            // bError false.
                            if (RQ_Temp.Inventories.Inventory.Count > 0)
                            {
                                // Serialization, protocol entries before and after the call, and
                                // sending follow the same pattern as in the other two methods.
                                string sXml = Functions_Temp.Get_ResponseXml(new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten)), RQ_Temp, null, "UTF-8");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "OTA_HotelInvCountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif Request", sHotelId, "Google");
                                string sResponse =
                                    Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif", sXml);
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_inv_count_notif Response", sHotelId, "Google");
                                // Here a reply without SUCCESS marks the run as failed even when
                                // it reports the internal message processing error; that text only
                                // suppresses the support email.
                                if (!sResponse.ToUpper().Contains("SUCCESS"))
                                {
                                    bError = true;
                                    if (!sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                                    {
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, sResponse, "Google");
                                    }
                                }
                            }                                
                        }
                    }                    
                }

                if (!bError)
                {
                    // Called with the whole table, the GOOGLEHOTELS key and 0 only when bError is
                    // false; an exception also skips it, because control jumps to the catch.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception ex)
            {
                // Logged and mailed as in the other methods; the table is not handed to
                // Update_AenderungenSchnittstelle on this path.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
