/*
 * Data class for an offer-manager text entry, with Id marked as key, a hotel id and a kind, plus
 * the members inherited from Beschreibung.
 */
using IxneDex.BusinessLayer.Admin;
using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    public class AngebotmanagerTexteIbe : Beschreibung
    {
        [Key]
        public Guid                                             Id { get; set; }
        public string                                           sHotelId { get; set; }
        public string                                           sArt { get; set; }
    }
}
