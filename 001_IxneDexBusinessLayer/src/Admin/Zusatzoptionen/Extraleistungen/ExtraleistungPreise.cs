/*
 * Loads, creates and updates per-day prices of a hotel's extra services. Each service has one
 * EXTRALEISTUNG_PREISE row per year, with columns TAG001 to TAG366 indexed by day of year.
 * Get_Preisliste reads one month into a Preisliste and, through Insert_Preise, adds a year row
 * priced 999 for any service that has none; Get_LeerePreisliste does this for a single service.
 * Update_Preise writes edited day prices back by row Id. Update_PreiseAusfuellhilfe writes one
 * price to the selected weekdays of a date range that can span several years.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen
{
    /// <summary>
    /// Inherits the range Ausfuellhilfe_Von/Bis and the weekday flags bMo to bSo that
    /// Update_PreiseAusfuellhilfe reads.
    /// </summary>
    public class Preisliste : Ausfuellhilfe
    {
        [Display(Name = "Preise", ResourceType = typeof(Beschriftung))]
        public List<Preise> L_P { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }

        /// <summary>
        /// Year of the rows in L_P; Update_PreiseAusfuellhilfe assumes rows of this year already
        /// exist and creates rows for other years when needed.
        /// </summary>
        public int iJahr { get; set; }
    }

    public class Preise
    {
        /// <summary>
        /// Id is the ID of the EXTRALEISTUNG_PREISE row, set when the row is read or inserted; EId
        /// is the extra service the row belongs to.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Required]
        public Guid EId { get; set; }

        public string sBez { get; set; }
        /// <summary>
        /// sPreis is read only by Update_PreiseAusfuellhilfe, as the single price to spread over a
        /// range; L_PD holds the per-day prices.
        /// </summary>
        public string sPreis { get; set; }

        public List<PreisDatum> L_PD { get; set; }
    }

    public class PreisDatum
    {
        [Required]
        public System.DateTime Datum { get; set; }

        [Required]
        public double dPreis { get; set; }
    }

    public class ExtraleistungPreiseFunctions
    {
        public ExtraleistungPreiseFunctions()
        {
        }

        /// <summary>
        /// Builds the price list of one month for every extra service returned by
        /// Get_Extraleistungen, filled from that service's row for iJahr and sorted by date. It
        /// also writes to the database when a service has no row yet.
        /// </summary>
        public Preisliste Get_Preisliste(string sHotelId, string sUser, int iJahr, int iMonat)
        {
            DataTable DataTable_Temp;
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                // Day-of-year bounds select the month's TAG columns. For example, iJahr 2024 and
                // iMonat 3 give days 61 to 91, because February has 29 days. In the current month
                // of the current year, iTagVon moves up to today. An iMonat outside 1 to 12 throws
                // here; the error is logged and rethrown.
                DateTime dateTime = new DateTime(iJahr, iMonat, 1);
                int iTagVon = dateTime.DayOfYear;
                dateTime = new DateTime(iJahr, iMonat, System.DateTime.DaysInMonth(iJahr, iMonat));
                int iTagBis = dateTime.DayOfYear;
                if (iJahr == System.DateTime.Now.Year)
                {
                    if (iMonat == System.DateTime.Now.Month)
                    {
                        iTagVon = System.DateTime.Now.DayOfYear;
                    }
                }

                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                EnumWaehrung enumWaehrung_Temp = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);

                Preisliste Preisliste_Temp = new Preisliste()
                {
                    enumWaehrung = enumWaehrung_Temp,
                    iJahr = iJahr,
                    L_P = new List<Preise>()
                };

                ExtraleistungDatenFunctions ExtraleistungDatenFunctions_Temp = new ExtraleistungDatenFunctions();

                var L_ExtraleistungDaten_Temp = ExtraleistungDatenFunctions_Temp.Get_Extraleistungen(sHotelId);
                // A null result leaves L_P empty, so the method then returns only the currency and
                // the year.
                if (L_ExtraleistungDaten_Temp != null)
                {
                    foreach (var ExtraleistungDaten_Temp in L_ExtraleistungDaten_Temp)
                    {
                        Preisliste_Temp.L_P.Add(new Preise()
                        {
                            L_PD = new List<PreisDatum>(),
                            sHotelId = ExtraleistungDaten_Temp.sHotelId,
                            EId = ExtraleistungDaten_Temp.Id,
                            sBez = ExtraleistungDaten_Temp.sBezDe
                        });
                    }
                }

                // Only rows of the requested year are read, and the hotel id goes through
                // Check_Eingaben before it is put into the query text.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from EXTRALEISTUNG_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and JAHR='" + iJahr.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // Rows whose EXTRALEISTUNG_ID matches no listed service are skipped. If
                    // several entries share an EId, only the first is filled.
                    var Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.EId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["EXTRALEISTUNG_ID"], "GUID"));
                    if (Preise_Temp != null)
                    {
                        Preise_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");

                        for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                        {
                            string sTagId = "TAG" + iTag.ToString().PadLeft(3, '0');
                            // Counting from 1 January of the row's year turns the day number into
                            // a date; for example, TAG061 in 2024 is 1 March.
                            DateTime datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTagId], "DOUBLE"));

                            if(datum.Year == iJahr)
                            {
                                Preise_Temp.L_PD.Add(new PreisDatum()
                                {
                                    Datum = datum,
                                    dPreis = dPreis
                                });
                            }
                        }
                    }
                }

                if(Preisliste_Temp.L_P != null)
                {
                    for (int i = 0; i < Preisliste_Temp.L_P.Count; i++)
                    {
                        if(Preisliste_Temp.L_P[i].L_PD != null)
                        {
                            // A matched row always adds at least one day of the month, so an empty
                            // list means no row was found. Insert_Preise then inserts the row and
                            // appends dates from today, or from 1 January, to the end of the year.
                            // Such entries therefore hold the rest of the year rather than only
                            // the requested month.
                            if (Preisliste_Temp.L_P[i].L_PD.Count == 0)
                            {
                                Insert_Preise(ref Preisliste_Temp, Preisliste_Temp.L_P[i].EId, iJahr, sHotelId, sUser);
                            }

                            Preisliste_Temp.L_P[i].L_PD = Preisliste_Temp.L_P[i].L_PD.OrderBy(o => o.Datum).ToList();
                        }
                    }
                }

                return Preisliste_Temp;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns a list with one entry for the given service, after Insert_Preise has inserted
        /// its year row at price 999; the literal "Update" is stored as both creating and changing
        /// user.
        /// </summary>
        public Preisliste Get_LeerePreisliste(string sHotelId, string sBezeichnung, int iJahr, System.Guid Guid_Temp)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                Preisliste Preisliste_Temp = new Preisliste();
                Preisliste_Temp.L_P = new List<Preise>()
                {
                    new Preise()
                    {
                            L_PD = new List<PreisDatum>(),
                            sHotelId = sHotelId,
                            EId = Guid_Temp,
                            sBez = sBezeichnung
                    }
                };

                Insert_Preise(ref Preisliste_Temp, Guid_Temp, iJahr, sHotelId, "Update");

                return Preisliste_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Writes each entry's L_PD back to the row found by Preise.Id. Each date sets the TAG
        /// column of its day of year, so only the day of year counts, not the year. A failing entry
        /// is logged and the loop moves on; the method then returns false. A null list returns true
        /// without writing, and the change log is written even when some updates failed.
        /// </summary>
        public bool Update_Preise(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                bool bOk = false;


                if (Preisliste_Temp != null)
                {
                    if(Preisliste_Temp.L_P != null)
                    {
                        for (int iPr = 0; iPr < Preisliste_Temp.L_P.Count; iPr++)
                        {
                            try
                            {
                                if (Preisliste_Temp.L_P[iPr].L_PD != null)
                                {
                                    string sSql = ("update EXTRALEISTUNG_PREISE set ");

                                    for (int iNr = 0; iNr < Preisliste_Temp.L_P[iPr].L_PD.Count; iNr++)
                                    {
                                        int dayofyear = Preisliste_Temp.L_P[iPr].L_PD[iNr].Datum.DayOfYear;
                                        var sTagId = "TAG" + dayofyear.ToString().PadLeft(3, '0');

                                        // Each assignment ends in ", ", so it joins directly with
                                        // the GEAENDERT_VON part below. ToString uses the current
                                        // culture and commas become dots, so 12,5 is written as
                                        // '12.5'. An empty L_PD still gives a valid statement that
                                        // only sets the change fields.
                                        sSql = sSql + sTagId + "='" + Preisliste_Temp.L_P[iPr].L_PD[iNr].dPreis.ToString().Replace(",", ".") + "', ";
                                    }

                                    sSql = sSql + " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) +
                                                   "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() +
                                                   "' where ID='" + Preisliste_Temp.L_P[iPr].Id.ToString() + "'";

                                    SqlFunctions_Temp.Save_DataToDatabase(sSql);
                                }
                            }
                            catch (Exception e)
                            {
                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                bOk = true;
                            }
                        }
                    }


                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Preisliste)), Preisliste_Temp, "BEARBEITEN", "Extraleistung-Preise", sUser, sHotelId, Guid.Empty.ToString());
                }

                if (bOk)
                    return false;
                return true;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// For each entry whose sPreis passes Check_Decimal, sends one update per year of the
        /// range, matched by hotel, EXTRALEISTUNG_ID and JAHR. Entries with an empty or invalid
        /// sPreis are skipped without any log. A failed year is logged and makes the result false,
        /// while the other years and entries still run.
        /// </summary>
        public bool Update_PreiseAusfuellhilfe(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            
            try
            {
                bool bOk = false;
                // Rows of another year are created once per year, not once per category.
                HashSet<int> L_JahrAngelegt = new HashSet<int>();


                if (Preisliste_Temp != null)
                {
                    if(Preisliste_Temp.L_P != null)
                    {
                        for (int iPr = 0; iPr < Preisliste_Temp.L_P.Count; iPr++)
                        {
                            if (!String.IsNullOrWhiteSpace(Preisliste_Temp.L_P[iPr].sPreis) && Functions_Temp.Check_Decimal(Preisliste_Temp.L_P[iPr].sPreis.Trim()))
                            {


                                // Each year gets its own slice. The first year starts at
                                // Ausfuellhilfe_Von, the last ends at Ausfuellhilfe_Bis, and years
                                // in between run from 1 January to 31 December. Example: 30 Dec
                                // 2024 to 2 Jan 2025 gives days 365 to 366 of 2024 and days 1 to 2
                                // of 2025. If Von lies after Bis, no day gets a price.
                                for (int iJahr = Preisliste_Temp.Ausfuellhilfe_Von.Year; iJahr <= Preisliste_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    try
                                    {
                                        DateTime dtTageVon = Preisliste_Temp.Ausfuellhilfe_Von;
                                        DateTime dtTageBis = Preisliste_Temp.Ausfuellhilfe_Bis;

                                        if (iJahr != Preisliste_Temp.Ausfuellhilfe_Von.Year)
                                            dtTageVon = new DateTime(iJahr, 1, 1);
                                        if (iJahr != Preisliste_Temp.Ausfuellhilfe_Bis.Year)
                                            dtTageBis = new DateTime(iJahr, 12, 31);
                                        // Get_Preisliste is called only for its side effect: it
                                        // inserts the missing rows of that year through
                                        // Insert_Preise, so the update below has rows to change.
                                        // Its result is discarded.
                                        if (iJahr != Preisliste_Temp.iJahr && L_JahrAngelegt.Add(iJahr))
                                            Get_Preisliste(sHotelId, sUser, iJahr, 1);

                                        // Normalises the price to invariant form, so "12,50"
                                        // becomes "12.50". Input with both separators, such as
                                        // "1.234,5", fails to parse, and that year is logged as
                                        // failed.
                                        string sPreisWert = decimal.Parse(Preisliste_Temp.L_P[iPr].sPreis.Trim().Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                                        string sSql = ("update EXTRALEISTUNG_PREISE set ");

                                        for (int iTag = dtTageVon.DayOfYear; iTag <= dtTageBis.DayOfYear; iTag++)
                                        {
                                            bool bWoche = false;
                                            // Rebuilding the date from the day number lets the
                                            // weekday flags decide which TAG columns are set. With
                                            // no weekday selected, only the change fields are
                                            // updated.
                                            DateTime dttemp = new DateTime(dtTageVon.Year, 1, 1);
                                            dttemp = dttemp.AddDays(iTag - 1);
                                            switch (dttemp.DayOfWeek)
                                            {
                                                case DayOfWeek.Sunday: bWoche = Preisliste_Temp.bSo; break;
                                                case DayOfWeek.Monday: bWoche = Preisliste_Temp.bMo; break;
                                                case DayOfWeek.Tuesday: bWoche = Preisliste_Temp.bDi; break;
                                                case DayOfWeek.Wednesday: bWoche = Preisliste_Temp.bMi; break;
                                                case DayOfWeek.Thursday: bWoche = Preisliste_Temp.bDo; break;
                                                case DayOfWeek.Friday: bWoche = Preisliste_Temp.bFr; break;
                                                case DayOfWeek.Saturday: bWoche = Preisliste_Temp.bSa; break;
                                            }

                                            if (bWoche)
                                            {
                                                string sTagId = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                sSql = sSql + sTagId + "='" + sPreisWert + "', ";
                                            }
                                        }

                                        sSql = sSql + " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) +
                                                       "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() +
                                                       "' where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) +
                                                       "' and EXTRALEISTUNG_ID='" + Preisliste_Temp.L_P[iPr].EId.ToString() +
                                                       "' and JAHR='" + iJahr.ToString() + "'";

                                        SqlFunctions_Temp.Save_DataToDatabase(sSql);
                                    }
                                    catch (Exception e)
                                    {
                                        Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                        bOk = true;
                                    }
                                }
                            }
                        }
                    }
                    
                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Preisliste)), Preisliste_Temp, "BEARBEITEN AUSFUELLHILFE", "Extraleistung-Preise", sUser, sHotelId, Guid.Empty.ToString());
                }

                if (bOk)
                    return false;
                return true;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Inserts a year row for one service, using a new Guid as ID and 999 in all 366 TAG
        /// columns. It then sets that Guid as Id on the first entry with a matching EId and appends
        /// that entry's dates at price 999. Dates start today in the current year and on 1 January
        /// otherwise. If no entry matches, the row is still inserted but the list stays unchanged.
        /// </summary>
        private void Insert_Preise(ref Preisliste Preisliste_Temp, Guid ExtraleistungId, int iJahr, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                int iTagVon = 1;
                if (iJahr == System.DateTime.Now.Year)
                    iTagVon = System.DateTime.Now.DayOfYear;

                Guid Guid_Temp = System.Guid.NewGuid();

                string sSql = ("insert EXTRALEISTUNG_PREISE (ID, HOTEL_ID, EXTRALEISTUNG_ID, JAHR, ");
                string sSqlValues = "values('" + Guid_Temp.ToString() + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true) + "', '" + ExtraleistungId.ToString() + "', '" + iJahr.ToString() + "', ";

                // All 366 columns are written for every year, so the column list never changes; in
                // a non-leap year no date maps to TAG366.
                for (int iTag = 1; iTag <= 366; iTag++)
                {
                    var sTagId = "TAG" + iTag.ToString().PadLeft(3, '0');

                    sSql = sSql + sTagId + ", ";
                    sSqlValues = sSqlValues + "'" + 999.ToString() + "', ";
                }

                sSql += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sSqlValues = sSqlValues + "'" + Functions_Temp.Check_Eingaben(sUser, true) + "', '" + System.DateTime.Now.ToString() + "', '" + Functions_Temp.Check_Eingaben(sUser, true) + "', '" + System.DateTime.Now.ToString() + "')";

                SqlFunctions_Temp.Save_DataToDatabase(sSql + sSqlValues);

                var Preisliste_Temp_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.EId == ExtraleistungId);
                if (Preisliste_Temp_Temp != null)
                {
                    Preisliste_Temp_Temp.Id = Guid_Temp;

                    for (int iTag = iTagVon; iTag <= 366; iTag++)
                    {
                        DateTime datum = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);

                        // In a non-leap year day 366 is 1 January of the next year (2023 plus 365
                        // days is 1 January 2024), so that date is left out.
                        if(datum.Year == iJahr)
                        { 
                            Preisliste_Temp_Temp.L_PD.Add(new PreisDatum()
                            {
                                Datum = datum,
                                dPreis = 999
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
    }
}
