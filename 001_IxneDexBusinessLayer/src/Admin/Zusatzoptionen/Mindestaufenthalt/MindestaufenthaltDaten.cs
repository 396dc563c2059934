/*
 * Keeps one minimum-stay validity setting per hotel in MINDESTAUFENTHALT_DATEN and defines the
 * calendar models that carry per-category dates and counts for a year. Get_Mindestaufenthalt reads
 * the hotel's row. If there is none, it builds a default with EnumGueltigkeit.Anreisetag and
 * inserts it at once, so every record it returns has a row in the table. Update_Mindestaufenthalt
 * then rewrites that row, matched by its Id, and writes a log entry. Each database or logging
 * failure is logged through Functions.Write_ProtokollFehler and is then rethrown, swallowed or
 * turned into false, depending on the method.
 */
using System;
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using IxneDex.Database;
using System.Xml.Schema;
using IxneDex.Translation.IBE;
using Beschriftung = IxneDex.Translation.Admin.Beschriftung;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt
{
    /// <summary>
    /// Settings record; Get_Mindestaufenthalt selects it by HOTEL_ID, and Update_Mindestaufenthalt
    /// writes it back by Id.
    /// </summary>
    public class MindestaufenthaltDaten
    {
        [Key]
        public System.Guid Id { get; set; }
        public string sHotelId { get; set; }
        /// <summary>
        /// Stored as its integer value in the GUELTIGKEIT column.
        /// </summary>
        [Display(Name = "MindestaufenthaltGueltigkeit", ResourceType = typeof(Beschriftung))]
        public EnumGueltigkeit enumGueltigkeit { get; set; }
    }

    public class MindestaufenthaltDatenFunctions
    {

        /// <summary>
        /// Registers a quick-access entry for the MindestaufenthaltDaten Edit action with a German
        /// and an English label. Errors are logged and swallowed, so the caller never sees a
        /// failure.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions Functions = new Functions();

            try
            {
                Functions.Set_Schnellzugriff(sHotelId, "MindestaufenthaltDaten", "Edit", "", "", sUser, "Mindestaufenthalt Einstellungen", "Minimum stay settings");
            }
            catch (Exception e)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        public MindestaufenthaltDaten Get_Mindestaufenthalt(string sHotelId, string sUser)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                MindestaufenthaltDaten MindestaufenthaltDaten = null;
                System.Data.DataTable dt = SqlFunctions.Get_DataFromDatabase("select * from MINDESTAUFENTHALT_DATEN where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'");
                // If several rows match the hotel, each pass replaces the object, so the last row
                // read is returned.
                for (int iDt = 0; iDt < dt.Rows.Count; iDt++)
                {
                    MindestaufenthaltDaten = new MindestaufenthaltDaten();
                    // These casts need Check_NullValues to return a boxed Guid for "GUID" and an
                    // int for "INT". Any other type throws InvalidCastException, which the catch
                    // logs and rethrows.
                    MindestaufenthaltDaten.Id = (Guid)Functions.Check_NullValues(dt.Rows[iDt]["ID"], "GUID");
                    MindestaufenthaltDaten.sHotelId = Functions.Check_NullValues(dt.Rows[iDt]["HOTEL_ID"], "STRING").ToString();
                    MindestaufenthaltDaten.enumGueltigkeit = (EnumGueltigkeit)Functions.Check_NullValues(dt.Rows[iDt]["GUELTIGKEIT"], "INT");
                }

                // No row for this hotel: the default is written at once, so a later
                // Update_Mindestaufenthalt, which matches only on ID, finds a row to change.
                if (MindestaufenthaltDaten == null)
                {
                    MindestaufenthaltDaten = new MindestaufenthaltDaten();
                    MindestaufenthaltDaten.Id = System.Guid.NewGuid();
                    MindestaufenthaltDaten.sHotelId = sHotelId;
                    MindestaufenthaltDaten.enumGueltigkeit = EnumGueltigkeit.Anreisetag;
                    Insert_Mindestaufenthalt(MindestaufenthaltDaten, sHotelId, sUser);
                }
                return MindestaufenthaltDaten;
            }
            catch (Exception e)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Rethrown after logging, so callers get the exception instead of a null or
                // default record.
                throw;
            }
        }

        /// <summary>
        /// Returns true both after a write and when the argument is null (nothing is written). It
        /// returns false only when an exception was logged. sHotelId is used only for logging; the
        /// row is chosen by Id.
        /// </summary>
        public bool Update_Mindestaufenthalt(MindestaufenthaltDaten MindestaufenthaltDaten_Temp, string sHotelId, string sUser)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                if (MindestaufenthaltDaten_Temp != null)
                {
                    // The enum goes in as its integer text, and the timestamp as DateTime.Now in
                    // the current culture's format.
                    string strSql = "update MINDESTAUFENTHALT_DATEN set GUELTIGKEIT='" + ((int)MindestaufenthaltDaten_Temp.enumGueltigkeit).ToString()
                        + "', GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1)
                        + "', GEAENDERT_DATUM='" + DateTime.Now.ToString()
                        + "' where ID='" + MindestaufenthaltDaten_Temp.Id.ToString() + "'";
                    SqlFunctions.Save_DataToDatabase(strSql, false);

                    // Logs the whole object, serialized with XmlSerializer, under action
                    // "BEARBEITEN", passing Guid.Empty as the record id.
                    Functions.Write_ProtokollDaten(new XmlSerializer(typeof(MindestaufenthaltDaten)), MindestaufenthaltDaten_Temp, "BEARBEITEN", "Mindestaufenthalt - Daten", sUser, sHotelId, Guid.Empty.ToString(), "");
                }
                return true;
            }
            catch (Exception e)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Called only by Get_Mindestaufenthalt when no row exists. Because it rethrows, that
        /// caller's catch logs the same failure a second time before rethrowing.
        /// </summary>
        private void Insert_Mindestaufenthalt(MindestaufenthaltDaten MindestaufenthaltDaten_Temp, string sHotelId, string sUser)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                string strSql = "insert MINDESTAUFENTHALT_DATEN (ID, HOTEL_ID, GUELTIGKEIT, GEAENDERT_VON, GEAENDERT_DATUM) values('" + MindestaufenthaltDaten_Temp.Id.ToString() + "', '" + Functions.Check_Eingaben(sHotelId, true, -1)
                    + "', '" + ((int)MindestaufenthaltDaten_Temp.enumGueltigkeit).ToString() + "', '" + Functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                SqlFunctions.Save_DataToDatabase(strSql, false);
                
            }
            catch (Exception e)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

    }

    /// <summary>
    /// Calendar model for the year in iJahr, holding a list of MindestaufenthaltKategorie entries
    /// in L_MK.
    /// </summary>
    public class Mindestaufenthalt : Ausfuellhilfe
    {
        [Display(Name = "AngebotKalender", ResourceType = typeof(Beschriftung))]
        public List<MindestaufenthaltKategorie> L_MK { get; set; }
        public int iJahr { get; set; }
    }

    /// <summary>
    /// Entry pairing a required Guid KId with two lists of MindestaufenthaltDatum values, L_MD and
    /// L_VD.
    /// </summary>
    public class MindestaufenthaltKategorie
    {
        [Key]
        public System.Guid Id { get; set; }

        public string sHotelId { get; set; }

        [Required]
        public Guid KId { get; set; }

        public string sBez { get; set; }
        public string sAnz { get; set; }

        public List<MindestaufenthaltDatum> L_MD { get; set; }
        public List<MindestaufenthaltDatum> L_VD { get; set; }

    }

    /// <summary>
    /// One date paired with an integer iAnz; the validation attributes mark both as required.
    /// </summary>
    public class MindestaufenthaltDatum
    {
        [Required]
        public DateTime Datum { get; set; }
        [Required]
        public int iAnz { get; set; }
    }


}
