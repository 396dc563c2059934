/*
 * Plain data classes for a property-creation request: Rootobject holds the property fields with
 * one nested Location and a list of Image entries. The property names are written in lowercase
 * with underscores and are used as they stand.
 */
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    #region CreateProperty

    public class CreateProperty
    {

        public class Rootobject
        {
            /// <summary>
            /// Location and images are created up front so callers can set address fields and add
            /// images without null checks; facilities stays null until a caller sets it.
            /// </summary>
            public Rootobject()
            {
                location = new Location();
                images = new List<Image>();
            }

            public string partner_property_id { get; set; }
            public string name { get; set; }
            public string email { get; set; }
            public string phone { get; set; }
            public string currency { get; set; }
            public string description { get; set; }
            public int total_rooms { get; set; }
            /// <summary>
            /// Nullable so a rating can stay unset, while total_rooms is 0 when not set.
            /// </summary>
            public int? rating { get; set; }
            public Location location { get; set; }
            public List<Image> images { get; set; }
            public List<string> facilities { get; set; }
        }

        public class Location
        {
            public string address { get; set; }
            public string city { get; set; }
            public string state { get; set; }
            public string country { get; set; }
            public string country_code { get; set; }
            public string postal_code { get; set; }
            /// <summary>
            /// Coordinates are held as text, not as numbers.
            /// </summary>
            public string latitude { get; set; }
            public string longitude { get; set; }
        }

        public class Image
        {
            public string path { get; set; }
            /// <summary>
            /// Image size is optional; both values stay null when unknown.
            /// </summary>
            public int? width { get; set; }
            public int? height { get; set; }
            public string description { get; set; }
        }
    }
    #endregion
}
