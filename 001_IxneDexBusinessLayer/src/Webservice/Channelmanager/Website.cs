/*
 * XML serialization shapes for a channel-manager web service. The request type is serialized as a
 * `<Website>` document carrying credentials, per-room-type daily rates and availability, a start
 * date, a length and a function code. The two response containers hold the matching
 * deserialization targets: one for function 1 and one for functions 3 and 5. Every value is
 * carried as a raw string, so callers format numbers and dates before serializing and parse them
 * after deserializing. Constructors pre-create lists and child objects so callers can fill them
 * without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    /// <summary>
    /// This outer class only groups the request types. Its nested Kategorie, Date and StartDate
    /// share names with types in the response containers, so code outside this class must qualify
    /// them.
    /// </summary>
    public class Website
    {
        #region DatenChannelmanager

        /// <summary>
        /// Root of the outgoing request, written as `&lt;Website&gt;`. XmlSerializer writes the
        /// attributes first, then the elements in declaration order: RoomType entries, StartDate,
        /// Length, Function. That matches the sample above, so reordering these properties changes
        /// the output order.
        /// </summary>
        [Serializable]
        [XmlRoot("Website")]
        public class DatenChannelmanager
        {
            #region "Funktionsbeschreibung"
            /*
            <?xml version="1.0" encoding="UTF-8"?>
             <!-- uniqueID, type must be present -->
             <Website Name="BatchUsername" UserName="HOTEL_ID" Password="PASSWORD">
             <RoomType Code="44444">
                <Date>
                   <Rate>100</Rate>
                   <Avail>4</Avail>
                   <MLOS>2</MLOS>
                   <Breakfast/>
                   <RoomRateByOccupancy Single="50" Double="100" />
                </Date>
                <Date>
                   <Rate>200</Rate>
                   <Avail>5</Avail>
                   <MLOS>2</MLOS>
                   <Breakfast/>
                   <RoomRateByOccupancy Single="40" Double="200" />
                </Date>
             </RoomType>
             <StartDate Format="YYYY-MM-DD">2010-01-01</StartDate>
             <Length>365</Length>
             <Function>1</Function>
            </Website>
            */
            #endregion
            public DatenChannelmanager()
            {
                // Pre-created so room types can be added directly. Because StartDate is a non-null
                // object, a `<StartDate>` element is always written, even if its format and text
                // were never set.
                List_Kategorie = new List<Website.Kategorie>();
                this.StartDate = new Website.StartDate();
            }

            [XmlAttribute("Name")]
            public string sEmpfaenger { get; set; }

            [XmlAttribute("UserName")]
            public string sHotelId { get; set; }

            [XmlAttribute("Password")]
            public string sPasswort { get; set; }

            /// <summary>
            /// Both UserName and PropertyCode exist as attributes. A null string attribute is not
            /// written, so only the ones the caller sets appear.
            /// </summary>
            [XmlAttribute("PropertyCode")]
            public string sHotelId2 { get; set; }
            
            /// <summary>
            /// Each Kategorie becomes a repeated `&lt;RoomType&gt;` element directly under
            /// `&lt;Website&gt;`, with no wrapper element. An empty list writes no RoomType at all.
            /// </summary>
            [XmlElement("RoomType")]
            public List<Kategorie> List_Kategorie { get; set; }

            [XmlElement("StartDate")]
            public StartDate StartDate { get; set; }

            /// <summary>
            /// Kept as text, for example "365" as in the sample. The caller is responsible for
            /// formatting it.
            /// </summary>
            [XmlElement("Length")]
            public string sLaenge { get; set; }

            /// <summary>
            /// Function code as text, for example "1". Responses are read with
            /// WebsiteResponseFunktion1 for function 1 and WebsiteResponseFunktion3Und5 for
            /// functions 3 and 5.
            /// </summary>
            [XmlElement("Function")]
            public string sFunktion { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomType")]
        public class Kategorie
        {
            public Kategorie()
            {
                // Pre-created so Date entries can be appended. They are written as repeated
                // `<Date>` elements in list order.
                List_Datum = new List<Date>();
            }

            [XmlAttribute("Code")]
            public string sMapping { get; set; }

            [XmlAttribute("Name")]
            public string sBezeichnung { get; set; }

            [XmlElement("Date")]
            public List<Date> List_Datum { get; set; }
        }

        [Serializable]
        [XmlRoot("Date")]
        public class Date
        {
            public Date()
            {
                // Because this object always exists, a `<RoomRateByOccupancy>` element is written
                // for every Date, empty if no occupancy price was set.
                this.RoomRateByOccupancy = new RoomRateByOccupancy();
            }

            /// <summary>
            /// Prices and counts are strings, so the caller decides the number format, including
            /// the decimal separator; for example, "100" is written as
            /// `&lt;Rate&gt;100&lt;/Rate&gt;`.
            /// </summary>
            [XmlElement("Rate")]
            public string sPreis { get; set; }

            [XmlElement("Avail")]
            public string sVerfuegbarkeit { get; set; }

            [XmlElement("MLOS")]
            public string sMindestaufenthalt { get; set; }

            [XmlElement("Breakfast")]
            public string sFruehstueck { get; set; }

            /// <summary>
            /// CTA and CTD are not in the request sample, but each is written whenever its string
            /// is non-null and omitted when null.
            /// </summary>
            [XmlElement("CTA")]
            public string sAnreiseGesperrt { get; set; }

            [XmlElement("CTD")]
            public string sAbreiseGesperrt { get; set; }

            [XmlElement("RoomRateByOccupancy")]
            public RoomRateByOccupancy RoomRateByOccupancy { get; set; }
        }

        /// <summary>
        /// Prices for one to nine occupants. Each attribute is omitted when null, so setting only
        /// the first two yields Single="50" Double="100" as in the sample.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomRateByOccupancy")]
        public class RoomRateByOccupancy
        {
            [XmlAttribute("Single")]
            public string sPreis1Person { get; set; }

            [XmlAttribute("Double")]
            public string sPreis2Personen { get; set; }

            [XmlAttribute("Triple")]
            public string sPreis3Personen { get; set; }

            [XmlAttribute("Quadruple")]
            public string sPreis4Personen { get; set; }

            [XmlAttribute("FiveBeds")]
            public string sPreis5Personen { get; set; }

            [XmlAttribute("SixBeds")]
            public string sPreis6Personen { get; set; }

            [XmlAttribute("SevenBeds")]
            public string sPreis7Personen { get; set; }

            [XmlAttribute("EightBeds")]
            public string sPreis8Personen { get; set; }

            [XmlAttribute("NineBeds")]
            public string sPreis9Personen { get; set; }
        }

        [Serializable]
        [XmlRoot("StartDate")]
        public class StartDate
        {
            /// <summary>
            /// With sFormat "YYYY-MM-DD" and sText "2010-01-01", this serializes as `&lt;StartDate
            /// Format="YYYY-MM-DD"&gt;2010-01-01&lt;/StartDate&gt;`.
            /// </summary>
            [XmlAttribute("Format")]
            public string sFormat { get; set; }

            [XmlText]
            public string sText { get; set; }
        }
        #endregion
    }

    /// <summary>
    /// Groups the types used to read the reply to function 1.
    /// </summary>
    public class WebsiteResponseFunktion1
    {
        #region Response - Funktion1

        /// <summary>
        /// Here the root is `&lt;Response&gt;`, with Website and Function as sibling elements. In
        /// the request, Function sits inside Website instead.
        /// </summary>
        [Serializable]
        [XmlRoot("Response")]
        public class Response
        {
            public Response()
            {
                // Inside this container, Website resolves to the nested
                // WebsiteResponseFunktion1.Website, not the outer request class of the same name.
                this.Website = new Website();
            }

            [XmlElement("Website")]
            public Website Website { get; set; }

            [XmlElement("Function")]
            public string sFunktion { get; set; }
        }

        [Serializable]
        [XmlRoot("Website")]
        public class Website
        {
            #region "Funktionsbeschreibung"
            /*
                <?xml version="1.0" encoding="UTF-8"?>
                <Response>
                  <Website Name="BatchUsername" PropertyCode="12007">
                    <RoomType Code="11" Name="Standard">
                      <Error>
                        <Tid>1</Tid>
                        <MaxAllowedTid>7</MaxAllowedTid>
                      </Error>
                    </RoomType>
                    <RoomType Code="22" Name="Executive Suite">
                      <Error>
                        <Tid>1</Tid>
                        <MaxAllowedTid>6</MaxAllowedTid>
                      </Error>
                    </RoomType>
                  </Website>
                  <Function>1</Function>
                </Response>
            */
            #endregion
            public Website()
            {
                // Pre-created so a reply without RoomType elements leaves an empty list rather
                // than null.
                List_Kategorie = new List<Kategorie>();
            }

            [XmlAttribute("Name")]
            public string sSender { get; set; }


            [XmlAttribute("PropertyCode")]
            public string sHotelId { get; set; }

            [XmlElement("RoomType")]
            public List<Kategorie> List_Kategorie { get; set; }

        }

        /// <summary>
        /// Only the Code and Name attributes are mapped. Child elements of a RoomType, such as
        /// those in the sample above, have no property here and are not kept after deserialization.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomType")]
        public class Kategorie
        {
            [XmlAttribute("Code")]
            public string sMapping { get; set; }

            [XmlAttribute("Name")]
            public string sBezeichnung { get; set; }
        }

        #endregion
    }
    
    /// <summary>
    /// Groups the reply types for functions 3 and 5. Unlike function 1, the root is
    /// `&lt;Website&gt;` itself, with no `&lt;Response&gt;` wrapper.
    /// </summary>
    public class WebsiteResponseFunktion3Und5
    {
        #region Response - Funktion 3

        [Serializable]
        [XmlRoot("Website")]
        public class Website
        {
            #region "Funktionsbeschreibung"
            /*
                <?xml version="1.0" encoding="UTF-8"?>
                <!-- uniqueID, type must be present -->
                <Website Name="BatchUsername" PropertyCode="1">
                    <RoomType Code="RoomType" Name="RoomName" Updated="20160801053233.843498">
                        <Date>
                           <MLOS>2</MLOS>
                           <GTD day="true" afternoon="false" evening="false">0</GTD>
                           <CTA>0</CTA>
                           <CTD>0</CTD>
                           <Avail>0</Avail>
                           <Rate>2</Rate>
                           <Breakfast/>

                           <RoomRateByOccupancy Single="10.00" Double="20.00" />
                        </Date>
                    </RoomType>
                    <StartDate Format="YYYY-MM-DD">2005-12-01</StartDate>
                    <!--  inclusive  -->
                    <Length>365</Length>
                    <Currency>EUR</Currency>
                    <Function>3</Function>
                </Website>
             */
            #endregion
            public Website()
            {
                List_Kategorie = new List<Kategorie>();
                // Pre-created, like the request constructor, so callers can read StartDatum and
                // List_Kategorie without null checks.
                this.StartDatum = new StartDatum();
            }

            [XmlAttribute("Name")]
            public string sSender { get; set; }


            [XmlAttribute("PropertyCode")]
            public string sHotelId { get; set; }

            [XmlElement("RoomType")]
            public List<Kategorie> List_Kategorie { get; set; }

            [XmlElement("StartDate")]
            public StartDatum StartDatum { get; set; }

            [XmlElement("Length")]
            public string sLaenge { get; set; }

            /// <summary>
            /// Currency appears only in this reply, for example "EUR", and is kept as text.
            /// </summary>
            [XmlElement("Currency")]
            public string sWaehrung { get; set; }

            [XmlElement("Function")]
            public string sFunktion { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomType")]
        public class Kategorie
        {
            public Kategorie()
            {
                List_Datum = new List<Datum>();
            }
            
            [XmlAttribute("Code")]
            public string sMapping { get; set; }

            [XmlAttribute("Name")]
            public string sBezeichnung { get; set; }

            /// <summary>
            /// Kept as the raw text from the reply, for example "20160801053233.843498". It is not
            /// parsed here.
            /// </summary>
            [XmlAttribute("Updated")]
            public string sUpdate { get; set; }

            [XmlElement("Date")]
            public List<Datum> List_Datum { get; set; }
        }
        
        [Serializable]
        [XmlRoot("Date")]
        public class Datum
        {
            public Datum()
            {
                // Pre-created so PreiseProBelegung is never null, even for a Date without a
                // RoomRateByOccupancy element.
                this.PreiseProBelegung = new PreiseProBelegung();
            }

            [XmlElement("MLOS")]
            public string sMindestaufenthalt { get; set; }

            /// <summary>
            /// Only the element's text is captured, for example "0". The day, afternoon and evening
            /// attributes have no property and are not kept.
            /// </summary>
            [XmlElement("GTD")]
            public string sGarantie { get; set; }

            [XmlElement("CTA")]
            public string sAnreiseGesperrt { get; set; }

            [XmlElement("CTD")]
            public string sAbreiseGesperrt { get; set; }

            [XmlElement("Avail")]
            public string sVerfuegbarkeit { get; set; }

            [XmlElement("Rate")]
            public string sPreis { get; set; }

            [XmlElement("Breakfast")]
            public string sFruehstueck { get; set; }

            [XmlElement("RoomRateByOccupancy")]
            public PreiseProBelegung PreiseProBelegung { get; set; }
        }
        
        /// <summary>
        /// Same attribute set as the request's RoomRateByOccupancy, but a separate type. A change
        /// to one is not reflected in the other.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomRateByOccupancy")]
        public class PreiseProBelegung
        {
            [XmlAttribute("Single")]
            public string sPreis1Person { get; set; }

            [XmlAttribute("Double")]
            public string sPreis2Personen { get; set; }

            [XmlAttribute("Triple")]
            public string sPreis3Personen { get; set; }

            [XmlAttribute("Quadruple")]
            public string sPreis4Personen { get; set; }

            [XmlAttribute("FiveBeds")]
            public string sPreis5Personen { get; set; }

            [XmlAttribute("SixBeds")]
            public string sPreis6Personen { get; set; }

            [XmlAttribute("SevenBeds")]
            public string sPreis7Personen { get; set; }

            [XmlAttribute("EightBeds")]
            public string sPreis8Personen { get; set; }

            [XmlAttribute("NineBeds")]
            public string sPreis9Personen { get; set; }
        }
        
        [Serializable]
        [XmlRoot("StartDate")]
        public class StartDatum
        {
            [XmlAttribute("Format")]
            public string sFormat { get; set; }

            /// <summary>
            /// Receives the element's text, for example "2005-12-01". The Format attribute goes to
            /// sFormat.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }

        #endregion
    }
}
