/*
 * Describes a category entry with two Guid properties marked as keys, a list of Verfuegbarkeit
 * entries and two string values.
 */
namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class Kategorie
    {
        [Key]
        public Guid Id { get; set; }

        [Key]
        public Guid KId { get; set; }

        public List<Verfuegbarkeit> L_V { get; set; }

        public string sBez { get; set; }

        public string sAnz { get; set; }
    }
}
