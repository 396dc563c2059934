/*
 * Reads, creates, updates, deletes and reorders KONTINGENT rows together with their
 * KONTINGENT_PREISE price rows, and moves them through KontingentDaten objects whose L_P list
 * holds one Preis per category. Get_Kontingent loads the row and then calls Get_Preise to fill
 * L_P. For a stored contingent it then calls Check_Listen, which adds any category still lacking a
 * price. Insert_Kontingent writes the row and its prices inside one TransactionScope.
 * Update_Kontingent writes the row and its prices in two separate steps. Each method creates its
 * own Functions and SqlFunctions helpers and logs errors through Write_ProtokollFehler, then
 * either rethrows, returns false or only logs.
 */
namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent
{
    using IxneDex.Database;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Transactions;
    using System.Xml.Serialization;

    public class KontingentDatenFunctions
    {
        public KontingentDatenFunctions()
        {
        }

        /// <summary>
        /// Adds a quick-access entry for editing the contingent, labelled with its BEZEICHNUNG.
        /// When no row is found, the label stays empty and the entry reads "Kontingent ()".
        /// Exceptions are only logged and are never rethrown to the caller.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid KontingentId)
        {
            Functions functions = new Functions();
            try
            {
                string str = "";
                // The third argument is a filter fragment that begins with "and", so it is
                // appended to a condition built by the helper.
                DataTable table = functions.Get_DatenAusDatenbank(sHotelId, "KONTINGENT", "and ID='" + KontingentId.ToString() + "'");
                if ((table != null) && (table.Rows.Count > 0))
                {
                    str = functions.Check_NullValues(table.Rows[0]["BEZEICHNUNG"], "STRING").ToString();
                }
                // Passes the German label first and the English label second, both built from the
                // same name.
                functions.Set_Schnellzugriff(sHotelId, "KontingentDaten", "Edit", KontingentId.ToString(), "", sUser, "Kontingent (" + str + ")", "Contingent (" + str + ")");
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
            }
        }

        /// <summary>
        /// Returns every contingent of the hotel in SORTIERUNG order, or an empty list when there
        /// are none. It does not read MINDESTAUFENTHALT or any prices, so those members stay unset
        /// in the list items. Errors are logged and then rethrown.
        /// </summary>
        public List<KontingentDaten> Get_KontingentListe(string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions functions2 = new SqlFunctions();
            try
            {
                List<KontingentDaten> list = new List<KontingentDaten>();
                DataTable table = functions2.Get_DataFromDatabase("select * from KONTINGENT where HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // The expiry date is turned into text as two-digit day, two-digit month and
                    // four-digit year, separated by dots, and this text form is what
                    // Insert_Kontingent and Update_Kontingent later pass back through
                    // Get_Datetime.
                    list.Add(new KontingentDaten { Id = (Guid) functions.Check_NullValues(table.Rows[i]["ID"], "GUID"), sHotelId = functions.Check_NullValues(table.Rows[i]["HOTEL_ID"], "STRING").ToString(), iSortierung = Convert.ToInt32(functions.Check_NullValues(table.Rows[i]["SORTIERUNG"], "INT")), sBez = functions.Check_NullValues(table.Rows[i]["BEZEICHNUNG"], "STRING").ToString(), bAktiv = Convert.ToBoolean(functions.Check_NullValues(table.Rows[i]["AKTIV"], "BOOL")), sBuchungscode = functions.Check_NullValues(table.Rows[i]["BUCHUNGSCODE"], "STRING").ToString(), sVerfallsdatum = Convert.ToDateTime(functions.Check_NullValues(table.Rows[i]["VERFALLSDATUM"], "DATETIME")).ToString("dd.MM.yyyy") });
                }
                return list;
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the editable contingent, with the hotel's currency and a price list. Guid.Empty
        /// means that a new, unsaved contingent is being created.
        /// </summary>
        public KontingentDaten Get_Kontingent(Guid Id, string sUser, string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions functions2 = new SqlFunctions();
            try
            {
                Admin.Konfiguration.AllgemeinFunctions functions3 = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.Allgemein.EnumWaehrung currencyCode = functions3.Get_Waehrung(sHotelId);
                KontingentDaten kontingentDaten = new KontingentDaten {
                    L_P = new List<Preis>(),
                    enumWaehrung = currencyCode
                };
                // An existing contingent is loaded from the database. A new one gets default
                // prices and is not written yet.
                if (Id != Guid.Empty)
                {
                    DataTable table = functions2.Get_DataFromDatabase("select * from KONTINGENT where ID='" + Id.ToString() + "'");
                    // Fields are overwritten row by row, so if several rows matched, the last one
                    // would win. If no row matches, the object keeps its initial values.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        kontingentDaten.Id = (Guid) functions.Check_NullValues(table.Rows[i]["ID"], "GUID");
                        kontingentDaten.sHotelId = functions.Check_NullValues(table.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        kontingentDaten.bAktiv = Convert.ToBoolean(functions.Check_NullValues(table.Rows[i]["AKTIV"], "BOOL"));
                        kontingentDaten.sBez = functions.Check_NullValues(table.Rows[i]["BEZEICHNUNG"], "STRING").ToString();
                        kontingentDaten.iSortierung = Convert.ToInt32(functions.Check_NullValues(table.Rows[i]["SORTIERUNG"], "INT"));
                        kontingentDaten.sBuchungscode = functions.Check_NullValues(table.Rows[i]["BUCHUNGSCODE"], "STRING").ToString();
                        kontingentDaten.iMindestaufenthalt = Convert.ToInt32(functions.Check_NullValues(table.Rows[i]["MINDESTAUFENTHALT"], "INT"));
                        kontingentDaten.sVerfallsdatum = Convert.ToDateTime(functions.Check_NullValues(table.Rows[i]["VERFALLSDATUM"], "DATETIME")).ToString("dd.MM.yyyy");
                    }
                    // Check_Listen must run after Get_Preise, because it looks in L_P for
                    // categories without a price. Note that Check_Listen inserts the missing price
                    // rows into the database, so merely opening a contingent can write data.
                    this.Get_Preise(ref kontingentDaten, Id, sUser);
                    this.Check_Listen(ref kontingentDaten, sUser);
                }
                else
                {
                    // A fresh Guid is assigned and nothing is saved until Insert_Kontingent runs.
                    // Get_Preise still receives the original Guid.Empty, which sends it down the
                    // category branch. sHotelId is set just before that call because the branch
                    // reads it.
                    kontingentDaten.Id = Guid.NewGuid();
                    kontingentDaten.sHotelId = sHotelId;
                    this.Get_Preise(ref kontingentDaten, Id, sUser);
                }
                if (kontingentDaten.L_P != null)
                {
                    // Sorts by category name for display. The sort also places entries appended by
                    // Check_Listen among the stored ones instead of leaving them at the end.
                    kontingentDaten.L_P = kontingentDaten.L_P.OrderBy<Preis, string>(o => o.sBez).ToList<Preis>();
                }
                return kontingentDaten;
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns false when saving fails and true otherwise. A null argument writes nothing and
        /// also returns true, because the flag is never set. With bProtokoll false, no audit entry
        /// is written.
        /// </summary>
        public bool Insert_Kontingent(KontingentDaten KontingentDaten_Temp, string sUser, bool bProtokoll = true)
        {
            Functions functions = new Functions();
            SqlFunctions functions2 = new SqlFunctions();
            try
            {
                bool flag = false;
                if (KontingentDaten_Temp != null)
                {
                    // The flag is raised before any work and cleared only after Complete, so any
                    // path that skips Complete ends up returning false.
                    flag = true;
                    // Complete is reached only when the row insert and every price insert have
                    // returned without an exception. Leaving the scope without Complete rolls back
                    // the work enlisted in the transaction, and the outer catch then returns
                    // false.
                    using (TransactionScope scope = new TransactionScope())
                    {
                        string str = "insert KONTINGENT (ID, HOTEL_ID, AKTIV, BEZEICHNUNG, SORTIERUNG, BUCHUNGSCODE, MINDESTAUFENTHALT, VERFALLSDATUM, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + KontingentDaten_Temp.Id.ToString() + "', '" + functions.Check_Eingaben(KontingentDaten_Temp.sHotelId, true, -1) + "', '" + KontingentDaten_Temp.bAktiv.ToString() + "', '" + functions.Check_Eingaben(KontingentDaten_Temp.sBez, true, -1) + "', '" + KontingentDaten_Temp.iSortierung.ToString() + "', '" + functions.Check_Eingaben(KontingentDaten_Temp.sBuchungscode, true, -1) + "', '" + KontingentDaten_Temp.iMindestaufenthalt.ToString() + "', '" + functions.Get_Datetime(KontingentDaten_Temp.sVerfallsdatum).ToString() + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                        functions2.Save_DataToDatabase(str, false);
                        if (KontingentDaten_Temp.L_P != null)
                        {
                            for (int i = 0; i < KontingentDaten_Temp.L_P.Count; i++)
                            {
                                // Each price row gets a new Guid. The Preis objects' own Ids are
                                // not used, which matches the Guid.Empty Ids that Get_Preise gives
                                // to new prices.
                                functions.Insert_Preis(Guid.NewGuid(), KontingentDaten_Temp.Id, KontingentDaten_Temp.L_P[i].KId, "KONTINGENT_PREISE", "KONTINGENT_ID", KontingentDaten_Temp.L_P[i].dPreis, KontingentDaten_Temp.sHotelId, sUser);
                            }
                        }
                        scope.Complete();
                        flag = false;
                    }
                    // The audit entry is written after the scope has been disposed, so it is not
                    // part of the rolled-back work.
                    if (bProtokoll)
                    {
                        functions.Write_ProtokollDaten(new XmlSerializer(typeof(KontingentDaten)), KontingentDaten_Temp, "ERSTELLEN", "KontingentDaten", sUser, KontingentDaten_Temp.sHotelId, KontingentDaten_Temp.Id.ToString(), "");
                    }
                }
                return (!flag ? true : false);
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(KontingentDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Updates the row and then the prices in two independent try blocks without a transaction.
        /// If the row update fails, the prices are still updated, and either failure only makes the
        /// result false. The audit entry is written in both cases. A null argument returns true
        /// without touching anything.
        /// </summary>
        public bool Update_Kontingent(KontingentDaten KontingentDaten_Temp, string sUser)
        {
            Functions functions = new Functions();
            SqlFunctions functions2 = new SqlFunctions();
            try
            {
                bool flag = false;
                if (KontingentDaten_Temp != null)
                {
                    try
                    {
                        // Only the GEAENDERT_ audit columns are set. ERFASST_VON and ERFASST_DATUM
                        // keep their values from the insert.
                        string str = "update KONTINGENT set AKTIV='" + KontingentDaten_Temp.bAktiv.ToString() + "', BEZEICHNUNG='" + functions.Check_Eingaben(KontingentDaten_Temp.sBez, true, -1) + "', SORTIERUNG='" + KontingentDaten_Temp.iSortierung.ToString() + "', BUCHUNGSCODE='" + functions.Check_Eingaben(KontingentDaten_Temp.sBuchungscode, true, -1) + "', MINDESTAUFENTHALT='" + KontingentDaten_Temp.iMindestaufenthalt.ToString() + "', VERFALLSDATUM='" + functions.Get_Datetime(KontingentDaten_Temp.sVerfallsdatum).ToString() + "', GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + KontingentDaten_Temp.Id.ToString() + "'";
                        functions2.Save_DataToDatabase(str, false);
                    }
                    catch (Exception exception)
                    {
                        functions.Write_ProtokollFehler(KontingentDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                        flag = true;
                    }
                    try
                    {
                        // Update_Preise receives the whole object together with the price table
                        // name and works from its L_P list.
                        functions.Update_Preise(KontingentDaten_Temp, "KONTINGENT_PREISE", sUser);
                    }
                    catch (Exception exception2)
                    {
                        functions.Write_ProtokollFehler(KontingentDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception2.Message, exception2.StackTrace);
                        flag = true;
                    }
                    functions.Write_ProtokollDaten(new XmlSerializer(typeof(KontingentDaten)), KontingentDaten_Temp, "BEARBEITEN", "KontingentDaten", sUser, KontingentDaten_Temp.sHotelId, KontingentDaten_Temp.Id.ToString(), "");
                }
                return (!flag ? true : false);
            }
            catch (Exception exception3)
            {
                functions.Write_ProtokollFehler(KontingentDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception3.Message, exception3.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Removes only the KONTINGENT row matching the Id and then writes a LOESCHEN audit entry.
        /// This method issues no statement against KONTINGENT_PREISE. Errors are logged and
        /// rethrown.
        /// </summary>
        public void Delete_Kontingent(KontingentDaten KontingentDaten_Temp, string sUser)
        {
            Functions functions = new Functions();
            SqlFunctions functions2 = new SqlFunctions();
            try
            {
                if (KontingentDaten_Temp != null)
                {
                    functions2.Save_DataToDatabase("delete from KONTINGENT where ID='" + KontingentDaten_Temp.Id.ToString() + "'", false);
                    functions.Write_ProtokollDaten(new XmlSerializer(typeof(KontingentDaten)), KontingentDaten_Temp, "LOESCHEN", "KontingentDaten", sUser, KontingentDaten_Temp.sHotelId, KontingentDaten_Temp.Id.ToString(), "");
                }
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(KontingentDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends Preis entries to L_P, which must already exist because Get_Kontingent creates
        /// it. For a stored contingent, the entries come from its KONTINGENT_PREISE rows. For
        /// Guid.Empty, each category of the hotel gets a zero price.
        /// </summary>
        private void Get_Preise(ref KontingentDaten KontingentDaten_Temp, Guid KontingentId, string sUser)
        {
            Functions functions = new Functions();
            SqlFunctions functions2 = new SqlFunctions();
            try
            {
                if (KontingentId != Guid.Empty)
                {
                    DataTable table = functions2.Get_DataFromDatabase("select * from KONTINGENT_PREISE where KONTINGENT_ID='" + KontingentId.ToString() + "'");
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        Preis preis = new Preis();
                        // KATEGORIE_ID is used both as the price's category key and to look up its
                        // display name. That lookup uses the row's own HOTEL_ID rather than the
                        // contingent's.
                        functions.Add_Preis(ref preis, (Guid) functions.Check_NullValues(table.Rows[i]["ID"], "GUID"), (Guid) functions.Check_NullValues(table.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToDouble(functions.Check_NullValues(table.Rows[i]["PREIS"], "DOUBLE")), functions.Get_BezeichnungKategorieZumAnzeigen((Guid) functions.Check_NullValues(table.Rows[i]["KATEGORIE_ID"], "GUID"), functions.Check_NullValues(table.Rows[i]["HOTEL_ID"], "STRING").ToString(), sUser), functions.Check_NullValues(table.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        KontingentDaten_Temp.L_P.Add(preis);
                    }
                }
                else
                {
                    // The Preis Ids stay Guid.Empty and the German category name sBezDe is used.
                    // Nothing is stored here, because Insert_Kontingent later writes these prices
                    // with new Ids.
                    Admin.Konfiguration.KategorieFunctions functions3 = new Admin.Konfiguration.KategorieFunctions();
                    List<Admin.Konfiguration.Kategorie> list = functions3.Get_Kategorieliste(KontingentDaten_Temp.sHotelId, false, "");
                    if (list != null)
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            Preis preis2 = new Preis();
                            functions.Add_Preis(ref preis2, Guid.Empty, list[j].Id, 0.0, list[j].sBezDe, KontingentDaten_Temp.sHotelId);
                            KontingentDaten_Temp.L_P.Add(preis2);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(KontingentDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Makes sure L_P has a price for every current category of the hotel by inserting missing
        /// ones into KONTINGENT_PREISE at 0.0 and adding them to L_P. For example, with categories
        /// A, B and C and stored prices for A and C, only B is inserted.
        /// </summary>
        private void Check_Listen(ref KontingentDaten KontingentDaten_Temp, string sUser)
        {
            Functions functions = new Functions();
            try
            {
                Admin.Konfiguration.KategorieFunctions functions2 = new Admin.Konfiguration.KategorieFunctions();
                List<Admin.Konfiguration.Kategorie> ListKategorie_Temp = functions2.Get_Kategorieliste(KontingentDaten_Temp.sHotelId, false, "");
                if (ListKategorie_Temp != null)
                {
                    for (int i = 0; i < ListKategorie_Temp.Count; i++)
                    {
                        if (KontingentDaten_Temp.L_P.FirstOrDefault<Preis>(o => o.KId == ListKategorie_Temp[i].Id) == null)
                        {
                            // The same Guid is used for the database row and for the in-memory
                            // Preis, so a later Update_Preise can find the row.
                            Guid id = Guid.NewGuid();
                            functions.Insert_Preis(id, KontingentDaten_Temp.Id, ListKategorie_Temp[i].Id, "KONTINGENT_PREISE", "KONTINGENT_ID", 0.0, KontingentDaten_Temp.sHotelId, sUser);
                            Preis preis = new Preis();
                            functions.Add_Preis(ref preis, id, ListKategorie_Temp[i].Id, 0.0, ListKategorie_Temp[i].sBezDe, KontingentDaten_Temp.sHotelId);
                            KontingentDaten_Temp.L_P.Add(preis);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(KontingentDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Sets SORTIERUNG from the comma-separated id order held in sArrayIds of the first list
        /// element only. Each id gets its 1-based position. An id that matches no list item is
        /// skipped but still uses up its position. For example, "g2,gX,g1" with gX unknown gives g2
        /// the value 1 and g1 the value 3.
        /// </summary>
        public void Save_Sortierung(List<KontingentDaten> ListKontingent, string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions functions2 = new SqlFunctions();
            try
            {
                if ((ListKontingent != null) && (ListKontingent.Count > 0))
                {
                    // If sArrayIds is null, Split throws, and the error is logged and rethrown.
                    string[] strArray = ListKontingent[0].sArrayIds.Split(new char[] { ',' });
                    int index = 0;
                    while (index < strArray.Length)
                    {
                        // Both sides are trimmed so that spaces after commas do not matter.
                        // Guid.ToString produces lowercase hyphenated text, so ids written in
                        // another case or format do not match.
                        KontingentDaten daten = ListKontingent.FirstOrDefault<KontingentDaten>(o => o.Id.ToString().Trim() == strArray[index].Trim());
                        if (daten != null)
                        {
                            string str = "update KONTINGENT set SORTIERUNG='" + (index + 1).ToString() + "' where ID='" + daten.Id.ToString() + "'";
                            functions2.Save_DataToDatabase(str, false);
                        }
                        index++;
                    }
                }
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }
    }
}
