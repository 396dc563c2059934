/*
 * Defines the XML shapes used to serialize an ImWeb request that sets room availability and rates:
 * a Daten root holding one authentication block and a list of periods. Authentication keeps
 * credentials in plain string fields and exposes them to XmlSerializer through CDATA-wrapped
 * properties, so their text is written inside CDATA sections instead of being escaped. Each Period
 * targets one room category over a start-to-end range. Its id and range are attributes, while
 * quantities, prices and stay limits are string elements formatted by the caller.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.ImWeb
{
    public class hotel_availability_rates_set_rq
    {
        public hotel_availability_rates_set_rq() { }

        //Element Root-Node
        [Serializable]
        [XmlRoot(ElementName = "hotel_availability_rates_set_rq", Namespace = "https://zimmer.im-web.de/Schnittstellen/xmlschema")]
        public class Daten
        {
            /// <summary>
            /// Both members are created up front, so a caller can fill in credentials and add
            /// periods without null checks, and an unfilled request still serializes an
            /// authentication element and an empty periods wrapper.
            /// </summary>
            public Daten()
            {
                Authentication = new hotel_availability_rates_set_rq.Authentication();

                List_Period = new List<hotel_availability_rates_set_rq.Period>();
            }

            [XmlElement("authentication")]
            public Authentication Authentication { get; set; }

            /// <summary>
            /// Serializes as a periods element wrapping one period element per list entry.
            /// </summary>
            [XmlArray("periods")]
            [XmlArrayItem(typeof(Period), ElementName = "period")]
            public List<Period> List_Period { get; set; }
        }

        [Serializable]
        [XmlRoot("authentication")]
        public class Authentication
        {
            /// <summary>
            /// XmlIgnore keeps the raw string out of the output; only the CDATA property below is
            /// written or read.
            /// </summary>
            [XmlIgnore]
            public string sCdataCompany;

            [XmlElement("company")]
            public System.Xml.XmlCDataSection Company
            {
                // A new XmlDocument is built on every read only to create the CDATA node, so the
                // serializer always writes the string field's current value.
                get
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                    return doc.CreateCDataSection(sCdataCompany);
                }
                // On deserialization the CDATA text is copied back into the plain string field.
                set
                {
                    this.sCdataCompany = value.Value;
                }
            }

            [XmlIgnore]
            public string sCdataUser;

            [XmlElement("user")]
            public System.Xml.XmlCDataSection User
            {
                get
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                    return doc.CreateCDataSection(sCdataUser);
                }
                set
                {
                    this.sCdataUser = value.Value;
                }
            }

            [XmlIgnore]
            public string sCdataPassword;

            [XmlElement("password")]
            public System.Xml.XmlCDataSection Password
            {
                get
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                    return doc.CreateCDataSection(sCdataPassword);
                }
                set
                {
                    this.sCdataPassword = value.Value;
                }
            }

            [XmlIgnore]
            public string sCdataAccessToken;

            [XmlElement("access_token")]
            public System.Xml.XmlCDataSection AccessToken
            {
                get
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                    return doc.CreateCDataSection(sCdataAccessToken);
                }
                set
                {
                    this.sCdataAccessToken = value.Value;
                }
            }
        }

        [Serializable]
        [XmlRoot("period")]
        public class Period
        {
            /// <summary>
            /// As a non-nullable int, this attribute is always written, as 0 when it has not been
            /// set.
            /// </summary>
            [XmlAttribute("room_category_id")]
            public Int32 iRoomCategoryId { get; set; }

            [XmlAttribute("start")]
            public string sStart { get; set; }

            [XmlAttribute("end")]
            public string sEnde { get; set; }

            [XmlAttribute("rate_type")]
            public string sRateType { get; set; }

            /// <summary>
            /// These values are strings, so the caller controls number and date formatting;
            /// XmlSerializer leaves null ones out of the output.
            /// </summary>
            [XmlElement("room_quantity")]
            public string sRoomQuantity { get; set; }

            [XmlElement("room_quantity_in_rate")]
            public string sRoomQuantityInRate { get; set; }

            [XmlElement("rate")]
            public string sRate { get; set; }

            [XmlElement("rate_single_occupancy")]
            public string sRateSingleOccupancy { get; set; }

            [XmlElement("surcharge_extra_bed_pp")]
            public string sSurchargeExtraBed { get; set; }

            [XmlElement("minimum_stay")]
            public string sMinimumStay { get; set; }

            [XmlElement("minimum_stay_through")]
            public string sMinimumStayThrough { get; set; }

            [XmlElement("maximum_stay")]
            public string sMaximumStay { get; set; }

            [XmlElement("maximum_stay_through")]
            public string sMaximumStayThrough { get; set; }

            [XmlElement("exact_stay")]
            public string sExactStay { get; set; }

            [XmlElement("exact_stay_through")]
            public string sExactStayThrough { get; set; }

            [XmlElement("arrival_day")]
            public string sAnreise { get; set; }

            [XmlElement("departure_day")]
            public string sAbreise { get; set; }
        }
    }
}
