/*
 * Manages the hotel-scoped wish records in WUNSCH, their category links in WUNSCH_KATEGORIE and
 * their per-day activity rows in WUNSCH_AKTIV, where each row covers one year with columns TAG001
 * to TAG366. Reading a single wish assembles the record, its categories and a calendar window from
 * the current year to two years ahead. Check_Listen then writes any missing category links or year
 * rows, so opening a saved wish can insert data. Updates reload the stored state through
 * Get_Wunsch and pass only changed days onward. Each method creates its own Functions and
 * SqlFunctions helpers and shares no state; errors are logged through Write_ProtokollFehler and
 * then rethrown or turned into a false result.
 */
using System;
using System.Data;
using System.Linq;
using System.Transactions;
using System.Collections.Generic;
using System.Xml.Serialization;

using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Wunsch
{
    /// <summary>
    /// The class has no fields, so separate calls never see each other's data. Each method builds
    /// its SQL text by string concatenation and scopes it by a wish Id or hotel id.
    /// </summary>
    public class WunschFunctions
    {
        public WunschFunctions()
        { }

        /// <summary>
        /// Registers a quick-access entry with the action "Edit" for one wish, labelled with its
        /// German and English names. If no row matches, both labels keep empty names, e.g. "Wunsch
        /// ()". Any exception is logged and swallowed, so the caller gets no signal of failure.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid WunschId)
        {
            Functions f = new Functions();

            try
            {
                string sDeutsch = "", sEnglisch = "";

                DataTable dtDaten = f.Get_DatenAusDatenbank(sHotelId, "WUNSCH", "and ID='" + WunschId.ToString() + "'");
                if (dtDaten != null && dtDaten.Rows.Count > 0)
                {
                    sDeutsch = f.Check_NullValues(dtDaten.Rows[0]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    sEnglisch = f.Check_NullValues(dtDaten.Rows[0]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                }

                f.Set_Schnellzugriff(sHotelId, "Wunsch", "Edit", WunschId.ToString(), "", sUser, "Wunsch (" + sDeutsch + ")", "Wish (" + sEnglisch + ")");
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
            }
        }

        /// <summary>
        /// Returns every wish of the hotel ordered by SORTIERUNG, with the name from
        /// Get_BezeichnungZumAnzeigen in sBezDe; categories and calendar are not loaded here. An
        /// empty table yields an empty list, and errors are logged and rethrown.
        /// </summary>
        public List<Wunsch> Get_Wuensche(string sHotelId)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                List<Wunsch> ListWuensche = new List<Wunsch>();
                
                DataTable dtDaten = sql.Get_DataFromDatabase("select * from WUNSCH where HOTEL_ID='" + f.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");

                for (int iWunsch = 0; iWunsch < dtDaten.Rows.Count; iWunsch++)
                {
                    ListWuensche.Add(new Wunsch 
                    { 
                        Id = (Guid)f.Check_NullValues(dtDaten.Rows[iWunsch]["ID"], "GUID"), 
                        sHotelId = f.Check_NullValues(dtDaten.Rows[iWunsch]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(f.Check_NullValues(dtDaten.Rows[iWunsch]["SORTIERUNG"], "INT")),
                        sBezDe = f.Get_BezeichnungZumAnzeigen(dtDaten, iWunsch),
                        sMapping = f.Check_NullValues(dtDaten.Rows[iWunsch]["MAPPING"], "STRING").ToString(),
                        bDurchgehendGueltig = Convert.ToBoolean(f.Check_NullValues(dtDaten.Rows[iWunsch]["DURCHGEHEND_GUELTIG"], "BOOL"))
                    });
                }

                return ListWuensche;
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the edit model. Guid.Empty means a new wish: it gets a fresh Id, the given hotel
        /// id, the next mapping code for WUNSCH, a generated calendar and one inactive link per
        /// hotel category, and nothing is written. Otherwise the stored row, its links and its
        /// calendar rows are loaded, and Check_Listen completes them, writing rows where needed.
        /// </summary>
        public Wunsch Get_Wunsch(Guid Id, string sHotelId, string sUser)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                // Both lists start empty because Get_Kategorie, Get_KalenderAktiv and Check_Listen
                // append to them without creating them.
                Wunsch Wunsch_Temp = new Wunsch { L_Z = new List<Zulassen>(), L_K = new List<Kategorie>() };

                if (Id != Guid.Empty)
                {
                    DataTable dtDaten = sql.Get_DataFromDatabase("select * from WUNSCH where ID='" + Id.ToString() + "'");

                    // Every row overwrites the same object, so if several rows came back the last
                    // one's values would remain; with none, the fields keep what the new object
                    // held.
                    for (int iWunsch = 0; iWunsch < dtDaten.Rows.Count; iWunsch++)
                    {
                        Wunsch_Temp.Id = (Guid)f.Check_NullValues(dtDaten.Rows[iWunsch]["ID"], "GUID");
                        Wunsch_Temp.sHotelId = f.Check_NullValues(dtDaten.Rows[iWunsch]["HOTEL_ID"], "STRING").ToString();

                        // The helper returns the Wunsch, and that result replaces the local
                        // reference, as it does with Get_AktiveSprachen below.
                        Wunsch_Temp = f.Get_BezeichnungFuerEdit(Wunsch_Temp, dtDaten, iWunsch);

                        Wunsch_Temp.sMapping = f.Check_NullValues(dtDaten.Rows[iWunsch]["MAPPING"], "STRING").ToString();
                        Wunsch_Temp.iSortierung = Convert.ToInt32(f.Check_NullValues(dtDaten.Rows[iWunsch]["SORTIERUNG"], "INT"));
                        Wunsch_Temp.bDurchgehendGueltig = Convert.ToBoolean(f.Check_NullValues(dtDaten.Rows[iWunsch]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    // The calendar is built after the row loop because Get_KalenderAktiv reads
                    // bDurchgehendGueltig to mark every day active for an always-valid wish.
                    Get_Kategorie(ref Wunsch_Temp, Id);
                    Get_KalenderAktiv(ref Wunsch_Temp, Id);

                    // Check_Listen runs after both loads, so it sees which categories and years
                    // already came from the database before it inserts the missing ones.
                    Check_Listen(ref Wunsch_Temp, sUser);
                }
                else
                {
                    // This Id lives only in memory; Insert_Wunsch replaces it with another new
                    // Guid when saving.
                    Wunsch_Temp.Id = Guid.NewGuid();
                    Wunsch_Temp.sHotelId = sHotelId;
                    Wunsch_Temp.sMapping = f.Get_NaechsterMappingcode(sHotelId, "WUNSCH");

                    // No row has set bDurchgehendGueltig here, so the generated days take the
                    // flag's value from the newly created object.
                    Get_KalenderAktiv(ref Wunsch_Temp, Id);
                    Get_Kategorie(ref Wunsch_Temp, Id);
                }

                Wunsch_Temp = f.Get_AktiveSprachen(Wunsch_Temp, sHotelId);

                if (Wunsch_Temp.L_K != null)
                {
                    // Sorting happens after Check_Listen, so links it appended are ordered by name
                    // together with the loaded ones.
                    Wunsch_Temp.L_K = Wunsch_Temp.L_K.OrderBy(o => o.sBez).ToList();
                }

                return Wunsch_Temp;
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Saves a new wish under a fresh Id, replacing any Id the object carried, along with one
        /// link row per L_K entry and one calendar row per L_Z entry. A null argument writes
        /// nothing and returns true. When bProtokoll is false no protocol entry is written.
        /// </summary>
        public bool Insert_Wunsch(Wunsch Wunsch_Temp, string sUser, bool bProtokoll = true)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                bool bError = false;

                if (Wunsch_Temp != null)
                {
                    Wunsch_Temp.Id = Guid.NewGuid();

                    // The flag stays true while the scope is open and is cleared only after
                    // Complete; an exception inside goes to the outer catch, which returns false.
                    bError = true;
                    // The WUNSCH row, its links and its calendar rows are written inside one
                    // TransactionScope. If any call throws, Complete is skipped and the scope is
                    // disposed uncompleted, which rolls back the work of connections enlisted in
                    // it.
                    using (TransactionScope sqlTran = new TransactionScope())
                    {
                        // The creator is also recorded as the last editor, and both timestamps are
                        // DateTime.Now turned into text in the current culture's format.
                        string sSql = "insert WUNSCH (ID, HOTEL_ID, " + f.Get_BezeichnungSqlInsert(true) + ", SORTIERUNG, MAPPING, DURCHGEHEND_GUELTIG, " +
                                                      "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" +
                                                      Wunsch_Temp.Id.ToString() + "', '" + f.Check_Eingaben(Wunsch_Temp.sHotelId, true, -1) + "', " + f.Get_SqlBezeichnung(Wunsch_Temp) + ", '" +
                                                      Wunsch_Temp.iSortierung.ToString() + "', '" + f.Check_Eingaben(Wunsch_Temp.sMapping, true, -1) + "', '" +
                                                      Wunsch_Temp.bDurchgehendGueltig.ToString() + "', '" + f.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" +
                                                      f.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                        sql.Save_DataToDatabase(sSql);

                        #region Verknüpfung Kategorie

                        if (Wunsch_Temp.L_K != null)
                        {
                            for (int iKategorien = 0; iKategorien < Wunsch_Temp.L_K.Count; iKategorien++)
                            {
                                // Each link uses the Id assigned above, so links point at the
                                // newly inserted row and not at the Id that Get_Wunsch generated.
                                f.Insert_Kategorie(Guid.NewGuid(), Wunsch_Temp.Id, Wunsch_Temp.L_K[iKategorien].KId, "WUNSCH_KATEGORIE",
                                                   "WUNSCH_ID", Wunsch_Temp.L_K[iKategorien].bAktiv, Wunsch_Temp.sHotelId, sUser);
                            }
                        }

                        #endregion

                        #region Kalender

                        if (Wunsch_Temp.L_Z != null)
                        {
                            for (int iJahr = 0; iJahr < Wunsch_Temp.L_Z.Count; iJahr++)
                            {
                                // A new Guid is passed as the first argument for each year, not
                                // the entry's own Id.
                                f.Insert_Aktiv(Guid.NewGuid(), Wunsch_Temp.Id, Wunsch_Temp.L_Z[iJahr], "WUNSCH_AKTIV", "WUNSCH_ID", Wunsch_Temp.sHotelId, sUser);
                            }
                        }

                        #endregion

                        sqlTran.Complete();
                        bError = false;
                    }

                    if (bProtokoll)
                    {
                        // The protocol is written only after the scope has completed without an
                        // exception, so it records a successful insert.
                        f.Write_ProtokollDaten(new XmlSerializer(typeof(Wunsch)), Wunsch_Temp, "ERSTELLEN", "Wunsch", sUser, Wunsch_Temp.sHotelId, Wunsch_Temp.Id.ToString(), "");
                    }
                }

                return (bError == true) ? false : true;
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes edits to an existing wish in three steps: the main row, the category links and
        /// the calendar days, each with its own try/catch. A failure in one step is logged and the
        /// later steps still run. No transaction spans them, so earlier steps stay written if a
        /// later one fails. Returns false if any step failed, and the protocol entry is written
        /// either way.
        /// </summary>
        public bool Update_Wunsch(Wunsch Wunsch_Temp, string sUser)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                bool bError = false;

                if (Wunsch_Temp != null)
                {
                    // The reload supplies the stored day values to compare against. Because it
                    // runs Check_Listen, missing category links or years are inserted before the
                    // update itself.
                    Wunsch Wunsch_Datenbank = Get_Wunsch(Wunsch_Temp.Id, Wunsch_Temp.sHotelId, sUser);

                    #region Zulassungen

                    if (Wunsch_Temp.L_Z != null)
                    {
                        for (int iJahr = 0; iJahr < Wunsch_Temp.L_Z.Count; iJahr++)
                        {
                            if (Wunsch_Temp.L_Z[iJahr].L_A != null)
                            {
                                // Keeps only days whose submitted bAktiv differs from the stored
                                // value on the same date, so Update_Aktiv receives just the
                                // changes. For example, stored true and submitted false is kept,
                                // while stored true and submitted true is dropped. Years are
                                // matched by list position, so both lists must hold the same years
                                // in the same order; an index past the stored list throws to the
                                // outer catch, which returns false before any update runs.
                                Wunsch_Temp.L_Z[iJahr].L_A = Wunsch_Temp.L_Z[iJahr].L_A.Where(x => Wunsch_Datenbank.L_Z[iJahr].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }

                    #endregion

                    #region Update Wunsch Ausgewählt

                    try
                    {
                        // The hotel id and the ERFASST fields are left unchanged; only names, sort
                        // position, mapping code, the always-valid flag and the editor audit
                        // fields are set.
                        string sSql = "update WUNSCH set " + f.Get_BezeichnungSqlUpdate(Wunsch_Temp) + ", " +
                                      "SORTIERUNG='" + Wunsch_Temp.iSortierung.ToString() + "', " +
                                      "MAPPING='" + f.Check_Eingaben(Wunsch_Temp.sMapping, true, -1) + "', " +
                                      "DURCHGEHEND_GUELTIG='" + Wunsch_Temp.bDurchgehendGueltig.ToString() + "', " +
                                      "GEAENDERT_VON='" + f.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                      "where ID='" + Wunsch_Temp.Id.ToString() + "'";
                        sql.Save_DataToDatabase(sSql);
                    }
                    catch (Exception Exp)
                    {
                        f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                        bError = true;
                    }

                    #endregion

                    #region Update Wunsch Kategorie

                    try
                    {
                        f.Update_Kategorie(Wunsch_Temp, "WUNSCH_KATEGORIE", sUser);
                    }
                    catch (Exception Exp)
                    {
                        f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                        bError = true;
                    }

                    #endregion

                    #region Update Wunsch Aktive

                    try
                    {
                        // Receives the day lists filtered above, not the full calendar.
                        f.Update_Aktiv(Wunsch_Temp, "WUNSCH_AKTIV", sUser);
                    }
                    catch (Exception Exp)
                    {
                        f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                        bError = true;
                    }

                    #endregion

                    // Runs even when a step above failed, so a protocol entry does not show that
                    // the update succeeded.
                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Wunsch)), Wunsch_Temp, "BEARBEITEN", "Wunsch", sUser, Wunsch_Temp.sHotelId, Wunsch_Temp.Id.ToString(), "");
                }

                return (bError == true) ? false : true;
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Bulk fill: every day from Ausfuellhilfe_Von to Ausfuellhilfe_Bis whose weekday flag (bMo
        /// to bSo) is set receives the value of bAktiv, with one UPDATE per matching year row in
        /// L_Z. Days on unchecked weekdays keep their stored value. A failure in one year is logged
        /// and the other years still run; the result is false if any year failed.
        /// </summary>
        public bool Update_WunschAusfuellhilfe(Wunsch Wunsch_Temp, string sUser)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                bool bError = false;

                if (Wunsch_Temp != null)
                {
                    if (Wunsch_Temp.L_Z != null)
                    {
                        for (int iWunsch = 0; iWunsch < Wunsch_Temp.L_Z.Count; iWunsch++)
                        {
                            try
                            {
                                // Scans the years of the range for each calendar entry and acts
                                // only when the entry's year is among them, so entries outside the
                                // range are left alone and no entry is updated twice. If Von lies
                                // in a later year than Bis, no year matches, nothing is written,
                                // and the protocol entry is still made.
                                for (int iJahr = Wunsch_Temp.Ausfuellhilfe_Von.Year; iJahr <= Wunsch_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    if (Wunsch_Temp.L_Z[iWunsch].iJahr == iJahr)
                                    {
                                        try
                                        {
                                            DateTime dVon = Wunsch_Temp.Ausfuellhilfe_Von;
                                            DateTime dBis = Wunsch_Temp.Ausfuellhilfe_Bis;

                                            // Clips the range to this year: the first year starts
                                            // at Von, the last ends at Bis, and any year in
                                            // between is covered in full. Example: Von on day 350
                                            // of year Y and Bis on day 10 of Y+1 give Y's entry
                                            // days 350 to the end of Y, and Y+1's entry days 1 to
                                            // 10.
                                            if (iJahr != Wunsch_Temp.Ausfuellhilfe_Von.Year) { dVon = new DateTime(iJahr, 1, 1); }
                                            if (iJahr != Wunsch_Temp.Ausfuellhilfe_Bis.Year) { dBis = new DateTime(iJahr, 12, 31); }

                                            string sSql = "update WUNSCH_AKTIV set ";

                                            // Days are walked by DayOfYear, so 31 December is day
                                            // 366 in a leap year and day 365 otherwise, which
                                            // matches the TAG column numbering.
                                            for (int iTag = dVon.DayOfYear; iTag <= dBis.DayOfYear; iTag++)
                                            {
                                                bool bTagAktiv = false;
                                                DateTime dTag = new DateTime(dVon.Year, 1, 1);
                                                dTag = dTag.AddDays(iTag - 1);

                                                switch (dTag.DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday: bTagAktiv = Wunsch_Temp.bSo; break;
                                                    case DayOfWeek.Monday: bTagAktiv = Wunsch_Temp.bMo; break;
                                                    case DayOfWeek.Tuesday: bTagAktiv = Wunsch_Temp.bDi; break;
                                                    case DayOfWeek.Wednesday: bTagAktiv = Wunsch_Temp.bMi; break;
                                                    case DayOfWeek.Thursday: bTagAktiv = Wunsch_Temp.bDo; break;
                                                    case DayOfWeek.Friday: bTagAktiv = Wunsch_Temp.bFr; break;
                                                    case DayOfWeek.Saturday: bTagAktiv = Wunsch_Temp.bSa; break;
                                                }

                                                if (bTagAktiv)
                                                {
                                                    // Pads the day number to three digits, e.g. day 5
                                                    // gives TAG005 and day 123 gives TAG123.
                                                    string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                                                    sSql = sSql + sTag + "='" + Wunsch_Temp.bAktiv.ToString() + "', ";
                                                }

                                            }

                                            // The audit fields close the SET list, so the
                                            // statement stays valid when no weekday matched and
                                            // only GEAENDERT_VON and GEAENDERT_DATUM change. The
                                            // row is addressed by the year entry's Id, so L_Z must
                                            // carry the Ids loaded from WUNSCH_AKTIV.
                                            sSql = sSql + " GEAENDERT_VON='" + f.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                                           "where ID='" + Wunsch_Temp.L_Z[iWunsch].Id.ToString() + "'";

                                            sql.Save_DataToDatabase(sSql);
                                        }
                                        catch (Exception Exp)
                                        {
                                            f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                                            bError = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception Exp)
                            {
                                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                                bError = true;
                            }
                        }
                    }

                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Wunsch)), Wunsch_Temp, "BEARBEITEN AUSFUELLHILFE", "Wunsch", sUser, Wunsch_Temp.sHotelId, Wunsch_Temp.Id.ToString(), "");
                }

                return (bError == true) ? false : true;
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes the WUNSCH row by Id and writes a protocol entry; this method issues no
        /// statements against WUNSCH_KATEGORIE or WUNSCH_AKTIV. A null argument does nothing and
        /// still returns true.
        /// </summary>
        public bool Delete_Wunsch(Wunsch Wunsch_Temp, string sUser)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                if (Wunsch_Temp != null)
                {
                    sql.Save_DataToDatabase("delete from WUNSCH where ID='" + Wunsch_Temp.Id.ToString() + "'");
                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Wunsch)), Wunsch_Temp, "LOESCHEN", "Wunsch", sUser, Wunsch_Temp.sHotelId, Wunsch_Temp.Id.ToString(), "");
                }

                return true;
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Appends category links to L_K, which must already exist; calling it twice on the same
        /// object appends them twice. A saved wish reads its stored links left-joined with
        /// KATEGORIE. An unsaved one gets one entry per hotel category with link Id Guid.Empty and
        /// AKTIV false, so Insert_Wunsch creates those links inactive unless they are changed
        /// first.
        /// </summary>
        public void Get_Kategorie(ref Wunsch Wunsch_Temp, Guid WunschId)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                if (WunschId != Guid.Empty)
                {
                    DataTable dtDaten = sql.Get_DataFromDatabase("select * from WUNSCH_KATEGORIE left join KATEGORIE on WUNSCH_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where WUNSCH_ID='" + WunschId.ToString() + "'");

                    for (int iWunsch = 0; iWunsch < dtDaten.Rows.Count; iWunsch++)
                    {
                        Kategorie Kategorie_Temp = new Kategorie();
                        f.Add_Kategorie(ref Kategorie_Temp, (Guid)f.Check_NullValues(dtDaten.Rows[iWunsch]["ID"], "GUID"),
                                        (Guid)f.Check_NullValues(dtDaten.Rows[iWunsch]["KATEGORIE_ID"], "GUID"),
                                        Convert.ToBoolean(f.Check_NullValues(dtDaten.Rows[iWunsch]["AKTIV"], "BOOL")),
                                        f.Get_BezeichnungZumAnzeigen(dtDaten, iWunsch),
                                        f.Check_NullValues(dtDaten.Rows[iWunsch]["HOTEL_ID"], "STRING").ToString());

                        Wunsch_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
                else
                {
                    KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> ListKategorie_Temp = KategorieFunctions_Temp.Get_Kategorieliste(Wunsch_Temp.sHotelId, false);

                    if (ListKategorie_Temp != null)
                    {
                        for (int iKategorie = 0; iKategorie < ListKategorie_Temp.Count; iKategorie++)
                        {
                            Kategorie Kategorie_Temp = new Kategorie();
                            f.Add_Kategorie(ref Kategorie_Temp, Guid.Empty, ListKategorie_Temp[iKategorie].Id, false, ListKategorie_Temp[iKategorie].sBezDe, Wunsch_Temp.sHotelId);
                            Wunsch_Temp.L_K.Add(Kategorie_Temp);
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Fills L_Z with one entry per year from the current year to two years ahead, each holding
        /// one Aktiv per remaining day; days before today in the current year are left out. For a
        /// saved wish, years without a WUNSCH_AKTIV row are not added here; Check_Listen adds them
        /// afterwards.
        /// </summary>
        private void Get_KalenderAktiv(ref Wunsch Wunsch_Temp, Guid WunschId)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                // Rows are read for a saved wish; one that is always valid shows every day active.
                // Otherwise the three years are generated in memory, with every day set to the
                // always-valid flag.
                if (WunschId != Guid.Empty)
                {
                    // Rows are sorted by JAHR, so list positions follow year order, which the
                    // position-based comparison in Update_Wunsch relies on.
                    DataTable dtDaten = sql.Get_DataFromDatabase("select * from WUNSCH_AKTIV where WUNSCH_ID='" + WunschId.ToString() +
                                                                 "' and JAHR >= '" + DateTime.Now.Year.ToString() + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year.ToString() +
                                                                 "' order by JAHR");

                    for (int iWunsch = 0; iWunsch < dtDaten.Rows.Count; iWunsch++)
                    {
                        int iMinTag = 1;

                        Zulassen Jahr_Temp = new Zulassen
                        {
                            L_A = new List<Aktiv>(),
                            Id = (Guid)f.Check_NullValues(dtDaten.Rows[iWunsch]["ID"], "GUID"),
                            sHotelId = f.Check_NullValues(dtDaten.Rows[iWunsch]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(f.Check_NullValues(dtDaten.Rows[iWunsch]["JAHR"], "INT"))
                        };

                        if (Jahr_Temp.iJahr == DateTime.Now.Year)
                        {
                            // In the current year the calendar starts at today, so past days are
                            // neither shown nor compared in Update_Wunsch.
                            iMinTag = DateTime.Now.DayOfYear;
                        }

                        // Runs to 366 in every year; in a non-leap year day 366 falls on 1 January
                        // of the next year, and the year check below drops it.
                        for (int iTag = iMinTag; iTag <= 366; iTag++)
                        {
                            string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                            DateTime dDatum = new DateTime(Convert.ToInt32(f.Check_NullValues(dtDaten.Rows[iWunsch]["JAHR"], "INT")), 1, 1);
                            dDatum = dDatum.AddDays(iTag - 1);

                            // Reads a TAG column for every day up to 366, so the row must have
                            // TAG001 through TAG366 even for non-leap years.
                            bool bAktiv = Wunsch_Temp.bDurchgehendGueltig || Convert.ToBoolean(f.Check_NullValues(dtDaten.Rows[iWunsch][sTag], "BOOL"));

                            if (dDatum.Year == Convert.ToInt32(f.Check_NullValues(dtDaten.Rows[iWunsch]["JAHR"], "INT")))
                            {
                                f.Add_Aktiv(ref Jahr_Temp, dDatum, bAktiv);
                            }
                        }

                        Wunsch_Temp.L_Z.Add(Jahr_Temp);
                    }
                }
                else
                {
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        Zulassen Jahre_Temp = new Zulassen { Id = Guid.NewGuid(), sHotelId = Wunsch_Temp.sHotelId, iJahr = iJahr, L_A = new List<Aktiv>() };

                        DateTime dVon = new DateTime(iJahr, 1, 1);
                        if (Jahre_Temp.iJahr == DateTime.Now.Year) { dVon = DateTime.Now.Date; }

                        // The loop includes 31 December and advances by whole days, so a leap year
                        // started on 1 January yields 366 entries.
                        for (DateTime dDatum = dVon; dDatum <= new DateTime(iJahr, 12, 31); dDatum = dDatum.AddDays(1))
                        {
                            f.Add_Aktiv(ref Jahre_Temp, dDatum, Wunsch_Temp.bDurchgehendGueltig);
                        }

                        Wunsch_Temp.L_Z.Add(Jahre_Temp);
                    }
                }
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Completes a loaded wish against the current configuration. Every hotel category without
        /// a link in L_K gets an inactive link inserted, and every year of the three-year window
        /// without an L_Z entry gets a WUNSCH_AKTIV row inserted. These writes happen at once,
        /// outside any transaction, and the new items are also appended to the in-memory lists.
        /// </summary>
        private void Check_Listen(ref Wunsch Wunsch_Temp, string sUser)
        {
            Functions f = new Functions();

            try
            {
                #region Check Kategorie

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> ListKategorie_Temp = KategorieFunctions_Temp.Get_Kategorieliste(Wunsch_Temp.sHotelId, false);

                if (ListKategorie_Temp != null)
                {
                    for (int iKategorie = 0; iKategorie < ListKategorie_Temp.Count; iKategorie++)
                    {
                        // Categories are matched by KId, the category's own Id, not by the link
                        // row's Id.
                        if (Wunsch_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iKategorie].Id) == null)
                        {
                            Guid KategorieId = Guid.NewGuid();
                            f.Insert_Kategorie(KategorieId, Wunsch_Temp.Id, ListKategorie_Temp[iKategorie].Id, "WUNSCH_KATEGORIE", "WUNSCH_ID", false, Wunsch_Temp.sHotelId, sUser);

                            Kategorie Kategorie_Temp = new Kategorie();
                            f.Add_Kategorie(ref Kategorie_Temp, KategorieId, ListKategorie_Temp[iKategorie].Id, false, ListKategorie_Temp[iKategorie].sBezDe, Wunsch_Temp.sHotelId);
                            Wunsch_Temp.L_K.Add(Kategorie_Temp);
                        }
                    }
                }

                #endregion

                #region Check Jahr

                if (Wunsch_Temp.L_Z != null)
                {
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        if (Wunsch_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            Guid JahrId = Guid.NewGuid();
                            Zulassen Jahr_Temp = new Zulassen { L_A = new List<Aktiv>(), Id = JahrId, sHotelId = Wunsch_Temp.sHotelId, iJahr = iJahr };
                            // The year row is inserted before its days are added, so Insert_Aktiv
                            // receives the entry with an empty day list.
                            f.Insert_Aktiv(JahrId, Wunsch_Temp.Id, Jahr_Temp, "WUNSCH_AKTIV", "WUNSCH_ID", Wunsch_Temp.sHotelId, sUser);

                            DateTime dVon = new DateTime(iJahr, 1, 1);
                            if (Jahr_Temp.iJahr == DateTime.Now.Year) { dVon = DateTime.Now.Date; }

                            for (DateTime dDatum = dVon; dDatum <= new DateTime(iJahr, 12, 31); dDatum = dDatum.AddDays(1))
                            {
                                // Days of a newly added year start inactive, matching the row that
                                // was just inserted; a wish that is always valid shows them active.
                                f.Add_Aktiv(ref Jahr_Temp, dDatum, Wunsch_Temp.bDurchgehendGueltig);
                            }

                            Wunsch_Temp.L_Z.Add(Jahr_Temp);
                        }
                    }
                }

                #endregion
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(Wunsch_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Stores a new order. Only the first element's sArrayIds is read, as a comma-separated
        /// list of Ids, and each Id's position plus one becomes its SORTIERUNG. Ids are trimmed and
        /// compared with Guid.ToString(), which gives lowercase text with hyphens. An Id not found
        /// in the list is skipped but still uses up its position: "b, x, a" with x unknown gives b
        /// 1 and a 3. Each update is a separate statement; an exception is logged and rethrown, and
        /// positions already written stay.
        /// </summary>
        public void Save_Sortierung(List<Wunsch> ListWunsch, string sHotelId)
        {
            Functions f = new Functions();
            SqlFunctions sql = new SqlFunctions();

            try
            {
                if (ListWunsch != null)
                {
                    if (ListWunsch.Count > 0)
                    {
                        string[] sArrayIds = ListWunsch[0].sArrayIds.Split(',');

                        for (int iPos = 0; iPos < sArrayIds.Length; iPos++)
                        {
                            Wunsch Wunsch_Temp = ListWunsch.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[iPos].Trim());

                            if (Wunsch_Temp != null)
                            {
                                string sSql = "update WUNSCH set SORTIERUNG='" + (iPos + 1).ToString() + "' where ID='" + Wunsch_Temp.Id.ToString() + "'";
                                sql.Save_DataToDatabase(sSql);
                            }
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exp.Message, Exp.StackTrace);
                throw;
            }
        }
    }
}
