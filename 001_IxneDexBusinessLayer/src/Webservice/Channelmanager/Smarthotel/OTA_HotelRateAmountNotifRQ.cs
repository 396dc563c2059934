/*
 * Maps the OTA_HotelRateAmountNotifRQ request that SmartHotel sends with room rates onto classes
 * that XmlSerializer fills from the received XML. The root AnfragePreise holds the header
 * attributes and the POS, Source and RequestorID chain with the sender's ID and password. It also
 * holds RateAmountMessages, which carries one RateAmountMessage per rate block. Each message pairs
 * a StatusApplicationControl, which names the room type, rate plan, date range and weekdays, with
 * a list of Rates holding per-guest base amounts and additional guest amounts. Every constructor
 * creates its child objects and lists, so a deserialized tree has no null containers even when an
 * element is missing from the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{

    #region OTA_HotelRateAmountNotifRQ (empfangene XML)

    /// <summary>
    /// Serves only as a container for the nested message classes, and its instance holds no data.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQ
    {
        public OTA_HotelRateAmountNotifRQ() { }

        #region Empfangene Soap-Message

        /// <summary>
        /// Root of the received message: XmlRoot binds it to the OTA_HotelRateAmountNotifRQ
        /// element. Every header value, TimeStamp included, stays a raw string and is not parsed.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("OTA_HotelRateAmountNotifRQ")]
        //<OTA_HotelRateAmountNotifRQ
        //    EchoToken="test"
        //    PrimaryLangID="eng"
        //    Target="Production"
        //    TimeStamp="2015-12-18T15:10:15.9270531+01:00"
        //    Version="1">
        public class AnfragePreise
        {
            public AnfragePreise()
            {
                this.RateAmountMessages = new RateAmountMessages();
                this.POS = new POS();
            }

            /// <summary>
            /// Only one RateAmountMessages element is expected. The hotel code travels on it as an
            /// attribute, not on the root.
            /// </summary>
            [XmlElement("RateAmountMessages")]
            public RateAmountMessages RateAmountMessages { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlAttribute("EchoToken")]
            public String EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public String PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public String Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public String TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public String Version { get; set; }
        }

        /// <summary>
        /// POS, Source and RequestorID only nest down to the requestor's credentials. As members,
        /// their element names come from the XmlElement attributes, and their XmlRoot attributes
        /// apply only when a class is serialized on its own.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [System.Serializable()]
        [XmlRoot("Source")]
        public class Source {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        /// <summary>
        /// Holds the sender's ID and MessagePassword as plain strings, taken straight from the XML
        /// attributes.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("RequestorID")]
        //<RequestorID
        //    ID="SmartHotelREST"
        //    MessagePassword="<password>" />
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public String ID { get; set; }

            [XmlAttribute("MessagePassword")]
            public String MessagePassword { get; set; }
        }

        [System.Serializable()]
        [XmlRoot("RateAmountMessages")]
        //<RateAmountMessages
        //    HotelCode="1">
        public class RateAmountMessages
        {
            //    <RateAmountMessage>
            public RateAmountMessages()
            {
                this.RateAmountMessage = new List<RateAmountMessage>();
            }

            /// <summary>
            /// Because XmlElement is on a list, the RateAmountMessage elements sit directly inside
            /// RateAmountMessages with no wrapper. If there are no such elements, the list from the
            /// constructor stays empty.
            /// </summary>
            [XmlElement("RateAmountMessage")]
            public List<RateAmountMessage> RateAmountMessage { get; set; }

            [XmlAttribute("HotelCode")]
            public String HotelCode { get; set; }
        }

        [System.Serializable()]
        [XmlRoot("RateAmountMessage")]
        //  <RateAmountMessage>
        public class RateAmountMessage
        {
            public RateAmountMessage()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
                Rates = new List<Rate>();
            }

            //        <StatusApplicationControl
            //            Start="2016-10-03"
            //            End="2016-10-25"
            //            InvTypeCode="30"
            //            RatePlanCode="32">
            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            // (Schema Collection mit Item - sowas gibts nur in XSD)
            //        <Rates>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> Rates { get; set; }
        }

        /// <summary>
        /// Every attribute is a string except InvCode, which XmlSerializer parses as Int32, so a
        /// non-numeric InvCode makes the whole deserialization fail. Start, End and the weekday
        /// flags stay unparsed text.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("StatusApplicationControl")]
        //            <StatusApplicationControl
        //                Mon="1"
        //                Tue="1"
        //                Weds="1"
        //                Thur="1"
        //                Fri="1"
        //                Sat="0"
        //                Sun="0"
        //                Start="2016-10-19"
        //                End="2016-10-22"
        //                InvCode="102"
        //                InvType="RoomNumber"
        //                InvTypeCode="30"
        //                RatePlanCode="32"
        //                RatePlanCodeApplication="None"
        //                RateTier="Tiers">
        public class StatusApplicationControl
        {
            [XmlAttribute("InvTypeCode")]
            public String InvTypeCode { get; set; }

            [XmlAttribute("InvType")]
            public String InvType { get; set; }

            [XmlAttribute("InvCode")]
            public Int32 InvCode { get; set; }

            [XmlAttribute("RatePlanCode")]
            public String RatePlanCode { get; set; }

            [XmlAttribute("RatePlanCodeApplication")]
            public String RatePlanCodeApplication { get; set; }

            [XmlAttribute("RateTier")]
            public String RateTier { get; set; }

            [XmlAttribute("Start")]
            public String Start { get; set; }

            [XmlAttribute("End")]
            public String End { get; set; }

            [XmlAttribute("Mon")]
            public String Mon { get; set; }

            [XmlAttribute("Tue")]
            public String Tue { get; set; }

            [XmlAttribute("Weds")]
            public String Weds { get; set; }

            [XmlAttribute("Thur")]
            public String Thur { get; set; }

            [XmlAttribute("Fri")]
            public String Fri { get; set; }

            [XmlAttribute("Sat")]
            public String Sat { get; set; }

            [XmlAttribute("Sun")]
            public String Sun { get; set; }
        }

        /// <summary>
        /// Both lists expect a wrapper element around repeated items, for example BaseByGuestAmts
        /// holding the BaseByGuestAmt entries.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("Rate")]
        //  <Rate
        //    End="2015-12-01"
        //    Start="2015-12-01">
        public class Rate
        {
            public Rate()
            {
                BaseByGuestAmts = new List<BaseByGuestAmt>();
                AdditionalGuestAmounts = new List<AdditionalGuestAmount>();
            }
            //    <BaseByGuestAmts>
            [XmlArray("BaseByGuestAmts")]
            [XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> BaseByGuestAmts { get; set; }

            //    <AdditionalGuestAmounts>
            [XmlArray("AdditionalGuestAmounts")]
            [XmlArrayItem(typeof(AdditionalGuestAmount), ElementName = "AdditionalGuestAmount")]
            public List<AdditionalGuestAmount> AdditionalGuestAmounts { get; set; }
        }

        /// <summary>
        /// Every attribute is read as Int32, so each value must be whole-number text for
        /// deserialization to succeed. DecimalPlaces is read as a separate value and is not applied
        /// to the amount by these classes.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("BaseByGuestAmt")]
        //    <BaseByGuestAmt
        //        AgeQualifyingCode="10"
        //        AmountAfterTax="81.67"
        //        DecimalPlaces="2"
        //        NumberOfGuests="2" />"
        public class BaseByGuestAmt
        {
            [XmlAttribute("NumberOfGuests")]
            public Int32 NumberOfGuests { get; set; }

            [XmlAttribute("AgeQualifyingCode")]
            public Int32 AgeQualifyingCode { get; set; }

            [XmlAttribute("AmountAfterTax")]
            public Int32 AmountAfterTax { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public Int32 DecimalPlaces { get; set; }
        }

        /// <summary>
        /// As a member of Rate, the element name comes from XmlArrayItem, AdditionalGuestAmount.
        /// Both Amount and DecimalPlaces are read as Int32.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("BaseByGuestAmt")]
        //    <AdditionalGuestAmount
        //        Amount="15.00"
        //        DecimalPlaces="2" />
        public class AdditionalGuestAmount
        {
           [XmlAttribute("Amount")]
            public Int32 Amount { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public Int32 DecimalPlaces { get; set; }
        }
        #endregion
    }

    #endregion
}
