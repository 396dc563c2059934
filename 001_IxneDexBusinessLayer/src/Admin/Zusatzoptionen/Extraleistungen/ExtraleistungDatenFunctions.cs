using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Transactions;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen
{
    /// <summary>
    /// Holds no fields, so any instance can serve any call; each method builds its own helpers.
    /// </summary>
    public class ExtraleistungDatenFunctions
    {
        #region Constructors

        public ExtraleistungDatenFunctions() { }
        #endregion

        #region Methods

        /// <summary>
        /// Schnellzugriff speichern
        /// </summary>
        /// <param name="sHotelId">Hotelcode</param>
        /// <param name="sUser">Benutzer</param>
        /// <param name="ExtraleistungId">Id der Extraleistung</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid ExtraleistungId)
        {
            // Records a quick-access entry for editing one extra service, labelled with its German
            // and English names. Errors are logged and swallowed, so a caller never sees a failure
            // from this method.
            var Functions = new Functions();
            try
            {
                // Schnellzugriff speichern
                string sExtraleistungDe = "";
                string sExtraleistungEn = "";
                // Looks up the service by appending an extra Id filter to the query that
                // Get_DatenAusDatenbank builds for the EXTRALEISTUNG table of this hotel.
                var dt = Functions.Get_DatenAusDatenbank(sHotelId, "EXTRALEISTUNG", "and ID='" + ExtraleistungId + "'");
                // When no row is found the names stay empty, and the entry is still written,
                // labelled "Extra-Leistung ()" and "Extra service ()".
                if (dt != null && dt.Rows.Count > 0)
                {
                    sExtraleistungDe = Functions.Check_NullValues(dt.Rows[0]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    sExtraleistungEn = Functions.Check_NullValues(dt.Rows[0]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                }

                // The entry is keyed by the area "ExtraleistungDaten", the action "Edit" and the
                // service Id as text; the fifth argument is passed as an empty string.
                Functions.Set_Schnellzugriff(sHotelId, "ExtraleistungDaten", "Edit", ExtraleistungId.ToString(), "", sUser, "Extra-Leistung (" + sExtraleistungDe + ")", "Extra service (" + sExtraleistungEn + ")");
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Extraleistung auslesen
        /// </summary>
        /// <param name="sHotelId">Hotelcode</param>
        /// <returns></returns>
        public List<ExtraleistungDaten> Get_Extraleistungen(string sHotelId)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Returns the overview list of all services of one hotel in stored sort order. Only
            // list columns are mapped; maximum count, description, categories, calendar and images
            // are not read here, so those members keep their defaults. Errors are logged and
            // rethrown.
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                // Variablendeklaration
                DataTable dtExtraleistungen;
                // An empty result table yields an empty list, not null.
                List<ExtraleistungDaten> ExtraleistungenListe = new List<ExtraleistungDaten>();

                // The hotel code passes through Check_Eingaben before it is placed into the quoted
                // filter; ordering by SORTIERUNG gives the sequence that Save_Sortierung writes.
                dtExtraleistungen = SqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                // Loop durch die Daten
                for (int x = 0; x < dtExtraleistungen.Rows.Count; x++)
                {
                    // Die Daten der Liste anfügen
                    ExtraleistungenListe.Add(new ExtraleistungDaten
                    {
                        Id = (Guid)Functions.Check_NullValues(dtExtraleistungen.Rows[x]["ID"], "GUID"),
                        sHotelId = Functions.Check_NullValues(dtExtraleistungen.Rows[x]["HOTEL_ID"], "STRING").ToString(),
                        GruppeId = (Guid)Functions.Check_NullValues(dtExtraleistungen.Rows[x]["GRUPPE_ID"], "GUID"),
                        iSortierung = Convert.ToInt32(Functions.Check_NullValues(dtExtraleistungen.Rows[x]["SORTIERUNG"], "INT")),
                        sBezDe = Functions.Get_BezeichnungZumAnzeigen(dtExtraleistungen, x),
                        sMapping = Functions.Check_NullValues(dtExtraleistungen.Rows[x]["MAPPING"], "STRING").ToString(),
                        bBuchungPflicht = Convert.ToBoolean(Functions.Check_NullValues(dtExtraleistungen.Rows[x]["BUCHUNG_PFLICHT"], "BOOL")),
                        bBuchungZimmerpreis = Convert.ToBoolean(Functions.Check_NullValues(dtExtraleistungen.Rows[x]["BUCHUNG_ZIMMERPREIS"], "BOOL")),
                        dPreis = Convert.ToDouble(Functions.Check_NullValues(dtExtraleistungen.Rows[x]["PREIS"], "DOUBLE")),
                        enumPreisgestaltung = (ExtraleistungDaten.EnumPreisgestaltung)Functions.Check_NullValues(dtExtraleistungen.Rows[x]["PREISGESTALTUNG"], "INT"),
                        bDurchgehendGueltig = Convert.ToBoolean(Functions.Check_NullValues(dtExtraleistungen.Rows[x]["DURCHGEHEND_GUELTIG"], "BOOL"))
                    });
                }
                return ExtraleistungenListe;
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Extraleistung auslesen
        /// </summary>
        /// <param name="Id">Id der Extraleistung</param>
        /// <param name="sPfad">Serverpfad Rootordner Partnerseite</param>
        /// <param name="sHotelId">Hotelcode</param>
        /// <param name="sUser">Benuter</param>
        /// <returns></returns>
        public ExtraleistungDaten Get_Extraleistung(Guid Id, string sPfad, string sHotelId, string sUser)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Builds the full edit model. Both the stored and the new path then add the active
            // languages, the group choices for a drop-down, and sort the categories by name.
            // Errors are logged and rethrown, which is what makes Update_Extraleistung fall into
            // its outer catch when the reload fails.
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                ExtraleistungGruppeFunctions ExtraleistungGruppeFunctions = new ExtraleistungGruppeFunctions();
                ExtraleistungDaten Extraleistung_Temp = new ExtraleistungDaten();
                // The lists are created up front because Get_Kategorie, Get_KalenderAktiv and
                // Check_Listen call Add on L_K and L_Z without creating them.
                Extraleistung_Temp.L_Z = new List<Zulassen>();
                Extraleistung_Temp.L_K = new List<Kategorie>();
                Extraleistung_Temp.L_B = new List<Bild>();
                // Filled further down from the hotel's service groups.
                Extraleistung_Temp.L_Gruppe = new List<System.Web.Mvc.SelectListItem>();

                // Extraleistung laden
                if (Id != Guid.Empty)
                {
                    // The row is read by Id alone; the hotel code is not part of this filter.
                    DataTable dtExtraleistung = SqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG where ID='" + Id + "'");
                    // With no matching row the loop does nothing and the model keeps default
                    // values, yet categories and calendar are still loaded for the requested Id.
                    // If several rows matched, the last one would win.
                    for (int x = 0; x < dtExtraleistung.Rows.Count; x++)
                    {
                        // Grunddaten der Extraleistung laden
                        Extraleistung_Temp.Id = (Guid)Functions.Check_NullValues(dtExtraleistung.Rows[x]["ID"], "GUID");
                        Extraleistung_Temp.sHotelId = Functions.Check_NullValues(dtExtraleistung.Rows[x]["HOTEL_ID"], "STRING").ToString();
                        Extraleistung_Temp.GruppeId = (Guid)Functions.Check_NullValues(dtExtraleistung.Rows[x]["GRUPPE_ID"], "GUID");
                        // These helpers return the model with names and descriptions filled from
                        // row x, so the result is assigned back to the same variable.
                        Extraleistung_Temp = Functions.Get_BezeichnungFuerEdit(Extraleistung_Temp, dtExtraleistung, x);
                        Extraleistung_Temp = Functions.Get_BeschreibungFuerEdit(Extraleistung_Temp, dtExtraleistung, x);
                        Extraleistung_Temp.sMapping = Functions.Check_NullValues(dtExtraleistung.Rows[x]["MAPPING"], "STRING").ToString();
                        Extraleistung_Temp.iSortierung = Convert.ToInt32(Functions.Check_NullValues(dtExtraleistung.Rows[x]["SORTIERUNG"], "INT"));
                        Extraleistung_Temp.enumPreisgestaltung = (ExtraleistungDaten.EnumPreisgestaltung)Functions.Check_NullValues(dtExtraleistung.Rows[x]["PREISGESTALTUNG"], "INT");
                        Extraleistung_Temp.iMaxAnzahl = Convert.ToInt32(Functions.Check_NullValues(dtExtraleistung.Rows[x]["ANZAHL"], "INT"));
                        Extraleistung_Temp.bBuchungPflicht = Convert.ToBoolean(Functions.Check_NullValues(dtExtraleistung.Rows[x]["BUCHUNG_PFLICHT"], "BOOL"));
                        Extraleistung_Temp.bBuchungZimmerpreis = Convert.ToBoolean(Functions.Check_NullValues(dtExtraleistung.Rows[x]["BUCHUNG_ZIMMERPREIS"], "BOOL"));
                        Extraleistung_Temp.dPreis = Convert.ToDouble(Functions.Check_NullValues(dtExtraleistung.Rows[x]["PREIS"], "DOUBLE"));
                        // bDurchgehendGueltig has to be read before Get_KalenderAktiv runs,
                        // because that method marks every day active when it is set. Check_Listen
                        // has to follow both list loaders, since it compares them with the hotel's
                        // categories and the three-year window and inserts what is absent, so
                        // opening a stored service can write rows.
                        Extraleistung_Temp.bDurchgehendGueltig = Convert.ToBoolean(Functions.Check_NullValues(dtExtraleistung.Rows[x]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }
                    // Kategorien laden
                    Get_Kategorie(ref Extraleistung_Temp, Id);
                    // Kalender-Aktiv laden
                    Get_KalenderAktiv(ref Extraleistung_Temp, Id);
                    // Bilder laden
                    Extraleistung_Temp.L_B = Functions.Get_BilderListe(Extraleistung_Temp.Id, sPfad, sHotelId);
                    // Listen prüfen
                    Check_Listen(ref Extraleistung_Temp, sUser);
                }
                else
                {
                    // Ansonsten eine neue Guid holen
                    Extraleistung_Temp.Id = Guid.NewGuid();
                    // The hotel code is set before Get_KalenderAktiv and Get_Kategorie, which read
                    // it from the model. Both still receive the parameter Id, which is Guid.Empty
                    // here, so they take their branches for a new service instead of querying with
                    // the freshly generated Id.
                    Extraleistung_Temp.sHotelId = sHotelId;
                    // maximale Anzahl vorbelegen
                    Extraleistung_Temp.iMaxAnzahl = 1;
                    // Mappingcode holen
                    Extraleistung_Temp.sMapping = Functions.Get_NaechsterMappingcode(sHotelId, "EXTRALEISTUNG");
                    // Kalender-Aktiv laden
                    Get_KalenderAktiv(ref Extraleistung_Temp, Id);
                    // Kategorien laden
                    Get_Kategorie(ref Extraleistung_Temp, Id);
                }

                // die Aktiven Sprachen auslesen
                Extraleistung_Temp = Functions.Get_AktiveSprachen(Extraleistung_Temp, sHotelId);

                // Extraleistungsgruppen laden und nach SelectList umwandeln
                List<ExtraleistungGruppe> ExtraleistungsGruppen = ExtraleistungGruppeFunctions.Get_ExtraleistungGruppen(sHotelId);
                // A null group list leaves the drop-down empty; each entry shows the German name
                // and carries the group Id as text.
                if (ExtraleistungsGruppen != null)
                {
                    for (int iCount = 0; iCount < ExtraleistungsGruppen.Count; iCount++)
                    {
                        Extraleistung_Temp.L_Gruppe.Add(new System.Web.Mvc.SelectListItem { Text = ExtraleistungsGruppen[iCount].sBezDe, Value = ExtraleistungsGruppen[iCount].Id.ToString() });
                    }
                }

                // Sortieren der Kategorie by Bezeichnung-KategorieName
                if (Extraleistung_Temp.L_K != null)
                {
                    // Sorting comes last so categories appended by Check_Listen also end up in
                    // name order; OrderBy builds a new list.
                    Extraleistung_Temp.L_K = Extraleistung_Temp.L_K.OrderBy(o => o.sBez).ToList();
                }

                return Extraleistung_Temp;
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Extraleistung einfügen
        /// </summary>
        /// <param name="Extraleistung_Temp">Daten</param>
        /// <param name="bProtokoll">Soll eine Protokollierung stattfinden</param>
        /// <returns></returns>
        public bool Insert_Extraleistung(ExtraleistungDaten Extraleistung_Temp, string sUser, bool bProtokoll = true)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Writes a new service with its category links and calendar years in one
            // TransactionScope. Returns true on success and false on any exception; a null model
            // writes nothing and returns true. The protocol entry is written after the scope has
            // been left.
            SqlFunctions SqlFunctions = new SqlFunctions();
            bool bFehler;
            string sSql;
            try
            {
                bFehler = false;
                // Inside this branch the model's Id is replaced by a new Guid on the passed
                // object, including an Id generated earlier by Get_Extraleistung, so the caller
                // sees the stored Id afterwards.
                if (Extraleistung_Temp != null)
                {
                    // Neue Guid holen
                    Extraleistung_Temp.Id = Guid.NewGuid();
                    // The flag is raised before the scope and cleared only after Complete, so any
                    // path that leaves the block early keeps the result false.
                    bFehler = true;
                    // The main row, the category links and the calendar years commit together only
                    // when Complete is reached; disposing the scope without it rolls back the work
                    // of enlisted connections.
                    using (TransactionScope tr = new TransactionScope())
                    {
                        // INSERT-Anweisung generiern
                        sSql = "insert EXTRALEISTUNG (";
                        sSql += "ID, ";
                        sSql += "HOTEL_ID, ";
                        // The name and description columns come from Get_BezeichnungSqlInsert and
                        // Get_BeschreibungSqlInsert; their values come from Get_SqlBezeichnung and
                        // Get_SqlBeschreibung below and must match them in count and order.
                        sSql += Functions.Get_BezeichnungSqlInsert(true) + ", ";
                        sSql += Functions.Get_BeschreibungSqlInsert(true) + ", ";
                        sSql += "SORTIERUNG, ";
                        sSql += "PREISGESTALTUNG, ";
                        sSql += "ANZAHL, ";
                        sSql += "MAPPING, ";
                        sSql += "BUCHUNG_PFLICHT, ";
                        sSql += "BUCHUNG_ZIMMERPREIS, ";
                        sSql += "PREIS, ";
                        sSql += "DURCHGEHEND_GUELTIG, ";
                        sSql += "ERFASST_VON, ";
                        sSql += "ERFASST_DATUM, ";
                        sSql += "GEAENDERT_VON, ";
                        sSql += "GEAENDERT_DATUM, ";
                        sSql += "GRUPPE_ID";
                        // Opens the first value with a quote; each later piece closes the previous
                        // value and opens the next, except around the name and description
                        // fragments, which are appended here without surrounding quotes.
                        sSql += ") values('";
                        sSql += Extraleistung_Temp.Id + "', '";
                        sSql += Functions.Check_Eingaben(Extraleistung_Temp.sHotelId, true, -1) + "', ";
                        sSql += Functions.Get_SqlBezeichnung(Extraleistung_Temp) + ", ";
                        sSql += Functions.Get_SqlBeschreibung(Extraleistung_Temp) + ", '";
                        sSql += Extraleistung_Temp.iSortierung + "', '";
                        // The pricing enum is stored as its integer value.
                        sSql += (int)Extraleistung_Temp.enumPreisgestaltung + "', '";
                        sSql += Extraleistung_Temp.iMaxAnzahl + "', '";
                        sSql += Functions.Check_Eingaben(Extraleistung_Temp.sMapping, true, -1) + "', '";
                        // A bool concatenates as "True" or "False".
                        sSql += Extraleistung_Temp.bBuchungPflicht + "', '";
                        sSql += Extraleistung_Temp.bBuchungZimmerpreis + "', '";
                        // double.ToString() follows the current culture; replacing the comma turns
                        // a German-style "12,5" into "12.5".
                        sSql += Extraleistung_Temp.dPreis.ToString().Replace(",", ".") + "', '";
                        sSql += Extraleistung_Temp.bDurchgehendGueltig + "', '";
                        sSql += Functions.Check_Eingaben(sUser, true, -1) + "', '";
                        // DateTime.Now is written in the current culture's default text format;
                        // creation and change stamps get the same user and, from two separate
                        // reads of the clock, nearly the same moment.
                        sSql += DateTime.Now + "', '";
                        sSql += Functions.Check_Eingaben(sUser, true, -1) + "', '";
                        sSql += DateTime.Now + "', '";
                        // GruppeId closes the value list, matching GRUPPE_ID as the last column.
                        sSql += Extraleistung_Temp.GruppeId + "')";

                        // Daten in die Datenbank schreiben
                        SqlFunctions.Save_DataToDatabase(sSql, false);

                        // Kategorien schreiben
                        if (Extraleistung_Temp.L_K != null)
                        {
                            // Loop durch die Liste
                            for (int iCountKategorie = 0; iCountKategorie < Extraleistung_Temp.L_K.Count; iCountKategorie++)
                            {
                                // Die Daten in die Datenbank schreiben
                                Functions.Insert_Kategorie(Guid.NewGuid(), Extraleistung_Temp.Id, Extraleistung_Temp.L_K[iCountKategorie].KId, "EXTRALEISTUNG_KATEGORIE", "EXTRALEISTUNG_ID", Extraleistung_Temp.L_K[iCountKategorie].bAktiv, Extraleistung_Temp.sHotelId, sUser);
                            }
                        }
                        // aktive Tage schreiben
                        if (Extraleistung_Temp.L_Z != null)
                        {
                            // Loop durch die Liste
                            for (int iCountJahre = 0; iCountJahre < Extraleistung_Temp.L_Z.Count; iCountJahre++)
                            {
                                // Die Daten in die Datenbank schreiben
                                Functions.Insert_Aktiv(Guid.NewGuid(), Extraleistung_Temp.Id, Extraleistung_Temp.L_Z[iCountJahre], "EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID", Extraleistung_Temp.sHotelId, sUser);
                            }
                        }
                        // Reached only after the main row, every category link and every calendar
                        // year were written. Each category gets a fresh link Id, so Guid.Empty
                        // link Ids from Get_Kategorie are never stored, and each year object is
                        // handed whole to Insert_Aktiv.
                        tr.Complete();
                        bFehler = false;
                    }

                    // Logging happens after the commit and can be turned off by passing false; the
                    // logged XML holds the model with its new Id.
                    if (bProtokoll)
                    {
                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(ExtraleistungDaten)), Extraleistung_Temp, "ERSTELLEN", "Extraleistung-Daten", sUser, Extraleistung_Temp.sHotelId, Extraleistung_Temp.Id.ToString());
                    }
                }

                if (bFehler) { return false; } else { return true; }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Any exception, including one from the transaction, is logged under the model's
                // hotel code and reported as false.
                return false;
            }
        }

        /// <summary>
        /// Extraleistung bearbeiten
        /// </summary>
        /// <param name="Extraleistung_Temp">Daten</param>
        /// <param name="sPfad">Serverpfad Rootordner Partnerseite</param>
        /// <returns></returns>
        public bool Update_Extraleistung(ExtraleistungDaten Extraleistung_Temp, string sPfad, string sUser)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Writes changes to a stored service in three steps: main row, category links,
            // calendar days. Each step has its own try, so a failure is logged, sets bFehler and
            // the later steps still run; with no enclosing transaction, steps that succeeded stay
            // written. Returns false if any step failed.
            SqlFunctions SqlFunctions = new SqlFunctions();
            bool bFehler;
            string sSql;
            // Holds the stored state, reloaded through Get_Extraleistung, which the incoming
            // calendar is compared against.
            ExtraleistungDaten Extraleistung_Datenbank;
            try
            {
                bFehler = false;
                // A null model skips every write and returns true.
                if (Extraleistung_Temp != null)
                {
                    // Extraleistung-Datenbank laden
                    Extraleistung_Datenbank = Get_Extraleistung(Extraleistung_Temp.Id, sPfad, Extraleistung_Temp.sHotelId, sUser);
                    // Tage-Aktiv Jahr/Monat Überschneidungen entfernen 
                    if (Extraleistung_Temp.L_Z != null)
                    {
                        // Years are paired by list position, not by iJahr, so the incoming and
                        // reloaded calendars must hold the same years in the same order; an
                        // incoming list longer than the stored one throws into the outer catch.
                        for (int iJahr = 0; iJahr < Extraleistung_Temp.L_Z.Count; iJahr++)
                        {
                            if (Extraleistung_Temp.L_Z[iJahr].L_A != null)
                            {
                                // Keeps only days whose flag differs from the stored flag for the
                                // same date. Example: incoming 5 Jan active, stored 5 Jan
                                // inactive, kept; incoming 6 Jan active, stored 6 Jan active,
                                // dropped. Days without a stored counterpart are dropped too, so
                                // Update_Aktiv gets only changed days and the logged model carries
                                // this reduced list.
                                Extraleistung_Temp.L_Z[iJahr].L_A = Extraleistung_Temp.L_Z[iJahr].L_A.Where(x => Extraleistung_Datenbank.L_Z[iJahr].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }
                    try
                    {
                        // UPDATE-Anweisung generiern
                        sSql = "update EXTRALEISTUNG set ";
                        // The name and description set fragments come from
                        // Get_BezeichnungSqlUpdate and Get_BeschreibungSqlUpdate and are inserted
                        // as returned.
                        sSql += Functions.Get_BezeichnungSqlUpdate(Extraleistung_Temp) + ", ";
                        sSql += Functions.Get_BeschreibungSqlUpdate(Extraleistung_Temp) + ", ";
                        sSql += "GRUPPE_ID='" + Extraleistung_Temp.GruppeId + "', ";
                        sSql += "SORTIERUNG='" + Extraleistung_Temp.iSortierung + "', ";
                        sSql += "PREISGESTALTUNG='" + (int)Extraleistung_Temp.enumPreisgestaltung + "', ";
                        sSql += "ANZAHL='" + Extraleistung_Temp.iMaxAnzahl + "', ";
                        sSql += "MAPPING='" + Functions.Check_Eingaben(Extraleistung_Temp.sMapping, true, -1) + "', ";
                        sSql += "BUCHUNG_PFLICHT='" + Extraleistung_Temp.bBuchungPflicht + "', ";
                        sSql += "BUCHUNG_ZIMMERPREIS='" + Extraleistung_Temp.bBuchungZimmerpreis + "', ";
                        // Same culture handling as in the insert: a comma decimal separator
                        // becomes a dot.
                        sSql += "PREIS='" + Extraleistung_Temp.dPreis.ToString().Replace(",", ".") + "', ";
                        sSql += "DURCHGEHEND_GUELTIG='" + Extraleistung_Temp.bDurchgehendGueltig + "', ";
                        // Only the change stamp is written; ERFASST_VON and ERFASST_DATUM keep
                        // their insert values.
                        sSql += "GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) + "', ";
                        sSql += "GEAENDERT_DATUM='" + DateTime.Now + "' ";
                        // The row is chosen by Id only.
                        sSql += "where ID='" + Extraleistung_Temp.Id + "'";
                        // Daten in die Datenbank schreiben
                        SqlFunctions.Save_DataToDatabase(sSql, false);
                    }
                    catch (Exception ex)
                    {
                        // Fehlerprotokoll schreiben
                        Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bFehler = true;
                    }
                    // Kategorien schreiben
                    try
                    {
                        // Receives the whole model and the link table name.
                        Functions.Update_Kategorie(Extraleistung_Temp, "EXTRALEISTUNG_KATEGORIE", sUser);
                    }
                    catch (Exception ex)
                    {
                        // Fehlerprotokoll schreiben
                        Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bFehler = true;
                    }
                    // aktive Tage schreiben
                    try
                    {
                        // Receives the model whose calendar was reduced to changed days above.
                        Functions.Update_Aktiv(Extraleistung_Temp, "EXTRALEISTUNG_AKTIV", sUser);
                    }
                    catch (Exception ex)
                    {
                        // Fehlerprotokoll schreiben
                        Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bFehler = true;
                    }
                    // The protocol entry is written even when one of the steps set bFehler.
                    Functions.Write_ProtokollDaten(new XmlSerializer(typeof(ExtraleistungDaten)), Extraleistung_Temp, "BEARBEITEN", "Extraleistung-Daten", sUser, Extraleistung_Temp.sHotelId, Extraleistung_Temp.Id.ToString());
                }
                if (bFehler) { return false; } else { return true; }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Covers the reload and the change filter; any failure there reports false.
                return false;
            }
        }

        /// <summary>
        /// Extraleistung-Ausfüllhilfe bearbeiten
        /// </summary>
        /// <param name="Extraleistung_Temp">Daten</param>
        /// <param name="sUser">Benutzer</param>
        /// <returns></returns>
        public bool Update_ExtraleistungAusfuellhilfe(ExtraleistungDaten Extraleistung_Temp, string sUser)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Sets the single flag bAktiv on every day between Ausfuellhilfe_Von and
            // Ausfuellhilfe_Bis whose weekday is ticked in bMo to bSo, sending one UPDATE per
            // stored year row. Years are handled independently: a failing year is logged, marks
            // the result false, and the remaining years continue.
            SqlFunctions SqlFunctions = new SqlFunctions();
            bool bFehler;
            string sSql;
            try
            {
                bFehler = false;
                // A null model writes nothing and returns true.
                if (Extraleistung_Temp != null)
                {
                    // aktive Tage schreiben
                    if (Extraleistung_Temp.L_Z != null)
                    {
                        // für jedes Jahr einzeln prüfen
                        for (int iCountJahr = 0; iCountJahr < Extraleistung_Temp.L_Z.Count; iCountJahr++)
                        {
                            // Ist das aktuelle Jahr im gewählten Zeitraum?
                            try
                            {
                                // Each calendar year of the model is checked against every year of
                                // the range; years outside the range are not touched.
                                for (int iJahr = Extraleistung_Temp.Ausfuellhilfe_Von.Year; iJahr <= Extraleistung_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    if (Extraleistung_Temp.L_Z[iCountJahr].iJahr == iJahr)
                                    {
                                        try
                                        {
                                            // von/bis-Datum angleichen
                                            DateTime dtVon = Extraleistung_Temp.Ausfuellhilfe_Von;
                                            DateTime dtBis = Extraleistung_Temp.Ausfuellhilfe_Bis;
                                            // The range is clipped to the year in hand. Example:
                                            // Von 15 Nov 2024 and Bis 10 Feb 2025 give 15 Nov to
                                            // 31 Dec for 2024 and 1 Jan to 10 Feb for 2025; a year
                                            // strictly between the two would get 1 Jan to 31 Dec.
                                            if (iJahr != Extraleistung_Temp.Ausfuellhilfe_Von.Year)
                                            {
                                                dtVon = new DateTime(iJahr, 1, 1);
                                            }
                                            if (iJahr != Extraleistung_Temp.Ausfuellhilfe_Bis.Year)
                                            {
                                                dtBis = new DateTime(iJahr, 12, 31);
                                            }
                                            // Tage-Aktiv schreiben
                                            sSql = "update EXTRALEISTUNG_AKTIV set ";
                                            // Walks day numbers inside the year; 15 Nov 2024 is
                                            // day 320 and 31 Dec 2024 is day 366, since 2024 is a
                                            // leap year.
                                            for (int iTag = dtVon.DayOfYear; iTag <= dtBis.DayOfYear; iTag++)
                                            {
                                                // prüfen ob der Wochentag gewählt ist
                                                bool bWochentag = false;
                                                // Rebuilds the date as 1 January plus iTag minus one
                                                // to read its weekday.
                                                switch ((new DateTime(dtVon.Year, 1, 1)).AddDays(iTag - 1).DayOfWeek)
                                                {
                                                    // Each weekday maps to its own flag; a day whose
                                                    // weekday is not ticked keeps its stored column
                                                    // value.
                                                    case DayOfWeek.Sunday:
                                                        bWochentag = Extraleistung_Temp.bSo;
                                                        break;
                                                    case DayOfWeek.Monday:
                                                        bWochentag = Extraleistung_Temp.bMo;
                                                        break;
                                                    case DayOfWeek.Tuesday:
                                                        bWochentag = Extraleistung_Temp.bDi;
                                                        break;
                                                    case DayOfWeek.Wednesday:
                                                        bWochentag = Extraleistung_Temp.bMi;
                                                        break;
                                                    case DayOfWeek.Thursday:
                                                        bWochentag = Extraleistung_Temp.bDo;
                                                        break;
                                                    case DayOfWeek.Friday:
                                                        bWochentag = Extraleistung_Temp.bFr;
                                                        break;
                                                    case DayOfWeek.Saturday:
                                                        bWochentag = Extraleistung_Temp.bSa;
                                                        break;
                                                }
                                                // SQL-Anweisung für Tage zusammenfügen
                                                if (bWochentag)
                                                {
                                                    // Day columns are named TAG plus a three-digit day
                                                    // number, so day 5 becomes TAG005 and day 320
                                                    // TAG320.
                                                    string sTagField = "TAG" + iTag.ToString().PadLeft(3, '0');
                                                    // Every ticked day gets the same value, written as
                                                    // "True" or "False".
                                                    sSql += sTagField + "='" + Extraleistung_Temp.bAktiv + "', ";
                                                }
                                            }

                                            // If no day in the range has a ticked weekday, the
                                            // statement only updates the change stamp.
                                            sSql += " GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) + "', ";
                                            sSql += "GEAENDERT_DATUM='" + DateTime.Now + "' ";
                                            // The target is the stored year row whose Id the
                                            // model's calendar entry carries.
                                            sSql += "where ID='" + Extraleistung_Temp.L_Z[iCountJahr].Id + "'";

                                            // Die Daten in die Datenbank schreiben
                                            SqlFunctions.Save_DataToDatabase(sSql, false);
                                        }
                                        catch (Exception ex)
                                        {
                                            // Fehlerprotokoll schreiben
                                            Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            // Only this year's statement failed; the loop goes on
                                            // with the next year.
                                            bFehler = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Fehlerprotokoll schreiben
                                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                // Catches failures while reading the range or the year list for
                                // this entry.
                                bFehler = true;
                            }
                        }
                    }
                    // Written after all years, also when one of them failed.
                    Functions.Write_ProtokollDaten(new XmlSerializer(typeof(ExtraleistungDaten)), Extraleistung_Temp, "BEARBEITEN AUSFUELLHILFE", "Extraleistung-Daten", sUser, Extraleistung_Temp.sHotelId, Extraleistung_Temp.Id.ToString());
                }
                if (bFehler) { return false; } else { return true; }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Extraleistung Löschung
        /// </summary>
        /// <param name="Extraleistung_Temp">Daten</param>
        /// <param name="sPfad">Serverpfad Rootordner Partnerseite</param>
        /// <returns></returns>
        public bool Delete_Extraleistung(ExtraleistungDaten Extraleistung_Temp, string sPfad, string sUser)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Removes the main service row and the service's image folder inside a
            // TransactionScope, then writes a deletion protocol entry. Returns false on any
            // exception and true otherwise, also for a null model, which deletes nothing.
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                bool bFehler = false;
                if (Extraleistung_Temp != null)
                {
                    bFehler = true;
                    // The scope covers the database delete; the folder removal is file-system work
                    // and is not undone if the scope rolls back.
                    using (TransactionScope tr = new TransactionScope())
                    {
                        // DELETE-Anweisung starten
                        SqlFunctions.Save_DataToDatabase("delete from EXTRALEISTUNG where ID='" + Extraleistung_Temp.Id + "'", false);

                        // Bilder_Datei löschen
                        if (System.IO.Directory.Exists(sPfad + "\\" + Extraleistung_Temp.Id.ToString()))
                        {
                            // Removes the folder sPfad\Id and everything below it; an absent
                            // folder is skipped by the check above.
                            Directory.Delete(sPfad + "\\" + Extraleistung_Temp.Id.ToString(), true);
                        }
                        // Reached only after both the row delete and the folder removal succeeded.
                        tr.Complete();
                        bFehler = false;
                    }
                    // Logs the model as it was passed in, after the scope has been left.
                    Functions.Write_ProtokollDaten(new XmlSerializer(typeof(ExtraleistungDaten)), Extraleistung_Temp, "LOESCHEN", "Extraleistung-Daten", sUser, Extraleistung_Temp.sHotelId, Extraleistung_Temp.Id.ToString());
                }
                if (bFehler) { return false; } else { return true; }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Kategorien laden
        /// </summary>
        /// <param name="Extraleistung_Temp">Extraleistungsdaten</param>
        /// <param name="ExtraleistungId">Id der Extraleistung</param>
        public void Get_Kategorie(ref ExtraleistungDaten Extraleistung_Temp, Guid ExtraleistungId)
        {
            // Appends categories to the model's L_K, which must already exist. Errors are logged
            // and rethrown.
            Functions Functions = new Functions();
            SqlFunctions sqlSqlFunctions = new SqlFunctions();
            try
            {
                // A stored service reads its link rows joined with category data; Guid.Empty lists
                // every category of the hotel as unlinked and inactive.
                if (ExtraleistungId != Guid.Empty)
                {
                    // Kategorie zur Extraleistung laden
                    DataTable dtKategorie_Kat2 = sqlSqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG_KATEGORIE left join KATEGORIE on EXTRALEISTUNG_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where EXTRALEISTUNG_ID='" + ExtraleistungId + "'");
                    // Each joined row becomes a Kategorie with the row's ID, its KATEGORIE_ID, the
                    // AKTIV flag, a display name from Get_BezeichnungZumAnzeigen and the hotel
                    // code; the left join keeps link rows even without a matching KATEGORIE row.
                    for (int iCount = 0; iCount < dtKategorie_Kat2.Rows.Count; iCount++)
                    {
                        // die Kategorie ausfüllen
                        Kategorie Kategorie_Temp = new Kategorie();
                        Functions.Add_Kategorie(ref Kategorie_Temp, (Guid)Functions.Check_NullValues(dtKategorie_Kat2.Rows[iCount]["ID"], "GUID"), (Guid)Functions.Check_NullValues(dtKategorie_Kat2.Rows[iCount]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(Functions.Check_NullValues(dtKategorie_Kat2.Rows[iCount]["AKTIV"], "BOOL")), Functions.Get_BezeichnungZumAnzeigen(dtKategorie_Kat2, iCount), Functions.Check_NullValues(dtKategorie_Kat2.Rows[iCount]["HOTEL_ID"], "STRING").ToString());
                        // Kategorie der Liste anfügen
                        Extraleistung_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
                else
                {
                    // Alle Kategotien Laden und auf Inaktiv setzem
                    IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();
                    // Reads the hotel's categories through KategorieFunctions, so the model's
                    // hotel code must be set before this call.
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> ListKategorie_Temp = KategorieFunctions.Get_Kategorieliste(Extraleistung_Temp.sHotelId, false, "");
                    // A null list adds nothing.
                    if (ListKategorie_Temp != null)
                    {
                        for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                        {
                            Kategorie Kategorie_Temp = new Kategorie();
                            // The link Id is Guid.Empty because no link row exists yet;
                            // Insert_Extraleistung gives each category a fresh link Id when it
                            // writes them.
                            Functions.Add_Kategorie(ref Kategorie_Temp, Guid.Empty, ListKategorie_Temp[iListKategorie].Id, false, ListKategorie_Temp[iListKategorie].sBezDe, Extraleistung_Temp.sHotelId);
                            Extraleistung_Temp.L_K.Add(Kategorie_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>Wenn "Kalender-Aktiv" empty = von heute bis 2 Jahr in die Zukuuft, sonst von Date bis bDurchgehend auf true setzen</summary>
        /// <param name="Extraleistung_Temp">Extraleistung-Daten</param>
        /// <param name="ExtraleistungId">Id der Extraleistung</param>
        private void Get_KalenderAktiv(ref ExtraleistungDaten Extraleistung_Temp, Guid ExtraleistungId)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Appends one Zulassen per calendar year to L_Z, each with one Aktiv per day from
            // today in the current year or from 1 January in later years, up to 31 December, for
            // the current year and the next two. Errors are logged and rethrown.
            SqlFunctions sqlSqlFunctions = new SqlFunctions();
            try
            {
                // A stored service reads its calendar rows; one marked as always valid shows every
                // day active. A new service gets a generated calendar with every day set inactive.
                if (ExtraleistungId != Guid.Empty)
                {
                    //wir laden den Kalender vom heute bis 2 Jahre in die Zukunft
                    DataTable dtZulassenDetail;
                    // With a current year of 2025 this reads rows for JAHR 2025 to 2027, ordered
                    // by year; stored years outside that window are ignored, and years without a
                    // row are added later by Check_Listen.
                    dtZulassenDetail = sqlSqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG_AKTIV where EXTRALEISTUNG_ID='" + ExtraleistungId + "' and JAHR >= '" + System.DateTime.Now.Year + "' and JAHR <= '" + System.DateTime.Now.AddYears(2).Year + "' order by JAHR");
                    for (int x = 0; x < dtZulassenDetail.Rows.Count; x++)
                    {
                        // beim eintritt im ersten Jahr muss vom heutigen Datum an herangegangen werden
                        int iDayOfYear = 1;
                        Zulassen dataZulassen = new Zulassen { L_A = new List<Aktiv>(), Id = (Guid)Functions.Check_NullValues(dtZulassenDetail.Rows[x]["ID"], "GUID"), sHotelId = Functions.Check_NullValues(dtZulassenDetail.Rows[x]["HOTEL_ID"], "STRING").ToString(), iJahr = Convert.ToInt32(Functions.Check_NullValues(dtZulassenDetail.Rows[x]["JAHR"], "INT")) };

                        // In the current year the list starts today, so earlier days of this year
                        // are not part of the model.
                        if (dataZulassen.iJahr == System.DateTime.Now.Year) { iDayOfYear = System.DateTime.Now.DayOfYear; }
                        // The loop always runs to day 366, whether the year is a leap year or not.
                        for (int iTag = iDayOfYear; iTag <= 366; iTag++)
                        {
                            string sTagField = "TAG" + iTag.ToString().PadLeft(3, '0');
                            DateTime dtFirstDayOfYear = new DateTime(Convert.ToInt32(Functions.Check_NullValues(dtZulassenDetail.Rows[x]["JAHR"], "INT")), 1, 1);
                            DateTime dtDay = dtFirstDayOfYear.AddDays(iTag - 1);
                            // A service marked always valid shows every day active regardless of
                            // the stored TAG column; the stored columns themselves are not changed
                            // here.
                            bool bDayAktive = Extraleistung_Temp.bDurchgehendGueltig || Convert.ToBoolean(Functions.Check_NullValues(dtZulassenDetail.Rows[x][sTagField], "BOOL"));
                            // Filters the overflow of day 366: in 2025, 1 January plus 365 days is
                            // 1 January 2026, whose year differs, so no entry is added.
                            if (dtDay.Year == Convert.ToInt32(Functions.Check_NullValues(dtZulassenDetail.Rows[x]["JAHR"], "INT")))
                            {
                                Functions.Add_Aktiv(ref dataZulassen, dtDay, bDayAktive);
                            }
                        }
                        // Years are appended in the query's JAHR order.
                        Extraleistung_Temp.L_Z.Add(dataZulassen);
                    }
                }
                else
                {
                    //kein guid
                    for (int iJahr = System.DateTime.Now.Year; iJahr <= System.DateTime.Now.AddYears(2).Year; iJahr++)
                    {

                        // Each generated year gets a new row Id; nothing is written to the
                        // database here, Insert_Extraleistung stores these years later.
                        Zulassen Zulassen_Temp = new Zulassen
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = Extraleistung_Temp.sHotelId,
                            iJahr = iJahr,
                            L_A = new List<Aktiv>(),
                        };
                        // Later years start on 1 January.
                        DateTime DtVon = new DateTime(iJahr, 1, 1);
                        if (Zulassen_Temp.iJahr == System.DateTime.Now.Year)
                        {
                            // The current year starts at today's date, matching the stored-service
                            // branch.
                            DtVon = System.DateTime.Now.Date;
                        }
                        // Iterating real dates up to 31 December gives 365 or 366 days without any
                        // overflow check.
                        for (DateTime dtDatum = DtVon; dtDatum <= new DateTime(iJahr, 12, 31); dtDatum = dtDatum.AddDays(1))
                        {
                            Functions.Add_Aktiv(ref Zulassen_Temp, dtDatum, Extraleistung_Temp.bDurchgehendGueltig);
                        }
                        // Die Zelle der Liste anfügen
                        Extraleistung_Temp.L_Z.Add(Zulassen_Temp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Kategorien und Kalender-Aktiv prüfen, Wenn eine der Listen in der DB hinzugefügt worden sind wird die Änderung hier verfolgt
        /// </summary>
        /// <param name="Extraleistung_Temp">Extraleistung-Daten</param>
        private void Check_Listen(ref ExtraleistungDaten Extraleistung_Temp, string sUser)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Brings a loaded service up to date with the hotel's configuration: categories added
            // to the hotel since the service was stored, and window years without a calendar row,
            // are inserted into the database at once and appended to the model. Within this class
            // it is called only from Get_Extraleistung for stored services.
            try
            {
                // Kategorien prüfen und ggf. anfügen
                {
                    // Categories are compared by KId against the model's L_K, which must be
                    // non-null here.
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> ListKategorie_Temp = new KategorieFunctions().Get_Kategorieliste(Extraleistung_Temp.sHotelId, false, "");
                    if (ListKategorie_Temp != null)
                    {
                        for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                        {
                            // prüfen ob die Kategorie in der Liste der Extraleistung vorhanden ist
                            if (Extraleistung_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                            {
                                // Neue Guid holen
                                Guid NeueGuid = Guid.NewGuid();
                                // Die Daten in die Datenbank schreiben
                                Functions.Insert_Kategorie(NeueGuid, Extraleistung_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "EXTRALEISTUNG_KATEGORIE", "EXTRALEISTUNG_ID", false, Extraleistung_Temp.sHotelId, sUser);
                                // Die Kategorie ausfüllen
                                Kategorie Kategorie_Temp = new Kategorie();
                                // An absent category gets an inactive link row under a new Id, and
                                // the same Id is used for the in-memory entry so model and
                                // database agree.
                                Functions.Add_Kategorie(ref Kategorie_Temp, NeueGuid, ListKategorie_Temp[iListKategorie].Id, false, ListKategorie_Temp[iListKategorie].sBezDe, Extraleistung_Temp.sHotelId);
                                // Kategorie anfügen
                                Extraleistung_Temp.L_K.Add(Kategorie_Temp);
                            }
                        }
                    }
                }
                // Zelle prüfen und ggf. anfügen
                if (Extraleistung_Temp.L_Z != null)
                {
                    //wir prüfen die Liste auf bis zum 2 Jahr und fügen es an wenn diese nicht vorhanden ist
                    for (int iJahr = System.DateTime.Now.Year; iJahr <= System.DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        // Years are compared by iJahr; absent years are appended at the end, so
                        // the list is out of order when a middle year is absent. Example: stored
                        // 2025 and 2027 give the order 2025, 2027, 2026.
                        if (Extraleistung_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            // Shared by the stored row and the model entry.
                            Guid NeueGuid = Guid.NewGuid();
                            // Die Zelle ausfüllen
                            Zulassen Zulassen_Temp = new Zulassen
                            {
                                L_A = new List<Aktiv>(),
                                Id = NeueGuid,
                                sHotelId = Extraleistung_Temp.sHotelId,
                                iJahr = iJahr,
                            };
                            // Die Daten in die Datenbank schreiben
                            Functions.Insert_Aktiv(NeueGuid, Extraleistung_Temp.Id, Zulassen_Temp, "EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID", Extraleistung_Temp.sHotelId, sUser);
                            // The year row is inserted before its days are added, so Insert_Aktiv
                            // receives the entry with an empty day list.
                            DateTime DtVon = new DateTime(iJahr, 1, 1);
                            if (Zulassen_Temp.iJahr == System.DateTime.Now.Year)
                            {
                                DtVon = System.DateTime.Now.Date;
                            }

                            for (DateTime dtDatum = DtVon; dtDatum <= new DateTime(iJahr, 12, 31); dtDatum = dtDatum.AddDays(1))
                            {
                                // New days get bDurchgehendGueltig, the same rule
                                // Get_KalenderAktiv uses for generated years.
                                Functions.Add_Aktiv(ref Zulassen_Temp, dtDatum, Extraleistung_Temp.bDurchgehendGueltig);
                            }
                            // Die Zelle der Liste anfügen
                            Extraleistung_Temp.L_Z.Add(Zulassen_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>Das Speichern der Sortierung</summary>
        /// <param name="ListExtraleistungDaten"></param>
        /// <param name="sHotelId"></param>
        public void Save_Sortierung(List<ExtraleistungDaten> ListExtraleistungDaten, string sHotelId)
        {
            // Variablendeklaration
            Functions Functions = new Functions();
            // Writes SORTIERUNG from a comma-separated Id sequence, giving the first Id position
            // 1. The sequence is read from sArrayIds of the first list element only; the list
            // itself serves as the set of accepted Ids. Errors are logged and rethrown.
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                // A null or empty list writes nothing.
                if (ListExtraleistungDaten != null && ListExtraleistungDaten.Count > 0)
                {
                    // Für jede Extraleistung die Sortierung abspeichern
                    string[] sArrayIds = ListExtraleistungDaten[0].sArrayIds.Split(new Char[] { ',' });
                    for (int i = 0; i < sArrayIds.Length; i++)
                    {
                        // Ids are compared as trimmed text against Guid.ToString(), which yields
                        // lowercase with hyphens, so the sequence must use that format.
                        var ExtraleistungDaten = ListExtraleistungDaten.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                        // Ids not in the list are skipped but still use up their position, leaving
                        // a gap.
                        if (ExtraleistungDaten != null)
                        {
                            // Example: the sequence "b, a, x, c" with x not in the list gives b=1,
                            // a=2, c=4.
                            string sql = "update EXTRALEISTUNG set SORTIERUNG='" + (i + 1) + "' where ID='" + ExtraleistungDaten.Id + "'";
                            // Each Id is written in its own statement, with no transaction around
                            // the loop.
                            SqlFunctions.Save_DataToDatabase(sql, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fehlerprotokoll schreiben
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion
    }
}
