/*
 * Reads, creates, edits, deletes and reorders bonus programmes stored in table BONUS and its child
 * tables BONUS_KATEGORIE, BONUS_PREISE and BONUS_AKTIV, and builds the Bonus object that the admin
 * editor works on. Get_Bonus loads the header row, then fills the category, price and per-year
 * calendar lists through the private helpers Get_Kategorie, Get_Preise and Get_KalenderAktiv,
 * which need those lists to exist first; for a stored bonus, Check_Listen then inserts any missing
 * rows. Insert_Bonus writes the header and all children in one TransactionScope, while
 * Update_Bonus and Update_BonusAusfuellhilfe write each part on its own and collect failures in a
 * flag. Each method builds its own Functions helper and logs any exception through
 * Write_ProtokollFehler.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Holds no fields, so all state lives in the Bonus objects passed in and out and in the
    /// database rows they map to.
    /// </summary>
    public class BonusFunctions
    {
        /// <summary>
        /// Konstruktor Klasse BonusFunctions
        /// </summary>
        public BonusFunctions()
        {
        }

        /// <summary>
        /// Speichert den Bonus im Schnellzugriff
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <param name="BonusId"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid BonusId)
        {
            // Created before the try so that the catch block can still log through it.
            Functions objFunctions = new Functions();

            try
            {
                string sBezeichnung = "";
                // Looks up the bonus row only to get its display name; the extra filter is passed
                // as a condition fragment starting with "and".
                DataTable dtBonus = objFunctions.Get_DatenAusDatenbank(sHotelId, "BONUS", "and ID='" + BonusId + "'");
                // If no row is found, sBezeichnung stays empty and the quick-access entry is still
                // written, with empty brackets in both titles.
                if (dtBonus != null && dtBonus.Rows.Count > 0)
                {
                    sBezeichnung = objFunctions.Check_NullValues(dtBonus.Rows[0]["BEZEICHNUNG"], "STRING").ToString();
                }

                // Example: a bonus named Sommer produces the titles "Bonusprogramm (Sommer)" and
                // "Bonus Programm (Sommer)"; the bonus Id is the key of the entry.
                objFunctions.Set_Schnellzugriff(sHotelId, "Bonus", "Edit", BonusId.ToString(), "", sUser, "Bonusprogramm (" + sBezeichnung + ")", "Bonus Programm (" + sBezeichnung + ")");
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so the caller gets no sign that the entry was
                // not saved.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// Gibt die Liste der Bonus-Programme zurück
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public List<Bonus> Get_BonusListe(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                List<Bonus> ListBonus_Temp = new List<Bonus>();

                // Rows come back in SORTIERUNG order, which Save_Sortierung rewrites as 1, 2, 3
                // and so on, so the list order matches the order chosen by the user.
                DataTable dtBonus = objSqlFunctions.Get_DataFromDatabase("select * from BONUS where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                for (int i = 0; i < dtBonus.Rows.Count; i++)
                {
                    // Only the fields shown in the list view are filled; enumBerechnung, the stay
                    // limits, bArrangement, bDurchgehendGueltig and the L_K, L_P and L_Z lists
                    // stay at their defaults, so use Get_Bonus when the full programme is needed.
                    Bonus Bonus_Temp = new Bonus
                    {
                        Id = (Guid)objFunctions.Check_NullValues(dtBonus.Rows[i]["ID"], "GUID"),
                        sHotelId = objFunctions.Check_NullValues(dtBonus.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(objFunctions.Check_NullValues(dtBonus.Rows[i]["SORTIERUNG"], "INT")),
                        sBezDe = objFunctions.Get_BezeichnungZumAnzeigen(dtBonus, i),
                        bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["AKTIV"], "BOOL")),
                        sBuchungscode = objFunctions.Check_NullValues(dtBonus.Rows[i]["BUCHUNGSCODE"], "STRING").ToString(),
                        enumPreisart = (Bonus.EnumPreisart)objFunctions.Check_NullValues(dtBonus.Rows[i]["PREISART"], "INT"),
                        bHotDeal = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["HOTDEAL"], "BOOL")),
                        bFruehbucher = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["FRUEHBUCHER"], "BOOL")),
                        bBonus = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["BONUS"], "BOOL")),
                        bTagespreis = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["TAGESPREIS"], "BOOL")),
                        enumFrist = (Bonus.EnumFrist)objFunctions.Check_NullValues(dtBonus.Rows[i]["VORAUSBUCHUNG_ART"], "INT"),
                        iVBuchFrist = Convert.ToInt32(objFunctions.Check_NullValues(dtBonus.Rows[i]["VORAUSBUCHUNGSFRIST"], "INT"))
                    };

                    ListBonus_Temp.Add(Bonus_Temp);
                }

                return ListBonus_Temp;

            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Rethrown after logging, so the caller sees the failure rather than an empty
                // list.
                throw;
            }
        }

        /// <summary>
        /// Gibt den Bonus zurück
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public Bonus Get_Bonus(Guid Id, string sUser, string sHotelId = "")
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                AllgemeinFunctions objAllgemeinFunctions = new AllgemeinFunctions();
                // The currency is looked up with the sHotelId argument, not with the hotel stored
                // on the bonus row, so callers that leave out the optional parameter, as
                // Update_Bonus does, pass its default.
                Allgemein.EnumWaehrung enumWaehrung = objAllgemeinFunctions.Get_Waehrung(sHotelId);

                // The three lists are created here because Get_Kategorie, Get_Preise and
                // Get_KalenderAktiv add to them without checking for null.
                Bonus Bonus_Temp = new Bonus
                {
                    L_K = new List<Kategorie>(),
                    L_P = new List<Preis>(),
                    L_Z = new List<Zulassen>(),
                    enumWaehrung = enumWaehrung
                };

                // Guid.Empty stands for a new, unsaved programme: the defaults are built from the
                // hotel's categories and nothing is written to the database.
                if (Id != Guid.Empty)
                {
                    DataTable dtBonus = objSqlFunctions.Get_DataFromDatabase("select * from BONUS where ID='" + Id + "'");
                    // The loop copies every matching row into the same object; if no row matches,
                    // the fields keep their defaults while the child lists below are still loaded
                    // for this Id.
                    for (int i = 0; i < dtBonus.Rows.Count; i++)
                    {
                        Bonus_Temp.Id = (Guid)objFunctions.Check_NullValues(dtBonus.Rows[i]["ID"], "GUID");
                        Bonus_Temp.sHotelId = objFunctions.Check_NullValues(dtBonus.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Bonus_Temp.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["AKTIV"], "BOOL"));
                        // Get_BezeichnungFuerEdit returns a Bonus, so its result is assigned back
                        // before the remaining fields are set from the same row.
                        Bonus_Temp = objFunctions.Get_BezeichnungFuerEdit(Bonus_Temp, dtBonus, i);
                        Bonus_Temp.iSortierung = Convert.ToInt32(objFunctions.Check_NullValues(dtBonus.Rows[i]["SORTIERUNG"], "INT"));
                        Bonus_Temp.enumBerechnung = (Bonus.EnumBerechnung)objFunctions.Check_NullValues(dtBonus.Rows[i]["BERECHNUNG"], "INT");
                        Bonus_Temp.sBuchungscode = objFunctions.Check_NullValues(dtBonus.Rows[i]["BUCHUNGSCODE"], "STRING").ToString();
                        Bonus_Temp.iMinAufenthalt = Convert.ToInt32(objFunctions.Check_NullValues(dtBonus.Rows[i]["MINDESTAUFENTHALT"], "INT"));
                        Bonus_Temp.iMaxAufenthalt = Convert.ToInt32(objFunctions.Check_NullValues(dtBonus.Rows[i]["MAXIMALAUFENTHALT"], "INT"));
                        Bonus_Temp.iVBuchFrist = Convert.ToInt32(objFunctions.Check_NullValues(dtBonus.Rows[i]["VORAUSBUCHUNGSFRIST"], "INT"));
                        Bonus_Temp.enumFrist = (Bonus.EnumFrist)objFunctions.Check_NullValues(dtBonus.Rows[i]["VORAUSBUCHUNG_ART"], "INT");
                        Bonus_Temp.enumPreisart = (Bonus.EnumPreisart)objFunctions.Check_NullValues(dtBonus.Rows[i]["PREISART"], "INT");
                        Bonus_Temp.bTagespreis = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["TAGESPREIS"], "BOOL"));
                        Bonus_Temp.bArrangement = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["ARRANGEMENT"], "BOOL"));
                        Bonus_Temp.bHotDeal = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["HOTDEAL"], "BOOL"));
                        Bonus_Temp.bFruehbucher = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["FRUEHBUCHER"], "BOOL"));
                        Bonus_Temp.bBonus = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["BONUS"], "BOOL"));
                        Bonus_Temp.bDurchgehendGueltig = Convert.ToBoolean(objFunctions.Check_NullValues(dtBonus.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    // bDurchgehendGueltig must already be set from the row before
                    // Get_KalenderAktiv runs, because it decides the day flags; Check_Listen must
                    // come after the three loads because it only adds what they did not find.
                    Get_Kategorie(ref Bonus_Temp, Id);
                    Get_Preise(ref Bonus_Temp, Id, sUser);
                    Get_KalenderAktiv(ref Bonus_Temp, Id);

                    // Opening an existing bonus can write to the database: Check_Listen inserts
                    // category, price and year rows that are missing for the hotel's current
                    // categories and years.
                    Check_Listen(ref Bonus_Temp, sUser);
                }
                else
                {
                    // The hotel id is set first because Get_Kategorie and Get_Preise fetch the
                    // hotel's categories through Bonus_Temp.sHotelId.
                    Bonus_Temp.sHotelId = sHotelId;
                    Get_Kategorie(ref Bonus_Temp, Id);
                    Get_Preise(ref Bonus_Temp, Id, sUser);
                    Get_KalenderAktiv(ref Bonus_Temp, Id);
                }

                // Get_AktiveSprachen returns the object, so the result replaces Bonus_Temp.
                Bonus_Temp = objFunctions.Get_AktiveSprachen(Bonus_Temp, sHotelId);
                if (Bonus_Temp.L_K != null)
                {
                    // Categories and prices are sorted by their displayed name, whatever order the
                    // queries or Check_Listen produced.
                    Bonus_Temp.L_K = Bonus_Temp.L_K.OrderBy(o => o.sBez).ToList();
                }
                if (Bonus_Temp.L_P != null)
                {
                    Bonus_Temp.L_P = Bonus_Temp.L_P.OrderBy(o => o.sBez).ToList();
                }
                return Bonus_Temp;

            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Speichert den neuen Bonus in der Datenbank
        /// Gibt true wenn erfolgreich
        /// </summary>
        /// <param name="Bonus_Temp"></param>
        /// <param name="sUser"></param>
        public bool Insert_Bonus(Bonus Bonus_Temp, string sUser, bool bProtokoll = true)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // Starts as false, so a null Bonus_Temp returns true without writing anything.
                bool bError = false;

                if (Bonus_Temp != null)
                {
                    // A new Id is always generated, replacing any Id the caller set (for example
                    // one left over from a copied programme), and every child row is linked to
                    // this new Id.
                    Bonus_Temp.Id = Guid.NewGuid();

                    // Set to true before the transaction starts and cleared only after
                    // scope.Complete has run.
                    bError = true;
                    // The header and all child inserts are committed together only when Complete
                    // is reached; if any insert throws, the using block is left without Complete,
                    // the transaction is rolled back and the catch returns false.
                    using (System.Transactions.TransactionScope scope = new System.Transactions.TransactionScope())
                    {
                        // The column list and the value list must stay in the same order;
                        // Get_BezeichnungSqlInsert(true) and Get_SqlBezeichnung supply the name
                        // columns and their values at the same position, which is why both are
                        // followed by a leading comma. Booleans are written as True or False and
                        // DateTime.Now in the current culture's text format.
                        string sql = "insert BONUS (" +
                            "ID," +
                            "HOTEL_ID," +
                            "AKTIV," +
                            objFunctions.Get_BezeichnungSqlInsert(true) +
                            ",SORTIERUNG," +
                            "BERECHNUNG," +
                            "BUCHUNGSCODE," +
                            "MINDESTAUFENTHALT," +
                            "VORAUSBUCHUNGSFRIST," +
                            "VORAUSBUCHUNG_ART," +
                            "PREISART," +
                            "TAGESPREIS," +
                            "ARRANGEMENT," +
                            "HOTDEAL," +
                            "FRUEHBUCHER," +
                            "BONUS," +
                            "MAXIMALAUFENTHALT," +
                            "DURCHGEHEND_GUELTIG," +
                            "ERFASST_VON," +
                            "ERFASST_DATUM," +
                            "GEAENDERT_VON," +
                            "GEAENDERT_DATUM) " +
                            "values(" +
                            "'" + Bonus_Temp.Id.ToString() + "'," +
                            "'" + objFunctions.Check_Eingaben(Bonus_Temp.sHotelId, true, -1) + "'," +
                            "'" + Bonus_Temp.bAktiv + "'," +
                            objFunctions.Get_SqlBezeichnung(Bonus_Temp) +
                            ",'" + Bonus_Temp.iSortierung.ToString() + "'," +
                            "'" + ((int)Bonus_Temp.enumBerechnung).ToString() + "'," +
                            "'" + objFunctions.Check_Eingaben(Bonus_Temp.sBuchungscode, true, -1) + "'," +
                            "'" + Bonus_Temp.iMinAufenthalt.ToString() + "'," +
                            "'" + Bonus_Temp.iVBuchFrist.ToString() + "'," +
                            "'" + ((int)Bonus_Temp.enumFrist).ToString() + "'," +
                            "'" + ((int)Bonus_Temp.enumPreisart).ToString() + "'," +
                            "'" + Bonus_Temp.bTagespreis + "'," +
                            "'" + Bonus_Temp.bArrangement + "'," +
                            "'" + Bonus_Temp.bHotDeal + "'," +
                            "'" + Bonus_Temp.bFruehbucher + "'," +
                            "'" + Bonus_Temp.bBonus + "'," +
                            "'" + Bonus_Temp.iMaxAufenthalt + "'," +
                            "'" + Bonus_Temp.bDurchgehendGueltig + "'," +
                            "'" + objFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now + "'," +
                            "'" + objFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now + "')";
                        objSqlFunctions.Save_DataToDatabase(sql, false);


                        // Each price, category and calendar-year entry gets its own new row Id and
                        // is linked to the bonus through the BONUS_ID column; a null list is
                        // skipped.
                        if (Bonus_Temp.L_P != null)
                        {
                            for (int i = 0; i < Bonus_Temp.L_P.Count; i++)
                            {
                                objFunctions.Insert_Preis(Guid.NewGuid(), Bonus_Temp.Id, Bonus_Temp.L_P[i].KId, "BONUS_PREISE", "BONUS_ID", Bonus_Temp.L_P[i].dPreis, Bonus_Temp.sHotelId, sUser);
                            }
                        }

                        if (Bonus_Temp.L_K != null)
                        {
                            for (int i = 0; i < Bonus_Temp.L_K.Count; i++)
                            {
                                objFunctions.Insert_Kategorie(Guid.NewGuid(), Bonus_Temp.Id, Bonus_Temp.L_K[i].KId, "BONUS_KATEGORIE", "BONUS_ID", Bonus_Temp.L_K[i].bAktiv, Bonus_Temp.sHotelId, sUser);
                            }
                        }

                        if (Bonus_Temp.L_Z != null)
                        {
                            for (int i = 0; i < Bonus_Temp.L_Z.Count; i++)
                            {
                                // Insert_Aktiv receives the whole Zulassen object for one year,
                                // including its list of days.
                                objFunctions.Insert_Aktiv(Guid.NewGuid(), Bonus_Temp.Id, Bonus_Temp.L_Z[i], "BONUS_AKTIV", "BONUS_ID", Bonus_Temp.sHotelId, sUser);
                            }
                        }

                        scope.Complete();
                        bError = false;
                    }

                    // The audit entry is written after the transaction and only when bProtokoll is
                    // true, as the XML-serialised Bonus with action ERSTELLEN.
                    if (bProtokoll)
                    {
                        objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Bonus)), Bonus_Temp, "ERSTELLEN", "Bonus", sUser, Bonus_Temp.sHotelId, Bonus_Temp.Id.ToString());
                    }
                }

                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Änderungen des Rabattprogramms in der Datenbank speichern
        /// </summary>
        /// <param name="Bonus_Temp"></param>
        /// <param name="sUser"></param>
        public bool Update_Bonus(Bonus Bonus_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                bool bError = false;

                if (Bonus_Temp != null)
                {
                    // The stored state is loaded to compare calendar days against; no hotel id is
                    // passed, and because Get_Bonus runs Check_Listen this load can itself insert
                    // missing rows.
                    Bonus Bonus_Datenbank = Get_Bonus(Bonus_Temp.Id, sUser);

                    if (Bonus_Temp.L_Z != null)
                    {
                        for (int iJahr = 0; iJahr < Bonus_Temp.L_Z.Count; iJahr++)
                        {
                            if (Bonus_Temp.L_Z[iJahr].L_A != null)
                            {
                                // Keeps only the days whose bAktiv differs from the stored value
                                // on the same date, so Update_Aktiv gets just the changed days.
                                // Example: stored day off, submitted day on, kept; unchanged days
                                // dropped. The submitted and stored years are paired by list
                                // position, so both L_Z lists need the same year order and the
                                // stored list at least as many entries.
                                Bonus_Temp.L_Z[iJahr].L_A = Bonus_Temp.L_Z[iJahr].L_A.Where(x => Bonus_Datenbank.L_Z[iJahr].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }

                    // Each of the four writes has its own try: a failure is logged, sets bError
                    // and the following writes still run; there is no shared transaction, so some
                    // parts can be saved while others fail.
                    try
                    {
                        // Only the GEAENDERT_ columns of the audit fields are changed; HOTEL_ID,
                        // ERFASST_VON and ERFASST_DATUM keep their stored values. The name columns
                        // come from Get_BezeichnungSqlUpdate.
                        string sql = "update BONUS set " +
                            "AKTIV='" + Bonus_Temp.bAktiv + "', " +
                            objFunctions.Get_BezeichnungSqlUpdate(Bonus_Temp) +
                            ", SORTIERUNG='" + Bonus_Temp.iSortierung + "'" +
                            ", BERECHNUNG='" + ((int)Bonus_Temp.enumBerechnung).ToString() + "'" +
                            ", BUCHUNGSCODE='" + objFunctions.Check_Eingaben(Bonus_Temp.sBuchungscode, true, -1) + "'" +
                            ", MINDESTAUFENTHALT='" + Bonus_Temp.iMinAufenthalt + "'" +
                            ", VORAUSBUCHUNGSFRIST='" + Bonus_Temp.iVBuchFrist + "'" +
                            ", VORAUSBUCHUNG_ART='" + ((int)Bonus_Temp.enumFrist).ToString() + "'" +
                            ", PREISART='" + ((int)Bonus_Temp.enumPreisart).ToString() + "'" +
                            ", TAGESPREIS='" + Bonus_Temp.bTagespreis + "'" +
                            ", ARRANGEMENT='" + Bonus_Temp.bArrangement + "'" +
                            ", HOTDEAL='" + Bonus_Temp.bHotDeal + "'" +
                            ", FRUEHBUCHER='" + Bonus_Temp.bFruehbucher + "'" +
                            ", BONUS='" + Bonus_Temp.bBonus + "'" +
                            ", MAXIMALAUFENTHALT='" + Bonus_Temp.iMaxAufenthalt + "'" +
                            ", DURCHGEHEND_GUELTIG='" + Bonus_Temp.bDurchgehendGueltig + "'" +
                            ", GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true, -1) + "'," +
                            "GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Bonus_Temp.Id.ToString() + "'";
                        objSqlFunctions.Save_DataToDatabase(sql, false);
                    }
                    catch (Exception e)
                    {
                        objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                        bError = true;
                    }

                    try
                    {
                        // Update_Preise, Update_Kategorie and Update_Aktiv each receive the whole
                        // Bonus and the child table name; Update_Aktiv sees the L_Z lists already
                        // reduced to changed days above.
                        objFunctions.Update_Preise(Bonus_Temp, "BONUS_PREISE", sUser);
                    }
                    catch (Exception e)
                    {
                        objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                        bError = true;
                    }

                    try
                    {
                        objFunctions.Update_Kategorie(Bonus_Temp, "BONUS_KATEGORIE", sUser);
                    }
                    catch (Exception e)
                    {
                        objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                        bError = true;
                    }

                    try
                    {
                        objFunctions.Update_Aktiv(Bonus_Temp, "BONUS_AKTIV", sUser);
                    }
                    catch (Exception e)
                    {
                        objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                        bError = true;
                    }

                    // The audit entry is written even when one of the writes above failed.
                    objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Bonus)), Bonus_Temp, "BEARBEITEN", "Bonus", sUser, Bonus_Temp.sHotelId, Bonus_Temp.Id.ToString());
                }

                // Returns true only when all four writes succeeded, or when Bonus_Temp was null
                // and nothing was done.
                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Änderungen der Ausfüllhilfe eines Rabattprogramms in der Datenbank speichern
        /// </summary>
        /// <param name="Bonus_Temp"></param>
        /// <param name="sUser"></param>
        public bool Update_BonusAusfuellhilfe(Bonus Bonus_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();
            try
            {
                bool bError = false;

                if (Bonus_Temp != null)
                {
                    // Applies bAktiv to every day from Ausfuellhilfe_Von to Ausfuellhilfe_Bis
                    // whose weekday flag (bMo to bSo) is set, one UPDATE per stored calendar year.
                    if (Bonus_Temp.L_Z != null)
                    {
                        for (int i = 0; i < Bonus_Temp.L_Z.Count; i++)
                        {
                            try
                            {
                                // For each year row, this loop finds the year of the range that
                                // matches it; year rows outside the range are left untouched.
                                for (int iJahr = Bonus_Temp.Ausfuellhilfe_Von.Year; iJahr <= Bonus_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    if (Bonus_Temp.L_Z[i].iJahr == iJahr)
                                    {
                                        try
                                        {
                                            // The range is clipped to the year of the row.
                                            // Example: from day 320 of one year to day 41 of the
                                            // next updates days 320 to the end of the year in the
                                            // first row and days 1 to 41 in the second.
                                            DateTime dtVon = Bonus_Temp.Ausfuellhilfe_Von;
                                            DateTime dtBis = Bonus_Temp.Ausfuellhilfe_Bis;

                                            if (iJahr != Bonus_Temp.Ausfuellhilfe_Von.Year)
                                            {
                                                dtVon = new DateTime(iJahr, 1, 1);
                                            }
                                            if (iJahr != Bonus_Temp.Ausfuellhilfe_Bis.Year)
                                            {
                                                dtBis = new DateTime(iJahr, 12, 31);
                                            }

                                            string sql = "update BONUS_AKTIV set ";

                                            // The day of the year selects the column: day 5 gives
                                            // TAG005 and day 320 gives TAG320. The weekday is
                                            // computed from 1 January of that year plus iTag - 1
                                            // days.
                                            for (int iTag = dtVon.DayOfYear; iTag <= dtBis.DayOfYear; iTag++)
                                            {
                                                bool b = false;
                                                switch (new DateTime(dtVon.Year, 1, 1).AddDays(iTag - 1).DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        b = Bonus_Temp.bSo;
                                                        break;
                                                    case DayOfWeek.Monday:
                                                        b = Bonus_Temp.bMo;
                                                        break;
                                                    case DayOfWeek.Tuesday:
                                                        b = Bonus_Temp.bDi;
                                                        break;
                                                    case DayOfWeek.Wednesday:
                                                        b = Bonus_Temp.bMi;
                                                        break;
                                                    case DayOfWeek.Thursday:
                                                        b = Bonus_Temp.bDo;
                                                        break;
                                                    case DayOfWeek.Friday:
                                                        b = Bonus_Temp.bFr;
                                                        break;
                                                    case DayOfWeek.Saturday:
                                                        b = Bonus_Temp.bSa;
                                                        break;
                                                }

                                                // Days whose weekday flag is not set are left out of
                                                // the statement and keep their stored value; since
                                                // the written value is bAktiv, the helper can switch
                                                // the chosen weekdays on or off.
                                                if (b)
                                                {
                                                    string sFeld = "TAG" + iTag.ToString().PadLeft(3, '0');
                                                    sql = sql + sFeld + "='" + Bonus_Temp.bAktiv + "', ";
                                                }
                                            }

                                            // The row is chosen by the year row's own Id, not by
                                            // BONUS_ID. If no weekday matched, the statement only
                                            // updates GEAENDERT_VON and GEAENDERT_DATUM.
                                            sql = sql + " GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Bonus_Temp.L_Z[i].Id + "'";

                                            objSqlFunctions.Save_DataToDatabase(sql, false);
                                        }
                                        catch (Exception e)
                                        {
                                            // A failure for one year is logged and the remaining
                                            // years are still processed.
                                            objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                            bError = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                bError = true;
                            }
                        }
                    }
                    // The audit entry uses action BEARBEITEN AUSFUELLHILFE and is written even if
                    // some years failed.
                    objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Bonus)), Bonus_Temp, "BEARBEITEN AUSFUELLHILFE", "Bonus", sUser, Bonus_Temp.sHotelId, Bonus_Temp.Id.ToString());
                }

                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Löschen eines Rabattprogramms
        /// </summary>
        /// <param name="Bonus_Temp"></param>
        /// <param name="sUser"></param>
        public void Delete_Bonus(Bonus Bonus_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (Bonus_Temp != null)
                {
                    // This method deletes only the BONUS row; it runs no statement against
                    // BONUS_KATEGORIE, BONUS_PREISE or BONUS_AKTIV.
                    objSqlFunctions.Save_DataToDatabase("delete from BONUS where ID='" + Bonus_Temp.Id.ToString() + "'", false);
                    objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Bonus)), Bonus_Temp, "LOESCHEN", "Bonus", sUser, Bonus_Temp.sHotelId, Bonus_Temp.Id.ToString());
                }

            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Rethrown after logging, so the caller sees a failed delete.
                throw;
            }
        }

        /// <summary>
        /// Fills L_K, which must already exist: for a stored bonus from BONUS_KATEGORIE joined to
        /// KATEGORIE for the display name, for a new bonus with one inactive entry per hotel
        /// category.
        /// </summary>
        private void Get_Kategorie(ref Bonus Bonus_Temp, Guid BonusId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (BonusId != Guid.Empty)
                {
                    DataTable dtBonusKategorie = objSqlFunctions.Get_DataFromDatabase("select * from BONUS_KATEGORIE left join KATEGORIE on BONUS_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where BONUS_ID='" + BonusId + "'");
                    for (int i = 0; i < dtBonusKategorie.Rows.Count; i++)
                    {
                        Kategorie Kategorie = new Kategorie();
                        objFunctions.Add_Kategorie(ref Kategorie, (Guid)objFunctions.Check_NullValues(dtBonusKategorie.Rows[i]["ID"], "GUID"), (Guid)objFunctions.Check_NullValues(dtBonusKategorie.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(objFunctions.Check_NullValues(dtBonusKategorie.Rows[i]["AKTIV"], "BOOL")), objFunctions.Get_BezeichnungZumAnzeigen(dtBonusKategorie, i), objFunctions.Check_NullValues(dtBonusKategorie.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        Bonus_Temp.L_K.Add(Kategorie);
                    }
                }
                else
                {
                    KategorieFunctions objKategorieFunctions = new KategorieFunctions();
                    List<Konfiguration.Kategorie> lsKategorie = objKategorieFunctions.Get_Kategorieliste(Bonus_Temp.sHotelId, false, "");
                    if (lsKategorie != null)
                    {
                        for (int i = 0; i < lsKategorie.Count; i++)
                        {
                            Kategorie Kategorie = new Kategorie();
                            // Guid.Empty as row Id marks the entry as not yet stored; every
                            // category starts inactive.
                            objFunctions.Add_Kategorie(ref Kategorie, Guid.Empty, lsKategorie[i].Id, false, lsKategorie[i].sBezDe, Bonus_Temp.sHotelId);
                            Bonus_Temp.L_K.Add(Kategorie);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Fills L_P, which must already exist: stored prices with the category name looked up per
        /// row, or for a new bonus one price of 0 per hotel category.
        /// </summary>
        private void Get_Preise(ref Bonus Bonus_Temp, Guid BonusId, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (BonusId != Guid.Empty)
                {
                    DataTable dtBonusPreis = objSqlFunctions.Get_DataFromDatabase("select * from BONUS_PREISE where BONUS_ID='" + BonusId + "'");
                    for (int i = 0; i < dtBonusPreis.Rows.Count; i++)
                    {
                        Preis Preis_Temp = new Preis();
                        // KATEGORIE_ID and HOTEL_ID are read from the price row and used both for
                        // the entry and for looking up the category's display name for sUser.
                        objFunctions.Add_Preis(ref Preis_Temp, (Guid)objFunctions.Check_NullValues(dtBonusPreis.Rows[i]["ID"], "GUID"), (Guid)objFunctions.Check_NullValues(dtBonusPreis.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToDouble(objFunctions.Check_NullValues(dtBonusPreis.Rows[i]["PREIS"], "DOUBLE")),
                            objFunctions.Get_BezeichnungKategorieZumAnzeigen((Guid)objFunctions.Check_NullValues(dtBonusPreis.Rows[i]["KATEGORIE_ID"], "GUID"), objFunctions.Check_NullValues(dtBonusPreis.Rows[i]["HOTEL_ID"], "STRING").ToString(), sUser),
                            objFunctions.Check_NullValues(dtBonusPreis.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        Bonus_Temp.L_P.Add(Preis_Temp);
                    }
                }
                else
                {
                    KategorieFunctions objKategorieFunctions = new KategorieFunctions();
                    List<Konfiguration.Kategorie> lsKategorie = objKategorieFunctions.Get_Kategorieliste(Bonus_Temp.sHotelId, false, "");
                    if (lsKategorie != null)
                    {
                        for (int i = 0; i < lsKategorie.Count; i++)
                        {
                            Preis Preis_Temp = new Preis();
                            objFunctions.Add_Preis(ref Preis_Temp, Guid.Empty, lsKategorie[i].Id, 0, lsKategorie[i].sBezDe, Bonus_Temp.sHotelId);
                            Bonus_Temp.L_P.Add(Preis_Temp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        private void Get_KalenderAktiv(ref Bonus Bonus_Temp, Guid BonusId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // Stored calendar rows are read for an existing programme; for one valid
                // throughout every day is shown active. Otherwise a calendar for the current year
                // and the next two is built in memory, with every day set to bDurchgehendGueltig.
                if (BonusId != Guid.Empty)
                {
                    // Only rows for the current year and the next two are read, in year order, so
                    // older years never reach the editor.
                    DataTable dtZulassen = objSqlFunctions.Get_DataFromDatabase("select * from BONUS_AKTIV where BONUS_ID='" + BonusId + "' and JAHR >= '" + DateTime.Now.Year + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year + "' order by JAHR");
                    for (int i1 = 0; i1 < dtZulassen.Rows.Count; i1++)
                    {
                        int iVon = 1;
                        Zulassen Zulassen_Temp = new Zulassen {
                            L_A = new List<Aktiv>(),
                            Id = (Guid)objFunctions.Check_NullValues(dtZulassen.Rows[i1]["ID"], "GUID"),
                            sHotelId = objFunctions.Check_NullValues(dtZulassen.Rows[i1]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(objFunctions.Check_NullValues(dtZulassen.Rows[i1]["JAHR"], "INT"))
                        };

                        // For the current year the days before today are skipped, so that year's
                        // L_A starts at today.
                        if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                        {
                            iVon = DateTime.Now.DayOfYear;
                        }
                        // Runs to day 366 in every year and the date check below drops the extra
                        // day: in a non-leap year 1 January plus 365 days falls into the next
                        // year. The TAG366 column is still read for every year.
                        for (int iTag = iVon; iTag <= 366; iTag++)
                        {
                            string sFeld = "TAG" + iTag.ToString().PadLeft(3, '0');
                            DateTime dtDatum1 = new DateTime(Convert.ToInt32(objFunctions.Check_NullValues(dtZulassen.Rows[i1]["JAHR"], "INT")), 1, 1);
                            DateTime dtDatum = dtDatum1.AddDays(iTag - 1);
                            // A bonus that is valid throughout shows every day as active whatever
                            // the stored column holds; this needs bDurchgehendGueltig set before
                            // the call.
                            bool bFeld = Bonus_Temp.bDurchgehendGueltig || Convert.ToBoolean(objFunctions.Check_NullValues(dtZulassen.Rows[i1][sFeld], "BOOL"));
                            if (dtDatum.Year == Convert.ToInt32(objFunctions.Check_NullValues(dtZulassen.Rows[i1]["JAHR"], "INT")))
                            {
                                objFunctions.Add_Aktiv(ref Zulassen_Temp, dtDatum, bFeld);
                            }
                        }
                        Bonus_Temp.L_Z.Add(Zulassen_Temp);
                    }
                }
                else
                {
                    // The three in-memory years get new Ids but no rows are written here;
                    // Insert_Bonus later stores them under new Ids of its own.
                    for (int i1 = DateTime.Now.Year; i1 <= DateTime.Now.AddYears(2).Year; i1++)
                    {
                        Zulassen Zulassen_Temp = new Zulassen {
                            Id = Guid.NewGuid(),
                            sHotelId = Bonus_Temp.sHotelId,
                            iJahr = i1,
                            L_A = new List<Aktiv>()
                        };
                        DateTime dtDatum = new DateTime(i1, 1, 1);

                        if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                        {
                            dtDatum = DateTime.Now.Date;
                        }
                        // Adds one day per date up to 31 December inclusive; for the current year
                        // the list starts at today's date.
                        for (DateTime i3 = dtDatum; i3 <= new DateTime(i1, 12, 31); i3 = i3.AddDays(1.0))
                        {
                            objFunctions.Add_Aktiv(ref Zulassen_Temp, i3, Bonus_Temp.bDurchgehendGueltig);
                        }
                        Bonus_Temp.L_Z.Add(Zulassen_Temp);
                    }
                }
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        private void Check_Listen(ref Bonus Bonus_Temp, string sUser)
        {
            Functions objFunctions = new Functions();

            try
            {
                KategorieFunctions objKategorieFunctions = new KategorieFunctions();
                // Missing entries are detected against the hotel's current category list, matched
                // by category Id (KId).
                List<Konfiguration.Kategorie> ListKategorie_Temp = objKategorieFunctions.Get_Kategorieliste(Bonus_Temp.sHotelId, false, "");
                if (ListKategorie_Temp != null)
                {
                    for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                    {
                        // A missing category is inserted in the database at once, inactive, under
                        // a new Id, and added to L_K with the same Id so the in-memory list and
                        // the table match.
                        if (Bonus_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            Guid id = Guid.NewGuid();
                            objFunctions.Insert_Kategorie(id, Bonus_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "BONUS_KATEGORIE", "BONUS_ID", false, Bonus_Temp.sHotelId, sUser);
                            Kategorie Kategorie_Temp = new Kategorie();
                            objFunctions.Add_Kategorie(ref Kategorie_Temp, id, ListKategorie_Temp[iListKategorie].Id, false, ListKategorie_Temp[iListKategorie].sBezDe, Bonus_Temp.sHotelId);
                            Bonus_Temp.L_K.Add(Kategorie_Temp);
                        }
                        // A missing price is inserted with value 0 and added to L_P under the same
                        // new Id.
                        if (Bonus_Temp.L_P.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            Guid id = Guid.NewGuid();
                            objFunctions.Insert_Preis(id, Bonus_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "BONUS_PREISE", "BONUS_ID", 0, Bonus_Temp.sHotelId, sUser);
                            Preis Preis_Temp = new Preis();
                            objFunctions.Add_Preis(ref Preis_Temp, id, ListKategorie_Temp[iListKategorie].Id, 0, ListKategorie_Temp[iListKategorie].sBezDe, Bonus_Temp.sHotelId);
                            Bonus_Temp.L_P.Add(Preis_Temp);
                        }
                    }
                }
                // Year rows are added only when L_Z exists.
                if (Bonus_Temp.L_Z != null)
                {
                    // Covers the current year and the next two, the same window Get_KalenderAktiv
                    // reads, so any year without a stored row is created here.
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        if (Bonus_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            Guid id = Guid.NewGuid();
                            Zulassen Z = new Zulassen {
                                L_A = new List<Aktiv>(),
                                Id = id,
                                sHotelId = Bonus_Temp.sHotelId,
                                iJahr = iJahr
                            };
                            // The new year row is inserted before its days are filled in memory.
                            // The in-memory days all start as bDurchgehendGueltig.
                            objFunctions.Insert_Aktiv(id, Bonus_Temp.Id, Z, "BONUS_AKTIV", "BONUS_ID", Bonus_Temp.sHotelId, sUser);
                            DateTime dtDatum = new DateTime(iJahr, 1, 1);
                            if (Z.iJahr == DateTime.Now.Year)
                            {
                                dtDatum = DateTime.Now.Date;
                            }
                            for (DateTime i3 = dtDatum; i3 <= new DateTime(iJahr, 12, 31); i3 = i3.AddDays(1.0))
                            {
                                objFunctions.Add_Aktiv(ref Z, i3, Bonus_Temp.bDurchgehendGueltig);
                            }
                            Bonus_Temp.L_Z.Add(Z);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        public void Save_Sortierung(List<Bonus> ListBonus, string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // A null or empty list does nothing; the new order is taken from sArrayIds of the
                // first item only.
                if (ListBonus != null && ListBonus.Count > 0)
                {
                    // sArrayIds holds the bonus Ids in their new order, separated by commas;
                    // whitespace around each Id is ignored in the match below.
                    string[] sArrayIds = ListBonus[0].sArrayIds.Split(',');

                    for (int i = 0; i < sArrayIds.Length; i++)
                    {
                        // Ids not present in ListBonus are skipped, but they still take up their
                        // position, so the numbers given to the others keep gaps.
                        Bonus Bonus_Temp = ListBonus.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                        if (Bonus_Temp != null)
                        {
                            // Position i becomes SORTIERUNG i + 1. Example: "b,a" gives b the
                            // value 1 and a the value 2. Each bonus is updated in its own
                            // statement with no shared transaction.
                            string sql = "update BONUS set SORTIERUNG='" + (i + 1) + "' where ID='" + Bonus_Temp.Id.ToString() + "'";
                            objSqlFunctions.Save_DataToDatabase(sql, false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
    }
}
