/*
 * Shared static values and plain data types for the business layer, with little logic of their
 * own. Common exposes mutable static strings, requestor lists and payment-method name lists.
 * Feldlaengen supplies the compile-time lengths that the MaxLength attributes on the entity
 * classes read. The form models form one inheritance chain (Beschreibung, Bezeichnung,
 * AktiveSprachen, Ausfuellhilfe), so a description object also carries names, language flags, a
 * date range and weekday flags. Geodaten nests classes that XmlSerializer fills from a geocoding
 * response, NoKeepAliveWebClient closes each HTTP connection after use, and Tail returns the last
 * items of a sequence.
 */
namespace IxneDex.BusinessLayer
{
   using IxneDex.Translation.Admin;
   using Newtonsoft.Json;
   using Newtonsoft.Json.Linq;
   using System;
   using System.Collections.Generic;
   using System.ComponentModel.DataAnnotations;
   using System.Net;
   using System.Web;
   using System.Web.Mvc;
   using System.Xml;
   using System.Xml.Serialization;

   /// <summary>
   /// All members are public static fields, not readonly or const, so any code in the process can
   /// reassign them or add and remove list entries, and every reader sees the change; the lists are
   /// plain List instances with no locking.
   /// </summary>
   public class Common
   {
      // IBE-Benutzeranlage zur Bestaetigung an den Benutzer
      public static string sEmailNoreply = "noreply@booking.example";

      // IDs, die in der System-Tabelle hinterlegt sind
      public static string sSystemIdSmarthotel = "284af7d9-e5b2-4021-aa60-6f1b86b59669";

      public static string sSystemExpediaBenutzername = "YOUR_EXPEDIA_USERNAME";

      public static string sSystemExpediaPasswort = "YOUR_EXPEDIA_PASSWORD";

      // Google Ads - Zugangsdaten
      public static string sSystemNameGoogle = "YOUR_GOOGLE_SYSTEM_NAME";

      // special-credentials
      public static string sSystemDirs21Benutzername = "YOUR_LANLAVIK_USERNAME";

      public static string sSystemDirs21Passwort = "YOUR_LANLAVIK_PASSWORD";

      // Zugangsdaten Kurzurlaub.de
      public static string sSystemKurzurlaubAgentdutycode = "YOUR_KURZURLAUB_AGENTDUTYCODE";

      public static string sSystemKurzurlaubBenutzername = "YOUR_KURZURLAUB_USERNAME";

      public static string sSystemKurzurlaubPasswort = "YOUR_KURZURLAUB_PASSWORD";

      // Zugangsdaten Kurzmalweg
      public static string sSystemKurzmalwegBenutzername = "YOUR_KURZMALWEG_USERNAME";

      public static string sSystemKurzmalwegPasswort = "YOUR_KURZMALWEG_PASSWORD";

      /// <summary>
      /// Kept apart from the password field above; nothing here derives one from the other, so the
      /// two must be updated together by hand.
      /// </summary>
      public static string sSystemKurzmalwegPasswortMD5Hash = "YOUR_KURZMALWEG_PASSWORD_MD5_HASH";

      // Zugangsdaten Ferratel
      public static string sSystemFeratelBenutzername = "YOUR_FERATEL_USERNAME";

      // Zugangsdaten Tomas VPN
      public static string sSystemTomasBenutzername = "YOUR_TOMAS_USERNAME";

      public static string sSystemTomasBearerToken = "YOUR_TOMAS_BEARER_TOKEN";

      // Systemzugangsdaten Channel- oder OTA-Connect-Verfahren - Version 1.0, 1.1
      public static List<Systeme> List_Systeme = new List<Systeme> { new Systeme { sRequestorId = "Smarthotel", sPasswort = "YOUR_SMARTHOTEL_PASSWORD" }, new Systeme { sRequestorId = "EQCHotline", sPasswort = "YOUR_EQCHOTLINE_PASSWORD" }, new Systeme { sRequestorId = "Travelseller", sPasswort = "YOUR_TRAVELSELLER_PASSWORD" } }; // Channel

