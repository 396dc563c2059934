/*
 * Reads, creates, updates, deletes and reorders hot deals kept in the HOTDEAL table and its child
 * tables HOTDEAL_KATEGORIE, HOTDEAL_PREISE and HOTDEAL_AKTIV. It builds HotDeal objects from
 * DataTable rows with the shared Functions helpers and writes changes as SQL strings through
 * SqlFunctions. Get_HotDeal assembles a full deal in a fixed order: first the header, then
 * Get_Kategorie, Get_Preise and Get_KalenderAktiv fill its lists. For a stored deal, Check_Listen
 * then inserts any missing category, price or year rows so that the object and the database line
 * up before Update_HotDeal compares against it. Methods log failures through Write_ProtokollFehler
 * and then rethrow, return false or, in Save_Schnellzugriff, swallow the error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Reflection;
using System.Data;
using IxneDex.Database;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Has no fields. Each method creates its own Functions and SqlFunctions instances, so calls
    /// share no in-memory state and communicate only through the database.
    /// </summary>
    public class HotDealFunctions
    {
        /// <summary>
        /// Registers a quick-access entry for editing one hot deal, labelled "Hot-Deal (name)" with
        /// the deal's BEZEICHNUNG. If no row matches HotDealId, the label becomes "Hot-Deal ()".
        /// Any exception is logged and swallowed, so callers get no signal that it failed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid HotDealId)
        {
            Functions mFunctions = new Functions();
            try
            {
                string sBezeichnung = "";
                // Looks the deal up through the generic HOTDEAL reader, passing the extra
                // condition as an "and ID=..." fragment. Only the first returned row is used.
                DataTable mDataTable = mFunctions.Get_DatenAusDatenbank(sHotelId, "HOTDEAL", "and ID='" + HotDealId.ToString() + "'");
                if ((mDataTable != null) && (mDataTable.Rows.Count > 0))
                {
                    sBezeichnung = mFunctions.Check_NullValues(mDataTable.Rows[0]["BEZEICHNUNG"], "STRING").ToString();
                }
                // The same label text goes into both of the last two arguments.
                mFunctions.Set_Schnellzugriff(sHotelId, "HotDeal", "Edit", HotDealId.ToString(), "", sUser, "Hot-Deal (" + sBezeichnung + ")", "Hot-Deal (" + sBezeichnung + ")");
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the active hot deals linked as active to one or both of the two given
        /// categories, ordered by SORTIERUNG. Only the fields needed for a list are filled. When
        /// both category ids are Guid.Empty, the list comes back empty without querying.
        /// </summary>
        public HotDealListe Get_HotDealListeHrs(string sHotelId, Guid KategorieIdEz, Guid KategorieIdDz)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                HotDealListe mHotDealListe = new HotDealListe
                {
                    List_HotDeal = new List<HotDeal>(),
                    bLizenz = mFunctions.Check_Lizenz(sHotelId, "KREDITKARTEN")
                };

                // Builds the category filter. With only KategorieIdEz set it becomes " and
                // KATEGORIE_ID='<Ez>'". With both set it becomes an OR of the two, so a deal
                // linked to both categories produces one joined row per link.
                string sKat = "";
                if ((KategorieIdEz != Guid.Empty) && (KategorieIdDz != Guid.Empty))
                {
                    sKat = " and (KATEGORIE_ID='" + KategorieIdEz.ToString() + "' or KATEGORIE_ID='" + KategorieIdDz.ToString() + "')";
                }
                else if (KategorieIdEz != Guid.Empty)
                {
                    sKat = " and KATEGORIE_ID='" + KategorieIdEz.ToString() + "'";
                }
                else if (KategorieIdDz != Guid.Empty)
                {
                    sKat = " and KATEGORIE_ID='" + KategorieIdDz.ToString() + "'";
                }

                // An empty filter means neither category was given. Returning here prevents a
                // query that would match every category.
                if (sKat == "")
                {
                    return mHotDealListe;
                }

                // The inner join limits rows to deals that have a HOTDEAL_KATEGORIE link. Both the
                // deal and the link must have AKTIV equal to the string that true.ToString()
                // produces.
                DataTable mDataTable = mSqlFunction.Get_DataFromDatabase("select * from HOTDEAL " +
                                                                         "inner join HOTDEAL_KATEGORIE ON HOTDEAL.ID = HOTDEAL_KATEGORIE.HOTDEAL_ID " +
                                                                         "where HOTDEAL.HOTEL_ID='" + mFunctions.Check_Eingaben(sHotelId, true) + "' " +
                                                                         "AND HOTDEAL.AKTIV='" + true.ToString() + "' " +
                                                                         "AND HOTDEAL_KATEGORIE.AKTIV='" + true.ToString() + "' " + sKat + 
                                                                         " order by SORTIERUNG");
                for (int i = 0; i < mDataTable.Rows.Count; i++)
                {
                    HotDeal mHotDeal = new HotDeal
                    {
                        Id = (Guid)mFunctions.Check_NullValues(mDataTable.Rows[i]["ID"], "GUID"),
                        sHotelId = mFunctions.Check_NullValues(mDataTable.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(mFunctions.Check_NullValues(mDataTable.Rows[i]["SORTIERUNG"], "INT")),
                        sBezDe = mFunctions.Get_BezeichnungZumAnzeigen(mDataTable, i),
                        bAktiv = Convert.ToBoolean(mFunctions.Check_NullValues(mDataTable.Rows[i]["AKTIV"], "BOOL"))
                    };
                    mHotDealListe.List_HotDeal.Add(mHotDeal);
                }

                return mHotDealListe;
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns every hot deal of the hotel, active or not, ordered by SORTIERUNG. Each entry
        /// also carries price type, validity kind and the days-before-arrival value, which
        /// Get_HotDealListeHrs leaves unset.
        /// </summary>
        public HotDealListe Get_HotDealListe(string sHotelId)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                HotDealListe mHotDealListe = new HotDealListe
                {
                    List_HotDeal = new List<HotDeal>(),
                    bLizenz = mFunctions.Check_Lizenz(sHotelId, "KREDITKARTEN")
                };

                // The hotel id passes through Check_Eingaben with true before it is concatenated.
                // This is the same call Get_HotDealListeHrs makes.
                DataTable mDataTable = mSqlFunction.Get_DataFromDatabase("select * from HOTDEAL where HOTEL_ID='" + mFunctions.Check_Eingaben(sHotelId, true) + "' order by SORTIERUNG");
                for (int i = 0; i < mDataTable.Rows.Count; i++)
                {
                    HotDeal mHotDeal = new HotDeal
                    {
                        Id = (Guid)mFunctions.Check_NullValues(mDataTable.Rows[i]["ID"], "GUID"),
                        sHotelId = mFunctions.Check_NullValues(mDataTable.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(mFunctions.Check_NullValues(mDataTable.Rows[i]["SORTIERUNG"], "INT")),
                        sBezDe = mFunctions.Get_BezeichnungZumAnzeigen(mDataTable, i),
                        bAktiv = Convert.ToBoolean(mFunctions.Check_NullValues(mDataTable.Rows[i]["AKTIV"], "BOOL")),
                        enumPreisart = (EnumPreisart)mFunctions.Check_NullValues(mDataTable.Rows[i]["PREISART"], "INT"),
                        enumGueltigkeit = (HotDeal.EnumGueltigkeit)mFunctions.Check_NullValues(mDataTable.Rows[i]["GUELTIGKEIT"], "INT"),
                        iVorAnkunft = Convert.ToInt32(mFunctions.Check_NullValues(mDataTable.Rows[i]["GUELTIGKEIT_VOR_ANKUNFT"], "INT"))
                    };
                    mHotDealListe.List_HotDeal.Add(mHotDeal);
                }

                return mHotDealListe;
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds one complete HotDeal. For an existing Id, it loads the header row and then its
        /// categories, prices and calendar, and finally tops up missing child rows. For Guid.Empty,
        /// it returns a new, unsaved deal for sHotelId, prefilled with every configured category,
        /// zero prices and three years of calendar days. sHotelId defaults to "" and is also what
        /// the currency and active languages are looked up with.
        /// </summary>
        public HotDeal Get_HotDeal(Guid Id, string sUser, string sHotelId = "")
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                AllgemeinFunctions mAllgemeinFunctions = new AllgemeinFunctions();
                Konfiguration.Allgemein.EnumWaehrung enumWaehrung_Temp = mAllgemeinFunctions.Get_Waehrung(sHotelId);

                // All three lists are created up front. The Get_* helpers only append to them, and
                // Check_Listen dereferences the category and price lists without a null check.
                HotDeal mHotDeal = new HotDeal
                {
                    L_P = new List<Preis>(),
                    L_K = new List<Kategorie>(),
                    L_Z = new List<Zulassen>(),
                    enumWaehrung = enumWaehrung_Temp
                };

                if (Id != Guid.Empty)
                {
                    // Header load. If several rows came back, the loop would leave the values of
                    // the last one. If none match, the object keeps its defaults apart from the
                    // lists and currency.
                    DataTable dataTable = mSqlFunction.Get_DataFromDatabase("select * from HOTDEAL where ID='" + Id.ToString() + "'");
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        mHotDeal.Id = (Guid)mFunctions.Check_NullValues(dataTable.Rows[i]["ID"], "GUID");
                        mHotDeal.sHotelId = mFunctions.Check_NullValues(dataTable.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        mHotDeal.bAktiv = Convert.ToBoolean(mFunctions.Check_NullValues(dataTable.Rows[i]["AKTIV"], "BOOL"));
                        // Get_BezeichnungFuerEdit returns a HotDeal that replaces mHotDeal. Fields
                        // assigned before this call survive only if that method carries them over.
                        mHotDeal = mFunctions.Get_BezeichnungFuerEdit(mHotDeal, dataTable, i);
                        mHotDeal.iSortierung = Convert.ToInt32(mFunctions.Check_NullValues(dataTable.Rows[i]["SORTIERUNG"], "INT"));
                        mHotDeal.enumBerechnung = (HotDeal.EnumBerechnung)mFunctions.Check_NullValues(dataTable.Rows[i]["BERECHNUNG"], "INT");
                        mHotDeal.iVorauszahlung = Convert.ToInt32(mFunctions.Check_NullValues(dataTable.Rows[i]["VORAUSZAHLUNG"], "INT"));
                        mHotDeal.iErstattung = Convert.ToInt32(mFunctions.Check_NullValues(dataTable.Rows[i]["ERSTATTUNG"], "INT"));
                        mHotDeal.enumGueltigkeit = (HotDeal.EnumGueltigkeit)mFunctions.Check_NullValues(dataTable.Rows[i]["GUELTIGKEIT"], "INT");
                        mHotDeal.enumAmAnkunftstag = (HotDeal.EnumAmAnkunftstag)mFunctions.Check_NullValues(dataTable.Rows[i]["GUELTIGKEIT_AM_ANKUNFTSTAG"], "INT");
                        mHotDeal.iVorAnkunft = Convert.ToInt32(mFunctions.Check_NullValues(dataTable.Rows[i]["GUELTIGKEIT_VOR_ANKUNFT"], "INT"));
                        mHotDeal.enumPreisart = (EnumPreisart)mFunctions.Check_NullValues(dataTable.Rows[i]["PREISART"], "INT");
                        mHotDeal.enumGarantie = (HotDeal.EnumGarantie)mFunctions.Check_NullValues(dataTable.Rows[i]["GARANTIE"], "INT");
                        // bDurchgehendGueltig must be set before Get_KalenderAktiv runs. When it
                        // is true, that method marks every loaded day active regardless of the
                        // stored TAG columns.
                        mHotDeal.bDurchgehendGueltig = Convert.ToBoolean(mFunctions.Check_NullValues(dataTable.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    }

                    Get_Kategorie(ref mHotDeal, Id);
                    Get_Preise(ref mHotDeal, Id, sUser);
                    Get_KalenderAktiv(ref mHotDeal, Id);
                    // Check_Listen runs only for stored deals. It can insert rows into
                    // HOTDEAL_KATEGORIE, HOTDEAL_PREISE and HOTDEAL_AKTIV, so reading a deal may
                    // write to the database.
                    Check_Listen(ref mHotDeal, sUser);
                }
                else
                {
                    // The hotel id must be set before the helpers run, because with an empty Id
                    // they use HotDeal_Temp.sHotelId to fetch the category list.
                    mHotDeal.sHotelId = sHotelId;
                    Get_Kategorie(ref mHotDeal, Id);
                    Get_Preise(ref mHotDeal, Id, sUser);
                    Get_KalenderAktiv(ref mHotDeal, Id);
                }

                // Like the earlier name helper, Get_AktiveSprachen returns the object that is used
                // from here on.
                mHotDeal = mFunctions.Get_AktiveSprachen(mHotDeal, sHotelId);

                if (mHotDeal.L_K != null)
                {
                    // Both lists are re-sorted by display name after loading, replacing the
                    // database order.
                    mHotDeal.L_K = mHotDeal.L_K.OrderBy(o => o.sBez).ToList();
                }

                if (mHotDeal.L_P != null)
                {
                    mHotDeal.L_P = mHotDeal.L_P.OrderBy(o => o.sBez).ToList();
                }

                return mHotDeal;
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts a new hot deal with a freshly generated Id, plus one child row per entry of its
        /// price, category and calendar lists. All of these are written inside a single
        /// TransactionScope. Returns true on success or when HotDeal_Temp is null, in which case
        /// nothing is written, and false when anything throws.
        /// </summary>
        public bool Insert_HotDeal(HotDeal HotDeal_Temp, string sUser, bool bProtokoll = true)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                bool bRollbackAusfuehren = false;
                if (HotDeal_Temp != null)
                {
                    // Kopf
                    HotDeal_Temp.Id = Guid.NewGuid();

                    // The flag stays true until Complete has been reached. If an exception leaves
                    // the scope early, the scope is disposed without Complete, the transaction is
                    // not committed, and the catch returns false.
                    bRollbackAusfuehren = true;
                    using (TransactionScope mTransactionScope = new TransactionScope())
                    {
                        // The column list and value list must stay in the same order. The name
                        // columns and their values come from two separate helpers,
                        // Get_BezeichnungSqlInsert and Get_SqlBezeichnung. Enums are stored as
                        // their int values, and booleans and dates as their ToString text.
                        string sSql = "insert HOTDEAL (ID, HOTEL_ID, AKTIV, " + mFunctions.Get_BezeichnungSqlInsert() + ", SORTIERUNG, " +
                                      "BERECHNUNG, " + 
                                      "VORAUSZAHLUNG, ERSTATTUNG, " + 
                                      "GUELTIGKEIT, GUELTIGKEIT_AM_ANKUNFTSTAG, GUELTIGKEIT_VOR_ANKUNFT, " + 
                                      "PREISART, GARANTIE, DURCHGEHEND_GUELTIG, " + 
                                      "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + 
                                          HotDeal_Temp.Id.ToString() + "', '" + mFunctions.Check_Eingaben(HotDeal_Temp.sHotelId) + "', '" + HotDeal_Temp.bAktiv.ToString() + "', " + 
                                          mFunctions.Get_SqlBezeichnung(HotDeal_Temp) + ", '" + HotDeal_Temp.iSortierung.ToString() + "', '" + 
                                          ((int)HotDeal_Temp.enumBerechnung).ToString() + "', '" + 
                                          HotDeal_Temp.iVorauszahlung.ToString() + "', '" + HotDeal_Temp.iErstattung.ToString() + "', '" +
                                          ((int)HotDeal_Temp.enumGueltigkeit).ToString() + "', '" + ((int)HotDeal_Temp.enumAmAnkunftstag).ToString() + "', '" + HotDeal_Temp.iVorAnkunft.ToString() + "', '" + 
                                          ((int)HotDeal_Temp.enumPreisart).ToString() + "', '" + ((int)HotDeal_Temp.enumGarantie).ToString() + "', '" + HotDeal_Temp.bDurchgehendGueltig.ToString() + "', '" +
                                          mFunctions.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "', '" + mFunctions.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "')";
                        mSqlFunction.Save_DataToDatabase(sSql);

                        // Preise
                        if (HotDeal_Temp.L_P != null)
                        {
                            for (int i = 0; i < HotDeal_Temp.L_P.Count; i++)
                            {
                                // Each price row gets its own new Guid. Only KId and dPreis are
                                // taken from the list entries; any Ids already on them are
                                // ignored.
                                mFunctions.Insert_Preis(Guid.NewGuid(), HotDeal_Temp.Id, HotDeal_Temp.L_P[i].KId, "HOTDEAL_PREISE", "HOTDEAL_ID",
                                                        HotDeal_Temp.L_P[i].dPreis, HotDeal_Temp.sHotelId, sUser);
                            }
                        }

                        // Kategorie
                        if (HotDeal_Temp.L_K != null)
                        {
                            for (int i = 0; i < HotDeal_Temp.L_K.Count; i++)
                            {
                                mFunctions.Insert_Kategorie(Guid.NewGuid(), HotDeal_Temp.Id, HotDeal_Temp.L_K[i].KId, 
                                                            "HOTDEAL_KATEGORIE", "HOTDEAL_ID", HotDeal_Temp.L_K[i].bAktiv, 
                                                            HotDeal_Temp.sHotelId, sUser);
                            }
                        }

                        // Aktiv
                        if (HotDeal_Temp.L_Z != null)
                        {
                            for (int i = 0; i < HotDeal_Temp.L_Z.Count; i++)
                            {
                                // Each calendar entry is passed whole to Insert_Aktiv, with a new
                                // row Guid that is not written back to the entry.
                                mFunctions.Insert_Aktiv(Guid.NewGuid(), HotDeal_Temp.Id, HotDeal_Temp.L_Z[i], 
                                                        "HOTDEAL_AKTIV", "HOTDEAL_ID",
                                                        HotDeal_Temp.sHotelId, sUser);
                            }
                        }
                        
                        mTransactionScope.Complete();
                        bRollbackAusfuehren = false;
                    }

                    // The log entry is written after the scope has been disposed, so a failing log
                    // write cannot roll back the committed insert. It does, however, send the
                    // method into the catch and make it return false.
                    if (bProtokoll == true)
                    {
                        mFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(HotDeal)), HotDeal_Temp, "ERSTELLEN", "Hot-Deal", sUser, HotDeal_Temp.sHotelId, HotDeal_Temp.Id.ToString());
                    }
                }

                return !bRollbackAusfuehren;
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Updates the header, prices, categories and calendar of an existing deal. Each of the
        /// four parts runs in its own try with no shared transaction. A failing part is logged and
        /// the later parts still run. Returns false if any part failed, and true when HotDeal_Temp
        /// is null.
        /// </summary>
        public bool Update_HotDeal(HotDeal HotDeal_Temp, string sUser)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                bool bRollbackAusfuehren = false;
                if (HotDeal_Temp != null)
                {
                    // Reloads the stored deal through Get_HotDeal to compare calendar days. That
                    // call can itself insert missing child rows through Check_Listen before
                    // anything here is written.
                    HotDeal HotDeal_Datenbank = Get_HotDeal(HotDeal_Temp.Id, sUser);

                    if (HotDeal_Temp.L_Z != null)
                    {
                        // Each year's day list is reduced to the days whose bAktiv differs from
                        // the stored value on the same date. If a date is stored as active and
                        // arrives as inactive, it is kept; if it arrives unchanged, it is dropped.
                        // Only changed days reach Update_Aktiv.
                        for (int iJahr = 0; iJahr < HotDeal_Temp.L_Z.Count; iJahr++)
                        {
                            if (HotDeal_Temp.L_Z[iJahr].L_A != null)
                            {
                                HotDeal_Temp.L_Z[iJahr].L_A = HotDeal_Temp.L_Z[iJahr].L_A.Where
                                (
                                    x => HotDeal_Datenbank.L_Z[iJahr].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                        }
                    }

                    // Kopf
                    try
                    {
                        // The SET clause mirrors the insert column by column. GEAENDERT_VON and
                        // GEAENDERT_DATUM are refreshed, while ERFASST_VON and ERFASST_DATUM are
                        // left untouched.
                        string sSql = "update HOTDEAL " + 
                                      "set AKTIV='" + HotDeal_Temp.bAktiv.ToString() + "', " + 
                                      mFunctions.Get_BezeichnungSqlUpdate(HotDeal_Temp) + ", " +
                                          "SORTIERUNG='" + HotDeal_Temp.iSortierung.ToString() + "', " +
                                          "BERECHNUNG='" + ((int)HotDeal_Temp.enumBerechnung).ToString() + "', " + 
                                          "VORAUSZAHLUNG='" + HotDeal_Temp.iVorauszahlung.ToString() + "', ERSTATTUNG='" + HotDeal_Temp.iErstattung.ToString() + "', " + 
                                          "GUELTIGKEIT='" + ((int)HotDeal_Temp.enumGueltigkeit).ToString() + "', " +
                                          "GUELTIGKEIT_AM_ANKUNFTSTAG='" + ((int)HotDeal_Temp.enumAmAnkunftstag).ToString() + "', " +
                                          "GUELTIGKEIT_VOR_ANKUNFT='" + HotDeal_Temp.iVorAnkunft.ToString() + "', " +
                                          "PREISART='" + ((int)HotDeal_Temp.enumPreisart).ToString() + "', " +
                                          "GARANTIE='" + ((int)HotDeal_Temp.enumGarantie).ToString() + "', " +
                                          "DURCHGEHEND_GUELTIG='" + HotDeal_Temp.bDurchgehendGueltig.ToString() + "', " +
                                          "GEAENDERT_VON='" + mFunctions.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                      "where ID='" + HotDeal_Temp.Id.ToString() + "'";
                        mSqlFunction.Save_DataToDatabase(sSql);
                    }
                    catch (Exception ex)
                    {
                        mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollbackAusfuehren = true;
                    }

                    // Preise
                    try
                    {
                        mFunctions.Update_Preise(HotDeal_Temp, "HOTDEAL_PREISE", sUser);
                    }
                    catch (Exception ex)
                    {
                        mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollbackAusfuehren = true;
                    }

                    // Kategorie
                    try
                    {
                        mFunctions.Update_Kategorie(HotDeal_Temp, "HOTDEAL_KATEGORIE", sUser);
                    }
                    catch (Exception ex)
                    {
                        mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollbackAusfuehren = true;
                    }
                    
                    // Kalender
                    try
                    {
                        mFunctions.Update_Aktiv(HotDeal_Temp, "HOTDEAL_AKTIV", sUser);
                    }
                    catch (Exception ex)
                    {
                        mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bRollbackAusfuehren = true;
                    }

                    // The change log is written even when one of the parts above failed.
                    mFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(HotDeal)), HotDeal_Temp, "BEARBEITEN", "Hot-Deal", sUser, HotDeal_Temp.sHotelId, HotDeal_Temp.Id.ToString());
                }

                return !bRollbackAusfuehren;
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Applies the fill helper: between Ausfuellhilfe_Von and Ausfuellhilfe_Bis, it sets every
        /// day whose weekday flag (bSo to bSa) is true to HotDeal_Temp.bAktiv. It issues one UPDATE
        /// of HOTDEAL_AKTIV per calendar entry whose iJahr falls in that range. Errors for one year
        /// are logged, flag the result as failed and do not stop the other years.
        /// </summary>
        public bool Update_HotDealAusfuellhilfe(HotDeal HotDeal_Temp, string sUser)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                bool bRollbackAusfuehren = false;
                if (HotDeal_Temp != null)
                {
                    // Zulassung
                    if (HotDeal_Temp.L_Z != null)
                    {
                        for (int i = 0; i < HotDeal_Temp.L_Z.Count; i++)
                        {
                            try
                            {
                                // Für jedes Jahr im Zeitraum
                                for (int iJahr = HotDeal_Temp.Ausfuellhilfe_Von.Year; iJahr <= HotDeal_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    if (HotDeal_Temp.L_Z[i].iJahr == iJahr)
                                    {
                                        try
                                        {
                                            // Clips the range to the current year. For a range
                                            // from mid-November of year N to early February of
                                            // year N+1, the year-N pass runs from the start date
                                            // to December 31 and the year-N+1 pass from January 1
                                            // to the end date.
                                            DateTime FromDate = HotDeal_Temp.Ausfuellhilfe_Von;
                                            DateTime ToDate = HotDeal_Temp.Ausfuellhilfe_Bis;
                                            if (iJahr != HotDeal_Temp.Ausfuellhilfe_Von.Year)
                                            {
                                                FromDate = new DateTime(iJahr, 1, 1);
                                            }
                                            if (iJahr != HotDeal_Temp.Ausfuellhilfe_Bis.Year)
                                            {
                                                ToDate = new DateTime(iJahr, 12, 31);
                                            }

                                            string sSql = "update HOTDEAL_AKTIV set ";
                                            // Walks the range by day-of-year number. In a leap
                                            // year, mid-November is day 320, so the first column
                                            // written is TAG320; PadLeft turns day 5 into TAG005.
                                            for (int iDay = FromDate.DayOfYear; iDay <= ToDate.DayOfYear; iDay++)
                                            {
                                                bool bDayYes = false;
                                                // Rebuilds the actual date from January 1 plus iDay
                                                // minus 1 so that the weekday can be tested.
                                                DateTime Temp = new DateTime(FromDate.Year, 1, 1); Temp = Temp.AddDays(iDay - 1);
                                                switch (Temp.DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        {
                                                            bDayYes = HotDeal_Temp.bSo;
                                                            break;
                                                        }
                                                    case DayOfWeek.Monday:
                                                        {
                                                            bDayYes = HotDeal_Temp.bMo;
                                                            break;
                                                        }
                                                    case DayOfWeek.Tuesday:
                                                        {
                                                            bDayYes = HotDeal_Temp.bDi;
                                                            break;
                                                        }
                                                    case DayOfWeek.Wednesday:
                                                        {
                                                            bDayYes = HotDeal_Temp.bMi;
                                                            break;
                                                        }
                                                    case DayOfWeek.Thursday:
                                                        {
                                                            bDayYes = HotDeal_Temp.bDo;
                                                            break;
                                                        }
                                                    case DayOfWeek.Friday:
                                                        {
                                                            bDayYes = HotDeal_Temp.bFr;
                                                            break;
                                                        }
                                                    case DayOfWeek.Saturday:
                                                        {
                                                            bDayYes = HotDeal_Temp.bSa;
                                                            break;
                                                        }
                                                }
                                                // Days whose weekday flag is false add no
                                                // assignment. If no flag is set, the statement only
                                                // updates GEAENDERT_VON and GEAENDERT_DATUM.
                                                if (bDayYes == true)
                                                {
                                                    string sSqlTag = "TAG" + iDay.ToString().PadLeft(3, '0');
                                                    sSql += sSqlTag + "='" + HotDeal_Temp.bAktiv.ToString() + "', ";
                                                }
                                            }
                                            // Every day assignment ends with a comma, which this
                                            // final pair of assignments absorbs. The row is
                                            // addressed by the calendar entry's own Id, not by the
                                            // deal id.
                                            sSql += " GEAENDERT_VON='" + mFunctions.Check_Eingaben(sUser) + "', " + 
                                                    "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + HotDeal_Temp.L_Z[i].Id.ToString() + "'";
                                            mSqlFunction.Save_DataToDatabase(sSql);
                                        }   // try
                                        catch (Exception ex)
                                        {
                                            mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bRollbackAusfuehren = true;
                                        }   // catch
                                    }
                                }   // for
                            }   // try
                            catch (Exception ex)
                            {
                                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                        MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bRollbackAusfuehren = true;
                            }   // catch
                        }   // for
                    }

                    // Logged even if some yearly updates failed.
                    mFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(HotDeal)), HotDeal_Temp, "BEARBEITEN AUSFUELLHILFE", "Hot-Deal", sUser, HotDeal_Temp.sHotelId, HotDeal_Temp.Id.ToString());
                    }

                return !bRollbackAusfuehren;
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes the deal's row from HOTDEAL by its Id and logs the removed object. This
        /// statement touches only HOTDEAL. A null argument does nothing, and errors are logged and
        /// rethrown.
        /// </summary>
        public void Delete_HotDeal(HotDeal HotDeal_Temp, string sUser)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                if (HotDeal_Temp != null)
                {
                    mSqlFunction.Save_DataToDatabase("delete from HOTDEAL where ID='" + HotDeal_Temp.Id.ToString() + "'");

                    mFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(HotDeal)), HotDeal_Temp, "LOESCHEN", "Hot-Deal", sUser, HotDeal_Temp.sHotelId, HotDeal_Temp.Id.ToString());
                }
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends Kategorie entries to the category list of the deal passed by ref. For a stored
        /// deal, it reads its HOTDEAL_KATEGORIE rows joined to KATEGORIE. For Guid.Empty, it
        /// creates one inactive entry per category from Get_Kategorieliste(hotel, false), with a
        /// link Id of Guid.Empty.
        /// </summary>
        public void Get_Kategorie(ref HotDeal HotDeal_Temp, Guid HotDealId)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();

            try
            {
                if (HotDealId != Guid.Empty)
                {
                    // The left join keeps link rows even when no KATEGORIE row matches. The name
                    // then comes from whatever Get_BezeichnungZumAnzeigen finds in the row.
                    DataTable dataTable = mSqlFunction.Get_DataFromDatabase("select * from HOTDEAL_KATEGORIE left join KATEGORIE on HOTDEAL_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where HOTDEAL_ID='" + HotDealId.ToString() + "'");

                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        Kategorie mKategorie = new Kategorie();
                        mFunctions.Add_Kategorie(ref mKategorie, (Guid)mFunctions.Check_NullValues(dataTable.Rows[i]["ID"], "GUID"), 
                                                (Guid)mFunctions.Check_NullValues(dataTable.Rows[i]["KATEGORIE_ID"], "GUID"), 
                                                Convert.ToBoolean(mFunctions.Check_NullValues(dataTable.Rows[i]["AKTIV"], "BOOL")), 
                                                mFunctions.Get_BezeichnungZumAnzeigen(dataTable, i), 
                                                mFunctions.Check_NullValues(dataTable.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        HotDeal_Temp.L_K.Add(mKategorie);
                    }
                }
                else
                {
                    KategorieFunctions mKategorieFunctions = new KategorieFunctions();
                    List<Konfiguration.Kategorie> Liste_Kategorien = mKategorieFunctions.Get_Kategorieliste(HotDeal_Temp.sHotelId, false);
                    if (Liste_Kategorien != null)
                    {
                        for (int i = 0; i < Liste_Kategorien.Count; i++)
                        {
                            Kategorie mKategorie_Temp = new Kategorie();
                            // A Guid.Empty link Id marks entries that have no database row yet.
                            // Insert_HotDeal later writes them with new Guids.
                            mFunctions.Add_Kategorie(ref mKategorie_Temp, Guid.Empty, Liste_Kategorien[i].Id, false, 
                                                     Liste_Kategorien[i].sBezDe, HotDeal_Temp.sHotelId);
                            HotDeal_Temp.L_K.Add(mKategorie_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends Preis entries to the price list of the deal passed by ref. Stored deals read
        /// HOTDEAL_PREISE, looking up each category's display name per row with sUser. New deals
        /// get one entry at price 0 per configured category.
        /// </summary>
        public void Get_Preise(ref HotDeal HotDeal_Temp, Guid HotDealId, string sUser)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();

            try
            {
                if (HotDealId != Guid.Empty)
                {
                    // The Guid is concatenated directly; string concatenation calls its ToString,
                    // so this matches the explicit ToString used elsewhere.
                    DataTable dataTable = mSqlFunction.Get_DataFromDatabase("select * from HOTDEAL_PREISE where HOTDEAL_ID='" + HotDealId + "'");

                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        Preis mPreis = new Preis();
                        mFunctions.Add_Preis(ref mPreis, (Guid)mFunctions.Check_NullValues(dataTable.Rows[i]["ID"], "GUID"), 
                                             (Guid)mFunctions.Check_NullValues(dataTable.Rows[i]["KATEGORIE_ID"], "GUID"),
                                             Convert.ToDouble(mFunctions.Check_NullValues(dataTable.Rows[i]["PREIS"], "DOUBLE")),
                                             mFunctions.Get_BezeichnungKategorieZumAnzeigen((Guid)mFunctions.Check_NullValues(dataTable.Rows[i]["KATEGORIE_ID"], "GUID"), 
                                                                                            mFunctions.Check_NullValues(dataTable.Rows[i]["HOTEL_ID"], "STRING").ToString(), sUser),
                                             mFunctions.Check_NullValues(dataTable.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        HotDeal_Temp.L_P.Add(mPreis);
                    }
                }
                else
                {
                    KategorieFunctions mKategorieFunctions = new KategorieFunctions();
                    List<Konfiguration.Kategorie> Liste_Kategorien = mKategorieFunctions.Get_Kategorieliste(HotDeal_Temp.sHotelId, false);
                    if (Liste_Kategorien != null)
                    {
                        for (int i = 0; i < Liste_Kategorien.Count; i++)
                        {
                            Preis mPreis_Temp = new Preis();
                            mFunctions.Add_Preis(ref mPreis_Temp, Guid.Empty, Liste_Kategorien[i].Id, 0, Liste_Kategorien[i].sBezDe, 
                                                 HotDeal_Temp.sHotelId);
                            HotDeal_Temp.L_P.Add(mPreis_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Fills the calendar list with one Zulassen per year from the current year through two
        /// years ahead, each holding one Aktiv entry per day. Days in the current year start at
        /// today. A day is active if bDurchgehendGueltig is true or, for stored deals, if its
        /// TAGnnn column is true.
        /// </summary>
        private void Get_KalenderAktiv(ref HotDeal HotDeal_Temp, Guid HotDealId)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();

            try
            {
                if (HotDealId != Guid.Empty)
                {
                    // Only years from the current year to the current year plus two are read, and
                    // each year is expected as one row in HOTDEAL_AKTIV. Older and later rows stay
                    // in the database but are not loaded.
                    DataTable dataTable = mSqlFunction.Get_DataFromDatabase("select * from HOTDEAL_AKTIV where " +
                                                                         "HOTDEAL_ID='" + HotDealId.ToString() + "' and " +
                                                                         "JAHR >= '" + DateTime.Now.Year + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year + "' " +
                                                                         "order by JAHR");
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        int iTag = 1;
                        Zulassen mZulassen = new Zulassen
                        {
                            L_A = new List<Aktiv>(),
                            Id = (Guid)mFunctions.Check_NullValues(dataTable.Rows[i]["ID"], "GUID"),
                            sHotelId = mFunctions.Check_NullValues(dataTable.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(mFunctions.Check_NullValues(dataTable.Rows[i]["JAHR"], "INT"))
                        };

                        if (mZulassen.iJahr == DateTime.Now.Year)
                        {
                            iTag = DateTime.Now.DayOfYear;
                        }

                        // Loops up to day 366 for every year. In a non-leap year, day 366 maps to
                        // January 1 of the next year, and the year check below drops it, so 365
                        // days are added.
                        for (int iDay = iTag; iDay <= 366; iDay++)
                        {
                            string sSqlTag = "TAG" + iDay.ToString().PadLeft(3, '0');
                            DateTime Temp = new DateTime(Convert.ToInt32(mFunctions.Check_NullValues(dataTable.Rows[i]["JAHR"], "INT")), 1, 1);
                            DateTime Datum = Temp.AddDays(iDay - 1);
                            // bDurchgehendGueltig has to be loaded before this runs; when it is
                            // true, it overrides every stored TAG column.
                            bool bAktiv = HotDeal_Temp.bDurchgehendGueltig || Convert.ToBoolean(mFunctions.Check_NullValues(dataTable.Rows[i][sSqlTag], "BOOL"));
                            if (Datum.Year == Convert.ToInt32(mFunctions.Check_NullValues(dataTable.Rows[i]["JAHR"], "INT")))
                            {
                                mFunctions.Add_Aktiv(ref mZulassen, Datum, bAktiv);
                            }
                        }
                        HotDeal_Temp.L_Z.Add(mZulassen);
                    }
                }
                else
                {
                    // New deals get three fresh Zulassen entries with new Ids. Their days default
                    // to bDurchgehendGueltig, which Get_HotDeal has not set for a new deal, so
                    // they take the object's initial value.
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        Zulassen mZulassen = new Zulassen
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = HotDeal_Temp.sHotelId,
                            iJahr = iJahr,
                            L_A = new List<Aktiv>()
                        };
                        
                        DateTime Datum = new DateTime(iJahr, 1, 1);
                        if (mZulassen.iJahr == DateTime.Now.Year)
                        {
                            Datum = DateTime.Now.Date;
                        }

                        // Iterates real dates rather than day numbers, so leap years need no
                        // special handling here.
                        for (DateTime Datum_ = Datum; Datum_ <= new DateTime(iJahr, 12, 31); Datum_ = Datum_.AddDays(1))
                        {
                            mFunctions.Add_Aktiv(ref mZulassen, Datum_, HotDeal_Temp.bDurchgehendGueltig);
                        }
                        HotDeal_Temp.L_Z.Add(mZulassen);
                    }
                }
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Brings a loaded deal in line with the current configuration. For each category from
        /// Get_Kategorieliste that has no entry in the category or price list, it inserts an
        /// inactive link row or a zero price row and adds a matching entry. For each of the three
        /// years from now on that is missing from the calendar list, it inserts a HOTDEAL_AKTIV row
        /// and builds its day entries.
        /// </summary>
        private void Check_Listen(ref HotDeal HotDeal_Temp, string sUser)
        {
            Functions mFunctions = new Functions();
            try
            {
                KategorieFunctions mKategorieFunctions = new KategorieFunctions();
                List<Konfiguration.Kategorie> ListKategorie_Temp = mKategorieFunctions.Get_Kategorieliste(HotDeal_Temp.sHotelId, false);
                if (ListKategorie_Temp != null)
                {
                    // Kategorie und Preis nachschlagen
                    for (int iListKategorie = 0; iListKategorie < ListKategorie_Temp.Count; iListKategorie++)
                    {
                        // Kategorie
                        if (HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            // Anlegen
                            Guid guid = Guid.NewGuid();
                            // The same guid is used for the database row and the new list entry. A
                            // later Update_Kategorie can therefore address the row it just
                            // created.
                            mFunctions.Insert_Kategorie(guid, HotDeal_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "HOTDEAL_KATEGORIE", "HOTDEAL_ID", false, HotDeal_Temp.sHotelId, sUser);

                            // Anlegen im Objekt fürs Speichern
                            Kategorie mKategorie_Temp = new Kategorie();
                            mFunctions.Add_Kategorie(ref mKategorie_Temp, guid, ListKategorie_Temp[iListKategorie].Id, 
                                                     false, ListKategorie_Temp[iListKategorie].sBezDe, 
                                                     HotDeal_Temp.sHotelId);
                            HotDeal_Temp.L_K.Add(mKategorie_Temp);
                        }

                        // Preis
                        if (HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == ListKategorie_Temp[iListKategorie].Id) == null)
                        {
                            // Anlegen
                            Guid guid = Guid.NewGuid();
                            // New price rows start at 0, the same value the in-memory Preis entry
                            // gets below.
                            mFunctions.Insert_Preis(guid, HotDeal_Temp.Id, ListKategorie_Temp[iListKategorie].Id, "HOTDEAL_PREISE", "HOTDEAL_ID", 0, HotDeal_Temp.sHotelId, sUser);

                            // Anlegen im Objekt fürs Speichern
                            Preis mPreis_Temp = new Preis();
                            mFunctions.Add_Preis(ref mPreis_Temp, guid, ListKategorie_Temp[iListKategorie].Id, 
                                                 0, ListKategorie_Temp[iListKategorie].sBezDe,
                                                 HotDeal_Temp.sHotelId);
                            HotDeal_Temp.L_P.Add(mPreis_Temp);
                        }
                    }
                }

                // Zulassen
                if (HotDeal_Temp.L_Z != null)
                {
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        // Alle 2 Jahre im vorraus
                        if (HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr) == null)
                        {
                            // Anlegen
                            Guid guid = Guid.NewGuid();
                            Zulassen mZulassen = new Zulassen
                            {
                                L_A = new List<Aktiv>(),
                                Id = guid,
                                sHotelId = HotDeal_Temp.sHotelId,
                                iJahr = iJahr
                            };
                            // The row is inserted while mZulassen's day list is still empty. The
                            // days are added only to the in-memory object afterwards.
                            mFunctions.Insert_Aktiv(guid, HotDeal_Temp.Id, mZulassen, "HOTDEAL_AKTIV", "HOTDEAL_ID", HotDeal_Temp.sHotelId, sUser);

                            // Anlegen im Objekt fürs Speichern
                            DateTime Datum = new DateTime(iJahr, 1, 1);
                            if (mZulassen.iJahr == DateTime.Now.Year)
                            {
                                Datum = DateTime.Now.Date;
                            }

                            for (DateTime Datum_ = Datum; Datum_ <= new DateTime(iJahr, 12, 31); Datum_ = Datum_.AddDays(1))
                            {
                                mFunctions.Add_Aktiv(ref mZulassen, Datum_, HotDeal_Temp.bDurchgehendGueltig);
                            }
                            HotDeal_Temp.L_Z.Add(mZulassen);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(HotDeal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Stores a new order for the hot deals. The comma-separated ids are read only from the
        /// first list element's sArrayIds, and the deal at position i gets SORTIERUNG i+1. For
        /// "b,a", deal b gets 1 and deal a gets 2. Ids that match no deal in the list are skipped,
        /// but their position still uses up a number.
        /// </summary>
        public void Save_Sortierung(List<HotDeal> ListHotDeal, string sHotelId)
        {
            Functions mFunctions = new Functions();
            SqlFunctions mSqlFunction = new SqlFunctions();
            try
            {
                if ((ListHotDeal != null) && (ListHotDeal.Count > 0))
                {
                    string[] sArrayIds = ListHotDeal[0].sArrayIds.Split(',');
                    for (int i = 0; i < sArrayIds.Length; i++)
                    {
                        // Comparison is on trimmed string forms of the Guids, so spaces after the
                        // commas do no harm. Letter case must match Guid.ToString's lowercase
                        // output.
                        HotDeal mHotDeal = ListHotDeal.FirstOrDefault(o => o.Id.ToString().Trim() == sArrayIds[i].Trim());
                        if (mHotDeal != null)
                        {
                            // Each deal is updated in its own statement with no surrounding
                            // transaction. An error midway leaves the earlier positions saved
                            // before the exception is logged and rethrown.
                            string sSql = "update HOTDEAL set SORTIERUNG='" + (i + 1).ToString() + "' where ID='" + mHotDeal.Id.ToString() + "'";
                            mSqlFunction.Save_DataToDatabase(sSql);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
