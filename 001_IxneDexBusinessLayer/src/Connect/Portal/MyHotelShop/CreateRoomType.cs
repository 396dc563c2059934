/*
 * Data shapes sent as the JSON body when a room type is created: Rootobject carries the room's
 * name, room count, standard and maximum occupancy, wheelchair and smoking flags, description and
 * images, and Image describes one picture.
 */
using System.Collections.Generic;
using System.Transactions;




namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    #region CreateRoomType

    public class CreateRoomType
    {

        public class Rootobject
        {
            public Rootobject()
            {
                // Starts with an empty list so images can be added without a null check.
                images = new List<Image>();
            }

            public string name { get; set; }
            public int total_rooms { get; set; }
            public int std_adults { get; set; }
            public int std_child { get; set; }
            public int max_adults { get; set; }
            public int max_child { get; set; }
            public bool wheelchair { get; set; }
            public bool is_smoking { get; set; }
            public string description { get; set; }
            public List<Image> images { get; set; }
        }

        public class Image
        {
            public string path { get; set; }
            /// <summary>
            /// Width and height are nullable, so an image can be built without its dimensions.
            /// </summary>
            public int? width { get; set; }
            public int? height { get; set; }
            public string description { get; set; }
        }





    }
    #endregion
}