      // Systemzugangsdaten Channel- oder OTA-Connect-Verfahren - Version 3.1
      public static List<Systeme> List_SystemeV3 = new List<Systeme> { new Systeme { sRequestorId = "acihotel", sPasswort = "" }, new Systeme { sRequestorId = "channeldirect", sPasswort = "" }, new Systeme { sRequestorId = "channelpro", sPasswort = "" }, new Systeme { sRequestorId = "ChannelRUSH", sPasswort = "" }, new Systeme { sRequestorId = "cultuzz", sPasswort = "" }, new Systeme { sRequestorId = "lanlavik", sPasswort = "YOUR_LANLAVIK_V3_PASSWORD" }, new Systeme { sRequestorId = "EZYield", sPasswort = "" }, new Systeme { sRequestorId = "figaro", sPasswort = "" }, new Systeme { sRequestorId = "gna_es", sPasswort = "" }, new Systeme { sRequestorId = "hotelpartner", sPasswort = "" }, new Systeme { sRequestorId = "parityrate", sPasswort = "" }, new Systeme { sRequestorId = "RateTiger", sPasswort = "" }, new Systeme { sRequestorId = "siteminder", sPasswort = "YOUR_SITEMINDER_PASSWORD" }, new Systeme { sRequestorId = "spider", sPasswort = "" }, new Systeme { sRequestorId = "web-media", sPasswort = "" }, new Systeme { sRequestorId = "aida", sPasswort = "" }, new Systeme { sRequestorId = "casablanca", sPasswort = "YOUR_CASABLANCA_PASSWORD" }, new Systeme { sRequestorId = "casablanca-ota", sPasswort = "YOUR_CASABLANCA_PASSWORD" }, new Systeme { sRequestorId = "deltra", sPasswort = "YOUR_DELTRA_PASSWORD" }, new Systeme { sRequestorId = "fidelio", sPasswort = "" }, new Systeme { sRequestorId = "frontmanager", sPasswort = "" }, new Systeme { sRequestorId = "gastrodat", sPasswort = "" }, new Systeme { sRequestorId = "hogasys", sPasswort = "" }, new Systeme { sRequestorId = "hope", sPasswort = "" }, new Systeme { sRequestorId = "hores", sPasswort = "" }, new Systeme { sRequestorId = "hores-ota", sPasswort = "" }, new Systeme { sRequestorId = "hotline", sPasswort = "YOUR_HOTLINE_PASSWORD" }, new Systeme { sRequestorId = "hotline-ota", sPasswort = "YOUR_HOTLINE_PASSWORD" }, new Systeme { sRequestorId = "hs3", sPasswort = "YOUR_HS3_PASSWORD" }, new Systeme { sRequestorId = "bridetec", sPasswort = "" }, new Systeme { sRequestorId = "protel", sPasswort = "" }, new Systeme { sRequestorId = "sihot", sPasswort = "YOUR_SIHOT_PASSWORD" }, new Systeme { sRequestorId = "tekowin", sPasswort = "" }, new Systeme { sRequestorId = "winhotel", sPasswort = "" }, new Systeme { sRequestorId = "velox", sPasswort = "" }, new Systeme { sRequestorId = "xsoft", sPasswort = "" } };

      // Six-Zahlarten
      public static List<string> List_ZahlartenSix = new List<string> { "ALIPAY", "AMEX", "BANCONTACT", "BONUS", "DINERS", "DIRECTDEBIT", "EPRZELEWY", "EPS", "GIROPAY", "IDEAL", "INVOICE", "JCB", "MAESTRO", "MASTERCARD", "MYONE", "PAYPAL", "PAYDIREKT", "POSTCARD", "POSTFINANCE", "SAFERPAYTEST", "SOFORT", "TWINT", "UNIONPAY", "VISA", "VPAY", "Sonstige" };

