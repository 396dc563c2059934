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
    /// Definiert die Schnittstelle zum Facebook
    /// Die Klasse "FacebookFunctions" ist ein Helfer fuer diese Klasse
    /// </summary>
    public class Facebook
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

        /// <summary>
        /// gibt die Pixel-Id der Schnittstelle an
        /// </summary>
        [Display(Name = "FacebookPixel", ResourceType = typeof(Beschriftung))]
        public string sPixel { get; set; }
    }

    /// <summary>
    /// Hilfsklasse die die Datenbankfunktionen fuer Facebook verwaltet
    /// </summary>
    public class FacebookFunctions
    {
        public FacebookFunctions() { }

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
                cF.Set_Schnellzugriff(sHotelId, "Facebook", "Edit", "", "", sUser, "Facebook", "Facebook");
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
        public Facebook Get_Facebook(string sHotelId)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();
            try
            {
                //zuerst ein Object mit den Rückgabe-Einstellungen erstellen
                Facebook m_Facebook = new Facebook();

                //zuerst die Daten vom Hotel aus der Datenbank ermitteln
                string sSql = "select * from SCHNITTSTELLE_FACEBOOK where HOTEL_ID='" + cF.Check_Eingaben(sHotelId) + "'";
                DataTable dt = cDBF.Get_DataFromDatabase(sSql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        m_Facebook.Id = (Guid)cF.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        m_Facebook.sHotelId = cF.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        m_Facebook.bAktiv = Convert.ToBoolean(cF.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        m_Facebook.sPixel = cF.Check_NullValues(dt.Rows[i]["PIXELID"], "STRING").ToString();

                    }
                }
                else
                {
                    m_Facebook.Id = Guid.Empty;
                    m_Facebook.sHotelId = sHotelId;
                    m_Facebook.bAktiv = false;
                    m_Facebook.sPixel = "";
                }

                return m_Facebook;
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
        /// <param name="Facebook_Temp">das Facebook-Object</param>
        /// <param name="sUser">der aktuelle Benutzer</param>
        public void InsertOrUpdateData(Facebook Facebook_Temp, string sUser)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();

            try
            {
                if (Facebook_Temp != null)
                {
                    //ueberpruefen ob der Eintrag schon in der Datanebank besteht
                    string sSql = "select * from SCHNITTSTELLE_FACEBOOK where HOTEL_ID='" + cF.Check_Eingaben(Facebook_Temp.sHotelId) + "'";
                    DataTable dt = cDBF.Get_DataFromDatabase(sSql);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //aktualisieren
                        string sDbSql = "update SCHNITTSTELLE_FACEBOOK set " +
                                 "AKTIV='" + Facebook_Temp.bAktiv.ToString() + "', " +
                                 "PIXELID='" + cF.Check_Eingaben(Facebook_Temp.sPixel).Trim() + "', " +
                                 "GEAENDERT_VON='" + cF.Check_Eingaben(sUser) + "', " +
                                 "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                 "where ID='" + Facebook_Temp.Id.ToString() + "'";
                        cDBF.Save_DataToDatabase(sDbSql);


                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Facebook)), Facebook_Temp, "BEARBEITEN", "Schnittstelle_Facebook", sUser, Facebook_Temp.sHotelId, Facebook_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //fuegt die Daten ein
                        Facebook_Temp.Id = System.Guid.NewGuid();
                        string sDbSql = "insert SCHNITTSTELLE_FACEBOOK (ID, HOTEL_ID, AKTIV, PIXELID, GEAENDERT_VON, GEAENDERT_DATUM) values " +
                                 "('" + Facebook_Temp.Id.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Facebook_Temp.sHotelId) + "', " +
                                 "'" + Facebook_Temp.bAktiv.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Facebook_Temp.sPixel).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(sUser) + "', " +
                                 "'" + DateTime.Now.ToString() + "')";
                        cDBF.Save_DataToDatabase(sDbSql);

                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Facebook)), Facebook_Temp, "ERSTELLEN", "Schnittstelle_Facebook", sUser, Facebook_Temp.sHotelId, Facebook_Temp.Id.ToString(), "");
                    }
                }

            }
            catch (Exception ex)
            {
                cF.Write_ProtokollFehler(Facebook_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
