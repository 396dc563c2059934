/*
 * Builds OTA_HotelInvCountNotifRQ inventory messages that carry a room count per day for each
 * mapped category, serializes them, posts them to the channel manager endpoint, and logs the
 * request with the message password masked, then logs the response. Send_DatenKomplett sends
 * everything from today to the end of the second year after the current one, as one message per
 * category and year. Send_VerfuegbarkeitenAenderung sends only the days listed in a change table,
 * all in one message. Both derive a day's count the same way: base availability minus a
 * per-category deduction from the channel settings minus active, unexpired contingent allocations,
 * floored at zero. Both then use Check_Daten to collapse consecutive days with equal counts into
 * one date range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using KontingentKategorie = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie;
using PreiseVerfuegbarkeit = IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit;
using KontingentVerfuegbarkeit = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit;
using HotelNetSolutionsDaten = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutions;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// The class holds no fields, and every method creates its own helper objects. Nothing is kept
    /// between calls, so the two public send methods can be called in any order and on separate
    /// instances.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        //Verfügbarkeiten für mehrere Jahre komplett schicken
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try so the catch block can log and email through it. After
            // logging, this method rethrows the exception to its caller, while
            // Send_VerfuegbarkeitenAenderung keeps it.
            Functions Functions_Temp = new Functions();
            try
            {
                //Get xml
                string sRueckgabeString = "";
                // Both strings are overwritten for every category and year, so after the loops
                // they hold only the last exchange.
                string sRueckgabeStringSerialisiert = "";

                //Felder
                HotelNetSolutionsFunctions CM_HotelNetSolutionsFunctions = new HotelNetSolutionsFunctions();
                KategorieFunctions Kategorie_Functions = new KategorieFunctions();
                PreiseFunctions Preise_Functions = new PreiseFunctions();
                KontingentDatenFunctions Kontingent_Functions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeit_Functions = new KontingentVerfuegbarkeitFunctions();

                //Felder füllen
                HotelNetSolutionsDaten HotelNetSolutions_Temp = CM_HotelNetSolutionsFunctions.Get_HotelNetSolutions(sHotelId, "Connect");
                List<KontingentDaten> List_Kontingente = Kontingent_Functions.Get_KontingentListe(sHotelId);
                // Removes inactive contingents and active ones whose expiry date lies before
                // today, so the loops below see only contingents that may still reduce a count.
                // After RemoveAt, the index steps back so the element that moved into slot i is
                // checked as well. Example: in [A inactive, B active], removing A at i=0 shifts B
                // to 0, and i-- followed by i++ examines B next.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        // sVerfallsdatum is parsed with Convert.ToDateTime, which uses the current
                        // culture. A value that does not parse throws and ends in the catch block
                        // before anything is sent.
                        if ((Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum)).Date < DateTime.Now.Date)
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

                //Kategorie schicken
                if (Functions_Temp.Check_HotelId(sHotelId) && HotelNetSolutions_Temp.bAktiv && HotelNetSolutions_Temp.bVerfuegbarkeiten)
                {
                    // Every category of the hotel is visited. Whether it is actually sent depends
                    // on the mapping check below.
                    List<Kategorie> List_Kategorie = Kategorie_Functions.Get_Kategorieliste(sHotelId, false, "");
                    for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                    {
                        // This is a fixed amount subtracted from every day of this category. It is
                        // taken from the first settings entry whose KId matches, and stays 0 when
                        // the list is null or has no matching entry.
                        int iVerfuegbarkeitAbzug = 0;
                        if (HotelNetSolutions_Temp.List_Verfuegbarkeiten != null)
                        {
                            Verfuegbarkeit Verfuegbarkeit_Temp = HotelNetSolutions_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                            if (Verfuegbarkeit_Temp != null)
                            {
                                iVerfuegbarkeitAbzug = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                            }
                        }

                        //RatePlanCode bestimmen und überprüfen, ob Kategorie überhaupt geschickt werden soll
                        string sRatePlanCodeTemp = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "HOTELNETSOLUTIONS", "KATEGORIE_ID", HotelNetSolutions_Temp.Id.ToString());
                        // The mapping lookup result becomes the InvCode of every inventory for
                        // this category. When it equals the category's own sMapping value, the
                        // category is skipped completely and no request is made for it.
                        if (sRatePlanCodeTemp != List_Kategorie[iKategorie].sMapping)
                        {
                            //Über 3 Jahre schicken (aktuelles Jahr + 2)
                            int iJahr = DateTime.Now.Year;
                            // The loop runs three times: the current year, the next year and the
                            // year after that. Each iteration builds and posts its own request
                            // with a fresh timestamp, so one mapped category can cause three HTTP
                            // calls.
                            while (iJahr <= DateTime.Now.AddYears(2).Year)
                            {
                                OTA_HotelInvCountNotifRQ.Verfuegbarkeiten OTA_HotelInvCountNotifRQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                                // The round-trip "o" format of UTC time yields an ISO 8601
                                // timestamp with a trailing Z.
                                OTA_HotelInvCountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                OTA_HotelInvCountNotifRQ_Temp.sTarget = "Production";
                                OTA_HotelInvCountNotifRQ_Temp.sVersion = "1.0";
                                OTA_HotelInvCountNotifRQ_Temp.sPrimaryLangID = "en";

                                //Source
                                OTA_HotelInvCountNotifRQ_Temp.POS = new OTA_HotelInvCountNotifRQ.POS
                                {
                                    Source = new OTA_HotelInvCountNotifRQ.Source
                                    {
                                        RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID
                                        {
                                            sID = "Hotline",
                                            sIdContext = "Hotline",
                                            sMessagePassword = HotelNetSolutions_Temp.sMessagePasswort
                                        },
                                        BookingChannel = new OTA_HotelInvCountNotifRQ.BookingChannel
                                        {
                                            sTyp = "4"
                                        }
                                    }
                                };

                                //Inventories
                                OTA_HotelInvCountNotifRQ_Temp.Inventories = new OTA_HotelInvCountNotifRQ.Inventories
                                {
                                    sHotelCode = HotelNetSolutions_Temp.sHotelIdHotelNetSolutions,
                                    sHotelName = HotelNetSolutions_Temp.sHotelIdHotelNetSolutions
                                };

                                //Verfügbarkeit Inventory, Start- und Endzeiten von Inventory
                                OTA_HotelInvCountNotifRQ.Inventory Inventory_Temp = new OTA_HotelInvCountNotifRQ.Inventory();
                                // The current year starts at today's date and later years start on
                                // their first day, so past days of the current year are never
                                // sent. Example: the first message runs from today to year end,
                                // and the two following messages each cover a whole year.
                                DateTime DateTime_Start = DateTime.Now;
                                if (iJahr != DateTime.Now.Year) DateTime_Start = new DateTime(iJahr, 1, 1);//wenn nicht momentanes Jahr dann am 1.1. beginnen

                                //Preisliste holen für das aktuelle Jahr
                                Preisliste Preisliste_Temp = Preise_Functions.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                // Holds one availability list per contingent and month of iJahr,
                                // which means twelve service calls per contingent and year. For
                                // each day the loop below finds the right list by contingent Id
                                // and month.
                                List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                {
                                    for (int iMonat = 1; iMonat <= 12; iMonat++)
                                    {
                                        List_KontingentVerfuegbarkeit.Add(KontingentVerfuegbarkeit_Functions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                    }
                                }

                                //Preisliste pro Tag überprüfen und Verfügbarkeiten schicken
                                for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= (new DateTime(iJahr, 12, 31)).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                {
                                    //Inventory erstellen
                                    OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu = new OTA_HotelInvCountNotifRQ.Inventory
                                    {
                                        StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl
                                        {
                                            sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            sEnd = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            sInvCode = sRatePlanCodeTemp
                                        }
                                    };

                                    // A day receives an InvCount only when the year's price list
                                    // has an entry for this category and that entry has an
                                    // availability record for this exact date. Otherwise the day's
                                    // Inventory is created without a List_InvCount.
                                    if (Preisliste_Temp != null)
                                    {
                                        if (Preisliste_Temp.L_P != null)
                                        {
                                            //Preisliste holen
                                            Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                            if (Preise_Temp != null)
                                            {
                                                if (Preise_Temp.L_V != null)
                                                {
                                                    //Verfügbarkeit holen
                                                    PreiseVerfuegbarkeit Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                    if (Verfuegbarkeit_Temp != null)
                                                    {
                                                        //InvCounts Objekt
                                                        Inventory_Neu.List_InvCount = new List<OTA_HotelInvCountNotifRQ.InvCount>();
                                                        OTA_HotelInvCountNotifRQ.InvCount InvCount_Temp = new OTA_HotelInvCountNotifRQ.InvCount();
                                                        // The base count comes from the price list, minus
                                                        // the channel deduction. Example: iAnz 10 with
                                                        // deduction 2 starts at 8. A contingent holding 3
                                                        // that day lowers it to 5, and a second contingent
                                                        // holding 7 would take it to -2, which is raised to
                                                        // 0 below.
                                                        int iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz - iVerfuegbarkeitAbzug;
                                                        //Weitere Verfügbarkeiten von Kontingenten abziehen
                                                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                        {
                                                            // A contingent whose expiry date lies before this
                                                            // day no longer reduces it. The expiry day itself is
                                                            // still reduced.
                                                            if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                                            {
                                                                // This matches the list fetched above for this
                                                                // contingent and for the month of the current day.
                                                                // Each of the list, its category entry and its day
                                                                // entry may be missing, and then nothing is
                                                                // subtracted.
                                                                KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);
                                                                if (KontingentVerfuegbarkeitListe_Temp != null)
                                                                {
                                                                    if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                                    {
                                                                        KontingentKategorie Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                                        if (Kategorie_Temp != null)
                                                                        {
                                                                            if (Kategorie_Temp.L_V != null)
                                                                            {
                                                                                KontingentVerfuegbarkeit Verfuegbarkeit_Temp2 = Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                if (Verfuegbarkeit_Temp2 != null)
                                                                                {
                                                                                    iVerfuegbarkeit -= Verfuegbarkeit_Temp2.iAnz;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Allocations larger than the base count never
                                                        // produce a negative count in the message.
                                                        if (iVerfuegbarkeit < 0) iVerfuegbarkeit = 0;

                                                        // The count is stored as text. Check_Daten compares
                                                        // sCount, sCountType and sActionType as strings when
                                                        // deciding whether neighbouring days are joined.
                                                        InvCount_Temp.sCount = iVerfuegbarkeit.ToString();
                                                        InvCount_Temp.sCountType = "14";
                                                        InvCount_Temp.sActionType = "Allocation";
                                                        Inventory_Neu.List_InvCount.Add(InvCount_Temp);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    //Inventory alt mit Inventory neu vergleichen und Zeitraum verändern + Inventory hinzufügen
                                    if (DateTime_Temp == DateTime_Start.Date)//wenn erste Iteration => setze letzte Werte als die ersten
                                    {
                                        // Inventory_Temp holds the open run of equal days. The
                                        // first day opens it, each matching day moves its sEnd
                                        // forward, and a differing day adds it to the request and
                                        // opens a new run. Example: counts 4,4,4,2 on the last
                                        // four days of the year give one inventory spanning three
                                        // days with 4 and one single-day inventory with 2.
                                        Inventory_Temp = Inventory_Neu;
                                    }
                                    else if(DateTime_Temp == new DateTime(iJahr, 12, 31))//wenn letzte Iteration, füge Inventories hinzu, können aber auch mit vorhergehendem Inventory gemerged werden
                                    {
                                        // The loop ends after the last day of the year, so the
                                        // open run must be added here. An equal last day is merged
                                        // into the run first; a differing one is added after the
                                        // run as its own single-day inventory.
                                        if (Check_Daten(sHotelId, Inventory_Temp, Inventory_Neu))
                                        {
                                            Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                        }
                                        else
                                        {
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Neu);
                                        }
                                    }
                                    else if (Check_Daten(sHotelId, Inventory_Temp, Inventory_Neu))//Wenn Inventories gleich sind, mergen
                                    {
                                        // The run's sStart stays at its first day, and only its
                                        // end moves to the current day.
                                        Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                    }
                                    else//Sonst letztes Inventory in List_Inventory hinzufügen und letztes Inventory auf das Neue setzen
                                    {
                                        // The finished run goes into the request in date order.
                                        // The new day's Inventory becomes the next open run.
                                        OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                        Inventory_Temp = Inventory_Neu;
                                    }
                                }

                                //Objekt serialisieren
                                XmlSerializerNamespaces nullNamespaces = new XmlSerializerNamespaces();
                                // An empty prefix mapped to an empty namespace keeps XmlSerializer
                                // from writing the default xsi and xsd namespace declarations on
                                // the root element.
                                nullNamespaces.Add(string.Empty, string.Empty);
                                XmlSerializer xml_Serialize = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));
                                // The serialized text is posted with its first 39 characters
                                // dropped. The full text, with the password masked, is what gets
                                // logged and emailed.
                                sRueckgabeStringSerialisiert = Functions_Temp.Get_ResponseXml(xml_Serialize, OTA_HotelInvCountNotifRQ_Temp, nullNamespaces, "UTF-8");

                                //Schicken
                                sRueckgabeString = Functions_Temp.Send_Request("https://channel.example/xml/Hotline/service.aspx", sRueckgabeStringSerialisiert.Substring(39), "", "", "text/xml", false, null);

                                //Protokollieren
                                Functions_Temp.Write_ProtokollWebservice("Connect", Get_XmlOhnePasswort(sRueckgabeStringSerialisiert, HotelNetSolutions_Temp.sMessagePasswort), "OTA_HotelInvCountNotifRQ", "https://channel.example/xml/Hotline/service.aspx Request", sHotelId, "HotelNetSolutions");
                                // The response is logged exactly as received. Only the request
                                // passes through Get_XmlOhnePasswort, so the message password does
                                // not reach the log.
                                Functions_Temp.Write_ProtokollWebservice("Connect", sRueckgabeString, "OTA_HotelInvCountNotifRQ", "https://channel.example/xml/Hotline/service.aspx Response", sHotelId, "HotelNetSolutions");

                                //Prüfung auf mögliche Fehlermeldung von Buchungsklassen
                                if (!string.IsNullOrWhiteSpace(sRueckgabeString))
                                {
                                    // Here support is emailed whenever a non-empty response lacks
                                    // SUCCESS or contains ERROR.
                                    if (!sRueckgabeString.ToUpper().Contains("SUCCESS") || sRueckgabeString.ToUpper().Contains("ERROR"))
                                    {
                                        // The email contains the masked request and the raw
                                        // response. An empty or whitespace response sends no
                                        // email, and the loop simply goes on with the next year.
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sRueckgabeStringSerialisiert, HotelNetSolutions_Temp.sMessagePasswort), sRueckgabeString, "HotelNetSolutions");
                                    }
                                }

                                // The year advances only at the end of the body. An exception in
                                // any iteration leaves through the catch block, so the remaining
                                // years and categories are not sent.
                                iJahr++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The type name and the current method name identify where the error came from in
                // both the log entry and the email.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

        //Vergleich von 2 Inventories
        private bool Check_Daten(string sHotelId, OTA_HotelInvCountNotifRQ.Inventory Inventory_Alt, OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu)
        {
            // Decides whether two inventories carry the same counts, so that their date ranges can
            // be joined. Dates and InvCode are not compared here, so callers must only pass
            // inventories of the same code on neighbouring days.
            Functions Functions_Temp = new Functions();
            try
            {
                if (Inventory_Alt.List_InvCount != null && Inventory_Neu.List_InvCount != null)
                {
                    // Lists of different lengths count as different. After this check the lists
                    // are compared position by position, so equal counts in a different order also
                    // count as different.
                    if (Inventory_Alt.List_InvCount.Count != Inventory_Neu.List_InvCount.Count)
                    {
                        return false;
                    }
                    for (int i = 0; i < Inventory_Alt.List_InvCount.Count; i++)
                    {
                        if (Inventory_Neu.List_InvCount.Count > i)
                        {
                            // All three InvCount fields must match as strings. Example: sCount "5"
                            // versus "05" is a difference even though both are five.
                            if (Inventory_Alt.List_InvCount[i].sActionType != Inventory_Neu.List_InvCount[i].sActionType)
                            {
                                return false;
                            }
                            if (Inventory_Alt.List_InvCount[i].sCount != Inventory_Neu.List_InvCount[i].sCount)
                            {
                                return false;
                            }
                            if (Inventory_Alt.List_InvCount[i].sCountType != Inventory_Neu.List_InvCount[i].sCountType)
                            {
                                return false;
                            }
                        }
                        else//Inventory_Alt größer als Inventory_Neu
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The exception is logged but not emailed. Returning false keeps the two
                // inventories apart instead of merging them.
                return false;
            }
        }

        //Passwort für Protokoll und E-Mail unkenntlich machen
        private string Get_XmlOhnePasswort(string sXml, string sPasswort)
        {
            // String.Replace throws ArgumentException for an empty search value, so with an empty
            // password the text comes back unchanged. A null or empty sXml is also returned as it
            // is.
            if (string.IsNullOrEmpty(sXml) || string.IsNullOrEmpty(sPasswort))
            {
                return sXml;
            }
            // Every occurrence of the password text is replaced with eight asterisks. The result
            // is used only for logs and emails, never for the posted request.
            return sXml.Replace(sPasswort, "********");
        }

        //Nur Teilweise Neuverfügbarkeiten schicken
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try so the catch block can log and email through it. Here the
            // exception is not rethrown: the caller carries on, and the change rows are not passed
            // to Update_AenderungenSchnittstelle.
            Functions Functions_Temp = new Functions();
            try
            {
                //Rückgabe Strings
                string sRueckgabeStringSerialisiert = "";
                string sRueckgabeString = "";

                //Felder
                HotelNetSolutionsFunctions CM_HotelNetSolutionsFunctions = new HotelNetSolutionsFunctions();
                KategorieFunctions Kategorie_Functions = new KategorieFunctions();
                KontingentDatenFunctions Kontingent_Functions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeit_Functions = new KontingentVerfuegbarkeitFunctions();

                //Felder füllen
                List<Kategorie> List_Kategorie = Kategorie_Functions.Get_Kategorieliste(sHotelId, false, "");

                HotelNetSolutionsDaten HotelNetSolutions_Temp = CM_HotelNetSolutionsFunctions.Get_HotelNetSolutions(sHotelId, "Connect");
                List<KontingentDaten> List_Kontingente = Kontingent_Functions.Get_KontingentListe(sHotelId);
                // The same filtering as in Send_DatenKomplett: inactive contingents and
                // contingents that expired before today are removed, and the index steps back
                // after each removal.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if ((Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum)).Date < DateTime.Now.Date)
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

                //Kategorie schicken
                if (Functions_Temp.Check_HotelId(sHotelId) && HotelNetSolutions_Temp.bAktiv && HotelNetSolutions_Temp.bVerfuegbarkeiten)
                {
                    //Request Objekt
                    OTA_HotelInvCountNotifRQ.Verfuegbarkeiten OTA_HotelInvCountNotifRQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                    // One request object collects the changed days of all categories. It is sent
                    // once, after every row has been processed.
                    OTA_HotelInvCountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    OTA_HotelInvCountNotifRQ_Temp.sTarget = "Production";
                    OTA_HotelInvCountNotifRQ_Temp.sVersion = "1.0";
                    OTA_HotelInvCountNotifRQ_Temp.sPrimaryLangID = "en";

                    //Source
                    OTA_HotelInvCountNotifRQ_Temp.POS = new OTA_HotelInvCountNotifRQ.POS
                    {
                        Source = new OTA_HotelInvCountNotifRQ.Source
                        {
                            RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID
                            {
                                sID = "Hotline",
                                sIdContext = "Hotline",
                                sMessagePassword = HotelNetSolutions_Temp.sMessagePasswort
                            },
                            BookingChannel = new OTA_HotelInvCountNotifRQ.BookingChannel
                            {
                                sTyp = "4"
                            }
                        }
                    };

                    //Inventories
                    OTA_HotelInvCountNotifRQ_Temp.Inventories = new OTA_HotelInvCountNotifRQ.Inventories
                    {
                        sHotelCode = HotelNetSolutions_Temp.sHotelIdHotelNetSolutions,
                        sHotelName = HotelNetSolutions_Temp.sHotelIdHotelNetSolutions
                    };

                    //Über alle Veränderungen gehen
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // This list is rebuilt for each row and filled below with one entry per
                        // contingent for the row's year and month.
                        List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                        // Rows whose HOTELNETSOLUTIONS column is true add nothing to the request.
                        // They are still included in the table passed to
                        // Update_AenderungenSchnittstelle at the end.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["HOTELNETSOLUTIONS"]))//wenn hinzufügen bei der Schnittstelle
                        {
                            // The row's KATEGORIE_ID is matched against the hotel's categories.
                            // Rows naming a category that is not in the list add nothing.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // The fixed per-category deduction from the channel settings. It
                                // is 0 when no settings entry matches the category.
                                int iVerfuegbarkeitAbzug = 0;
                                if (HotelNetSolutions_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = HotelNetSolutions_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iVerfuegbarkeitAbzug = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "HOTELNETSOLUTIONS", "KATEGORIE_ID", HotelNetSolutions_Temp.Id.ToString());
                                // As in the full send, a mapping equal to the category's own
                                // sMapping value means the category is not sent, so the row
                                // contributes nothing.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    //Datensatz erstellen
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    // TAG is a day of the year counted from 1, starting on the
                                    // first day of JAHR. Example: TAG 1 gives the first day and
                                    // TAG 32 the first of February. A TAG beyond the year's length
                                    // rolls into the next year through AddDays.
                                    DateTime DateTime_Datum = (new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1)).AddDays(iTag - 1);
                                    string sDatum = DateTime_Datum.ToString("yyyy-MM-dd");

                                    //Inventory Objekt (Hinzufügen, falls noch nicht vorhanden!)
                                    OTA_HotelInvCountNotifRQ.Inventory Inventory_Temp = OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMapping && o.StatusApplicationControl.sStart == sDatum);
                                    // A code and day that have been seen before reuse the same
                                    // Inventory object, and the later row's count replaces the
                                    // earlier one. Every other day gets its own Inventory.
                                    if (Inventory_Temp == null || string.IsNullOrWhiteSpace(Inventory_Temp.StatusApplicationControl.sInvCode))
                                    {
                                        // A new Inventory gets its code now and its dates and
                                        // count further down. Its StatusApplicationControl and
                                        // List_InvCount are used without null checks.
                                        Inventory_Temp = new OTA_HotelInvCountNotifRQ.Inventory();
                                        Inventory_Temp.StatusApplicationControl.sInvCode = sMapping;
                                        OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                    }
                                    // WERT_NEU is read as text, converted with Get_Integer and
                                    // then reduced by the channel deduction. Example: WERT_NEU 12
                                    // with deduction 1 gives 11 before contingents are subtracted.
                                    int iAnz = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());
                                    iAnz -= iVerfuegbarkeitAbzug;

                                    //Verfügbarkeit irgendwelcher Kontingente abziehen
                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        // Each contingent's list for the row's month is fetched
                                        // before the expiry check and appended. The lookup below
                                        // then finds it by contingent Id and month.
                                        List_KontingentVerfuegbarkeit.Add(KontingentVerfuegbarkeit_Functions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));
                                        // Contingents that expire before the row's day do not
                                        // reduce it. The expiry day itself is still reduced.
                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                        {
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                            if (KontingentVerfuegbarkeitListe_Temp != null)
                                            {
                                                if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                {
                                                    KontingentKategorie Kategorie_Temp2 = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                    if (Kategorie_Temp2 != null)
                                                    {
                                                        if (Kategorie_Temp2.L_V != null)
                                                        {
                                                            KontingentVerfuegbarkeit Verfuegbarkeit_Temp = Kategorie_Temp2.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                            if (Verfuegbarkeit_Temp != null)
                                                            {
                                                                iAnz -= Verfuegbarkeit_Temp.iAnz;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The count never drops below zero. Example: 11 minus
                                    // contingents holding 8 and 5 would be -2 and is sent as 0.
                                    if (iAnz < 0) iAnz = 0;
                                    OTA_HotelInvCountNotifRQ.InvCount InvCount_Temp = new OTA_HotelInvCountNotifRQ.InvCount
                                    {
                                        sCount = iAnz.ToString(),
                                        sCountType = "14",
                                        sActionType = "Allocation",
                                    };
                                    // Start and end are both the row's day. Clearing the count
                                    // list first ensures a reused Inventory holds only the latest
                                    // row's count.
                                    Inventory_Temp.StatusApplicationControl.sStart = DateTime_Datum.ToString("yyyy-MM-dd");
                                    Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Datum.ToString("yyyy-MM-dd");
                                    Inventory_Temp.List_InvCount.Clear();
                                    Inventory_Temp.List_InvCount.Add(InvCount_Temp);
                                }
                            }
                        }
                    }

                    //Alle Anfragen (falls vorhanden) serialisieren und schicken
                    if (OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Count > 0)
                    {
                        // Sorting by code and then by start text groups each code's days in date
                        // order, because yyyy-MM-dd strings sort chronologically. The merge loop
                        // below depends on this order.
                        OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory = OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        //Aufeinanderfolgende gleiche Inventories zu einem Zeitraum zusammenfassen
                        for (int i = 0; i < OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Count; i++)
                        {
                            // Neighbours are joined only when they share the InvCode and
                            // Check_Daten reports equal counts. Anything else moves on to the next
                            // pair.
                            if ((i + 1) < OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Count && OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sInvCode == OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sInvCode && Check_Daten(sHotelId, OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i], OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1]))
                            {
                                // The first branch handles a next entry that ends the day before
                                // this one starts, and takes over its start. The second handles
                                // this entry ending the day before the next starts, and takes over
                                // its end. Example: single days D and D+1 with equal counts become
                                // one range from D to D+1. Entries with a gap between them stay
                                // separate.
                                if (Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sStart).Date == (Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sEnd).AddDays(1)).Date)//wenn selber Tag: übernehme neues Datum
                                {
                                    OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sStart = OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sStart;
                                }
                                else if ((Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sEnd).AddDays(1)).Date == Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sStart).Date)
                                {
                                    OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sEnd = OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sEnd;
                                }
                                else
                                {
                                    continue;
                                }
                                // The absorbed entry is removed and i steps back, so the widened
                                // entry is compared with its new neighbour. Example: days D, D+1
                                // and D+2 with equal counts collapse into a single range over two
                                // passes.
                                OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.RemoveAt(i + 1);
                                i--;
                            }
                        }

                        //Request Objekt serialisieren
                        XmlSerializerNamespaces nullNamespaces = new XmlSerializerNamespaces();
                        nullNamespaces.Add(string.Empty, string.Empty);
                        XmlSerializer xml_Serialize = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));
                        // The request is serialized exactly as in the full send, and the same
                        // first 39 characters are dropped from the posted text.
                        sRueckgabeStringSerialisiert = Functions_Temp.Get_ResponseXml(xml_Serialize, OTA_HotelInvCountNotifRQ_Temp, nullNamespaces, "UTF-8");

                        //Send Request
                        sRueckgabeString = Functions_Temp.Send_Request("https://channel.example/xml/Hotline/service.aspx", sRueckgabeStringSerialisiert.Substring(39), "", "", "text/xml", false, null);

                        //Protokollieren
                        Functions_Temp.Write_ProtokollWebservice("Connect", Get_XmlOhnePasswort(sRueckgabeStringSerialisiert, HotelNetSolutions_Temp.sMessagePasswort), "OTA_HotelInvCountNotifRQ", "https://channel.example/xml/Hotline/service.aspx Request", sHotelId, "HotelNetSolutions");
                        // The request and response are logged only when a request was actually
                        // built and posted.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sRueckgabeString, "OTA_HotelInvCountNotifRQ", "https://channel.example/xml/Hotline/service.aspx Response", sHotelId, "HotelNetSolutions");
                    }
                }

                //Prüfung auf mögliche Fehlermeldung von Buchungsklassen
                if (sRueckgabeString == "" || (sRueckgabeString.ToUpper().Contains("SUCCESS") && !sRueckgabeString.ToUpper().Contains("ERROR")))
                {
                    // A response counts as success when nothing was posted (response still empty)
                    // or when it contains SUCCESS without ERROR. The whole table, including
                    // skipped rows, is then handed to Update_AenderungenSchnittstelle for the
                    // HOTELNETSOLUTIONS column.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HOTELNETSOLUTIONS");
                }
                else
                {
                    // On any other response the rows are not updated, and support receives the
                    // masked request together with the response.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sRueckgabeStringSerialisiert, HotelNetSolutions_Temp.sMessagePasswort), sRueckgabeString, "HotelNetSolutions");
                }
            }
            catch (Exception ex)
            {
                // The error is logged and emailed but not rethrown. Rows from a failed run are not
                // updated.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
