/*
 * Reads and updates reservation rows in the RESERVIERUNG table through Database.SqlFunctions. One
 * lookup method builds a filtered query and copies a row into an IBE.V5.Reservierung. The other
 * methods write status flags (processed, cancelled, picked up), the foreign-system number, or
 * credit-card payment fields. Each method creates its own SqlFunctions, builds SQL by string
 * concatenation with every caller value routed through Check_Eingaben, runs it, and logs the
 * executed statement with Write_ProtokollDaten. On failure the lookup, the processed and cancelled
 * setters, and the foreign-number setter log, send an error mail and rethrow, while the pick-up
 * and payment methods only log and return.
 */
using System;
using System.Data;

namespace IxneDex.BusinessLayer
{
	public partial class Functions
	{

		#region Reservierung

		/// <summary>
		/// Builds one SELECT from the filters and maps the result onto a new Reservierung. When no
		/// row matches, the fresh, unfilled object is returned rather than null. Without a GUID,
		/// only rows whose BEARBEITET and STORNIERT are 'False' and whose VORMERKUNG_ZAHLUNG equals
		/// bVormerkungZahlung can be found.
		/// </summary>
		public BusinessLayer.IBE.V5.Reservierung Get_ReservierungAltV5(string sReservierungsnummer, string sHotelId = "", string sReservierungId = "", string sReservierungszusatz = "", bool bVormerkungZahlung = false, string ReservierungGuid = "",bool bSchnittstelle = true)
		{
			// The connection helper is created before the try block, so a failure in its
			// constructor is not logged by the catch below.
			Database.SqlFunctions clsSQL = new Database.SqlFunctions();
			try
			{
				BusinessLayer.IBE.V5.Reservierung clsReservierung = new IBE.V5.Reservierung();
				// Concatenating a bool writes bool.ToString(), so the columns are compared with
				// the text 'True' or 'False'. For example, bVormerkungZahlung = true yields
				// VORMERKUNG_ZAHLUNG='True'.
				string sSQL = "select * from RESERVIERUNG where BEARBEITET='" + false + "' and VORMERKUNG_ZAHLUNG='" + bVormerkungZahlung + "' and STORNIERT='" + false + "'";
				// bSchnittstelle selects which number column is matched: the foreign-system number
				// by default, or the internal reservation number when false.
				if (bSchnittstelle)
				{
					//Schnittstelle
					sSQL += " and FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungsnummer) + "'";
				}
				else
				{
					//IBE
					sSQL += " and RESERVIERUNGSNUMMER='" + Check_Eingaben(sReservierungsnummer) + "'";
				}
				if (!string.IsNullOrWhiteSpace(ReservierungGuid))
				{
					// A non-blank GUID replaces the whole statement, discarding the status and
					// number filters built above. The hotel, foreign-ID and suffix filters below
					// are still appended to it, so this assignment must stay before them.
					sSQL = "select * from RESERVIERUNG where ID='" + Check_Eingaben(ReservierungGuid) + "'";
				}
				if (!string.IsNullOrWhiteSpace(sHotelId))
				{
					sSQL += " and HOTEL_ID='" + Check_Eingaben(sHotelId) + "'";
				}
				if (!string.IsNullOrWhiteSpace(sReservierungId))
				{
					// An empty sReservierungId skips the filter entirely, so the word KEINCODE is
					// the only way to request rows whose FREMDSYSTEM_RESERVIERUNG_ID is the empty
					// string.
					if (sReservierungId == "KEINCODE")
					{
						sReservierungId = "";
					}
					sSQL += " and FREMDSYSTEM_RESERVIERUNG_ID='" + Check_Eingaben(sReservierungId) + "'";
				}
				if (!string.IsNullOrWhiteSpace(sReservierungszusatz))
				{
					sSQL += " and RESERVIERUNGSZUSATZ='" + Check_Eingaben(sReservierungszusatz) + "'";
				}
				DataTable dtTemp = clsSQL.Get_DataFromDatabase(sSQL);
				// Every matching row is written into the same object, so with several matches the
				// returned fields come from the last row in result order.
				for (int a = 0; a < dtTemp.Rows.Count; a++)
				{
					// Each column passes through Check_NullValues with a type tag before
					// conversion. The direct Guid cast relies on it returning a boxed Guid for the
					// "GUID" tag.
					clsReservierung.Id = (Guid)Check_NullValues(dtTemp.Rows[a]["ID"], "GUID");
					clsReservierung.AId = (Guid)Check_NullValues(dtTemp.Rows[a]["ARRANGEMENT_ID"], "GUID");
					clsReservierung.KId = (Guid)Check_NullValues(dtTemp.Rows[a]["KATEGORIE_ID"], "GUID");
					clsReservierung.sHotelId = Check_NullValues(dtTemp.Rows[a]["HOTEL_ID"], "STRING").ToString();
					clsReservierung.sResNr = Check_NullValues(dtTemp.Rows[a]["RESERVIERUNGSNUMMER"], "STRING").ToString();
					clsReservierung.sResCode = Check_NullValues(dtTemp.Rows[a]["RESERVIERUNGSCODE"], "STRING").ToString();
					// RESERVIERUNGSZUSATZ is read as an integer here, although the filters and the
					// payment updates compare it as a quoted string.
					clsReservierung.iResZusatz = Convert.ToInt32(Check_NullValues(dtTemp.Rows[a]["RESERVIERUNGSZUSATZ"], "INT"));
					clsReservierung.sFremdResNr = Check_NullValues(dtTemp.Rows[a]["FREMDSYSTEM_RESERVIERUNG_NUMMER"], "STRING").ToString();
					clsReservierung.sFremdResCode = Check_NullValues(dtTemp.Rows[a]["FREMDSYSTEM_RESERVIERUNG_ID"], "STRING").ToString();
					clsReservierung.Anreise = Convert.ToDateTime(Check_NullValues(dtTemp.Rows[a]["ANREISE"], "DATETIME"));
					clsReservierung.Abreise = Convert.ToDateTime(Check_NullValues(dtTemp.Rows[a]["ABREISE"], "DATETIME"));
					clsReservierung.Buchungsdatum = Convert.ToDateTime(Check_NullValues(dtTemp.Rows[a]["BUCHUNGSDATUM"], "DATETIME"));
					clsReservierung.DatumLetzteAenderung = Convert.ToDateTime(Check_NullValues(dtTemp.Rows[a]["DATUM_LETZTE_AENDERUNG"], "DATETIME"));
					clsReservierung.dPreisUebernachtung = Convert.ToDouble(Check_NullValues(dtTemp.Rows[a]["GESAMTPREIS_UEBERNACHTUNG"], "DOUBLE"));
					clsReservierung.dPreisVerpflegung = Convert.ToDouble(Check_NullValues(dtTemp.Rows[a]["GESAMTPREIS_VERPFLEGUNG"], "DOUBLE"));
					clsReservierung.dPreisExtraleistung = Convert.ToDouble(Check_NullValues(dtTemp.Rows[a]["GESAMTPREIS_EXTRALEISTUNG"], "DOUBLE"));
					// The display label of the category comes from
					// Get_BezeichnungKategorieZumAnzeigen using the row's category ID. The
					// sHotelId parameter, not the row's HOTEL_ID, is passed for both of its last
					// two arguments.
					clsReservierung.sKBez = Get_BezeichnungKategorieZumAnzeigen(clsReservierung.KId, sHotelId, sHotelId);
					clsReservierung.sReAnrede = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_ANREDE"], "STRING").ToString();
					clsReservierung.sReVorname = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_VORNAME"], "STRING").ToString();
					clsReservierung.sReNachname = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_NACHNAME"], "STRING").ToString();
					clsReservierung.sReEmail = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_EMAIL"], "STRING").ToString();
					clsReservierung.sReFax = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_FAX"], "STRING").ToString();
					clsReservierung.sReFirma = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_FIRMA"], "STRING").ToString();
					clsReservierung.sReOrt = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_ORT"], "STRING").ToString();

					// A cast from object to an enum is an unboxing conversion, so it succeeds only
					// if Check_NullValues returns a boxed value of the enum's underlying type for
					// "INT".
					clsReservierung.enumReLand = (BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand)Check_NullValues(dtTemp.Rows[a]["RECHNUNG_LAND"], "INT");

					clsReservierung.sRePlz = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_PLZ"], "STRING").ToString();
					clsReservierung.sReStrasse = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_STRASSE"], "STRING").ToString();
					clsReservierung.sReTelefon = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_TELEFON"], "STRING").ToString();
					clsReservierung.sReTitel = Check_NullValues(dtTemp.Rows[a]["RECHNUNG_TITEL"], "STRING").ToString();
					clsReservierung.sXml = Check_NullValues(dtTemp.Rows[a]["XML"], "STRING").ToString();
				}
				return clsReservierung;
			}
			catch (Exception ex)
			{
				// The error is written to the protocol and mailed, then rethrown unchanged so the
				// caller still sees the original exception.
				Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Marks one reservation, addressed by its primary key, as both processed and cancelled.
		/// After this, the default lookup above no longer finds it, because that query requires
		/// both flags to be 'False'.
		/// </summary>
		public void Set_StatusReservierungBearbeitet(Guid Id,string sHotelId)
		{
			Database.SqlFunctions clsSQL = new Database.SqlFunctions();
			try
			{
				// The Guid is concatenated with its default hyphenated string format to match the
				// ID column.
				string sSQL = "update RESERVIERUNG set BEARBEITET='"+true+"', STORNIERT='"+true+"' where ID='"+Id+"'";
				clsSQL.Save_DataToDatabase(sSQL);
				Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, sHotelId, Id.ToString(), sSQL);
			}
			catch (Exception ex)
			{
				Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Cancels one reservation by primary key and stamps STORNO_DATUM with the local time from
		/// DateTime.Now.ToString(), whose text format follows the current culture. The caller's
		/// user name is embedded in the logged action label.
		/// </summary>
		public void Set_StatusReservierungStorniert(Guid Id,string sHotelId,string sUser)
		{
			Database.SqlFunctions clsSQL = new Database.SqlFunctions();
			try
			{
				string sSQL = "update RESERVIERUNG set STORNIERT='" + true + "', STORNO_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Id + "'";
				clsSQL.Save_DataToDatabase(sSQL, true);
				Write_ProtokollDaten(null, null, "BEARBEITEN (" + sUser + ")", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, sHotelId, Id.ToString(), sSQL);
			}
			catch (Exception ex)
			{
				Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}


		/// <summary>
		/// Marks rows of one reservation as picked up, choosing exactly one of four categories.
		/// Only the first category with a pending row gets its flag set: unconverted offer, normal,
		/// change, then cancellation. With bDatum false, only the flag is set and the matching date
		/// column is left unchanged. Errors are logged and mailed but not rethrown.
		/// </summary>
		public void Set_StatusReservierungAbgeholt(string sReservierungsnummer, string sHotelId, bool bDatum = true)
		{
			Database.SqlFunctions clsSQL = new Database.SqlFunctions();
			try
			{
				string sRes = "";
				string sSql = "";
				string sSqlVormerkungAenderung = "";
				string sSqlVormerkungStorno = "";
				string sSqlVormerkungAngebot = "";

				string sSqlUpdate = "";
				string sSqlUpdateAenderung = "";
				string sSqlUpdateStorno = "";
				string sSqlUpdateVormerkungAngebot = "";

				string sNummer = "";
				string sZusatz = "";

				// The number is split at the first dash into number and suffix. For example,
				// "12345-2" gives "12345" and "2". A suffix longer than one character is cleared:
				// "12345-10" gives an empty suffix, so the whole text is treated as a plain number
				// in the else branch.
				if (sReservierungsnummer.Contains("-"))
				{
					sNummer = sReservierungsnummer.Substring(0, sReservierungsnummer.IndexOf("-"));
					sZusatz = sReservierungsnummer.Substring(sReservierungsnummer.IndexOf("-") + 1);
					if (sZusatz.Length > 1)
					{
						sZusatz = "";
					}
				}

				if (sZusatz != "")
				{
					// In the split case, a row matches by number plus suffix, or by the unsplit
					// text as the foreign-system number. The selects also require
					// VORMERKUNG_ZAHLUNG='False'.
					sRes = "select * from RESERVIERUNG where ((RESERVIERUNGSNUMMER='" + Check_Eingaben(sNummer) + "' and RESERVIERUNGSZUSATZ='" + Check_Eingaben(sZusatz) + "') or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungsnummer) + "')  and VORMERKUNG_ZAHLUNG='" + false + "' and HOTEL_ID='" + Check_Eingaben(sHotelId) + "'";
					// sWhere repeats the hotel and number match for the updates but omits the
					// VORMERKUNG_ZAHLUNG and status conditions. The category updates below add
					// their own AENDERUNG, STORNIERT or VORMERKUNG_ANGEBOT condition.
					string sWhere = "where HOTEL_ID='" + Check_Eingaben(sHotelId) + "' and ((RESERVIERUNGSNUMMER='" + Check_Eingaben(sNummer) + "' and RESERVIERUNGSZUSATZ='" + Check_Eingaben(sZusatz) + "') or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungsnummer) + "')";

					//normale reservierung
					sSql = sRes + " and (VORMERKUNG_ANGEBOT is null or VORMERKUNG_ANGEBOT='" + false + "') and (ABGEHOLT is null or ABGEHOLT='" + false + "') and ABGEHOLT_DATUM is null order by BUCHUNGSDATUM";

					//änderung.. 
					sSqlVormerkungAenderung = sRes + " and BEARBEITET='" + false + "' and (VORMERKUNG_ANGEBOT is null or VORMERKUNG_ANGEBOT='" + false + "') and (ABGEHOLT_AENDERUNG is null or ABGEHOLT_AENDERUNG='" + false + "') and ABGEHOLT_AENDERUNG_DATUM is null and AENDERUNG='" + true + "' order by BUCHUNGSDATUM";

					//stornierte vormerkungsbestätigungs konvertierte vormerkungen
					sSqlVormerkungStorno = sRes + " and BEARBEITET='" + false + "' and (ABGEHOLT_STORNO is null or ABGEHOLT_STORNO='" + false + "') and ABGEHOLT_STORNO_DATUM is null and STORNIERT='" + true + "' order by BUCHUNGSDATUM";

					//noch nicht konvertierte vormerkungsbestätigungen
					sSqlVormerkungAngebot = sRes + " and BEARBEITET='" + false + "' and (ABGEHOLT_VORMERKUNG_ANGEBOT is null or ABGEHOLT_VORMERKUNG_ANGEBOT='" + false + "') and ABGEHOLT_VORMERKUNG_ANGEBOT_DATUM is null and VORMERKUNG_ANGEBOT='" + true + "' and STORNIERT='" + false + "' order by BUCHUNGSDATUM";

					// The normal update adds no further condition, so it sets ABGEHOLT on every
					// row of the hotel that matches the number, whatever its other flags are.
					sSqlUpdate = "update RESERVIERUNG set ABGEHOLT='" + true + "', ABGEHOLT_DATUM='" + DateTime.Now.ToString() + "' " + sWhere;
					// A row is found pending only while its flag is null or 'False' and its date
					// column is null. Setting the flag alone, without a date, is therefore enough
					// to stop it being selected again.
					if (!bDatum)
					{
						sSqlUpdate = "update RESERVIERUNG set ABGEHOLT='" + true + "' " + sWhere;
					}

					sSqlUpdateAenderung = "update RESERVIERUNG set ABGEHOLT_AENDERUNG='" + true + "', ABGEHOLT_AENDERUNG_DATUM='" + DateTime.Now.ToString() + "' " + sWhere + " and AENDERUNG='" + true + "'";
					if (!bDatum)
					{
						sSqlUpdateAenderung = "update RESERVIERUNG set ABGEHOLT_AENDERUNG='" + true + "' " + sWhere + " and AENDERUNG='" + true + "'";
					}

					sSqlUpdateStorno = "update RESERVIERUNG set ABGEHOLT_STORNO='" + true + "', ABGEHOLT_STORNO_DATUM='" + DateTime.Now.ToString() + "' " + sWhere + " and STORNIERT='" + true + "'";
					if (!bDatum)
					{
						sSqlUpdateStorno = "update RESERVIERUNG set ABGEHOLT_STORNO='" + true + "' " + sWhere + " and STORNIERT='" + true + "'";
					}

					sSqlUpdateVormerkungAngebot = "update RESERVIERUNG set ABGEHOLT_VORMERKUNG_ANGEBOT='" + true + "', ABGEHOLT_VORMERKUNG_ANGEBOT_DATUM='" + DateTime.Now.ToString() + "' " + sWhere + " and VORMERKUNG_ANGEBOT='" + true + "'";
					if (!bDatum)
					{
						sSqlUpdateVormerkungAngebot = "update RESERVIERUNG set ABGEHOLT_VORMERKUNG_ANGEBOT='" + true + "' " + sWhere + " and VORMERKUNG_ANGEBOT='" + true + "'";
					}
				}
				else
				{
					// SQL evaluates AND before OR, so this reads as (internal number matches and
					// the foreign number is empty) or (the foreign number matches). The hotel and
					// payment filters outside the parentheses apply to both alternatives.
					sRes = "select * from RESERVIERUNG where (RESERVIERUNGSNUMMER='" + Check_Eingaben(sReservierungsnummer) + "' and FREMDSYSTEM_RESERVIERUNG_NUMMER='' or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungsnummer) + "') and HOTEL_ID='" + Check_Eingaben(sHotelId) + "' and VORMERKUNG_ZAHLUNG='" + false + "'";
					string sWhere = "where HOTEL_ID='" + Check_Eingaben(sHotelId) + "' and (RESERVIERUNGSNUMMER='" + Check_Eingaben(sReservierungsnummer) + "' and FREMDSYSTEM_RESERVIERUNG_NUMMER='' or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungsnummer) + "')";
					sSql = sRes + " and (VORMERKUNG_ANGEBOT is null or VORMERKUNG_ANGEBOT='" + false + "') and (ABGEHOLT is null or ABGEHOLT='" + false + "') and ABGEHOLT_DATUM is null order by BUCHUNGSDATUM";
					sSqlVormerkungAenderung = sRes + " and BEARBEITET='" + false + "' and (VORMERKUNG_ANGEBOT is null or VORMERKUNG_ANGEBOT='" + false + "') and (ABGEHOLT_AENDERUNG is null or ABGEHOLT_AENDERUNG='" + false + "') and ABGEHOLT_AENDERUNG_DATUM is null and AENDERUNG='" + true + "' order by BUCHUNGSDATUM";
					sSqlVormerkungStorno = sRes + " and BEARBEITET='" + false + "' and (ABGEHOLT_STORNO is null or ABGEHOLT_STORNO='" + false + "') and ABGEHOLT_STORNO_DATUM is null and STORNIERT='" + true + "' order by BUCHUNGSDATUM";
					sSqlVormerkungAngebot = sRes + " and BEARBEITET='" + false + "' and (ABGEHOLT_VORMERKUNG_ANGEBOT is null or ABGEHOLT_VORMERKUNG_ANGEBOT='" + false + "') and ABGEHOLT_VORMERKUNG_ANGEBOT_DATUM is null and VORMERKUNG_ANGEBOT='" + true + "' and STORNIERT='" + false + "' order by BUCHUNGSDATUM";

					sSqlUpdate = "update RESERVIERUNG set ABGEHOLT='" + true + "', ABGEHOLT_DATUM='" + DateTime.Now.ToString() + "' " + sWhere;
					if (!bDatum)
					{
						sSqlUpdate = "update RESERVIERUNG set ABGEHOLT='" + true + "' " + sWhere;
					}

					sSqlUpdateAenderung = "update RESERVIERUNG set ABGEHOLT_AENDERUNG='" + true + "', ABGEHOLT_AENDERUNG_DATUM='" + DateTime.Now.ToString() + "' " + sWhere + " and AENDERUNG='" + true + "'";
					if (!bDatum)
					{
						sSqlUpdateAenderung = "update RESERVIERUNG set ABGEHOLT_AENDERUNG='" + true + "' " + sWhere + " and AENDERUNG='" + true + "'";
					}

					sSqlUpdateStorno = "update RESERVIERUNG set ABGEHOLT_STORNO='" + true + "', ABGEHOLT_STORNO_DATUM='" + DateTime.Now.ToString() + "' " + sWhere + " and STORNIERT='" + true + "'";
					if (!bDatum)
					{
						sSqlUpdateStorno = "update RESERVIERUNG set ABGEHOLT_STORNO='" + true + "' " + sWhere + " and STORNIERT='" + true + "'";
					}
					sSqlUpdateVormerkungAngebot = "update RESERVIERUNG set ABGEHOLT_VORMERKUNG_ANGEBOT='" + true + "', ABGEHOLT_VORMERKUNG_ANGEBOT_DATUM='" + DateTime.Now.ToString() + "' " + sWhere + " and VORMERKUNG_ANGEBOT='" + true + "'";
					if (!bDatum)
					{
						sSqlUpdateVormerkungAngebot = "update RESERVIERUNG set ABGEHOLT_VORMERKUNG_ANGEBOT='" + true + "' " + sWhere + " and VORMERKUNG_ANGEBOT='" + true + "'";
					}
				}

				// The checks run in a fixed priority, and each later query runs only if the
				// earlier ones found nothing. If all four return no rows, nothing is written or
				// logged.
				if (clsSQL.Get_DataFromDatabase(sSqlVormerkungAngebot).Rows.Count > 0)
				{
					clsSQL.Save_DataToDatabase(sSqlUpdateVormerkungAngebot, true);
					Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, sHotelId, sReservierungsnummer, sSqlUpdateVormerkungAngebot);
				}
				else if (clsSQL.Get_DataFromDatabase(sSql).Rows.Count > 0)
				{
					clsSQL.Save_DataToDatabase(sSqlUpdate, true);
					Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, sHotelId, sReservierungsnummer, sSqlUpdate);
				}
				else if (clsSQL.Get_DataFromDatabase(sSqlVormerkungAenderung).Rows.Count > 0)
				{
					clsSQL.Save_DataToDatabase(sSqlUpdateAenderung, true);
					Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, sHotelId, sReservierungsnummer, sSqlUpdateAenderung);
				}
				else if (clsSQL.Get_DataFromDatabase(sSqlVormerkungStorno).Rows.Count > 0)
				{
					clsSQL.Save_DataToDatabase(sSqlUpdateStorno, true);
					Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, sHotelId, sReservierungsnummer, sSqlUpdateStorno);
				}
			}
			catch (Exception ex)
			{
				// No rethrow follows, so a failed pick-up update returns normally to the caller.
				Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}



		/// <summary>
		/// Stores the foreign-system number on the matching rows of one hotel. Unlike the pick-up
		/// method, the suffix is not length-checked here: "12345-10" updates the rows with number
		/// "12345" and suffix "10". Without a dash, every suffix of the number is updated.
		/// </summary>
		public void Set_ReservierungFremdResNr(string sReservierungsnummer, string sHotelId, string sFremdsystemReservierungsnummer)
		{
			Database.SqlFunctions clsSQL = new Database.SqlFunctions();
			try
			{
				string sSQL = "";

				if (sReservierungsnummer.Contains("-"))
				{
					string sNummer = sReservierungsnummer.Substring(0, sReservierungsnummer.IndexOf("-"));
					string sZusatz = sReservierungsnummer.Substring(sReservierungsnummer.IndexOf("-") + 1);

					sSQL = "update RESERVIERUNG set FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sFremdsystemReservierungsnummer) + "' where RESERVIERUNGSNUMMER='" + Check_Eingaben(sNummer) + "' and RESERVIERUNGSZUSATZ='" + Check_Eingaben(sZusatz) + "' and HOTEL_ID='" + Check_Eingaben(sHotelId) + "'";
				}
				else
				{
					sSQL = "update RESERVIERUNG set FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sFremdsystemReservierungsnummer) + "' where RESERVIERUNGSNUMMER='" + Check_Eingaben(sReservierungsnummer) + "' and HOTEL_ID='" + Check_Eingaben(sHotelId) + "'";
				}
				clsSQL.Save_DataToDatabase(sSQL);
				Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, sHotelId, sReservierungsnummer, sSQL);
			}
			catch (Exception ex)
			{
				Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Marks each booked room as paid and stores the card details. The room at list index a is
		/// matched to the row whose RESERVIERUNGSZUSATZ equals a, so three rooms update suffixes
		/// '0', '1' and '2'. Card type, total amount and currency are shared, while
		/// KREDITKARTE_BETRAG_ZIMMER comes from each room.
		/// </summary>
		public void Set_ReservierungStatusBezahlt(Angebotmanager.IBE IBE_Temp)
		{
            try
            {
                Database.SqlFunctions clsSQL = new Database.SqlFunctions();

                for (int a = 0; a < IBE_Temp.List_Zimmer.Count; a++)
                {
                    // The N prefix makes the card values Unicode string literals. The update is
                    // matched only by reservation number and suffix, with no hotel condition.
                    string sSql = "update RESERVIERUNG set BEZAHLT='" + true.ToString() + "', KREDITKARTE_TYP=N'" + Check_Eingaben(IBE_Temp.sKKTyp) + "', KREDITKARTE_BETRAG=N'" + Check_Eingaben(IBE_Temp.sKKBetrag) + "', KREDITKARTE_WAEHRUNG=N'" + Check_Eingaben(IBE_Temp.sKKWaehrung) + "',KREDITKARTE_BETRAG_ZIMMER=N'" + Check_Eingaben(IBE_Temp.List_Zimmer[a].sKKBetrag) + "' where RESERVIERUNGSNUMMER='" + Check_Eingaben(IBE_Temp.sReservierungsnummer) + "' and RESERVIERUNGSZUSATZ='" + a.ToString() + "'";

                    clsSQL.Save_DataToDatabase(sSql, true);
                    Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, sSql);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here, with no mail and no rethrow. Rooms updated before
                // the failure stay updated.
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
		}

		/// <summary>
		/// Writes the same card fields per room as the paid variant but leaves BEZAHLT unchanged,
		/// so payment details are recorded without marking the booking paid.
		/// </summary>
		public void Set_PaymentMethod(Angebotmanager.IBE IBE_Temp)
        {
            try
            {
                Database.SqlFunctions clsSQL = new Database.SqlFunctions();

                for (int a = 0; a < IBE_Temp.List_Zimmer.Count; a++)
                {
                    string sSql = "update RESERVIERUNG set KREDITKARTE_TYP=N'" + Check_Eingaben(IBE_Temp.sKKTyp) + "', KREDITKARTE_BETRAG=N'" + Check_Eingaben(IBE_Temp.sKKBetrag) + "', KREDITKARTE_WAEHRUNG=N'" + Check_Eingaben(IBE_Temp.sKKWaehrung) + "',KREDITKARTE_BETRAG_ZIMMER=N'" + Check_Eingaben(IBE_Temp.List_Zimmer[a].sKKBetrag) + "' where RESERVIERUNGSNUMMER='" + Check_Eingaben(IBE_Temp.sReservierungsnummer) + "' and RESERVIERUNGSZUSATZ='" + a.ToString() + "'";

                    clsSQL.Save_DataToDatabase(sSql, true);
                    Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, sSql);
                }
            }
            catch(Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
		}

		/// <summary>
		/// Variant for the V4 booking object, iterating L_BZ. Besides marking each room paid, it
		/// resets VORMERKUNG_ZAHLUNG to 'False', which makes the rows visible to the default lookup
		/// and to the pick-up queries that require that value.
		/// </summary>
		public void Set_ReservierungStatusBezahltV4(IBE.V4.IBE IBE_Temp)
        {
            try
            {
                Database.SqlFunctions clsSQL = new Database.SqlFunctions();

                for (int a = 0; a < IBE_Temp.L_BZ.Count; a++)
                {
                    string sSql = "update RESERVIERUNG set BEZAHLT='" + true.ToString() + "', KREDITKARTE_TYP=N'" + Check_Eingaben(IBE_Temp.sKKTyp) + "', KREDITKARTE_BETRAG=N'" + Check_Eingaben(IBE_Temp.sKKBetrag) + "', KREDITKARTE_WAEHRUNG=N'" + Check_Eingaben(IBE_Temp.sKKWaehrung) + "', VORMERKUNG_ZAHLUNG='" + false.ToString() + "',KREDITKARTE_BETRAG_ZIMMER=N'" + Check_Eingaben(IBE_Temp.L_BZ[a].sKKBetrag) + "' where RESERVIERUNGSNUMMER='" + Check_Eingaben(IBE_Temp.sResNr) + "' and RESERVIERUNGSZUSATZ='" + a.ToString() + "'";

                    clsSQL.Save_DataToDatabase(sSql, true);
                    Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sResNr, sSql);
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
		}

		/// <summary>
		/// V4 counterpart of Set_PaymentMethod: stores the card fields per room from L_BZ without
		/// touching BEZAHLT or VORMERKUNG_ZAHLUNG.
		/// </summary>
		public void Set_PaymentMethodV4(IBE.V4.IBE IBE_Temp)
        {
            try
            {
                Database.SqlFunctions clsSQL = new Database.SqlFunctions();

                for (int a = 0; a < IBE_Temp.L_BZ.Count; a++)
                {
                    string sSql = "update RESERVIERUNG set KREDITKARTE_TYP=N'" + Check_Eingaben(IBE_Temp.sKKTyp) + "', KREDITKARTE_BETRAG=N'" + Check_Eingaben(IBE_Temp.sKKBetrag) + "', KREDITKARTE_WAEHRUNG=N'" + Check_Eingaben(IBE_Temp.sKKWaehrung) + "',KREDITKARTE_BETRAG_ZIMMER=N'" + Check_Eingaben(IBE_Temp.L_BZ[a].sKKBetrag) + "' where RESERVIERUNGSNUMMER='" + Check_Eingaben(IBE_Temp.sResNr) + "' and RESERVIERUNGSZUSATZ='" + a.ToString() + "'";

                    clsSQL.Save_DataToDatabase(sSql, true);
                    Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sResNr, sSql);
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
		}

		/// <summary>
		/// Variant for the V5 booking object, iterating List_BuchbareZimmer and matching
		/// sReservierungsNr. Like the V4 version, it marks each room paid and clears
		/// VORMERKUNG_ZAHLUNG, and it only logs errors.
		/// </summary>
		public void Set_ReservierungStatusBezahltV5(IBE.V5.IBE IBE_Temp)
        {
            try
            {
                Database.SqlFunctions clsSQL = new Database.SqlFunctions();

                for (int a = 0; a < IBE_Temp.List_BuchbareZimmer.Count; a++)
                {
                    string sSql = "update RESERVIERUNG set BEZAHLT='" + true.ToString() + "', KREDITKARTE_TYP=N'" + Check_Eingaben(IBE_Temp.sKKTyp) + "', KREDITKARTE_BETRAG=N'" + Check_Eingaben(IBE_Temp.sKKBetrag) + "', KREDITKARTE_WAEHRUNG=N'" + Check_Eingaben(IBE_Temp.sKKWaehrung) + "', VORMERKUNG_ZAHLUNG='" + false.ToString() + "',KREDITKARTE_BETRAG_ZIMMER=N'" + Check_Eingaben(IBE_Temp.List_BuchbareZimmer[a].sKKBetrag) + "' where RESERVIERUNGSNUMMER='" + Check_Eingaben(IBE_Temp.sReservierungsNr) + "' and RESERVIERUNGSZUSATZ='" + a.ToString() + "'";

                    clsSQL.Save_DataToDatabase(sSql, true);
                    Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, sSql);
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId , "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
		}

		#endregion Reservierung
    }
}
