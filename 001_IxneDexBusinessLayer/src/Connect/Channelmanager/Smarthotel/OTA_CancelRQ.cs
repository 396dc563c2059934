namespace IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The OTA_CancelRQ Class.
    /// </summary>
    public class OTA_CancelRQ
    {
        #region Construktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="OTA_CancelRQ"/> class.
        /// </summary>
        public OTA_CancelRQ()
        {
        }

        #endregion

        /// <summary>
        /// OTA Request Cancallation Class.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_CancelRQ")]
        public class AnfrageStornierung
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AnfrageStornierung"/> class.
            /// </summary>
            public AnfrageStornierung()
            {
                // Both the UniqueID and POS children, together with their nested Source,
                // RequestorID, TPA_Extensions and HotelInfo objects, are created up front, so
                // callers can assign attributes without null checks.
                this.UniqueID = new UniqueID();
                this.POS = new POS();
            }

            #region Objects

            /// <summary>
            /// Gets or sets the object UniqueID.
            /// </summary>
            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            /// <summary>
            /// Gets or sets the object POS.
            /// </summary>
            [XmlElement("POS")]
            public POS POS { get; set; }

            #endregion

            #region Attribute

            /// <summary>
            /// Gets or sets the RequestCancellation EchoToken.
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string sEchoToken
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the RequestCancellation PrimaryLangID.
            /// </summary>
            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the RequestCancellation Target.
            /// </summary>
            [XmlAttribute("Target")]
            public string sTarget
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the RequestCancellation TimeStamp.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the RequestCancellation Version.
            /// </summary>
            [XmlAttribute("Version")]
            public string sVersion
            {
                get;
                set;
            }
            #endregion
        }

        /// <summary>
        /// The POS Class.
        /// </summary>
        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="POS"/> class.
            /// </summary>
            public POS()
            {
                this.Source = new Source();
            }

            #region Objects

            /// <summary>
            /// Gets or sets the object Source.
            /// </summary>
            [XmlElement("Source")]
            public Source Source { get; set; }

            #endregion
        }

        /// <summary>
        /// The Source Class.
        /// </summary>
        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Source"/> class.
            /// </summary>
            public Source()
            {
                this.RequestorID = new RequestorID();
            }

            #region Attribute

            /// <summary>
            /// Gets or sets the Source AgentDutyCode.
            /// </summary>
            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode
            {
                get;
                set;
            }

            #endregion

            #region Objects

            /// <summary>
            /// Gets or sets the object RequestorID.
            /// </summary>
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }

            #endregion
        }

        /// <summary>
        /// The Requestor Class.
        /// </summary>
        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            #region Attribute

            /// <summary>
            /// Gets or sets the RequestorId Id.
            /// </summary>
            [XmlAttribute("ID")]
            public string sID
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the RequestorId MessagePassword.
            /// </summary>
            [XmlAttribute("MessagePassword")]
            public string sMessagePassword
            {
                get;
                set;
            }
            #endregion
        }

        /// <summary>
        /// The UniqueID Class.
        /// </summary>
        [Serializable]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="UniqueID"/> class.
            /// </summary>
            public UniqueID()
            {
                // Because the extension object always exists, an empty TPA_Extensions element is
                // written unless this is set to null.
                this.TPA_Extensions = new TPA_Extensions();
            }

            #region Objects

            /// <summary>
            /// Gets or sets the object TPA_Extensions.
            /// </summary>
            [XmlElement("TPA_Extensions")]
            public TPA_Extensions TPA_Extensions { get; set; }

            #endregion

            #region Attribute

            /// <summary>
            /// Gets or sets the UniqueID Id.
            /// </summary>
            [XmlAttribute("ID")]
            public string sID
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the UniqueID IdContext.
            /// </summary>
            [XmlAttribute("ID_Context")]
            public string sID_Context
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the UniqueID Type.
            /// </summary>
            [XmlAttribute("Type")]
            public string sType
            {
                get;
                set;
            }
            #endregion
        }

        /// <summary>
        /// The TPA_Extension Class.
        /// </summary>
        [Serializable]
        [XmlRoot("TPA_Extensions")]
        public class TPA_Extensions
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TPA_Extensions"/> class.
            /// </summary>
            public TPA_Extensions()
            {
                // The hotel code is carried inside the cancellation's UniqueID extension rather
                // than as a top-level element.
                this.HotelInfo = new HotelInfo();
            }

            #region Objects

            /// <summary>
            /// Gets or sets the object HotelInfo.
            /// </summary>
            [XmlElement("HotelInfo")]
            public HotelInfo HotelInfo { get; set; }

            #endregion
        }

        /// <summary>
        /// The HotelInfo Class.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelInfo")]
        public class HotelInfo
        {
            #region Attribute

            /// <summary>
            /// Gets or sets the HotelInfo HotelCode.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string sHotelCode
            {
                get;
                set;
            }
            #endregion
        }
    }
}
