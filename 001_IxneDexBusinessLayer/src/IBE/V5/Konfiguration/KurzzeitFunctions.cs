/*
 * Selects the hotel's short-stay surcharges (Kurzzeit) that apply to a stay starting on a given
 * arrival date. Each active entry of the hotel's list is loaded in full and checked against the
 * night limit. It is then accepted if it is valid throughout, calculated per day, or admitted on
 * the arrival date. Failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class KurzzeitFunctions
    {
        public KurzzeitFunctions()
        {
        }

        /// <summary>
        /// Gibt die aktiven Kurzzeitzuschläge mit Kategorien, Preisen und Zulassungen zurück, die
        /// für einen Aufenthalt von iTage Nächten ab Anreise gelten: höchstens iAnzahlNaechte
        /// Nächte, und durchgehend gültig, tageweise berechnet (die Tage prüft der Aufrufer) oder
        /// am Anreisetag zugelassen.
        /// </summary>
        public List<Admin.Zusatzoptionen.Kurzzeit> Get_KurzzeitVerfuegbarkeit(string sHotelId, string sSprache, DateTime Anreise, int iTage, string sUser)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Zusatzoptionen.KurzzeitFunctions KurzzeitFunctions_Temp = new Admin.Zusatzoptionen.KurzzeitFunctions();
                List<Admin.Zusatzoptionen.Kurzzeit> List_Kurzzeit = new List<Admin.Zusatzoptionen.Kurzzeit>();
                List<Admin.Zusatzoptionen.Kurzzeit> List_Temp = KurzzeitFunctions_Temp.Get_KurzzeitListe(sHotelId);
                // No list yields an empty result rather than null.
                if (List_Temp == null)
                {
                    return List_Kurzzeit;
                }

                foreach (Admin.Zusatzoptionen.Kurzzeit Eintrag in List_Temp.Where(o => o.bAktiv))
                {
                    // Each entry is reloaded by Id, and that record's own bAktiv and night limit
                    // decide. With iAnzahlNaechte 2, a 2-night stay passes and a 3-night stay is
                    // skipped.
                    Admin.Zusatzoptionen.Kurzzeit Kurzzeit_Temp = KurzzeitFunctions_Temp.Get_Kurzzeit(Eintrag.Id, sUser, sHotelId);
                    if (Kurzzeit_Temp == null || !Kurzzeit_Temp.bAktiv || iTage > Kurzzeit_Temp.iAnzahlNaechte)
                    {
                        continue;
                    }
                    bool bGueltig = Kurzzeit_Temp.bDurchgehendGueltig || Kurzzeit_Temp.enumBerechnung == Admin.Zusatzoptionen.Kurzzeit.EnumBerechnung.Teil;
                    // Otherwise only the admissions of the arrival year count. With no admission
                    // list, no entry for that year, or no active entry on the arrival date, the
                    // surcharge is left out.
                    if (!bGueltig && Kurzzeit_Temp.L_Z != null)
                    {
                        Zulassen Zulassen_Temp = Kurzzeit_Temp.L_Z.FirstOrDefault(o => o.iJahr == Anreise.Year);
                        bGueltig = Zulassen_Temp != null && Zulassen_Temp.L_A != null && Zulassen_Temp.L_A.Any(o => o.Datum.Date == Anreise.Date && o.bAktiv);
                    }
                    if (bGueltig)
                    {
                        List_Kurzzeit.Add(Kurzzeit_Temp);
                    }
                }

                return List_Kurzzeit;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }
    }
}
