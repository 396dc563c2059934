/*
 * Describes an XML document rooted at a Transaction element that XmlSerializer can write or read.
 * The Transaction carries timestamp, id and partner attributes and holds one PropertyDataSet,
 * which holds a Property string plus repeated RoomData and PackageData elements. Rooms and
 * packages point at each other only through ID strings in their allowable-ID lists. Localized
 * strings are Text elements whose value and language sit in attributes. Every value is a string,
 * so callers must format numbers, flags and times before assigning them.
 */
namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    /// <summary>
    /// Serves only as an enclosing scope for the nested types, which outside code names as
    /// PropertyData.Transaction and so on.
    /// </summary>
    public class PropertyData
    {
        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("Transaction")]
        public class Transaction
        {
            public Transaction()
            {
                // Creating the data set up front means a freshly built Transaction serializes a
                // PropertyDataSet element even before anything is added.
                PropertyDataSet = new PropertyDataSet();
            }

            /// <summary>
            /// Written verbatim as an attribute, so the caller must supply it already formatted.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("timestamp")]
            public string TimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("id")]
            public string Id { get; set; }

            [System.Xml.Serialization.XmlAttribute("partner")]
            public string PartnerId { get; set; }

            [System.Xml.Serialization.XmlElement("PropertyDataSet")]
            public PropertyDataSet PropertyDataSet { get; set; }

        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("PropertyDataSet")]
        public class PropertyDataSet
        {
            public PropertyDataSet()
            {
                // Both lists are pre-created so callers can Add to them directly without a null
                // check.
                RoomData = new System.Collections.Generic.List<RoomData>();
                PackageData = new System.Collections.Generic.List<PackageData>();
            }

            [System.Xml.Serialization.XmlAttribute("action")]
            public string Action { get; set; }

            [System.Xml.Serialization.XmlElement("Property")]
            public string Property { get; set; }

            /// <summary>
            /// With XmlElement on a list, each room becomes its own RoomData element directly under
            /// PropertyDataSet with no wrapper, and an empty list writes nothing.
            /// </summary>
            [System.Xml.Serialization.XmlElement("RoomData")]
            public System.Collections.Generic.List<RoomData> RoomData { get; set; }

            [System.Xml.Serialization.XmlElement("PackageData")]
            public System.Collections.Generic.List<PackageData> PackageData { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("RoomData")]
        public class RoomData
        {
            public RoomData()
            {
                Name = new System.Collections.Generic.List<Text>();
                Description = new System.Collections.Generic.List<Text>();
            }

            [System.Xml.Serialization.XmlElement("RoomID")]
            public string RoomId { get; set; }

            /// <summary>
            /// XmlArray adds a Name wrapper, and without XmlArrayItem each item takes its type
            /// name, giving for example &lt;Name&gt;&lt;Text text="Deluxe"
            /// language="en"/&gt;&lt;/Name&gt;.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Name")]
            public System.Collections.Generic.List<Text> Name { get; set; }

            [System.Xml.Serialization.XmlArray("Description")]
            public System.Collections.Generic.List<Text> Description { get; set; }

            /// <summary>
            /// The constructor does not create this list or PhotoUrl, so callers must assign a list
            /// before adding to it; a null list is left out of the output.
            /// </summary>
            [System.Xml.Serialization.XmlArray("AllowablePackageIDs")]
            [System.Xml.Serialization.XmlArrayItem(typeof(AllowablePackageID), ElementName = "AllowablePackageID")]
            public System.Collections.Generic.List<AllowablePackageID> AllowablePackageID { get; set; }

            [System.Xml.Serialization.XmlElement("Capacity")]
            public string Capacity { get; set; }

            /// <summary>
            /// Unlike Name, photos repeat as sibling PhotoURL elements with no wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlElement("PhotoURL")]
            public System.Collections.Generic.List<PhotoUrl> PhotoUrl { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("Text")]
        public class Text
        {
            /// <summary>
            /// Both values are attributes, so a Text element has no body.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("text")]
            public string Content { get; set; }

            [System.Xml.Serialization.XmlAttribute("language")]
            public string Language { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("AllowablePackageID")]
        public class AllowablePackageID
        {
            /// <summary>
            /// XmlText makes the ID the element's content, for example
            /// &lt;AllowablePackageID&gt;P1&lt;/AllowablePackageID&gt;, rather than a child
            /// element.
            /// </summary>
            [System.Xml.Serialization.XmlText]
            public string Content { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("PhotoURL")]
        public class PhotoUrl
        {
            public PhotoUrl()
            {
                Description = new System.Collections.Generic.List<Text>();
            }

            [System.Xml.Serialization.XmlElement("URL")]
            public string Url { get; set; }

            /// <summary>
            /// Although the property is called Description, it is written under a Caption wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Caption")]
            public System.Collections.Generic.List<Text> Description { get; set; }
        }


        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("PackageData")]
        public class PackageData
        {
            public PackageData()
            {
                Name = new System.Collections.Generic.List<Text>();
                AllowableRoomID = new System.Collections.Generic.List<AllowableRoomID>();
                // Refundable is pre-created, so a new package writes an empty Refundable element
                // until its attributes are set.
                Refundable = new Refundable();
            }

            [System.Xml.Serialization.XmlElement("PackageID")]
            public string PackageId { get; set; }

            [System.Xml.Serialization.XmlArray("Name")]
            public System.Collections.Generic.List<Text> Name { get; set; }

            /// <summary>
            /// Unlike Name, this list is not created by the constructor and must be assigned before
            /// use.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Description")]
            public System.Collections.Generic.List<Text> Description { get; set; }

            [System.Xml.Serialization.XmlArray("AllowableRoomIDs")]
            [System.Xml.Serialization.XmlArrayItem(typeof(AllowableRoomID), ElementName = "AllowableRoomID")]
            public System.Collections.Generic.List<AllowableRoomID> AllowableRoomID { get; set; }

            [System.Xml.Serialization.XmlElement("Capacity")]
            public string Capacity { get; set; }

            [System.Xml.Serialization.XmlElement("PhotoURL")]
            public System.Collections.Generic.List<PhotoUrl> PhotoUrl { get; set; }

            [System.Xml.Serialization.XmlElement("Refundable")]
            public Refundable Refundable { get; set; }

            /// <summary>
            /// These inclusion flags are free-form strings and reach the XML unchecked.
            /// </summary>
            [System.Xml.Serialization.XmlElement("BreakfastIncluded")]
            public string BreakfastIncluded { get; set; }

            [System.Xml.Serialization.XmlElement("InternetIncluded")]
            public string InternetIncluded { get; set; }

            [System.Xml.Serialization.XmlElement("ParkingIncluded")]
            public string ParkingIncluded { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("AllowableRoomID")]
        public class AllowableRoomID
        {
            [System.Xml.Serialization.XmlText]
            public string Content { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("Refundable")]
        public class Refundable
        {
            /// <summary>
            /// None of the three attributes is validated or converted, and any left null is left
            /// out.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("available")]
            public string Available { get; set; }

            [System.Xml.Serialization.XmlAttribute("refundable_until_days")]
            public string RefundableUntilDays { get; set; }

            [System.Xml.Serialization.XmlAttribute("refundable_until_time")]
            public string RefundableUntilTime { get; set; }
        }
    }

}
