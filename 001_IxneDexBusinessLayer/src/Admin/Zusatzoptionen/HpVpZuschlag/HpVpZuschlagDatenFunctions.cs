/*
 * Manages a hotel's board surcharges, stored as HPVPZUSCHLAEGE rows. Each has links to room
 * categories and a day-by-day activity calendar for the current year and the next two. Reading
 * builds one HpVpZuschlagDaten: the base row first, then Get_Kategorie fills L_K and
 * Get_KalenderAktiv fills L_Z with one Zulassen per year, each holding one Aktiv per day. Calendar
 * rows keep one column per day of the year, TAG001 to TAG366. Reading, the fill helper and updates
 * all address days through these columns. Every method creates its own Functions and SqlFunctions
 * helpers, so the class keeps no state between calls.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag
{
    public class HpVpZuschlagDatenFunctions
    {
        #region ***** Konstruktor *****
        public HpVpZuschlagDatenFunctions()
        {
        }
        #endregion

        #region ***** Schnellzugriff *****
        /// <summary>
        /// Schnellzugriffs-Daten übergeben
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">Aktueller User</param>
        /// <param name="ZuschlagId">Id des HP/VP Zuschlag</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid ZuschlagId)
        {
            Functions cFunctions = new Functions();

            try
            {
                // Both labels stay empty when no row is found, so the entry text then reads
                // "Verpflegungszuschlag ()" and "Board Addition ()".
                string sBezDe = "";
                string sBezEn = "";

                // The third argument is passed as an extra condition starting with "and" that
                // picks this surcharge's row by its Id.
                DataTable dt = cFunctions.Get_DatenAusDatenbank(sHotelId, "HPVPZUSCHLAEGE", "and ID='" + ZuschlagId.ToString() + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    sBezDe = cFunctions.Check_NullValues(dt.Rows[0]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    sBezEn = cFunctions.Check_NullValues(dt.Rows[0]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                }

                // Registers the quick-access entry under the key "HpVpZuschlagDaten" with the
                // action "Edit" and the surcharge Id. The German and English entry texts wrap the
                // stored labels.
                cFunctions.Set_Schnellzugriff(sHotelId, "HpVpZuschlagDaten", "Edit",
                    ZuschlagId.ToString(), "", sUser,
                    "Verpflegungszuschlag (" + sBezDe + ")",
                    "Board Addition (" + sBezEn + ")");
            }
            catch (Exception ex)
            {
                // Errors here are only logged and not rethrown, so a failed quick-access update
                // never reaches the caller.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region ***** Auslesen *****
        /// <summary>
        /// Alle HP/VP-Zuschlaege zu einem Hotel auslesen
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <returns>Ein List-Eintrag mit den HP/VP-Zuschlaegen</returns>
        public List<HpVpZuschlagDaten> Get_HpVpZuschlaege(string sHotelId)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                // Rows come back ordered by SORTIERUNG, the 1-based position that Save_Sortierung
                // writes.
                List<HpVpZuschlagDaten> HpVpZuschlageReturn = new List<HpVpZuschlagDaten>();

                // The hotel Id passes through Check_Eingaben before it is joined into the query
                // text.
                DataTable dt = odb.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE where HOTEL_ID = '" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Both lists must exist before the helpers below run, because Get_Kategorie
                    // and Get_KalenderAktiv only append to them. The label comes from
                    // Get_BezeichnungZumAnzeigen here, which gives a display label rather than the
                    // edit fields that Get_HpVpZuschlag fills.
                    HpVpZuschlagDaten cHpVpZuschlag = new HpVpZuschlagDaten
                    {
                        L_K = new List<Kategorie>(),
                        L_Z = new List<Zulassen>(),
                        Id = (Guid)cFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                        sHotelId = cFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT")),
                        sBezDe = cFunctions.Get_BezeichnungZumAnzeigen(dt, i),
                        enumZuschlagTyp = (EnumZuschlagTyp)cFunctions.Check_NullValues(dt.Rows[i]["TYP"], "INT"),
                        sMapping = cFunctions.Check_NullValues(dt.Rows[i]["MAPPING"], "STRING").ToString(),
                        bBuchungPflicht = Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i]["BUCHUNG_PFLICHT"], "BOOL")),
                        bDurchgehendGueltig = Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
                    };

                    // bDurchgehendGueltig is already set in the initializer above, which
                    // Get_KalenderAktiv needs to choose between the stored calendar and a
                    // generated one. Unlike Get_HpVpZuschlag, the list path does not call
                    // Check_Listen, so listing never writes to the database.
                    Get_Kategorie(ref cHpVpZuschlag, cHpVpZuschlag.Id);
                    Get_KalenderAktiv(ref cHpVpZuschlag, cHpVpZuschlag.Id);

                    HpVpZuschlageReturn.Add(cHpVpZuschlag);
                }

                return HpVpZuschlageReturn;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Logs the error and rethrows, so callers of the list see the original exception.
                throw;
            }
        }
        /// <summary>
        /// Den Datensatz des HP/VP-Zuschlag holen
        /// </summary>
        /// <param name="Id">Id des HP/VP-Auschlags</param>
        /// <returns>Den Datensatz des HP/VP-Zuschlag holen</returns>
        public HpVpZuschlagDaten Get_HpVpZuschlag(Guid Id, string sUser, string sHotelId)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                // The lists are created up front because every later step only adds to them, on
                // both the existing-record path and the new-record path.
                HpVpZuschlagDaten HpVpZuschlag_Temp = new HpVpZuschlagDaten
                {
                    L_Z = new List<Zulassen>(),
                    L_K = new List<Kategorie>()
                };

                // Guid.Empty means the caller wants a blank template for a new surcharge; any
                // other Id loads the stored record.
                if (Id != Guid.Empty)
                {
                    DataTable dt = odb.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE where ID='" + Id.ToString() + "'");
                    // Each column is copied from the matching rows. If no row matches, the fields
                    // keep their defaults, but the lists below are still loaded with the passed
                    // Id.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HpVpZuschlag_Temp.Id = (Guid)cFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        HpVpZuschlag_Temp.sHotelId = cFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Get_BezeichnungFuerEdit returns the object with its label fields filled,
                        // so the result is assigned back before the remaining columns are read.
                        HpVpZuschlag_Temp = cFunctions.Get_BezeichnungFuerEdit(HpVpZuschlag_Temp, dt, i);
                        HpVpZuschlag_Temp.sMapping = cFunctions.Check_NullValues(dt.Rows[i]["MAPPING"], "STRING").ToString();
                        HpVpZuschlag_Temp.enumZuschlagTyp = (EnumZuschlagTyp)cFunctions.Check_NullValues(dt.Rows[i]["TYP"], "INT");
                        HpVpZuschlag_Temp.bBuchungPflicht = Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i]["BUCHUNG_PFLICHT"], "BOOL"));
                        HpVpZuschlag_Temp.bDurchgehendGueltig = Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    // These run after the loop because Get_KalenderAktiv reads bDurchgehendGueltig
                    // from the loaded row.
                    Get_Kategorie(ref HpVpZuschlag_Temp, Id);
                    Get_KalenderAktiv(ref HpVpZuschlag_Temp, Id);
                    // Check_Listen must come last because it compares against the filled L_K and
                    // L_Z. It can insert missing category and year rows into the database, so
                    // opening an existing record may write data.
                    Check_Listen(ref HpVpZuschlag_Temp, sUser);
                }
                else
                {
                    // A new record takes the caller's hotel Id and is offered the next free
                    // mapping code for HPVPZUSCHLAEGE.
                    HpVpZuschlag_Temp.sHotelId = sHotelId;
                    HpVpZuschlag_Temp.sMapping = cFunctions.Get_NaechsterMappingcode(sHotelId, "HPVPZUSCHLAEGE");
                    // With Guid.Empty and bDurchgehendGueltig still false, this yields an
                    // all-inactive three-year calendar. Get_Kategorie then lists every hotel
                    // category as inactive.
                    Get_KalenderAktiv(ref HpVpZuschlag_Temp, Id);
                    Get_Kategorie(ref HpVpZuschlag_Temp, Id);
                }

                // Active languages are attached on both paths, after all other fields are set.
                HpVpZuschlag_Temp = cFunctions.Get_AktiveSprachen(HpVpZuschlag_Temp, sHotelId);
                if (HpVpZuschlag_Temp.L_K != null)
                {
                    // Categories are sorted by label for display; the null check guards the case
                    // where a helper replaced the list.
                    HpVpZuschlag_Temp.L_K = HpVpZuschlag_Temp.L_K.OrderBy(o => o.sBez).ToList();
                }

                return HpVpZuschlag_Temp;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region ***** Einfuegen *****
        /// <summary>
        /// Neuen Datensatz des HP/VP-Zuschlag einfuegen
        /// </summary>
        /// <param name="HpVpZuschlag_Temp">Der HP/VP-Zuschlag als Daten-Objekt</param>
        /// <param name="sUser">Der aktuelle User</param>
        /// <param name="bProtokoll">nein, wenn das Einfuegen ueber den IxneDexImport durchgefuehrt wird</param>
        /// <returns>true or false</returns>
        public bool Insert_HpVpZuschlag(HpVpZuschlagDaten HpVpZuschlag_Temp, string sUser, bool bProtokoll = true)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                bool bError = false;

                if (HpVpZuschlag_Temp != null)
                {
                    // The hotel's full category list is fetched before the transaction starts; it
                    // drives the KATEGORIE_VERPFLEGUNG rows written below.
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> L_Kategorie = new KategorieFunctions().Get_Kategorieliste(HpVpZuschlag_Temp.sHotelId);
                    // A fresh Id is always generated, replacing any Id already on the object.
                    // Every child row below refers to this Id.
                    HpVpZuschlag_Temp.Id = Guid.NewGuid();

                    // bError stays true unless the transaction scope reaches Complete.
                    bError = true;
                    // Work done on connections that enlist in this ambient transaction is
                    // committed only if Complete is reached. Disposing the scope without Complete
                    // rolls it back.
                    using (TransactionScope ts = new TransactionScope())
                    {
                        // Both the created and changed audit columns get the same user and
                        // timestamp. TYP stores the enum's integer value, and the flags are
                        // written as the text of bool.ToString. The label columns from
                        // Get_BezeichnungSqlInsert and the values from Get_SqlBezeichnung must
                        // come in the same order.
                        string sSql = "insert HPVPZUSCHLAEGE (ID, HOTEL_ID, " + cFunctions.Get_BezeichnungSqlInsert(true) + ", MAPPING, TYP, BUCHUNG_PFLICHT, DURCHGEHEND_GUELTIG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                   "values('" + HpVpZuschlag_Temp.Id + "', '" + cFunctions.Check_Eingaben(HpVpZuschlag_Temp.sHotelId, true, -1) + "', " + cFunctions.Get_SqlBezeichnung(HpVpZuschlag_Temp) + ", '" + cFunctions.Check_Eingaben(HpVpZuschlag_Temp.sMapping, true, -1) + "', '" + (int)HpVpZuschlag_Temp.enumZuschlagTyp + "', '" + HpVpZuschlag_Temp.bBuchungPflicht + "', '" + HpVpZuschlag_Temp.bDurchgehendGueltig + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";
                        odb.Save_DataToDatabase(sSql);

                        if (HpVpZuschlag_Temp.L_K != null)
                        {
                            for (int i = 0; i < HpVpZuschlag_Temp.L_K.Count; i++)
                            {
                                // Each category link gets its own new row Id and keeps the bAktiv
                                // flag chosen in the editor.
                                cFunctions.Insert_Kategorie(Guid.NewGuid(), HpVpZuschlag_Temp.Id, HpVpZuschlag_Temp.L_K[i].KId, "HPVPZUSCHLAEGE_KATEGORIE", "HPVPZUSCHLAG_ID", HpVpZuschlag_Temp.L_K[i].bAktiv, HpVpZuschlag_Temp.sHotelId, sUser);
                            }
                        }

                        if (HpVpZuschlag_Temp.L_Z != null)
                        {
                            for (int i = 0; i < HpVpZuschlag_Temp.L_Z.Count; i++)
                            {
                                // Each year's calendar is written with a fresh row Id from
                                // Guid.NewGuid rather than the Zulassen's own Id.
                                cFunctions.Insert_Aktiv(Guid.NewGuid(), HpVpZuschlag_Temp.Id, HpVpZuschlag_Temp.L_Z[i], "HPVPZUSCHLAEGE_AKTIV", "HPVPZUSCHLAG_ID", HpVpZuschlag_Temp.sHotelId, sUser);
                            }
                        }

                        if (L_Kategorie != null)
                        {
                            // Adds one inactive KATEGORIE_VERPFLEGUNG row per hotel category,
                            // linking the new surcharge to every category. For example, 4
                            // categories give 4 rows, all with AKTIV False.
                            for (int i = 0; i < L_Kategorie.Count; i++)
                            {
                                Guid Guid_Temp = Guid.NewGuid();
                                Insert_Verpflegung(Guid_Temp, L_Kategorie[i].Id, HpVpZuschlag_Temp.Id, false, HpVpZuschlag_Temp.sHotelId, sUser);
                            }
                        }

                        ts.Complete();
                        bError = false;
                    }
                    // The audit entry is written only after the transaction has closed. Callers
                    // that pass false for bProtokoll skip it.
                    if (bProtokoll == true)
                    {
                        cFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(HpVpZuschlagDaten)), HpVpZuschlag_Temp, "ERSTELLEN", "Verpflegungszuschlag-Daten", sUser, HpVpZuschlag_Temp.sHotelId, HpVpZuschlag_Temp.Id.ToString());
                    }
                }

                // A null argument skips all work, so bError stays false and the method returns
                // true.
                if (bError)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including one from Insert_Verpflegung, is logged and reported as
                // false.
                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Verpflegung speichern, wenn ein Verpflegungszuschlag erstellt wird
        /// </summary>
        /// <param name="Guid_Temp">Die Id des HP/VP-Zuschlag Verpflegung Datensatzes</param>
        /// <param name="Guid_Kategorie">Die Id der Kategorie</param>
        /// <param name="Guid_HpVpZuschlag">Die Id des HP/VP Zuschlags</param>
        /// <param name="bAktiv">Ist aktiv oder nicht</param>
        /// <param name="sHotelId">Die HotelId</param>
        /// <param name="sUser">Der aktuelle User</param>
        private void Insert_Verpflegung(Guid Guid_Temp, Guid Guid_Kategorie, Guid Guid_HpVpZuschlag, bool bAktiv, string sHotelId, string sUser)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                // VERPFLEGUNG_ID holds the surcharge Id, and AKTIV holds the text of the bool.
                string sSql = "insert KATEGORIE_VERPFLEGUNG (ID, HOTEL_ID, KATEGORIE_ID, VERPFLEGUNG_ID, AKTIV, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                       "values('" + Guid_Temp + "', '" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "', '" + Guid_Kategorie + "', '" + Guid_HpVpZuschlag + "', '" + bAktiv + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";
                odb.Save_DataToDatabase(sSql);
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows so that, inside Insert_HpVpZuschlag, the exception leaves the
                // transaction scope before Complete is reached.
                throw;
            }
        }
        #endregion

        #region ***** Aendern *****
        /// <summary>
        /// Vorhandenen Datensatz des HP/VP-Zuschlag aendern
        /// </summary>
        /// <param name="HpVpZuschlag_Temp">Der HP/VP-Zuschlag als Daten-Objekt</param>
        /// <param name="sUser">Der aktuelle User</param>
        /// <returns>true or false</returns>
        public bool Update_HpVpZuschlag(HpVpZuschlagDaten HpVpZuschlag_Temp, string sUser)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                bool bError = false;

                if (HpVpZuschlag_Temp != null)
                {
                    int iJahr = 0;
                    // Reloads the stored state to compare with the edited object. Get_HpVpZuschlag
                    // also runs Check_Listen, so this call may itself insert missing category or
                    // year rows.
                    HpVpZuschlagDaten HpVpZuschlag_Datenbank = Get_HpVpZuschlag(HpVpZuschlag_Temp.Id, sUser, HpVpZuschlag_Temp.sHotelId);

                    if (HpVpZuschlag_Temp.L_Z != null)
                    {
                        // For each year position, only days whose flag differs from the stored day
                        // with the same date are kept. Update_Aktiv therefore receives just the
                        // changed days. For example, a stored active day that is still active is
                        // dropped, and one switched off is kept. Years are matched by list index,
                        // so both lists must hold the same years in the same order.
                        for (iJahr = 0; iJahr < HpVpZuschlag_Temp.L_Z.Count; iJahr++)
                        {
                            if (HpVpZuschlag_Temp.L_Z[iJahr].L_A != null)
                            {
                                HpVpZuschlag_Temp.L_Z[iJahr].L_A = HpVpZuschlag_Temp.L_Z[iJahr].L_A.Where(x =>
                                    HpVpZuschlag_Datenbank.L_Z[iJahr].L_A.Any(o =>
                                        o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }

                    // Each of the three writes has its own try block and no shared transaction.
                    // One failing step does not stop the others, earlier changes stay in place,
                    // and the method returns false.
                    try
                    {
                        // Only labels, mapping, type, the two flags and the change audit are
                        // updated. HOTEL_ID, SORTIERUNG and the creation audit stay as stored.
                        string sSql = "update HPVPZUSCHLAEGE set " + cFunctions.Get_BezeichnungSqlUpdate(HpVpZuschlag_Temp) + ", MAPPING='" + cFunctions.Check_Eingaben(HpVpZuschlag_Temp.sMapping, true, -1) + "', TYP='" + (int)HpVpZuschlag_Temp.enumZuschlagTyp + "', BUCHUNG_PFLICHT='" + HpVpZuschlag_Temp.bBuchungPflicht + "', DURCHGEHEND_GUELTIG='" + HpVpZuschlag_Temp.bDurchgehendGueltig + "', GEAENDERT_VON='" + cFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + HpVpZuschlag_Temp.Id + "'";
                        odb.Save_DataToDatabase(sSql);
                    }
                    catch (Exception ex)
                    {
                        cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }

                    try
                    {
                        cFunctions.Update_Kategorie(HpVpZuschlag_Temp, "HPVPZUSCHLAEGE_KATEGORIE", sUser);
                    }
                    catch (Exception ex)
                    {
                        cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }

                    try
                    {
                        // Receives the calendar already reduced above to the changed days.
                        cFunctions.Update_Aktiv(HpVpZuschlag_Temp, "HPVPZUSCHLAEGE_AKTIV", sUser);
                    }
                    catch (Exception ex)
                    {
                        cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }

                    // The audit entry is written even when one of the steps failed.
                    cFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(HpVpZuschlagDaten)), HpVpZuschlag_Temp, "BEARBEITEN", "Verpflegungszuschlag-Daten", sUser, HpVpZuschlag_Temp.sHotelId, HpVpZuschlag_Temp.Id.ToString());
                }

                if (bError)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Aendern des Kalenders Ausfuellhilfe
        /// </summary>
        /// <param name="HpVpZuschlag_Temp">Der HP/VP-Zuschlag als Daten-Objekt</param>
        /// <param name="sUser">Der aktuelle User</param>
        /// <returns>true or false</returns>
        public bool Update_HpVpZuschlagAusfuellhilfe(HpVpZuschlagDaten HpVpZuschlag_Temp, string sUser)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                bool bError = false;

                if (HpVpZuschlag_Temp != null)
                {
                    // Each stored year is matched against every year from Ausfuellhilfe_Von to
                    // Ausfuellhilfe_Bis. Years outside that range are left unchanged.
                    if (HpVpZuschlag_Temp.L_Z != null)
                    {
                        for (int i = 0; i < HpVpZuschlag_Temp.L_Z.Count; i++)
                        {
                            try
                            {
                                for (int j = HpVpZuschlag_Temp.Ausfuellhilfe_Von.Year; j <= HpVpZuschlag_Temp.Ausfuellhilfe_Bis.Year; j++)
                                {
                                    if (HpVpZuschlag_Temp.L_Z[i].iJahr == j)
                                    {
                                        try
                                        {
                                            // The first and last years are clipped to the chosen
                                            // range, and the years between are covered in full.
                                            // For example, from day 320 of year Y to day 41 of
                                            // year Y+2: Y covers days 320 to year end, Y+1 covers
                                            // the whole year, and Y+2 covers days 1 to 41.
                                            DateTime Datum_Von = HpVpZuschlag_Temp.Ausfuellhilfe_Von;
                                            DateTime Datum_Bis = HpVpZuschlag_Temp.Ausfuellhilfe_Bis;

                                            if (j != HpVpZuschlag_Temp.Ausfuellhilfe_Von.Year)
                                                Datum_Von = new DateTime(j, 01, 01);
                                            if (j != HpVpZuschlag_Temp.Ausfuellhilfe_Bis.Year)
                                                Datum_Bis = new DateTime(j, 12, 31);

                                            // All chosen days of one year are collected into a
                                            // single UPDATE on that year's calendar row.
                                            string sSql = "update HPVPZUSCHLAEGE_AKTIV set ";

                                            // The loop walks day-of-year numbers, which map
                                            // directly to the TAGnnn columns. Day 5, for instance,
                                            // becomes TAG005. The date is rebuilt from January 1
                                            // plus the offset only to find the weekday.
                                            for (int iTagImJahr = Datum_Von.DayOfYear; iTagImJahr <= Datum_Bis.DayOfYear; iTagImJahr++)
                                            {
                                                bool bUpdateAktiv = false;
                                                DateTime Datum_Temp = new DateTime(Datum_Von.Year, 1, 1);

                                                Datum_Temp = Datum_Temp.AddDays(iTagImJahr - 1);
                                                // Only days whose weekday flag is set are written.
                                                // Days on unselected weekdays keep their stored
                                                // values.
                                                switch (Datum_Temp.DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday: bUpdateAktiv = HpVpZuschlag_Temp.bSo; break;
                                                    case DayOfWeek.Monday: bUpdateAktiv = HpVpZuschlag_Temp.bMo; break;
                                                    case DayOfWeek.Tuesday: bUpdateAktiv = HpVpZuschlag_Temp.bDi; break;
                                                    case DayOfWeek.Wednesday: bUpdateAktiv = HpVpZuschlag_Temp.bMi; break;
                                                    case DayOfWeek.Thursday: bUpdateAktiv = HpVpZuschlag_Temp.bDo; break;
                                                    case DayOfWeek.Friday: bUpdateAktiv = HpVpZuschlag_Temp.bFr; break;
                                                    case DayOfWeek.Saturday: bUpdateAktiv = HpVpZuschlag_Temp.bSa; break;
                                                }

                                                // Selected days receive the bAktiv value, so the
                                                // same helper can switch days either on or off.
                                                if (bUpdateAktiv)
                                                {
                                                    string sToBeReplaced = "TAG" + iTagImJahr.ToString().PadLeft(3, '0');
                                                    // Every assignment ends in a comma. This still gives
                                                    // valid SQL because the audit columns always follow,
                                                    // even when no day was selected.
                                                    sSql += sToBeReplaced + "='" + HpVpZuschlag_Temp.bAktiv + "', ";
                                                }
                                            }

                                            // The row is addressed by the Zulassen Id, which
                                            // Get_KalenderAktiv took from the stored calendar row.
                                            sSql += " GEAENDERT_VON='" + cFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + HpVpZuschlag_Temp.L_Z[i].Id + "'";
                                            odb.Save_DataToDatabase(sSql);
                                        }
                                        catch (Exception ex)
                                        {
                                            cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            // A failing year is logged and marked as an error, and
                                            // the remaining years are still processed.
                                            bError = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bError = true;
                            }
                        }
                    }

                    // The audit entry is tagged as a fill-helper edit and is written even if some
                    // years failed.
                    cFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(HpVpZuschlagDaten)), HpVpZuschlag_Temp, "BEARBEITEN AUSFUELLHILFE", "Verpflegungszuschlag-Daten", sUser, HpVpZuschlag_Temp.sHotelId, HpVpZuschlag_Temp.Id.ToString());
                }

                if (bError)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region ***** Loeschen *****
        /// <summary>
        /// Datensatz des HP/VP-Zuschlag loeschen
        /// </summary>
        /// <param name="HpVpZuschlag_Temp">Der HP/VP-Zuschlag als Daten-Objekt</param>
        /// <param name="sUser">Der aktuelle User</param>
        public void Delete_HpVpZuschlag(HpVpZuschlagDaten HpVpZuschlag_Temp, string sUser)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                if (HpVpZuschlag_Temp != null)
                {
                    // Only the main HPVPZUSCHLAEGE row is deleted by this statement. The audit
                    // entry follows only if the delete did not throw.
                    odb.Save_DataToDatabase("delete from HPVPZUSCHLAEGE where ID='" + HpVpZuschlag_Temp.Id.ToString() + "'");
                    cFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(HpVpZuschlagDaten)), HpVpZuschlag_Temp, "LOESCHEN", "Verpflegungszuschlag-Daten", sUser, HpVpZuschlag_Temp.sHotelId, HpVpZuschlag_Temp.Id.ToString());
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region ***** Listen *****
        /// <summary>
        /// Die Verfuegbare Kategorien holen sowie die entsprechenden HP/VP-Zuschlag-Kategorie-Daten holen
        /// </summary>
        /// <param name="HpVpZuschlag_Temp">Der HP/VP-Zuschlag als Daten-Objekt</param>
        /// <param name="HpVpZuschlagId">Die Id des HP/VP-Zuschlag</param>
        public void Get_Kategorie(ref HpVpZuschlagDaten HpVpZuschlag_Temp, Guid HpVpZuschlagId)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                // A non-empty Id reads the stored links joined to their categories. An empty Id
                // offers every hotel category instead.
                if (HpVpZuschlagId != Guid.Empty)
                {
                    DataTable dt = odb.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_KATEGORIE left join KATEGORIE on HPVPZUSCHLAEGE_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where HPVPZUSCHLAG_ID='" + HpVpZuschlagId + "'");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Kategorie cKategorie = new Kategorie();
                        // ID and HOTEL_ID are read from the link row. The label comes from
                        // Get_BezeichnungZumAnzeigen on the joined row.
                        cFunctions.Add_Kategorie(ref cKategorie, (Guid)cFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID"), (Guid)cFunctions.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")), cFunctions.Get_BezeichnungZumAnzeigen(dt, i), cFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        // Entries are only appended and never de-duplicated, so calling this twice
                        // on one object lists each category twice.
                        HpVpZuschlag_Temp.L_K.Add(cKategorie);
                    }
                }
                else
                {
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> L_Kategorie = new KategorieFunctions().Get_Kategorieliste(HpVpZuschlag_Temp.sHotelId);
                    if (L_Kategorie != null)
                    {
                        for (int i = 0; i < L_Kategorie.Count; i++)
                        {
                            Kategorie cKategorie = new Kategorie();
                            // Template entries have no link row yet, so their link Id is
                            // Guid.Empty; they are inactive and use the German category label.
                            cFunctions.Add_Kategorie(ref cKategorie, Guid.Empty, L_Kategorie[i].Id, false, L_Kategorie[i].sBezDe, HpVpZuschlag_Temp.sHotelId);
                            HpVpZuschlag_Temp.L_K.Add(cKategorie);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Den Kalender Aktiv mit Datensaetzen fuellen
        /// </summary>
        /// <param name="HpVpZuschlag_Temp">Der HP/VP-Zuschlag als Daten-Objekt</param>
        /// <param name="HpVpZuschlagId">Die Id des HP/VP-Zuschlag</param>
        private void Get_KalenderAktiv(ref HpVpZuschlagDaten HpVpZuschlag_Temp, Guid HpVpZuschlagId)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                // Only stored rows from the current year to two years ahead are read, ordered by
                // year. With no Id there is nothing to read and dt stays null.
                DataTable dt = HpVpZuschlagId != Guid.Empty ? odb.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_AKTIV where HPVPZUSCHLAG_ID='" + HpVpZuschlagId + "' and JAHR >= '" + DateTime.Now.Year + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year + "' order by JAHR") : null;
                // A continuously valid surcharge does not read its days from the stored calendar.
                // It always gets a fresh calendar in which every day is active, on the stored
                // rows' Ids.
                if (HpVpZuschlagId != Guid.Empty && !HpVpZuschlag_Temp.bDurchgehendGueltig)
                {
                    // One Zulassen per stored year row; years without a row are added later by
                    // Check_Listen.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int iStartwertTagImJahr = 1;

                        Zulassen cZulassen = new Zulassen
                        {
                            L_A = new List<Aktiv>(),
                            Id = (Guid)cFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                            sHotelId = cFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT"))
                        };

                        // In the current year, days before today are left out of the calendar.
                        if (cZulassen.iJahr == DateTime.Now.Year)
                            iStartwertTagImJahr = DateTime.Now.DayOfYear;

                        // The loop always runs to day 366. In a non-leap year, day 366 falls on
                        // January 1 of the next year, and the year check below skips it. Column
                        // TAG366 must exist even though it is unused in such years.
                        for (int j = iStartwertTagImJahr; j <= 366; j++)
                        {
                            string sToBeReplaced = "TAG" + j.ToString().PadLeft(3, '0');
                            DateTime Tag = new DateTime(Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT")), 1, 1);
                            Tag = Tag.AddDays(j - 1);

                            bool bAktiv = Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i][sToBeReplaced], "BOOL"));

                            if (Tag.Year == Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["JAHR"], "INT")))
                                cFunctions.Add_Aktiv(ref cZulassen, Tag, bAktiv);
                        }

                        HpVpZuschlag_Temp.L_Z.Add(cZulassen);
                    }
                }
                else
                {
                    // Builds a calendar in memory with new Ids (a stored row's Id where the year
                    // has one) for the current year and the next two years. The current year starts
                    // today. Every day takes the value of bDurchgehendGueltig, so a new record
                    // (false) starts fully inactive.
                    for (int i = DateTime.Now.Year; i <= DateTime.Now.AddYears(2).Year; i++)
                    {
                        // dt is null for a new record, so an empty array is used. Otherwise a
                        // stored row for that year lends its Id, letting later writes address it.
                        DataRow[] drJahr = dt != null ? dt.Select("JAHR='" + i + "'") : new DataRow[0];
                        Zulassen cZulassen = new Zulassen
                        {
                            Id = drJahr.Length > 0 ? (Guid)cFunctions.Check_NullValues(drJahr[0]["ID"], "GUID") : Guid.NewGuid(),
                            sHotelId = HpVpZuschlag_Temp.sHotelId,
                            iJahr = i,
                            L_A = new List<Aktiv>()
                        };
                        DateTime Datum = new DateTime(i, 01, 01);

                        if (cZulassen.iJahr == DateTime.Now.Year)
                            Datum = DateTime.Now.Date;

                        // The loop includes December 31, so a full year gets 365 or 366 entries
                        // and the current year fewer.
                        for (DateTime Auffuellen = Datum; Auffuellen <= new DateTime(i, 12, 31); Auffuellen = Auffuellen.AddDays(1))
                        {
                            cFunctions.Add_Aktiv(ref cZulassen, Auffuellen, HpVpZuschlag_Temp.bDurchgehendGueltig);
                        }

                        HpVpZuschlag_Temp.L_Z.Add(cZulassen);
                    }
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Ergaenzt ggfs. Datensaetze aus Kalender Aktiv (wenn diese ergaenzt wurden), aus Kategorie (wenn diese ergaenzt wurden)
        /// </summary>
        /// <param name="HpVpZuschlag_Temp">Der HP/VP-Zuschlag als Daten-Objekt</param>
        /// <param name="sUser">Der aktuelle User</param>
        private void Check_Listen(ref HpVpZuschlagDaten HpVpZuschlag_Temp, string sUser)
        {
            Functions cFunctions = new Functions();

            try
            {
                KategorieFunctions cKategorieFunctions = new KategorieFunctions();
                // Any hotel category that has no link in L_K yet gets an inactive link row
                // inserted. It is also added in memory under the same new Id, so the edit form and
                // the database agree.
                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> ListKategorie_Temp = cKategorieFunctions.Get_Kategorieliste(HpVpZuschlag_Temp.sHotelId);

                if (ListKategorie_Temp != null)
                {
                    for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                    {
                        if (HpVpZuschlag_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            Guid Id = Guid.NewGuid();
                            cFunctions.Insert_Kategorie(Id, HpVpZuschlag_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "HPVPZUSCHLAEGE_KATEGORIE", "HPVPZUSCHLAG_ID", false, HpVpZuschlag_Temp.sHotelId, sUser);

                            Kategorie cKategorie = new Kategorie();
                            cFunctions.Add_Kategorie(ref cKategorie, Id, ListKategorie_Temp[iListKategorie].Id, false, ListKategorie_Temp[iListKategorie].sBezDe, HpVpZuschlag_Temp.sHotelId);
                            HpVpZuschlag_Temp.L_K.Add(cKategorie);
                        }
                    }
                }

                // Each of the three calendar years still missing from L_Z gets a new
                // HPVPZUSCHLAEGE_AKTIV row and an all-inactive calendar in memory.
                if (HpVpZuschlag_Temp.L_Z != null)
                {
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        if (HpVpZuschlag_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            Guid Id = Guid.NewGuid();
                            Zulassen cZulassen = new Zulassen
                            {
                                L_A = new List<Aktiv>(),
                                Id = Id,
                                sHotelId = HpVpZuschlag_Temp.sHotelId,
                                iJahr = iJahr
                            };
                            // Insert_Aktiv is called while L_A is still empty, before any day has
                            // been added below.
                            cFunctions.Insert_Aktiv(Id, HpVpZuschlag_Temp.Id, cZulassen, "HPVPZUSCHLAEGE_AKTIV", "HPVPZUSCHLAG_ID", HpVpZuschlag_Temp.sHotelId, sUser);

                            DateTime Datum = new DateTime(iJahr, 01, 01);
                            if (cZulassen.iJahr == DateTime.Now.Year)
                                Datum = DateTime.Now.Date;

                            for (DateTime Auffuellen = Datum; Auffuellen <= new DateTime(iJahr, 12, 31); Auffuellen = Auffuellen.AddDays(1))
                            {
                                // Days are added directly with bAktiv false, starting today for
                                // the current year, as in Get_KalenderAktiv.
                                cZulassen.L_A.Add(new Aktiv
                                {
                                    bAktiv = false,
                                    Datum = Auffuellen
                                });
                            }

                            HpVpZuschlag_Temp.L_Z.Add(cZulassen);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(HpVpZuschlag_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region ***** Sortierung *****
        /// <summary>
        /// Sortierung per Drag & Drop updaten
        /// </summary>
        /// <param name="ListHpVpZuschlagDaten">Die Liste der HP/VP-Zuschlaege</param>
        /// <param name="sHotelId">Die HotelId</param>
        public void Save_Sortierung(List<HpVpZuschlagDaten> ListHpVpZuschlagDaten, string sHotelId)
        {
            Functions cFunctions = new Functions();
            SqlFunctions odb = new SqlFunctions();

            try
            {
                if (ListHpVpZuschlagDaten != null && ListHpVpZuschlagDaten.Count > 0)
                {
                    // The new order comes only from sArrayIds on the first list item, a
                    // comma-separated list of Ids. Each Id found in the list gets SORTIERUNG set
                    // to its position plus one. For example, "b,a" sets b to 1 and a to 2. Ids
                    // that do not match any list item are skipped, surcharges absent from the
                    // string keep their old value, and each update runs as a separate statement.
                    string[] sArrayIds = ListHpVpZuschlagDaten[0].sArrayIds.Split(',');
                    for (int i = 0; i < sArrayIds.Length; i++)
                    {
                        // Both sides are trimmed, so spaces after the commas still match.
                        HpVpZuschlagDaten HpVpZuschlagDaten_Temp = ListHpVpZuschlagDaten.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                        if (HpVpZuschlagDaten_Temp != null)
                        {
                            string sSql = "update HPVPZUSCHLAEGE set SORTIERUNG='" + (i + 1) + "' where ID='" + HpVpZuschlagDaten_Temp.Id + "'";
                            odb.Save_DataToDatabase(sSql);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
