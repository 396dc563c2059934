/*
 * Data shapes for a receiving portal interface: name-to-mapping lists, classes bound by
 * XmlSerializer to two OTA 2003/05 responses, and a settings object for the link. KurzurlaubZimmer
 * reads hotel descriptive info: each HotelDescriptiveContent holds guest rooms under FacilityInfo
 * and services under HotelInfo. KurzurlaubAngebote reads rate plans, each with a name and text
 * description. Every XML value stays a string, so any parsing of counts, amounts or flags is left
 * to the caller.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Arrangements;
using IxneDex.Translation.Admin;

#endregion

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    public class KurzurlaubMappings
    {
        /// <summary>
        /// The three lists start empty so callers can Add without null checks. The public setters
        /// can still replace them, and can set them to null.
        /// </summary>
        public KurzurlaubMappings()
        {
            List_Kategorien = new List<KurzurlaubMapping>();
            List_Angebote = new List<KurzurlaubMapping>();
            List_Extraleistungen = new List<KurzurlaubMapping>();
        }

        public List<KurzurlaubMapping> List_Kategorien { get; set; }
        public List<KurzurlaubMapping> List_Angebote { get; set; }
        public List<KurzurlaubMapping> List_Extraleistungen { get; set; }
    }
    
    /// <summary>
    /// A bare pair of mapping code and display name with no validation, so empty or duplicate
    /// entries are kept as given.
    /// </summary>
    public class KurzurlaubMapping
    {
        public string sMapping { get; set; }
        public string sName { get; set; }
    }

    /// <summary>
    /// The OTA namespace sits on this root, so a document whose root element lacks it fails to
    /// deserialize with this type. The header attributes are the same as on KurzurlaubAngebote.
    /// </summary>
    [Serializable]
    [XmlRoot("OTA_HotelDescriptiveInfoRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
    public class KurzurlaubZimmer
    {
        [XmlAttribute("EchoToken")]
        public string EchoToken { get; set; }

        [XmlAttribute("PrimaryLangID")]
        public string PrimaryLangID { get; set; }

        [XmlAttribute("TimeStamp")]
        public string TimeStamp { get; set; }

        [XmlAttribute("Target")]
        public string Target { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }

        /// <summary>
        /// With XmlSerializer, an absent Success element leaves null and an empty one yields an
        /// empty string, so callers should tell these apart when checking success.
        /// </summary>
        [XmlElement("Success")]
        public string Success { get; set; }

        /// <summary>
        /// XmlArray expects a HotelDescriptiveContents wrapper around HotelDescriptiveContent
        /// items. If the wrapper is missing, the list stays null rather than empty.
        /// </summary>
        [XmlArray("HotelDescriptiveContents")]
        [XmlArrayItem(typeof (HotelDescriptiveContent), ElementName = "HotelDescriptiveContent")]
        public List<HotelDescriptiveContent> HotelDescriptiveContents { get; set; }
    }

    /// <summary>
    /// XmlRoot on nested types only applies when the type is deserialized on its own; inside the
    /// response, XmlArrayItem and XmlElement set the element names.
    /// </summary>
    [Serializable]
    [XmlRoot("HotelDescriptiveContent")]
    public class HotelDescriptiveContent
    {
        [XmlAttribute("HotelCode")]
        public string HotelCode { get; set; }

        [XmlAttribute("HotelName")]
        public string HotelName { get; set; }

        [XmlElement("FacilityInfo")]
        public FacilityInfo FacilityInfo { get; set; }

        [XmlElement("HotelInfo")]
        public HotelInfo HotelInfo { get; set; }
    }

    [Serializable]
    [XmlRoot("HotelInfo")]
    public class HotelInfo
    {
        [XmlArray("Services")]
        [XmlArrayItem(typeof(Service), ElementName = "Service")]
        public List<Service> Services { get; set; }

    }

    [Serializable]
    [XmlRoot("Service")]
    public class Service
    {
        [XmlAttribute("ID")]
        public string Id { get; set; }

        [XmlAttribute("Code")]
        public string Code { get; set; }

        [XmlAttribute("CodeDetail")]
        public string CodeDetail { get; set; }

        [XmlAttribute("ServiceName")]
        public string ServiceName { get; set; }

        [XmlAttribute("ServicePricingType")]
        public string ServicePricingType { get; set; }

        /// <summary>
        /// AmountAfterTax, CurrencyCode and DecimalPlaces are kept as raw attribute text, with no
        /// conversion to a number.
        /// </summary>
        [XmlAttribute("AmountAfterTax")]
        public string AmountAfterTax { get; set; }

        [XmlAttribute("CurrencyCode")]
        public string CurrencyCode { get; set; }

        [XmlAttribute("DecimalPlaces")]
        public string DecimalPlaces { get; set; }

        [XmlElement("DescriptiveText")]
        public string DescriptiveText { get; set; }

    }

    [Serializable]
    [XmlRoot("FacilityInfo")]
    public class FacilityInfo
    {
        [XmlArray("GuestRooms")]
        [XmlArrayItem(typeof(GuestRoom), ElementName = "GuestRoom")]
        public List<GuestRoom> GuestRooms { get; set; }
    }

    [Serializable]
    [XmlRoot("GuestRoom")]
    public class GuestRoom
    {
        /// <summary>
        /// Quantity and NumberOfUnits are strings, so non-numeric or missing values pass through
        /// unchecked.
        /// </summary>
        [XmlAttribute("Code")]
        public string Code { get; set; }

        [XmlAttribute("Quantity")]
        public string Quantity { get; set; }

        [XmlAttribute("RoomTypeName")]
        public string RoomTypeName { get; set; }

        [XmlAttribute("NumberOfUnits")]
        public string NumberOfUnits { get; set; }
    }

    /// <summary>
    /// Root for OTA_HotelRatePlanRS. Its header attributes and Success element behave as in
    /// KurzurlaubZimmer.
    /// </summary>
    [Serializable]
    [XmlRoot("OTA_HotelRatePlanRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
    public class KurzurlaubAngebote
    {
        [XmlAttribute("EchoToken")]
        public string EchoToken { get; set; }

        [XmlAttribute("PrimaryLangID")]
        public string PrimaryLangID { get; set; }

        [XmlAttribute("TimeStamp")]
        public string TimeStamp { get; set; }

        [XmlAttribute("Target")]
        public string Target { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }

        [XmlElement("Success")]
        public string Success { get; set; }

        [XmlArray("RatePlans")]
        [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
        public List<RatePlan> RatePlans { get; set; }

    }

    [Serializable]
    [XmlRoot("RatePlan")]
    public class RatePlan
    {
        [XmlAttribute("RatePlanID")]
        public string RatePlanID { get; set; }

        [XmlAttribute("RatePlanCode")]
        public string RatePlanCode { get; set; }

        /// <summary>
        /// The XML element name is Description, not the property name, because XmlElement overrides
        /// it.
        /// </summary>
        [XmlElement("Description")]
        public RatePlanDescription RatePlanDescription { get; set; }

    }

    [Serializable]
    [XmlRoot("Description")]
    public class RatePlanDescription
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlElement("Text")]
        public string Text { get; set; }
    }

    /// <summary>
    /// Interface settings object built on MappingListen. The Display attributes take their labels
    /// from the Beschriftung resources by key. Id and sHotelId have no Display attribute.
    /// </summary>
    public class Kurzurlaub : MappingListen
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "HotelId", ResourceType = typeof (Beschriftung))]
        public string sHotelIdKurzurlaub { get; set; }

        [Display(Name = "Verfuegbarkeiten", ResourceType = typeof (Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }

        [Display(Name = "Reservierungen", ResourceType = typeof(Beschriftung))]
        public bool bReservierungen { get; set; }

        /// <summary>
        /// No constructor initializes List_Verfuegbarkeiten or List_Arrangement, so both stay null
        /// until they are assigned.
        /// </summary>
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }

        public List<ArrangementDaten> List_Arrangement { get; set; }
    }
}
