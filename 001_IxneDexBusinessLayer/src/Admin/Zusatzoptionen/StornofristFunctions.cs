/*
 * Manages cancellation-deadline records stored in STORNOFRIST, along with their per-category links
 * in STORNOFRIST_KATEGORIE and their per-year day rows in STORNOFRIST_AKTIV. Get_Stornofrist
 * assembles one full object from these tables. It reads the main row, lets Get_Kategorie and
 * Get_KalenderAktiv fill L_K and L_Z, and for an existing record runs Check_Listen, which writes
 * any missing categories or years back to the database, so loading can also insert rows.
 * Insert_Stornofrist writes the main row and its child rows inside one TransactionScope.
 * Update_Stornofrist and Update_StornofristAusfuellhilfe write their parts one by one, log each
 * failure and report it through a false result. Changes are journaled by Write_ProtokollDaten with
 * an XML-serialised copy of the object, and exceptions are logged by Write_ProtokollFehler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    /// <summary>
    /// Keeps no state of its own: each method creates its own Functions and Database.SqlFunctions
    /// helpers, so an instance can be shared between calls.
    /// </summary>
    public class StornofristFunctions
    {
        public StornofristFunctions()
        {
        }

        /// <summary>
        /// Registers an edit quick-access entry for one record, labelled in German and English with
        /// the record's BEZEICHNUNG. Errors are logged and swallowed, so the caller gets no signal
        /// when this fails.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid StornofristId)
        {
            Functions myFunctions = new Functions();

            try
            {
                // Stays empty when the lookup returns null or no rows, which gives the labels
                // "Stornofrist ()" and "Cancellation Deadline ()".
                string sBezeichnung = "";
                // The third argument is appended as an extra filter condition, so only the row
                // with this ID is read for the given hotel.
                DataTable dt = myFunctions.Get_DatenAusDatenbank(sHotelId, "STORNOFRIST", "and ID='" + StornofristId.ToString() + "'");
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        sBezeichnung = myFunctions.Check_NullValues(dt.Rows[0]["BEZEICHNUNG"], "STRING").ToString();
                    }
                }

                // The record's Guid is passed as the target key, and "Stornofrist" and "Edit"
                // select the page and the action that the entry opens.
                myFunctions.Set_Schnellzugriff(sHotelId, "Stornofrist", "Edit", StornofristId.ToString(), "", sUser, "Stornofrist (" + sBezeichnung + ")", "Cancellation Deadline (" + sBezeichnung + ")");
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns only the summary fields of every record for a hotel, in SORTIERUNG order. The
        /// day counts, percentages, flags, categories and day rows are left unset, so callers
        /// needing them must use Get_Stornofrist.
        /// </summary>
        public List<Stornofrist> Get_StornofristListe(string sHotelId)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            try
            {
                List<Stornofrist> L_Stornofrist = new List<Stornofrist>();
                // The hotel ID goes through Check_Eingaben before it is placed in the query
                // string; the ORDER BY on SORTIERUNG gives the list order that Save_Sortierung
                // later rewrites.
                DataTable dt = myFunctionsData.Get_DataFromDatabase("select * from STORNOFRIST where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true) + "' order by SORTIERUNG");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Stornofrist myStornofrist = new Stornofrist();
                    // Check_NullValues is given a type tag for each column, and its result is then
                    // cast or converted to the property's type.
                    myStornofrist.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                    myStornofrist.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    myStornofrist.iSortierung = Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT"));
                    myStornofrist.sBez = myFunctions.Check_NullValues(dt.Rows[i]["BEZEICHNUNG"], "STRING").ToString();
                    myStornofrist.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL"));

                    L_Stornofrist.Add(myStornofrist);
                }

                // An empty table yields an empty list, not null.
                return L_Stornofrist;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows after logging, so a failed read reaches the caller, unlike the
                // bool-returning write methods.
                throw;
            }
        }

        /// <summary>
        /// Builds the full editable object. A non-empty Id loads the stored record and its child
        /// lists and then fills in gaps; Guid.Empty builds a blank template for a new record under
        /// sHotelId, whose category and day lists come from the hotel's category list and from
        /// generated dates. sHotelId is only used on the empty-Id path and for error logging.
        /// </summary>
        public Stornofrist Get_Stornofrist(Guid Id, string sUser, string sHotelId = "")
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            try
            {
                Stornofrist myStornofrist = new Stornofrist();
                // Both lists are created here because Get_Kategorie, Get_KalenderAktiv and
                // Check_Listen add to them without creating them first.
                myStornofrist.L_Z = new List<Zulassen>();
                myStornofrist.L_K = new List<Kategorie>();

                if (Id != Guid.Empty)
                {
                    // Hier die aktuellen Daten aus der Datenbank holen...
                    DataTable dt = myFunctionsData.Get_DataFromDatabase("select * from STORNOFRIST where ID='" + Id.ToString() + "'");
                    // The query filters on the primary key, so at most one row is expected; if
                    // more came back the last one would win, and with none the object keeps its
                    // default values.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        myStornofrist.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        myStornofrist.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        myStornofrist.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL"));
                        myStornofrist.sBez = myFunctions.Check_NullValues(dt.Rows[i]["BEZEICHNUNG"], "STRING").ToString();
                        myStornofrist.iSortierung = Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT"));
                        myStornofrist.iStornofrist1Tage = Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["STORNOFRIST1TAGE"], "INT"));
                        myStornofrist.iStornofrist2Tage = Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["STORNOFRIST2TAGE"], "INT"));
                        myStornofrist.iStornofrist3Tage = Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["STORNOFRIST3TAGE"], "INT"));
                        myStornofrist.dStornofrist2Prozent = Convert.ToDouble(myFunctions.Check_NullValues(dt.Rows[i]["STORNOFRIST2PROZENT"], "INT"));
                        myStornofrist.dStornofrist3Prozent = Convert.ToDouble(myFunctions.Check_NullValues(dt.Rows[i]["STORNOFRIST3PROZENT"], "INT"));
                        myStornofrist.dStornofrist4Prozent = Convert.ToDouble(myFunctions.Check_NullValues(dt.Rows[i]["STORNOFRIST4PROZENT"], "INT"));
                        myStornofrist.bTagespreis = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["TAGESPREIS"], "BOOL"));
                        myStornofrist.bArrangement = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["ARRANGEMENT"], "BOOL"));
                        myStornofrist.bHotDeal = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["HOTDEAL"], "BOOL"));
                        myStornofrist.enumFristUhrzeit = (Stornofrist.EnumFristUhrzeit)myFunctions.Check_NullValues(dt.Rows[i]["UHRZEIT"], "INT");
                        // Must be read before Get_KalenderAktiv runs, because that method ORs this
                        // flag into every loaded day, so a record valid all year shows every day
                        // as active.
                        myStornofrist.bDurchgehendGueltig = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    // Zusätzlich die Kategorie und die Aktiv-Werte holen.
                    Get_Kategorie(ref myStornofrist, Id);
                    // The calendar is loaded after the categories; Check_Listen below relies on
                    // both lists already holding the stored entries so that it only adds what is
                    // missing.
                    Get_KalenderAktiv(ref myStornofrist, Id);

                    // Listen überprüfen...
                    Check_Listen(ref myStornofrist, sUser);
                }
                else
                {
                    // Setting the hotel first matters: Get_Kategorie uses it to fetch the hotel's
                    // categories and Get_KalenderAktiv copies it into each generated year.
                    myStornofrist.sHotelId = sHotelId;
                    // With Guid.Empty, neither helper reads child tables; they generate unsaved
                    // defaults instead, and Check_Listen is skipped because there is no stored
                    // record to extend.
                    Get_Kategorie(ref myStornofrist, Id);
                    Get_KalenderAktiv(ref myStornofrist, Id);
                }

                // Kategorie-Namen und Aktiv-Liste sortieren. Dann passt die Reihenfolge der Liste in 
                // der Karte Kategorie auch mit der Felderzuordnung auf der rechten Seite zusammen.
                if (myStornofrist.L_K != null)
                {
                    // Sorts by display name only after Check_Listen has appended missing
                    // categories at the end, so those additions also land in alphabetical
                    // position.
                    myStornofrist.L_K = myStornofrist.L_K.OrderBy(o => o.sBez).ToList();
                }

                return myStornofrist;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The log uses the sHotelId argument, which is empty when the caller passed only
                // an Id.
                throw;
            }
        }

        /// <summary>
        /// Creates a new record with a fresh Id written back through the ref parameter.
        /// Out-of-range values are clamped in place first, so the caller's object shows the stored
        /// values afterwards. Returns true on success and also when Stornofrist_Temp is null, in
        /// which case nothing is written; returns false after any exception. bProtokoll lets a
        /// caller skip the journal entry.
        /// </summary>
        public bool Insert_Stornofrist(ref Stornofrist Stornofrist_Temp, string sUser, bool bProtokoll = true)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            bool bErrorData;
            string errMsg;

            try
            {
                bErrorData = false;
                if (Stornofrist_Temp != null)
                {
                    // Any Id already on the object is replaced, and the same new Id is used as the
                    // parent key for every category and day row below.
                    Stornofrist_Temp.Id = Guid.NewGuid();

                    // Hier die Werte überprüfen ob in der gültigen Range für die Felder Storno / Früh / Spät.
                    // Ansonsten die Werte korrigieren...
                    if (Stornofrist_Temp.dStornofrist2Prozent > 100.0) { Stornofrist_Temp.dStornofrist2Prozent = 100.0; }
                    // Percentages are clamped to 0..100, so 150 is stored as 100 and -5 as 0.
                    if (Stornofrist_Temp.dStornofrist3Prozent > 100.0) { Stornofrist_Temp.dStornofrist3Prozent = 100.0; }
                    if (Stornofrist_Temp.dStornofrist4Prozent > 100.0) { Stornofrist_Temp.dStornofrist4Prozent = 100.0; }

                    if (Stornofrist_Temp.dStornofrist2Prozent < 0.0) { Stornofrist_Temp.dStornofrist2Prozent = 0.0; }
                    if (Stornofrist_Temp.dStornofrist3Prozent < 0.0) { Stornofrist_Temp.dStornofrist3Prozent = 0.0; }
                    if (Stornofrist_Temp.dStornofrist4Prozent < 0.0) { Stornofrist_Temp.dStornofrist4Prozent = 0.0; }

                    // Day counts are clamped to 0..999, so 1200 becomes 999 and -3 becomes 0.
                    if (Stornofrist_Temp.iStornofrist1Tage > 999) { Stornofrist_Temp.iStornofrist1Tage = 999; }
                    if (Stornofrist_Temp.iStornofrist2Tage > 999) { Stornofrist_Temp.iStornofrist2Tage = 999; }
                    if (Stornofrist_Temp.iStornofrist3Tage > 999) { Stornofrist_Temp.iStornofrist3Tage = 999; }

                    if (Stornofrist_Temp.iStornofrist1Tage < 0) { Stornofrist_Temp.iStornofrist1Tage = 0; }
                    if (Stornofrist_Temp.iStornofrist2Tage < 0) { Stornofrist_Temp.iStornofrist2Tage = 0; }
                    if (Stornofrist_Temp.iStornofrist3Tage < 0) { Stornofrist_Temp.iStornofrist3Tage = 0; }

                    // Set before the transaction and only cleared after Complete, so any path out
                    // of the block that skips Complete counts as a failure.
                    bErrorData = true;
                    using (TransactionScope transaction = new TransactionScope())
                    {
                        // Decimal percentages are written with a dot: in a culture that formats
                        // 12.5 as "12,5", the Replace turns it back into "12.5". The creation and
                        // change columns both receive the same user and the current local time.
                        errMsg = "insert STORNOFRIST (ID, HOTEL_ID, AKTIV, BEZEICHNUNG, SORTIERUNG, STORNOFRIST1TAGE, STORNOFRIST2TAGE, STORNOFRIST3TAGE, STORNOFRIST2PROZENT, STORNOFRIST3PROZENT, STORNOFRIST4PROZENT, TAGESPREIS, ARRANGEMENT, HOTDEAL, UHRZEIT, DURCHGEHEND_GUELTIG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" +
                                 Stornofrist_Temp.Id.ToString() + "', '" +
                                 myFunctions.Check_Eingaben(Stornofrist_Temp.sHotelId, true) + "', '" +
                                 Stornofrist_Temp.bAktiv.ToString() + "', '" +
                                 myFunctions.Check_Eingaben(Stornofrist_Temp.sBez, true) + "', '" +
                                 Stornofrist_Temp.iSortierung.ToString() + "', '" +
                                 Stornofrist_Temp.iStornofrist1Tage.ToString() + "', '" +
                                 Stornofrist_Temp.iStornofrist2Tage.ToString() + "', '" +
                                 Stornofrist_Temp.iStornofrist3Tage.ToString() + "', '" +
                                 Stornofrist_Temp.dStornofrist2Prozent.ToString().Replace(",", ".") + "', '" +
                                 Stornofrist_Temp.dStornofrist3Prozent.ToString().Replace(",", ".") + "', '" +
                                 Stornofrist_Temp.dStornofrist4Prozent.ToString().Replace(",", ".") + "', '" +
                                 Stornofrist_Temp.bTagespreis.ToString() + "', '" +
                                 Stornofrist_Temp.bArrangement.ToString() + "', '" +
                                 Stornofrist_Temp.bHotDeal.ToString() + "', '" +
                                 ((int)Stornofrist_Temp.enumFristUhrzeit).ToString() + "', '" +
                                 Stornofrist_Temp.bDurchgehendGueltig.ToString() + "', '" +
                                 myFunctions.Check_Eingaben(sUser, true) + "', '" +
                                 DateTime.Now.ToString() + "', '" +
                                 myFunctions.Check_Eingaben(sUser, true) + "', '" +
                                 DateTime.Now.ToString() + "')";
                        myFunctionsData.Save_DataToDatabase(errMsg);

                        // Rest wird extra behandelt, da noch nach Kategorie-ID und nach Zulassen-Id aufsplitten...
                        if (Stornofrist_Temp.L_K != null)
                        {
                            // Each category link gets its own new Guid and keeps the bAktiv state
                            // chosen in the editor.
                            for (int i = 0; i < Stornofrist_Temp.L_K.Count; i++)
                            {
                                myFunctions.Insert_Kategorie(Guid.NewGuid(), Stornofrist_Temp.Id, Stornofrist_Temp.L_K[i].KId, "STORNOFRIST_KATEGORIE", "STORNOFRIST_ID", Stornofrist_Temp.L_K[i].bAktiv, Stornofrist_Temp.sHotelId, sUser);
                            }
                        }

                        if (Stornofrist_Temp.L_Z != null)
                        {
                            // One STORNOFRIST_AKTIV row is written per year entry, with its day
                            // flags taken from that entry.
                            for (int i = 0; i < Stornofrist_Temp.L_Z.Count; i++)
                            {
                                // Insert aller aktiven Tage...
                                myFunctions.Insert_Aktiv(Guid.NewGuid(), Stornofrist_Temp.Id, Stornofrist_Temp.L_Z[i], "STORNOFRIST_AKTIV", "STORNOFRIST_ID", Stornofrist_Temp.sHotelId, sUser);
                            }
                        }

                        // Without Complete the TransactionScope rolls back on dispose, so the main
                        // row and all child rows are stored together or not at all.
                        transaction.Complete();
                        bErrorData = false;
                    }

                    // The journal entry is written after the transaction has committed, so a
                    // rolled-back insert is not journaled.
                    if (bProtokoll)
                    {
                        myFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Stornofrist)), Stornofrist_Temp, "ERSTELLEN", "Stornofrist", sUser, Stornofrist_Temp.sHotelId, Stornofrist_Temp.Id.ToString());
                    }
                }

                if (bErrorData == true)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                // Exceptions end up here, are logged under the object's hotel and turn into a
                // false result instead of being rethrown.
                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Saves an edited record in three independent steps: the main row, then the category
        /// links, then the day rows. They are not wrapped in a transaction; a failure in one step
        /// is logged and marks the result false, but the later steps still run, so a partial save
        /// is possible. The edit is journaled whenever Stornofrist_Temp is not null, even after a
        /// failed step.
        /// </summary>
        public bool Update_Stornofrist(Stornofrist Stornofrist_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            bool bErrorData;
            int iJahr;
            Stornofrist Stornofrist_Datenbank;
            string errMsg;

            try
            {
                // Stays false when Stornofrist_Temp is null, so a null argument returns true
                // without writing anything.
                bErrorData = false;
                if (Stornofrist_Temp != null)
                {
                    // Hier die aktuellen Daten der Hauptkarte aus der Datenbank holen
                    Stornofrist_Datenbank = Get_Stornofrist(Stornofrist_Temp.Id, sUser);


                    // Anpassen der Daten in den Zulassen/Tage. Damit man im Protokoll sieht, dass sie hier 
                    // gespeichert wurden und dann nicht ein zweiter Protokolleintrag (Änderung) im Karterikartenyp Aktiv gemacht wird.
                    if (Stornofrist_Temp.L_Z != null)
                    {
                        // Runs before any write so that the L_A lists passed on to Update_Aktiv
                        // and to the journal hold only changed days. The stored copy comes from
                        // Get_Stornofrist, which can itself insert missing categories or years
                        // through Check_Listen.
                        for (iJahr = 0; iJahr < Stornofrist_Temp.L_Z.Count; iJahr++)
                        {
                            // Keeps a day only if the stored copy has an entry for the same date
                            // with a different bAktiv, so unchanged days drop out. Year entries
                            // are paired by their position in the two L_Z lists, not by iJahr. For
                            // example, if the stored copy has a date inactive and the edit has it
                            // active, that day is kept; a date left as it was is removed.
                            if (Stornofrist_Temp.L_Z[iJahr].L_A != null)
                            {
                                // Überprüfen ob sich was verändert hat, wenn ja hier extra anpassen...
                                Stornofrist_Temp.L_Z[iJahr].L_A = Stornofrist_Temp.L_Z[iJahr].L_A.Where(x => Stornofrist_Datenbank.L_Z[iJahr].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date) == true).ToList();
                            }
                        }
                    }


                    // Anpassen der Daten der Hauptkarte. 
                    try
                    {
                        // Hier die Werte überprüfen ob in der gültigen Range für die Felder Storno / Früh / Spät.
                        // Ansonsten die Werte korrigieren...
                        if (Stornofrist_Temp.dStornofrist2Prozent > 100.0) { Stornofrist_Temp.dStornofrist2Prozent = 100.0; }
                        // Uses the same 0..100 clamp for percentages and 0..999 clamp for day
                        // counts as Insert_Stornofrist, applied to the caller's object.
                        if (Stornofrist_Temp.dStornofrist3Prozent > 100.0) { Stornofrist_Temp.dStornofrist3Prozent = 100.0; }
                        if (Stornofrist_Temp.dStornofrist4Prozent > 100.0) { Stornofrist_Temp.dStornofrist4Prozent = 100.0; }

                        if (Stornofrist_Temp.dStornofrist2Prozent < 0.0) { Stornofrist_Temp.dStornofrist2Prozent = 0.0; }
                        if (Stornofrist_Temp.dStornofrist3Prozent < 0.0) { Stornofrist_Temp.dStornofrist3Prozent = 0.0; }
                        if (Stornofrist_Temp.dStornofrist4Prozent < 0.0) { Stornofrist_Temp.dStornofrist4Prozent = 0.0; }

                        if (Stornofrist_Temp.iStornofrist1Tage > 999) { Stornofrist_Temp.iStornofrist1Tage = 999; }
                        if (Stornofrist_Temp.iStornofrist2Tage > 999) { Stornofrist_Temp.iStornofrist2Tage = 999; }
                        if (Stornofrist_Temp.iStornofrist3Tage > 999) { Stornofrist_Temp.iStornofrist3Tage = 999; }

                        if (Stornofrist_Temp.iStornofrist1Tage < 0) { Stornofrist_Temp.iStornofrist1Tage = 0; }
                        if (Stornofrist_Temp.iStornofrist2Tage < 0) { Stornofrist_Temp.iStornofrist2Tage = 0; }
                        if (Stornofrist_Temp.iStornofrist3Tage < 0) { Stornofrist_Temp.iStornofrist3Tage = 0; }

                        // HOTEL_ID and the creation columns are not part of the update; only the
                        // editable fields and the change user and time are rewritten, matched by
                        // ID.
                        errMsg = "update STORNOFRIST set AKTIV='" + Stornofrist_Temp.bAktiv.ToString() +
                                "', BEZEICHNUNG='" + myFunctions.Check_Eingaben(Stornofrist_Temp.sBez, true) +
                                "', SORTIERUNG='" + Stornofrist_Temp.iSortierung.ToString() +
                                "', STORNOFRIST1TAGE='" + Stornofrist_Temp.iStornofrist1Tage.ToString() +
                                "', STORNOFRIST2TAGE='" + Stornofrist_Temp.iStornofrist2Tage.ToString() +
                                "', STORNOFRIST3TAGE='" + Stornofrist_Temp.iStornofrist3Tage.ToString() +
                                "', STORNOFRIST2PROZENT='" + Stornofrist_Temp.dStornofrist2Prozent.ToString().Replace(",", ".") +
                                "', STORNOFRIST3PROZENT='" + Stornofrist_Temp.dStornofrist3Prozent.ToString().Replace(",", ".") +
                                "', STORNOFRIST4PROZENT='" + Stornofrist_Temp.dStornofrist4Prozent.ToString().Replace(",", ".") +
                                "', TAGESPREIS='" + Stornofrist_Temp.bTagespreis.ToString() +
                                "', ARRANGEMENT='" + Stornofrist_Temp.bArrangement.ToString() +
                                "', HOTDEAL='" + Stornofrist_Temp.bHotDeal.ToString() +
                                "', UHRZEIT='" + ((int)Stornofrist_Temp.enumFristUhrzeit).ToString() +
                                "', DURCHGEHEND_GUELTIG='" + Stornofrist_Temp.bDurchgehendGueltig.ToString() +
                                "', GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true) +
                                "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                                "' where ID='" + Stornofrist_Temp.Id.ToString() + "'";
                        myFunctionsData.Save_DataToDatabase(errMsg);
                    }
                    catch (Exception ex)
                    {
                        myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        // A failure here does not stop the category and day updates that follow.
                        bErrorData = true;
                    }

                    // Update der Kategorie in der DB
                    try
                    {
                        // The table name is passed in, so the shared Update_Kategorie helper
                        // writes this record's L_K entries into STORNOFRIST_KATEGORIE.
                        myFunctions.Update_Kategorie(Stornofrist_Temp, "STORNOFRIST_KATEGORIE", sUser);
                    }
                    catch (Exception ex)
                    {
                        myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bErrorData = true;
                    }

                    // Update der Aktiv-Liste in der DB
                    try
                    {
                        // The day rows are written from the L_Z lists as filtered above to changed
                        // days only.
                        myFunctions.Update_Aktiv(Stornofrist_Temp, "STORNOFRIST_AKTIV", sUser);
                    }
                    catch (Exception ex)
                    {
                        myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bErrorData = true;
                    }


                    // The journal records the object after clamping and filtering, so it shows the
                    // saved values and only the changed days.
                    myFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Stornofrist)), Stornofrist_Temp, "BEARBEITEN", "Stornofrist", sUser, Stornofrist_Temp.sHotelId, Stornofrist_Temp.Id.ToString());
                }

                // true only if none of the three steps reported an error.
                if (bErrorData == true)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Bulk-fill helper: for every year entry in L_Z that falls inside
        /// Ausfuellhilfe_Von..Ausfuellhilfe_Bis, sets each day in that range whose weekday is
        /// ticked (bMo..bSo) to the record's bAktiv. Days of unticked weekdays keep their stored
        /// value. Each year is updated in its own statement; a failing year is logged, marks the
        /// result false and does not stop the others.
        /// </summary>
        public bool Update_StornofristAusfuellhilfe(Stornofrist Stornofrist_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            bool bErrorData;
            int iJahr;
            DateTime tmpDateFrom, tmpDateTo;
            int day;
            string tmpNumber, errMsg;
            bool bTemp;

            try
            {
                bErrorData = false;
                if (Stornofrist_Temp != null)
                {
                    if (Stornofrist_Temp.L_Z != null)
                    {
                        for (int i = 0; i < Stornofrist_Temp.L_Z.Count; i++)
                        {
                            try
                            {
                                // Walks every calendar year of the range and matches it against
                                // the entry's iJahr, so an entry outside the range produces no
                                // update.
                                for (iJahr = Stornofrist_Temp.Ausfuellhilfe_Von.Year; iJahr <= Stornofrist_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    if (Stornofrist_Temp.L_Z[i].iJahr == iJahr)
                                    {
                                        try
                                        {
                                            // Clips the range to the current year. When Von is in
                                            // one year and Bis in the next, the first year runs
                                            // from Von to 31 December and the second from 1
                                            // January to Bis; a year strictly between them covers
                                            // 1 January to 31 December.
                                            tmpDateFrom = Stornofrist_Temp.Ausfuellhilfe_Von;
                                            tmpDateTo = Stornofrist_Temp.Ausfuellhilfe_Bis;
                                            if (iJahr != Stornofrist_Temp.Ausfuellhilfe_Von.Year)
                                            {
                                                tmpDateFrom = new DateTime(iJahr, 1, 1);
                                            }
                                            if (iJahr != Stornofrist_Temp.Ausfuellhilfe_Bis.Year)
                                            {
                                                tmpDateTo = new DateTime(iJahr, 12, 31);
                                            }

                                            // Query selber basteln, da man hier beim Tage-Feld die eingegebenen Werte der Bis-Von-Felder übernimmt...
                                            errMsg = "update STORNOFRIST_AKTIV set ";
                                            // Day numbers are positions in the year, starting at
                                            // 1; both ends come from the clipped dates of the same
                                            // year, so From's number is never above To's.
                                            for (day = tmpDateFrom.DayOfYear; day <= tmpDateTo.DayOfYear; day++)
                                            {
                                                bTemp = false;
                                                // Rebuilds the date from the day number, e.g. day 32
                                                // is 1 January plus 31 days, i.e. 1 February, and
                                                // picks that weekday's tick box.
                                                switch (new DateTime(tmpDateFrom.Year, 1, 1).AddDays(day - 1).DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        bTemp = Stornofrist_Temp.bSo;
                                                        break;
                                                    case DayOfWeek.Monday:
                                                        bTemp = Stornofrist_Temp.bMo;
                                                        break;
                                                    case DayOfWeek.Tuesday:
                                                        bTemp = Stornofrist_Temp.bDi;
                                                        break;
                                                    case DayOfWeek.Wednesday:
                                                        bTemp = Stornofrist_Temp.bMi;
                                                        break;
                                                    case DayOfWeek.Thursday:
                                                        bTemp = Stornofrist_Temp.bDo;
                                                        break;
                                                    case DayOfWeek.Friday:
                                                        bTemp = Stornofrist_Temp.bFr;
                                                        break;
                                                    case DayOfWeek.Saturday:
                                                        bTemp = Stornofrist_Temp.bSa;
                                                        break;
                                                }

                                                // Only ticked weekdays add a column, so a range with
                                                // no weekday ticked still issues an update that
                                                // touches only the change columns.
                                                if (bTemp == true)
                                                {
                                                    // Columns are named TAG plus the three-digit day
                                                    // number, so day 5 becomes TAG005 and day 123
                                                    // becomes TAG123.
                                                    tmpNumber = "TAG" + day.ToString().PadLeft(3, '0');
                                                    errMsg = errMsg + tmpNumber + "='" + Stornofrist_Temp.bAktiv.ToString() +
                                                                    "', ";
                                                }
                                            }

                                            // Each day clause ends with ", ", and the change
                                            // columns close the SET list, so the statement stays
                                            // well formed whether or not any day was added.
                                            errMsg = errMsg + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true) +
                                                            "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                                                            "' where ID='" + Stornofrist_Temp.L_Z[i].Id.ToString() + "'";

                                            // The row is chosen by the year entry's own Id, not by
                                            // the record Id.
                                            myFunctionsData.Save_DataToDatabase(errMsg);
                                        }
                                        catch (Exception ex)
                                        {
                                            myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bErrorData = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bErrorData = true;
                            }
                        }
                    }

                    // Journaled with its own action name, separate from ordinary edits, and
                    // written even if some year failed.
                    myFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Stornofrist)), Stornofrist_Temp, "BEARBEITEN AUSFUELLHILFE", "Stornofrist", sUser, Stornofrist_Temp.sHotelId, Stornofrist_Temp.Id.ToString());
                }

                if (bErrorData == true)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes the main STORNOFRIST row by Id and journals the removal; only that table is
        /// touched here. A null argument does nothing. Exceptions are logged and rethrown.
        /// </summary>
        public void Delete_Stornofrist(Stornofrist Stornofrist_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            try
            {
                if (Stornofrist_Temp != null)
                {
                    myFunctionsData.Save_DataToDatabase("delete from STORNOFRIST where ID='" + Stornofrist_Temp.Id.ToString() + "'");

                    // Runs only after the delete statement returned without an exception, so a
                    // failed delete is not journaled.
                    myFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Stornofrist)), Stornofrist_Temp, "LOESCHEN", "Stornofrist", sUser, Stornofrist_Temp.sHotelId, Stornofrist_Temp.Id.ToString());
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends category entries to Stornofrist_Temp.L_K, which must already be a list. For a
        /// stored record it reads the existing links; for Guid.Empty it lists every category of the
        /// hotel in sHotelId as an unsaved, inactive link with an empty link Id.
        /// </summary>
        public void Get_Kategorie(ref Stornofrist Stornofrist_Temp, System.Guid StornofristId)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            try
            {
                if (StornofristId != Guid.Empty)
                {
                    // The left join brings in the KATEGORIE columns that
                    // Get_BezeichnungZumAnzeigen reads for the display name of each row.
                    DataTable dt = myFunctionsData.Get_DataFromDatabase("select * from STORNOFRIST_KATEGORIE left join KATEGORIE on STORNOFRIST_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where STORNOFRIST_ID='" + StornofristId.ToString() + "'");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Kategorie myKategorie = new Kategorie();
                        // The link row's ID, the category ID, the link's AKTIV flag, the display
                        // name and the hotel are packed into one Kategorie by the shared
                        // Add_Kategorie helper.
                        myFunctions.Add_Kategorie(ref myKategorie,
                                                  (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                                                  (Guid)myFunctions.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"),
                                                  Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")),
                                                  myFunctions.Get_BezeichnungZumAnzeigen(dt, i),
                                                  myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Stornofrist_Temp.L_K.Add(myKategorie);
                    }
                }
                else
                {
                    // Hier nicht den Eintrag aus der Datenbank holen, sondern neu die möglichen Kategoriewerte aus der Kategorie-Tabelle holen...
                    // Da bei neuanlage ja noch kein Eintrag in der STORNOFRIST_KATEGORIE- und auch noch kein Stornofrist-Eintrag vorhanden ist.
                    Konfiguration.KategorieFunctions myKategorieFunctions = new Konfiguration.KategorieFunctions();
                    // Needs Stornofrist_Temp.sHotelId to be set already; Get_Stornofrist sets it
                    // before calling.
                    List<Konfiguration.Kategorie> KategorieListe_Temp = myKategorieFunctions.Get_Kategorieliste(Stornofrist_Temp.sHotelId);
                    if (KategorieListe_Temp != null)
                    {
                        for (int i = 0; i < KategorieListe_Temp.Count; i++)
                        {
                            Kategorie myKategorie = new Kategorie();
                            // Guid.Empty marks the link as not yet stored; Insert_Stornofrist
                            // later gives each one a new Guid. Uses the German name sBezDe for
                            // display.
                            myFunctions.Add_Kategorie(ref myKategorie, System.Guid.Empty, KategorieListe_Temp[i].Id, false, KategorieListe_Temp[i].sBezDe, Stornofrist_Temp.sHotelId);
                            Stornofrist_Temp.L_K.Add(myKategorie);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one year entry per year from the current year to two years ahead to L_Z, which
        /// must already be a list. A stored record reads its STORNOFRIST_AKTIV rows for those
        /// years; a new one gets generated years. In the current year, days before today are left
        /// out.
        /// </summary>
        private void Get_KalenderAktiv(ref Stornofrist Stornofrist_Temp, System.Guid StornofristId)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            try
            {
                // Hier immer die Einträge vom aktuellen Jahr bis aktuelles Jahr + 2 holen...
                if (StornofristId != Guid.Empty)
                {
                    // JAHR is compared within the current year and the current year plus two, and
                    // ordered, so L_Z comes back in year order but only holds the years that have
                    // a row; Check_Listen adds the rest.
                    DataTable dt = myFunctionsData.Get_DataFromDatabase("select * from STORNOFRIST_AKTIV where STORNOFRIST_ID='" + StornofristId.ToString() +
                                                                        "' and JAHR >= '" + (DateTime.Now.Year).ToString() +
                                                                        "' and JAHR <= '" + (DateTime.Now.AddYears(2).Year).ToString() +
                                                                        "' order by JAHR");
                    int iDayOfYear;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Reset per row: later years start at day 1 and only the current year
                        // starts at today's day number.
                        iDayOfYear = 1;

                        Zulassen myZulassen = new Zulassen();
                        myZulassen.L_A = new List<Aktiv>();
                        myZulassen.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        myZulassen.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        myZulassen.iJahr = Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT"));

                        if (myZulassen.iJahr == DateTime.Now.Year)
                        {
                            // Wenn nur die Felder für das aktuelle Jahr sind, dann die vergangenen Tage abschneiden...
                            iDayOfYear = DateTime.Now.DayOfYear;
                        }

                        // Loops up to day 366 for every year. In a non-leap year day 366 falls on
                        // 1 January of the next year, and the year check below skips it, so the
                        // list holds 365 days.
                        for (int d = iDayOfYear; d <= 366; d++)
                        {
                            string keyDate = "TAG" + d.ToString().PadLeft(3, '0');
                            DateTime avDate = new DateTime(Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(d - 1);
                            // bDurchgehendGueltig overrides the stored flag: when it is true,
                            // every day loads as active whatever TAGnnn holds.
                            bool avlTmp = Stornofrist_Temp.bDurchgehendGueltig || Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i][keyDate], "BOOL"));
                            if (avDate.Year == Convert.ToInt32(myFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT")))
                            {
                                myFunctions.Add_Aktiv(ref myZulassen, avDate, avlTmp);
                            }
                        }

                        // The entry keeps the row's ID, which Update_StornofristAusfuellhilfe
                        // later uses to address this row.
                        Stornofrist_Temp.L_Z.Add(myZulassen);
                    }
                }
                else
                {
                    // Die Jahre von aktuell bis aktuell+2 anlegen...
                    for (int year = DateTime.Now.Year; year <= DateTime.Now.AddYears(2).Year; year++)
                    {
                        // Generated years get a new Guid here, but nothing is written to the
                        // database; Insert_Stornofrist stores them later.
                        Zulassen myZulassen = new Zulassen();
                        myZulassen.Id = Guid.NewGuid();
                        myZulassen.sHotelId = Stornofrist_Temp.sHotelId;
                        myZulassen.iJahr = year;
                        myZulassen.L_A = new List<Aktiv>();

                        // Standardmitäßig die Felder generieren...
                        DateTime startDate = new DateTime(year, 1, 1);
                        if (myZulassen.iJahr == DateTime.Now.Year)
                        {
                            // Wenn nur die Felder für das aktuelle Jahr sind, dann die vergangenen Tage abschneiden...
                            startDate = DateTime.Now.Date;
                        }
                        // Generates one day per date up to 31 December, starting today in the
                        // current year, with every day set to bDurchgehendGueltig.
                        for (DateTime date = startDate; date <= new DateTime(year, 12, 31); date = date.AddDays(1))
                        {
                            myFunctions.Add_Aktiv(ref myZulassen, date, Stornofrist_Temp.bDurchgehendGueltig);
                        }

                        Stornofrist_Temp.L_Z.Add(myZulassen);
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Only runs for stored records. Makes the loaded lists complete: any hotel category
        /// without a link and any year in the three-year window without a row is inserted into the
        /// database and added to the object. Categories are added as inactive, and new years are
        /// added with the bDurchgehendGueltig value for each day.
        /// </summary>
        private void Check_Listen(ref Stornofrist Stornofrist_Temp, string sUser)
        {
            Functions myFunctions = new Functions();

            try
            {
                int iListKategorie;
                Guid insIdKategorie;

                // Hier prüfen ob alle Kategorien aus der Kategorieliste vorhanden sind, fehlende werden nachgetragen...
                Konfiguration.KategorieFunctions myKategorieFunctions = new Konfiguration.KategorieFunctions();
                // The reference list is the hotel's current category list, so categories created
                // after the record was saved get a link the next time it is opened.
                List<Konfiguration.Kategorie> ListKategorie_Temp = myKategorieFunctions.Get_Kategorieliste(Stornofrist_Temp.sHotelId);
                if (ListKategorie_Temp != null)
                {
                    for (iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                    {
                        // Matches on the category Id, so an existing link is left as it is
                        // whatever its active state.
                        if (Stornofrist_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            insIdKategorie = Guid.NewGuid();
                            // Written before the in-memory entry is added, and the same Guid is
                            // used for both, so the object matches the stored link.
                            myFunctions.Insert_Kategorie(insIdKategorie, Stornofrist_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "STORNOFRIST_KATEGORIE", "STORNOFRIST_ID", false, Stornofrist_Temp.sHotelId, sUser);

                            Kategorie myKategorie = new Kategorie();
                            myFunctions.Add_Kategorie(ref myKategorie, insIdKategorie, ListKategorie_Temp[iListKategorie].Id, false, ListKategorie_Temp[iListKategorie].sBezDe, Stornofrist_Temp.sHotelId);
                            Stornofrist_Temp.L_K.Add(myKategorie);
                        }
                    }
                }


                // Überprüfen ob die Jahre von aktuell bis aktuell+2 aktuell sind...
                if (Stornofrist_Temp.L_Z != null)
                {
                    // Only the window from the current year to two years ahead is checked; older
                    // or later years in L_Z are neither added nor removed.
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        if (Stornofrist_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            Guid insIdAktiv = Guid.NewGuid();
                            Zulassen myZulassen = new Zulassen();
                            myZulassen.L_A = new List<Aktiv>();
                            myZulassen.Id = insIdAktiv;
                            myZulassen.sHotelId = Stornofrist_Temp.sHotelId;
                            myZulassen.iJahr = iJahr;
                            // The row is inserted while myZulassen.L_A is still empty; the day
                            // entries below are only added to the object.
                            myFunctions.Insert_Aktiv(insIdAktiv, Stornofrist_Temp.Id, myZulassen, "STORNOFRIST_AKTIV", "STORNOFRIST_ID", Stornofrist_Temp.sHotelId, sUser);

                            // Standardmitäßig die Felder generieren...
                            DateTime startDate = new DateTime(iJahr, 1, 1);
                            if (myZulassen.iJahr == DateTime.Now.Year)
                            {
                                // Wenn nur die Felder für das aktuelle Jahr sind, dann die vergangenen Tage abschneiden...
                                startDate = DateTime.Now.Date;
                            }


                            for (DateTime date = startDate; date <= new DateTime(iJahr, 12, 31); date = date.AddDays(1))
                            {
                                // New year rows start with every day inactive (active for a rule
                                // valid all year), beginning today in the current year and on
                                // 1 January in later years.
                                myZulassen.L_A.Add(new Aktiv() { bAktiv = Stornofrist_Temp.bDurchgehendGueltig, Datum = date });
                            }

                            // Year entries added here go to the end of L_Z, after the loaded
                            // years.
                            Stornofrist_Temp.L_Z.Add(myZulassen);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Stornofrist_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Rewrites SORTIERUNG from a comma-separated list of Ids taken from the first element's
        /// sArrayIds; the other elements only serve as the set of known records. A position's index
        /// plus one becomes its sort value, e.g. "b,a" gives b 1 and a 2. An Id not found in the
        /// list is skipped but still uses its number, so "a,x,b" gives a 1 and b 3. A null or empty
        /// list does nothing.
        /// </summary>
        public void Save_Sortierung(List<Stornofrist> ListStornofrist, string sHotelId)
        {
            Functions myFunctions = new Functions();
            Database.SqlFunctions myFunctionsData = new Database.SqlFunctions();

            string errMsg;
            string[] sArrayIds;
            Stornofrist myActivitiesFiled;

            try
            {
                if (ListStornofrist != null)
                {
                    if (ListStornofrist.Count > 0)
                    {
                        // Anpassen der Sortierung in der Datenbank...
                        sArrayIds = ListStornofrist[0].sArrayIds.Split(',');
                        for (int i = 0; i < sArrayIds.Length; i++)
                        {
                            // Compares the trimmed text of both Ids, so spaces around the commas
                            // do not stop a match.
                            myActivitiesFiled = ListStornofrist.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                            if (myActivitiesFiled != null)
                            {
                                errMsg = "update STORNOFRIST set SORTIERUNG='" + (i + 1).ToString() +
                                         "' where ID='" + myActivitiesFiled.Id.ToString() + "'";
                                // Each record is updated in its own statement, with no
                                // transaction, so an exception part-way leaves the earlier
                                // positions saved.
                                myFunctionsData.Save_DataToDatabase(errMsg);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging, so the caller learns that the order may be only partly
                // saved.
                throw;
            }
        }
    }
}
