/*
 * Builds, for each active booking entry in IBE_Temp.L_BZ, the meal supplements (L_V) and extra
 * services (L_E) that can be booked, with their prices, and writes them back into that entry. The
 * currency symbol and child price tiers are loaded once per hotel. For each active entry, the room
 * chosen by sZiAuswahl supplies the arrangement id, the guarantee flag, the adult count and the
 * room id that drive the availability lookups. Meal supplements are built only when no arrangement
 * applies. Extras are filtered against the arrangement's own list and priced by their pricing
 * mode, and any exception is logged and rethrown.
 */
using IxneDex.BusinessLayer.IBE.V4.Konfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;

namespace IxneDex.BusinessLayer.IBE.V4
{
    /// <summary>
    /// Holds no fields, so instances carry no data between calls; every helper object is created
    /// inside the method call.
    /// </summary>
    public class BuchbareExtraleistungFunctions
    {
        public BuchbareExtraleistungFunctions()
        {
        }

        /// <summary>
        /// Mutates IBE_Temp in place and returns the same instance. Inactive entries and a null
        /// L_BZ leave it unchanged, and sPfad is used only for the image lookup of extras.
        /// </summary>
        public IBE Get_Extraleistungen(IBE IBE_Temp, string sPfad)
        {
            // Created before the try block because the catch block also needs it to write the
            // error log.
            Functions functions = new Functions();
            try
            {
                // Guid.Empty here means no arrangement applies; this value decides whether meal
                // supplements are offered and whether extras are filtered by an arrangement list.
                Guid ArrId = Guid.Empty;
                Admin.Konfiguration.AllgemeinFunctions BL_IBE_Konfiguration_Allgemein = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.KinderpreisstufenFunctions BL_IBE_Konfiguration_KinderpreisstufenA = new Admin.Konfiguration.KinderpreisstufenFunctions();
                ExtraleistungFunctions Get_IBE_Konfiguration_Extraleistung = new ExtraleistungFunctions();
                VerpflegungFunctions BL_IBE_Verpflegung = new VerpflegungFunctions();
                ArrangementFunctions BL_IbeV4_Konfiguration_Arrangement = new ArrangementFunctions();
                // Currency and child price tiers depend only on the hotel, so they are fetched
                // once before looping over the booking entries.
                Admin.Konfiguration.Allgemein.EnumWaehrung Enum_Waehrung = BL_IBE_Konfiguration_Allgemein.Get_Waehrung(IBE_Temp.sHotelId);
                List<Admin.Konfiguration.Kinderpreisstufen> ListKPS = BL_IBE_Konfiguration_KinderpreisstufenA.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);
                string sWaehrung = "";
                // Maps the hotel currency to the symbol appended to meal price labels; any value
                // not listed falls back to the Euro sign.
                switch (Enum_Waehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        sWaehrung = Translation.IBE.Beschriftung.EuroZeichen;
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        sWaehrung = Translation.IBE.Beschriftung.DollarZeichen;
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        sWaehrung = Translation.IBE.Beschriftung.BritischePfundZeichen;
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        sWaehrung = Translation.IBE.Beschriftung.SchweizerFrankenZeichen;
                        break;

                    default:
                        sWaehrung = Translation.IBE.Beschriftung.EuroZeichen;
                        break;
                }

                // Passed into the meal supplement lookup for every entry, so it is resolved once
                // up front.
                bool bHotlineAktiv = functions.Check_HotlineV4Aktiv(IBE_Temp.sHotelId); 

                if (IBE_Temp.L_BZ != null)
                {
                    for (int iListBZ = 0; iListBZ < IBE_Temp.L_BZ.Count; iListBZ++)
                    {
                        if (IBE_Temp.L_BZ[iListBZ].bAktiv == true)
                        {
                            Guid ZiA = Guid.Empty;
                            // Converts the stored room selection string to an index into L_Z; that
                            // index picks the room whose data is used below.
                            int iListZI = functions.Get_Integer(functions.Check_Eingaben(IBE_Temp.L_BZ[iListBZ].sZiAuswahl, true, -1));
                            // Starts from the entry's adult count, but is replaced by the chosen
                            // room's occupancy iBelErw whenever a room list exists, and it is this
                            // value that multiplies adult meal prices.
                            int iAnzErw = IBE_Temp.L_BZ[iListBZ].iAnzErwachsene;

                            // Without a room list, ZiA stays Guid.Empty and the extras lookup runs
                            // without a specific room.
                            if (IBE_Temp.L_BZ[iListBZ].L_Z != null && IBE_Temp.L_BZ[iListBZ].L_Z.Count > 0)
                            {
                                if (IBE_Temp.L_BZ[iListBZ].L_Z[iListZI].ArrId != Guid.Empty)
                                {
                                    ArrId = IBE_Temp.L_BZ[iListBZ].L_Z[iListZI].ArrId;
                                }

                                // Sets the guarantee requirement on the whole booking as soon as
                                // any chosen room needs it; nothing in this method sets it back to
                                // false.
                                if (IBE_Temp.L_BZ[iListBZ].L_Z[iListZI].bGarantie)
                                {
                                    IBE_Temp.bGarantiePflicht = true;
                                }

                                iAnzErw = IBE_Temp.L_BZ[iListBZ].L_Z[iListZI].iBelErw;
                                ZiA = IBE_Temp.L_BZ[iListBZ].L_Z[iListZI].Id;
                            }

                            // Extras available for this entry's arrival-to-departure period and
                            // room, in the session language.
                            List<Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten> ListExtraleistung_Temp = Get_IBE_Konfiguration_Extraleistung.Get_ExtraleistungenVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, IBE_Temp.L_BZ[iListBZ].sAnreise, IBE_Temp.L_BZ[iListBZ].sAbreise, ZiA, false);
                            List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> ListHpVpZuschlag = BL_IBE_Verpflegung.Get_HpVpZuschlaege(IBE_Temp.L_BZ[iListBZ].L_Z[iListZI].Id, IBE_Temp.L_BZ[iListBZ].L_Z[iListZI].iZuschlagTyp, IBE_Temp.L_BZ[iListBZ].sAnreise, IBE_Temp.L_BZ[iListBZ].sAbreise, IBE_Temp.sHotelId, IBE_Temp.sSprache, bHotlineAktiv);
                            // Turns the supplements into per-day adult prices (L_P) and child tier
                            // prices (L_Kps) for the stay, using the hotel currency and child
                            // price tiers loaded above.
                            Admin.Zusatzoptionen.HpVpZuschlag.Preisliste PreisListe = BL_IBE_Verpflegung.Get_Preiseliste(ListHpVpZuschlag, IBE_Temp.L_BZ[iListBZ].sAnreise, IBE_Temp.L_BZ[iListBZ].sAbreise, IBE_Temp.sHotelId, Enum_Waehrung, ListKPS);
                            // Stays null when there is no arrangement; further down, null counts
                            // as "every available extra is allowed".
                            List<Admin.Arrangements.Extraleistungen> ListBuchbareExtraleistungen = null;
                            if (ArrId != Guid.Empty)
                            {
                                ListBuchbareExtraleistungen = BL_IbeV4_Konfiguration_Arrangement.Get_Extraleistungen(IBE_Temp.sHotelId, ArrId, IBE_Temp.L_BZ[iListBZ].sAnreise, IBE_Temp.L_BZ[iListBZ].sAbreise);
                            }

                            // Fresh lists on every call, so quantities or selections stored in
                            // earlier lists of this entry are discarded and rebuilt.
                            IBE_Temp.L_BZ[iListBZ].L_E = new List<Extraleistung>();
                            IBE_Temp.L_BZ[iListBZ].L_V = new List<Verpflegung>();

                            // Number of nights between arrival and departure, e.g. arrival on the
                            // 10th and departure on the 13th gives 3; used by the per-day pricing
                            // modes.
                            int iAnzTage = functions.Get_Datetime(functions.Check_Eingaben(IBE_Temp.L_BZ[iListBZ].sAbreise, true, -1)).Subtract(functions.Get_Datetime(functions.Check_Eingaben(IBE_Temp.L_BZ[iListBZ].sAnreise, true, -1))).Days;
                            if (ListHpVpZuschlag != null)
                            {
                                // Meal supplements are only offered when no arrangement applies;
                                // with an arrangement, L_V stays empty.
                                if (ArrId == Guid.Empty)
                                {
                                    for (int iCount = 0; iCount < ListHpVpZuschlag.Count; iCount++)
                                    {
                                        Verpflegung Verpflegung_Temp = new Verpflegung();
                                        Verpflegung_Temp.Id = ListHpVpZuschlag[iCount].Id;
                                        Verpflegung_Temp.sMap = functions.Check_Eingaben(ListHpVpZuschlag[iCount].sMapping, false, -1);
                                        Verpflegung_Temp.sBez = functions.Check_Eingaben(ListHpVpZuschlag[iCount].sBezDe, false, -1);
                                        Verpflegung_Temp.bAktiv = false;
                                        Verpflegung_Temp.bBuchungPflicht = ListHpVpZuschlag[iCount].bBuchungPflicht;
                                        Verpflegung_Temp.enumZuschlagTyp = ListHpVpZuschlag[iCount].enumZuschlagTyp;

                                        // Mandatory supplements start out selected so the guest
                                        // cannot leave them out.
                                        if (Verpflegung_Temp.bBuchungPflicht)
                                        {
                                            Verpflegung_Temp.bAktiv = true;
                                        }

                                        // Price data is matched by VId; with no match the
                                        // supplement is still listed, but with a price of 0 and no
                                        // price label.
                                        Admin.Zusatzoptionen.HpVpZuschlag.Preise hpVpZuschlagPreis = PreisListe.L_P.FirstOrDefault(o => o.VId == Verpflegung_Temp.Id);

                                        if (hpVpZuschlagPreis != null)
                                        {
                                            if (hpVpZuschlagPreis.L_PD != null)
                                            {
                                                // Adult part: each price entry times the adult
                                                // count, summed, e.g. 3 nights at 20.00 with 2
                                                // adults gives 120.00.
                                                for (int iPreiseCount = 0; iPreiseCount < hpVpZuschlagPreis.L_PD.Count; iPreiseCount++)
                                                {
                                                    Verpflegung_Temp.dPreis += hpVpZuschlagPreis.L_PD[iPreiseCount].dPreis * iAnzErw;
                                                }
                                            }

                                            // Built before child prices are added, so the label
                                            // shows the adult total only while dPreis will go on
                                            // to include children.
                                            Verpflegung_Temp.sEinzelpreise = Translation.IBE.Beschriftung.Einzelpreis + ": " + Translation.IBE.Beschriftung.Erwachsene + " " + Verpflegung_Temp.dPreis.ToString("N2") + sWaehrung;

                                            // Children are numbered from 1 and their ages read
                                            // from iAltK1 to iAltK10; a child beyond the tenth
                                            // keeps age 0.
                                            for (int iAktiv = 1; iAktiv <= IBE_Temp.L_BZ[iListBZ].iAnzKinder; iAktiv++)
                                            {
                                                int iAlter = 0;
                                                double dKinderpreis = 0;
                                                switch (iAktiv)
                                                {
                                                    case 1:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK1;
                                                        break;

                                                    case 2:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK2;
                                                        break;

                                                    case 3:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK3;
                                                        break;

                                                    case 4:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK4;
                                                        break;

                                                    case 5:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK5;
                                                        break;

                                                    case 6:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK6;
                                                        break;

                                                    case 7:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK7;
                                                        break;

                                                    case 8:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK8;
                                                        break;

                                                    case 9:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK9;
                                                        break;

                                                    case 10:
                                                        iAlter = IBE_Temp.L_BZ[iListBZ].iAltK10;
                                                        break;
                                                }

                                                // First tier whose inclusive age range iVon..iBis
                                                // contains the child's age; if none matches, that
                                                // child adds nothing to the price or the label.
                                                Admin.Zusatzoptionen.HpVpZuschlag.Kinderpreisstufe hpVpZuschlagKinderpreisstufe = hpVpZuschlagPreis.L_Kps.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);

                                                if (hpVpZuschlagKinderpreisstufe != null)
                                                {
                                                    if (hpVpZuschlagKinderpreisstufe.L_PD != null)
                                                    {
                                                        for (int iKPC = 0; iKPC < hpVpZuschlagKinderpreisstufe.L_PD.Count; iKPC++)
                                                        {
                                                            // Child prices are added once per child, not
                                                            // multiplied by anything, e.g. an 8-year-old in a
                                                            // 6–11 tier at 10.00 for 3 nights adds 30.00 to the
                                                            // total and to its own label part.
                                                            Verpflegung_Temp.dPreis += hpVpZuschlagKinderpreisstufe.L_PD[iKPC].dPreis;
                                                            dKinderpreis += hpVpZuschlagKinderpreisstufe.L_PD[iKPC].dPreis;
                                                        }

                                                        Verpflegung_Temp.sEinzelpreise += ", " + Translation.IBE.Beschriftung.Kinder + " (" + iAlter.ToString() + " " + Translation.IBE.Beschriftung.Jahre + ") " + dKinderpreis.ToString("N2") + sWaehrung;
                                                    }
                                                }
                                            }
                                        }

                                        IBE_Temp.L_BZ[iListBZ].L_V.Add(Verpflegung_Temp);
                                    }
                                }
                            }

                            if (ListExtraleistung_Temp != null)
                            {
                                // Room price total for the chosen room, the base for
                                // percentage-priced extras: per price entry, adult plus child
                                // price, minus discount, plus surcharge, e.g. (200 + 50 − 20 + 10)
                                // per entry.
                                double dPreisSumme = 0;
                                if (IBE_Temp.L_BZ[iListBZ].L_Z != null)
                                {
                                    for (int iListZ = 0; iListZ < IBE_Temp.L_BZ[iListBZ].L_Z.Count; iListZ++)
                                    {
                                        // Only the entry whose index equals the selected room
                                        // index contributes to the sum.
                                        if (iListZ == functions.Get_Integer(functions.Check_Eingaben(IBE_Temp.L_BZ[iListBZ].sZiAuswahl, true, -1)) && IBE_Temp.L_BZ[iListBZ].L_Z[iListZ].L_P != null)
                                        {
                                            for (int iListPZ = 0; iListPZ < IBE_Temp.L_BZ[iListBZ].L_Z[iListZ].L_P.Count; iListPZ++)
                                            {
                                                dPreisSumme = dPreisSumme + IBE_Temp.L_BZ[iListBZ].L_Z[iListZ].L_P[iListPZ].dPreisErw;
                                                dPreisSumme = dPreisSumme + IBE_Temp.L_BZ[iListBZ].L_Z[iListZ].L_P[iListPZ].dPreisKind;
                                                dPreisSumme = dPreisSumme - IBE_Temp.L_BZ[iListBZ].L_Z[iListZ].L_P[iListPZ].dPreisRabatt;
                                                dPreisSumme = dPreisSumme + IBE_Temp.L_BZ[iListBZ].L_Z[iListZ].L_P[iListPZ].dPreisAufpreis;
                                            }
                                        }
                                    }
                                }

                                for (int iListExtraleistung = 0; iListExtraleistung < ListExtraleistung_Temp.Count; iListExtraleistung++)
                                {
                                    // Extras with a maximum quantity of 0 or less are left out
                                    // entirely.
                                    if (ListExtraleistung_Temp[iListExtraleistung].iMaxAnzahl > 0)
                                    {
                                        Extraleistung Extraleistung_Temp = new Extraleistung();
                                        Extraleistung_Temp.L_B = new List<Bild>();
                                        Extraleistung_Temp.Id = ListExtraleistung_Temp[iListExtraleistung].Id;
                                        Extraleistung_Temp.sBez = functions.Check_Eingaben(ListExtraleistung_Temp[iListExtraleistung].sBezDe, false, -1);
                                        Extraleistung_Temp.sBes = functions.Check_Eingaben(ListExtraleistung_Temp[iListExtraleistung].sBesDe, false, -1);
                                        Extraleistung_Temp.iMenge = 0;
                                        Extraleistung_Temp.iMengeMax = ListExtraleistung_Temp[iListExtraleistung].iMaxAnzahl;
                                        Extraleistung_Temp.enumPreisgestaltung = ListExtraleistung_Temp[iListExtraleistung].enumPreisgestaltung;
                                        Extraleistung_Temp.bBuchungPflicht = ListExtraleistung_Temp[iListExtraleistung].bBuchungPflicht;

                                        // An extra is kept if no arrangement applies, if the
                                        // arrangement returned no list, or if the arrangement's
                                        // list names it by EId.
                                        if (ArrId == Guid.Empty || ListBuchbareExtraleistungen == null || ListBuchbareExtraleistungen.FindIndex(o => o.EId == ListExtraleistung_Temp[iListExtraleistung].Id) != -1)
                                        {
                                            // Mandatory extras start with quantity 1 instead of 0.
                                            if (Extraleistung_Temp.bBuchungPflicht)
                                            {
                                                Extraleistung_Temp.iMenge = 1;
                                            }

                                            double dPreis = 0;
                                            double dEinzelpreis = 0;
                                            dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis;
                                            // The unit price stays the configured base price for
                                            // every mode except the percentage mode, which
                                            // overwrites it below.
                                            dEinzelpreis = ListExtraleistung_Temp[iListExtraleistung].dPreis;

                                            switch (ListExtraleistung_Temp[iListExtraleistung].enumPreisgestaltung)
                                            {
                                                // Percentage of the room price total, rounded to 2
                                                // decimals, e.g. 10 with a room total of 450.00
                                                // gives 45.00, used as both total and unit price.
                                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProzentLogis:
                                                    dPreis = Math.Round((ListExtraleistung_Temp[iListExtraleistung].dPreis / 100) * dPreisSumme, 2);
                                                    dEinzelpreis = dPreis;
                                                    break;

                                                // Counts people from the entry's own adult and child
                                                // counts, not from the room occupancy used for
                                                // meals, e.g. 15.00 × (2 + 1) = 45.00.
                                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                                    dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis * (IBE_Temp.L_BZ[iListBZ].iAnzErwachsene + IBE_Temp.L_BZ[iListBZ].iAnzKinder);
                                                    break;

                                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                                    dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis;
                                                    break;

                                                // Multiplied by the night count, e.g. 5.00 for 3
                                                // nights gives 15.00; any mode not listed keeps the
                                                // base price.
                                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                                    dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis * iAnzTage;
                                                    break;

                                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                                    // Per person and per night, e.g. 4.00 × 3 people × 2
                                                    // nights = 24.00.
                                                    dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis * (IBE_Temp.L_BZ[iListBZ].iAnzErwachsene + IBE_Temp.L_BZ[iListBZ].iAnzKinder) * iAnzTage;
                                                    break;
                                            }

                                            Extraleistung_Temp.dPreis = dPreis;
                                            Extraleistung_Temp.dEinzelpreis = dEinzelpreis;
                                            // Unlike the meal label, no currency symbol is
                                            // appended here.
                                            Extraleistung_Temp.sEinzelpreise = Translation.IBE.Beschriftung.Einzelpreis + ": " + dEinzelpreis.ToString("N2");
                                            // Replaces the empty image list created above with the
                                            // images found for this extra under sPfad.
                                            Extraleistung_Temp.L_B = functions.Get_BilderIbeListeV4(Extraleistung_Temp.Id, sPfad, IBE_Temp.sHotelId, true);

                                            IBE_Temp.L_BZ[iListBZ].L_E.Add(Extraleistung_Temp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Same instance that was passed in, now with L_E and L_V filled for every active
                // entry.
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Logs the error with the hotel id, class and method name, then rethrows with the
                // original stack trace, so callers still see the failure.
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
