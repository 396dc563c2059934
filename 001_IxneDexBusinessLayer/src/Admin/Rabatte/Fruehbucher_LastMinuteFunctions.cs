/*
 * Manages a hotel's early-booking and last-minute discount records in the FRUEHBUCHER_LASTMINUTE
 * table, together with child tables for category prices, category switches and per-year day
 * calendars. The detail read builds a Fruehbucher_LastMinute object in steps: it loads the main
 * row, then categories, prices and calendar years, and then Check_Listen adds anything missing and
 * writes those additions straight to the database. Inserting writes the main row and all its
 * children inside one TransactionScope. Updating runs its steps one after another and only
 * collects failures in a flag. Each method creates its own Functions and SqlFunctions helpers, so
 * calls share no state, and errors are logged through Write_ProtokollFehler before they are
 * rethrown or turned into a false result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Transactions;

using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Declares no fields, so each call depends only on its arguments, the database and the helper
    /// objects it creates itself.
    /// </summary>
    public class Fruehbucher_LastMinuteFunctions
    {
        #region public void Save_Schnellzugriff(string sHotelId, string sUser, Guid FruehbucherLastminuteID)
        /// <summary>
        /// Schnellzugriff speichern
        /// </summary>
        /// <param name="sHotelId">HotelID</param>
        /// <param name="sUser">Angemeldeter User</param>
        /// <param name="FruehbucherLastminuteID">Zu verlinkende ID</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid FruehbucherLastminuteID)
        {
            // Reads the record's BEZEICHNUNG only to build the German and English captions of the
            // quick-access link. If no row is found, sBez stays empty and the captions end in
            // empty parentheses.
            Functions BaseF = new Functions();

            try
            {
                string sBez = "";

                //Daten zum Edit-Link holen
                DataTable DT_Temp = BaseF.Get_DatenAusDatenbank(sHotelId, "FRUEHBUCHER_LASTMINUTE", "and ID='" + FruehbucherLastminuteID.ToString() + "'");

                if (DT_Temp != null && DT_Temp.Rows.Count > 0)
                {
                    sBez = BaseF.Check_NullValues(DT_Temp.Rows[0]["BEZEICHNUNG"], "STRING").ToString();
                }

                //Schnellzugriff speichern
                BaseF.Set_Schnellzugriff(sHotelId, "Fruehbucher_LastMinute", "Edit", FruehbucherLastminuteID.ToString(), "", sUser, "Frühbucherrabatt/Last-Minute (" + sBez + ")", "Early booking discount/Last Minute (" + sBez + ")");
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed shortcut never reaches the caller
                // and the method gives no sign of it.
                BaseF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public List<Fruehbucher_LastMinute> Get_FruehbucherLastminuteListe(string sHotelId)
        /// <summary>
        /// Frühbucher Last Minute Rabatte für das Hotel holen
        /// </summary>
        /// <param name="sHotelId">Hotel ID</param>
        /// <returns>Liste mit Frühbucher Last Minute Rabatten</returns>
        public List<Fruehbucher_LastMinute> Get_FruehbucherLastminuteListe(string sHotelId)
        {
            // Returns the overview list of all records of one hotel. Only the fields the list
            // shows are filled: BERECHNUNG, MINDESTAUFENTHALT, ARRANGEMENT and DURCHGEHEND_GUELTIG
            // keep their defaults, and no child lists are loaded.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                //Frühbucher Last Minute Rabatte holen
                List<Fruehbucher_LastMinute> FruehbucherLastminuteListe_Temp = new List<Fruehbucher_LastMinute>();
                // The hotel id passes through Check_Eingaben before it goes into the SQL text.
                // Ordering by SORTIERUNG matches the numbers that Save_Sortierung writes, which
                // start at 1.
                DataTable DT_Temp = SqlF.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE where HOTEL_ID='" + BaseF.Check_Eingaben(sHotelId) + "' order by SORTIERUNG");

                for (int i = 0; i < DT_Temp.Rows.Count; i++)
                {
                    Fruehbucher_LastMinute FruehbucherLastminute_Temp = new Fruehbucher_LastMinute
                    {
                        Id = (Guid)BaseF.Check_NullValues(DT_Temp.Rows[i]["ID"], "GUID"),
                        sHotelId = BaseF.Check_NullValues(DT_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[i]["SORTIERUNG"], "INT")),
                        sBezDe = BaseF.Get_BezeichnungZumAnzeigen(DT_Temp, i),
                        bAktiv = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["AKTIV"], "BOOL")),
                        enumPreisart = (EnumPreisart)BaseF.Check_NullValues(DT_Temp.Rows[i]["PREISART"], "INT"),
                        bHotDeal = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["HOTDEAL"], "BOOL")),
                        bTagespreis = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["TAGESPREIS"], "BOOL")),
                        enumFrist = (Fruehbucher_LastMinute.EnumFrist)BaseF.Check_NullValues(DT_Temp.Rows[i]["FRIST_ART"], "INT"),
                        iFristTage = Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[i]["FRIST_TAGE"], "INT"))
                    };

                    FruehbucherLastminuteListe_Temp.Add(FruehbucherLastminute_Temp);
                }

                return FruehbucherLastminuteListe_Temp;
            }
            catch (Exception ex)
            {
                BaseF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and then rethrown, so the caller still receives the original
                // exception.
                throw;
            }
        }
        #endregion

        #region public Fruehbucher_LastMinute Get_FruehbucherLastminute(Guid Id, string sUser, string sHotelId = "")
        /// <summary>
        /// Daten zu einem Frühbucher-Last-Minute-Rabatt holen
        /// </summary>
        /// <param name="Id">GUID des Datensatzes</param>
        /// <param name="sUser">Angemeldeter User</param>
        /// <param name="sHotelId">HotelID</param>
        /// <returns>Datensatz</returns>
        public Fruehbucher_LastMinute Get_FruehbucherLastminute(Guid Id, string sUser, string sHotelId = "")
        {
            // Builds the full edit object for one record, or a template for a new one when Id is
            // Guid.Empty.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                AllgemeinFunctions AFunc = new AllgemeinFunctions();
                // The currency is looked up with the sHotelId argument, not with the hotel id read
                // from the row. A caller that leaves sHotelId out passes its default value here
                // and to Get_AktiveSprachen below.
                Allgemein.EnumWaehrung enumWaehrung = AFunc.Get_Waehrung(sHotelId);

                // The three child lists are created empty here because Get_Kategorie, Get_Preise,
                // Get_KalenderAktiv and Check_Listen only append to them and never create them.
                Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp = new Fruehbucher_LastMinute
                {
                    L_P = new List<Preis>(),
                    L_K = new List<Kategorie>(),
                    L_Z = new List<Zulassen>(),
                    enumWaehrung = enumWaehrung
                };

                // A non-empty Id loads a stored record. Guid.Empty builds an in-memory template:
                // every hotel category is inactive with price 0, and the calendar runs from today
                // to the end of the year two years ahead.
                if (Id != Guid.Empty)
                {
                    //Daten holen
                    DataTable DT_Temp = SqlF.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE where ID='" + Id.ToString() + "'");

                    // If several rows come back, each later row overwrites the earlier values.
                    // With no row, the object keeps the defaults it was created with.
                    for (int i = 0; i < DT_Temp.Rows.Count; i++)
                    {
                        Fruehbucher_LastMinute_Temp.Id = (Guid)BaseF.Check_NullValues(DT_Temp.Rows[i]["ID"], "GUID");
                        Fruehbucher_LastMinute_Temp.sHotelId = BaseF.Check_NullValues(DT_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Fruehbucher_LastMinute_Temp.bAktiv = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["AKTIV"], "BOOL"));

                        // Get_BezeichnungFuerEdit returns the object with the names for each
                        // language filled in from row i, so its result must be assigned back to
                        // the variable.
                        Fruehbucher_LastMinute_Temp = BaseF.Get_BezeichnungFuerEdit(Fruehbucher_LastMinute_Temp, DT_Temp, i);

                        Fruehbucher_LastMinute_Temp.iSortierung = Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[i]["SORTIERUNG"], "INT"));
                        Fruehbucher_LastMinute_Temp.enumBerechnung = (Fruehbucher_LastMinute.EnumBerechnung)BaseF.Check_NullValues(DT_Temp.Rows[i]["BERECHNUNG"], "INT");
                        Fruehbucher_LastMinute_Temp.iMindestaufenthalt = Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[i]["MINDESTAUFENTHALT"], "INT"));
                        Fruehbucher_LastMinute_Temp.enumFrist = (Fruehbucher_LastMinute.EnumFrist)BaseF.Check_NullValues(DT_Temp.Rows[i]["FRIST_ART"], "INT");
                        Fruehbucher_LastMinute_Temp.iFristTage = Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[i]["FRIST_TAGE"], "INT"));
                        Fruehbucher_LastMinute_Temp.enumPreisart = (EnumPreisart)BaseF.Check_NullValues(DT_Temp.Rows[i]["PREISART"], "INT");
                        Fruehbucher_LastMinute_Temp.bTagespreis = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["TAGESPREIS"], "BOOL"));
                        Fruehbucher_LastMinute_Temp.bArrangement = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["ARRANGEMENT"], "BOOL"));
                        Fruehbucher_LastMinute_Temp.bHotDeal = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["HOTDEAL"], "BOOL"));
                        Fruehbucher_LastMinute_Temp.bDurchgehendGueltig = Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    //Daten holen
                    Get_Kategorie(ref Fruehbucher_LastMinute_Temp, Id);
                    // Prices are loaded per category. Each row's category name is fetched
                    // separately, using the user passed in.
                    Get_Preise(ref Fruehbucher_LastMinute_Temp, Id, sUser);
                    // This must run after the main-row loop, because Get_KalenderAktiv reads
                    // bDurchgehendGueltig from the object. When that flag is set, every loaded day
                    // reports as active.
                    Get_KalenderAktiv(ref Fruehbucher_LastMinute_Temp, Id);

                    //Temporäre Übersicht aufbereiten
                    Check_Listen(ref Fruehbucher_LastMinute_Temp, sUser);
                }
                else
                {
                    // The template takes its hotel id from the argument because Get_Kategorie and
                    // Get_Preise use it to fetch the hotel's category list. Check_Listen is not
                    // called here, so nothing is written to the database for a new record.
                    Fruehbucher_LastMinute_Temp.sHotelId = sHotelId;

                    //Daten holen
                    Get_Kategorie(ref Fruehbucher_LastMinute_Temp, Id);
                    Get_Preise(ref Fruehbucher_LastMinute_Temp, Id, sUser);
                    Get_KalenderAktiv(ref Fruehbucher_LastMinute_Temp, Id);
                }

                // Get_AktiveSprachen returns the object with the hotel's active languages applied,
                // and that result is assigned back as well.
                Fruehbucher_LastMinute_Temp = BaseF.Get_AktiveSprachen(Fruehbucher_LastMinute_Temp, sHotelId);

                //Listen sortieren
                if (Fruehbucher_LastMinute_Temp.L_K != null)
                {
                    // Categories and prices are sorted by display name. L_Z keeps the order in
                    // which it was built, which matters to Update_FruehbucherLastminute because it
                    // pairs years by index.
                    Fruehbucher_LastMinute_Temp.L_K = Fruehbucher_LastMinute_Temp.L_K.OrderBy(o => o.sBez).ToList();
                }

                if (Fruehbucher_LastMinute_Temp.L_P != null)
                {
                    Fruehbucher_LastMinute_Temp.L_P = Fruehbucher_LastMinute_Temp.L_P.OrderBy(o => o.sBez).ToList();
                }

                return Fruehbucher_LastMinute_Temp;
            }
            catch (Exception ex)
            {
                BaseF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and rethrown, so callers such as
                // Update_FruehbucherLastminute see the exception directly.
                throw;
            }
        }
        #endregion

        #region public bool Insert_FruehbucherLastminute(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser, bool bProtokoll = true)
        /// <summary>
        /// Frühbucher-Last-Minute-Rabatt neu anlegen
        /// </summary>
        /// <param name="FruehbucherLastminute_Temp">Übergabefelder aus Frühbucher-Last-Minute</param>
        /// <param name="sUser">Angemeldeter User</param>
        /// <param name="bProtokoll">muß eine Protokollierung geschrieben werden?</param>
        /// <returns>Erfolgreich/nicht erfolgreich</returns>
        public bool Insert_FruehbucherLastminute(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser, bool bProtokoll = true)
        {
            // Creates a new record with all its child rows. The return value tells whether the
            // transaction completed.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                // The flag is true from just before the transaction until Complete succeeds, so
                // the result shows whether the scope finished.
                bool bRollback = false; //Rollback

                if (FruehbucherLastminute_Temp != null)
                {
                    //ID erstellen
                    FruehbucherLastminute_Temp.Id = Guid.NewGuid();
                    // Any Id already on the passed object has been replaced by a new Guid. All
                    // child rows reference this new Id, and the caller's object carries it
                    // afterwards.
                    bRollback = true;

                    // The main row, prices, categories and calendar rows are all written inside
                    // this scope. If any write throws, the scope is disposed without Complete and
                    // its transaction is rolled back. Boolean fields go into the SQL as the text
                    // of ToString, and timestamps as DateTime.Now.ToString in the current
                    // culture's format.
                    using (TransactionScope TraScope = new TransactionScope())
                    {
                        //Datensatz erstellen
                        string sSql = "insert FRUEHBUCHER_LASTMINUTE (ID, HOTEL_ID, AKTIV, " +
                                        BaseF.Get_BezeichnungSqlInsert() +
                                        ", SORTIERUNG, BERECHNUNG, MINDESTAUFENTHALT, FRIST_ART, FRIST_TAGE, PREISART, TAGESPREIS, ARRANGEMENT, HOTDEAL, DURCHGEHEND_GUELTIG, " +
                                        "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                        "values('" +
                                        FruehbucherLastminute_Temp.Id.ToString() + "', '" +
                                        BaseF.Check_Eingaben(FruehbucherLastminute_Temp.sHotelId) + "', '" +
                                        FruehbucherLastminute_Temp.bAktiv.ToString() + "', " +
                                        BaseF.Get_SqlBezeichnung(FruehbucherLastminute_Temp) + ", '" +
                                        FruehbucherLastminute_Temp.iSortierung.ToString() + "', '" +
                                        ((int)FruehbucherLastminute_Temp.enumBerechnung).ToString() + "', '" +
                                        FruehbucherLastminute_Temp.iMindestaufenthalt.ToString() + "', '" +
                                        ((int)FruehbucherLastminute_Temp.enumFrist).ToString() + "', '" +
                                        FruehbucherLastminute_Temp.iFristTage.ToString() + "', '" +
                                        ((int)FruehbucherLastminute_Temp.enumPreisart).ToString() + "', '" +
                                        FruehbucherLastminute_Temp.bTagespreis.ToString() + "', '" +
                                        FruehbucherLastminute_Temp.bArrangement.ToString() + "', '" +                                            
                                        FruehbucherLastminute_Temp.bHotDeal.ToString() + "', '" +
                                        FruehbucherLastminute_Temp.bDurchgehendGueltig.ToString() + "', '" +
                                        BaseF.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "', '" +
                                        BaseF.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "')";

                        //Zeile in Datenbank einfügen
                        SqlF.Save_DataToDatabase(sSql, false);

                        //Preise einfügen
                        if (FruehbucherLastminute_Temp.L_P != null)
                        {
                            // Writes one price row per L_P entry, each with a fresh Guid. Row ids
                            // set by the Get method are not reused, so a template built with
                            // Guid.Empty ids can be saved unchanged.
                            for (int i = 0; i < FruehbucherLastminute_Temp.L_P.Count; i++)
                            {
                                BaseF.Insert_Preis(Guid.NewGuid(),
                                                    FruehbucherLastminute_Temp.Id,
                                                    FruehbucherLastminute_Temp.L_P[i].KId,
                                                    "FRUEHBUCHER_LASTMINUTE_PREISE",
                                                    "FRUEHBUCHER_LASTMINUTE_ID",
                                                    FruehbucherLastminute_Temp.L_P[i].dPreis,
                                                    FruehbucherLastminute_Temp.sHotelId,
                                                    sUser);
                            }
                        }

                        //Kategorien einfügen
                        if (FruehbucherLastminute_Temp.L_K != null)
                        {
                            // Category switches are stored with the bAktiv flag each entry
                            // carries. The table and foreign-key column are passed by name, as
                            // Insert_Kategorie expects them as arguments.
                            for (int i = 0; i < FruehbucherLastminute_Temp.L_K.Count; i++)
                            {
                                BaseF.Insert_Kategorie(Guid.NewGuid(),
                                                        FruehbucherLastminute_Temp.Id,
                                                        FruehbucherLastminute_Temp.L_K[i].KId,
                                                        "FRUEHBUCHER_LASTMINUTE_KATEGORIE",
                                                        "FRUEHBUCHER_LASTMINUTE_ID",
                                                        FruehbucherLastminute_Temp.L_K[i].bAktiv,
                                                        FruehbucherLastminute_Temp.sHotelId,
                                                        sUser);
                            }
                        }

                        //Kalender speichern
                        if (FruehbucherLastminute_Temp.L_Z != null)
                        {
                            // Each year entry of L_Z is passed whole to Insert_Aktiv together with
                            // a new Guid. Storing its day flags is left to that helper.
                            for (int i = 0; i < FruehbucherLastminute_Temp.L_Z.Count; i++)
                            {
                                BaseF.Insert_Aktiv(Guid.NewGuid(),
                                                    FruehbucherLastminute_Temp.Id,
                                                    FruehbucherLastminute_Temp.L_Z[i],
                                                    "FRUEHBUCHER_LASTMINUTE_AKTIV",
                                                    "FRUEHBUCHER_LASTMINUTE_ID",
                                                    FruehbucherLastminute_Temp.sHotelId,
                                                    sUser);
                            }
                        }

                        // Complete must come before the flag is cleared. An exception thrown by
                        // Complete leaves the flag set and goes to the outer catch.
                        TraScope.Complete();
                        bRollback = false;
                    }

                    // The change log is written outside the scope and only after the commit, so a
                    // rolled-back insert is never logged as created. Passing false for bProtokoll
                    // skips it.
                    if(bProtokoll)
                    {
                        //Protokollieren
                        BaseF.Write_ProtokollDaten(new XmlSerializer(typeof(Fruehbucher_LastMinute)), FruehbucherLastminute_Temp, "ERSTELLEN", "Frühbucher-Last-Minute", sUser, FruehbucherLastminute_Temp.sHotelId, FruehbucherLastminute_Temp.Id.ToString());
                    }
                }

                // Returns true only when the transaction completed.
                return bRollback ? false : true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into false instead of being thrown on.
                BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region public bool Update_FruehbucherLastminute(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        /// <summary>
        /// Frühbucher-Last-Minute bearbeiten
        /// </summary>
        /// <param name="FruehbucherLastminute_Temp">Übergabefelder aus Frühbucher-Last-Minute</param>
        /// <param name="sUser">Angemeldeter User</param>
        /// <returns>Erfolgreich/nicht erfolgreich</returns>
        public bool Update_FruehbucherLastminute(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        {
            // Writes the main row and its child tables for an existing record and returns false if
            // any of the four steps failed.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                // Unlike the insert, no transaction is used. Each of the four write steps below
                // has its own try block that logs the error and sets this flag, so later steps
                // still run after an earlier one fails and whatever succeeded stays written.
                bool bRollback = false; //Rollback

                if (FruehbucherLastminute_Temp != null)
                {
                    //Frühbucher Database für Vergleich holen
                    Fruehbucher_LastMinute FruehbucherLastminute_Datenbank = Get_FruehbucherLastminute(FruehbucherLastminute_Temp.Id, sUser);

                    //Nur die gegenüber der Datenbank geänderten Kalendertage in der Übergabeliste behalten
                    if (FruehbucherLastminute_Temp.L_Z != null)
                    {
                        // The stored state was read through Get_FruehbucherLastminute, which also
                        // runs Check_Listen. That read can therefore insert missing category,
                        // price and year rows before this update writes anything.
                        for (int i = 0; i < FruehbucherLastminute_Temp.L_Z.Count; i++)
                        {
                            if (FruehbucherLastminute_Temp.L_Z[i].L_A != null)
                            {
                                // Keeps only the days whose active flag differs from the stored
                                // day with the same date, so Update_Aktiv receives just the
                                // changed days. The i-th passed year is compared with the i-th
                                // stored year, so both lists must hold the same years in the same
                                // order. Example: a day passed as active but stored as inactive is
                                // kept; a day with the same flag on both sides is dropped.
                                FruehbucherLastminute_Temp.L_Z[i].L_A = FruehbucherLastminute_Temp.L_Z[i].L_A.Where(x => FruehbucherLastminute_Datenbank.L_Z[i].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }

                    // The statement sets every main-row field except ID, HOTEL_ID and the ERFASST_
                    // columns. It sets GEAENDERT_VON and GEAENDERT_DATUM to the current user and
                    // time, and finds the row by ID alone.
                    try
                    {
                        //Datensatz updaten
                        string sSql = "update FRUEHBUCHER_LASTMINUTE set AKTIV='" + FruehbucherLastminute_Temp.bAktiv.ToString() + "', " +
                                        BaseF.Get_BezeichnungSqlUpdate(FruehbucherLastminute_Temp) +
                                        ", SORTIERUNG='" + FruehbucherLastminute_Temp.iSortierung.ToString() + "', " +
                                        "BERECHNUNG='" + ((int)FruehbucherLastminute_Temp.enumBerechnung).ToString() + "', " +
                                        "MINDESTAUFENTHALT='" + FruehbucherLastminute_Temp.iMindestaufenthalt.ToString() + "', " +
                                        "FRIST_ART='" + ((int)FruehbucherLastminute_Temp.enumFrist).ToString() + "', " +
                                        "FRIST_TAGE='" + FruehbucherLastminute_Temp.iFristTage.ToString() + "', " +
                                        "PREISART='" + ((int)FruehbucherLastminute_Temp.enumPreisart).ToString() + "', " +
                                        "TAGESPREIS='" + FruehbucherLastminute_Temp.bTagespreis.ToString() + "', " +
                                        "ARRANGEMENT='" + FruehbucherLastminute_Temp.bArrangement.ToString() + "', " +
                                        "HOTDEAL='" + FruehbucherLastminute_Temp.bHotDeal.ToString() + "', " +
                                        "DURCHGEHEND_GUELTIG='" + FruehbucherLastminute_Temp.bDurchgehendGueltig.ToString() + "', " +
                                        "GEAENDERT_VON='" + BaseF.Check_Eingaben(sUser) + "', " +
                                        "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                        "where ID='" + FruehbucherLastminute_Temp.Id.ToString() + "'";

                        //Datensatz updaten
                        SqlF.Save_DataToDatabase(sSql, false);
                    }
                    catch (Exception ex)
                    {
                        BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        // A failed main-row update does not stop the child updates below it.
                        bRollback = true;
                    }

                    //Preise updaten
                    try
                    {
                        // Update_Preise receives the whole object and the table name. How it
                        // matches the price rows to L_P is decided inside Functions.
                        BaseF.Update_Preise(FruehbucherLastminute_Temp, "FRUEHBUCHER_LASTMINUTE_PREISE", sUser);
                    }
                    catch (Exception ex)
                    {
                        BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollback = true;
                    }

                    //Kategorien updaten
                    try
                    {
                        // Category switches are updated from L_K in the same way, by table name.
                        BaseF.Update_Kategorie(FruehbucherLastminute_Temp, "FRUEHBUCHER_LASTMINUTE_KATEGORIE", sUser);
                    }
                    catch (Exception ex)
                    {
                        BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollback = true;
                    }

                    //Kalender updaten
                    try
                    {                        
                        // By this point L_Z holds only the days that changed, so only those reach
                        // Update_Aktiv.
                        BaseF.Update_Aktiv(FruehbucherLastminute_Temp, "FRUEHBUCHER_LASTMINUTE_AKTIV", sUser);
                    }
                    catch (Exception ex)
                    {
                        BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollback = true;
                    }

                    //Protokollieren
                    BaseF.Write_ProtokollDaten(new XmlSerializer(typeof(Fruehbucher_LastMinute)), FruehbucherLastminute_Temp, "BEARBEITEN", "Frühbucher-Last-Minute", sUser, FruehbucherLastminute_Temp.sHotelId, FruehbucherLastminute_Temp.Id.ToString());
                }

                // The change log above is written even when a step failed. In that case the result
                // is false.
                return bRollback ? false : true;
            }
            catch (Exception ex)
            {
                // This catch is reached mainly by exceptions from the comparison read and the
                // filtering above, since each write step catches its own errors.
                BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region public bool Update_FruehbucherLastminuteAusfuellhilfe(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        /// <summary>
        /// Frühbucher-Last-Minute-Ausfüllhilfe bearbeiten
        /// </summary>
        /// <param name="FruehbucherLastminute_Temp">Übergabefelder aus Frühbucher-Last-Minute</param>
        /// <param name="sUser">Angemeldeter User</param>
        /// <returns>Erfolgreich/nicht erfolgreich</returns>
        public bool Update_FruehbucherLastminuteAusfuellhilfe(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        {
            // Applies the fill-in helper to the stored calendar. Within the range
            // Ausfuellhilfe_Von to Ausfuellhilfe_Bis, every day whose weekday is selected gets the
            // record's bAktiv flag.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                bool bRollback = false; //Rollback

                if (FruehbucherLastminute_Temp != null)
                {
                    //Updaten der Kalendereinträge nach der Ausfüllhilfe
                    if (FruehbucherLastminute_Temp.L_Z != null)
                    {                        
                        // Each year entry in L_Z is matched against every year of the fill-in
                        // range. Years outside the range are left untouched, and one UPDATE
                        // statement is built per matching year row.
                        for (int iJahr = 0; iJahr < FruehbucherLastminute_Temp.L_Z.Count; iJahr++)
                        {
                            try
                            {
                                //Nach den einzelnen Jahren aufteilen
                                DateTime dAusfuellhilfeVon = FruehbucherLastminute_Temp.Ausfuellhilfe_Von;
                                // Both bounds start from the full fill-in range for each L_Z
                                // entry. At most one year of the inner loop matches that entry, so
                                // they are clamped at most once.
                                DateTime dAusfuellhilfeBis = FruehbucherLastminute_Temp.Ausfuellhilfe_Bis;

                                for (int jahr = FruehbucherLastminute_Temp.Ausfuellhilfe_Von.Year; jahr <= FruehbucherLastminute_Temp.Ausfuellhilfe_Bis.Year; jahr++)
                                {
                                    if (FruehbucherLastminute_Temp.L_Z[iJahr].iJahr == jahr)
                                    {
                                        //Anfangsdatum muß nicht immer das VON-Datum aus der Ausfüllhilfe sein
                                        //z.B. wenn VON=2016 und BIS=2018, dann Anfangsdatum in 2017 01.01.2017 und im Endjahr Bis-Datum nehmen
                                        if (jahr != FruehbucherLastminute_Temp.Ausfuellhilfe_Von.Year)
                                        {
                                            // Worked example: the range runs from day 300 of year
                                            // Y to day 20 of year Y+1. For Y only the end is
                                            // clamped to the last day of Y, giving days 300 to
                                            // 365, or 366 in a leap year. For Y+1 only the start
                                            // moves to the first day of Y+1, giving days 1 to 20.
                                            dAusfuellhilfeVon = new DateTime(jahr, 1, 1);
                                        }
                                        if (jahr != FruehbucherLastminute_Temp.Ausfuellhilfe_Bis.Year)
                                        {
                                            dAusfuellhilfeBis = new DateTime(jahr, 12, 31);
                                        }

                                        try
                                        {
                                            // Builds the SET list from TAGnnn columns. If no day
                                            // qualifies, only the GEAENDERT_ columns are set.
                                            string sSql = "update FRUEHBUCHER_LASTMINUTE_AKTIV set ";

                                            // DayOfYear doubles as the column number, so the loop
                                            // runs over column numbers within one year rather than
                                            // over dates.
                                            for (int iTag = dAusfuellhilfeVon.DayOfYear; iTag <= dAusfuellhilfeBis.DayOfYear; iTag++)
                                            {
                                                bool bZulassen = false;

                                                // The weekday is worked out from the first day of
                                                // that year plus iTag minus one days. Example: iTag
                                                // 32 is the first day of the second month.
                                                switch (new DateTime(dAusfuellhilfeVon.Year, 1, 1).AddDays(iTag - 1).DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        bZulassen = FruehbucherLastminute_Temp.bSo;
                                                        break;
                                                    case DayOfWeek.Monday:
                                                        bZulassen = FruehbucherLastminute_Temp.bMo;
                                                        break;
                                                    case DayOfWeek.Tuesday:
                                                        bZulassen = FruehbucherLastminute_Temp.bDi;
                                                        break;
                                                    case DayOfWeek.Wednesday:
                                                        bZulassen = FruehbucherLastminute_Temp.bMi;
                                                        break;
                                                    case DayOfWeek.Thursday:
                                                        bZulassen = FruehbucherLastminute_Temp.bDo;
                                                        break;
                                                    case DayOfWeek.Friday:
                                                        bZulassen = FruehbucherLastminute_Temp.bFr;
                                                        break;
                                                    case DayOfWeek.Saturday:
                                                        bZulassen = FruehbucherLastminute_Temp.bSa;
                                                        break;
                                                }

                                                // Only days whose weekday is ticked in the fill-in
                                                // are written. All other days keep their stored
                                                // value.
                                                if (bZulassen)
                                                {
                                                    // The day number is padded to three digits: day 5
                                                    // gives TAG005 and day 45 gives TAG045.
                                                    string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                    // Every selected day receives the record's bAktiv,
                                                    // so the same call can switch days either on or off.
                                                    sSql = sSql + sTag + "='" + FruehbucherLastminute_Temp.bAktiv.ToString() + "', ";
                                                }
                                            }

                                            // The row is found by the Id of the L_Z year entry,
                                            // not by the discount's own Id.
                                            sSql = sSql + " GEAENDERT_VON='" + BaseF.Check_Eingaben(sUser) + "', " +
                                                        "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + FruehbucherLastminute_Temp.L_Z[iJahr].Id.ToString() + "'";

                                            //Datensatz updaten
                                            SqlF.Save_DataToDatabase(sSql, false);
                                        }
                                        catch (Exception ex)
                                        {
                                            BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            // A failure for one year is logged and flagged, and
                                            // the remaining years are still written.
                                            bRollback = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bRollback = true;
                            }
                        }
                    }

                    //Protokollieren
                    BaseF.Write_ProtokollDaten(new XmlSerializer(typeof(Fruehbucher_LastMinute)), FruehbucherLastminute_Temp, "BEARBEITEN AUSFUELLHILFE", "Frühbucher-Last-Minute", sUser, FruehbucherLastminute_Temp.sHotelId, FruehbucherLastminute_Temp.Id.ToString());
                }

                // Returns false if any year failed. The change log is written either way.
                return bRollback ? false : true;
            }
            catch (Exception ex)
            {
                BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region public void Delete_FruehbucherLastminute(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        /// <summary>
        /// Frühbucher-Last-Minute löschen
        /// </summary>
        /// <param name="FruehbucherLastminute_Temp">Übergabefelder aus Frühbucher-Last-Minute</param>
        /// <param name="sUser">Angemeldeter User</param>
        public void Delete_FruehbucherLastminute(Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        {
            // Deletes one record by its Id and logs the deletion.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                // The WHERE condition uses only the Id, not HOTEL_ID. The log entry is written
                // only after the delete statement has returned without error.
                if (FruehbucherLastminute_Temp != null)
                {
                    //Datensatz löschen
                    SqlF.Save_DataToDatabase("delete from FRUEHBUCHER_LASTMINUTE where ID='" + FruehbucherLastminute_Temp.Id.ToString() + "'", false);

                    //Protokollieren
                    BaseF.Write_ProtokollDaten(new XmlSerializer(typeof(Fruehbucher_LastMinute)), FruehbucherLastminute_Temp, "LOESCHEN", "Frühbucher-Last-Minute", sUser, FruehbucherLastminute_Temp.sHotelId, FruehbucherLastminute_Temp.Id.ToString());
                }
            }
            catch (Exception ex)
            {
                BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Unlike insert and update, this method rethrows after logging, so callers must
                // handle the exception.
                throw;
            }
        }
        #endregion

        #region public void Get_Kategorie(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId)
        /// <summary>
        /// Kategorien für eine Frühbucher-Last-Minute-ID holen
        /// </summary>
        /// <param name="Fruehbucher_LastMinute_Temp">übergebenes Object aus Frühbucher-Last-Minute</param>
        /// <param name="FruehbucherLastminuteId">ID des Frühbucher-Last-Minute</param>
        public void Get_Kategorie(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId)
        {
            // Appends the category switches of a record to L_K, which the caller must already have
            // created. Nothing is cleared first, so calling it twice on one object duplicates the
            // entries.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                //Daten holen
                if (FruehbucherLastminuteId != Guid.Empty)
                {
                    // For a stored record the switch rows are joined with KATEGORIE, so the
                    // display name comes from the joined row through Get_BezeichnungZumAnzeigen.
                    DataTable DT_Kategorien = SqlF.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_KATEGORIE left join KATEGORIE on FRUEHBUCHER_LASTMINUTE_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where FRUEHBUCHER_LASTMINUTE_ID='" + FruehbucherLastminuteId.ToString() + "'");
                    for (int i = 0; i < DT_Kategorien.Rows.Count; i++)
                    {
                        Kategorie Kategorie_Temp = new Kategorie();

                        BaseF.Add_Kategorie(ref Kategorie_Temp, (Guid)BaseF.Check_NullValues(DT_Kategorien.Rows[i]["ID"], "GUID"), (Guid)BaseF.Check_NullValues(DT_Kategorien.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(BaseF.Check_NullValues(DT_Kategorien.Rows[i]["AKTIV"], "BOOL")), BaseF.Get_BezeichnungZumAnzeigen(DT_Kategorien, i), BaseF.Check_NullValues(DT_Kategorien.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Fruehbucher_LastMinute_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
                else
                {
                    //Kategorien holen
                    KategorieFunctions KFunc = new KategorieFunctions();
                    // Without a stored id, one inactive entry per hotel category is built, with
                    // Guid.Empty as row id and the German name. Nothing is written to the
                    // database.
                    List<Konfiguration.Kategorie> L_Kategorie = KFunc.Get_Kategorieliste(Fruehbucher_LastMinute_Temp.sHotelId);

                    // If the category list is null, L_K stays as it was.
                    if (L_Kategorie != null)
                    {
                        for (int iKategorie = 0; iKategorie < L_Kategorie.Count; iKategorie++)
                        {
                            Kategorie Kategorie_Temp = new Kategorie();

                            BaseF.Add_Kategorie(ref Kategorie_Temp, Guid.Empty, L_Kategorie[iKategorie].Id, false, L_Kategorie[iKategorie].sBezDe, Fruehbucher_LastMinute_Temp.sHotelId);

                            Fruehbucher_LastMinute_Temp.L_K.Add(Kategorie_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged under the object's hotel id and rethrown.
                BaseF.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region public void Get_Preise(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId, string sUser)
        /// <summary>
        /// Preise für eine Frühbucher-Last-Minute-ID holen
        /// </summary>
        /// <param name="Fruehbucher_LastMinute_Temp">übergebenes Object aus Frühbucher-Last-Minute</param>
        /// <param name="FruehbucherLastminuteId">ID des Frühbucher-Last-Minute</param>
        /// <param name="sUser">Angemeldeter User</param>
        public void Get_Preise(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId, string sUser)
        {
            // Appends price entries to L_P, which the caller must already have created. Like
            // Get_Kategorie, it does not clear the list first.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                //Daten holen
                if (FruehbucherLastminuteId != Guid.Empty)
                {
                    // Stored prices are read without a join. Each row's category name is looked up
                    // separately through Get_BezeichnungKategorieZumAnzeigen, using the row's
                    // hotel id and the user.
                    DataTable DT_Preise = SqlF.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_PREISE where FRUEHBUCHER_LASTMINUTE_ID='" + FruehbucherLastminuteId.ToString() + "'");
                    for (int i = 0; i < DT_Preise.Rows.Count; i++)
                    {
                        Preis Preis_Temp = new Preis();

                        BaseF.Add_Preis(ref Preis_Temp, 
                                        (Guid)BaseF.Check_NullValues(DT_Preise.Rows[i]["ID"], "GUID"),
                                        (Guid)BaseF.Check_NullValues(DT_Preise.Rows[i]["KATEGORIE_ID"], "GUID"), 
                                        Convert.ToDouble(BaseF.Check_NullValues(DT_Preise.Rows[i]["PREIS"], "DOUBLE")), 
                                        BaseF.Get_BezeichnungKategorieZumAnzeigen((Guid)BaseF.Check_NullValues(DT_Preise.Rows[i]["KATEGORIE_ID"], "GUID"), BaseF.Check_NullValues(DT_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString(), sUser), 
                                        BaseF.Check_NullValues(DT_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Fruehbucher_LastMinute_Temp.L_P.Add(Preis_Temp);
                    }
                }
                else
                {
                    //Kategorien holen
                    KategorieFunctions KFunc = new KategorieFunctions();
                    // For a new record each hotel category gets a price of 0 with Guid.Empty as
                    // row id. These entries exist only in memory until the insert writes them.
                    List<Konfiguration.Kategorie> L_Kategorie = KFunc.Get_Kategorieliste(Fruehbucher_LastMinute_Temp.sHotelId);

                    if (L_Kategorie != null)
                    {
                        for (int iKategorie = 0; iKategorie < L_Kategorie.Count; iKategorie++)
                        {
                            Preis Preis_Temp = new Preis();

                            BaseF.Add_Preis(ref Preis_Temp, Guid.Empty, L_Kategorie[iKategorie].Id, 0, L_Kategorie[iKategorie].sBezDe, Fruehbucher_LastMinute_Temp.sHotelId);

                            Fruehbucher_LastMinute_Temp.L_P.Add(Preis_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown to Get_FruehbucherLastminute.
                BaseF.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region private void Get_KalenderAktiv(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId)
        /// <summary>
        /// Aktiv-Liste für eine Frühbucher-Last-Minute-ID holen
        /// </summary>
        /// <param name="Fruehbucher_LastMinute_Temp">übergebenes Object aus FruehbucherLastminute</param>
        /// <param name="FruehbucherLastminuteId">ID des Fruehbucher_LastMinute</param>
        private void Get_KalenderAktiv(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId)
        {
            // Fills L_Z with one entry per year, each holding its days as Aktiv items.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                //Daten holen
                if (FruehbucherLastminuteId != Guid.Empty)
                {
                    // Loads only the year rows from the current year to two years ahead, ordered
                    // by JAHR. Each row stores one flag per day in the columns TAG001 to TAG366.
                    DataTable DT_Temp = SqlF.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_AKTIV where FRUEHBUCHER_LASTMINUTE_ID='" + FruehbucherLastminuteId.ToString() + "' and JAHR >= '" + DateTime.Now.Year.ToString() + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year.ToString() + "' order by JAHR");
                    for (int iJahr = 0; iJahr < DT_Temp.Rows.Count; iJahr++)
                    {
                        //Datenliste
                        int iStandardaufgang = 1;
                        Zulassen DT_Zulassen = new Zulassen()
                        {
                            L_A = new List<Aktiv>(),
                            Id = (Guid)BaseF.Check_NullValues(DT_Temp.Rows[iJahr]["ID"], "GUID"),
                            sHotelId = BaseF.Check_NullValues(DT_Temp.Rows[iJahr]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[iJahr]["JAHR"], "INT"))
                        };

                        //Tage aus den Spalten holen
                        if (DT_Zulassen.iJahr == DateTime.Now.Year)
                        {
                            // For the current year, days before today are not loaded. Example: on
                            // day 100 of the year, the list starts at day 100.
                            iStandardaufgang = DateTime.Now.DayOfYear;
                        }
                        // The loop runs to 366 for every year. In a non-leap year, day 366 falls
                        // on the first day of the next year, and the year check below drops it.
                        for (int iDayOfYear = iStandardaufgang; iDayOfYear <= 366; iDayOfYear++)
                        {
                            string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');
                            DateTime dDatum = new DateTime(Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[iJahr]["JAHR"], "INT")), 1, 1).AddDays(iDayOfYear - 1);
                            // When bDurchgehendGueltig is set on the object, every day reads as
                            // active whatever its column holds.
                            bool bAktiv = Fruehbucher_LastMinute_Temp.bDurchgehendGueltig || Convert.ToBoolean(BaseF.Check_NullValues(DT_Temp.Rows[iJahr][sTag], "BOOL"));

                            if (dDatum.Year == Convert.ToInt32(BaseF.Check_NullValues(DT_Temp.Rows[iJahr]["JAHR"], "INT")))
                            {
                                BaseF.Add_Aktiv(ref DT_Zulassen, dDatum, bAktiv);
                            }
                        }

                        // Years missing from the table are not added here; Check_Listen fills them
                        // in afterwards for stored records.
                        Fruehbucher_LastMinute_Temp.L_Z.Add(DT_Zulassen);
                    }
                }
                else
                {
                    //Standardwerte zurücksetze in die Liste
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        //Datenliste
                        Zulassen DT_Zulassen = new Zulassen()
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = Fruehbucher_LastMinute_Temp.sHotelId,
                            iJahr = iJahr,                            
                            L_A = new List<Aktiv>()
                        };

                        //Tage in die Spalten geben
                        DateTime dDatumVon = new DateTime(iJahr, 1, 1);
                        // Without a stored id, three years are built in memory, each with a new
                        // Guid. Days run from today in the current year, or from the first day in
                        // later years, to the year's end, all set to bDurchgehendGueltig. No rows
                        // are written here.
                        if (DT_Zulassen.iJahr == DateTime.Now.Year)
                        {
                            dDatumVon = DateTime.Now.Date;
                        }
                        // The loop steps through real dates, so leap years need no special
                        // handling in this branch.
                        for (DateTime dDatum = dDatumVon; dDatum <= new DateTime(iJahr, 12, 31); dDatum = dDatum.AddDays(1))
                        {
                            BaseF.Add_Aktiv(ref DT_Zulassen, dDatum, Fruehbucher_LastMinute_Temp.bDurchgehendGueltig);
                        }

                        Fruehbucher_LastMinute_Temp.L_Z.Add(DT_Zulassen);
                    }
                }
            }
            catch (Exception ex)
            {
                BaseF.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and rethrown to Get_FruehbucherLastminute.
                throw;
            }
        }
        #endregion

        #region private void Check_Listen(ref Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        /// <summary>
        /// Gesamtliste mit Kalenderjahren erstellen und die Temporären Listen anpassen
        /// </summary>
        /// <param name="FruehbucherLastminute_Temp">übergebene Daten aus Fruehbucher_LastMinute</param>
        /// <param name="sUser">Angemeldeter User</param>
        private void Check_Listen(ref Fruehbucher_LastMinute FruehbucherLastminute_Temp, string sUser)
        {
            // Brings a loaded record up to date with the hotel's current categories and the
            // three-year calendar window. It writes every addition to the database immediately,
            // outside any transaction.
            Functions BaseF = new Functions();

            try
            {
                //Listen bearbeiten und neue Kategorien und Preise dazuholen
                KategorieFunctions KFunc = new KategorieFunctions();
                // The hotel's current category list is compared with the loaded entries, matching
                // on the category id KId.
                List<Konfiguration.Kategorie> ListKategorie_Temp = KFunc.Get_Kategorieliste(FruehbucherLastminute_Temp.sHotelId);

                if (ListKategorie_Temp != null)
                {
                    for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                    {
                        //Kategorien rein
                        if (FruehbucherLastminute_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            // A category with no switch entry is inserted as inactive right away.
                            // The same Guid is used for the in-memory entry, so later updates
                            // address that row.
                            Guid GuidId = Guid.NewGuid();
                            BaseF.Insert_Kategorie(GuidId, FruehbucherLastminute_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "FRUEHBUCHER_LASTMINUTE_KATEGORIE", "FRUEHBUCHER_LASTMINUTE_ID", false, FruehbucherLastminute_Temp.sHotelId, sUser);

                            Kategorie Kategorie_Temp = new Kategorie();
                            BaseF.Add_Kategorie(ref Kategorie_Temp, GuidId, ListKategorie_Temp[iListKategorie].Id, false, ListKategorie_Temp[iListKategorie].sBezDe, FruehbucherLastminute_Temp.sHotelId);

                            FruehbucherLastminute_Temp.L_K.Add(Kategorie_Temp);
                        }

                        //Preis-Liste bearbeiten
                        if (FruehbucherLastminute_Temp.L_P.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            // In the same way, a missing price is stored with 0 and added to L_P
                            // under the same Guid.
                            Guid GuidId = Guid.NewGuid();
                            BaseF.Insert_Preis(GuidId, FruehbucherLastminute_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "FRUEHBUCHER_LASTMINUTE_PREISE", "FRUEHBUCHER_LASTMINUTE_ID", 0, FruehbucherLastminute_Temp.sHotelId, sUser);

                            Preis Preis_Temp = new Preis();
                            BaseF.Add_Preis(ref Preis_Temp, GuidId, ListKategorie_Temp[iListKategorie].Id, 0, ListKategorie_Temp[iListKategorie].sBezDe, FruehbucherLastminute_Temp.sHotelId);

                            FruehbucherLastminute_Temp.L_P.Add(Preis_Temp);
                        }
                    }
                }

                //Liste 'L_Z' um fehlende Jahre erweitern
                if (FruehbucherLastminute_Temp.L_Z != null)
                {
                    // Fills gaps in the window from the current year to two years ahead. Only
                    // years with no L_Z entry are created.
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        // Missing years are appended to the end of L_Z. Example: if the next two
                        // years were loaded but the current year was missing, the current year
                        // ends up last, so L_Z is not always in year order.
                        if (FruehbucherLastminute_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            Guid GuidId = Guid.NewGuid();

                            Zulassen Zulassen = new Zulassen()
                            {
                                L_A = new List<Aktiv>(),
                                Id = GuidId,
                                sHotelId = FruehbucherLastminute_Temp.sHotelId,
                                iJahr = iJahr
                            };

                            // Insert_Aktiv is called while L_A is still empty, before the days are
                            // added in memory below.
                            BaseF.Insert_Aktiv(GuidId, FruehbucherLastminute_Temp.Id, Zulassen, "FRUEHBUCHER_LASTMINUTE_AKTIV", "FRUEHBUCHER_LASTMINUTE_ID", FruehbucherLastminute_Temp.sHotelId, sUser);

                            DateTime dDatumVon = new DateTime(iJahr, 1, 1);

                            if (Zulassen.iJahr == DateTime.Now.Year)
                            {
                                dDatumVon = DateTime.Now.Date;
                            }
                            for (DateTime dDatum = dDatumVon; dDatum <= new DateTime(iJahr, 12, 31); dDatum = dDatum.AddDays(1))
                            {
                                // The in-memory day flags follow bDurchgehendGueltig, starting
                                // today for the current year.
                                BaseF.Add_Aktiv(ref Zulassen, dDatum, FruehbucherLastminute_Temp.bDurchgehendGueltig);
                            }

                            FruehbucherLastminute_Temp.L_Z.Add(Zulassen);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseF.Write_ProtokollFehler(FruehbucherLastminute_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and rethrown. Rows already inserted by this method stay in
                // the database.
                throw;
            }
        }
        #endregion

        #region public void Save_Sortierung(List<Fruehbucher_LastMinute> ListFruehbucher_LastMinute, string sHotelId)
        /// <summary>
        /// Sortierung speichern
        /// </summary>
        /// <param name="ListFruehbucher_LastMinute">Daten aus der Liste aus den aktiven Frühbucher-Last-Minute mit der neuen Sortierung</param>
        /// <param name="sHotelId">HotelID</param>
        public void Save_Sortierung(List<Fruehbucher_LastMinute> ListFruehbucher_LastMinute, string sHotelId)
        {
            // Stores a new display order for a hotel's records.
            Functions BaseF = new Functions();
            SqlFunctions SqlF = new SqlFunctions();

            try
            {
                if (ListFruehbucher_LastMinute != null && ListFruehbucher_LastMinute.Count > 0)
                {
                    //Sortierung auslesen
                    string[] sArrayIds = ListFruehbucher_LastMinute[0].sArrayIds.Split(',');

                    // The new order comes only from sArrayIds of the first list element, a
                    // comma-separated list of ids. Each id's position in that list sets its
                    // SORTIERUNG, starting at 1.
                    for (int i = 0; i < sArrayIds.Length; i++)
                    {
                        // Ids are compared as trimmed strings against Guid.ToString, and the
                        // comparison is case-sensitive. An id not found in the list is skipped but
                        // still uses up its position. Example: "a, x, b" with x unknown gives a=1
                        // and b=3.
                        Fruehbucher_LastMinute FruehbucherLastminute_Temp = ListFruehbucher_LastMinute.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());

                        if (FruehbucherLastminute_Temp != null)
                        {
                            //Sortierung speichern
                            string sSql = "update FRUEHBUCHER_LASTMINUTE set SORTIERUNG='" + (i + 1).ToString() + "' where ID='" + FruehbucherLastminute_Temp.Id.ToString() + "'";
                            // Each record is updated by its own statement, without a transaction.
                            // The hotel id is not part of the condition and is used only for error
                            // logging.
                            SqlF.Save_DataToDatabase(sSql, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and rethrown. Positions saved before the failure stay
                // written.
                throw;
            }
        }
        #endregion
    }
}
