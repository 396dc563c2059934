/*
 * Model and data access for extra-service groups stored in the EXTRALEISTUNG_GRUPPE table.
 * ExtraleistungGruppeFunctions builds SQL strings by concatenation and passes them to
 * SqlFunctions, and it uses Functions for input checks, null handling, label columns, shortcuts
 * and logging. Every method creates its own helper instances, so no state carries over between
 * calls. The read methods and Save_Sortierung log an error and rethrow it, the insert, update and
 * delete methods log it and return false, and Save_Schnellzugriff only logs it. Each successful
 * write is followed by an audit entry that holds an XML-serialized copy of the group and an action
 * tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen
{
    #region Model

    public class ExtraleistungGruppe : Bezeichnung
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public string sArrayIds { get; set; }
        public int iSortierung { get; set; }
    }

    #endregion

    #region Datenzugriff

    public class ExtraleistungGruppeFunctions
    {
        public ExtraleistungGruppeFunctions()
        { }

        #region Speichern in Schnellzugriff

        /// <summary>
        /// Daten in Umgehungsschraube speichern.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid ExtraleistungId)
        {
            Functions oF = new Functions();

            try
            {
                // Both names start empty, so a missing row still produces captions such as
                // "Extra-Leistung Gruppe ()".
                string sBezDeutsch = "";
                string sBezEnglisch = "";

                // The third argument is a where-clause fragment appended to the lookup. Only the
                // first returned row is used.
                DataTable dt = oF.Get_DatenAusDatenbank(sHotelId, "EXTRALEISTUNG_GRUPPE", "and ID='" + ExtraleistungId.ToString() + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    sBezDeutsch = oF.Check_NullValues(dt.Rows[0]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    sBezEnglisch = oF.Check_NullValues(dt.Rows[0]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                }

                // Registers an Edit shortcut for this group id, with a German and an English
                // caption built from the stored names.
                oF.Set_Schnellzugriff(sHotelId, "ExtraleistungGruppe", "Edit", ExtraleistungId.ToString(), "", sUser, "Extra-Leistung Gruppe (" + sBezDeutsch + ")", "Extra service group (" + sBezEnglisch + ")");
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller cannot tell that the
                // shortcut was not saved.
                oF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region Daten vom Hotel abfragen

        /// <summary>
        /// Anzeige Extraleistung-Gruppen holen
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public List<ExtraleistungGruppe> Get_ExtraleistungGruppen(string sHotelId)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                List<ExtraleistungGruppe> ListExtraleistungGruppe = new List<ExtraleistungGruppe>();

                #region Daten abfragen

                // Sorting by SORTIERUNG returns the groups in their stored display order. The
                // hotel id goes through Check_Eingaben before it is concatenated into the query.
                DataTable oDT = oSF.Get_DataFromDatabase("select * from EXTRALEISTUNG_GRUPPE where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");

                for (int i = 0; i < oDT.Rows.Count; i++)
                {
                    // List entries carry only the id, the hotel, the sort position and one display
                    // label from Get_BezeichnungZumAnzeigen. They lack the per-language edit data
                    // that Get_ExtraleistungGruppe loads.
                    ListExtraleistungGruppe.Add(new ExtraleistungGruppe()
                    {
                        Id = (Guid)oFunctions.Check_NullValues(oDT.Rows[i]["ID"], "GUID"),
                        sHotelId = oFunctions.Check_NullValues(oDT.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(oFunctions.Check_NullValues(oDT.Rows[i]["SORTIERUNG"], "INT")),
                        sBezDe = oFunctions.Get_BezeichnungZumAnzeigen(oDT, i),
                    });
                }
                #endregion

                return ListExtraleistungGruppe;
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace after the error is logged.
                throw;
            }
        }

        /// <summary>
        /// Daten einer Extraleistung-GRuppe holen
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public ExtraleistungGruppe Get_ExtraleistungGruppe(Guid Id, string sHotelId)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                ExtraleistungGruppe oExtraleistung = new ExtraleistungGruppe();

                #region Sprachabhängige Bezeichnung suchen

                // Guid.Empty requests a blank group for the create form.
                if (Id != Guid.Empty)
                {
                    // The query filters on ID alone. sHotelId is used only in the blank-object
                    // branch, the language lookup and logging.
                    DataTable oDT = oSF.Get_DataFromDatabase("select * from EXTRALEISTUNG_GRUPPE where ID='" + Id.ToString() + "'");

                    // If no row matches, Id stays Guid.Empty and sHotelId stays null. If several
                    // rows match, the last one wins.
                    for (int i = 0; i < oDT.Rows.Count; i++)
                    {
                        oExtraleistung.Id = (Guid)oFunctions.Check_NullValues(oDT.Rows[i]["ID"], "GUID");
                        oExtraleistung.sHotelId = oFunctions.Check_NullValues(oDT.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        // The return value replaces oExtraleistung, so every later assignment goes
                        // to the object that Get_BezeichnungFuerEdit returned.
                        oExtraleistung = oFunctions.Get_BezeichnungFuerEdit(oExtraleistung, oDT, i);

                        oExtraleistung.iSortierung = Convert.ToInt32(oFunctions.Check_NullValues(oDT.Rows[i]["SORTIERUNG"], "INT"));
                    }
                }
                else
                {
                    // This id only marks the blank object. Insert_ExtraleistungGruppe replaces it
                    // with a new one anyway.
                    oExtraleistung.Id = Guid.NewGuid();
                    oExtraleistung.sHotelId = sHotelId;
                }
                // Runs on both branches, so existing and new groups get the hotel's active
                // languages.
                oExtraleistung = oFunctions.Get_AktiveSprachen(oExtraleistung, sHotelId);

                #endregion

                return oExtraleistung;
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion

        #region Datensatz einfügen

        /// <summary>
        /// Extra-Leistung einfügen
        /// </summary>
        /// <param name="Extraleistung_Temp"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Insert_ExtraleistungGruppe(ExtraleistungGruppe Extraleistung_Temp, string sUser, bool bProtokoll = true)
        {
            Functions oF = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                if (Extraleistung_Temp != null)
                {
                    // Any incoming id is overwritten. The caller sees the stored id on the same
                    // object after the call.
                    Extraleistung_Temp.Id = Guid.NewGuid();

                    // The column list from Get_BezeichnungSqlInsert and the values from
                    // Get_SqlBezeichnung must line up position by position. Both creator and
                    // changer are set to sUser, and DateTime.Now.ToString() writes local time in
                    // the current culture's format.
                    string sSql = "insert EXTRALEISTUNG_GRUPPE (ID, HOTEL_ID, " + oF.Get_BezeichnungSqlInsert(true) + ", SORTIERUNG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Extraleistung_Temp.Id.ToString() + "', '" + oF.Check_Eingaben(Extraleistung_Temp.sHotelId, true, -1) + "', " + oF.Get_SqlBezeichnung(Extraleistung_Temp) + ", '" + Extraleistung_Temp.iSortierung.ToString() + "', '" + oF.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + oF.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                    oSF.Save_DataToDatabase(sSql, false);

                    // Passing false skips the audit entry, while the row is still inserted.
                    if (bProtokoll)
                    {
                        oF.Write_ProtokollDaten(new XmlSerializer(typeof(ExtraleistungGruppe)), Extraleistung_Temp, "ERSTELLEN", "Extraleistung-Gruppe", sUser, Extraleistung_Temp.sHotelId, Extraleistung_Temp.Id.ToString());
                    }
                }

                // A null argument does nothing and still returns true.
                return true;
            }
            catch (Exception ex)
            {
                oF.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region Datensatz bearbeiten

        /// <summary>
        /// Extraleistung-Gruppen bearbeiten
        /// </summary>
        /// <param name="Extraleistung_Temp"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Update_ExtraleistungGruppe(ExtraleistungGruppe Extraleistung_Temp, string sUser)
        {
            Functions oF = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                // Tracks only the failure of the inner update, so the audit write below is not
                // skipped when that update fails.
                bool bError = false;

                if (Extraleistung_Temp != null)
                {
                    try
                    {
                        string sSql = "update EXTRALEISTUNG_GRUPPE set " + oF.Get_BezeichnungSqlUpdate(Extraleistung_Temp) + ", SORTIERUNG='" + Extraleistung_Temp.iSortierung.ToString() + "', GEAENDERT_VON='" + oF.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Extraleistung_Temp.Id.ToString() + "'";
                        oSF.Save_DataToDatabase(sSql, false);
                    }
                    catch (Exception ex1)
                    {
                        oF.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex1.Message, ex1.StackTrace);
                        bError = true;
                    }

                    // The BEARBEITEN audit entry is written whether or not the update succeeded.
                    oF.Write_ProtokollDaten(new XmlSerializer(typeof(ExtraleistungGruppe)), Extraleistung_Temp, "BEARBEITEN", "Extraleistung-Gruppe", sUser, Extraleistung_Temp.sHotelId, Extraleistung_Temp.Id.ToString());
                }

                // Returns false when the inner update failed. If the audit write throws, the outer
                // catch also returns false.
                if (bError)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                oF.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region Datensatz löschen

        /// <summary>
        /// Extraleistung löschen
        /// </summary>
        /// <param name="Extraleistung_Temp"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Delete_ExtraleistungGruppe(ExtraleistungGruppe Extraleistung_Temp, string sUser)
        {
            Functions oF = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                if (Extraleistung_Temp != null)
                {
                    // The row is removed by ID only, and the LOESCHEN audit entry records the
                    // object as passed in.
                    string sSql = "delete from EXTRALEISTUNG_GRUPPE where ID='" + Extraleistung_Temp.Id.ToString() + "'";
                    oSF.Save_DataToDatabase(sSql, false);

                    oF.Write_ProtokollDaten(new XmlSerializer(typeof(ExtraleistungGruppe)), Extraleistung_Temp, "LOESCHEN", "Extraleistung-Gruppe", sUser, Extraleistung_Temp.sHotelId, Extraleistung_Temp.Id.ToString());
                }

                return true;
            }
            catch (Exception ex)
            {
                oF.Write_ProtokollFehler(Extraleistung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region Sortierung

        /// <summary>
        /// Sortierung speichern
        /// </summary>
        /// <param name="ListExtraleistungGruppe"></param>
        /// <param name="sHotelId"></param>
        public void Save_Sortierung(List<ExtraleistungGruppe> ListExtraleistungGruppe, string sHotelId)
        {
            Functions oF = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                #region Sortierung in DB speichen

                // A null or empty list changes nothing.
                if (ListExtraleistungGruppe != null && ListExtraleistungGruppe.Count > 0)
                {
                    // The order comes only from the comma-separated sArrayIds of the first
                    // element. If that value is null, Split throws, and the exception is logged
                    // and rethrown.
                    string[] ArrayIds = ListExtraleistungGruppe[0].sArrayIds.Split(',');

                    for (int s = 0; s < ArrayIds.Length; s++)
                    {
                        // Matching compares trimmed strings against Guid.ToString(), which yields
                        // lowercase hyphenated text, so ids in another format do not match.
                        // Unknown ids are skipped but still use up a position: "b,x,a" with x
                        // unknown gives b position 1 and a position 3.
                        ExtraleistungGruppe oExtraleistung = ListExtraleistungGruppe.Where(o => o.Id.ToString().Trim() == ArrayIds[s].Trim()).FirstOrDefault();
                        if (oExtraleistung != null)
                        {
                            // Positions are 1-based, taken from the index in the id array.
                            string sSql = "update EXTRALEISTUNG_GRUPPE set SORTIERUNG='" + (s + 1).ToString() + "' where ID='" + oExtraleistung.Id.ToString() + "'";
                            oSF.Save_DataToDatabase(sSql, false);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                oF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }

    #endregion
}
