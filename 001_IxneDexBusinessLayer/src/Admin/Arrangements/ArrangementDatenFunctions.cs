/*
 * Reads, inserts and deletes a hotel's arrangements. Both read methods map ARRANGEMENT_DATEN rows
 * through Get_ArrangementAusZeile. Get_Arrangement then adds the extra-service assignments, a
 * day-by-day availability calendar for the current year and the next two, the images and the
 * active languages. Insert_Arrangement writes the main row before the child rows, and
 * Delete_Arrangement removes the child rows before the main row. Each does this inside its own
 * TransactionScope, and the protocol entry is written only after the scope has been completed.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Arrangements
{
    /// <summary>
    /// Liest, speichert und löscht die Arrangements eines Hotels (ARRANGEMENT_DATEN mit
    /// ARRANGEMENT_EXTRALEISTUNGEN, ARRANGEMENT_AKTIV und ARRANGEMENT_PREISE). Lesefehler werden
    /// protokolliert und weitergegeben, beim Speichern und Löschen wird false zurückgegeben.
    /// </summary>
    public class ArrangementDatenFunctions
    {
        /// <summary>
        /// Konstruktor Klasse ArrangementDatenFunctions
        /// </summary>
        public ArrangementDatenFunctions()
        {
        }

        /// <summary>
        /// Gibt die Liste der Arrangements des Hotels in der gespeicherten Sortierung zurück
        /// (ohne Extraleistungen, Kalender und Bilder)
        /// </summary>
        public List<ArrangementDaten> Get_Arrangementliste(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                List<ArrangementDaten> ListArrangement_Temp = new List<ArrangementDaten>();

                // SORTIERUNG sets the list order. Only the main row and its texts are read, so
                // L_E, L_Z and L_B stay unset.
                DataTable dtArrangement = objSqlFunctions.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                for (int i = 0; i < dtArrangement.Rows.Count; i++)
                {
                    // Each row index is passed on, and the mapping reads exactly that row.
                    ListArrangement_Temp.Add(Get_ArrangementAusZeile(dtArrangement, i));
                }

                return ListArrangement_Temp;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Gibt das Arrangement mit Extraleistungen, Kalender (aktuelles und die zwei nächsten
        /// Jahre) und, wenn sPfad angegeben, Bildern zurück. Eine leere Id gibt ein neues
        /// Arrangement des Hotels zurück: alle Extraleistungen des Hotels inaktiv, Kalender ab
        /// heute inaktiv.
        /// </summary>
        public ArrangementDaten Get_Arrangement(Guid Id, string sPfad, string sHotelId, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // These are the defaults for a new arrangement: an empty Id, occupancy 1/1/1 and
                // the hotel from the parameter. They survive only when Id is empty.
                ArrangementDaten Arrangement_Temp = new ArrangementDaten
                {
                    sHotelId = sHotelId,
                    iMin = 1,
                    iStd = 1,
                    iMax = 1
                };

                if (Id != Guid.Empty)
                {
                    DataTable dtArrangement = objSqlFunctions.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where ID='" + Id + "'");
                    // An unknown Id returns null rather than a new arrangement, so callers must
                    // check for null.
                    if (dtArrangement.Rows.Count == 0)
                    {
                        return null;
                    }
                    // The stored HOTEL_ID replaces the parameter for the queries below. Images,
                    // languages and error logging still use the sHotelId parameter.
                    Arrangement_Temp = Get_ArrangementAusZeile(dtArrangement, 0);
                }
                // The lists are reset here, so L_B stays empty unless images are loaded further
                // down.
                Arrangement_Temp.L_E = new List<Extraleistungen>();
                Arrangement_Temp.L_Z = new List<Zulassen>();
                Arrangement_Temp.L_B = new List<Bild>();

                // Extraleistungen: die gespeicherten Zuordnungen, dazu jede Extraleistung des
                // Hotels ohne Zuordnung als inaktiv
                DataTable dtExtraleistung = objSqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG where HOTEL_ID='" + objFunctions.Check_Eingaben(Arrangement_Temp.sHotelId, true, -1) + "' order by SORTIERUNG");
                // All assignments are read once and then filtered in memory for each extra
                // service, instead of one query per service.
                DataTable dtZuordnung = objSqlFunctions.Get_DataFromDatabase("select * from ARRANGEMENT_EXTRALEISTUNGEN where ARRANGEMENT_ID='" + Arrangement_Temp.Id + "'");
                // The loop runs over the hotel's extra services, not over the assignments. An
                // assignment whose extra service is not in this hotel's EXTRALEISTUNG rows does
                // not appear.
                for (int i = 0; i < dtExtraleistung.Rows.Count; i++)
                {
                    Guid EId = (Guid)objFunctions.Check_NullValues(dtExtraleistung.Rows[i]["ID"], "GUID");
                    // Only the first matching assignment row is used.
                    DataRow[] drZuordnung = dtZuordnung.Select("EXTRALEISTUNG_ID='" + EId + "'");
                    // Without an assignment row the entry gets Guid.Empty as Id and is inactive.
                    // With a row, the row's ID and AKTIV are taken.
                    Arrangement_Temp.L_E.Add(new Extraleistungen
                    {
                        Id = drZuordnung.Length > 0 ? (Guid)objFunctions.Check_NullValues(drZuordnung[0]["ID"], "GUID") : Guid.Empty,
                        sHotelId = Arrangement_Temp.sHotelId,
                        EId = EId,
                        sBez = objFunctions.Get_BezeichnungZumAnzeigen(dtExtraleistung, i),
                        bAktiv = drZuordnung.Length > 0 && Convert.ToBoolean(objFunctions.Check_NullValues(drZuordnung[0]["AKTIV"], "BOOL"))
                    });
                }

                // Kalender wie bei den Rabatten: gespeicherte Jahre lesen, fehlende Jahre im
                // Speicher anlegen
                DataTable dtAktiv = objSqlFunctions.Get_DataFromDatabase("select * from ARRANGEMENT_AKTIV where ARRANGEMENT_ID='" + Arrangement_Temp.Id + "' and JAHR >= '" + DateTime.Now.Year + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year + "' order by JAHR");
                // The window is year Y to Y+2, where Y is the current year. Stored rows are
                // matched to their year in memory. A year without a row is built from the
                // arrangement's defaults and is not written here.
                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                {
                    DataRow[] drAktiv = dtAktiv.Select("JAHR='" + iJahr + "'");
                    // A year without a stored row gets a new Guid that exists only in memory.
                    // Insert_Arrangement does not reuse it.
                    Zulassen Zulassen_Temp = new Zulassen
                    {
                        Id = drAktiv.Length > 0 ? (Guid)objFunctions.Check_NullValues(drAktiv[0]["ID"], "GUID") : Guid.NewGuid(),
                        sHotelId = Arrangement_Temp.sHotelId,
                        iJahr = iJahr,
                        L_A = new List<Aktiv>()
                    };
                    // The current year starts today, so past days are left out. The two later
                    // years start on their first day.
                    DateTime dtDatum = iJahr == DateTime.Now.Year ? DateTime.Now.Date : new DateTime(iJahr, 1, 1);
                    // The loop walks every remaining day up to the last day of that year, one
                    // AddDays step at a time.
                    for (DateTime dtTag = dtDatum; dtTag <= new DateTime(iJahr, 12, 31); dtTag = dtTag.AddDays(1.0))
                    {
                        // For a year without a stored row, every day takes the value of
                        // bDurchgehendGueltig.
                        bool bAktiv = Arrangement_Temp.bDurchgehendGueltig;
                        if (drAktiv.Length > 0)
                        {
                            // The column is TAG plus the day of the year padded to three digits.
                            // For example, day 45 reads TAG045 and day 7 reads TAG007.
                            bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(drAktiv[0]["TAG" + dtTag.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                        // Zulassen_Temp is passed by ref so Add_Aktiv can extend its L_A.
                        objFunctions.Add_Aktiv(ref Zulassen_Temp, dtTag, bAktiv);
                    }
                    Arrangement_Temp.L_Z.Add(Zulassen_Temp);
                }

                // Images are loaded only for a stored arrangement and a non-blank path. A new
                // arrangement keeps the empty list.
                if (Id != Guid.Empty && !string.IsNullOrWhiteSpace(sPfad))
                {
                    Arrangement_Temp.L_B = objFunctions.Get_BilderListe(Arrangement_Temp.Id, sPfad, sHotelId);
                }

                // Get_AktiveSprachen returns the base type, so the result is cast back to
                // ArrangementDaten.
                Arrangement_Temp = (ArrangementDaten)objFunctions.Get_AktiveSprachen(Arrangement_Temp, sHotelId);
                return Arrangement_Temp;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Speichert das neue Arrangement mit Extraleistungen und Kalender in einer Transaktion;
        /// eine leere Id wird neu vergeben. Gibt true wenn erfolgreich
        /// </summary>
        public bool Insert_Arrangement(ArrangementDaten Arrangement_Temp, string sUser, bool bProtokoll = true)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // A null argument returns false without a log entry.
                if (Arrangement_Temp == null)
                {
                    return false;
                }
                // The new Id is written onto the caller's object, so after a successful insert the
                // caller holds the stored Id.
                if (Arrangement_Temp.Id == Guid.Empty)
                {
                    Arrangement_Temp.Id = Guid.NewGuid();
                }

                // Complete is called only after the main row, the assignments and the calendar
                // years have all been written. An exception before that leaves the scope
                // uncompleted.
                using (System.Transactions.TransactionScope scope = new System.Transactions.TransactionScope())
                {
                    // Texte laufen über Check_Eingaben, alle anderen Werte sind Guid, Zahl oder bool.
                    string sql = "insert ARRANGEMENT_DATEN (ID, HOTEL_ID, AKTIV, OEFFENTLICH, SORTIERUNG, MAPPING, BELEGUNG_MIN, BELEGUNG_STD, BELEGUNG_MAX, PREISGESTALTUNG, VORAUSBUCHUNGSFRIST, " +
                        "ANKUNFT_MONTAG, ANKUNFT_DIENSTAG, ANKUNFT_MITTWOCH, ANKUNFT_DONNERSTAG, ANKUNFT_FREITAG, ANKUNFT_SAMSTAG, ANKUNFT_SONNTAG, " +
                        "ANZAHL_UEBERNACHTUNGEN, AUFENTHALT_VERLAENGERBAR, ANZAHL_VERLAENGERUNG, OHNEKINDER, HOTDEAL, DURCHGEHEND_GUELTIG, " +
                        objFunctions.Get_BezeichnungSqlInsert(true) + ", " + objFunctions.Get_BeschreibungSqlInsert(true) + ", ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values(" +
                        "'" + Arrangement_Temp.Id + "', " +
                        "'" + objFunctions.Check_Eingaben(Arrangement_Temp.sHotelId, true, -1) + "', " +
                        "'" + Arrangement_Temp.bAktiv + "', " +
                        "'" + Arrangement_Temp.bOffen + "', " +
                        "'" + Arrangement_Temp.iSortierung + "', " +
                        "'" + objFunctions.Check_Eingaben(Arrangement_Temp.sMapping, true, -1) + "', " +
                        "'" + Arrangement_Temp.iMin + "', " +
                        "'" + Arrangement_Temp.iStd + "', " +
                        "'" + Arrangement_Temp.iMax + "', " +
                        "'" + (int)Arrangement_Temp.enumPreisArt + "', " +
                        "'" + Arrangement_Temp.iVorausbuchungsfrist + "', " +
                        "'" + Arrangement_Temp.bAnMo + "', '" + Arrangement_Temp.bAnDi + "', '" + Arrangement_Temp.bAnMi + "', '" + Arrangement_Temp.bAnDo + "', " +
                        "'" + Arrangement_Temp.bAnFr + "', '" + Arrangement_Temp.bAnSa + "', '" + Arrangement_Temp.bAnSo + "', " +
                        "'" + Arrangement_Temp.iAnzNaechte + "', " +
                        "'" + Arrangement_Temp.bVerlaengerbar + "', " +
                        "'" + Arrangement_Temp.iAnzVerlaengerung + "', " +
                        "'" + Arrangement_Temp.bOhneKinder + "', " +
                        "'" + Arrangement_Temp.bHotDeal + "', " +
                        "'" + Arrangement_Temp.bDurchgehendGueltig + "', " +
                        objFunctions.Get_SqlBezeichnung(Arrangement_Temp) + ", " + objFunctions.Get_SqlBeschreibung(Arrangement_Temp) + ", " +
                        "'" + objFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                        "'" + DateTime.Now + "', " +
                        "'" + objFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                        "'" + DateTime.Now + "')";
                    // The main row goes first, because the assignment and calendar rows carry its
                    // Id as ARRANGEMENT_ID.
                    objSqlFunctions.Save_DataToDatabase(sql, false);

                    if (Arrangement_Temp.L_E != null)
                    {
                        for (int i = 0; i < Arrangement_Temp.L_E.Count; i++)
                        {
                            // Every entry gets a fresh Id, replacing the one from Get_Arrangement
                            // (Guid.Empty for unassigned services). Inactive services are
                            // therefore stored as rows too.
                            Arrangement_Temp.L_E[i].Id = Guid.NewGuid();
                            objSqlFunctions.Save_DataToDatabase("insert ARRANGEMENT_EXTRALEISTUNGEN (ID, ARRANGEMENT_ID, EXTRALEISTUNG_ID, AKTIV) values('" + Arrangement_Temp.L_E[i].Id + "', '" + Arrangement_Temp.Id + "', '" + Arrangement_Temp.L_E[i].EId + "', '" + Arrangement_Temp.L_E[i].bAktiv + "')", false);
                        }
                    }

                    // A null L_Z stores no calendar rows. An arrangement inserted without them has
                    // no ARRANGEMENT_AKTIV rows to read back.
                    if (Arrangement_Temp.L_Z != null)
                    {
                        for (int i = 0; i < Arrangement_Temp.L_Z.Count; i++)
                        {
                            // Each year gets a new Guid, whatever Zulassen.Id it carried. The
                            // table and key column names are passed so Insert_Aktiv can write to
                            // ARRANGEMENT_AKTIV.
                            objFunctions.Insert_Aktiv(Guid.NewGuid(), Arrangement_Temp.Id, Arrangement_Temp.L_Z[i], "ARRANGEMENT_AKTIV", "ARRANGEMENT_ID", Arrangement_Temp.sHotelId, sUser);
                        }
                    }

                    scope.Complete();
                }

                // The protocol is written after the scope, so it is logged only once the data has
                // been saved. Passing false skips the entry.
                if (bProtokoll)
                {
                    // The whole object, lists included, is serialized into the protocol under
                    // ERSTELLEN with the arrangement Id as key.
                    objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(ArrangementDaten)), Arrangement_Temp, "ERSTELLEN", "Arrangement", sUser, Arrangement_Temp.sHotelId, Arrangement_Temp.Id.ToString());
                }
                return true;
            }
            catch (Exception e)
            {
                // The null-conditional keeps logging from failing if the argument itself is null.
                objFunctions.Write_ProtokollFehler(Arrangement_Temp?.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Löscht das Arrangement mit Extraleistungen, Kalender und Preisen und, wenn sPfad
        /// angegeben, sein Bildverzeichnis. Gibt true wenn erfolgreich
        /// </summary>
        public bool Delete_Arrangement(ArrangementDaten Arrangement_Temp, string sPfad, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // Only a stored arrangement with a non-empty Id can be deleted. Otherwise false is
                // returned without a log entry.
                if (Arrangement_Temp == null || Arrangement_Temp.Id == Guid.Empty)
                {
                    return false;
                }

                using (System.Transactions.TransactionScope scope = new System.Transactions.TransactionScope())
                {
                    // Prices, calendar and extra-service assignments that reference the
                    // arrangement are deleted before the ARRANGEMENT_DATEN row itself.
                    objSqlFunctions.Save_DataToDatabase("delete from ARRANGEMENT_PREISE where ARRANGEMENT_ID='" + Arrangement_Temp.Id + "'", false);
                    objSqlFunctions.Save_DataToDatabase("delete from ARRANGEMENT_AKTIV where ARRANGEMENT_ID='" + Arrangement_Temp.Id + "'", false);
                    objSqlFunctions.Save_DataToDatabase("delete from ARRANGEMENT_EXTRALEISTUNGEN where ARRANGEMENT_ID='" + Arrangement_Temp.Id + "'", false);
                    objSqlFunctions.Save_DataToDatabase("delete from ARRANGEMENT_DATEN where ID='" + Arrangement_Temp.Id + "'", false);
                    scope.Complete();
                }

                // The image folder is named after the arrangement Id under sPfad. It is removed
                // outside the transaction, after the rows are gone.
                if (!string.IsNullOrWhiteSpace(sPfad) && System.IO.Directory.Exists(sPfad + "\\" + Arrangement_Temp.Id))
                {
                    // The recursive flag also deletes the files and subfolders inside.
                    System.IO.Directory.Delete(sPfad + "\\" + Arrangement_Temp.Id, true);
                }

                // The protocol records the object as the caller passed it, not a fresh read from
                // the database.
                objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(ArrangementDaten)), Arrangement_Temp, "LOESCHEN", "Arrangement", sUser, Arrangement_Temp.sHotelId, Arrangement_Temp.Id.ToString());
                return true;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Arrangement_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Liest eine Zeile der Tabelle ARRANGEMENT_DATEN in ein ArrangementDaten
        /// </summary>
        private ArrangementDaten Get_ArrangementAusZeile(DataTable dtArrangement, int i)
        {
            // Maps the row at index i, which the caller must keep within dtArrangement.Rows. Reads
            // that go through Get_Arrangementliste or Get_Arrangement always pass a valid index.
            Functions objFunctions = new Functions();

            // The ANKUNFT_* columns become the flags for each allowed arrival weekday.
            // PREISGESTALTUNG becomes EnumPreisArt.
            ArrangementDaten Arrangement_Temp = new ArrangementDaten
            {
                Id = (Guid)objFunctions.Check_NullValues(dtArrangement.Rows[i]["ID"], "GUID"),
                sHotelId = objFunctions.Check_NullValues(dtArrangement.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["AKTIV"], "BOOL")),
                bOffen = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["OEFFENTLICH"], "BOOL")),
                iSortierung = Convert.ToInt32(objFunctions.Check_NullValues(dtArrangement.Rows[i]["SORTIERUNG"], "INT")),
                sMapping = objFunctions.Check_NullValues(dtArrangement.Rows[i]["MAPPING"], "STRING").ToString(),
                iMin = Convert.ToInt32(objFunctions.Check_NullValues(dtArrangement.Rows[i]["BELEGUNG_MIN"], "INT")),
                iStd = Convert.ToInt32(objFunctions.Check_NullValues(dtArrangement.Rows[i]["BELEGUNG_STD"], "INT")),
                iMax = Convert.ToInt32(objFunctions.Check_NullValues(dtArrangement.Rows[i]["BELEGUNG_MAX"], "INT")),
                enumPreisArt = (ArrangementDaten.EnumPreisArt)objFunctions.Check_NullValues(dtArrangement.Rows[i]["PREISGESTALTUNG"], "INT"),
                iVorausbuchungsfrist = Convert.ToInt32(objFunctions.Check_NullValues(dtArrangement.Rows[i]["VORAUSBUCHUNGSFRIST"], "INT")),
                bAnMo = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANKUNFT_MONTAG"], "BOOL")),
                bAnDi = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANKUNFT_DIENSTAG"], "BOOL")),
                bAnMi = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANKUNFT_MITTWOCH"], "BOOL")),
                bAnDo = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANKUNFT_DONNERSTAG"], "BOOL")),
                bAnFr = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANKUNFT_FREITAG"], "BOOL")),
                bAnSa = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANKUNFT_SAMSTAG"], "BOOL")),
                bAnSo = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANKUNFT_SONNTAG"], "BOOL")),
                iAnzNaechte = Convert.ToInt32(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANZAHL_UEBERNACHTUNGEN"], "INT")),
                bVerlaengerbar = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["AUFENTHALT_VERLAENGERBAR"], "BOOL")),
                iAnzVerlaengerung = Convert.ToInt32(objFunctions.Check_NullValues(dtArrangement.Rows[i]["ANZAHL_VERLAENGERUNG"], "INT")),
                bOhneKinder = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["OHNEKINDER"], "BOOL")),
                bHotDeal = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["HOTDEAL"], "BOOL")),
                bDurchgehendGueltig = Convert.ToBoolean(objFunctions.Check_NullValues(dtArrangement.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
            };
            // The multilingual names and descriptions are read from the same row by index.
            // Get_BeschreibungFuerEdit returns the base type and needs the cast back.
            Arrangement_Temp = objFunctions.Get_BezeichnungFuerEdit(Arrangement_Temp, dtArrangement, i);
            Arrangement_Temp = (ArrangementDaten)objFunctions.Get_BeschreibungFuerEdit(Arrangement_Temp, dtArrangement, i);
            return Arrangement_Temp;
        }
    }
}
