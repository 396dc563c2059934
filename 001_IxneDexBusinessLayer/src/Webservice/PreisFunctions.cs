/*
 * Collects per-day prices from string input into a list of Preis entries, then writes them to the
 * PREISE table. Add_PreisZurListe splits a date range into calendar years and passes each piece to
 * Add_Preis. Add_Preis finds or creates the entry for category, year, age range and guest count,
 * and appends one TAGnnn='price' assignment for each day whose weekday is selected. After filling
 * one list through repeated Add_PreisZurListe calls, a caller passes it to Update_Preise, which
 * inserts or updates one row per entry and logs the whole list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;

// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Webservice
{
    public class PreisFunctions
    {
        public PreisFunctions() {}

        /// <summary>
        /// The price goes through decimal.Parse with en-US and only a decimal point allowed, so
        /// "89.50" parses while "89,50" or "1,089.50" throws. Any exception is logged, mailed and
        /// rethrown.
        /// </summary>
        public void Add_PreisZurListe(ref List<Preis> List_Preis, Guid sKategorieMapping, string sDatumStart, string sDatumEnde, string sPreis, string sAlterVon, string sAlterBis, string sAnzahlPersonen, string sHotelId, bool bMontag = true, bool bDienstag = true, bool bMittwoch = true, bool bDonnerstag = true, bool bFreitag = true, bool bSamstag = true, bool bSonntag = true)
        {
            var oB = new Functions();
            try
            {
                var DataTable_Kategorien = oB.Get_DatenAusDatenbank(sHotelId, "KATEGORIE", "");
                // An entry's TAGnnn columns count days within one year, so a range must not cross
                // a year boundary by the time it reaches Add_Preis.
                if (Convert.ToDateTime(sDatumStart).Year == Convert.ToDateTime(sDatumEnde).Year)
                {
                    Add_Preis(ref List_Preis, DataTable_Kategorien, sKategorieMapping, Convert.ToDateTime(sDatumStart), Convert.ToDateTime(sDatumEnde), decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")), oB.Get_Integer(sAlterVon), oB.Get_Integer(sAlterBis), oB.Get_Integer(sAnzahlPersonen), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                }
                else
                {
                    // A range from November of one year to February two years later gives three
                    // calls: start to December 31, the whole middle year, and January 1 to the
                    // end. A start year after the end year adds nothing.
                    for (var iJahr = Convert.ToDateTime(sDatumStart).Year; iJahr <= Convert.ToDateTime(sDatumEnde).Year; iJahr++)
                    {
                        if (iJahr == Convert.ToDateTime(sDatumStart).Year) Add_Preis(ref List_Preis, DataTable_Kategorien, sKategorieMapping, Convert.ToDateTime(sDatumStart), new DateTime(iJahr, 12, 31), decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")), oB.Get_Integer(sAlterVon), oB.Get_Integer(sAlterBis), oB.Get_Integer(sAnzahlPersonen), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                        else if (iJahr == Convert.ToDateTime(sDatumEnde).Year) Add_Preis(ref List_Preis, DataTable_Kategorien, sKategorieMapping, new DateTime(iJahr, 1, 1), Convert.ToDateTime(sDatumEnde), decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")), oB.Get_Integer(sAlterVon), oB.Get_Integer(sAlterBis), oB.Get_Integer(sAnzahlPersonen), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                        else Add_Preis(ref List_Preis, DataTable_Kategorien, sKategorieMapping, new DateTime(iJahr, 1, 1), new DateTime(iJahr, 12, 31), decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")), oB.Get_Integer(sAlterVon), oB.Get_Integer(sAlterBis), oB.Get_Integer(sAnzahlPersonen), bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                    }
                }
            }
            catch (Exception ex)
            {
                oB.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oB.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        private void Add_Preis(ref List<Preis> List_Preis, DataTable DataTable_Kategorien, Guid sKategorieMapping, DateTime DateTimeStart, DateTime DateTimeEnde, decimal dPreis, int iAlterVon, int iAlterBis, int iAnzahlPersonen, bool bMontag, bool bDienstag, bool bMittwoch, bool bDonnerstag, bool bFreitag, bool bSamstag, bool bSonntag)
        {
            var oB = new Functions();
            try
            {                
                // Rows.Find needs a primary key on the category table matching the mapping Guid.
                DataRow DataRow_Kategorie = DataTable_Kategorien.Rows.Find(sKategorieMapping);
                Admin.Konfiguration.Kategorie.EnumPreisArt PreisArt = (Admin.Konfiguration.Kategorie.EnumPreisArt)oB.Check_NullValues(DataRow_Kategorie["PREISGESTALTUNG"], "INT");
                int iKategorieAnzahlStdPersonen = oB.Get_Integer(oB.Check_NullValues(DataRow_Kategorie["BELEGUNG_STD"], "INT").ToString());
                // Per-room pricing keeps only the line whose guest count equals BELEGUNG_STD and
                // stores it with guest count -1, which Update_Preise handles like an adult price.
                // With BELEGUNG_STD 2, lines for 1 or 3 guests return without effect.
                if (PreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer)
                {
                    if (iAnzahlPersonen != iKategorieAnzahlStdPersonen) return;
                    iAnzahlPersonen = -1;
                }
                // Entries are unique per category, year, age range and guest count, so a later
                // call with the same key merges its days into the existing entry.
                Preis Preis_Add = List_Preis.FirstOrDefault(o => o.KategorieId == sKategorieMapping && o.iJahr == DateTimeStart.Year && o.iAlterVon == iAlterVon && o.iAlterBis == iAlterBis && o.iAnzahlGaeste == iAnzahlPersonen);
                if (Preis_Add == null)
                {
                    int iKategorieMax = 0;
                    if (DataRow_Kategorie != null)
                    {
                        iKategorieMax = Convert.ToInt32(DataRow_Kategorie["BELEGUNG_MAX"]);
                        Convert.ToInt32(DataRow_Kategorie["BELEGUNG_MIN"]);
                    }
                    // New entries need a guest count not above BELEGUNG_MAX: with a maximum of 3,
                    // a line for 4 guests adds nothing.
                    if (iAnzahlPersonen <= iKategorieMax)
                    {
                        Preis_Add = new Preis {List_SqlParameter = new List<SqlParameter>(), KategorieId = sKategorieMapping, iJahr = DateTimeStart.Year, iAlterVon = iAlterVon, iAlterBis = iAlterBis, iAnzahlGaeste = iAnzahlPersonen};
                        List_Preis.Add(Preis_Add);
                    }
                }
                if (Preis_Add != null)
                {
			        // Day-of-year numbers run from start to end inclusive and double as column
			        // numbers; an end before the start writes no days.
			        var iTag = DateTimeStart.DayOfYear;
			        while (iTag <= DateTimeEnde.DayOfYear)
			        {
				        var addDays = false;
				        // The date is rebuilt from January 1 plus iTag-1 days to get the weekday,
				        // so day 60 is February 29 in a leap year and March 1 otherwise.
				        var DateTime_dpDatum = new DateTime(DateTimeStart.Year, 1, 1);
				        DateTime_dpDatum = DateTime_dpDatum.AddDays(iTag - 1);
				        var dpDatum = DateTime_dpDatum.Date;
				        switch (dpDatum.DayOfWeek)
				        {
					        case DayOfWeek.Sunday:
						        addDays = bSonntag;
						        break;
					        case DayOfWeek.Monday:
						        addDays = bMontag;
						        break;
					        case DayOfWeek.Tuesday:
						        addDays = bDienstag;
						        break;
					        case DayOfWeek.Wednesday:
						        addDays = bMittwoch;
						        break;
					        case DayOfWeek.Thursday:
						        addDays = bDonnerstag;
						        break;
					        case DayOfWeek.Friday:
						        addDays = bFreitag;
						        break;
					        case DayOfWeek.Saturday:
						        addDays = bSamstag;
						        break;
				        }
				        if (addDays)
				        {
					        // Columns pad to three digits, parameters do not: day 45 gives TAG045
					        // and @Tag45. The parameter list records which days already have an
					        // assignment.
					        var sFieldName = "TAG" + iTag.ToString().PadLeft(3, '0');					
					        var sqlParameter = Preis_Add.List_SqlParameter.FirstOrDefault(o => o.ParameterName == "@Tag" + iTag);
					        // A day set again is overwritten: the earlier assignment text is
					        // located by its old value and replaced with the new price, and the
					        // parameter is set to price times guest count.
					        if (sqlParameter != null)
					        {
						        var iOldValue = Convert.ToDouble(sqlParameter.Value);
						        Preis_Add.sSqlTage = Preis_Add.sSqlTage.Replace(sFieldName + "='" + iOldValue.ToString().Replace(",", ".") + "'", sFieldName + "='" + dPreis.ToString().Replace(",", ".") + "'");
						        sqlParameter.Value = dPreis * iAnzahlPersonen;
					        }
					        else
					        {
                            	// Each assignment ends with ", " and decimal commas become dots,
                            	// e.g. TAG045='89.50', ; Update_Preise splits on ',' and '=' for
                            	// inserts and puts the text directly before GEAENDERT_VON for
                            	// updates.
                            	Preis_Add.sSqlTage += sFieldName + "='" + dPreis.ToString().Replace(",", ".") + "', ";
						        Preis_Add.List_SqlParameter.Add(new SqlParameter("@Tag" + iTag, dPreis));
					        }
				        }
				        iTag++;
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
        /// Returns false if any entry failed or the whole run threw; a failing entry is logged and
        /// the loop goes on, so the other entries are still written.
        /// </summary>
        public bool Update_Preise(List<Preis> List_Preis, string sHotelId, string sSystem)
        {
            var oB = new Functions();
            try
            {
                var bError = false;
				var oSql = new SqlFunctions();
                for (int i = 0; i < List_Preis.Count; i++)
                {
                    try
                    {
                        if (List_Preis[i].List_SqlParameter != null && !string.IsNullOrWhiteSpace(List_Preis[i].sSqlTage))
                        {
							var sSqlOption = "";
							var sKinderpreisstufeId = Guid.Empty;
							var iPreistyp = 0;
							// 0 guests with an upper age above 0 marks a child price: PREISTYP 1
							// and the child price level matching the ages, skipping the entry when
							// no level is found. All other entries keep PREISTYP 0 and an empty
							// level id.
							if (List_Preis[i].iAnzahlGaeste == 0 && List_Preis[i].iAlterVon >= 0 && List_Preis[i].iAlterBis > 0)
							{
								sKinderpreisstufeId = oB.Get_KinderpreisstufeId(sHotelId, List_Preis[i].iAlterVon, List_Preis[i].iAlterBis);
								iPreistyp = 1;
								if (sKinderpreisstufeId == Guid.Empty) continue;
							}
							// An existing row is sought by hotel, category, year, guest count,
							// child level and price type; no match means insert, otherwise update.
							if (oSql.Get_DataFromDatabase("select ID from PREISE where HOTEL_ID='" + oB.Check_Eingaben(sHotelId) + "' and KATEGORIE_ID='" + List_Preis[i].KategorieId + "' and JAHR='" + List_Preis[i].iJahr + "' and PERSONENANZAHL='" + List_Preis[i].iAnzahlGaeste + "' and KINDERPREISSTUFE_ID='" + sKinderpreisstufeId + "' and PREISTYP='" + iPreistyp + "'").Rows.Count == 0)
                            {
								var TagFuerDBAddName = "";
								var TagFuerDBAddValue = "";
								// Turns "TAG045='89.50', TAG046='89.50', " into a column list and
								// a value list, each ending with ", " so the audit columns follow;
								// the blank last piece has no '=' and is dropped.
								foreach (var TagFuerDB in List_Preis[i].sSqlTage.Split(','))
								{
									var TagFuerDBSplit = TagFuerDB.Split('=');
									if (TagFuerDBSplit.Length >= 2)
									{
										TagFuerDBAddName += TagFuerDBSplit[0] + ", ";
										TagFuerDBAddValue += TagFuerDBSplit[1] + ", ";
									}
								}
								var sSqlInsert = "insert PREISE (ID, HOTEL_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR, " + TagFuerDBAddName + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid() + "', '" + oB.Check_Eingaben(sHotelId) + "', '" + List_Preis[i].KategorieId + "', '" + iPreistyp + "', '" + List_Preis[i].iAnzahlGaeste + "', '" + sKinderpreisstufeId + "', '" + List_Preis[i].iJahr + "', " + TagFuerDBAddValue + "'" + oB.Check_Eingaben(sSystem) + "', '" + DateTime.Now + "', '" + oB.Check_Eingaben(sSystem) + "', '" + DateTime.Now + "')";
								oSql.Save_DataToDatabase(sSqlInsert);
							}
                            else
                            {
								// Adult and room prices (guest count above 0 or -1, both ages 0)
								// are narrowed by PERSONENANZAHL, child prices by their level id;
								// an entry matching neither, such as 0 guests with ages 0 and 0,
								// is not updated.
								if ((List_Preis[i].iAnzahlGaeste > 0 || List_Preis[i].iAnzahlGaeste == -1) && List_Preis[i].iAlterVon == 0 && List_Preis[i].iAlterBis == 0)
								{
									sSqlOption = " and PERSONENANZAHL='" + List_Preis[i].iAnzahlGaeste + "'";
								}
								else
								{
									if (sKinderpreisstufeId != Guid.Empty) sSqlOption = " and KINDERPREISSTUFE_ID='" + sKinderpreisstufeId + "'";
									else continue;
								}
								var sSqlUpdate = "update PREISE set " + List_Preis[i].sSqlTage + "GEAENDERT_VON='" + oB.Check_Eingaben(sSystem) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where HOTEL_ID='" + oB.Check_Eingaben(sHotelId) + "' and KATEGORIE_ID='" + List_Preis[i].KategorieId + "' and JAHR='" + List_Preis[i].iJahr + "' and PREISTYP='" + iPreistyp + "' " + sSqlOption;
                            	oSql.Save_DataToDatabase(sSqlUpdate);
							}
                        }
                    }
                    catch (Exception ex)
                    {
                        oB.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }
                // The whole list, skipped and failed entries included, goes to the data protocol
                // after the loop.
                oB.Write_ProtokollDaten(new XmlSerializer(typeof(List<Preis>)), List_Preis, "BEARBEITEN", "Preise", "Webservice", sHotelId, Guid.Empty.ToString(), "");
                if (bError) return false;
                return true;
            }
            catch (Exception ex)
            {
                oB.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oB.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Unlike the Add methods, an outer failure is reported as false, not rethrown.
                return false;
            }
        }
    }
}