      // Adyen-Zahlarten
      public static List<string> List_ZahlartenAdyen = new List<string> { "Alipay", "Amazon Pay", "American Express", "Apple Pay", "China Union Pay", "Diners Club", "Discover", "EPS", "Giropay", "Google Pay", "iDEAL", "JCB", "Klarna Pay Later", "Klarna Pay Now", "Klarna Pay Over Time", "Maestro", "Mastercard", "MOLPoints", "PayPal", "PaySafeCard", "RatePay", "Samsung Pay", "SEPA Direct Debit", "Sofort", "TWINT", "VISA", "WeChat Pay", "Sonstige" };

      // Concardis-Zahlarten
      public static List<string> List_ZahlartenConcardis = new List<string> { "MASTERCARD", "VISA", "AMEX", "DINERSCLUB", "DISCOVER", "JCB", "MAESTRO", "PAYPAL", "PAYDIREKT", "RATEPAY-INVOICE", "RATEPAY-DIRECTDEBIT", "RATEPAY-INSTALLMENT", "SEPA", "SOFORT", "KLARNA-PAY-NOW", "KLARNA-PAY-LATER", "KLARNA-SLICE-IT", "PREPAYMENT", "GIROPAY", "EPS", "IDEAL", "ALIPAY", "BANCONTACT", "WECHAT-PAY", "Sonstige" };

      // Hobex-Zahlarten
      public static List<string> List_ZahlartenHobex = new List<string> { "BEARER", "AFFIRM", "AFTERPAY", "AIRPLUS", "ALIA", "ALIADEBIT", "ALIPAY", "AMEX", "APOSTAR", "APPLEPAY", "ARGENCARD", "ASTROPAY_STREAMLINE_CASH", "ASTROPAY_STREAMLINE_OT", "BALOTO", "BANCOLOMBIA", "BBVA_CONTINENTAL", "BCMC", "BCP", "BEVALIDA", "BITCOIN", "BOLETO", "BOTON_PSE", "CAJA_AREQUIPA", "CAJA_CUSCO", "CAJA_HUANCAYO", "CAJA_ICA", "CAJA_PIURA", "CAJA_TACNA", "CAJA_TRUJILLO", "CARNET", "CARTEBANCAIRE", "CARTEBLEUE", "CASHU", "CENSOSUD", "CHINAUNIONPAY", "DANKORT", "DAOPAY", "DIMONEX", "DINERS", "DIRECTDEBIT_SEPA", "DISCOVER", "EFECTY", "ELO", "ENTERCASH", "ENTERPAY", "EPS", "FACILYPAY_3X", "FACILYPAY_3XSANSFRAIS", "FACILYPAY_4X", "FACILYPAY_4XSANSFRAIS", "GANA", "GIROPAY", "GOOGLEPAY", "HIPERCARD", "IDEAL", "IKANOOI_SE", "INICIS", "INTERAC_ONLINE", "INTERBANK", "JCB", "KLARNA_PAYMENTS_BILLPAY", "KLARNA_PAYMENTS_PAYLATER", "KLARNA_PAYMENTS_PAYNOW", "KLARNA_PAYMENTS_SLICEIT", "MADA", "MAESTRO", "MASTER", "MASTERDEBIT", "MASTERPASS", "MBWAY", "MERCADODOLIVRE", "MONEYBOOKERS", "MONEYSAFE", "NARANJA", "NATIVA", "NEQUI", "ONECARD", "OXXO", "PAGO_EFECTIVO", "PAGO_FACIL", "PAYBOX", "PAYDIREKT", "PAYNET", "PAYOLUTION_ELV", "PAYOLUTION_INS", "PAYOLUTION_INVOICE", "PAYPAL", "PAYSAFECARD", "PAYTRAIL", "PF_KARTE_DIRECT", "PLI", "PREPAYMENT", "PRZELEWY", "PUNTO_RED", "QIWI", "RAPI_PAGO", "RATENKAUF", "RED_SERVI", "SADAD", "SCOTIABANK", "SENCILLITO", "SEPA", "SERVIRED", "SHETAB", "SIBS_MULTIBANCO", "SISTEMACLAVE", "SOFINCO", "SOFINCOSANSFRAIS", "SOFORTUEBERWEISUNG", "STC_PAY", "SU_RED", "SU_SUERTE", "TARJETASHOPPING", "TCARD", "TCARDDEBIT", "TENPAY", "TRUSTLY", "TRUSTPAY_VA", "UNIONPAY", "UNIONPAY_SMS", "VISA", "VISADEBIT", "VISAELECTRON", "VPAY", "WECHAT_PAY", "WESTERN_UNION", "YANDEX", "Sonstige" };
   }

