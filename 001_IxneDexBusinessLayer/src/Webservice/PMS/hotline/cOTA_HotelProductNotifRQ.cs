/*
 * XML serialization model for an OTA_HotelProductNotifRQ message, with all types nested inside one
 * outer class. DatenHotelRQ is the root. Its POS part holds the requestor id, password and booking
 * channel. Its HotelProducts part holds the hotel code and password and one product, whose
 * TPA_Extensions list room types, arrangements and meals. Arrangements and meals carry
 * descriptions, dated rates with per-guest prices and, for arrangements, arrival weekdays and
 * valid periods. Every value except the weekday flags is kept as a raw string, so numbers and
 * dates are not checked during deserialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
  /// <summary>
  /// Only groups the nested types; a serializer for the message is built with
  /// typeof(OTA_HotelProductNotifRQ.DatenHotelRQ).
  /// </summary>
  public class OTA_HotelProductNotifRQ
  {
    // OTA_HotelProductNotifRQ
    public OTA_HotelProductNotifRQ()
    {
    }
    // ******************************************************
    [Serializable]
    [XmlRootAttribute("OTA_HotelProductNotifRQ")]
    public class DatenHotelRQ
    {
      /// <summary>
      /// Root attributes stay strings, so a malformed TimeStamp does not make deserialization fail;
      /// any parsing is left to the reader of the object.
      /// </summary>
      [XmlAttribute("TimeStamp")]
      public string sDatum { get; set; }
      [XmlAttribute("Version")]
      public string sVersion { get; set; }
      [XmlAttribute("Target")]
      public string sTarget { get; set; }

      /// <summary>
      /// Stays null when the message has no POS element.
      /// </summary>
      [XmlElement("POS")]
      public Informationen Informationen { get; set; }
      [XmlElement("HotelProducts")]
      public HotelProdukte HotelProdukte { get; set; }

      public DatenHotelRQ() { }
    }
    // ******************************************************
    [Serializable]
    [XmlRootAttribute("POS")]
    public class Informationen
    {
      [XmlElement("Source")]
      public Quelle Quelle { get; set; }

      public Informationen() { }
    }
    // ******************************************************
    [Serializable]
    [XmlRootAttribute("Source")]
    public class Quelle
    {
      /// <summary>
      /// RequestorID's attributes and its CompanyName child element all bind to one ID object.
      /// </summary>
      [XmlElement("RequestorID")]
      public ID ID { get; set; }
      [XmlElement("BookingChannel")]
      public Channel Channel { get; set; }

      public Quelle() { }
    }
    // ******************************************************
    [Serializable]
    [XmlRootAttribute("RequestorID")]
    public class ID
    {
      [XmlAttribute("ID")]
      public string sID { get; set; }
      [XmlAttribute("MessagePassword")]
      public string sPasswort { get; set; }
      [XmlAttribute("ID_Context")]
      public string sFirma { get; set; }
      /// <summary>
      /// CompanyName is a child element, while ID_Context is an attribute, so the two land in
      /// properties that differ only by the s prefix.
      /// </summary>
      [XmlElement("CompanyName")]
      public string Firma { get; set; }

      public ID() { }
    }
    // ******************************************************
    [Serializable]
    [XmlRootAttribute("BookingChannel")]
    public class Channel
    {
      [XmlAttribute("Type")]
      public string sTyp { get; set; }

      public Channel() { }
    }
    // ******************************************************
    [Serializable]
    [XmlRootAttribute("HotelProducts")]
    public class HotelProdukte
    {
      /// <summary>
      /// The hotel's own code and password sit here, apart from the requestor credentials under
      /// POS.
      /// </summary>
      [XmlAttribute("HotelCode")]
      public  string sHotelId { get; set; }
      [XmlAttribute("HotelPassword")]
      public string sHotelPasswort { get; set; }
      [XmlAttribute("HotelName")]
      public string sHotelname { get; set; }

      /// <summary>
      /// Bound as a single object, so the model holds one HotelProduct per message.
      /// </summary>
      [XmlElement("HotelProduct")]
      public HotelProdukt HotelProdukt { get; set; }

    public HotelProdukte() { }
  }
  // ******************************************************
  [Serializable]
  [XmlRootAttribute("HotelProduct")]
  public class HotelProdukt
  {
    [XmlElement("TPA_Extensions")]
    public TPA_Extensions TPA_Extensions { get; set; }

    public HotelProdukt() { }
  }
  // ******************************************************
  [Serializable]
  [XmlRootAttribute("TPA_Extensions")]
    public class TPA_Extensions
    {
      /// <summary>
      /// XmlArray with XmlArrayItem binds a wrapper holding repeated children, as in
      /// &lt;RoomTypes&gt;&lt;RoomType/&gt;&lt;RoomType/&gt;&lt;/RoomTypes&gt;; child elements with
      /// other names inside the wrapper are not collected.
      /// </summary>
      [XmlArray("RoomTypes")]
      [XmlArrayItem(typeof(Kategorie), ElementName = "RoomType")]
      public List<Kategorie> List_Kategorie { get; set; }

      [XmlArray("Arrangements")]
      [XmlArrayItem(typeof(Arrangement), ElementName = "Arrangement")]
      public List<Arrangement> List_Arrangement { get; set; }

      [XmlArray("Meals")]
      [XmlArrayItem(typeof(Verpflegung), ElementName = "Meal")]
      public List<Verpflegung> List_Verpflegung { get; set; }

    public TPA_Extensions() { }
  }
  // ******************************************************
  [Serializable]
  [XmlRootAttribute("RoomType")]
  public class Kategorie
  {
    /// <summary>
    /// Occupancy values are strings, so "2" and "two" both deserialize; any numeric check falls to
    /// the code that uses them.
    /// </summary>
    [XmlAttribute("RoomTypeCode")]
    public string sRoomTypeCode { get; set; }
    [XmlAttribute("MinOccupancy")]
    public string sMinOccupancy { get; set; }
    [XmlAttribute("Occupancy")]
    public string sOccupancy { get; set; }
    [XmlAttribute("MaxOccupancy")]
    public string sMaxOccupancy { get; set; }

    /// <summary>
    /// Uses the Description element name, but binds to KategorieBeschreibung; the other Description
    /// types in this model are separate classes.
    /// </summary>
    [XmlArray("Descriptions")]
    [XmlArrayItem(typeof(KategorieBeschreibung), ElementName = "Description")]
    public List<KategorieBeschreibung> List_KategorieBeschreibung { get; set; }

    public Kategorie() { }
  }
  // ******************************************************
  [Serializable]
  [XmlRootAttribute("Description")]
  public class KategorieBeschreibung
  {
    [XmlAttribute("Language")]
    public string sLanguage { get; set; }
    [XmlAttribute("Name")]
    public string sName { get; set; }
    /// <summary>
    /// XmlText puts the element's inner text into sText next to its attributes: &lt;Description
    /// Language="de" Name="Suite"&gt;Text&lt;/Description&gt; gives sLanguage "de", sName "Suite"
    /// and sText "Text".
    /// </summary>
    [XmlText]
    public string sText { get; set; }

    public KategorieBeschreibung() { }
  }
  // **********************************
  [Serializable]
  [XmlRootAttribute("Arrangement")]
  public class Arrangement
  {
    [XmlAttribute("ArrangementTypeCode")]
    public string sArrangementTypeCode { get; set; }
    [XmlAttribute("MinOccupancy")]
    public string sMinOccupancy { get; set; }
    [XmlAttribute("Occupancy")]
    public string sOccupancy { get; set; }
    [XmlAttribute("MaxOccupancy")]
    public string sMaxOccupancy { get; set; }
    /// <summary>
    /// Night counts and the extendable flag are kept as strings, not as numbers or bool.
    /// </summary>
    [XmlAttribute("NumberOfNights")]
    public string sNumberOfNights { get; set; }
    [XmlAttribute("Extendable")]
    public string sExtendable { get; set; }
    [XmlAttribute("NumberOfExtendableNights")]
    public string sNumberOfExtendableNights { get; set; }

    [XmlArray("Descriptions")]
    [XmlArrayItem(typeof(ArrangementBeschreibung), ElementName = "Description")]
    public List<ArrangementBeschreibung> List_ArrangementBeschreibung { get; set; }

    /// <summary>
    /// A single ArrivalDays element whose seven attributes are the weekday flags below.
    /// </summary>
    [XmlElement("ArrivalDays")]
    public ArrangementAnreisetage Anreisetage { get; set; }

    [XmlArray("Rates")]
    [XmlArrayItem(typeof(ArrangementRate), ElementName = "Rate")]
    public List<ArrangementRate> List_ArrangementRate { get; set; }

    [XmlArray("ValidPeriods")]
    [XmlArrayItem(typeof(ArrangementGueltigkeit), ElementName = "ValidPeriod")]
    public List<ArrangementGueltigkeit> List_ArrangementGueltigkeit { get; set; }

    public Arrangement() { }
  }
  // **********************
  [Serializable]
  [XmlRootAttribute("Description")]
  public class ArrangementBeschreibung
  {
    [XmlAttribute("Language")]
    public string sLanguage { get; set; }
    [XmlAttribute("Name")]
    public string sName { get; set; }
    [XmlText]
    public string sText { get; set; }

    public ArrangementBeschreibung() { }
  }
  // ***********
  [Serializable]
  [XmlRootAttribute("ArrivalDays")]
  public class ArrangementAnreisetage
  {
    /// <summary>
    /// Unlike the other fields, these are bool, so XmlSerializer parses them as xs:boolean: "true",
    /// "false", "1" and "0" are accepted, any other value makes Deserialize throw, and a missing
    /// attribute leaves false.
    /// </summary>
    [XmlAttribute("Monday")]
    public bool bMonday { get; set; }
    [XmlAttribute("Tuesday")]
    public bool bTuesday { get; set; }
    [XmlAttribute("Wednesday")]
    public bool bWednesday { get; set; }
    [XmlAttribute("Thursday")]
    public bool bThursday { get; set; }
    [XmlAttribute("Friday")]
    public bool bFriday { get; set; }
    [XmlAttribute("Saturday")]
    public bool bSaturday { get; set; }
    [XmlAttribute("Sunday")]
    public bool bSunday { get; set; }
    
    public ArrangementAnreisetage() { }
  }
  // ******************************
  [Serializable]
  [XmlRootAttribute("Rate")]
  public class ArrangementRate
  {
    /// <summary>
    /// Each Rate pairs one dated period with its list of per-guest prices.
    /// </summary>
    [XmlElement("StatusApplicationControl")]
    public ArrangementZeitraum ArrangementZeitraum { get; set; }

    [XmlArray("BaseByGuestAmts")]
    [XmlArrayItem(typeof(ArrangementPreis), ElementName = "BaseByGuestAmt")]
    public List<ArrangementPreis> List_ArrangementPreis { get; set; }

    public ArrangementRate() { }
  }
  // ***************
  [Serializable]
  [XmlRootAttribute("StatusApplicationControl")]
  public class ArrangementZeitraum
  {
    /// <summary>
    /// Arrangement periods carry InvTypeCode; VerpflegungZeitraum has no such attribute, so meal
    /// rates here have only Start and End.
    /// </summary>
    [XmlAttribute("InvTypeCode")]
    public string sInvTypeCode { get; set; }
    [XmlAttribute("Start")]
    public string sStart { get; set; }
    [XmlAttribute("End")]
    public string sEnde { get; set; }

    public ArrangementZeitraum() { }
  }
  // *************
  [Serializable]
  [XmlRootAttribute("BaseByGuestAmt")]
  public class ArrangementPreis
  {
    [XmlAttribute("NumberOfGuests")]
    public string sNumberOfGuests { get; set; }
    [XmlAttribute("AgeQualifyingCode")]
    public string sAgeQualifyingCode { get; set; }
    [XmlAttribute("MinAge")]
    public string sMinAge { get; set; }
    [XmlAttribute("MaxAge")]
    public string sMaxAge { get; set; }
    /// <summary>
    /// Amount and decimal places are stored side by side as strings; nothing in this model combines
    /// them.
    /// </summary>
    [XmlAttribute("AmountAfterTax")]
    public string sAmountAfterTax { get; set; }
    [XmlAttribute("DecimalPlaces")]
    public string sDecimalPlaces { get; set; }

    public ArrangementPreis() { }
  }
  // ***************
  [Serializable]
  [XmlRootAttribute("ValidPeriod")]
  public class ArrangementGueltigkeit
  {
    /// <summary>
    /// Valid periods are a list of their own, apart from the dated periods inside each Rate.
    /// </summary>
    [XmlAttribute("Start")]
    public string sStart { get; set; }
    [XmlAttribute("End")]
    public string sEnde { get; set; }

    public ArrangementGueltigkeit() { }
  }
  // *************************
  [Serializable]
  [XmlRootAttribute("Meal")]
  public class Verpflegung
  {
    /// <summary>
    /// MealTypeCode goes to sVerpflegungMapping and MealType to sVerpflegungArt.
    /// </summary>
    [XmlAttribute("MealTypeCode")]
    public string sVerpflegungMapping { get; set; }
    [XmlAttribute("MealType")]
    public string sVerpflegungArt { get; set; }

    [XmlArray("Descriptions")]
    [XmlArrayItem(typeof(VerpflegungBeschreibung), ElementName = "Description")]
    public List<VerpflegungBeschreibung> List_VerpflegungBeschreibung { get; set; }
    
    [XmlArray("Rates")]
    [XmlArrayItem(typeof(VerpflegungRate), ElementName = "Rate")]
    public List<VerpflegungRate> List_VerpflegungRate { get; set; }

    public Verpflegung() { }
  }
  // **************************
  [Serializable]
  [XmlRootAttribute("Description")]
  public class VerpflegungBeschreibung
  {
    /// <summary>
    /// Only Language and Name are bound; with no XmlText member, a meal description's inner text is
    /// not kept.
    /// </summary>
    [XmlAttribute("Language")]
    public string sLanguage { get; set; }
    [XmlAttribute("Name")]
    public string sName { get; set; }

    public VerpflegungBeschreibung() { }
  }
  // ************************
  [Serializable]
  [XmlRootAttribute("Rate")]
  public class VerpflegungRate
  {
    [XmlElement("StatusApplicationControl")]
    public VerpflegungZeitraum VerpflegungZeitraum { get; set; }

    [XmlArray("BaseByGuestAmts")]
    [XmlArrayItem(typeof(VerpflegungPreis), ElementName = "BaseByGuestAmt")]
    public List<VerpflegungPreis> List_VerpflegungPreis { get; set; }

    public VerpflegungRate() { }
  }
  // ***************
  [Serializable]
  [XmlRootAttribute("StatusApplicationControl")]
  public class VerpflegungZeitraum
  {
    [XmlAttribute("Start")]
    public string sStart { get; set; }
    [XmlAttribute("End")]
    public string sEnde { get; set; }

    public VerpflegungZeitraum() { }
  }
  // *************
  [Serializable]
  [XmlRootAttribute("BaseByGuestAmt")]
  public class VerpflegungPreis
  {
    /// <summary>
    /// Same attributes as ArrangementPreis under other property names; attribute order in the XML
    /// and property order here do not need to match.
    /// </summary>
    [XmlAttribute("NumberOfGuests")]
    public string sAnzahlGaeste { get; set; }
    [XmlAttribute("AgeQualifyingCode")]
    public string sAlterCode { get; set; }
    [XmlAttribute("DecimalPlaces")]
    public string sDezimalstellen { get; set; }
    [XmlAttribute("AmountAfterTax")]
    public string sBetrag { get; set; }
    [XmlAttribute("MinAge")]
    public string sAlterVon { get; set; }
    [XmlAttribute("MaxAge")]
    public string sAlterBis { get; set; }

    public VerpflegungPreis() { }
  }
  }
}
