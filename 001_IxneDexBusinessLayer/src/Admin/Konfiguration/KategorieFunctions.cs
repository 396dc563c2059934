/*
 * Reads, creates, changes and deletes a hotel's room categories in the KATEGORIE table, together
 * with each category's meal-plan links in KATEGORIE_VERPFLEGUNG. Both read paths turn rows into
 * Kategorie objects through Get_KategorieAusZeile. Get_Kategorie also builds the meal-plan list
 * that Update_Kategorie later writes back, so entries read with an empty Id become inserts on
 * save. Read methods log an error and rethrow it, while the three write methods log it and return
 * false. Update and delete run their SQL statements inside a TransactionScope, and audit records
 * are written only after the scope has completed.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Liest, speichert und löscht die Zimmerkategorien eines Hotels (Tabelle KATEGORIE mit
    /// KATEGORIE_VERPFLEGUNG). Fehler werden protokolliert und weitergegeben, beim Speichern und
    /// Löschen wird false zurückgegeben.
    /// </summary>
    public class KategorieFunctions
    {
        /// <summary>
        /// Konstruktor Klasse KategorieFunctions
        /// </summary>
        public KategorieFunctions()
        {
        }

        /// <summary>
        /// Gibt die Liste der Kategorien des Hotels in der gespeicherten Sortierung zurück
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="bBilder">true: die Bilder der Kategorie aus sPfad holen</param>
        /// <param name="sPfad">Bildverzeichnis des Hotels</param>
        /// <returns></returns>
        public List<Kategorie> Get_Kategorieliste(string sHotelId, bool bBilder = false, string sPfad = "")
        {
            // Each public method creates its own helper instances, so no state is shared between
            // calls or between methods of this class.
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                List<Kategorie> ListKategorie_Temp = new List<Kategorie>();
                // The hotline flag is looked up once per hotel and handed to every row, instead of
                // being queried again for each category.
                bool bHotlineV4Aktiv = objFunctions.Check_HotlineV4Aktiv(sHotelId);

                // Rows come back in SORTIERUNG order, and the list keeps that order. A hotel with
                // no categories yields an empty list, not null.
                DataTable dtKategorie = objSqlFunctions.Get_DataFromDatabase("select * from KATEGORIE where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                // Each row index is passed to Get_KategorieAusZeile, which reads that row's
                // columns together with its name and description texts.
                for (int i = 0; i < dtKategorie.Rows.Count; i++)
                {
                    Kategorie Kategorie_Temp = Get_KategorieAusZeile(dtKategorie, i, bHotlineV4Aktiv);
                    // Images are loaded only on request, because each call to Get_BilderListe is
                    // made per category with that category's Id and the given folder.
                    if (bBilder)
                    {
                        Kategorie_Temp.L_B = objFunctions.Get_BilderListe(Kategorie_Temp.Id, sPfad, sHotelId);
                    }
                    ListKategorie_Temp.Add(Kategorie_Temp);
                }

                // The categories returned here have no meal-plan list filled in; only
                // Get_Kategorie builds L_V.
                return ListKategorie_Temp;
            }
            catch (Exception e)
            {
                // The error is logged under the requested hotel Id and then rethrown unchanged, so
                // callers of this read method must handle the exception themselves.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Gibt die Kategorie mit Verpflegungen (und Bildern, wenn sPfad angegeben) zurück.
        /// Eine leere Id gibt eine neue Kategorie des Hotels zurück.
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="sPfad">Bildverzeichnis des Hotels, leer = ohne Bilder</param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public Kategorie Get_Kategorie(Guid Id, string sPfad, string sHotelId)
        {
            // With an empty Id, or an Id that has no row, the result is the blank category built
            // below: it carries only the hotel Id and empty meal-plan and image lists.
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // This blank object is what callers receive for a new category, so both lists are
                // non-null from the start.
                Kategorie Kategorie_Temp = new Kategorie
                {
                    sHotelId = sHotelId,
                    L_V = new List<Verpflegungen>(),
                    L_B = new List<Bild>()
                };

                // Guid.Empty marks a category that has not been saved yet, so no query is made for
                // it.
                if (Id != Guid.Empty)
                {
                    // The query filters by ID only, not by hotel, so the hotel of the result comes
                    // from the row itself.
                    DataTable dtKategorie = objSqlFunctions.Get_DataFromDatabase("select * from KATEGORIE where ID='" + Id + "'");
                    if (dtKategorie.Rows.Count > 0)
                    {
                        // Replacing the object discards the blank instance, so sHotelId is now
                        // taken from the row's HOTEL_ID. The surcharge query below uses that
                        // value, not the sHotelId parameter.
                        Kategorie_Temp = Get_KategorieAusZeile(dtKategorie, 0, objFunctions.Check_HotlineV4Aktiv(sHotelId));
                        // The lists are created again because the object read from the row does
                        // not come with them set.
                        Kategorie_Temp.L_V = new List<Verpflegungen>();
                        Kategorie_Temp.L_B = new List<Bild>();

                        // Je HP/VP-Zuschlag des Hotels ein Eintrag; ohne Zeile in KATEGORIE_VERPFLEGUNG
                        // ist er inaktiv und hat eine leere Id
                        DataTable dtZuschlag = objSqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE where HOTEL_ID='" + objFunctions.Check_Eingaben(Kategorie_Temp.sHotelId, true, -1) + "' order by SORTIERUNG");
                        DataTable dtVerpflegung = objSqlFunctions.Get_DataFromDatabase("select * from KATEGORIE_VERPFLEGUNG where KATEGORIE_ID='" + Id + "'");
                        // Example: the hotel has three surcharges and the category has rows for
                        // two of them. L_V then gets three entries in surcharge SORTIERUNG order,
                        // and the third has Id Guid.Empty and bAktiv false.
                        for (int i = 0; i < dtZuschlag.Rows.Count; i++)
                        {
                            // VId is the surcharge's own Id. KATEGORIE_VERPFLEGUNG links to it
                            // through VERPFLEGUNG_ID.
                            Guid VId = (Guid)objFunctions.Check_NullValues(dtZuschlag.Rows[i]["ID"], "GUID");
                            // The lookup runs against the rows already loaded for this category,
                            // so no query is made per surcharge. If there are duplicate link rows,
                            // only the first one is used.
                            DataRow[] drVerpflegung = dtVerpflegung.Select("VERPFLEGUNG_ID='" + VId + "'");
                            // An empty Id here tells Update_Kategorie to insert a new link row for
                            // this surcharge when the category is saved.
                            Kategorie_Temp.L_V.Add(new Verpflegungen
                            {
                                Id = drVerpflegung.Length > 0 ? (Guid)objFunctions.Check_NullValues(drVerpflegung[0]["ID"], "GUID") : Guid.Empty,
                                sHotelId = Kategorie_Temp.sHotelId,
                                VId = VId,
                                sBez = objFunctions.Get_BezeichnungZumAnzeigen(dtZuschlag, i),
                                sMapping = objFunctions.Check_NullValues(dtZuschlag.Rows[i]["MAPPING"], "STRING").ToString(),
                                bAktiv = drVerpflegung.Length > 0 && Convert.ToBoolean(objFunctions.Check_NullValues(drVerpflegung[0]["AKTIV"], "BOOL"))
                            });
                        }

                        // Images are read only for a category found in the database; a blank
                        // category keeps its empty image list.
                        if (!string.IsNullOrWhiteSpace(sPfad))
                        {
                            Kategorie_Temp.L_B = objFunctions.Get_BilderListe(Kategorie_Temp.Id, sPfad, sHotelId);
                        }
                    }
                }

                // Both the loaded and the blank category pass through this call, and its result,
                // cast back to Kategorie, is what gets returned.
                Kategorie_Temp = (Kategorie)objFunctions.Get_AktiveSprachen(Kategorie_Temp, sHotelId);
                return Kategorie_Temp;
            }
            catch (Exception e)
            {
                // As in the list read, the error is logged and rethrown rather than turned into a
                // return value.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Speichert die neue Kategorie in der Datenbank; eine leere Id wird neu vergeben.
        /// Gibt true wenn erfolgreich
        /// </summary>
        /// <param name="Kategorie_Temp"></param>
        /// <param name="sUser"></param>
        /// <param name="bProtokoll"></param>
        public bool Insert_Kategorie(Kategorie Kategorie_Temp, string sUser, bool bProtokoll = true)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // A null category is rejected without logging, returning false like any other
                // failure.
                if (Kategorie_Temp == null)
                {
                    return false;
                }
                // The new Id is written into the caller's object, so after the call the caller can
                // read the Id under which the row was stored. If the insert then fails, the object
                // keeps this Id anyway.
                if (Kategorie_Temp.Id == Guid.Empty)
                {
                    Kategorie_Temp.Id = Guid.NewGuid();
                }

                // Texte laufen über Check_Eingaben, alle anderen Werte sind Guid, Zahl oder bool.
                string sql = "insert KATEGORIE (ID, HOTEL_ID, SORTIERUNG, MAPPING, ANZAHL_ZIMMER, BELEGUNG_MIN, BELEGUNG_STD, BELEGUNG_MAX, KINDER_MAX, PREISGESTALTUNG, " +
                    "EINZELBETT, DOPPELBETT, KING_SIZE_BETT, ALLERGIKERBETTWAESCHE, DUSCHE, BADEWANNE, WHIRLPOOL, BALKON, TERRASSE, RAUCHERZIMMER, NICHTRAUCHERZIMMER, SITZBEREICH, " +
                    "FERNSEHER, INTERNET, KLIMAANLAGE, SAFE, MINIBAR, KAFFEEMASCHINE, WASSERKOCHER, KUECHE, KUEHLSCHRANK, WASCHMASCHINE, SPUELMASCHINE, MIKROWELLE, BARRIEREFREI, FOEHN, SAUNA, " +
                    objFunctions.Get_BezeichnungSqlInsert(true) + ", " + objFunctions.Get_BeschreibungSqlInsert(true) + ", GEAENDERT_VON, GEAENDERT_DATUM) values(" +
                    "'" + Kategorie_Temp.Id + "', " +
                    "'" + objFunctions.Check_Eingaben(Kategorie_Temp.sHotelId, true, -1) + "', " +
                    "'" + Kategorie_Temp.iSortierung + "', " +
                    "'" + objFunctions.Check_Eingaben(Kategorie_Temp.sMapping, true, -1) + "', " +
                    "'" + Kategorie_Temp.iAnzZimmer + "', " +
                    "'" + Kategorie_Temp.iMin + "', " +
                    "'" + Kategorie_Temp.iStd + "', " +
                    "'" + Kategorie_Temp.iMax + "', " +
                    "'" + Kategorie_Temp.iKinderMax + "', " +
                    "'" + (int)Kategorie_Temp.enumPreisArt + "', " +
                    "'" + Kategorie_Temp.bEinzelbett + "', '" + Kategorie_Temp.bDoppelbett + "', '" + Kategorie_Temp.bKingSizeBett + "', '" + Kategorie_Temp.bAllergikerbettwaesche + "', " +
                    "'" + Kategorie_Temp.bDusche + "', '" + Kategorie_Temp.bBadewanne + "', '" + Kategorie_Temp.bWhirlpool + "', '" + Kategorie_Temp.bBalkon + "', " +
                    "'" + Kategorie_Temp.bTerrasse + "', '" + Kategorie_Temp.bRaucherzimmer + "', '" + Kategorie_Temp.bNichtraucherzimmer + "', '" + Kategorie_Temp.bSitzbereich + "', " +
                    "'" + Kategorie_Temp.bFernseher + "', '" + Kategorie_Temp.bInternet + "', '" + Kategorie_Temp.bKlimaanlage + "', '" + Kategorie_Temp.bSafe + "', " +
                    "'" + Kategorie_Temp.bMinibar + "', '" + Kategorie_Temp.bKaffeemaschine + "', '" + Kategorie_Temp.bWasserkocher + "', '" + Kategorie_Temp.bKueche + "', " +
                    "'" + Kategorie_Temp.bKuehlschrank + "', '" + Kategorie_Temp.bWaschmaschine + "', '" + Kategorie_Temp.bSpuelmaschine + "', '" + Kategorie_Temp.bMikrowelle + "', " +
                    "'" + Kategorie_Temp.bBarrierefrei + "', '" + Kategorie_Temp.bFoehn + "', '" + Kategorie_Temp.bSauna + "', " +
                    objFunctions.Get_SqlBezeichnung(Kategorie_Temp) + ", " + objFunctions.Get_SqlBeschreibung(Kategorie_Temp) + ", " +
                    "'" + objFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                    "'" + DateTime.Now + "')";
                // Only the KATEGORIE row is written here; L_V is not saved by this method, so
                // meal-plan links appear once Update_Kategorie runs with entries whose Id is
                // empty.
                objSqlFunctions.Save_DataToDatabase(sql, false);

                // Passing false skips the audit record. The row is written either way.
                if (bProtokoll)
                {
                    // The audit entry serializes the whole category, including the Id that may
                    // have been assigned above.
                    objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Kategorie)), Kategorie_Temp, "ERSTELLEN", "Kategorie", sUser, Kategorie_Temp.sHotelId, Kategorie_Temp.Id.ToString());
                }
                return true;
            }
            catch (Exception e)
            {
                // The null-conditional keeps the logging call itself from throwing when the
                // argument was null.
                objFunctions.Write_ProtokollFehler(Kategorie_Temp?.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Unlike the read methods, the error is swallowed here and the caller sees only
                // false.
                return false;
            }
        }

        /// <summary>
        /// Speichert die geänderte Kategorie und ihre Verpflegungen (L_V: vorhandene Zeilen werden
        /// geändert, Einträge mit leerer Id angelegt). Gibt true wenn erfolgreich
        /// </summary>
        /// <param name="Kategorie_Temp"></param>
        /// <param name="sUser"></param>
        public bool Update_Kategorie(Kategorie Kategorie_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // An update needs an existing Id; a category with Guid.Empty has never been
                // inserted and is rejected with false.
                if (Kategorie_Temp == null || Kategorie_Temp.Id == Guid.Empty)
                {
                    return false;
                }

                // The category update and all link inserts and updates are meant to succeed or
                // fail together. If an exception leaves the block before Complete, disposing the
                // scope rolls the ambient transaction back, for every connection that has joined
                // it.
                using (System.Transactions.TransactionScope scope = new System.Transactions.TransactionScope())
                {
                    // Texte laufen über Check_Eingaben, alle anderen Werte sind Zahl oder bool.
                    string sql = "update KATEGORIE set " +
                        "SORTIERUNG='" + Kategorie_Temp.iSortierung + "', " +
                        "MAPPING='" + objFunctions.Check_Eingaben(Kategorie_Temp.sMapping, true, -1) + "', " +
                        "ANZAHL_ZIMMER='" + Kategorie_Temp.iAnzZimmer + "', " +
                        "BELEGUNG_MIN='" + Kategorie_Temp.iMin + "', " +
                        "BELEGUNG_STD='" + Kategorie_Temp.iStd + "', " +
                        "BELEGUNG_MAX='" + Kategorie_Temp.iMax + "', " +
                        "KINDER_MAX='" + Kategorie_Temp.iKinderMax + "', " +
                        "PREISGESTALTUNG='" + (int)Kategorie_Temp.enumPreisArt + "', " +
                        "EINZELBETT='" + Kategorie_Temp.bEinzelbett + "', DOPPELBETT='" + Kategorie_Temp.bDoppelbett + "', KING_SIZE_BETT='" + Kategorie_Temp.bKingSizeBett + "', " +
                        "ALLERGIKERBETTWAESCHE='" + Kategorie_Temp.bAllergikerbettwaesche + "', DUSCHE='" + Kategorie_Temp.bDusche + "', BADEWANNE='" + Kategorie_Temp.bBadewanne + "', " +
                        "WHIRLPOOL='" + Kategorie_Temp.bWhirlpool + "', BALKON='" + Kategorie_Temp.bBalkon + "', TERRASSE='" + Kategorie_Temp.bTerrasse + "', " +
                        "RAUCHERZIMMER='" + Kategorie_Temp.bRaucherzimmer + "', NICHTRAUCHERZIMMER='" + Kategorie_Temp.bNichtraucherzimmer + "', SITZBEREICH='" + Kategorie_Temp.bSitzbereich + "', " +
                        "FERNSEHER='" + Kategorie_Temp.bFernseher + "', INTERNET='" + Kategorie_Temp.bInternet + "', KLIMAANLAGE='" + Kategorie_Temp.bKlimaanlage + "', " +
                        "SAFE='" + Kategorie_Temp.bSafe + "', MINIBAR='" + Kategorie_Temp.bMinibar + "', KAFFEEMASCHINE='" + Kategorie_Temp.bKaffeemaschine + "', " +
                        "WASSERKOCHER='" + Kategorie_Temp.bWasserkocher + "', KUECHE='" + Kategorie_Temp.bKueche + "', KUEHLSCHRANK='" + Kategorie_Temp.bKuehlschrank + "', " +
                        "WASCHMASCHINE='" + Kategorie_Temp.bWaschmaschine + "', SPUELMASCHINE='" + Kategorie_Temp.bSpuelmaschine + "', MIKROWELLE='" + Kategorie_Temp.bMikrowelle + "', " +
                        "BARRIEREFREI='" + Kategorie_Temp.bBarrierefrei + "', FOEHN='" + Kategorie_Temp.bFoehn + "', SAUNA='" + Kategorie_Temp.bSauna + "', " +
                        objFunctions.Get_BezeichnungSqlUpdate(Kategorie_Temp) + ", " + objFunctions.Get_BeschreibungSqlUpdate(Kategorie_Temp) + ", " +
                        "GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                        "GEAENDERT_DATUM='" + DateTime.Now + "' " +
                        "where ID='" + Kategorie_Temp.Id + "'";
                    // Values are embedded as text. bool properties become their ToString text,
                    // True or False, and DateTime.Now is formatted by the current culture.
                    objSqlFunctions.Save_DataToDatabase(sql, false);

                    // A null L_V leaves the existing link rows untouched; only the category row is
                    // changed.
                    if (Kategorie_Temp.L_V != null)
                    {
                        foreach (Verpflegungen Verpflegung_Temp in Kategorie_Temp.L_V)
                        {
                            // Entries loaded from an existing link row keep its Id, so only the
                            // AKTIV flag and the change fields are updated.
                            if (Verpflegung_Temp.Id != Guid.Empty)
                            {
                                objSqlFunctions.Save_DataToDatabase("update KATEGORIE_VERPFLEGUNG set AKTIV='" + Verpflegung_Temp.bAktiv + "', GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Verpflegung_Temp.Id + "'", false);
                            }
                            else
                            {
                                // The new Id is stored in the entry, so saving the same object
                                // again updates this row instead of inserting a second one.
                                Verpflegung_Temp.Id = Guid.NewGuid();
                                // The link row records the hotel, the category, the surcharge
                                // (VId) and the active flag. The creating and changing user are
                                // both set to sUser.
                                objSqlFunctions.Save_DataToDatabase("insert KATEGORIE_VERPFLEGUNG (ID, HOTEL_ID, KATEGORIE_ID, VERPFLEGUNG_ID, AKTIV, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Verpflegung_Temp.Id + "', '" + objFunctions.Check_Eingaben(Kategorie_Temp.sHotelId, true, -1) + "', '" + Kategorie_Temp.Id + "', '" + Verpflegung_Temp.VId + "', '" + Verpflegung_Temp.bAktiv + "', '" + objFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + objFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')", false);
                            }
                        }
                    }

                    // Without this call every statement in the scope is rolled back when the scope
                    // is disposed.
                    scope.Complete();
                }

                // The audit record is written after the transaction has committed. If it throws,
                // the catch returns false even though the data is already saved.
                objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Kategorie)), Kategorie_Temp, "BEARBEITEN", "Kategorie", sUser, Kategorie_Temp.sHotelId, Kategorie_Temp.Id.ToString());
                return true;
            }
            catch (Exception e)
            {
                // Kategorie_Temp is not null here, because the null case returned before any code
                // that could throw.
                objFunctions.Write_ProtokollFehler(Kategorie_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Löscht die Kategorie mit ihren Verpflegungen und, wenn sPfad angegeben, ihrem
        /// Bildverzeichnis. Gibt true wenn erfolgreich
        /// </summary>
        /// <param name="Kategorie_Temp"></param>
        /// <param name="sPfad">Bildverzeichnis des Hotels, leer = Bilder bleiben</param>
        /// <param name="sUser"></param>
        public bool Delete_Kategorie(Kategorie Kategorie_Temp, string sPfad, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // Deletion is keyed only on Id, so a category without one cannot be deleted and
                // false is returned.
                if (Kategorie_Temp == null || Kategorie_Temp.Id == Guid.Empty)
                {
                    return false;
                }

                // Both deletes commit together, so a category is never removed while its link rows
                // remain, or the other way round, inside the transaction.
                using (System.Transactions.TransactionScope scope = new System.Transactions.TransactionScope())
                {
                    // Link rows are removed first, so no KATEGORIE_VERPFLEGUNG row is left
                    // pointing at a category that no longer exists.
                    objSqlFunctions.Save_DataToDatabase("delete from KATEGORIE_VERPFLEGUNG where KATEGORIE_ID='" + Kategorie_Temp.Id + "'", false);
                    // Only the row with this Id is removed, with no check on the hotel.
                    objSqlFunctions.Save_DataToDatabase("delete from KATEGORIE where ID='" + Kategorie_Temp.Id + "'", false);
                    scope.Complete();
                }

                // The image folder is sPfad plus a backslash plus the category Id. It is touched
                // only after the database delete has committed, so a failed delete leaves the
                // images in place.
                if (!string.IsNullOrWhiteSpace(sPfad) && System.IO.Directory.Exists(sPfad + "\\" + Kategorie_Temp.Id))
                {
                    // The recursive delete also removes subfolders and files. If it throws, the
                    // method returns false although the rows are already gone.
                    System.IO.Directory.Delete(sPfad + "\\" + Kategorie_Temp.Id, true);
                }

                // The audit entry serializes the object as the caller passed it, not as it was
                // stored, since nothing is read back before deleting.
                objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Kategorie)), Kategorie_Temp, "LOESCHEN", "Kategorie", sUser, Kategorie_Temp.sHotelId, Kategorie_Temp.Id.ToString());
                return true;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(Kategorie_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Liest eine Zeile der Tabelle KATEGORIE in eine Kategorie
        /// </summary>
        private Kategorie Get_KategorieAusZeile(DataTable dtKategorie, int i, bool bHotlineV4Aktiv)
        {
            // Shared by Get_Kategorieliste and Get_Kategorie. It reads row i of the given table
            // and sets no meal-plan or image lists.
            Functions objFunctions = new Functions();

            // Every column value goes through Check_NullValues with its type name before
            // conversion. The price type is cast straight from that result to
            // Kategorie.EnumPreisArt.
            Kategorie Kategorie_Temp = new Kategorie
            {
                Id = (Guid)objFunctions.Check_NullValues(dtKategorie.Rows[i]["ID"], "GUID"),
                sHotelId = objFunctions.Check_NullValues(dtKategorie.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                iSortierung = Convert.ToInt32(objFunctions.Check_NullValues(dtKategorie.Rows[i]["SORTIERUNG"], "INT")),
                sMapping = objFunctions.Check_NullValues(dtKategorie.Rows[i]["MAPPING"], "STRING").ToString(),
                iAnzZimmer = Convert.ToInt32(objFunctions.Check_NullValues(dtKategorie.Rows[i]["ANZAHL_ZIMMER"], "INT")),
                iMin = Convert.ToInt32(objFunctions.Check_NullValues(dtKategorie.Rows[i]["BELEGUNG_MIN"], "INT")),
                iStd = Convert.ToInt32(objFunctions.Check_NullValues(dtKategorie.Rows[i]["BELEGUNG_STD"], "INT")),
                iMax = Convert.ToInt32(objFunctions.Check_NullValues(dtKategorie.Rows[i]["BELEGUNG_MAX"], "INT")),
                iKinderMax = Convert.ToInt32(objFunctions.Check_NullValues(dtKategorie.Rows[i]["KINDER_MAX"], "INT")),
                enumPreisArt = (Kategorie.EnumPreisArt)objFunctions.Check_NullValues(dtKategorie.Rows[i]["PREISGESTALTUNG"], "INT"),
                bEinzelbett = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["EINZELBETT"], "BOOL")),
                bDoppelbett = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["DOPPELBETT"], "BOOL")),
                bKingSizeBett = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["KING_SIZE_BETT"], "BOOL")),
                bAllergikerbettwaesche = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["ALLERGIKERBETTWAESCHE"], "BOOL")),
                bDusche = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["DUSCHE"], "BOOL")),
                bBadewanne = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["BADEWANNE"], "BOOL")),
                bWhirlpool = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["WHIRLPOOL"], "BOOL")),
                bBalkon = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["BALKON"], "BOOL")),
                bTerrasse = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["TERRASSE"], "BOOL")),
                bRaucherzimmer = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["RAUCHERZIMMER"], "BOOL")),
                bNichtraucherzimmer = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["NICHTRAUCHERZIMMER"], "BOOL")),
                bSitzbereich = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["SITZBEREICH"], "BOOL")),
                bFernseher = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["FERNSEHER"], "BOOL")),
                bInternet = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["INTERNET"], "BOOL")),
                bKlimaanlage = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["KLIMAANLAGE"], "BOOL")),
                bSafe = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["SAFE"], "BOOL")),
                bMinibar = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["MINIBAR"], "BOOL")),
                bKaffeemaschine = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["KAFFEEMASCHINE"], "BOOL")),
                bWasserkocher = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["WASSERKOCHER"], "BOOL")),
                bKueche = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["KUECHE"], "BOOL")),
                bKuehlschrank = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["KUEHLSCHRANK"], "BOOL")),
                bWaschmaschine = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["WASCHMASCHINE"], "BOOL")),
                bSpuelmaschine = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["SPUELMASCHINE"], "BOOL")),
                bMikrowelle = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["MIKROWELLE"], "BOOL")),
                bBarrierefrei = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["BARRIEREFREI"], "BOOL")),
                bFoehn = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["FOEHN"], "BOOL")),
                bSauna = Convert.ToBoolean(objFunctions.Check_NullValues(dtKategorie.Rows[i]["SAUNA"], "BOOL")),
                bHotlineV4Aktiv = bHotlineV4Aktiv
            };
            // The name texts are read from the same row through a helper that returns a Kategorie
            // directly.
            Kategorie_Temp = objFunctions.Get_BezeichnungFuerEdit(Kategorie_Temp, dtKategorie, i);
            // The description helper returns a more general type, so its result is cast back to
            // Kategorie before it is returned.
            Kategorie_Temp = (Kategorie)objFunctions.Get_BeschreibungFuerEdit(Kategorie_Temp, dtKategorie, i);
            return Kategorie_Temp;
        }
    }
}