   // Feldlaengen
   public class Feldlaengen
   {
      /// <summary>
      /// Declared const rather than static because attribute arguments such as
      /// MaxLength(Feldlaengen.HotelId) must be compile-time constants; const values are copied
      /// into each assembly that uses them at compile time, so those assemblies need a rebuild
      /// after a change.
      /// </summary>
      public const int HotelId = 50;
      public const int PasswortMax = 50;
      public const int PasswortMin = 6;
      public const int Hotelname = 100;
      public const int Ansprechpartner = 50;
      public const int Strasse = 100;
      public const int Plz = 20;
      public const int Ort = 100;
      public const int Land = 100;
      public const int Telefon = 50;
      public const int Fax = 50;
      public const int Email = 100;
      public const int Internet = 100;
      public const int Gps = 100;
      public const int Bezeichnung = 100;
      public const int Beschreibung = 3000;
      public const int Firmencode = 30;
      public const int Firmenname = 100;
      public const int Buchungscode = 30;
      public const int Link = 200;
      public const int Iban = 50;
      public const int Bic = 50;
   }

   /// <summary>
   /// Inherits Ausfuellhilfe, so every set of language flags also carries that class's date range,
   /// active switch and weekday flags.
   /// </summary>
   public class AktiveSprachen : Ausfuellhilfe
   {
      /// <summary>
      /// The language flags have no initializer and start false, while the weekday flags in
      /// Ausfuellhilfe start true, so a new object selects every weekday but no language.
      /// </summary>
      public bool bDk { get; set; }

      public bool bDe { get; set; }

      public bool bEn { get; set; }

      /// <summary>
      /// This bFr hides the Friday flag inherited from Ausfuellhilfe, and the two values exist side
      /// by side: a reference typed as AktiveSprachen or a subclass reads the language flag, and
      /// one typed as Ausfuellhilfe reads the weekday flag.
      /// </summary>
      public bool bFr { get; set; }

      public bool bIt { get; set; }

      public bool bNl { get; set; }

      public bool bPl { get; set; }

      public bool bEs { get; set; }
   }

   public class Ausfuellhilfe
   {
      /// <summary>
      /// Von and Bis have no initializer and start as DateTime.MinValue; nothing here checks that
      /// Von is not after Bis.
      /// </summary>
      public DateTime Ausfuellhilfe_Von { get; set; }

      public DateTime Ausfuellhilfe_Bis { get; set; }

      public bool bAktiv { get; set; }

      /// <summary>
      /// With ResourceType set, the label comes from the resource class Beschriftung under the key
      /// given in Name, so a renamed key only fails when the label is read at runtime, not at
      /// compile time.
      /// </summary>
      [Display(Name = "Montag", ResourceType = typeof(Beschriftung))]
      public bool bMo { get; set; } = true;

      [Display(Name = "Dienstag", ResourceType = typeof(Beschriftung))]
      public bool bDi { get; set; } = true;

      [Display(Name = "Mittwoch", ResourceType = typeof(Beschriftung))]
      public bool bMi { get; set; } = true;

