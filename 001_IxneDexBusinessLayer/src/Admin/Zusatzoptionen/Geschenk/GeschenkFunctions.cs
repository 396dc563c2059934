/*
 * Loads, creates, updates, reorders and deletes gift records of a hotel in table GESCHENK,
 * together with their category links in GESCHENK_KATEGORIE and their per-year, day-by-day activity
 * rows in GESCHENK_AKTIV. Get_Geschenk assembles the editable object: for a stored Id it reads the
 * main row, then Get_Kategorie and Get_KalenderAktiv append categories and years, and Check_Listen
 * inserts any category or year rows still missing; for Guid.Empty it builds an unsaved object in
 * memory. Insert_Geschenk, Update_Geschenk and Update_GeschenkAusfuellhilfe write such an object
 * back and report failure by returning false, while the read helpers and Save_Sortierung log and
 * rethrow and Save_Schnellzugriff only logs. Every method creates its own Functions helper per
 * call and logs errors through Write_ProtokollFehler.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;


using IxneDex.BusinessLayer.Admin.Konfiguration;
using System.Xml.Serialization;
using System.Transactions;
using System.Linq;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk
{
    /// <summary>
    /// Has no fields; all state lives in the Geschenk objects passed in and in the database.
    /// </summary>
    public class GeschenkFunctions
    {
        public GeschenkFunctions()
        {
        }

        /// <summary>
        /// Registers a quick-access entry for editing one gift, labelled with its German and
        /// English names as "Geschenk (name)" and "Present (name)". Errors are only logged, so the
        /// caller gets no signal that the entry was not stored.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid GeschenkId)
        {
            Functions fFunctions = new Functions();
            
            try
            {
                string sBezeichnungDe = "";
                string sBezeichnungEn = "";

                System.Data.DataTable dt_Geschenk = fFunctions.Get_DatenAusDatenbank(sHotelId, "GESCHENK", "and ID='" + GeschenkId + "'");
                // Only the first matching row is read; a null or empty result keeps both names
                // empty, giving labels such as "Geschenk ()".
                if(dt_Geschenk !=null && dt_Geschenk.Rows.Count> 0)
                {
                    sBezeichnungDe = fFunctions.Check_NullValues(dt_Geschenk.Rows[0]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    sBezeichnungEn = fFunctions.Check_NullValues(dt_Geschenk.Rows[0]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();

                }

                fFunctions.Set_Schnellzugriff(sHotelId, "Geschenk", "Edit", GeschenkId.ToString(), "", sUser, "Geschenk (" + sBezeichnungDe + ")","Present (" + sBezeichnungEn + ")");


            }
            catch (Exception ex)
            {

                fFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }


        /// <summary>
        /// Returns the gifts of one hotel, one Geschenk per row, filling only list-level fields;
        /// L_K and L_Z are not loaded here. An empty result yields an empty list, and any error is
        /// logged and rethrown.
        /// </summary>
        public List<Geschenk> Get_Geschenke(string sHotelId)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                List<Geschenk> L_Geschenk = new List<Geschenk>();

                // Sorting by SORTIERUNG makes the list order match the positions written by
                // Save_Sortierung; the hotel id passes through Check_Eingaben before it is placed
                // in the query.
                System.Data.DataTable dt_Geschenk= sFunctions.Get_DataFromDatabase("select * from GESCHENK where HOTEL_ID='" + fFunctions.Check_Eingaben(sHotelId,true) + "'" + " order by SORTIERUNG");
                for (int i = 0; i < dt_Geschenk.Rows.Count; i++)
                {
                    // sBezDe comes from Get_BezeichnungZumAnzeigen, which receives the whole table
                    // plus the row index rather than a single value.
                    L_Geschenk.Add(
                        new Geschenk
                        {
                            Id = (Guid)fFunctions.Check_NullValues(dt_Geschenk.Rows[i]["ID"], "GUID"),
                            sHotelId = fFunctions.Check_NullValues(dt_Geschenk.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            iSortierung = Convert.ToInt32(fFunctions.Check_NullValues(dt_Geschenk.Rows[i]["SORTIERUNG"], "INT")),
                            sBezDe = fFunctions.Get_BezeichnungZumAnzeigen(dt_Geschenk, i),
                            sMapping = fFunctions.Check_NullValues(dt_Geschenk.Rows[i]["MAPPING"], "STRING").ToString(),
                            bDurchgehendGueltig = Convert.ToBoolean( fFunctions.Check_NullValues(dt_Geschenk.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")),

                        });
                }
                return L_Geschenk;

            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Builds the object used by the edit form, either from the stored gift or, when Id is
        /// Guid.Empty, as a new unsaved gift for the given hotel. Errors are logged and rethrown.
        /// </summary>
        public Geschenk Get_Geschenk(Guid Id, string sHotelId, string sUser)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                Geschenk Geschenk_Temp = new Geschenk();
                // Both lists must exist before the loaders run, because Get_Kategorie and
                // Get_KalenderAktiv only append to them.
                Geschenk_Temp.L_Z = new List<Zulassen>();
                Geschenk_Temp.L_K = new List<Kategorie>();

                if (Id != Guid.Empty)
                {
                    System.Data.DataTable dt = sFunctions.Get_DataFromDatabase("select * from GESCHENK where ID='" + Id + "'");
                    // The query is by primary Id, so at most one row is expected; if none matches,
                    // the fields keep their defaults while the category and calendar steps below
                    // still run.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Geschenk_Temp.Id = (Guid)fFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Geschenk_Temp.sHotelId = fFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Get_BezeichnungFuerEdit returns the object, so the result has to be cast
                        // and assigned back to keep the name fields it fills.
                        Geschenk_Temp = (Geschenk)fFunctions.Get_BezeichnungFuerEdit(Geschenk_Temp, dt, i);
                        Geschenk_Temp.sMapping = fFunctions.Check_NullValues(dt.Rows[i]["MAPPING"], "STRING").ToString();
                        Geschenk_Temp.iSortierung = Convert.ToInt32( fFunctions.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT"));
                        Geschenk_Temp.bDurchgehendGueltig = Convert.ToBoolean( fFunctions.Check_NullValues(dt.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    // Order matters: Get_KalenderAktiv reads bDurchgehendGueltig, which is only
                    // set by the loop above, and Check_Listen must run last because it compares
                    // against the loaded L_K and L_Z to find missing categories and years.
                    Get_Kategorie(ref Geschenk_Temp, Id);
                    Get_KalenderAktiv(ref Geschenk_Temp, Id);
                    this.Check_Listen(ref Geschenk_Temp, sUser);
                }
                else
                {                    

                    // Insert_Geschenk assigns yet another new Guid before writing, so this Id only
                    // identifies the object until it is saved.
                    Geschenk_Temp.Id = Guid.NewGuid();
                    Geschenk_Temp.sHotelId = sHotelId;
                    Geschenk_Temp.sMapping = fFunctions.Get_NaechsterMappingcode(sHotelId, "GESCHENK");

                    // On this branch bDurchgehendGueltig has not been read from the database, so
                    // the generated days take the object's current value.
                    Get_KalenderAktiv(ref Geschenk_Temp, Id);
                    Get_Kategorie(ref Geschenk_Temp, Id);
                }

                // Applied on both branches; the returned object is cast back and replaces the
                // local one.
                Geschenk_Temp = (Geschenk)fFunctions.Get_AktiveSprachen(Geschenk_Temp, sHotelId);
                if(Geschenk_Temp.L_K != null)
                {
                    // Categories are shown sorted by their label, independent of the order in
                    // which the database returned them.
                    Geschenk_Temp.L_K = Geschenk_Temp.L_K.OrderBy(o => o.sBez).ToList();
                }
                return Geschenk_Temp;
            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes a new gift under a fresh Id, then one GESCHENK_KATEGORIE row per L_K entry and
        /// one GESCHENK_AKTIV row per L_Z year, all inside one TransactionScope, so an exception
        /// before Complete rolls every statement back. A null argument writes nothing and still
        /// returns true. The audit entry is only written when bProtokoll is true.
        /// </summary>
        public bool Insert_Geschenk(Geschenk Geschenk_Temp, string sUser, bool bProtokoll = true)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                bool bRollback = false;

                if (Geschenk_Temp != null)
                {
                    Geschenk_Temp.Id = Guid.NewGuid();
                    // bRollback is true only while the transaction is open and is cleared right
                    // after Complete.
                    bRollback = true;
                    using (TransactionScope transaction = new TransactionScope())
                    {                    
                        // The flag and the timestamps are concatenated as their string forms, such
                        // as 'True' and the current culture's date text; text values pass through
                        // Check_Eingaben, and the name columns and values come from
                        // Get_BezeichnungSqlInsert and Get_SqlBezeichnung.
                        string sSQL = "insert GESCHENK (ID, HOTEL_ID, " + fFunctions.Get_BezeichnungSqlInsert() + ", SORTIERUNG, MAPPING, DURCHGEHEND_GUELTIG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" +
                        Geschenk_Temp.Id + "', '" + fFunctions.Check_Eingaben(Geschenk_Temp.sHotelId, true) + "', " + fFunctions.Get_SqlBezeichnung(Geschenk_Temp) + ", '" + Geschenk_Temp.iSortierung + "', '" + fFunctions.Check_Eingaben(Geschenk_Temp.sMapping, true) + "', '" + Geschenk_Temp.bDurchgehendGueltig + "', '" + fFunctions.Check_Eingaben(sUser, true) + "', '" + DateTime.Now + "', '" + fFunctions.Check_Eingaben(sUser, true) + "', '" + DateTime.Now + "')";
                        sFunctions.Save_DataToDatabase(sSQL);

                        if (Geschenk_Temp.L_K != null)
                        {
                            for (int i = 0; i < Geschenk_Temp.L_K.Count; i++)
                            {
                                // Each category link gets its own new Guid, so entries created
                                // with Guid.Empty by Get_Kategorie are stored under real Ids; KId
                                // and bAktiv are taken from the list entry.
                                fFunctions.Insert_Kategorie(Guid.NewGuid(), Geschenk_Temp.Id, Geschenk_Temp.L_K[i].KId, "GESCHENK_KATEGORIE", "GESCHENK_ID", Geschenk_Temp.L_K[i].bAktiv, Geschenk_Temp.sHotelId, sUser);
                            }
                        }

                        if (Geschenk_Temp.L_Z != null)
                        {
                            for (int i = 0; i < Geschenk_Temp.L_Z.Count; i++)
                            {
                                // Insert_Aktiv receives the whole Zulassen entry for one year,
                                // including its day list.
                                fFunctions.Insert_Aktiv(Guid.NewGuid(), Geschenk_Temp.Id, Geschenk_Temp.L_Z[i], "GESCHENK_AKTIV", "GESCHENK_ID", Geschenk_Temp.sHotelId, sUser);
                            }
                        }
                        // Complete must be the last call inside the using block; disposing the
                        // scope without it rolls the inserts back.
                        transaction.Complete();
                        bRollback = false;
                    }
                    if (bProtokoll)
                    {
                        // Runs after the scope is disposed, so it is outside the transaction; an
                        // exception here still leads to the catch and a false result although the
                        // rows are already committed.
                        fFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Geschenk)), Geschenk_Temp, "ERSTELLEN", "Geschenk", sUser, Geschenk_Temp.sHotelId, Geschenk_Temp.Id.ToString());
                    }
                }

                if (bRollback == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }



        /// <summary>
        /// Reloads the stored gift, trims the submitted calendar to changed days, then updates the
        /// main row, the categories and the activity rows. Each of the three writes has its own
        /// try, so a failure logs, sets bRollback and lets the remaining steps run; with no
        /// TransactionScope here, steps that succeeded stay written even when false is returned.
        /// </summary>
        public bool Update_Geschenk(Geschenk Geschenk_Temp, string sUser)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                bool bRollback = false;

                if (Geschenk_Temp != null)
                {
                    // Reading through Get_Geschenk also runs Check_Listen, which can insert
                    // missing category and year rows before this update writes anything.
                    Geschenk Geschenk_Datenbank = this.Get_Geschenk(Geschenk_Temp.Id, Geschenk_Temp.sHotelId, sUser);

                    if (Geschenk_Temp.L_Z != null)
                    {
                        for (int iJahr = 0; iJahr < Geschenk_Temp.L_Z.Count; iJahr++)
                        {
                            if (Geschenk_Temp.L_Z[iJahr].L_A != null)
                            {
                                // Keeps only days whose bAktiv differs from the stored value on
                                // the same date, so Update_Aktiv receives changes only; a day
                                // submitted active that is already stored active is dropped, one
                                // switched to inactive is kept. Years are matched by list index,
                                // so the submitted L_Z and the reloaded L_Z must hold the same
                                // years in the same order.
                                Geschenk_Temp.L_Z[iJahr].L_A = Geschenk_Temp.L_Z[iJahr].L_A.Where(x => Geschenk_Datenbank.L_Z[iJahr].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }

                    try
                    {
                        // Only names, SORTIERUNG, MAPPING, DURCHGEHEND_GUELTIG and the change
                        // columns are rewritten; HOTEL_ID and the creation columns stay as
                        // inserted.
                        string sSQL = "update GESCHENK set " + fFunctions.Get_BezeichnungSqlUpdate(Geschenk_Temp) + ", SORTIERUNG='" + Geschenk_Temp.iSortierung + "', MAPPING='" + fFunctions.Check_Eingaben(Geschenk_Temp.sMapping, true) + "', DURCHGEHEND_GUELTIG='" + Geschenk_Temp.bDurchgehendGueltig + "', GEAENDERT_VON='" + fFunctions.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Geschenk_Temp.Id + "'";                        
                        sFunctions.Save_DataToDatabase(sSQL);

                    }
                    catch (Exception ex)
                    {

                        fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollback = true;
                    }

                    try
                    {
                        // Update_Kategorie takes the whole object and works from its L_K list into
                        // the named table.
                        fFunctions.Update_Kategorie(Geschenk_Temp, "GESCHENK_KATEGORIE", sUser);
                    }
                    catch (Exception ex)
                    {

                        fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollback = true;
                    }

                    try
                    {
                        // Receives the object after the trim above, so only changed days reach
                        // GESCHENK_AKTIV.
                        fFunctions.Update_Aktiv(Geschenk_Temp, "GESCHENK_AKTIV", sUser);
                    }
                    catch (Exception ex)
                    {

                        fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollback = true;
                    }
                    // The audit entry is written whether or not one of the steps set bRollback.
                    fFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Geschenk)), Geschenk_Temp, "BEARBEITEN", "Geschenk", sUser, Geschenk_Temp.sHotelId, Geschenk_Temp.Id.ToString());

                }

                if (bRollback == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }



        /// <summary>
        /// Applies the fill helper: every day from Ausfuellhilfe_Von to Ausfuellhilfe_Bis whose
        /// weekday is ticked in bMo to bSo is set to bAktiv, written straight into the TAG columns
        /// of each matching GESCHENK_AKTIV year row. Year rows outside the range are left alone,
        /// and each year is its own statement, so one failing year sets bRollback and returns false
        /// while other years are still written.
        /// </summary>
        public bool Update_GeschenkAusfuellhilfe(Geschenk Geschenk_Temp, string sUser)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                bool bRollback = false;

                if (Geschenk_Temp != null)
                {
                    if (Geschenk_Temp.L_Z != null)
                    {
                        for (int iY = 0; iY < Geschenk_Temp.L_Z.Count; iY++)
                        {
                            try
                            {
                                // For each loaded year row the range years are scanned for a
                                // match. Example: a range from day 320 of year Y to day 41 of year
                                // Y+1 updates days 320 to the end in row Y and days 1 to 41 in row
                                // Y+1.
                                for (int iYear = Geschenk_Temp.Ausfuellhilfe_Von.Year; iYear <= Geschenk_Temp.Ausfuellhilfe_Bis.Year; iYear++)
                                {
                                    if (Geschenk_Temp.L_Z[iY].iJahr == iYear)
                                    {
                                        try
                                        {
                                            DateTime Datum_von = Geschenk_Temp.Ausfuellhilfe_Von, Datum_bis = Geschenk_Temp.Ausfuellhilfe_Bis;

                                            // Only the first and last year of the range keep the
                                            // exact ends; every other year is widened to start on
                                            // January 1 and end on December 31.
                                            if (iYear != Geschenk_Temp.Ausfuellhilfe_Von.Year)
                                            {
                                                Datum_von = new DateTime(iYear, 1, 1);
                                            }

                                            if (iYear != Geschenk_Temp.Ausfuellhilfe_Bis.Year)
                                            {
                                                Datum_bis = new DateTime(iYear, 12, 31);
                                            }

                                            string sSQL = "update GESCHENK_AKTIV set ";

                                            // Walks day-of-year numbers, which are also the column
                                            // suffixes; the date is rebuilt from January 1 only to
                                            // find the weekday.
                                            for (int iDayOfYear = Datum_von.DayOfYear; iDayOfYear <= Datum_bis.DayOfYear; iDayOfYear++)
                                            {
                                                bool bAktuell = false;
                                                // Datum_von.Year always equals iYear here, since
                                                // both ends were either kept in that year or set to
                                                // it above.
                                                DateTime Datum_aktuell = new DateTime(Datum_von.Year, 1, 1);
                                                Datum_aktuell = Datum_aktuell.AddDays(iDayOfYear - 1);

                                                switch (Datum_aktuell.DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        bAktuell = Geschenk_Temp.bSo;
                                                        break;
                                                    case DayOfWeek.Monday:
                                                        bAktuell = Geschenk_Temp.bMo;
                                                        break;
                                                    case DayOfWeek.Tuesday:
                                                        bAktuell = Geschenk_Temp.bDi;
                                                        break;
                                                    case DayOfWeek.Wednesday:
                                                        bAktuell = Geschenk_Temp.bMi;
                                                        break;
                                                    case DayOfWeek.Thursday:
                                                        bAktuell = Geschenk_Temp.bDo;
                                                        break;
                                                    case DayOfWeek.Friday:
                                                        bAktuell = Geschenk_Temp.bFr;
                                                        break;
                                                    case DayOfWeek.Saturday:
                                                        bAktuell = Geschenk_Temp.bSa;
                                                        break;
                                                }

                                                if (bAktuell == true)
                                                {
                                                    // Day numbers are zero-padded to three digits, so
                                                    // day 7 becomes TAG007 and day 245 becomes TAG245.
                                                    string sFeldname = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');
                                                    // Each assignment ends with a comma that the
                                                    // GEAENDERT_VON clause below completes; if no
                                                    // weekday matches, the statement only updates the
                                                    // change columns.
                                                    sSQL += sFeldname + "='" + Geschenk_Temp.bAktiv + "', ";
                                                }
                                            }


                                            // The row is addressed by the year entry's Id, not by
                                            // the gift Id.
                                            sSQL += " GEAENDERT_VON='" + fFunctions.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Geschenk_Temp.L_Z[iY].Id + "'";
                                            sFunctions.Save_DataToDatabase(sSQL);
                                        }
                                        catch (Exception ex)
                                        {

                                            fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bRollback = true;
                                        }
                                    }
                                }

                            }
                            catch (Exception ex)
                            {

                                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bRollback = true;
                            }
                        }
                    }                    

                    // The audit entry is written even when some year failed.
                    fFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Geschenk)), Geschenk_Temp, "BEARBEITEN AUSFUELLHILFE", "Geschenk", sUser, Geschenk_Temp.sHotelId, Geschenk_Temp.Id.ToString());

                }

                if (bRollback == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }



        /// <summary>
        /// Removes the GESCHENK row with the object's Id and writes an audit entry; this method
        /// issues no delete for GESCHENK_KATEGORIE or GESCHENK_AKTIV. A null argument does nothing
        /// and returns true.
        /// </summary>
        public bool Delete_Geschenk(Geschenk Geschenk_Temp, string sUser)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                if (Geschenk_Temp != null)
                {
                    sFunctions.Save_DataToDatabase("delete from GESCHENK where ID='" + Geschenk_Temp.Id + "'");
                    fFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Geschenk)), Geschenk_Temp, "LOESCHEN", "Geschenk", sUser, Geschenk_Temp.sHotelId, Geschenk_Temp.Id.ToString());
                }

                return true;
            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Appends category entries to Geschenk_Temp.L_K, which must already be a list. For a
        /// stored gift it reads the links joined with KATEGORIE for their labels; for Guid.Empty it
        /// offers every category of the hotel as inactive. Errors are logged and rethrown.
        /// </summary>
        public void Get_Kategorie(ref Geschenk Geschenk_Temp, Guid GeschenkId)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                if (GeschenkId != Guid.Empty)
                {
                    // The left join keeps a link row even when its KATEGORIE row is missing; the
                    // label then comes from whatever Get_BezeichnungZumAnzeigen finds in that row.
                    System.Data.DataTable dt = sFunctions.Get_DataFromDatabase("select * from GESCHENK_KATEGORIE left join KATEGORIE on GESCHENK_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where GESCHENK_ID='" + GeschenkId + "'");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Kategorie Kategorie_Temp = new Kategorie();
                        fFunctions.Add_Kategorie(ref Kategorie_Temp, (Guid)fFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID"), (Guid)fFunctions.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(fFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")), fFunctions.Get_BezeichnungZumAnzeigen(dt, i), fFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        Geschenk_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
                else
                {

                    KategorieFunctions KategorieFunctions = new KategorieFunctions();
                    List<Konfiguration.Kategorie> L_Kategorie = KategorieFunctions.Get_Kategorieliste(Geschenk_Temp.sHotelId, false); 
                    if(L_Kategorie != null)
                    {
                        for(int i = 0; i < L_Kategorie.Count;i++)
                        {
                            Kategorie Kategorie_Temp = new Kategorie();
                            // Guid.Empty as the link Id marks an entry that is not stored yet;
                            // Insert_Geschenk gives it a real Id.
                            fFunctions.Add_Kategorie(ref Kategorie_Temp, Guid.Empty, L_Kategorie[i].Id, false, L_Kategorie[i].sBezDe, Geschenk_Temp.sHotelId);
                            Geschenk_Temp.L_K.Add(Kategorie_Temp);

                        }

                    }


                }
            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Fills L_Z with one Zulassen per year from the current year to two years ahead, each
        /// holding one Aktiv per remaining day of that year. For a stored gift the days come from
        /// the TAG columns of the year rows, for a new gift they are built in memory with fresh
        /// Ids. Errors are logged and rethrown.
        /// </summary>
        private void Get_KalenderAktiv(ref Geschenk Geschenk_Temp, Guid GeschenkId)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                System.Data.DataTable dt;
                if (GeschenkId != Guid.Empty)
                {
                    // Both bounds are inclusive, so in year Y the rows for Y, Y+1 and Y+2 are
                    // read, oldest first; a year with no stored row is simply absent here and is
                    // added later by Check_Listen.
                    dt = sFunctions.Get_DataFromDatabase("select * from GESCHENK_AKTIV where GESCHENK_ID='" + GeschenkId + "' and JAHR >= '" + (DateTime.Now.Year) + "' and JAHR <= '" + (DateTime.Now.AddYears(2).Year) + "' order by JAHR");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int iTag = 1;

                        Zulassen Zulassen_Temp = new Zulassen();
                        Zulassen_Temp.L_A = new List<Aktiv>();
                        Zulassen_Temp.Id = (Guid)fFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Zulassen_Temp.sHotelId = fFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Zulassen_Temp.iJahr = Convert.ToInt32(fFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT"));

                        if(Zulassen_Temp.iJahr == DateTime.Now.Year)
                        {
                            // In the current year, days before today are skipped, so the day list
                            // starts at today's day of year.
                            iTag = DateTime.Now.DayOfYear;
                        }

                        // The loop always runs to day 366 so leap years get their last day; in a
                        // 365-day year day 366 falls on January 1 of the next year and is dropped
                        // by the year check below.
                        for (int iDayOfYear = iTag; iDayOfYear <= 366; iDayOfYear++)
                        {
                            string sFeldname = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                            DateTime Datum_Temp = new DateTime(Convert.ToInt32(fFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT")), 1, 1);
                            DateTime Datum_Aktiv = Datum_Temp.AddDays(iDayOfYear - 1);
                            // When the gift is marked as continuously valid, every day counts as
                            // active regardless of the stored column.
                            bool bAktiv = Geschenk_Temp.bDurchgehendGueltig || Convert.ToBoolean(fFunctions.Check_NullValues(dt.Rows[i][sFeldname], "BOOL"));

                            if (Datum_Aktiv.Year == Convert.ToInt32(fFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT")))
                            {
                                fFunctions.Add_Aktiv(ref Zulassen_Temp, Datum_Aktiv, bAktiv);
                            }
                        }

                        Geschenk_Temp.L_Z.Add(Zulassen_Temp);
                    }
                }
                else
                {
                    // New gift: three years are built in memory only, starting today in the
                    // current year and on January 1 in the others, with every day set to
                    // bDurchgehendGueltig.
                    for (int i = DateTime.Now.Year; i <= DateTime.Now.AddYears(2).Year; i++)
                    {
                        Zulassen Zulassen_Temp = new Zulassen();
                        Zulassen_Temp.Id = Guid.NewGuid();
                        Zulassen_Temp.sHotelId = Geschenk_Temp.sHotelId;
                        Zulassen_Temp.iJahr = i;
                        Zulassen_Temp.L_A = new List<Aktiv>();

                        DateTime Datum_Anfang = new DateTime(i, 1, 1);
                        if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                        {
                            Datum_Anfang = DateTime.Now.Date;
                        }
                        for (DateTime Datum_Aktiv = Datum_Anfang; Datum_Aktiv <= new DateTime(i, 12, 31); Datum_Aktiv = Datum_Aktiv.AddDays(1))
                        {
                            fFunctions.Add_Aktiv(ref Zulassen_Temp, Datum_Aktiv, Geschenk_Temp.bDurchgehendGueltig);
                        }
                        Geschenk_Temp.L_Z.Add(Zulassen_Temp);
                    }
                }
            }
            catch (Exception ex)
            {
                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Runs for a stored gift when it is opened and writes to the database: any hotel category
        /// without a link gets a new inactive GESCHENK_KATEGORIE row, and any year of the
        /// three-year window without a row gets a new GESCHENK_AKTIV row. Both are added to the
        /// in-memory lists so the form shows them at once. Errors are logged and rethrown.
        /// </summary>
        private void Check_Listen(ref Geschenk Geschenk_Temp, string sUser)
        {
            Functions fFunctions = new Functions();

            try
            {

                KategorieFunctions kKategorieFunctions = new KategorieFunctions();
                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> ListKategorie_Temp = kKategorieFunctions.Get_Kategorieliste(Geschenk_Temp.sHotelId, false);

                if (ListKategorie_Temp != null)
                {
                    for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                    {
                        // Categories are matched by KId, the referenced category Id, not by the
                        // link Id.
                        if (Geschenk_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            Guid KategorieId= Guid.NewGuid();
                            fFunctions.Insert_Kategorie(KategorieId, Geschenk_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "GESCHENK_KATEGORIE", "GESCHENK_ID", false, Geschenk_Temp.sHotelId, sUser);
                            Kategorie oKategori = new Kategorie();
                            fFunctions.Add_Kategorie(ref oKategori, KategorieId, ListKategorie_Temp[iListKategorie].Id,false, ListKategorie_Temp[iListKategorie].sBezDe, Geschenk_Temp.sHotelId);
                            Geschenk_Temp.L_K.Add(oKategori);
                        }
                    }
                }


                if (Geschenk_Temp.L_Z != null)
                {
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        if (Geschenk_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            Guid ZulassenId = Guid.NewGuid();
                            Zulassen Zulassen_Temp = new Zulassen();
                            Zulassen_Temp.L_A = new List<Aktiv>();
                            Zulassen_Temp.Id = ZulassenId;
                            Zulassen_Temp.sHotelId = Geschenk_Temp.sHotelId;
                            Zulassen_Temp.iJahr = iJahr;
                            // The year row is inserted while its day list is still empty; the days
                            // below are only added in memory, with every day set to
                            // bDurchgehendGueltig.
                            fFunctions.Insert_Aktiv(ZulassenId, Geschenk_Temp.Id, Zulassen_Temp, "GESCHENK_AKTIV", "GESCHENK_ID", Geschenk_Temp.sHotelId, sUser);

                            DateTime Datum = new DateTime(iJahr, 1, 1);
                            if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                            {
                                Datum = DateTime.Now.Date;
                            }

                            for (DateTime Datum_Aktiv = Datum; Datum_Aktiv <= new DateTime(iJahr, 12, 31); Datum_Aktiv = Datum_Aktiv.AddDays(1))
                            {
                                fFunctions.Add_Aktiv(ref Zulassen_Temp, Datum_Aktiv, Geschenk_Temp.bDurchgehendGueltig);
                            }
                            Geschenk_Temp.L_Z.Add(Zulassen_Temp);
                        }
                    }
                }


            }
            catch (Exception ex)
            {

                fFunctions.Write_ProtokollFehler(Geschenk_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Writes new positions from the comma-separated Id order carried in the first list entry's
        /// sArrayIds, giving position 1 to the first Id. An Id with no matching gift is skipped but
        /// still uses up a position: for "a,x,b" with x unknown, a gets 1 and b gets 3. A null or
        /// empty list does nothing, and errors are logged and rethrown.
        /// </summary>
        public void Save_Sortierung(List<Geschenk> ListGeschenk, string sHotelId)
        {
            Functions fFunctions = new Functions();
            SqlFunctions sFunctions = new SqlFunctions();

            try
            {
                if (ListGeschenk != null && ListGeschenk.Count > 0)
                {

                    string[] sArrayIds = ListGeschenk.First().sArrayIds.Split(',');
                    for (int i = 0; i < sArrayIds.Length; i++)
                    {

                        // Both sides are trimmed, so spaces after commas do not matter; the
                        // comparison is an exact string match against the Guid's text form.
                        Geschenk Geschenk_Temp = ListGeschenk.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                        if (Geschenk_Temp != null)
                        {
                            string sSQL = "update GESCHENK set SORTIERUNG='" + (i + 1) + "' where ID='" + Geschenk_Temp.Id + "'";
                            sFunctions.Save_DataToDatabase(sSQL);
                        }

                    }
                }
            }
            catch (Exception ex)
            {

                fFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }







    }
}
