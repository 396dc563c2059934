/*
 * Collects blocked arrival days per category and year and saves them to ANREISETAGE, and holds
 * GesperrteTage, the day logic shared with the departure-day code. Add_TageZurListe walks a date
 * range day by day, skips unselected weekdays and records each day on the entry for its year, as a
 * parameter named "@Tag" plus the day of the year and as text in the entry's SQL fragment.
 * Save_Tage later turns those parameters into one UPDATE of the row for that hotel, category and
 * year, inserting the row first when it is missing, so it depends on the parameter names that the
 * first step builds.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice
{
    /// <summary>
    /// Gesperrte Anreisetage aus den Channelmanager-Webservices sammeln (Add_AnreisetageZurListe) und in ANREISETAGE sichern (Update_Anreisetage),
    /// wie BuchungsgarantieFunctions für die Buchungsgarantie. TAGnnn = True heißt: Anreise an diesem Tag gesperrt.
    /// </summary>
    public class AnreisetageFunctions
    {
        public AnreisetageFunctions()
        {
        }

        public void Add_AnreisetageZurListe(ref List<Anreisetage> List_Anreisetage, Guid sKategorieMapping, string sDatumStart, string sDatumEnde, string sStatus, bool bMontag = true, bool bDienstag = true, bool bMittwoch = true, bool bDonnerstag = true, bool bFreitag = true, bool bSamstag = true, bool bSonntag = true)
        {
            try
            {
                // The copy is needed because a lambda cannot capture a ref parameter; the caller's
                // list is still the one filled.
                List<Anreisetage> List_Temp = List_Anreisetage;
                GesperrteTage.Add_TageZurListe(sKategorieMapping, sDatumStart, sDatumEnde, sStatus, new[] { bSonntag, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag },
                    (KategorieId, iJahr) =>
                    {
                        Anreisetage Anreisetage_Temp = List_Temp.FirstOrDefault(o => o.KategorieId == KategorieId && o.iJahr == iJahr);
                        if (Anreisetage_Temp == null)
                        {
                            // sSqlTage starts as null here; the first appended day still works,
                            // since concatenating null with a string yields the string.
                            Anreisetage_Temp = new Anreisetage() { List_SqlParameter = new List<SqlParameter>(), KategorieId = KategorieId, iJahr = iJahr };
                            List_Temp.Add(Anreisetage_Temp);
                        }
                        return Anreisetage_Temp;
                    },
                    o => ((Anreisetage)o).List_SqlParameter, o => ((Anreisetage)o).sSqlTage, (o, s) => ((Anreisetage)o).sSqlTage = s);
            }
            catch (Exception ex)
            {
                Functions functions = new Functions();
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public bool Update_Anreisetage(List<Anreisetage> List_Anreisetage, string sHotelId, string sSystem)
        {
            Functions Functions = new Functions();
            try
            {
                bool bError = false;
                for (int i = 0; i < List_Anreisetage.Count; i++)
                {
                    try
                    {
                        // Same per-entry save as for departure days, here against the ANREISETAGE
                        // table.
                        GesperrteTage.Save_Tage("ANREISETAGE", List_Anreisetage[i].KategorieId, List_Anreisetage[i].iJahr, List_Anreisetage[i].List_SqlParameter, sHotelId, sSystem);
                    }
                    catch (Exception ex)
                    {
                        Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }

                // Protokoll Änderung
                Functions.Write_ProtokollDaten(new XmlSerializer(typeof(List<Anreisetage>)), List_Anreisetage, "BEARBEITEN", "Anreisetage", "Webservice", sHotelId, Guid.Empty.ToString());
                // Returns false if any entry failed, after logging the full list;
                // List_SqlParameter is left out of the logged XML.
                return !bError;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Failures outside the loop, such as in the log write, also end in false rather
                // than an exception.
                return false;
            }
        }
    }

    /// <summary>
    /// Gemeinsame Tagesverarbeitung für gesperrte An- und Abreisetage (Tabellen ANREISETAGE und ABREISETAGE).
    /// </summary>
    internal static class GesperrteTage
    {
        /// <summary>
        /// Status "N", "OFF", "OPEN", "FALSE" oder "0" gibt den Tag frei, jeder andere Status sperrt ihn.
        /// bWochentage ist nach DayOfWeek geordnet (Sonntag zuerst).
        /// </summary>
        public static void Add_TageZurListe(Guid KategorieId, string sDatumStart, string sDatumEnde, string sStatus, bool[] bWochentage,
            Func<Guid, int, object> Get_Eintrag, Func<object, List<SqlParameter>> Get_Parameter, Func<object, string> Get_SqlTage, Action<object, string> Set_SqlTage)
        {
            // A null status counts as empty text and so blocks the day; trimming and upper-casing
            // let " off " free it.
            string sWert = (sStatus ?? "").Trim().ToUpper();
            bool bGesperrt = !(sWert == "N" || sWert == "OFF" || sWert == "OPEN" || sWert == "FALSE" || sWert == "0");

            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it cannot read; the time part is dropped, and a start later than the end adds
            // nothing.
            DateTime DateTimeStart = Convert.ToDateTime(sDatumStart).Date;
            DateTime DateTimeEnde = Convert.ToDateTime(sDatumEnde).Date;
            // Both ends are inclusive, so equal start and end dates handle exactly one day.
            for (DateTime dtDatum = DateTimeStart; dtDatum <= DateTimeEnde; dtDatum = dtDatum.AddDays(1))
            {
                // Requires seven flags indexed by DayOfWeek, where Sunday is 0.
                if (!bWochentage[(int)dtDatum.DayOfWeek])
                {
                    continue;
                }
                // Fetched per day rather than once, because the year, and with it the entry, can
                // change inside the range.
                object Eintrag = Get_Eintrag(KategorieId, dtDatum.Year);
                int iTag = dtDatum.DayOfYear;
                // Day 45 of a year gives column "TAG045" and parameter "@Tag45", padded only in
                // the column name; the last day of a leap year is 366, so after February the same
                // number names different calendar days in leap and common years.
                string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                // A matching parameter means this day was already recorded on the entry, in this
                // call or an earlier one, so its value is overwritten instead of being added
                // twice.
                SqlParameter SqlParameter = Get_Parameter(Eintrag).FirstOrDefault(o => o.ParameterName == "@Tag" + iTag.ToString());
                if (SqlParameter != null)
                {
                    // The text is rewritten before the parameter changes, because the old text is
                    // found through the parameter's current value; for example "TAG045='True'"
                    // becomes "TAG045='False'" when a freeing status follows a blocking one.
                    Set_SqlTage(Eintrag, Get_SqlTage(Eintrag).Replace(sTag + "='" + Convert.ToBoolean(SqlParameter.Value).ToString() + "'", sTag + "='" + bGesperrt.ToString() + "'"));
                    SqlParameter.Value = bGesperrt;
                }
                else
                {
                    // New days are appended with a trailing ", " separator.
                    Set_SqlTage(Eintrag, Get_SqlTage(Eintrag) + sTag + "='" + bGesperrt.ToString() + "', ");
                    Get_Parameter(Eintrag).Add(new SqlParameter("@Tag" + iTag.ToString(), bGesperrt));
                }
            }
        }

        /// <summary>
        /// Legt die Zeile für Kategorie und Jahr an, falls sie fehlt (alle Tage frei), und setzt die gesammelten Tage.
        /// Alle Werte gehen als Parameter an die Datenbank.
        /// </summary>
        public static void Save_Tage(string sTabelle, Guid KategorieId, int iJahr, List<SqlParameter> List_SqlParameter, string sHotelId, string sSystem)
        {
            // With nothing recorded, no connection is opened and no row is created.
            if (List_SqlParameter == null || List_SqlParameter.Count == 0)
            {
                return;
            }

            using (SqlConnection sqlconn_Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString))
            {
                sqlconn_Connection.Open();

                // The table name comes from the two callers; hotel, category and year identify the
                // row.
                SqlCommand sqlcomm_Suchen = new SqlCommand("select ID from " + sTabelle + " where HOTEL_ID=@HotelId and KATEGORIE_ID=@KategorieId and JAHR=@Jahr", sqlconn_Connection);
                sqlcomm_Suchen.Parameters.AddWithValue("@HotelId", sHotelId);
                sqlcomm_Suchen.Parameters.AddWithValue("@KategorieId", KategorieId);
                sqlcomm_Suchen.Parameters.AddWithValue("@Jahr", iJahr);
                object Id = sqlcomm_Suchen.ExecuteScalar();

                // ExecuteScalar returns null when no row matches.
                if (Id == null || Id == DBNull.Value)
                {
                    string sSpalten = "";
                    string sWerte = "";
                    // The new row lists all 366 day columns bound to one @Frei parameter whose
                    // value is false, meaning not blocked, so every day not collected starts free.
                    for (int iTag = 1; iTag <= 366; iTag++)
                    {
                        sSpalten += "TAG" + iTag.ToString().PadLeft(3, '0') + ", ";
                        sWerte += "@Frei, ";
                    }
                    // The created and the changed audit columns receive the same system name and
                    // the same local time.
                    SqlCommand sqlcomm_Insert = new SqlCommand("insert " + sTabelle + " (ID, HOTEL_ID, KATEGORIE_ID, JAHR, " + sSpalten + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values(@Id, @HotelId, @KategorieId, @Jahr, " + sWerte + "@System, @Datum, @System, @Datum)", sqlconn_Connection);
                    sqlcomm_Insert.Parameters.AddWithValue("@Id", Guid.NewGuid());
                    sqlcomm_Insert.Parameters.AddWithValue("@HotelId", sHotelId);
                    sqlcomm_Insert.Parameters.AddWithValue("@KategorieId", KategorieId);
                    sqlcomm_Insert.Parameters.AddWithValue("@Jahr", iJahr);
                    sqlcomm_Insert.Parameters.AddWithValue("@Frei", false);
                    sqlcomm_Insert.Parameters.AddWithValue("@System", sSystem ?? "");
                    sqlcomm_Insert.Parameters.AddWithValue("@Datum", DateTime.Now);
                    sqlcomm_Insert.ExecuteNonQuery();
                }

                string sSet = "";
                SqlCommand sqlcomm_Update = new SqlCommand() { Connection = sqlconn_Connection };
                // Only the days collected for this entry appear in the SET clause; all other day
                // columns keep their stored values.
                foreach (SqlParameter SqlParameter_Tag in List_SqlParameter)
                {
                    // Substring(4) strips "@Tag" from a name such as "@Tag45", giving 45 and the
                    // clause "TAG045=@Tag45".
                    int iTag = Convert.ToInt32(SqlParameter_Tag.ParameterName.Substring(4));
                    sSet += "TAG" + iTag.ToString().PadLeft(3, '0') + "=" + SqlParameter_Tag.ParameterName + ", ";
                    sqlcomm_Update.Parameters.AddWithValue(SqlParameter_Tag.ParameterName, SqlParameter_Tag.Value);
                }
                // The statement is built from the parameters alone; the entry's sSqlTage text
                // plays no part in it.
                sqlcomm_Update.CommandText = "update " + sTabelle + " set " + sSet + "GEAENDERT_VON=@System, GEAENDERT_DATUM=@Datum where HOTEL_ID=@HotelId and KATEGORIE_ID=@KategorieId and JAHR=@Jahr";
                sqlcomm_Update.Parameters.AddWithValue("@System", sSystem ?? "");
                sqlcomm_Update.Parameters.AddWithValue("@Datum", DateTime.Now);
                sqlcomm_Update.Parameters.AddWithValue("@HotelId", sHotelId);
                sqlcomm_Update.Parameters.AddWithValue("@KategorieId", KategorieId);
                sqlcomm_Update.Parameters.AddWithValue("@Jahr", iJahr);
                // The insert and the update run as separate statements on the same open
                // connection.
                sqlcomm_Update.ExecuteNonQuery();
            }
        }
    }
}
