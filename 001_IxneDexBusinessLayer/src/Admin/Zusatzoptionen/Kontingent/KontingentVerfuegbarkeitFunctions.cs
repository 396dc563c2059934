/*
 * Reads and writes per-day counts for a contingent, stored as one KONTINGENT_VERFUEGBARKEIT row
 * per hotel, contingent, category and year, with one column per day of the year named TAG001 to
 * TAG366. Get_KontingentVerfuegbarkeitListe builds an entry for each configured category, fills
 * the requested month from the existing rows, and then calls Check_Listen, which uses
 * Insert_Verfuegbarkeiten to create a zeroed row for each category that has none yet.
 * Update_Verfuegbarkeiten writes edited days back by row Id. Update_VerfuegbarkeitenAusfuellhilfe
 * writes one count to chosen weekdays across a date range, and for other years it first calls the
 * getter so that their rows exist. Errors are logged through Write_ProtokollFehler: the reads
 * rethrow, the updates return false, and Save_Schnellzugriff only logs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent
{
    public class KontingentVerfuegbarkeitFunctions
	{
		public KontingentVerfuegbarkeitFunctions()
		{
		}
		#region Schnellzugriffe
		/// <summary>
		/// Reads the contingent's BEZEICHNUNG and stores a shortcut to the edit page with German
		/// and English titles. Year and month are passed as the query string, for example
		/// "iJahr=...&amp;iMonat=3". Errors are logged but not rethrown.
		/// </summary>
		public void Save_Schnellzugriff(string sHotelId, string sUser, Guid KontingentId, int iJahr, int iMonat)
		{
			Functions Functions_Temp = new Functions();
			try
			{
                // If no row is found the name stays empty, and the titles still get built as "( :
                // 3 - ...)".
                string sBez = "";
                DataTable DataTable_Temp = Functions_Temp.Get_DatenAusDatenbank(sHotelId, "KONTINGENT", "and ID='" + KontingentId.ToString() + "'");
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                {
                    sBez = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[0]["BEZEICHNUNG"], "STRING").ToString();
                }
                Functions_Temp.Set_Schnellzugriff(sHotelId, 
                "KontingentVerfuegbarkeit", 
                "Edit", 
                KontingentId.ToString(), 
                "iJahr=" + iJahr.ToString() + "&iMonat=" + iMonat.ToString(), 
                sUser, "Verfügbarkeiten Kontingent (" + sBez + ": " + iMonat.ToString() + " - " + iJahr.ToString() + ")", 
                "Availabilities contingent (" + sBez + ": " + iMonat.ToString() + " - " + iJahr.ToString() + ")");
            }
			catch (Exception ex)
			{
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}
		#endregion Schnellzugriffe
		
		#region Kontingent
		/// <summary>
		/// Returns all contingents of the hotel, ordered by SORTIERUNG. The hotel id passes through
		/// Check_Eingaben before it is concatenated into the SQL.
		/// </summary>
		public List<KontingentDaten> Get_Kontingentliste(string sHotelId)
		{
			Functions Functions_Temp = new Functions();
			SqlFunctions SqlFunctions_Temp = new SqlFunctions();
			try
			{
				List<KontingentDaten> L_KontingentDaten_Temp = new List<KontingentDaten>();
				DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from KONTINGENT where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
				for (int iPos = 0; iPos < DataTable_Temp.Rows.Count; iPos++)
				{
					L_KontingentDaten_Temp.Add(new KontingentDaten
					{
						Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos]["ID"], "GUID"),
						sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos]["HOTEL_ID"], "STRING").ToString(),
						iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos]["SORTIERUNG"], "INT")),
						sBez = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos]["BEZEICHNUNG"], "STRING").ToString()
					});
				}
				return L_KontingentDaten_Temp;
			}
			catch (Exception ex)
			{
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}
		#endregion Kontingent
		
		#region KontingentVerfuegbarkeitListe
		/// <summary>
		/// Returns one category entry per configured category, each holding Verfuegbarkeit items
		/// for the month's days, with the row Id set. Categories that have no row for the year get
		/// one inserted by Check_Listen before the result is sorted and returned.
		/// </summary>
		public KontingentVerfuegbarkeitListe Get_KontingentVerfuegbarkeitListe(string sHotelId, string sUser, Guid KontingentId, int iJahr, int iMonat)
		{
			Functions Functions_Temp = new Functions();
			SqlFunctions SqlFunctions_Temp = new SqlFunctions();
			try
			{
				KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
				KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
				List<Konfiguration.Kategorie> L_Kategorien_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
				KontingentDaten KontingentDaten_Temp = KontingentDatenFunctions_Temp.Get_Kontingent(KontingentId, sUser, sHotelId);
				KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = new KontingentVerfuegbarkeitListe
				{
					L_K = new List<Kategorie>(),
					Id = KontingentId,
					sBez = KontingentDaten_Temp.sBez,
					sHotelId = sHotelId,
					iJahr = iJahr,
					iMonat = iMonat
				};
				// These are day-of-year bounds. For March in a leap year they are 61 to 91, and in
				// other years 60 to 90.
				int iErsterTag = new DateTime(iJahr, iMonat, 1).DayOfYear;
				int iLetzterTag = new DateTime(iJahr, iMonat, DateTime.DaysInMonth(iJahr, iMonat)).DayOfYear;
				// Wenn Monat=Monat des aktuellen Tages, dann erster Tag=aktueller Tag
				if (iJahr == DateTime.Now.Year && iMonat == DateTime.Now.Month)
				{
					// Days of the current month before today get no Verfuegbarkeit entry, so
					// Update_Verfuegbarkeiten never writes them.
					iErsterTag = DateTime.Now.DayOfYear;
				}
				// If the contingent or the category list is missing, L_K stays empty, so no row
				// below finds a match and nothing is inserted.
				if (KontingentDaten_Temp != null && L_Kategorien_Temp != null)
				{
					foreach (Konfiguration.Kategorie Kategorie_Temp in L_Kategorien_Temp)
					{
						KontingentVerfuegbarkeitListe_Temp.L_K.Add(new Kategorie
						{
							KId = Kategorie_Temp.Id,
							sBez = Kategorie_Temp.sBezDe,
							L_V = new List<Verfuegbarkeit>()
						});
					}
				}
				// This loads every row of this contingent and year, with one row per category.
				DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from KONTINGENT_VERFUEGBARKEIT where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' and KONTINGENT_ID='" + KontingentId.ToString() + "'");
				if (DataTable_Temp != null)
				{
					for (int iPos = 0; iPos < DataTable_Temp.Rows.Count; iPos++)
					{
						// Rows whose KATEGORIE_ID does not match a configured category are
						// skipped.
						Kategorie Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault<Kategorie>((Kategorie o) => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos]["KATEGORIE_ID"], "GUID"));
						if (Kategorie_Temp != null)
						{
							// The row Id is kept so that Update_Verfuegbarkeiten can address this
							// row directly.
							Kategorie_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos]["ID"], "GUID");
							
							for (int iTag = iErsterTag; iTag <= iLetzterTag; iTag++)
							{
								// Builds the column name, for example day 45 becomes "TAG045".
								string sTag_Temp = "TAG" + iTag.ToString().PadLeft(3, '0');
								// Turns the day of year back into a date of the row's JAHR. Day 60
								// gives 1 March in a non-leap year and 29 February in a leap year.
								DateTime dDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
								int iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iPos][sTag_Temp], "INT"));
								if (dDatum.Year == iJahr)
									Kategorie_Temp.L_V.Add(new Verfuegbarkeit
									{
										Datum = dDatum,
										iAnz = iAnz,
									});
							}
						}
					}
				}
				// This must run after the rows are read, because a category counts as missing only
				// when it has no Verfuegbarkeit entry.
				Check_Listen(ref KontingentVerfuegbarkeitListe_Temp, sUser);
				if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
				{
					// Sorts by the German category name for display. This happens after insertion,
					// so the index positions used by Check_Listen still matched.
					KontingentVerfuegbarkeitListe_Temp.L_K = KontingentVerfuegbarkeitListe_Temp.L_K.OrderBy(o => o.sBez).ToList();
				}
				return KontingentVerfuegbarkeitListe_Temp;
			}
			catch (Exception ex)
			{
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}
		/// <summary>
		/// Builds one UPDATE per category, setting the TAG column of each entry's day of year and
		/// addressing the row by Id. A failure in one category is logged, sets bTeilfehler, and the
		/// remaining categories continue. The method returns false if any category failed.
		/// </summary>
		public bool Update_Verfuegbarkeiten(KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp, string sUser)
		{
			Functions Functions_Temp = new Functions();
			SqlFunctions SqlFunctions_Temp = new SqlFunctions();
			try
			{
				bool bTeilfehler = false;
				if (KontingentVerfuegbarkeitListe_Temp != null)
				{
					if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
					{
						for (int iPos = 0; iPos < KontingentVerfuegbarkeitListe_Temp.L_K.Count; iPos++)
						{
							try
							{
								if (KontingentVerfuegbarkeitListe_Temp.L_K[iPos].L_V != null)
								{
									string sSql_Temp = "update KONTINGENT_VERFUEGBARKEIT set ";
									for (int iPos_V = 0; iPos_V < KontingentVerfuegbarkeitListe_Temp.L_K[iPos].L_V.Count; iPos_V++)
									{
										// The column comes only from DayOfYear; the entry's year
										// is not compared with the row's year.
										int iTag = KontingentVerfuegbarkeitListe_Temp.L_K[iPos].L_V[iPos_V].Datum.DayOfYear;
										string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
										// Each day adds a trailing comma. The GEAENDERT_VON
										// assignment that follows closes the list, so the
										// statement stays valid even when there are no days.
										sSql_Temp += sTag + "='" + KontingentVerfuegbarkeitListe_Temp.L_K[iPos].L_V[iPos_V].iAnz.ToString() + "', ";
									}
									sSql_Temp += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "'";
									// Id must be the row id set by
									// Get_KontingentVerfuegbarkeitListe or
									// Insert_Verfuegbarkeiten.
									sSql_Temp += " where ID='" + KontingentVerfuegbarkeitListe_Temp.L_K[iPos].Id.ToString() + "'";
									SqlFunctions_Temp.Save_DataToDatabase(sSql_Temp, false);
								}
							}
							catch (Exception ex_Teil)
							{
								Functions_Temp.Write_ProtokollFehler(KontingentVerfuegbarkeitListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex_Teil.Message, ex_Teil.StackTrace);
								bTeilfehler = true;
							}
						}
					}
					// The serialized list is logged even when some categories failed.
					Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(KontingentVerfuegbarkeitListe)), KontingentVerfuegbarkeitListe_Temp, "BEARBEITEN", "Kontingent-Verfügbarkeit", sUser, KontingentVerfuegbarkeitListe_Temp.sHotelId, Guid.Empty.ToString(), "");
				}
				if (bTeilfehler)
				{
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				Functions_Temp.Write_ProtokollFehler(KontingentVerfuegbarkeitListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				return false;
			}
		}
		/// <summary>
		/// For every category whose sAnz holds an integer, writes that count to each day from
		/// Ausfuellhilfe_Von to Ausfuellhilfe_Bis whose weekday flag (bMo to bSo) is set. It
		/// processes one UPDATE per category and year and returns false if any of them failed.
		/// </summary>
		public bool Update_VerfuegbarkeitenAusfuellhilfe(KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp, string sUser)
		{
			Functions Functions_Temp = new Functions();
			SqlFunctions SqlFunctions_Temp = new SqlFunctions();
			try
			{
				bool bTeilfehler = false;
				// Rows of another year are created once per year, not once per category.
				HashSet<int> L_JahrAngelegt = new HashSet<int>();
				if (KontingentVerfuegbarkeitListe_Temp != null)
				{
					// Alle Kategorien auslesen
					if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
					{
						for (int iPos = 0; iPos < KontingentVerfuegbarkeitListe_Temp.L_K.Count; iPos++)
						{
							int iAnz;
							// Blank or non-integer input skips the category and leaves its days
							// untouched.
							if (!string.IsNullOrWhiteSpace(KontingentVerfuegbarkeitListe_Temp.L_K[iPos].sAnz) && Functions_Temp.Check_Integer(KontingentVerfuegbarkeitListe_Temp.L_K[iPos].sAnz.Trim()) && int.TryParse(KontingentVerfuegbarkeitListe_Temp.L_K[iPos].sAnz.Trim(), out iAnz))
							{
								// Pro Kategorie alle angegebenen Jahre auslesen/durchlaufen
								for (int iJahr = KontingentVerfuegbarkeitListe_Temp.Ausfuellhilfe_Von.Year; iJahr <= KontingentVerfuegbarkeitListe_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
								{
									try
									{
										// The range is cut per year. For 15 November of year Y to
										// 10 February of Y+1, year Y covers 15 November to 31
										// December and Y+1 covers 1 January to 10 February.
										DateTime dVon = KontingentVerfuegbarkeitListe_Temp.Ausfuellhilfe_Von;
										DateTime dBis = KontingentVerfuegbarkeitListe_Temp.Ausfuellhilfe_Bis;
										if (iJahr != KontingentVerfuegbarkeitListe_Temp.Ausfuellhilfe_Von.Year)
										{
											dVon = new DateTime(iJahr, 1, 1);
										}
										if (iJahr != KontingentVerfuegbarkeitListe_Temp.Ausfuellhilfe_Bis.Year)
										{
											dBis = new DateTime(iJahr, 12, 31);
										}
										// Its result is discarded. The call is made only so that
										// Check_Listen inserts any missing rows for that year.
										// HashSet.Add returns false on a repeat, so this runs once
										// per year, and it is skipped for the list's own year.
										if (iJahr != KontingentVerfuegbarkeitListe_Temp.iJahr && L_JahrAngelegt.Add(iJahr))
										{
											Get_KontingentVerfuegbarkeitListe(KontingentVerfuegbarkeitListe_Temp.sHotelId, sUser, KontingentVerfuegbarkeitListe_Temp.Id, iJahr, 1);
										}
										string sSql_Temp = "update KONTINGENT_VERFUEGBARKEIT set ";
										for (int iTag = dVon.DayOfYear; iTag <= dBis.DayOfYear; iTag++)
										{
											bool bTags = false;
											// dVon.Year always equals iJahr here, so the column
											// and the weekday refer to the same year.
											DateTime dTag = new DateTime(dVon.Year, 1, 1);
											dTag = dTag.AddDays(iTag - 1);
											switch (dTag.DayOfWeek)
											{
												case DayOfWeek.Sunday:
													bTags = KontingentVerfuegbarkeitListe_Temp.bSo;
													break;
												case DayOfWeek.Monday:
													bTags = KontingentVerfuegbarkeitListe_Temp.bMo;
													break;
												case DayOfWeek.Tuesday:
													bTags = KontingentVerfuegbarkeitListe_Temp.bDi;
													break;
												case DayOfWeek.Wednesday:
													bTags = KontingentVerfuegbarkeitListe_Temp.bMi;
													break;
												case DayOfWeek.Thursday:
													bTags = KontingentVerfuegbarkeitListe_Temp.bDo;
													break;
												case DayOfWeek.Friday:
													bTags = KontingentVerfuegbarkeitListe_Temp.bFr;
													break;
												case DayOfWeek.Saturday:
													bTags = KontingentVerfuegbarkeitListe_Temp.bSa;
													break;
											}
											// Days whose weekday is not selected keep their stored
											// value.
											if (bTags)
											{
												string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
												sSql_Temp += sTag + "='" + iAnz.ToString() + "', ";
											}
										}
										sSql_Temp += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "'";
										// The row is found by hotel, year, contingent and
										// category, because the Ids in the list belong only to
										// rows of the list's year.
										sSql_Temp += " where HOTEL_ID='" + Functions_Temp.Check_Eingaben(KontingentVerfuegbarkeitListe_Temp.sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' and KONTINGENT_ID='" + KontingentVerfuegbarkeitListe_Temp.Id.ToString() + "' and KATEGORIE_ID='" + KontingentVerfuegbarkeitListe_Temp.L_K[iPos].KId.ToString() + "'";
										SqlFunctions_Temp.Save_DataToDatabase(sSql_Temp, false);
									}
									catch (Exception ex_Teil)
									{
										Functions_Temp.Write_ProtokollFehler(KontingentVerfuegbarkeitListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex_Teil.Message, ex_Teil.StackTrace);
										bTeilfehler = true;
									}
								}
							}
						}
					}
					// This is logged once for the whole fill, including failed parts.
					Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(KontingentVerfuegbarkeitListe)), KontingentVerfuegbarkeitListe_Temp, "BEARBEITEN AUSFUELLHILFE", "Kontingent-Verfügbarkeit", sUser, KontingentVerfuegbarkeitListe_Temp.sHotelId, Guid.Empty.ToString(), "");
				}
				if (bTeilfehler)
				{
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				Functions_Temp.Write_ProtokollFehler(KontingentVerfuegbarkeitListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				return false;
			}
		}
		/// <summary>
		/// Calls Insert_Verfuegbarkeiten for each category whose list exists but is empty, passing
		/// the category's index so that the insert can fill that entry.
		/// </summary>
		private void Check_Listen(ref KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp, string sUser)
		{
			Functions Functions_Temp = new Functions();
			try
			{
				if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
				{
					for (int iPos = 0; iPos < KontingentVerfuegbarkeitListe_Temp.L_K.Count; iPos++)
					{
						if (KontingentVerfuegbarkeitListe_Temp.L_K[iPos].L_V != null && KontingentVerfuegbarkeitListe_Temp.L_K[iPos].L_V.Count == 0)
						{
							Insert_Verfuegbarkeiten(ref KontingentVerfuegbarkeitListe_Temp, KontingentVerfuegbarkeitListe_Temp.Id, KontingentVerfuegbarkeitListe_Temp.L_K[iPos].KId, iPos, KontingentVerfuegbarkeitListe_Temp.iJahr, KontingentVerfuegbarkeitListe_Temp.sHotelId, sUser);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Functions_Temp.Write_ProtokollFehler(KontingentVerfuegbarkeitListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}
		/// <summary>
		/// Inserts a row with all 366 TAG columns, taking each value from the Verfuegbarkeit with a
		/// matching day of year, or 0 if there is none. Guid_Einstellung is written as
		/// KONTINGENT_ID. It then stores the new Id and fills the category with zero entries.
		/// </summary>
		private void Insert_Verfuegbarkeiten(ref KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp, Guid Guid_Einstellung, Guid KategorieId, int iIndexKategorie, int iJahr, string sHotelId, string sUser)
		{
			Functions Functions_Temp = new Functions();
			SqlFunctions SqlFunctions_Temp = new SqlFunctions();
			try
			{
				Guid Guid_Neu = Guid.NewGuid();
				string sSql_Temp = "insert KONTINGENT_VERFUEGBARKEIT (ID, HOTEL_ID, KONTINGENT_ID, KATEGORIE_ID, JAHR, ";
				string sValue_Temp = "values('" + Guid_Neu.ToString() + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "', '" + Guid_Einstellung.ToString() + "', '" + KategorieId.ToString() + "', '" + iJahr.ToString() + "', ";
				// All 366 columns are written, so rows for non-leap years also get TAG366.
				for (int iTag = 1; iTag <= 366; iTag++)
				{
					string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
					sSql_Temp += sTag + ", ";
					Verfuegbarkeit Verfuegbarkeit_Temp = KontingentVerfuegbarkeitListe_Temp.L_K[iIndexKategorie].L_V.FirstOrDefault<Verfuegbarkeit>((Verfuegbarkeit o) => o.Datum.DayOfYear == iTag);
					if (Verfuegbarkeit_Temp == null)
					{
						sValue_Temp += "'" + 0 + "', ";
					}
					else
					{
						sValue_Temp += "'" + Verfuegbarkeit_Temp.iAnz + "', ";
					}
				}
				sSql_Temp += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
				sValue_Temp += "'" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
				SqlFunctions_Temp.Save_DataToDatabase(sSql_Temp + sValue_Temp, false);
				// Alle Daten werden in der Liste angelegt und initialisiert. Wird dies nicht gemacht, müsste nach dem anlegen in der Datenbank die Liste neu validiert werden
				DateTime dDatum_Aktuell = new DateTime(KontingentVerfuegbarkeitListe_Temp.iJahr, 1, 1);
				if (KontingentVerfuegbarkeitListe_Temp.iJahr == DateTime.Now.Year)
				{
					dDatum_Aktuell = DateTime.Now.Date;
				}
				// Stores the new row id so that Update_Verfuegbarkeiten can address the row.
				KontingentVerfuegbarkeitListe_Temp.L_K[iIndexKategorie].Id = Guid_Neu;
				for (DateTime dDatum = dDatum_Aktuell; dDatum <= new DateTime(KontingentVerfuegbarkeitListe_Temp.iJahr, 12, 31); dDatum = dDatum.AddDays(1))
				{
					KontingentVerfuegbarkeitListe_Temp.L_K[iIndexKategorie].L_V.Add(new Verfuegbarkeit
					{
						Datum = dDatum,
						iAnz = 0
					});
				}
			}
			catch (Exception ex)
			{
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}
		#endregion KontingentVerfuegbarkeitListe
	}
}
