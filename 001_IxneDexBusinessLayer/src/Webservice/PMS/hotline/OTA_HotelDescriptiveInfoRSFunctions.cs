/*
 * Builds the error variant of the descriptive-info response, holding a single Error with the given
 * type, code and message, and serializes it as UTF-8 through Functions.Get_ResponseXml.
 */
using System;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelDescriptiveInfoRSFunctions
    {
        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions functions = new Functions();
            try
            {
                // Unlike the success response, TimeStamp here is only the local date in yyyy-MM-dd
                // form, and Version is '1'.
                var antwort = new OTA_HotelDescriptiveInfoRS.AntwortKategorieHotelError { sDatum = DateTime.Now.ToString("yyyy-MM-dd"), sVersion = "1", sSprache = "en", sTarget = "Production" };
                var fehler = new OTA_HotelDescriptiveInfoRS.Error { sCode = sCode, sText = sMeldung, sTyp = sTyp };
                antwort.List_Error.Add(fehler);
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelDescriptiveInfoRS.AntwortKategorieHotelError));
                return functions.Get_ResponseXml(serializer, antwort, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // The protocol entry carries no hotel id while the email gets sHotelId; the
                // exception is then rethrown to the caller.
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
