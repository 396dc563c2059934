/*
 * Adjusts the nightly availability of room categories for the hotel's allotments (Kontingente),
 * and resolves a booking code to an allotment. Check_VerfuegbarkeitenKontingent first resolves the
 * code through the private Get_KontingentId overload. It then reads each allotment's room counts
 * per category and day, month by month, into two dictionaries keyed by category Id and date.
 * Finally it rewrites iVerfuegbarkeit on the Datum entries of the rooms passed in. The public
 * Get_KontingentId loads the allotment list itself and uses the same matching rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class KontingentFunctions
    {
        public KontingentFunctions()
        {
        }

        /// <summary>
        /// Rechnet die Kontingente in die Verfügbarkeit der Zimmer ein (ListDatum je Nacht von
        /// Anreise bis vor Abreise): passt sBuchungsCode zu einem Kontingent, ist die Verfügbarkeit
        /// die Zimmer dieses Kontingents; sonst die allgemeine Verfügbarkeit ohne die Zimmer aller
        /// Kontingente. Beispiel: 10 Zimmer, davon 3 im Kontingent, ergibt 7.
        /// </summary>
        public void Check_VerfuegbarkeitenKontingent(ref List<ZimmerDatenbank> List_Zimmer, string sHotelId, DateTime Anreise, DateTime Abreise, string sBuchungsCode = "")
        {
            // Created before the try so the catch block can use it for logging.
            Functions Functions_Temp = new Functions();

            try
            {
                // With no rooms or no allotments nothing changes, and the general availability
                // stays as passed in.
                if (List_Zimmer == null || List_Zimmer.Count == 0)
                {
                    return;
                }

                List<Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente = new Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions().Get_KontingentListe(sHotelId);
                if (List_Kontingente == null || List_Kontingente.Count == 0)
                {
                    return;
                }
                // Guid.Empty when the code is blank or matches no active allotment, which selects
                // the subtraction branch below.
                Guid KontingentId = Get_KontingentId(List_Kontingente, sBuchungsCode);

                // Zimmer je Kontingent, Kategorie und Tag, monatsweise gelesen.
                Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions();
                // Dictionary_Belegt sums the rooms of every allotment in the list per category and
                // date, while Dictionary_Kontingent sums only those of the allotment matched by
                // the code. Tuple keys compare by value, so one category and date always hit one
                // entry.
                Dictionary<Tuple<Guid, DateTime>, int> Dictionary_Belegt = new Dictionary<Tuple<Guid, DateTime>, int>();
                Dictionary<Tuple<Guid, DateTime>, int> Dictionary_Kontingent = new Dictionary<Tuple<Guid, DateTime>, int>();
                // Starts on the first of the arrival month and runs while the month start lies
                // before departure. Arrival 30 Jan with departure 2 Mar reads January, February
                // and March, while departure 1 Mar stops after February. Each month costs one read
                // per allotment.
                for (DateTime DateTime_Monat = new DateTime(Anreise.Year, Anreise.Month, 1); DateTime_Monat < Abreise.Date; DateTime_Monat = DateTime_Monat.AddMonths(1))
                {
                    foreach (Admin.Zusatzoptionen.Kontingent.KontingentDaten Kontingent_Temp in List_Kontingente)
                    {
                        Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe Liste_Temp = KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "IBE", Kontingent_Temp.Id, DateTime_Monat.Year, DateTime_Monat.Month);
                        if (Liste_Temp == null || Liste_Temp.L_K == null)
                        {
                            continue;
                        }
                        foreach (ZimmerDatenbank Zimmer_Temp in List_Zimmer)
                        {
                            // Rooms are matched to the allotment's categories by Id, and a
                            // category without entries adds nothing.
                            Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp = Liste_Temp.L_K.FirstOrDefault(o => o.KId == Zimmer_Temp.Id);
                            if (Kategorie_Temp == null || Kategorie_Temp.L_V == null)
                            {
                                continue;
                            }
                            // Only dates of the current month are taken, so each night is counted
                            // once per allotment.
                            foreach (Datum Datum_Temp in Zimmer_Temp.ListDatum.Where(o => o.DateTime_Datum.Year == DateTime_Monat.Year && o.DateTime_Datum.Month == DateTime_Monat.Month))
                            {
                                Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp = Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == Datum_Temp.DateTime_Datum.Date);
                                if (Verfuegbarkeit_Temp == null)
                                {
                                    continue;
                                }
                                Tuple<Guid, DateTime> Schluessel = Tuple.Create(Zimmer_Temp.Id, Datum_Temp.DateTime_Datum.Date);
                                // Adds rather than sets, because several allotments can hold rooms
                                // of one category on the same date.
                                Dictionary_Belegt[Schluessel] = (Dictionary_Belegt.ContainsKey(Schluessel) ? Dictionary_Belegt[Schluessel] : 0) + Verfuegbarkeit_Temp.iAnz;
                                if (Kontingent_Temp.Id == KontingentId)
                                {
                                    Dictionary_Kontingent[Schluessel] = (Dictionary_Kontingent.ContainsKey(Schluessel) ? Dictionary_Kontingent[Schluessel] : 0) + Verfuegbarkeit_Temp.iAnz;
                                }
                            }
                        }
                    }
                }

                foreach (ZimmerDatenbank Zimmer_Temp in List_Zimmer)
                {
                    foreach (Datum Datum_Temp in Zimmer_Temp.ListDatum)
                    {
                        Tuple<Guid, DateTime> Schluessel = Tuple.Create(Zimmer_Temp.Id, Datum_Temp.DateTime_Datum.Date);
                        // With a matched code the general availability is replaced, not reduced,
                        // and a night without rooms in that allotment gets 0. Example: 10 free
                        // rooms, allotment A holds 3 and B holds 2; with A's code the night shows
                        // 3, and without a code it shows 10 - 5 = 5.
                        if (KontingentId != Guid.Empty)
                        {
                            Datum_Temp.iVerfuegbarkeit = Dictionary_Kontingent.ContainsKey(Schluessel) ? Dictionary_Kontingent[Schluessel] : 0;
                        }
                        else if (Dictionary_Belegt.ContainsKey(Schluessel))
                        {
                            Datum_Temp.iVerfuegbarkeit = Datum_Temp.iVerfuegbarkeit - Dictionary_Belegt[Schluessel];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                // throw without an argument keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Gibt die ID des aktiven Kontingents mit dem Buchungscode zurück (getrimmt, ohne Groß- und
        /// Kleinschreibung), sonst Guid.Empty.
        /// </summary>
        public Guid Get_KontingentId(string sHotelId, string sBuchungsCode)
        {
            // A blank code returns early without loading the allotment list.
            if (String.IsNullOrWhiteSpace(sBuchungsCode))
            {
                return Guid.Empty;
            }
            return Get_KontingentId(new Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions().Get_KontingentListe(sHotelId), sBuchungsCode);
        }

        private Guid Get_KontingentId(List<Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente, string sBuchungsCode)
        {
            if (String.IsNullOrWhiteSpace(sBuchungsCode) || List_Kontingente == null)
            {
                return Guid.Empty;
            }
            // Comparing trimmed, upper-cased strings ignores case and surrounding spaces. Inactive
            // allotments never match, and when several match, the first in list order wins.
            Admin.Zusatzoptionen.Kontingent.KontingentDaten Kontingent_Temp = List_Kontingente.FirstOrDefault(o => o.bAktiv && o.sBuchungscode != null && o.sBuchungscode.Trim().ToUpper() == sBuchungsCode.Trim().ToUpper());
            return Kontingent_Temp != null ? Kontingent_Temp.Id : Guid.Empty;
        }
    }
}