      [Display(Name = "Donnerstag", ResourceType = typeof(Beschriftung))]
      public bool bDo { get; set; } = true;

      [Display(Name = "Freitag", ResourceType = typeof(Beschriftung))]
      public bool bFr { get; set; } = true;

      [Display(Name = "Samstag", ResourceType = typeof(Beschriftung))]
      public bool bSa { get; set; } = true;

      [Display(Name = "Sonntag", ResourceType = typeof(Beschriftung))]
      public bool bSo { get; set; } = true;
   }

   /// <summary>
   /// Adds one name string per language to match the eight flags in AktiveSprachen; flags and
   /// strings are independent, so a name can be set for a language whose flag is false.
   /// </summary>
   public class Bezeichnung : AktiveSprachen
   {
      [Display(Name = "Daenisch", ResourceType = typeof(Beschriftung))]
      public string sBezDk { get; set; }

      [Display(Name = "Deutsch", ResourceType = typeof(Beschriftung))]
      public string sBezDe { get; set; }

      [Display(Name = "Englisch", ResourceType = typeof(Beschriftung))]
      public string sBezEn { get; set; }

      [Display(Name = "Franzoesisch", ResourceType = typeof(Beschriftung))]
      public string sBezFr { get; set; }

      [Display(Name = "Italienisch", ResourceType = typeof(Beschriftung))]
      public string sBezIt { get; set; }

      [Display(Name = "Niederlaendisch", ResourceType = typeof(Beschriftung))]
      public string sBezNl { get; set; }

      [Display(Name = "Polnisch", ResourceType = typeof(Beschriftung))]
      public string sBezPl { get; set; }

      [Display(Name = "Spanisch", ResourceType = typeof(Beschriftung))]
      public string sBezEs { get; set; }
   }

   public class Beschreibung : Bezeichnung
   {
      /// <summary>
      /// AllowHtml turns off MVC request validation for these description properties only, so
      /// posted markup is bound as sent while other string properties are still checked.
      /// </summary>
      [AllowHtml]
      [Display(Name = "Daenisch", ResourceType = typeof(Beschriftung))]
      public string sBesDk { get; set; }

      [AllowHtml]
      [Display(Name = "Deutsch", ResourceType = typeof(Beschriftung))]
      public string sBesDe { get; set; }

      [AllowHtml]
      [Display(Name = "Englisch", ResourceType = typeof(Beschriftung))]
      public string sBesEn { get; set; }

      [AllowHtml]
      [Display(Name = "Franzoesisch", ResourceType = typeof(Beschriftung))]
      public string sBesFr { get; set; }

      [AllowHtml]
      [Display(Name = "Italienisch", ResourceType = typeof(Beschriftung))]
      public string sBesIt { get; set; }

      [AllowHtml]
      [Display(Name = "Niederlaendisch", ResourceType = typeof(Beschriftung))]
      public string sBesNl { get; set; }

      [AllowHtml]
      [Display(Name = "Polnisch", ResourceType = typeof(Beschriftung))]
      public string sBesPl { get; set; }

      [AllowHtml]
      [Display(Name = "Spanisch", ResourceType = typeof(Beschriftung))]
      public string sBesEs { get; set; }
   }

   /// <summary>
   /// Kategorie, Preis and Verfuegbarkeit share one shape (a Guid key, a hotel id string capped by
   /// Feldlaengen.HotelId and a KId Guid) and differ only in their payload fields.
   /// </summary>
   public class Kategorie
   {
      [Key]
      public Guid Id { get; set; }

      /// <summary>
      /// The hotel id is a string rather than a Guid, limited to 50 characters through
      /// Feldlaengen.HotelId.
      /// </summary>
      [MaxLength(Feldlaengen.HotelId)]
      public string sHotelId { get; set; }

      public Guid KId { get; set; }

