/*
 * Loads hotel room categories and writes their names, descriptions and occupancy limits back to
 * the KATEGORIE table. Kategorie adds an id and three occupancy numbers to the inherited name and
 * description fields. Add_Kategorie fills a caller-owned list one category at a time: it reads a
 * row from a DataTable by key and lets any non-blank argument replace the stored value.
 * Update_Kategorie then sends one UPDATE per list entry, limited to the given hotel, and logs the
 * whole list as XML. Add_Kategorie rethrows errors, while Update_Kategorie reports them and
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice
{
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Diese Klasse dient dazu die Kategorie abzulegen    
    /// </summary>
    //-------------------------------------------------------------------------------------------------------
    public class Kategorie : Beschreibung
    {
        /// <summary>
        /// Diese Eigenschaft enthält Die Kategorie ID als Find Key
        /// </summary>
        public Guid KategorieId { get; set; }

        /// <summary>
        /// Diese Eigenschaft enthält die Mindestbelegung
        /// </summary>
        public int iMinBelegung { get; set; }

        /// <summary>
        /// Standard occupancy, read from the BELEGUNG_STD column unless the caller supplies a
        /// non-blank replacement.
        /// </summary>
        public int iStdBelegung { get; set; }

        /// <summary>
        /// Maximum occupancy, read from BELEGUNG_MAX and replaceable in the same way as the other
        /// two limits.
        /// </summary>
        public int iMaxBelegung { get; set; }
    }

    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Diese Klasse dient dazu Funktionen für die Kategorie bereitzustellen
    /// </summary>
    //-------------------------------------------------------------------------------------------------------
    public class KategorieFunctions
    {
        //-------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Konstruktor der Klasse
        /// </summary>   
        //-------------------------------------------------------------------------------------------------------
        public KategorieFunctions() { }

        //-----------------------------------------------------------------------------------
        /// <summary>
        /// Diese Funktion wird aufgerufen um die Kategorie zur Liste hinzuzufügen
        /// </summary>
        /// <param name="List_Kategorie">Listen Referenz mit den Kategorien</param>     
        /// <param name="DataTable_Kategorie">Datentabelle mit den Kategorien</param> 
        /// <param name="sKategorie">Kategorie ID als GUID</param>
        //-----------------------------------------------------------------------------------
        public void Add_Kategorie(ref List<Kategorie> List_Kategorie, DataTable DataTable_Kategorie, Guid sKategorie,
      string sBezeichnungDE, string sBezeichnungEN, string sBezeichnungIT, string sBezeichnungFR, string sBezeichnungES, string sBezeichnungNL, string sBezeichnungPL, string sBezeichnungDK,
       string sBeschreibungDE, string sBeschreibungEN, string sBeschreibungIT, string sBeschreibungFR, string sBeschreibungES, string sBeschreibungNL, string sBeschreibungPL, string sBeschreibungDK,
      string sMinBelegung, string sStdBelegung, string sMaxBelegung)
        {
            // This single helper instance does the null checks, the integer parsing and the error
            // reporting for the whole call.
            Functions objFunctions = new Functions();

            try
            {
                // The category id is the key within the list. If an entry with this id already
                // exists, the call changes nothing and its arguments are ignored, so the first
                // call for an id decides the values.
                Kategorie objKategorie = List_Kategorie.FirstOrDefault(o => o.KategorieId == sKategorie);
                if (objKategorie == null)
                {
                    objKategorie = new Kategorie();

                    // Rows.Find searches by the table's primary key, so the DataTable must have
                    // one set, and its key type must match a Guid. A table with no primary key
                    // makes Find throw.
                    DataRow drKategorie = DataTable_Kategorie.Rows.Find(sKategorie);
                    // If no row has this id, nothing is added and no error is raised. The caller
                    // can tell only by checking the list.
                    if (drKategorie != null)
                    {
                        objKategorie.KategorieId = sKategorie;
                        // Each occupancy column goes through Check_NullValues with the "INT" tag
                        // before Convert.ToInt32.
                        objKategorie.iMinBelegung = Convert.ToInt32(objFunctions.Check_NullValues(drKategorie["BELEGUNG_MIN"], "INT"));
                        objKategorie.iStdBelegung = Convert.ToInt32(objFunctions.Check_NullValues(drKategorie["BELEGUNG_STD"], "INT"));
                        objKategorie.iMaxBelegung = Convert.ToInt32(objFunctions.Check_NullValues(drKategorie["BELEGUNG_MAX"], "INT"));
                        // The eight names and eight descriptions are read with the "STRING" tag
                        // and then turned into strings. They land in the fields inherited from
                        // Beschreibung.
                        objKategorie.sBezDe = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                        objKategorie.sBezEn = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                        objKategorie.sBezFr = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_FRANZOESISCH"], "STRING").ToString(); ;
                        objKategorie.sBezIt = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_ITALIENISCH"], "STRING").ToString(); ;
                        objKategorie.sBezNl = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_NIEDERLAENDISCH"], "STRING").ToString(); ;
                        objKategorie.sBezPl = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_POLNISCH"], "STRING").ToString();
                        objKategorie.sBezEs = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_SPANISCH"], "STRING").ToString();
                        objKategorie.sBezDk = objFunctions.Check_NullValues(drKategorie["BEZEICHNUNG_DAENISCH"], "STRING").ToString();
                        objKategorie.sBesDe = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_DEUTSCH"], "STRING").ToString();
                        objKategorie.sBesEn = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_ENGLISCH"], "STRING").ToString();
                        objKategorie.sBesFr = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_FRANZOESISCH"], "STRING").ToString(); ;
                        objKategorie.sBesIt = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_ITALIENISCH"], "STRING").ToString(); ;
                        objKategorie.sBesNl = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_NIEDERLAENDISCH"], "STRING").ToString(); ;
                        objKategorie.sBesPl = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_POLNISCH"], "STRING").ToString();
                        objKategorie.sBesEs = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_SPANISCH"], "STRING").ToString();
                        objKategorie.sBesDk = objFunctions.Check_NullValues(drKategorie["BESCHREIBUNG_DAENISCH"], "STRING").ToString();

                        // Arguments are applied only after every column has been read, so a
                        // non-blank argument wins over the database. Example: BELEGUNG_MIN is 1
                        // and sMinBelegung is "2", giving iMinBelegung 2. If sMinBelegung is "  ",
                        // the value stays 1. Get_Integer does the parsing.
                        if (!String.IsNullOrWhiteSpace(sMinBelegung)) { objKategorie.iMinBelegung = objFunctions.Get_Integer(sMinBelegung.ToString()); }

                        if (!String.IsNullOrWhiteSpace(sStdBelegung)) { objKategorie.iStdBelegung = objFunctions.Get_Integer(sStdBelegung.ToString()); }

                        if (!String.IsNullOrWhiteSpace(sMaxBelegung)) { objKategorie.iMaxBelegung = objFunctions.Get_Integer(sMaxBelegung.ToString()); }

                        // Names and descriptions follow the same rule: null, empty or
                        // whitespace-only arguments keep the value read from the row.
                        if (!String.IsNullOrWhiteSpace(sBezeichnungDE)) { objKategorie.sBezDe = sBezeichnungDE; }

                        if (!String.IsNullOrWhiteSpace(sBezeichnungEN)) { objKategorie.sBezEn = sBezeichnungEN; }

                        if (!String.IsNullOrWhiteSpace(sBezeichnungFR)) { objKategorie.sBezFr = sBezeichnungFR; }

                        if (!String.IsNullOrWhiteSpace(sBezeichnungIT)) { objKategorie.sBezIt = sBezeichnungIT; }

                        if (!String.IsNullOrWhiteSpace(sBezeichnungES)) { objKategorie.sBezEs = sBezeichnungES; }

                        if (!String.IsNullOrWhiteSpace(sBezeichnungNL)) { objKategorie.sBezNl = sBezeichnungNL; }

                        if (!String.IsNullOrWhiteSpace(sBezeichnungPL)) { objKategorie.sBezPl = sBezeichnungPL; }

                        if (!String.IsNullOrWhiteSpace(sBezeichnungDK)) { objKategorie.sBezDk = sBezeichnungDK; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungDE)) { objKategorie.sBesDe = sBeschreibungDE; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungEN)) { objKategorie.sBesEn = sBeschreibungEN; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungFR)) { objKategorie.sBesFr = sBeschreibungFR; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungIT)) { objKategorie.sBesIt = sBeschreibungIT; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungES)) { objKategorie.sBesEs = sBeschreibungES; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungNL)) { objKategorie.sBesNl = sBeschreibungNL; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungPL)) { objKategorie.sBesPl = sBeschreibungPL; }

                        if (!String.IsNullOrWhiteSpace(sBeschreibungDK)) { objKategorie.sBesDk = sBeschreibungDK; }

                        //Als neues Element der List hinzufügen
                        List_Kategorie.Add(objKategorie);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and emailed with an empty hotel id, then rethrown, so the
                // caller still sees the exception.
                objFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                objFunctions.Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }

        }


        //-------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Diese Funktion wird aufgerufen um die Kategorien zu aktualsieren 
        /// </summary>
        /// <param name="List_Kategorie">Liste mit den Kategorien welche bearbeitet werden</param>
        /// <param name="sHotelId">Hotel_ID</param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------------
        public Boolean Update_Kategorie(List<Kategorie> List_Kategorie, string sHotelId, string sSystem)
        {
            // The helper is created outside the try block so the catch block can use it for
            // reporting.
            Functions objFunctions = new Functions();
            try
            {
                // One database object serves every statement in the loop.
                global::IxneDex.Database.SqlFunctions objDatabase = new global::IxneDex.Database.SqlFunctions();

                // Each category is saved by its own statement. If one throws, the earlier ones
                // have already been sent, the later ones are skipped, and the method returns
                // false.
                foreach (var item in List_Kategorie)
                {
                    // The SET list is built from the helper's name and description fragments for
                    // the item, followed by the three occupancy limits as quoted numbers. The
                    // change time uses DateTime.Now.ToString(), which is formatted with the
                    // current culture. The WHERE clause needs both the hotel id and the category
                    // id to match.
                    string sSql = "update KATEGORIE set " +
                                  objFunctions.Get_BezeichnungSqlUpdate(item) + ", " +
                                  objFunctions.Get_BeschreibungSqlUpdate(item) + ", " +
                                  "BELEGUNG_MIN='" + item.iMinBelegung.ToString() +
                                  "', BELEGUNG_STD='" + item.iStdBelegung.ToString() +
                                  "', BELEGUNG_MAX='" + item.iMaxBelegung.ToString() + "', " +
                                  "GEAENDERT_VON='" + objFunctions.Check_Eingaben(sSystem, true) + "', " +
                                  "GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                                  "' where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true) + "' " +
                                  "and ID='" + item.KategorieId.ToString() + "'";
                    // The statement runs right away, with no batching across items.
                    objDatabase.Save_DataToDatabase(sSql);
                }

                //Protokollierung
                objFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(List_Kategorie.GetType()), List_Kategorie,
                    "BEARBEITEN", "Kategorie", "Webservice", sHotelId, Guid.Empty.ToString());

                // The XML log is written only after every update has succeeded, so a failed run
                // produces no data log.
                return true;
            }
            catch (Exception ex)
            {
                // Unlike Add_Kategorie, failures here are logged and emailed with the hotel id and
                // then turned into a false result instead of being rethrown.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                objFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                return false;
            }
        }



    }
}
