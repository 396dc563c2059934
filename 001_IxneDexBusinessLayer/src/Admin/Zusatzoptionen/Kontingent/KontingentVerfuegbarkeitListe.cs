/*
 * Holds a named set of Kategorie entries, each with its own availability list, for one hotel, year
 * and month, identified by a key Id and derived from Ausfuellhilfe.
 */
namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class KontingentVerfuegbarkeitListe : Ausfuellhilfe
    {
        [Key]
        public Guid Id { get; set; }

        public List<Kategorie> L_K { get; set; }

        public string sBez { get; set; }

        public string sHotelId { get; set; }

        public int iJahr { get; set; }

        public int iMonat { get; set; }
    }
}
