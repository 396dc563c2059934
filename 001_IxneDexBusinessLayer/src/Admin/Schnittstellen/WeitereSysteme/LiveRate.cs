using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Web.UI;
using System.Xml.Serialization;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    /// <summary>
    /// Definiert die Schnittstelle zu LiveRate
    /// Die Klasse "LiveRateFunctions" ist ein Helfer fuer diese Klasse
    /// </summary>
    public class LiveRate
    {
        /// <summary>
        /// GUID-Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// HotelId wird der Hotellogin genannt
        /// </summary>
        public string sHotelId { get; set; }

        /// <summary>
        /// gibt an ob die Schnittstelle aktiv ist
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
    }

    /// <summary>
    /// Hilfsklasse die die Datenbankfunktionen fuer LiveRate verwaltet
    /// </summary>
    public class LiveRateFunctions
    {
        public LiveRateFunctions() { }







        /// <summary>
        /// aktualisiert den Schnellzugriff
        /// </summary>
        /// <param name="sHotelId">die HotelId</param>
        /// <param name="sUser">der User</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions cF = new Functions();

            //die letzte Aktualisierung des Schnellzugriffes aktualisieren

            try
            {
                cF.Set_Schnellzugriff(sHotelId, "LiveRate", "Edit", "", "", sUser, "LiveRate", "LiveRate");
            }
            catch (Exception ex)
            {
                cF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }


        /// <summary>
        /// Liefert die Daten vom Hotel
        /// </summary>
        /// <param name="sHotelId">die HotelId</param>
        public LiveRate Get_LiveRate(string sHotelId)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();
            try
            {
                //zuerst ein Object mit den Rückgabe-Einstellungen erstellen
                LiveRate m_LiveRate = new LiveRate();

                //zuerst die Daten vom Hotel aus der Datenbank ermitteln
                string sSql = "select * from SCHNITTSTELLE_LIVERATE where HOTEL_ID='" + cF.Check_Eingaben(sHotelId) + "'";
                DataTable dt = cDBF.Get_DataFromDatabase(sSql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        m_LiveRate.Id = (Guid)cF.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        m_LiveRate.sHotelId = cF.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        m_LiveRate.bAktiv = Convert.ToBoolean(cF.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());

                    }
                }
                else
                {
                    m_LiveRate.Id = Guid.Empty;
                    m_LiveRate.sHotelId = sHotelId;
                    m_LiveRate.bAktiv = false;
                }

                return m_LiveRate;
            }
            catch (Exception ex)
            {
                cF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }




        /// <summary>
        /// aktualisiert oder fuegt die Daten von dem Hotel in die Datenbank ein
        /// </summary>
        /// <param name="LiveRate_Temp">das LiveRate-Object</param>
        /// <param name="sUser">der aktuelle Benutzer</param>
        public void InsertOrUpdateData(LiveRate LiveRate_Temp, string sUser)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();

            try
            {
                if (LiveRate_Temp != null)
                {
                    //ueberpruefen ob der Eintrag schon in der Datanebank besteht
                    string sSql = "select * from SCHNITTSTELLE_LIVERATE where HOTEL_ID='" + cF.Check_Eingaben(LiveRate_Temp.sHotelId) + "'";
                    DataTable dt = cDBF.Get_DataFromDatabase(sSql);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //aktualisieren
                        string sDbSql = "update SCHNITTSTELLE_LIVERATE set " +
                                 "AKTIV='" + LiveRate_Temp.bAktiv.ToString() + "', " +
                                 "GEAENDERT_VON='" + cF.Check_Eingaben(sUser) + "', " +
                                 "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                 "where ID='" + LiveRate_Temp.Id.ToString() + "'";
                        cDBF.Save_DataToDatabase(sDbSql);


                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(LiveRate)), LiveRate_Temp, "BEARBEITEN", "Schnittstelle_LiveRate", sUser, LiveRate_Temp.sHotelId, LiveRate_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //fuegt die Daten ein
                        LiveRate_Temp.Id = System.Guid.NewGuid();
                        string sDbSql = "insert SCHNITTSTELLE_LIVERATE (ID, HOTEL_ID, AKTIV, GEAENDERT_VON, GEAENDERT_DATUM) values " +
                                 "('" + LiveRate_Temp.Id.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(LiveRate_Temp.sHotelId) + "', " +
                                 "'" + LiveRate_Temp.bAktiv.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(sUser) + "', " +
                                 "'" + DateTime.Now.ToString() + "')";
                        cDBF.Save_DataToDatabase(sDbSql);

                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(LiveRate)), LiveRate_Temp, "ERSTELLEN", "Schnittstelle_LiveRate", sUser, LiveRate_Temp.sHotelId, LiveRate_Temp.Id.ToString(), "");
                    }
                }

            }
            catch (Exception ex)
            {
                cF.Write_ProtokollFehler(LiveRate_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
