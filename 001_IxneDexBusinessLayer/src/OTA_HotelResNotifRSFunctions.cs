/*
 * Serializes the OTA_HotelResNotifRS reply for the Feratel reservation import. Create_Error
 * appends one Error to the accumulator it receives by ref and serializes it. Create_Success
 * serializes the same kind of accumulator and adds an empty Success element only when it holds no
 * errors. Both produce UTF-8 XML in the OTA namespace with the xsi prefix declared, and both log,
 * mail and rethrow any failure.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer
{
    namespace Webservice.Channelmanager.Feratel
    {
        /// <summary>
        /// Diese Klasse enthält alle Functions rund um das OTA_HotelResNotifRS
        /// </summary>
        public class OTA_HotelResNotifRSFunctions
        {
            #region OTA_HotelResNotifRSFunctions()
            // ------------------------------------------------------------
            // Contructor
            // ------------------------------------------------------------
            public OTA_HotelResNotifRSFunctions() { }
            #endregion

            #region Create_Success(OTA_HotelResNotifRS.Reservierungen Reservierungen_Temp, string sHotelId)
            /// <summary>
            /// Erstellt einen Success-Response
            /// </summary>
            /// <returns></returns>
            public string Create_Success(OTA_HotelResNotifRS.Reservierungen Reservierungen_Temp, string sHotelId)
            {
                Functions Functions = new Functions();

                try
                {
                    // With errors present sSuccess is not set here and stays out of the XML, so an
                    // accumulator that already has errors gets no Success element from this
                    // method.
                    if (Reservierungen_Temp.List_Error == null)
                    {
                        Reservierungen_Temp.sSuccess = "";
                    }

                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    // The default namespace passed to XmlSerializer matches the XmlRoot namespace,
                    // and the xsi prefix is declared on the root.
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.Reservierungen), "http://www.opentravel.org/OTA/2003/05");

                    // Get_ResponseXml receives serializer, object, prefixes and encoding and
                    // returns the reply text.
                    return Functions.Get_ResponseXml(serializer, Reservierungen_Temp, namespaces, "UTF-8");
                }
                catch (Exception ex)
                {
                    // The protocol entry is written with an empty hotel id, while the email gets
                    // sHotelId; the exception is then rethrown.
                    Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    throw;
                }

            }
            #endregion

            #region Create_Error(ref OTA_HotelResNotifRS.Reservierungen Reservierungen_Temp, string sTyp, string sCode, string sText, string sHotelId)
            /// <summary>
            /// Erstellt einen Error-Response
            /// </summary>
            /// <returns></returns>
            public string Create_Error(ref OTA_HotelResNotifRS.Reservierungen Reservierungen_Temp, string sTyp, string sCode, string sText, string sHotelId)
            {
                Functions Functions = new Functions();

                try
                {
                    // Creates the list on first use, so repeated calls on the same accumulator
                    // collect several errors in order.
                    if (Reservierungen_Temp.List_Error == null)
                    {
                        Reservierungen_Temp.List_Error = new List<OTA_HotelResNotifRS.Error>();
                    }

                    // Language stays unset; e.g. type "6", code "392" and a text give one Error
                    // element with those attributes and the text as its content.
                    Reservierungen_Temp.List_Error.Add(new OTA_HotelResNotifRS.Error() { sCode = sCode, sText = sText, sType = sTyp });

                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.Reservierungen), "http://www.opentravel.org/OTA/2003/05");


                    // The serialized reply includes every error added to this accumulator so far,
                    // not only the new one.
                    return Functions.Get_ResponseXml(serializer, Reservierungen_Temp, namespaces, "UTF-8");
                }
                catch (Exception ex)
                {
                    Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    throw;
                }

            }
            #endregion
        }
    }
}
