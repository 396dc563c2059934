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
    /// Definiert die Schnittstelle zu Six
    /// Die Klasse "SixFunctions" ist ein Helfer fuer diese Klasse
    /// </summary>
    public class Six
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
        /// gibt an ob Sie die Zahlung erzwingen wollen
        /// </summary>
        [Display(Name = "ZahlungPflicht", ResourceType = typeof(Beschriftung))]
        public bool bZahlungPflicht { get; set; }

        /// <summary>
        /// gibt die Kundennummer der Schnittstelle an
        /// </summary>
        [Required]
        [Display(Name = "CustomerId", ResourceType = typeof(Beschriftung))]
        public string sCustomerId { get; set; }

        /// <summary>
        /// gibt die Terminal-Id der Schnittstelle an
        /// </summary>
        [Required]
        [Display(Name = "TerminalId", ResourceType = typeof(Beschriftung))]
        public string sTerminalId { get; set; }

        /// <summary>
        /// gibt den Benutzernamen der Schnittstelle an
        /// </summary>
        [Required]
        [Display(Name = "Benutzername", ResourceType = typeof(Beschriftung))]
        public string sBenutzername { get; set; }

        /// <summary>
        /// gibt das Passwort der Schnittstelle an
        /// </summary>
        [Required]
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sPasswort { get; set; }
    }

    /// <summary>
    /// Hilfsklasse die die Datenbankfunktionen fuer Six verwaltet
    /// </summary>
    public class SixFunctions
    {
        public SixFunctions() { }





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
                cF.Set_Schnellzugriff(sHotelId, "Six", "Edit", "", "", sUser, "Six", "Six");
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
        public Six Get_Six(string sHotelId)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();
            try
            {
                //zuerst ein Object mit den Rückgabe-Einstellungen erstellen
                Six m_Six = new Six();

                //zuerst die Daten vom Hotel aus der Datenbank ermitteln
                string sSql = "select * from SCHNITTSTELLE_SIX where HOTEL_ID='" + cF.Check_Eingaben(sHotelId) + "'";
                DataTable dt = cDBF.Get_DataFromDatabase(sSql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        m_Six.Id = (Guid)cF.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        m_Six.sHotelId = cF.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        m_Six.bAktiv = Convert.ToBoolean(cF.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        m_Six.bZahlungPflicht = Convert.ToBoolean(cF.Check_NullValues(dt.Rows[i]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        m_Six.sCustomerId = cF.Check_NullValues(dt.Rows[i]["CUSTOMER_ID"], "STRING").ToString();
                        m_Six.sTerminalId = cF.Check_NullValues(dt.Rows[i]["TERMINAL_ID"], "STRING").ToString();
                        m_Six.sBenutzername = cF.Check_NullValues(dt.Rows[i]["BENUTZERNAME"], "STRING").ToString();
                        m_Six.sPasswort = cF.Check_NullValues(dt.Rows[i]["PASSWORT"], "STRING").ToString();

                    }
                }
                else
                {
                    m_Six.Id = Guid.Empty;
                    m_Six.sHotelId = sHotelId;
                    m_Six.bAktiv = false;
                    m_Six.bZahlungPflicht = false;
                    m_Six.sCustomerId = "";
                    m_Six.sTerminalId = "";
                    m_Six.sBenutzername = "";
                    m_Six.sPasswort = "";
                }

                return m_Six;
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
        /// <param name="Six_Temp">das Six-Object</param>
        /// <param name="sUser">der aktuelle Benutzer</param>
        public void InsertOrUpdateData(Six Six_Temp, string sUser)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();

            try
            {
                if (Six_Temp != null)
                {
                    //ueberpruefen ob der Eintrag schon in der Datanebank besteht
                    string sSql = "select * from SCHNITTSTELLE_SIX where HOTEL_ID='" + cF.Check_Eingaben(Six_Temp.sHotelId) + "'";
                    DataTable dt = cDBF.Get_DataFromDatabase(sSql);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //aktualisieren
                        string sDbSql = "update SCHNITTSTELLE_SIX set " +
                                 "AKTIV='" + Six_Temp.bAktiv.ToString() + "', " +
                                 "ZAHLUNG_PFLICHT='" + Six_Temp.bZahlungPflicht.ToString() + "', " +
                                 "CUSTOMER_ID='" + cF.Check_Eingaben(Six_Temp.sCustomerId).Trim() + "', " +
                                 "TERMINAL_ID='" + cF.Check_Eingaben(Six_Temp.sTerminalId).Trim() + "', " +
                                 "BENUTZERNAME='" + cF.Check_Eingaben(Six_Temp.sBenutzername).Trim() + "', " +
                                 "PASSWORT='" + cF.Check_Eingaben(Six_Temp.sPasswort).Trim() + "', " +
                                 "GEAENDERT_VON='" + cF.Check_Eingaben(sUser) + "', " +
                                 "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                 "where ID='" + Six_Temp.Id.ToString() + "'";
                        cDBF.Save_DataToDatabase(sDbSql);


                        //die Aenderung protokollieren (ohne Passwort)
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Six)), Get_ProtokollKopie(Six_Temp), "BEARBEITEN", "Schnittstelle_Six", sUser, Six_Temp.sHotelId, Six_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //fuegt die Daten ein
                        Six_Temp.Id = System.Guid.NewGuid();
                        string sDbSql = "insert SCHNITTSTELLE_SIX (ID, HOTEL_ID, AKTIV, ZAHLUNG_PFLICHT, CUSTOMER_ID, TERMINAL_ID, BENUTZERNAME, PASSWORT, GEAENDERT_VON, GEAENDERT_DATUM) values " +
                                 "('" + Six_Temp.Id.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Six_Temp.sHotelId) + "', " +
                                 "'" + Six_Temp.bAktiv.ToString() + "', " +
                                 "'" + Six_Temp.bZahlungPflicht.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Six_Temp.sCustomerId).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(Six_Temp.sTerminalId).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(Six_Temp.sBenutzername).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(Six_Temp.sPasswort).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(sUser) + "', " +
                                 "'" + DateTime.Now.ToString() + "')";
                        cDBF.Save_DataToDatabase(sDbSql);

                        //die Aenderung protokollieren (ohne Passwort)
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Six)), Get_ProtokollKopie(Six_Temp), "ERSTELLEN", "Schnittstelle_Six", sUser, Six_Temp.sHotelId, Six_Temp.Id.ToString(), "");
                    }
                }

            }
            catch (Exception ex)
            {
                cF.Write_ProtokollFehler(Six_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }



        /// <summary>
        /// liefert eine Kopie fuer das Protokoll, in der das Passwort nicht enthalten ist
        /// </summary>
        /// <param name="Six_Temp">das Six-Object</param>
        private Six Get_ProtokollKopie(Six Six_Temp)
        {
            return new Six
            {
                Id = Six_Temp.Id,
                sHotelId = Six_Temp.sHotelId,
                bAktiv = Six_Temp.bAktiv,
                bZahlungPflicht = Six_Temp.bZahlungPflicht,
                sCustomerId = Six_Temp.sCustomerId,
                sTerminalId = Six_Temp.sTerminalId,
                sBenutzername = Six_Temp.sBenutzername,
                sPasswort = ""
            };
        }
    }
}
