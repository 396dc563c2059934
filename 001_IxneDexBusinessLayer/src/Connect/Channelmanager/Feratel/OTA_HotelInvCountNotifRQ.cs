/*
 * Defines the XML shape of an OTA_HotelInvCountNotifRQ availability message for XmlSerializer. A
 * Verfuegbarkeiten root carries header attributes, a POS with one Source, and an Inventories block
 * holding Inventory entries. Each Inventory pairs a StatusApplicationControl range with a list of
 * InvCount values. Constructors pre-create nested objects and lists, so callers can fill deep
 * properties right after building the root.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Feratel
{
    /// <summary>
    /// The outer class holds no data of its own and serves only as a container that scopes the
    /// nested message types.
    /// </summary>
    public class OTA_HotelInvCountNotifRQ
    {                
        public OTA_HotelInvCountNotifRQ()
        {

        }

        [Serializable]
        [System.Xml.Serialization.XmlRootAttribute("OTA_HotelInvCountNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Verfuegbarkeiten
        {
            public Verfuegbarkeiten()
            {
                // Creating POS and Inventories here means a fresh root serializes with both
                // elements present even if the caller never sets them.
                POS = new OTA_HotelInvCountNotifRQ.POS();
                Inventories = new OTA_HotelInvCountNotifRQ.Inventories();
            }
            
            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }
           
            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }
           
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }
      
            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }
          
            // POS
            [System.Xml.Serialization.XmlElement("POS")]
            public OTA_HotelInvCountNotifRQ.POS POS { get; set; }

			// Inventories
			[System.Xml.Serialization.XmlElement("Inventories")]
			public OTA_HotelInvCountNotifRQ.Inventories Inventories { get; set; }

        }

        [Serializable]
        [System.Xml.Serialization.XmlRootAttribute("POS")]
        public class POS
        {
            public POS()
            {
                Source = new OTA_HotelInvCountNotifRQ.Source();
            }

            // Source
            [System.Xml.Serialization.XmlElement("Source")]
            public OTA_HotelInvCountNotifRQ.Source Source { get; set; }
        }

        [Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Source")]
        public class Source
        {
            /// <summary>
            /// Like every value in these types this is a string, and XmlSerializer leaves a null
            /// string attribute out of the output.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }
            public Source()
            {

            }
        }

		[Serializable]
		[System.Xml.Serialization.XmlRootAttribute("Inventories")]
		public class Inventories
		{
			public Inventories()
			{
				// The list starts empty, so serializing it as is yields an Inventories element
				// with only its HotelCode attribute.
				List_Inventory = new List<OTA_HotelInvCountNotifRQ.Inventory>();
			}

			[System.Xml.Serialization.XmlAttribute("HotelCode")]
			public string sHotelCode { get; set; }

			/// <summary>
			/// XmlElement on a list writes each Inventory as a direct repeated child of
			/// Inventories, with no wrapper element.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Inventory")]
			public List<OTA_HotelInvCountNotifRQ.Inventory> List_Inventory { get; set; }


        }

        [Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Inventory")]
        public class Inventory
        {
            [System.Xml.Serialization.XmlElement("StatusApplicationControl")]
            public OTA_HotelInvCountNotifRQ.StatusApplicationControl StatusApplicationControl { get; set; }

			/// <summary>
			/// Unlike Inventory, the counts are wrapped: XmlArray emits one InvCounts element and
			/// XmlArrayItem names each entry InvCount.
			/// </summary>
			[System.Xml.Serialization.XmlArray("InvCounts")]
			[System.Xml.Serialization.XmlArrayItem(typeof(InvCount), ElementName = "InvCount")]
			public List<OTA_HotelInvCountNotifRQ.InvCount> List_InvCount { get; set; }

			public Inventory()
            {
                StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl();
                List_InvCount = new List<OTA_HotelInvCountNotifRQ.InvCount>();
            }
        }

        [Serializable]
        [System.Xml.Serialization.XmlRootAttribute("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are written exactly as given, so the caller must supply the date text
            /// in the format the receiver expects.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttribute("End")]
            public string sEnd { get; set; }

            [System.Xml.Serialization.XmlAttribute("InvCode")]
            public string sInvCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("IsRoom")]
            public string sIsRoom { get; set; }

            public StatusApplicationControl()
            {

            }
        }

        [Serializable]
        [System.Xml.Serialization.XmlRootAttribute("InvCount")]
        public class InvCount
        {
            [System.Xml.Serialization.XmlAttribute("CountType")]
            public string sCountType { get; set; }

            /// <summary>
            /// Count is kept as text; numbers must be converted to strings before serialization.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Count")]
            public string sCount { get; set; }
        }
    }
}
