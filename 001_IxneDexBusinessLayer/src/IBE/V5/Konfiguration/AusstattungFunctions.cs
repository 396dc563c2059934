/*
 * Builds a hotel's list of enabled equipment features from the AUSSTATTUNG table, where every
 * column other than the key and change-tracking columns is read as a yes/no flag.
 * Get_AusstattungVerfuegbarkeit reads the hotel's rows and walks each column. Create_Ausstattung
 * turns each flag that is set into an Ausstattung entry, taking its area, file name and label from
 * the admin-side AusstattungFunctions by column name and hotel id. Both methods log a failure
 * through Write_ProtokollFehler and then rethrow it.
 */
#region Using Directives

using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Data;
using System.Reflection;

#endregion Using Directives

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class AusstattungFunctions
    {
        #region Constructors

        public AusstattungFunctions()
        {
        }

        #endregion Constructors

        #region Public Methods

        public AusstattungListe Get_AusstattungVerfuegbarkeit(string sHotelId)
        {
            var CheckFunctions_Temp = new Functions();
            var SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                // One admin helper instance is created up front and shared by every
                // Create_Ausstattung call for the area, file name and label lookups.
                var AusstattungFunctions_Temp = new Admin.Konfiguration.AusstattungFunctions();
                AusstattungListe AusstattungListe_Temp = new AusstattungListe();
                AusstattungListe_Temp.L_A = new System.Collections.Generic.List<Admin.Konfiguration.Ausstattung>();
                string sSQL = "select * from AUSSTATTUNG where HOTEL_ID='" + CheckFunctions_Temp.Check_Eingaben(sHotelId) + "'";
                DataTable dtAusstattung_Temp = SqlFunctions_Temp.Get_DataFromDatabase(sSQL);

                // With no rows for the hotel, the method returns a list whose L_A is empty and
                // whose Id and sHotelId keep their defaults.
                for (int x = 0; x < dtAusstattung_Temp.Rows.Count; x++)
                {
                    AusstattungListe_Temp.Id = (Guid)CheckFunctions_Temp.Check_NullValues(dtAusstattung_Temp.Rows[x]["ID"], "GUID");
                    // sHotelId must be set before the column loop, because Create_Ausstattung
                    // passes it to each admin lookup.
                    AusstattungListe_Temp.sHotelId = CheckFunctions_Temp.Check_NullValues(dtAusstattung_Temp.Rows[x]["HOTEL_ID"], "STRING").ToString();
                    for (int x2 = 0; x2 < dtAusstattung_Temp.Columns.Count; x2++)
                    {
                        // Captions are trimmed and upper-cased before the compare, so the four
                        // excluded columns are skipped whatever their case or padding, and every
                        // other column counts as a feature flag.
                        if (dtAusstattung_Temp.Columns[x2].Caption.Trim().ToUpper() != "ID" && dtAusstattung_Temp.Columns[x2].Caption.Trim().ToUpper() != "HOTEL_ID" && dtAusstattung_Temp.Columns[x2].Caption.Trim().ToUpper() != "GEAENDERT_VON" && dtAusstattung_Temp.Columns[x2].Caption.Trim().ToUpper() != "GEAENDERT_DATUM")
                        {
                            // Each cell goes through Check_NullValues with the "BOOL" tag before
                            // Convert.ToBoolean, and the column caption serves as the feature key
                            // for the lookups.
                            Create_Ausstattung(ref AusstattungListe_Temp, AusstattungFunctions_Temp, Convert.ToBoolean(CheckFunctions_Temp.Check_NullValues(dtAusstattung_Temp.Rows[x][dtAusstattung_Temp.Columns[x2].Caption], "BOOL")), dtAusstattung_Temp.Columns[x2].Caption);
                        }
                    }
                }
                return AusstattungListe_Temp;
            }
            catch (Exception Excpt)
            {
                CheckFunctions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Excpt.Message, Excpt.StackTrace);
                // throw; rethrows the original exception with its stack trace after the log entry
                // is written.
                throw;
            }
        }

        #endregion Public Methods
        #region Private Methods

        private void Create_Ausstattung(ref AusstattungListe AusstattungListe_Temp, Admin.Konfiguration.AusstattungFunctions AusstattungFunctions_Temp, bool bAktiv, string sSpalte)
        {
            var CheckFunctions_Temp = new Functions();
            try
            {
                // Columns whose flag is false add nothing, so L_A holds only the enabled features.
                if (bAktiv)
                {
                    AusstattungListe_Temp.L_A.Add(new Admin.Konfiguration.Ausstattung { iBereich = AusstattungFunctions_Temp.Get_Bereich(sSpalte, AusstattungListe_Temp.sHotelId), sName = AusstattungFunctions_Temp.Get_Dateiname(sSpalte, AusstattungListe_Temp.sHotelId), bAktiv = bAktiv, sBez = AusstattungFunctions_Temp.Get_Bezeichnung(sSpalte, AusstattungListe_Temp.sHotelId), sSpalte=sSpalte });
                }
            }
            catch (Exception Excpt)
            {
                CheckFunctions_Temp.Write_ProtokollFehler(AusstattungListe_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Excpt.Message, Excpt.StackTrace);
                throw;
            }
        }

        #endregion Private Methods
    }
}
