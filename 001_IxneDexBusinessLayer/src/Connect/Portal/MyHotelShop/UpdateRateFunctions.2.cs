/*
 * Pushes one hotel's complete rate data to the MyHotelShop interface. It first loads the interface
 * settings, room categories, HP/VP surcharges, the active Kurzzeit, Bonus, Fruehbucher/LastMinute
 * and HotDeal discounts, and the category and rate mappings. It then walks three calendar years
 * and every category: it sends a base rate, then builds each combination of surcharge and
 * discounts and sends it through Send_Rate when its conditions hold, or passes it to Disable_Rate
 * together with the deeper combinations built on it. The lists are loaded once and not changed by
 * the loops, while price, minimum-stay and arrival/departure data are reloaded per year. Any
 * exception ends the run and is logged and emailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Transactions;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Rabatte;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    using IxneDex = global::IxneDex;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public partial class UpdateRateFunctions
    {
        #region komplette Preis-Daten senden

        /// <summary>
        /// Returns nothing; the outcome shows only through the Send_Rate and Disable_Rate calls
        /// and, on failure, the protocol entry and mail written in the catch block. One call can
        /// issue very many Send_Rate and Disable_Rate calls. The per-category work is repeated for
        /// each of three years, and inside a category the number of calls grows with the product of
        /// the sizes of the surcharge, HotDeal, Fruehbucher/LM, Bonus and Kurzzeit lists.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Created before the try so the catch block can still use it for logging; inside the
            // try it also validates the hotel id and runs the two mapping helpers.
            Functions f = new Functions();
            // All loading and sending run inside this one try. An exception anywhere, even in a
            // single Send_Rate or Disable_Rate call, skips every remaining category and year. This
            // method does not undo calls that already completed.
            try
            {
                #region Daten holen

                // MyHotelshop - Zugangsdaten holen
                MyhotelshopFunctions MyhotelshopFunctions = new MyhotelshopFunctions();
                // Loaded before the validity check that follows, so Get_Myhotelshop runs even for
                // an id that Check_HotelId rejects. Its sHotelId is used for the discount and
                // mapping lookups below, while the category, surcharge and yearly price lookups
                // use the sHotelId argument directly.
                Myhotelshop Myhotelshop = MyhotelshopFunctions.Get_Myhotelshop(sHotelId, sUser);

                // nur fuer gueltige Hotels mit aktiver Schnittstelle
                if (!f.Check_HotelId(sHotelId) || !Myhotelshop.bAktiv) return;

                // Kategorieliste holen (zum Durchlaufen der Einzelkategorien für die Preisliste)
                KategorieFunctions KategorieFunctions = new KategorieFunctions();
                // The categories drive the innermost loop of every year. With an empty list the
                // method sends and disables nothing, although it still loads all other data.
                List<Kategorie> lKategorien = KategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                // HP VP Zuschlaege Liste
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenlFunctions = new HpVpZuschlagDatenFunctions();
                // Unlike the discount lists, the surcharges are not filtered by an active flag.
                // Every entry returned here gets its own HP/VP branch for each category, and its
                // base surcharge rate is sent without any condition.
                List<HpVpZuschlagDaten> lHpVpZuschlag = HpVpZuschlagDatenlFunctions.Get_HpVpZuschlaege(sHotelId);

                // Kurzzeit Liste holen	
                KurzzeitFunctions KurzzeitFunctions = new KurzzeitFunctions();
                // Filtered to active entries further down. It is then reused at every nesting
                // level as the source of the single Kurzzeit argument, and also passed whole as
                // the last argument of every Send_Rate call.
                List<Kurzzeit> lKurzzeitListe = KurzzeitFunctions.Get_KurzzeitListe(Myhotelshop.sHotelId);

                // Bonus Liste holen	
                BonusFunctions BonusFunctions = new BonusFunctions();
                // Filtered twice further down: first to active entries, then to entries without a
                // booking code.
                List<Bonus> lBonusListe = BonusFunctions.Get_BonusListe(Myhotelshop.sHotelId);

                // Fruehbucher_LastMinute Liste holen
                Fruehbucher_LastMinuteFunctions Fruehbucher_LastMinuteFunctions = new Fruehbucher_LastMinuteFunctions();
                // Filtered to active entries further down. Depending on the branch, an entry is
                // then accepted by bHotDeal or by bTagespreis.
                List<Fruehbucher_LastMinute> lFruehbucher_LastMinute = Fruehbucher_LastMinuteFunctions.Get_FruehbucherLastminuteListe(Myhotelshop.sHotelId);

                // HOT DEAL Liste holen
                HotDealFunctions HotDealFunctions = new HotDealFunctions();
                // The HotDeals sit inside a wrapper object, and only its List_HotDeal is used
                // below.
                HotDealListe hotdealliste = HotDealFunctions.Get_HotDealListe(Myhotelshop.sHotelId);
                // Where plus ToList builds a new list of only the active entries and stores it
                // back in the wrapper. An inactive HotDeal is therefore neither sent nor disabled
                // by any loop below, so rates already sent for it are left untouched by this
                // method.
                hotdealliste.List_HotDeal = hotdealliste.List_HotDeal.Where(x => x.bAktiv == true).ToList();

                //Aktive Eintraege holen
                lFruehbucher_LastMinute = lFruehbucher_LastMinute.Where(x => x.bAktiv == true).ToList();

                //bonus Aktiv
                lBonusListe = lBonusListe.Where(x => x.bAktiv == true).ToList();

                // As with the HotDeals, dropping inactive Kurzzeit entries here keeps their ids
                // out of every Send_Rate and Disable_Rate call below. The later bAktiv checks test
                // the detail records loaded by Id, not these summary entries.
                lKurzzeitListe = lKurzzeitListe.Where(x => x.bAktiv == true).ToList();

                // Bonuses with a non-blank sBuchungscode are removed; null, empty and
                // whitespace-only codes all count as blank. The removed bonuses never appear in
                // any combination, so this method neither sends nor disables rates that carry
                // their ids.
                lBonusListe = lBonusListe.Where(o => string.IsNullOrWhiteSpace(o.sBuchungscode)).ToList();
                
                // alle Lookups mit Details holen
                for (int i = 0; i < lHpVpZuschlag.Count; i++) lHpVpZuschlag[i] = HpVpZuschlagDatenlFunctions.Get_HpVpZuschlag(lHpVpZuschlag[i].Id, "Connect", sHotelId);
                // Each summary entry is replaced in place by the detail record fetched by its Id
                // in the "Connect" context. Count and order stay the same, so the indexes used by
                // the nested loops point at these detail objects.
                for (int i = 0; i < lKurzzeitListe.Count; i++) lKurzzeitListe[i] = KurzzeitFunctions.Get_Kurzzeit(lKurzzeitListe[i].Id, "Connect", sHotelId);
                // Same in-place replacement for the remaining bonuses, after both filters have
                // run.
                for (int i = 0; i < lBonusListe.Count; i++) lBonusListe[i] = BonusFunctions.Get_Bonus(lBonusListe[i].Id, "Connect", sHotelId);
                // Same in-place replacement for the active Fruehbucher/LastMinute entries.
                for (int i = 0; i < lFruehbucher_LastMinute.Count; i++) lFruehbucher_LastMinute[i] = Fruehbucher_LastMinuteFunctions.Get_FruehbucherLastminute(lFruehbucher_LastMinute[i].Id, "Connect", sHotelId);
                // Same in-place replacement inside the HotDeal wrapper. The bAktiv and
                // enumPreisart checks in the loops read these detail records.
                for (int i = 0; i < hotdealliste.List_HotDeal.Count; i++) hotdealliste.List_HotDeal[i] = HotDealFunctions.Get_HotDeal(hotdealliste.List_HotDeal[i].Id, "Connect", sHotelId);


                // alle benoetigten Mappings einzeln holen
                MappingFunctions MapFunctions = new MappingFunctions();
                // All MYHOTELSHOP mappings of this hotel and this interface instance
                // (Myhotelshop.Id) are read once here and handed to both mapping helpers below.
                List<Mapping> lm = MapFunctions.Get_MappingListe(Myhotelshop.sHotelId, "MYHOTELSHOP", Myhotelshop.Id.ToString());
                // Any mapping entries that came with the object from Get_Myhotelshop are discarded
                // before the helpers run.
                Myhotelshop.L_MHS = new List<Mapping>();
                // L_K is the list searched per category further down; the sMapSys of the entry
                // found there is passed to every Disable_Rate call for that category.
                Myhotelshop.L_K = new List<Mapping>();
                // The helper returns the interface object, which replaces Myhotelshop. The order
                // of the two calls matters: the rate-mapping call receives the object produced by
                // this one.
                Myhotelshop = f.Get_MappingKategorie(Myhotelshop, lm, MapFunctions, Myhotelshop.sHotelId, sUser, "MYHOTELSHOP");
                // Receives the object produced by the category-mapping step and replaces
                // Myhotelshop again. From here on, this object is passed to every Send_Rate and
                // Disable_Rate call.
                Myhotelshop = f.Get_MappingRatenMyhotelshop(Myhotelshop, lm, MapFunctions, Myhotelshop.sHotelId, sUser, "MYHOTELSHOP", false);

                // Vorausbuchungsfrist holen
                int iVorausbuchungsfristtage = Get_Vorausbuchungsfrist(sHotelId);

                #endregion

                #region Jahresschleife

                // Jahres-Loop von jetzt bis +2 Jahre
                for (int iyear = DateTime.Now.Year; iyear <= (DateTime.Now.AddYears(2).Year); iyear++)
                {
                    // von jetzt-Datum oder 1. Jan des Jahresdurchlaufs austellen

                    DateTime dtVon = DateTime.Now;

                    // For the current year, the start is the present moment, including its time of
                    // day; for the two later years it is 1 January. The end passed to Send_Rate is
                    // always 31 December of iyear. Example: a run in year N visits N, N+1 and N+2
                    // with start dates now, 1 Jan N+1 and 1 Jan N+2. Disable_Rate receives only
                    // this start date.
                    if (dtVon.Year != iyear) dtVon = new DateTime(iyear, 1, 1);

                    #region Jahresdaten holen

                    #region Preisliste holen
                    // Preisliste für den Hotel/Jahr aus den Schnittstellen holen
                    PreiseFunctions PreiseFunctions = new PreiseFunctions();
                    // Base prices for this year. If its L_P is null, the whole category loop is
                    // skipped for this year, so neither Send_Rate nor Disable_Rate is called for
                    // any combination in that year.
                    IxneDex.BusinessLayer.Admin.Preise.Preisliste pl = PreiseFunctions.Get_Preiseliste(sHotelId, "Connect", iyear);
                    #endregion

                    #region HP/VP Zuschlag Preisliste holen
                    HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                    // Surcharge prices for the year. They are passed as pl_hp_vp to every
                    // Send_Rate in the HP/VP branches and replaced by null in the branches without
                    // a surcharge.
                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste pl_hp_vp = HpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Connect", iyear);
                    #endregion

                    #region Mindestaufenthalt-Daten holen
                    // 1. Hotel-Mindestaufenthalt holen
                    MindestaufenthaltFunctions MindestaufenthaltFunctions = new MindestaufenthaltFunctions();
                    // Minimum-stay data for the year. Its L_MK is searched per category below, and
                    // the match, or null, goes to every Send_Rate call for that category.
                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt m = MindestaufenthaltFunctions.Get_Mindestaufenthalt(sHotelId, "Connect", iyear);
                    #endregion

                    #region Anreisetag-Daten holen
                    //Anreisetage holen
                    AnreisetageFunctions AnreisetageFunctions = new AnreisetageFunctions();
                    // Arrival-day data for the year. L_AnK is searched per category, and the match
                    // or null is passed to every Send_Rate call.
                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Anreisetage anreisetage = AnreisetageFunctions.Get_Anreisetage(iyear, sHotelId, "Connect");
                    #endregion

                    #region Abreisetag-Daten holen
                    //Abreisetage holen
                    AbreisetageFunctions AbreisetageFunctions = new AbreisetageFunctions();
                    // Departure-day data for the year, handled like the arrival days through
                    // L_AbK.
                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Abreisetage abreisetage = AbreisetageFunctions.Get_Abreisetage(iyear, sHotelId, "Connect");
                    #endregion



                    #endregion

                    #region Loop jede einzelne Kategorie holen

                    // aggregierte Stundungsraten für myhotelshop

                    if (pl.L_P != null)
                        for (int i = 0; i < lKategorien.Count; i++)
                        {
                            // Every per-category lookup below keys on this id through
                            // FirstOrDefault. A category with no entry yields null, and that null
                            // goes to Send_Rate unchanged. The category mapping is the L_K entry
                            // with this KId whose five add-on ids are all Guid.Empty, meaning the
                            // category on its own.
                            Guid KategorieId = lKategorien[i].Id;
                            #region einzelnen Eintag in der Preisliste der Kategorie holen
                            // Preisliste einzelne Kategorie
                            IxneDex.BusinessLayer.Admin.Preise.Preise p = pl.L_P.FirstOrDefault(o => o.KId == KategorieId);
                            // Mindestaufenthalt einzelne Kategorie
                            IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie mk = m.L_MK.FirstOrDefault(o => o.KId == KategorieId);
                            // Anreisetage                        
                            IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageKategorie ak = anreisetage.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                            // Abreisetage                        
                            IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageKategorie ab = abreisetage.L_AbK.FirstOrDefault(o => o.KId == KategorieId);
                            #endregion


                            // Mappingeintrag Kategorie holen
                            Mapping mKategorie = Myhotelshop.L_K.FirstOrDefault(o => o.KId == KategorieId && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty);


                            // Zimmerkategorie Standardpreisliste senden (Guid.Empty)
                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, null, null, null, null, false, false, false, false, false, lKurzzeitListe);

                            #region HpVP Zuschlaege (mit allen Kombinationen)
                            // Loop mit Tagespreis-Varianten -> Am Ende gibt es alle Kombinationen von 
                            // HP/VP Zuschlag, HotDeal, Fruehbucher, Bonus, Kurzzeit

                            // Zimmerkategorie Standardpreisliste mit HpVp-Zuschlag


                            if (lHpVpZuschlag != null)
                            {
                                // HP/VP branch. For each surcharge, the surcharge-only rate is
                                // sent without a condition. The whole discount tree (HotDeal,
                                // Fruehbucher/LM, Bonus, Kurzzeit) is then built again with this
                                // surcharge attached, and the surcharge id goes in the first id
                                // slot of every Disable_Rate call.
                                for (int iHpVp = 0; iHpVp < lHpVpZuschlag.Count; iHpVp++)
                                {
                                    // The five booleans after the Bonus argument mark which
                                    // add-ons are part of the combination, in the order HP/VP,
                                    // HotDeal, Fruehbucher/LM, Bonus, Kurzzeit, and they match the
                                    // non-null objects passed. Here only HP/VP is true. Every
                                    // Send_Rate call in this method follows this pattern.
                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, null, null, true, false, false, false, false, lKurzzeitListe);

                                    #region HotDeal + HpVP Zuschlaege
                                    //Hotdeals:
                                    if (hotdealliste != null && hotdealliste.List_HotDeal != null)
                                    {
                                        // HotDeal level under the current surcharge. Each HotDeal
                                        // either qualifies and opens its sub-tree of sends, or
                                        // falls through to the disable block at the end of this
                                        // iteration.
                                        for (int iHotdeal = 0; iHotdeal < hotdealliste.List_HotDeal.Count; iHotdeal++)
                                        {

                                            // Set only when this HotDeal is sent. It is never
                                            // reset within the iteration and alone decides whether
                                            // the disable block after the branch runs.
                                            bool bzimmerkategorietemp = false;


                                            // A HotDeal qualifies only when its detail record is
                                            // active and its Preisart is Betrag; any other
                                            // Preisart leads to the disable block instead.
                                            if (hotdealliste.List_HotDeal[iHotdeal].bAktiv && hotdealliste.List_HotDeal[iHotdeal].enumPreisart == HotDeal.EnumPreisart.Betrag)
                                            {
                                                bzimmerkategorietemp = true;

                                                // Sends surcharge plus HotDeal; the flags read true,
                                                // true, false, false, false.
                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, null, null, true, true, false, false, false, lKurzzeitListe);


                                                #region HotDeal+Fruehbucher/LM+HpVP Zuschlaege
                                                // Fruehbucher/LM entries combined with this HotDeal.
                                                // This block runs only while the HotDeal qualifies.
                                                if (lFruehbucher_LastMinute != null)
                                                {
                                                    for (int iFLM = 0; iFLM < lFruehbucher_LastMinute.Count; iFLM++)
                                                    {
                                                        // Per-entry flag deciding the disable block at the
                                                        // end of this Fruehbucher/LM iteration.
                                                        bool bzimmerkategorietemp_flm = false;



                                                        //Fruehbucher/LastMinute
                                                        if (lFruehbucher_LastMinute[iFLM].bAktiv
                                                            && lFruehbucher_LastMinute[iFLM].enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Betrag
                                                            && lFruehbucher_LastMinute[iFLM].bHotDeal)
                                                        {
                                                            // Under a HotDeal, a Fruehbucher/LM entry needs
                                                            // Preisart Betrag and bHotDeal. In the branches
                                                            // without a HotDeal, the same entry needs
                                                            // bTagespreis instead, so one entry can be sent in
                                                            // one branch and disabled in another.
                                                            bzimmerkategorietemp_flm = true;

                                                            // Sends surcharge plus HotDeal plus Fruehbucher/LM;
                                                            // the flags read true, true, true, false, false.
                                                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], null, true, true, true, false, false, lKurzzeitListe);


                                                            #region HotDeal + Fruehbucher/LM + Bonus + HpVP Zuschlaege
                                                            // Bonus combined with surcharge, HotDeal and
                                                            // Fruehbucher/LM.
                                                            if (lBonusListe != null)
                                                            {
                                                                for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                                {
                                                                    bool bzimmerkategorietemp_flm_bonus = false;


                                                                    // Bonus in Preisliste
                                                                    if (lBonusListe[iBonus].bAktiv)
                                                                    {
                                                                        // Bonus rule used throughout: the Preisart must be
                                                                        // BetragProTag or Betrag, and which flag is then
                                                                        // checked depends on the combination. It is
                                                                        // bFruehbucher when a Fruehbucher/LM entry is
                                                                        // included, bHotDeal when only a HotDeal is, and
                                                                        // bTagespreis when neither is.
                                                                        if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                                                        {

                                                                            // A Fruehbucher/LM entry is part of this
                                                                            // combination, so bFruehbucher decides; the bonus's
                                                                            // own bHotDeal is not looked at here.
                                                                            if (lBonusListe[iBonus].bFruehbucher)
                                                                            {
                                                                                bzimmerkategorietemp_flm_bonus = true;

                                                                                // Four add-ons are included, and the Kurzzeit slot
                                                                                // and its flag stay empty.
                                                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], true, true, true, true, false, lKurzzeitListe);


                                                                                #region HotDeal + Fruehbucher/LM + Bonus + Kurzzeit + HpVP Zuschlaege
                                                                                //Kurzzeit
                                                                                if (lKurzzeitListe != null)
                                                                                {
                                                                                    // The deepest level. Each Kurzzeit entry is sent on
                                                                                    // top of the four add-ons or disabled for exactly
                                                                                    // this combination.
                                                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                                                    {
                                                                                        bool bzimmerkategorietemp_flm_bonus_kurzzeit = false;

                                                                                        // Kurzzeit rule used throughout: there is no
                                                                                        // Preisart check, only bAktiv plus one flag chosen
                                                                                        // the same way as for Bonus. Here it is bFruehbucher
                                                                                        // because a Fruehbucher/LM entry is included.
                                                                                        if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                                                        {
                                                                                            bzimmerkategorietemp_flm_bonus_kurzzeit = true;
                                                                                            // The single Kurzzeit goes in the argument right
                                                                                            // after the price entry p, while the full Kurzzeit
                                                                                            // list is still passed last.
                                                                                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], true, true, true, true, true, lKurzzeitListe);
                                                                                        }

                                                                                        // Rate loeschen
                                                                                        if (!bzimmerkategorietemp_flm_bonus_kurzzeit)
                                                                                        {
                                                                                            // After the interface object, Disable_Rate takes the
                                                                                            // ids in the same order as the Send_Rate flags:
                                                                                            // HP/VP, HotDeal, Fruehbucher/LM, Bonus, Kurzzeit.
                                                                                            // Guid.Empty fills the slot of any add-on not in the
                                                                                            // combination. Here all five slots are filled,
                                                                                            // matching the send this replaces.
                                                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                                        }

                                                                                    }
                                                                                }

                                                                                #endregion
                                                                            }

                                                                        }
                                                                    }

                                                                    // Rate loeschen!
                                                                    if (!bzimmerkategorietemp_flm_bonus)
                                                                    {
                                                                        // The bonus did not qualify. The combination with an
                                                                        // empty Kurzzeit slot is disabled first, and then
                                                                        // each of its Kurzzeit extensions, because the
                                                                        // Kurzzeit loop above was not entered for this
                                                                        // bonus.
                                                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);


                                                                        // Kurzzeit Stundungsrate deaktivieren
                                                                        if (lKurzzeitListe != null)
                                                                        {

                                                                            // Example: with 3 Kurzzeit entries, a failing bonus
                                                                            // here causes 1 + 3 = 4 Disable_Rate calls.
                                                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            #endregion

                                                            #region Kurzzeit + HotDeal + Fruehbucher/LM + HpVp Zuschlaege

                                                            // Kurzzeit combined directly with surcharge, HotDeal
                                                            // and Fruehbucher/LM, without a Bonus. It runs for
                                                            // each qualifying Fruehbucher/LM entry no matter how
                                                            // the bonuses turned out.
                                                            if (lKurzzeitListe != null)
                                                            {

                                                                for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                                {
                                                                    // A per-entry bool despite its name. It has the same
                                                                    // role as the other temp flags: when it stays false,
                                                                    // the combination is disabled below.
                                                                    bool lKurzzeitListe_vorhanden = false;

                                                                    // A Fruehbucher/LM entry is included, so
                                                                    // bFruehbucher decides.
                                                                    if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                                    {


                                                                        lKurzzeitListe_vorhanden = true;

                                                                        // The Bonus argument is null and its flag is false,
                                                                        // while the Kurzzeit flag is true.
                                                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], null, true, true, true, false, true, lKurzzeitListe);

                                                                    }

                                                                    if (!lKurzzeitListe_vorhanden)
                                                                    {
                                                                        // The Bonus slot is empty, mirroring the send that
                                                                        // did not happen.
                                                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);

                                                                    }
                                                                }

                                                            }

                                                            #endregion

                                                        }

                                                        // Rate loeschen
                                                        if (!bzimmerkategorietemp_flm)
                                                        {

                                                            // The Fruehbucher/LM entry did not qualify under
                                                            // this HotDeal. Its own combination is disabled,
                                                            // then each Bonus extension, then each Bonus plus
                                                            // Kurzzeit extension. The nested sub-loops that
                                                            // would otherwise send or disable these combinations
                                                            // were skipped.
                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, Guid.Empty, sHotelId);

                                                            // Loops over every remaining bonus, whether or not
                                                            // it would have qualified, because none of them can
                                                            // be sent without the Fruehbucher/LM entry.
                                                            if (lBonusListe != null)
                                                            {
                                                                // Bonus-Stundungsraten für alle HpVp-Zuschlaege deaktivieren 
                                                                for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                                {
                                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                                                    // Example: 2 bonuses and 3 Kurzzeit entries give 2 ×
                                                                    // (1 + 3) = 8 calls in this loop, plus the one call
                                                                    // above.
                                                                    if (lKurzzeitListe != null)
                                                                    {
                                                                        // Kurzzeit-Stundungsraten für alle HpVp-Zuschlaege, alle Bonus deaktivieren 
                                                                        for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                    }
                                                                }
                                                            }
                                                        }


                                                    }
                                                }
                                                #endregion



                                                #region HotDeal+Bonus+HpVp Zuschlaege
                                                // Bonus combined with surcharge and HotDeal but no
                                                // Fruehbucher/LM. It runs after the Fruehbucher/LM
                                                // block, once for each qualifying HotDeal.
                                                if (lBonusListe != null)
                                                {
                                                    for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                    {
                                                        bool bzimmerkategorietemp_bonus = false;


                                                        //Bonus in Preisliste
                                                        if (lBonusListe[iBonus].bAktiv)
                                                        {
                                                            // Same Preisart test as elsewhere. Only a HotDeal is
                                                            // included, so bHotDeal is the deciding flag.
                                                            if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                                            {

                                                                if (lBonusListe[iBonus].bHotDeal)
                                                                {
                                                                    bzimmerkategorietemp_bonus = true;

                                                                    // The Fruehbucher/LM argument is null and its flag
                                                                    // is false, while the Bonus flag is true.
                                                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, null, lBonusListe[iBonus], true, true, false, true, false, lKurzzeitListe);

                                                                    #region Kurzzeit + HotDeal + Bonus + HpVp Zuschlaege
                                                                    //Kurzzeit
                                                                    if (lKurzzeitListe != null)
                                                                    {

                                                                        for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                                        {
                                                                            bool bzimmerkategorietemp_bonus_kurzzeit = false;

                                                                            // Kurzzeit under a HotDeal without a Fruehbucher/LM
                                                                            // entry needs bHotDeal.
                                                                            if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bHotDeal)
                                                                            {

                                                                                bzimmerkategorietemp_bonus_kurzzeit = true;
                                                                                // Sends all add-ons except Fruehbucher/LM.
                                                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, null, lBonusListe[iBonus], true, true, false, true, true, lKurzzeitListe);
                                                                            }

                                                                            // Rate loeschen

                                                                            if (!bzimmerkategorietemp_bonus_kurzzeit)
                                                                            {
                                                                                // The Fruehbucher/LM slot is empty and the other
                                                                                // four slots are filled.
                                                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                            }
                                                                        }
                                                                    }

                                                                    #endregion

                                                                }

                                                            }
                                                        }

                                                        // Loeschen
                                                        if (!bzimmerkategorietemp_bonus)
                                                        {
                                                            // The bonus did not qualify under this HotDeal. Its
                                                            // combination and each of its Kurzzeit extensions
                                                            // are disabled, since the Kurzzeit loop above was
                                                            // not entered.
                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);
                                                            // Kurzzeit-Stundungsraten für alle HpVp-Zuschlaege, alle Bonus deaktivieren 
                                                            if (lKurzzeitListe != null)
                                                            {
                                                                for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                            }
                                                        }
                                                    }
                                                }
                                                #endregion

                                                #region Kurzzeit + HotDeal + HpVp Zuschlag

                                                // Kurzzeit combined with surcharge and HotDeal only.
                                                if (lKurzzeitListe != null)
                                                {

                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                    {
                                                        bool beKurzzeit = false;
                                                        // Only a HotDeal is included, so the Kurzzeit entry
                                                        // needs bHotDeal.
                                                        if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bHotDeal)
                                                        {

                                                            beKurzzeit = true;

                                                            // The Fruehbucher/LM and Bonus arguments are null
                                                            // and their flags false.
                                                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], lHpVpZuschlag[iHpVp], pl_hp_vp, null, null, true, true, false, false, true, lKurzzeitListe);

                                                        }

                                                        if (!beKurzzeit)
                                                        {


                                                            // Only the HP/VP, HotDeal and Kurzzeit slots are
                                                            // filled.
                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                        }
                                                    }

                                                }

                                                #endregion
                                            }

                                            // Rate loeschen
                                            if (!bzimmerkategorietemp)
                                            {
                                                // The HotDeal did not qualify, or its Preisart is
                                                // not Betrag. Its surcharge-plus-HotDeal combination
                                                // is disabled, followed by the Fruehbucher/LM chains
                                                // below.
                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, Guid.Empty, Guid.Empty, sHotelId);

                                                // Fruehbucher/LM-, Bonus- und Kurzzeit-Stundungsraten deaktivieren 	
                                                if (lFruehbucher_LastMinute != null)
                                                    for (int iFnL = 0; iFnL < lFruehbucher_LastMinute.Count; iFnL++)
                                                    {
                                                        // Covers each Fruehbucher/LM entry, each
                                                        // Fruehbucher/LM plus Bonus and each Fruehbucher/LM
                                                        // plus Bonus plus Kurzzeit under this HotDeal.
                                                        // Example: 2 entries, 2 bonuses and 3 Kurzzeit
                                                        // entries give 2 × (1 + 2 × (1 + 3)) = 18 calls,
                                                        // plus the one above.
                                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFnL].Id, Guid.Empty, Guid.Empty, sHotelId);

                                                        // The Bonus and Kurzzeit nested calls keep this
                                                        // HotDeal's and this Fruehbucher/LM entry's ids in
                                                        // their slots.
                                                        if (lBonusListe != null)
                                                            for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                            {
                                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFnL].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                                                if (lKurzzeitListe != null)
                                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFnL].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                            }
                                                    }
                                            }
                                        }
                                    }
                                    #endregion

                                    #region Fruehbucher/LastMinute (+ HpVP Zuschlaege)
                                    // Fruehbucher/LM combined with the surcharge but no HotDeal.
                                    // It runs for every surcharge after the whole HotDeal block,
                                    // and the HotDeal slot is always Guid.Empty here.
                                    if (lFruehbucher_LastMinute != null)
                                    {
                                        for (int iFLM = 0; iFLM < lFruehbucher_LastMinute.Count; iFLM++)
                                        {
                                            // Decides the disable block at the end of this
                                            // Fruehbucher/LM iteration.
                                            bool bzimmerkategorietemp_flm = false;

                                            // Fruehbucher/LastMinute - Betrag in Preisliste
                                            if (lFruehbucher_LastMinute[iFLM].bAktiv
                                                && lFruehbucher_LastMinute[iFLM].enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Betrag
                                                && lFruehbucher_LastMinute[iFLM].bTagespreis)
                                            {

                                                // Without a HotDeal, the entry needs Preisart Betrag
                                                // and bTagespreis; bHotDeal plays no part here.
                                                bzimmerkategorietemp_flm = true;

                                                // The HotDeal argument is null, and the flags read
                                                // true, false, true, false, false.
                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], null, true, false, true, false, false, lKurzzeitListe);

                                                #region Fruehbucher/LM + Bonus + HpVp Zuschlaege
                                                // Bonus on surcharge plus Fruehbucher/LM; a
                                                // Fruehbucher/LM entry is included, so bFruehbucher
                                                // decides.
                                                if (lBonusListe != null)
                                                {


                                                    for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                    {
                                                        bool bzimmerkategorietemp_flm_bonus = false;

                                                        //Bonus in Preisliste
                                                        if (lBonusListe[iBonus].bAktiv)
                                                        {
                                                            if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                                            {

                                                                if (lBonusListe[iBonus].bFruehbucher)
                                                                {
                                                                    bzimmerkategorietemp_flm_bonus = true;

                                                                    // Sends surcharge, Fruehbucher/LM and Bonus with an
                                                                    // empty HotDeal slot.
                                                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], true, false, true, true, false, lKurzzeitListe);

                                                                    #region Kurzzeit + LastMinute/Fruehbucher + Bonus + HpVP Zuschlag
                                                                    //Kurzzeit
                                                                    if (lKurzzeitListe != null)
                                                                    {
                                                                        // Kurzzeit extension of the combination above, again
                                                                        // accepted by bFruehbucher.
                                                                        for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                                        {
                                                                            bool bzimmerkategorietemp_flm_bonus_kurzzeit = false;
                                                                            //Kurzzeit
                                                                            if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                                            {
                                                                                bzimmerkategorietemp_flm_bonus_kurzzeit = true;
                                                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], true, false, true, true, true, lKurzzeitListe);
                                                                            }

                                                                            // Rate loeschen
                                                                            if (!bzimmerkategorietemp_flm_bonus_kurzzeit)
                                                                            {
                                                                                // The HotDeal slot is empty and the other four slots
                                                                                // are filled.
                                                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                            }
                                                                        }
                                                                    }
                                                                    #endregion

                                                                }

                                                            }
                                                        }

                                                        // Rate loeschen
                                                        if (!bzimmerkategorietemp_flm_bonus)
                                                        {
                                                            // The bonus did not qualify. Its combination and
                                                            // every Kurzzeit extension are disabled with an
                                                            // empty HotDeal slot.
                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);
                                                            // Kurzzeit Stundungsrate deaktivieren	
                                                            if (lKurzzeitListe != null)
                                                                for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                        }

                                                    }

                                                }
                                                #endregion

                                                #region Kurzzeit + Fruehbucher/LM + HpVP Zuschlag

                                                // Kurzzeit on surcharge plus Fruehbucher/LM without
                                                // a Bonus, accepted by bFruehbucher.
                                                if (lKurzzeitListe != null)
                                                {
                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                    {
                                                        bool bzimmerkategorietemp_fnl_kurzzeit = false;

                                                        if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                        {


                                                            bzimmerkategorietemp_fnl_kurzzeit = true;
                                                            // The HotDeal and Bonus arguments are null, and the
                                                            // flags read true, false, true, false, true.
                                                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, lFruehbucher_LastMinute[iFLM], null, true, false, true, false, true, lKurzzeitListe);

                                                        }

                                                        if (!bzimmerkategorietemp_fnl_kurzzeit)
                                                        {


                                                            // Only the HP/VP, Fruehbucher/LM and Kurzzeit slots
                                                            // are filled.
                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                        }
                                                    }
                                                }

                                                #endregion
                                            }

                                            // Rate loeschen
                                            if (!bzimmerkategorietemp_flm)
                                            {
                                                // The Fruehbucher/LM entry did not qualify without a
                                                // HotDeal. Its combination is disabled, then every
                                                // Bonus and Bonus plus Kurzzeit extension of it, all
                                                // with an empty HotDeal slot.
                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, Guid.Empty, sHotelId);

                                                if (lBonusListe != null)
                                                {
                                                    // Bonus-Stundungsraten für alle HpVp-Zuschlaege deaktivieren 
                                                    for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                    {
                                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                                        if (lKurzzeitListe != null)
                                                        {
                                                            // Kurzzeit-Stundungsraten für alle HpVp-Zuschlaege, alle Bonus deaktivieren 
                                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    #endregion

                                    #region Bonus (+ HpVP Zuschlaege)
                                    // Bonus combined with the surcharge only. With neither a
                                    // HotDeal nor a Fruehbucher/LM entry included, the bonus needs
                                    // bTagespreis.
                                    if (lBonusListe != null)
                                    {
                                        for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                        {
                                            bool bzimmerkategorietemp_bonus = false;

                                            // Bonus Betrag pro Tag in Preisliste
                                            if (lBonusListe[iBonus].bAktiv)
                                            {
                                                if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                                {
                                                    // Third condition after bAktiv and Preisart; all
                                                    // three must hold for the send.
                                                    if (lBonusListe[iBonus].bTagespreis)
                                                    {
                                                        bzimmerkategorietemp_bonus = true;

                                                        // The flags read true, false, false, true, false.
                                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, null, lBonusListe[iBonus], true, false, false, true, false, lKurzzeitListe);

                                                        #region Kurzzeit + Bonus + HpVP Zuschlaege
                                                        if (lKurzzeitListe != null)
                                                        {
                                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                            {
                                                                bool bzimmerkategorietemp_bonus_kurzzeit = false;

                                                                //Kurzzeit
                                                                if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bTagespreis)
                                                                {

                                                                    bzimmerkategorietemp_bonus_kurzzeit = true;
                                                                    // Kurzzeit on surcharge plus Bonus needs
                                                                    // bTagespreis, because neither a HotDeal nor a
                                                                    // Fruehbucher/LM entry is included.
                                                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, null, lBonusListe[iBonus], true, false, false, true, true, lKurzzeitListe);

                                                                }

                                                                // Rate loeschen	
                                                                if (!bzimmerkategorietemp_bonus_kurzzeit)
                                                                {

                                                                    // Only the HP/VP, Bonus and Kurzzeit slots are
                                                                    // filled.
                                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                }
                                                            }
                                                        }

                                                        #endregion

                                                    }

                                                }
                                            }

                                            // Rate loeschen
                                            if (!bzimmerkategorietemp_bonus)
                                            {
                                                // The bonus did not qualify. Its surcharge
                                                // combination and every Kurzzeit extension of it are
                                                // disabled.
                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, Guid.Empty, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                                if (lKurzzeitListe != null)
                                                {
                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                }


                                            }
                                        }
                                    }
                                    #endregion

                                    #region Kurzzeit (+ HpVP Zuschlaege)
                                    // Kurzzeit combined with the surcharge only, accepted by
                                    // bTagespreis. This is the last block of each surcharge
                                    // iteration.
                                    if (lKurzzeitListe != null)
                                    {
                                        for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                        {
                                            bool bzimmerkategorietemp_kurzzeit_tages = false;

                                            if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bTagespreis)
                                            {

                                                bzimmerkategorietemp_kurzzeit_tages = true;
                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, lHpVpZuschlag[iHpVp], pl_hp_vp, null, null, true, false, false, false, true, lKurzzeitListe);
                                            }

                                            // Rate loeschen	
                                            if (!bzimmerkategorietemp_kurzzeit_tages)
                                            {
                                                // Only the HP/VP and Kurzzeit slots are filled.
                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, lHpVpZuschlag[iHpVp].Id, Guid.Empty, Guid.Empty, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                            }

                                        }
                                    }
                                    #endregion

                                }
                            }

                            #endregion

                            #region Ohne HpVP Zuschlag (HotDeal, Fruehbucher/LastMinute)
                            // HotDeal + Ermaessigungsunterarten
                            if (hotdealliste != null && hotdealliste.List_HotDeal != null)
                            {
                                // Second discount tree for the same category, without a surcharge.
                                // It mirrors the HP/VP branch step for step, but the surcharge and
                                // its price list are passed as null, the first Send_Rate flag is
                                // false, and the first Disable_Rate id slot is always Guid.Empty.
                                for (int iHotdeal = 0; iHotdeal < hotdealliste.List_HotDeal.Count; iHotdeal++)
                                {
                                    // Decides the disable block for this HotDeal in the tree
                                    // without a surcharge.
                                    bool bzimmerkategorietemp = false;

                                    #region HotDeal
                                    // HotDeal nur Stundungsrate
                                    if (hotdealliste.List_HotDeal[iHotdeal].bAktiv && hotdealliste.List_HotDeal[iHotdeal].enumPreisart == HotDeal.EnumPreisart.Betrag)
                                    {
                                        bzimmerkategorietemp = true;

                                        // Sends HotDeal alone; the flags read false, true, false,
                                        // false, false.
                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, null, null, false, true, false, false, false, lKurzzeitListe);

                                        #region HotDeal+Fruehbucher/LM
                                        if (lFruehbucher_LastMinute != null)
                                        {
                                            for (int iFLM = 0; iFLM < lFruehbucher_LastMinute.Count; iFLM++)
                                            {
                                                bool bzimmerkategorietemp_flm = false;

                                                //Fruehbucher/LastMinute
                                                if (lFruehbucher_LastMinute[iFLM].bAktiv
                                                    && lFruehbucher_LastMinute[iFLM].enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Betrag
                                                    && lFruehbucher_LastMinute[iFLM].bHotDeal)
                                                {
                                                    bzimmerkategorietemp_flm = true;
                                                    // Same rule as in the surcharge branch: Preisart
                                                    // Betrag and bHotDeal.
                                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, lFruehbucher_LastMinute[iFLM], null, false, true, true, false, false, lKurzzeitListe);

                                                    #region HotDeal + Fruehbucher/LM + Bonus
                                                    if (lBonusListe != null)
                                                    {
                                                        for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                        {
                                                            bool bzimmerkategorietemp_flm_bonus = false;

                                                            //Bonus in Preisliste
                                                            if (lBonusListe[iBonus].bAktiv)
                                                            {
                                                                if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                                                {

                                                                    if (lBonusListe[iBonus].bFruehbucher)
                                                                    {
                                                                        bzimmerkategorietemp_flm_bonus = true;

                                                                        // A Fruehbucher/LM entry is included, so the bonus
                                                                        // needs bFruehbucher.
                                                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], false, true, true, true, false, lKurzzeitListe);

                                                                        #region Kurzzeit + LastMinute/Fruehbucher + Bonus
                                                                        //Kurzzeit
                                                                        if (lKurzzeitListe != null)
                                                                        {
                                                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                                            {
                                                                                bool bzimmerkategorietemp_flm_bonus_kurzzeit = false;
                                                                                //Kurzzeit
                                                                                if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                                                {
                                                                                    bzimmerkategorietemp_flm_bonus_kurzzeit = true;
                                                                                    // Sends HotDeal, Fruehbucher/LM, Bonus and Kurzzeit
                                                                                    // without a surcharge.
                                                                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], false, true, true, true, true, lKurzzeitListe);
                                                                                }

                                                                                // Rate loeschen
                                                                                if (!bzimmerkategorietemp_flm_bonus_kurzzeit)
                                                                                {
                                                                                    // Every slot except HP/VP is filled.
                                                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                                }
                                                                            }
                                                                        }
                                                                        #endregion

                                                                    }

                                                                }
                                                            }

                                                            // Rate loeschen	
                                                            if (!bzimmerkategorietemp_flm_bonus)
                                                            {
                                                                // The bonus did not qualify. Its HotDeal plus
                                                                // Fruehbucher/LM plus Bonus combination and each
                                                                // Kurzzeit extension are disabled.
                                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);
                                                                // Kurzzeit Stundungsrate deaktivieren	
                                                                if (lKurzzeitListe != null)
                                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                            }

                                                        }
                                                    }
                                                    #endregion

                                                    #region Kurzzeit + HotDeal + Fruehbucher/LM
                                                    // Kurzzeit on HotDeal plus Fruehbucher/LM without a
                                                    // Bonus, accepted by bFruehbucher.
                                                    if (lKurzzeitListe != null)
                                                    {
                                                        for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                        {
                                                            bool bzimmerkategorietemp_fnl_kurzzeit = false;

                                                            if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                            {

                                                                bzimmerkategorietemp_fnl_kurzzeit = true;

                                                                // The flags read false, true, true, false, true.
                                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, lFruehbucher_LastMinute[iFLM], null, false, true, true, false, true, lKurzzeitListe);

                                                            }




                                                            // Rate loeschen	
                                                            if (!bzimmerkategorietemp_fnl_kurzzeit)
                                                            {
                                                                // Only the HotDeal, Fruehbucher/LM and Kurzzeit
                                                                // slots are filled.
                                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                            }

                                                        }
                                                    }
                                                    #endregion

                                                }

                                                // Rate loeschen

                                                if (!bzimmerkategorietemp_flm)
                                                {
                                                    // The Fruehbucher/LM entry did not qualify under
                                                    // this HotDeal. Its combination, then each Bonus and
                                                    // Bonus plus Kurzzeit extension, are disabled
                                                    // without a surcharge.
                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, Guid.Empty, sHotelId);

                                                    if (lBonusListe != null)
                                                    {
                                                        // Bonus-Stundungsraten deaktivieren 
                                                        for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                        {
                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                                            if (lKurzzeitListe != null)
                                                                for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                        }
                                                    }

                                                }


                                            }
                                        }
                                        #endregion



                                        #region HotDeal+Bonus
                                        // Bonus on HotDeal without a Fruehbucher/LM entry; it
                                        // needs bHotDeal.
                                        if (lBonusListe != null)
                                        {

                                            for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                            {
                                                bool bzimmerkategorietemp_bonus = false;

                                                //Bonus in Preisliste
                                                if (lBonusListe[iBonus].bAktiv)
                                                {
                                                    if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                                    {

                                                        if (lBonusListe[iBonus].bHotDeal)
                                                        {
                                                            bzimmerkategorietemp_bonus = true;

                                                            // The flags read false, true, false, true, false.
                                                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, null, lBonusListe[iBonus], false, true, false, true, false, lKurzzeitListe);

                                                            #region Kurzzeit + HotDeal + Bonus
                                                            //Kurzzeit
                                                            if (lKurzzeitListe != null)
                                                            {

                                                                for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                                {
                                                                    bool bzimmerkategorietemp_bonus_kurzzeit = false;

                                                                    // Kurzzeit under HotDeal plus Bonus needs bHotDeal.
                                                                    if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bHotDeal)
                                                                    {

                                                                        bzimmerkategorietemp_bonus_kurzzeit = true;
                                                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, null, lBonusListe[iBonus], false, true, false, true, true, lKurzzeitListe);
                                                                    }

                                                                    // Rate loeschen
                                                                    if (!bzimmerkategorietemp_bonus_kurzzeit)
                                                                    {
                                                                        // Only the HotDeal, Bonus and Kurzzeit slots are
                                                                        // filled.
                                                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                    }
                                                                }
                                                            }
                                                            #endregion



                                                        }

                                                    }
                                                }

                                                // Loeschen
                                                if (!bzimmerkategorietemp_bonus)
                                                {

                                                    // The bonus did not qualify under this HotDeal. Its
                                                    // combination and every Kurzzeit extension are
                                                    // disabled.
                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);
                                                    // Kurzzeit-Stundungsraten deaktivieren (Bonus)
                                                    if (lKurzzeitListe != null)
                                                        for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);

                                                }
                                            }
                                        }
                                        #endregion

                                        #region Kurzzeit + HotDeal
                                        if (lKurzzeitListe != null)
                                        {

                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                            {
                                                bool beKurzzeit = false;
                                                // Kurzzeit directly on the HotDeal, accepted by
                                                // bHotDeal.
                                                if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bHotDeal)
                                                {

                                                    beKurzzeit = true;

                                                    // The flags read false, true, false, false, true.
                                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, hotdealliste.List_HotDeal[iHotdeal], null, null, null, null, false, true, false, false, true, lKurzzeitListe);

                                                }

                                                if (!beKurzzeit)
                                                {
                                                    // Only the HotDeal and Kurzzeit slots are filled.
                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                }
                                            }
                                        }
                                        #endregion
                                    }

                                    // reine Stundungsrate fuer keinen HotDeal
                                    if (!bzimmerkategorietemp)
                                    {
                                        // Disables the HotDeal alone, then, below, its
                                        // Fruehbucher/LM, Fruehbucher/LM plus Bonus and
                                        // Fruehbucher/LM plus Bonus plus Kurzzeit combinations,
                                        // all without a surcharge.
                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, Guid.Empty, Guid.Empty, Guid.Empty, sHotelId);

                                        // Fruehbucher/LM-, Bonus- und Kurzzeit-Stundungsraten deaktivieren	
                                        if (lFruehbucher_LastMinute != null)
                                            for (int iFnL = 0; iFnL < lFruehbucher_LastMinute.Count; iFnL++)
                                            {
                                                // One call per Fruehbucher/LM entry, with empty
                                                // Bonus and Kurzzeit slots.
                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFnL].Id, Guid.Empty, Guid.Empty, sHotelId);

                                                if (lBonusListe != null)
                                                    for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                                    {
                                                        // One call per bonus under each Fruehbucher/LM
                                                        // entry, then one per Kurzzeit entry under each
                                                        // bonus.
                                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFnL].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                                        if (lKurzzeitListe != null)
                                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, hotdealliste.List_HotDeal[iHotdeal].Id, lFruehbucher_LastMinute[iFnL].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                    }
                                            }
                                    }
                                    #endregion
                                }
                            }

                            // Fruehbucher/LastMinute (Tagespreis)
                            if (lFruehbucher_LastMinute != null)
                            {
                                // Fruehbucher/LM without any HotDeal or surcharge. It runs once
                                // per category after the HotDeal tree.
                                for (int iFLM = 0; iFLM < lFruehbucher_LastMinute.Count; iFLM++)
                                {
                                    bool bzimmerkategorietemp_flm = false;

                                    // Fruehbucher/LastMinute - Betrag in Preisliste
                                    if (lFruehbucher_LastMinute[iFLM].bAktiv
                                        && lFruehbucher_LastMinute[iFLM].enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Betrag
                                        && lFruehbucher_LastMinute[iFLM].bTagespreis)
                                    {

                                        // Without a HotDeal, the entry needs Preisart Betrag and
                                        // bTagespreis, just as in the surcharge branch.
                                        bzimmerkategorietemp_flm = true;

                                        // Only the Fruehbucher/LM flag is true.
                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, null, null, lFruehbucher_LastMinute[iFLM], null, false, false, true, false, false, lKurzzeitListe);

                                        #region Fruehbucher/LM + Bonus
                                        // Bonus on Fruehbucher/LM alone, accepted by bFruehbucher.
                                        if (lBonusListe != null)
                                        {


                                            for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                            {
                                                bool bzimmerkategorietemp_flm_bonus = false;

                                                //Bonus in Preisliste
                                                if (lBonusListe[iBonus].bAktiv)
                                                {
                                                    if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                                    {
                                                        if (lBonusListe[iBonus].bFruehbucher)
                                                        {
                                                            bzimmerkategorietemp_flm_bonus = true;

                                                            // Sends Fruehbucher/LM plus Bonus, with the
                                                            // surcharge and HotDeal arguments null.
                                                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, null, null, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], false, false, true, true, false, lKurzzeitListe);

                                                            #region Kurzzeit + LastMinute/Fruehbucher + Bonus
                                                            //Kurzzeit
                                                            if (lKurzzeitListe != null)
                                                            {
                                                                for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                                {
                                                                    bool bzimmerkategorietemp_flm_bonus_kurzzeit = false;
                                                                    //Kurzzeit
                                                                    if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                                    {
                                                                        bzimmerkategorietemp_flm_bonus_kurzzeit = true;
                                                                        // Kurzzeit extension accepted by bFruehbucher,
                                                                        // because a Fruehbucher/LM entry is included.
                                                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, null, null, lFruehbucher_LastMinute[iFLM], lBonusListe[iBonus], false, false, true, true, true, lKurzzeitListe);
                                                                    }

                                                                    // Rate loeschen
                                                                    if (!bzimmerkategorietemp_flm_bonus_kurzzeit)
                                                                    {
                                                                        // Only the Fruehbucher/LM, Bonus and Kurzzeit slots
                                                                        // are filled.
                                                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                                    }
                                                                }
                                                            }
                                                            #endregion

                                                        }

                                                    }
                                                }

                                                // Rate loeschen
                                                if (!bzimmerkategorietemp_flm_bonus)
                                                {
                                                    // The bonus did not qualify. Its combination and
                                                    // every Kurzzeit extension of it are disabled.
                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);
                                                    // Kurzzeit Stundungsrate deaktivieren	
                                                    if (lKurzzeitListe != null)
                                                        for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                }

                                            }

                                        }
                                        #endregion


                                        #region Kurzzeit + Fruehbucher/LM

                                        // Kurzzeit on Fruehbucher/LM without a Bonus, accepted by
                                        // bFruehbucher.
                                        if (lKurzzeitListe != null)
                                        {
                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                            {

                                                bool bzimmerkategorietemp_fnl_kurzzeit = false;

                                                if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bFruehbucher)
                                                {

                                                    bzimmerkategorietemp_fnl_kurzzeit = true;
                                                    // The flags read false, false, true, false, true.
                                                    Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, null, null, lFruehbucher_LastMinute[iFLM], null, false, false, true, false, true, lKurzzeitListe);

                                                }

                                                // Rate loeschen	
                                                if (!bzimmerkategorietemp_fnl_kurzzeit)
                                                {
                                                    // Only the Fruehbucher/LM and Kurzzeit slots are
                                                    // filled.
                                                    Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                }
                                            }
                                        }

                                        #endregion
                                    }

                                    // Rate loeschen
                                    if (!bzimmerkategorietemp_flm)
                                    {
                                        // The Fruehbucher/LM entry did not qualify on its own. Its
                                        // combination, every Bonus extension and every Bonus plus
                                        // Kurzzeit extension are disabled.
                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, Guid.Empty, Guid.Empty, sHotelId);

                                        if (lBonusListe != null)
                                        {
                                            for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                            {
                                                // Example: 2 bonuses and 3 Kurzzeit entries give 2 ×
                                                // (1 + 3) = 8 calls in this loop, plus the one
                                                // above.
                                                Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                                if (lKurzzeitListe != null)
                                                {
                                                    // Kurzzeit-Stundungsraten für alle Bonus deaktivieren 
                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, lFruehbucher_LastMinute[iFLM].Id, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Bonus Tagespreis
                            // Bonus on its own, without a surcharge, HotDeal or Fruehbucher/LM
                            // entry, so bTagespreis decides after the Preisart check.
                            if (lBonusListe != null)
                            {

                                for (int iBonus = 0; iBonus < lBonusListe.Count; iBonus++)
                                {
                                    bool bzimmerkategorietemp_bonus = false;

                                    // Bonus Betrag pro Tag in Preisliste
                                    if (lBonusListe[iBonus].bAktiv)
                                    {
                                        if (lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || lBonusListe[iBonus].enumPreisart == Bonus.EnumPreisart.Betrag)
                                        {
                                            if (lBonusListe[iBonus].bTagespreis)
                                            {
                                                bzimmerkategorietemp_bonus = true;

                                                // Only the Bonus flag is true.
                                                Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, null, mk, ak, ab, iVorausbuchungsfristtage, null, null, null, null, lBonusListe[iBonus], false, false, false, true, false, lKurzzeitListe);

                                                #region Kurzzeit + Bonus
                                                if (lKurzzeitListe != null)
                                                {
                                                    for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                                    {
                                                        bool bzimmerkategorietemp_bonus_kurzzeit = false;

                                                        //Kurzzeit
                                                        if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bTagespreis)
                                                        {

                                                            bzimmerkategorietemp_bonus_kurzzeit = true;
                                                            // Kurzzeit on Bonus alone needs bTagespreis.
                                                            Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, null, null, null, lBonusListe[iBonus], false, false, false, true, true, lKurzzeitListe);

                                                        }

                                                        // Rate loeschen	
                                                        if (!bzimmerkategorietemp_bonus_kurzzeit)
                                                        {
                                                            // Only the Bonus and Kurzzeit slots are filled.
                                                            Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                                        }
                                                    }
                                                }
                                                #endregion

                                            }

                                        }
                                    }

                                    // Rate loeschen
                                    if (!bzimmerkategorietemp_bonus)
                                    {
                                        // The bonus did not qualify on its own. It is disabled,
                                        // and then each of its Kurzzeit extensions.
                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, Guid.Empty, lBonusListe[iBonus].Id, Guid.Empty, sHotelId);

                                        if (lKurzzeitListe != null)
                                        {
                                            for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++) Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, Guid.Empty, lBonusListe[iBonus].Id, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                        }

                                    }
                                }
                            }
                            #endregion

                            #region Kurzzeit Tagespreis
                            // Kurzzeit on its own is the last combination of each category. An
                            // entry needs only bAktiv and bTagespreis.
                            if (lKurzzeitListe != null)
                            {
                                for (int iKurzzeit = 0; iKurzzeit < lKurzzeitListe.Count; iKurzzeit++)
                                {
                                    bool bzimmerkategorietemp_kurzzeit_tages = false;

                                    if (lKurzzeitListe[iKurzzeit].bAktiv && lKurzzeitListe[iKurzzeit].bTagespreis)
                                    {

                                        bzimmerkategorietemp_kurzzeit_tages = true;
                                        // All other add-on arguments are null, and only the last
                                        // flag is true.
                                        Send_Rate(sHotelId, Myhotelshop, mKategorie, lKategorien[i], dtVon, new DateTime(iyear, 12, 31), iyear, p, lKurzzeitListe[iKurzzeit], mk, ak, ab, iVorausbuchungsfristtage, null, null, null, null, null, false, false, false, false, true, lKurzzeitListe);
                                    }

                                    // Rate loeschen	
                                    if (!bzimmerkategorietemp_kurzzeit_tages)
                                    {
                                        // Only the Kurzzeit slot is filled, and all four others
                                        // are Guid.Empty.
                                        Disable_Rate(mKategorie.sMapSys, dtVon, Myhotelshop, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, lKurzzeitListe[iKurzzeit].Id, sHotelId);
                                    }
                                }
                            }
                            #endregion




                        }
                    #endregion
                }

                #endregion


            }
            catch (Exception ex)
            {
                // Fehlermeldungen protokollieren
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is first written to the protocol and then sent by mail. Both carry the
                // class name and this method's name taken through reflection. The exception is not
                // rethrown, so the caller sees a normal return even when the run stopped early.
                f.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

        }
        #endregion

    }
}
