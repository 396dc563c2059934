/*
 * Fills the gift and wish choices of each bookable room in an IBE request object and returns that
 * same object. For each active room, the first active Zimmer supplies the category id. That id,
 * together with hotel, language and stay dates, selects the available gifts and wishes through
 * GeschenkFunctions and WunschFunctions. The general GeschenkDaten and WunschDaten records supply
 * the heading and the multi-select flag. Lists that already hold entries are left alone, so
 * repeated calls add no duplicates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class WuenscheGeschenkeFunctions
    {
        public WuenscheGeschenkeFunctions() { }

        /// <summary>
        /// Modifies IBE_Temp in place and returns it. A null room list leaves it unchanged, and
        /// inactive rooms or rooms without an active Zimmer keep their lists as they are.
        /// Exceptions are logged with the hotel id and rethrown.
        /// </summary>
        public IBE Get_WuenscheGeschenke(IBE IBE_Temp)
        {
            Functions Functions = new Functions();
            try
            {
                Functions.Check_Sprache(IBE_Temp.sSprache);

                IxneDex.BusinessLayer.IBE.V5.Konfiguration.WunschFunctions WunschFunctions = new IxneDex.BusinessLayer.IBE.V5.Konfiguration.WunschFunctions();
                IxneDex.BusinessLayer.IBE.V5.Konfiguration.GeschenkFunctions GeschenkFunctions = new IxneDex.BusinessLayer.IBE.V5.Konfiguration.GeschenkFunctions();

                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        // Prüfen, ob das buchbare Zimmer aktiv ist
                        if (IBE_Temp.List_BuchbareZimmer[i].bAktiv == true)
                        {
                            Int32 iAnzPersonen = IBE_Temp.List_BuchbareZimmer[i].iAnzahlErwachsene;

                            // Zimmer ermitteln
                            Zimmer Zimmer = IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.FirstOrDefault(x => x.bAktiv == true);
                            if (Zimmer != null)
                            {
                                Guid guVerfuegbarkeitsKategorieID = Zimmer.Id;

                                // Geschenke
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Geschenke == null || IBE_Temp.List_BuchbareZimmer[i].List_Geschenke.Count == 0)
                                {
                                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.GeschenkDaten Geschenk_Temp = GeschenkFunctions.Get_GeschenkDaten(IBE_Temp.sHotelId, IBE_Temp.sSprache);
                                    List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.Geschenk> List_Geschenk = GeschenkFunctions.Get_GeschenkeVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, IBE_Temp.Anreise, IBE_Temp.Abreise, guVerfuegbarkeitsKategorieID);

                                    // The list is replaced by a new empty one before filling, so a
                                    // room whose lookup returns null ends with an empty list
                                    // rather than null.
                                    IBE_Temp.List_BuchbareZimmer[i].List_Geschenke = new List<Geschenk>();
                                    // Heading and multi-select flag are copied only from a
                                    // GeschenkDaten with a non-empty Id; otherwise the room keeps
                                    // its previous values. The heading is always the German text
                                    // sBezDe.
                                    if (Geschenk_Temp != null && Geschenk_Temp.Id != Guid.Empty)
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].bGeschenkMehrfachauswahl = Geschenk_Temp.bMehrfachauswahlErlaubt;
                                        IBE_Temp.List_BuchbareZimmer[i].sGeschenkUeberschrift = Geschenk_Temp.sBezDe;
                                    }
                                    if (List_Geschenk != null)
                                    {
                                        for (int j = 0; j < List_Geschenk.Count; j++)
                                        {
                                            // Each admin gift becomes an IBE Geschenk carrying its
                                            // Id, its mapping and the German name sBezDe passed
                                            // through Check_Eingaben with false and -1.
                                            IBE_Temp.List_BuchbareZimmer[i].List_Geschenke.Add(new Geschenk()
                                            {
                                                Id = List_Geschenk[j].Id,
                                                sMapping = List_Geschenk[j].sMapping,
                                                sBezeichnung = Functions.Check_Eingaben(List_Geschenk[j].sBezDe, false, -1),
                                            });
                                        }
                                    }
                                }

                                // Wünsche
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Wuensche == null || IBE_Temp.List_BuchbareZimmer[i].List_Wuensche.Count == 0)
                                {
                                    // Wishes follow the same rules as gifts: filled only when
                                    // empty, heading and flag from a WunschDaten with a non-empty
                                    // Id, names taken from sBezDe.
                                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Wunsch.WunschDaten Wunsch_Temp = WunschFunctions.Get_WunschDaten(IBE_Temp.sHotelId, IBE_Temp.sSprache);
                                    List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Wunsch.Wunsch> List_Wunsch = WunschFunctions.Get_WuenscheVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, IBE_Temp.Anreise, IBE_Temp.Abreise, guVerfuegbarkeitsKategorieID);

                                    IBE_Temp.List_BuchbareZimmer[i].List_Wuensche = new List<Wunsch>();
                                    if (Wunsch_Temp != null && Wunsch_Temp.Id != Guid.Empty)
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].bWunschMehrfachauswahl = Wunsch_Temp.bMehrfachauswahlErlaubt;
                                        IBE_Temp.List_BuchbareZimmer[i].sWunschUeberschrift = Wunsch_Temp.sBezDe;
                                    }
                                    if (List_Wunsch != null)
                                    {
                                        for (int j = 0; j < List_Wunsch.Count; j++)
                                        {
                                            IBE_Temp.List_BuchbareZimmer[i].List_Wuensche.Add(new Wunsch()
                                            {
                                                Id = List_Wunsch[j].Id,
                                                sMapping = List_Wunsch[j].sMapping,
                                                sBezeichnung = Functions.Check_Eingaben(List_Wunsch[j].sBezDe, false, -1),
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Fehler in die Datenbank schreiben
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The rethrow keeps the original exception and stack trace for the caller after
                // the log entry is written.
                throw;
            }
        }
    }
}
