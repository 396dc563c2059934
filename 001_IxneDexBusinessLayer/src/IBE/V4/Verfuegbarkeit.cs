/*
 * Holds, for one hotel, room category and contingent within one year, a list of availability
 * values per date.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.IBE.V4
{
    public class Verfuegbarkeit
    {
        public System.Guid Id { get; set; }

        public string sHotelId { get; set; }

        public System.Guid KategorieId { get; set; }

        public System.Guid KontingentId { get; set; }

        public int iJahr { get; set; }

        public List<DatumVerfuegbarkeit> ListDatumVerfuegbarkeit { get; set; }

    }
}