      [MaxLength(Feldlaengen.Bezeichnung)]
      public string sBez { get; set; }

      public bool bAktiv { get; set; }
   }

   public class Preis
   {
      [Key]
      public Guid Id { get; set; }

      [MaxLength(Feldlaengen.HotelId)]
      public string sHotelId { get; set; }

      public Guid KId { get; set; }

      [MaxLength(Feldlaengen.Bezeichnung)]
      public string sBez { get; set; }

      public double dPreis { get; set; }
   }

   public class Verfuegbarkeit
   {
      [Key]
      public Guid Id { get; set; }

      [MaxLength(Feldlaengen.HotelId)]
      public string sHotelId { get; set; }

      public Guid KId { get; set; }

      public string sBez { get; set; }

      public int iVerfuegbarkeit { get; set; }

      public string sBookingAccountId { get; set; }
   }

   /// <summary>
   /// Groups per-day switches for one hotel and one year; nothing here checks that the dates fall
   /// within iJahr or that each date appears only once.
   /// </summary>
   public class Zulassen
   {
      [Key]
      public Guid Id { get; set; }

      [MaxLength(Feldlaengen.HotelId)]
      public string sHotelId { get; set; }

      public int iJahr { get; set; }

      public List<Aktiv> L_A { get; set; }
   }

   public class Aktiv
   {
      public DateTime Datum { get; set; }

      /// <summary>
      /// A single space as the display name makes generated labels render blank instead of falling
      /// back to the property name bAktiv.
      /// </summary>
      [Display(Name = " ")]
      public bool bAktiv { get; set; }
   }

   public class Jahr
   {
      [MaxLength(Feldlaengen.HotelId)]
      public string sHotelId { get; set; }

      public int iJahr { get; set; }
   }

   /// <summary>
   /// Links one category Guid to a list of integers; nothing here fixes their range, order or
   /// uniqueness, and the list starts as null.
   /// </summary>
   public class AenderungenHrs
   {
      public Guid KategorieId { get; set; }

      public List<int> List_Tage { get; set; }
   }

   public class Bild
   {
      public string sFormat { get; set; }

      public string sName { get; set; }

      public string sPfad { get; set; }
   }

   /// <summary>
   /// Pairs a requestor id with a password; Common.List_Systeme and Common.List_SystemeV3 hold one
   /// such entry per requestor id.
   /// </summary>
   public class Systeme
   {
      public string sRequestorId { get; set; }

      public string sPasswort { get; set; }
   }

   /// <summary>
   /// Geodaten only groups nested classes and has no members of its own. XmlSerializer matches each
   /// XML element to the property named in its XmlElement attribute, so the s-prefixed property
   /// names never appear in the XML.
   /// </summary>
   public class Geodaten
   {
      /// <summary>
      /// Only this root type declares a namespace, so the Response element of an incoming document
      /// must carry that namespace to deserialize into this class.
      /// </summary>
      [System.Serializable]
      [System.Xml.Serialization.XmlRoot("Response", Namespace = "http://schemas.microsoft.com/search/local/ws/rest/v1")]
      public class Response
      {
         /// <summary>
         /// The constructor creates the list, so a response without a ResourceSets element leaves
         /// an empty list rather than null.
         /// </summary>
         public Response()
         {
            List_ResourceSet = new List<ResourceSet>();
         }

         [System.Xml.Serialization.XmlElement("Copyright")]
         public string sCopyright { get; set; }

         [System.Xml.Serialization.XmlElement("BrandLogoUri")]
         public string sBrandLogoUri { get; set; }

         [System.Xml.Serialization.XmlElement("StatusCode")]
         public string sStatusCode { get; set; }

         [System.Xml.Serialization.XmlElement("StatusDescription")]
         public string sStatusDescription { get; set; }

         [System.Xml.Serialization.XmlElement("AuthenticationResultCode")]
         public string sAuthenticationResultCode { get; set; }

