/*
 * Pushes room availability for a hotel to the Seekda channel manager as OTA_HotelAvailNotifRQ XML,
 * posted to a fixed ChannelConnect endpoint. The public full-sync method walks the hotel's Seekda
 * settings entries, the current year and the next two, and every category. For each, the private
 * overload turns per-day price-list counts, minus a held-back count and current contingent
 * allocations, into date ranges that share one value. The change-driven method instead turns rows
 * of a change table into one-day messages and sends them in batches of up to 1000. Afterwards it
 * passes the processed row numbers to Update_AenderungenSchnittstelle, except those whose batch
 * reply contained ERROR. Both methods hand exceptions to Write_ProtokollFehler and
 * Write_EmailFehler instead of rethrowing.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using SeekdaEinstellungen = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Seekda;
using KonfigurationKategorie = IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
using KontingentKategorie = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie;
using KontingentVerfuegbarkeit = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit;
using PreiseVerfuegbarkeit = IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Seekda
{
    /// <summary>
    /// Holds no fields. Each method creates its own Functions and data-access helpers, so calls
    /// share no state and may be made in any order.
    /// </summary>
    public class OTA_HotelAvailNotifRQFunctions
    {
        /// <summary>
        /// Verfügbarkeiten senden, die sich sowohl durch das Belegen als auch durch das Anlegen des Kontingents ändern
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Full sync: for each active Seekda settings entry with availability sending switched
            // on, one request is sent per year and category, covering today through the end of the
            // year after next. Functions is created before the try so the catch block can use it.
            Functions functions = new Functions();

            try
            {
                SeekdaFunctions seekdaFunctions = new SeekdaFunctions();
                KategorieFunctions kategorieFunctions = new KategorieFunctions();
                PreiseFunctions preiseFunctions = new PreiseFunctions();
                KontingentDatenFunctions kontingentFunctions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions kontingentVerfuegbarkeitFunctions = new KontingentVerfuegbarkeitFunctions();

                // Only the Seekda hotel ids from this list are used. Each entry is reloaded below
                // through Get_Seekda before its flags and credentials are read.
                List<SeekdaEinstellungen> List_Verfuegbarkeiten = seekdaFunctions.Get_SeekdaListe(sHotelId);

                List<KontingentDaten> List_Kontingente = kontingentFunctions.Get_KontingentListe(sHotelId);

                // Drops inactive contingents and those whose expiry date lies before today, so
                // later subtraction only sees current ones. After RemoveAt the index steps back so
                // the element that moved into that slot is checked too. Example: with three
                // entries and the first inactive, index 0 is removed and the counter goes to -1,
                // then back to 0, now the former second entry. An unparsable sVerfallsdatum makes
                // Convert.ToDateTime throw, which ends the whole method in the catch block.
                for(int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    if(List_Kontingente[iKontingent].bAktiv == true)
                    {
                        if(Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }

                // Nothing is sent unless Check_HotelId accepts the hotel id. The contingent
                // filtering above still runs either way.
                if (functions.Check_HotelId(sHotelId) == true)
                {
                    for (int itp = 0; itp < List_Verfuegbarkeiten.Count; itp++)
                    {
                        // The entry is reloaded by its Seekda hotel id under the "Connect" key. A
                        // null result, an inactive entry or a disabled availability flag skips the
                        // entry without any request.
                        SeekdaEinstellungen Seekda_Temp = seekdaFunctions.Get_Seekda(sHotelId, "Connect", List_Verfuegbarkeiten[itp].sHotelIdSeekda);

                        if (Seekda_Temp != null && Seekda_Temp.bAktiv == true && Seekda_Temp.bVerfuegbarkeiten == true)
                        {
                            // first the running year and the current date
                            for(int iJahr =  DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                            {
                                // In the current year the range starts now, including the time of
                                // day, so past days are never sent. Later years start on 1
                                // January. The loop covers the current year and the next two,
                                // three years in all.
                                DateTime DateTime_Start = DateTime.Now;

                                if(iJahr != DateTime.Now.Year)
                                {
                                    DateTime_Start = new DateTime(iJahr, 1, 1);
                                }

                                // Category and price lists are loaded anew for every year. Only
                                // the price-list call takes the year.
                                List<KonfigurationKategorie> List_Kategorie = kategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                                Preisliste Preisliste_Temp = preiseFunctions.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                // Collects twelve monthly lists for every remaining contingent of
                                // this year; the private overload later picks one by contingent id
                                // and month. With 2 contingents this means 24 calls and 24 lists.
                                List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                {
                                    for (int iMonat = 1; iMonat <= 12; iMonat++)
                                    {
                                        List_KontingentVerfuegbarkeit.Add(kontingentVerfuegbarkeitFunctions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                    }
                                }

                                // Each category gets its own request object, echo token and
                                // requestor id. A full sync therefore sends up to one request per
                                // settings entry, year and category.
                                for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                {
                                    OTA_HotelAvailNotifRQ.Verfuegbarkeiten OTA_HotelAvailNotifRQ_Temp = new OTA_HotelAvailNotifRQ.Verfuegbarkeiten();

                                    OTA_HotelAvailNotifRQ_Temp.sEchoToken = Guid.NewGuid().ToString();
                                    OTA_HotelAvailNotifRQ_Temp.sVersion = "1.001";
                                    OTA_HotelAvailNotifRQ_Temp.POS = new OTA_HotelAvailNotifRQ.POS();
                                    // Credentials come from the reloaded settings entry: the user
                                    // name goes into sURL and the password into sMessagePassword.
                                    // The echo token and requestor id are fresh GUIDs; the other
                                    // values are fixed literals.
                                    OTA_HotelAvailNotifRQ_Temp.POS.Source = new OTA_HotelAvailNotifRQ.Source()
                                    {
                                        sTerminalID = "203.0.113.74",
                                        RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                                        {
                                            sURL = Seekda_Temp.sBenutzername,
                                            sMessagePassword = Seekda_Temp.sPasswort,
                                            sID = Guid.NewGuid().ToString(),
                                            sType = "10"
                                        },
                                        BookingChannel = new OTA_HotelAvailNotifRQ.BookingChannel()
                                        {
                                            sType = "7",
                                            CompanyName = new OTA_HotelAvailNotifRQ.CompanyName()
                                            {
                                                sCode = "Integration"
                                            }
                                        }
                                    };

                                    // The entry's Seekda hotel id becomes the hotel code. Only the
                                    // private overload adds messages to this request.
                                    OTA_HotelAvailNotifRQ_Temp.AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                                    {
                                        sHotelCode = Seekda_Temp.sHotelIdSeekda
                                    };

                                    // Passed by ref. The overload does nothing unless it is true
                                    // on entry. It sets it to false after the first day that has a
                                    // price-list record, and that state enables its year-end
                                    // message for a 31 December without data.
                                    bool bVerfuegbarkeiten = true;

                                    // Held-back rooms for the category come from the entry's
                                    // List_Verfuegbarkeiten, matched on KId. Without a match 0 is
                                    // held back, so the full price-list count is offered.
                                    int iZurueckgehalteneVerfuegbarkeit = 0;

                                    if (Seekda_Temp.List_Verfuegbarkeiten != null)
                                    {
                                        Verfuegbarkeit Verfuegbarkeit_Temp = Seekda_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                        if (Verfuegbarkeit_Temp != null)
                                        {
                                            iZurueckgehalteneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                        }
                                    }

                                    // Get_MappingSystem receives the category's own sMapping. When
                                    // it returns that same value, the category counts as unmapped
                                    // for this Seekda entry and is skipped, so the message list
                                    // stays empty and no request is sent.
                                    string sMappingKategorie = functions.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "SEEKDA", "KATEGORIE_ID", Seekda_Temp.Id.ToString());

                                    if (sMappingKategorie != List_Kategorie[iKategorie].sMapping)
                                    {
                                        // Fills the request with availability ranges for this
                                        // category, from DateTime_Start to 31 December of iJahr.
                                        Send_DatenKomplett(ref OTA_HotelAvailNotifRQ_Temp, ref bVerfuegbarkeiten, Seekda_Temp, List_Kategorie[iKategorie], List_Kontingente, sMappingKategorie, iZurueckgehalteneVerfuegbarkeit, Preisliste_Temp, List_KontingentVerfuegbarkeit, DateTime_Start, iJahr, sHotelId);
                                    }

                                    // Only requests with at least one message are serialized and
                                    // posted. Categories without price data or mapping cause no
                                    // traffic.
                                    if (OTA_HotelAvailNotifRQ_Temp.AvailStatusMessages.List_AvailStatusMessage.Count > 0)
                                    {
                                        #region daten senden und speichern
                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Verfuegbarkeiten));

                                        XmlSerializerNamespaces XmlSerializerNamespaces = new XmlSerializerNamespaces();
                                        // The OTA 2003/05 namespace is bound to the prefix "ota",
                                        // and Get_ResponseXml produces the text with UTF-8
                                        // encoding.
                                        XmlSerializerNamespaces.Add("ota", "http://www.opentravel.org/OTA/2003/05");

                                        string sSend = functions.Get_ResponseXml(XmlSerializer_Temp, OTA_HotelAvailNotifRQ_Temp, XmlSerializerNamespaces, "UTF-8");

                                        // The request and the reply are each passed to
                                        // Write_ProtokollWebservice, tagged with the endpoint plus
                                        // "Request" or "Response", around the POST made by
                                        // Send_Request.
                                        functions.Write_ProtokollWebservice("Connect", sSend, "OTA_HotelAvailNotifRQ", "https://switch.seekda.com/switch/1.009/ChannelConnect Request", sHotelId, "Seekda", null, null);

                                        string strBody = functions.Send_Request("https://switch.seekda.com/switch/1.009/ChannelConnect", sSend, "", "", "text/xml", false, null, "POST", "", null, false, "");

                                        functions.Write_ProtokollWebservice("Connect", strBody, "OTA_HotelAvailNotifRQ", "https://switch.seekda.com/switch/1.009/ChannelConnect Response", sHotelId, "Seekda", null, null);

                                        // An empty or whitespace reply is not checked further. Any
                                        // other reply is judged by an upper-cased text search. A
                                        // reply without SUCCESS, or with ERROR anywhere (for
                                        // example SUCCESS plus an ERROR text), is passed with the
                                        // request to Write_EmailFehlerConnectFuerSupport. There is
                                        // no retry; the loop goes on with the next category.
                                        if (String.IsNullOrWhiteSpace(strBody) == false)
                                        {
                                            if (strBody.ToUpper().Contains("SUCCESS") == false || strBody.ToUpper().Contains("ERROR") == true)
                                            {
                                                functions.Write_EmailFehlerConnectFuerSupport(sHotelId + " - " + Seekda_Temp.sHotelIdSeekda, sSend, strBody, "Seekda", "");
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, even one raised for a single year or category, ends the whole
                // full sync for this hotel. Remaining entries, years and categories are not sent.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Verfügbarkeiten senden, die sich sowohl durch das Belegen als auch durch das Anlegen des Kontingents ändern
        /// </summary>
        /// <param name="Verfuegbarkeiten_Temp">OTA_HotelAvailNotifRQ/Verfügbarkeiten?</param>
        /// <param name="bVerfuegbarkeiten">Verfügbarkeiten an Connect senden?</param>
        /// <param name="Seekda_Temp">Connect Settings</param>
        /// <param name="Kategorie_Temp">Kategorie</param>
        /// <param name="List_Kontingente">Kontingents - Kontingente</param>
        /// <param name="sMappingKategorie">Mapping-Kategorie</param>
        /// <param name="iZurueckgehalteneVerfuegbarkeit">Zurückgehaltene Verfügbarkeit</param>
        /// <param name="Preisliste_Temp">Jahr-Preisliste</param>
        /// <param name="List_KontingentVerfuegbarkeit">Kontingents - Verfügbarkeiten</param>
        /// <param name="DateTime_Start">Jahr-Start</param>
        /// <param name="iJahr">Jahr</param>
        /// <param name="sHotelId">HotelId</param>
        private void Send_DatenKomplett(ref OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp, ref bool bVerfuegbarkeiten, SeekdaEinstellungen Seekda_Temp, KonfigurationKategorie Kategorie_Temp, List<KontingentDaten> List_Kontingente, string sMappingKategorie, int iZurueckgehalteneVerfuegbarkeit, Preisliste Preisliste_Temp, List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit, DateTime DateTime_Start, int iJahr, string sHotelId)
        {
            // Appends AvailStatusMessage ranges for one category and year to the caller's request.
            // It walks each day from DateTime_Start to 31 December, computes the sellable count,
            // and emits a range whenever the count changes, plus a closing range at year end.
            // Nothing is added when the category has no price entry, L_V is null, availability
            // sending is off, or bVerfuegbarkeiten is false on entry.
            Functions functions = new Functions();

            try
            {
                #region Verfügbarkeiten speichern
                // The price entry for the category is looked up in the year price list. The
                // following check joins its parts with the non-short-circuit &, which only means
                // both sides are evaluated; the result is the same as with &&.
                Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                // Preisliste
                if ((Preise_Temp != null && Seekda_Temp.bVerfuegbarkeiten == true) & bVerfuegbarkeiten == true)
                {
                    // Verfügbarkeiten
                    if (Preise_Temp.L_V != null)
                    {
                        // Datum Anfang
                        DateTime DateTime_Date = DateTime_Start;

                        // Running value of the open range, whose start is held in DateTime_Date.
                        // It is first set on the day equal to DateTime_Start. If that day has no
                        // price-list record, it stays 0, so the first range reports 0 from
                        // DateTime_Start up to the first day with a different count.
                        int iVerfuegbarkeitTemp = 0;

                        // Visits every day from the start date to year end. The per-day lookups
                        // are linear searches, so each day scans L_V and, for each contingent, its
                        // monthly lists.
                        for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            // Tagesbelegung suchen
                            PreiseVerfuegbarkeit PreiseVerfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                            // Days without a price-list record are skipped, except 31 December.
                            // They fall into the range of the value before them.
                            if (PreiseVerfuegbarkeit_Temp != null)
                            {
                                // Sellable count = price-list count minus held-back rooms minus
                                // each contingent's allocation for this day. Example: 10 in the
                                // price list, 2 held back and contingents holding 3 and 4 leave 1.
                                // A contingent holding 9 would give -4, which is clamped to 0
                                // below.
                                int iVerfuegbarkeit = PreiseVerfuegbarkeit_Temp.iAnz - iZurueckgehalteneVerfuegbarkeit;

                                #region Kontingente
                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                {
                                    // A contingent reduces the count only up to and including its
                                    // expiry date. The list already holds only active contingents
                                    // not expired before today.
                                    if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                    {
                                        // Finds the caller's monthly list for this contingent and
                                        // the day's month. No year is compared, because the caller
                                        // loaded only the months of iJahr.
                                        KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);

                                        // A missing monthly list, category entry or day entry
                                        // subtracts nothing for that contingent.
                                        if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                        {
                                            KontingentKategorie Kategorie_Temp_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                            if (Kategorie_Temp_Temp != null && Kategorie_Temp_Temp.L_V != null)
                                            {
                                                KontingentVerfuegbarkeit Verfuegbarkeit_Temp = Kategorie_Temp_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                if (Verfuegbarkeit_Temp != null)
                                                {
                                                    iVerfuegbarkeit = iVerfuegbarkeit - Verfuegbarkeit_Temp.iAnz;
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion

                                if (iVerfuegbarkeit < 0)
                                {
                                    iVerfuegbarkeit = 0;
                                }


                                // On the start day the running value is seeded, so no change is
                                // detected there.
                                if (DateTime_Temp.Date == DateTime_Start.Date)
                                {
                                    iVerfuegbarkeitTemp = iVerfuegbarkeit;
                                }

                                // Verfügbarkeit hat sich geändert
                                if (iVerfuegbarkeitTemp != iVerfuegbarkeit)
                                {
                                    // The count changed: the open range is closed with the old
                                    // value, from DateTime_Date to the day before this record, and
                                    // a new range starts on this day. Example: counts 5, 5, 5 on
                                    // the first three days and 3 from the fourth give a message of
                                    // 5 for days one to three, then a range of 3 opening on day
                                    // four.
                                    OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                    {
                                        sVerfuegbarkeit = iVerfuegbarkeitTemp.ToString(),
                                        StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                        {
                                            sStart = functions.Get_XmlDatum(DateTime_Date),
                                            sKategorieMapping = sMappingKategorie,
                                            sEnde = functions.Get_XmlDatum(PreiseVerfuegbarkeit_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0)))
                                        }
                                    };

                                    Verfuegbarkeiten_Temp.AvailStatusMessages.List_AvailStatusMessage.Add(AvailStatusMessage_Temp);

                                    DateTime_Date = DateTime_Temp;
                                    iVerfuegbarkeitTemp = iVerfuegbarkeit;
                                }

                                // letzt
                                if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                {
                                    // On 31 December the open range is closed with its value
                                    // through that day. If the count also changed on that day, the
                                    // block above has already closed the previous range, so this
                                    // adds a one-day range for 31 December with the new value.
                                    OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                    {
                                        sVerfuegbarkeit = iVerfuegbarkeitTemp.ToString(),
                                        StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                        {
                                            sStart = functions.Get_XmlDatum(DateTime_Date),
                                            sKategorieMapping = sMappingKategorie,
                                            sEnde = functions.Get_XmlDatum(PreiseVerfuegbarkeit_Temp.Datum.Date)
                                        }
                                    };

                                    Verfuegbarkeiten_Temp.AvailStatusMessages.List_AvailStatusMessage.Add(AvailStatusMessage_Temp);

                                    DateTime_Date = DateTime_Temp;
                                    // After this, bVerfuegbarkeiten is set to false, which the
                                    // caller sees through ref. That does not stop this loop,
                                    // because it was checked only once, before the loop.
                                    iVerfuegbarkeitTemp = iVerfuegbarkeit;
                                }

                                // verfügbarkeiten
                                bVerfuegbarkeiten = false;
                            }
                            else if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date && bVerfuegbarkeiten == false)
                            {
                                // Reached on 31 December without a price-list record, after at
                                // least one day was processed. The open range is closed through 31
                                // December with its last value, as if the missing days kept it. If
                                // no day had a record, nothing at all is added.
                                OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                {
                                    sVerfuegbarkeit = iVerfuegbarkeitTemp.ToString(),
                                    StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                    {
                                        sStart = functions.Get_XmlDatum(DateTime_Date),
                                        sKategorieMapping = sMappingKategorie,
                                        sEnde = functions.Get_XmlDatum(DateTime_Temp.Date)
                                    }
                                };

                                Verfuegbarkeiten_Temp.AvailStatusMessages.List_AvailStatusMessage.Add(AvailStatusMessage_Temp);
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception stops the day walk. Messages already appended stay in the caller's
                // request, and the caller still sends them if there is at least one.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Verfügbarkeiten senden, die sich durch das Anlegen des Kontingents ändern
        /// </summary>
        /// <param name="DataTable_Temp">Datatable Buchungsbestand</param>
        /// <param name="sHotelId">HotelId</param>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Change-driven push. The code reads NUMMER, SEEKDA, KATEGORIE_ID, JAHR, TAG and
            // WERT_NEU from each row of DataTable_Temp. For every active Seekda entry, the rows
            // become one-day messages sent in batches. The collected row numbers are then passed
            // to Update_AenderungenSchnittstelle.
            Functions functions = new Functions();

            try
            {
                // Numbers of every row seen, added once per row for each active settings entry.
                // With two active entries, each number appears twice.
                List<int> List_LoeschdatumDateien = new List<int>();
                // Numbers of rows whose batch reply contained ERROR. They are removed from the
                // list above before marking.
                List<int> List_LoeschdatumDateienFehler = new List<int>();

                SeekdaFunctions SeekdaFunctions_Temp = new SeekdaFunctions();
                KategorieFunctions kategorieFunctions = new KategorieFunctions();

                KontingentDatenFunctions kontingentFunctions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions kontingentVerfuegbarkeitFunctions = new KontingentVerfuegbarkeitFunctions();

                // The category list is loaded once and shared by all rows and settings entries.
                List<KonfigurationKategorie> List_Kategorie = kategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                List<SeekdaEinstellungen> List_Verfuegbarkeiten = SeekdaFunctions_Temp.Get_SeekdaListe(sHotelId);

                List<KontingentDaten> List_Kontingente = kontingentFunctions.Get_KontingentListe(sHotelId);

                // Same filtering as in the full sync: inactive contingents and those expired
                // before today are removed, and the index steps back after each removal.
                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    if (List_Kontingente[iKontingent].bAktiv == true)
                    {
                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }

                // Rows are read and sent only when Check_HotelId accepts the id, but the marking
                // step at the end runs anyway. With a rejected id, or with no active entry, no
                // numbers are collected, so the update is called once with 0.
                if (functions.Check_HotelId(sHotelId) == true)
                {
                    for (int itp = 0; itp < List_Verfuegbarkeiten.Count; itp++)
                    {
                        // Same reload and activity checks as in the full sync. A skipped entry
                        // contributes no row numbers.
                        SeekdaEinstellungen Seekda_Temp = SeekdaFunctions_Temp.Get_Seekda(sHotelId, "Connect", List_Verfuegbarkeiten[itp].sHotelIdSeekda);

                        if (Seekda_Temp != null && Seekda_Temp.bAktiv == true && Seekda_Temp.bVerfuegbarkeiten == true)
                        {
                            // Row numbers of the batch being built for this entry. They move to
                            // the error list if that batch's reply contains ERROR.
                            List<int> List_LoeschdatumDateiTemp = new List<int>();

                            #region daten erstellen
                            // One request object per settings entry, reused for all its batches.
                            // After each send only the message list is replaced, so the echo token
                            // and requestor id stay the same for every batch of the entry.
                            OTA_HotelAvailNotifRQ.Verfuegbarkeiten OTA_HotelAvailNotifRQ_Temp = new OTA_HotelAvailNotifRQ.Verfuegbarkeiten();

                            OTA_HotelAvailNotifRQ_Temp.sEchoToken = Guid.NewGuid().ToString();
                            OTA_HotelAvailNotifRQ_Temp.sVersion = "1.001";
                            OTA_HotelAvailNotifRQ_Temp.POS = new OTA_HotelAvailNotifRQ.POS();
                            OTA_HotelAvailNotifRQ_Temp.POS.Source = new OTA_HotelAvailNotifRQ.Source()
                            {
                                sTerminalID = "203.0.113.74",
                                RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                                {
                                    sURL = Seekda_Temp.sBenutzername,
                                    sMessagePassword = Seekda_Temp.sPasswort,
                                    sID = Guid.NewGuid().ToString(),
                                    sType = "10"
                                },
                                BookingChannel = new OTA_HotelAvailNotifRQ.BookingChannel()
                                {
                                    sType = "7",
                                    CompanyName = new OTA_HotelAvailNotifRQ.CompanyName()
                                    {
                                        sCode = "Integration"
                                    }
                                }
                            };

                            OTA_HotelAvailNotifRQ_Temp.AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                            {
                                sHotelCode = Seekda_Temp.sHotelIdSeekda
                            };
                            #endregion

                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                // Every row number is collected, including rows skipped below
                                // because of SEEKDA, an unknown category, a missing mapping or a
                                // past date. Those rows are therefore marked too.
                                List_LoeschdatumDateien.Add(Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                                List_LoeschdatumDateiTemp.Add(Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                                // Created per row. It receives each current contingent's list for
                                // that row's month only.
                                List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();

                                #region Verfügbarkeiten
                                // Rows whose SEEKDA value is true produce no message. A DBNull
                                // value makes Convert.ToBoolean throw, which ends the method in
                                // the catch block.
                                if (Convert.ToBoolean(DataTable_Temp.Rows[i]["SEEKDA"]) == false)
                                {
                                    // KATEGORIE_ID is cast to Guid after Check_NullValues. A
                                    // category missing from the hotel's list yields no message.
                                    KonfigurationKategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                                    if (Kategorie_Temp != null)
                                    {
                                        int iZurueckgehalteneVerfuegbarkeit = 0;

                                        if (Seekda_Temp.List_Verfuegbarkeiten != null)
                                        {
                                            Verfuegbarkeit Verfuegbarkeit_Temp = Seekda_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                iZurueckgehalteneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                            }
                                        }

                                        string sMappingKategorie = functions.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SEEKDA", "KATEGORIE_ID", Seekda_Temp.Id.ToString());

                                        // Same mapping rule as in the full sync: an unchanged
                                        // sMapping means no message for this row.
                                        if (sMappingKategorie != Kategorie_Temp.sMapping)
                                        {
                                            // TAG counts days of JAHR starting at 1: 1 January
                                            // plus TAG minus 1 days. So TAG 1 is 1 January and TAG
                                            // 32 is 1 February.
                                            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1);

                                            // WERT_NEU is read as a string and converted with
                                            // Get_Integer as the starting count. Held-back rooms
                                            // are then subtracted, as in the full sync.
                                            int iVerfuegbarkeit = functions.Get_Integer(functions.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());

                                            iVerfuegbarkeit = iVerfuegbarkeit - iZurueckgehalteneVerfuegbarkeit;

                                            // For each contingent, its month list is fetched and
                                            // appended first, then found again by id and month, so
                                            // the lookup returns the list just added. Each row
                                            // causes one fetch per contingent, even for a
                                            // contingent that expires before the row's date.
                                            for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                            {
                                                List_KontingentVerfuegbarkeit.Add(kontingentVerfuegbarkeitFunctions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                {
                                                    KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);

                                                    if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                    {
                                                        KontingentKategorie Verfuegbarkeiten_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                                        if (Verfuegbarkeiten_Temp != null && Verfuegbarkeiten_Temp.L_V != null)
                                                        {
                                                            KontingentVerfuegbarkeit Verfuegbarkeit_Temp = Verfuegbarkeiten_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                            if (Verfuegbarkeit_Temp != null)
                                                            {
                                                                iVerfuegbarkeit = iVerfuegbarkeit - Verfuegbarkeit_Temp.iAnz;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The result is clamped so a negative count is sent as
                                            // 0.
                                            if (iVerfuegbarkeit < 0)
                                            {
                                                iVerfuegbarkeit = 0;
                                            }

                                            // Days before today produce no message. Otherwise the
                                            // message covers exactly one day, with start and end
                                            // both set to the date.
                                            if (DateTime_Datum.Date >= DateTime.Now.Date)
                                            {
                                                #region daten erstellen
                                                OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                                {
                                                    sVerfuegbarkeit = iVerfuegbarkeit.ToString(),
                                                    StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                                    {
                                                        sStart = functions.Get_XmlDatum(DateTime_Datum),
                                                        sKategorieMapping = sMappingKategorie,
                                                        sEnde = functions.Get_XmlDatum(DateTime_Datum)
                                                    }
                                                };

                                                OTA_HotelAvailNotifRQ_Temp.AvailStatusMessages.List_AvailStatusMessage.Add(AvailStatusMessage_Temp);
                                                #endregion
                                            }
                                        }
                                    }
                                }
                                #endregion

                                // send
                                if (OTA_HotelAvailNotifRQ_Temp.AvailStatusMessages.List_AvailStatusMessage.Count > 0)
                                {
                                    // A batch is sent when it holds 1000 messages or at the last
                                    // row. Each row adds at most one message, so the count reaches
                                    // 1000 exactly. If nothing is pending at the last row, no
                                    // request is sent, and rows that produced no message are still
                                    // marked later.
                                    if (OTA_HotelAvailNotifRQ_Temp.AvailStatusMessages.List_AvailStatusMessage.Count == 1000 || i == DataTable_Temp.Rows.Count - 1)
                                    {
                                        #region daten senden und speichern
                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Verfuegbarkeiten));

                                        XmlSerializerNamespaces XmlSerializerNamespaces = new XmlSerializerNamespaces();
                                        XmlSerializerNamespaces.Add("ota", "http://www.opentravel.org/OTA/2003/05");

                                        // Serialization, request and reply handling match the full
                                        // sync, tagged with the same endpoint texts.
                                        string sSend = functions.Get_ResponseXml(XmlSerializer_Temp, OTA_HotelAvailNotifRQ_Temp, XmlSerializerNamespaces, "UTF-8");

                                        functions.Write_ProtokollWebservice("Connect", sSend, "OTA_HotelAvailNotifRQ", "https://switch.seekda.com/switch/1.009/ChannelConnect Request", sHotelId, "Seekda", null, null);

                                        string strBody = functions.Send_Request("https://switch.seekda.com/switch/1.009/ChannelConnect", sSend, "", "", "text/xml", false, null, "POST", "", null, false, "");

                                        functions.Write_ProtokollWebservice("Connect", strBody, "OTA_HotelAvailNotifRQ", "https://switch.seekda.com/switch/1.009/ChannelConnect Response", sHotelId, "Seekda", null, null);

                                        // Only ERROR in the reply counts as failure here; unlike
                                        // the full sync, a missing SUCCESS does not. The batch's
                                        // row numbers go to the error list, and request and reply
                                        // are passed to Write_EmailFehlerConnectFuerSupport.
                                        if (strBody.ToUpper().Contains("ERROR") == true)
                                        {
                                            List_LoeschdatumDateienFehler.AddRange(List_LoeschdatumDateiTemp);

                                            functions.Write_EmailFehlerConnectFuerSupport(sHotelId, sSend, strBody, "Seekda", "");
                                        }

                                        // Batch state is reset so the next batch of this entry
                                        // starts empty.
                                        List_LoeschdatumDateiTemp = new List<int>();

                                        OTA_HotelAvailNotifRQ_Temp.AvailStatusMessages.List_AvailStatusMessage = new List<OTA_HotelAvailNotifRQ.AvailStatusMessage>();
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                }

                if(List_LoeschdatumDateienFehler.Count > 0)
                {
                    // Every occurrence of a failed number is removed, so it is not marked for any
                    // settings entry.
                    for(int i = 0; i < List_LoeschdatumDateienFehler.Count; i++)
                    {
                        int iFehler = List_LoeschdatumDateienFehler[i];
                        // Example: 7, 8, 7, 8 collected over two entries, with 7 in a failed batch
                        // of the second entry, leaves 8, 8.
                        List_LoeschdatumDateien.RemoveAll(o => o == iFehler);
                    }
                }

                // When no numbers were collected and no batch failed, the marking call is made
                // once with 0.
                if(List_LoeschdatumDateien.Count == 0 && List_LoeschdatumDateienFehler.Count == 0)
                {
                    functions.Update_AenderungenSchnittstelle(DataTable_Temp, "SEEKDA", 0);
                }
                else
                {
                    // Called once for each remaining occurrence, so a number collected for two
                    // entries is passed twice. If every collected number failed, this loop runs
                    // zero times and no marking call happens at all.
                    for (int i = 0; i < List_LoeschdatumDateien.Count; i++)
                    {
                        functions.Update_AenderungenSchnittstelle(DataTable_Temp, "SEEKDA", List_LoeschdatumDateien[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception skips the marking step entirely, so no row number is passed to
                // Update_AenderungenSchnittstelle, even for batches that were already sent.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
