/*
 * Collects arrangement data from the web service into caller-owned lists and then writes those
 * lists to the database. The Add_ methods are called repeatedly to fill the lists: one record per
 * arrangement; one per arrangement and year for active days; and one per category, arrangement,
 * year, guest count and age range for prices. Each day record carries a growing SQL fragment of
 * TAGnnn assignments plus SqlParameter objects keyed by day of year. Ranges that cross a year
 * boundary are first cut into per-year segments, because each record covers a single year. The
 * Update_ methods only read the finished lists, so they must run after filling; they match records
 * against rows loaded per hotel and build insert or update statements from them.
 */
using static IxneDex.BusinessLayer.Webservice.Arrangement;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Data.SqlClient;

namespace IxneDex.BusinessLayer.Webservice
{
    /// <summary>
    /// Funktionen für das Webservice - Arrangements
    /// </summary>
    public class ArrangementFunctions
    {
        #region public
        /// <summary>
        /// Aktiv-Tag zur Saison-Aktiv-Liste hinzufügen
        /// </summary>
        /// <param name="List_Aktiv">Liste mit den Aktiv-Tagen des Arrangements</param>
        /// <param name="sArrangement">ArrangementId</param>
        /// <param name="sDatumStart">Beginn ISO Format: YYYY-MM-DD</param>
        /// <param name="sDatumEnde">Ende ISO Format: YYYY-MM-DD</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        /// <param name="bAktiv">Aktiv-Status</param>
        public void Add_ArrangementAktivZurListe(ref List<ArrangementAktiv> List_Aktiv, Guid sArrangement, string sDatumStart, string sDatumEnde, string sHotelId, bool bAktiv)
        {
            try
            {
                // A range inside one year is handed over whole. Add_ArrangementAktiv keys its
                // record on the start year and walks DayOfYear from start to end, so a range
                // ending in a later year would put days into the wrong year or record none.
                if (Convert.ToDateTime(sDatumStart).Year == Convert.ToDateTime(sDatumEnde).Year)
                {
                    // Both strings were already parsed by the year check above, so a malformed
                    // date has thrown there and reached the catch before this call.
                    Add_ArrangementAktiv(ref List_Aktiv, sArrangement, Convert.ToDateTime(sDatumStart), Convert.ToDateTime(sDatumEnde), bAktiv);
                }
                else
                {
                    // Cuts a multi-year range into one segment per calendar year. Example: day 320
                    // of year Y to day 40 of year Y+2 gives three calls: Y from day 320 to 31
                    // December, Y+1 whole, and Y+2 from 1 January to day 40. If the end year lies
                    // before the start year, the loop body never runs and nothing is added.
                    for (int iYear = Convert.ToDateTime(sDatumStart).Year; iYear <= Convert.ToDateTime(sDatumEnde).Year; iYear++)
                    {
                        if (iYear == Convert.ToDateTime(sDatumStart).Year)
                        {
                            // First year: from the real start up to 31 December, built as text
                            // from the year number and parsed again.
                            Add_ArrangementAktiv(ref List_Aktiv, sArrangement, Convert.ToDateTime(sDatumStart), Convert.ToDateTime(iYear + "-12-31"), bAktiv);
                        }
                        else if (iYear == Convert.ToDateTime(sDatumEnde).Year)
                        {
                            // Last year: from 1 January up to the real end.
                            Add_ArrangementAktiv(ref List_Aktiv, sArrangement, Convert.ToDateTime(iYear + "-01-01"), Convert.ToDateTime(sDatumEnde), bAktiv);
                        }
                        else
                        {
                            // Any year strictly between start and end is covered whole. In a leap
                            // year DayOfYear reaches 366, so TAG366 is produced.
                            Add_ArrangementAktiv(ref List_Aktiv, sArrangement, Convert.ToDateTime(iYear + "-01-01"), Convert.ToDateTime(iYear + "-12-31"), bAktiv);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is written to the protocol and sent by email with the hotel key, then
                // rethrown. Segments added before the failure stay in the caller's list.
                Functions clsFunction = new Functions();
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Arrangement - Aktiv Tag hinzufügen
        /// </summary>
        /// <param name="List_Aktiv">Liste mit den Aktiv-Tagen des Arrangements</param>
        /// <param name="sArrangement">Arrangement ID</param>
        /// <param name="DateTimeStart">Beginn Aktiv-Datum</param>
        /// <param name="DateTimeEnde">Ende Aktiv-Datum</param>
        /// <param name="bAktiv">Aktiv-Status</param>
        private void Add_ArrangementAktiv(ref List<ArrangementAktiv> List_Aktiv, Guid sArrangement, DateTime DateTimeStart, DateTime DateTimeEnde, bool bAktiv)
        {
            try
            {
                // Only one record exists per arrangement and year. Repeated calls for that year,
                // from one range or from several, extend the same record instead of creating a
                // second one.
                ArrangementAktiv ArrangementAktiv = List_Aktiv.FirstOrDefault(o => o.ArrangementId == sArrangement && o.iJahr == DateTimeStart.Year);
                if (ArrangementAktiv == null)
                {
                    // A new record starts with an empty parameter list and no fragment. Its year
                    // comes from the start, which after splitting is also the end's year.
                    ArrangementAktiv = new ArrangementAktiv()
                    {
                        List_SqlParameter = new List<SqlParameter>(),
                        ArrangementId = sArrangement,
                        iJahr = DateTimeStart.Year
                    };
                    // Added to the caller's list at once, even if the day loop below adds nothing
                    // because the start lies after the end. Update_ArrangementAktiv skips records
                    // whose fragment is still blank.
                    List_Aktiv.Add(ArrangementAktiv);
                }
                if (ArrangementAktiv != null)
                {
                    // Each day of the segment becomes one column assignment. Example: day 7 gives
                    // field name TAG007, padded to three digits, and parameter name @Tag7,
                    // unpadded. The parameter list records which days the fragment already holds.
                    for (int iTag = DateTimeStart.DayOfYear; iTag <= DateTimeEnde.DayOfYear; iTag++)
                    {
                        string sFieldName = "TAG" + iTag.ToString().PadLeft(3, '0');
                        // Linear search over the record's parameters, at most 366 of them, to see
                        // whether this day was set before.
                        SqlParameter Parameter = ArrangementAktiv.List_SqlParameter.FirstOrDefault(o => o.ParameterName == "@Tag" + iTag.ToString());
                        // A day already set by an earlier call is overwritten, so the last call
                        // for a day wins. The old text, e.g. TAG007='True', is rebuilt from the
                        // stored parameter value and replaced, keeping fragment and parameter in
                        // step.
                        if (Parameter != null)
                        {
                            bool bVal = Convert.ToBoolean(Parameter.Value);
                            ArrangementAktiv.sSqlTage = ArrangementAktiv.sSqlTage.Replace(sFieldName + "='" + bVal.ToString() + "'", sFieldName + "='" + bAktiv.ToString() + "'");
                            // The parameter is changed only after the Replace, because the Replace
                            // needs the old value to locate the text.
                            Parameter.Value = bAktiv;
                        }
                        else
                        {
                            // New days are appended as TAG007='True' followed by a comma and
                            // space. The Update_ methods depend on that trailing separator and on
                            // bool.ToString giving True or False.
                            ArrangementAktiv.sSqlTage += sFieldName + "='" + bAktiv.ToString() + "', ";
                            // Adding the parameter marks the day as present in the fragment for
                            // later calls.
                            ArrangementAktiv.List_SqlParameter.Add(new SqlParameter("@Tag" + iTag.ToString(), bAktiv));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions clsFunction = new Functions();
                // This method has no hotel key, so it logs and emails with an empty one and
                // rethrows. Add_ArrangementAktivZurListe then logs the same exception again with
                // its key.
                clsFunction.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Arrangement - Preis-Tag anhand ISO zur Saison-Preis-Liste hinzufügen
        /// </summary>
        /// <param name="List_Preis">Liste mit den Preis-Tage</param>
        /// <param name="sArrangement">ArrangementId</param>
        /// <param name="sKategorieMapping">KategorieId</param>
        /// <param name="sDatumStart">Datum Ankunft ISO Format: YYYY-MM-DD</param>
        /// <param name="sDatumEnde">Datum Abreise ISO Format: YYYY-MM-DD</param>
        /// <param name="sPreis">Preis</param>
        /// <param name="sAnzahlPersonen">Anzahl Personen</param>
        /// <param name="sAlterVon">Alter von</param>
        /// <param name="sAlterBis">Alter bis</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        /// <param name="List_Kinderpreisstufe"> Liste aller Kinderpreisstufen</param>
        public void Add_ArrangementPreisZurListe(ref List<ArrangementPreise> List_Preis, Guid sArrangement, Guid sKategorieMapping, string sDatumStart, string sDatumEnde, string sPreis, string sAnzahlPersonen, string sAlterVon, string sAlterBis, string sHotelId, List<Kinderpreisstufen> List_Kinderpreisstufe)
        {
            // One Functions instance serves the category lookup, the integer conversions and the
            // error handling.
            Functions clsFunction = new Functions();
            try
            {
                // The category table is read once per call and passed to every segment.
                // Add_ArrangementPreis looks rows up in it with Rows.Find, which needs a primary
                // key on the returned table.
                DataTable DataTable_Kategorie = clsFunction.Get_DatenAusDatenbank(sHotelId, "KATEGORIE");

                // Same year split as for active days, because each price record is also keyed by a
                // single year and filled by DayOfYear.
                if (Convert.ToDateTime(sDatumStart).Year == Convert.ToDateTime(sDatumEnde).Year)
                {
                    // The price is parsed with en-US rules and only AllowDecimalPoint, so 89.50 is
                    // read as 89.50 regardless of server culture. A sign, a thousands separator or
                    // a comma decimal such as 89,50 makes Decimal.Parse throw. Counts and ages go
                    // through Get_Integer.
                    Add_ArrangementPreis(
                        ref List_Preis,
                        DataTable_Kategorie,
                        sArrangement,
                        sKategorieMapping,
                        Convert.ToDateTime(sDatumStart),
                        Convert.ToDateTime(sDatumEnde),
                        Decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")),
                        clsFunction.Get_Integer(sAnzahlPersonen),
                        clsFunction.Get_Integer(sAlterVon),
                        clsFunction.Get_Integer(sAlterBis),
                        List_Kinderpreisstufe
                        );
                }
                else
                {
                    // Multi-year ranges are split into first, middle and last year segments as for
                    // active days. Price, counts and ages are parsed again for each segment.
                    for (int iYear = Convert.ToDateTime(sDatumStart).Year; iYear <= Convert.ToDateTime(sDatumEnde).Year; iYear++)
                    {
                        if (iYear == Convert.ToDateTime(sDatumStart).Year)
                        {
                            Add_ArrangementPreis(ref List_Preis, DataTable_Kategorie, sArrangement, sKategorieMapping, Convert.ToDateTime(sDatumStart), Convert.ToDateTime(iYear + "-12-31"), Decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")), clsFunction.Get_Integer(sAnzahlPersonen), clsFunction.Get_Integer(sAlterVon), clsFunction.Get_Integer(sAlterBis), List_Kinderpreisstufe);
                        }
                        else if (iYear == Convert.ToDateTime(sDatumEnde).Year)
                        {
                            Add_ArrangementPreis(ref List_Preis, DataTable_Kategorie, sArrangement, sKategorieMapping, Convert.ToDateTime(iYear + "-01-01"), Convert.ToDateTime(sDatumEnde), Decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")), clsFunction.Get_Integer(sAnzahlPersonen), clsFunction.Get_Integer(sAlterVon), clsFunction.Get_Integer(sAlterBis), List_Kinderpreisstufe);
                        }
                        else
                        {
                            // Full middle years. A price range touching three calendar years
                            // yields three records per category and guest key, one per year.
                            Add_ArrangementPreis(ref List_Preis, DataTable_Kategorie, sArrangement, sKategorieMapping, Convert.ToDateTime(iYear + "-01-01"), Convert.ToDateTime(iYear + "-12-31"), Decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")), clsFunction.Get_Integer(sAnzahlPersonen), clsFunction.Get_Integer(sAlterVon), clsFunction.Get_Integer(sAlterBis), List_Kinderpreisstufe);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and emailed with the hotel key, then rethrown. Records or days added for
                // earlier segments remain in the caller's list.
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Arrangement - Preis-Tag hinzufügen
        /// </summary>
        /// <param name="List_Preis">Liste mit den Preis-Tage</param>
        /// <param name="DataTable_Kategorien">DataTable mit allen Kategorien</param>
        /// <param name="sArrangement">ArrangementId</param>
        /// <param name="sKategorieMapping">KategorieId</param>
        /// <param name="DateTimeStart">Datum Ankunft</param>
        /// <param name="DateTimeEnde">Datum Abreise</param>
        /// <param name="dPreis">Preis</param>
        /// <param name="iAnzahlPersonen">Personenanzahl</param>
        /// <param name="iAlterVon">Alter von</param>
        /// <param name="iAlterBis">Alter bis</param>
        /// <param name="List_Kinderpreisstufen">Liste mit allen Kinderpreisstufen</param>
        private void Add_ArrangementPreis(ref List<ArrangementPreise> List_Preis, DataTable DataTable_Kategorien, Guid sArrangement, Guid sKategorieMapping, DateTime DateTimeStart, DateTime DateTimeEnde, decimal dPreis, int iAnzahlPersonen, int iAlterVon, int iAlterBis, List<Kinderpreisstufen> List_Kinderpreisstufen)
        {
            try
            {
                // A price record is identified by category, arrangement, year, guest count and age
                // range together. A second call with the same six values changes that record's
                // days rather than adding a new record.
                ArrangementPreise ArrangementPreis = List_Preis.FirstOrDefault(o => o.KategorieId == sKategorieMapping
                                                                                    && o.ArrangementId == sArrangement
                                                                                    && o.iJahr == DateTimeStart.Year
                                                                                    && o.iAnzahlGaeste == iAnzahlPersonen
                                                                                    && o.iAlterVon == iAlterVon
                                                                                    && o.iAlterBis == iAlterBis);
                // Only when no record exists is the category consulted, to decide whether one may
                // be created.
                if (ArrangementPreis == null)
                {
                    // Stays 0 when the category is not in the table, so then only a guest count of
                    // 0 passes the check below.
                    int iBelegungMax = 0;
                    // Looks the category up by its primary-key value. Rows.Find throws when the
                    // table has no primary key.
                    DataRow DataRow_Kat = DataTable_Kategorien.Rows.Find(sKategorieMapping);
                    if (DataRow_Kat != null)
                    {
                        // The category's maximum occupancy bounds the guest counts a price may be
                        // stored for.
                        iBelegungMax = Convert.ToInt32(DataRow_Kat["BELEGUNG_MAX"]);
                        int iBelegungMin = Convert.ToInt32(DataRow_Kat["BELEGUNG_MIN"]);
                    }
                    // A guest count above the category maximum creates no record. ArrangementPreis
                    // stays null and the day loop is skipped, so that price is dropped without
                    // error. Example: with a maximum of 3, a price for 4 guests is ignored.
                    if (iAnzahlPersonen <= iBelegungMax)
                    {
                        // Starts with no child price level. KinderpreisstufeId is set only in the
                        // child-price branch below.
                        ArrangementPreis = new ArrangementPreise()
                        {
                            List_SqlParameter = new List<SqlParameter>(),
                            ArrangementId = sArrangement,
                            KategorieId = sKategorieMapping,
                            iJahr = DateTimeStart.Year,
                            iAnzahlGaeste = iAnzahlPersonen,
                            iAlterVon = iAlterVon,
                            iAlterBis = iAlterBis,
                            KinderpreisstufeId = Guid.Empty
                        };
                        // A guest count of 0 marks a child price. The age range must match a child
                        // price level exactly on both bounds: ages 6 to 11 match only a level with
                        // iVon 6 and iBis 11.
                        if (List_Kinderpreisstufen != null && iAnzahlPersonen == 0)
                        {
                            Kinderpreisstufen Kinderpreisstufe = List_Kinderpreisstufen.FirstOrDefault(o => o.iVon == iAlterVon
                                                                                                            && o.iBis == iAlterBis);
                            if (Kinderpreisstufe != null)
                            {
                                ArrangementPreis.KinderpreisstufeId = Kinderpreisstufe.Id;
                            }
                        }
                        // A record enters the list only as an adult price (guest count not 0) or
                        // as a child price with a matched level. Otherwise the object built here
                        // still gets its days below, but it is not in the list and is never saved.
                        if (ArrangementPreis.iAnzahlGaeste != 0 || ArrangementPreis.KinderpreisstufeId != Guid.Empty)
                        {
                            List_Preis.Add(ArrangementPreis);
                        }
                    }
                }
                // Runs for both a found and a newly created record.
                if (ArrangementPreis != null)
                {
                    // Fills one TAGnnn column per day, with the same naming, lookup and
                    // last-call-wins rules as for active days.
                    for (int iTag = DateTimeStart.DayOfYear; iTag <= DateTimeEnde.DayOfYear; iTag++)
                    {
                        string sFieldName = "TAG" + iTag.ToString().PadLeft(3, '0');
                        SqlParameter Parameter = ArrangementPreis.List_SqlParameter.FirstOrDefault(o => o.ParameterName == "@Tag" + iTag.ToString());
                        if (Parameter != null)
                        {
                            // The old value is rebuilt the same way it was written, with the
                            // current culture and commas turned into points, so the Replace finds
                            // the earlier text.
                            decimal dVal = Convert.ToDecimal(Parameter.Value);
                            ArrangementPreis.sSqlTage = ArrangementPreis.sSqlTage.Replace(sFieldName + "='" + dVal.ToString().Replace(",", ".") + "'", sFieldName + "='" + dPreis.ToString().Replace(",", ".") + "'");
                            Parameter.Value = dPreis;
                        }
                        else
                        {
                            // Prices are written with a point as decimal separator, so 89,50 under
                            // a German culture becomes TAG045='89.50'. Commas in the fragment then
                            // appear only between assignments, which the Update_ methods rely on
                            // when they split it at commas.
                            ArrangementPreis.sSqlTage += sFieldName + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                            // The parameter holds the decimal value itself, while the fragment
                            // holds its text form.
                            ArrangementPreis.List_SqlParameter.Add(new SqlParameter("@Tag" + iTag.ToString(), dPreis));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions clsFunction = new Functions();
                // No hotel key is available here. The error is logged with an empty key and
                // rethrown to Add_ArrangementPreisZurListe.
                clsFunction.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Arrangement hinzufügen anhand Werte aus der IBE
        /// </summary>
        /// <param name="List_Arrangement">Liste mit allen Arrangements</param>
        /// <param name="DataTable_Arrangement">DataTable mit den Arrangements aus der Datenbank</param>
        /// <param name="sArrangement">Arrangement ID</param>
        /// <param name="sBezeichnungDE">Bezeichnung DE</param>
        /// <param name="sBezeichnungEN">Bezeichnung EN</param>
        /// <param name="sBezeichnungIT">Bezeichnung IT</param>
        /// <param name="sBezeichnungFR">Bezeichnung FR</param>
        /// <param name="sBezeichnungES">Bezeichnung ES</param>
        /// <param name="sBeschreibungDE">Beschreibung DE</param>
        /// <param name="sBeschreibungEN">Beschreibung EN</param>
        /// <param name="sBeschreibungIT">Beschreibung IT</param>
        /// <param name="sBeschreibungFR">Beschreibung FR</param>
        /// <param name="sBeschreibungES">Beschreibung ES</param>
        /// <param name="bAnreise">Anreise/Tage prüfen</param>
        /// <param name="bAnreiseMontag">Anreise am Montag möglich</param>
        /// <param name="bAnreiseDienstag">Anreise am Dienstag möglich</param>
        /// <param name="bAnreiseMittwoch">Anreise am Mittwoch möglich</param>
        /// <param name="bAnreiseDonnerstag">Anreise am Donnerstag möglich</param>
        /// <param name="bAnreiseFreitag">Anreise am Freitag möglich</param>
        /// <param name="bAnreiseSamstag">Anreise am Samstag möglich</param>
        /// <param name="bAnreiseSonntag">Anreise am Sonntag möglich</param>
        /// <param name="sUebernachtungen">Anzahl Übernachtungen</param>
        /// <param name="sVerlaengerbar">Ist Arrangement verlängerbar?</param>
        /// <param name="sAnzahlVerlaengerung">Anzahl Verlängerungen</param>
        /// <param name="bNeuesArrangement">Arrangement anlegen</param>
        /// <param name="sMapping">Mapping-Code</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        /// <param name="sAccountId">Acoount-Schlüssel</param>
        public void Add_Arrangement(
            ref List<ArrangementDaten> List_Arrangement,
            DataTable DataTable_Arrangement,
            Guid sArrangement,
            string sBezeichnungDE,
            string sBezeichnungEN,
            string sBezeichnungIT,
            string sBezeichnungFR,
            string sBezeichnungES,
            string sBezeichnungNL,
            string sBezeichnungPL,
            string sBezeichnungDK,
            string sBeschreibungDE,
            string sBeschreibungEN,
            string sBeschreibungIT,
            string sBeschreibungFR,
            string sBeschreibungES,
            string sBeschreibungNL,
            string sBeschreibungPL,
            string sBeschreibungDK,
            bool bAnreise,
            bool bAnreiseMontag,
            bool bAnreiseDienstag,
            bool bAnreiseMittwoch,
            bool bAnreiseDonnerstag,
            bool bAnreiseFreitag,
            bool bAnreiseSamstag,
            bool bAnreiseSonntag,
            string sMinBelegung,
            string sStdBelegung,
            string sMaxBelegung,
            string sUebernachtungen,
            string sVerlaengerbar,
            string sAnzahlVerlaengerung,
            bool bNeuesArrangement,
            string sMapping,
            string sHotelId,
            string sAccountId
            )
        {
            Functions clsFunction = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();
            try
            {
                // Only the first call for an arrangement ID takes effect. Later calls with the
                // same ID find the record and change nothing, and no further MAPPINGCODES row is
                // inserted.
                ArrangementDaten ArrangementDaten = List_Arrangement.FirstOrDefault(o => o.ArrangementId == sArrangement);
                if (ArrangementDaten == null)
                {

                    // MAX MappingCode für Arrangement ermitteln
                    int iMappingCode = Convert.ToInt32(clsFunction.Get_NaechsterMappingcode(sHotelId, "ARRANGEMENT_DATEN"));
                    // The next code from the database does not count records still waiting in the
                    // list. The code is raised until no listed arrangement uses it: if the
                    // database yields 17 and the list already holds 17 and 18, 19 is used.
                    ArrangementDaten MappingDaten = List_Arrangement.FirstOrDefault(o => o.sMapping == iMappingCode.ToString());
                    while (MappingDaten != null)
                    {
                        iMappingCode++;
                        MappingDaten = List_Arrangement.FirstOrDefault(o => o.sMapping == iMappingCode.ToString());
                    }

                    // Daten aus Datenbank holen
                    ArrangementDaten = new ArrangementDaten();
                    // Stored values are loaded first, by primary key, so fields the caller leaves
                    // blank keep them. For an arrangement not in the table, every field keeps its
                    // default.
                    DataRow DataRow_Arr = DataTable_Arrangement.Rows.Find(sArrangement);
                    if (DataRow_Arr != null)
                    {
                        // Each column goes through Check_NullValues with its target type named
                        // INT, BOOL or STRING before conversion.
                        ArrangementDaten.iMinBelegung = Convert.ToInt32(clsFunction.Check_NullValues(DataRow_Arr["BELEGUNG_MIN"], "INT"));
                        ArrangementDaten.iStdBelegung = Convert.ToInt32(clsFunction.Check_NullValues(DataRow_Arr["BELEGUNG_STD"], "INT"));
                        ArrangementDaten.iMaxBelegung = Convert.ToInt32(clsFunction.Check_NullValues(DataRow_Arr["BELEGUNG_MAX"], "INT"));
                        ArrangementDaten.bAnreiseMontag = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["ANKUNFT_MONTAG"], "BOOL"));
                        ArrangementDaten.bAnreiseDienstag = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["ANKUNFT_DIENSTAG"], "BOOL"));
                        ArrangementDaten.bAnreiseMittwoch = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["ANKUNFT_MITTWOCH"], "BOOL"));
                        ArrangementDaten.bAnreiseDonnerstag = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["ANKUNFT_DONNERSTAG"], "BOOL"));
                        ArrangementDaten.bAnreiseFreitag = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["ANKUNFT_FREITAG"], "BOOL"));
                        ArrangementDaten.bAnreiseSamstag = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["ANKUNFT_SAMSTAG"], "BOOL"));
                        ArrangementDaten.bAnreiseSonntag = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["ANKUNFT_SONNTAG"], "BOOL"));
                        ArrangementDaten.iUebernachtungen = Convert.ToInt32(clsFunction.Check_NullValues(DataRow_Arr["ANZAHL_UEBERNACHTUNGEN"], "INT"));
                        ArrangementDaten.bVerlaengerbar = Convert.ToBoolean(clsFunction.Check_NullValues(DataRow_Arr["AUFENTHALT_VERLAENGERBAR"], "BOOL"));
                        ArrangementDaten.iAnzahlVerlaengerung = Convert.ToInt32(clsFunction.Check_NullValues(DataRow_Arr["ANZAHL_VERLAENGERUNG"], "INT"));
                        ArrangementDaten.sBezDe = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                        ArrangementDaten.sBezEn = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                        ArrangementDaten.sBezFr = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_FRANZOESISCH"], "STRING").ToString();
                        ArrangementDaten.sBezIt = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_ITALIENISCH"], "STRING").ToString();
                        ArrangementDaten.sBezNl = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_NIEDERLAENDISCH"], "STRING").ToString();
                        ArrangementDaten.sBezPl = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_POLNISCH"], "STRING").ToString();
                        ArrangementDaten.sBezEs = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_SPANISCH"], "STRING").ToString();
                        ArrangementDaten.sBezDk = clsFunction.Check_NullValues(DataRow_Arr["BEZEICHNUNG_DAENISCH"], "STRING").ToString();
                        ArrangementDaten.sBesDe = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_DEUTSCH"], "STRING").ToString();
                        ArrangementDaten.sBesEn = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_ENGLISCH"], "STRING").ToString();
                        ArrangementDaten.sBesFr = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_FRANZOESISCH"], "STRING").ToString();
                        ArrangementDaten.sBesIt = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_ITALIENISCH"], "STRING").ToString();
                        ArrangementDaten.sBesNl = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_NIEDERLAENDISCH"], "STRING").ToString();
                        ArrangementDaten.sBesPl = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_POLNISCH"], "STRING").ToString();
                        ArrangementDaten.sBesEs = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_SPANISCH"], "STRING").ToString();
                        ArrangementDaten.sBesDk = clsFunction.Check_NullValues(DataRow_Arr["BESCHREIBUNG_DAENISCH"], "STRING").ToString();
                    }

                    // Änderung übernehmen
                    ArrangementDaten.ArrangementId = sArrangement;
                    // The object gets the computed code. The MAPPINGCODES insert further down
                    // records the sMapping parameter instead.
                    ArrangementDaten.sMapping = iMappingCode.ToString();
                    ArrangementDaten.bNeuesArrangement = bNeuesArrangement;
                    // The seven arrival weekdays are replaced as a set only when bAnreise is true.
                    // Otherwise the stored weekdays stay, even if some day flags are passed as
                    // true.
                    if (bAnreise)
                    {
                        ArrangementDaten.bAnreiseDienstag = bAnreiseDienstag;
                        ArrangementDaten.bAnreiseDonnerstag = bAnreiseDonnerstag;
                        ArrangementDaten.bAnreiseFreitag = bAnreiseFreitag;
                        ArrangementDaten.bAnreiseMittwoch = bAnreiseMittwoch;
                        ArrangementDaten.bAnreiseMontag = bAnreiseMontag;
                        ArrangementDaten.bAnreiseSamstag = bAnreiseSamstag;
                        ArrangementDaten.bAnreiseSonntag = bAnreiseSonntag;
                    }
                    // A blank or whitespace string means no change for nights, extendability and
                    // extension count. Any other text is converted and overwrites the stored
                    // value.
                    if(!String.IsNullOrWhiteSpace(sUebernachtungen))
                    {
                        ArrangementDaten.iUebernachtungen = clsFunction.Get_Integer(sUebernachtungen);
                    }
                    if (!String.IsNullOrWhiteSpace(sVerlaengerbar))
                    {
                        ArrangementDaten.bVerlaengerbar = clsFunction.Get_Boolean(sVerlaengerbar);
                    }
                    if (!String.IsNullOrWhiteSpace(sAnzahlVerlaengerung))
                    {
                        ArrangementDaten.iAnzahlVerlaengerung = clsFunction.Get_Integer(sAnzahlVerlaengerung);
                    }
                    // Occupancy is filled in only where the stored value is 0 or no row was found,
                    // so an incoming value never overwrites a stored non-zero one. Example: stored
                    // minimum 2 and incoming 1 leaves 2.
                    if (!String.IsNullOrWhiteSpace(sMinBelegung) && ArrangementDaten.iMinBelegung == 0)
                    {
                        ArrangementDaten.iMinBelegung = clsFunction.Get_Integer(sMinBelegung);
                    }
                    if (!String.IsNullOrWhiteSpace(sStdBelegung) && ArrangementDaten.iStdBelegung == 0)
                    {
                        ArrangementDaten.iStdBelegung = clsFunction.Get_Integer(sStdBelegung);
                    }
                    if (!String.IsNullOrWhiteSpace(sMaxBelegung) && ArrangementDaten.iMaxBelegung == 0)
                    {
                        ArrangementDaten.iMaxBelegung = clsFunction.Get_Integer(sMaxBelegung);
                    }

                    // Each of the eight names is taken from the caller when non-blank; otherwise
                    // the stored text is kept.
                    if (!String.IsNullOrWhiteSpace(sBezeichnungDE))
                    {
                        ArrangementDaten.sBezDe = sBezeichnungDE;
                    }
                    if (!String.IsNullOrWhiteSpace(sBezeichnungEN))
                    {
                        ArrangementDaten.sBezEn = sBezeichnungEN;
                    }
                    if (!String.IsNullOrWhiteSpace(sBezeichnungFR))
                    {
                        ArrangementDaten.sBezFr = sBezeichnungFR;
                    }
                    if (!String.IsNullOrWhiteSpace(sBezeichnungIT))
                    {
                        ArrangementDaten.sBezIt = sBezeichnungIT;
                    }
                    if (!String.IsNullOrWhiteSpace(sBezeichnungES))
                    {
                        ArrangementDaten.sBezEs = sBezeichnungES;
                    }
                    if (!String.IsNullOrWhiteSpace(sBezeichnungNL))
                    {
                        ArrangementDaten.sBezNl = sBezeichnungNL;
                    }
                    if (!String.IsNullOrWhiteSpace(sBezeichnungPL))
                    {
                        ArrangementDaten.sBezPl = sBezeichnungPL;
                    }
                    if (!String.IsNullOrWhiteSpace(sBezeichnungDK))
                    {
                        ArrangementDaten.sBezDk = sBezeichnungDK;
                    }
                    // The eight descriptions follow the same rule as the names, language by
                    // language.
                    if (!String.IsNullOrWhiteSpace(sBeschreibungDE))
                    {
                        ArrangementDaten.sBesDe = sBeschreibungDE;
                    }
                    if (!String.IsNullOrWhiteSpace(sBeschreibungEN))
                    {
                        ArrangementDaten.sBesEn = sBeschreibungEN;
                    }
                    if (!String.IsNullOrWhiteSpace(sBeschreibungFR))
                    {
                        ArrangementDaten.sBesFr = sBeschreibungFR;
                    }
                    if (!String.IsNullOrWhiteSpace(sBeschreibungIT))
                    {
                        ArrangementDaten.sBesIt = sBeschreibungIT;
                    }
                    if (!String.IsNullOrWhiteSpace(sBeschreibungES))
                    {
                        ArrangementDaten.sBesEs = sBeschreibungES;
                    }
                    if (!String.IsNullOrWhiteSpace(sBeschreibungNL))
                    {
                        ArrangementDaten.sBesNl = sBeschreibungNL;
                    }
                    if (!String.IsNullOrWhiteSpace(sBeschreibungPL))
                    {
                        ArrangementDaten.sBesPl = sBeschreibungPL;
                    }
                    if (!String.IsNullOrWhiteSpace(sBeschreibungDK))
                    {
                        ArrangementDaten.sBesDk = sBeschreibungDK;
                    }
                    // Änderung in Liste rein
                    List_Arrangement.Add(ArrangementDaten);

                    // Only a new arrangement gets a MAPPINGCODES row, written at once with system
                    // Hotline. The arrangement row itself waits for Update_Arrangement. All other
                    // reference columns get the empty Guid, and ZAHLUNG_ID gets an empty string.
                    if (bNeuesArrangement)
                    {
                        // Grunddatensatz zum MappingCode anlegen
                        string sSql = "insert MAPPINGCODES (ID, HOTEL_ID, ACCOUNT_ID, SYSTEM, MAPPING, KATEGORIE_ID, ARRANGEMENT_ID, EXTRALEISTUNG_ID, HPVPZUSCHLAG_ID, RATE_KATEGORIE_ID, ZAHLUNG_ID, HOTDEAL_ID, FRUEHBUCHER_ID, BONUS_ID, KURZZEIT_ID, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid().ToString() + "', '" + clsFunction.Check_Eingaben(sHotelId, true, -1) + "', '" + clsFunction.Check_Eingaben(sAccountId, true, -1) + "', 'Hotline', '" + clsFunction.Check_Eingaben(sMapping, true, -1) + "', '" + Guid.Empty.ToString() + "', '" + sArrangement.ToString() + "', '" + Guid.Empty.ToString() + "', '" + Guid.Empty.ToString() + "', '" + Guid.Empty.ToString() + "', '', '" + Guid.Empty.ToString() + "', '" + Guid.Empty.ToString() + "', '" + Guid.Empty.ToString() + "', '" + Guid.Empty.ToString() + "', 'Webservice', '" + DateTime.Now.ToString() + "', 'Webservice', '" + DateTime.Now.ToString() + "')";
                        clsSqlFunctions.Save_DataToDatabase(sSql);
                    }
                }
            }
            catch (Exception ex)
            {
                // The protocol entry uses an empty hotel key and the email the real one. The
                // exception is then rethrown to the caller.
                clsFunction.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Arrangement - Preise updaten
        /// </summary>
        /// <param name="List_Preis">Liste mit neuen Arrangement - Preisen</param>
        /// <param name="sHotelId">CustomerId</param>
        /// <param name="sSystem">Webservice-Account</param>
        /// <returns></returns>
        public bool Update_ArrangementPreise(List<ArrangementPreise> List_Preis, string sHotelId, string sSystem)
        {
            Functions clsFunction = new Functions();
            try
            {
                // Set when a single entry fails. That entry gets no statement, the others are
                // still written, and false is returned at the end.
                bool bError = false;

                SqlFunctions clsSqlData = new SqlFunctions();
                List<string> List_Sql = new List<string>();

                // Existing price rows of the hotel with price type 0 or 1 are loaded once. Every
                // list entry is matched against this table in memory.
                DataTable DataTable_Preis = clsSqlData.Get_DataFromDatabase("select ID, KATEGORIE_ID, ARRANGEMENT_ID, KINDERPREISSTUFE_ID, PREISTYP, JAHR, PERSONENANZAHL from ARRANGEMENT_PREISE where HOTEL_ID='" + clsFunction.Check_Eingaben(sHotelId, true, -1) + "' and (PREISTYP='0' OR PREISTYP='1')");
                for (int i = 0; i < List_Preis.Count; i++)
                {
                    try
                    {
                        // Entries without parameters or with a blank fragment, such as records
                        // whose day loop added nothing, produce no statement.
                        if (List_Preis[i].List_SqlParameter != null && !String.IsNullOrWhiteSpace(List_Preis[i].sSqlTage))
                        {
                            // A row matches on category, arrangement, child price level, year and
                            // guest count. The age range is not compared, only the child level
                            // derived from it; adult prices carry the empty Guid there.
                            DataRow[] DataRow_Preis = DataTable_Preis.Select("KATEGORIE_ID = '" + List_Preis[i].KategorieId.ToString() + "' and ARRANGEMENT_ID='" + List_Preis[i].ArrangementId.ToString() + "' and KINDERPREISSTUFE_ID='" + List_Preis[i].KinderpreisstufeId.ToString() + "' and JAHR='" + List_Preis[i].iJahr.ToString() + "' and PERSONENANZAHL='" + List_Preis[i].iAnzahlGaeste.ToString() + "'");
                            // No matching row, so the fragment is turned into column and value
                            // lists for an insert.
                            if (DataRow_Preis.Length == 0)
                            {
                                string sFeld = "";
                                string sWert = "";
                                // Example: TAG045='89.50', TAG046='89.50', splits at commas into
                                // one piece per day plus a trailing blank piece. Splitting each
                                // piece at the equals sign gives field and quoted value; the blank
                                // piece has none and is dropped. Both lists end with a comma and
                                // space before ERFASST_VON.
                                foreach (String sRow in List_Preis[i].sSqlTage.Split(','))
                                {
                                    String[] msplit = sRow.Split('=');
                                    if (msplit.Length >= 2)
                                    {
                                        sFeld += msplit[0] + ", ";
                                        sWert += msplit[1] + ", ";
                                    }
                                }
                                // Insert
                                string sSql = "insert ARRANGEMENT_PREISE (ID, HOTEL_ID, ARRANGEMENT_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR, " + sFeld + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid().ToString() + "', '" + clsFunction.Check_Eingaben(sHotelId, true, -1) + "', '" + List_Preis[i].ArrangementId.ToString() + "', '" + List_Preis[i].KategorieId.ToString() + "', '" + 0.ToString() + "', '" + List_Preis[i].iAnzahlGaeste.ToString() + "', '" + List_Preis[i].KinderpreisstufeId.ToString() + "', '" + List_Preis[i].iJahr.ToString() + "', " + sWert + "'" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                                // New rows are always written with PREISTYP 0. Statements are only
                                // collected here and executed together after the loop.
                                List_Sql.Add(sSql);
                            }
                            else
                            {
                                // Update
                                Guid Id = (Guid)clsFunction.Check_NullValues(DataRow_Preis[0]["ID"], "GUID");
                                // A matched row, of price type 0 or 1, is updated with the
                                // fragment unchanged; its trailing comma and space separate the
                                // last day from GEAENDERT_VON. Only the first matching row is
                                // updated.
                                string sSql = "update ARRANGEMENT_PREISE set " + List_Preis[i].sSqlTage + " GEAENDERT_VON='" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Id.ToString() + "'";
                                List_Sql.Add(sSql);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing entry is written to the protocol only, without email, and
                        // marks the result as failed.
                        clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }
                // All collected statements are passed in one call, including those for entries
                // before and after a failed one. The whole list is then serialized to XML for the
                // change protocol.
                clsSqlData.Save_DataListToDatabase(List_Sql);
                // Protokoll
                clsFunction.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(List<ArrangementPreise>)), List_Preis, "BEARBEITEN", "Arrangement - Preise", "Webservice", sHotelId, Guid.Empty.ToString());

                // False means at least one entry got no statement; the statements for the others
                // were already handed to the database.
                if (bError)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the Add_ methods, errors here are logged, emailed and turned into a false
                // result instead of being rethrown.
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Arrangement - Aktive Tag in Datenbank sichern
        /// </summary>
        /// <param name="List_Aktiv">Liste mit den Saison - Arrangement - Aktiv</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        /// <param name="sSystem">Webservice-Account</param>
        /// <returns></returns>
        public bool Update_ArrangementAktiv(List<ArrangementAktiv> List_Aktiv, string sHotelId, string sSystem)
        {
            Functions clsFunction = new Functions();
            try
            {
                bool bError = false;

                SqlFunctions clsSqlData = new SqlFunctions();
                List<string> List_Sql = new List<string>();

                // Loads the hotel's existing active-day rows once. A list record matches a row by
                // arrangement and year only.
                DataTable DataTable_Aktiv = clsSqlData.Get_DataFromDatabase("select ID, HOTEL_ID, ARRANGEMENT_ID, JAHR from ARRANGEMENT_AKTIV where HOTEL_ID='" + clsFunction.Check_Eingaben(sHotelId, true, -1) + "'");
                for (int i = 0; i < List_Aktiv.Count; i++)
                {
                    try
                    {
                        // Records with a blank fragment or no parameter list are skipped.
                        if (List_Aktiv[i].List_SqlParameter != null && !String.IsNullOrWhiteSpace(List_Aktiv[i].sSqlTage))
                        {
                            // The first matching row is updated; no match means an insert.
                            DataRow[] DataRow_Aktiv = DataTable_Aktiv.Select("ARRANGEMENT_ID='" + List_Aktiv[i].ArrangementId.ToString() + "' and JAHR='" + List_Aktiv[i].iJahr.ToString() + "'");
                            if (DataRow_Aktiv.Length == 0)
                            {
                                string sFeld = "";
                                string sWert = "";
                                // Example: TAG007='True', TAG008='False', yields field list
                                // TAG007, TAG008, and value list 'True', 'False', each ending with
                                // a separator.
                                foreach (String sRow in List_Aktiv[i].sSqlTage.Split(','))
                                {
                                    String[] msplit = sRow.Split('=');
                                    if (msplit.Length >= 2)
                                    {
                                        sFeld += msplit[0] + ", ";
                                        sWert += msplit[1] + ", ";
                                    }
                                }
                                // Insert
                                string sSql = "insert ARRANGEMENT_AKTIV (ID, HOTEL_ID, ARRANGEMENT_ID, JAHR, " + sFeld + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid().ToString() + "', '" + clsFunction.Check_Eingaben(sHotelId, true, -1) + "', '" + List_Aktiv[i].ArrangementId.ToString() + "', '" + List_Aktiv[i].iJahr.ToString() + "', " + sWert + "'" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                                // The insert adds ID, hotel, arrangement and year to the day
                                // columns. It is collected and executed after the loop.
                                List_Sql.Add(sSql);
                            }
                            else
                            {
                                // Update
                                Guid Id = (Guid)clsFunction.Check_NullValues(DataRow_Aktiv[0]["ID"], "GUID");
                                // The fragment is used unchanged as the SET list, its trailing
                                // separator joining it to GEAENDERT_VON.
                                string sSql = "update ARRANGEMENT_AKTIV set " + List_Aktiv[i].sSqlTage + " GEAENDERT_VON='" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Id.ToString() + "'";
                                List_Sql.Add(sSql);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        // The failed record is skipped and the result becomes false; the other
                        // records still get their statements.
                        bError = true;
                    }
                }
                // Executed in a single call after the loop, followed by an XML protocol entry for
                // the whole list.
                clsSqlData.Save_DataListToDatabase(List_Sql);
                // Protokoll
                clsFunction.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(List<ArrangementAktiv>)), List_Aktiv, "BEARBEITEN", "Arrangement - Aktiv", "Webservice", sHotelId, Guid.Empty.ToString());

                if (bError)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // An error outside the per-record handling, such as while loading the table or
                // saving, is logged, emailed and reported as false.
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Arrangement in Datenbank sichern
        /// </summary>
        /// <param name="List_Arrangement">Liste mit den neuen Arrangement-Daten</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        /// <param name="sSystem">Webservice-Account</param>
        /// <returns></returns>
        public bool Update_Arrangement(List<ArrangementDaten> List_Arrangement, string sHotelId, string sSystem)
        {
            Functions clsFunction = new Functions();
            try
            {
                SqlFunctions clsSqlFunctions = new SqlFunctions();
                // Each arrangement yields one statement, executed right away. If one throws, the
                // loop ends, and the statements for earlier arrangements have already been passed
                // to Save_DataToDatabase.
                for (int i = 0; i < List_Arrangement.Count; i++)
                {
                    // The flag set by Add_Arrangement decides between insert and update.
                    if (List_Arrangement[i].bNeuesArrangement)
                    {
                        // A new arrangement is stored active, not public, with sort order 1 and
                        // pricing type 0. Name and description columns and values come from the
                        // Functions helpers, and the mapping code computed in Add_Arrangement goes
                        // into MAPPING.
                        string sSql = "insert ARRANGEMENT_DATEN (ID, HOTEL_ID, AKTIV, OEFFENTLICH, " + clsFunction.Get_BezeichnungSqlInsert(true) + ", " + clsFunction.Get_BeschreibungSqlInsert(true) + ", SORTIERUNG, BELEGUNG_MIN, BELEGUNG_STD, BELEGUNG_MAX, PREISGESTALTUNG, ANKUNFT_MONTAG, ANKUNFT_DIENSTAG, ANKUNFT_MITTWOCH, ANKUNFT_DONNERSTAG, ANKUNFT_FREITAG, ANKUNFT_SAMSTAG, ANKUNFT_SONNTAG, ANZAHL_UEBERNACHTUNGEN, AUFENTHALT_VERLAENGERBAR, ANZAHL_VERLAENGERUNG, MAPPING, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + List_Arrangement[i].ArrangementId + "', '" + clsFunction.Check_Eingaben(sHotelId, true, -1) + "', '" + true.ToString() + "', '" + false.ToString() + "', " + clsFunction.Get_SqlBezeichnung(List_Arrangement[i]) + ", " + clsFunction.Get_SqlBeschreibung(List_Arrangement[i]) + ", '" + 1.ToString() + "', '" + List_Arrangement[i].iMinBelegung.ToString() + "', '" + List_Arrangement[i].iStdBelegung.ToString() + "', '" + List_Arrangement[i].iMaxBelegung.ToString() + "', '" + 0.ToString() + "', '" + List_Arrangement[i].bAnreiseMontag.ToString() + "', '" + List_Arrangement[i].bAnreiseDienstag.ToString() + "', '" + List_Arrangement[i].bAnreiseMittwoch.ToString() + "', '" + List_Arrangement[i].bAnreiseDonnerstag.ToString() + "', '" + List_Arrangement[i].bAnreiseFreitag.ToString() + "', '" + List_Arrangement[i].bAnreiseSamstag.ToString() + "', '" + List_Arrangement[i].bAnreiseSonntag.ToString() + "', '" + List_Arrangement[i].iUebernachtungen.ToString() + "', '" + List_Arrangement[i].bVerlaengerbar.ToString() + "', '" + List_Arrangement[i].iAnzahlVerlaengerung.ToString() + "', '" + clsFunction.Check_Eingaben(List_Arrangement[i].sMapping, true, -1) + "', '" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                        clsSqlFunctions.Save_DataToDatabase(sSql);
                    }
                    else
                    {
                        // Updates names, descriptions, arrival weekdays, occupancy, nights and
                        // extension settings, restricted to this hotel and ID. Mapping code,
                        // active and public flags and creation fields are left as stored.
                        string sSql = "update ARRANGEMENT_DATEN set " + clsFunction.Get_BezeichnungSqlUpdate(List_Arrangement[i]) + ", " + clsFunction.Get_BeschreibungSqlUpdate(List_Arrangement[i]) + ", ANKUNFT_MONTAG='" + List_Arrangement[i].bAnreiseMontag.ToString() + "', ANKUNFT_DIENSTAG='" + List_Arrangement[i].bAnreiseDienstag.ToString() + "', ANKUNFT_MITTWOCH='" + List_Arrangement[i].bAnreiseMittwoch.ToString() + "', ANKUNFT_DONNERSTAG='" + List_Arrangement[i].bAnreiseDonnerstag.ToString() + "', ANKUNFT_FREITAG='" + List_Arrangement[i].bAnreiseFreitag.ToString() + "', ANKUNFT_SAMSTAG='" + List_Arrangement[i].bAnreiseSamstag.ToString() + "', ANKUNFT_SONNTAG='" + List_Arrangement[i].bAnreiseSonntag.ToString() + "', BELEGUNG_MIN='" + List_Arrangement[i].iMinBelegung.ToString() + "', BELEGUNG_STD='" + List_Arrangement[i].iStdBelegung.ToString() + "', BELEGUNG_MAX='" + List_Arrangement[i].iMaxBelegung.ToString() + "', ANZAHL_UEBERNACHTUNGEN='" + List_Arrangement[i].iUebernachtungen.ToString() + "', AUFENTHALT_VERLAENGERBAR='" + List_Arrangement[i].bVerlaengerbar.ToString() + "', ANZAHL_VERLAENGERUNG='" + List_Arrangement[i].iAnzahlVerlaengerung.ToString() + "', GEAENDERT_VON='" + clsFunction.Check_Eingaben(sSystem, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where HOTEL_ID='" + clsFunction.Check_Eingaben(sHotelId, true, -1) + "' and ID='" + List_Arrangement[i].ArrangementId + "'";
                        clsSqlFunctions.Save_DataToDatabase(sSql);
                    }
                }
                // Protokoll
                clsFunction.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(List<ArrangementDaten>)), List_Arrangement, "BEARBEITEN", "Arrangement - Daten", "Webservice", sHotelId, Guid.Empty.ToString());

                // True only when every statement and the protocol entry completed without an
                // exception.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure skips the remaining arrangements and the protocol entry, then
                // returns false after logging and email.
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        #endregion
    }
}
