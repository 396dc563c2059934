/*
 * Defines the object model that XmlSerializer turns into, or reads from, an XML document whose
 * root element is OTA_HotelAvailNotifRQ. Restriktionen is the root type, and the outer class only
 * groups the nested types. Restriktionen holds POS/Source/RequestorID and AvailStatusMessages, and
 * each AvailStatusMessage carries its date window, lengths of stay and restriction status. Every
 * value is a string, so the caller formats dates, numbers and flags before setting them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    public class OTA_HotelAvailNotifRQ { 

        #region Wrapper
        /// <summary>
        /// Only this nested type maps to the document root. The XmlRoot names on the other types
        /// take effect only if one of them is serialized on its own; as members they take their
        /// names from XmlElement or XmlArray.
        /// </summary>
        [System.SerializableAttribute()]
        [XmlRoot("OTA_HotelAvailNotifRQ")]
        public class Restriktionen {
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }

            [XmlElement("POS")]
            public Pos Pos { get; set; }

            [XmlElement("AvailStatusMessages")]
            public AvailStatusMessages AvailStatusMessages { get; set; }

            /// <summary>
            /// Builds the Pos/Source/RequestorID chain and an empty message list up front, so a
            /// caller can set RequestorID.ID or add messages without null checks. Because these
            /// objects are never null, the POS and AvailStatusMessages elements are always written.
            /// </summary>
            public Restriktionen() {
                Pos = new Pos();
                AvailStatusMessages = new AvailStatusMessages();
            }
        }
        #endregion

        #region POS
        [System.SerializableAttribute()]
        [XmlRoot("POS")]
        public class Pos { 

            [XmlElement("Source")]
            public Source Source { get; set; }

            public Pos() {
                Source = new Source();
            }
        }

        [System.SerializableAttribute()]
        [XmlRoot("Source")]
        public class Source { 

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }

            public Source() { 
                RequestorID = new RequestorID();
            }
        }

        [System.SerializableAttribute()]
        [XmlRoot("RequestorID")]
        public class RequestorID {
            [XmlAttribute("ID")]
            public string ID { get; set; }
        }
        #endregion

        #region AvailStatusMessage
        [System.SerializableAttribute()]
        [XmlRoot("AvailStatusMessages")]
        public class AvailStatusMessages { 

            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
            /// <summary>
            /// Plain XmlElement on a list writes each item as a repeated AvailStatusMessage child
            /// directly under AvailStatusMessages, with no extra wrapper element. An empty list
            /// leaves AvailStatusMessages with only its HotelCode attribute.
            /// </summary>
            [XmlElement("AvailStatusMessage")]
            public List<AvailStatusMessage> AvailStatusMessage { get; set; } 

            public AvailStatusMessages() { 
                AvailStatusMessage = new List<AvailStatusMessage>();
            }
        }

        [System.SerializableAttribute()]
        [XmlRoot("AvailStatusMessage")]
        public class AvailStatusMessage { 

            [XmlAttribute("BookingLimit")]
            public string BookingLimit { get; set; }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray adds a LengthsOfStay wrapper around the items. For example, two items
            /// produce a LengthsOfStay element holding two LengthOfStay children. This list is not
            /// created in the constructor, so it stays null and the wrapper is left out unless a
            /// caller assigns it.
            /// </summary>
            [XmlArray("LengthsOfStay")]
            [XmlArrayItem(typeof(LengthOfStay), ElementName = "LengthOfStay")] 
            public List<LengthOfStay> LengthsOfStay { get; set; }

            [XmlElement("RestrictionStatus")]
            public RestrictionStatus RestrictionStatus { get; set; }

            /// <summary>
            /// Only StatusApplicationControl is pre-created. RestrictionStatus and LengthsOfStay
            /// remain null, so their elements appear only when set.
            /// </summary>
            public AvailStatusMessage() { 
                StatusApplicationControl = new StatusApplicationControl();
            }
        }

        [System.SerializableAttribute()]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl { 
            /// <summary>
            /// Attributes left null are skipped by XmlSerializer, so a message carries just the
            /// fields a caller fills in.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }

            [XmlAttribute("End")]
            public string End { get; set; }

            /// <summary>
            /// Each day attribute is a separate string, and its text is written exactly as given.
            /// </summary>
            [XmlAttribute("Mon")]
            public string Mon { get; set; }

            [XmlAttribute("Tue")]
            public string Tue { get; set; }

            [XmlAttribute("Weds")]
            public string Weds { get; set; }

            [XmlAttribute("Thur")]
            public string Thur { get; set; }

            [XmlAttribute("Fri")]
            public string Fri { get; set; }

            [XmlAttribute("Sat")]
            public string Sat { get; set; }

            [XmlAttribute("Sun")]
            public string Sun { get; set; }

            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }

            [XmlAttribute("RatePlanCode")]
            public string RatePlanCode { get; set; }
        }

        [System.SerializableAttribute()]
        [XmlRoot("LengthOfStay")]
        public class LengthOfStay { 
            [XmlAttribute("Time")]
            public string Time { get; set; }

            [XmlAttribute("TimeUnit")]
            public string TimeUnit { get; set; }

            [XmlAttribute("MinMaxMessageType")]
            public string MinMaxMessageType { get; set; }
        }

        [System.SerializableAttribute()]
        [XmlRoot("RestrictionStatus")]
        public class RestrictionStatus { 
            [XmlAttribute("Status")]
            public string Status { get; set; }

            [XmlAttribute("Restriction")]
            public string Restriction { get; set; }
            [XmlAttribute("MaxAdvancedBookingOffset")]
            public string MaxAdvancedBookingOffset { get; set; }

            [XmlAttribute("MinAdvancedBookingOffset")]
            public string MinAdvancedBookingOffset { get; set; }
        }
        #endregion
    }
}
