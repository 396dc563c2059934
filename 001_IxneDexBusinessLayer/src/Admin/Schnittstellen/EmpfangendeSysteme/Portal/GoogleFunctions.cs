/*
 * Keeps a per-system Google local feed XML file in step with the hotel data, and stores the
 * per-hotel Google interface settings. Create_NewHotelliste selects the licensed, non-deleted,
 * non-test hotels and passes each one to Edit_Hotelliste. Edit_Hotelliste loads the shared XML
 * file, adds, rebuilds or removes that one hotel's listing, and writes the whole file back.
 * Get_Google and InsertOrUpdateData read and write the SCHNITTSTELLE_GOOGLEHOTELS row together
 * with mappings and withheld availabilities, and deleting rates and availabilities follows when
 * the interface changes from active to inactive. Add_Vollmeldung queues at most one full-report
 * job per hotel, and the class itself holds no state.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Connect.Portal.Google;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    public class GoogleFunctions
    {
        public GoogleFunctions()
        {
        }

        /// <summary>
        /// Rebuilds the feed from the database by passing each selected hotel to Edit_Hotelliste as
        /// active, under a fixed base directory. Each call reads and rewrites the same file, so
        /// listings accumulate across the loop. Hotels already in the file but no longer selected
        /// are neither touched nor removed. Edit_Hotelliste logs and swallows its own errors, so
        /// one failing hotel does not stop the loop.
        /// </summary>
        public void Create_NewHotelliste(string sUser)
        {
            Functions masFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                // Flags are compared with the strings from bool.ToString(), that is 'True' and
                // 'False'. A NULL GELOESCHT counts as not deleted. IDs starting with TEST, DEMO or
                // MESSEDEMO, or ending with DEMO, are excluded.
                DataTable dtHotels = sqlFunctions.Get_DataFromDatabase("select HOTEL.HOTEL_ID from HOTEL inner join LIZENZEN on HOTEL.HOTEL_ID = LIZENZEN.HOTEL_ID where LIZENZEN.GOOGLE_HOTELS='" + true.ToString() + "' and (LIZENZEN.IBE='" + true.ToString() + "' or LIZENZEN.IBEV5='" + true.ToString() + "') and (HOTEL.GELOESCHT = '" + false.ToString() + "' or HOTEL.GELOESCHT IS NULL) and HOTEL.HOTEL_ID not like 'TEST%' and HOTEL.HOTEL_ID not like 'DEMO%' and HOTEL.HOTEL_ID not like '%DEMO' and HOTEL.HOTEL_ID not like 'MESSEDEMO%'");
                if (dtHotels != null)
                {
                    for (int i = 0; i < dtHotels.Rows.Count; i++)
                    {
                        string sHotelId = masFunctions.Check_NullValues(dtHotels.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        // Blank IDs are skipped, so no listing without an ID is created.
                        if (!string.IsNullOrWhiteSpace(sHotelId))
                        {
                            Edit_Hotelliste(sHotelId, true, "C:\\Daten\\", sUser);
                        }
                    }
                }
            }

            catch (Exception)
            {
                // Rethrows unchanged, so a failing query reaches the caller without being logged
                // here.
                throw;
            }
        }

        /// <summary>
        /// Adds or refreshes (bAktiv true) or removes (bAktiv false) one hotel's listing in the
        /// feed file under sPfad; sPfad must end with a directory separator because the file name
        /// is appended directly. Nothing happens unless the hotel has an IBE or IBEV5 licence and
        /// is not a demo account. Every exception is logged and swallowed, so callers never see a
        /// failure.
        /// </summary>
        public void Edit_Hotelliste(string sHotelId, bool bAktiv, string sPfad, string sUser)
        {
            Functions masFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            AllgemeinFunctions allgFunctions = new AllgemeinFunctions();
            AusstattungFunctions ausstFunctions = new AusstattungFunctions();
            LizenzFunctions lizFunctions = new LizenzFunctions();

            try
            {
                Lizenz lizenz_Temp = lizFunctions.Get_Lizenz(sHotelId, sUser, false);

                if (lizenz_Temp != null && (lizenz_Temp.bIbe || lizenz_Temp.bIbeV5))
                {
                    if (!masFunctions.Check_DemoAccount(sHotelId))
                    {
                        // All hotels share this one file, so each call is a read-modify-write of
                        // the whole feed.
                        string sFile = sPfad + "Google\\" + Common.sSystemNameGoogle + "_local.xml";

                        XmlSerializer serializer = new XmlSerializer(typeof(HotelList.Listings));
                        HotelList.Listings Hotelliste = new HotelList.Listings();
                        // The 'de' language applies only when no file exists yet; otherwise the
                        // deserialized object replaces this one, language included.
                        Hotelliste.Language = "de";

                        if (File.Exists(sFile))
                        {
                            string sLocalFile = File.ReadAllText(sFile);
                            Hotelliste = (HotelList.Listings)serializer.Deserialize(new StringReader(sLocalFile));
                        }

                        if (Hotelliste != null)
                        {
                            // Guarantees a list before FirstOrDefault and Add use it below.
                            if (Hotelliste.listing == null)
                            {
                                Hotelliste.listing = new List<HotelList.Listing>();
                            }

                            if (bAktiv == true)
                            {
                                Allgemein allgTemp = allgFunctions.Get_Allgemein(sHotelId);
                                AusstattungListe ausstTemp = ausstFunctions.Get_Ausstattung(sHotelId, sUser);

                                // If no general data is found, the listing is left as it was, but
                                // the file is still rewritten below.
                                if (allgTemp != null)
                                {
                                    // This lookup is exact and case-sensitive, unlike the removal
                                    // branch, which trims and ignores case.
                                    HotelList.Listing h = Hotelliste.listing.FirstOrDefault(o => o.Id == sHotelId);
                                    if (h == null)
                                    {
                                        h = new HotelList.Listing();
                                        Hotelliste.listing.Add(h);
                                    }
                                    // Components and phones are replaced rather than appended, so
                                    // repeated runs do not duplicate them. Other fields of an
                                    // existing listing keep their old values unless they are
                                    // overwritten below.
                                    h.Address.components = new List<HotelList.Component>();
                                    h.Phone = new List<HotelList.Phone>();

                                    h.Id = sHotelId;
                                    h.Address.format = "simple";

                                    h.Country = masFunctions.Get_Land(allgTemp.enumLand);
                                    // A blank name, street, city, postcode or phone is skipped, so
                                    // an existing name is kept when the new one is blank.
                                    if (!string.IsNullOrWhiteSpace(allgTemp.sHotelname)) h.Name = allgTemp.sHotelname;
                                    if (!string.IsNullOrWhiteSpace(allgTemp.sStrasse)) h.Address.components.Add(new HotelList.Component { Name = "addr1", Text = allgTemp.sStrasse });
                                    if (!string.IsNullOrWhiteSpace(allgTemp.sOrt)) h.Address.components.Add(new HotelList.Component { Name = "city", Text = allgTemp.sOrt });
                                    if (!string.IsNullOrWhiteSpace(allgTemp.sPlz)) h.Address.components.Add(new HotelList.Component { Name = "postal_code", Text = allgTemp.sPlz });

                                    if (!string.IsNullOrWhiteSpace(allgTemp.sTelefon)) h.Phone.Add(new HotelList.Phone { Typ = "main", Text = allgTemp.sTelefon });

                                    // Quotes are removed only for this test, so the test is true
                                    // exactly when the stored text has no comma.
                                    if (!allgTemp.sGpsDaten.Replace("\"", "").Contains(","))
                                    {
                                        if (allgTemp.sGpsDaten.Split('.').Length >= 4)
                                        {
                                            h.Latitude = allgTemp.sGpsDaten.Split('.')[0] + "." + allgTemp.sGpsDaten.Split('.')[1];
                                            h.Longitude = allgTemp.sGpsDaten.Split('.')[2] + "." + allgTemp.sGpsDaten.Split('.')[3];
                                        }
                                    }

                                    // Comma form: '47.123, 11.456' gives latitude '47.123' and
                                    // longitude '11.456'; only the longitude is trimmed. A comma
                                    // at position 0 matches neither branch, and then, as with too
                                    // few parts, an existing listing keeps its previous
                                    // coordinates.
                                    if (allgTemp.sGpsDaten.IndexOf(',') > 0)
                                    {
                                        h.Latitude = allgTemp.sGpsDaten.Substring(0, allgTemp.sGpsDaten.IndexOf(','));
                                        h.Longitude = allgTemp.sGpsDaten.Substring(allgTemp.sGpsDaten.IndexOf(',') + 1).Trim();
                                    }

                                    // Content is replaced as a whole only when there is equipment,
                                    // an image or a homepage. Otherwise an existing listing keeps
                                    // its previous Content.
                                    if (ausstTemp != null || !string.IsNullOrWhiteSpace(allgTemp.sHotelbildDateiname) || !string.IsNullOrWhiteSpace(allgTemp.sHomepage))
                                    {
                                        h.Content = new HotelList.Content();

                                        if (ausstTemp != null || !string.IsNullOrWhiteSpace(allgTemp.sHomepage))
                                        {
                                            h.Content.Attributes = new HotelList.Attributes();

                                            if (!string.IsNullOrWhiteSpace(allgTemp.sHomepage)) h.Content.Attributes.Website = allgTemp.sHomepage;

                                            // The attribute list is built only when equipment
                                            // entries exist. Each recognised column adds one
                                            // attribute whose value is Yes or No from its bAktiv
                                            // flag, and unrecognised columns are ignored.
                                            if (ausstTemp != null && ausstTemp.L_A != null)
                                            {
                                                h.Content.Attributes.Attribute = new List<HotelList.ClientAttribute>();
                                                string sHasBarOrLounge = "No";
                                                string sHasSpa = "No";

                                                for (int k = 0; k < ausstTemp.L_A.Count; k++)
                                                {
                                                    string sValue = "No";
                                                    if (ausstTemp.L_A[k].bAktiv == true) sValue = "Yes";

                                                    if (ausstTemp.L_A[k].sSpalte == "KLIMAANLAGE") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "air_conditioned", Text = sValue });
                                                    if (ausstTemp.L_A[k].sSpalte == "UEBERNACHTUNG_ALLINCLUSIVE") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "all_inclusive_available", Text = sValue });
                                                    if (ausstTemp.L_A[k].sSpalte == "TRANSFER_FLUGHAFEN") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_airport_shuttle", Text = sValue });
                                                    // Bar/lounge and spa each combine several columns.
                                                    // Their flag is set to Yes as soon as one of those
                                                    // columns appears in the list. The two attributes
                                                    // are added once after the loop, with No when none
                                                    // appeared.
                                                    if (ausstTemp.L_A[k].sSpalte == "BAR" || ausstTemp.L_A[k].sSpalte == "CLUB") sHasBarOrLounge = "Yes";
                                                    if (ausstTemp.L_A[k].sSpalte == "SAUNA" || ausstTemp.L_A[k].sSpalte == "MASSAGE" || ausstTemp.L_A[k].sSpalte == "GESICHTSBEHANDLUNG" || ausstTemp.L_A[k].sSpalte == "SOLARIUM" || ausstTemp.L_A[k].sSpalte == "HOTSTONE") sHasSpa = "Yes";
                                                    if (ausstTemp.L_A[k].sSpalte == "MEER") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_beach_access", Text = sValue });
                                                    if (ausstTemp.L_A[k].sSpalte == "FITNESSCENTER") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_fitness_center", Text = sValue });
                                                    if (ausstTemp.L_A[k].sSpalte == "GOLF") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_affiliated_golf_course", Text = sValue });
                                                    if (ausstTemp.L_A[k].sSpalte == "WHIRLPOOL") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_hot_tub", Text = sValue });
                                                    if (ausstTemp.L_A[k].sSpalte == "RESTAURANT") h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_restaurant", Text = sValue });
                                                }

                                                h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_bar_or_lounge", Text = sHasBarOrLounge });
                                                h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "has_spa", Text = sHasSpa });

                                                // A star value whose numeric value is 0 adds no
                                                // rating; otherwise the number is written, e.g. 4
                                                // becomes '4'.
                                                if ((int)allgTemp.enumAnzahlSterne != 0) h.Content.Attributes.Attribute.Add(new HotelList.ClientAttribute { Name = "star_rating", Text = ((int)allgTemp.enumAnzahlSterne).ToString() });
                                            }
                                        }

                                        if (!string.IsNullOrWhiteSpace(allgTemp.sHotelbildDateiname))
                                        {
                                            // Url and Link are the same address, built from the
                                            // hotel ID and the stored image file name, which also
                                            // serves as the title.
                                            h.Content.Image = new HotelList.Image { Type = "photo", Url = "https://ibe.booking-portal.example/Images/" + sHotelId + "/Hotelbild/" + allgTemp.sHotelbildDateiname, Link = "https://ibe.booking-portal.example/Images/" + sHotelId + "/Hotelbild/" + allgTemp.sHotelbildDateiname, Title = allgTemp.sHotelbildDateiname };
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Removal matches trimmed, case-insensitive IDs. A hotel not in
                                // the file leaves the feed unchanged, but the file is still
                                // rewritten.
                                HotelList.Listing h = Hotelliste.listing.FirstOrDefault(o => o.Id.Trim().ToUpper() == sHotelId.Trim().ToUpper());
                                if (h != null && !string.IsNullOrWhiteSpace(h.Id)) Hotelliste.listing.Remove(h);
                            }
                        }

                        // These prefixes are written as namespace declarations into the serialized
                        // output.
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                        ns.Add("noNamespaceSchemaLocation", "https://www.gstatic.com/localfeed/local_feed.xsd");

                        // The XML text built with these namespaces and UTF-8 then overwrites the
                        // whole file, even when no listing changed.
                        var xmlTemp = masFunctions.Get_ResponseXml(serializer, Hotelliste, ns, "UTF-8");
                        File.WriteAllText(sFile, xmlTemp);
                    }
                }
            }

            catch (Exception ex)
            {
                // Logged with hotel, class and method name, and not rethrown.
                masFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Records a quick-access entry for the Google area with action 'Edit' for this hotel and
        /// user; failures are only logged.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions masFunctions = new Functions();

            try
            {
                masFunctions.Set_Schnellzugriff(sHotelId, "Google", "Edit", "", "", sUser, "Google", "Google");
            }

            catch (Exception ex)
            {
                masFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the hotel's Google settings, or a new, inactive and unsaved settings object with
        /// a fresh ID when no row exists. Mappings are loaded only when sUser differs from
        /// sHotelId, ignoring case and surrounding spaces. Withheld availabilities are always
        /// attached. Errors are logged and rethrown.
        /// </summary>
        public Google Get_Google(string sHotelId, string sUser)
        {
            Functions masFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                Google g = new Google();
                g.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

                if (sHotelId.Trim().ToUpper() != sUser.Trim().ToUpper())
                {
                    // The mapping lists exist only in this case and stay null otherwise, so
                    // callers must check them.
                    g.L_K = new List<Mapping>();
                    g.L_MHS = new List<Mapping>();
                }

                string sSQL = "select * from SCHNITTSTELLE_GOOGLEHOTELS where HOTEL_ID='" + masFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dtDB = sqlFunctions.Get_DataFromDatabase(sSQL);

                if (dtDB.Rows.Count > 0)
                {
                    // Each row overwrites the previous values, so when one hotel has several rows
                    // the last row wins.
                    for (int j = 0; j < dtDB.Rows.Count; j++)
                    {
                        g.Id = (Guid)masFunctions.Check_NullValues(dtDB.Rows[j]["ID"], "GUID");
                        g.sHotelId = masFunctions.Check_NullValues(dtDB.Rows[j]["HOTEL_ID"], "STRING").ToString();
                        g.bAktiv = Convert.ToBoolean(masFunctions.Check_NullValues(dtDB.Rows[j]["AKTIV"], "BOOL").ToString());
                        g.sRateCodeStandard = masFunctions.Check_NullValues(dtDB.Rows[j]["RATECODE_STANDARD"], "STRING").ToString();
                    }
                }
                else
                {
                    // The new ID is not stored here. InsertOrUpdateData later inserts the row with
                    // it, and the lookups below already use it.
                    g.Id = Guid.NewGuid();
                    g.sHotelId = sHotelId;
                    g.bAktiv = false;
                    g.sRateCodeStandard = "";
                }

                if (sHotelId.Trim().ToUpper() != sUser.Trim().ToUpper())
                {
                    MappingFunctions mapFunctions = new MappingFunctions();
                    List<Mapping> listMappingsExternal = mapFunctions.Get_MappingListe(sHotelId, "GOOGLEHOTELS", g.Id.ToString());

                    g = masFunctions.Get_MappingKategorie(g, listMappingsExternal, mapFunctions, sHotelId, sUser, "GOOGLEHOTELS");
                    g = masFunctions.Get_MappingRatenGoogle(g, listMappingsExternal, mapFunctions, sHotelId, sUser, "GOOGLEHOTELS", true);
                }

                // Keyed by g.Id, so stored entries are found only for an existing row.
                g = masFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(g, sHotelId, "GOOGLEHOTELS", g.Id.ToString());

                return g;
            }

            catch (Exception ex)
            {
                masFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Updates the hotel's existing row by its ID, or inserts a new one, then saves withheld
        /// availabilities. It returns false if any of these steps failed. A null argument does
        /// nothing and returns true. A failed update or insert is logged and does not stop the
        /// later steps.
        /// </summary>
        public bool InsertOrUpdateData(Google Google_Temp, string sUser)
        {
            Functions masFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                bool bReturnFehler = false;

                if (Google_Temp != null)
                {
                    DataTable dtDB = sqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_GOOGLEHOTELS where HOTEL_ID='" + masFunctions.Check_Eingaben(Google_Temp.sHotelId, true, -1) + "'");

                    if (dtDB != null && dtDB.Rows.Count > 0)
                    {
                        bool bAktivAlt = false;
                        // The old AKTIV value is read before the update, so that a switch from
                        // active to inactive can be detected afterwards.
                        DataTable dtDBAlt = sqlFunctions.Get_DataFromDatabase("select AKTIV from SCHNITTSTELLE_GOOGLEHOTELS where HOTEL_ID='" + masFunctions.Check_Eingaben(Google_Temp.sHotelId, true, -1) + "'");
                        if (dtDBAlt.Rows.Count > 0)
                        {
                            bAktivAlt = Convert.ToBoolean(masFunctions.Check_NullValues(dtDBAlt.Rows[0]["AKTIV"], "BOOL").ToString());
                        }

                        try
                        {
                            // The row is matched by Google_Temp.Id, not by hotel ID, so the object
                            // must carry the ID loaded by Get_Google. Bools are written as 'True'
                            // or 'False', and the timestamp uses the current culture's format.
                            string sSQL = "update SCHNITTSTELLE_GOOGLEHOTELS set AKTIV='" + Google_Temp.bAktiv + "', RATECODE_STANDARD='" + masFunctions.Check_Eingaben(Google_Temp.sRateCodeStandard, true, -1).Trim() + "', GEAENDERT_VON='" + masFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Google_Temp.Id.ToString() + "'";
                            sqlFunctions.Save_DataToDatabase(sSQL, false);
                        }
                        catch (Exception ex)
                        {
                            masFunctions.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bReturnFehler = true;
                        }

                        // The change is logged even if the update failed.
                        masFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Google)), Google_Temp, "BEARBEITEN", "Schnittstelle_GoogleHotels", sUser, Google_Temp.sHotelId, Google_Temp.Id.ToString(), "");

                        // Only a change from active to inactive deletes all rates and
                        // availabilities for the hotel. Switching on, or saving with the same
                        // state, leaves them in place.
                        if (Google_Temp.bAktiv != bAktivAlt)
                        {
                            if (!Google_Temp.bAktiv)
                            {
                                // Verfuegbarkeiten und Raten entfernen
                                var invCountNotifFunctionsRemove = new OTA_HotelInvCountNotifRQFunctions();
                                var rateAmountNotifFunctionsRemove = new OTA_HotelRateAmountNotifRQFunctions();

                                rateAmountNotifFunctionsRemove.Delete_AllRates(Google_Temp.sHotelId, sUser);
                                invCountNotifFunctionsRemove.Delete_AlleVerfuegbarkeiten(Google_Temp);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // Uses the ID that Get_Google generated for a hotel without a row.
                            string sSQL = "insert SCHNITTSTELLE_GOOGLEHOTELS (ID, HOTEL_ID, AKTIV, RATECODE_STANDARD, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Google_Temp.Id.ToString() + "', '" + masFunctions.Check_Eingaben(Google_Temp.sHotelId, true, -1) + "', '" + Google_Temp.bAktiv + "', '" + masFunctions.Check_Eingaben(Google_Temp.sRateCodeStandard, true, -1).Trim() + "', '" + masFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                            sqlFunctions.Save_DataToDatabase(sSQL, false);
                        }
                        catch (Exception ex)
                        {
                            masFunctions.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bReturnFehler = true;
                        }

                        masFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Google)), Google_Temp, "ERSTELLEN", "Schnittstelle_GoogleHotels", sUser, Google_Temp.sHotelId, Google_Temp.Id.ToString(), "");
                    }

                    // Runs after both update and insert; a false result marks the whole save as
                    // failed.
                    if (!masFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(Google_Temp, Google_Temp.sHotelId, "GOOGLEHOTELS", sUser, Google_Temp.Id.ToString()))
                    {
                        bReturnFehler = true;
                    }
                }

                if (bReturnFehler)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            catch (Exception ex)
            {
                // Unexpected errors are logged and reported as false.
                masFunctions.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Queues a full-report job for Google for the hotel unless one with the same type, system
        /// and hotel already exists, so repeated calls add at most one. A null ID is ignored.
        /// Errors are logged and rethrown.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions masFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                if (sHotelId != null)
                {
                    DataTable dtJobs = sqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='GOOGLEHOTELS' and HOTEL_ID='" + masFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
                    if (dtJobs == null || dtJobs.Rows.Count == 0)
                    {
                        string sSQL = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'GOOGLEHOTELS', '" + masFunctions.Check_Eingaben(sHotelId, true, -1) + "')";
                        sqlFunctions.Save_DataToDatabase(sSQL, false);
                    }
                }
            }

            catch (Exception ex)
            {
                masFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
