/*
 * Builds the list of equipment features a hotel has switched on, for the booking engine. The
 * AUSSTATTUNG table holds one boolean column per feature. Get_AusstattungVerfuegbarkeit reads the
 * hotel's rows, walks every column except the four bookkeeping ones, and hands each flag with its
 * column name to Create_Ausstattung. That helper adds an entry only for true flags, and fills in
 * area, file name and label through the Admin-side AusstattungFunctions, keyed by column name and
 * hotel id. Errors in either method are written to the error log and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    public class AusstattungFunctions
    {
        public AusstattungFunctions()
        {
        }

        public Admin.Konfiguration.AusstattungListe Get_AusstattungVerfuegbarkeit(string sHotelId)
        {
            Functions FunctionsTemp = new Functions();
            SqlFunctions SqlFunctionsTemp = new SqlFunctions();

            try
            {
                IxneDex.BusinessLayer.Admin.Konfiguration.AusstattungFunctions AusstattungFunctionsTemp = new Admin.Konfiguration.AusstattungFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.AusstattungListe AusstattungListeTemp = new Admin.Konfiguration.AusstattungListe();

                // L_A is created before the query, so a hotel with no row still gets a list object
                // back, with an empty feature list and a default Id.
                AusstattungListeTemp.L_A = new List<Admin.Konfiguration.Ausstattung>();

                string sSql = "select * from AUSSTATTUNG where HOTEL_ID='" + FunctionsTemp.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable sysDefineXml = SqlFunctionsTemp.Get_DataFromDatabase(sSql);
                for(int i = 0; i < sysDefineXml.Rows.Count; i++)
                {
                    // Id and sHotelId are set again for each row, so with several rows the last
                    // row's values remain. sHotelId must be set before Create_Ausstattung runs,
                    // because that helper passes it to the Admin lookups.
                    AusstattungListeTemp.Id = (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID");
                    AusstattungListeTemp.sHotelId = FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    for (int ii = 0; ii < sysDefineXml.Columns.Count; ii++)
                    {
                        // Captions are trimmed and upper-cased before the comparison, so the
                        // bookkeeping columns are skipped whatever their case or padding. Every
                        // other column counts as a feature flag.
                        if (sysDefineXml.Columns[ii].Caption.Trim().ToUpper() != "ID" &&
                            sysDefineXml.Columns[ii].Caption.Trim().ToUpper() != "HOTEL_ID" &&
                            sysDefineXml.Columns[ii].Caption.Trim().ToUpper() != "GEAENDERT_VON" &&
                            sysDefineXml.Columns[ii].Caption.Trim().ToUpper() != "GEAENDERT_DATUM")
                        {
                            // A null cell goes through Check_NullValues with "BOOL" before
                            // Convert.ToBoolean. The caption itself becomes sSpalte, the key used
                            // for the label lookups.
                            Create_Ausstattung(ref AusstattungListeTemp, AusstattungFunctionsTemp, Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i][sysDefineXml.Columns[ii].Caption], "BOOL")), sysDefineXml.Columns[ii].Caption);
                        }
                    }
                }

                return AusstattungListeTemp;
            }
            catch (Exception ex)
            {
                // Logs with the hotel id and method name, then rethrows so the caller still gets
                // the original exception.
                FunctionsTemp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        private void Create_Ausstattung(ref IxneDex.BusinessLayer.Admin.Konfiguration.AusstattungListe AusstattungListe_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.AusstattungFunctions AusstattungFunctions_Temp, bool bAktiv, string sSpalte)
        {
            Functions FunctionsTemp = new Functions();

            try
            {
                // False flags are dropped, so L_A holds only active features and bAktiv on each
                // entry is true.
                if(bAktiv)
                {
                    IxneDex.BusinessLayer.Admin.Konfiguration.Ausstattung AusstattungTemp = new Admin.Konfiguration.Ausstattung();

                    AusstattungTemp.iBereich = AusstattungFunctions_Temp.Get_Bereich(sSpalte, AusstattungListe_Temp.sHotelId);
                    AusstattungTemp.sName = AusstattungFunctions_Temp.Get_Dateiname(sSpalte, AusstattungListe_Temp.sHotelId);
                    AusstattungTemp.bAktiv = bAktiv;
                    AusstattungTemp.sBez = AusstattungFunctions_Temp.Get_Bezeichnung(sSpalte, AusstattungListe_Temp.sHotelId);
                    AusstattungTemp.sSpalte = sSpalte;

                    AusstattungListe_Temp.L_A.Add(AusstattungTemp);
                }
            }
            catch (Exception ex)
            {
                FunctionsTemp.Write_ProtokollFehler(AusstattungListe_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
