/*
 * Maps an OTA hotel reservation notification message onto nested classes that XmlSerializer can
 * read and write. Reservierungen is the root type: it carries the OTA namespace on its XmlRoot and
 * holds the sender block and a list of Reservierung. Each Reservierung holds room stays (Zimmer,
 * with room types, rates, guest counts, penalties and prices), guests with their profiles, and
 * reservation-wide data in AllgemeineInformationen. Every scalar value is kept as the raw
 * attribute or element text, so dates, amounts, counts and flags arrive unparsed and unchecked,
 * and callers convert them. The types have no behaviour and share no state; an element or
 * attribute absent from the message leaves its property null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Spider
{
    /// <summary>
    /// Holds no data of its own and only groups the message types, which are reached as
    /// OTA_HotelResNotifRQ.Reservierungen and so on. Inside this class the nested TimeSpan hides
    /// System.TimeSpan, so code here that needs the framework type must qualify it.
    /// </summary>
    public class OTA_HotelResNotifRQ
    {
        /// <summary>
        /// Empty because the outer class has no fields to set.
        /// </summary>
        public OTA_HotelResNotifRQ()
        {
            
        }

        /// <summary>
        /// The type to hand to XmlSerializer for a whole notification. Its XmlRoot sets both the
        /// element name and the namespace. The child elements below declare no namespace of their
        /// own, so XmlSerializer expects them in that same namespace. Children written without a
        /// namespace would not match and would leave their properties null. Attributes are matched
        /// without a namespace.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        // C# Klasse, als Container f√ºr alle Reservierungen
        public class Reservierungen
        {
            // Zeitstempel
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            // Testmodus
            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            // Eindeutige ID der Xml-Anfrage.
            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            // Source Objekt
            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// Binds the HotelReservations wrapper, with one Reservierung per HotelReservation
            /// child. If the wrapper is missing the list stays null; if it is present but empty, an
            /// empty list results, so callers must handle both cases.
            /// </summary>
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung { get; set; }
        }


        /// <summary>
        /// The same type is used at message level and inside each Reservierung, so the sender block
        /// has one shape at either level.
        /// </summary>
        [Serializable]
        [XmlRoot("POS")]
        // C# Klasse, enth√§t RequestorID
        public class POS
        {
            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable]
        [XmlRoot("Source")]
        // C# Klasse, enth√§lt Werte zur Identifikation des Absenders (Spider)
        public class Source
        {
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        /// <summary>
        /// Sender identification. Type, ID and MessagePassword are plain attribute strings, and
        /// nothing in these classes compares or checks them, so any check against expected values
        /// is up to the code that reads the message.
        /// </summary>
        [Serializable]
        [XmlRoot("RequestorID")]
        // C# Klasse, enth√§lt Werte zur Identifikation des Absenders (Spider)
        // und der verwendeten Buchungskan√§le
        public class RequestorID
        {
            // Identifikationstype
            [XmlAttribute("Type")]
            public string sType { get; set; }

            // Identifikationsnummer
            [XmlAttribute("ID")]
            public string sID { get; set; }

            // Passwort der Nachricht
            [XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }

            // Buchungskanal
            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        /// <summary>
        /// Type comes from an attribute, while CompanyName is the text of a child element, so the
        /// two are read from different parts of the XML.
        /// </summary>
        [Serializable]
        [XmlRoot("BookingChannel")]
        // C# Klass, die die verwendeten Buchungskan√§le enth√§lt
        public class BookingChannel
        {
            // Typ des Kanals
            [XmlAttribute("Type")]
            public string sType { get; set; }

            // Name der Gesellschaft
            [XmlElement("CompanyName")]
            public string sCompanyName { get; set; }
        }

        /// <summary>
        /// One reservation. Status values such as those listed are not mapped to an enum, so
        /// callers compare the raw text. The timestamps stay strings in the format noted and must
        /// be parsed before any date arithmetic.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservation")]
        // C# Klasse, die alle Informationen √ºber eine einzelne Reservierung enth√§lt.
        public class Reservierung
        {
            // Status der Reservierung
            // Confirmed = Gebucht
            // Book = Mitteilung des Kanals, dass der Gast das Ergebnis einer Buchung ist.
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }

            // Buchungs-Code
            [XmlAttribute("OriginalDeliveryMethodCode")]
            public string sOriginalDeliveryMethodCode { get; set; }

            // Singel/Multiple -> Eine/Mehrere Reservierung(en).
            [XmlAttribute("RoomStayReservation")]
            public string sRoomStayReservation { get; set; }

            // W√ºrde eine Walkinbuchung bedeuten.
            [XmlAttribute("WalkInIndicator")]
            public string sWalkInIndicator { get; set; }

            // Buchungszeitpunkt in UTC ("yyyy-MM-ddThh:mm:ssZ")
            [XmlAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            // Buchungs√§nderung in UTC ("yyyy-MM-ddThh:mm:ssZ")
            [XmlAttribute("LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            // Source Objekt
            [XmlElement("POS")]
            public POS POS { get; set; }

            // Jedes Hotelreservierung besteht aus mindestens 1 Zimmer.
            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(Zimmer), ElementName = "RoomStay")]
            public List<Zimmer> List_Zimmer { get; set; }

            /// <summary>
            /// Each ResGuest carries a ResGuestRPH key. Zimmer.sResGuestRPHs holds the room's
            /// ResGuestRPHs element, and relating rooms to guests through these values is left to
            /// the caller.
            /// </summary>
            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            // other global informations
            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }
        }


        /// <summary>
        /// One RoomStay. GuestCounts, TimeSpan, DepositPayments, Total and BasicPropertyInfo also
        /// appear in AllgemeineInformationen, so a value may be given per room, per reservation, or
        /// both, and the reader decides which one to use.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomStay")]
        // C# Klasse, die alle Informationen ?ber ein Zimmer enth?lt
        public class Zimmer
        {
            /// <summary>
            /// Bound to the IndexNumber attribute of RoomStay, whatever the property name suggests.
            /// </summary>
            [XmlAttribute("IndexNumber")]
            public string sReservierungsnummer { get; set; }
            /// <summary>
            /// Per-room status, held apart from the reservation-level ResStatus. The two can
            /// differ, and both are plain text.
            /// </summary>
            [XmlAttribute("RoomStayStatus")]
            public string sRoomStayStatus { get; set; }

            /// <summary>
            /// RoomTypes wrapper, with one ZimmerTyp per RoomType child. It is null when the
            /// wrapper is absent.
            /// </summary>
            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(ZimmerTyp), ElementName = "RoomType")]
            public List<ZimmerTyp> List_ZimmerTyp { get; set; }

            // Zimmerpreis f√ºr ein Zimmer.
            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(ZimmerRate), ElementName = "RoomRate")]
            public List<ZimmerRate> List_ZimmerRate { get; set; }

            // Key Counter/Sz Anzahl der G√§ste
            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            // Zeitraum einer Buchung
            // der Zeitraum ist f?r alle gleich.
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            // Stornoinformation
            [XmlArray("CancelPenalties")]
            [XmlArrayItem(typeof(CancelPenalty), ElementName = "CancelPenalty")]
            public List<CancelPenalty> List_CancelPenalty { get; set; }
            

            // Gesamthotelpreise. 
            [XmlElement("DepositPayments")]
            public DepositPayments DepositPayments { get; set; }
            /// <summary>
            /// A single Discount element for this room stay. If the message has none, the property
            /// stays null.
            /// </summary>
            [XmlElement("Discount")]
            public Discount Discount { get; set; }
            /// <summary>
            /// The room stay's price. It uses the same Total type as Rate.Base, Rate.Total and the
            /// reservation-wide total, so all of them share the after-tax, before-tax and currency
            /// fields.
            /// </summary>
            [XmlElement("Total")]
            public Total Total { get; set; }

            // general hotel informations
            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo AllgemeineInfo { get; set; }

            [XmlElement("ResGuestRPHs")]
            public string sResGuestRPHs { get; set; }

            /// <summary>
            /// ServiceRPHs wrapper. Each entry keeps its RPH reference and IsPerRoom flag as text.
            /// </summary>
            [XmlArray("ServiceRPHs")]
            [XmlArrayItem(typeof(ServiceRPH), ElementName = "ServiceRPH")]
            public List<ServiceRPH> List_ServiceRPH { get; set; }
        }

        /// <summary>
        /// One RoomType. IsRoom is kept as text, so an xs:boolean value may arrive as true, false,
        /// 1 or 0, and callers must accept each form.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomType")]
        public class ZimmerTyp
        {
            [XmlAttribute("RoomID")]
            public string sRoomID { get; set; }

            [XmlAttribute("IsRoom")]
            public string sIsRoom { get; set; }

            [XmlElement("RoomDescription")]
            public ZimmerBeschreibung ZimmerBeschreibung { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomDescription")]
        public class ZimmerBeschreibung
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }
        }

        /// <summary>
        /// One rate block of a room stay. Its dates and the ExpireDateExclusiveInd flag are
        /// strings, so deciding whether the last date counts as a night needs parsing the flag
        /// first and then the dates.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomRate")]
        public class ZimmerRate
        {
            // first day of the stay
            [XmlAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }

            // last day of the stay
            [XmlAttribute("ExpireDate")]
            public string sExpireDate { get; set; }

            // stay includes lastday
            [XmlAttribute("ExpireDateExclusiveInd")]
            public string sExpireDateExclusiveInd { get; set; }

            // Ratentyp
            [XmlAttribute("RatePlanID")]
            public string sRatePlanID { get; set; }

            /// <summary>
            /// Breakdown of the RoomRate into Rate entries, each with its own EffectiveDate and
            /// ExpireDate range inside the outer rate's range.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }

            [XmlElement("RoomRateDescription")]
            public RoomRateDescription RoomRateDescription { get; set; }
        }

        /// <summary>
        /// Base and Total both use the Total class. The element names come from the XmlElement
        /// attributes on these properties, not from Total's XmlRoot, so a Base element parses into
        /// the same three fields.
        /// </summary>
        [Serializable]
        [XmlRoot("Rate")]
        public class Rate
        {
            [XmlAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }

            [XmlAttribute("ExpireDate")]
            public string sExpireDate { get; set; }

            [XmlElement("Base")]
            public Total Base { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }
        }

        /// <summary>
        /// Price amounts stay strings exactly as written in the message. Callers convert them, and
        /// AmountAfterTax or AmountBeforeTax stays null when the message gives only the other.
        /// </summary>
        [Serializable]
        [XmlRoot("Total")]
        public class Total
        {
            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute("AmountBeforeTax")]
            public string sAmountBeforeTax { get; set; }

            /// <summary>
            /// Bound to the CurrencyCode attribute despite the property name.
            /// </summary>
            [XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }
        }


        /// <summary>
        /// The Text child element is read as the element's plain text content.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomRateDescription")]
        public class RoomRateDescription
        {
            // Description in der Buchungsbest√§tigung
            [XmlElement("Text")]
            public string sText { get; set; }
        }





        /// <summary>
        /// One GuestCount entry. For example, a room for adults and children arrives as separate
        /// entries, each pairing an AgeQualifyingCode with a Count, and the count is still text
        /// that must be parsed before adding entries up.
        /// </summary>
        [Serializable]
        [XmlRoot("GuestCount")]
        // C# Klasse, die die Anzahl der G√§ste enth√§lt
        public class AnzahlGaeste
        {
            // Altersklasse Kind / Erwachsener
            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            // Anzahl der Kinder / Erwachsenen
            [XmlAttribute("Count")]
            public string sAnzahlGaeste { get; set; }
        }

        /// <summary>
        /// Start, End and Duration are read independently as strings. Duration is not derived here
        /// from Start and End, so the three values are not reconciled with each other, and callers
        /// that need the number of nights choose which one to trust.
        /// </summary>
        [Serializable]
        [XmlRoot("TimeSpan")]
        // C# Klasse, die den Zeitraum einer Buchung enth√§lt
        public class TimeSpan
        {
            // Checkin
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            // Checkout
            [XmlAttribute("End")]
            public string sEnd { get; set; }

            // Naechte
            [XmlAttribute("Duration")]
            public string sDuration { get; set; }
        }


        /// <summary>
        /// One cancellation rule of a room stay. Several rules can appear in the CancelPenalties
        /// list, each with its own deadline, amount and name.
        /// </summary>
        [Serializable]
        [XmlRoot("CancelPenalty")]
        // C# Klasse, um die Stornierungsbedingungen abzuteilen.
        public class CancelPenalty
        {
            // Datum, bis wann man die Stornogeb?hren zahlen muss
            [XmlElement("Deadline")]
            public Deadline Deadline { get; set; }

            /// <summary>
            /// Shares the element name AmountPercent with the deposit block. The property's type,
            /// AmountPercentCancel, decides which fields are read, so the same tag yields
            /// FeesInclusive here and ApplyAs and Percent under GuaranteePayment.
            /// </summary>
            [XmlElement("AmountPercent")]
            public AmountPercentCancel AmountPercent { get; set; }

            // Bezeichnung der Stornogeb?hrt in der Kommunikation
            [XmlElement("PenaltyDescription")]
            public PenaltyDescription PenaltyDescription { get; set; }
        }

        [Serializable]
        [XmlRoot("Deadline")]
        public class Deadline
        {
            /// <summary>
            /// The deadline is kept as the raw attribute text and must be parsed before any
            /// comparison with a date.
            /// </summary>
            [XmlAttribute("AbsoluteDeadline")]
            public string sAbsoluteDeadline { get; set; }
        }

        [Serializable]
        [XmlRoot("AmountPercent")]
        public class AmountPercentCancel
        {
            /// <summary>
            /// FeesInclusive is a flag kept as text, like the other boolean-like attributes in this
            /// message.
            /// </summary>
            [XmlAttribute("FeesInclusive")]
            public string sFeesInclusive { get; set; }

            // preis
            [XmlAttribute("Amount")]
            public string sAmount { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// Holds only the Name attribute of PenaltyDescription. Any child content of the element is
        /// ignored when the message is read.
        /// </summary>
        [Serializable]
        [XmlRoot("PenaltyDescription")]
        public class PenaltyDescription
        {
            // Bezeichnung der Stornogeb?hrt in der Kommunikation
            [XmlAttribute("Name")]
            public string sName { get; set; }
        }



        /// <summary>
        /// Used both per room stay and in AllgemeineInformationen, so a deposit rule can appear at
        /// either level. Each occurrence wraps at most one GuaranteePayment.
        /// </summary>
        [Serializable]
        [XmlRoot("DepositPayments")]
        // C# Klasse, um Anzahlungspflicht der Buchung abzubilden
        public class DepositPayments
        {
            [XmlElement("GuaranteePayment")]
            public GuaranteePayment GuaranteePayment { get; set; }

        }

        /// <summary>
        /// One deposit requirement. Each part can be absent and then stays null.
        /// </summary>
        [Serializable]
        [XmlRoot("GuaranteePayment")]
        public class GuaranteePayment
        {
            // Garantieart
            [XmlAttribute("GuaranteeType")]
            public string sGuaranteeType { get; set; }

            /// <summary>
            /// A separate attribute from GuaranteeType; both are kept, and neither is interpreted
            /// here.
            /// </summary>
            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlElement("Description")]
            public Description Description { get; set; }

            /// <summary>
            /// Read with the deposit shape, AmountPercentDeposit, although the element name is the
            /// same as in CancelPenalty.
            /// </summary>
            [XmlElement("AmountPercent")]
            public AmountPercentDeposit AmountPercent { get; set; }

            // Anzeige der akzeptierte Zahlungsarten
            [XmlArray("AcceptedPayments")]
            [XmlArrayItem(typeof(AcceptedPayment), ElementName = "AcceptedPayment")]
            public List<AcceptedPayment> List_AcceptedPayment { get; set; }
        }

        /// <summary>
        /// Wraps a PaymentCard. The same PaymentCard type is used under GuaranteeAccepted, so card
        /// data has one shape in both places.
        /// </summary>
        [Serializable]
        [XmlRoot("AcceptedPayment")]
        public class AcceptedPayment
        {
            [XmlElement("PaymentCard")]
            public PaymentCard PaymentCard { get; set; }
        }

        /// <summary>
        /// CardCode and ExpireDate are attributes, while the holder name is a child element's text.
        /// </summary>
        [Serializable]
        [XmlRoot("PaymentCard")]
        public class PaymentCard
        {
            [XmlAttribute("CardCode")]
            public string sCardCode { get; set; }

            [XmlAttribute("ExpireDate")]
            public string sExpireDate { get; set; }

            [XmlElement("CardHolderName")]
            public string sCardHolderName { get; set; }

            /// <summary>
            /// Only the Mask attribute of CardNumber is mapped. Any other content of that element
            /// is not read into this object.
            /// </summary>
            [XmlElement("CardNumber")]
            public CardNumber CardNumber { get; set; }
        }

        [Serializable]
        [XmlRoot("CardNumber")]
        public class CardNumber
        {
            [XmlAttribute("Mask")]
            public string sMask { get; set; }
        }





        /// <summary>
        /// Percent and Amount are separate optional attributes. Whichever one the message omits
        /// stays null, so callers test for null before choosing between a percentage and a fixed
        /// sum.
        /// </summary>
        [Serializable]
        [XmlRoot("AmountPercent")]
        // C# Klasse, um Anzahlung oder Prozentsatz des Betrags
        public class AmountPercentDeposit
        {
            // Art der Anzahlung
            [XmlAttribute("ApplyAs")]
            public string sApplyAs { get; set; }

            // Wenn es ?ber Prozentsatz geht
            [XmlAttribute("Percent")]
            public string sPercent { get; set; }

            // Klassische Anzahlungsart
            [XmlAttribute("Amount")]
            public string sAmount { get; set; }

            // W?hrung
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }


        /// <summary>
        /// Pairs the AdditionalDetailCode attribute with the text of a Text child element.
        /// </summary>
        [Serializable]
        [XmlRoot("Description")]
        // C# Klasse, Beschreibung ?ber Garantieoptionen
        public class Description
        {
            [XmlAttribute("AdditionalDetailCode")]
            public string sAdditionalDetailCode { get; set; }

            [XmlElement("Text")]
            public string sText { get; set; }
        }


        /// <summary>
        /// A discount with a code, a currency and before-tax and after-tax amounts, all kept as
        /// text. An amount missing from the message stays null.
        /// </summary>
        [Serializable]
        [XmlRoot("Discount")]
        public class Discount
        {
            [XmlAttribute("DiscountCode")]
            public string sDiscountCode { get; set; }

            // W?hrung
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute("AmountBeforeTax")]
            public string sAmountBeforeTax { get; set; }
        }


        [Serializable]
        [XmlRoot("DiscountReason")]
        public class DiscountReason
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }

            // Anschreiben
            [XmlElement("Text")]
            public string sText { get; set; }
        }


        /// <summary>
        /// XML attribute names match case-sensitively. Hotelname therefore binds only to an
        /// attribute spelled exactly that way, and HotelCode lands in sHotelId.
        /// </summary>
        [Serializable]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }

            [XmlAttribute("Hotelname")]
            public string sHotelname { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// One service reference of a room stay, kept as two text attributes.
        /// </summary>
        [Serializable]
        [XmlRoot("ServiceRPH")]
        public class ServiceRPH
        {
            [XmlAttribute("IsPerRoom")]
            public string sIsPerRoom { get; set; }

            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }






        /// <summary>
        /// One guest entry. The ResGuestRPH key ties it to the room stays that list it, and the
        /// Profiles wrapper holds the guest's person or company data.
        /// </summary>
        [Serializable]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            [XmlAttribute("ResGuestRPH")]
            public string sResGuestRPH { get; set; }


            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }
        }

        [Serializable]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo
        {
            [XmlElement("Profile")]
            public Profile Profile { get; set; }
        }

        /// <summary>
        /// Holds either a Customer or a CompanyInfo block, or both, depending on which elements the
        /// message has. The other one stays null, and ProfileType is left as text.
        /// </summary>
        [Serializable]
        [XmlRoot("Profile")]
        public class Profile
        {
            [XmlAttribute("ProfileType")]
            public string sProfileType { get; set; }

            [XmlElement("Customer")]
            public Customer Customer { get; set; }

            [XmlElement("CompanyInfo")]
            public CompanyInfo CompanyInfo { get; set; }
        }


        /// <summary>
        /// A guest's contact data. Each part is a single element and stays null when it is absent.
        /// </summary>
        [Serializable]
        [XmlRoot("Customer")]
        public class Customer
        {
            // Name des Kunden
            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }

            // Emailaddresse des Kunden
            [XmlElement("Email")]
            public string sEmail { get; set; }

            // Telefonnummer des Kunden
            [XmlElement("Telephone")]
            public Telephone Telephone { get; set; }

            // Adresse des Kunden
            [XmlElement("Address")]
            public Address Address { get; set; }
        }

        /// <summary>
        /// Each name part is the text of its own element. Parts missing from the message stay null
        /// rather than empty.
        /// </summary>
        [Serializable]
        [XmlRoot("PersonName")]
        public class PersonName
        {
            [XmlElement("NamePrefix")]
            public string sNamePrefix { get; set; }

            [XmlElement("NameTitle")]
            public string sNameTitle { get; set; }

            // Vorname des Kunden
            [XmlElement("GivenName")]
            public string sVorname { get; set; }

            [XmlElement("MiddleName")]
            public string sMiddleName { get; set; }

            [XmlElement("SurnamePrefix")]
            public string sSurnamePrefix { get; set; }

            // Nachname des Kunden
            [XmlElement("Surname")]
            public string sNachname { get; set; }

            [XmlElement("NameSuffix")]
            public string sNameSuffix { get; set; }

        }


        /// <summary>
        /// All telephone data comes from attributes of one Telephone element. FormattedInd is a
        /// flag kept as text.
        /// </summary>
        [Serializable]
        [XmlRoot("Telephone")]
        public class Telephone
        {
            [XmlAttribute("PhoneTechType")]
            public string sPhoneTechType { get; set; }
            
            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }

            [XmlAttribute("FormattedInd")]
            public string sFormattedInd { get; set; }

            [XmlAttribute("CountryAccessCode")]
            public string sCountryAccessCode { get; set; }

            [XmlAttribute("AreaCityCode")]
            public string sAreaCityCode { get; set; }
        }

        /// <summary>
        /// FormattedInd is an attribute, while the address parts are child elements. Country keeps
        /// only text, whereas CountryName adds a code attribute.
        /// </summary>
        [Serializable]
        [XmlRoot("Address")]
        public class Address
        {
            [XmlAttribute("FormattedInd")]
            public string sFormattedInd { get; set; }

            [XmlElement("StreetNmbr")]
            public string sStreetNmbr { get; set; }

            [XmlElement("AddressLine")]
            public string sAddressLine { get; set; }

            [XmlElement("CityName")]
            public string sCityName { get; set; }

            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }

            [XmlElement("Country")]
            public string sCountry { get; set; }

            [XmlElement("StateProv")]
            public string sStateProv { get; set; }

            [XmlElement("CountryName")]
            public CountryName CountryName { get; set; }
        }

        /// <summary>
        /// The XmlText property takes the element's text content and the Code attribute goes to
        /// sCode. For example, a CountryName element with Code "A" and the text "B" yields sCode
        /// "A" and sText "B".
        /// </summary>
        [Serializable]
        [XmlRoot("CountryName")]
        public class CountryName
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlText()]
            public string sText { get; set; }

        }


        /// <summary>
        /// Company counterpart of Customer. Its telephone and address come from TelephoneInfo and
        /// AddressInfo elements, which are separate types from Telephone and Address even though
        /// they have the same fields.
        /// </summary>
        [Serializable]
        [XmlRoot("CompanyInfo")]
        public class CompanyInfo
        {
            // Name der Gesellschaft
            [XmlElement("CompanyName")]
            public string CompanyName { get; set; }

            // Emailaddresse der Gesellschaft
            [XmlElement("Email")]
            public string sEmail { get; set; }

            // Telefonnummer der Gesellschaft
            [XmlElement("TelephoneInfo")]
            public TelephoneInfo TelephoneInfo { get; set; }

            // Adresse der Gesellschaft
            [XmlElement("AddressInfo")]
            public AddressInfo AddressInfo { get; set; }
        }

        [Serializable]
        [XmlRoot("TelephoneInfo")]
        public class TelephoneInfo
        {
            [XmlAttribute("PhoneTechType")]
            public string sPhoneTechType { get; set; }

            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }

            [XmlAttribute("FormattedInd")]
            public string sFormattedInd { get; set; }

            [XmlAttribute("CountryAccessCode")]
            public string sCountryAccessCode { get; set; }

            [XmlAttribute("AreaCityCode")]
            public string sAreaCityCode { get; set; }
        }

        [Serializable]
        [XmlRoot("AddressInfo")]
        public class AddressInfo
        {
            [XmlAttribute("FormattedInd")]
            public string sFormattedInd { get; set; }

            [XmlElement("StreetNmbr")]
            public string sStreetNmbr { get; set; }

            [XmlElement("AddressLine")]
            public string sAddressLine { get; set; }

            [XmlElement("CityName")]
            public string sCityName { get; set; }

            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }

            [XmlElement("Country")]
            public string sCountry { get; set; }

            [XmlElement("StateProv")]
            public string sStateProv { get; set; }

            [XmlElement("CountryName")]
            public CountryName CountryName { get; set; }
        }








        /// <summary>
        /// Reservation-wide counterparts of several room-level blocks, plus comments, the
        /// guarantee, reservation IDs and profiles. Any block the message leaves out stays null.
        /// </summary>
        [Serializable]
        [XmlRoot("ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            // Key Counter/Sz Anzahl der G√§ste
            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            // Zeitraum der Buchung der ist f?r alle gleich
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            // Spezielle W?nsche
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Kommentar), ElementName = "Comment")]
            public List<Kommentar> List_Kommentar { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            // Anzahlungs Info auf Gesamtpreis der Buchung
            [XmlElement("DepositPayments")]
            public DepositPayments DepositPayments { get; set; }

            // Gesamtpreis der Buchung
            [XmlElement("Total")]
            public Total Total { get; set; }

            /// <summary>
            /// HotelReservationIDs wrapper. One reservation can carry several IDs, and each keeps
            /// its value, type, source and context as separate strings.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }

            /// <summary>
            /// Profiles can appear here and under each ResGuest. Both use ProfileInfo, so a caller
            /// gathering all profiles must look in both places.
            /// </summary>
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }

            // general hotel informations
            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }

        }


        /// <summary>
        /// One guest comment. Only the text of its Text child is read.
        /// </summary>
        [Serializable]
        [XmlRoot("Comment")]
        public class Kommentar
        {
            // Text zum Kommentar
            [XmlElement("Text")]
            public string sText { get; set; }
        }

        /// <summary>
        /// The guarantee type, plus the cards accepted for it in the GuaranteesAccepted wrapper.
        /// </summary>
        [Serializable]
        [XmlRoot("Guarantee")]
        public class Guarantee
        {
            [XmlAttribute("GuaranteeType")]
            public string sGuaranteeType { get; set; }

            [XmlArray("GuaranteesAccepted")]
            [XmlArrayItem(typeof(GuaranteeAccepted), ElementName = "GuaranteeAccepted")]
            public List<GuaranteeAccepted> List_GuaranteeAccepted { get; set; }
        }

        [Serializable]
        [XmlRoot("GuaranteeAccepted")]
        public class GuaranteeAccepted
        {
            [XmlElement("PaymentCard")]
            public PaymentCard PaymentCard { get; set; }
        }

        /// <summary>
        /// One reservation identifier. All parts, including ResID_Date, are kept as raw attribute
        /// strings.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }

            [XmlAttribute("ResID_SourceContext")]
            public string sResID_SourceContext { get; set; }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            // Datum der Referenz
            [XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }
        }
    }
}
