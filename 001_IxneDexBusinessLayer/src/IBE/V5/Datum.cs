/*
 * Plain data carriers for one calendar date: its availability count, a price list per number of
 * persons, and a child price list keyed by a child price tier id and an age range.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class Datum
    {
        public System.DateTime DateTime_Datum { get; set; }
        public int iVerfuegbarkeit { get; set; }

        public System.Collections.Generic.List<PreisPerson> ListPreisPerson { get; set; }
        public System.Collections.Generic.List<PreisKind> ListPreisKind { get; set; }	
    }

    public class PreisPerson
    {
        public int iPersonenzahl { get; set; }
        public double dPreis { get; set; }
    }

    public class PreisKind
    {
        public System.Guid KinderpreisstufeId { get; set; }
        public int iAlterVon { get; set; }
        public int iAlterBis { get; set; }
        public double dPreis { get; set; }
    }
}
