/*
 * Describes the XML shape of an OpenTravel hotel rate-amount notification as nested classes that
 * XmlSerializer can write and read, with Preise as the root element. The outer class only groups
 * these types. Most constructors create their child objects ahead of time, so a caller can set
 * values such as POS.Source or RateAmountMessages without null checks. RequestorID,
 * BookingChannel, RateDescription and the BaseByGuestAmt list are never created here and must be
 * assigned before use. Nearly every value is a plain string written exactly as given; only
 * AmountAfterTax is numeric.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    /// <summary>
    /// Has no members of its own and serves only as a container for the nested message types.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQ
    {
        public OTA_HotelRateAmountNotifRQ()
        {
        }

        /// <summary>
        /// The XmlRoot name and namespace apply only when Preise itself is the type given to
        /// XmlSerializer.
        /// </summary>
        [Serializable()]
        [XmlRoot("OTA_HotelRateAmountNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Preise
        {
            /// <summary>
            /// XmlSerializer also runs this constructor when reading, so a message without a POS or
            /// RateAmountMessages element still yields empty objects rather than null.
            /// </summary>
            public Preise()
            {
                POS = new POS();
                RateAmountMessages = new RateAmountMessages();
            }

            /// <summary>
            /// Null string attributes are left out of the output, so any header value that is never
            /// set does not appear at all.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            [XmlAttribute("TransactionIdentifier")]
            public string sTransactionIdentifier { get; set; }

            [XmlAttribute("SequenceNmbr")]
            public string sSequenceNmbr { get; set; }

            [XmlAttribute("TransactionStatusCode")]
            public string sTransactionStatusCode { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [XmlAttribute("AltLangID")]
            public string sAltLangID { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlElement("RateAmountMessages")]
            public RateAmountMessages RateAmountMessages { get; set; }
        }

        [Serializable()]
        [XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                // Only Source is created, so RequestorID and BookingChannel stay null and are
                // omitted unless a caller assigns them.
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [XmlRoot("Source")]
        public class Source
        {
            [XmlAttribute("AgentSine")]
            public string sAgentSine { get; set; }

            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }

            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        [Serializable()]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("ID_Context")]
            public string sIDContext { get; set; }
        }

        [Serializable()]
        [XmlRoot("BookingChannel")]
        public class BookingChannel
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }
        }


        [Serializable()]
        [XmlRoot("RateAmountMessages")]
        public class RateAmountMessages
        {
            public RateAmountMessages()
            {
                // Each list entry is written as its own RateAmountMessage element directly under
                // RateAmountMessages, with no wrapper; an empty list writes no children.
                List_RateAmountMessage = new System.Collections.Generic.List<RateAmountMessage>();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [XmlElement("RateAmountMessage")]
            public System.Collections.Generic.List<OTA_HotelRateAmountNotifRQ.RateAmountMessage> List_RateAmountMessage { get; set; }
        }

        [Serializable()]
        [XmlRoot("RateAmountMessage")]
        public class RateAmountMessage
        {

            public RateAmountMessage()
            {
                // Pre-creating StatusApplicationControl means every message writes that element,
                // even when none of its attributes are set.
                StatusApplicationControl = new StatusApplicationControl();
                List_Rate = new System.Collections.Generic.List<Rate>();
            }


            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }


            /// <summary>
            /// The Rates wrapper element holds one Rate element per entry; because the list is
            /// created in the constructor, an empty list still writes an empty Rates element.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(OTA_HotelRateAmountNotifRQ.Rate), ElementName = "Rate")]
            public System.Collections.Generic.List<OTA_HotelRateAmountNotifRQ.Rate> List_Rate { get; set; }
        }


        [Serializable()]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are strings with no date formatting applied, so the caller must pass
            /// them already in the form the receiver expects.
            /// </summary>
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnd { get; set; }

            [XmlAttribute("InvCode")]
            public string sInvCode { get; set; }

            [XmlAttribute("RatePlanType")]
            public string sRatePlanType { get; set; }

            [XmlAttribute("IsRoom")]
            public string sIsRoom { get; set; }

            [XmlAttribute("Override")]
            public string sOverride { get; set; }
        }


        [Serializable()]
        [XmlRoot("Rate")]
        public class Rate
        {
            /// <summary>
            /// Each weekday flag is written verbatim; a null flag leaves that day's attribute out.
            /// </summary>
            [XmlAttribute("Mon")]
            public string sMon { get; set; }

            [XmlAttribute("Tue")]
            public string sTue { get; set; }

            [XmlAttribute("Weds")]
            public string sWeds { get; set; }

            [XmlAttribute("Thur")]
            public string sThur { get; set; }

            [XmlAttribute("Fri")]
            public string sFri { get; set; }

            [XmlAttribute("Sat")]
            public string sSat { get; set; }

            [XmlAttribute("Sun")]
            public string sSun { get; set; }

            [XmlAttribute("MinLOS")]
            public string sMinLos { get; set; }

            [XmlAttribute("MaxLOS")]
            public string sMaxLos { get; set; }

            /// <summary>
            /// Left null by default, in which case no RateDescription element is written.
            /// </summary>
            [XmlElement("RateDescription")]
            public RateDescription RateDescription { get; set; }

            /// <summary>
            /// This list is not created anywhere here, so it is null until assigned; while null, no
            /// BaseByGuestAmts element is written, and adding an entry first needs a new list.
            /// </summary>
            [XmlArray("BaseByGuestAmts")]
            [XmlArrayItem(typeof(OTA_HotelRateAmountNotifRQ.BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public System.Collections.Generic.List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt> List_BaseByGuestAmt { get; set; }
        }

        [Serializable()]
        [XmlRoot("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {

            /// <summary>
            /// Because this is a double, the attribute is always written, as 0 when unset, in
            /// invariant format: 89.5 becomes "89.5". DecimalPlaces is a separate attribute and
            /// does not change how this value is written.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public double dAmountAfterTax { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// NumberOfGuests is a string, so no numeric check is made on the value.
            /// </summary>
            [XmlAttribute("NumberOfGuests")]
            public string sNumberOfGuests { get; set; }

            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("MinAge")]
            public string sMinAge { get; set; }

            [XmlAttribute("MaxAge")]
            public string sMaxAge { get; set; }
        }


        [Serializable()]
        [XmlRoot("RateDescription")]
        public class RateDescription
        {
            /// <summary>
            /// The name is the only content of RateDescription.
            /// </summary>
            [XmlAttribute("Name")]
            public string sName { get; set; }
        }
    }
}
