/*
 * Defines the JSON body for a rate plan on the property API: a code, a name, whether it is
 * refundable, a meal code and the room type ids it applies to.
 */
using System.Collections.Generic;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public class CreateRatePlan
    {
            public CreateRatePlan()
            {

            }

            public class Rootobject
            {
                public Rootobject()
                {
                    // The list starts empty so callers can add room type ids without a null check,
                    // and it serializes as an empty list when none are added.
                    room_type_id = new List<int>();
                }

                public string code { get; set; }
                public string name { get; set; }
                public bool is_refundable { get; set; }
                public string meal_code { get; set; }
                public List<int> room_type_id { get; set; }
            }        
    }
}
