/*
 * Builds the list of active hot deals for one hotel that apply to one booking period, with their
 * categories and prices attached. Get_HotDealListeVerfuegbarkeit reads the hotel's active HOTDEAL
 * rows, keeps each row that passes the validity check, and maps its columns into a HotDeal. It
 * then calls Get_Kategorie and Get_Preise, which append linked rows to L_K and L_P, so those lists
 * must exist before the calls. Each method logs any exception with Write_ProtokollFehler and
 * rethrows it.
 */
using IxneDex.BusinessLayer.Admin.Rabatte;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using IxneDex.Database;
using static IxneDex.BusinessLayer.Admin.Rabatte.HotDeal;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Holds no state of its own: each method creates its own Functions and SqlFunctions helpers,
    /// so calls do not depend on one another.
    /// </summary>
    class HotDealFunctions
    {
        #region HotDealFunctions
        public HotDealFunctions()
        {

        }
        #endregion

        #region Öffentliche Funktionen

        /// <summary>
        /// Funktion Get_HotDealListeVerfuegbarkeit
        /// Ermittelt eine Liste mit allen aktiven HotDeals des Hotels.
        /// </summary>
        /// <param name="IBE_Temp">IBE</param>
        /// <param name="iIndex">Laufindex</param>
        /// <returns>Gibt die Liste der Hotdeals zurück</returns>
        public List<HotDeal> Get_HotDealListeVerfuegbarkeit(IBE IBE_Temp, int iIndex)
        {
            Functions Functions = new Functions();
            SqlFunctions CD_Functions = new SqlFunctions();
            try
            {
                List<HotDeal> L_HotDeal = new List<HotDeal>();

                // Only rows whose AKTIV equals the text of true.ToString(), which is "True", are
                // read. Ordering by SORTIERUNG carries through to the returned list, because kept
                // rows are added in loop order.
                DataTable dt = CD_Functions.Get_DataFromDatabase("select * from HOTDEAL where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' order by SORTIERUNG");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HotDeal HotDeal_Temp = new HotDeal();
                    // These empty lists are created before Get_Kategorie and Get_Preise add to
                    // them. A deal with no linked rows therefore keeps empty lists rather than
                    // null ones.
                    HotDeal_Temp.L_Z = new List<Zulassen>() { };
                    HotDeal_Temp.L_P = new List<IxneDex.BusinessLayer.Preis>() { };
                    HotDeal_Temp.L_K = new List<IxneDex.BusinessLayer.Kategorie>() { };

                    // The || short-circuits. If DURCHGEHEND_GUELTIG is true, the deal is kept
                    // without any date check, and IBE_Temp.L_BZ[iIndex] is not read at all.
                    // Otherwise Check_Aktiv decides from the arrival and departure of entry
                    // iIndex, and a rejected row is skipped with nothing added.
                    if (Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        || Functions.Check_Aktiv("HOTDEAL_AKTIV", "HOTDEAL_ID", Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID").ToString(), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAnreise, true, -1), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAbreise, true, -1), true))
                    {
                        // Id and sHotelId are set before the two loader calls. Id is passed to
                        // them, and sHotelId is what they log if they fail.
                        HotDeal_Temp.Id = (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        HotDeal_Temp.sHotelId = Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        HotDeal_Temp.bAktiv = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL"));

                        HotDeal_Temp.sBezDe = Functions.Get_BezeichnungZumAnzeigen(dt, i);
                        HotDeal_Temp.iSortierung = Convert.ToInt32(Functions.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT"));

                        HotDeal_Temp.enumBerechnung = (EnumBerechnung)Functions.Check_NullValues(dt.Rows[i]["BERECHNUNG"], "INT");
                        HotDeal_Temp.iVorauszahlung = Convert.ToInt32(Functions.Check_NullValues(dt.Rows[i]["VORAUSZAHLUNG"], "INT"));
                        HotDeal_Temp.iErstattung = Convert.ToInt32(Functions.Check_NullValues(dt.Rows[i]["ERSTATTUNG"], "INT"));

                        HotDeal_Temp.enumGueltigkeit = (EnumGueltigkeit)Functions.Check_NullValues(dt.Rows[i]["GUELTIGKEIT"], "INT");
                        HotDeal_Temp.enumAmAnkunftstag = (EnumAmAnkunftstag)Functions.Check_NullValues(dt.Rows[i]["GUELTIGKEIT_AM_ANKUNFTSTAG"], "INT");
                        HotDeal_Temp.iVorAnkunft = Convert.ToInt32(Functions.Check_NullValues(dt.Rows[i]["GUELTIGKEIT_VOR_ANKUNFT"], "INT"));

                        HotDeal_Temp.enumPreisart = (EnumPreisart)Functions.Check_NullValues(dt.Rows[i]["PREISART"], "INT");

                        // This column was already read in the filter above. It is stored again
                        // here so the flag travels with the deal.
                        HotDeal_Temp.bDurchgehendGueltig = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));

                        // The categories are loaded before the prices. Both loaders receive the
                        // same language, which they pass to Get_BezeichnungIbe for the display
                        // names.
                        Get_Kategorie(ref HotDeal_Temp, HotDeal_Temp.Id, Functions.Check_Eingaben(IBE_Temp.sSprache, true, -1));
                        Get_Preise(ref HotDeal_Temp, HotDeal_Temp.Id, Functions.Check_Eingaben(IBE_Temp.sSprache, true, -1));

                        L_HotDeal.Add(HotDeal_Temp);
                    }

                }
                // An empty list is returned when the hotel has no active row or when no row passes
                // the check.
                return L_HotDeal;
            }
            catch (Exception exp)
            {
                // The hotel id from the request is logged. The bare throw rethrows the original
                // exception, so the caller receives no partial list.
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Funktion Get_Kategorie
        /// Methode zum ermitteln aller Kategorien zu einem HotDeal
        /// </summary>
        /// <param name="HotDeal_Temp">HotDeal</param>
        /// <param name="HotDealId">HotDeal-Identifikation</param>
        /// <param name="sSprache">Sprache</param>
        public void Get_Kategorie(ref HotDeal HotDeal_Temp, Guid HotDealId, string sSprache)
        {
            Functions Functions = new Functions();
            SqlFunctions CD_Functions = new SqlFunctions();
            try
            {
                // With Guid.Empty, no query runs and L_K stays as it was.
                if (HotDealId != Guid.Empty)
                {
                    // The left join keeps a link row even if no KATEGORIE row matches. Missing
                    // values then go through Check_NullValues.
                    DataTable dt = CD_Functions.Get_DataFromDatabase("select * from HOTDEAL_KATEGORIE left join KATEGORIE on HOTDEAL_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where HOTDEAL_ID='" + HotDealId.ToString() + "' and AKTIV='" + true.ToString() + "'");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        IxneDex.BusinessLayer.Kategorie Kategorie_Temp = new IxneDex.BusinessLayer.Kategorie();

                        // Each joined row becomes one Kategorie object. Its name is resolved for
                        // sSprache, and it is appended in row order.
                        Functions.Add_Kategorie(ref Kategorie_Temp, (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID"), (Guid)Functions.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")), Functions.Get_BezeichnungIbe(dt, i, sSprache), Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        HotDeal_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
            }
            catch (Exception exp)
            {
                // The hotel id comes from the deal, so the caller must have set sHotelId before
                // calling.
                Functions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Funktion Get_Preise
        /// Methode zum ermitteln aller Preise zu einem HotDeal
        /// </summary>
        /// <param name="HotDeal_Temp">HotDeal</param>
        /// <param name="HotDealId">HotDeal-Identifikation</param>
        /// <param name="sSprache">Sprache</param>
        public void Get_Preise(ref HotDeal HotDeal_Temp, Guid HotDealId, string sSprache)
        {
            Functions Functions = new Functions();
            SqlFunctions CD_Functions = new SqlFunctions();
            try
            {
                // The same empty-id guard as in Get_Kategorie applies here: no query runs, and L_P
                // is left unchanged.
                if (HotDealId != Guid.Empty)
                {
                    // Unlike the category query, this query has no AKTIV condition, so every price
                    // row linked to the deal is loaded.
                    DataTable dt = CD_Functions.Get_DataFromDatabase("select * from HOTDEAL_PREISE left join KATEGORIE on HOTDEAL_PREISE.KATEGORIE_ID = KATEGORIE.ID where HOTDEAL_ID='" + HotDealId.ToString() + "'");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        IxneDex.BusinessLayer.Preis Preis_Temp = new IxneDex.BusinessLayer.Preis();

                        // PREIS is converted to double after Check_NullValues. The category id and
                        // the language-specific name come from the joined KATEGORIE columns.
                        Functions.Add_Preis(ref Preis_Temp, (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID"), (Guid)Functions.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToDouble(Functions.Check_NullValues(dt.Rows[i]["PREIS"], "DOUBLE")), Functions.Get_BezeichnungIbe(dt, i, sSprache), Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        HotDeal_Temp.L_P.Add(Preis_Temp);
                    }
                }
            }
            catch (Exception exp)
            {
                // The error is logged under the deal's hotel id and rethrown. Through
                // Get_HotDealListeVerfuegbarkeit it is then logged a second time.
                Functions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
