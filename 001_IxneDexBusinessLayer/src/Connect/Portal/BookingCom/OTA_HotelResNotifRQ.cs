/*
 * Models an OTA_HotelResNotifRQ reservation message as a tree of nested classes for
 * System.Xml.Serialization.XmlSerializer. Reservierungen is the root and holds HotelReservation
 * entries, each with room stays, services, guests and one ResGlobalInfo block. Attributes map
 * every property to an element, an attribute, a wrapped list (XmlArray plus XmlArrayItem) or
 * element text, and the classes hold data with no logic. Many constructors create child lists and
 * objects up front, so those members are non-null after construction, while others such as
 * PriceDetails, Taxes and GuaranteePayment start null. Amounts, dates and codes stay strings
 * exactly as sent; only the guest count and age fields are int, and rooms point to guests and
 * services only through RPH strings that nothing here resolves.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    /// <summary>
    /// A container only. It declares no data of its own, and the message is modelled by the nested
    /// classes, which callers reach through the type name, such as
    /// OTA_HotelResNotifRQ.Reservierungen.
    /// </summary>
    public class OTA_HotelResNotifRQ
    {
        /// <summary>
        /// Empty constructor. None of the nested types needs an instance of this outer class.
        /// </summary>
        public OTA_HotelResNotifRQ()
        {

        }

        /// <summary>
        /// Entry type for the serializer: a whole message is read or written with an XmlSerializer
        /// built for typeof(Reservierungen). Its XmlRoot sets the root element OTA_HotelResNotifRQ
        /// and the OpenTravel namespace, and it is the only XmlRoot in the file with a namespace.
        /// The XmlRoot attributes on the other classes only apply when one of them is serialized on
        /// its own. As members, their element names come from the XmlElement, XmlArray or
        /// XmlArrayItem on the referring property.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Reservierungen
        {
            public Reservierungen()
            {
                // Because the list is created here, a fresh instance has an empty list rather than
                // null, and serializing it writes an empty HotelReservations element.
                this.List_Reservierung = new List<Reservierung>();
            }

            /// <summary>
            /// XmlArray names the wrapper and XmlArrayItem names each entry, so the XML is one
            /// HotelReservations element holding one HotelReservation per list item, in list order.
            /// </summary>
            [System.Xml.Serialization.XmlArray("HotelReservations")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung { get; set; }
        }

        /// <summary>
        /// One reservation. Rooms, services and guests sit in sibling lists. A RoomStay refers to
        /// guests and services only by RPH strings, which a reader has to compare with
        /// ResGuest.sResGuestRPH and Service.sServiceRPH.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "HotelReservation")]
        public class Reservierung
        {
            public Reservierung()
            {
                // All three lists are created here, so code walking a reservation can iterate them
                // without a null check.
                this.List_Zimmer = new List<Zimmer>();

                this.List_Service = new List<Service>();
                this.List_ResGuest = new List<ResGuest>();

                // Pre-created, so a reservation read without ResGlobalInfo still has this object.
                // Absence then shows as null fields, not as a null reference.
                this.AllgemeineInformationen = new AllgemeineInformationen();
            }

            /// <summary>
            /// Wrapper RoomStays with one RoomStay per entry. Each entry carries its own rates,
            /// totals and guest and service references.
            /// </summary>
            [System.Xml.Serialization.XmlArray("RoomStays")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Zimmer), ElementName = "RoomStay")]
            public List<Zimmer> List_Zimmer { get; set; }

            /// <summary>
            /// Services live at reservation level, not inside a RoomStay. A RoomStay lists the ones
            /// it uses through its ServiceRPHs list.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Services")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> List_Service { get; set; }

            /// <summary>
            /// Each ResGuest carries a ResGuestRPH string. RoomStay.List_ResGuestRPH holds RPH
            /// strings that can be matched against it.
            /// </summary>
            [System.Xml.Serialization.XmlArray("ResGuests")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            /// <summary>
            /// A single element mapped with XmlElement rather than XmlArray, so writing produces
            /// one ResGlobalInfo per reservation.
            /// </summary>
            [System.Xml.Serialization.XmlElement(ElementName = "ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }
        }

        /// <summary>
        /// One RoomStay entry, holding room types, rate plans, per-date rates, guest counts,
        /// totals, price views, the hotel code, guest and service references, comments and special
        /// requests.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "RoomStay")]
        public class Zimmer
        {
            public Zimmer()
            {
                // Every list and the Total and BasicPropertyInfo objects are created here, but
                // PriceDetails is not. PriceDetails therefore stays null unless the element is
                // read or a caller sets it. Serializing a fresh RoomStay leaves PriceDetails out
                // but writes empty elements such as RoomTypes and Total.
                this.List_ZimmerTyp = new List<ZimmerTyp>();
                this.List_RatenPlan = new List<RatenPlan>();

                this.List_ZimmerRate = new List<ZimmerRate>();
                this.List_AnzahlGaeste = new List<AnzahlGaeste>();

                // Because Total is pre-created, a RoomStay read without a Total element still has
                // a Total object. To learn whether amounts were sent, test its string fields, not
                // the reference.
                this.Total = new Total();
                this.AllgemeineInfo = new BasicPropertyInfo();

                this.List_ResGuestRPH = new List<ResGuestRPH>();
                this.List_Kommentar = new List<Kommentar>();

                this.List_SpecialRequest = new List<SpecialRequest>();

                this.List_ServiceRPH = new List<ServiceRPH>();
            }

            //<RoomStays>
            //    <RoomStay IndexNumber = "1" >
            [System.Xml.Serialization.XmlAttribute("IndexNumber")]
            public string sReservierungsnummer { get; set; }

            //<RoomTypes>
            //  <RoomType RoomTypeCode = "ROOMTYPECODE_1" >
            [System.Xml.Serialization.XmlArray("RoomTypes")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ZimmerTyp), ElementName = "RoomType")]
            public List<ZimmerTyp> List_ZimmerTyp { get; set; }


            /// <summary>
            /// Each RatePlan here carries only a commission. This class maps no rate plan code; the
            /// RatePlanCode attribute is kept on RoomRate as sMapping.
            /// </summary>
            [System.Xml.Serialization.XmlArray("RatePlans")]
            [System.Xml.Serialization.XmlArrayItem(typeof(RatenPlan), ElementName = "RatePlan")]
            public List<RatenPlan> List_RatenPlan { get; set; }

            //<RoomRates>
            //  <RoomRate EffectiveDate = "2004-06-25" RatePlanCode="RATEPLANCODE_1">
            [System.Xml.Serialization.XmlArray("RoomRates")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ZimmerRate), ElementName = "RoomRate")]
            public List<ZimmerRate> List_ZimmerRate { get; set; }

            //<GuestCounts>
            //  <GuestCount Count="1" AgeQualifyingCode="10" Age="0"/>
            //</GuestCounts>
            [System.Xml.Serialization.XmlArray("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            //<Total CurrencyCode="BGN" AmountBeforeTax="129" DecimalPlaces="2" AmountAfterTax="178.99" />
            [System.Xml.Serialization.XmlElement("Total")]
            public Total Total { get; set; }

            //<PriceDetails>
            [System.Xml.Serialization.XmlElement("PriceDetails")]
            public PriceDetails PriceDetails { get; set; }

            //<BasicPropertyInfo HotelCode="..." />
            [System.Xml.Serialization.XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo AllgemeineInfo { get; set; }

            //<ResGuestRPHs>
            //    <ResGuestRPH RPH = "1" />
            [System.Xml.Serialization.XmlArray("ResGuestRPHs")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ResGuestRPH), ElementName = "ResGuestRPH")]
            public List<ResGuestRPH> List_ResGuestRPH { get; set; }

            //<Comments>kommentar Einzelzimmer</Comments>
            [System.Xml.Serialization.XmlArray("Comments")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Kommentar), ElementName = "Comment")]
            public List<Kommentar> List_Kommentar { get; set; }

            /// <summary>
            /// Special requests carry a Name attribute and a Text child. They are kept apart from
            /// the Comments list above, whose entries hold Text only.
            /// </summary>
            [System.Xml.Serialization.XmlArray("SpecialRequests")]
            [System.Xml.Serialization.XmlArrayItem(typeof(SpecialRequest), ElementName = "SpecialRequest")]
            public List<SpecialRequest> List_SpecialRequest { get; set; }

            /// <summary>
            /// RPH strings that name services from the reservation's Services list. Matching them
            /// against Service.sServiceRPH is left to the code that reads this object.
            /// </summary>
            [System.Xml.Serialization.XmlArray("ServiceRPHs")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ServiceRPH), ElementName = "ServiceRPH")]
            public List<ServiceRPH> List_ServiceRPH { get; set; }
        }

        /// <summary>
        /// Two price views of the same room. No constructor creates either view or the Total and
        /// Taxes inside them, so each level can be null after reading and needs a null check before
        /// use.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "PriceDetails")]
        public class PriceDetails
        {
            //<GuestView>
            [System.Xml.Serialization.XmlElement("GuestView")]
            public GuestView GuestView { get; set; }

            //<HotelView>
            [System.Xml.Serialization.XmlElement("HotelView")]
            public HotelView HotelView { get; set; }
        }

        /// <summary>
        /// Guest-side amounts. In the sample comments this view is in a different currency from the
        /// hotel view (BGN here, EUR below), so read the currency of each Total or Taxes on its own
        /// rather than assuming one currency per room.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "GuestView")]
        public class GuestView
        {
            //<Total CurrencyCode="BGN" AmountBeforeTax="129" DecimalPlaces="2" AmountAfterTax="178.99">
            [System.Xml.Serialization.XmlElement("Total")]
            public Total Total { get; set; }

            //<Taxes Amount="49.99" CurrencyCode="BGN" DecimalPlaces="2">
            [System.Xml.Serialization.XmlElement("Taxes")]
            public Taxes Taxes { get; set; }
        }

        /// <summary>
        /// Hotel-side amounts, built from the same Total and Taxes classes as GuestView. The sample
        /// values carry six decimal places although DecimalPlaces says 2, and the strings keep them
        /// unrounded.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "HotelView")]
        public class HotelView
        {
            //<Total CurrencyCode="EUR" AmountBeforeTax="93.858000" DecimalPlaces="2" AmountAfterTax="110.045574">
            [System.Xml.Serialization.XmlElement("Total")]
            public Total Total { get; set; }

            //<Taxes Amount="16.187574" CurrencyCode="EUR" DecimalPlaces="2">
            [System.Xml.Serialization.XmlElement("Taxes")]
            public Taxes Taxes { get; set; }
        }

        /// <summary>
        /// One RoomType entry. sMapping holds the RoomTypeCode attribute text as sent, and no
        /// lookup is done here.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "RoomType")]
        public class ZimmerTyp
        {
            public ZimmerTyp()
            {
                // The description object and both lists are created, so a RoomType read without
                // RoomDescription, AdditionalDetails or Amenities still has a non-null object and
                // empty lists.
                this.ZimmerBeschreibung = new ZimmerBeschreibung();

                this.List_AdditionalDetail = new List<AdditionalDetail>();

                this.List_Amenity = new List<Amenity>();
            }

            //<RoomTypes>
            //  <RoomType RoomTypeCode = "ROOMTYPECODE_1" >
            [System.Xml.Serialization.XmlAttribute("RoomTypeCode")]
            public string sMapping { get; set; }


            //<RoomDescription Name="Room#RoomId#">
            [System.Xml.Serialization.XmlElement("RoomDescription")]
            public ZimmerBeschreibung ZimmerBeschreibung { get; set; }

            //<AdditionalDetails>
            //    <AdditionalDetail>
            [System.Xml.Serialization.XmlArray("AdditionalDetails")]
            [System.Xml.Serialization.XmlArrayItem(typeof(AdditionalDetail), ElementName = "AdditionalDetail")]
            public List<AdditionalDetail> List_AdditionalDetail { get; set; }

            //<Amenities>
            //    <Amenity>geraeumiges</Amenity>
            [System.Xml.Serialization.XmlArray("Amenities")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Amenity), ElementName = "Amenity")]
            public List<Amenity> List_Amenity { get; set; }
        }

        /// <summary>
        /// sName comes from the Name attribute, while Text, MealPlan and MaxChildren are child
        /// elements. MaxChildren is kept as a string, so any count has to be parsed by the caller,
        /// and it is null when the element is absent.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "RoomDescription")]
        public class ZimmerBeschreibung
        {
            /// <summary>
            /// Sets nothing, so all four strings start null.
            /// </summary>
            public ZimmerBeschreibung()
            {
            }

            //<RoomDescription Name="Room#RoomId#">
            [System.Xml.Serialization.XmlAttribute("Name")]
            public string sName { get; set; }

            //<Text>#rt_description#</Text>
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }

            //<MealPlan>Bett u Fruehstueck</MealPlan>
            [System.Xml.Serialization.XmlElement("MealPlan")]
            public string sVerpflegung { get; set; }

            //<MaxChildren>0</MaxChildren>
            [System.Xml.Serialization.XmlElement("MaxChildren")]
            public string sKinderMax { get; set; }
        }

        /// <summary>
        /// Wraps one DetailDescription, mirroring the AdditionalDetail, DetailDescription, Text
        /// nesting of the XML.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "AdditionalDetail")]
        public class AdditionalDetail
        {
            public AdditionalDetail()
            {
                // Pre-created, so DetailDescription is non-null after construction, though its
                // sText can still be null.
                this.DetailDescription = new DetailDescription();
            }

            //<AdditionalDetail>
            //  <DetailDescription>
            [System.Xml.Serialization.XmlElement("DetailDescription")]
            public DetailDescription DetailDescription { get; set; }
        }

        /// <summary>
        /// Holds only the Text child of DetailDescription.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "DetailDescription")]
        public class DetailDescription
        {
            public DetailDescription()
            {

            }

            //<AdditionalDetail>
            //  <DetailDescription>
            //      <Text>Am Ort 11.000 m²</Text>
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }
        }

        /// <summary>
        /// XmlText binds sText to the character content of the Amenity element itself. So the XML
        /// is Amenity with bare text and no child, unlike Kommentar and DetailDescription, which
        /// use a Text child element.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Amenity")]
        public class Amenity
        {
            //<Amenity>geraeumiges</Amenity>
            [System.Xml.Serialization.XmlText()]
            public string sText { get; set; }
        }

        /// <summary>
        /// A RatePlan entry with only the Commission child mapped.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "RatePlan")]
        public class RatenPlan
        {
            public RatenPlan()
            {
                // Kommission creates its own KommissionInfo, so the two-level chain is non-null
                // after construction. On write this produces Commission with an empty
                // CommissionPayableAmount even when no amount is set.
                this.Kommission = new Kommission();
            }

            //<Commission>
            //    <CommissionPayableAmount Amount = "18.60" DecimalPlaces="2" CurrencyCode="EUR" />
            [System.Xml.Serialization.XmlElement("Commission")]
            public Kommission Kommission { get; set; }
        }

        /// <summary>
        /// System.Serializable is the same attribute written as Serializable elsewhere;
        /// XmlSerializer does not depend on it.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Commission")]
        public class Kommission
        {
            public Kommission()
            {
                // The property is named KommissionInfo, but XmlElement maps it to
                // CommissionPayableAmount. Renaming the property leaves the XML unchanged;
                // changing the attribute changes it.
                this.KommissionInfo = new KommissionInfo();
            }

            //<Commission>
            [System.Xml.Serialization.XmlElement("CommissionPayableAmount")]
            public KommissionInfo KommissionInfo { get; set; }
        }

        /// <summary>
        /// Commission amount held as three strings. Amount keeps the sent text, such as 18.60, and
        /// DecimalPlaces and CurrencyCode travel beside it without being applied.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "CommissionPayableAmount")]
        public class KommissionInfo
        {
            //    <CommissionPayableAmount Amount="18.60" DecimalPlaces="2" CurrencyCode="EUR" />
            [System.Xml.Serialization.XmlAttribute("Amount")]
            public string sGesamtBetrag { get; set; }

            /// <summary>
            /// Stored as text; it is not used to scale or round sGesamtBetrag.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            /// <summary>
            /// Mapped as CurrencyCode, while AmountPercent maps its currency as a Currency
            /// attribute instead.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }
        }

        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "RoomRate")]
        public class ZimmerRate
        {
            /// <summary>
            /// EffectiveDate stays a string such as 2004-06-25 and is never parsed, so a malformed
            /// date is accepted here and only fails where a caller converts it. The Rates list is
            /// created so it is empty, not null, when a RoomRate has no Rates element.
            /// </summary>
            public ZimmerRate()
            {
                this.List_Rate = new List<Rate>();
            }

            //<RoomRates>
            //   <RoomRate EffectiveDate="2004-06-25" RatePlanCode="RATEPLANCODE_1">
            [System.Xml.Serialization.XmlAttribute("EffectiveDate")]
            public string sDatum { get; set; }

            /// <summary>
            /// Holds RatePlanCode text under the same property name sMapping that ZimmerTyp uses
            /// for RoomTypeCode. The two properties hold different codes.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public string sMapping { get; set; }

            //<Rates>
            //    <Rate>
            [System.Xml.Serialization.XmlArray("Rates")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }

        /// <summary>
        /// One Rate, of which only the Total is mapped.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Rate")]
        public class Rate
        {
            public Rate()
            {
                // Pre-created, so Rate.Total is non-null after construction while its amount
                // strings stay null until read.
                this.Total = new Total();
            }

            //<RoomRates>
            //   <RoomRate EffectiveDate="2004-06-25" RatePlanCode="RATEPLANCODE_1">
            //      <Rates>
            //         <Rate>
            [System.Xml.Serialization.XmlElement("Total")]
            public Total Total { get; set; }
        }

        /// <summary>
        /// Shared amount block used by RoomStay, Rate, GuestView, HotelView and ResGlobalInfo. All
        /// four attributes are strings, so in the sample with AmountBeforeTax 95 and AmountAfterTax
        /// 112.753125 nothing is rounded to the two DecimalPlaces; this class does no arithmetic at
        /// all. Taxes is not created, so it is null when no Taxes child is present.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Total")]
        public class Total
        {
            //<Total AmountBeforeTax="95" CurrencyCode="EUR" DecimalPlaces="2" AmountAfterTax="112.753125">
            [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
            public string sBetragBrutto { get; set; }

            //<Total AmountBeforeTax="95" CurrencyCode="EUR" DecimalPlaces="2" AmountAfterTax="112.753125">
            [System.Xml.Serialization.XmlAttribute("AmountBeforeTax")]
            public string sBetragNetto { get; set; }

            //<Total AmountBeforeTax="95" CurrencyCode="EUR" DecimalPlaces="2" AmountAfterTax="112.753125">
            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            //<Total AmountBeforeTax="95" CurrencyCode="EUR" DecimalPlaces="2" AmountAfterTax="112.753125">
            [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }

            //<Taxes Amount="17.75" DecimalPlaces="2" CurrencyCode="EUR" />
            [System.Xml.Serialization.XmlElement("Taxes")]
            public Taxes Taxes { get; set; }
        }

        /// <summary>
        /// A tax total plus its breakdown. List_Tax uses XmlElement rather than XmlArray, so Tax
        /// elements sit directly under Taxes with no wrapper, one per list item. Taxes has no
        /// constructor, so List_Tax is null on a new instance and must be assigned before anything
        /// is added.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Taxes")]
        public class Taxes
        {
            //<PriceDetails>
            //    <GuestView>
            //        <Total CurrencyCode="BGN" AmountBeforeTax="129" DecimalPlaces="2" AmountAfterTax="178.99">
            //        <Taxes Amount="49.99" CurrencyCode="BGN" DecimalPlaces="2">
            [System.Xml.Serialization.XmlAttribute("Amount")]
            public string sBetrag { get; set; }

            /// <summary>
            /// DecimalPlaces and CurrencyCode mirror the Total attributes and are likewise text
            /// only.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }

            //      <Taxes Amount="16.187574" CurrencyCode="EUR" DecimalPlaces="2">
            //          <Tax Amount="8.312576" CurrencyCode="EUR" DecimalPlaces="2" ChargeFrequency="EveryTimeUnit" Code="17792" Type="Exclusive">
            [System.Xml.Serialization.XmlElement("Tax")]
            public List<Tax> List_Tax { get; set; }
        }

        /// <summary>
        /// One line of the tax breakdown. Every attribute, including Code and Type, keeps the sent
        /// string and is not converted to any enum or number.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Tax")]
        public class Tax
        {
            //          <Taxes Amount="16.187574" CurrencyCode="EUR" DecimalPlaces="2">
            //              <Tax Amount="8.312576" CurrencyCode="EUR" DecimalPlaces="2" ChargeFrequency="EveryTimeUnit" Code="17792" Type="Exclusive">
            [System.Xml.Serialization.XmlAttribute("Amount")]
            public string sBetrag { get; set; }

            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }

            /// <summary>
            /// ChargeFrequency text, such as EveryTimeUnit in the sample. No frequency logic is
            /// attached to it.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ChargeFrequency")]
            public string sChargeFrequency { get; set; }

            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// Holds values such as Exclusive or Inclusive as plain text. Nothing here uses it to
            /// decide whether Amount is included in AmountBeforeTax.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sType { get; set; }

            //              <Tax Amount="7.874998" CurrencyCode="EUR" DecimalPlaces="2" ChargeFrequency="EveryTimeUnit" Code="27584" Type="Inclusive">
            //                  <TaxDescription>
            //                      <Text>14.49 Percentage tax for tax</Text>
            [System.Xml.Serialization.XmlElement("TaxDescription")]
            public TaxDescription TaxDescription { get; set; }
        }

        /// <summary>
        /// The Text child of TaxDescription. Tax creates no TaxDescription, so Tax.TaxDescription
        /// is null when the element is absent.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "TaxDescription")]
        public class TaxDescription
        {
            //                  <Tax Amount="7.874998" CurrencyCode="EUR" DecimalPlaces="2" ChargeFrequency="EveryTimeUnit" Code="27584" Type="Inclusive">
            //                      <TaxDescription>
            //                          <Text>14.49 Percentage tax for tax</Text>
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }
        }

        /// <summary>
        /// One GuestCount. Count and Age are int: reading fails if either attribute holds
        /// non-integer text, and an absent attribute reads as 0. Writing always emits both, so a
        /// GuestCount read without Age is written back with Age 0.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "GuestCount")]
        public class AnzahlGaeste
        {
            //<GuestCounts>
            //    <GuestCount Count = "1" AgeQualifyingCode="10" Age="0" />
            [System.Xml.Serialization.XmlAttribute("Count")]
            public int iAnzahlGaeste { get; set; }

            /// <summary>
            /// AgeQualifyingCode stays text and is not interpreted here.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("AgeQualifyingCode")]
            public string sAlterCode { get; set; }

            /// <summary>
            /// An Age of 0 cannot be told apart from an absent Age attribute, because both read as
            /// 0.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Age")]
            public int iAlter { get; set; }
        }

        /// <summary>
        /// Carries only the HotelCode attribute, as sHotelId.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            public BasicPropertyInfo()
            {

            }

            //  <BasicPropertyInfo HotelCode="..." />
            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
        }

        /// <summary>
        /// One reference from a RoomStay to a ResGuest. It is kept as a string, so values such as 1
        /// and 01 would differ if compared as strings.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "ResGuestRPH")]
        public class ResGuestRPH
        {
            //<ResGuestRPH RPH = "1" />
            [System.Xml.Serialization.XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }

        /// <summary>
        /// A Comment with a Text child. The same class serves both RoomStay comments and
        /// ResGlobalInfo comments, so a change here alters both places in the XML.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Comment")]
        public class Kommentar
        {
            //  <Comments>
            //      <Comment>
            //          <Text>...</Text>
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }
        }

        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "SpecialRequest")]
        public class SpecialRequest
        {
            //<SpecialRequests>
            //    <SpecialRequest Name="Eigene Anmerkung">
            //        <Text>...</Text>
            [System.Xml.Serialization.XmlAttribute("Name")]
            public string sName { get; set; }

            /// <summary>
            /// The Text child of SpecialRequest, beside its Name attribute.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }
        }

        /// <summary>
        /// Reference from a RoomStay to a Service by RPH string, compared against
        /// Service.sServiceRPH.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "ServiceRPH")]
        public class ServiceRPH
        {
            // //<Services>
            //      <ServiceRPHs>
            //        <ServiceRPH RPH = "1" />
            [System.Xml.Serialization.XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }

        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Service")]
        public class Service
        {
            //<Services>
            //    <Service ServiceInventoryCode = "SERVICEINVENTORYCODE_1" ServicePricingType="3" ServiceRPH="1">
            [System.Xml.Serialization.XmlAttribute("ServiceRPH")]
            public string sServiceRPH { get; set; }

            /// <summary>
            /// ServiceInventoryCode and ServicePricingType are kept as text and not interpreted.
            /// sServiceRPH above is the key that RoomStay ServiceRPH entries carry.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ServiceInventoryCode")]
            public string sServiceInventoryCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("ServicePricingType")]
            public string sServicePricingType { get; set; }

            public Service()
            {
                // Pre-created, so a Service read without ServiceDetails still has one, with empty
                // GuestCounts and Fees lists.
                this.ServiceDetails = new ServiceDetails();
            }

            //    <Service ServiceInventoryCode = "SERVICEINVENTORYCODE_1" ServicePricingType="3" ServiceRPH="1">
            //        <ServiceDetails>
            [System.Xml.Serialization.XmlElement("ServiceDetails")]
            public ServiceDetails ServiceDetails { get; set; }
        }

        /// <summary>
        /// Details of one Service: guest counts, a duration and fees.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "ServiceDetails")]
        public class ServiceDetails
        {
            public ServiceDetails()
            {
                this.List_AnzahlGaeste = new List<AnzahlGaeste>();
                // Inside OTA_HotelResNotifRQ the simple name TimeSpan resolves to the nested class
                // declared below, not to System.TimeSpan, even though System is imported. Code
                // here that needs the framework type must write System.TimeSpan.
                this.TimeSpan = new TimeSpan();

                this.List_Fee = new List<Fee>();
            }

            //          <ServiceDetails>
            //              <GuestCounts>
            //                  <GuestCount Count="1" AgeQualifyingCode="10" />
            //              </GuestCounts>
            [System.Xml.Serialization.XmlArray("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            //              <TimeSpan Duration="0000-00-02" />
            [System.Xml.Serialization.XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            //              <Fees>
            //                  <Fee Amount="10.000000" />
            [System.Xml.Serialization.XmlArray("Fees")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Fee), ElementName = "Fee")]
            public List<Fee> List_Fee { get; set; }
        }

        /// <summary>
        /// Holds the Duration attribute as text, which is never parsed. The class name hides
        /// System.TimeSpan for all code inside the outer class.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "TimeSpan")]
        public class TimeSpan
        {
            //              <TimeSpan Duration="0000-00-02" />
            [System.Xml.Serialization.XmlAttribute("Duration")]
            public string sZeitraum { get; set; }
        }

        /// <summary>
        /// One Fee. Amount is text such as 10.000000, and no currency is mapped alongside it.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Fee")]
        public class Fee
        {
            //                  <Fee Amount="10.000000" />
            [System.Xml.Serialization.XmlAttribute("Amount")]
            public string sBetrag { get; set; }
        }

        // ResGuests
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "ResGuest")]
        public class ResGuest
        {
            /// <summary>
            /// One guest entry, keyed by sResGuestRPH. The Profiles list is created here, so a
            /// guest without Profiles reads as an empty list.
            /// </summary>
            public ResGuest()
            {
                this.List_ProfileInfo = new List<ProfileInfoGast>();
            }

            //  <ResGuests>
            //      <ResGuest ResGuestRPH="1">
            [System.Xml.Serialization.XmlAttribute("ResGuestRPH")]
            public string sResGuestRPH { get; set; }

            //          <Profiles>
            //              <ProfileInfo>
            [System.Xml.Serialization.XmlArray("Profiles")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ProfileInfoGast), ElementName = "ProfileInfo")]
            public List<ProfileInfoGast> List_ProfileInfo { get; set; }
        }

        /// <summary>
        /// A guest's ProfileInfo. It shares the element name ProfileInfo with ProfileInfoBesteller,
        /// and the class used depends only on the list it sits in: ResGuest Profiles uses this one,
        /// while ResGlobalInfo Profiles uses ProfileInfoBesteller.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "ProfileInfo")]
        public class ProfileInfoGast
        {
            public ProfileInfoGast()
            {
                // Each level, from Profile through Customer to PersonName, is created by the
                // constructor one level up. So List_ProfileInfo[i].Profile.Customer.PersonName is
                // non-null after construction, and only the name strings can be null.
                this.Profile = new ProfileGast();
            }

            //          <Profiles>
            //              <ProfileInfo>
            //                  <Profile ProfileType="1">
            [System.Xml.Serialization.XmlElement("Profile")]
            public ProfileGast Profile { get; set; }
        }

        /// <summary>
        /// Guest profile. Only Customer is mapped, so the ProfileType attribute shown in the sample
        /// is not kept on read and not written.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Profile")]
        public class ProfileGast
        {
            public ProfileGast()
            {
                this.Customer = new CustomerGast();
            }

            //          <Profiles>
            //              <ProfileInfo>
            //                  <Profile ProfileType="1">
            //                      <Customer>
            [System.Xml.Serialization.XmlElement("Customer")]
            public CustomerGast Customer { get; set; }
        }

        /// <summary>
        /// Guest customer with only PersonName mapped, unlike CustomerBesteller, which also holds
        /// phone, email and address.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Customer")]
        public class CustomerGast
        {
            public CustomerGast()
            {
                this.PersonName = new PersonNameGast();
            }

            //          <Profiles>
            //              <ProfileInfo>
            //                  <Profile ProfileType="1">
            //                      <Customer>
            //                          <PersonName>
            [System.Xml.Serialization.XmlElement("PersonName")]
            public PersonNameGast PersonName { get; set; }
        }

        /// <summary>
        /// Guest name as GivenName and Surname child elements. Each is null when its element is
        /// absent.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "PersonName")]
        public class PersonNameGast
        {
            //          <Profiles>
            //              <ProfileInfo>
            //                  <Profile ProfileType="1">
            //                      <Customer>
            //                          <PersonName>
            //                              <GivenName>...</GivenName>
            [System.Xml.Serialization.XmlElement("GivenName")]
            public string sVorname { get; set; }

            //                              <Surname>...</Surname>
            [System.Xml.Serialization.XmlElement("Surname")]
            public string sNachname { get; set; }
        }

        // ResGlobalInfo
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            /// <summary>
            /// Every member is created here, so a ResGlobalInfo read with some children absent
            /// still has non-null lists and objects. One level down,
            /// DepositPayments.GuaranteePayment is not created and stays null.
            /// </summary>
            public AllgemeineInformationen()
            {
                this.List_Kommentar = new List<Kommentar>();
                // Guarantee and its list exist after construction, but the list has no entries, so
                // taking List_GuaranteeAccepted[0] needs a count check first.
                this.Guarantee = new Guarantee();

                this.Total = new Total();
                this.List_HotelReservationID = new List<HotelReservationID>();
                this.List_ProfileInfo = new List<ProfileInfoBesteller>();

                // Reservation-level guest counts reuse AnzahlGaeste. The IsPerRoom attribute from
                // the sample is not mapped, so this object does not say whether the counts apply
                // per room.
                this.List_AnzahlGaeste = new List<AnzahlGaeste>();

                // DepositPayments is created, but its GuaranteePayment is not, so that reference
                // can be null after construction or reading.
                this.DepositPayments = new DepositPayments();
            }

            //<Comments>
            //    <Comment>
            [System.Xml.Serialization.XmlArray("Comments")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Kommentar), ElementName = "Comment")]
            public List<Kommentar> List_Kommentar { get; set; }

            /// <summary>
            /// A single Guarantee element holding the accepted payment guarantees.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            //<Total AmountBeforeTax="95" CurrencyCode="EUR" DecimalPlaces="2" AmountAfterTax="112.753125">
            [System.Xml.Serialization.XmlElement("Total")]
            public Total Total { get; set; }

            //<HotelReservationIDs>
            //    <HotelReservationID ResID_Value="..." ResID_Date="2018-08-28T12:48:00" />
            [System.Xml.Serialization.XmlArray("HotelReservationIDs")]
            [System.Xml.Serialization.XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }

            //<Profiles>
            //  <ProfileInfo>
            [System.Xml.Serialization.XmlArray("Profiles")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ProfileInfoBesteller), ElementName = "ProfileInfo")]
            public List<ProfileInfoBesteller> List_ProfileInfo { get; set; }

            //<GuestCounts IsPerRoom="true">
            //  <GuestCount Count="1" AgeQualifyingCode="10" Age="0" />
            [System.Xml.Serialization.XmlArray("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            //<DepositPayments>
            //  <GuaranteePayment GuaranteeType="Deposit">
            [System.Xml.Serialization.XmlElement("DepositPayments")]
            public DepositPayments DepositPayments { get; set; }
        }

        /// <summary>
        /// Wraps a single GuaranteePayment. There is no constructor, so the reference starts null.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "DepositPayments")]
        public class DepositPayments
        {
            //    <DepositPayments>
            //        <GuaranteePayment GuaranteeType="Deposit">
            [System.Xml.Serialization.XmlElement("GuaranteePayment")]
            public GuaranteePayment GuaranteePayment { get; set; }
        }

        /// <summary>
        /// One deposit or guarantee payment, with GuaranteeType kept as text such as Deposit.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "GuaranteePayment")]
        public class GuaranteePayment
        {
            /// <summary>
            /// Creates nothing, so AmountPercent and Description stay null until read or set, and
            /// serializing leaves null members out.
            /// </summary>
            public GuaranteePayment()
            {
            }

            //    <DepositPayments>
            //        <GuaranteePayment GuaranteeType="Deposit">
            [System.Xml.Serialization.XmlAttribute("GuaranteeType")]
            public string sGarantieTyp { get; set; }

            //            <AmountPercent Amount="18.902060" Currency="EUR" DecimalPlaces="2" />
            [System.Xml.Serialization.XmlElement("AmountPercent")]
            public AmountPercent AmountPercent { get; set; }

            //            <Description>
            //                <Text>...</Text>
            [System.Xml.Serialization.XmlElement("Description")]
            public Description Description { get; set; }
        }

        /// <summary>
        /// Amount block of a GuaranteePayment. Its currency is mapped from a Currency attribute,
        /// not CurrencyCode as in Total, Taxes and KommissionInfo, so XML using CurrencyCode here
        /// leaves sWaehrung null.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "AmountPercent")]
        public class AmountPercent
        {
            //            <AmountPercent Amount="18.902060" Currency="EUR" DecimalPlaces="2" />
            [System.Xml.Serialization.XmlAttribute("Amount")]
            public string sBetrag { get; set; }

            [System.Xml.Serialization.XmlAttribute("Currency")]
            public string sWaehrung { get; set; }

            /// <summary>
            /// Text only; it does not round sBetrag, which can hold values like 18.902060.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }
        }

        /// <summary>
        /// Description with a Text child, as used under GuaranteePayment.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Description")]
        public class Description
        {
            //            <Description>
            //                  <Text>...</Text>
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }
        }

        // Guarantee
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Guarantee")]
        public class Guarantee
        {
            public Guarantee()
            {
                // Only the GuaranteesAccepted list is mapped, so the GuaranteeCode attribute from
                // the sample has no property and is not kept. The list is created so it is empty,
                // not null, when absent.
                this.List_GuaranteeAccepted = new List<GuaranteeAccepted>();
            }

            //<Guarantee GuaranteeCode="CC">
            //    <GuaranteesAccepted>
            //        <GuaranteeAccepted>
            [System.Xml.Serialization.XmlArray("GuaranteesAccepted")]
            [System.Xml.Serialization.XmlArrayItem(typeof(GuaranteeAccepted), ElementName = "GuaranteeAccepted")]
            public List<GuaranteeAccepted> List_GuaranteeAccepted { get; set; }
        }

        // GuaranteeAccepted
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "GuaranteeAccepted")]
        public class GuaranteeAccepted
        {
            public GuaranteeAccepted()
            {
                // Pre-created, so GuaranteeAccepted.PaymentCard is non-null after construction
                // while its fields start null.
                this.PaymentCard = new PaymentCard();
            }

            //<Guarantee GuaranteeCode="CC">
            //    <GuaranteesAccepted>
            //        <GuaranteeAccepted>
            [System.Xml.Serialization.XmlElement("PaymentCard")]
            public PaymentCard PaymentCard { get; set; }
        }

        // PaymentCard
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "PaymentCard")]
        public class PaymentCard
        {
            //<Guarantee GuaranteeCode="CC">
            //    <GuaranteesAccepted>
            //        <GuaranteeAccepted>
            //            <PaymentCard CardCode="DC" CardNumber="..." SeriesCode="000" ExpireDate="0119">
            //                <CardHolderName>...</CardHolderName>
            [System.Xml.Serialization.XmlAttribute("CardCode")]
            public string sCardCode { get; set; }

            /// <summary>
            /// The card fields are plain strings that keep the sent text with no format check, and
            /// ExpireDate is not parsed into a date.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("CardNumber")]
            public string sCardNumber { get; set; }

            [System.Xml.Serialization.XmlAttribute("SeriesCode")]
            public string sSeriesCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("ExpireDate")]
            public string sExpireDate { get; set; }

            /// <summary>
            /// CardHolderName is a child element, unlike the other card fields, which are
            /// attributes.
            /// </summary>
            [System.Xml.Serialization.XmlElement("CardHolderName")]
            public string sCardHolderName { get; set; }
        }

        // HotelReservationID
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "HotelReservationID")]
        public class HotelReservationID
        {
            //<HotelReservationIDs>
            //    <HotelReservationID ResID_Value="..." ResID_Date="2018-08-28T12:48:00" />
            [System.Xml.Serialization.XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            //<HotelReservationIDs>
            //    <HotelReservationID ResID_Value="..." ResID_Date="2018-08-28T12:48:00" />
            [System.Xml.Serialization.XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }
        }

        // Besteller
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "ProfileInfo")]
        public class ProfileInfoBesteller
        {
            /// <summary>
            /// The booker's ProfileInfo under ResGlobalInfo. It is shaped like the guest chain but
            /// ends in CustomerBesteller, and Profile is created so the chain starts non-null.
            /// </summary>
            public ProfileInfoBesteller()
            {
                this.Profile = new ProfileBesteller();
            }

            //<Profiles>
            //    <ProfileInfo>
            [System.Xml.Serialization.XmlElement("Profile")]
            public ProfileBesteller Profile { get; set; }
        }

        /// <summary>
        /// Booker profile with only Customer mapped.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Profile")]
        public class ProfileBesteller
        {
            public ProfileBesteller()
            {
                this.Customer = new CustomerBesteller();
            }

            //<Profiles>
            //    <ProfileInfo>
            //        <Profile ProfileType="1">
            [System.Xml.Serialization.XmlElement("Customer")]
            public CustomerBesteller Customer { get; set; }
        }

        /// <summary>
        /// Booker customer: name, phone, email and address.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Customer")]
        public class CustomerBesteller
        {
            /// <summary>
            /// PersonName, Telephone and Address are created here, but sEmail is a plain string and
            /// stays null when Email is absent.
            /// </summary>
            public CustomerBesteller()
            {
                this.PersonName = new PersonNameBesteller();
                this.Telephone = new Telephone();
                this.Address = new Address();
            }

            //<Profiles>
            //    <ProfileInfo>
            //        <Profile ProfileType="1">
            //            <Customer>
            [System.Xml.Serialization.XmlElement("PersonName")]
            public PersonNameBesteller PersonName { get; set; }

            //            <Telephone PhoneNumber="..." />
            [System.Xml.Serialization.XmlElement("Telephone")]
            public Telephone Telephone { get; set; }

            //            <Email>...</Email>
            [System.Xml.Serialization.XmlElement("Email")]
            public string sEmail { get; set; }

            //            <Address>
            [System.Xml.Serialization.XmlElement("Address")]
            public Address Address { get; set; }
        }

        /// <summary>
        /// Booker name. It has the same shape as PersonNameGast but is a separate class, so a
        /// change to one does not affect the other.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "PersonName")]
        public class PersonNameBesteller
        {
            //<Profiles>
            //    <ProfileInfo>
            //        <Profile ProfileType="1">
            //            <Customer>
            //              <PersonName>
            //                  <GivenName>...</GivenName>
            [System.Xml.Serialization.XmlElement("GivenName")]
            public string sVorname { get; set; }

            //                  <Surname>...</Surname>
            [System.Xml.Serialization.XmlElement("Surname")]
            public string sNachname { get; set; }
        }

        /// <summary>
        /// PhoneNumber attribute kept as text, with whatever formatting was sent.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Telephone")]
        public class Telephone
        {
            //            <Telephone PhoneNumber="..." />
            [System.Xml.Serialization.XmlAttribute("PhoneNumber")]
            public string sTelefonnummer { get; set; }
        }

        /// <summary>
        /// Postal address. AddressLine, CityName, PostalCode and CompanyName are child elements,
        /// each mapped to one string.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "Address")]
        public class Address
        {
            public Address()
            {
                // Pre-created, so Address.Land is non-null and only its sCode can be null.
                this.Land = new Land();
            }

            //<Profiles>
            //    <ProfileInfo>
            //        <Profile ProfileType="1">
            //            <Customer>
            //              <PersonName>...</PersonName>
            //           </Customer>
            //           <Address>
            //              <AddressLine>...</AddressLine>
            [System.Xml.Serialization.XmlElement("AddressLine")]
            public string sAdresse { get; set; }

            //              <CityName>...</CityName>
            [System.Xml.Serialization.XmlElement("CityName")]
            public string sOrt { get; set; }

            //              <PostalCode>...</PostalCode>
            [System.Xml.Serialization.XmlElement("PostalCode")]
            public string sPlz { get; set; }

            //              <CompanyName>nicht gesetzt</CompanyName>
            [System.Xml.Serialization.XmlElement("CompanyName")]
            public string sFirma { get; set; }

            //              <CountryName Code="DE" />
            //          </Address>
            [System.Xml.Serialization.XmlElement("CountryName")]
            public Land Land { get; set; }
        }

        /// <summary>
        /// CountryName with only the Code attribute, such as DE. Any text inside the element is not
        /// mapped.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlRoot(ElementName = "CountryName")]
        public class Land
        {
            //<CountryName Code="DE" />
            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }
        }
    }
}
