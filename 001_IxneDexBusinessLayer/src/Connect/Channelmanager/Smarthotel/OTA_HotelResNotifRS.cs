namespace IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The OTA_HotelResNotifRS Class.
    /// </summary>
    public class OTA_HotelResNotifRS
    {
        #region Construktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="OTA_HotelResNotifRS"/> class.
        /// </summary>
        public OTA_HotelResNotifRS()
        {
        }

        #endregion

        /// <summary>
        /// OTA Answer Class.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelResNotifRS")]
        public class AntwortReservierungen
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AntwortReservierungen"/> class.
            /// </summary>
            public AntwortReservierungen()
            {
                // Errors is not initialised and stays null unless the reply contains an Errors
                // element.
                this.HotelReservations = new List<HotelReservation>();
            }

            #region Objects

            /// <summary>
            /// Gets or sets the object Success.
            /// </summary>
            [XmlElement("Success")]
            public object Success { get; set; }

            /// <summary>
            /// Gets or sets the object Errors.
            /// </summary>
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> Errors { get; set; }

            /// <summary>
            /// Gets or sets the object HotelReservations.
            /// </summary>
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> HotelReservations { get; set; }

            #endregion
        }

        /// <summary>
        /// The Error Class
        /// </summary>
        [Serializable]
        [XmlRoot("Error")]
        public class Error
        {
            #region Objects

            /// <summary>
            /// Gets or sets the string Text.
            /// </summary>
            [XmlElement("Text")]
            public string Text { get; set; }

            /// <summary>
            /// Gets or sets the string Code.
            /// </summary>
            [XmlAttribute("Code")]
            public string Code { get; set; }

            #endregion
        }

        /// <summary>
        /// The Hotel Reservation Class.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="HotelReservation"/> class.
            /// </summary>
            public HotelReservation()
            {
                // Both children are pre-created, but the deserializer replaces them when the
                // elements are present in the reply.
                this.UniqueID = new UniqueID();
                this.ResGlobalInfo = new ResGlobalInfo();
            }

            #region Objects

            /// <summary>
            /// Gets or sets the object UniqueID.
            /// </summary>
            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            /// <summary>
            /// Gets or sets the object ResGlobalInfo.
            /// </summary>
            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }

            #endregion
        }

        /// <summary>
        /// The UniqueID Class.
        /// </summary>
        [Serializable]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            #region Attribute

            /// <summary>
            /// Gets or sets the UniqueID Type.
            /// </summary>
            [XmlAttribute("Type")]
            public string Type
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the UniqueID Id.
            /// </summary>
            [XmlAttribute("ID")]
            public string ID
            {
                get;
                set;
            }

            #endregion
        }

        /// <summary>
        /// The Res Global Info Class.
        /// </summary>
        [Serializable]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ResGlobalInfo"/> class.
            /// </summary>
            public ResGlobalInfo()
            {
                this.HotelReservationIDs = new List<HotelReservationID>();
            }

            #region Objects

            /// <summary>
            /// Gets or sets the object HotelReservationIDs.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> HotelReservationIDs { get; set; }

            #endregion
        }

        /// <summary>
        /// The HotelReservationID Class.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            #region Attribute

            /// <summary>
            /// Gets or sets the HotelReservationID ResIDType.
            /// </summary>
            [XmlAttribute("ResID_Type")]
            public byte ResID_Type
            {
                // Typed as byte, so a ResID_Type value that is not numeric, or that is outside 0
                // to 255, makes deserialization fail for the whole reply.
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the HotelReservationID ResIDValue.
            /// </summary>
            [XmlAttribute("ResID_Value")]
            public string ResID_Value
            {
                get;
                set;
            }
            #endregion
        }
    }
}
