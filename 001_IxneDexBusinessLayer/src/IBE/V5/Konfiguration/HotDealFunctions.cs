/*
 * Builds the list of hot deals a hotel offers for a stay, each with its linked room categories and
 * prices. Get_HotDealListeVerfuegbarkeit reads the hotel's active deals in SORTIERUNG order and
 * keeps those that are valid throughout or active for the IBE_Temp arrival and departure dates.
 * For each kept deal it maps the row, then calls Get_Kategorie and Get_Preise, which append to the
 * deal's L_K and L_P lists. Every method logs and rethrows exceptions, so a failure inside
 * Get_Kategorie or Get_Preise is logged there and again by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class HotDealFunctions
    {
        public HotDealFunctions()
        {
        }

        /// <summary>
        /// Hotel id, language and the Anreise and Abreise dates all come from IBE_Temp. The result
        /// is an empty list if no active deal passes the date check.
        /// </summary>
        public List<IxneDex.BusinessLayer.Admin.Rabatte.HotDeal> Get_HotDealListeVerfuegbarkeit(IBE IBE_Temp)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();
            try
            {
                List<IxneDex.BusinessLayer.Admin.Rabatte.HotDeal> L_HotDeal_Temp = new List<IxneDex.BusinessLayer.Admin.Rabatte.HotDeal>();

                DataTable DataTable_HotDealListe = SqlFunctions.Get_DataFromDatabase("select * from HOTDEAL where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true) + "' and AKTIV='" + true.ToString() + "' order by SORTIERUNG");
                for (int i = 0; i < DataTable_HotDealListe.Rows.Count; i++)
                {
                    // The three lists are created up front because Get_Kategorie and Get_Preise
                    // add to L_K and L_P without creating them. A deal that fails the test below
                    // is simply dropped.
                    IxneDex.BusinessLayer.Admin.Rabatte.HotDeal HotDeal = new IxneDex.BusinessLayer.Admin.Rabatte.HotDeal
                    {
                        L_Z = new List<Zulassen>(),

                        L_P = new List<IxneDex.BusinessLayer.Preis>(),
                        L_K = new List<Kategorie>()
                    };

                    // Kept when DURCHGEHEND_GUELTIG is set, in which case Check_Aktiv is skipped.
                    // Otherwise Check_Aktiv checks HOTDEAL_AKTIV rows for this HOTDEAL_ID against
                    // the stay dates.
                    if (Convert.ToBoolean(Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) == true || Functions.Check_Aktiv("HOTDEAL_AKTIV", "HOTDEAL_ID", Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["ID"], "GUID").ToString(), IBE_Temp.Anreise, IBE_Temp.Abreise, true) == true)
                    {
                        HotDeal.Id = (Guid)Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["ID"], "GUID");
                        HotDeal.sHotelId = Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        HotDeal.bAktiv = Convert.ToBoolean(Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["AKTIV"], "BOOL"));

                        // Unlike categories and prices, the deal's own label comes from
                        // Get_BezeichnungZumAnzeigen, which takes no language argument.
                        HotDeal.sBezDe = Functions.Get_BezeichnungZumAnzeigen(DataTable_HotDealListe, i);

                        HotDeal.iSortierung = Convert.ToInt32(Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["SORTIERUNG"], "INT"));

                        // The stored integer code is cast straight to the enum with no check that
                        // it names a defined member. The same holds for the other enum fields
                        // below.
                        HotDeal.enumBerechnung = (IxneDex.BusinessLayer.Admin.Rabatte.HotDeal.EnumBerechnung)Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["BERECHNUNG"], "INT");

                        HotDeal.iVorauszahlung = Convert.ToInt32(Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["VORAUSZAHLUNG"], "INT"));
                        HotDeal.iErstattung = Convert.ToInt32(Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["ERSTATTUNG"], "INT"));

                        HotDeal.enumGueltigkeit = (IxneDex.BusinessLayer.Admin.Rabatte.HotDeal.EnumGueltigkeit)Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["GUELTIGKEIT"], "INT");
                        HotDeal.enumAmAnkunftstag = (IxneDex.BusinessLayer.Admin.Rabatte.HotDeal.EnumAmAnkunftstag)Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["GUELTIGKEIT_AM_ANKUNFTSTAG"], "INT");
                        HotDeal.iVorAnkunft = Convert.ToInt32(Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["GUELTIGKEIT_VOR_ANKUNFT"], "INT"));

                        HotDeal.enumPreisart = (EnumPreisart)Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["PREISART"], "INT");

                        HotDeal.enumGarantie = (IxneDex.BusinessLayer.Admin.Rabatte.HotDeal.EnumGarantie)Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["GARANTIE"], "INT");

                        HotDeal.bDurchgehendGueltig = Convert.ToBoolean(Functions.Check_NullValues(DataTable_HotDealListe.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));

                        // Both calls must come after the Id assignment because they query by
                        // HotDeal.Id. A Guid.Empty id would leave L_K and L_P empty.
                        Get_Kategorie(ref HotDeal, HotDeal.Id, Functions.Check_Eingaben(IBE_Temp.sSprache, true));
                        Get_Preise(ref HotDeal, HotDeal.Id, Functions.Check_Eingaben(IBE_Temp.sSprache, true));

                        L_HotDeal_Temp.Add(HotDeal);
                    }
                }

                return L_HotDeal_Temp;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one Kategorie per matching active HOTDEAL_KATEGORIE row to HotDeal_Temp.L_K,
        /// which must be non-null. Existing entries stay, so calling it twice for one deal
        /// duplicates them.
        /// </summary>
        public void Get_Kategorie(ref IxneDex.BusinessLayer.Admin.Rabatte.HotDeal HotDeal_Temp, Guid HotDealId, string sSprache)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();
            try
            {
                // Guid.Empty means there is nothing to look up: no query runs and the list is left
                // as it is.
                if (HotDealId != Guid.Empty)
                {
                    DataTable DataTable_Kategorie = SqlFunctions.Get_DataFromDatabase("select * from HOTDEAL_KATEGORIE left join KATEGORIE on HOTDEAL_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where HOTDEAL_ID='" + HotDealId.ToString() + "' and AKTIV='" + true.ToString() + "'");
                    for (int j = 0; j < DataTable_Kategorie.Rows.Count; j++)
                    {
                        Kategorie Kategorie_Temp = new Kategorie();
                        // Add_Kategorie fills Kategorie_Temp from the row's ids, active flag,
                        // label for sSprache and hotel id.
                        Functions.Add_Kategorie(ref Kategorie_Temp, (Guid)Functions.Check_NullValues(DataTable_Kategorie.Rows[j]["ID"], "GUID"), (Guid)Functions.Check_NullValues(DataTable_Kategorie.Rows[j]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(Functions.Check_NullValues(DataTable_Kategorie.Rows[j]["AKTIV"], "BOOL")), Functions.Get_BezeichnungIbe(DataTable_Kategorie, j, sSprache), Functions.Check_NullValues(DataTable_Kategorie.Rows[j]["HOTEL_ID"], "STRING").ToString());

                        HotDeal_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one Preis per HOTDEAL_PREISE row to HotDeal_Temp.L_P, which must be non-null.
        /// Unlike Get_Kategorie, this query has no AKTIV filter, so every price row of the deal is
        /// taken.
        /// </summary>
        public void Get_Preise(ref IxneDex.BusinessLayer.Admin.Rabatte.HotDeal HotDeal_Temp, Guid HotDealId, string sSprache)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();
            try
            {
                if (HotDealId != Guid.Empty)
                {
                    DataTable DataTable_Preise = SqlFunctions.Get_DataFromDatabase("select * from HOTDEAL_PREISE left join KATEGORIE on HOTDEAL_PREISE.KATEGORIE_ID = KATEGORIE.ID where HOTDEAL_ID='" + HotDealId.ToString() + "'");
                    for (int j = 0; j < DataTable_Preise.Rows.Count; j++)
                    {
                        IxneDex.BusinessLayer.Preis Preis_Temp = new IxneDex.BusinessLayer.Preis();
                        // PREIS is converted to double and handed to Add_Preis along with the row
                        // and category ids, the label for sSprache and the hotel id.
                        Functions.Add_Preis(ref Preis_Temp, (Guid)Functions.Check_NullValues(DataTable_Preise.Rows[j]["ID"], "GUID"), (Guid)Functions.Check_NullValues(DataTable_Preise.Rows[j]["KATEGORIE_ID"], "GUID"), Convert.ToDouble(Functions.Check_NullValues(DataTable_Preise.Rows[j]["PREIS"], "DOUBLE")), Functions.Get_BezeichnungIbe(DataTable_Preise, j, sSprache), Functions.Check_NullValues(DataTable_Preise.Rows[j]["HOTEL_ID"], "STRING").ToString());

                        HotDeal_Temp.L_P.Add(Preis_Temp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the hotel id already set on the deal, then rethrown to
                // Get_HotDealListeVerfuegbarkeit, whose catch logs it again.
                Functions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
