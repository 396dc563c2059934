/*
 * Reads, creates, updates and deletes offer-manager tile rows in the ANGEBOTMANAGER_KACHELN table.
 * It builds SQL text by concatenation and hands it to SqlFunctions, while Functions checks inputs,
 * maps nulls, supplies the multilingual name and description columns and writes logs. Insert and
 * update also decode a base64 data-URI image from sBild and write it under sPfad\AMKacheln, but
 * only when no file of that name exists yet, and Get_BildPfad keeps that path inside the folder.
 * Each method creates its own Functions and SqlFunctions, so calls share no state. Errors are
 * logged through Write_ProtokollFehler and are then rethrown, swallowed or returned as false,
 * depending on the method.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    public class AngebotmanagerKachelnFunctions
    {
        public AngebotmanagerKachelnFunctions()
        { }

        /// <summary>
        /// Schnellzugriff abspeichern
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <param name="TextId"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid TextId)
        {
            Functions pca = new Functions();

            try
            {
                // Registers a quick-access entry for editing this tile, passing the tile id as
                // text and both the German and the English label. Failures are only logged and
                // never rethrown, so the caller continues either way.
                pca.Set_Schnellzugriff(sHotelId, "AMKacheln", "Edit", TextId.ToString(), "", sUser, "Angebotmanager Kacheln", "Offer manager tiles");
            }
            catch (Exception Fehler)
            {
                pca.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Fehler.Message, Fehler.StackTrace);
            }
        }

        public List<AngebotmanagerKacheln> Get_AngebotmanagerKachelnListe(string sHotelId)
        {
            Functions pca = new Functions();
            SqlFunctions pda = new SqlFunctions();

            try
            {
                List<AngebotmanagerKacheln> AngebotmanagerKachelnListe = new List<AngebotmanagerKacheln>();

                // A null hotel id runs no query and yields an empty list rather than an exception.
                if (sHotelId != null)
                {
                    // The hotel id passes through Check_Eingaben before it is embedded in the
                    // quoted WHERE clause, and each row returned for this hotel becomes one tile.
                    DataTable dtAngebotmanagerKacheln = pda.Get_DataFromDatabase("select * from ANGEBOTMANAGER_KACHELN where HOTEL_ID='" + pca.Check_Eingaben(sHotelId, true, -1) + "'");

                    for (int i = 0; i < dtAngebotmanagerKacheln.Rows.Count; i++)
                    {
                        // Check_NullValues is called with a type tag per column, and the cast to
                        // Guid relies on it returning a Guid for the "GUID" tag.
                        AngebotmanagerKacheln AngebotmanagerKachelnTemp = new AngebotmanagerKacheln()
                        {
                            Id = (Guid)(pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["ID"], "GUID")),
                            sHotelId = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["HOTEL_ID"], "STRING")).ToString(),
                            sBild = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["BILD"], "STRING")).ToString(),
                            sDateinameBild = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["DATEINAME_BILD"], "STRING")).ToString(),
                            sLink = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["LINK"], "STRING")).ToString()
                        };

                        //Bezeichnung abspeichern
                        AngebotmanagerKachelnTemp = pca.Get_BezeichnungFuerEdit(AngebotmanagerKachelnTemp, dtAngebotmanagerKacheln, i);

                        //Beschreibung abspeichern
                        AngebotmanagerKachelnTemp = pca.Get_BeschreibungFuerEdit(AngebotmanagerKachelnTemp, dtAngebotmanagerKacheln, i);

                        // The name and description helpers return the tile object, and it is
                        // reassigned before being added, so the per-language values read from row
                        // i are kept.
                        AngebotmanagerKachelnListe.Add(AngebotmanagerKachelnTemp);
                    }
                }

                return AngebotmanagerKachelnListe;
            }
            catch (Exception Fehler)
            {
                pca.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Fehler.Message, Fehler.StackTrace);
                // After logging, the exception is rethrown so callers see the failure instead of
                // getting an empty list.
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="TextId"></param>
        /// <param name="sHotelId"></param>
        /// <returns>AngebotmanagerKachelnTemp</returns>
        public AngebotmanagerKacheln Get_AngebotmanagerKacheln(Guid TextId, string sHotelId)
        {
            Functions pca = new Functions();
            SqlFunctions pda = new SqlFunctions();

            try
            {
                AngebotmanagerKacheln AngebotmanagerKachelnTemp = new AngebotmanagerKacheln()
                {
                    sHotelId = sHotelId
                };

                // An empty Guid means a new tile: no query runs, a fresh Id is generated and
                // sHotelId stays as passed. Otherwise the row is looked up by ID alone, without a
                // hotel filter.
                if (TextId != Guid.Empty)
                {
                    DataTable dtAngebotmanagerKacheln = pda.Get_DataFromDatabase("select * from ANGEBOTMANAGER_KACHELN where ID='" + TextId.ToString() + "'");

                    // If no row matches, the object keeps the caller's hotel id and Id stays
                    // Guid.Empty. If several rows matched, each later row would overwrite the
                    // values of the earlier one.
                    for (int i = 0; i < dtAngebotmanagerKacheln.Rows.Count; i++)
                    {
                        AngebotmanagerKachelnTemp.Id = (Guid)(pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["ID"], "GUID"));
                        AngebotmanagerKachelnTemp.sHotelId = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["HOTEL_ID"], "STRING")).ToString();

                        //Bezeichnung einlesen
                        AngebotmanagerKachelnTemp = pca.Get_BezeichnungFuerEdit(AngebotmanagerKachelnTemp, dtAngebotmanagerKacheln, i);

                        //Beschreibung einlesen
                        AngebotmanagerKachelnTemp = pca.Get_BeschreibungFuerEdit(AngebotmanagerKachelnTemp, dtAngebotmanagerKacheln, i);

                        AngebotmanagerKachelnTemp.sBild = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["BILD"], "STRING")).ToString();
                        AngebotmanagerKachelnTemp.sDateinameBild = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["DATEINAME_BILD"], "STRING")).ToString();
                        AngebotmanagerKachelnTemp.sLink = (pca.Check_NullValues(dtAngebotmanagerKacheln.Rows[i]["LINK"], "STRING")).ToString();
                    }
                }
                else
                {
                    AngebotmanagerKachelnTemp.Id = Guid.NewGuid();
                }

                //Freie Sprachen für die Anzeige im Dropdown-Menü holen
                AngebotmanagerKachelnTemp = pca.Get_AktiveSprachen(AngebotmanagerKachelnTemp, sHotelId);

                // Active languages are attached in both the new and the existing case, using the
                // caller's hotel id rather than the one read from the row.
                return AngebotmanagerKachelnTemp;
            }
            catch (Exception Fehler)
            {
                pca.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Fehler.Message, Fehler.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Neuen Eintrag anlegen
        /// </summary>
        /// <param name="AngebotmanagerKacheln_Temp"></param>
        /// <param name="sUser"></param>
        /// <param name="sPfad"></param>
        /// <returns></returns>
        public bool Insert_AngebotmanagerKacheln(AngebotmanagerKacheln AngebotmanagerKacheln_Temp, string sUser, string sPfad)
        {
            Functions pca = new Functions();
            SqlFunctions pda = new SqlFunctions();

            try
            {
                // The column list and the values list are built in parallel, so any optional
                // column added here must get a matching value below, in the same position, or the
                // statement no longer lines up.
                string stringInsert = "insert ANGEBOTMANAGER_KACHELN (ID, HOTEL_ID, " + pca.Get_BezeichnungSqlInsert(true) + ", " + pca.Get_BeschreibungSqlInsert(true) + ", BILD, ";

                #region BILD_DATEINAME
                // DATEINAME_BILD is listed only when the checked file name is non-empty; otherwise
                // the column is left out of the statement entirely.
                if (pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sDateinameBild, true, -1) != "")
                {
                    stringInsert += "DATEINAME_BILD, ";
                }
                #endregion

                // The created and changed columns both get DateTime.Now, formatted by ToString
                // under the current culture, with the same user written to both.
                stringInsert +=  "LINK, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" +
                                 AngebotmanagerKacheln_Temp.Id.ToString() + "', '" +
                                 pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sHotelId, true, -1) + "', " +
                                 pca.Get_SqlBezeichnung(AngebotmanagerKacheln_Temp) + ", " +
                                 pca.Get_SqlBeschreibung(AngebotmanagerKacheln_Temp) + ", '" +
                                 pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sBild, true, -1) + "', ";
                #region BILD_DATEINAME
                // This uses the same test as the column list above, so the value appears exactly
                // when the column name does.
                if (pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sDateinameBild, true, -1) != "")
                {
                    stringInsert += "'" + pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sDateinameBild, true, -1) + "', ";
                }
                #endregion

                stringInsert +=  "'" + pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sLink, true, -1) + "', '" +
                                pca.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + 
                                pca.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";

                // The file step runs only when sBild is non-empty after checking and a file name
                // is present. An empty but non-null name still passes and reaches Get_BildPfad,
                // which throws, so the method returns false.
                if (pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sBild, true, -1) != "" && 
                    AngebotmanagerKacheln_Temp.sDateinameBild != null)
                {
                    // sBild is taken as a data URI such as "data:image/png;base64,...", and only
                    // the text after ";base64," is decoded. If the marker is missing, IndexOf
                    // gives -1, so decoding starts at index 7 of the whole string.
                    byte[] bytes = Convert.FromBase64String(AngebotmanagerKacheln_Temp.sBild.
                                                              Substring(
                                                                AngebotmanagerKacheln_Temp.sBild.IndexOf(";base64,") + ";base64,".Length
                                                              ));
                    // The path is resolved and checked before any directory is created, so a
                    // rejected name leaves the file system untouched.
                    string sBildPfad = Get_BildPfad(sPfad, AngebotmanagerKacheln_Temp.sDateinameBild);
                    // CreateDirectory also creates missing parent folders and does nothing for an
                    // existing folder, so the Exists check below only skips a redundant call.
                    System.IO.Directory.CreateDirectory(sPfad);

                    if (!System.IO.Directory.Exists(sPfad + "\\AMKacheln\\"))
                    {
                        System.IO.Directory.CreateDirectory(sPfad + "\\AMKacheln\\");
                    }

                    // An existing file with the same name is kept as it is and the new bytes are
                    // not written, while the database row still receives the new base64 text.
                    if (!System.IO.File.Exists(sBildPfad))
                    {
                        using (System.IO.FileStream fs = new System.IO.FileStream(sBildPfad, 
                                                                                  System.IO.FileMode.Create))
                        {
                            fs.Write(bytes, 0, bytes.Length);
                            fs.Flush();
                        }
                    }
                }

                // The SQL runs only after the image step has finished. A decode or path error
                // jumps to the catch, so no row is inserted.
                pda.Save_DataToDatabase(stringInsert, false);

                return true;
            }
            catch (Exception Fehler)
            {
                // The error is logged under the tile's hotel id and reported as false rather than
                // rethrown.
                pca.Write_ProtokollFehler(AngebotmanagerKacheln_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Fehler.Message, Fehler.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Eintrag aktualisieren
        /// </summary>
        /// <param name="AngebotmanagerKacheln_Temp"></param>
        /// <param name="sUser"></param>
        /// <param name="sPfad"></param>
        /// <returns></returns>
        public bool Update_AngebotmanagerKacheln(AngebotmanagerKacheln AngebotmanagerKacheln_Temp, string sUser, string sPfad)
        {
            Functions pca = new Functions();
            SqlFunctions pda = new SqlFunctions();

            try
            {
                // A null tile skips all work and falls through to return false without logging
                // anything.
                if (AngebotmanagerKacheln_Temp != null)
                {
                    // Unlike insert, the update writes BILD and LINK unconditionally, so an empty
                    // sBild clears the stored image text.
                    string stringUpdate = "update ANGEBOTMANAGER_KACHELN set " + pca.Get_BezeichnungSqlUpdate(AngebotmanagerKacheln_Temp) + ", " + 
                                                                                 pca.Get_BeschreibungSqlUpdate(AngebotmanagerKacheln_Temp) + ", " +
                                                                                 "BILD='" + pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sBild, true, -1) + "', " +
                                                                                 "LINK='" + pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sLink, true, -1) + "', ";

                    #region BILD_DATEINAME
                    // A blank file name leaves DATEINAME_BILD unchanged instead of clearing it.
                    if (pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sDateinameBild, true, -1) != "")
                    {
                        stringUpdate += "DATEINAME_BILD='" + pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sDateinameBild, true, -1) + "', ";
                    }
                    #endregion

                    // Only the GEAENDERT columns are stamped here, so the ERFASST columns keep
                    // their values; the row is matched by Id alone.
                    stringUpdate += "GEAENDERT_VON='" + pca.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + AngebotmanagerKacheln_Temp.Id.ToString() + "'";

                    // The image file handling matches insert: same data-URI decoding, path check,
                    // folder creation and skip when the file already exists.
                    if (pca.Check_Eingaben(AngebotmanagerKacheln_Temp.sBild, true, -1) != "" && 
                        AngebotmanagerKacheln_Temp.sDateinameBild != null)
                    {
                        byte[] bytes = Convert.FromBase64String(AngebotmanagerKacheln_Temp.sBild.
                                                                  Substring(
                                                                    AngebotmanagerKacheln_Temp.sBild.IndexOf(";base64,") + ";base64,".Length
                                                                  ));
                        string sBildPfad = Get_BildPfad(sPfad, AngebotmanagerKacheln_Temp.sDateinameBild);
                        System.IO.Directory.CreateDirectory(sPfad);

                        if (!System.IO.Directory.Exists(sPfad + "\\AMKacheln\\"))
                        {
                            System.IO.Directory.CreateDirectory(sPfad + "\\AMKacheln\\");
                        }

                        if (!System.IO.File.Exists(sBildPfad))
                        {
                            using (System.IO.FileStream fs = new System.IO.FileStream(sBildPfad, 
                                                                                      System.IO.FileMode.Create))
                            {
                                fs.Write(bytes, 0, bytes.Length);
                                fs.Flush();
                            }
                        }
                    }

                    // The audit entry is written only after the update statement has run,
                    // serializing the whole tile with XmlSerializer under the action BEARBEITEN,
                    // keyed by the tile id.
                    pda.Save_DataToDatabase(stringUpdate, false);

                    //Logeintrag speichern
                    pca.Write_ProtokollDaten(new XmlSerializer(typeof(AngebotmanagerKacheln)),
                                             AngebotmanagerKacheln_Temp,
                                             "BEARBEITEN",
                                             "AngebotmanagerKacheln",
                                             sUser,
                                             AngebotmanagerKacheln_Temp.sHotelId,
                                             AngebotmanagerKacheln_Temp.Id.ToString(),
                                             "");

                    return true;
                }
            }
            catch (Exception Fehler)
            {
                pca.Write_ProtokollFehler(AngebotmanagerKacheln_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Fehler.Message, Fehler.StackTrace);
            }

            return false;
        }

        public bool Delete_AngebotmanagerKacheln(AngebotmanagerKacheln AngebotmanagerKacheln_Temp, string sUser)
        {
            Functions pca = new Functions();
            SqlFunctions pda = new SqlFunctions();

            try
            {
                if (AngebotmanagerKacheln_Temp != null)
                {
                    // Only the row is removed; any image file under AMKacheln stays on disk. A
                    // null tile skips this step and the method still returns true.
                    pda.Save_DataToDatabase("delete from ANGEBOTMANAGER_KACHELN where ID='" + AngebotmanagerKacheln_Temp.Id.ToString() + "'", false);

                    //Logeintrag speichern
                    pca.Write_ProtokollDaten(new XmlSerializer(typeof(AngebotmanagerKacheln)),
                                             AngebotmanagerKacheln_Temp,
                                             "LOESCHEN",
                                             "AngebotmanagerKacheln",
                                             sUser,
                                             AngebotmanagerKacheln_Temp.sHotelId,
                                             AngebotmanagerKacheln_Temp.Id.ToString(),
                                             "");
                }

                return true;
            }
            catch (Exception Fehler)
            {
                pca.Write_ProtokollFehler(AngebotmanagerKacheln_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Fehler.Message, Fehler.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Resolves the name against sPfad\AMKacheln\ with GetFullPath, which collapses ".."
        /// segments, then rejects any result outside that folder or equal to the folder itself.
        /// Example: "a.jpg" gives ...\AMKacheln\a.jpg, while "..\x.jpg" resolves to sPfad\x.jpg,
        /// fails the prefix test and throws ArgumentException.
        /// </summary>
        private static string Get_BildPfad(string sPfad, string sDateiname)
        {
            string sOrdner = System.IO.Path.GetFullPath(sPfad + "\\AMKacheln\\");
            string sDatei = System.IO.Path.GetFullPath(sOrdner + sDateiname);

            if (!sDatei.StartsWith(sOrdner, StringComparison.OrdinalIgnoreCase) || sDatei.Length == sOrdner.Length)
            {
                throw new ArgumentException("Ungültiger Dateiname: " + sDateiname, "sDateiname");
            }

            return sDatei;
        }

        public void Delete_Bild(string sPfad, string sHotelId, Guid Id)
        {
            Functions pca = new Functions();
            SqlFunctions pda = new SqlFunctions();

            try
            {
                // The row is changed only when sPfad contains "BILD" in any letter case; otherwise
                // the call does nothing. No file is deleted, since only BILD and DATEINAME_BILD
                // are emptied for the row with this Id.
                if (sPfad.ToUpper().Contains("BILD"))
                {
                    pda.Save_DataToDatabase("update ANGEBOTMANAGER_KACHELN set BILD='', DATEINAME_BILD='' where ID='" + Id.ToString() + "'", false);
                }
            }
            catch (Exception Fehler)
            {
                pca.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Fehler.Message, Fehler.StackTrace);
                throw;
            }
        }
    }
}
