/*
 * Defines an XML object model for a hotel listings feed. The root is listings, with a language and
 * repeated listing elements, and each listing carries address components, phones and content made
 * of text, reviews, attributes and an image. The classes are shaped for XmlSerializer, so List
 * properties marked with XmlElement become repeated sibling elements with no wrapper element.
 * Listing and Address create their child objects up front, while Content and its lists stay null
 * until set and are then left out of the output.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    #region HotelList
    public class HotelList
    {
        #region Constructor
        public HotelList()
        {
        }
        #endregion

        #region Listings
        /// <summary>
        /// XmlRoot only applies when a type is the document root. Here that makes Listings the root
        /// element, named listings.
        /// </summary>
        [XmlRoot("listings"), Serializable]
        public class Listings
        {
            [XmlElement("language")]
            public string Language { get; set; }

            /// <summary>
            /// Each item is written as a listing element directly under the root.
            /// </summary>
            [XmlElement("listing")]
            public List<Listing> listing { get; set; }
        }
        #endregion

        #region Listing
        [XmlRoot("listing"), Serializable]
        public class Listing
        {
            /// <summary>
            /// Pre-creating Address and Phone lets callers add to them without null checks. An
            /// empty phone list writes no phone element, but an address element is always written.
            /// </summary>
            public Listing()
            {
                this.Address = new Address();
                this.Phone = new List<Phone>();
            }

            /// <summary>
            /// The Order values set the element sequence to id, name, address, country, latitude,
            /// longitude, phone, category, content, which differs from the declaration order.
            /// XmlSerializer needs Order on every serialized member once any member uses it, so a
            /// new property here must get one too.
            /// </summary>
            [XmlElement("id", Order = 1)]
            public string Id { get; set; }

            [XmlElement("name", Order = 2)]
            public string Name { get; set; }

            [XmlElement("country", Order = 4)]
            public string Country { get; set; }

            /// <summary>
            /// Coordinates are strings, so they are written exactly as set, with no numeric
            /// formatting.
            /// </summary>
            [XmlElement("latitude", Order = 5)]
            public string Latitude { get; set; }

            [XmlElement("longitude", Order = 6)]
            public string Longitude { get; set; }

            [XmlElement("category", Order = 8)]
            public string Category { get; set; }

            [XmlElement("address", Order = 3)]
            public Address Address { get; set; }

            [XmlElement("phone", Order = 7)]
            public List<Phone> Phone { get; set; }

            [XmlElement("content", Order = 9)]
            public Content Content { get; set; }
        }
        #endregion

        #region Address
        [XmlRoot("address"), Serializable]
        public class Address
        {
            public Address()
            {
                this.components = new List<Component>();
            }

            /// <summary>
            /// format is written as an attribute of address. Each component is written as a child
            /// element with a name attribute and text content, for example &lt;component
            /// name="city"&gt;.
            /// </summary>
            [XmlAttribute("format")]
            public string format { get; set; }

            [XmlElement("component")]
            public List<Component> components { get; set; }
        }
        #endregion

        #region Component
        [XmlRoot("component"), Serializable]
        public class Component
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlText()]
            public string Text { get; set; }
        }
        #endregion

        #region Phone
        [XmlRoot("phone"), Serializable]
        public class Phone
        {
            /// <summary>
            /// Typ is written as the type attribute, and the phone number is the element text.
            /// </summary>
            [XmlAttribute("type")]
            public string Typ { get; set; }

            [XmlText()]
            public string Text { get; set; }
        }
        #endregion

        #region Content
        [XmlRoot("content"), Serializable]
        public class Content
        {
            [XmlElement("text")]
            public Text Text { get; set; }

            /// <summary>
            /// Unlike the Listing lists, this list is not created by a constructor and stays null
            /// until assigned. XmlSerializer then writes no review elements.
            /// </summary>
            [XmlElement("review")]
            public List<Review> Review { get; set; }

            [XmlElement("attributes")]
            public Attributes Attributes { get; set; }

            [XmlElement("image")]
            public Image Image { get; set; }
        }
        #endregion

        #region Text
        [XmlRoot("text"), Serializable]
        public class Text
        {
            [XmlAttribute("type")]
            public string Type { get; set; }

            [XmlElement("link")]
            public string Link { get; set; }

            [XmlElement("title")]
            public string Title { get; set; }

            [XmlElement("author")]
            public string Author { get; set; }

            [XmlElement("body")]
            public string Body { get; set; }

            /// <summary>
            /// Month, day and year are plain string attributes, so whatever is stored is written as
            /// is.
            /// </summary>
            [XmlElement("date")]
            public Date Date { get; set; }
        }
        #endregion

        #region Date
        [XmlRoot("date"), Serializable]
        public class Date
        {
            [XmlAttribute("month")]
            public string Month { get; set; }

            [XmlAttribute("day")]
            public string Day { get; set; }

            [XmlAttribute("year")]
            public string Year { get; set; }
        }
        #endregion

        #region Review
        [XmlRoot("review"), Serializable]
        public class Review
        {
            [XmlAttribute("type")]
            public string Type { get; set; }

            [XmlElement("link")]
            public string Link { get; set; }

            [XmlElement("title")]
            public string Title { get; set; }

            [XmlElement("author")]
            public string Author { get; set; }

            [XmlElement("rating")]
            public string Rating { get; set; }

            [XmlElement("body")]
            public string Body { get; set; }

            [XmlElement("date")]
            public Date Date { get; set; }

            /// <summary>
            /// ServiceDate reuses the Date type under the element name servicedate.
            /// </summary>
            [XmlElement("servicedate")]
            public Date ServiceDate { get; set; }
        }
        #endregion

        #region Attributes
        [XmlRoot("attributes"), Serializable]
        public class Attributes
        {
            [XmlElement("website")]
            public string Website { get; set; }

            /// <summary>
            /// Each attribute becomes a client_attr element with a name attribute and text content,
            /// listed directly inside attributes.
            /// </summary>
            [XmlElement("client_attr")]
            public List<ClientAttribute> Attribute { get; set; }
        }
        #endregion

        #region ClientAttribute
        [XmlRoot("client_attr"), Serializable]
        public class ClientAttribute
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlText()]
            public string Text { get; set; }
        }
        #endregion
	
        #region Image
        /// <summary>
        /// Image has no XmlRoot; as a child of Content its element name comes from the image
        /// XmlElement there.
        /// </summary>
        public class Image
        {
            [XmlAttribute("type")]
            public string Type { get; set; }

            /// <summary>
            /// type and url are written as attributes, while link and title are written as child
            /// elements.
            /// </summary>
            [XmlAttribute("url")]
            public string Url { get; set; }

            [XmlElement("link")]
            public string Link { get; set; }

            [XmlElement("title")]
            public string Title { get; set; }
        }
        #endregion
    }
    #endregion
}
