/*
 * Processes a message that lists reservations a system has taken. It deserializes the request,
 * checks the credentials, the hotel and the interface, marks each listed reservation as fetched,
 * and returns an XML reply. Validation does not stop at the first failure: each check only sets
 * bError, and marking runs only when every check has passed. sHotelId and sSystem are ref
 * parameters, so the caller receives hotelcode and requestorid as soon as they are read, even if a
 * later step throws. The reply is built the same way whether or not bError was set.
 */
using static IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelResNotifRSFunctions
    {
        #region Reservierungen Löschen
        /// <summary>
        /// Reservierungen als abgeholt markieren
        /// </summary>
        public string Delete_Reservierungen(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            // Created before the try block so that the catch block can log through it.
            Functions Func = new Functions();

            try
            {
                string sId = "";
                string sPasswort = "";
                string sFirma = "";
                bool bError = false;
                #region Prüfe Verbindung
                // Malformed XML or an unexpected root element throws here. That exception goes to
                // the catch block rather than setting bError.
                XmlSerializer oSerializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.BuchungLoeschenRequest), "http://www.opentravel.org/ota/2003/05"); OTA_HotelResNotifRS.BuchungLoeschenRequest oDateien = (OTA_HotelResNotifRS.BuchungLoeschenRequest)oSerializer.Deserialize(new System.IO.StringReader(sXml));
                if (oDateien != null)
                {
                    if (oDateien.Informationen != null && oDateien.Informationen.Quelle != null && oDateien.Informationen.Quelle.Id != null)
                    {
                        if (oDateien.Informationen.Quelle.Id.sPasswort != null)
                        {
                            sPasswort = oDateien.Informationen.Quelle.Id.sPasswort;
                        }
                        if (oDateien.Informationen.Quelle.Id.sSystemId != null)
                        {
                            sId = oDateien.Informationen.Quelle.Id.sSystemId;
                            // sSystem is reported back to the caller as soon as the requestorid id
                            // is known.
                            sSystem = sId;
                        }
                        if (oDateien.Informationen.Quelle.Id.Firma != null && oDateien.Informationen.Quelle.Id.Firma.sText != null)
                        {
                            sFirma = oDateien.Informationen.Quelle.Id.Firma.sText;
                        }
                    }
                    if (oDateien.ReservierungListe != null && oDateien.ReservierungListe.sHotelId != null)
                    {
                        sHotelId = oDateien.ReservierungListe.sHotelId;
                    }
                }
                else
                {
                    bError = true;
                }
                // Both id and password must be non-blank before the list of systems is searched.
                if (!string.IsNullOrWhiteSpace(sId) && !string.IsNullOrWhiteSpace(sPasswort))
                {
                    // Both sides are trimmed and upper-cased, so " abc " matches a registered
                    // "ABC". Only the existence of a match matters, not which entry matches.
                    var oSoftware = List_Systeme.Where(o => o.sRequestorId.Trim().ToUpper() == sId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sPasswort.Trim().ToUpper()).FirstOrDefault();
                    if (oSoftware == null)
                    {
                        bError = true;
                    }
                }
                else
                {
                    bError = true;
                }
                // The hotel must pass Check_HotelId, and Check_Schnittstelle must accept it with
                // this system id. The empty string and false are fixed arguments.
                if (!string.IsNullOrWhiteSpace(sHotelId))
                {
                    if (!Func.Check_HotelId(sHotelId))
                    {
                        bError = true;
                    }
                    if (!string.IsNullOrWhiteSpace(sId))
                    {
                        if (!Func.Check_Schnittstelle(sHotelId, sId, "", false))
                        {
                            bError = true;
                        }
                    }
                    else
                    {
                        bError = true;
                    }
                }
                else
                {
                    bError = true;
                }
                #endregion
                // Marking runs only after every check has passed. With an empty or missing
                // reservation list nothing is marked, but a reply is still returned.
                if (!bError && oDateien.ReservierungListe != null && oDateien.ReservierungListe.List_Reservierung != null)
                {
                    for (int i = 0; i < oDateien.ReservierungListe.List_Reservierung.Count; i++)
                    {
                        // A null anywhere from ReservierungInfo down to resid_value skips that
                        // entry, so one incomplete reservation does not stop the rest.
                        if (oDateien.ReservierungListe.List_Reservierung[i].ReservierungInfo != null
                            && oDateien.ReservierungListe.List_Reservierung[i].ReservierungInfo.ReservierungIds != null
                            && oDateien.ReservierungListe.List_Reservierung[i].ReservierungInfo.ReservierungIds.ReservierungId != null
                            && oDateien.ReservierungListe.List_Reservierung[i].ReservierungInfo.ReservierungIds.ReservierungId.sReservierungsnummer != null)
                        {
                            string sReservierungsID = oDateien.ReservierungListe.List_Reservierung[i].ReservierungInfo.ReservierungIds.ReservierungId.sReservierungsnummer;
                            // Each id is marked for the hotelcode from the request. An id listed
                            // twice is marked twice.
                            Func.Set_StatusReservierungAbgeholt(sReservierungsID, sHotelId, true);
                        }
                    }
                }
                #region Antwort erstellen

                OTA_HotelResNotifRS.BuchungLoeschenResponse oListe;
                XmlSerializerNamespaces oNamespaces;
                XmlSerializer oReziept;


                // sDatum holds only the local date as yyyy-MM-dd, with no time. The empty sSuccess
                // makes the element appear with no content.
                oListe = new OTA_HotelResNotifRS.BuchungLoeschenResponse()
                {
                    sDatum = DateTime.Now.ToString("yyyy-MM-dd"),
                    sVersion = "1",
                    sTarget = "Production",
                    sSprache = "en",
                    sSuccess = "",
                };

                // Mapping the empty prefix to the OTA namespace makes it the default namespace, so
                // the reply root carries a plain xmlns instead of a generated prefix.
                oNamespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                oNamespaces.Add(string.Empty, "http://www.opentravel.org/ota/2003/05");
                oReziept = new XmlSerializer(typeof(OTA_HotelResNotifRS.BuchungLoeschenResponse));
                // Get_ResponseXml receives the serializer, the object, the namespaces and the
                // encoding name, and its string is returned unchanged.
                return Func.Get_ResponseXml(oReziept, oListe, oNamespaces, "UTF-8");
            }
            #region Fehler abfangen die noch nicht behandelt wurden
            catch (Exception e)
            {
                // The error is logged and mailed with sHotelId as it currently stands: the
                // request's hotelcode if it was read before the failure. It is then rethrown with
                // throw; so the original stack trace is kept.
                Func.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Func.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
            #endregion
            #endregion
        }
        #endregion
    }
}