         [System.Xml.Serialization.XmlElement("TraceId")]
         public string sTraceId { get; set; }

         /// <summary>
         /// XmlArray names the wrapper element ResourceSets and XmlArrayItem names the ResourceSet
         /// children inside it; a wrapper holding two ResourceSet children yields a list of two.
         /// </summary>
         [System.Xml.Serialization.XmlArray("ResourceSets")]
         [System.Xml.Serialization.XmlArrayItem(typeof(ResourceSet), ElementName = "ResourceSet")]
         public List<ResourceSet> List_ResourceSet { get; set; }
      }

      [System.Serializable]
      [System.Xml.Serialization.XmlRoot("ResourceSet")]
      public class ResourceSet
      {
         /// <summary>
         /// For the same reason as in Response, a missing Resources element leaves an empty list.
         /// </summary>
         public ResourceSet()
         {
            List_Location = new List<Location>();
         }

         [System.Xml.Serialization.XmlElement("EstimatedTotal")]
         public string sEstimatedTotal { get; set; }

         /// <summary>
         /// Only children named Location inside Resources go into the list; other child elements
         /// there are skipped as unknown.
         /// </summary>
         [System.Xml.Serialization.XmlArray("Resources")]
         [System.Xml.Serialization.XmlArrayItem(typeof(Location), ElementName = "Location")]
         public List<Location> List_Location { get; set; }
      }

      [System.Serializable]
      [System.Xml.Serialization.XmlRoot("Location")]
      public class Location
      {
         [System.Xml.Serialization.XmlElement("Name")]
         public string sName { get; set; }

         [System.Xml.Serialization.XmlElement("Point")]
         public Point Point { get; set; }

         [System.Xml.Serialization.XmlElement("BoundingBox")]
         public BoundingBox BoundingBox { get; set; }

         [System.Xml.Serialization.XmlElement("EntityType")]
         public string sEntityType { get; set; }

         [System.Xml.Serialization.XmlElement("Address")]
         public Address Address { get; set; }

         [System.Xml.Serialization.XmlElement("Confidence")]
         public string sConfidence { get; set; }

         [System.Xml.Serialization.XmlElement("MatchCode")]
         public string sMatchCode { get; set; }

         /// <summary>
         /// XmlElement on a list maps GeocodePoint elements that repeat directly inside Location
         /// with no wrapper, unlike the XmlArray lists above; three such elements give three
         /// entries.
         /// </summary>
         [System.Xml.Serialization.XmlElement("GeocodePoint")]
         public List<GeocodePoint> List_GeocodePoint { get; set; }
      }

      /// <summary>
      /// Coordinates stay strings here. Parsing them with a comma-decimal culture would read a
      /// value written as 48.1 as 481, so numeric use should parse them with the invariant culture.
      /// </summary>
      [System.Serializable]
      [System.Xml.Serialization.XmlRoot("Point")]
      public class Point
      {
         [System.Xml.Serialization.XmlElement("Latitude")]
         public string sLatitude { get; set; }

         [System.Xml.Serialization.XmlElement("Longitude")]
         public string sLongitude { get; set; }
      }

      [System.Serializable]
      [System.Xml.Serialization.XmlRoot("BoundingBox")]
      public class BoundingBox
      {
         [System.Xml.Serialization.XmlElement("SouthLatitude")]
         public string sSouthLatitude { get; set; }

         [System.Xml.Serialization.XmlElement("WestLongitude")]
         public string sWestLongitude { get; set; }

         [System.Xml.Serialization.XmlElement("NorthLatitude")]
         public string sNorthLatitude { get; set; }

         [System.Xml.Serialization.XmlElement("EastLongitude")]
         public string sEastLongitude { get; set; }
      }

      [System.Serializable]
      [System.Xml.Serialization.XmlRoot("Address")]
      public class Address
      {
         [System.Xml.Serialization.XmlElement("AddressLine")]
         public string sAddressLine { get; set; }

