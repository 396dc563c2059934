/*
 * Describes the OTA_HotelDescriptiveInfoRS reply that XmlSerializer writes. Two root classes share
 * that element name. AntwortKategorienHotel is the success reply: its HotelDescriptiveContent
 * entries carry room types under FacilityInfo/GuestRooms and hotel services under
 * TPA_Extensions/HotelInfo/HotelServices. AntwortKategorienHotelError holds only an Errors list.
 * Constructors create empty lists and child objects, so code filling the tree can add items
 * without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using IxneDex.BusinessLayer;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelDescriptiveInfoRS
    {
        #region AntwortKategorien
        /// <summary>
        /// Success reply root; it differs from AntwortKategorienHotelError only in its children,
        /// Success and HotelDescriptiveContents here and Errors there.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelDescriptiveInfoRS")]
        public class AntwortKategorienHotel
        {
            public AntwortKategorienHotel()
            {
                // The list starts empty rather than null, so XmlSerializer writes an empty
                // HotelDescriptiveContents element when nothing is added.
                HotelDescriptiveContents = new List<HotelDescriptiveContent>(); ;
            }

            /// <summary>
            /// Typed as object: when it is null, XmlSerializer leaves the Success element out of
            /// the reply.
            /// </summary>
            [XmlElement("Success")]
            public object Success { get; set; }

            /// <summary>
            /// Written as a HotelDescriptiveContents wrapper with one HotelDescriptiveContent child
            /// per list entry.
            /// </summary>
            [XmlArray("HotelDescriptiveContents")]
            [XmlArrayItem(typeof(HotelDescriptiveContent), ElementName = "HotelDescriptiveContent")]
            public List<HotelDescriptiveContent> HotelDescriptiveContents { get; set; }

            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelDescriptiveContent")]
        public class HotelDescriptiveContent
        {
            [XmlElement("FacilityInfo")]
            public FacilityInfo FacilityInfo { get; set; }

            [XmlElement("TPA_Extensions")]
            public TPA_Extensions TPA_Extensions { get; set; }
        }

        [Serializable]
        [XmlRoot("FacilityInfo")]
        public class FacilityInfo
        {
            public FacilityInfo()
            {
                // Empty by default, which writes an empty GuestRooms element when no rooms are
                // added.
                GuestRooms = new List<GuestRoom>();
            }

            [XmlArray("GuestRooms")]
            [XmlArrayItem(typeof(GuestRoom), ElementName = "GuestRoom")]
            public List<GuestRoom> GuestRooms { get; set; }
        }

        [Serializable]
        [XmlRoot("GuestRoom")]
        public class GuestRoom
        {
            public GuestRoom()
            {
                TypeRoom = new TypeRoom();
            }

            [XmlElement("TypeRoom")]
            public TypeRoom TypeRoom { get; set; }

            [XmlAttribute("Code")]
            public int Code { get; set; }
        }

        [Serializable]
        [XmlRoot("TypeRoom")]
        public class TypeRoom
        {
            [XmlAttribute("Name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Wraps HotelInfo so the service list sits under TPA_Extensions/HotelInfo/HotelServices.
        /// </summary>
        [Serializable]
        [XmlRoot("TPA_Extensions")]
        public class TPA_Extensions
        {
            public TPA_Extensions()
            {
                HotelInfo = new HotelInfo();
            }

            [XmlElement("HotelInfo")]
            public HotelInfo HotelInfo { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelInfo")]
        public class HotelInfo
        {
            public HotelInfo()
            {
                HotelServices = new List<Service>();
            }

            [XmlArray("HotelServices")]
            [XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> HotelServices { get; set; }
        }

        [Serializable]
        [XmlRoot("Service")]
        public class Service
        {
            public Service()
            {
                ServiceDetails = new ServiceDetails();
            }

            [XmlElement("ServiceDetails")]
            public ServiceDetails ServiceDetails { get; set; }

            [XmlAttribute("ID")]
            public string ID { get; set; }

            [XmlAttribute("ServiceInventoryCode")]
            public string ServiceInventoryCode { get; set; }

            [XmlAttribute("ServiceStatusCode")]
            public string ServiceStatusCode { get; set; }

            [XmlAttribute("ServiceCategoryCode")]
            public string ServiceCategoryCode { get; set; }

            [XmlAttribute("ServicePricingType")]
            public string ServicePricingType { get; set; }

            [XmlAttribute("Inclusive")]
            public bool Inclusive { get; set; }

            [XmlAttribute("Sort")]
            public string Sort { get; set; }
        }

        [Serializable]
        [XmlRoot("ServiceDetails")]
        public class ServiceDetails
        {
            public ServiceDetails()
            {
                ServiceNames = new List<ServiceName>();
                ServiceDescriptions = new List<ServiceDescription>();
                MultimediaDescriptions = new List<MultimediaDescription>();
            }

            [XmlArray("ServiceNames")]
            [XmlArrayItem(typeof(ServiceName), ElementName = "ServiceName")]
            public List<ServiceName> ServiceNames { get; set; }

            [XmlArray("ServiceDescriptions")]
            [XmlArrayItem(typeof(ServiceDescription), ElementName = "ServiceDescription")]
            public List<ServiceDescription> ServiceDescriptions { get; set; }

            [XmlArray("MultimediaDescriptions")]
            [XmlArrayItem(typeof(MultimediaDescription), ElementName = "MultimediaDescription")]
            public List<MultimediaDescription> MultimediaDescriptions { get; set; }
        }

        [Serializable]
        [XmlRoot("ServiceName")]
        public class ServiceName
        {
            [XmlAttribute("Language")]
            public string Language { get; set; }

            [XmlText]
            public string Value { get; set; }
        }

        [Serializable]
        [XmlRoot("ServiceDescription")]
        public class ServiceDescription
        {
            [XmlText]
            public string Text { get; set; }

            [XmlAttribute("Language")]
            public string Language { get; set; }
        }

        [Serializable]
        [XmlRoot("MultimediaDescription")]
        public class MultimediaDescription
        {
            public MultimediaDescription()
            {
                ImageItems = new List<ImageItem>();
            }

            [XmlArray("ImageItems")]
            [XmlArrayItem(typeof(ImageItem), ElementName = "ImageItem")]
            public List<ImageItem> ImageItems { get; set; }
        }

        [Serializable]
        [XmlRoot("ImageItem")]
        public class ImageItem
        {
            [XmlAttribute("ImageFormat")]
            public string ImageFormat { get; set; }

            [XmlAttribute("URL")]
            public string URL { get; set; }
        }
        #endregion

        #region AntwortKategorienError
        [Serializable]
        [XmlRoot("OTA_HotelDescriptiveInfoRS")]
        public class AntwortKategorienHotelError
        {
            public AntwortKategorienHotelError()
            {
                // An empty list still writes an empty Errors element when no error is added.
                List_Error = new List<Error>();
            }

            #region Attributes
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            #endregion

            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }
        }

        [Serializable]
        [XmlRoot("Error")]
        public class Error
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlText]
            public string sText { get; set; }
        }
        #endregion
    }
}
