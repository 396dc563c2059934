/*
 * Selects localized texts from DataTable rows or a category record according to the current
 * thread's UI culture, and works out the earliest allowed booking date from a hotel's
 * advance-booking setting. The text readers pass each column value through Check_NullValues with
 * "STRING" before calling ToString. They compare CurrentUICulture.Name with exact culture names
 * and fall back to English, or to German when English is blank. Get_BeschreibungFuerEdit instead
 * copies all eight description languages onto a dynamic object for editing. Most methods log
 * errors through Write_ProtokollFehler and rethrow, but the category lookup logs the error and
 * returns an empty string.
 */
using System;
using System.Net.Mail;
using System.Linq.Expressions;
using System.Reflection;
using System.Transactions;
using System.Security.Principal;
using System.Security.Cryptography;
using IxneDex.BusinessLayer;
using System.Data;
using System.Web;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Threading;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Beschreibung in der jeweiligen Sprache setzen (bezogen auf DataTable_Temp)
        /// </summary>
        /// <param name="dynamic_Temp"></param>
        /// <param name="DataTable_Temp"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public dynamic Get_BeschreibungFuerEdit(dynamic dynamic_Temp, DataTable DataTable_Temp, int iIndex)
        {
            try
            {
                // A null object, a null table or a negative index skips every assignment, and the
                // object is returned unchanged (null if null was passed). An index past the last
                // row is not checked here; the row lookup throws, and the catch logs and rethrows.
                if ((dynamic_Temp != null) && (DataTable_Temp != null) && (iIndex >= 0))
                {
                    // Each of the eight language columns is assigned to a member named sBes plus a
                    // two-letter code. The binding happens at runtime, so the object passed in
                    // must accept these member names, or the assignment throws.
                    dynamic_Temp.sBesDk = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_DAENISCH"], "STRING").ToString();
                    dynamic_Temp.sBesDe = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_DEUTSCH"], "STRING").ToString();
                    dynamic_Temp.sBesEn = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ENGLISCH"], "STRING").ToString();
                    dynamic_Temp.sBesFr = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_FRANZOESISCH"], "STRING").ToString();
                    dynamic_Temp.sBesIt = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ITALIENISCH"], "STRING").ToString();
                    dynamic_Temp.sBesNl = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_NIEDERLAENDISCH"], "STRING").ToString();
                    dynamic_Temp.sBesPl = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_POLNISCH"], "STRING").ToString();
                    dynamic_Temp.sBesEs = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_SPANISCH"], "STRING").ToString();
                }
                // The caller gets back the same reference it passed in, now carrying the
                // description members, so the method can be used inline in an assignment.
                return dynamic_Temp;
            }
            catch (Exception objException)
            {
                // Logs with an empty hotel id and a fixed source name, then uses a bare throw so
                // the caller still sees the original exception and stack trace.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, objException.Message, objException.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Bezeichnung immer in der aktuellen UI Culture holen
        /// Fallback ist Englisch
        /// </summary>
        /// <param name="DataTable_Temp"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public string Get_BezeichnungZumAnzeigen(DataTable DataTable_Temp, int iIndex)
        {
            try
            {
                // A null table or a negative index yields an empty string rather than an
                // exception; an index beyond the row count still throws.
                if ((DataTable_Temp != null) && (iIndex >= 0))
                {
                    // The culture name must match exactly. For example, "de-AT" or a neutral "de"
                    // is not "de-DE", so such a thread falls through to the English branch at the
                    // end.
                    if (Thread.CurrentThread.CurrentUICulture.Name == "de-DE")
                    {
                        // Null, empty or whitespace-only German text falls back to the English
                        // column. The English value is returned as it is, even if it is blank too.
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else if (Thread.CurrentThread.CurrentUICulture.Name == "it-IT")
                    {
                        // Each remaining language branch repeats the same pattern: use the
                        // culture's own column when it has visible text, otherwise use the English
                        // column.
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ITALIENISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ITALIENISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else if (Thread.CurrentThread.CurrentUICulture.Name == "fr-FR")
                    {
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_FRANZOESISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_FRANZOESISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else if (Thread.CurrentThread.CurrentUICulture.Name == "es-ES")
                    {
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_SPANISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_SPANISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else if (Thread.CurrentThread.CurrentUICulture.Name == "nl-NL")
                    {
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_NIEDERLAENDISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_NIEDERLAENDISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else if (Thread.CurrentThread.CurrentUICulture.Name == "pl-PL")
                    {
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_POLNISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_POLNISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else if (Thread.CurrentThread.CurrentUICulture.Name == "da-DK")
                    {
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DAENISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DAENISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else //englisch, Fallback
                    {
                        // Every culture not listed above, including "en-US" and "en-GB", lands
                        // here. English is tried first and German is the second choice, the
                        // reverse of the German branch.
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    }
                }
                else
                    return "";
            }
            catch (Exception objException)
            {
                // Same logging and rethrow as the other text readers, with no hotel id available
                // at this level.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, objException.Message, objException.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Funktion zum Prüfen der Vorausbuchungsfrist. 
        /// Hinweis: In der Property BuchDa_Von_IBE sind in diesem Fall das Erreichen des spätesten Buchungsdatums gesetzt! Die Buchung kann nur danach erfolgen!
        /// </summary>
        /// <param name="Allgemein_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public DateTime Check_Vorausbuchungsfrist(Admin.Konfiguration.Allgemein Allgemein_Temp, string sHotelId)
        {
            try
            {
                // dtTemp is the value Get_ZeitHotel returns for the configured time zone and this
                // hotel. Every case below derives its result from it, and per the summary the
                // result is the earliest date from which booking is allowed.
                DateTime dtTemp = Get_ZeitHotel(Allgemein_Temp.enumZeitzone, sHotelId, "");
                // There are two kinds of setting: a fixed number of days ahead, or a cutoff hour
                // on the arrival day itself. Per the summary, the returned date is the earliest
                // point from which the booking may take place.
                switch (Allgemein_Temp.enumVBuchFrist)
                {
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk10Tage:
                        // AddDays keeps the time of day. For example, with VorAnk3Tage a base of
                        // 14:30 on the 5th gives 14:30 on the 8th.
                        return dtTemp.AddDays(10);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk9Tage:
                        return dtTemp.AddDays(9);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk8Tage:
                        return dtTemp.AddDays(8);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk7Tage:
                        return dtTemp.AddDays(7);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk6Tage:
                        return dtTemp.AddDays(6);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk5Tage:
                        return dtTemp.AddDays(5);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk4Tage:
                        return dtTemp.AddDays(4);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk3Tage:
                        return dtTemp.AddDays(3);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk2Tage:
                        return dtTemp.AddDays(2);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk1Tage:
                        return dtTemp.AddDays(1);
                    // Only the hour is compared and minutes are ignored. For example, 10:59 has
                    // Hour 10, which is less than 11, so today is returned; 11:00 has Hour 11, so
                    // tomorrow is returned. The cutoffs for 12 to 23 o'clock below follow the same
                    // rule with their own hour.
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk11Uhr:
                        if (dtTemp.Hour < 11)
                            return dtTemp; //Buchungsdatum Heute
                        else
                            return dtTemp.AddDays(1); //Buchungsdatum Morgen
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk12Uhr:
                        if (dtTemp.Hour < 12)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk13Uhr:
                        if (dtTemp.Hour < 13)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk14Uhr:
                        if (dtTemp.Hour < 14)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk15Uhr:
                        if (dtTemp.Hour < 15)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk16Uhr:
                        if (dtTemp.Hour < 16)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk17Uhr:
                        if (dtTemp.Hour < 17)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk18Uhr:
                        if (dtTemp.Hour < 18)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk19Uhr:
                        if (dtTemp.Hour < 19)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk20Uhr:
                        if (dtTemp.Hour < 20)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk21Uhr:
                        if (dtTemp.Hour < 21)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk22Uhr:
                        if (dtTemp.Hour < 22)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk23Uhr:
                        if (dtTemp.Hour < 23)
                            return dtTemp;
                        else
                            return dtTemp.AddDays(1);
                    // A 24 o'clock cutoff can never be reached, because Hour is at most 23, so
                    // same-day booking is always allowed.
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk24Uhr: //Buchungsdatum Heute
                        return dtTemp;
                    // Any setting value not listed above behaves like "no restriction" and returns
                    // the base time unchanged.
                    default:
                        return dtTemp;

                }
            }
            catch (Exception objException)
            {
                // Unlike the text readers, this logs the hotel id and the runtime type name before
                // rethrowing.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, objException.Message, objException.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Beschreibung in der aktuellen UI Culture holen
        /// Fallback ist Englisch
        /// </summary>
        /// <param name="DataTable_Temp"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public string Get_BeschreibungZumAnzeigen(DataTable DataTable_Temp, int iIndex)
        {
            try
            {
                // A null table or a negative index returns an empty string; an out-of-range
                // positive index throws and is logged and rethrown.
                if ((DataTable_Temp != null) && (iIndex >= 0))
                {
                    // Descriptions are only distinguished between German and everything else. An
                    // Italian or French UI, for instance, still gets the English description, even
                    // though the table is read with eight language columns elsewhere.
                    if (Thread.CurrentThread.CurrentUICulture.Name == "de-DE")
                    {
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_DEUTSCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_DEUTSCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ENGLISCH"], "STRING").ToString();
                    }
                    else
                    {
                        // For any culture other than "de-DE", English is preferred and German is
                        // the fallback. A blank German value is returned as an empty or whitespace
                        // string.
                        if (!string.IsNullOrWhiteSpace(Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ENGLISCH"], "STRING").ToString()))
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ENGLISCH"], "STRING").ToString();
                        else
                            return Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_DEUTSCH"], "STRING").ToString();
                    }
                }
                else
                    return "";
            }
            catch (Exception objException)
            {
                // Logs without a hotel id and rethrows with the original stack trace.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, objException.Message, objException.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Kategoriebezeichnung in der vorhandenen Sprache holen
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public string Get_BezeichnungKategorieZumAnzeigen(Guid Id, string sHotelId, string sUser)
        {
            try
            {
                // A new KategorieFunctions is created on each call and the category is loaded by
                // id for this hotel, so every call does a fresh lookup with no caching. The empty
                // string is passed as the second argument to Get_Kategorie.
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Konfiguration.Kategorie Kategorie_Temp = KategorieFunctions_Temp.Get_Kategorie(Id, "", sHotelId);

                // As with descriptions, only exact "de-DE" selects German first; every other
                // culture prefers sBezEn.
                if (Thread.CurrentThread.CurrentUICulture.Name == "de-DE")
                {
                    if (!string.IsNullOrWhiteSpace(Kategorie_Temp.sBezDe))
                        return Kategorie_Temp.sBezDe;
                    else
                        return Kategorie_Temp.sBezEn;
                }
                else //englisch, Fallback
                {
                    if (!string.IsNullOrWhiteSpace(Kategorie_Temp.sBezEn))
                        return Kategorie_Temp.sBezEn;
                    else
                        return Kategorie_Temp.sBezDe;
                }
            }
            catch (Exception objException)
            {
                // Unlike the other methods here, the exception is not rethrown. Any failure, for
                // example while loading the category or reading its fields, is logged and the
                // caller receives an empty string.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, objException.Message, objException.StackTrace);
                return "";
            }
        }
    }
}
