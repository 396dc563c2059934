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
    /// Definiert die Schnittstelle zu Etracker
    /// Die Klasse "EtrackerFunctions" ist ein Helfer fuer diese Klasse
    /// </summary>
    public class Etracker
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
        /// gibt an den Schluessel der Schnittstelle an
        /// </summary>
        [Display(Name = "EtrackerKey", ResourceType = typeof(Beschriftung))]
        public string sSchluessel { get; set; }
    }

    /// <summary>
    /// Hilfsklasse die die Datenbankfunktionen fuer Etracker verwaltet
    /// </summary>
    public class EtrackerFunctions
    {
        public EtrackerFunctions() { }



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
                cF.Set_Schnellzugriff(sHotelId, "Etracker", "Edit", "", "", sUser, "Etracker", "Etracker");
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
        public Etracker Get_Etracker(string sHotelId)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();
            try
            {
                //zuerst ein Object mit den Rückgabe-Einstellungen erstellen
                Etracker m_Etracker = new Etracker();

                //zuerst die Daten vom Hotel aus der Datenbank ermitteln
                string sSql = "select * from SCHNITTSTELLE_ETRACKER where HOTEL_ID='" + cF.Check_Eingaben(sHotelId) + "'";
                DataTable dt = cDBF.Get_DataFromDatabase(sSql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        m_Etracker.Id = (Guid)cF.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        m_Etracker.sHotelId = cF.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        m_Etracker.bAktiv = Convert.ToBoolean(cF.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        m_Etracker.sSchluessel = cF.Check_NullValues(dt.Rows[i]["SCHLUESSEL"], "STRING").ToString();

                    }
                }
                else
                {
                    m_Etracker.Id = Guid.Empty;
                    m_Etracker.sHotelId = sHotelId;
                    m_Etracker.bAktiv = false;
                    m_Etracker.sSchluessel = "";
                }

                return m_Etracker;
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
        /// <param name="Etracker_Temp">das Etracker-Object</param>
        /// <param name="sUser">der aktuelle Benutzer</param>
        public void InsertOrUpdateData(Etracker Etracker_Temp, string sUser)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();

            try
            {
                if (Etracker_Temp != null)
                {
                    //ueberpruefen ob der Eintrag schon in der Datanebank besteht
                    string sSql = "select * from SCHNITTSTELLE_ETRACKER where HOTEL_ID='" + cF.Check_Eingaben(Etracker_Temp.sHotelId) + "'";
                    DataTable dt = cDBF.Get_DataFromDatabase(sSql);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //aktualisieren
                        string sDbSql = "update SCHNITTSTELLE_ETRACKER set " +
                                 "AKTIV='" + Etracker_Temp.bAktiv.ToString() + "', " +
                                 "SCHLUESSEL='" + cF.Check_Eingaben(Etracker_Temp.sSchluessel).Trim() + "', " +
                                 "GEAENDERT_VON='" + cF.Check_Eingaben(sUser) + "', " +
                                 "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                 "where ID='" + Etracker_Temp.Id.ToString() + "'";
                        cDBF.Save_DataToDatabase(sDbSql);


                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Etracker)), Etracker_Temp, "BEARBEITEN", "Schnittstelle_Etracker", sUser, Etracker_Temp.sHotelId, Etracker_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //fuegt die Daten ein
                        Etracker_Temp.Id = System.Guid.NewGuid();
                        string sDbSql = "insert SCHNITTSTELLE_ETRACKER (ID, HOTEL_ID, AKTIV, SCHLUESSEL, GEAENDERT_VON, GEAENDERT_DATUM) values " +
                                 "('" + Etracker_Temp.Id.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Etracker_Temp.sHotelId) + "', " +
                                 "'" + Etracker_Temp.bAktiv.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Etracker_Temp.sSchluessel).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(sUser) + "', " +
                                 "'" + DateTime.Now.ToString() + "')";
                        cDBF.Save_DataToDatabase(sDbSql);

                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Etracker)), Etracker_Temp, "ERSTELLEN", "Schnittstelle_Etracker", sUser, Etracker_Temp.sHotelId, Etracker_Temp.Id.ToString(), "");
                    }
                }

            }
            catch (Exception ex)
            {
                cF.Write_ProtokollFehler(Etracker_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
