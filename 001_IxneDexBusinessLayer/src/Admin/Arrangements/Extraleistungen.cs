/*
 * A plain data record with no behaviour: a Key-marked Guid hidden from generated fields, a hotel
 * reference labelled through Beschriftung, a second Guid, a string and a flag.
 */
using IxneDex.Translation.Admin;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IxneDex.BusinessLayer.Admin.Arrangements
{
    public class Extraleistungen
    {
        [Display(AutoGenerateField = false)]
        [Key]
        public Guid Id { get; set; }
        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelId { get; set; }
        public Guid EId { get; set; }
        public string sBez { get; set; }
        public bool bAktiv { get; set; }
    }

}
