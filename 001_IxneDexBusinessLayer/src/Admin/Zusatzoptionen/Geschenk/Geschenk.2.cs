/*
 * Stores a hotel's gift settings in GESCHENK_DATEN, one record per hotel holding language labels
 * and a multiple-selection flag. GeschenkDatenFunctions registers an admin shortcut, loads the
 * record for editing, and saves it. Get_GeschenkDaten returns a filled object, or a blank one that
 * carries only the hotel id. InsertOrUpdateData chooses update or insert by checking whether any
 * row exists for the hotel, then writes an audit entry with an XML snapshot. Helper instances are
 * created per call, and no state is kept between calls.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk
{
    #region Model

    public class GeschenkDaten : Bezeichnung
    {
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = "MehrfachauswahlErlaubtGeschenk", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Boolean bMehrfachauswahlErlaubt { get; set; }
    }

    #endregion

    #region Datenzugriff

    public class GeschenkDatenFunctions
    {
        public GeschenkDatenFunctions()
        { }

        #region Speichern in Schnellzugriff

        /// <summary>
        /// Daten in Umgehungsschraube speichern.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions oF = new Functions();

            try
            {
                // The record-id argument is empty because the settings are looked up per hotel,
                // not per record.
                oF.Set_Schnellzugriff(sHotelId, "GeschenkDaten", "Edit", "", "", sUser, "Geschenke - Einstellungen", "Presents - Settings");
            }
            catch (Exception ex)
            {
                oF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region Daten vom Hotel abfragen

        /// <summary>
        /// Geschenk-Daten holen
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public GeschenkDaten Get_GeschenkDaten(string sHotelId)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                GeschenkDaten oGeschenkDaten = new GeschenkDaten();

                #region Sprachabhängige Bezeichnung suchen

                // Rows are selected by hotel, which is checked through Check_Eingaben before
                // concatenation.
                DataTable oDT = oSF.Get_DataFromDatabase("select * from GESCHENK_DATEN where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true, -1) + "'");

                if (oDT != null && oDT.Rows.Count > 0)
                {
                    // If a hotel has several rows, the values of the last row are kept.
                    for (int i = 0; i < oDT.Rows.Count; i++)
                    {
                        oGeschenkDaten.Id = (Guid)oFunctions.Check_NullValues(oDT.Rows[i]["ID"], "GUID");
                        oGeschenkDaten.sHotelId = oFunctions.Check_NullValues(oDT.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        // The returned object replaces oGeschenkDaten, so the flag below is set on
                        // that returned instance.
                        oGeschenkDaten = oFunctions.Get_BezeichnungFuerEdit(oGeschenkDaten, oDT, i);

                        // A nonzero integer becomes true and 0 becomes false.
                        oGeschenkDaten.bMehrfachauswahlErlaubt = Convert.ToBoolean(oFunctions.Check_NullValues(oDT.Rows[i]["MEHRFACHAUSWAHL"], "INT"));
                    }
                }
                else
                {
                    // With no stored row, Id stays Guid.Empty, and the save later takes the insert
                    // branch because no row exists for the hotel.
                    oGeschenkDaten.sHotelId = sHotelId;
                }

                oGeschenkDaten = oFunctions.Get_AktiveSprachen(oGeschenkDaten, sHotelId);

                #endregion

                return oGeschenkDaten;
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion

        #region Datensatz einfügen/ändern

        /// <summary>
        /// Geschenk einfügen + ändern
        /// </summary>
        /// <param name="GeschenkDaten_Temp"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool InsertOrUpdateData(GeschenkDaten GeschenkDaten_Temp, string sUser)
        {
            Functions oF = new Functions();
            SqlFunctions oSF = new SqlFunctions();

            try
            {
                if (GeschenkDaten_Temp != null)
                {
                    // Whether to update or insert depends only on the hotel having a row, not on
                    // the object's Id.
                    DataTable dt = oSF.Get_DataFromDatabase("select * from GESCHENK_DATEN where HOTEL_ID='" + oF.Check_Eingaben(GeschenkDaten_Temp.sHotelId, true, -1) + "'");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The update targets the object's Id, so the caller must pass the Id
                        // loaded by Get_GeschenkDaten. bool.ToString() writes "True" or "False"
                        // into MEHRFACHAUSWAHL.
                        string sSql = "update GESCHENK_DATEN set " + oF.Get_BezeichnungSqlUpdate(GeschenkDaten_Temp) + ", MEHRFACHAUSWAHL='" + GeschenkDaten_Temp.bMehrfachauswahlErlaubt.ToString() + "', GEAENDERT_VON='" + oF.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + GeschenkDaten_Temp.Id.ToString() + "'";
                        oSF.Save_DataToDatabase(sSql, false);
                        oF.Write_ProtokollDaten(new XmlSerializer(typeof(GeschenkDaten)), GeschenkDaten_Temp, "BEARBEITEN", "Geschenk-Daten", sUser, GeschenkDaten_Temp.sHotelId, GeschenkDaten_Temp.Id.ToString());
                    }
                    else
                    {
                        // A new id is assigned only on the insert path, and the passed object
                        // carries it afterwards.
                        GeschenkDaten_Temp.Id = Guid.NewGuid();

                        string sSql = "insert GESCHENK_DATEN (ID, HOTEL_ID, " + oF.Get_BezeichnungSqlInsert(true) + ", MEHRFACHAUSWAHL, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + GeschenkDaten_Temp.Id.ToString() + "', '" + oF.Check_Eingaben(GeschenkDaten_Temp.sHotelId, true, -1) + "', " + oF.Get_SqlBezeichnung(GeschenkDaten_Temp) + ", '" + GeschenkDaten_Temp.bMehrfachauswahlErlaubt.ToString() + "', '" + oF.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + oF.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                        oSF.Save_DataToDatabase(sSql, false);

                        oF.Write_ProtokollDaten(new XmlSerializer(typeof(GeschenkDaten)), GeschenkDaten_Temp, "ERSTELLEN", "Geschenk-Daten", sUser, GeschenkDaten_Temp.sHotelId, GeschenkDaten_Temp.Id.ToString());
                    }

                    // true is returned only after one of the two write branches ran without an
                    // exception.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // After logging, control falls through to return false. A null argument also
                // returns false, without logging.
                oF.Write_ProtokollFehler(GeschenkDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }

        #endregion
    }
    #endregion

}
