/*
 * Pairs a date with an integer count, and both properties are marked Required for data-annotation
 * validation.
 */
namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class Verfuegbarkeit
    {
        [Required]
        public DateTime Datum
        {
            get;
            set;
        }

        [Required]
        public int iAnz
        {
            get;
            set;
        }
    }
}
