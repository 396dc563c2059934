/*
 * Declares the XML shape of an incoming availability notice for XmlSerializer. The root has
 * timestamp, version, target and language attributes, a POS block naming the requesting system and
 * its password, and an Inventories block with hotel code, hotel password and a list of Inventory
 * entries. Each Inventory holds a category and date range plus one count.
 * OTA_HotelInvCountNotifRQFunctions.Save_Verfuegbarkeiten deserializes into this tree.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme;
using IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware;
using IxneDex.BusinessLayer.Admin.Verwaltung;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelInvCountNotifRQ
    {
        public OTA_HotelInvCountNotifRQ()
        {
        }


        /// <summary>
        /// When deserializing, the root element name comes from this class; on the nested types the
        /// [XmlElement] names on the properties decide element names, so their [XmlRoot] attributes
        /// apply only when they are serialized on their own.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelInvCountNotifRQ")]
        public class AnfrageVerfuegbarkeitenHotel        
        {
            /// <summary>
            /// XmlSerializer runs this constructor before reading, so the POS and Inventories
            /// objects exist even when those elements are absent from the XML.
            /// </summary>
            public AnfrageVerfuegbarkeitenHotel()
            {
                Informationen = new Informationen();
                VerfuegbarkeitenListe = new VerfuegbarkeitenListe();
            }

            [XmlAttribute("TimeStamp")]
            public string sDatum { set; get; }

            [XmlAttribute("Version")]
            public string sVersion { set; get; }

            [XmlAttribute("Target")]
            public string sTarget { set; get; }

            [XmlAttribute("PrimaryLangID")]
            public string sSprache { set; get; }

            [XmlElement("POS")]
            public Informationen Informationen { set; get; }

            [XmlElement("Inventories")]
            public VerfuegbarkeitenListe VerfuegbarkeitenListe { set; get; }
        }

        [Serializable]
        [XmlRoot("POS")]
        public class Informationen
        {
            public Informationen()
            {
                Quelle = new Quelle();
            }

            [XmlElement("Source")]
            public Quelle Quelle { set; get; }
        }

        [Serializable]
        [XmlRoot("Source")]
        public class Quelle
        {
            public Quelle()
            {
                ID = new ID();
                Channel = new Channel();
            }

            [XmlElement("RequestorID")]
            public ID ID { set; get; }

            [XmlElement("BookingChannel")]
            public Channel Channel { set; get; }
        }

        /// <summary>
        /// This type has no constructor, so attributes missing from the XML stay null; this is why
        /// the reader checks sID and sPasswort for null.
        /// </summary>
        [Serializable]
        [XmlRoot("RequestorID")]
        public class ID
        {
            [XmlAttribute("ID")]
            public string sID { set; get; }

            [XmlAttribute("MessagePassword")]
            public string sPasswort { set; get; }

            [XmlAttribute("ID_Context")]
            public string sFirma { set; get; }

            [XmlElement("CompanyName")]
            public string Firma { set; get; }
        }

        [Serializable]
        [XmlRoot("BookingChannel")]
        public class Channel
        {
            [XmlAttribute("Type")]
            public string sTyp { set; get; }
        }

        [Serializable]
        [XmlRoot("Inventories")]
        public class VerfuegbarkeitenListe
        {
            public VerfuegbarkeitenListe()
            {
                List_VerfuegbarkeitListe = new List<VerfuegbarkeitListe>();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelId { set; get; }

            [XmlAttribute("HotelPassword")]
            public string sHotelPasswort { set; get; }

            [XmlAttribute("HotelName")]
            public string sHotelname { set; get; }

            /// <summary>
            /// [XmlElement] without a wrapper makes each repeated Inventory element one list item;
            /// the constructor's empty list stays when none appear.
            /// </summary>
            [XmlElement("Inventory")]
            public List<VerfuegbarkeitListe> List_VerfuegbarkeitListe { set; get; }
        }

        [Serializable]
        [XmlRoot("Inventory")]
        public class VerfuegbarkeitListe
        {
            public VerfuegbarkeitListe()
            {
                Zeitraum = new Zeitraum();
                Verfuegbarkeiten = new Verfuegbarkeiten();
            }

            [XmlElement("StatusApplicationControl")]
            public Zeitraum Zeitraum { set; get; }

            [XmlElement("InvCounts")]
            public Verfuegbarkeiten Verfuegbarkeiten { set; get; }
        }

        [Serializable]
        [XmlRoot("StatusApplicationControl")]
        public class Zeitraum
        {
            [XmlAttribute("InvCode")]
            public string sKategorie { set; get; }

            [XmlAttribute("Start")]
            public string sStart { set; get; }

            [XmlAttribute("End")]
            public string sEnde { set; get; }
        }

        [Serializable]
        [XmlRoot("InvCounts")]
        public class Verfuegbarkeiten
        {
            public Verfuegbarkeiten()
            {
                Verfuegbarkeit = new Verfuegbarkeit();
            }

            /// <summary>
            /// Each Inventory holds a single InvCount object, not a list.
            /// </summary>
            [XmlElement("InvCount")]
            public Verfuegbarkeit Verfuegbarkeit { set; get; }
        }

        [Serializable]
        [XmlRoot("InvCount")]
        public class Verfuegbarkeit
        {
            /// <summary>
            /// The count stays a string here; the reader checks it with Check_Integer before it is
            /// used.
            /// </summary>
            [XmlAttribute("Count")]
            public string sAnzahl { set; get; }

            [XmlAttribute("CountType")]
            public string sAnzahlTyp { set; get; }

            [XmlAttribute("ActionType")]
            public string sAktionTyp { set; get; }
        }
    }
}
