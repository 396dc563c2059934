/*
 * Maps an OTA reservation-retrieval response onto plain classes for XmlSerializer, so a serializer
 * built for BuchungenRS can read the response into an object graph or write it back. The outer
 * class only groups the mapping types. Each nested class stands for one XML element, and its
 * properties link to the others through XmlElement, XmlAttribute and XmlArray/XmlArrayItem
 * attributes that give the element names on the wire. Data runs from the root through reservations
 * and room stays with their rates, then through global info down to guest profiles, payment cards
 * and reservation IDs. Every leaf value is kept as a string, so nothing here parses or checks
 * dates, amounts or counts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Hotelpartner
{
  /// <summary>
  /// The indentation of the nested classes follows the XML nesting, but in C# they are all direct
  /// siblings inside this class, so each one is referenced as OTA_ResRetrieveRS.Name.
  /// </summary>
  public class OTA_ResRetrieveRS
  {
    /// <summary>
    /// Only this type carries the OTA namespace, which makes it the document root. The XmlRoot
    /// attributes on the other nested types apply only if one of them is itself serialized as a
    /// root. When they appear as members, their element names come from the attribute on the
    /// referencing property.
    /// </summary>
    [ System.Xml.Serialization.XmlRootAttribute( ElementName="OTA_ResRetrieveRS", Namespace="http://www.opentravel.org/OTA/2003/05" ) ]
    [ System.Serializable() ]
    public class BuchungenRS
    {
      /// <summary>
      /// If an XML attribute is missing, its string property stays null; the same holds for every
      /// attribute mapping below.
      /// </summary>
      [ System.Xml.Serialization.XmlAttributeAttribute( "TimeStamp" ) ]
      public string sTimeStamp { get; set; }

        /// <summary>
        /// An empty Success element becomes an empty string, while a missing one leaves null, so a
        /// success check must test for null rather than for emptiness.
        /// </summary>
        [ System.Xml.Serialization.XmlElementAttribute( "Success" ) ]
        public string sSuccess { get; set; }

        /// <summary>
        /// The ReservationsList wrapper holds repeated HotelReservation items. If the wrapper is
        /// absent the list stays null; if it is present but empty, the list exists with no entries,
        /// so readers must handle both cases.
        /// </summary>
        [ System.Xml.Serialization.XmlArrayAttribute( "ReservationsList" ) ]
        [ System.Xml.Serialization.XmlArrayItem( typeof( HotelReservation ), ElementName="HotelReservation" ) ]
        public List<OTA_ResRetrieveRS.HotelReservation> List_HotelReservation { get; set; }

    } 

    [ System.Xml.Serialization.XmlRootAttribute( "HotelReservation" ) ]
    [ System.Serializable() ]
    public class HotelReservation
    {
      [ System.Xml.Serialization.XmlAttributeAttribute( "ResStatus" ) ]
      public string sResStatus { get; set; }
    
      /// <summary>
      /// RoomStays wraps each RoomStay, so one reservation can hold several stays, each with its
      /// own rates, guest counts and dates.
      /// </summary>
      [ System.Xml.Serialization.XmlArrayAttribute( "RoomStays" ) ]
      [ System.Xml.Serialization.XmlArrayItem( typeof( RoomStay ), ElementName="RoomStay" ) ]
      public List<OTA_ResRetrieveRS.RoomStay> List_RoomStay { get; set; }

      /// <summary>
      /// Data that applies to the whole reservation sits here rather than in each stay: comments,
      /// guarantee, IDs, special requests, an overall time span and total, and guest profiles.
      /// </summary>
      [ System.Xml.Serialization.XmlElementAttribute( "ResGlobalInfo" ) ]
      public OTA_ResRetrieveRS.ResGlobalInfo ResGlobalInfo { get; set; }
    }

    [ System.Xml.Serialization.XmlRootAttribute( "RoomStay" ) ]
    [ System.Serializable() ]
    public class RoomStay
    {
      [ System.Xml.Serialization.XmlAttribute( "IndexNumber" ) ]
      public string sIndexNumber { get; set; }

      [ System.Xml.Serialization.XmlAttribute( "RoomStayStatus" ) ]
      public string sRoomStayStatus { get; set; }

      [ System.Xml.Serialization.XmlArrayAttribute( "RoomTypes" ) ]
      [ System.Xml.Serialization.XmlArrayItem( typeof( RoomType ), ElementName="RoomType" ) ]
      public List<OTA_ResRetrieveRS.RoomType> List_RoomType { get; set; }
    
      [ System.Xml.Serialization.XmlArrayAttribute( "RoomRates" ) ]
      [ System.Xml.Serialization.XmlArrayItem( typeof( RoomRate ), ElementName="RoomRate" ) ]
      public List<OTA_ResRetrieveRS.RoomRate> List_RoomRate { get; set; }
    
      [ System.Xml.Serialization.XmlArrayAttribute( "GuestCounts" ) ]
      [ System.Xml.Serialization.XmlArrayItem( typeof( GuestCount ), ElementName="GuestCount" ) ]
      public List<OTA_ResRetrieveRS.GuestCount> List_GuestCount { get; set; }

      /// <summary>
      /// The type here is the nested TimeSpan class, not System.TimeSpan; the qualified name keeps
      /// that clear despite the using System directive.
      /// </summary>
      [ System.Xml.Serialization.XmlElementAttribute( "TimeSpan" ) ]
      public OTA_ResRetrieveRS.TimeSpan TimeSpan { get; set; }

      /// <summary>
      /// RoomStay, Rate and ResGlobalInfo all use Total, so a change to its attributes changes all
      /// three mappings.
      /// </summary>
      [ System.Xml.Serialization.XmlElementAttribute( "Total" ) ]
      public OTA_ResRetrieveRS.Total Total { get; set; }

      /// <summary>
      /// The C# name differs from the wire name BasicPropertyInfo. The XmlElement attribute binds
      /// the two, so renaming the property does not change the XML.
      /// </summary>
      [ System.Xml.Serialization.XmlElementAttribute( "BasicPropertyInfo" ) ]
      public OTA_ResRetrieveRS.BasicPropertyInfo AllgemeineInfo { get; set; }
    }

      [ System.Xml.Serialization.XmlRootAttribute( "RoomType" ) ]
      [ System.Serializable() ]
      public class RoomType
      {
        [ System.Xml.Serialization.XmlAttribute( "RoomTypeCode" ) ]
        public string sRoomTypeCode { get; set; }

        [ System.Xml.Serialization.XmlElementAttribute( "RoomDescription" ) ]
        public OTA_ResRetrieveRS.RoomDescription RoomDescription { get; set; }
      }

        /// <summary>
        /// Name is read from an XML attribute, while Text comes from a child element.
        /// </summary>
        [ System.Xml.Serialization.XmlRootAttribute( "RoomDescription" ) ]
        [ System.Serializable() ]
        public class RoomDescription
        {
          [ System.Xml.Serialization.XmlAttribute( "Name" ) ]
          public string sName { get; set; }

          [ System.Xml.Serialization.XmlElementAttribute( "Text" ) ]
          public string sText { get; set; }
        }

      [ System.Xml.Serialization.XmlRootAttribute( "RoomRate" ) ]
      [ System.Serializable() ]
      public class RoomRate
      {
        [ System.Xml.Serialization.XmlAttribute( "EffectiveDate" ) ]
        public string sEffectiveDate { get; set; }

        [ System.Xml.Serialization.XmlAttribute( "ExpireDate" ) ]
        public string sExpireDate { get; set; }

        [ System.Xml.Serialization.XmlAttribute( "RatePlanCode" ) ]
        public string sRatePlanCode { get; set; }

        /// <summary>
        /// Each Rate carries only a Total, so the amount for one rate is read from Rate.Total and
        /// not from RoomRate itself.
        /// </summary>
        [ System.Xml.Serialization.XmlArrayAttribute( "Rates" ) ]
        [ System.Xml.Serialization.XmlArrayItem( typeof( Rate ), ElementName="Rate" ) ]
        public List<OTA_ResRetrieveRS.Rate> List_Rate { get; set; }
      }

          [ System.Xml.Serialization.XmlRootAttribute( "Rate" ) ]
          [ System.Serializable() ]
          public class Rate
          {
            [ System.Xml.Serialization.XmlElementAttribute( "Total" ) ]
            public OTA_ResRetrieveRS.Total Total { get; set; }
          }

        /// <summary>
        /// Amount, decimal places and currency stay unparsed strings; the reader must convert
        /// AmountAfterTax and apply DecimalPlaces and CurrencyCode.
        /// </summary>
        [ System.Xml.Serialization.XmlRootAttribute( "Total" ) ]
        [ System.Serializable() ]
        public class Total
        {
          [ System.Xml.Serialization.XmlAttribute( "AmountAfterTax" ) ]
          public string sAmountAfterTax { get; set; }

          [ System.Xml.Serialization.XmlAttribute( "DecimalPlaces" ) ]
          public string sDecimalPlaces { get; set; }

          [ System.Xml.Serialization.XmlAttribute( "CurrencyCode" ) ]
          public string sCurrencyCode { get; set; }
        }

      [ System.Xml.Serialization.XmlRootAttribute( "GuestCount" ) ]
      [ System.Serializable() ]
      public class GuestCount
      {
        /// <summary>
        /// Count is a string, so summing guests means parsing each entry first.
        /// </summary>
        [ System.Xml.Serialization.XmlAttribute( "Count" ) ]
        public string sCount { get; set; }
      }

      /// <summary>
      /// Inside OTA_ResRetrieveRS this name hides System.TimeSpan, so code in the outer class that
      /// needs the framework type must write System.TimeSpan.
      /// </summary>
      [ System.Xml.Serialization.XmlRootAttribute( "TimeSpan" ) ]
      [ System.Serializable() ]
      public class TimeSpan
      {
        /// <summary>
        /// Duration, Start and End are neither parsed nor cross-checked against each other.
        /// </summary>
        [ System.Xml.Serialization.XmlAttribute( "Duration" ) ]
        public string sDuration { get; set; }

        [ System.Xml.Serialization.XmlAttribute( "Start" ) ]
        public string sStart { get; set; }

        [ System.Xml.Serialization.XmlAttribute( "End" ) ]
        public string sEnd { get; set; }
      }

      [ System.Xml.Serialization.XmlRootAttribute( "BasicPropertyInfo" ) ]
      [ System.Serializable() ]
      public class BasicPropertyInfo
      {
        [ System.Xml.Serialization.XmlAttribute( "HotelCode" ) ]
        public string sHotelCode { get; set; }

        [ System.Xml.Serialization.XmlAttribute( "HotelName" ) ]
        public string sHotelName { get; set; }
      }

        /// <summary>
        /// ProfileInfo is reached through the Profiles wrapper in ResGlobalInfo and nests Profile,
        /// then Customer, then the name, phone, address and email. Any level missing from the XML
        /// leaves its property null, so readers walk this chain with null checks.
        /// </summary>
        [ System.Xml.Serialization.XmlRootAttribute( "ProfileInfo" ) ]
        [ System.Serializable() ]
        public class ProfileInfo
        {
          [ System.Xml.Serialization.XmlElementAttribute( "Profile" ) ]
          public OTA_ResRetrieveRS.Profile Profile { get; set; }
        }

          [ System.Xml.Serialization.XmlRootAttribute( "Profile" ) ]
          [ System.Serializable() ]
          public class Profile
          {
            [ System.Xml.Serialization.XmlElementAttribute( "Customer" ) ]
            public OTA_ResRetrieveRS.Customer Customer { get; set; }
          }

            [ System.Xml.Serialization.XmlRootAttribute( "Customer" ) ]
            [ System.Serializable() ]
            public class Customer
            {
              [ System.Xml.Serialization.XmlElementAttribute( "PersonName" ) ]
              public OTA_ResRetrieveRS.PersonName PersonName { get; set; }

              [ System.Xml.Serialization.XmlElementAttribute( "Telephone" ) ]
              public OTA_ResRetrieveRS.Telephone Telephone { get; set; }

              /// <summary>
              /// Here the Address element maps onto the class AddressGast; the class name is not
              /// used on the wire when the type is reached this way.
              /// </summary>
              [ System.Xml.Serialization.XmlElementAttribute( "Address" ) ]
              public OTA_ResRetrieveRS.AddressGast Address { get; set; }

              /// <summary>
              /// Email is the text of a child element, unlike PhoneNumber on Telephone, which is an
              /// attribute.
              /// </summary>
              [ System.Xml.Serialization.XmlElementAttribute( "Email" ) ]
              public string sEmail { get; set; }
            }

              [ System.Xml.Serialization.XmlRootAttribute( "PersonName" ) ]
              [ System.Serializable() ]
              public class PersonName
              {
                [ System.Xml.Serialization.XmlElementAttribute( "GivenName" ) ]
                public string sGivenName { get; set; }

                [ System.Xml.Serialization.XmlElementAttribute( "Surname" ) ]
                public string sSurname { get; set; }
              }

              [ System.Xml.Serialization.XmlRootAttribute( "Telephone" ) ]
              [ System.Serializable() ]
              public class Telephone
              {
                [ System.Xml.Serialization.XmlAttribute( "PhoneNumber" ) ]
                public string sPhoneNumber { get; set; }
              }

              [ System.Xml.Serialization.XmlRootAttribute( "Address" ) ]
              [ System.Serializable() ]
              public class AddressGast
              {
                [ System.Xml.Serialization.XmlElementAttribute( "AddressLine" ) ]
                public string sAddressLine { get; set; }

                [ System.Xml.Serialization.XmlElementAttribute( "CityName" ) ]
                public string sCityName { get; set; }

                [ System.Xml.Serialization.XmlElementAttribute( "PostalCode" ) ]
                public string sPostalCode { get; set; }

                [ System.Xml.Serialization.XmlElementAttribute( "CountryName" ) ]
                public string sCountryName { get; set; }
              }

      [ System.Xml.Serialization.XmlRootAttribute( "ResGlobalInfo" ) ]
      [ System.Serializable() ]
      public class ResGlobalInfo
      {
        /// <summary>
        /// Comments and SpecialRequests both hold items with a single Text element but use separate
        /// types, so either can change without affecting the other.
        /// </summary>
        [ System.Xml.Serialization.XmlArrayAttribute( "Comments" ) ]
        [ System.Xml.Serialization.XmlArrayItem( typeof( Comment ), ElementName="Comment" ) ]
        public List<OTA_ResRetrieveRS.Comment> List_Comment { get; set; }

        [ System.Xml.Serialization.XmlElementAttribute( "Guarantee" ) ]
        public OTA_ResRetrieveRS.Guarantee Guarantee { get; set; }

        /// <summary>
        /// A reservation can carry several IDs, told apart by ResID_Type and ResID_Source; the list
        /// keeps the order they have in the XML.
        /// </summary>
        [ System.Xml.Serialization.XmlArrayAttribute( "HotelReservationIDs" ) ]
        [ System.Xml.Serialization.XmlArrayItem( typeof( HotelReservationID ), ElementName="HotelReservationID" ) ]
        public List<OTA_ResRetrieveRS.HotelReservationID> List_HotelReservationID { get; set; }

        [ System.Xml.Serialization.XmlArrayAttribute( "SpecialRequests" ) ]
        [ System.Xml.Serialization.XmlArrayItem( typeof( SpecialRequest ), ElementName="SpecialRequest" ) ]
        public List<OTA_ResRetrieveRS.SpecialRequest> List_SpecialRequest { get; set; }

        [ System.Xml.Serialization.XmlElementAttribute( "TimeSpan" ) ]
        public OTA_ResRetrieveRS.TimeSpan TimeSpan { get; set; }

        [ System.Xml.Serialization.XmlElementAttribute( "Total" ) ]
        public OTA_ResRetrieveRS.Total Total { get; set; }

        [ System.Xml.Serialization.XmlArrayAttribute( "Profiles" ) ]
        [ System.Xml.Serialization.XmlArrayItem( typeof( ProfileInfo ), ElementName="ProfileInfo" ) ]
        public List<OTA_ResRetrieveRS.ProfileInfo> List_ProfileInfo { get; set; }
      }

        [ System.Xml.Serialization.XmlRootAttribute( "Comment" ) ]
        [ System.Serializable() ]
        public class Comment
        {
          [ System.Xml.Serialization.XmlElementAttribute( "Text" ) ]
          public string sText { get; set; }
        }

        [ System.Xml.Serialization.XmlRootAttribute( "Guarantee" ) ]
        [ System.Serializable() ]
        public class Guarantee
        {
          /// <summary>
          /// The accepted guarantees sit under a GuaranteesAccepted wrapper, so a card is reached
          /// as Guarantee, then a GuaranteeAccepted item, then PaymentCard.
          /// </summary>
          [ System.Xml.Serialization.XmlArrayAttribute( "GuaranteesAccepted" ) ]
          [ System.Xml.Serialization.XmlArrayItem( typeof( GuaranteeAccepted ), ElementName="GuaranteeAccepted" ) ]
          public List<OTA_ResRetrieveRS.GuaranteeAccepted> List_GuaranteeAccepted { get; set; }
        }

          [ System.Xml.Serialization.XmlRootAttribute( "GuaranteeAccepted" ) ]
          [ System.Serializable() ]
          public class GuaranteeAccepted
          {
            [ System.Xml.Serialization.XmlElementAttribute( "PaymentCard" ) ]
            public OTA_ResRetrieveRS.PaymentCard PaymentCard { get; set; }
          }

            [ System.Xml.Serialization.XmlRootAttribute( "PaymentCard" ) ]
            [ System.Serializable() ]
            public class PaymentCard
            {
              /// <summary>
              /// All card fields, including the expiry date, are stored as received, with no format
              /// checks.
              /// </summary>
              [ System.Xml.Serialization.XmlAttribute( "CardCode" ) ]
              public string sCardCode { get; set; }

              [ System.Xml.Serialization.XmlAttribute( "CardNumber" ) ]
              public string sCardNumber { get; set; }

              [ System.Xml.Serialization.XmlAttribute( "SeriesCode" ) ]
              public string sSeriesCode { get; set; }

              [ System.Xml.Serialization.XmlAttribute( "ExpireDate" ) ]
              public string sExpireDate { get; set; }

              /// <summary>
              /// CardHolderName is a child element, while the other card fields are attributes of
              /// PaymentCard.
              /// </summary>
              [ System.Xml.Serialization.XmlElementAttribute( "CardHolderName" ) ]
              public string sCardHolderName { get; set; }
            }

        [ System.Xml.Serialization.XmlRootAttribute( "HotelReservationID" ) ]
        [ System.Serializable() ]
        public class HotelReservationID
        {
          [ System.Xml.Serialization.XmlAttribute( "ResID_Value" ) ]
          public string sResID_Value { get; set; }

          [ System.Xml.Serialization.XmlAttribute( "ResID_Type" ) ]
          public string sResID_Type { get; set; }

          /// <summary>
          /// ResID_Date is kept as text and is not parsed as a date.
          /// </summary>
          [ System.Xml.Serialization.XmlAttribute( "ResID_Date" ) ]
          public string sResID_Date { get; set; }

          [ System.Xml.Serialization.XmlAttribute( "ResID_Source" ) ]
          public string sResID_Source { get; set; }

          [ System.Xml.Serialization.XmlAttribute( "ResID_SourceContext" ) ]
          public string sResID_SourceContext { get; set; }
        }

        [ System.Xml.Serialization.XmlRootAttribute( "SpecialRequest" ) ]
        [ System.Serializable() ]
        public class SpecialRequest
        {
          [ System.Xml.Serialization.XmlElementAttribute( "Text" ) ]
          public string sText { get; set; }
        }
  }
}
