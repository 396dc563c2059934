/*
 * Get_MappingRatenMyhotelshop loads five lists for one hotel: HpVpZuschlagDaten, HotDeal,
 * Fruehbucher_LastMinute, Bonus and Kurzzeit. It hands every non-empty combination that takes at
 * most one entry from each list, in that fixed order, to Check_MappingMyhotelshop, which gives 31
 * kinds of combination. For each combination it builds a position code of two hex digits per list
 * and a label, either from the entries' names or from the first four characters of their ids. It
 * also passes the five ids, with Guid.Empty in the slots of lists not used. The same Klasse_Temp
 * is passed by ref to every call, so each call sees what earlier calls left in it, and its final
 * value is the result; any exception is logged through Write_ProtokollFehler and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Portal;
using Rabatte = IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.Translation.Admin;
using Newtonsoft.Json;
using System.Reflection;
using IxneDex.Database;
using System.Data.SqlClient;
using System.Data;
using IxneDex.BusinessLayer.Admin;
using System.Security.Cryptography;


namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Mapping ohne Tarife und MyHotelShop
        /// bBezeichnungMasterLogin : Liste soll komplette Bezeichnung enthalten
        /// </summary>
        public dynamic Get_MappingRatenMyhotelshop(object Klasse_Temp, List<Mapping> List_Mapping, MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem, bool bBezeichnungMasterLogin = false)
        {
            // Everything runs inside this try, so an exception from one of the list loads, or a
            // null name reaching Trim, is logged with the hotel id before it leaves the method.
            try
            {
                // The helper objects are created anew on each call, and each one is used only to
                // load its list for sHotelId just below.
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                HotDealFunctions HotDealFunctions_Temp = new HotDealFunctions();
                Fruehbucher_LastMinuteFunctions Fruehbucher_LastMinuteFunctions_Temp = new Fruehbucher_LastMinuteFunctions();
                BonusFunctions BonusFunctions_Temp = new BonusFunctions();
                KurzzeitFunctions KurzzeitFunctions_Temp = new KurzzeitFunctions();

                // Any of these five lists may come back null. Every loop below checks its list for
                // null before iterating, and an empty list just makes its loops run zero times.
                List<Kurzzeit> List_Kurzzeit = KurzzeitFunctions_Temp.Get_KurzzeitListe(sHotelId);
                List<Bonus> List_Bonus = BonusFunctions_Temp.Get_BonusListe(sHotelId);
                List<Fruehbucher_LastMinute> List_Fruehbucher_LastMinute = Fruehbucher_LastMinuteFunctions_Temp.Get_FruehbucherLastminuteListe(sHotelId);
                HotDealListe HotDealListe_Temp = HotDealFunctions_Temp.Get_HotDealListe(sHotelId);
                List<HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                // Only Bonus entries whose sBuchungscode is null, empty or whitespace take part in
                // the combinations. ToList builds a new list, so the list returned by
                // Get_BonusListe itself is not changed.
                List_Bonus = List_Bonus.Where(o => String.IsNullOrWhiteSpace(o.sBuchungscode)).ToList();

                // Both strings are overwritten for each combination. strTemp holds the position
                // code with two characters for each of HpVp, HotDeal, Fruehbucher_LastMinute,
                // Bonus and Kurzzeit in that order, and strBez holds the label.
                string strTemp = "";
                string strBez = "";

                // First block: every combination that contains a HpVpZuschlagDaten entry, sixteen
                // kinds per entry. If this list is null or empty, none of these run, and the
                // blocks for hot deals, Fruehbucher_LastMinute, Bonus and Kurzzeit below still do.
                if (List_HpVpZuschlagDaten != null)
                {
                    // Each surcharge entry starts its own tree of combinations, and the nested
                    // loops below reuse the same index i for the HpVp part of every code and id
                    // set.
                    for (int i = 0; i < List_HpVpZuschlagDaten.Count; i++)
                    {
                        // Guid.ToString uses the 36-character D format with lowercase hex, so
                        // Substring(0, 2) always succeeds; an id starting 3f9c gives "3f". Ids
                        // sharing those two digits give the same code, so only the Guid arguments
                        // tell such entries apart.
                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2);

                        // bBezeichnungMasterLogin picks readable labels from sBezDe (sBez for
                        // Kurzzeit entries) or short labels from the first four id characters. The
                        // code in strTemp is the same either way.
                        if (bBezeichnungMasterLogin)
                        {
                            // Trim throws on a null sBezDe; that exception reaches the catch block
                            // and stops all further combinations.
                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim();
                        }
                        else
                        {
                            // Short label for a single entry: the first four hex digits of its id,
                            // e.g. "3f9c".
                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4);
                        }

                        // Single-entry combination: the HpVp id fills the first slot and the other
                        // four get Guid.Empty. Klasse_Temp goes in by ref, so whatever this call
                        // leaves in it is what the next call receives.
                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, strTemp, strBez, sSystem);

                        // Both the wrapper and its List_HotDeal are checked, because the hot deal
                        // entries sit inside the HotDealListe object.
                        if (HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
                        {
                            for (int j = 0; j < HotDealListe_Temp.List_HotDeal.Count; j++)
                            {
                                // Codes grow by two characters per position: surcharge "3f" with a
                                // hot deal starting "a1" gives "3fa1".
                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    // Readable labels join the trimmed names with ", " and leave
                                    // out lists that take no part.
                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim();
                                }
                                else
                                {
                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4);
                                }

                                // Surcharge and hot deal ids filled, the last three slots
                                // Guid.Empty; the label is e.g. "3f9c, a1b2" in the short form.
                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, Guid.Empty, Guid.Empty, Guid.Empty, strTemp, strBez, sSystem);

                                // After a hot deal, the order continues with
                                // Fruehbucher_LastMinute entries. The bonus-only and Kurzzeit-only
                                // branches further down cover the cases where this position is
                                // skipped.
                                if (List_Fruehbucher_LastMinute != null)
                                {
                                    for (int k = 0; k < List_Fruehbucher_LastMinute.Count; k++)
                                    {
                                        // A three-position code is six characters, e.g. "3f" +
                                        // "a1" + "5e" = "3fa15e".
                                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[k].sBezDe.Trim();
                                        }
                                        else
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 4);
                                        }

                                        // Ids go into the first three slots in list order,
                                        // Guid.Empty in the bonus and Kurzzeit slots.
                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, List_Fruehbucher_LastMinute[k].Id, Guid.Empty, Guid.Empty, strTemp, strBez, sSystem);

                                        // Inside a surcharge, hot deal and Fruehbucher_LastMinute
                                        // triple, each filtered bonus extends the code to eight
                                        // characters.
                                        if (List_Bonus != null)
                                        {
                                            for (int l = 0; l < List_Bonus.Count; l++)
                                            {
                                                // E.g. "3f" + "a1" + "5e" + "b7" = "3fa15eb7".
                                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 2) + List_Bonus[l].Id.ToString().Substring(0, 2);

                                                if (bBezeichnungMasterLogin)
                                                {
                                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[k].sBezDe.Trim() + ", " + List_Bonus[l].sBezDe.Trim();
                                                }
                                                else
                                                {
                                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 4) + ", " + List_Bonus[l].Id.ToString().Substring(0, 4);
                                                }

                                                // Four ids filled; only the Kurzzeit slot is
                                                // Guid.Empty.
                                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, List_Fruehbucher_LastMinute[k].Id, List_Bonus[l].Id, Guid.Empty, strTemp, strBez, sSystem);

                                                // Full combinations with one entry from every list.
                                                // Their number is the product of all five list
                                                // lengths, e.g. 2 x 1 x 1 x 3 x 2 = 12.
                                                if (List_Kurzzeit != null)
                                                {
                                                    for (int m = 0; m < List_Kurzzeit.Count; m++)
                                                    {
                                                        // Ten characters, the longest code this method
                                                        // builds: "3f" + "a1" + "5e" + "b7" + "c2" =
                                                        // "3fa15eb7c2".
                                                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 2) + List_Bonus[l].Id.ToString().Substring(0, 2) + List_Kurzzeit[m].Id.ToString().Substring(0, 2);

                                                        if (bBezeichnungMasterLogin)
                                                        {
                                                            // Kurzzeit entries carry their name in sBez, unlike
                                                            // the other four lists, which use sBezDe.
                                                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[k].sBezDe.Trim() + ", " + List_Bonus[l].sBezDe.Trim() + ", " + List_Kurzzeit[m].sBez.Trim();
                                                        }
                                                        else
                                                        {
                                                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 4) + ", " + List_Bonus[l].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[m].Id.ToString().Substring(0, 4);
                                                        }

                                                        // All five id slots are filled only on this path.
                                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, List_Fruehbucher_LastMinute[k].Id, List_Bonus[l].Id, List_Kurzzeit[m].Id, strTemp, strBez, sSystem);
                                                    }
                                                }
                                            }
                                        }
                                        // Triples followed directly by a Kurzzeit entry. The
                                        // skipped bonus position is written as "00", so the
                                        // Kurzzeit digits stay at characters nine and ten.
                                        if (List_Kurzzeit != null)
                                        {
                                            for (int l = 0; l < List_Kurzzeit.Count; l++)
                                            {
                                                // E.g. "3f" + "a1" + "5e" + "00" + "c2" =
                                                // "3fa15e00c2".
                                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 2) + "00" + List_Kurzzeit[l].Id.ToString().Substring(0, 2);
                                                if (bBezeichnungMasterLogin)
                                                {
                                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[k].sBezDe.Trim() + ", " + List_Kurzzeit[l].sBez.Trim();
                                                }
                                                else
                                                {
                                                    // In the short label, a skipped position between
                                                    // filled ones shows as "0000", and Guid.Empty goes
                                                    // into the matching id slot.
                                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[k].Id.ToString().Substring(0, 4) + ", 0000, " + List_Kurzzeit[l].Id.ToString().Substring(0, 4);
                                                }
                                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, List_Fruehbucher_LastMinute[k].Id, Guid.Empty, List_Kurzzeit[l].Id, strTemp, strBez, sSystem);
                                            }
                                        }
                                    }
                                }
                                // Surcharge and hot deal pairs with a bonus but no
                                // Fruehbucher_LastMinute entry. This loop runs even when
                                // List_Fruehbucher_LastMinute is null or empty.
                                if (List_Bonus != null)
                                {
                                    for (int k = 0; k < List_Bonus.Count; k++)
                                    {
                                        // The Fruehbucher_LastMinute position is "00": "3f" + "a1"
                                        // + "00" + "b7" = "3fa100b7".
                                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2) + "00" + List_Bonus[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim() + ", " + List_Bonus[k].sBezDe.Trim();
                                        }
                                        else
                                        {
                                            // Short label e.g. "3f9c, a1b2, 0000, b7e1".
                                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4) + ", 0000, " + List_Bonus[k].Id.ToString().Substring(0, 4);
                                        }

                                        // Guid.Empty in the third slot marks the skipped
                                        // Fruehbucher_LastMinute position.
                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, Guid.Empty, List_Bonus[k].Id, Guid.Empty, strTemp, strBez, sSystem);

                                        // Each such bonus may also be followed by a Kurzzeit
                                        // entry, giving a ten-character code with one gap.
                                        if (List_Kurzzeit != null)
                                        {
                                            for (int l = 0; l < List_Kurzzeit.Count; l++)
                                            {
                                                // E.g. "3fa100b7c2".
                                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2) + "00" + List_Bonus[k].Id.ToString().Substring(0, 2) + List_Kurzzeit[l].Id.ToString().Substring(0, 2);

                                                if (bBezeichnungMasterLogin)
                                                {
                                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim() + ", " + List_Bonus[k].sBezDe.Trim() + ", " + List_Kurzzeit[l].sBez.Trim();
                                                }
                                                else
                                                {
                                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4) + ", 0000, " + List_Bonus[k].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[l].Id.ToString().Substring(0, 4);
                                                }

                                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, Guid.Empty, List_Bonus[k].Id, List_Kurzzeit[l].Id, strTemp, strBez, sSystem);
                                            }
                                        }
                                    }
                                }
                                // Surcharge, hot deal and Kurzzeit only: two skipped positions, so
                                // four zeros sit before the Kurzzeit digits.
                                if (List_Kurzzeit != null)
                                {
                                    for (int k = 0; k < List_Kurzzeit.Count; k++)
                                    {
                                        // E.g. "3f" + "a1" + "0000" + "c2" = "3fa10000c2", still
                                        // ten characters, because skipped positions are padded.
                                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 2) + "0000" + List_Kurzzeit[k].Id.ToString().Substring(0, 2);
                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + HotDealListe_Temp.List_HotDeal[j].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                        }
                                        else
                                        {
                                            // The readable label leaves the skipped lists out,
                                            // while the short label keeps one "0000" for each
                                            // skipped position between filled ones.
                                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", " + HotDealListe_Temp.List_HotDeal[j].Id.ToString().Substring(0, 4) + ", 0000, 0000, " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                        }
                                        // Only the third and fourth id slots are Guid.Empty here.
                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, HotDealListe_Temp.List_HotDeal[j].Id, Guid.Empty, Guid.Empty, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                                    }
                                }
                            }
                        }
                        // Surcharge with a Fruehbucher_LastMinute entry but no hot deal. This
                        // block runs whether or not any hot deals exist.
                        if (List_Fruehbucher_LastMinute != null)
                        {
                            for (int j = 0; j < List_Fruehbucher_LastMinute.Count; j++)
                            {
                                // The hot deal position is "00": "3f" + "00" + "5e" = "3f005e".
                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim();
                                }
                                else
                                {
                                    // Short label e.g. "3f9c, 0000, 5e7f".
                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", 0000, " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4);
                                }

                                // Guid.Empty in the hot deal slot.
                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, List_Fruehbucher_LastMinute[j].Id, Guid.Empty, Guid.Empty, strTemp, strBez, sSystem);

                                // Bonus entries following a surcharge and Fruehbucher_LastMinute
                                // pair, again with the hot deal position empty.
                                if (List_Bonus != null)
                                {
                                    for (int k = 0; k < List_Bonus.Count; k++)
                                    {
                                        // E.g. "3f005eb7", eight characters.
                                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2) + List_Bonus[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim() + ", " + List_Bonus[k].sBezDe.Trim();
                                        }
                                        else
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", 0000, " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4) + ", " + List_Bonus[k].Id.ToString().Substring(0, 4);
                                        }

                                        // The second and fifth slots are Guid.Empty.
                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, List_Fruehbucher_LastMinute[j].Id, List_Bonus[k].Id, Guid.Empty, strTemp, strBez, sSystem);

                                        // Kurzzeit extension of the previous combination: one gap
                                        // in the code, ten characters in all.
                                        if (List_Kurzzeit != null)
                                        {
                                            for (int l = 0; l < List_Kurzzeit.Count; l++)
                                            {
                                                // E.g. "3f" + "00" + "5e" + "b7" + "c2" =
                                                // "3f005eb7c2".
                                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2) + List_Bonus[k].Id.ToString().Substring(0, 2) + List_Kurzzeit[l].Id.ToString().Substring(0, 2);

                                                if (bBezeichnungMasterLogin)
                                                {
                                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim() + ", " + List_Bonus[k].sBezDe.Trim() + ", " + List_Kurzzeit[l].sBez.Trim();
                                                }
                                                else
                                                {
                                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", 0000, , " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4) + ", " + List_Bonus[k].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[l].Id.ToString().Substring(0, 4);
                                                }

                                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, List_Fruehbucher_LastMinute[j].Id, List_Bonus[k].Id, List_Kurzzeit[l].Id, strTemp, strBez, sSystem);
                                            }
                                        }
                                    }
                                }
                                // Fruehbucher_LastMinute followed directly by Kurzzeit, so both
                                // the hot deal and the bonus positions are "00".
                                if (List_Kurzzeit != null)
                                {
                                    for (int k = 0; k < List_Kurzzeit.Count; k++)
                                    {
                                        // E.g. "3f" + "00" + "5e" + "00" + "c2" = "3f005e00c2".
                                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + "00" + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2) + "00" + List_Kurzzeit[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                        }
                                        else
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", 0000, , " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4) + ", 0000, " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                        }

                                        // Ids only in the first, third and fifth slots.
                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, List_Fruehbucher_LastMinute[j].Id, Guid.Empty, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                                    }
                                }
                            }
                        }
                        // Surcharge with a bonus and neither hot deal nor Fruehbucher_LastMinute;
                        // the two skipped positions are written as "0000".
                        if (List_Bonus != null)
                        {
                            for (int j = 0; j < List_Bonus.Count; j++)
                            {
                                // E.g. "3f" + "0000" + "b7" = "3f0000b7".
                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + "0000" + List_Bonus[j].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + List_Bonus[j].sBezDe.Trim();
                                }
                                else
                                {
                                    // Short label e.g. "3f9c, 0000, 0000, b7e1".
                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", 0000, 0000, " + List_Bonus[j].Id.ToString().Substring(0, 4);
                                }

                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, Guid.Empty, List_Bonus[j].Id, Guid.Empty, strTemp, strBez, sSystem);

                                // Each surcharge and bonus pair may also take a Kurzzeit entry.
                                if (List_Kurzzeit != null)
                                {
                                    for (int k = 0; k < List_Kurzzeit.Count; k++)
                                    {
                                        // E.g. "3f0000b7c2".
                                        strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + "0000" + List_Bonus[j].Id.ToString().Substring(0, 2) + List_Kurzzeit[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + List_Bonus[j].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                        }
                                        else
                                        {
                                            strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", 0000, 0000, " + List_Bonus[j].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                        }

                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, Guid.Empty, List_Bonus[j].Id, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                                    }
                                }
                            }
                        }
                        // Surcharge with a Kurzzeit entry only; the three positions between them
                        // become six zeros.
                        if (List_Kurzzeit != null)
                        {
                            for (int j = 0; j < List_Kurzzeit.Count; j++)
                            {
                                // E.g. "3f" + "000000" + "c2" = "3f000000c2".
                                strTemp = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 2) + "000000" + List_Kurzzeit[j].Id.ToString().Substring(0, 2);
                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = List_HpVpZuschlagDaten[i].sBezDe.Trim() + ", " + List_Kurzzeit[j].sBez.Trim();
                                }
                                else
                                {
                                    // Short label e.g. "3f9c, 0000, 0000, 0000, c2d3".
                                    strBez = List_HpVpZuschlagDaten[i].Id.ToString().Substring(0, 4) + ", 0000, 0000, 0000, " + List_Kurzzeit[j].Id.ToString().Substring(0, 4);
                                }
                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, List_HpVpZuschlagDaten[i].Id, Guid.Empty, Guid.Empty, Guid.Empty, List_Kurzzeit[j].Id, strTemp, strBez, sSystem);
                            }
                        }
                    }
                }
                // Second block: combinations whose first entry is a hot deal, eight kinds per hot
                // deal. The surcharge position is always "00" and the first id slot always
                // Guid.Empty.
                if (HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
                {
                    for (int i = 0; i < HotDealListe_Temp.List_HotDeal.Count; i++)
                    {
                        // Codes here start with "00": hot deal "a1" gives "00a1", four characters.
                        strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2);

                        if (bBezeichnungMasterLogin)
                        {
                            strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim();
                        }
                        else
                        {
                            // Unlike the code, the short label has no placeholder for the leading
                            // skipped position, only the hot deal's four digits.
                            strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4);
                        }

                        // Only the hot deal slot is filled.
                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, Guid.Empty, Guid.Empty, Guid.Empty, strTemp, strBez, sSystem);

                        // Hot deal followed by Fruehbucher_LastMinute entries, the same nesting as
                        // in the first block minus the surcharge level.
                        if (List_Fruehbucher_LastMinute != null)
                        {
                            for (int j = 0; j < List_Fruehbucher_LastMinute.Count; j++)
                            {
                                // E.g. "00" + "a1" + "5e" = "00a15e".
                                strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim();
                                }
                                else
                                {
                                    // Short label e.g. "a1b2, 5e7f", with no leading "0000".
                                    strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4);
                                }

                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, List_Fruehbucher_LastMinute[j].Id, Guid.Empty, Guid.Empty, strTemp, strBez, sSystem);

                                // A bonus added to a hot deal and Fruehbucher_LastMinute pair.
                                if (List_Bonus != null)
                                {
                                    for (int k = 0; k < List_Bonus.Count; k++)
                                    {
                                        // E.g. "00a15eb7".
                                        strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2) + List_Bonus[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim() + ", " + List_Bonus[k].sBezDe.Trim();
                                        }
                                        else
                                        {
                                            strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4) + ", " + List_Bonus[k].Id.ToString().Substring(0, 4);
                                        }

                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, List_Fruehbucher_LastMinute[j].Id, List_Bonus[k].Id, Guid.Empty, strTemp, strBez, sSystem);

                                        // Kurzzeit entries complete the four-list combination
                                        // without a surcharge.
                                        if (List_Kurzzeit != null)
                                        {
                                            for (int l = 0; l < List_Kurzzeit.Count; l++)
                                            {
                                                // E.g. "00" + "a1" + "5e" + "b7" + "c2" =
                                                // "00a15eb7c2".
                                                strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2) + List_Bonus[k].Id.ToString().Substring(0, 2) + List_Kurzzeit[l].Id.ToString().Substring(0, 2);

                                                if (bBezeichnungMasterLogin)
                                                {
                                                    strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim() + ", " + List_Bonus[k].sBezDe.Trim() + ", " + List_Kurzzeit[l].sBez.Trim();
                                                }
                                                else
                                                {
                                                    strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4) + ", " + List_Bonus[k].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[l].Id.ToString().Substring(0, 4);
                                                }

                                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, List_Fruehbucher_LastMinute[j].Id, List_Bonus[k].Id, List_Kurzzeit[l].Id, strTemp, strBez, sSystem);
                                            }
                                        }
                                    }
                                }
                                // Hot deal and Fruehbucher_LastMinute followed directly by
                                // Kurzzeit, with the bonus position written as "00".
                                if (List_Kurzzeit != null)
                                {
                                    for (int k = 0; k < List_Kurzzeit.Count; k++)
                                    {
                                        // E.g. "00a15e00c2".
                                        strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2) + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 2) + "00" + List_Kurzzeit[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim() + ", " + List_Fruehbucher_LastMinute[j].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                        }
                                        else
                                        {
                                            strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4) + ", " + List_Fruehbucher_LastMinute[j].Id.ToString().Substring(0, 4) + ", 0000, " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                        }

                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, List_Fruehbucher_LastMinute[j].Id, Guid.Empty, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                                    }
                                }
                            }
                        }
                        // Hot deal with a bonus and no Fruehbucher_LastMinute entry, which is "00"
                        // in the code.
                        if (List_Bonus != null)
                        {
                            for (int j = 0; j < List_Bonus.Count; j++)
                            {
                                // E.g. "00" + "a1" + "00" + "b7" = "00a100b7".
                                strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2) + "00" + List_Bonus[j].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim() + ", " + List_Bonus[j].sBezDe.Trim();
                                }
                                else
                                {
                                    // Short label e.g. "a1b2, 0000, b7e1".
                                    strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4) + ", 0000, " + List_Bonus[j].Id.ToString().Substring(0, 4);
                                }

                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, Guid.Empty, List_Bonus[j].Id, Guid.Empty, strTemp, strBez, sSystem);

                                // Each hot deal and bonus pair may also take a Kurzzeit entry.
                                if (List_Kurzzeit != null)
                                {
                                    for (int k = 0; k < List_Kurzzeit.Count; k++)
                                    {
                                        // E.g. "00a100b7c2".
                                        strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2) + "00" + List_Bonus[j].Id.ToString().Substring(0, 2) + List_Kurzzeit[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim() + ", " + List_Bonus[j].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                        }
                                        else
                                        {
                                            strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4) + ", 0000, " + List_Bonus[j].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                        }

                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, Guid.Empty, List_Bonus[j].Id, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                                    }
                                }
                            }
                        }
                        // Hot deal with a Kurzzeit entry only; the two skipped positions between
                        // them give "0000".
                        if (List_Kurzzeit != null)
                        {
                            for (int k = 0; k < List_Kurzzeit.Count; k++)
                            {
                                // E.g. "00" + "a1" + "0000" + "c2" = "00a10000c2".
                                strTemp = "00" + HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 2) + "0000" + List_Kurzzeit[k].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = HotDealListe_Temp.List_HotDeal[i].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                }
                                else
                                {
                                    strBez = HotDealListe_Temp.List_HotDeal[i].Id.ToString().Substring(0, 4) + ", 0000, 0000, " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                }

                                // Guid.Empty in every slot except hot deal and Kurzzeit.
                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, HotDealListe_Temp.List_HotDeal[i].Id, Guid.Empty, Guid.Empty, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                            }
                        }
                    }
                }
                // Third block: combinations starting with a Fruehbucher_LastMinute entry, four
                // kinds per entry. The first two positions are "0000" in the code and Guid.Empty
                // in the id slots.
                if (List_Fruehbucher_LastMinute != null)
                {
                    for (int i = 0; i < List_Fruehbucher_LastMinute.Count; i++)
                    {
                        // E.g. "0000" + "5e" = "00005e".
                        strTemp = "0000" + List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 2);
                        if (bBezeichnungMasterLogin)
                        {
                            strBez = List_Fruehbucher_LastMinute[i].sBezDe.Trim();
                        }
                        else
                        {
                            // Short label is just the entry's four id digits.
                            strBez = List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 4);
                        }
                        // Only the third slot holds an id.
                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, Guid.Empty, List_Fruehbucher_LastMinute[i].Id, Guid.Empty, Guid.Empty, strTemp, strBez, sSystem);

                        // Bonus entries added to a Fruehbucher_LastMinute entry.
                        if (List_Bonus != null)
                        {
                            for (int j = 0; j < List_Bonus.Count; j++)
                            {
                                // E.g. "00005eb7".
                                strTemp = "0000" + List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 2) + List_Bonus[j].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = List_Fruehbucher_LastMinute[i].sBezDe.Trim() + ", " + List_Bonus[j].sBezDe.Trim();
                                }
                                else
                                {
                                    strBez = List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 4) + ", " + List_Bonus[j].Id.ToString().Substring(0, 4);
                                }

                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, Guid.Empty, List_Fruehbucher_LastMinute[i].Id, List_Bonus[j].Id, Guid.Empty, strTemp, strBez, sSystem);

                                // Kurzzeit entries after a Fruehbucher_LastMinute and bonus pair.
                                if (List_Kurzzeit != null)
                                {
                                    for (int k = 0; k < List_Kurzzeit.Count; k++)
                                    {
                                        // E.g. "0000" + "5e" + "b7" + "c2" = "00005eb7c2".
                                        strTemp = "0000" + List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 2) + List_Bonus[j].Id.ToString().Substring(0, 2) + List_Kurzzeit[k].Id.ToString().Substring(0, 2);

                                        if (bBezeichnungMasterLogin)
                                        {
                                            strBez = List_Fruehbucher_LastMinute[i].sBezDe.Trim() + ", " + List_Bonus[j].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                        }
                                        else
                                        {
                                            strBez = List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 4) + ", " + List_Bonus[j].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                        }

                                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, Guid.Empty, List_Fruehbucher_LastMinute[i].Id, List_Bonus[j].Id, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                                    }
                                }
                            }
                        }
                        // Fruehbucher_LastMinute followed directly by Kurzzeit; the bonus position
                        // is "00".
                        if (List_Kurzzeit != null)
                        {
                            for (int j = 0; j < List_Kurzzeit.Count; j++)
                            {
                                // E.g. "00005e00c2".
                                strTemp = "0000" + List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 2) + "00" + List_Kurzzeit[j].Id.ToString().Substring(0, 2);
                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = List_Fruehbucher_LastMinute[i].sBezDe.Trim() + ", " + List_Kurzzeit[j].sBez.Trim();
                                }
                                else
                                {
                                    // Short label e.g. "5e7f, 0000, c2d3".
                                    strBez = List_Fruehbucher_LastMinute[i].Id.ToString().Substring(0, 4) + ", 0000, " + List_Kurzzeit[j].Id.ToString().Substring(0, 4);
                                }

                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, Guid.Empty, List_Fruehbucher_LastMinute[i].Id, Guid.Empty, List_Kurzzeit[j].Id, strTemp, strBez, sSystem);
                            }
                        }
                    }
                }
                // Fourth block: a bonus alone, then with each Kurzzeit entry. Codes start with six
                // zeros.
                if (List_Bonus != null)
                {
                    for (int i = 0; i < List_Bonus.Count; i++)
                    {
                        // E.g. "000000b7", eight characters.
                        strTemp = "000000" + List_Bonus[i].Id.ToString().Substring(0, 2);

                        if (bBezeichnungMasterLogin)
                        {
                            strBez = List_Bonus[i].sBezDe.Trim();
                        }
                        else
                        {
                            // Short label is the bonus's four id digits.
                            strBez = List_Bonus[i].Id.ToString().Substring(0, 4);
                        }

                        // Only the bonus slot is filled.
                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, Guid.Empty, Guid.Empty, List_Bonus[i].Id, Guid.Empty, strTemp, strBez, sSystem);

                        if (List_Kurzzeit != null)
                        {
                            // Each bonus may also be paired with a Kurzzeit entry.
                            for (int k = 0; k < List_Kurzzeit.Count; k++)
                            {
                                // E.g. "000000" + "b7" + "c2" = "000000b7c2".
                                strTemp = "000000" + List_Bonus[i].Id.ToString().Substring(0, 2) + List_Kurzzeit[k].Id.ToString().Substring(0, 2);

                                if (bBezeichnungMasterLogin)
                                {
                                    strBez = List_Bonus[i].sBezDe.Trim() + ", " + List_Kurzzeit[k].sBez.Trim();
                                }
                                else
                                {
                                    strBez = List_Bonus[i].Id.ToString().Substring(0, 4) + ", " + List_Kurzzeit[k].Id.ToString().Substring(0, 4);
                                }

                                Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, Guid.Empty, Guid.Empty, List_Bonus[i].Id, List_Kurzzeit[k].Id, strTemp, strBez, sSystem);
                            }
                        }
                    }
                }
                // Last block: each Kurzzeit entry on its own.
                if (List_Kurzzeit != null)
                {
                    for (int i = 0; i < List_Kurzzeit.Count; i++)
                    {
                        // Eight zeros, then the entry's two digits, e.g. "00000000c2".
                        strTemp = "00000000" + List_Kurzzeit[i].Id.ToString().Substring(0, 2);

                        if (bBezeichnungMasterLogin)
                        {
                            strBez = List_Kurzzeit[i].sBez.Trim();
                        }
                        else
                        {
                            // Short label is the entry's four id digits.
                            strBez = List_Kurzzeit[i].Id.ToString().Substring(0, 4);
                        }

                        // Only the fifth slot holds an id.
                        Check_MappingMyhotelshop(ref Klasse_Temp, List_Mapping, MappingFunctions_Temp, sHotelId, sUser, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, List_Kurzzeit[i].Id, strTemp, strBez, sSystem);
                    }
                }
                // The total number of Check_MappingMyhotelshop calls is
                // (n1+1)(n2+1)(n3+1)(n4+1)(n5+1) - 1 over the five list lengths, with a null list
                // counted as zero. For example, 2 surcharges, 1 hot deal, no
                // Fruehbucher_LastMinute entries, 3 filtered bonuses and 1 Kurzzeit entry give 3 x
                // 2 x 1 x 4 x 2 - 1 = 47 calls. The value returned is whatever Klasse_Temp holds
                // after the last call.
                return Klasse_Temp;
            }
            catch (Exception ex)
            {

                // Logs the hotel id, the fixed layer name, the runtime type name, the method name,
                // the message and the stack trace.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // throw; rethrows the same exception with its original stack trace, so the caller
                // still sees the failure after it has been logged.
                throw;
            }


        }
    }
}
