/*
 * Gathers dashboard figures for one hotel from the STATISTIK, HOTEL and SCHNELLZUGRIFF tables and
 * returns them packed into Home objects. Get_Home combines several pieces: current-month sums,
 * current-year totals per booking system, the hotel's name and currency, and the active
 * quick-access links. Along the way it sets quick-access rows inactive in the database once their
 * period has passed. Get_UmsatzGesamtIxneDex and Get_UmsatzGesamtPortale each add twelve empty
 * month entries to a fresh Home first, then fill them row by row, matching each entry to a
 * STATISTIK month column by name. Every statistics query filters JAHR on the current year from
 * DateTime.Now, and most helpers log failures through Write_ProtokollFehler and rethrow, while the
 * quick-access helpers return an empty list or false instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using System.Data;
using IxneDex.Translation.Admin;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Home
{
    /// <summary>
    /// Keeps no state besides its two helper objects, so each public method builds and returns its
    /// own Home and no call depends on an earlier one having run.
    /// </summary>
    public class HomeFunctions
    {
        /// <summary>
        /// Shared helper used by every method here for input checks on the hotel id, null
        /// conversion of column values by type tag, and error logging.
        /// </summary>
        Functions cFunctions = new Functions();
        /// <summary>
        /// Runs the SQL text built in this class; Get_DataFromDatabase supplies the DataTables read
        /// by row index, and Save_DataToDatabase is used only to set expired quick-access rows
        /// inactive.
        /// </summary>
        SqlFunctions cSQL = new SqlFunctions();

        /// <summary>
        /// Nothing to set up, because both helpers come from field initializers, so a new instance
        /// can serve any public method straight away.
        /// </summary>
        public HomeFunctions()
        {
        }

        #region Public Funktionen

        #region Funktion: Get_Home(sHotelId)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 30.08.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- sHotelId     HotelId
        //---
        //-------------------------
        public Home Get_Home(string sHotelId)
        {
            // Issues many separate queries in one call: three current-month sums, 36 per-system
            // totals (twelve systems times three types), three Angebotmanager totals, one HOTEL
            // query and the quick-access queries.
            try
            {
                // ListUmsatzIxneDex is left empty here; the monthly revenue list is filled only by
                // Get_UmsatzGesamtIxneDex. All per-system totals cover just the current year,
                // since Get_GesamtSystem filters JAHR on DateTime.Now.Year.
                Home cHome = new Home
                {
                    //---Schnellzugriffe
                    ListUmsatzIxneDex = new List<UmsatzIxneDex>(),

                    //---Statistikzahlen
                    dUmsatz = Get_UmsatzAktuell(sHotelId),
                    dAnzahl = Get_AnzahlAktuell(sHotelId),
                    dNaechte = Get_NaechteAktuell(sHotelId),

                    //---Statistikdaten Gesamt für jedes System einzeln
                    //---Anzahl von Beginn der Nutzung ixnedex
                    sHotelId = sHotelId,
                    dAnzahlBooking = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Booking"),
                    dAnzahlIxneDex = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "ixnedex"),
                    dAnzahlExpedia = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Expedia"),
                    dAnzahlHrs = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Hrs"),
                    dAnzahlGoogle = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Google"),
                    dAnzahlLanlavik = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Lanlavik"),
                    dAnzahlSeekda = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Seekda"),
                    dAnzahlTravelseller = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Travelseller"),
                    dAnzahlKurzurlaub = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Kurzurlaub"),
                    dAnzahlKurzmalweg = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Kurzmalweg"),
                    dAnzahlFeratel = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Feratel"),
                    dAnzahlTomas = Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Tomas"),

                    //---Naechte von Beginn der Nutzung ixnedex
                    dNaechteBooking = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Booking"),
                    dNaechteIxneDex = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "ixnedex"),
                    dNaechteExpedia = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Expedia"),
                    dNaechteHrs = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Hrs"),
                    dNaechteGoogle = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Google"),
                    dNaechteLanlavik = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Lanlavik"),
                    dNaechteSeekda = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Seekda"),
                    dNaechteTravelseller = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Travelseller"),
                    dNaechteKurzurlaub = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Kurzurlaub"),
                    dNaechteKurzmalweg = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Kurzmalweg"),
                    dNaechteFeratel = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Feratel"),
                    dNaechteTomas = Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Tomas"),

                    //---Umsatz von Beginn der Nutzung ixnedex
                    dUmsatzBooking = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Booking"),
                    dUmsatzIxneDex = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "ixnedex"),
                    dUmsatzExpedia = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Expedia"),
                    dUmsatzHrs = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Hrs"),
                    dUmsatzGoogle = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Google"),
                    dUmsatzLanlavik = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Lanlavik"),
                    dUmsatzSeekda = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Seekda"),
                    dUmsatzTravelseller = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Travelseller"), 
                    dUmsatzKurzurlaub = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Kurzurlaub"),
                    dUmsatzKurzmalweg = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Kurzmalweg"),
                    dUmsatzFeratel = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Feratel"),
                    dUmsatzTomas = Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Tomas"),
                };

                //---Zusätzlich Angebotmanager, sofern vorhanden aus dem Angebotmanager mit in ixnedex aufnehmen!
                cHome.dAnzahlIxneDex += Get_GesamtSystem(sHotelId, "ANZAHL_GESAMT", "Angebotmanager");
                // STATISTIK keeps Angebotmanager under its own SYSTEM value, so it can only be
                // added after the initializer has set the ixnedex total. Example: ixnedex 40
                // bookings and Angebotmanager 5 give dAnzahlIxneDex 45.
                cHome.dNaechteIxneDex += Get_GesamtSystem(sHotelId, "NAECHTE_GESAMT", "Angebotmanager");
                // No other portal field gets such an addition; only the three ixnedex fields
                // include Angebotmanager.
                cHome.dUmsatzIxneDex += Get_GesamtSystem(sHotelId, "UMSATZ_GESAMT", "Angebotmanager");

                //---Hoteldaten greifen
                DataTable DataTable_Temp = cSQL.Get_DataFromDatabase("select HOTELNAME, WAEHRUNG from HOTEL where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId) + "'");
                // If several HOTEL rows match, each pass overwrites name and currency, so the last
                // row stands; with no matching row both fields keep the values Home carries on
                // creation.
                for (Int32 iI = 0; iI < DataTable_Temp.Rows.Count; iI++)
                {
                    // The "STRING" tag asks Check_NullValues for a string-ready value before
                    // ToString is called.
                    cHome.sHotelname = cFunctions.Check_NullValues(DataTable_Temp.Rows[iI]["HOTELNAME"], "STRING").ToString();
                    // The "INT" result is unboxed straight into EnumWaehrung, which needs a boxed
                    // value of the enum's underlying type; otherwise an InvalidCastException goes
                    // to the catch below.
                    cHome.enumWaehrung = (EnumWaehrung)cFunctions.Check_NullValues(DataTable_Temp.Rows[iI]["WAEHRUNG"], "INT");
                }


                //---Schnellzugriffe ermitteln
                cHome.ListSchnellzugriff = Get_Schnellzugriffe(sHotelId);


                // The quick-access list was fetched last, and a failure there never reaches this
                // catch, because Get_Schnellzugriffe logs and returns an empty list instead of
                // throwing.
                return cHome;
            }
            catch (Exception ex)
            {
                // Logs hotel id, class, method, message and stack trace, then rethrows with throw,
                // so the caller receives the original exception. Errors from the private helpers
                // are logged there first and again here.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion


        #region Funktion: Get_Schnellzugriffe(sHotelId)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 30.08.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- sHotelId     HotelId
        //---
        //-------------------------
        private List<Schnellzugriff> Get_Schnellzugriffe(string sHotelId)
        {
            // Only rows whose AKTIV text equals true.ToString(), that is "True", are read, so a
            // row deactivated by Check_SchnellzugriffeParameter is gone from the next call on.
            try
            {
                // Filled only with entries that pass the period check, then replaced by a sorted
                // copy before returning.
                List<Schnellzugriff> ListSchnellzugriff = new List<Schnellzugriff>();

                //---Schnellzugriffe ermitteln
                DataTable DataTable_Seiten = cSQL.Get_DataFromDatabase("select * from SCHNELLZUGRIFF where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId) + "' and AKTIV='" + true.ToString() + "'");
                // A null table from the query skips the loop, and the method returns an empty
                // list.
                if (DataTable_Seiten != null)
                {
                    // Controller names are compared after Trim and ToUpper, so " Preise " and
                    // "PREISE" both count as period-based. For those nine controllers the row's ID
                    // is read as a Guid and handed to the check, which may update the database
                    // while this loop is still running.
                    for (int iI = 0; iI < DataTable_Seiten.Rows.Count; iI++)
                    {
                        // Entries for any controller outside the period list are always shown;
                        // only the nine period-based controllers can turn this to false.
                        Boolean bDarstellen = true;

                        //---Seiten
                        Schnellzugriff cSchnellzugriff = new Schnellzugriff()
                        {
                            sAction = cFunctions.Check_NullValues(DataTable_Seiten.Rows[iI]["ACTION"], "STRING").ToString(),
                            sController = cFunctions.Check_NullValues(DataTable_Seiten.Rows[iI]["CONTROLLER"], "STRING").ToString(),
                            sParameter = cFunctions.Check_NullValues(DataTable_Seiten.Rows[iI]["PARAMETER"], "STRING").ToString(),
                            sRouteId = cFunctions.Check_NullValues(DataTable_Seiten.Rows[iI]["ROUTE_ID"], "STRING").ToString(),
                            sBezeichnungDeutsch = cFunctions.Check_NullValues(DataTable_Seiten.Rows[iI]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString(),
                            sBezeichnungEnglisch = cFunctions.Check_NullValues(DataTable_Seiten.Rows[iI]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString()
                        };

                        //---Sonderbehandlung Zeitraumbasierende Seiten
                        if (cSchnellzugriff.sController.Trim().ToUpper() == "ARRANGEMENTPREISE" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "PREISE" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "VERFUEGBARKEITEN" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "HPVPZUSCHLAGPREISE" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "KONTINGENTVERFUEGBARKEIT" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "MINDESTAUFENTHALT" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "ABREISE" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "ANREISE" ||
                            cSchnellzugriff.sController.Trim().ToUpper() == "BUCHUNGSGARANTIE")
                            bDarstellen = Check_SchnellzugriffeParameter(cSchnellzugriff.sParameter, cSchnellzugriff.sRouteId, sHotelId, (Guid)cFunctions.Check_NullValues(DataTable_Seiten.Rows[iI]["ID"], "GUID"));


                        //Nur Daten darstellen, wenn das in Ordnung ist
                        if (bDarstellen)
                        {
                            // Entries reaching here passed the check or are not period-based.
                            // Skipped ones have either just been set inactive in the database or
                            // made the check throw and log.
                            ListSchnellzugriff.Add(cSchnellzugriff);
                        }

                    }
                }

                //---sortieren
                ListSchnellzugriff = ListSchnellzugriff.OrderBy(o => o.sBezeichnungDeutsch).ToList();


                // OrderBy sorts by the German label only and keeps database order for equal
                // labels; the English label plays no part in the order.
                return ListSchnellzugriff;
            }
            catch (Exception ex)
            {
                // Unlike Get_Home, this catch does not rethrow. It returns an empty list, so a
                // failing quick-access query still lets Get_Home return the statistics.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return new List<Schnellzugriff>();
            }
        }
        #endregion


        #region Funktion: Check_SchnellzugriffeParameter(sParameter, sRoute, sHotelId)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 21.02.2012   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- sParameter "iJahr=2011&iMonat=2&sIBE=False&sDevice=Desktop" 
        //--- sRoute     "2011"
        //--- sHotelID   Hotel ID
        //---
        //-------------------------
        private Boolean Check_SchnellzugriffeParameter(string sParameter, string sRoute, string sHotelId, Guid SchnellzugriffId)
        {
            // Reads year and month out of a query string such as
            // "iJahr=2011&iMonat=2&sIBE=False&sDevice=Desktop", which gives sJahr "2011" and
            // sMonat "2".
            try
            {
                //--- Prüfung, ob ein Jahr vergangen ist, dann den Schnellzugriff deaktivieren 
                //--- auf weiter vorn liegende Monate sollte nicht deaktiviert werden
                string[] sSchnellzugriffParameter = sParameter.Split('&');
                // Empty text means no month key was found; the comparison below then ignores the
                // month.
                string sMonat = "";
                // Empty text means no year key was found, and the route id takes its place below.
                string sJahr = "";
                // Each piece is matched with Contains on its upper-cased text, so any spelling
                // case is accepted and a later matching piece overwrites an earlier one. The value
                // is the text after the first "=". A piece without "=" gets IndexOf -1, so
                // Substring(0) keeps the whole piece, and it later fails number conversion.
                for (int iI = 0; iI < sSchnellzugriffParameter.Length; iI++)
                {
                    if (sSchnellzugriffParameter[iI].Trim().ToUpper().Contains("IMONAT"))
                        sMonat = sSchnellzugriffParameter[iI].Substring(sSchnellzugriffParameter[iI].IndexOf("=") + 1);
                    if (sSchnellzugriffParameter[iI].Trim().ToUpper().Contains("IJAHR"))
                        sJahr = sSchnellzugriffParameter[iI].Substring(sSchnellzugriffParameter[iI].IndexOf("=") + 1);
                }

                // Without an iJahr key the route id serves as the year, for example route "2011".
                if (sJahr == "")
                    sJahr = sRoute;


                   // Traced with today in March 2012: year 2011 is deactivated; 2012 with month 2
                   // is deactivated; 2012 with month 3 is kept, because the test is strictly less;
                   // 2012 with no month is kept, because sMonat != "" stops before converting;
                   // 2013 is kept.
                   if (Convert.ToInt32(sJahr) < DateTime.Now.Year || 
                    (Convert.ToInt32(sJahr) == DateTime.Now.Year && sMonat !="" && Convert.ToInt32(sMonat) < DateTime.Now.Month))
                    {
                        // Sets only this row inactive, by its ID, before returning, so
                        // Get_Schnellzugriffe no longer selects it on later calls.
                        cSQL.Save_DataToDatabase("update SCHNELLZUGRIFF set AKTIV='" + false.ToString() + "' where ID='" + SchnellzugriffId + "'");

                        // false keeps the entry out of the current list as well, not just future
                        // ones.
                        return false;
                    }
                    else
                    {
                        // Current and future periods stay active and shown.
                        return true;
                    }
            }
            catch (Exception ex)
            {
                // A non-numeric year or month, or an empty year together with an empty route,
                // makes Convert.ToInt32 throw. The entry is hidden for this call only; no update
                // runs, so the row stays active and is checked again on the next call.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion


        #region Funktion: Get_AnzahlAktuell(sHotelId)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 19.03.2012   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- sHotelId     Hotel Id
        //---
        //-------------------------
        private Double Get_AnzahlAktuell(string sHotelId)
        {
            // Adds up the current month's booking count over every STATISTIK row of type
            // ANZAHL_GESAMT for this hotel and year. There is no SYSTEM filter, so all systems,
            // Angebotmanager included, count toward the figure.
            try
            {
                // Starts at 0, which is also the result when no row matches.
                Double dWert = 0;
                // Set to the STATISTIK column of the current month by the switch below.
                string sMonat = "";

                // Maps the month number to the capitalised German column name, written without
                // umlaut, so March is MAERZ. DateTime.Now.Month is always 1 to 12, so sMonat is
                // always set.
                switch (DateTime.Now.Month)
                {
                    case 1:
                        sMonat = "JANUAR";
                        break;
                    case 2:
                        sMonat = "FEBRUAR";
                        break;
                    case 3:
                        sMonat = "MAERZ";
                        break;
                    case 4:
                        sMonat = "APRIL";
                        break;
                    case 5:
                        sMonat = "MAI";
                        break;
                    case 6:
                        sMonat = "JUNI";
                        break;
                    case 7:
                        sMonat = "JULI";
                        break;
                    case 8:
                        sMonat = "AUGUST";
                        break;
                    case 9:
                        sMonat = "SEPTEMBER";
                        break;
                    case 10:
                        sMonat = "OKTOBER";
                        break;
                    case 11:
                        sMonat = "NOVEMBER";
                        break;
                    case 12:
                        sMonat = "DEZEMBER";
                        break;
                }

                // Year and month are read in separate DateTime.Now calls; the year filters rows
                // and the month picks the column.
                DataTable DataTable_Temp = cSQL.Get_DataFromDatabase("select * from STATISTIK where HOTEL_ID='" + 
                    cFunctions.Check_Eingaben(sHotelId) + "' and JAHR='" + DateTime.Now.Year.ToString() + "' and TYP='ANZAHL_GESAMT'");
                // Example in March: rows with MAERZ 3 for Booking and 5 for ixnedex give 8.
                for (Int32 iI = 0; iI < DataTable_Temp.Rows.Count; iI++)
                {
                    dWert += Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iI][sMonat], "DOUBLE"));
                }

                // A plain count stored as Double, because it is read through the "DOUBLE"
                // conversion like the revenue.
                return dWert;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows to Get_Home, which logs the same failure a second time before passing
                // it on.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_NaechteAktuell(sHotelId)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 19.03.2012   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- sHotelId     Hotel Id
        //---
        //-------------------------
        private Double Get_NaechteAktuell(string sHotelId)
        {
            // Same as Get_AnzahlAktuell but for type NAECHTE_GESAMT, so it sums nights for the
            // current month across all systems.
            try
            {
                // Stays 0 when no row matches.
                Double dWert = 0;
                string sMonat = "";

                // A copy of the month mapping in Get_AnzahlAktuell and Get_UmsatzAktuell; a change
                // to the column names has to be made in all three.
                switch (DateTime.Now.Month)
                {
                    case 1:
                        sMonat = "JANUAR";
                        break;
                    case 2:
                        sMonat = "FEBRUAR";
                        break;
                    case 3:
                        sMonat = "MAERZ";
                        break;
                    case 4:
                        sMonat = "APRIL";
                        break;
                    case 5:
                        sMonat = "MAI";
                        break;
                    case 6:
                        sMonat = "JUNI";
                        break;
                    case 7:
                        sMonat = "JULI";
                        break;
                    case 8:
                        sMonat = "AUGUST";
                        break;
                    case 9:
                        sMonat = "SEPTEMBER";
                        break;
                    case 10:
                        sMonat = "OKTOBER";
                        break;
                    case 11:
                        sMonat = "NOVEMBER";
                        break;
                    case 12:
                        sMonat = "DEZEMBER";
                        break;
                }

                // Only the hotel id passes through Check_Eingaben; the type is a fixed literal in
                // the text.
                DataTable DataTable_Temp = cSQL.Get_DataFromDatabase("select * from STATISTIK where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId) +
                    "' and JAHR='" + DateTime.Now.Year.ToString() + "' and TYP='NAECHTE_GESAMT'");
                // Example in July: JULI values 12 and 30 from two systems give 42 nights.
                for (Int32 iI = 0; iI < DataTable_Temp.Rows.Count; iI++)
                {
                    dWert += Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iI][sMonat], "DOUBLE"));
                }


                // Result goes straight into Home.dNaechte in Get_Home.
                return dWert;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Logged here and again in Get_Home after the rethrow.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_UmsatzAktuell(sHotelId)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 19.03.2012   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- sHotelId     Hotel Id
        //---
        //-------------------------
        private Double Get_UmsatzAktuell(string sHotelId)
        {
            // Same as the two methods above but for type UMSATZ_GESAMT, giving the current month's
            // revenue across all systems for this hotel.
            try
            {
                // Stays 0 when no row matches.
                Double dWert = 0;
                string sMonat = "";

                // Third copy of the month-to-column mapping; all three must name the same columns.
                switch (DateTime.Now.Month)
                {
                    case 1:
                        sMonat = "JANUAR";
                        break;
                    case 2:
                        sMonat = "FEBRUAR";
                        break;
                    case 3:
                        sMonat = "MAERZ";
                        break;
                    case 4:
                        sMonat = "APRIL";
                        break;
                    case 5:
                        sMonat = "MAI";
                        break;
                    case 6:
                        sMonat = "JUNI";
                        break;
                    case 7:
                        sMonat = "JULI";
                        break;
                    case 8:
                        sMonat = "AUGUST";
                        break;
                    case 9:
                        sMonat = "SEPTEMBER";
                        break;
                    case 10:
                        sMonat = "OKTOBER";
                        break;
                    case 11:
                        sMonat = "NOVEMBER";
                        break;
                    case 12:
                        sMonat = "DEZEMBER";
                        break;
                }

                // Amounts are summed as stored, with no currency conversion; Get_Home reads the
                // hotel currency separately.
                DataTable DataTable_Temp = cSQL.Get_DataFromDatabase("select * from STATISTIK where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId) + 
                    "' and JAHR='" + DateTime.Now.Year.ToString() + "' and TYP='UMSATZ_GESAMT'");
                for (Int32 iI = 0; iI < DataTable_Temp.Rows.Count; iI++)
                {
                    // Example in May: MAI values 1000.5 and 250 give 1250.5.
                    dWert += Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iI][sMonat], "DOUBLE"));
                }


                // Result goes into Home.dUmsatz in Get_Home.
                return dWert;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows to Get_Home, which logs again and rethrows.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_GesamtSystem(sHotelId, sTyp, sSystem)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 22.03.2012   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- sHotelId     Hotel Id
        //--- sTyp         ANZAHL_GESAMT, NAECHTE_GESAMT oder UMSATZ_GESAMT
        //--- sSystem      Buchungssystem oder Portal, zb. ixnedex
        //---
        //-------------------------
        private Double Get_GesamtSystem(string sHotelId, string sTyp, string sSystem)
        {
            // Unlike the *Aktuell methods, which read one month column over all systems, this
            // reads the GESAMT column for one type and one system in the current year.
            try
            {
                // Stays 0 when no row matches, so a system with no statistics shows zero.
                Double dWert = 0;

                // sTyp and sSystem are placed into the SQL text as passed; only the hotel id goes
                // through Check_Eingaben. Every caller in this class passes fixed literals, and
                // the system must match the stored spelling, such as "ixnedex".
                DataTable DataTable_Temp = cSQL.Get_DataFromDatabase("select * from STATISTIK where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId) + "' and JAHR='" + 
                    DateTime.Now.Year.ToString() + "' and TYP='" + sTyp + "' and SYSTEM='" + sSystem + "'");
                // Example: two Booking rows with GESAMT 120 and 30 give 150.
                for (Int32 iI = 0; iI < DataTable_Temp.Rows.Count; iI++)
                {
                    dWert += Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iI]["GESAMT"], "DOUBLE"));
                }


                // Get_Home calls this 39 times per request.
                return dWert;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows to Get_Home, which logs again.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_UmsatzGesamtIxneDex
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 12.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung

        //---
        //-------------------------
        public Home Get_UmsatzGesamtIxneDex(string sHotelId)
        {
            // Builds twelve monthly revenue entries for ixnedex together with Angebotmanager,
            // split into total, booking, arrangement and cancellation revenue. A null hotel id
            // returns the empty list without querying.
            try
            {
                // Only the hotel id and the month list are set; other fields of this Home are not
                // filled by this method.
                Home cHome = new Home
                {
                    ListUmsatzIxneDex = new List<UmsatzIxneDex>(),
                    sHotelId = sHotelId
                };

                // With a null id the list stays empty and no database query is made.
                if (sHotelId != null)
                {
                    // The month entries must exist before the sums are read.
                    // Get_UmsatzProMonatIxneDex finds its entry by the database month name and
                    // skips months it cannot find. The first argument is only the display label.
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.JanuarKurz, "JANUAR");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.FebruarKurz, "FEBRUAR");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.MaerzKurz, "MAERZ");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.AprilKurz, "APRIL");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.MaiKurz, "MAI");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.JuniKurz, "JUNI");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.JuliKurz, "JULI");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.AugustKurz, "AUGUST");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.SeptemberKurz, "SEPTEMBER");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.OktoberKurz, "OKTOBER");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.NovemberKurz, "NOVEMBER");
                    Add_MonatIxneDex(ref cHome, IxneDex.Translation.Admin.Beschriftung.DezemberKurz, "DEZEMBER");

                    // Four separate queries, one per revenue type, each filling its own field of
                    // the same twelve entries; the order of the four calls does not change the
                    // result.
                    Get_UmsaetzeGesamtIxneDex(ref cHome, "UMSATZ_GESAMT", sHotelId);
                    Get_UmsaetzeGesamtIxneDex(ref cHome, "UMSATZ_BUCHUNG", sHotelId);
                    Get_UmsaetzeGesamtIxneDex(ref cHome, "UMSATZ_ARRANGEMENT", sHotelId);
                    Get_UmsaetzeGesamtIxneDex(ref cHome, "UMSATZ_STORNO", sHotelId);
                }

                // Month entries with no matching rows keep their starting values.
                return cHome;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Helper failures arrive here already logged once, and are logged again before the
                // rethrow.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_UmsaetzeGesamtIxneDex(Home_Temp, sTyp, sHotelId)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 20.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- Home_Temp                    Datenbehälter Home
        //--- sTyp                         Welcher Datensatz
        //--- sHotelId                     sHotelId
        //---
        //-------------------------
        private void Get_UmsaetzeGesamtIxneDex(ref Home Home_Temp, string sTyp, string sHotelId)
        {
            try
            {
                // Rows for ixnedex and Angebotmanager are read together and added into the same
                // month entries. Example: January with 1000 and 250 shows 1250.
                DataTable dtTemp = cSQL.Get_DataFromDatabase("select * from STATISTIK where (SYSTEM='ixnedex' or SYSTEM='Angebotmanager') and HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId) +
                    "' and JAHR='" + DateTime.Now.Year.ToString() + "' and TYP='" + cFunctions.Check_Eingaben(sTyp) + "'");
                // Each row overwrites Home_Temp.Id and sHotelId, so afterwards Id holds the ID of
                // the last row read by the last type queried.
                for (Int32 iI = 0; iI < dtTemp.Rows.Count; iI++)
                {
                    Home_Temp.Id = (Guid)cFunctions.Check_NullValues(dtTemp.Rows[iI]["ID"], "GUID");
                    Home_Temp.sHotelId = sHotelId;
                    // Twelve calls per row, one per month column; these names have to match both
                    // the STATISTIK columns and the sMonatDatenbank values created in
                    // Get_UmsatzGesamtIxneDex.
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "JANUAR", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "FEBRUAR", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "MAERZ", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "APRIL", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "MAI", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "JUNI", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "JULI", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "AUGUST", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "SEPTEMBER", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "OKTOBER", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "NOVEMBER", sTyp);
                    Get_UmsatzProMonatIxneDex(ref Home_Temp, dtTemp, iI, "DEZEMBER", sTyp);
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows to Get_UmsatzGesamtIxneDex, which logs again.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_UmsatzProMonatIxneDex(ref Home Home_Temp, DataTable DataTable_Temp, Int32 iIndex, string sSpalte)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 20.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- Home_Temp                    Datenbehälter Home
        //--- DataTable_Temp               Datenbehälter Tabelle
        //--- iIndex                       Datensatz
        //--- sSpalte                      Welche Spalte in der Tabelle
        //--- sTyp                         Umsatz Gesamt, Umsatz Buchung, Umsatz Arrangement, Umsatz Storno
        //---
        //-------------------------
        private void Get_UmsatzProMonatIxneDex(ref Home Home_Temp, DataTable DataTable_Temp, Int32 iIndex, string sSpalte,
            string sTyp)
        {
            try
            {
                // Looks up the month entry created by Add_MonatIxneDex. If the entry is missing,
                // or the type is not one of the four cases, nothing changes.
                UmsatzIxneDex UmsatzIxneDex_Temp =
                    Home_Temp.ListUmsatzIxneDex.FirstOrDefault(o => o.sMonatDatenbank == sSpalte);

                // A month name with no entry is skipped quietly rather than raising an error.
                if (UmsatzIxneDex_Temp != null)
                {
                    // Adds with +=, so ixnedex and Angebotmanager rows, and several rows of one
                    // system, accumulate in the same month. An sTyp outside the four cases leaves
                    // the entry unchanged.
                    switch (sTyp)
                    {
                        // Every case reads the same month column of the same row and differs only
                        // in the target field.
                        case "UMSATZ_GESAMT":
                            UmsatzIxneDex_Temp.dUmsatzGesamt +=
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "UMSATZ_BUCHUNG":
                            UmsatzIxneDex_Temp.dUmsatzBuchung +=
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "UMSATZ_ARRANGEMENT":
                            UmsatzIxneDex_Temp.dUmsatzArrangement +=
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "UMSATZ_STORNO":
                            UmsatzIxneDex_Temp.dUmsatzStorno +=
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs with the hotel id stored on Home_Temp, since this method takes no separate
                // id.
                cFunctions.Write_ProtokollFehler(Home_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion


        #region Funktion: Add_MonatIxneDex(ref Home Home_Temp, string sMonat, string sMonatDatenbank)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 20.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- Home_Temp                    Datenbehälter Home
        //--- sMonat                       Monatsbezeichnung     
        //--- sMonatDatenbank              Monatsbezeichnung Datenbank     
        //---
        //-------------------------
        private void Add_MonatIxneDex(ref Home Home_Temp, string sMonat, string sMonatDatenbank)
        {
            // Entries are appended in call order, giving a list from January to December. Adding a
            // month twice creates a second entry, and FirstOrDefault would then fill only the
            // first one.
            try
            {
                UmsatzIxneDex UmsatzIxneDex_Temp = new UmsatzIxneDex()
                {
                    sMonat = sMonat,
                    sMonatDatenbank = sMonatDatenbank
                };
                // Home_Temp is changed in place; the ref parameter is not reassigned.
                Home_Temp.ListUmsatzIxneDex.Add(UmsatzIxneDex_Temp);
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(Home_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Funktion: Get_UmsatzGesamtPortale
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 25.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung

        //---
        //-------------------------
        public Home Get_UmsatzGesamtPortale(string sHotelId)
        {
            // Builds twelve month entries holding each channel's UMSATZ_GESAMT revenue for the
            // current year; a null hotel id returns the empty list.
            try
            {
                // Only the hotel id and ListUmsatzPortale are set here.
                Home cHome = new Home
                {
                    ListUmsatzPortale = new List<UmsatzPortale>(),
                    sHotelId = sHotelId
                };

                // Without an id no query runs and the list stays empty.
                if (sHotelId != null)
                {
                    // As with the ixnedex breakdown, the month entries must be created before any
                    // channel is read.
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.JanuarKurz, "JANUAR");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.FebruarKurz, "FEBRUAR");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.MaerzKurz, "MAERZ");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.AprilKurz, "APRIL");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.MaiKurz, "MAI");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.JuniKurz, "JUNI");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.JuliKurz, "JULI");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.AugustKurz, "AUGUST");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.SeptemberKurz, "SEPTEMBER");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.OktoberKurz, "OKTOBER");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.NovemberKurz, "NOVEMBER");
                    Add_MonatPortale(ref cHome, IxneDex.Translation.Admin.Beschriftung.DezemberKurz, "DEZEMBER");

                    // Thirteen queries in all, one per system. Their order does not matter,
                    // because ixnedex and Angebotmanager both add to one field and every other
                    // system writes only its own field.
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "ixnedex");
                    // Angebotmanager is read as its own system but counts toward the ixnedex
                    // column in Get_UmsatzProMonatPortale.
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Angebotmanager");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Expedia");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Booking");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Hrs");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Google");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Lanlavik");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Seekda");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Travelseller");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Kurzurlaub");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Kurzmalweg");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Feratel");
                    Get_UmsaetzeGesamtPortale(ref cHome, "UMSATZ_GESAMT", sHotelId, "Tomas");
                }

                // Month entries without data keep their starting values.
                return cHome;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Helper failures arrive already logged and are logged again before the rethrow.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_UmsaetzeGesamtPortale
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 25.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- Home_Temp                    Datenbehälter Home
        //--- sTyp                         Umsatzgesamt
        //--- sHotelId                     sHotelId
        //--- sSystem                      Welches Portal
        //---
        //-------------------------
        private void Get_UmsaetzeGesamtPortale(ref Home Home_Temp, string sTyp, string sHotelId, string sSystem)
        {
            try
            {
                // The system name goes into the SQL text as passed, while hotel id and type pass
                // through Check_Eingaben.
                DataTable dtTemp = cSQL.Get_DataFromDatabase("select * from STATISTIK where SYSTEM='" + sSystem + "' and HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId) + 
                    "' and JAHR='" + DateTime.Now.Year.ToString() + "' and TYP='" + cFunctions.Check_Eingaben(sTyp) + "'");
                // Id and sHotelId are overwritten per row, so Id ends as the last row's ID.
                for (Int32 iI = 0; iI < dtTemp.Rows.Count; iI++)
                {
                    Home_Temp.Id = (Guid)cFunctions.Check_NullValues(dtTemp.Rows[iI]["ID"], "GUID");
                    Home_Temp.sHotelId = sHotelId;
                    // Month names here must equal the STATISTIK columns and the sMonatDatenbank
                    // values from Add_MonatPortale.
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "JANUAR",sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "FEBRUAR", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "MAERZ", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "APRIL", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "MAI", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "JUNI", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "JULI", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "AUGUST", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "SEPTEMBER", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "OKTOBER", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "NOVEMBER", sSystem);
                    Get_UmsatzProMonatPortale(ref Home_Temp, dtTemp, iI, "DEZEMBER", sSystem);
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows to Get_UmsatzGesamtPortale, which logs again.
                throw;
            }
        }
        #endregion


        #region Funktion: Get_UmsatzProMonatPortale(ref Home Home_Temp, DataTable DataTable_Temp, Int32 iIndex, string sSpalte, string sSystem)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 25.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- Home_Temp                    Datenbehälter Home
        //--- DataTable_Temp               Datenbehälter Tabelle
        //--- iIndex                       Datensatz
        //--- sSpalte                      Welche Spalte in der Tabelle
        //--- sSystem                      Um welches Portal es geht
        //---
        //-------------------------
        private void Get_UmsatzProMonatPortale(ref Home Home_Temp, DataTable DataTable_Temp, Int32 iIndex, string sSpalte,
            string sSystem)
        {
            try
            {
                // Finds the entry made by Add_MonatPortale by its database month name.
                UmsatzPortale UmsatzPortale_Temp =
                    Home_Temp.ListUmsatzPortale.FirstOrDefault(o => o.sMonatDatenbank == sSpalte);

                // A month without an entry is skipped and nothing changes.
                if (UmsatzPortale_Temp != null)
                {
                    // Only the ixnedex field adds up; every other portal assigns with =, so with
                    // several rows for one portal the last row's value stands. Example for
                    // January: Expedia rows 100 and 40 give 40, while ixnedex 100 and
                    // Angebotmanager 40 give 140. An unknown system name falls through with no
                    // change.
                    switch (sSystem)
                    {
                        // ixnedex and Angebotmanager are added into one field, so both contribute
                        // to the same monthly figure.
                        case "ixnedex":
                            {UmsatzPortale_Temp.dUmsatzIxneDex += Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte], "DOUBLE"));}
                            break;
                        case "Angebotmanager":
                            {UmsatzPortale_Temp.dUmsatzIxneDex += Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte], "DOUBLE"));}
                            break;
                        // Assignment, not addition: each query returns this portal's rows only, so
                        // a single row per year fills the field exactly.
                        case "Expedia":
                            UmsatzPortale_Temp.dUmsatzExpedia =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Booking":
                            UmsatzPortale_Temp.dUmsatzBooking =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Hrs":
                            UmsatzPortale_Temp.dUmsatzHrs =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Google":
                            UmsatzPortale_Temp.dUmsatzGoogle =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Lanlavik":
                            UmsatzPortale_Temp.dUmsatzLanlavik =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Seekda":
                            UmsatzPortale_Temp.dUmsatzSeekda =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Travelseller":
                            UmsatzPortale_Temp.dUmsatzTravelseller =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Kurzurlaub":
                            UmsatzPortale_Temp.dUmsatzKurzurlaub =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Kurzmalweg":
                            UmsatzPortale_Temp.dUmsatzKurzmalweg =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Feratel":
                            UmsatzPortale_Temp.dUmsatzFeratel =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                        case "Tomas":
                            UmsatzPortale_Temp.dUmsatzTomas =
                                Convert.ToDouble(cFunctions.Check_NullValues(DataTable_Temp.Rows[iIndex][sSpalte],
                                    "DOUBLE"));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs with the hotel id held by Home_Temp, since this method has no id parameter.
                cFunctions.Write_ProtokollFehler(Home_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion


        #region Funktion: Add_MonatPortale(ref Home Home_Temp, string sMonat, string sMonatDatenbank)
        //-------------------------
        //---
        //--- Historie
        //---
        //--- Datum        Was
        //--- 25.09.2011   Erstellung Funktion   
        //---
        //--- Übergabe     Bedeutung
        //--- Home_Temp                    Datenbehälter Home
        //--- sMonat                       Monatsbezeichnung     
        //--- sMonatDatenbank              Monatsbezeichnung Datenbank     
        //---
        //-------------------------
        private void Add_MonatPortale(ref Home Home_Temp, string sMonat, string sMonatDatenbank)
        {
            try
            {
                // Adds one empty month entry for the channel breakdown. As with the ixnedex list,
                // sMonatDatenbank has to match a STATISTIK column name.
                UmsatzPortale UmsatzPortale_Temp = new UmsatzPortale
                {
                    sMonat = sMonat, sMonatDatenbank = sMonatDatenbank
                };
                // Appended in call order, so the list runs from January to December as the calls
                // in Get_UmsatzGesamtPortale are made.
                Home_Temp.ListUmsatzPortale.Add(UmsatzPortale_Temp);
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(Home_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows to Get_UmsatzGesamtPortale, which logs the failure again.
                throw;
            }
        }
        #endregion


        #endregion
    }
}
