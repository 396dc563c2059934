/*
 * Holds availability for one hotel category and contingent in a given year: Verfuegbarkeit carries
 * the ids and the year, and each DatumVerfuegbarkeit entry pairs a date with an availability
 * count.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class Verfuegbarkeit
    {
        public Guid Id { get; set; }
        public String sHotelId { get; set; }
        public Guid KategorieId { get; set; }
        public Guid KontingentId { get; set; }
        public Int32 iJahr { get; set; }

        public List<DatumVerfuegbarkeit> ListDatumVerfuegbarkeit { get; set; }
    }

    public class DatumVerfuegbarkeit
    {
        public DateTime DateTime_Datum { get; set; }
        public Int32 iVerfuegbarkeit { get; set; }
    }

}
