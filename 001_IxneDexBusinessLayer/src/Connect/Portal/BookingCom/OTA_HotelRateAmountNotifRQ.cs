/*
 * Defines the object tree that XmlSerializer turns into an OTA_HotelRateAmountNotifRQ document
 * carrying room rates. Preise is the root, and each RateAmountMessage pairs a
 * StatusApplicationControl with a list of Rate entries. The StatusApplicationControl names the
 * date range and the room and rate mappings. Each Rate holds its amounts per occupancy as
 * BaseByGuestAmt items. Every value is a string, so callers must format dates and amounts before
 * assigning them, and the constructors create the lists so callers can add items without null
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    /// <summary>
    /// Acts only as a container for the nested serializable types and has no members of its own.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQ
    {
        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("OTA_HotelRateAmountNotifRQ")]
        public class Preise
        {
            /// <summary>
            /// An empty list still serializes as an empty RateAmountMessages element, whereas a
            /// null list would leave the element out.
            /// </summary>
            public Preise()
            {
                List_RateAmountMessage = new List<RateAmountMessage>();
            }

            /// <summary>
            /// XmlSerializer does not write null string properties as attributes, so any value left
            /// unset is missing from the output.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [System.Xml.Serialization.XmlArray("RateAmountMessages")]
            [System.Xml.Serialization.XmlArrayItem(typeof(RateAmountMessage), ElementName = "RateAmountMessage")]
            public List<RateAmountMessage> List_RateAmountMessage { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("RateAmountMessage")]
        public class RateAmountMessage
        {
            /// <summary>
            /// Both members are created here, so a message left as constructed serializes with a
            /// StatusApplicationControl element and a Rates wrapper even if nothing is filled in.
            /// </summary>
            public RateAmountMessage()
            {
                StatusApplicationControl = new StatusApplicationControl();
                List_Rate = new List<Rate>();
            }

            [System.Xml.Serialization.XmlAttribute("LocatorID")]
            public string sId { get; set; }

            [System.Xml.Serialization.XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            [System.Xml.Serialization.XmlArray("Rates")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [System.Xml.Serialization.XmlAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttribute("End")]
            public string sEnde { get; set; }

            [System.Xml.Serialization.XmlAttribute("InvTypeCode")]
            public string sKategorieMapping { get; set; }

            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public string sRateMapping { get; set; }
        }

        /// <summary>
        /// The XmlRoot name applies only when a Rate is serialized on its own; inside a message,
        /// the element name comes from the XmlArrayItem on List_Rate.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("Rate")]
        public class Rate
        {
            public Rate()
            {
                List_BaseByGuestAmt = new List<BaseByGuestAmt>();
            }

            [System.Xml.Serialization.XmlArray("BaseByGuestAmts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> List_BaseByGuestAmt { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
            public string sBetrag { get; set; }

            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            [System.Xml.Serialization.XmlAttribute("NumberOfGuests")]
            public string sBelegung { get; set; }
        }
    }
}
