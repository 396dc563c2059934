/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Web;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    public class OTA_HotelResNotifRSFunctions
    {
        public OTA_HotelResNotifRSFunctions()
        {
        }
    }
}
