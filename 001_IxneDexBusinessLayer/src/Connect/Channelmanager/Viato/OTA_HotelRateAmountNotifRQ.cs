/*
 * Defines the object graph that XmlSerializer turns into an OTA_HotelRateAmountNotifRQ document,
 * with Preise as the root that holds the sender's POS data and a set of rate messages for one
 * hotel code. Each rate message pairs a StatusApplicationControl date range and room mapping with
 * a list of Rate entries, and each Rate carries stay limits, guest-count amounts and optional
 * payment and cancellation blocks. Most constructors create their child objects and lists up
 * front, so callers can fill nested properties at once. Every value is held as a string or bool,
 * so callers format dates and amounts before they assign them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    /// <summary>
    /// Only a container for the nested serialization types; it has no members of its own.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQ
    {
        public OTA_HotelRateAmountNotifRQ()
        {

        }

        [Serializable]
        [XmlRootAttribute("OTA_HotelRateAmountNotifRQ")]
        public class Preise
        {
            public Preise()
            {
                this.POS = new POS();
                this.RateAmountMessages = new RateAmountMessages();
            }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlElement("RateAmountMessages")]
            public RateAmountMessages RateAmountMessages { get; set; }

            /// <summary>
            /// A public field, which XmlSerializer writes just like a property; it is emitted as an
            /// attribute named schemaLocation with this preset value unless a caller changes it.
            /// </summary>
            [XmlAttribute("schemaLocation")]
            public string sSchemaLocation = "http://www.opentravel.org/OTA/2003/05 OTA_HotelRateAmountNotifRQ.xsd";
        }

        [Serializable]
        [XmlRootAttribute("POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }
        
        [Serializable]
        [XmlRootAttribute("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }

            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string sSystemId { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("RateAmountMessages")]
        public class RateAmountMessages
        {
            public RateAmountMessages()
            {
                List_RateAmountMessage = new List<RateAmountMessage>();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }

            /// <summary>
            /// XmlElement on a list writes each item as a repeated RateAmountMessage element
            /// directly under RateAmountMessages with no wrapper, so an empty list produces no
            /// child elements.
            /// </summary>
            [XmlElement("RateAmountMessage")]
            public List<RateAmountMessage> List_RateAmountMessage { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("RateAmountMessage")]
        public class RateAmountMessage
        {
            public RateAmountMessage()
            {
                this.StatusApplicationControl = new StatusApplicationControl();

                List_Rate = new List<Rate>();
            }

            [XmlAttribute("LocatorID")]
            public string sId { get; set; }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray wraps the items in a Rates element, and an empty but non-null list still
            /// writes an empty Rates element.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnde { get; set; }

            [XmlAttribute("InvTypeCode")]
            public string sKategorieMapping { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("Rate")]
        public class Rate
        {
            /// <summary>
            /// PaymentPolicies and CancelPenalty are not created here and stay null unless
            /// assigned, so the serializer leaves out those elements by default. TPA_Extensions is
            /// always created, so it is written even if CTA and CTD stay null.
            /// </summary>
            public Rate()
            {
                this.TPA_Extensions = new TPA_Extensions();
                List_BaseByGuestAmt = new List<BaseByGuestAmt>();
            }

            [XmlAttribute("MinLOS")]
            public string sMinLOS { get; set; }

            [XmlAttribute("MaxLOS")]
            public string sMaxLOS { get; set; }

            [XmlAttribute("MealPlanCode")]
            public string sMealPlanCode { get; set; }


            [XmlElement("TPA_Extensions")]
            public TPA_Extensions TPA_Extensions { get; set; }

            [XmlArray("BaseByGuestAmts")]
            [XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> List_BaseByGuestAmt { get; set; }

            [XmlElement("PaymentPolicies")]
            public PaymentPolicies PaymentPolicies { get; set; }

            [XmlElement("CancelPenalty")]
            public CancelPenalty CancelPenalty { get; set; } 
        }

        [Serializable]
        [XmlRootAttribute("TPA_Extensions")]
        public class TPA_Extensions
        {
            [XmlAttribute("CTA")]
            public string sCTA { get; set; }

            [XmlAttribute("CTD")]
            public string sCTD { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            /// <summary>
            /// Null string attributes are omitted from the output, so a guest amount with no values
            /// set serializes as a bare BaseByGuestAmt element.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public string sBetrag { get; set; }

            [XmlAttribute("NumberOfGuests")]
            public string sBelegung { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("PaymentPolicies")]
        public class PaymentPolicies
        {
            [XmlElement("GuaranteePayment")]
            public GuaranteePayment GuaranteePayment { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("GuaranteePayment")]
        public class GuaranteePayment
        {
            /// <summary>
            /// Bool attributes are value types and are always written, as "false" when not set,
            /// unlike the string attributes elsewhere that disappear when null.
            /// </summary>
            [XmlAttribute("NoCardHolderInfoReqInd")]
            public bool bNoCardHolderInfoReqInd { get; set; }

            [XmlAttribute("NonRefundableIndicator")]
            public bool bNonRefundableIndicator { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("CancelPenalty")]
        public class CancelPenalty
        {
            [XmlElement("Deadline")]
            public Deadline Deadline { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("Deadline")]
        public class Deadline
        {
            [XmlAttribute("OffsetTimeUnit")]
            public string sOffsetTimeUnit { get; set; }

            [XmlAttribute("OffsetDropTime")]
            public string sOffsetDropTime { get; set; }

            [XmlAttribute("OffsetUnitMultiplier")]
            public string sOffsetUnitMultiplier { get; set; }
        }
    }
}
