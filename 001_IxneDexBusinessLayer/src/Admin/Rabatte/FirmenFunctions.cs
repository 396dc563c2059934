/*
 * Reads, creates, updates, deletes and reorders company price records (FIRMEN) for a hotel. Each
 * record carries category assignments (FIRMEN_KATEGORIE) and a day-by-day activity calendar per
 * year (FIRMEN_AKTIV). Get_Firmen builds the full object: it reads the main row, fills L_K through
 * Get_Kategorie and L_Z through Get_KalenderAktiv, and for an existing record lets Check_Listen
 * add and store any missing categories or years. Insert_Firmen writes the main row and both child
 * lists inside one TransactionScope. Update_Firmen first reloads the stored record so it can send
 * only changed days, and Update_FirmenAusfuellhilfe sets weekday-selected days over a date range.
 * Every method creates its own Functions and SqlFunctions instances, so no state is shared between
 * calls.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Transactions;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Funktionen für die Firmen
    /// </summary>
    public class FirmenFunctions
    {
        /// <summary>
        /// Looks up the company name for FirmenId and registers a quick-access entry with a German
        /// and an English label. If no row is found, the name stays empty and the labels become
        /// "Firmenpreis ()" and "Company price ()". Errors are logged and swallowed, so the caller
        /// gets no sign of failure.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid FirmenId)
        {
            Functions functions = new Functions();

            try
            {
                string sName = "";

                System.Data.DataTable dataTable;
                // The filter is passed as a condition fragment that starts with "and", with the
                // GUID written as a quoted string literal.
                dataTable = functions.Get_DatenAusDatenbank(sHotelId, "FIRMEN", "and ID='" + FirmenId.ToString() + "'");
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    // Only the first returned row is used, even if the query returned several.
                    sName = functions.Check_NullValues(dataTable.Rows[0]["FIRMA"], "STRING").ToString();
                }

                functions.Set_Schnellzugriff(sHotelId, "Firmen", "Edit", FirmenId.ToString(), "", sUser, "Firmenpreis (" + sName + ")", "Company price (" + sName + ")");

            }
            catch (Exception ex)
            {
                // Unlike the reading methods below, this catch does not rethrow, so the
                // quick-access entry is simply missing after an error.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Verfügbaren Firmen für z.B. Drop Down's oder table's
        /// </summary>
        /// <param name="sHotelId">Hotel-Nummer</param>
        /// <returns>Liste der Firmen</returns>
        public List<Firmen> Get_FirmenListe(string sHotelId)
        {
            // Returns a light list of the hotel's companies for selection controls. It does not
            // load categories, calendars or prices.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                List<Firmen> ListFirmen = new List<Firmen>();
                // The hotel id goes through Check_Eingaben before it is concatenated. Rows are
                // ordered by the FIRMA name, so the list comes back alphabetical, not in
                // SORTIERUNG order.
                System.Data.DataTable dataTable = sqlFunctions.Get_DataFromDatabase("select * from FIRMEN where HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true, -1) + "' order by FIRMA");
                for (int iRow = 0; iRow < dataTable.Rows.Count; iRow++)
                {
                    // Only Id, hotel, sort number, name and active flag are filled. Prices, code,
                    // enums and the L_K and L_Z lists keep their defaults, so use Get_Firmen when
                    // the full record is needed.
                    Firmen Firmen_Temp = new Firmen
                    {
                        Id = (Guid)functions.Check_NullValues(dataTable.Rows[iRow]["ID"], "GUID"),
                        sHotelId = functions.Check_NullValues(dataTable.Rows[iRow]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(functions.Check_NullValues(dataTable.Rows[iRow]["SORTIERUNG"], "INT")),
                        sFirma = functions.Check_NullValues(dataTable.Rows[iRow]["FIRMA"], "STRING").ToString(),
                        bAktiv = Convert.ToBoolean(functions.Check_NullValues(dataTable.Rows[iRow]["AKTIV"], "BOOL")),
                    };

                    ListFirmen.Add(Firmen_Temp);

                }

                return ListFirmen;

            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // The error is logged and then rethrown unchanged, so callers must handle the
                // exception themselves.
                throw;
            }
        }

        /// <summary>
        /// Firmen ID
        /// </summary>
        /// <param name="Id">ID der Firmen</param>
        /// <param name="sUser">User (für die Historie)</param>
        /// <returns>Firmen</returns>
        public Firmen Get_Firmen(Guid Id, string sUser, string sHotelId = "")
        {
            // Builds a complete Firmen object. With Id equal to Guid.Empty it returns a template
            // for a new company of hotel sHotelId. Otherwise it loads the stored record. The
            // currency always comes from the sHotelId argument, not from the loaded row, and
            // Update_Firmen calls this method without a hotel id.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                Konfiguration.AllgemeinFunctions allgemeinFunctions = new Konfiguration.AllgemeinFunctions();
                MasterLogin.LizenzFunctions lizenzFunctions = new MasterLogin.LizenzFunctions();

                // The currency is read before the object is built so that both the new-record path
                // and the load path carry it.
                Konfiguration.Allgemein.EnumWaehrung enumWaehrung = allgemeinFunctions.Get_Waehrung(sHotelId);

                // Both lists start empty here because Get_Kategorie, Get_KalenderAktiv and
                // Check_Listen call Add on them without creating them.
                Firmen Firmen_Temp = new Firmen
                {
                    L_Z = new List<Zulassen>(),
                    L_K = new List<Kategorie>(),

                    enumWaehrung = enumWaehrung,
                };
                // Guid.Empty marks a new record: defaults come from the hotel configuration
                // instead of FIRMEN rows.
                if (Id != Guid.Empty)
                {
                    System.Data.DataTable dataTable = sqlFunctions.Get_DataFromDatabase("select * from FIRMEN where ID='" + Id.ToString() + "'");
                    // If several rows matched, the last one's values would win. If none matched,
                    // the scalar fields keep their defaults, while categories and calendar are
                    // still read for the passed Id.
                    for (int iRow = 0; iRow < dataTable.Rows.Count; iRow++)
                    {
                        Firmen_Temp.Id = (Guid)functions.Check_NullValues(dataTable.Rows[iRow]["ID"], "GUID");
                        Firmen_Temp.sHotelId = functions.Check_NullValues(dataTable.Rows[iRow]["HOTEL_ID"], "STRING").ToString();

                        Firmen_Temp.bAktiv = Convert.ToBoolean(functions.Check_NullValues(dataTable.Rows[iRow]["AKTIV"], "BOOL"));

                        Firmen_Temp.sFirma = functions.Check_NullValues(dataTable.Rows[iRow]["FIRMA"], "STRING").ToString();
                        Firmen_Temp.sFirmencode = functions.Check_NullValues(dataTable.Rows[iRow]["FIRMENCODE"], "STRING").ToString();
                        Firmen_Temp.iSortierung = Convert.ToInt32(functions.Check_NullValues(dataTable.Rows[iRow]["SORTIERUNG"], "INT"));

                        Firmen_Temp.bRohFunktion = Convert.ToBoolean(functions.Check_NullValues(dataTable.Rows[iRow]["ROHFUNKTION"], "BOOL"));

                        // The stored integers are cast straight to the enum types. No check is
                        // made that the number matches a defined member.
                        Firmen_Temp.enumBerechnung = (Firmen.EnumBerechnung)functions.Check_NullValues(dataTable.Rows[iRow]["BERECHNUNG"], "INT");
                        Firmen_Temp.enumBuchungsauswahl = (Firmen.EnumBuchungsauswahl)functions.Check_NullValues(dataTable.Rows[iRow]["BUCHUNGSAUSWAHL"], "INT");
                        Firmen_Temp.enumBuchungsgarantie = (Firmen.EnumBuchungsgarantie)functions.Check_NullValues(dataTable.Rows[iRow]["BUCHUNGSGARANTIE"], "INT");

                        Firmen_Temp.dPreis1Person = Convert.ToDouble(functions.Check_NullValues(dataTable.Rows[iRow]["PREIS1PERSON"], "DOUBLE"));
                        // The singular column names PREIS2PERSON to PREIS4PERSON map to the plural
                        // properties dPreis2Personen to dPreis4Personen, and Insert_Firmen and
                        // Update_Firmen use the same pairs.
                        Firmen_Temp.dPreis2Personen = Convert.ToDouble(functions.Check_NullValues(dataTable.Rows[iRow]["PREIS2PERSON"], "DOUBLE"));
                        Firmen_Temp.dPreis3Personen = Convert.ToDouble(functions.Check_NullValues(dataTable.Rows[iRow]["PREIS3PERSON"], "DOUBLE"));
                        Firmen_Temp.dPreis4Personen = Convert.ToDouble(functions.Check_NullValues(dataTable.Rows[iRow]["PREIS4PERSON"], "DOUBLE"));

                        // bDurchgehendGueltig must be set before Get_KalenderAktiv runs, because
                        // that method forces every loaded day to active when the flag is true.
                        Firmen_Temp.bDurchgehendGueltig = Convert.ToBoolean(functions.Check_NullValues(dataTable.Rows[iRow]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    // The stored categories and calendar are loaded before Check_Listen.
                    // Check_Listen compares against L_K and L_Z to find what is missing, so the
                    // order matters.
                    Get_Kategorie(ref Firmen_Temp, Id);
                    Get_KalenderAktiv(ref Firmen_Temp, Id);

                    // This step can write new FIRMEN_KATEGORIE and FIRMEN_AKTIV rows, so even a
                    // read of an existing company may change the database.
                    Check_Listen(ref Firmen_Temp, sUser);

                }
                else
                {
                    // The hotel id is set before the two loaders because both read
                    // Firmen_Temp.sHotelId: one for the hotel's category list, the other for the
                    // new year entries.
                    Firmen_Temp.sHotelId = sHotelId;
                    Get_Kategorie(ref Firmen_Temp, Id);
                    Get_KalenderAktiv(ref Firmen_Temp, Id);
                }

                if (Firmen_Temp.L_K != null)
                {
                    // Sorting happens after Check_Listen has added entries, so newly added
                    // categories also appear in name order.
                    Firmen_Temp.L_K = Firmen_Temp.L_K.OrderBy(o => o.sBez).ToList();
                }

                return Firmen_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Neue Firmen in der Datenbank speichern
        /// </summary>
        /// <param name="Firmen_Temp">Ausgefüllt Firmen-Template</param>
        /// <param name="sUser">User (für die Historie)</param>
        /// <param name="bProtokoll">true = Protokoll schreiben</param>
        /// <returns>true = ok</returns>
        public bool Insert_Firmen(Firmen Firmen_Temp, string sUser, bool bProtokoll = true)
        {
            // Inserts a new company with its categories and calendar years. It returns true on
            // success and false when Firmen_Temp is null... no, when anything fails. A null
            // Firmen_Temp skips all work and still returns true.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                bool bError = false;
                if (Firmen_Temp != null)
                {
                    // Any incoming Id is replaced by a fresh GUID. The child rows below use this
                    // same value as their FIRMEN_ID.
                    Firmen_Temp.Id = Guid.NewGuid();

                    // bError is set before the scope opens and cleared only after Complete
                    // succeeds. An exception inside the scope jumps straight to the outer catch,
                    // which also returns false.
                    bError = true;
                    // The writes are committed only if Complete is reached. Whether the main row
                    // and child rows are rolled back together depends on the connections used by
                    // SqlFunctions and Functions enlisting in this ambient transaction.
                    using (TransactionScope transactionScope = new TransactionScope())
                    {
                        // Booleans are written as their ToString text ("True"/"False") and enums
                        // as their integer value. Doubles have a comma replaced by a dot, so 89,5
                        // under a comma-decimal culture becomes 89.5. Creation and change columns
                        // receive the same user and the same current-culture timestamp.
                        string sSql = "insert FIRMEN (ID, HOTEL_ID, AKTIV, FIRMENCODE, FIRMA, SORTIERUNG, ROHFUNKTION, BERECHNUNG, BUCHUNGSAUSWAHL, BUCHUNGSGARANTIE, PREIS1PERSON, PREIS2PERSON, PREIS3PERSON, PREIS4PERSON, DURCHGEHEND_GUELTIG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" +
                        Firmen_Temp.Id.ToString() + "', '" + functions.Check_Eingaben(Firmen_Temp.sHotelId, true, -1) + "', '" + Firmen_Temp.bAktiv.ToString() + "', '" + functions.Check_Eingaben(Firmen_Temp.sFirmencode, true, -1) + "', '" + functions.Check_Eingaben(Firmen_Temp.sFirma, true, -1) + "', '" + Firmen_Temp.iSortierung.ToString() + "', '" + Firmen_Temp.bRohFunktion.ToString() + "', '" +
                        ((int)Firmen_Temp.enumBerechnung).ToString() + "', '" + ((int)Firmen_Temp.enumBuchungsauswahl).ToString() + "', '" + ((int)Firmen_Temp.enumBuchungsgarantie).ToString() + "', '" + Firmen_Temp.dPreis1Person.ToString().Replace(",", ".") + "', '" + Firmen_Temp.dPreis2Personen.ToString().Replace(",", ".") + "', '" + Firmen_Temp.dPreis3Personen.ToString().Replace(",", ".") + "', '" + Firmen_Temp.dPreis4Personen.ToString().Replace(",", ".") + "', '" + Firmen_Temp.bDurchgehendGueltig + "', '" +
                        functions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "')";

                        sqlFunctions.Save_DataToDatabase(sSql, false);

                        if (Firmen_Temp.L_K != null)
                        {
                            for (int i = 0; i < Firmen_Temp.L_K.Count; i++)
                            {
                                // Each category assignment gets its own new row id. Its active
                                // flag is copied from the L_K entry.
                                functions.Insert_Kategorie(Guid.NewGuid(), Firmen_Temp.Id, Firmen_Temp.L_K[i].KId, "FIRMEN_KATEGORIE", "FIRMEN_ID", Firmen_Temp.L_K[i].bAktiv, Firmen_Temp.sHotelId, sUser);
                            }
                        }

                        if (Firmen_Temp.L_Z != null)
                        {
                            for (int i = 0; i < Firmen_Temp.L_Z.Count; i++)
                            {
                                // Each year object is passed whole to Insert_Aktiv with a new row
                                // id. The Id already set on the Zulassen entry is not used here.
                                functions.Insert_Aktiv(Guid.NewGuid(), Firmen_Temp.Id, Firmen_Temp.L_Z[i], "FIRMEN_AKTIV", "FIRMEN_ID", Firmen_Temp.sHotelId, sUser);
                            }
                        }

                        transactionScope.Complete();

                        bError = false;
                    }
                                        
                    // The protocol entry is written after the scope has been disposed, so it is
                    // not part of the transaction. bProtokoll = false suppresses it.
                    if (bProtokoll)
                    {
                        functions.Write_ProtokollDaten(new XmlSerializer(typeof(Firmen)), Firmen_Temp, "ERSTELLEN", "Firmen", sUser, Firmen_Temp.sHotelId, Firmen_Temp.Id.ToString(), "");
                    }

                }
                if (bError)
                {
                    return false;
                }
                return true;

            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Firmen aktualisieren
        /// </summary>
        /// <param name="Firmen_Temp">ausgefülltes Firmentemplate</param>
        /// <param name="sUser">User</param>
        /// <returns>true = ok</returns>
        public bool Update_Firmen(Firmen Firmen_Temp, string sUser)
        {
            // Updates the main row, the category assignments and the calendar of an existing
            // company. It returns false if any of the three writes failed and true otherwise,
            // including when Firmen_Temp is null.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                bool bError = false;
                if (Firmen_Temp != null)
                {
                    // Reloads the stored version through Get_Firmen to compare calendars. This
                    // call can itself insert missing categories or years through Check_Listen.
                    Firmen Firmen_Datenbank = Get_Firmen(Firmen_Temp.Id, sUser);

                    if (Firmen_Temp.L_Z != null)
                    {
                        for (int iJahr = 0; iJahr < Firmen_Temp.L_Z.Count; iJahr++)
                        {
                            if (Firmen_Temp.L_Z[iJahr].L_A != null)
                            {
                                // Nur die Tage speichern welche unterschiedlich sind
                                Firmen_Temp.L_Z[iJahr].L_A = Firmen_Temp.L_Z[iJahr].L_A.Where(x => Firmen_Datenbank.L_Z[iJahr].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }
                    // Each of the three writes has its own try, so a failure in one still lets the
                    // others run. They are not wrapped in a transaction, so earlier writes stay in
                    // place when a later one fails.
                    try
                    {
                        // HOTEL_ID and the creation columns are not part of the update. Values are
                        // formatted the same way as in Insert_Firmen.
                        string sSql = "update FIRMEN set AKTIV='" + Firmen_Temp.bAktiv.ToString() + "', FIRMENCODE='" + functions.Check_Eingaben(Firmen_Temp.sFirmencode, true, -1) + "', FIRMA='" + functions.Check_Eingaben(Firmen_Temp.sFirma, true, -1) + "', SORTIERUNG='" + Firmen_Temp.iSortierung.ToString() + "', ROHFUNKTION='" + Firmen_Temp.bRohFunktion.ToString() + "', BERECHNUNG='" +
                        ((int)Firmen_Temp.enumBerechnung).ToString() + "', BUCHUNGSAUSWAHL='" + ((int)Firmen_Temp.enumBuchungsauswahl).ToString() + "', BUCHUNGSGARANTIE='" + ((int)Firmen_Temp.enumBuchungsgarantie).ToString() + "', PREIS1PERSON='" + Firmen_Temp.dPreis1Person.ToString().Replace(",", ".") + "', PREIS2PERSON='" + Firmen_Temp.dPreis2Personen.ToString().Replace(",", ".") + "', PREIS3PERSON='" + Firmen_Temp.dPreis3Personen.ToString().Replace(",", ".") + "', PREIS4PERSON='" + Firmen_Temp.dPreis4Personen.ToString().Replace(",", ".") + "', DURCHGEHEND_GUELTIG='" + Firmen_Temp.bDurchgehendGueltig + "', GEAENDERT_VON='" +
                        functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() +
                        "' where ID='" + Firmen_Temp.Id.ToString() + "'";

                        sqlFunctions.Save_DataToDatabase(sSql, false);
                    }
                    catch (Exception ex)
                    {
                        functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                        bError = true;
                    }

                    try
                    {
                        // Update_Kategorie receives the whole object together with the assignment
                        // table name.
                        functions.Update_Kategorie(Firmen_Temp, "FIRMEN_KATEGORIE", sUser);
                    }
                    catch (Exception ex)
                    {
                        functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                        bError = true;
                    }
                    try
                    {
                        // Update_Aktiv receives L_Z after the reduction above, so only changed
                        // days reach it.
                        functions.Update_Aktiv(Firmen_Temp, "FIRMEN_AKTIV", sUser);
                    }
                    catch (Exception ex)
                    {
                        functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                        bError = true;
                    }

                    // The protocol is written even when a step failed. It records the reduced day
                    // lists, not the full calendar.
                    functions.Write_ProtokollDaten(new XmlSerializer(typeof(Firmen)), Firmen_Temp, "BEARBEITEN", "Firmen", sUser, Firmen_Temp.sHotelId, Firmen_Temp.Id.ToString(), "");

                }
                if (bError)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Firmen aktualisieren aufgrund der Ausfüllhilfe
        /// </summary>
        /// <param name="Firmen_Temp">ausgefülltes Firmentemplate</param>
        /// <param name="sUser">User</param>
        /// <returns>true = ok</returns>
        public bool Update_FirmenAusfuellhilfe(Firmen Firmen_Temp, string sUser)
        {
            // Applies the fill-in helper. For every stored year inside Ausfuellhilfe_Von to
            // Ausfuellhilfe_Bis, each day whose weekday flag (bMo to bSo) is set receives the
            // company's bAktiv value. Days with an unset weekday flag keep their stored value.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                bool bError = false;
                if (Firmen_Temp != null)
                {
                    if (Firmen_Temp.L_Z != null)
                    {
                        for (int iJahr = 0; iJahr < Firmen_Temp.L_Z.Count; iJahr++)
                        {
                            try
                            {
                                // Years in L_Z outside the helper's range match no value of i and
                                // are not touched.
                                for (int i = Firmen_Temp.Ausfuellhilfe_Von.Year; i <= Firmen_Temp.Ausfuellhilfe_Bis.Year; i++)
                                {
                                    if (Firmen_Temp.L_Z[iJahr].iJahr == i)
                                    {
                                        try
                                        {
                                            DateTime dtVon = Firmen_Temp.Ausfuellhilfe_Von;
                                            DateTime dtBis = Firmen_Temp.Ausfuellhilfe_Bis;

                                            // The range is clipped to each year. For example, Von
                                            // 2024-11-15 and Bis 2025-02-10 give 15 Nov to 31 Dec
                                            // for 2024 and 1 Jan to 10 Feb for 2025.
                                            if (i != Firmen_Temp.Ausfuellhilfe_Von.Year)
                                            {
                                                dtVon = new DateTime(i, 1, 1);
                                            }

                                            if (i != Firmen_Temp.Ausfuellhilfe_Bis.Year)
                                            {
                                                dtBis = new DateTime(i, 12, 31);
                                            }

                                            string sSql = "update FIRMEN_AKTIV set ";
                                            // The loop runs over day-of-year numbers, so 31 Dec is
                                            // day 366 in a leap year and day 365 otherwise.
                                            for (int z = dtVon.DayOfYear; z <= dtBis.DayOfYear; z++)
                                            {
                                                bool bAktiv = false;
                                                DateTime dt = new DateTime(dtVon.Year, 1, 1);

                                                // Rebuilds the date from 1 January plus z - 1 days.
                                                // For example, z = 32 gives 1 February, whose
                                                // weekday then selects the flag.
                                                dt = dt.AddDays(z - 1);

                                                switch (dt.DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        bAktiv = Firmen_Temp.bSo;
                                                        break;

                                                    case DayOfWeek.Monday:
                                                        bAktiv = Firmen_Temp.bMo;
                                                        break;

                                                    case DayOfWeek.Tuesday:
                                                        bAktiv = Firmen_Temp.bDi;
                                                        break;

                                                    case DayOfWeek.Wednesday:
                                                        bAktiv = Firmen_Temp.bMi;
                                                        break;

                                                    case DayOfWeek.Thursday:
                                                        bAktiv = Firmen_Temp.bDo;
                                                        break;

                                                    case DayOfWeek.Friday:
                                                        bAktiv = Firmen_Temp.bFr;
                                                        break;

                                                    case DayOfWeek.Saturday:
                                                        bAktiv = Firmen_Temp.bSa;
                                                        break;
                                                }
                                                if (bAktiv)
                                                {
                                                    // Each day maps to a column named TAG plus the
                                                    // three-digit day number, so day 7 becomes TAG007
                                                    // and day 45 becomes TAG045.
                                                    string sTag = "TAG" + z.ToString().PadLeft(3, '0');
                                                    // The value written is the company's overall bAktiv.
                                                    // The weekday flags only choose which columns are
                                                    // set.
                                                    sSql = sSql + sTag + "='" + Firmen_Temp.bAktiv + "', ";
                                                }

                                            }
                                            // Every day fragment ends with ", ", so the audit
                                            // columns follow directly. When no weekday flag is
                                            // set, the statement still works and only updates the
                                            // audit columns.
                                            sSql = sSql + " GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() +
                                            "' where ID='" + Firmen_Temp.L_Z[iJahr].Id.ToString() + "'";

                                            // One UPDATE is sent per matching year, addressed by
                                            // that year row's own Id.
                                            sqlFunctions.Save_DataToDatabase(sSql, false);
                                        }
                                        catch (Exception ex)
                                        {
                                            functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                                            bError = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                                bError = true;
                            }
                        }
                    }


                    // The protocol is written under the action "BEARBEITEN AUSFUELLHILFE" even if
                    // a year failed.
                    functions.Write_ProtokollDaten(new XmlSerializer(typeof(Firmen)), Firmen_Temp, "BEARBEITEN AUSFUELLHILFE", "Firmen", sUser, Firmen_Temp.sHotelId, Firmen_Temp.Id.ToString(), "");

                }
                if (bError)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Firmen-Daten aus der Datenbank löschen
        /// </summary>
        /// <param name="Firmen_Temp">ausgefülltes Firmendemplate</param>
        /// <param name="sUser">User (für Protokoll)</param>
        public void Delete_Firmen(Firmen Firmen_Temp, string sUser)
        {
            // Deletes the FIRMEN row by Id and logs the removed object as "LOESCHEN". This
            // statement does not address FIRMEN_KATEGORIE or FIRMEN_AKTIV. Errors are logged and
            // rethrown.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                if (Firmen_Temp != null)
                {
                    sqlFunctions.Save_DataToDatabase("delete from FIRMEN where ID='" + Firmen_Temp.Id.ToString() + "'", false);

                    functions.Write_ProtokollDaten(new XmlSerializer(typeof(Firmen)), Firmen_Temp, "LOESCHEN", "Firmen", sUser, Firmen_Temp.sHotelId, Firmen_Temp.Id.ToString(), "");

                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }

        }

        /// <summary>
        /// Kategoriezuweisung
        /// </summary>
        /// <param name="Firmen_Temp">ausgefülltes Firmentemplate</param>
        private void Get_Kategorie(ref Firmen Firmen_Temp, Guid FirmenId)
        {
            // Fills L_K. For a stored company it reads the assignment rows. For a new one it lists
            // every category of the hotel as inactive.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                if (FirmenId != Guid.Empty)
                {
                    // The left join keeps every assignment row even when no matching KATEGORIE row
                    // exists. The display name is taken through Get_BezeichnungZumAnzeigen.
                    System.Data.DataTable dataTable = sqlFunctions.Get_DataFromDatabase("select * from FIRMEN_KATEGORIE left join KATEGORIE on FIRMEN_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where FIRMEN_ID='" + FirmenId.ToString() + "'");
                    for (int iRow = 0; iRow < dataTable.Rows.Count; iRow++)
                    {
                        Kategorie Kategorie_Temp = new Kategorie();

                        // Each entry carries the assignment row id, the category id, the active
                        // flag, the display name and the hotel id taken from the joined row.
                        functions.Add_Kategorie(ref Kategorie_Temp, (Guid)functions.Check_NullValues(dataTable.Rows[iRow]["ID"], "GUID"), (Guid)functions.Check_NullValues(dataTable.Rows[iRow]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(functions.Check_NullValues(dataTable.Rows[iRow]["AKTIV"], "BOOL")), functions.Get_BezeichnungZumAnzeigen(dataTable, iRow), functions.Check_NullValues(dataTable.Rows[iRow]["HOTEL_ID"], "STRING").ToString());

                        Firmen_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
                else
                {
                    Konfiguration.KategorieFunctions kategorieFunctions = new Konfiguration.KategorieFunctions();

                    List<Konfiguration.Kategorie> ListKategorie = kategorieFunctions.Get_Kategorieliste(Firmen_Temp.sHotelId, false, "");
                    if (ListKategorie != null)
                    {
                        for (int iRow = 0; iRow < ListKategorie.Count; iRow++)
                        {
                            Kategorie Kategorie_Temp = new Kategorie();

                            // A new record has no assignment rows yet, so the id is Guid.Empty,
                            // the flag is false and the German name sBezDe is shown.
                            functions.Add_Kategorie(ref Kategorie_Temp, Guid.Empty, ListKategorie[iRow].Id, false, ListKategorie[iRow].sBezDe, Firmen_Temp.sHotelId);

                            Firmen_Temp.L_K.Add(Kategorie_Temp);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Aktive Tage (Kalender) der Firma laden
        /// </summary>
        /// <param name="Firmen_Temp">ausgefülltes Firmentemplate</param>
        private void Get_KalenderAktiv(ref Firmen Firmen_Temp, Guid FirmenId)
        {
            // Fills L_Z with one entry per year from the current year through two years ahead. In
            // 2025, for example, that is JAHR 2025, 2026 and 2027.
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                if (FirmenId != Guid.Empty)
                {
                    // Only year rows inside that three-year window are read, ordered by JAHR.
                    // Update_Firmen relies on this order when it pairs years by position.
                    System.Data.DataTable dataTable = sqlFunctions.Get_DataFromDatabase("select * from FIRMEN_AKTIV where FIRMEN_ID='" + FirmenId.ToString() + "' and JAHR >= '" + DateTime.Now.Year.ToString() + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year.ToString() + "' order by JAHR");
                    for (int iRowYear = 0; iRowYear < dataTable.Rows.Count; iRowYear++)
                    {
                        int iFirstDayOfYear = 1;
                        Zulassen Aktiv_Jahr = new Zulassen
                        {
                            L_A = new List<Aktiv>(),

                            Id = (Guid)functions.Check_NullValues(dataTable.Rows[iRowYear]["ID"], "GUID"),
                            sHotelId = functions.Check_NullValues(dataTable.Rows[iRowYear]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(functions.Check_NullValues(dataTable.Rows[iRowYear]["JAHR"], "INT")),
                        };

                        // For the current year, loading starts at today's day of the year, so past
                        // days are not included. For example, 1 March in a non-leap year is day
                        // 60.
                        if (Aktiv_Jahr.iJahr == DateTime.Now.Year)
                        {
                            iFirstDayOfYear = DateTime.Now.DayOfYear;
                        }
                        // The loop always runs to day 366. In a non-leap year, day 366 becomes 1
                        // January of the next year and is dropped by the year check below.
                        for (int i = iFirstDayOfYear; i <= 366; i++)
                        {
                            string sTag = "TAG" + i.ToString().PadLeft(3, '0');
                            DateTime Datum = new DateTime(Convert.ToInt32(functions.Check_NullValues(dataTable.Rows[iRowYear]["JAHR"], "INT")), 1, 1);
                            Datum = Datum.AddDays(i - 1);
                            // When bDurchgehendGueltig is true, every day counts as active
                            // whatever its TAG column holds.
                            bool bAktiv = Firmen_Temp.bDurchgehendGueltig || Convert.ToBoolean(functions.Check_NullValues(dataTable.Rows[iRowYear][sTag], "BOOL"));

                            if (Datum.Year == Convert.ToInt32(functions.Check_NullValues(dataTable.Rows[iRowYear]["JAHR"], "INT")))
                            {
                                functions.Add_Aktiv(ref Aktiv_Jahr, Datum, bAktiv);
                            }
                        }

                        Firmen_Temp.L_Z.Add(Aktiv_Jahr);
                    }
                }
                else
                {
                    // A new company gets in-memory year entries with fresh ids. Nothing is written
                    // to the database here.
                    for (int iYear = DateTime.Now.Year; iYear <= DateTime.Now.AddYears(2).Year; iYear++)
                    {
                        Zulassen Aktiv_Jahr = new Zulassen
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = Firmen_Temp.sHotelId,
                            iJahr = iYear,

                            L_A = new List<Aktiv>()
                        };

                        DateTime dtVon = new DateTime(iYear, 1, 1);
                        if (Aktiv_Jahr.iJahr == DateTime.Now.Year)
                        {
                            // Using the date part of Now makes the loop include today, because the
                            // comparison ignores the time of day.
                            dtVon = DateTime.Now.Date;
                        }

                        for (DateTime Datum = dtVon; Datum <= new DateTime(iYear, 12, 31); Datum = Datum.AddDays(1))
                        {
                            // Every day takes bDurchgehendGueltig as its flag, so a new calendar
                            // starts either fully active or fully inactive.
                            functions.Add_Aktiv(ref Aktiv_Jahr, Datum, Firmen_Temp.bDurchgehendGueltig);
                        }

                        Firmen_Temp.L_Z.Add(Aktiv_Jahr);
                    }
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Die Listen prüfen und aktualisieren ob z.B. ein neues Feld erfasst wird
        /// </summary>
        /// <param name="Firmen_Temp">ausgefülltes Firmentemplate</param>
        /// <param name="sUser">User</param>
        private void Check_Listen(ref Firmen Firmen_Temp, string sUser)
        {
            // Runs only for stored companies. It adds every hotel category that has no assignment
            // yet, and every year in the three-year window that has no calendar row, writing each
            // addition to the database at once.
            Functions functions = new Functions();

            try
            {
                Konfiguration.KategorieFunctions kategorieFunctions = new Konfiguration.KategorieFunctions();

                List<Konfiguration.Kategorie> ListKategorie_Temp = kategorieFunctions.Get_Kategorieliste(Firmen_Temp.sHotelId, false, "");
                if (ListKategorie_Temp != null)
                {
                    for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                    {
                        // Missing categories are detected by comparing KId with the configured
                        // category Id.
                        if (Firmen_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            Guid Id = Guid.NewGuid();

                            // The new assignment is stored as inactive, and the same Id is used
                            // for the database row and the in-memory entry.
                            functions.Insert_Kategorie(Id, Firmen_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "FIRMEN_KATEGORIE", "FIRMEN_ID", false, Firmen_Temp.sHotelId, sUser);

                            Kategorie Kategorie_Temp = new Kategorie();

                            functions.Add_Kategorie(ref Kategorie_Temp, Id, ListKategorie_Temp[iListKategorie].Id, false, ListKategorie_Temp[iListKategorie].sBezDe, Firmen_Temp.sHotelId);

                            Firmen_Temp.L_K.Add(Kategorie_Temp);
                        }
                    }
                }

                if (Firmen_Temp.L_Z != null)
                {
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        // For example, with stored years 2025 and 2026 in 2025, the window
                        // 2025–2027 leads to a new row for 2027.
                        if (Firmen_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            Guid Id = Guid.NewGuid();

                            Zulassen Aktiv_Jahr = new Zulassen
                            {
                                L_A = new List<Aktiv>(),

                                Id = Id,
                                sHotelId = Firmen_Temp.sHotelId,
                                iJahr = iJahr,
                            };

                            // Insert_Aktiv is called before the days are added, so it receives the
                            // year with an empty day list. The days below exist only in memory.
                            functions.Insert_Aktiv(Id, Firmen_Temp.Id, Aktiv_Jahr, "FIRMEN_AKTIV", "FIRMEN_ID", Firmen_Temp.sHotelId, sUser);

                            DateTime dtVon = new DateTime(iJahr, 1, 1);
                            if (Aktiv_Jahr.iJahr == DateTime.Now.Year)
                            {
                                dtVon = DateTime.Now.Date;
                            }
                            for (DateTime Datum = dtVon; Datum <= new DateTime(iJahr, 12, 31); Datum = Datum.AddDays(1))
                            {
                                // The new days get bDurchgehendGueltig as their flag, starting
                                // today for the current year, as Get_KalenderAktiv does for new
                                // records.
                                functions.Add_Aktiv(ref Aktiv_Jahr, Datum, Firmen_Temp.bDurchgehendGueltig);
                            }

                            Firmen_Temp.L_Z.Add(Aktiv_Jahr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Stores a new order. The comma-separated ids in the first element's sArrayIds set
        /// SORTIERUNG to their position plus one, so "b,a,c" gives b = 1, a = 2 and c = 3. Ids not
        /// found in the list are skipped but still use up a position: "b,x,a" gives b = 1 and a =
        /// 3. A null or empty list does nothing, and sHotelId is used only for error logging.
        /// </summary>
        public void Save_Sortierung(List<Firmen> ListFirmen, string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                if (ListFirmen != null)
                {
                    if (ListFirmen.Count > 0)
                    {
                        string[] sArrayIds = ListFirmen[0].sArrayIds.Split(',');

                        for (int i = 0; i < sArrayIds.Length; i++)
                        {
                            // Both sides are trimmed before comparing, so spaces after the commas
                            // do not prevent a match.
                            Firmen Firmen_Temp = ListFirmen.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                            if (Firmen_Temp != null)
                            {
                                // Each matched company gets its own UPDATE addressed only by Id.
                                // The statements run one by one, without a shared transaction.
                                string sSql = "update FIRMEN set SORTIERUNG='" + (i + 1).ToString() + "' where ID='" + Firmen_Temp.Id.ToString() + "'";

                                sqlFunctions.Save_DataToDatabase(sSql, false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }


    }
}
