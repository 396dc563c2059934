/*
 * Defines the XML shapes exchanged with the Feratel DSI interface for mapping data.
 * FeratelMappingsRequest is written as a FeratelDsiRQ document and FeratelMappingsResponse is read
 * back from FeratelDsiRS, both in the deskline DSI namespace. The response nests one
 * ServiceProvider, its Service entries and their Product entries. These carry their values mostly
 * as string attributes, so values arrive as raw text and any conversion to numbers or flags is
 * left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// The root name and namespace must match the returned document exactly, or XmlSerializer
    /// rejects it while deserializing.
    /// </summary>
    [Serializable, XmlRootAttribute(ElementName = "FeratelDsiRS", Namespace = "http://interface.deskline.net/DSI/XSD")]
    public class FeratelMappingsResponse
    {
        [XmlElement]
        public MappingResult MappingResult { get; set; }
    }

    [Serializable, XmlRootAttribute()]
    public class MappingResult
    {
        [XmlElement]
        public ServiceProvider ServiceProvider { get; set; }
    }

    [Serializable, XmlRootAttribute()]
    public class ServiceProvider
    {
        [XmlAttribute]
        public string HotelCode { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string DBCode { get; set; }

        [XmlAttribute]
        public string AddressName { get; set; }

        [XmlAttribute]
        public string Address1 { get; set; }

        [XmlAttribute]
        public string ZipCode { get; set; }

        [XmlAttribute]
        public string City { get; set; }

        [XmlAttribute]
        public string Email { get; set; }

        [XmlAttribute]
        public string Organisation { get; set; }

        [XmlAttribute]
        public string Active { get; set; }

        [XmlAttribute]
        public string CheckAvailabilityChange { get; set; }

        [XmlAttribute]
        public string AvailabilityChangeDays { get; set; }

        [XmlAttribute]
        public string UseIndividualPaymentCancellationPolicy { get; set; }

        /// <summary>
        /// XmlElement on a list writes and reads each Service as a repeated element directly under
        /// ServiceProvider, with no wrapping element.
        /// </summary>
        [XmlElement]
        public List<Service> Service { get; set; }
    }

    [Serializable, XmlRootAttribute()]
    public class Service
    {
        [XmlAttribute]
        public string MappingCode { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public string Active { get; set; }

        [XmlAttribute]
        public string UseAvailability { get; set; }

        /// <summary>
        /// Products likewise appear as repeated Product elements directly inside their Service.
        /// </summary>
        [XmlElement]
        public List<Product> Product { get; set; }
    }

    [Serializable, XmlRootAttribute()]
    public class Product
    {
        [XmlAttribute]
        public string MappingCode { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// The only attribute here that is not a string: it is parsed as xs:boolean, so values
        /// other than true, false, 1 or 0 make deserialization fail.
        /// </summary>
        [XmlAttribute]
        public Boolean Active { get; set; }

        [XmlAttribute]
        public string MinOccupancy { get; set; }

        [XmlAttribute]
        public string MaxOccupancy { get; set; }

        [XmlAttribute]
        public string StandardOccupancy { get; set; }

        [XmlAttribute]
        public string PriceRule { get; set; }

        [XmlAttribute]
        public string Nights { get; set; }

        [XmlAttribute]
        public string StandardMealCode { get; set; }

        [XmlAttribute]
        public string UseMinStayOnlyFromArrivalDay { get; set; }
    }

    [Serializable, XmlRootAttribute("FeratelDsiRQ", Namespace = "http://interface.deskline.net/DSI/XSD")]
    public class FeratelMappingsRequest
    {
        [XmlElement("MappingRequest")]
        public MappingRequest MappingRequest { get; set; }
    }

    [Serializable, XmlRootAttribute("MappingRequest")]
    public class MappingRequest
    {
        /// <summary>
        /// XmlSerializer leaves out attributes whose string is null, so only the properties that
        /// are set appear in the written request.
        /// </summary>
        [XmlAttribute("AgentDutyCode")]
        public string AgentDutyCode { get; set; }

        [XmlAttribute("FilterType")]
        public string FilterType { get; set; }

        [XmlAttribute("Filter")]
        public string Filter { get; set; }
    }
}
