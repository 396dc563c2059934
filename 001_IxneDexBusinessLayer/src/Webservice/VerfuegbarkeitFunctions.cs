/*
 * Collects per-day availability counts into Verfuegbarkeit entries and writes them to the
 * VERFUEGBARKEIT table. Add_VerfuegbarkeitZurListe splits a date range into calendar years and
 * calls Add_Verfuegbarkeit once per year. That call finds or creates the entry for the category
 * and year and records one TAGnnn='count' assignment for each day whose weekday is selected. After
 * filling one list through repeated calls, a caller passes it to Update_Verfuegbarkeit, which
 * inserts or updates one row per entry and logs the list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin;
using IxneDex.Database;

// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Webservice
{
    public class VerfuegbarkeitFunctions
    {
        public VerfuegbarkeitFunctions() {}

        /// <summary>
        /// Dates and the count are converted with the current culture; a count such as "3.5" or an
        /// empty string throws, while null becomes 0. Errors are logged and mailed with an empty
        /// hotel id and rethrown.
        /// </summary>
        public void Add_VerfuegbarkeitZurListe(ref List<Verfuegbarkeit> List_Verfuegbarkeit, Guid sKategorieMapping, string sDatumStart, string sDatumEnde, string sVerfuegbarkeit, bool bMontag = true, bool bDienstag = true, bool bMittwoch = true, bool bDonnerstag = true, bool bFreitag = true, bool bSamstag = true, bool bSonntag = true)
        {
            try
            {
                // Each TAGnnn column set belongs to one year, so a range from December to March of
                // the next year becomes two calls: start to December 31 and January 1 to the end.
                if (Convert.ToDateTime(sDatumStart).Year == Convert.ToDateTime(sDatumEnde).Year)
                {
                    Add_Verfuegbarkeit(ref List_Verfuegbarkeit, sKategorieMapping, Convert.ToDateTime(sDatumStart), Convert.ToDateTime(sDatumEnde), Convert.ToInt32(sVerfuegbarkeit), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                }
                else
                {
                    // A start year after the end year skips the loop and adds nothing.
                    for (var iJahr = Convert.ToDateTime(sDatumStart).Year; iJahr <= Convert.ToDateTime(sDatumEnde).Year; iJahr++)
                    {
                        if (iJahr == Convert.ToDateTime(sDatumStart).Year) Add_Verfuegbarkeit(ref List_Verfuegbarkeit, sKategorieMapping, Convert.ToDateTime(sDatumStart), new DateTime(iJahr, 12, 31), Convert.ToInt32(sVerfuegbarkeit), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                        else if (iJahr == Convert.ToDateTime(sDatumEnde).Year) Add_Verfuegbarkeit(ref List_Verfuegbarkeit, sKategorieMapping, new DateTime(iJahr, 1, 1), Convert.ToDateTime(sDatumEnde), Convert.ToInt32(sVerfuegbarkeit), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                        else Add_Verfuegbarkeit(ref List_Verfuegbarkeit, sKategorieMapping, new DateTime(iJahr, 1, 1), new DateTime(iJahr, 12, 31), Convert.ToInt32(sVerfuegbarkeit), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                    }
                }
            }
            catch (Exception ex)
            {
                var oB = new Functions();
                oB.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oB.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        private void Add_Verfuegbarkeit(ref List<Verfuegbarkeit> List_Verfuegbarkeit, Guid sKategorieMapping, DateTime DateTimeStart, DateTime DateTimeEnde, int iVerfuegbarkeit, bool bMontag, bool bDienstag, bool bMittwoch, bool bDonnerstag, bool bFreitag, bool bSamstag, bool bSonntag)
        {
            var oB = new Functions();
            try
            {
                // Unlike prices, entries are keyed only by category and year, so every range for
                // the same category merges into one entry per year.
                var Verfuegbarkeit_Add = List_Verfuegbarkeit.FirstOrDefault(o => o.KategorieId == sKategorieMapping && o.iJahr == DateTimeStart.Year);
                if (Verfuegbarkeit_Add == null)
                {
                    Verfuegbarkeit_Add = new Verfuegbarkeit {List_SqlParameter = new List<SqlParameter>(), KategorieId = sKategorieMapping, iJahr = DateTimeStart.Year};
                    List_Verfuegbarkeit.Add(Verfuegbarkeit_Add);
                }
                // Day numbers run from the start's to the end's day of year inclusive and double
                // as column numbers, day 1 being TAG001 and day 365 TAG365; an end before the
                // start writes no days.
                for (var iTag = DateTimeStart.DayOfYear; iTag <= DateTimeEnde.DayOfYear; iTag++)
                {
                    var bDatumMitWochentag = false;
                    // The date is rebuilt from January 1 plus iTag-1 days only to read its weekday
                    // for the flag switch.
                    var dtDatum = new DateTime(DateTimeStart.Year, 1, 1);
                    dtDatum = dtDatum.AddDays(iTag - 1);
                    var dpDatum = dtDatum.Date;
                    switch (dpDatum.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            bDatumMitWochentag = bSonntag;
                            break;
                        case DayOfWeek.Monday:
                            bDatumMitWochentag = bMontag;
                            break;
                        case DayOfWeek.Tuesday:
                            bDatumMitWochentag = bDienstag;
                            break;
                        case DayOfWeek.Wednesday:
                            bDatumMitWochentag = bMittwoch;
                            break;
                        case DayOfWeek.Thursday:
                            bDatumMitWochentag = bDonnerstag;
                            break;
                        case DayOfWeek.Friday:
                            bDatumMitWochentag = bFreitag;
                            break;
                        case DayOfWeek.Saturday:
                            bDatumMitWochentag = bSamstag;
                            break;
                    }
                    // Days whose weekday flag is false get no assignment, so their columns are
                    // left out of the insert or update.
                    if (bDatumMitWochentag)
                    {
                        // Column names pad to three digits, parameter names do not (TAG007 and
                        // @Tag7); the parameter list records which days already have an
                        // assignment.
                        var sFieldName = "TAG" + iTag.ToString().PadLeft(3, '0');
                        var sqlParameter = Verfuegbarkeit_Add.List_SqlParameter.FirstOrDefault(o => o.ParameterName == "@Tag" + iTag);
                        // A day set again overwrites the earlier count: with 5 and then 3 for day
                        // 45, TAG045='5' becomes TAG045='3' and the parameter holds 3.
                        if (sqlParameter != null)
                        {
                            var iOldValue = Convert.ToInt32(sqlParameter.Value);
                            Verfuegbarkeit_Add.sSqlTage = Verfuegbarkeit_Add.sSqlTage.Replace(sFieldName + "='" + iOldValue + "'", sFieldName + "='" + iVerfuegbarkeit + "'");
                            sqlParameter.Value = iVerfuegbarkeit;
                        }
                        else
                        {
                            // Each assignment ends with ", ", which Update_Verfuegbarkeit needs
                            // both for splitting into insert columns and for placing the text
                            // before GEAENDERT_VON in an update.
                            Verfuegbarkeit_Add.sSqlTage += sFieldName + "='" + iVerfuegbarkeit + "', ";
                            Verfuegbarkeit_Add.List_SqlParameter.Add(new SqlParameter("@Tag" + iTag, iVerfuegbarkeit));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                oB.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oB.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns false if any entry failed or the run threw; a failing entry is logged without
        /// mail and the loop goes on with the next.
        /// </summary>
        public bool Update_Verfuegbarkeit(List<Verfuegbarkeit> List_Verfuegbarkeit, string sHotelId, string sSystem)
        {
            var oB = new Functions();
            try
            {
                var bError = false;
				var oSql = new SqlFunctions();
                for (int i = 0; i < List_Verfuegbarkeit.Count; i++)
                {
                    try
                    {
                        // Entries without any day assignment, e.g. from ranges whose weekdays were
                        // all unselected, are skipped.
                        if (List_Verfuegbarkeit[i].List_SqlParameter != null && !string.IsNullOrWhiteSpace(List_Verfuegbarkeit[i].sSqlTage))
                        {
							// One row per hotel, category and year: a missing row is inserted with
							// only the collected TAGnnn columns, an existing one is updated.
							if (oSql.Get_DataFromDatabase("select ID from VERFUEGBARKEIT where HOTEL_ID='" + oB.Check_Eingaben(sHotelId) + "' and KATEGORIE_ID='" + List_Verfuegbarkeit[i].KategorieId + "' and JAHR='" + List_Verfuegbarkeit[i].iJahr + "'").Rows.Count == 0)
							{
								var sFieldNames = "";
								var sFieldValues = "";
								// Splits the assignments at ',' and '=' into matching name and
								// value lists, each ending with ", " so the audit columns follow;
								// the blank piece after the last separator is dropped.
								foreach (var TagFuerDB in List_Verfuegbarkeit[i].sSqlTage.Split(','))
								{
									var TagFuerDBSplit = TagFuerDB.Split('=');
									if (TagFuerDBSplit.Length >= 2)
									{
										sFieldNames += TagFuerDBSplit[0] + ", ";
										sFieldValues += TagFuerDBSplit[1] + ", ";
									}
								}
								var sSqlInsert = "insert VERFUEGBARKEIT (ID, HOTEL_ID, KATEGORIE_ID, JAHR, " + sFieldNames + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid() + "', '" + oB.Check_Eingaben(sHotelId) + "', '" + List_Verfuegbarkeit[i].KategorieId + "', '" + List_Verfuegbarkeit[i].iJahr + "', " + sFieldValues + "'" + oB.Check_Eingaben(sSystem) + "', '" + DateTime.Now + "', '" + oB.Check_Eingaben(sSystem) + "', '" + DateTime.Now + "')";
								oSql.Save_DataToDatabase(sSqlInsert);
							}
                            else
                            {
								var sSqlUpdate = "update VERFUEGBARKEIT set " + List_Verfuegbarkeit[i].sSqlTage + "GEAENDERT_VON='" + oB.Check_Eingaben(sSystem) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where HOTEL_ID='" + oB.Check_Eingaben(sHotelId) + "' and KATEGORIE_ID='" + List_Verfuegbarkeit[i].KategorieId + "' and JAHR='" + List_Verfuegbarkeit[i].iJahr + "'";
                            	oSql.Save_DataToDatabase(sSqlUpdate);
							}
                        }
                    }
                    catch (Exception ex)
                    {
                        oB.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }
                // The whole list goes to the data protocol after the loop, including entries that
                // failed.
                oB.Write_ProtokollDaten(new XmlSerializer(typeof(List<Verfuegbarkeit>)), List_Verfuegbarkeit, "BEARBEITEN", "Verfügbarkeiten", "Webservice", sHotelId, Guid.Empty.ToString(), "");
                if (bError) return false;
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the Add methods, an outer failure is not rethrown but reported as false.
                oB.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oB.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
    }
}
