/*
 * Helpers for the HRS price and availability export that derive data from hotel settings. One maps
 * the active meal surcharges of a room category to a single board code. The other collects the
 * cancellation periods that are active and flagged for daily prices. Both log failures and send an
 * error e-mail, then return a fallback value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    public partial class PreiseVerfuegbarkeitenFunctions
    {
        #region Private Methods

        /// <summary>
        /// Returns the highest active board level for the category: breakfast, then half board,
        /// then full board, then all inclusive. When the hotline V4 flag is set, no query runs and
        /// "notAvailable" is returned.
        /// </summary>
        private string Get_Verpflegung(Guid KategorieId, string sHotelId, bool bHotlineV4Aktiv)
        {
            var fCheck = new Functions();

            try
            {
                string sVerpflegung = "notAvailable";

                HpVpZuschlagDatenFunctions fHpVpZuschlagDaten = new HpVpZuschlagDatenFunctions();
                SqlFunctions fSql = new SqlFunctions();

                // The V4 path skips everything, so "notAvailable" is returned unchanged.
                if (!bHotlineV4Aktiv)
                {
                    DataTable dtVerpflegung = fSql.Get_DataFromDatabase("select KATEGORIE_VERPFLEGUNG.AKTIV, HPVPZUSCHLAEGE.TYP from HPVPZUSCHLAEGE left join KATEGORIE_VERPFLEGUNG on HPVPZUSCHLAEGE.ID = KATEGORIE_VERPFLEGUNG.VERPFLEGUNG_ID where HPVPZUSCHLAEGE.HOTEL_ID='" + fCheck.Check_Eingaben(sHotelId, true) + "' and KATEGORIE_VERPFLEGUNG.KATEGORIE_ID='" + KategorieId + "'");

                    // "notAvailable" means no surcharge rows at all. "exclusive" means rows exist
                    // but none is active with a known type.
                    if (dtVerpflegung != null && dtVerpflegung.Rows.Count > 0)
                    {
                        for (int VP = 0; VP < dtVerpflegung.Rows.Count; VP++)
                        {
                            // Inactive rows are ignored completely, even when their type is
                            // higher.
                            if (Convert.ToBoolean(fCheck.Check_NullValues(dtVerpflegung.Rows[VP]["AKTIV"], "BOOL")))
                            {
                                // Each case raises the value only above lower levels, so row order
                                // does not matter. Example: active breakfast, inactive half board
                                // and active full board yield "inclusiveFullBoard". Types not
                                // listed here leave the value unchanged.
                                switch ((EnumZuschlagTyp)fCheck.Check_NullValues(dtVerpflegung.Rows[VP]["TYP"], "INT"))
                                {
                                    case EnumZuschlagTyp.Fruehstueck:
                                        if (sVerpflegung == "notAvailable")
                                        {
                                            sVerpflegung = "inclusiveBreakfast";
                                        }

                                        break;
                                    case EnumZuschlagTyp.Halbpension:
                                        if (sVerpflegung == "notAvailable" || sVerpflegung == "inclusiveBreakfast")
                                        {
                                            sVerpflegung = "inclusiveHalfBoard";
                                        }

                                        break;
                                    case EnumZuschlagTyp.Vollpension:
                                        if (sVerpflegung == "notAvailable" || sVerpflegung == "inclusiveBreakfast" || sVerpflegung == "inclusiveHalfBoard")
                                        {
                                            sVerpflegung = "inclusiveFullBoard";
                                        }

                                        break;
                                    // All inclusive ranks highest and overrides any earlier value.
                                    case EnumZuschlagTyp.AllInclusive:
                                        sVerpflegung = "allInclusive";
                                        break;
                                }
                            }
                        }

                        if (sVerpflegung == "notAvailable")
                        {
                            sVerpflegung = "exclusive";
                        }
                    }
                }

                return sVerpflegung;
            }
            catch (Exception ex)
            {
                fCheck.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fCheck.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // On error the same code as "no rows found" is returned, so the caller cannot tell
                // the two apart.
                return "notAvailable";
            }
        }

        /// <summary>
        /// Returns a new list of the hotel's cancellation periods that are active and marked for
        /// daily prices. A missing source list gives an empty list, but an exception gives null, so
        /// callers must handle both.
        /// </summary>
        private List<Stornofrist> Get_StornofristListe(string sHotelId)
        {
            var fCheck = new Functions();

            try
            {
                List<Stornofrist> stornofristListe = new List<Stornofrist>();
                StornofristFunctions fStornofrist = new StornofristFunctions();
                List<Stornofrist> stornofristen = fStornofrist.Get_StornofristListe(sHotelId);

                if (stornofristen != null)
                {
                    for (int st = 0; st < stornofristen.Count; st++)
                    {
                        // The list entries are used only for their Id. Each period is loaded again
                        // with the "Connect" context, and its flags are read from that copy.
                        Stornofrist currentStornofrist = fStornofrist.Get_Stornofrist(stornofristen[st].Id, "Connect", sHotelId);

                        if (currentStornofrist.bAktiv && currentStornofrist.bTagespreis)
                        {
                            stornofristListe.Add(currentStornofrist);
                        }
                    }
                }

                return stornofristListe;
            }
            catch (Exception ex)
            {
                fCheck.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fCheck.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return null;
            }
        }

        #endregion // Private Methods
    }
}
