/*
 * Builds and prices the extra services that can be booked for each active room held in an IBE
 * object, and returns that same object. Get_Extraleistungen walks IBE_Temp.List_BuchbareZimmer
 * and, for each active entry, picks the first active Zimmer, its first active RatenArrangement and
 * that arrangement's first active Raten. It rebuilds the room's extras only when the room or
 * arrangement differs from the one stored on the previous call, or when no extras exist yet.
 * Available extras come from the V5 Konfiguration.ExtraleistungFunctions, are narrowed to those
 * the chosen arrangement lists, and are priced by their pricing mode using the summed lodging
 * prices, the guest count and the day count. Extra groups that no extra built in this call uses
 * are then removed from List_ExtraleistungGruppe.
 */
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using System;
using System.Collections.Generic;
using System.Linq;
using IxneDex.Translation.IBE;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Stateless holder for the extras logic; every call creates its own helper objects, so
    /// instances share nothing between calls.
    /// </summary>
    public class BuchbareExtraleistungFunctions
    {
        public BuchbareExtraleistungFunctions()
        {
        }

        /// <summary>
        /// Mutates IBE_Temp in place: it fills List_ExtraleistungGruppe, and per active room it
        /// resets List_Extraleistungen and List_Verpflegungen and updates VorherigeZimmerId and
        /// Zimmer.VorherigeArrangementId. It returns the same instance it was given. sPfad is
        /// passed on unchanged to the image lookup for each extra.
        /// </summary>
        public IBE Get_Extraleistungen(IBE IBE_Temp, string sPfad)
        {
            // Any exception is logged with the hotel id, type and method name and then rethrown,
            // so callers still see the failure.
            try
            {
                Functions ibEV5Functions = new Functions();
                ibEV5Functions.Check_Sprache(IBE_Temp.sSprache);
                // Arrangement id used to filter and cache extras. It is declared once outside the
                // room loop and is only overwritten with a non-empty arrangement id, so it is not
                // reset between rooms.
                Guid empty = Guid.Empty;
                // Collects the GruppeId of every extra added during this call; the loop at the end
                // uses it to decide which groups remain.
                List<Guid> guids = new List<Guid>();
                IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions allgemeinFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.KinderpreisstufenFunctions kinderpreisstufenFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.KinderpreisstufenFunctions();
                new IxneDex.BusinessLayer.IBE.V5.Konfiguration.ExtraleistungFunctions();
                new IxneDex.BusinessLayer.IBE.V5.Konfiguration.VerpflegungFunctions();
                new IxneDex.BusinessLayer.IBE.V5.Konfiguration.ArrangementFunctions();
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungGruppeFunctions extraleistungGruppeFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungGruppeFunctions();
                EnumWaehrung waehrung = allgemeinFunctions.Get_Waehrung(IBE_Temp.sHotelId);
                kinderpreisstufenFunctions.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);
                switch (waehrung)
                {
                    case EnumWaehrung.Euro:
                        string euroZeichen = Beschriftung.EuroZeichen;
                        break;

                    case EnumWaehrung.Dollar:
                        string dollarZeichen = Beschriftung.DollarZeichen;
                        break;

                    case EnumWaehrung.BritischePfund:
                        string britischePfundZeichen = Beschriftung.BritischePfundZeichen;
                        break;

                    case EnumWaehrung.SchweizerFranken:
                        string schweizerFrankenZeichen = Beschriftung.SchweizerFrankenZeichen;
                        break;

                    default:
                        string str = Beschriftung.EuroZeichen;
                        break;
                }
                ibEV5Functions.Check_HotlineV4Aktiv(IBE_Temp.sHotelId);
                // Loads all extra groups for the hotel up front; groups without a matching extra
                // are removed again after the room loop.
                IBE_Temp.List_ExtraleistungGruppe = extraleistungGruppeFunctions.Get_ExtraleistungGruppen(IBE_Temp.sHotelId);
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        // Inactive room entries are skipped entirely, so their extras lists and
                        // Vorherige* markers are left as they were.
                        if (IBE_Temp.List_BuchbareZimmer[i].bAktiv)
                        {
                            int iAnzahlErwachsene = IBE_Temp.List_BuchbareZimmer[i].iAnzahlErwachsene;
                            // Only the first active Zimmer, RatenArrangement and Raten are used to
                            // pick the room id and arrangement id; each step stops the room's
                            // processing when it finds nothing.
                            Zimmer zimmer = IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.FirstOrDefault<Zimmer>(x => x.bAktiv);
                            if (zimmer != null && zimmer.List_RatenArrangement != null)
                            {
                                RatenArrangement ratenArrangement = zimmer.List_RatenArrangement.FirstOrDefault<RatenArrangement>(x => x.bAktiv);
                                if (ratenArrangement != null && ratenArrangement.List_Raten != null)
                                {
                                    Raten raten = ratenArrangement.List_Raten.FirstOrDefault<Raten>(x => x.bAktiv);
                                    if (raten != null)
                                    {
                                        // Room id passed to the availability query; it stays
                                        // Guid.Empty unless the room list has entries.
                                        Guid guid = Guid.Empty;
                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer != null && IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.Count > 0)
                                        {
                                            // An arrangement with an empty id leaves the
                                            // arrangement filter unchanged.
                                            if (ratenArrangement.ArrangementId != Guid.Empty)
                                            {
                                                empty = ratenArrangement.ArrangementId;
                                            }
                                            int num = zimmer.iBelegungErwachsene;
                                            guid = zimmer.Id;
                                        }
                                        // Cache check: extras are rebuilt when the active room
                                        // differs from VorherigeZimmerId, when the extras list is
                                        // null or empty, or when the arrangement differs from the
                                        // one stored on the Zimmer. Example: same room, same
                                        // arrangement and three extras already present means
                                        // nothing is rebuilt and any quantities already set are
                                        // kept.
                                        if (zimmer.Id != IBE_Temp.List_BuchbareZimmer[i].VorherigeZimmerId || IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen == null || (IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen.Count <= 0 ? true : zimmer.VorherigeArrangementId != empty))
                                        {
                                            // Lodging total used by percentage-priced extras. It
                                            // sums adult price plus child price minus discount
                                            // plus surcharge over every price of every active
                                            // rate, across all active arrangements of all active
                                            // Zimmer, not only the first ones chosen above.
                                            // Example: one price entry of 100 + 20 − 10 + 5 gives
                                            // 115.
                                            double num1 = 0;
                                            if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer != null)
                                            {
                                                for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.Count; j++)
                                                {
                                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].bAktiv && IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement != null)
                                                    {
                                                        for (int k = 0; k < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement.Count; k++)
                                                        {
                                                            if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].bAktiv && IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten != null)
                                                            {
                                                                for (int l = 0; l < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten.Count; l++)
                                                                {
                                                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].bAktiv && IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise != null)
                                                                    {
                                                                        for (int m = 0; m < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise.Count; m++)
                                                                        {
                                                                            num1 = num1 + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise[m].dPreisErwachsene;
                                                                            num1 = num1 + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise[m].dPreisKind;
                                                                            num1 = num1 - IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise[m].dPreisRabatt;
                                                                            num1 = num1 + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise[m].dPreisAufpreis;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Queries which extras are available for this hotel,
                                            // language, arrival and departure, and room id.
                                            List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten> extraleistungDatens = (new IxneDex.BusinessLayer.IBE.V5.Konfiguration.ExtraleistungFunctions()).Get_ExtraleistungenVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, IBE_Temp.Anreise, IBE_Temp.Abreise, guid, false);
                                            List<IxneDex.BusinessLayer.Admin.Arrangements.Extraleistungen> extraleistungens = null;
                                            // The arrangement's own extras list is fetched only
                                            // when an arrangement id is known; otherwise the
                                            // filter below lets every available extra through.
                                            if (empty != Guid.Empty)
                                            {
                                                extraleistungens = (new IxneDex.BusinessLayer.IBE.V5.Konfiguration.ArrangementFunctions()).Get_Extraleistungen(IBE_Temp.sHotelId, empty, IBE_Temp.Anreise, IBE_Temp.Abreise);
                                            }
                                            // Both lists start empty on every rebuild;
                                            // List_Verpflegungen is only cleared here and is not
                                            // filled by this method.
                                            IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen = new List<Extraleistung>();
                                            IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen = new List<Verpflegung>();
                                            // Whole days between arrival and departure;
                                            // TimeSpan.Days drops any part of a day, so 2 days and
                                            // 20 hours count as 2.
                                            int days = IBE_Temp.Abreise.Subtract(IBE_Temp.Anreise).Days;
                                            if (extraleistungDatens != null)
                                            {
                                                for (int n = 0; n < extraleistungDatens.Count; n++)
                                                {
                                                    // Extras with a maximum quantity of zero or less are
                                                    // not offered.
                                                    if (extraleistungDatens[n].iMaxAnzahl > 0)
                                                    {
                                                        // New extras start with quantity 0, and iMengeMax
                                                        // caps the quantity. The name and description come
                                                        // from sBezDe and sBesDe after passing through
                                                        // Check_Eingaben.
                                                        Extraleistung extraleistung = new Extraleistung()
                                                        {
                                                            List_Bilder = new List<Bild>(),
                                                            Id = extraleistungDatens[n].Id,
                                                            GruppeId = extraleistungDatens[n].GruppeId,
                                                            sBezeichnung = ibEV5Functions.Check_Eingaben(extraleistungDatens[n].sBezDe, false, -1),
                                                            sBeschreibung = ibEV5Functions.Check_Eingaben(extraleistungDatens[n].sBesDe, false, -1),
                                                            iMenge = 0,
                                                            iMengeMax = extraleistungDatens[n].iMaxAnzahl,
                                                            enumPreisgestaltung = extraleistungDatens[n].enumPreisgestaltung,
                                                            bBuchungPflicht = extraleistungDatens[n].bBuchungPflicht
                                                        };
                                                        // Keeps the extra when there is no arrangement, when
                                                        // the arrangement lookup returned null, or when the
                                                        // arrangement's list contains an entry whose EId
                                                        // equals this extra's Id.
                                                        if (empty == Guid.Empty || extraleistungens == null || extraleistungens.FindIndex(o => o.EId == extraleistungDatens[n].Id) != -1)
                                                        {
                                                            // Extras that must be booked are preselected with
                                                            // quantity 1.
                                                            if (extraleistung.bBuchungPflicht)
                                                            {
                                                                extraleistung.iMenge = 1;
                                                            }
                                                            // dPreis becomes the total for the stay and num2 the
                                                            // unit price shown to the guest; both start at the
                                                            // configured price.
                                                            double dPreis = extraleistungDatens[n].dPreis;
                                                            double num2 = extraleistungDatens[n].dPreis;
                                                            // Pricing modes not listed here keep the configured
                                                            // price as the total.
                                                            switch (extraleistungDatens[n].enumPreisgestaltung)
                                                            {
                                                                case IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProzentLogis:
                                                                    // The configured price is a percentage of the
                                                                    // lodging total, rounded to 2 decimals with banker's
                                                                    // rounding; the unit price is set to the same
                                                                    // result. Example: 10 percent of 450.00 gives 45.00.
                                                                    dPreis = Math.Round(extraleistungDatens[n].dPreis / 100 * num1, 2, MidpointRounding.ToEven);
                                                                    num2 = dPreis;
                                                                    break;

                                                                case IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                                                    // Adults plus children in this room entry, for
                                                                    // example 12.00 × (2 + 1) = 36.00.
                                                                    dPreis = extraleistungDatens[n].dPreis * (IBE_Temp.List_BuchbareZimmer[i].iAnzahlErwachsene + IBE_Temp.List_BuchbareZimmer[i].iAnzahlKinder);
                                                                    break;

                                                                case IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                                                    dPreis = extraleistungDatens[n].dPreis;
                                                                    break;

                                                                case IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                                                    // Example: 5.00 per day for a stay of 3 days gives
                                                                    // 15.00.
                                                                    dPreis = extraleistungDatens[n].dPreis * (double)days;
                                                                    break;

                                                                case IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                                                    // Example: 4.00 × (2 adults + 1 child) × 2 days =
                                                                    // 24.00.
                                                                    dPreis = extraleistungDatens[n].dPreis * (IBE_Temp.List_BuchbareZimmer[i].iAnzahlErwachsene + IBE_Temp.List_BuchbareZimmer[i].iAnzahlKinder) * days;
                                                                    break;
                                                            }
                                                            extraleistung.dPreis = dPreis;
                                                            extraleistung.dEinzelpreis = num2;
                                                            // Display text joins the Einzelpreis label with the
                                                            // unit price formatted by "N2", which uses the
                                                            // current culture's separators.
                                                            extraleistung.sEinzelpreise = string.Concat(Beschriftung.Einzelpreis, ": ", num2.ToString("N2"));
                                                            extraleistung.List_Bilder = ibEV5Functions.Get_BilderIbeListeV5(extraleistung.Id, sPfad, IBE_Temp.sHotelId, true);
                                                            IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen.Add(extraleistung);
                                                            // Each group id is recorded only once, however many
                                                            // extras share it.
                                                            if (!guids.Contains(extraleistung.GruppeId))
                                                            {
                                                                guids.Add(extraleistung.GruppeId);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // These two markers are what the cache check compares on the next
                                // call. They are written whenever the Zimmer has a
                                // RatenArrangement list, even if no active rate was found.
                                IBE_Temp.List_BuchbareZimmer[i].VorherigeZimmerId = zimmer.Id;
                                zimmer.VorherigeArrangementId = empty;
                            }
                        }
                    }
                }
                // Keeps only groups that an extra built during this call refers to. After RemoveAt
                // the index is stepped back so the element that moved into slot o is checked too.
                for (int o = 0; o < IBE_Temp.List_ExtraleistungGruppe.Count; o++)
                {
                    if (!guids.Contains(IBE_Temp.List_ExtraleistungGruppe[o].Id))
                    {
                        IBE_Temp.List_ExtraleistungGruppe.RemoveAt(o);
                        o--;
                    }
                }
                return IBE_Temp;
            }
            catch (Exception exception)
            {
                (new Functions()).Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", base.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                // A bare throw rethrows the exception with its original stack trace after it has
                // been logged.
                throw;
            }
        }
    }
}
