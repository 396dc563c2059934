/*
 * Maps a channel data XML reply holding an error status, hotel ID and message onto a nested
 * serializable class.
 */
using System;
using System.Xml.Serialization;
namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    public class CDChannelDataResponse
    {
        #region SuccessError
        [Serializable()]
        [XmlRoot("CDChannelData")]
        public class SuccessError
        {
            [XmlElement("ErrorStatus")]
            public string sStatus { get; set; }

            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("Message")]
            public string sError { get; set; }
        }
        #endregion
    }
}
