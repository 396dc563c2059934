/*
 * Returns the cancellation rules of a hotel that apply on one arrival day. It takes the hotel's
 * rule list from the admin layer and reloads each active entry by Id, with "IBE" as second
 * argument. It keeps the rules that are marked continuously valid or are released for that exact
 * date, and it logs and rethrows any error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class StornofristFunctions
    {
        public StornofristFunctions()
        {
        }

        /// <summary>
        /// Gibt die aktiven Stornoregeln des Hotels zurück, die am Anreisetag gelten (durchgehend
        /// gültig oder an diesem Tag zugelassen), mit Kategorien, in der Reihenfolge SORTIERUNG.
        /// </summary>
        public List<Admin.Zusatzoptionen.Stornofrist> Get_StornofristListeVerfuegbarkeit(string sHotelId, string sSprache, DateTime Anreise)
        {
            // Created before the try so that the catch block can log with it.
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Zusatzoptionen.StornofristFunctions StornofristFunctions_Temp = new Admin.Zusatzoptionen.StornofristFunctions();
                List<Admin.Zusatzoptionen.Stornofrist> List_Stornofrist = new List<Admin.Zusatzoptionen.Stornofrist>();
                List<Admin.Zusatzoptionen.Stornofrist> List_Temp = StornofristFunctions_Temp.Get_StornofristListe(sHotelId);
                // A null list from the admin layer yields an empty result, never null.
                if (List_Temp == null)
                {
                    return List_Stornofrist;
                }

                foreach (Admin.Zusatzoptionen.Stornofrist Eintrag in List_Temp.Where(o => o.bAktiv))
                {
                    // Each list entry is reloaded by Id and the reloaded rule is checked again, so
                    // a null or inactive reload is skipped even when the list entry was active.
                    Admin.Zusatzoptionen.Stornofrist Stornofrist_Temp = StornofristFunctions_Temp.Get_Stornofrist(Eintrag.Id, "IBE", sHotelId);
                    if (Stornofrist_Temp == null || !Stornofrist_Temp.bAktiv)
                    {
                        continue;
                    }
                    bool bGueltig = Stornofrist_Temp.bDurchgehendGueltig;
                    if (!bGueltig && Stornofrist_Temp.L_Z != null)
                    {
                        // Only the first release block for the arrival year is consulted; the time
                        // of day in Anreise plays no part, because both sides are compared by
                        // Date.
                        Zulassen Zulassen_Temp = Stornofrist_Temp.L_Z.FirstOrDefault(o => o.iJahr == Anreise.Year);
                        bGueltig = Zulassen_Temp != null && Zulassen_Temp.L_A != null && Zulassen_Temp.L_A.Any(o => o.Datum.Date == Anreise.Date && o.bAktiv);
                    }
                    if (bGueltig)
                    {
                        List_Stornofrist.Add(Stornofrist_Temp);
                    }
                }

                return List_Stornofrist;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
