/*
 * Describes the OTA_HotelAvailNotifRQ availability message as a tree of nested classes that
 * XmlSerializer writes as XML in the OTA 2003/05 namespace. Verfuegbarkeiten is the root to
 * serialize. It holds a POS branch that identifies the sender (Source, RequestorID,
 * BookingChannel, CompanyName) and an AvailStatusMessages branch that holds the per-range
 * availability entries. Constructors create each single-valued child, so a new root already has
 * the full element tree. Every value is a plain string, so callers must format dates and numbers
 * themselves.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Seekda
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Holds no data of its own and only groups the nested message types; serialize
    /// Verfuegbarkeiten, not this class.
    /// </summary>
    public class OTA_HotelAvailNotifRQ
    {
        /// <summary>
        /// The XmlRoot renames this type to the message's element name, so the class name never
        /// appears in the XML.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelAvailNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Verfuegbarkeiten
        {
            public Verfuegbarkeiten()
            {
                // Both children are created here, so callers can write
                // root.POS.Source.RequestorID.sID directly without null checks. Setting either
                // child to null makes XmlSerializer leave that element out.
                this.AvailStatusMessages = new AvailStatusMessages();
                this.POS = new POS();
            }

            /// <summary>
            /// XmlSerializer omits string attributes whose value is null, so an unset Version
            /// produces no attribute rather than an empty one.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            [System.Xml.Serialization.XmlElement("POS", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.POS))]
            public IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.POS POS { get; set; }

            [System.Xml.Serialization.XmlElement("AvailStatusMessages", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.AvailStatusMessages))]
            public IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.AvailStatusMessages AvailStatusMessages { get; set; }
        }

        /// <summary>
        /// XmlRoot on this and the other nested classes applies only when the class is serialized
        /// on its own. Inside the root, the XmlElement name on the parent property sets the element
        /// name.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("POS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
            }

            [System.Xml.Serialization.XmlElement("Source", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.Source))]
            public IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.Source Source { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Source", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Source
        {
            public Source()
            {
                // Both children are built eagerly, so a fresh Source serializes with empty
                // RequestorID and BookingChannel elements.
                this.RequestorID = new RequestorID();
                this.BookingChannel = new BookingChannel();
            }

            [System.Xml.Serialization.XmlAttribute("TerminalID")]
            public string sTerminalID { get; set; }

            [System.Xml.Serialization.XmlElement("RequestorID", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.RequestorID))]
            public IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.RequestorID RequestorID { get; set; }

            [System.Xml.Serialization.XmlElement("BookingChannel", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.BookingChannel))]
            public IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.BookingChannel BookingChannel { get; set; }

        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RequestorID", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class RequestorID
        {
            [System.Xml.Serialization.XmlAttribute("URL")]
            public string sURL { get; set; }

            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sType { get; set; }

            /// <summary>
            /// The password is written as an ordinary attribute, the same way as URL, ID and Type.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("BookingChannel", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BookingChannel
        {
            public BookingChannel()
            {
                // CompanyName is created here, so its element appears even when only sType is set.
                this.CompanyName = new CompanyName();
            }

            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlElement("CompanyName", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.CompanyName))]
            public IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.CompanyName CompanyName { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("CompanyName", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class CompanyName
        {
            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("AvailStatusMessages", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AvailStatusMessages
        {
            public AvailStatusMessages()
            {
                // Starts as an empty list rather than null, so items can be added at once. An
                // empty list serializes as an AvailStatusMessages element with no children.
                this.List_AvailStatusMessage = new List<AvailStatusMessage>();
            }

            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            /// <summary>
            /// XmlElement on a List gives no wrapper element: each item becomes its own
            /// AvailStatusMessage element. For example, two items produce two sibling
            /// AvailStatusMessage elements directly under AvailStatusMessages.
            /// </summary>
            [System.Xml.Serialization.XmlElement("AvailStatusMessage", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.AvailStatusMessage))]
            public List<IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.AvailStatusMessage> List_AvailStatusMessage { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("AvailStatusMessage", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AvailStatusMessage
        {
            public AvailStatusMessage()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
            }

            /// <summary>
            /// The property name differs from the XML name BookingLimit. The string is written
            /// unchanged, for example "5".
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("BookingLimit")]
            public string sVerfuegbarkeit { get; set; }

            [System.Xml.Serialization.XmlElement("StatusApplicationControl", typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.StatusApplicationControl))]
            public IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQ.StatusApplicationControl StatusApplicationControl { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("StatusApplicationControl", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are strings, so whatever text the caller supplies is emitted as-is,
            /// with no date formatting or validation.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttribute("End")]
            public string sEnde { get; set; }

            /// <summary>
            /// The property name differs from the XML name InvTypeCode, which is the attribute this
            /// value is written to.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("InvTypeCode")]
            public string sKategorieMapping { get; set; }
        }
    }
}
