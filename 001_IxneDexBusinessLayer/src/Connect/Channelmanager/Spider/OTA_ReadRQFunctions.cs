/*
 * Polls the channel manager for undelivered reservations of every connected hotel and hands each
 * reply to OTA_HotelResNotifRQFunctions.Save_Reservierungen. OTA_ReadRQ holds the XML-serializable
 * request: BuchungenRQ is the root, credentials sit under POS/Source/RequestorID, and there is one
 * HotelReadRequest per hotel. Get_Reservierungen fills this shape per hotel, serializes and posts
 * it, saves the response, and then logs the request with the message password masked and the
 * response with payment card fields masked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    #region OTA_ReadRQ
    public class OTA_ReadRQ
    {
        public OTA_ReadRQ()
        {
        }

        #region BuchungenRQ
        /// <summary>
        /// Fixes the root element name and the OTA 2003/05 namespace for the serialized request.
        /// </summary>
        [Serializable, XmlRoot(ElementName = "OTA_ReadRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BuchungenRQ
        {
            /// <summary>
            /// Creates POS and an empty request list so callers can Add without null checks. The
            /// object initializer in Get_Reservierungen replaces this POS.
            /// </summary>
            public BuchungenRQ()
            {
                this.POS = new Spider.OTA_ReadRQ.POS();
                this.List_HotelReadRequest = new List<Spider.OTA_ReadRQ.HotelReadRequest>();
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
            public Spider.OTA_ReadRQ.POS POS { get; set; }

            /// <summary>
            /// Serialized as a ReadRequests wrapper element with one HotelReadRequest child per
            /// list item.
            /// </summary>
            [XmlArray("ReadRequests"), XmlArrayItem(typeof(Spider.OTA_ReadRQ.HotelReadRequest), ElementName = "HotelReadRequest")]
            public List<Spider.OTA_ReadRQ.HotelReadRequest> List_HotelReadRequest { get; set; }
        }
        #endregion

        #region POS
        [Serializable, XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Spider.OTA_ReadRQ.Source();
            }

            [XmlElement("Source")]
            public Spider.OTA_ReadRQ.Source Source { get; set; }
        }
        #endregion

        #region Source
        [Serializable, XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new Spider.OTA_ReadRQ.RequestorID();
            }

            [XmlElement("RequestorID")]
            public Spider.OTA_ReadRQ.RequestorID RequestorID { get; set; }
        }
        #endregion

        #region RequestorID
        [Serializable, XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }
        #endregion

        #region HotelReadRequest
        [Serializable, XmlRoot("HotelReadRequest")]
        public class HotelReadRequest
        {
            public HotelReadRequest()
            {
                this.SelectionCriteria = new Spider.OTA_ReadRQ.SelectionCriteria();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [XmlAttribute("HotelName")]
            public string sHotelName { get; set; }

            [XmlElement("SelectionCriteria")]
            public Spider.OTA_ReadRQ.SelectionCriteria SelectionCriteria { get; set; }
        }
        #endregion

        #region SelectionCriteria
        [Serializable, XmlRoot("SelectionCriteria")]
        public class SelectionCriteria
        {
            [XmlAttribute("SelectionType")]
            public string sSelectionType { get; set; }
        }
        #endregion
    }
    #endregion

    #region class OTA_ReadRQFunctions
    public class OTA_ReadRQFunctions
    {
        public OTA_ReadRQFunctions()
        {
        }

        #region Get_Reservierungen
        public void Get_Reservierungen()
        {
            string sHotelId = "";
            Functions myFunctions = new Functions();

            try
            {
                SpiderFunctions myData_SpiderFunctions = new SpiderFunctions();
                OTA_HotelResNotifRQFunctions myOTAHotelResNotifRQFunctions = new OTA_HotelResNotifRQFunctions();

                // Hotels come from the interface table for "Spider", narrowed by the extra
                // condition "and TYP='E'". An empty table means no request is sent.
                DataTable dtHotels = myFunctions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='E'", "");
                for (int i = 0; i < dtHotels.Rows.Count; i++)
                {
                    #region Hotel ID
                    // Stored outside the loop's scope so the catch block can name the hotel that
                    // was being polled when the failure happened.
                    sHotelId = myFunctions.Check_NullValues(dtHotels.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    #endregion

                    Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider mySpider = myData_SpiderFunctions.Get_Spider(sHotelId, "Connect");
                    // Only the reservations flag is checked here. Save_Reservierungen additionally
                    // requires the channel to be active before it stores anything.
                    if (mySpider.bReservierungen)
                    {
                        // The timestamp uses the round-trip "o" format in UTC, and demo accounts
                        // target "Test" instead of "Production".
                        OTA_ReadRQ.BuchungenRQ myRequest = new OTA_ReadRQ.BuchungenRQ()
                        {
                            sTimeStamp = DateTime.UtcNow.ToString("o"),
                            sTarget = myFunctions.Check_DemoAccount(sHotelId) ? "Test" : "Production",
                            sVersion = "2.0",
                            POS = new OTA_ReadRQ.POS()
                            {
                                Source = new OTA_ReadRQ.Source()
                                {
                                    RequestorID = new OTA_ReadRQ.RequestorID()
                                    {
                                        sID = mySpider.sRequestorId,
                                        sMessagePassword = mySpider.sMessagePasswort
                                    }
                                }
                            }
                        };

                        // Both the hotel code and the hotel name carry the channel's hotel id. The
                        // selection type "Undelivered" asks only for reservations not delivered
                        // yet.
                        OTA_ReadRQ.HotelReadRequest myHotelReadRequest = new OTA_ReadRQ.HotelReadRequest()
                        {
                            sHotelCode = mySpider.sHotelIdSpider,
                            sHotelName = mySpider.sHotelIdSpider,
                            SelectionCriteria = new OTA_ReadRQ.SelectionCriteria()
                            {
                                sSelectionType = "Undelivered"
                            }
                        };

                        myRequest.List_HotelReadRequest.Add(myHotelReadRequest);

                        XmlSerializer mySerializer = new XmlSerializer(typeof(OTA_ReadRQ.BuchungenRQ));
                        string sBody = myFunctions.Get_ResponseXml(mySerializer, myRequest, null, "UTF-8");
                        // The first 39 characters of the serialized text are cut off before
                        // sending, while the full text in sBody is what gets logged. A body
                        // shorter than 39 characters would make Substring throw.
                        string sResponseXml = myFunctions.Send_Request("https://staging.hotel-spider.ch/ota/OTA_ReadRQ/2014A", sBody.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");

                        // The response is saved before anything is logged. A failure while saving
                        // therefore leaves this exchange unlogged and, through the rethrow, stops
                        // the loop for all remaining hotels.
                        myOTAHotelResNotifRQFunctions.Save_Reservierungen(sHotelId, sResponseXml);

                        // Every occurrence of the password in the body is replaced by "***". The
                        // empty check is needed because Replace throws on an empty search string.
                        string sBodyProtokoll = string.IsNullOrEmpty(mySpider.sMessagePasswort) ? sBody : sBody.Replace(mySpider.sMessagePasswort, "***");
                        myFunctions.Write_ProtokollWebservice("Connect", sBodyProtokoll, "OTA_ReadRQ", "OTA_ReadRQ Request", sHotelId, "Spider");
                        // The response is logged with payment card number, series code and expiry date masked.
                        myFunctions.Write_ProtokollWebservice("Connect", MaskPaymentCards(sResponseXml), "OTA_ReadRQ", "OTA_HotelResNotifRQ Response", sHotelId, "Spider");
                    }
                }
            }
            catch (Exception ex)
            {
                // The first hotel that throws ends the whole polling run after it is logged and
                // mailed.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                myFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Masks card data inside each PaymentCard element, with or without a namespace prefix. The
        /// text after every PlainText opening tag up to the next '&lt;' becomes "***", and any
        /// ExpireDate attribute value becomes "***"; for example,
        /// &lt;PlainText&gt;1234&lt;/PlainText&gt; turns into
        /// &lt;PlainText&gt;***&lt;/PlainText&gt;. Singleline lets an element span lines, and the
        /// lazy match stops at the nearest closing tag. Text outside PaymentCard elements is
        /// unchanged, and null or empty input is returned as is.
        /// </summary>
        private static string MaskPaymentCards(string sXml)
        {
            if (string.IsNullOrEmpty(sXml)) return sXml;
            return System.Text.RegularExpressions.Regex.Replace(sXml, @"<(\w+:)?PaymentCard\b.*?</(\w+:)?PaymentCard>", m => System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(m.Value, @"(<(\w+:)?PlainText>)[^<]*", "$1***"), @"\bExpireDate\s*=\s*(""[^""]*""|'[^']*')", "ExpireDate=\"***\""), System.Text.RegularExpressions.RegexOptions.Singleline);
        }
    }
    #endregion
}