         [System.Xml.Serialization.XmlElement("AdminDistrict")]
         public string sAdminDistrict { get; set; }

         [System.Xml.Serialization.XmlElement("AdminDistrict2")]
         public string sAdminDistrict2 { get; set; }

         [System.Xml.Serialization.XmlElement("CountryRegion")]
         public string sCountryRegion { get; set; }

         [System.Xml.Serialization.XmlElement("CountryRegionIso2")]
         public string sCountryRegionIso2 { get; set; }

         [System.Xml.Serialization.XmlElement("FormattedAddress")]
         public string sFormattedAddress { get; set; }

         [System.Xml.Serialization.XmlElement("Locality")]
         public string sLocality { get; set; }

         [System.Xml.Serialization.XmlElement("PostalCode")]
         public string sPostalCode { get; set; }
      }

      [System.Serializable]
      [System.Xml.Serialization.XmlRoot("GeocodePoint")]
      public class GeocodePoint
      {
         [System.Xml.Serialization.XmlElement("Latitude")]
         public string sLatitude { get; set; }

         [System.Xml.Serialization.XmlElement("Longitude")]
         public string sLongitude { get; set; }

         [System.Xml.Serialization.XmlElement("CalculationMethod")]
         public string sCalculationMethod { get; set; }

         [System.Xml.Serialization.XmlElement("UsageType")]
         public string sUsageType { get; set; }
      }
   }

   /// <summary>
   /// DesignerCategory("Code") stops the IDE from opening this file in the component designer,
   /// which it would otherwise do because WebClient derives from Component.
   /// </summary>
   [System.ComponentModel.DesignerCategory("Code")]
   public class NoKeepAliveWebClient : WebClient
   {
      /// <summary>
      /// WebClient calls this method for each request it sends, so every upload or download through
      /// this client has KeepAlive off; HttpWebRequest then sends Connection: close and does not
      /// keep the socket for reuse.
      /// </summary>
      protected override WebRequest GetWebRequest(System.Uri address)
      {
         // The as cast yields an HttpWebRequest for http and https addresses, which is the request
         // type that has the KeepAlive property.
         var req = base.GetWebRequest(address) as HttpWebRequest;
         if (req != null)
            req.KeepAlive = false;
         return req;
      }
   }

   public static class EnumerableExtensions
   {
      /// <summary>
      /// Returns the last count items of source in their original order, reading the source once
      /// through a sliding window. For source 1,2,3,4,5 and count 2, the window holds 1, then 1 2,
      /// then 2 3, 3 4 and finally 4 5, so 4 and 5 are returned. A source shorter than count is
      /// returned whole.
      /// </summary>
      public static IEnumerable<T> Tail<T>(this IEnumerable<T> source, int count)
      {
         // Because the method is an iterator, these checks run on the first MoveNext rather than
         // when Tail is called, so a null source or a negative count throws only once the result
         // is enumerated.
         if (source == null)
            throw new ArgumentNullException("source");
         if (count < 0)
            throw new ArgumentOutOfRangeException("count");

         // A count of zero ends immediately without reading the source at all.
         if (count == 0)
            yield break;
         // A capacity of count+1 covers the moment after Enqueue and before Dequeue. With count
         // equal to int.MaxValue, count+1 wraps to a negative capacity in an unchecked build or
         // throws OverflowException in a checked one, so such a count fails here.
         var queue = new Queue<T>(count + 1);
         foreach (T t in source)
         {
            queue.Enqueue(t);
            // The greater-than test keeps exactly count items once that many have arrived; each
            // further item pushes out the oldest.
            if (queue.Count > count)
               queue.Dequeue();
         }
         // A Queue enumerates from oldest to newest, so items come out in source order; the whole
         // source is read before the first item is yielded, so an endless source never yields
         // anything.
         foreach (T t in queue)
            yield return t;
      }
   }
}
