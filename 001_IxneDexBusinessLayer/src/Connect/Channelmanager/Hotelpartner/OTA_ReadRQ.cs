/*
 * Builds and sends a reservation read request for each hotel linked to the interface
 * "Hotelpartner", then hands each reply to OTA_ResRetrieveRSFunctions.Save_Reservierungen to be
 * stored. The nested classes of OTA_ReadRQ map to an XML document whose root element is
 * OTA_ReadRQ. In that document, the POS → Source → RequestorID chain carries the credentials, and
 * the ReadRequests array holds the hotel read requests. Get_Reservierungen fills that tree,
 * serializes it with XmlSerializer, posts it, saves the reply, and then writes request and
 * response to the webservice log. The message password is masked in the logged request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Hotelpartner
{
    public class OTA_ReadRQ
    {
        public OTA_ReadRQ()
        {

        }

        [XmlRoot(ElementName = "OTA_ReadRQ")]
        [Serializable()]
        public class BuchungenRQ
        {
            /// <summary>
            /// The constructor creates POS and an empty request list up front, so callers can Add
            /// to List_HotelReadRequest without a null check; Get_Reservierungen still replaces POS
            /// through its object initializer.
            /// </summary>
            public BuchungenRQ()
            {
                POS = new POS();
                List_HotelReadRequest = new List<HotelReadRequest>();
            }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// The list is serialized as a ReadRequests wrapper element with one HotelReadRequest
            /// child per list entry.
            /// </summary>
            [XmlArray("ReadRequests")]
            [XmlArrayItem(ElementName = "HotelReadRequest", Type = typeof(HotelReadRequest))]
            public List<HotelReadRequest> List_HotelReadRequest { get; set; }
        }

        [XmlRootAttribute("POS")]
        [Serializable()]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [XmlRootAttribute("Source")]
        [Serializable()]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        /// <summary>
        /// ID, MessagePassword and ID_Context are written as attributes and CompanyName as a child
        /// element; sMessagePassword is the value Get_Reservierungen masks before it logs the
        /// request.
        /// </summary>
        [XmlRootAttribute("RequestorID")]
        [Serializable()]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }

            [XmlAttribute("ID_Context")]
            public string sIDContext { get; set; }

            [XmlElement("CompanyName")]
            public string sCompanyName { get; set; }
        }

        [XmlRootAttribute("HotelReadRequest")]
        [Serializable()]
        public class HotelReadRequest
        {
            /// <summary>
            /// SelectionCriteria is created here, so it is never null at serialization unless a
            /// caller overwrites it with null.
            /// </summary>
            public HotelReadRequest()
            {
                SelectionCriteria = new SelectionCriteria();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [XmlAttribute("HotelName")]
            public string sHotelName { get; set; }

            [XmlElement("SelectionCriteria")]
            public SelectionCriteria SelectionCriteria { get; set; }
        }

        [XmlRootAttribute("SelectionCriteria")]
        [Serializable()]
        public class SelectionCriteria
        {
            [XmlAttribute("SelectionType")]
            public string sSelectionType { get; set; }
        }
    }

    public class OTA_ReadRQFunctions
    {
        public OTA_ReadRQFunctions()
        {

        }

        /// <summary>
        /// Runs one request/response cycle for each hotel row returned for "Hotelpartner" whose
        /// partner settings enable reservations. sTestHotelId is declared outside the try block so
        /// the catch can log which hotel was being processed. Any exception is logged, mailed and
        /// rethrown, which ends the loop, so later hotels are not processed.
        /// </summary>
        public void Get_Reservierungen()
        {
            string sTestHotelId = "";
            Functions xFunctions = new Functions();

            try
            {
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelpartnerFunctions xHotelpartnerFunctions = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelpartnerFunctions();
                OTA_ResRetrieveRSFunctions xOTA_ResRetrieveRSFunctions = new OTA_ResRetrieveRSFunctions();

                DataTable dt = xFunctions.Get_HotelIdsZurSchnittstelle("Hotelpartner", "", "");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sTestHotelId = xFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Hotelpartner xHotelpartner = xHotelpartnerFunctions.Get_Hotelpartner(sTestHotelId, "Connect");

                    // Hotels whose settings have bReservierungen off are skipped with no request
                    // and no log entry.
                    if (xHotelpartner.bReservierungen)
                    {
                        // The requestor fields are fixed strings; only the message password comes
                        // from the per-hotel partner settings.
                        OTA_ReadRQ.BuchungenRQ xBuchungenRQ = new OTA_ReadRQ.BuchungenRQ()
                        {
                            POS = new OTA_ReadRQ.POS()
                            {
                                Source = new OTA_ReadRQ.Source()
                                {
                                    RequestorID = new OTA_ReadRQ.RequestorID()
                                    {
                                        sID = "Hotline",
                                        sMessagePassword = xHotelpartner.sMessagePasswort,
                                        sIDContext = "Hotline",
                                        sCompanyName = "Hotline"
                                    }
                                }
                            }
                        };

                        // Both hotel code and hotel name carry the partner-side hotel id, and the
                        // selection type is set to "Undelivered".
                        OTA_ReadRQ.HotelReadRequest HotelReadRequest = new OTA_ReadRQ.HotelReadRequest()
                        {
                            sHotelCode = xHotelpartner.sHotelIdHotelpartner,
                            sHotelName = xHotelpartner.sHotelIdHotelpartner,
                            SelectionCriteria = new OTA_ReadRQ.SelectionCriteria()
                            {
                                sSelectionType = "Undelivered"
                            }
                        };

                        // Each request sent here contains exactly one HotelReadRequest, for the
                        // current hotel only.
                        xBuchungenRQ.List_HotelReadRequest.Add(HotelReadRequest);

                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_ReadRQ.BuchungenRQ));

                        // Get_ResponseXml turns the filled request object into XML text using the
                        // serializer built for BuchungenRQ.
                        string sRequestXml = xFunctions.Get_ResponseXml(xmlSerializer, xBuchungenRQ);

                        // The first 39 characters of the serialized text are cut off before
                        // posting; the reply is kept as a string for saving and logging.
                        string sResponseXml = xFunctions.Send_Request("https://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelResNotif.php", sRequestXml.Substring(39));

                        // Saving comes before logging, so if Save_Reservierungen throws, neither
                        // the request nor the response for this hotel reaches the webservice log.
                        xOTA_ResRetrieveRSFunctions.Save_Reservierungen(sTestHotelId, sResponseXml);

                        // In the logged copy, each occurrence of the password is replaced with
                        // asterisks. A null or empty password is not passed to Replace, because
                        // Replace throws on a null or empty search string; in that case the
                        // request is logged unchanged.
                        string sProtokollXml = string.IsNullOrEmpty(xHotelpartner.sMessagePasswort) ? sRequestXml : sRequestXml.Replace(xHotelpartner.sMessagePasswort, "********");

                        xFunctions.Write_ProtokollWebservice("Connect", sProtokollXml, "OTA_ReadRQ", "OTA_ReadRQ Request", sTestHotelId, "Hotelpartner");
                        xFunctions.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_ReadRQ", "OTA_ResRetrieveRS Response", sTestHotelId, "Hotelpartner");
                    }
                }
            }
            catch (Exception ex)
            {
                // sTestHotelId holds the hotel that was being processed when the failure happened;
                // if the failure came before the first row was read, it still holds its initial
                // value.
                xFunctions.Write_ProtokollFehler(sTestHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                xFunctions.Write_EmailFehler(sTestHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }
    }
}
