/*
 * Enumerates, for one hotel, every combination of an HpVp surcharge with an optional hot deal,
 * Fruehbucher_LastMinute entry, bonus and Kurzzeit entry. Each combination goes to
 * Check_MappingMyhotelshop together with a positional key and a readable label.
 * Get_MappingRatenGoogle first loads the hotel's lists through the admin function classes and
 * keeps the active entries. It then walks nested loops whose nesting fixes the order of the calls.
 * The caller's Klasse_Temp is passed by ref through every call and returned at the end, and errors
 * are logged with Write_ProtokollFehler and rethrown.
 */
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Returns Klasse_Temp after it has passed by ref through one Check_MappingMyhotelshop call
        /// per combination. For each surcharge the combinations are every subset of {hot deal,
        /// Fruehbucher_LastMinute, bonus, Kurzzeit}, kept in that slot order. A surcharge therefore
        /// yields (1+H)(1+F)(1+B)(1+K) calls for H hot deals, F Fruehbucher_LastMinute entries, B
        /// bonuses and K Kurzzeit entries. Example: H=1, F=2, B=0, K=1 gives 2·3·1·2 = 12 calls.
        /// bBezeichnungMasterLogin switches every label from Id prefixes to trimmed descriptions.
        /// </summary>
        public dynamic Get_MappingRatenGoogle(object Klasse_Temp,
            List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping> List_Mapping,
            MappingFunctions MappingFunctions_Temp, 
            String sHotelId, String sUser, String sSystem, Boolean bBezeichnungMasterLogin = false)
        {

            #region NEU 30.09.15

            // Any exception, from loading or from a mapping call, ends the whole enumeration.
            // Combinations after the failing one are not processed, while calls already made have
            // run against Klasse_Temp.
            try
            {
                // Fresh helper instances for this call; each one loads a single list for sHotelId
                // below.
                Admin.Konfiguration.KategorieFunctions KategorieFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();
                Admin.Rabatte.HotDealFunctions HotDealFunctions = new IxneDex.BusinessLayer.Admin.Rabatte.HotDealFunctions();
                Admin.Rabatte.Fruehbucher_LastMinuteFunctions Fruehbucher_LastMinuteFunctions = new IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinuteFunctions();
                Admin.Rabatte.BonusFunctions BonusFunctions = new IxneDex.BusinessLayer.Admin.Rabatte.BonusFunctions();
                Admin.Zusatzoptionen.KurzzeitFunctions KurzzeitFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.KurzzeitFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();

                // All lists are loaded once by hotel id before any filtering, and the nested loops
                // below never reload them.
                List<Admin.Zusatzoptionen.Kurzzeit> List_Kurzzeit = KurzzeitFunctions.Get_KurzzeitListe(sHotelId);
                List<Admin.Rabatte.Bonus> List_Bonus = BonusFunctions.Get_BonusListe(sHotelId);
                List<Admin.Rabatte.Fruehbucher_LastMinute> List_Fruehbucher_LastMinute = Fruehbucher_LastMinuteFunctions.Get_FruehbucherLastminuteListe(sHotelId);
                Admin.Rabatte.HotDealListe HotDealListe = HotDealFunctions.Get_HotDealListe(sHotelId);
                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> KategorieListe = KategorieFunctions.Get_Kategorieliste(sHotelId, false, "");


                // The surcharge list drives the outer loop. It is not filtered by bAktiv here,
                // unlike the four lists below, so each surcharge returned by Get_HpVpZuschlaege
                // gets its mappings.
                List<HpVpZuschlagDaten> List_HpVpZuschlaege = HpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(sHotelId);

                #region Nur aktive Non-Child Rabatte, Bestpreisgarantie und Kurzzeiten und nur aktive Zuschläge

                // A bonus is kept only if it is active and its sBuchungscode is null, empty or
                // whitespace, so a bonus with a booking code never appears in any combination.
                // ToList builds a new list that replaces the loaded one.
                List_Bonus = List_Bonus.Where<IxneDex.BusinessLayer.Admin.Rabatte.Bonus>(o => String.IsNullOrWhiteSpace(o.sBuchungscode) && o.bAktiv == true).ToList();
                // Kurzzeit, Fruehbucher_LastMinute and hot-deal entries are filtered on bAktiv
                // alone.
                List_Kurzzeit = List_Kurzzeit.Where<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit>(o => o.bAktiv == true).ToList();
                List_Fruehbucher_LastMinute = List_Fruehbucher_LastMinute.Where<IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute>(o => o.bAktiv == true).ToList();
                // The filtered hot deals are written back into HotDealListe.List_HotDeal,
                // replacing the list held by the object that Get_HotDealListe returned.
                HotDealListe.List_HotDeal = HotDealListe.List_HotDeal.Where<IxneDex.BusinessLayer.Admin.Rabatte.HotDeal>(o => o.bAktiv == true).ToList();
                #endregion

                // Both values are reused for every call and are overwritten just before each one,
                // so nothing carries over from one combination to the next.
                string intOrtdKeyVal = "";
                string komboBezeichnung = "";

                // Without a surcharge list nothing is enumerated and Klasse_Temp comes back as
                // passed in; an empty list has the same effect.
                if (List_HpVpZuschlaege != null)
                {
                    // One pass per surcharge. Inside it, five blocks run in order: the surcharge
                    // alone, then the combinations led by a hot deal, then those led by a
                    // Fruehbucher_LastMinute entry, then those led by a bonus, then those with a
                    // Kurzzeit entry alone.
                    for (Int32 inthpvpz = 0; inthpvpz < List_HpVpZuschlaege.Count; inthpvpz++)
                    {

                        // The key for the surcharge alone is the first two characters of its Id
                        // string. The key is positional: each later slot (hot deal,
                        // Fruehbucher_LastMinute, bonus, Kurzzeit) adds two characters. A skipped
                        // slot before a filled one is written as "00", and trailing empty slots
                        // are left off.
                        intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2);
                        // In master-login mode, labels are trimmed descriptions joined by ", ",
                        // and parts that are absent are simply omitted. Otherwise labels are built
                        // from four-character Id prefixes.
                        if (bBezeichnungMasterLogin)
                        {
                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim();
                        }
                        else
                        {
                            // Substring(0, 4) takes the first four characters of the Id string;
                            // for a Guid in its default form these come from the first hyphen-free
                            // group.
                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4);
                        }

                        // Each call passes the five ids in fixed positions (surcharge, hot deal,
                        // Fruehbucher_LastMinute, bonus, Kurzzeit), with Guid.Empty in every slot
                        // the combination does not use. Key, label and sSystem follow. This call
                        // fills only the surcharge slot.
                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp,
                                                                     sHotelId,
                                                                     sUser, 
                                                                     List_HpVpZuschlaege[inthpvpz].Id,
                                                                     Guid.Empty,
                                                                     Guid.Empty,
                                                                     Guid.Empty,
                                                                     Guid.Empty,
                                                                     intOrtdKeyVal,
                                                                     komboBezeichnung,
                                                                     sSystem);

                        // HpVpHotDealXXXXXXXXXXXXxxxxxxxx
                        if (HotDealListe != null)
                        {
                            // Both HotDealListe and its List_HotDeal must be non-null for the
                            // hot-deal block to run. If either is missing, the surcharge still
                            // gets its Fruehbucher_LastMinute, bonus and Kurzzeit combinations
                            // further down.
                            if (HotDealListe.List_HotDeal != null)
                            {
                                // For each hot deal: map surcharge plus hot deal, then extend with
                                // each Fruehbucher_LastMinute entry. Next come each bonus
                                // (Fruehbucher_LastMinute slot empty) and each Kurzzeit entry
                                // (both middle slots empty).
                                for (Int32 intHtDl = 0; intHtDl < HotDealListe.List_HotDeal.Count; intHtDl++)
                                {
                                    // Two slots give four characters, e.g. a surcharge Id string
                                    // starting "3f" and a hot deal starting "b2" give "3fb2".
                                    intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2);

                                    if (bBezeichnungMasterLogin)
                                    {
                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim();
                                    }
                                    else
                                    {
                                        // e.g. "3f1c, b27a" for the same two Ids, each cut to its
                                        // first four characters.
                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4);
                                    }

                                    // Surcharge and hot-deal ids are set; the other three slots
                                    // are Guid.Empty.
                                    Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                                     sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                                     HotDealListe.List_HotDeal[intHtDl].Id,
                                                                                                     Guid.Empty,
                                                                                                     Guid.Empty,
                                                                                                     Guid.Empty,
                                                                                                     intOrtdKeyVal,
                                                                                                     komboBezeichnung,
                                                                                                     sSystem);

                                    // HpVpHotDealFruehbucherXXxxxXXXXxxxx
                                    if (List_Fruehbucher_LastMinute != null)
                                    {
                                        // For each Fruehbucher_LastMinute entry under the current
                                        // surcharge and hot deal. This level nests its own bonus
                                        // level and its own Kurzzeit level.
                                        for (Int32 intFb = 0; intFb < List_Fruehbucher_LastMinute.Count; intFb++)
                                        {
                                            // Three filled slots give a six-character key, e.g.
                                            // "3fb2c4".
                                            intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) +
                                                HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2) +
                                                List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 2);

                                            if (bBezeichnungMasterLogin)
                                            {
                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFb].sBezDe.Trim();
                                            }
                                            else
                                            {
                                                // e.g. "3f1c, b27a, c4e0".
                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 4);
                                            }

                                            // Surcharge, hot-deal and Fruehbucher_LastMinute ids
                                            // are passed; bonus and Kurzzeit stay Guid.Empty.
                                            Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                                             sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                                             HotDealListe.List_HotDeal[intHtDl].Id, List_Fruehbucher_LastMinute[intFb].Id,
                                                                                                             Guid.Empty,
                                                                                                             Guid.Empty,
                                                                                                             intOrtdKeyVal,
                                                                                                             komboBezeichnung,
                                                                                                             sSystem);

                                            // Four-slot combinations with a bonus, each one
                                            // followed by its five-slot extensions with every
                                            // Kurzzeit entry.
                                            if (List_Bonus != null)
                                            {
                                                for (Int32 intBns = 0; intBns < List_Bonus.Count; intBns++)
                                                {
                                                    // Eight characters, one pair per slot; no
                                                    // placeholder is needed because the first four slots
                                                    // are all filled.
                                                    intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) +
                                                    HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2) +
                                                    List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 2) +
                                                    List_Bonus[intBns].Id.ToString().Substring(0, 2);


                                                    if (bBezeichnungMasterLogin)
                                                    {
                                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFb].sBezDe.Trim() +
                                                            ", " + List_Bonus[intBns].sBezDe.Trim();
                                                    }
                                                    else
                                                    {
                                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 4) +
                                                            ", " + List_Bonus[intBns].Id.ToString().Substring(0, 4);
                                                    }


                                                    // Only the Kurzzeit slot is Guid.Empty here.
                                                    Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                    sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                    HotDealListe.List_HotDeal[intHtDl].Id, List_Fruehbucher_LastMinute[intFb].Id,
                                                                                    List_Bonus[intBns].Id,
                                                                                    Guid.Empty,
                                                                                    intOrtdKeyVal,
                                                                                    komboBezeichnung,
                                                                                    sSystem);

                                                    // Deepest level: all five slots are filled.
                                                    if (List_Kurzzeit != null)
                                                    {
                                                        for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                                                        {
                                                            // Full ten-character key, e.g. "3fb2c4d5a1" for Ids
                                                            // whose strings begin 3f, b2, c4, d5 and a1.
                                                            intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) +
                                                            HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2) +
                                                            List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 2) +
                                                            List_Bonus[intBns].Id.ToString().Substring(0, 2) +
                                                                List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                                            if (bBezeichnungMasterLogin)
                                                            {
                                                                // Kurzzeit entries supply sBez, while the other
                                                                // lists supply sBezDe; every label in this method
                                                                // follows that split.
                                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFb].sBezDe.Trim() +
                                                                ", " + List_Bonus[intBns].sBezDe.Trim() + ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                                            }
                                                            else
                                                            {
                                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 4) +
                                                                ", " + List_Bonus[intBns].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                                            }

                                                            // All five ids are passed, so no slot carries
                                                            // Guid.Empty.
                                                            Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp,
                                                                                                         sHotelId,
                                                                                                         sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                                         HotDealListe.List_HotDeal[intHtDl].Id, List_Fruehbucher_LastMinute[intFb].Id,
                                                                                                         List_Bonus[intBns].Id,
                                                                                                         List_Kurzzeit[intKurzzeit].Id,
                                                                                                         intOrtdKeyVal,
                                                                                                         komboBezeichnung,
                                                                                                         sSystem);
                                                        }
                                                    }
                                                }
                                            }

                                            // Runs after the bonus loop for the same
                                            // Fruehbucher_LastMinute entry. It builds surcharge,
                                            // hot deal, Fruehbucher_LastMinute and Kurzzeit
                                            // combinations with the bonus slot skipped.
                                            if (List_Kurzzeit != null)
                                            {
                                                for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                                                {
                                                    // The "00" stands for the empty bonus slot so the
                                                    // Kurzzeit pair stays in fifth position, e.g.
                                                    // "3fb2c400a1".
                                                    intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) +
                                            HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2) +
                                            List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 2) +
                                            "00" +
                                                List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                                    
                                                    if (bBezeichnungMasterLogin)
                                                    {
                                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFb].sBezDe.Trim() +
                                                            ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                                    }
                                                    else
                                                    {
                                                        // The id label also marks the empty bonus slot, with
                                                        // "0000".
                                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFb].Id.ToString().Substring(0, 4) +
                                                            ", 0000, " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                                    }

                                                    // The bonus slot is Guid.Empty, matching the "00" in
                                                    // the key.
                                                    Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp,
                                                                                                         sHotelId,
                                                                                                         sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                                         HotDealListe.List_HotDeal[intHtDl].Id, List_Fruehbucher_LastMinute[intFb].Id,
                                                                                                         Guid.Empty,
                                                                                                         List_Kurzzeit[intKurzzeit].Id,
                                                                                                         intOrtdKeyVal,
                                                                                                         komboBezeichnung,
                                                                                                         sSystem);
                                                }
                                            }
                                        }
                                    }

                                    // Back at hot-deal level: combinations of surcharge, hot deal
                                    // and bonus, with the Fruehbucher_LastMinute slot skipped.
                                    if (List_Bonus != null)
                                    {
                                        for (Int32 intBns = 0; intBns < List_Bonus.Count; intBns++)
                                        {
                                            // "00" fills the Fruehbucher_LastMinute slot, e.g.
                                            // "3fb200d5".
                                            intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) +
                                            HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2) +
                                            "00" +
                                            List_Bonus[intBns].Id.ToString().Substring(0, 2);

                                            
                                            if (bBezeichnungMasterLogin)
                                            {
                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim() +
                                                ", " + List_Bonus[intBns].sBezDe.Trim();
                                            }
                                            else
                                            {
                                                // The id label shows "0000" for the skipped
                                                // Fruehbucher_LastMinute slot, while the
                                                // master-login label just leaves it out.
                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4) + 
                                                ", 0000, " + List_Bonus[intBns].Id.ToString().Substring(0, 4);
                                            }

                                            // Fruehbucher_LastMinute and Kurzzeit slots are
                                            // Guid.Empty.
                                            Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp,
                                                                                             sHotelId,
                                                                                             sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                             HotDealListe.List_HotDeal[intHtDl].Id, Guid.Empty,
                                                                                             List_Bonus[intBns].Id,
                                                                                             Guid.Empty,
                                                                                             intOrtdKeyVal,
                                                                                             komboBezeichnung,
                                                                                             sSystem);

                                            // Each surcharge, hot deal and bonus combination is
                                            // extended with every Kurzzeit entry.
                                            if (List_Kurzzeit != null)
                                            {
                                                for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                                                {
                                                    // Ten characters with one placeholder, e.g.
                                                    // "3fb200d5a1".
                                                    intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) +
                                            HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2) +
                                            "00" +
                                            List_Bonus[intBns].Id.ToString().Substring(0, 2) +
                                                List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                                    if (bBezeichnungMasterLogin)
                                                    {
                                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim() +
                                                        ", " + List_Bonus[intBns].sBezDe.Trim() + ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                                    }
                                                    else
                                                    {
                                                        komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4) +
                                                        ", 0000, " + List_Bonus[intBns].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                                    }

                                                    // Only the Fruehbucher_LastMinute slot is
                                                    // Guid.Empty.
                                                    Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp,
                                                                                                 sHotelId,
                                                                                                 sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                                 HotDealListe.List_HotDeal[intHtDl].Id, Guid.Empty,
                                                                                                 List_Bonus[intBns].Id,
                                                                                                 List_Kurzzeit[intKurzzeit].Id,
                                                                                                 intOrtdKeyVal,
                                                                                                 komboBezeichnung,
                                                                                                 sSystem);
                                                }
                                            }
                                        }
                                    }

                                    // Surcharge, hot deal and Kurzzeit only, with both middle
                                    // slots skipped.
                                    if (List_Kurzzeit != null)
                                    {
                                        for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                                        {
                                            // "0000" covers the Fruehbucher_LastMinute and bonus
                                            // slots, e.g. "3fb20000a1".
                                            intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) +
                                    HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 2) +
                                    "0000" +
                                    List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                            if (bBezeichnungMasterLogin)
                                            {
                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + HotDealListe.List_HotDeal[intHtDl].sBezDe.Trim() +
                                                ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                            }
                                            else
                                            {
                                                // One "0000" per skipped slot, e.g. "3f1c, b27a,
                                                // 0000, 0000, a1e9".
                                                komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + HotDealListe.List_HotDeal[intHtDl].Id.ToString().Substring(0, 4) +
                                                ", 0000, 0000, " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                            }



                                            // Fruehbucher_LastMinute and bonus slots are
                                            // Guid.Empty.
                                            Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp,
                                                                                         sHotelId,
                                                                                         sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                         HotDealListe.List_HotDeal[intHtDl].Id, Guid.Empty,
                                                                                         Guid.Empty,
                                                                                         List_Kurzzeit[intKurzzeit].Id,
                                                                                         intOrtdKeyVal,
                                                                                         komboBezeichnung,
                                                                                         sSystem);
                                        }
                                    }
                                }
                            }
                        }

                        // HpVpFruehbucher
                        if (List_Fruehbucher_LastMinute != null)
                        {
                            // Combinations without a hot deal that are led by a
                            // Fruehbucher_LastMinute entry. This block follows the same pattern as
                            // the hot-deal block one level shallower, with its own bonus and
                            // Kurzzeit levels.
                            for (Int32 intFbo = 0; intFbo < List_Fruehbucher_LastMinute.Count; intFbo++)
                            {
                                // "00" marks the empty hot-deal slot, e.g. "3f00c4".
                                intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFbo].sBezDe.Trim();
                                }
                                else
                                {
                                    // Unlike the key, this id label has no "0000" for the empty
                                    // hot-deal slot, so it shows only the two prefixes, e.g.
                                    // "3f1c, c4e0".
                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 4);
                                }

                                // Hot-deal, bonus and Kurzzeit slots are Guid.Empty.
                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                                     sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                                     Guid.Empty,
                                                                                                     List_Fruehbucher_LastMinute[intFbo].Id,
                                                                                                     Guid.Empty,
                                                                                                     Guid.Empty,
                                                                                                     intOrtdKeyVal,
                                                                                                     komboBezeichnung,
                                                                                                     sSystem);

                                // Adds each bonus to the surcharge and Fruehbucher_LastMinute
                                // combination.
                                if (List_Bonus != null)
                                {
                                    for (Int32 ibonus = 0; ibonus < List_Bonus.Count; ibonus++)
                                    {
                                        // Eight characters, e.g. "3f00c4d5".
                                        intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 2) +
                                            List_Bonus[ibonus].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFbo].sBezDe.Trim() +
                                                ", " + List_Bonus[ibonus].sBezDe.Trim();
                                        }
                                        else
                                        {
                                            // The id label again lists only the filled slots, in
                                            // three parts.
                                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 4) +
                                                ", " + List_Bonus[ibonus].Id.ToString().Substring(0, 4);
                                        }

                                        // Hot-deal and Kurzzeit slots are Guid.Empty.
                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                    sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                    Guid.Empty,
                                                                                    List_Fruehbucher_LastMinute[intFbo].Id,
                                                                                    List_Bonus[ibonus].Id,
                                                                                    Guid.Empty,
                                                                                    intOrtdKeyVal,
                                                                                    komboBezeichnung,
                                                                                    sSystem);

                                        // Five-slot extensions with each Kurzzeit entry, where
                                        // only the hot-deal slot is empty.
                                        if (List_Kurzzeit != null)
                                        {
                                            for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                                            {
                                                // e.g. "3f00c4d5a1".
                                                intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 2) +
                                                    List_Bonus[ibonus].Id.ToString().Substring(0, 2) +
                                                    List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                                if (bBezeichnungMasterLogin)
                                                {
                                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFbo].sBezDe.Trim() +
                                                            ", " + List_Bonus[ibonus].sBezDe.Trim() +
                                                        ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                                }
                                                else
                                                {
                                                    // Four parts, with no marker for the empty hot-deal
                                                    // slot.
                                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 4) +
                                                            ", " + List_Bonus[ibonus].Id.ToString().Substring(0, 4) +
                                                        ", " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                                }

                                                // Only the hot-deal slot is Guid.Empty.
                                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                            sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                            Guid.Empty,
                                                                                            List_Fruehbucher_LastMinute[intFbo].Id,
                                                                                            List_Bonus[ibonus].Id,
                                                                                            List_Kurzzeit[intKurzzeit].Id,
                                                                                            intOrtdKeyVal,
                                                                                            komboBezeichnung,
                                                                                            sSystem);
                                            }
                                        }
                                    }
                                }

                                // Surcharge, Fruehbucher_LastMinute and Kurzzeit, with the bonus
                                // slot skipped.
                                if (List_Kurzzeit != null)
                                {
                                    for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                                    {
                                        // Two placeholders, one for hot deal and one for bonus,
                                        // e.g. "3f00c400a1".
                                        intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 2) +
                                        "00" + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[intFbo].sBezDe.Trim() +
                            ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                        }
                                        else
                                        {
                                            // This label marks the skipped bonus slot with "0000"
                                            // but has no marker for the skipped hot-deal slot.
                                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[intFbo].Id.ToString().Substring(0, 4) +
                                    ", 0000, " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                        }

                                        // Hot-deal and bonus slots are Guid.Empty.
                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                    sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                    Guid.Empty,
                                                                                    List_Fruehbucher_LastMinute[intFbo].Id,
                                                                                    Guid.Empty,
                                                                                    List_Kurzzeit[intKurzzeit].Id,
                                                                                    intOrtdKeyVal,
                                                                                    komboBezeichnung,
                                                                                    sSystem);
                                    }
                                }
                            }
                        }

                        // HpVpBonus
                        if (List_Bonus != null)
                        {
                            // Combinations without hot deal and without Fruehbucher_LastMinute,
                            // led by a bonus.
                            for (Int32 ibonus = 0; ibonus < List_Bonus.Count; ibonus++)
                            {
                                // "0000" covers the hot-deal and Fruehbucher_LastMinute slots,
                                // e.g. "3f0000d5".
                                intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + "0000" + List_Bonus[ibonus].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + List_Bonus[ibonus].sBezDe.Trim();
                                }
                                else
                                {
                                    // The id label has just the two filled parts.
                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + List_Bonus[ibonus].Id.ToString().Substring(0, 4);
                                }

                                // Only the surcharge and bonus ids are set.
                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                        sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                        Guid.Empty,
                                                                                        Guid.Empty,
                                                                                        List_Bonus[ibonus].Id,
                                                                                        Guid.Empty,
                                                                                        intOrtdKeyVal,
                                                                                        komboBezeichnung,
                                                                                        sSystem);

                                // Each surcharge and bonus combination is extended with every
                                // Kurzzeit entry.
                                if (List_Kurzzeit != null)
                                {
                                    for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                                    {
                                        // e.g. "3f0000d5a1".
                                        intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + "0000" + List_Bonus[ibonus].Id.ToString().Substring(0, 2) +
                                            List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + List_Bonus[ibonus].sBezDe.Trim() +
                                ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                        }
                                        else
                                        {
                                            // Three parts, with no placeholders.
                                            komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + List_Bonus[ibonus].Id.ToString().Substring(0, 4) +
                                ", " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                        }

                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                                    sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                                    Guid.Empty,
                                                                                    Guid.Empty,
                                                                                    List_Bonus[ibonus].Id,
                                                                                    List_Kurzzeit[intKurzzeit].Id,
                                                                                    intOrtdKeyVal,
                                                                                    komboBezeichnung,
                                                                                    sSystem);
                                    }
                                }
                            }
                        }

                        // HpVpKurzzeit
                        if (List_Kurzzeit != null)
                        {
                            // Last block: the surcharge with a single Kurzzeit entry and nothing
                            // in between.
                            for (Int32 intKurzzeit = 0; intKurzzeit < List_Kurzzeit.Count; intKurzzeit++)
                            {
                                // "000000" fills the hot-deal, Fruehbucher_LastMinute and bonus
                                // slots so the Kurzzeit pair lands in fifth position, e.g.
                                // "3f000000a1".
                                intOrtdKeyVal = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 2) + "000000" +
                                    List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].sBezDe.Trim() + ", " + List_Kurzzeit[intKurzzeit].sBez.Trim();
                                }
                                else
                                {
                                    // The id label holds only the two four-character prefixes.
                                    komboBezeichnung = List_HpVpZuschlaege[inthpvpz].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[intKurzzeit].Id.ToString().Substring(0, 4);
                                }

                                // Only the surcharge and Kurzzeit ids are set; this is the last
                                // call for the current surcharge before the outer loop moves on.
                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId,
                                                                            sUser, List_HpVpZuschlaege[inthpvpz].Id,
                                                                            Guid.Empty,
                                                                            Guid.Empty,
                                                                            Guid.Empty,
                                                                            List_Kurzzeit[intKurzzeit].Id,
                                                                            intOrtdKeyVal,
                                                                            komboBezeichnung,
                                                                            sSystem);
                            }
                        }
                    }
                }

                // Any of the ref calls may have replaced Klasse_Temp, and the caller gets whatever
                // the last call left in it.
                return Klasse_Temp;

            }
            catch (Exception ex)
            {
                // Logs hotel id, executing assembly name, runtime type name, method name, message
                // and stack trace.
                Write_ProtokollFehler(sHotelId, System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller sees the failure and receives no return value.
                throw;
            }

            #endregion

        }

    }
}
