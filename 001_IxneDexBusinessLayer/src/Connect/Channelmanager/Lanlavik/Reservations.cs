/*
 * Describes a ReservationsResponse XML document for XmlSerializer. The root holds a Reservations
 * wrapper of Reservation elements. Each Reservation nests arrival and departure, channel,
 * cancellation fees, card data, payment, guest profiles, rooms with occupancy and per-day rates,
 * add-ons and URLs. Lists marked XmlArray with XmlArrayItem expect a wrapper element around their
 * items, while lists marked only XmlElement expect the items repeated directly inside their owner.
 * Value-type members missing from the XML keep their defaults, and text that cannot be parsed into
 * a typed member makes the whole deserialization throw.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    /// <summary>
    /// Serves only as a container for the nested types. CommitRequest nests its own class named
    /// Reservations, which is a different type.
    /// </summary>
    public class Reservations
    {
        /// <summary>
        /// The root type of the reply document; its element name must be ReservationsResponse, or
        /// Deserialize throws.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("ReservationsResponse")]
        public class ReservierungenAntwort
        {
            /// <summary>
            /// Filled from &lt;Reservations&gt;&lt;Reservation/&gt;…&lt;/Reservations&gt;.
            /// Reservation elements placed directly under the root, without the wrapper, are not
            /// bound.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Reservations")]
            [System.Xml.Serialization.XmlArrayItemAttribute(typeof(Reservations.Reservation), ElementName = "Reservation")]
            public List<Reservations.Reservation> List_Reservation { get; set; }
        }

        /// <summary>
        /// One booking. Created, Guid, Modified and Status are attributes of the Reservation
        /// element; everything else comes from child elements.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Reservation")]
        public class Reservation
        {
            [XmlElement("Arrival")]
            public Arrival Arrival { get; set; }
            /// <summary>
            /// DateTime attributes must hold XML Schema date/time text. One bad value fails the
            /// entire response, not just this reservation. A missing value leaves
            /// DateTime.MinValue.
            /// </summary>
            [XmlAttribute("Created")]
            public DateTime DateTime_Created { get; set; }
            [XmlAttribute("Guid")]
            public string sGuid { get; set; }
            [XmlAttribute("Modified")]
            public DateTime DateTime_Modified { get; set; }
            [XmlAttribute("Status")]
            public string sStatus { get; set; }
            [XmlElement("Channel")]
            public Channel Channel { get; set; }
            [XmlElement("Cancellation")]
            public Cancellation Cancellation { get; set; }
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }
            [XmlElement("CreditCard")]
            public CreditCard CreditCard { get; set; }
            /// <summary>
            /// Reading binds the child element named exactly as given here. The XmlRoot name on the
            /// Departure class applies only when that class is the document root.
            /// </summary>
            [XmlElement("Depature")]
            public Departure Depature { get; set; }
            [XmlArray("Messages")]
            [XmlArrayItem(typeof(Message), ElementName = "Message")]
            public List<Message> List_Message { get; set; }
            /// <summary>
            /// With no wrapper, each &lt;Number Type=".." Value=".."/&gt; directly under
            /// Reservation adds one item. A reservation can therefore carry several numbers, told
            /// apart by Type.
            /// </summary>
            [XmlElement("Number")]
            public List<Number> Number { get; set; }
            [XmlElement("Payment")]
            public Payment Payment { get; set; }
            [XmlArray("ProfileInfos")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }
            [XmlElement("Property")]
            public Property Property { get; set; }
            [XmlElement("Referrer")]
            public Referrer Referrer { get; set; }
            /// <summary>
            /// The rooms sit inside a Rooms wrapper, one Room element per booked room.
            /// </summary>
            [XmlArray("Rooms")]
            [XmlArrayItem(typeof(Room), ElementName = "Room")]
            public List<Room> List_Room { get; set; }
            /// <summary>
            /// Add-ons can appear at this level and also inside each Room. Both use the same AddOn
            /// type, so the level they came from is known only by which list holds them.
            /// </summary>
            [XmlArray("AddOns")]
            [XmlArrayItem(typeof(AddOn), ElementName = "AddOn")]
            public List<AddOn> List_AddOn { get; set; }
            [XmlElement("Urls")]
            public Urls Urls { get; set; }
        }

        /// <summary>
        /// Date is parsed as a DateTime attribute. The Time child stays raw text and is not checked
        /// during deserialization.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Arrival")]
        public class Arrival
        {
            [XmlAttribute("Date")]
            public DateTime DateTime_Date { get; set; }
            [System.Xml.Serialization.XmlElement("Time")]
            public string sTime { get; set; }
        }

        /// <summary>
        /// Here _id is a string attribute. The fees come from a Fees wrapper of Fee elements.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Cancellation")]
        public class Cancellation
        {
            [XmlAttribute("_id")]
            public string sId { get; set; }
            [XmlAttribute("Name")]
            public string sName { get; set; }
            [XmlArray("Fees")]
            [XmlArrayItem(typeof(Fee), ElementName = "Fee")]
            public List<Fee> List_Fee { get; set; }
        }

        /// <summary>
        /// Amount and Deadline are kept as strings, so any format passes deserialization, and
        /// converting them is left to whoever reads them.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Fee")]
        public class Fee
        {
            [XmlAttribute("Amount")]
            public string sAmount { get; set; }
            [XmlAttribute("Deadline")]
            public string sDeadline { get; set; }
        }

        /// <summary>
        /// Unlike Property and Room, this _id is read as a long.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Channel")]
        public class Channel
        {
            /// <summary>
            /// It must be integer text within the long range; otherwise deserialization throws.
            /// </summary>
            [XmlAttribute("_id")]
            public long lId { get; set; }
            [XmlAttribute("Code")]
            public string sCode { get; set; }
            [XmlAttribute("Type")]
            public string sTyp { get; set; }
        }

        /// <summary>
        /// XmlText binds the element's inner text, so &lt;Comment&gt;late arrival&lt;/Comment&gt;
        /// gives sComment "late arrival".
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Comment")]
        public class Comment
        {
            [XmlText]
            public string sComment { get; set; }
        }

        /// <summary>
        /// Holds an Original and a Substitude child. Either may be missing, and then the property
        /// stays null.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("CreditCard")]
        public class CreditCard
        {
            [XmlElement("Original")]
            public Original Original { get; set; }
            [XmlElement("Substitude")]
            public Substitude Substitude { get; set; }
        }

        /// <summary>
        /// Card details arrive as child elements, all as text except IsVirtualCC.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Original")]
        public class Original
        {
            [System.Xml.Serialization.XmlElement("Expiry")]
            public string sExpiry { get; set; }
            [System.Xml.Serialization.XmlElement("Holder")]
            public string sHolder { get; set; }
            [System.Xml.Serialization.XmlElement("Number")]
            public string sNumber { get; set; }
            [System.Xml.Serialization.XmlElement("Type")]
            public string sType { get; set; }
            [System.Xml.Serialization.XmlElement("CVC")]
            public string sCVC { get; set; }
            /// <summary>
            /// Bool elements accept "true", "false", "1" or "0". When the element is missing, the
            /// value stays false.
            /// </summary>
            [System.Xml.Serialization.XmlElement("IsVirtualCC")]
            public bool bVCC { get; set; }
        }

        /// <summary>
        /// Reads only attributes, so its child elements, if any, are ignored.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Substitude")]
        public class Substitude
        {
            [XmlAttribute("Key")]
            public string sKey { get; set; }
            [XmlAttribute("Holder")]
            public string sHolder { get; set; }
            [XmlAttribute("Url")]
            public string sUrl { get; set; }
            [XmlAttribute("Type")]
            public string sType { get; set; }
        }

        /// <summary>
        /// Same layout as Arrival: the Date attribute is parsed and Time is kept as text.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Departure")]
        public class Departure
        {
            [XmlAttribute("Date")]
            public DateTime DateTime_Date { get; set; }
            [System.Xml.Serialization.XmlElement("Time")]
            public string sTime { get; set; }
        }

        /// <summary>
        /// DateTime, Notes, Recipient, Status and Type are all attributes of the Message element,
        /// and DateTime must parse as XML Schema date/time.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Message")]
        public class Message
        {
            [XmlAttribute("DateTime")]
            public DateTime DateTime { get; set; }
            [XmlAttribute("Notes")]
            public string sNotes { get; set; }
            [XmlAttribute("Recipient")]
            public string sRecipient { get; set; }
            [XmlAttribute("Status")]
            public string sStatus { get; set; }
            [XmlAttribute("Type")]
            public string sType { get; set; }
        }

        /// <summary>
        /// Both parts are plain string attributes, so no type check happens on Value.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Number")]
        public class Number
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }
            [XmlAttribute("Value")]
            public string sValue { get; set; }
        }

        /// <summary>
        /// Both children are single elements and stay null when absent.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Payment")]
        public class Payment
        {
            [XmlElement("PrePayment")]
            public PrePayment PrePayment { get; set; }
            [XmlElement("PaymentProcesses")]
            public PaymentProcesses PaymentProcesses { get; set; }
        }
        /// <summary>
        /// Holds exactly one PaymentTransactions element. If the XML repeats it, only one ends up
        /// bound.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("PaymentProcesses")]
        public class PaymentProcesses
        {
            [XmlElement("PaymentTransactions")]
            public PaymentTransactions PaymentTransactions { get; set; }
        }
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("PaymentTransactions")]
        public class PaymentTransactions
        {
            [System.Xml.Serialization.XmlElement("ID")]
            public string sId { get; set; }
            [System.Xml.Serialization.XmlElement("Token")]
            public string sToken { get; set; }
        }
        /// <summary>
        /// The CCType attribute is bound to sTyp, and Method and Reference stay as text.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("PrePayment")]
        public class PrePayment
        {
            /// <summary>
            /// Doubles are parsed culture-invariantly, so "12.50" gives 12.5 while "12,50" throws.
            /// A missing Amount leaves 0.
            /// </summary>
            [XmlAttribute("Amount")]
            public double dAmount { get; set; }
            [XmlAttribute("Method")]
            public string sMethod { get; set; }
            [XmlAttribute("Reference")]
            public string sReference { get; set; }
            [XmlAttribute("CCType")]
            public string sTyp { get; set; }
        }

        /// <summary>
        /// One guest or booker profile, told apart by the Type attribute and tied to a room by the
        /// RoomGUID attribute text.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("ProfileInfo")]
        public class ProfileInfo
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }
            [XmlAttribute("RoomGUID")]
            public string sRoomGuid { get; set; }
            /// <summary>
            /// With no wrapper, Address elements repeat directly in ProfileInfo, one item each.
            /// Their own Type attribute tells them apart.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Address")]
            public List<Address> List_Address { get; set; }
            [System.Xml.Serialization.XmlElement("Country")]
            public Country Country { get; set; }
            [System.Xml.Serialization.XmlElement("Affiliates")]
            public Affiliates Affiliates { get; set; }
            [System.Xml.Serialization.XmlElement("Communication")]
            public Communication Communication { get; set; }
            [System.Xml.Serialization.XmlElement("Company")]
            public Company Company { get; set; }
            [XmlAttribute("IATA")]
            public string sIata { get; set; }
            [System.Xml.Serialization.XmlElement("Personal")]
            public Personal Personal { get; set; }
        }

        /// <summary>
        /// Street, city and region parts stay as text. Country here is the same mixed type as on
        /// the profile.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Address")]
        public class Address
        {
            [System.Xml.Serialization.XmlElement("AddressLine1")]
            public string sAddressLine1 { get; set; }
            [System.Xml.Serialization.XmlElement("AddressLine2")]
            public string sAddressLine2 { get; set; }
            [System.Xml.Serialization.XmlElement("AddressLine3")]
            public string sAddressLine3 { get; set; }
            [System.Xml.Serialization.XmlElement("City")]
            public string sCity { get; set; }
            [System.Xml.Serialization.XmlElement("Country")]
            public Country Country { get; set; }
            [System.Xml.Serialization.XmlElement("PostalCode")]
            public string sPostalCode { get; set; }
            [System.Xml.Serialization.XmlElement("Region")]
            public string sRegion { get; set; }
            [System.Xml.Serialization.XmlElement("State")]
            public string sState { get; set; }
            [XmlAttribute("Type")]
            public string sType { get; set; }
        }

        /// <summary>
        /// Binds both an attribute and the inner text; for example, &lt;Country
        /// ISOCode="AT"&gt;Austria&lt;/Country&gt; gives sIsoCode "AT" and sText "Austria".
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Country")]
        public class Country
        {
            [XmlAttribute("ISOCode")]
            public string sIsoCode { get; set; }
            [XmlText]
            public string sText { get; set; }
        }

        /// <summary>
        /// Holds a single Program element.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Affiliates")]
        public class Affiliates
        {
            [System.Xml.Serialization.XmlElement("Program")]
            public Program Program { get; set; }
        }

        /// <summary>
        /// Unlike most types here, _id, Amount, Code, Name and Number are child elements, not
        /// attributes.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Program")]
        public class Program
        {
            /// <summary>
            /// The _id element text must be an integer, or the whole response fails to deserialize.
            /// </summary>
            [System.Xml.Serialization.XmlElement("_id")]
            public long lId { get; set; }
            [System.Xml.Serialization.XmlElement("Amount")]
            public string sAmount { get; set; }
            [System.Xml.Serialization.XmlElement("Code")]
            public string sCode { get; set; }
            [System.Xml.Serialization.XmlElement("Name")]
            public string sName { get; set; }
            [System.Xml.Serialization.XmlElement("Number")]
            public string sNumber { get; set; }
        }

        /// <summary>
        /// Each contact channel is an optional child element read as text.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Communication")]
        public class Communication
        {
            [System.Xml.Serialization.XmlElement("Email")]
            public string sEmail { get; set; }
            [System.Xml.Serialization.XmlElement("Fax")]
            public string sFax { get; set; }
            [System.Xml.Serialization.XmlElement("Mobile")]
            public string sMobile { get; set; }
            [System.Xml.Serialization.XmlElement("Phone")]
            public string sPhone { get; set; }
        }

        /// <summary>
        /// Only the Name attribute is read.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Company")]
        public class Company
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }
        }

        /// <summary>
        /// Name parts and salutation are child elements; the language comes as a nested element
        /// with an ISOCode attribute.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Personal")]
        public class Personal
        {
            [System.Xml.Serialization.XmlElement("Gender")]
            public string sGender { get; set; }
            [System.Xml.Serialization.XmlElement("Givenname")]
            public string sGivenname { get; set; }
            [System.Xml.Serialization.XmlElement("Language")]
            public Language Language { get; set; }
            [System.Xml.Serialization.XmlElement("Lastname")]
            public string sLastname { get; set; }
            [System.Xml.Serialization.XmlElement("Middlename")]
            public string sMiddlename { get; set; }
            [System.Xml.Serialization.XmlElement("Salutation")]
            public string sSalutation { get; set; }
            [System.Xml.Serialization.XmlElement("Title")]
            public string sTitle { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Language")]
        public class Language
        {
            [XmlAttribute("ISOCode")]
            public string sISOCode { get; set; }
        }

        /// <summary>
        /// Here _id is read as text, so non-numeric ids do not break parsing.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Property")]
        public class Property
        {
            /// <summary>
            /// Because the type is string, any text is accepted for this id.
            /// </summary>
            [XmlAttribute("_id")]
            public string sId { get; set; }
            [XmlAttribute("Name")]
            public string sName { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Referrer")]
        public class Referrer
        {
            [System.Xml.Serialization.XmlElement("Code")]
            public string sCode { get; set; }
        }

        /// <summary>
        /// The _id, RoomGUID and Name attributes identify the room, and the occupancy, rate,
        /// add-ons and requests come from children.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Room")]
        public class Room
        {
            [XmlAttribute("_id")]
            public string sId { get; set; }
            [XmlAttribute("RoomGUID")]
            public string sRoomGUID { get; set; }
            [XmlAttribute("Name")]
            public string sName { get; set; }
            [XmlArray("AddOns")]
            [XmlArrayItem(typeof(AddOn), ElementName = "AddOn")]
            public List<AddOn> List_AddOn { get; set; }
            [System.Xml.Serialization.XmlElement("Occupancy")]
            public Occupancy Occupancy { get; set; }
            [System.Xml.Serialization.XmlElement("Rate")]
            public Rate Rate { get; set; }
            /// <summary>
            /// Each RoomRequests element directly under Room becomes one RoomRequest item; there is
            /// no wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlElement("RoomRequests")]
            public List<RoomRequest> RoomRequests { get; set; }
        }

        /// <summary>
        /// One extra service. Its numeric attributes must parse, while Time and Reference stay as
        /// text.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("AddOn")]
        public class AddOn
        {
            [XmlAttribute("_id")]
            public long lId { get; set; }
            /// <summary>
            /// Code is read as a double, so a non-numeric code text makes deserialization throw.
            /// </summary>
            [XmlAttribute("Code")]
            public double dCode { get; set; }
            [XmlAttribute("Date")]
            public DateTime DateTime_Date { get; set; }
            [XmlAttribute("Name")]
            public string sName { get; set; }
            [XmlAttribute("Reference")]
            public string sReference { get; set; }
            [XmlAttribute("Time")]
            public string sTime { get; set; }
            [XmlAttribute("TotalAmount")]
            public double dTotalAmount { get; set; }
            [XmlAttribute("VAT")]
            public double dVat { get; set; }
            /// <summary>
            /// The initializers act as defaults. XmlSerializer overwrites only members present in
            /// the XML, so a missing Count stays 1 and Count="3" gives 3. A missing PricingCategory
            /// stays empty rather than null.
            /// </summary>
            [XmlAttribute("Count")]
            public int iCount { get; set; } = 1;
            [XmlAttribute("PricingCategory")]
            public string sPricingCategory { get; set; } = "";
        }

        /// <summary>
        /// Adult and Child elements repeat directly inside Occupancy, one item per guest; for
        /// example, two Adult and one Child elements give list counts of 2 and 1.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Occupancy")]
        public class Occupancy
        {
            [XmlElement("Adult")]
            public List<Adult> List_Adult { get; set; }
            [XmlElement("Child")]
            public List<Child> List_Child { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Adult")]
        public class Adult
        {
            [XmlAttribute("DateOfBirth")]
            public DateTime DateTime_DateOfBirth { get; set; }
            [System.Xml.Serialization.XmlElement("Givenname")]
            public string sGivenname { get; set; }
            [System.Xml.Serialization.XmlElement("Lastname")]
            public string sLastname { get; set; }
        }

        /// <summary>
        /// Age and DateOfBirth are read independently; a missing value leaves 0 or
        /// DateTime.MinValue.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Child")]
        public class Child
        {
            [XmlAttribute("Age")]
            public int iAge { get; set; }
            [XmlAttribute("DateOfBirth")]
            public DateTime DateTime_DateOfBirth { get; set; }
            [System.Xml.Serialization.XmlElement("Givenname")]
            public string sGivenname { get; set; }
            [System.Xml.Serialization.XmlElement("Lastname")]
            public string sLastname { get; set; }
        }

        /// <summary>
        /// TotalAmount is a double for the whole stay, and the PerDay elements repeat directly
        /// inside Rate.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Rate")]
        public class Rate
        {
            [XmlAttribute("_id")]
            public long lId { get; set; }
            [XmlAttribute("Board")]
            public string sBoard { get; set; }
            [XmlAttribute("Currency")]
            public string sCurrency { get; set; }
            /// <summary>
            /// Must read true, false, 1 or 0; a missing value leaves false.
            /// </summary>
            [XmlAttribute("IsPackage")]
            public bool bIsPackage { get; set; }
            [XmlAttribute("TotalAmount")]
            public double dTotalAmount { get; set; }
            [XmlElement("PerDay")]
            public List<PerDay> List_PerDay { get; set; }
        }

        /// <summary>
        /// One price per date, with its own IsPackage flag and an _id read as a long.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("PerDay")]
        public class PerDay
        {
            [XmlAttribute("_id")]
            public long lId { get; set; }
            [XmlAttribute("Amount")]
            public double dAmount { get; set; }
            [XmlAttribute("Date")]
            public DateTime DateTime_Date { get; set; }
            [XmlAttribute("IsPackage")]
            public bool bIsPackage { get; set; }
        }

        /// <summary>
        /// Fields are child elements, and _id is kept as text.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("RoomRequest")]
        public class RoomRequest
        {
            [System.Xml.Serialization.XmlElement("_id")]
            public string sId { get; set; }
            [System.Xml.Serialization.XmlElement("Name")]
            public string sName { get; set; }
            [System.Xml.Serialization.XmlElement("Remarks")]
            public string sRemarks { get; set; }
        }

        /// <summary>
        /// Display, Modification and RawData are child elements kept as plain strings, with no URL
        /// parsing.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Urls")]
        public class Urls
        {
            [System.Xml.Serialization.XmlElement("Display")]
            public string sDisplay { get; set; }
            [System.Xml.Serialization.XmlElement("Modification")]
            public string sModification { get; set; }
            [System.Xml.Serialization.XmlElement("RawData")]
            public string sRawData { get; set; }
        }
    }
}
