/*
 * Collects blocked departure days per room category and year into a list held by the caller, then
 * writes each collected entry to the ABREISETAGE table, with both steps done by the shared
 * GesperrteTage helper. Add_AbreisetageZurListe may be called many times, once per date range and
 * status, before Update_Abreisetage is called once with the same list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice
{
    /// <summary>
    /// Gesperrte Abreisetage aus den Channelmanager-Webservices sammeln (Add_AbreisetageZurListe) und in ABREISETAGE sichern (Update_Abreisetage),
    /// wie AnreisetageFunctions. TAGnnn = True heißt: Abreise an diesem Tag gesperrt.
    /// </summary>
    public class AbreisetageFunctions
    {
        public AbreisetageFunctions()
        {
        }

        /// <summary>
        /// A ref parameter cannot be used inside a lambda, so it is copied to List_Temp; both name
        /// the same list, which is filled in place.
        /// </summary>
        public void Add_AbreisetageZurListe(ref List<Abreisetage> List_Abreisetage, Guid sKategorieMapping, string sDatumStart, string sDatumEnde, string sStatus, bool bMontag = true, bool bDienstag = true, bool bMittwoch = true, bool bDonnerstag = true, bool bFreitag = true, bool bSamstag = true, bool bSonntag = true)
        {
            try
            {
                List<Abreisetage> List_Temp = List_Abreisetage;
                // The weekday flags are reordered Sunday first so the helper can index them by
                // DayOfWeek; they all default to true, so omitting them covers every day.
                GesperrteTage.Add_TageZurListe(sKategorieMapping, sDatumStart, sDatumEnde, sStatus, new[] { bSonntag, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag },
                    (KategorieId, iJahr) =>
                    {
                        // Looks up or creates one entry per category and year, so a range that
                        // crosses a year end fills two entries.
                        Abreisetage Abreisetage_Temp = List_Temp.FirstOrDefault(o => o.KategorieId == KategorieId && o.iJahr == iJahr);
                        if (Abreisetage_Temp == null)
                        {
                            Abreisetage_Temp = new Abreisetage() { List_SqlParameter = new List<SqlParameter>(), KategorieId = KategorieId, iJahr = iJahr };
                            List_Temp.Add(Abreisetage_Temp);
                        }
                        return Abreisetage_Temp;
                    },
                    o => ((Abreisetage)o).List_SqlParameter, o => ((Abreisetage)o).sSqlTage, (o, s) => ((Abreisetage)o).sSqlTage = s);
            }
            catch (Exception ex)
            {
                Functions functions = new Functions();
                // No hotel id is known here, so the error is logged and mailed with an empty one
                // before the exception is rethrown.
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public bool Update_Abreisetage(List<Abreisetage> List_Abreisetage, string sHotelId, string sSystem)
        {
            Functions Functions = new Functions();
            try
            {
                bool bError = false;
                for (int i = 0; i < List_Abreisetage.Count; i++)
                {
                    try
                    {
                        // A failure for one category and year is logged and flagged, and the loop
                        // carries on with the next entry.
                        GesperrteTage.Save_Tage("ABREISETAGE", List_Abreisetage[i].KategorieId, List_Abreisetage[i].iJahr, List_Abreisetage[i].List_SqlParameter, sHotelId, sSystem);
                    }
                    catch (Exception ex)
                    {
                        Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }

                // Protokoll Änderung
                Functions.Write_ProtokollDaten(new XmlSerializer(typeof(List<Abreisetage>)), List_Abreisetage, "BEARBEITEN", "Abreisetage", "Webservice", sHotelId, Guid.Empty.ToString());
                // The whole list is logged even when some saves failed; the result is false if at
                // least one save threw.
                return !bError;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Unlike Add_AbreisetageZurListe, a failure here is reported by returning false
                // instead of rethrowing.
                return false;
            }
        }
    }

}
