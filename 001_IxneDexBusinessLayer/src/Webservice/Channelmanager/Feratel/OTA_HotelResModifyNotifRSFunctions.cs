/*
 * Turns an OTA_HotelResModifyNotifRS.Reservierungen object into the reply XML string, either as a
 * success or after adding an error, using the OTA 2003/05 default namespace and an xsi prefix.
 * Both methods log, email and rethrow on failure.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Web;
using System.Reflection;

using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.BusinessLayer;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Feratel
{
 public class OTA_HotelResModifyNotifRSFunctions
{
    public OTA_HotelResModifyNotifRSFunctions()
    {
    }

    public string Create_Success(OTA_HotelResModifyNotifRS.Reservierungen Reservierungen_Temp, string sHotelId)
    {
        var oFunctions = new Functions();

        try
        {
			// Success is set to an empty string only when no error was recorded, so a reply that
			// already holds errors gets no Success element from this method.
			if(Reservierungen_Temp.List_Error == null)
            {
                Reservierungen_Temp.sSuccess = "";
            }
			
	        var oXmlSerializerNamespaces = new XmlSerializerNamespaces();

	        oXmlSerializerNamespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

	        // The default namespace given here matches the XmlRoot namespace of Reservierungen.
	        var oXmlSerializer = new XmlSerializer(typeof(OTA_HotelResModifyNotifRS.Reservierungen), "http://www.opentravel.org/OTA/2003/05");

	        return oFunctions.Get_ResponseXml(oXmlSerializer, Reservierungen_Temp, oXmlSerializerNamespaces, "UTF-8");
        }
        catch (Exception ex)
        {
            oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            throw;
        }
    }

    /// <summary>
    /// Reservierungen_Temp is passed by ref and its error list is created on first use, so repeated
    /// calls on the same object accumulate errors and each reply lists all of them.
    /// </summary>
    public string Create_Error(ref OTA_HotelResModifyNotifRS.Reservierungen Reservierungen_Temp, string sTyp, string sCode, string sText, string sHotelId)
    {
        var oFunctions = new Functions();

        try
        {
			if(Reservierungen_Temp.List_Error == null)
            {
                Reservierungen_Temp.List_Error = new List<OTA_HotelResModifyNotifRS.Error>();
            }

            // sLanguage is not set, so the Language attribute is omitted from the output.
            Reservierungen_Temp.List_Error.Add(new OTA_HotelResModifyNotifRS.Error { sCode = sCode, sText = sText, sType = sTyp });
	
	        var oXmlSerializerNamespaces = new XmlSerializerNamespaces();

	        oXmlSerializerNamespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

	        var oXmlSerializer = new XmlSerializer(typeof(OTA_HotelResModifyNotifRS.Reservierungen), "http://www.opentravel.org/OTA/2003/05");

	        return oFunctions.Get_ResponseXml(oXmlSerializer, Reservierungen_Temp, oXmlSerializerNamespaces, "UTF-8");
        }
        catch (Exception ex)
        {
            oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            throw;
        }
    }
}
}
