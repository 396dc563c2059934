/*
 * Shared helper methods for the business layer, grouped into input checks, database lookups, image
 * lists, availability checks and UI culture setup. The input checks sanitise or parse strings and
 * report success as a bool, and the lookups embed their sanitised values into SQL sent through
 * SqlFunctions. The availability checks walk a booking's rooms and split each stay into
 * calendar-year pieces. Every piece goes to the matching per-year Get_ method, and the Update_
 * counterpart runs only when all pieces are available. Most methods report errors to
 * Write_ProtokollFehler and then either rethrow or return a neutral value, so the exception
 * behaviour differs per method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

using IxneDex.Database;


namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Returns the trailing lines of a text file, with iAnzahl passed straight to the Tail
        /// extension. If the file does not exist, or an exception is caught, it returns null rather
        /// than an empty sequence, so callers must check for null.
        /// </summary>
        public IEnumerable<string> Get_LinesOfFile(string sPfad, int iAnzahl)
        {
            try
            {
                if (File.Exists(sPfad))
                {
                    // File.ReadLines reads lazily, and Tail selects the lines from that sequence;
                    // the whole file is never loaded into an array here.
                    return File.ReadLines(sPfad).Tail(iAnzahl);
                }
            }
            catch (Exception ex)
            {
                // No hotel is known at this point, so the log entry gets an empty hotel id.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Treats a hotel id as a demo or test account by its prefix or suffix, ignoring case. A
        /// null id throws inside the try and is logged, and the method returns false.
        /// </summary>
        public bool Check_DemoAccount(string sHotelId)
        {
            try
            {
                // Examples: "test01" and "DemoHotel" match by prefix, and "SeehofDemo" matches by
                // suffix. "MesseDemo2" matches only through the separate MESSEDEMO check, because
                // it neither starts with DEMO nor ends with it.
                if (sHotelId.ToUpper().StartsWith("TEST") || sHotelId.ToUpper().StartsWith("DEMO") || sHotelId.ToUpper().EndsWith("DEMO") || sHotelId.ToUpper().StartsWith("MESSEDEMO"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Sets the current thread's UI culture from a language code, using only the first two
        /// letters. Null, empty or whitespace input leaves the culture as it is, and every
        /// exception is swallowed without logging. Only CurrentUICulture changes: number and date
        /// formatting (CurrentCulture) stay untouched.
        /// </summary>
        public void Check_Sprache(string sSprache)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(sSprache))
                {
                    // Prefix matching maps both "de-AT" and "deutsch" to "de-DE", and "fr-CA"
                    // becomes "fr-FR". Any prefix not listed here falls through to "en-US".
                    if (sSprache.ToLower().StartsWith("de"))
                    {
                        sSprache = "de-DE";
                    }
                    else if (sSprache.ToLower().StartsWith("da"))
                    {
                        sSprache = "da-DK";
                    }
                    else if (sSprache.ToLower().StartsWith("es"))
                    {
                        sSprache = "es-ES";
                    }
                    else if (sSprache.ToLower().StartsWith("fr"))
                    {
                        sSprache = "fr-FR";
                    }
                    else if (sSprache.ToLower().StartsWith("it"))
                    {
                        sSprache = "it-IT";
                    }
                    else if (sSprache.ToLower().StartsWith("nl"))
                    {
                        sSprache = "nl-NL";
                    }
                    else if (sSprache.ToLower().StartsWith("pl"))
                    {
                        sSprache = "pl-PL";
                    }
                    else if (sSprache.ToLower().StartsWith("pt"))
                    {
                        sSprache = "pt-PT";
                    }
                    else
                    {
                        sSprache = "en-US";
                    }

                    // The CultureInfo is built only from the fixed names above, so the caller's
                    // raw string never reaches the constructor.
                    CultureInfo ci = new CultureInfo(sSprache);
                    Thread.CurrentThread.CurrentUICulture = ci;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the selectable years for a hotel: always three entries, starting with the current
        /// year. If the current year is Y, the list holds Y, Y+1 and Y+2, each tagged with
        /// sHotelId.
        /// </summary>
        public List<Jahr> Get_Jahre(string sHotelId)
        {
            try
            {
                List<Jahr> L_Jahre = new List<Jahr>();

                // DateTime.Now is read again on each pass, and AddYears(i) moves forward whole
                // years from today.
                for (int i = 0; i < 3; i++)
                {
                    L_Jahre.Add(new Jahr() { sHotelId = sHotelId, iJahr = DateTime.Now.AddYears(i).Year });
                }

                return L_Jahre;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Lists the files directly inside sPfad\Id as Bild entries with full path, file name and
        /// extension. Subfolders are not searched. A missing folder gives an empty list, not an
        /// error.
        /// </summary>
        public List<Bild> Get_BilderListe(Guid Id, string sPfad, string sHotelId)
        {
            try
            {
                List<Bild> L_Bilder = new List<Bild>();

                // The folder name is the Guid's default string form, which has hyphens and no
                // braces.
                if (Directory.Exists(sPfad + "\\" + Id))
                {
                    DirectoryInfo Dir = new DirectoryInfo(sPfad + "\\" + Id);
                    foreach (var file in Dir.GetFiles())
                    {
                        L_Bilder.Add(new Bild() { sPfad = file.FullName, sName = file.Name, sFormat = file.Extension });
                    }
                }

                // Sorting by file name, with the default string comparer, fixes the display order
                // regardless of the order the file system returns.
                L_Bilder = L_Bilder.OrderBy(o => o.sName).ToList();

                return L_Bilder;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the image list for booking-engine V4 from sPfad\Images\sHotelId\Id. Each entry
        /// holds a path relative to the Images folder, as sHotelId\Id\file. When the folder is
        /// missing or empty, the list holds a single placeholder, so callers always get at least
        /// one entry.
        /// </summary>
        public List<IxneDex.BusinessLayer.IBE.V4.Bild> Get_BilderIbeListeV4(Guid Id, string sPfad, string sHotelId, bool bExtraleistung = false)
        {
            try
            {
                List<IxneDex.BusinessLayer.IBE.V4.Bild> L_Bilder = new List<IxneDex.BusinessLayer.IBE.V4.Bild>();

                // sPfad is the root that contains the Images folder. Only the relative part after
                // Images is stored in the entries.
                if (Directory.Exists(sPfad + @"\Images\" + sHotelId + @"\" + Id))
                {
                    DirectoryInfo Dir = new DirectoryInfo(sPfad + @"\Images\" + sHotelId + @"\" + Id);
                    foreach (var file in Dir.GetFiles())
                    {
                        // V4 joins the parts with backslashes, while V5 uses forward slashes; the
                        // two must not be swapped.
                        L_Bilder.Add(new IxneDex.BusinessLayer.IBE.V4.Bild() { sPfad = sHotelId + @"\" + Id + @"\" + file.Name });
                    }
                }

                // Extras get their own placeholder; rooms and everything else get the 600x450
                // image. The placeholder is a bare file name with no hotel or Id folder.
                if (L_Bilder.Count == 0)
                {
                    IxneDex.BusinessLayer.IBE.V4.Bild kein_Bild = new IxneDex.BusinessLayer.IBE.V4.Bild();
                    if (bExtraleistung)
                    {
                        kein_Bild.sPfad = "no_image_Extraleistung.jpg";
                    }
                    else
                    {
                        kein_Bild.sPfad = "no_image_600x450.jpg";
                    }
                    L_Bilder.Add(kein_Bild);
                }

                // Sorting by the relative path orders entries by file name, because every real
                // entry shares the same hotel\Id prefix.
                L_Bilder = L_Bilder.OrderBy(o => o.sPfad).ToList();

                return L_Bilder;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same as the V4 list, except that relative paths use forward slashes (sHotelId/Id/file),
        /// as URL segments need. It also builds V5 Bild objects, and the folder lookup on disk
        /// still uses backslashes.
        /// </summary>
        public List<IxneDex.BusinessLayer.IBE.V5.Bild> Get_BilderIbeListeV5(Guid Id, string sPfad, string sHotelId, bool bExtraleistung = false)
        {
            try
            {
                List<IxneDex.BusinessLayer.IBE.V5.Bild> L_Bilder = new List<IxneDex.BusinessLayer.IBE.V5.Bild>();

                if (Directory.Exists(sPfad + @"\Images\" + sHotelId + @"\" + Id))
                {
                    DirectoryInfo Dir = new DirectoryInfo(sPfad + @"\Images\" + sHotelId + @"\" + Id);
                    foreach (var file in Dir.GetFiles())
                    {
                        // Example: hotel "H1", a Guid g and a file "a.jpg" give "H1/g/a.jpg".
                        L_Bilder.Add(new IxneDex.BusinessLayer.IBE.V5.Bild() { sPfad = sHotelId + @"/" + Id + @"/" + file.Name });
                    }
                }

                if (L_Bilder.Count == 0)
                {
                    IxneDex.BusinessLayer.IBE.V5.Bild kein_Bild = new IxneDex.BusinessLayer.IBE.V5.Bild();
                    if (bExtraleistung)
                    {
                        kein_Bild.sPfad = "no_image_Extraleistung.jpg";
                    }
                    else
                    {
                        kein_Bild.sPfad = "no_image_600x450.jpg";
                    }
                    L_Bilder.Add(kein_Bild);
                }

                L_Bilder = L_Bilder.OrderBy(o => o.sPfad).ToList();

                return L_Bilder;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Reports whether a hotel id exists in HOTEL and is not marked deleted. Any exception,
        /// including a database failure, is logged and gives false, so false can mean either
        /// unknown or unreachable.
        /// </summary>
        public bool Check_HotelId(string sHotelId)
        {
            try
            {
                // The id is embedded in the SQL text after Check_Eingaben doubles its single
                // quotes. No length limit is applied (-1).
                DataTable dt = new SqlFunctions().Get_DataFromDatabase("select HOTEL_ID, GELOESCHT from HOTEL where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "'");
                if (dt.Rows.Count > 0)
                {
                    // A GELOESCHT that is NULL counts as not deleted. Only a value that converts
                    // to true marks the hotel as removed. Only the first returned row is looked
                    // at.
                    if (dt.Rows[0]["GELOESCHT"] == System.DBNull.Value || Convert.ToBoolean(dt.Rows[0]["GELOESCHT"]) == false)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Decides whether a login may act for the given hotel/user pair, comparing user names
        /// trimmed and without regard to case. A null sUser or sLoginUser throws inside the try and
        /// returns false after logging.
        /// </summary>
        public bool Check_HotelIdUser(string sHotelId, string sUser, string sLoginUser)
        {
            try
            {
                // Shortcut with no database access: the hotel id equals sUser exactly, with case
                // and spaces significant, and that user is the one logged in.
                if (sHotelId == sUser && sUser.Trim().ToUpper() == sLoginUser.Trim().ToUpper())
                {
                    return true;
                }

                // Looks up the role name for the login user. If no row comes back, this check is
                // skipped and only the name comparison below decides.
                DataTable dt = new SqlFunctions().Get_DataFromDatabase("select NAME from VIEW_HOTELID_ROLLE where USERNAME='" + Check_Eingaben(sLoginUser, true, -1) + "'");
                // A login whose first view row has a NULL NAME is refused outright, even when
                // sUser matches the login.
                if (dt.Rows.Count > 0 && dt.Rows[0]["NAME"] == System.DBNull.Value)
                {
                    return false;
                }

                // For all other logins, access depends only on sUser being the login user.
                if (sUser.Trim().ToUpper() == sLoginUser.Trim().ToUpper())
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Checks whether MASTERLOGIN has a row with exactly this user name and password, compared
        /// by the database. Unlike the hotel checks, errors are logged and rethrown instead of
        /// turned into false.
        /// </summary>
        public bool Check_MasterLogin(string sBenutzername, string sPasswort)
        {
            try
            {
                // Both values are quote-escaped by Check_Eingaben and embedded in the SQL text.
                // Any number of matching rows counts as success.
                DataTable dt = new SqlFunctions().Get_DataFromDatabase("select * from MASTERLOGIN where BENUTZERNAME='" + Check_Eingaben(sBenutzername, true, -1) + "' and PASSWORT='" + Check_Eingaben(sPasswort, true, -1) + "'");
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Replaces a DBNull database value with a default for the named type. Any other value,
        /// including null, comes back unchanged. The type name must match one of the upper-case
        /// cases exactly; an unknown name leaves DBNull in place.
        /// </summary>
        public object Check_NullValues(object oWert, string sDatentyp)
        {
            try
            {
                if (oWert == System.DBNull.Value)
                {
                    switch (sDatentyp)
                    {
                        case "GUID":
                            oWert = Guid.Empty; break;
                        case "STRING":
                            oWert = ""; break;
                        // INT and DOUBLE both yield a boxed int 0, so a caller that unboxes a
                        // DOUBLE default straight to double gets an InvalidCastException.
                        case "INT":
                        case "DOUBLE":
                            oWert = 0; break;
                        case "BOOL":
                            oWert = false; break;
                        // DATETIME yields a string, not a DateTime: DateTime.MinValue formatted in
                        // the thread's current culture.
                        case "DATETIME":
                            oWert = DateTime.MinValue.ToString(); break;
                        default: break;
                    }
                }

                return oWert;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Prepares a user string for building SQL text and optionally limits its length. Null
        /// becomes "", so the result is never null. iLaenge -1 means no limit.
        /// </summary>
        public string Check_Eingaben(string sWert, bool bSql = true, int iLaenge = -1)
        {
            try
            {
                if (sWert == null)
                {
                    sWert = "";
                }

                if (bSql)
                {
                    // Doubling single quotes keeps a value inside a single-quoted SQL literal:
                    // O'Neil becomes O''Neil.
                    sWert = sWert.Replace("'", "''");
                }

                // Truncation runs after escaping, so the limit counts the doubled quotes. "L'Eau"
                // with iLaenge 3 becomes "L''Eau" and then "L''".
                if (iLaenge != -1 && sWert.Length > iLaenge)
                {
                    sWert = sWert.Substring(0, iLaenge);
                }


                return sWert;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Checks availability for the offers chosen in an offer-manager booking. Each room's
        /// offers marked bAusgewaehlt are checked over their own arrival and departure dates, with
        /// the interface flag always false. The list is passed by ref, so the Get_ calls can change
        /// it, and Update_VerfuegbarkeitV5 writes it back only if every piece was available.
        /// </summary>
        public bool Check_Verfuegbarkeiten(ref List<IxneDex.BusinessLayer.IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit, IxneDex.BusinessLayer.Angebotmanager.IBE IBE_Temp)
        {
            try
            {
                bool bVerfuegbar = true;

                if (IBE_Temp != null && IBE_Temp.List_Zimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                    {
                        if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
                        {
                            for (int j = 0; j < IBE_Temp.List_Zimmer[i].List_Angebote.Count; j++)
                            {
                                // Only chosen offers count. Each one is checked separately, so two
                                // chosen offers on the same room both take part.
                                if (IBE_Temp.List_Zimmer[i].List_Angebote[j].bAusgewaehlt)
                                {
                                    DateTime dtVon = IBE_Temp.List_Zimmer[i].List_Angebote[j].DateTime_Anreise;
                                    DateTime dtBis = IBE_Temp.List_Zimmer[i].List_Angebote[j].DateTime_Abreise;
                                    // Departure minus one day is the last night actually booked.
                                    // Arrival on the 10th and departure on the 13th check the
                                    // nights of the 10th to the 12th.
                                    dtBis = dtBis.AddDays(-1);

                                    // The range is split at year boundaries, so each Get_ call
                                    // covers a single calendar year. Arrival on 30 Dec of year Y
                                    // and departure on 2 Jan of Y+1 give two calls: 30-31 Dec of
                                    // Y, then 1-1 Jan of Y+1. Any full years in between get 1 Jan
                                    // to 31 Dec.
                                    if (dtVon.Year != dtBis.Year)
                                    {
                                        for (int k = dtVon.Year; k <= dtBis.Year; k++)
                                        {
                                            if (k == dtVon.Year)
                                            {
                                                // The non-short-circuit &= runs every Get_ call even
                                                // after one returns false, so all pieces are
                                                // evaluated and the list is updated by each of them.
                                                bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_Zimmer[i].List_Angebote[j].KategorieId, IBE_Temp.sHotelId, dtVon, new DateTime(dtVon.Year, 12, 31), false);
                                            }
                                            else if (k == dtBis.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_Zimmer[i].List_Angebote[j].KategorieId, IBE_Temp.sHotelId, new DateTime(dtBis.Year, 1, 1), dtBis, false);
                                            }
                                            else
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_Zimmer[i].List_Angebote[j].KategorieId, IBE_Temp.sHotelId, new DateTime(k, 1, 1), new DateTime(k, 12, 31), false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_Zimmer[i].List_Angebote[j].KategorieId, IBE_Temp.sHotelId, dtVon, dtBis, false);
                                    }
                                }
                            }
                        }
                    }
                }

                // Only a fully available booking is written back. If any piece fails, nothing is
                // persisted by this method.
                if (bVerfuegbar)
                {
                    Update_VerfuegbarkeitV5(ListVerfuegbarkeit, IBE_Temp.sHotelId);
                }

                return bVerfuegbar;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// V4 version: for each active bookable room, only the room variant whose index equals
        /// sZiAuswahl is checked. Arrival and departure are parsed from that room's strings. Errors
        /// are logged and rethrown.
        /// </summary>
        public bool Check_VerfuegbarkeitenV4(ref List<IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit> ListVerfuegbarkeit, IxneDex.BusinessLayer.IBE.V4.IBE IBE_Temp)
        {
            try
            {
                bool bVerfuegbar = true;

                if (IBE_Temp.L_BZ != null)
                {
                    for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
                    {
                        if (IBE_Temp.L_BZ[i].bAktiv && IBE_Temp.L_BZ[i].L_Z != null)
                        {
                            for (int j = 0; j < IBE_Temp.L_BZ[i].L_Z.Count; j++)
                            {
                                // sZiAuswahl holds the selected index as text, so "2" selects
                                // L_Z[2]. A value that matches no index means nothing is checked
                                // for that room, and it still counts as available.
                                if (j.ToString() == IBE_Temp.L_BZ[i].sZiAuswahl)
                                {
                                    // The date strings go through Check_Eingaben (null becomes "")
                                    // before Get_Datetime converts them.
                                    DateTime dtVon = Get_Datetime(Check_Eingaben(IBE_Temp.L_BZ[i].sAnreise));
                                    DateTime dtBis = Get_Datetime(Check_Eingaben(IBE_Temp.L_BZ[i].sAbreise));
                                    dtBis = dtBis.AddDays(-1);

                                    if (dtVon.Year != dtBis.Year)
                                    {
                                        for (int k = dtVon.Year; k <= dtBis.Year; k++)
                                        {
                                            if (k == dtVon.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.sHotelId, dtVon, new DateTime(dtVon.Year, 12, 31));
                                            }
                                            else if (k == dtBis.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.sHotelId, new DateTime(dtBis.Year, 1, 1), dtBis);
                                            }
                                            else
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.sHotelId, new DateTime(k, 1, 1), new DateTime(k, 12, 31));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bVerfuegbar &= Get_VerfuegbarkeitV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.sHotelId, dtVon, dtBis);
                                    }
                                }
                            }
                        }
                    }
                }

                if (bVerfuegbar)
                {
                    Update_VerfuegbarkeitV4(ListVerfuegbarkeit, IBE_Temp.sHotelId);
                }

                return bVerfuegbar;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// V5 version: every active room in every active bookable-room group is checked over the
        /// booking's common Anreise and Abreise. bReservierungUeberSchnittstelle is passed through
        /// to each Get_VerfuegbarkeitV5 call. Unlike V4, an exception is logged and turns into
        /// false, so callers see it as "not available".
        /// </summary>
        public bool Check_VerfuegbarkeitenV5(ref List<IxneDex.BusinessLayer.IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit, IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp, bool bReservierungUeberSchnittstelle)
        {
            try
            {
                bool bVerfuegbar = true;

                if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        if (IBE_Temp.List_BuchbareZimmer[i].bAktiv && IBE_Temp.List_BuchbareZimmer[i].List_Zimmer != null)
                        {
                            for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.Count; j++)
                            {
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].bAktiv)
                                {
                                    // All rooms share the booking-level dates here, whereas the
                                    // offer-manager version uses each offer's own dates.
                                    DateTime dtVon = IBE_Temp.Anreise;
                                    DateTime dtBis = IBE_Temp.Abreise;
                                    dtBis = dtBis.AddDays(-1);

                                    if (dtVon.Year != dtBis.Year)
                                    {
                                        for (int k = dtVon.Year; k <= dtBis.Year; k++)
                                        {
                                            if (k == dtVon.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.sHotelId, dtVon, new DateTime(dtVon.Year, 12, 31), bReservierungUeberSchnittstelle);
                                            }
                                            else if (k == dtBis.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.sHotelId, new DateTime(dtBis.Year, 1, 1), dtBis, bReservierungUeberSchnittstelle);
                                            }
                                            else
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.sHotelId, new DateTime(k, 1, 1), new DateTime(k, 12, 31), bReservierungUeberSchnittstelle);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bVerfuegbar &= Get_VerfuegbarkeitV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.sHotelId, dtVon, dtBis, bReservierungUeberSchnittstelle);
                                    }
                                }
                            }
                        }
                    }
                }

                if (bVerfuegbar)
                {
                    Update_VerfuegbarkeitV5(ListVerfuegbarkeit, IBE_Temp.sHotelId);
                }

                return bVerfuegbar;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same as Check_VerfuegbarkeitenV4, but for quota (Kontingent) availability. It only looks
        /// at active rooms that have a KontingentId set, and then calls the Kontingent Get_ and
        /// Update_ methods.
        /// </summary>
        public bool Check_VerfuegbarkeitenKontingentV4(ref List<IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit> ListVerfuegbarkeit, IxneDex.BusinessLayer.IBE.V4.IBE IBE_Temp)
        {
            try
            {
                bool bVerfuegbar = true;

                if (IBE_Temp.L_BZ != null)
                {
                    for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
                    {
                        // A room with Guid.Empty as KontingentId is skipped entirely, so it cannot
                        // make the result false.
                        if (IBE_Temp.L_BZ[i].bAktiv && IBE_Temp.L_BZ[i].KontingentId != Guid.Empty && IBE_Temp.L_BZ[i].L_Z != null)
                        {
                            for (int j = 0; j < IBE_Temp.L_BZ[i].L_Z.Count; j++)
                            {
                                if (j.ToString() == IBE_Temp.L_BZ[i].sZiAuswahl)
                                {
                                    DateTime dtVon = Get_Datetime(Check_Eingaben(IBE_Temp.L_BZ[i].sAnreise));
                                    DateTime dtBis = Get_Datetime(Check_Eingaben(IBE_Temp.L_BZ[i].sAbreise));
                                    dtBis = dtBis.AddDays(-1);

                                    if (dtVon.Year != dtBis.Year)
                                    {
                                        for (int k = dtVon.Year; k <= dtBis.Year; k++)
                                        {
                                            if (k == dtVon.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitKontingentV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.L_BZ[i].KontingentId, IBE_Temp.sHotelId, dtVon, new DateTime(dtVon.Year, 12, 31));
                                            }
                                            else if (k == dtBis.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitKontingentV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.L_BZ[i].KontingentId, IBE_Temp.sHotelId, new DateTime(dtBis.Year, 1, 1), dtBis);
                                            }
                                            else
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitKontingentV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.L_BZ[i].KontingentId, IBE_Temp.sHotelId, new DateTime(k, 1, 1), new DateTime(k, 12, 31));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bVerfuegbar &= Get_VerfuegbarkeitKontingentV4(ref ListVerfuegbarkeit, IBE_Temp.L_BZ[i].L_Z[j].Id, IBE_Temp.L_BZ[i].KontingentId, IBE_Temp.sHotelId, dtVon, dtBis);
                                    }
                                }
                            }
                        }
                    }
                }

                if (bVerfuegbar)
                {
                    Update_VerfuegbarkeitKontingentV4(ListVerfuegbarkeit, IBE_Temp.sHotelId);
                }

                return bVerfuegbar;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Quota version of the V5 check: it uses the single KontingentId of the whole booking for
        /// every active room. Errors are logged and give false, as in Check_VerfuegbarkeitenV5.
        /// </summary>
        public bool Check_VerfuegbarkeitenKontingentV5(ref List<IxneDex.BusinessLayer.IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit, IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp)
        {
            try
            {
                bool bVerfuegbar = true;

                if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        if (IBE_Temp.List_BuchbareZimmer[i].bAktiv && IBE_Temp.List_BuchbareZimmer[i].List_Zimmer != null)
                        {
                            for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.Count; j++)
                            {
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].bAktiv)
                                {
                                    DateTime dtVon = IBE_Temp.Anreise;
                                    DateTime dtBis = IBE_Temp.Abreise;
                                    dtBis = dtBis.AddDays(-1);

                                    if (dtVon.Year != dtBis.Year)
                                    {
                                        for (int k = dtVon.Year; k <= dtBis.Year; k++)
                                        {
                                            if (k == dtVon.Year)
                                            {
                                                // The quota id comes from IBE_Temp itself, not from
                                                // the room group, so all rooms draw from the same
                                                // quota.
                                                bVerfuegbar &= Get_VerfuegbarkeitKontingentV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.KontingentId, IBE_Temp.sHotelId, dtVon, new DateTime(dtVon.Year, 12, 31));
                                            }
                                            else if (k == dtBis.Year)
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitKontingentV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.KontingentId, IBE_Temp.sHotelId, new DateTime(dtBis.Year, 1, 1), dtBis);
                                            }
                                            else
                                            {
                                                bVerfuegbar &= Get_VerfuegbarkeitKontingentV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.KontingentId, IBE_Temp.sHotelId, new DateTime(k, 1, 1), new DateTime(k, 12, 31));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bVerfuegbar &= Get_VerfuegbarkeitKontingentV5(ref ListVerfuegbarkeit, IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id, IBE_Temp.KontingentId, IBE_Temp.sHotelId, dtVon, dtBis);
                                    }
                                }
                            }
                        }
                    }
                }

                if (bVerfuegbar)
                {
                    Update_VerfuegbarkeitKontingentV5(ListVerfuegbarkeit, IBE_Temp.sHotelId);
                }

                return bVerfuegbar;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Reports whether Convert.ToDateTime can parse the text under the thread's current
        /// culture. Any exception means false.
        /// </summary>
        public bool Check_Datum(string sDatum)
        {
            try
            {
                Convert.ToDateTime(sDatum);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates a date range against today and, through the ref strings, clamps it into an
        /// allowed window. On false the strings are left unchanged, because they are only
        /// reassigned after both parse successfully.
        /// </summary>
        public bool Check_DatumVergangenheit(ref string sDatumStart, ref string sDatumEnde)
        {
            try
            {
                DateTime dtStart = Convert.ToDateTime(sDatumStart);
                DateTime dtEnde = Convert.ToDateTime(sDatumEnde);

                // The range is rejected if it starts more than two years after today, or if it
                // ended before today.
                if (dtStart.Date > DateTime.Now.AddYears(2).Date || dtEnde.Date < DateTime.Now.Date)
                {
                    return false;
                }

                // A start date in the past moves to today. It is written back through ToString()
                // in the current culture, time part included.
                if (dtStart.Date < DateTime.Now.Date)
                {
                    dtStart = DateTime.Now.Date;
                    sDatumStart = dtStart.ToString();
                }

                // An end date beyond the year two years from now becomes 31 Dec of that year. In
                // year Y, an end in Y+3 becomes 31 Dec of Y+2.
                if (dtEnde.Year > DateTime.Now.AddYears(2).Year)
                {
                    dtEnde = new DateTime(DateTime.Now.AddYears(2).Year, 12, 31);
                    sDatumEnde = dtEnde.ToString();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts a date in the current culture and also a compact eight-digit form, which is
        /// rewritten in place through the ref parameter. A null string throws inside the try and
        /// returns false, leaving sDatum null.
        /// </summary>
        public bool Check_Datum(ref string sDatum)
        {
            try
            {
                // Eight digits in the form DDMMYYYY become DD.MM.YYYY before parsing. The
                // rewritten string stays in sDatum even if the parse that follows fails.
                if (sDatum.Length == 8 && Check_Integer(sDatum))
                {
                    sDatum = sDatum.Substring(0, 2) + "." + sDatum.Substring(2, 2) + "." + sDatum.Substring(4);
                }

                Convert.ToDateTime(sDatum);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether Convert.ToInt32 accepts the text under the current culture. Values
        /// outside the Int32 range raise OverflowException and so return false.
        /// </summary>
        public bool Check_Integer(string sInteger)
        {
            try
            {
                Convert.ToInt32(sInteger);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether the text is a plain unsigned decimal, accepting a comma or a dot as
        /// separator. A null input throws inside the try and returns false.
        /// </summary>
        public bool Check_Decimal(string sDecimal)
        {
            try
            {
                // Every comma becomes a dot, so "1,5" passes, but "1,000.5" becomes "1.000.5" and
                // fails.
                sDecimal = sDecimal.Replace(",", ".");
                // Only AllowDecimalPoint is set, so signs, thousands separators and surrounding
                // spaces all fail: "-1" and " 2" both return false.
                decimal.Parse(sDecimal, System.Globalization.NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Zufälliges Kennwort aus 10 Zeichen von sZeichen (Vorgabe einer neuen Schnittstelle).</summary>
        public static string Get_Zufallskennwort(string sZeichen)
        {
            // Bytes ab der letzten vollen Runde von sZeichen werden verworfen, damit jedes Zeichen gleich wahrscheinlich ist
            int iGrenze = 256 - 256 % sZeichen.Length;
            // The password always has exactly 10 characters, drawn from sZeichen with a
            // cryptographic random generator. An empty sZeichen throws DivideByZeroException when
            // iGrenze is computed.
            char[] cKennwort = new char[10];
            byte[] bZufall = new byte[1];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                int i = 0;
                while (i < cKennwort.Length)
                {
                    // One random byte per attempt. With 62 characters, iGrenze is 256 - 8 = 248,
                    // so bytes 248 to 255 are drawn again and each character keeps exactly 4 byte
                    // values.
                    rng.GetBytes(bZufall);
                    if (bZufall[0] < iGrenze)
                    {
                        cKennwort[i++] = sZeichen[bZufall[0] % sZeichen.Length];
                    }
                }
            }
            return new string(cKennwort);
        }

        /// <summary>Ländercode aus der Sprache: die Region nach dem Bindestrich ("en-GB" gibt "GB"), sonst die ersten zwei Buchstaben.</summary>
        public static string Get_Laendercode(string sSprache)
        {
            // Only a hyphen after the first character counts. "zh-Hant-TW" gives "HANT-TW",
            // because everything after the first hyphen is kept. A string shorter than two
            // characters without a hyphen throws ArgumentOutOfRangeException.
            return (sSprache.IndexOf('-') > 0 ? sSprache.Substring(sSprache.IndexOf('-') + 1) : sSprache.Substring(0, 2)).ToUpper();
        }
    }
}
