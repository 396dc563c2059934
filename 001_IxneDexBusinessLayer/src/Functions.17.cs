using System;
using System.Collections.Generic;
using System.Linq;
using IxneDex.Database;
using System.Data;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer
{
	public partial class Functions
	{
        /// <summary>
        /// Diese Funktion prüft, ob die Kategorie für ein bestimmtes Jahr garantiert ist.
        /// </summary>
        /// <param name="sHotelId">Die ID des bestimmten Hotels.</param>
        /// <param name="KategorieId">Die ID der bestimmten Kategorie, für die die Buchungsgarantie geprüft werden soll.</param>
        /// <param name="Anreise">Die Anreise, gegenüber der geprüft werden soll.</param>
        /// <param name="Abreise">Die Abreise, gegenüber der geprüft und geschaut werden soll.</param>
        /// <returns>Ob die Kategorie im angegebenen Zeitraum garantiert ist aus true oder false bestehend zurückgegeben wird.</returns>
        public bool Check_Buchungsgarantie(string sHotelId, Guid KategorieId, string Anreise, string Abreise)
        {
            try
            {
                return Check_Buchungsgarantie(sHotelId, KategorieId, Convert.ToDateTime(Anreise), Convert.ToDateTime(Abreise));
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion prüft, ob die Kategorie für ein bestimmtes Jahr garantiert ist.
        /// </summary>
        /// <param name="sHotelId">Die ID das bestimmten Hotel.</param>
        /// <param name="KategorieId">Die ID der bestimmten Kategorie, für die die Buchungsgarantie geprüft werden soll.</param>
        /// <param name="Anreise">Die Anreise, gegenüber der geprüft werden soll.</param>
        /// <param name="Abreise">Die Abreise, gegenüber der geprüft und geschaut werden soll.</param>
        /// <returns>Ob die Kategorie im angegebenen Zeitraum garantiert ist aus true oder false bestehend zurückgegeben wird.</returns>
        public bool Check_Buchungsgarantie(string sHotelId, Guid KategorieId, DateTime Anreise, DateTime Abreise)
        {
            try
            {
                // Abreise is the departure day, and that night is not stayed, so the checked range
                // ends on the last night. For example, arrival 30.12 and departure 02.01 checks
                // 30.12 through 01.01.
                Abreise = Abreise.AddDays(-1);
                bool bCheck = false;

                // The day columns TAG001 to TAG366 belong to one row per year, so a range that
                // crosses New Year has to be queried one year at a time. Querying it as a single
                // range would build day columns from the wrong year.
                if (Anreise.Year != Abreise.Year)
                {
                    //in x Jahre einteilen
                    for (int iZaehler_Jahr = Anreise.Year; iZaehler_Jahr <= Abreise.Year; iZaehler_Jahr++)
                    {
                        //wenn das erste Jahr, dann bis Silvester des jeweiligen Jahres
                        if (iZaehler_Jahr == Anreise.Year)
                        {
                            bCheck = Check_BuchungsgarantieTage(sHotelId, KategorieId, Anreise, new DateTime(Anreise.Year, 12, 31));
                        }
                        //ansonsten für das letzte Jahr vom 1.1. bis Abreise
                        else if (iZaehler_Jahr == Abreise.Year)
                        {
                            bCheck = Check_BuchungsgarantieTage(sHotelId, KategorieId, new DateTime(Abreise.Year, 1, 1), Abreise);
                            //für alle weiteren Jahre vom 1.1. bis 31.12. des Jahres
                        }
                        else
                        {
                            bCheck = Check_BuchungsgarantieTage(sHotelId, KategorieId, new DateTime(iZaehler_Jahr, 1, 1), new DateTime(iZaehler_Jahr, 12, 31));
                        }

                        // The method returns on the first year that has a guaranteed day, so later
                        // years are never queried. A range is guaranteed as soon as any single day
                        // in it is guaranteed.
                        if (bCheck == true)
                            return true;
                    }
                }
                else
                { //ansonsten direkt mit dem angegebenen Zeitraum prüfen
                    // Anreise and Abreise lie in the same year here, so one query covers the whole
                    // range. If departure is the day after arrival, start and end are the same
                    // day.
                    bCheck = Check_BuchungsgarantieTage(sHotelId, KategorieId, Anreise, Abreise);
                }

                return bCheck;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion prüft die entsprechenden Buchungsgarantie-Tage, wenn die Funktion "Check_Buchungsgarantie" verwendet wird.
        /// </summary>
        /// <param name="sHotelId">Die ID des bestimmten Hotels.</param>
        /// <param name="KategorieId">Die ID der bestimmten Kategorie, für die die Buchungsgarantie geprüft werden soll.</param>
        /// <param name="DateTime_Start">Der Startzeitpunkt.</param>
        /// <param name="DateTime_Ende">Der Endzeitpunkt.</param>
        /// <returns>Ob der angegebene Zeitraum garantiert ist, welcher als true oder false zurückgegeben wird.</returns>
        private bool Check_BuchungsgarantieTage(string sHotelId, Guid KategorieId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            SqlFunctions SqlFunctions_Main = new SqlFunctions();
            try
            {
                string sSpalten = "ID, HOTEL_ID, JAHR";

                //Tage von x bis y zusammen bauen
                for (int iZaehler = DateTime_Start.DayOfYear; iZaehler <= DateTime_Ende.DayOfYear; iZaehler++)
                {
                    // The day number is padded to three digits so that it matches the column
                    // names. For example, day 5 gives TAG005 and day 45 gives TAG045.
                    sSpalten += ", TAG" + iZaehler.ToString().PadLeft(3, '0');
                }

                // The year is taken from the start date only. This is correct only because the
                // callers have already split the range at year boundaries.
                DataTable DataTable_Import = SqlFunctions_Main.Get_DataFromDatabase("select " + sSpalten + " from BUCHUNGSGARANTIE where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                for (int iZaehler_Zeilen = 0; iZaehler_Zeilen < DataTable_Import.Rows.Count; iZaehler_Zeilen++)
                {
                    for (int iZaehler_Spalten = 0; iZaehler_Spalten < DataTable_Import.Columns.Count; iZaehler_Spalten++)
                    {
                        //nur die Tagesspalten prüfen, nicht ID, HOTEL_ID, JAHR
                        if (DataTable_Import.Columns[iZaehler_Spalten].ColumnName.Length > 3 && DataTable_Import.Columns[iZaehler_Spalten].ColumnName.Substring(0, 3) == "TAG" && (Convert.ToBoolean(DataTable_Import.Rows[iZaehler_Zeilen][iZaehler_Spalten]) == true))
                        {
                            return true;
                        }
                    }
                }
                // False is also returned when no row exists for the hotel, category and year.
                return false;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion prüft, ob für den angegebenen Zeitraum, Tabelle (SaisonKategorie, MindestaufenthaltSaison, ReleaseableEarly)... etc. eine Verfuegbarkeit hinterlegt wurde.
        /// </summary>
        /// <param name="sTabelle">Die ID der bestimmten Tabelle, auf die geprüft werden soll.</param>
        /// <param name="sSpalteId">Der Namen der Spalte der angegebenen Tabelle.</param>
        /// <param name="sId">Die ID der bestimmten Kategorie bzw. des entsprechenden Preises der angegebenen Tabelle.</param>
        /// <param name="Anreise">Die Anreise, gegenüber der geprüft werden soll.</param>
        /// <param name="bStatusDatenbank">Ob hier geprüft werden soll, ob nicht -1 hinterlegt ist oder eben bei Preiskategorien ob ein entsprechender Preis hinterlegt ist. Diese Einstellung kommt aus der Datenbank.</param>
        /// <returns>Ob die Kategorie im angegebenen Zeitraum frei ist.</returns>
        public bool Check_Aktiv(string sTabelle, string sSpalteId, string sId, string Anreise, bool bStatusDatenbank = true)
        {
            try
            {
                // For a single arrival day the departure is set to the next day. After the shift
                // in the range overload, exactly the arrival day is checked.
                return Check_Aktiv(sTabelle, sSpalteId, sId, Convert.ToDateTime(Anreise), Convert.ToDateTime(Anreise).AddDays(1), bStatusDatenbank);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion prüft, ob für den angegebenen Zeitraum, Tabelle (SaisonKategorie, MindestaufenthaltSaison, ReleaseableEarly)... etc. eine Verfuegbarkeit hinterlegt wurde.
        /// </summary>
        /// <param name="sTabelle">Die ID der bestimmten Tabelle, auf die geprüft werden soll.</param>
        /// <param name="sSpalteId">Der Namen der Spalte der angegebenen Tabelle.</param>
        /// <param name="sId">Die ID der bestimmten Kategorie bzw. des entsprechenden Preises der angegebenen Tabelle.</param>
        /// <param name="Anreise">Die Anreise, gegenüber der geprüft werden soll.</param>
        /// <param name="bStatusDatenbank">Ob hier geprüft werden soll, ob nicht -1 hinterlegt ist oder eben bei Preiskategorien ob ein entsprechender Preis hinterlegt ist. Diese Einstellung kommt aus der Datenbank.</param>
        /// <returns>Ob die Kategorie im angegebenen Zeitraum frei ist.</returns>
        public bool Check_Aktiv(string sTabelle, string sSpalteId, string sId, DateTime Anreise, bool bStatusDatenbank = true)
        {
            try
            {
                // The departure is the next day, so after the one-day shift only Anreise itself is
                // checked.
                return Check_Aktiv(sTabelle, sSpalteId, sId, Anreise, Anreise.AddDays(1), bStatusDatenbank);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion prüft, ob für den angegebenen Zeitraum, Tabelle (SaisonKategorie, MindestaufenthaltSaison, ReleaseableEarly)... etc. eine Verfuegbarkeit hinterlegt wurde.
        /// </summary>
        /// <param name="sTabelle">Die ID der bestimmten Tabelle, auf die geprüft werden soll.</param>
        /// <param name="sSpalteId">Der Namen der Spalte der angegebenen Tabelle.</param>
        /// <param name="sId">Die ID der bestimmten Kategorie bzw. des entsprechenden Preises der angegebenen Tabelle.</param>
        /// <param name="Anreise">Die Anreise, gegenüber der geprüft werden soll.</param>
        /// <param name="Abreise">Die Abreise, gegenüber der geprüft und geschaut werden soll.</param>
        /// <param name="bStatusDatenbank">Ob hier geprüft werden soll, ob nicht -1 hinterlegt ist oder eben bei Preiskategorien ob ein entsprechender Preis hinterlegt ist. Diese Einstellung kommt aus der Datenbank.</param>
        /// <returns>Ob die Kategorie im angegebenen Zeitraum frei ist.</returns>
        public bool Check_Aktiv(string sTabelle, string sSpalteId, string sId, string Anreise, string Abreise, bool bStatusDatenbank = true)
        {
            try
            {
                return Check_Aktiv(sTabelle, sSpalteId, sId, Convert.ToDateTime(Anreise), Convert.ToDateTime(Abreise), bStatusDatenbank);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion prüft, ob für den angegebenen Zeitraum, Tabelle (SaisonKategorie, MindestaufenthaltSaison, ReleaseableEarly)... etc. eine Verfuegbarkeit hinterlegt wurde.
        /// </summary>
        /// <param name="sTabelle">Die ID der bestimmten Tabelle, auf die geprüft werden soll.</param>
        /// <param name="sSpalteId">Der Namen der Spalte der angegebenen Tabelle.</param>
        /// <param name="sId">Die ID der bestimmten Kategorie bzw. des entsprechenden Preises der angegebenen Tabelle.</param>
        /// <param name="Anreise">Die Anreise, gegenüber der geprüft werden soll.</param>
        /// <param name="Abreise">Die Abreise, gegenüber der geprüft und geschaut werden soll.</param>
        /// <param name="bStatusDatenbank">Ob hier geprüft werden soll, ob nicht -1 hinterlegt ist oder eben bei Preiskategorien ob ein entsprechender Preis hinterlegt ist. Diese Einstellung kommt aus der Datenbank.</param>
        /// <returns>Ob die Kategorie im angegebenen Zeitraum frei ist.</returns>
        public bool Check_Aktiv(string sTabelle, string sSpalteId, string sId, DateTime Anreise, DateTime Abreise, bool bStatusDatenbank = true)
        {
            try
            {
                // The departure day is excluded, as in Check_Buchungsgarantie. For example, 31.12
                // to 02.01 checks 31.12 and 01.01.
                Abreise = Abreise.AddDays(-1);
                // bStatusDatenbank is the value a day is expected to have when it counts as
                // active. The result only flips to the opposite value when a year range returns
                // that opposite value.
                bool bAktiv = bStatusDatenbank;

                if (Anreise.Year != Abreise.Year)
                {
                    //in x Jahre einteilen
                    for (int iZaehler_Jahr = Anreise.Year; iZaehler_Jahr <= Abreise.Year; iZaehler_Jahr++)
                    {
                        //wenn das erste Jahr, dann bis Silvester des jeweiligen Jahres
                        if (iZaehler_Jahr == Anreise.Year)
                        {
                            // A year range that returns !bStatusDatenbank decides the whole range.
                            // A missing year row also returns false, which counts as a hit when
                            // bStatusDatenbank is true.
                            if (Check_AktiveTage(sTabelle, sSpalteId, sId, Anreise, new DateTime(Anreise.Year, 12, 31), bStatusDatenbank) == !bStatusDatenbank)
                            {
                                bAktiv = !bStatusDatenbank;
                            }
                        }
                        //ansonsten für das letzte Jahr vom 1.1. bis Abreise
                        else if (iZaehler_Jahr == Abreise.Year)
                        {
                            if (Check_AktiveTage(sTabelle, sSpalteId, sId, new DateTime(Abreise.Year, 1, 1), Abreise, bStatusDatenbank) == !bStatusDatenbank)
                            {
                                bAktiv = !bStatusDatenbank;
                            }
                            //für alle weiteren Jahre vom 1.1. bis 31.12. des Jahres
                        }
                        else
                        {
                            if (Check_AktiveTage(sTabelle, sSpalteId, sId, new DateTime(iZaehler_Jahr, 1, 1), new DateTime(iZaehler_Jahr, 12, 31), bStatusDatenbank) == !bStatusDatenbank)
                            {
                                bAktiv = !bStatusDatenbank;
                            }
                        }

                        // The method stops at the first year that yields the opposite value, so
                        // all remaining years are skipped.
                        if (bAktiv == !bStatusDatenbank)
                            return bAktiv;
                    }
                }
                else
                { //ansonsten direkt mit dem angegebenen Zeitraum prüfen
                    // The range lies in one year, so the result of the single query is returned
                    // unchanged. This includes the false that comes from a missing row.
                    bAktiv = Check_AktiveTage(sTabelle, sSpalteId, sId, Anreise, Abreise, bStatusDatenbank);
                }

                return bAktiv;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion prüft die entsprechenden Tage, wenn die Funktion "Check_Aktiv" verwendet wird.
        /// </summary>
        /// <param name="sTabelle">Die ID der bestimmten Tabelle, auf die geprüft werden soll.</param>
        /// <param name="sSpalteId">Der Namen der Spalte der angegebenen Tabelle.</param>
        /// <param name="sId">Die ID der bestimmten Kategorie bzw. des entsprechenden Preises der angegebenen Tabelle.</param>
        /// <param name="DateTime_Start">Der Startzeitpunkt</param>
        /// <param name="DateTime_Ende">Der Endzeitpunkt</param>
        /// <param name="bAktiv">Ob hier geprüft werden soll, ob nicht -1 hinterlegt ist oder eben bei Preiskategorien ob ein entsprechender Preis hinterlegt ist. Diese Einstellung kommt aus der Datenbank.</param>
        /// <returns>Ob der angegebene Zeitraum frei ist.</returns>
        private bool Check_AktiveTage(string sTabelle, string sSpalteId, string sId, DateTime DateTime_Start, DateTime DateTime_Ende, bool bAktiv)
        {
            try
            {
                SqlFunctions SqlFunctions_Main = new SqlFunctions();
                string sSpalten = "ID, HOTEL_ID, JAHR";

                //Tage von x bis y zusammen bauen
                for (int iZaehler = DateTime_Start.DayOfYear; iZaehler <= DateTime_Ende.DayOfYear; iZaehler++)
                {
                    // Each column is named TAG plus a three-digit day of the year, for example day
                    // 60 becomes TAG060. Start and end must lie in the same year.
                    sSpalten += ", TAG" + iZaehler.ToString().PadLeft(3, '0');
                }

                // The table and ID column come from callers, so they are quoted as identifiers.
                // The ID is escaped as a string literal. The year is taken from the start only,
                // which relies on the ranges already being split by year.
                DataTable DataTable_Import = SqlFunctions_Main.Get_DataFromDatabase("select " + sSpalten + " from " + Quote_SqlBezeichner(sTabelle) + " where " + Quote_SqlBezeichner(sSpalteId) + "='" + (sId ?? "").Replace("'", "''") + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                if (DataTable_Import.Rows.Count > 0)
                {
                    for (int iZaehler_Zeilen = 0; iZaehler_Zeilen < DataTable_Import.Rows.Count; iZaehler_Zeilen++)
                    {
                        for (int iZaehler_Spalten = 0; iZaehler_Spalten < DataTable_Import.Columns.Count; iZaehler_Spalten++)
                        {
                            //nur die Tagesspalten prüfen, nicht ID, HOTEL_ID, JAHR
                            if (DataTable_Import.Columns[iZaehler_Spalten].ColumnName.Length > 3 && DataTable_Import.Columns[iZaehler_Spalten].ColumnName.Substring(0, 3) == "TAG" && (Convert.ToBoolean(DataTable_Import.Rows[iZaehler_Zeilen][iZaehler_Spalten]) == !bAktiv))
                            {
                                return !bAktiv;
                            }
                        }
                    }
                }
                else
                {
                    // A missing row returns false no matter what bAktiv is. The caller therefore
                    // reads it as inactive when bAktiv is true, and as a deviation when bAktiv is
                    // false.
                    return false; //gibt keine Datensätze
                }
                // Every day column matched the expected value, so the expected value is returned.
                return bAktiv;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Diese Funktion holt das korrekte Datum zurück wenn eines angegeben wird.
        /// </summary>
        /// <param name="sDatum">Hier wird das Datum angegeben.</param>
        /// <returns>Es wird ein korrektes Datum zurückgegeben.</returns>
        public DateTime Get_Datetime(string sDatum)
        {
            try
            {
                // Shorter strings and null are not parsed; the current local time is returned
                // instead. A 10-character date such as 14.01.2011 is the shortest input that gets
                // converted.
                if (sDatum != null && sDatum.Length >= 10)
                {//nur Angaben mit mindestens 10 Zeichen (z.B. 14.01.2011) werden umgewandelt, ansonsten wird das aktuelle Datum zurückgegeben
                    // Parsing uses the current culture. A string that cannot be parsed goes to the
                    // catch block, which also returns the current time.
                    return Convert.ToDateTime(sDatum);
                }
                else
                {
                    return DateTime.Now;
                }
            }
            catch (Exception)
            {
                // This method never throws. Every failure becomes the current local time, so
                // callers cannot tell a bad input apart from "now".
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Diese Funktion rechnet bei der Speicherung(Reservierung) die vom Nutzer[Gast] angegebene Zeit in die des Hotel um.
        /// </summary>
        /// <param name="enumZeitzone">Welches Enum für die Umrechnung angegeben wird.</param>
        /// <param name="sHotelId">Die ID des Hotels wird mitgegeben.</param>
        /// <param name="sDatum">Hier kann ein Datum angegeben werden welches umgerechnet werden kann.</param>
        /// <returns>Der umgerechnete Wert wird zurückgegeben.</returns>
        public DateTime Get_ZeitHotel(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone enumZeitzone, string sHotelId, string sDatum = "")
        {
            try
            {
                string sZeitzone = "";
                // Without sDatum, the current UTC time is converted.
                DateTime dtTime_UTC = DateTime.UtcNow;
                if (!String.IsNullOrWhiteSpace(sDatum))
                {//ein angegebenes Datum wird in UTC umgerechnet
                    DateTime dtDatum = Convert.ToDateTime(sDatum);
                    // The parsed date has DateTimeKind Unspecified, so ToUniversalTime treats it
                    // as local server time. The result therefore depends on the time zone of the
                    // server.
                    dtTime_UTC = dtDatum.ToUniversalTime();
                }
                switch (enumZeitzone)
                {
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1200:
                        // Each inner switch compares the name of the very enum member from the
                        // outer case, so it always matches. The outer case alone decides the
                        // Windows time zone ID.
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1200))
                        {
                            case "UTCM1200":
                                sZeitzone = "Dateline Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1100:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1100))
                        {
                            case "UTCM1100":
                                sZeitzone = "UTC-11";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1000:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1000))
                        {
                            case "UTCM1000":
                                sZeitzone = "Hawaiian Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0900:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0900))
                        {
                            case "UTCM0900":
                                sZeitzone = "Alaskan Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0800:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0800))
                        {
                            case "UTCM0800":
                                sZeitzone = "Pacific Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0700:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0700))
                        {
                            case "UTCM0700":
                                sZeitzone = "Mountain Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0600:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0600))
                        {
                            case "UTCM0600":
                                sZeitzone = "Central Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0500:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0500))
                        {
                            case "UTCM0500":
                                sZeitzone = "Eastern Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0400:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0400))
                        {
                            case "UTCM0400":
                                sZeitzone = "Atlantic Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0330:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0330))
                        {
                            case "UTCM0330":
                                sZeitzone = "Newfoundland Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0300:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0300))
                        {
                            case "UTCM0300":
                                sZeitzone = "E. South America Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0200:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0200))
                        {
                            case "UTCM0200":
                                sZeitzone = "UTC-02";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0100:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0100))
                        {
                            case "UTCM0100":
                                sZeitzone = "Azores Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTC:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTC))
                        {
                            case "UTC":
                                sZeitzone = "GMT Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0100:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0100))
                        {
                            case "UTCP0100":
                                sZeitzone = "Central European Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0200:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0200))
                        {
                            case "UTCP0200":
                                sZeitzone = "GTB Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0300:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0300))
                        {
                            case "UTCP0300":
                                sZeitzone = "Arabic Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0330:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0330))
                        {
                            case "UTCP0330":
                                sZeitzone = "Iran Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0400:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0400))
                        {
                            case "UTCP0400":
                                sZeitzone = "Arabian Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0430:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0430))
                        {
                            case "UTCP0430":
                                sZeitzone = "Afghanistan Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0500:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0500))
                        {
                            case "UTCP0500":
                                sZeitzone = "West Asia Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0530:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0530))
                        {
                            case "UTCP0530":
                                sZeitzone = "India Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0545:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0545))
                        {
                            case "UTCP0545":
                                sZeitzone = "Nepal Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0600:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0600))
                        {
                            case "UTCP0600":
                                sZeitzone = "Central Asia Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0630:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0630))
                        {
                            case "UTCP0630":
                                sZeitzone = "Myanmar Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0700:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0700))
                        {
                            case "UTCP0700":
                                sZeitzone = "SE Asia Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0800:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0800))
                        {
                            case "UTCP0800":
                                sZeitzone = "China Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0900:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0900))
                        {
                            case "UTCP0900":
                                sZeitzone = "Korea Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0930:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0930))
                        {
                            case "UTCP0930":
                                sZeitzone = "AUS Central Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1000:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1000))
                        {
                            case "UTCP1000":
                                sZeitzone = "AUS Eastern Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1100:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1100))
                        {
                            case "UTCP1100":
                                sZeitzone = "Central Pacific Standard Time";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1200:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1200))
                        {
                            case "UTCP1200":
                                sZeitzone = "UTC+12";
                                break;
                        }
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1300:
                        switch (Enum.GetName(typeof(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone), BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1300))
                        {
                            case "UTCP1300":
                                sZeitzone = "UTC+13";
                                break;
                        }
                        break;
                }
                // If the value is not listed, sZeitzone stays empty and FindSystemTimeZoneById
                // throws. The error is logged and rethrown. The IDs are Windows time zone names,
                // so they must exist in the server's registry.
                dtTime_UTC = TimeZoneInfo.ConvertTimeFromUtc(dtTime_UTC, TimeZoneInfo.FindSystemTimeZoneById(sZeitzone));
                return dtTime_UTC;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Die verfügbare Anzahl aller Zimmer wird in dieser Funktion zurückgegeben.
        /// </summary>
        /// <param name="sHotelId">Die ID des bestimmten Hotels.</param>
        /// <returns>Die Anzahl als Integer-Wert wird zurück gegeben.</returns>
        public int Get_GesamtzahlZimmer(string sHotelId)
        {
            try
            {
                // SUM returns one row even when the hotel has no categories, with NULL in it.
                // Check_NullValues maps that NULL for the conversion to an integer.
                DataTable DataTable_Anzahl = new SqlFunctions().Get_DataFromDatabase("select SUM(ANZAHL_ZIMMER) as ANZAHL_ZIMMER from KATEGORIE where HOTEL_ID='" + (sHotelId ?? "").Replace("'", "''") + "'");
                if (DataTable_Anzahl != null && DataTable_Anzahl.Rows.Count > 0)
                {
                    return Get_Integer(Check_NullValues(DataTable_Anzahl.Rows[0]["ANZAHL_ZIMMER"], "INT").ToString());
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here and not rethrown, so a failed query gives 0, the
                // same as a hotel without rooms.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // 0 is also returned when the result table is null or has no rows.
            return 0;
        }

        /// <summary>
        /// This method is called at the start of Get_ZurueckgehalteneVerfuegbarkeiten, so any logic
        /// added here runs before every read of the held-back availability.
        /// </summary>
        public void Check_ZurueckgehalteneVerfuegbarkeiten(string sHotelId)
        {
        }

        /// <summary>
        /// Setzt einen Tabellen- oder Spaltennamen als SQL-Bezeichner in eckige Klammern.
        /// </summary>
        private static string Quote_SqlBezeichner(string sName)
        {
            // A closing bracket inside the name is doubled, so the name cannot end the bracket
            // early. A null name becomes the empty identifier [].
            return "[" + (sName ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Diese Funktion kopiert die zurückgehaltenen Verfuegbarkeiten.
        /// </summary>
        /// <param name="DataTable_Temp">Die DataTable die bereits alle entsprechenden Werte beinhaltet.</param>
        /// <param name="i">Der aktuelle Kategorie-Index.</param>
        /// <param name="sSystem">Das entsprechende System das kopiert werden soll.</param>
        /// <param name="sHotelId">Die ID des Hotels für das kopiert werden soll.</param>
        /// <param name="bStandardSchnittstelle">Soll die eigen hinterlegte Schnittstelle eine Schnittstelle entsprechend "RESERVIERUNGSARTEN" sein, dann wird der Wert auf "true" gesetzt ansonsten bleibt der vordefinierte Wert "false" gesetzt.</param>
        private void Copy_ZurueckgehalteneVerfuegbarkeiten(DataTable DataTable_Temp, int i, string sSystem, string sHotelId, bool bStandardSchnittstelle = false)
        {
            try
            {
                SqlFunctions SqlFunctions_Main = new SqlFunctions();
                // The column named by sSystem must exist in DataTable_Temp. Otherwise the indexer
                // throws an exception that is logged below.
                string sZurueckgehalteneVerfuegbarkeiten = DataTable_Temp.Rows[i][sSystem].ToString();
                // Categories with an empty or NULL value for this system are skipped, so no row is
                // written for them.
                if (Check_NullValues(DataTable_Temp.Rows[i][sSystem], "STRING").ToString().Trim() != "")
                {
                    string sSchnittstellenSelect = "";
                    // BOOKING_ACCOUNTID is the account ID of the external system. It is used below
                    // to find the local interface row, and is then replaced by that row's ID.
                    string sAccountId_Temp = Check_NullValues(DataTable_Temp.Rows[i]["BOOKING_ACCOUNTID"], "STRING").ToString();

                    if (bStandardSchnittstelle)
                    {
                        // Standard interfaces share one table and are told apart by the SYSTEM
                        // column. The other systems each have their own table, SCHNITTSTELLE_ plus
                        // the system name.
                        sSchnittstellenSelect = "select * from SCHNITTSTELLE_STANDARD where SYSTEM='" + sSystem.Replace("'", "''") + "' and HOTEL_ID='" + (sHotelId ?? "").Replace("'", "''") + "'";
                    }
                    else
                    {
                        sSchnittstellenSelect = "select * from " + Quote_SqlBezeichner("SCHNITTSTELLE_" + sSystem) + " where HOTEL_ID='" + (sHotelId ?? "").Replace("'", "''") + "'";
                    }
                    if (sAccountId_Temp != "")
                    {
                        // Only when an account ID is set is the interface row narrowed to the
                        // matching HOTELID_ column for the system. Otherwise the first interface
                        // row of the hotel is used.
                        sSchnittstellenSelect += " and " + Quote_SqlBezeichner("HOTELID_" + sSystem) + "='" + sAccountId_Temp.Replace("'", "''") + "'";
                    }
                    DataTable DataTable_Schnittstelle_Temp = SqlFunctions_Main.Get_DataFromDatabase(sSchnittstellenSelect);
                    if (DataTable_Schnittstelle_Temp != null && DataTable_Schnittstelle_Temp.Rows.Count > 0)
                    {
                        // From here on sAccountId_Temp holds the ID of the interface row, not the
                        // external account. That ID is what gets stored as ACCOUNT_ID.
                        sAccountId_Temp = Check_NullValues(DataTable_Schnittstelle_Temp.Rows[0]["ID"], "STRING").ToString();
                    }
                    else
                    {
                        // Without a matching interface row nothing is copied.
                        sAccountId_Temp = "";
                    }

                    if (sAccountId_Temp != "")
                    {
                        //prüfen ob die Verfügbarkeit bereits gespeichert wurde
                        DataTable DataTable_ZurueckgehalteneVerfuegbarkeiten_Temp = SqlFunctions_Main.Get_DataFromDatabase("select ID from ZURUECKGEHALTENE_VERFUEGBARKEITEN where HOTEL_ID='" + (sHotelId ?? "").Replace("'", "''") + "' and ACCOUNT_ID='" + sAccountId_Temp.Replace("'", "''") + "' and SYSTEM='" + sSystem.Replace("'", "''") + "' and KATEGORIE_ID='" + ((Guid)Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID")).ToString() + "'");
                        // An existing row for the same hotel, account, system and category is left
                        // unchanged. Existing values are not updated, and repeated calls do not
                        // create duplicates.
                        if (DataTable_ZurueckgehalteneVerfuegbarkeiten_Temp == null || DataTable_ZurueckgehalteneVerfuegbarkeiten_Temp.Rows.Count == 0)
                        {
                            // The dates are written with DateTime.Now.ToString(), so their format
                            // depends on the server culture. VERFUEGBARKEIT is inserted as the raw
                            // text of the system column.
                            string sSql_Insert = "insert ZURUECKGEHALTENE_VERFUEGBARKEITEN (ID, HOTEL_ID, ACCOUNT_ID, SYSTEM, VERFUEGBARKEIT, KATEGORIE_ID, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid().ToString() + "', '" + (sHotelId ?? "").Replace("'", "''") + "', '" + sAccountId_Temp.Replace("'", "''") + "', '" + sSystem.Replace("'", "''") + "', '" + DataTable_Temp.Rows[i][sSystem].ToString().Replace("'", "''") + "', '" + ((Guid)Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID")).ToString() + "', 'System', '" + DateTime.Now.ToString() + "', 'System', '" + DateTime.Now.ToString() + "')";
                            SqlFunctions_Main.Save_DataToDatabase(sSql_Insert, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so one failing category does not stop the caller from
                // copying the others.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Diese Funktion serialisiert die entsprechenden Kategorien und hinterlegt die ID. 
        /// </summary>
        /// <param name="Klasse_Temp">Die Klasse in die serialisiert werden soll. In diese Klasse wird dann der Name und der Wert der temporären Zimmerreservierungsart zugewiesen.</param>
        /// <param name="sHotelId">Die ID das entsprechende Hotels.</param>
        /// <param name="sSystem">Das entsprechende System für das die Kategorien serialisiert werden soll.</param>
        /// <param name="sAccountId">Die entsprechende AccountId für den Zugriff vom Partner und für das entsprechende System (BS, PM, OG, SV, BG, BC).</param>
        /// <returns>Die serialisierten Daten werden zurückgegeben.</returns>
        public dynamic Get_ZurueckgehalteneVerfuegbarkeiten(object Klasse_Temp, string sHotelId, string sSystem, string sAccountId = "")
        {
            try
            {
                Check_ZurueckgehalteneVerfuegbarkeiten(sHotelId);
                SqlFunctions SqlFunctions_Main = new SqlFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
                // The system name is trimmed and upper-cased before the query, so SYSTEM values
                // must be stored in upper case to match. A null sSystem throws.
                DataTable DataTable_ErstelleListe = SqlFunctions_Main.Get_DataFromDatabase("select ID, KATEGORIE_ID, VERFUEGBARKEIT from ZURUECKGEHALTENE_VERFUEGBARKEITEN where HOTEL_ID='" + (sHotelId ?? "").Replace("'", "''") + "' and ACCOUNT_ID='" + (sAccountId ?? "").Replace("'", "''") + "' and SYSTEM='" + sSystem.Trim().ToUpper().Replace("'", "''") + "'");
                // Every category of the hotel gets an entry, even without a stored value. The
                // defaults are Guid.Empty and 0.
                for (int i = 0; i < List_Kategorien.Count; i++)
                {
                    Verfuegbarkeit Verfuegbarkeit_Temp = new Verfuegbarkeit()
                    {
                        sHotelId = sHotelId,
                        KId = List_Kategorien[i].Id,
                        sBez = Get_BezeichnungKategorieZumAnzeigen(List_Kategorien[i], sHotelId),
                        Id = Guid.Empty,
                        iVerfuegbarkeit = 0,
                        sBookingAccountId = sAccountId
                    };
                    if (DataTable_ErstelleListe != null && DataTable_ErstelleListe.Rows.Count > 0)
                    {
                        // DataTable.Select filters the rows that were already loaded, so there is
                        // one query for all categories instead of one per category.
                        DataRow[] DataRows_Temp = DataTable_ErstelleListe.Select("KATEGORIE_ID='" + List_Kategorien[i].Id.ToString() + "'");
                        if (DataRows_Temp != null && DataRows_Temp.Length > 0)
                        {
                            DataTable DataTable_Daten = DataRows_Temp.CopyToDataTable();
                            if (DataTable_Daten != null && DataTable_Daten.Rows.Count > 0)
                            {
                                // If several rows exist for a category, only the first one is
                                // used.
                                Verfuegbarkeit_Temp.Id = (Guid)Check_NullValues(DataTable_Daten.Rows[0]["ID"], "GUID");
                                Verfuegbarkeit_Temp.iVerfuegbarkeit = Get_Integer(Check_NullValues(DataTable_Daten.Rows[0]["VERFUEGBARKEIT"], "INT").ToString());
                            }
                        }
                    }
                    ((dynamic)Klasse_Temp).List_Verfuegbarkeiten.Add(Verfuegbarkeit_Temp);
                }
                // The same object that was passed in is returned, now filled with the list
                // entries.
                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
	}
}
