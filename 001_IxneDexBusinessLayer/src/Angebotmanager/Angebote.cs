using System;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary>
    /// One stored offer (table ANGEBOTE): its number, date and owner, the offer as XML and the
    /// deserialized IBE, and whether it may still be booked.
    /// </summary>
    public class Angebote
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public string sHotelId { get; set; }
        public string sAngebotNummer { get; set; }
        public DateTime DateTime_Datum { get; set; }
        public string sAngebotXml { get; set; }
        public IBE IBE_Temp { get; set; }
        public bool bBuchen { get; set; }
        public bool bLizenzV5 { get; set; }
        public bool bDeaktiviert { get; set; }

        public Angebote() { }
    }
}
