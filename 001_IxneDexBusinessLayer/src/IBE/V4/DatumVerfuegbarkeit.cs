/*
 * Pairs one calendar date with an integer availability value for that date.
 */
using System;
using System.Web;

namespace IxneDex.BusinessLayer.IBE.V4
{
    public class DatumVerfuegbarkeit
    {
        public System.DateTime DateTime_Datum { get; set; }

        public int iVerfuegbarkeit { get; set; }
    }
}
