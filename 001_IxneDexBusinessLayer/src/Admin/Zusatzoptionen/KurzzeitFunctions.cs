/*
 * Loads, creates, updates, deletes and re-sorts short-term booking records stored in table
 * KURZZEIT. Each record has per-category prices, per-category activation flags and per-year day
 * calendars, kept in three child tables. Get_Kurzzeit builds a full Kurzzeit object by reading the
 * main row and then filling L_K, L_P and L_Z through the helper methods, which build unsaved
 * templates from the hotel's category list when the id is Guid.Empty. Insert_Kurzzeit writes the
 * main row and every child row inside one TransactionScope. Update_Kurzzeit first reloads the
 * stored state to reduce the calendar to changed days, then updates each part in its own try
 * block. Every method creates its own Functions helper and logs exceptions through
 * Write_ProtokollFehler; the insert, update and delete paths also record an XML-serialised
 * protocol entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    /// <summary>
    /// Has no fields, so an instance can be created for each call; every method gets its data only
    /// through its parameters and the database.
    /// </summary>
    public class KurzzeitFunctions
    {
        #region Globale Funktionen

        #region Schnellzugriff

        /// <summary>
        /// Speichern auf den Schnellzugriff (ruft von einem anderen Programmteil auf)
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <param name="KurzzeitId"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid KurzzeitId)
        {
            var funcBase = new Functions();
            try
            {
                var sBezeichnung = "";

                // Reads the record's BEZEICHNUNG, passing the table name and an extra and-clause
                // that filters on the id. If no row matches, sBezeichnung stays empty and both
                // labels end in empty parentheses.
                var dt = funcBase.Get_DatenAusDatenbank(sHotelId, "KURZZEIT", "and ID='" + KurzzeitId + "'");
                if ((dt != null) && (dt.Rows.Count > 0))
                    sBezeichnung = funcBase.Check_NullValues(dt.Rows[0]["BEZEICHNUNG"], "STRING").ToString();

                // Registers a quick-access entry with area Kurzzeit and action Edit, keyed by the
                // record id as a string, with a German and an English label that both embed the
                // designation.
                funcBase.Set_Schnellzugriff(sHotelId, "Kurzzeit", "Edit", KurzzeitId.ToString(), "", sUser,
                    "Kurzzeitbuchung (" + sBezeichnung + ")", "Short-Term Booking (" + sBezeichnung + ")");
            }
            catch (Exception exp)
            {
                // Errors are only logged and not rethrown, so a failed quick-access save never
                // reaches the caller.
                funcBase.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
            }
        }

        #endregion

        #region Beds 24 - 20161019 #883 - Arrangements | HotDeal | Frühbucher

        /// <summary>
        /// Returns the short-term records of one hotel as light list entries. Only id, hotel, sort
        /// order, designation, active flag, price type and the HotDeal, early-booker and
        /// daily-price flags are read. Calculation, nights, arrangement, continuous validity and
        /// the child lists are not read here.
        /// </summary>
        public List<Kurzzeit> Get_KurzzeitListe(string sHotelId)
        {
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                var listKurzzeit = new List<Kurzzeit>();

                // The hotel id passes through Check_Eingaben before it is placed into the SQL
                // text. Rows come back ordered by SORTIERUNG, and the list keeps that order.
                var dt = funcSql.Get_DataFromDatabase(
                    "select * from KURZZEIT where HOTEL_ID='" + funcBase.Check_Eingaben(sHotelId, true) +
                    "' order by SORTIERUNG");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Check_NullValues gets a type tag for each column, and its result is then
                    // cast or converted to the property type. PREISART is cast straight to
                    // EnumPreisart, so any stored integer becomes an enum value, even one the enum
                    // does not name.
                    listKurzzeit.Add(new Kurzzeit
                    {
                        Id = (Guid) funcBase.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                        sHotelId = funcBase.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(funcBase.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT")),
                        sBez = funcBase.Check_NullValues(dt.Rows[i]["BEZEICHNUNG"], "STRING").ToString(),
                        bAktiv = Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")),
                        enumPreisart =
                            (Kurzzeit.EnumPreisart) funcBase.Check_NullValues(dt.Rows[i]["PREISART"], "INT"),

                        bHotDeal = Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["HOTDEAL"], "BOOL")),
                        bFruehbucher = Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["FRUEHBUCHER"], "BOOL")),
                        bTagespreis = Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["TAGESPREIS"], "BOOL"))
                    });
                }

                return listKurzzeit;
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // Rethrows after logging, so callers receive the original exception.
                throw;
            }
        }

        /// <summary>
        /// Kurzzeit auslesen
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="sUser"></param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public Kurzzeit Get_Kurzzeit(Guid Id, string sUser, string sHotelId="")
        {
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                // The currency comes from the sHotelId argument, not from the stored row, so its
                // value depends on what the caller passes.
                var waehrungsFunctions=new AllgemeinFunctions();
                var waehrung=waehrungsFunctions.Get_Waehrung(sHotelId);

                // All three child lists start empty, so the helper methods below can append to
                // them without null checks.
                var Kurzzeit_Temp = new Kurzzeit {L_K = new List<Kategorie>(), L_P = new List<Preis>(), L_Z = new List<Zulassen>(), enumWaehrung=waehrung};

                #region Kurzzeit / Kategorien / Preise

                // A non-empty id loads a stored record. Guid.Empty builds an unsaved template for
                // the hotel given in sHotelId.
                if (Id != Guid.Empty)
                {
                    var dt = funcSql.Get_DataFromDatabase("select * from KURZZEIT where ID='" + Id + "'");
                    // Each matching row overwrites the fields, so with several rows the last one
                    // wins. With none, the template keeps its defaults, but the child lists are
                    // still loaded for this id.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Kurzzeit_Temp.Id = (Guid) funcBase.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Kurzzeit_Temp.sHotelId = funcBase.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Kurzzeit_Temp.bAktiv = Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL"));
                        Kurzzeit_Temp.sBez = funcBase.Check_NullValues(dt.Rows[i]["BEZEICHNUNG"], "STRING").ToString();
                        Kurzzeit_Temp.iSortierung = Convert.ToInt32(funcBase.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT"));
                        Kurzzeit_Temp.enumBerechnung =
                            (Kurzzeit.EnumBerechnung) funcBase.Check_NullValues(dt.Rows[i]["BERECHNUNG"], "INT");
                        Kurzzeit_Temp.iAnzahlNaechte =
                            Convert.ToInt32(funcBase.Check_NullValues(dt.Rows[i]["ANZAHL_NAECHTE"], "INT"));
                        Kurzzeit_Temp.enumPreisart =
                            (Kurzzeit.EnumPreisart) funcBase.Check_NullValues(dt.Rows[i]["PREISART"], "INT");
                        Kurzzeit_Temp.bTagespreis =
                            Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["TAGESPREIS"], "BOOL"));

                        Kurzzeit_Temp.bArrangement =
                            Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["ARRANGEMENT"], "BOOL"));
                        Kurzzeit_Temp.bHotDeal = Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["HOTDEAL"], "BOOL"));
                        Kurzzeit_Temp.bFruehbucher =
                            Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["FRUEHBUCHER"], "BOOL"));
                        Kurzzeit_Temp.bDurchgehendGueltig =
                            Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    // The order matters: Get_KalenderAktiv reads bDurchgehendGueltig, which the
                    // loop above sets. Check_Listen then compares the hotel's current categories
                    // and the three-year window against the lists filled here, and inserts rows
                    // for any that are missing.
                    Get_Kategorie(ref Kurzzeit_Temp, Id);
                    Get_Preise(ref Kurzzeit_Temp, Id, sUser);
                    Get_KalenderAktiv(ref Kurzzeit_Temp, Id);

                    //Schaun ob es neue Kategorien gibt
                    Check_Listen(ref Kurzzeit_Temp, sUser);
                }
                else
                {
                    // The template needs sHotelId before the helpers run, because they load the
                    // hotel's category list from it. For a new record no Check_Listen runs and
                    // nothing is written to the database.
                    Kurzzeit_Temp.sHotelId = sHotelId;
                    Get_Kategorie(ref Kurzzeit_Temp, Id);
                    Get_Preise(ref Kurzzeit_Temp, Id, sUser);
                    Get_KalenderAktiv(ref Kurzzeit_Temp, Id);
                }

                //sortieren
                if (Kurzzeit_Temp.L_K != null)
                    Kurzzeit_Temp.L_K = Kurzzeit_Temp.L_K.OrderBy(o => o.sBez).ToList();
                // Categories and prices are re-sorted by designation, so entries appended by
                // Check_Listen fall into place. L_Z is not re-sorted, so years appended by
                // Check_Listen follow the years read from the database.
                if (Kurzzeit_Temp.L_P != null)
                    Kurzzeit_Temp.L_P = Kurzzeit_Temp.L_P.OrderBy(o => o.sBez).ToList();

                #endregion

                return Kurzzeit_Temp;
            }
            catch (Exception exp)
            {
                // Logs with the sHotelId argument, not the hotel of the loaded row, then rethrows.
                funcBase.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Kurzzeit einfügen
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="sUser"></param>
        /// <param name="bProtokoll"></param>
        /// <returns></returns>
        public bool Insert_Kurzzeit(Kurzzeit Kurzzeit_Temp, string sUser, bool bProtokoll=true)
        {
            // bError starts false, so a null argument returns true without writing anything.
            var bError = false;
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                #region Eintragen

                if (Kurzzeit_Temp != null)
                {
                    // A new id is always assigned, replacing any id the caller set. Every child
                    // row below references this id.
                    Kurzzeit_Temp.Id = Guid.NewGuid();
                    // Set to true before the transaction starts and reset only after
                    // scope.Complete, so the result reports success only when the whole block has
                    // finished.
                    bError = true;

                    // The main row and all child rows are meant to commit together. If any insert
                    // throws, Complete is skipped, so the ambient transaction is rolled back when
                    // the scope is disposed, and the outer catch returns false.
                    using (var scope = new TransactionScope())
                    {
                        // Booleans go into the SQL through their ToString form and enums as their
                        // int values. ERFASST and GEAENDERT both receive the current user and the
                        // local time of this call.
                        var sSQL = "insert KURZZEIT (ID, HOTEL_ID, AKTIV, BEZEICHNUNG, SORTIERUNG, BERECHNUNG, ANZAHL_NAECHTE, PREISART, TAGESPREIS, ARRANGEMENT, HOTDEAL, FRUEHBUCHER, DURCHGEHEND_GUELTIG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM)" +
                                   " values('" + Kurzzeit_Temp.Id + "', '" + funcBase.Check_Eingaben(Kurzzeit_Temp.sHotelId) + "', '" + Kurzzeit_Temp.bAktiv + "', '" + funcBase.Check_Eingaben(Kurzzeit_Temp.sBez) + "', '" + Kurzzeit_Temp.iSortierung + "'," +
                                   " '" + ((int) Kurzzeit_Temp.enumBerechnung) + "', '" + Kurzzeit_Temp.iAnzahlNaechte + "', '" + ((int)Kurzzeit_Temp.enumPreisart) + "', '" + Kurzzeit_Temp.bTagespreis + "', '" + Kurzzeit_Temp.bArrangement + "', '" + Kurzzeit_Temp.bHotDeal + "', '" + Kurzzeit_Temp.bFruehbucher + "', '" + Kurzzeit_Temp.bDurchgehendGueltig + "'," +
                                   " '" + funcBase.Check_Eingaben(sUser) + "', '" + DateTime.Now + "', '" + funcBase.Check_Eingaben(sUser) + "', '" + DateTime.Now + "')";
                        funcSql.Save_DataToDatabase(sSQL);

                        if (Kurzzeit_Temp.L_P != null)
                        {
                            for (int i = 0; i < Kurzzeit_Temp.L_P.Count; i++)
                            {
                                // Each price gets its own new row id and links its category KId to
                                // the new record id.
                                funcBase.Insert_Preis(Guid.NewGuid(), Kurzzeit_Temp.Id, Kurzzeit_Temp.L_P[i].KId, "KURZZEIT_PREISE",
                                    "KURZZEIT_ID", Kurzzeit_Temp.L_P[i].dPreis, Kurzzeit_Temp.sHotelId, sUser);
                            }
                        }

                        if (Kurzzeit_Temp.L_K != null)
                        {
                            for (int i = 0; i < Kurzzeit_Temp.L_K.Count; i++)
                            {
                                // Each category activation row stores the category KId and its
                                // bAktiv flag under the new record id.
                                funcBase.Insert_Kategorie(Guid.NewGuid(), Kurzzeit_Temp.Id, Kurzzeit_Temp.L_K[i].KId,
                                    "KURZZEIT_KATEGORIE", "KURZZEIT_ID", Kurzzeit_Temp.L_K[i].bAktiv, Kurzzeit_Temp.sHotelId, sUser);
                            }
                        }

                        if (Kurzzeit_Temp.L_Z != null)
                        {
                            for (int i = 0; i < Kurzzeit_Temp.L_Z.Count; i++)
                            {
                                // Each Zulassen entry is handed whole to Insert_Aktiv under a new
                                // row id, so the id already held by the entry is not used for the
                                // row.
                                funcBase.Insert_Aktiv(Guid.NewGuid(), Kurzzeit_Temp.Id, Kurzzeit_Temp.L_Z[i], "KURZZEIT_AKTIV", "KURZZEIT_ID", Kurzzeit_Temp.sHotelId, sUser);
                            }
                        }

                        //Transaktion abschliessen
                        scope.Complete();
                        bError = false;
                    }

                    // The protocol entry is written after the scope has closed, so it is not part
                    // of the transaction; bProtokoll=false skips it.
                    if (bProtokoll)
                        funcBase.Write_ProtokollDaten(
                            new System.Xml.Serialization.XmlSerializer(typeof (Kurzzeit)), Kurzzeit_Temp,
                            "ERSTELLEN", "Kurzzeit",
                            sUser, Kurzzeit_Temp.sHotelId, Kurzzeit_Temp.Id.ToString(), "");
                }

                return !bError;

                #endregion
            }
            catch (Exception exp)
            {
                // Any failure, inside or outside the transaction, is logged and reported as false
                // rather than rethrown.
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Kurzzeit aktualisieren
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Update_Kurzzeit(Kurzzeit Kurzzeit_Temp, string sUser)
        {
            // As in Insert_Kurzzeit, a null argument returns true without any database access.
            var bError = false;
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                #region Speichern

                if (Kurzzeit_Temp != null)
                {
                    // Reloads the stored record by the same id. This call also runs Check_Listen,
                    // which can insert missing category, price and year rows before the update
                    // below runs.
                    var Kurzzeit_Datenbank = Get_Kurzzeit(Kurzzeit_Temp.Id, sUser);

                    #region Datenbank / Webseite - Jahre abgleichen

                    //Abgleichs-Variable
                    if (Kurzzeit_Temp.L_Z != null)
                    {
                        // Calendar years are matched by list position i, not by iJahr, so both L_Z
                        // lists must hold the same years in the same order.
                        for (int i = 0; i < Kurzzeit_Temp.L_Z.Count; i++)
                        {
                            if (Kurzzeit_Temp.L_Z[i].L_A != null)
                            {
                                // Keeps only the days whose flag differs from the stored flag on
                                // the same date. If a day was stored inactive and arrives active,
                                // it stays; unchanged days and dates missing from the stored year
                                // are dropped, so Update_Aktiv receives only the changes.
                                Kurzzeit_Temp.L_Z[i].L_A = Kurzzeit_Temp.L_Z[i].L_A.Where(x => Kurzzeit_Datenbank.L_Z[i].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }

                    #endregion

                    #region Kurzzeit

                    // Each part has its own try block. A failure is logged and sets bError, but
                    // the remaining parts still run and earlier writes are not undone.
                    try
                    {
                        // HOTEL_ID and the ERFASST columns are not changed on update; only the
                        // editable fields and the GEAENDERT stamp are written.
                        var sSQL = "update KURZZEIT set AKTIV='" + Kurzzeit_Temp.bAktiv + "', BEZEICHNUNG='" + funcBase.Check_Eingaben(Kurzzeit_Temp.sBez) +
                                   "', SORTIERUNG='" + Kurzzeit_Temp.iSortierung +
                                   "', BERECHNUNG='" + (int) Kurzzeit_Temp.enumBerechnung + "', ANZAHL_NAECHTE='" + Kurzzeit_Temp.iAnzahlNaechte +
                                   "', PREISART='" + (int)Kurzzeit_Temp.enumPreisart + "', TAGESPREIS='" + Kurzzeit_Temp.bTagespreis +
                                   "', ARRANGEMENT='" + Kurzzeit_Temp.bArrangement + "', HOTDEAL='" + Kurzzeit_Temp.bHotDeal +
                                   "', FRUEHBUCHER='" + Kurzzeit_Temp.bFruehbucher + "', DURCHGEHEND_GUELTIG='" + Kurzzeit_Temp.bDurchgehendGueltig + "', GEAENDERT_VON='" +
                                   funcBase.Check_Eingaben(sUser) + "'," +
                                   " GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" +
                                   Kurzzeit_Temp.Id + "'";
                        funcSql.Save_DataToDatabase(sSQL);
                    }
                    catch (Exception exp)
                    {
                        funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                             System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                        bError = true;
                    }

                    #endregion

                    #region Preise

                    try
                    {
                        // Prices are written after the main row, outside any transaction scope;
                        // Update_Preise receives the whole object and the table name.
                        funcBase.Update_Preise(Kurzzeit_Temp, "KURZZEIT_PREISE", sUser);
                    }
                    catch (Exception exp)
                    {
                        funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                             System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                        bError = true;
                    }

                    #endregion

                    #region Kategorien

                    try
                    {
                        // Category activation flags are updated the same way, using the whole
                        // object and the table name.
                        funcBase.Update_Kategorie(Kurzzeit_Temp, "KURZZEIT_KATEGORIE", sUser);
                    }
                    catch (Exception exp)
                    {
                        funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                             System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                        bError = true;
                    }

                    #endregion

                    #region Jahre

                    try
                    {
                        // Update_Aktiv receives L_Z already reduced to the changed days by the
                        // filter above.
                        funcBase.Update_Aktiv(Kurzzeit_Temp, "KURZZEIT_AKTIV", sUser);
                    }
                    catch (Exception exp)
                    {
                        funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                             System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                        bError = true;
                    }

                    #endregion

                    // The protocol is written even if some parts failed, and the serialised object
                    // contains the reduced L_Z, not the full calendar.
                    funcBase.Write_ProtokollDaten(
                        new System.Xml.Serialization.XmlSerializer(typeof(Kurzzeit)), Kurzzeit_Temp,
                        "BEARBEITEN", "Kurzzeit",
                        sUser, Kurzzeit_Temp.sHotelId, Kurzzeit_Temp.Id.ToString(), "");
                }

                // Returns false if any single part failed, even though the other parts may have
                // been saved.
                return !bError;

                #endregion
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Kurzzeit Ausfüllhilfe aktualisieren
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Update_KurzzeitAusfuellhilfe(Kurzzeit Kurzzeit_Temp, string sUser)
        {
            // Fills in the calendar in bulk. For every day between Ausfuellhilfe_Von and
            // Ausfuellhilfe_Bis whose weekday flag bMo to bSo is set, bAktiv is written into that
            // day's column of the matching year row.
            var bError = false;
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                #region Speichern

                if (Kurzzeit_Temp != null)
                {
                    #region Jahre

                    if (Kurzzeit_Temp.L_Z != null)
                    {
                        // Each L_Z entry stands for one year row. Years outside the Von to Bis
                        // span never match iJahr and are left untouched. If Von lies after Bis, no
                        // year is processed.
                        for (int i = 0; i < Kurzzeit_Temp.L_Z.Count; i++)
                        {
                            try
                            {
                                //Zeitraum von bis geht über mehrere Jahre [Von]
                                for (int iJahr = Kurzzeit_Temp.Ausfuellhilfe_Von.Year;
                                    iJahr <= Kurzzeit_Temp.Ausfuellhilfe_Bis.Year;
                                    iJahr++)
                                {
                                    //wenn es das zu speichernde Jahr ist, Anfang und Tag berechnen
                                    //z.B. zu Speichert wird 2014
                                    //von 20.12.2013 bis 31.03.2015
                                    //dann muss von 1.1. bis 31.3.2015 gespeichert werden
                                    if (Kurzzeit_Temp.L_Z[i].iJahr == iJahr)
                                    {
                                        try
                                        {
                                            // Both ends are kept only for the first and last year.
                                            // In the example above the middle year gets days 1 to
                                            // 365, the last year days 1 to 90 (31+28+31), and the
                                            // first year starts at the day of year of Von.
                                            var dtmVon = Kurzzeit_Temp.Ausfuellhilfe_Von;
                                            var dtmBis = Kurzzeit_Temp.Ausfuellhilfe_Bis;
                                            if (iJahr != Kurzzeit_Temp.Ausfuellhilfe_Von.Year)
                                                dtmVon = new DateTime(iJahr, 1, 1);
                                            if (iJahr != Kurzzeit_Temp.Ausfuellhilfe_Bis.Year)
                                                dtmBis = new DateTime(iJahr, 12, 31);

                                            // Only selected weekdays add a column. If none of bMo
                                            // to bSo is set, the statement updates only
                                            // GEAENDERT_VON and GEAENDERT_DATUM.
                                            var sSQL = "update KURZZEIT_AKTIV set ";
                                            for (int i2 = dtmVon.DayOfYear; i2 <= dtmBis.DayOfYear; i2++)
                                            {
                                                var bAendern = false;

                                                // The date is rebuilt from the day number only to
                                                // find its weekday; dtmVon.Year equals iJahr here.
                                                var dtm = new DateTime(dtmVon.Year, 1, 1);
                                                dtm = dtm.AddDays(i2 - 1);

                                                switch (dtm.DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        bAendern = Kurzzeit_Temp.bSo;
                                                        break;
                                                    case DayOfWeek.Monday:
                                                        bAendern = Kurzzeit_Temp.bMo;
                                                        break;
                                                    case DayOfWeek.Tuesday:
                                                        bAendern = Kurzzeit_Temp.bDi;
                                                        break;
                                                    case DayOfWeek.Wednesday:
                                                        bAendern = Kurzzeit_Temp.bMi;
                                                        break;
                                                    case DayOfWeek.Thursday:
                                                        bAendern = Kurzzeit_Temp.bDo;
                                                        break;
                                                    case DayOfWeek.Friday:
                                                        bAendern = Kurzzeit_Temp.bFr;
                                                        break;
                                                    case DayOfWeek.Saturday:
                                                        bAendern = Kurzzeit_Temp.bSa;
                                                        break;
                                                }

                                                if (bAendern)
                                                {
                                                    // Column names are TAG plus the day of year padded
                                                    // to three digits: day 7 gives TAG007, and day 32 (1
                                                    // February) gives TAG032.
                                                    var sTag = "TAG" + i2.ToString().PadLeft(3, '0');
                                                    sSQL += sTag + "='" +
                                                            Kurzzeit_Temp.bAktiv +
                                                            "', ";
                                                }
                                            }

                                            // Every day clause ends with a comma, so this clause
                                            // completes the SET list. The row is addressed by the
                                            // year entry's Id, not by the record id.
                                            sSQL += " GEAENDERT_VON='" + funcBase.Check_Eingaben(sUser) + "'," +
                                                " GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" +
                                                Kurzzeit_Temp.L_Z[i].Id + "'";
                                            funcSql.Save_DataToDatabase(sSQL);
                                        }
                                        catch (Exception exp)
                                        {
                                            // A failed year is logged and flagged, and processing
                                            // continues with the next year.
                                            funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                                            bError = true;
                                        }
                                    }
                                }

                            }
                            catch (Exception exp)
                            {
                                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                                bError = true;
                            }
                        }
                    }
                    #endregion

                    // Recorded as BEARBEITEN AUSFUELLHILFE even if some years failed.
                    funcBase.Write_ProtokollDaten(
                        new System.Xml.Serialization.XmlSerializer(typeof(Kurzzeit)), Kurzzeit_Temp,
                        "BEARBEITEN AUSFUELLHILFE", "Kurzzeit",
                        sUser, Kurzzeit_Temp.sHotelId, Kurzzeit_Temp.Id.ToString(), "");

                }

                return !bError;

                #endregion
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Kurzzeit löschen
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="sUser"></param>
        public void Delete_Kurzzeit(Kurzzeit Kurzzeit_Temp, string sUser)
        {
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                #region Löschen

                // Only the KURZZEIT row is deleted here; this method does not touch
                // KURZZEIT_PREISE, KURZZEIT_KATEGORIE or KURZZEIT_AKTIV.
                if (Kurzzeit_Temp != null)
                {
                    funcSql.Save_DataToDatabase("delete from KURZZEIT where ID='" + Kurzzeit_Temp.Id.ToString() + "'");

                    // After the delete, the protocol stores the object exactly as the caller
                    // passed it.
                    funcBase.Write_ProtokollDaten(
                        new System.Xml.Serialization.XmlSerializer(typeof (Kurzzeit)), Kurzzeit_Temp, "LOESCHEN", "Kurzzeit",
                        sUser, Kurzzeit_Temp.sHotelId, Kurzzeit_Temp.Id.ToString(), "");
                }

                #endregion
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // Unlike insert and update, a delete failure is rethrown to the caller after
                // logging.
                throw;
            }
        }

        #endregion

        #region Unterfunktionen

        /// <summary>
        /// Kategorien auslesen
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="KurzzeitId"></param>
        public void Get_Kategorie(ref Kurzzeit Kurzzeit_Temp, Guid KurzzeitId)
        {
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                // Expects Kurzzeit_Temp.L_K to be non-null. Rows are appended, not replaced, so a
                // second call adds duplicate entries.
                if (KurzzeitId != Guid.Empty)
                {
                    // The left join adds the category table's columns to each activation row;
                    // Get_BezeichnungZumAnzeigen takes the table and row index to choose the
                    // label.
                    var dt = funcSql.Get_DataFromDatabase(
                        "select * from KURZZEIT_KATEGORIE left join KATEGORIE on KURZZEIT_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where KURZZEIT_ID='" +
                        KurzzeitId + "'");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var Kategorie_Temp = new Kategorie();
                        funcBase.Add_Kategorie(ref Kategorie_Temp, (Guid) funcBase.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                            (Guid) funcBase.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"),
                            Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")), funcBase.Get_BezeichnungZumAnzeigen(dt, i),
                            funcBase.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Kurzzeit_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
                else
                {
                    #region neuer Datensatze

                    //HD Liste auslesen für die Auswahl

                    var funcKategorie = new KategorieFunctions();

                    // A new record offers every category of the hotel as inactive with Guid.Empty
                    // as row id, because no KURZZEIT_KATEGORIE row exists yet. Insert_Kurzzeit
                    // assigns the real row ids later.
                    var ListKategorie_Temp = funcKategorie.Get_Kategorieliste(Kurzzeit_Temp.sHotelId, false);
                    if (ListKategorie_Temp != null)
                    {
                        for (int i = 0; i < ListKategorie_Temp.Count; i++)
                        {
                            var Kategorie_Temp = new Kategorie();
                            funcBase.Add_Kategorie(ref Kategorie_Temp, Guid.Empty, ListKategorie_Temp[i].Id, false, ListKategorie_Temp[i].sBezDe, Kurzzeit_Temp.sHotelId);

                            Kurzzeit_Temp.L_K.Add(Kategorie_Temp);
                        }
                    }

                    #endregion
                }
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Preise auslesen
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="KurzzeitId"></param>
        /// <param name="sUser"></param>
        public void Get_Preise(ref Kurzzeit Kurzzeit_Temp, Guid KurzzeitId, string sUser)
        {
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                // Expects L_P to be non-null, and it appends just as Get_Kategorie does.
                if (KurzzeitId != Guid.Empty)
                {
                    var dt = funcSql.Get_DataFromDatabase("select * from KURZZEIT_PREISE where KURZZEIT_ID='" + KurzzeitId + "'");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var Preis_Temp = new Preis();
                        // Each row's display name is looked up separately from its category id,
                        // hotel and user.
                        funcBase.Add_Preis(ref Preis_Temp, (Guid)funcBase.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                            (Guid)funcBase.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"),
                            Convert.ToDouble(funcBase.Check_NullValues(dt.Rows[i]["PREIS"], "DOUBLE")),
                            funcBase.Get_BezeichnungKategorieZumAnzeigen((Guid)funcBase.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"),
                            funcBase.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(), sUser), funcBase.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Kurzzeit_Temp.L_P.Add(Preis_Temp);
                    }
                }
                else
                {
                    #region neuer Datensatze

                    var funcKategorie = new KategorieFunctions();
                    var ListKategorie_Temp = funcKategorie.Get_Kategorieliste(Kurzzeit_Temp.sHotelId, false);
                    if (ListKategorie_Temp != null)
                    {
                        for (int i = 0; i < ListKategorie_Temp.Count; i++)
                        {
                            var Preis_Temp = new Preis();
                            // A new record gets one price of 0 per hotel category, with Guid.Empty
                            // as row id.
                            funcBase.Add_Preis(ref Preis_Temp, Guid.Empty, ListKategorie_Temp[i].Id, 0, ListKategorie_Temp[i].sBezDe, Kurzzeit_Temp.sHotelId);

                            Kurzzeit_Temp.L_P.Add(Preis_Temp);
                        }
                    }

                    #endregion
                }
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Kalender Aktiv/Inaktiv 
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="KurzzeitId"></param>
        private void Get_KalenderAktiv(ref Kurzzeit Kurzzeit_Temp, Guid KurzzeitId)
        {
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                if (KurzzeitId != Guid.Empty)
                {
                    // Loads only the current year up to two years ahead (year Y to Y+2), ordered
                    // by JAHR, so older and later year rows are ignored.
                    var dt = funcSql.Get_DataFromDatabase("select * from KURZZEIT_AKTIV where KURZZEIT_ID='" +
                                                       KurzzeitId + "' and JAHR >= '" + DateTime.Now.Year + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year + "' order by JAHR");
                    for (int iRows = 0; iRows < dt.Rows.Count; iRows++)
                    {
                        // Starts at day 1, or at today's day of year for the current year, so past
                        // days of the current year are left out of L_A.
                        var iTag = 1;

                        var Zulassen_Temp = new Zulassen { L_A = new List<Aktiv>(), Id = (Guid)funcBase.Check_NullValues(dt.Rows[iRows]["ID"], "GUID"), sHotelId = funcBase.Check_NullValues(dt.Rows[iRows]["HOTEL_ID"], "STRING").ToString(), iJahr = Convert.ToInt32(funcBase.Check_NullValues(dt.Rows[iRows]["JAHR"], "INT")) };

                        //wenns das aktuelle jahr ist nur ab heute anzeigen
                        if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                            iTag = DateTime.Now.DayOfYear;

                        // Runs to 366 for every year. In a non-leap year, day 366 maps to 1
                        // January of the next year and is skipped by the year check below,
                        // although its TAG366 column is still read.
                        for (int i = iTag; i <= 366; i++)
                        {
                            var sTag = "TAG" + i.ToString().PadLeft(3, '0');
                            var dtmDatum = new DateTime(Convert.ToInt32(funcBase.Check_NullValues(dt.Rows[iRows]["JAHR"], "INT")), 1, 1);
                            dtmDatum = dtmDatum.AddDays(i - 1);

                            // bDurchgehendGueltig overrides the stored flags, so a continuously
                            // valid record shows every loaded day as active. It must be set on
                            // Kurzzeit_Temp before this call.
                            var bAktiv = Kurzzeit_Temp.bDurchgehendGueltig || Convert.ToBoolean(funcBase.Check_NullValues(dt.Rows[iRows][sTag], "BOOL"));

                            if (dtmDatum.Year == Convert.ToInt32(funcBase.Check_NullValues(dt.Rows[iRows]["JAHR"], "INT")))
                            { 
                                funcBase.Add_Aktiv(ref Zulassen_Temp, dtmDatum, bAktiv);
                            }
                        }

                        Kurzzeit_Temp.L_Z.Add(Zulassen_Temp);
                    }
                }
                else
                {
                    #region Datensätze neu laden

                    //Aktuelles Jahr und 2 Jahr weiter
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        // A new record gets three years in memory, the current year plus two, each
                        // with a fresh id and no database row. Days run from today or from 1
                        // January up to 31 December, all set to bDurchgehendGueltig.
                        var Zulassen_Temp = new Zulassen
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = Kurzzeit_Temp.sHotelId,
                            iJahr = iJahr,
                            L_A = new List<Aktiv>()
                        };

                        var dtmBeginn = new DateTime(iJahr, 1, 1);
                        if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                            dtmBeginn = DateTime.Now.Date;

                        DateTime dtmDatum;
                        for (dtmDatum = dtmBeginn; dtmDatum <= new DateTime(iJahr, 12, 31); dtmDatum = dtmDatum.AddDays(1))
                        {
                            funcBase.Add_Aktiv(ref Zulassen_Temp, dtmDatum, Kurzzeit_Temp.bDurchgehendGueltig);
                        }

                        Kurzzeit_Temp.L_Z.Add(Zulassen_Temp);
                    }

                    #endregion
                }
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Schaun ob neue Kategorien in den HD bzw. neue Jahre eingetragen wurden
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <param name="sUser"></param>
        private void Check_Listen(ref Kurzzeit Kurzzeit_Temp, string sUser)
        {
            // Runs only for stored records and writes to the database immediately, so simply
            // loading a record through Get_Kurzzeit can insert rows.
            var funcBase = new Functions();

            try
            {
                //KATEGORIEN - Kategorienliste neu laden
                //KATEGORIEN - wenn die HD-Kategorie nicht da ist, einfuegen
                var funcKategorie = new KategorieFunctions();
                var ListKategorie_Temp = funcKategorie.Get_Kategorieliste(Kurzzeit_Temp.sHotelId, false);
                if (ListKategorie_Temp != null)
                {
                    for (int i = 0; i < ListKategorie_Temp.Count; i++)
                    {
                        // Categories are matched by KId. A missing category gets a new inactive
                        // KURZZEIT_KATEGORIE row, and the in-memory entry reuses the same id, so
                        // later updates can address that row.
                        if (Kurzzeit_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[i].Id) == null)
                        {
                            var Id = Guid.NewGuid();
                            funcBase.Insert_Kategorie(Id, Kurzzeit_Temp.Id, ListKategorie_Temp[i].Id, "KURZZEIT_KATEGORIE", "KURZZEIT_ID", false, Kurzzeit_Temp.sHotelId, sUser);

                            var Kategorie_Temp = new Kategorie();
                            funcBase.Add_Kategorie(ref Kategorie_Temp, Id, ListKategorie_Temp[i].Id, false, ListKategorie_Temp[i].sBezDe, Kurzzeit_Temp.sHotelId);
                            Kurzzeit_Temp.L_K.Add(Kategorie_Temp);
                        }

                        //PREISE - wenn die HD-Kategorie nicht da ist, einfuegen
                        if (Kurzzeit_Temp.L_P.FirstOrDefault(o => o.KId == ListKategorie_Temp[i].Id) == null)
                        {
                            // A price missing for a category is inserted with 0, and the in-memory
                            // entry reuses the new row id.
                            var Id = Guid.NewGuid();
                            funcBase.Insert_Preis(Id, Kurzzeit_Temp.Id, ListKategorie_Temp[i].Id, "KURZZEIT_PREISE", "KURZZEIT_ID", 0, Kurzzeit_Temp.sHotelId, sUser);

                            var Preis_Temp = new Preis();
                            funcBase.Add_Preis(ref Preis_Temp, Id, ListKategorie_Temp[i].Id, 0, ListKategorie_Temp[i].sBezDe, Kurzzeit_Temp.sHotelId);
                            Kurzzeit_Temp.L_P.Add(Preis_Temp);
                        }
                    }
                }

                //JAHRE - Jahre aktualisieren (keine neue Funktion, da auf das Listenobjekt gezogen wird
                //Aktuelles Jahr und 2 Jahr weiter
                if (Kurzzeit_Temp.L_Z != null)
                {
                    // Uses the same three-year window as Get_KalenderAktiv. Each year with no
                    // loaded row gets a new one.
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        if (Kurzzeit_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            var Id = Guid.NewGuid();

                            var Zulassen_Temp = new Zulassen
                            {
                                L_A = new List<Aktiv>(),
                                Id = Id,
                                sHotelId = Kurzzeit_Temp.sHotelId,
                                iJahr = iJahr
                            };

                            // The row is inserted before its days are filled, so Insert_Aktiv
                            // receives a Zulassen with an empty day list.
                            funcBase.Insert_Aktiv(Id, Kurzzeit_Temp.Id, Zulassen_Temp, "KURZZEIT_AKTIV", "KURZZEIT_ID", Kurzzeit_Temp.sHotelId, sUser);

                            // Day flags are filled only in memory, starting at today for the
                            // current year, each set to bDurchgehendGueltig.
                            var dtmBeginn = new DateTime(iJahr, 1, 1);
                            if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                                dtmBeginn = DateTime.Now.Date;

                            DateTime dtmDatum;
                            for (dtmDatum = dtmBeginn; dtmDatum <= new DateTime(iJahr, 12, 31); dtmDatum = dtmDatum.AddDays(1))
                            {
                                funcBase.Add_Aktiv(ref Zulassen_Temp, dtmDatum, Kurzzeit_Temp.bDurchgehendGueltig);
                            }

                            // Appended at the end of L_Z, after the years read from the database.
                            Kurzzeit_Temp.L_Z.Add(Zulassen_Temp);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(Kurzzeit_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Sortiertung ändern
        /// </summary>
        /// <param name="ListKurzzeit"></param>
        /// <param name="sHotelId"></param>
        public void Save_Sortierung(List<Kurzzeit> ListKurzzeit, string sHotelId)
        {
            var funcBase = new Functions();
            var funcSql = new SqlFunctions();

            try
            {
                #region Speichern

                // A null or empty list does nothing and writes nothing.
                if ((ListKurzzeit != null) && (ListKurzzeit.Count > 0))
                {
                    // The new order comes only from sArrayIds of the first list element, as
                    // comma-separated ids. Position i gets SORTIERUNG i+1, so "c, a, b" sets c=1,
                    // a=2 and b=3.
                    var sArrayIds = ListKurzzeit[0].sArrayIds.Split(',');

                    for (int i = 0; i < sArrayIds.Length; i++)
                    {
                        // Ids are compared as trimmed strings. An id not found in the list is
                        // skipped but still uses up its position number, which leaves a gap in the
                        // sort values.
                        var Kurzzeit_Temp =
                            ListKurzzeit.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                        if (Kurzzeit_Temp != null)
                        {
                            var sSQL = "update KURZZEIT set SORTIERUNG='" +
                                       (i + 1) +
                                       "' where ID='" + Kurzzeit_Temp.Id + "'";
                            // Each found record gets its own single-row update. No transaction
                            // spans them, so a failure part-way leaves the earlier positions
                            // already saved before the exception is logged and rethrown.
                            funcSql.Save_DataToDatabase(sSQL);
                        }
                    }
                }

                #endregion
            }
            catch (Exception exp)
            {
                funcBase.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        #endregion

        #endregion
    }
}
