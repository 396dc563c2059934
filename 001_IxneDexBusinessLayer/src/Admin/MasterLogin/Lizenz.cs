/*
 * Holds one hotel's licence as a flat record. It is made of a Tixo string, a hotel id and a long
 * run of independent on/off options, mapped one to one onto child elements of a "License" XML
 * root. The class has only auto-properties and the implicit parameterless constructor, which is
 * all XmlSerializer needs to build and fill it. Each option's Display attribute is read by UI
 * code: its Name is a key looked up on the Beschriftung resource type, not literal text. Three
 * properties are marked XmlIgnore and never pass through XML, so code that reads a licence from
 * XML has to set them itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
    /// <summary>
    /// The root element is "License", so stored documents must use that root name. The German class
    /// name plays no part in XML. The Serializable attribute matters only to runtime formatters,
    /// not to XmlSerializer, which goes by the Xml* attributes below.
    /// </summary>
    [XmlRoot("License")]
    [Serializable()]
    public class Lizenz
    {
        /// <summary>
        /// This string is written as a plain element. If it is null, XmlSerializer leaves the
        /// element out instead of writing an empty one, and reading that document back also gives
        /// null.
        /// </summary>
        [XmlElement("Tixo")]
        public string Tixo { get; set; }

        /// <summary>
        /// Excluded from the XML, so a deserialized licence comes back without this identifier. The
        /// caller has to assign it from wherever licences are keyed.
        /// </summary>
        [XmlIgnore]
        public Guid Id { get; set; }

        /// <summary>
        /// The property carries a type prefix but the element is "HotelId". Renaming the property
        /// does not change stored XML; renaming the element does.
        /// </summary>
        [XmlElement("HotelId")]
        public string sHotelId { get; set; }

        /// <summary>
        /// Not written to or read from the XML, so it only lives as long as this object in memory.
        /// </summary>
        [XmlIgnore]
        public string sUser { get; set; }

        /// <summary>
        /// This Display pattern holds for every option below. Name must match a public static
        /// string property on Beschriftung. If the key is missing, DisplayAttribute throws when the
        /// label is requested, not when the class loads. Each flag is a bool, so an element absent
        /// from older XML reads back as false rather than failing.
        /// </summary>
        [Display(Name = "Acihotel", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Acihotel")]
        public bool bAcihotel { get; set; }

        [Display(Name = "Channeldirect", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Channeldirect")]
        public bool bChanneldirect { get; set; }

        [Display(Name = "Channelpro", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Channelpro")]
        public bool bChannelpro { get; set; }

        [Display(Name = "Channelrush", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Channelrush")]
        public bool bChannelrush { get; set; }

        [Display(Name = "Cultuzz", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Cultuzz")]
        public bool bCultuzz { get; set; }

        /// <summary>
        /// The property name bDirs21S does not match its element name "Lanlavik". Renaming the
        /// property is harmless, but changing the element name makes stored licences load this
        /// option as false.
        /// </summary>
        [Display(Name = "Lanlavik", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Lanlavik")]
        public bool bDirs21S { get; set; }

        /// <summary>
        /// The Display name repeats the one used for bDirs21S, so both options show the same label
        /// on the admin screens and can only be told apart by their position. Only the XML element
        /// names, "Lanlavik" and "Dirs21E", keep them distinct.
        /// </summary>
        [Display(Name = "Lanlavik", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Dirs21E")]
        public bool bDirs21E { get; set; }

        /// <summary>
        /// No code here links any two options. Each one is set, stored and read back on its own,
        /// with no checks that options exclude or need each other.
        /// </summary>
        [Display(Name = "EzYield", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("EzYield")]
        public bool bEzYield { get; set; }

        [Display(Name = "Figaro", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Figaro")]
        public bool bFigaro { get; set; }

        [Display(Name = "Gnaes", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Gnaes")]
        public bool bGnaes { get; set; }

        [Display(Name = "Hotelpartner", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Hotelpartner")]
        public bool bHotelpartner { get; set; }

        [Display(Name = "HotelNetSolutions", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("HotelNetSolutions")]
        public bool bHotelNetSolutions { get; set; }

        [Display(Name = "ImWeb", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("ImWeb")]
        public bool bImWeb { get; set; }

        [Display(Name = "Feratel", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Feratel")]
        public bool bFeratel { get; set; }

        [Display(Name = "Parityrate", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Parityrate")]
        public bool bParityrate { get; set; }

        /// <summary>
        /// The property spells the name with a lower-case "t", but the element and display key use
        /// "RateTiger". Only the element spelling matters for stored XML.
        /// </summary>
        [Display(Name = "RateTiger", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("RateTiger")]
        public bool bRatetiger { get; set; }

        [Display(Name = "Siteminder", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Siteminder")]
        public bool bSiteminder { get; set; }

        [Display(Name = "Smarthotel", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Smarthotel")]
        public bool bSmarthotel { get; set; }

        [Display(Name = "Spider", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Spider")]
        public bool bSpider { get; set; }

        [Display(Name = "Tomas", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Tomas")]
        public bool bTomas { get; set; }

        [Display(Name = "Viato", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Viato")]
        public bool bViato { get; set; }

        [Display(Name = "Aida", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Aida")]
        public bool bAida { get; set; }

        [Display(Name = "Casablanca", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Casablanca")]
        public bool bCasablanca { get; set; }

        [Display(Name = "Fidelio", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Fidelio")]
        public bool bFidelio { get; set; }

        [Display(Name = "Frontmanager", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Frontmanager")]
        public bool bFrontmanager { get; set; }

        [Display(Name = "Gastrodat", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Gastrodat")]
        public bool bGastrodat { get; set; }

        [Display(Name = "Hogasys", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Hogasys")]
        public bool bHogasys { get; set; }

        [Display(Name = "Hope", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Hope")]
        public bool bHope { get; set; }

        [Display(Name = "Hores", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Hores")]
        public bool bHores { get; set; }

        /// <summary>
        /// Both the element and the display key are lower-case. XML element names are
        /// case-sensitive, so a stored "Hotline" element would not match and this flag would read
        /// as false.
        /// </summary>
        [Display(Name = "hotline", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("hotline")]
        public bool bHotline { get; set; }

        [Display(Name = "Hs3", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Hs3")]
        public bool bHs3 { get; set; }

        [Display(Name = "Bridetec", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Bridetec")]
        public bool bBridetec { get; set; }

        [Display(Name = "Protel", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Protel")]
        public bool bProtel { get; set; }

        [Display(Name = "Sihot", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Sihot")]
        public bool bSihot { get; set; }

        [Display(Name = "Tekowin", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Tekowin")]
        public bool bTekowin { get; set; }

        [Display(Name = "Winhotel", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Winhotel")]
        public bool bWinhotel { get; set; }

        [Display(Name = "Velox", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Velox")]
        public bool bVelox { get; set; }

        [Display(Name = "Xsoft", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Xsoft")]
        public bool bXsoft { get; set; }


        /// <summary>
        /// The display key "BookingCom" and the element "Booking" differ. Renaming one does not
        /// require renaming the other, but the resource key must still exist on Beschriftung.
        /// </summary>
        [Display(Name = "BookingCom", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Booking")]
        public bool bBooking { get; set; }

        [Display(Name = "Hrs", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Hrs")]
        public bool bHrs { get; set; }

        [Display(Name = "Trivago", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Trivago")]
        public bool bTrivago { get; set; }

        [Display(Name = "Expedia", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Expedia")]
        public bool bExpedia { get; set; }

        [Display(Name = "Liverate", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Liverate")]
        public bool bLiverate { get; set; }

        [Display(Name = "Six", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Six")]
        public bool bSix { get; set; }

        [Display(Name = "Concardis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Concardis")]
        public bool bConcardis { get; set; }

        [Display(Name = "Hobex", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Hobex")]
        public bool bHobex { get; set; }

        [Display(Name = "Allianz", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Allianz")]
        public bool bAllianz { get; set; }

        [Display(Name = "ErvAt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("ErvAt")]
        public bool bErvAt { get; set; }

        [Display(Name = "ErvDe", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("ErvDe")]
        public bool bErvDe { get; set; }

        /// <summary>
        /// The element is "GoogleTracking", not "Google". The same display key is used again on
        /// bGoogleHotels, so both options show one label and only their element names tell them
        /// apart in storage.
        /// </summary>
        [Display(Name = "Google", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("GoogleTracking")]
        public bool bGoogle { get; set; }

        [Display(Name = "Facebook", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Facebook")]
        public bool bFacebook { get; set; }

        [Display(Name = "Etracker", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Etracker")]
        public bool bEtracker { get; set; }

        [Display(Name = "Myhotelshop", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Myhotelshop")]
        public bool bMyhotelshop { get; set; }

        /// <summary>
        /// The element "GoogleHotels" keeps this flag apart from bGoogle in the XML, even though
        /// both share the "Google" display key.
        /// </summary>
        [Display(Name = "Google", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("GoogleHotels")]
        public bool bGoogleHotels { get; set; }

        [Display(Name = "Voucher", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Voucher")]
        public bool bVoucher { get; set; }

        /// <summary>
        /// The display key "KreditkarteLizenz" is longer than the element name "Kreditkarte". Only
        /// the element name has to stay fixed for stored licences to load.
        /// </summary>
        [Display(Name = "KreditkarteLizenz", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Kreditkarte")]
        public bool bKreditkarte { get; set; }

        [Display(Name = "Ibe", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Ibe")]
        public bool bIbe { get; set; }

        /// <summary>
        /// Kept as its own element beside "Ibe". Nothing here makes one imply the other, so both,
        /// either or neither can be set.
        /// </summary>
        [Display(Name = "IbeV5", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("IbeV5")]
        public bool bIbeV5 { get; set; }

        [Display(Name = "Portal", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Portal")]
        public bool bPortal { get; set; }

        /// <summary>
        /// Has a display label but is XmlIgnore. It can be shown and set on screen, but it is not
        /// written out, and after a round trip through XmlSerializer it comes back as false.
        /// </summary>
        [Display(Name = "OnePager", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlIgnore]
        public bool bOnePage { get; set; }

        [Display(Name = "Angebotmanager", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Angebotmanager")]
        public bool bAngebotmanager { get; set; }

        [Display(Name = "Travelseller", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Travelseller")]
        public bool bTravelseller { get; set; }

        /// <summary>
        /// Serialized like the other options. Its element name equals its display key, so changing
        /// the key for a new label would also need a matching resource entry.
        /// </summary>
        [Display(Name = "Adyen", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Adyen")]
        public bool bAdyen { get; set; }

        [Display(Name = "Kurzurlaub", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Kurzurlaub")]
        public bool bKurzurlaub { get; set; }

        [Display(Name = "Kurzmalweg", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Kurzmalweg")]
        public bool bKurzmalweg { get; set; }

        /// <summary>
        /// XmlSerializer writes elements in declaration order, so new options added after this one
        /// appear at the end of newly written XML. Older stored licences that lack a new element
        /// read it as false.
        /// </summary>
        [Display(Name = "Seekda", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [XmlElement("Seekda")]
        public bool bSeekda { get; set; }
    }
}
