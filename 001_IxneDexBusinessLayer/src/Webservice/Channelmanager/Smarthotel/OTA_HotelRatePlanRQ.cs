/*
 * Describes the XML layout of an incoming rate-plan request so that XmlSerializer can read the
 * request text into objects. The root type AnfrageRaten holds the header attributes, a POS branch
 * that carries the requestor ID and message password, and a list of RatePlan entries. Each entry
 * names a hotel, a destination system code and a rate-plan candidate. Several constructors create
 * their child objects up front. The serializer only assigns members it finds in the text, so those
 * children are non-null after reading even when their elements are absent, whereas POS stays null
 * unless the request contains it.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    /// <summary>
    /// Holds no members of its own; it only groups the nested request types, which callers reach as
    /// OTA_HotelRatePlanRQ.AnfrageRaten and so on.
    /// </summary>
    public class OTA_HotelRatePlanRQ
    {
        #region Klassen
        /////////////////////////////////
        // OTA_HotelRatePlanRQ Klasse//
        ///////////////////////////////
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelRatePlanRQ")]
        public  class AnfrageRaten
        {
            public AnfrageRaten()
            {
                // Starting with an empty list means a request without a RatePlans element yields
                // zero entries instead of null.
                this.RatePlans = new System.Collections.Generic.List<RatePlan>();
            }

            /// <summary>
            /// The RatePlans wrapper element is read as the list, and each RatePlan child inside it
            /// becomes one entry.
            /// </summary>
            [System.Xml.Serialization.XmlArray("RatePlans")]
            [System.Xml.Serialization.XmlArrayItem(ElementName = "RatePlan", Type = typeof(RatePlan))]
            public System.Collections.Generic.List<RatePlan> RatePlans { get; set; }

            /// <summary>
            /// The constructor does not create this branch, so it is null whenever the request
            /// lacks a POS element.
            /// </summary>
            [System.Xml.Serialization.XmlElement("POS")]
            public POS POS { get; set; }

            [System.Xml.Serialization.XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string Target { get; set; }

            /// <summary>
            /// Header attributes are kept as raw strings; nothing here parses TimeStamp or Version.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string Version { get; set; }
        }

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                // Because Source is created here, a POS element without a Source child still
                // deserializes to a non-null Source.
                this.Source = new Source();
            }
            [System.Xml.Serialization.XmlElement("Source")]
            public Source Source { get; set; }
        }
        #endregion

        #region Item
        //Zweiter Unterknoten
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                // Likewise, a Source without a RequestorID child still ends up with a non-null,
                // empty RequestorID whose ID and MessagePassword are null.
                RequestorID = new RequestorID();
            }

            [System.Xml.Serialization.XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }

        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RequestorID")]
        public class RequestorID
        {
            [System.Xml.Serialization.XmlAttribute("ID")]
            public string ID { get; set; }

            [System.Xml.Serialization.XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RatePlan")]
        public class RatePlan
        {
            public RatePlan()
            {
                // HotelRef, DestinationSystemsCodes and RatePlanCandidates are therefore non-null
                // on every deserialized plan, and a missing HotelRef element shows up only as a
                // null HotelCode.
                HotelRef = new HotelRef();
                DestinationSystemsCodes = new DestinationSystemsCodes();
                RatePlanCandidates = new RatePlanCandidates();
            }

            [System.Xml.Serialization.XmlElement("HotelRef")]
            public HotelRef HotelRef { get; set; }

            [System.Xml.Serialization.XmlElement("DestinationSystemsCodes")]
            public DestinationSystemsCodes DestinationSystemsCodes { get; set; }

            [System.Xml.Serialization.XmlElement("RatePlanCandidates")]
            public RatePlanCandidates RatePlanCandidates { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("HotelRef")]
        public class HotelRef
        {
            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("DestinationSystemsCodes")]
        public class DestinationSystemsCodes
        {
            /// <summary>
            /// Holds a single DestinationSystemsCode element, not a list.
            /// </summary>
            [System.Xml.Serialization.XmlElement("DestinationSystemsCode")]
            public DestinationSystemsCode DestinationSystemsCode { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("DestinationSystemsCode")]
        public class DestinationSystemsCode
        {
            /// <summary>
            /// XmlText on an int means the element text must parse as an integer:
            /// &lt;DestinationSystemsCode&gt;3&lt;/DestinationSystemsCode&gt; reads as 3, while
            /// non-numeric text makes deserialization throw.
            /// </summary>
            [System.Xml.Serialization.XmlText()]
            public int Text { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RatePlanCandidates")]
        public class RatePlanCandidates
        {

            [System.Xml.Serialization.XmlElement("RatePlanCandidate")]
            public RatePlanCandidate RatePlanCandidate { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RatePlanCandidate")]
        public class RatePlanCandidate
        {
            /// <summary>
            /// Follows the same integer-text rule as DestinationSystemsCode.Text, so a candidate
            /// whose text is 7 reads as 7.
            /// </summary>
            [System.Xml.Serialization.XmlText()]
            public int Text { get; set; }
        }
        #endregion

        #endregion
    }
}
