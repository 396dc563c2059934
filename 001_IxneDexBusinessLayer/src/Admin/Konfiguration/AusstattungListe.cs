/*
 * One hotel's amenity record: the row Id as key, the hotel id, and one Ausstattung item per
 * amenity column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    public class AusstattungListe
    {
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public List<Ausstattung> L_A { get; set; }
    }
}
