/*
 * Builds the XML replies for a rate plan notification: Create_Success returns the success shape,
 * and Create_Error returns one error entry with the type, code and text given by the caller. Both
 * stamp the current date and version 1 and serialize through Get_ResponseXml with UTF-8. On
 * failure, each writes a protocol entry and an error email before rethrowing.
 */
using System;
using IxneDex.BusinessLayer.Webservice;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Webservice.PMS.hotline;
using IxneDex.BusinessLayer.Admin;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelProductNotifRSFunctions
    {
        public OTA_HotelProductNotifRSFunctions() { }

        public string Create_Success(string sHotelId, string sSystem)
        {
            Functions clsFunktionen = new Functions();
            try
            {
                OTA_HotelProductNotifRS.AntwortPreiseHotelSuccess clsDatenXml = new OTA_HotelProductNotifRS.AntwortPreiseHotelSuccess
                {
                    sDatum = DateTime.Now.ToString("yyyy-MM-dd"),
                    sVersion = "1",
                    sSuccess = ""
                };
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelProductNotifRS.AntwortPreiseHotelSuccess));
                return clsFunktionen.Get_ResponseXml(xmlSerializer, clsDatenXml, null, "UTF-8");
            }
            catch (Exception ex)
            {
                clsFunktionen.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions clsFunktionen = new Functions();
            try
            {
                OTA_HotelProductNotifRS.AntwortPreiseHotelError clsDatenXml = new OTA_HotelProductNotifRS.AntwortPreiseHotelError
                {
                    sDatum = DateTime.Now.ToString("yyyy-MM-dd"),
                    sVersion = "1",
                    sSprache = "en",
                    sTarget = "Production"
                };

                // Exactly one Error entry per call; the list starts empty from the constructor.
                clsDatenXml.List_Error.Add(new OTA_HotelProductNotifRS.Error { sCode = sCode, sText = sMeldung, sTyp = sTyp });
                
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelProductNotifRS.AntwortPreiseHotelError));
                return clsFunktionen.Get_ResponseXml(xmlSerializer, clsDatenXml, null, "UTF-8");
            }
            catch (Exception ex)
            {
                clsFunktionen.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
