/*
 * Turns a CommitRequest.ReservierungenStatus object into XML text. It builds a serializer for that
 * type, declares the xsd and xsi prefixes, and returns what the shared Functions helper produces
 * from them. Any failure is written to the error log and mailed with the given hotel id, then
 * rethrown.
 */
using IxneDex.BusinessLayer.Connect;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    public class CommitRequestFunctions
    {
        Functions u_Funktion = new Functions();

        /// <summary>
        /// Senden der Antwort auf den Push der Reservierungen
        /// </summary>
        public string Send_Antwort(CommitRequest.ReservierungenStatus ReservierungenStatus_Temp, string sHotelId)
        {
            try
            {
                XmlSerializerNamespaces xns = new XmlSerializerNamespaces();
                xns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                xns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                XmlSerializer Serializer = new XmlSerializer(typeof(CommitRequest.ReservierungenStatus));

                // The XmlSerializer(Type) constructor reuses its generated serialization code for
                // the same type, so creating one on every call does not pile up assemblies.
                return u_Funktion.Get_ResponseXml(Serializer, ReservierungenStatus_Temp, xns);
            }
            catch (System.Exception ex)
            {
                u_Funktion.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                u_Funktion.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace, and the caller learns that no XML
                // was returned.
                throw;
            }
        }
    }
}
