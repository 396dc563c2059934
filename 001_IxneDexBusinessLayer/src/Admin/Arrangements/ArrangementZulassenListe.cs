/*
 * Holds one Zulassen entry per year in L_Z, which the constructor does not create. The fill range,
 * weekday flags and bAktiv used by the fill helper come from the Ausfuellhilfe base.
 */
using IxneDex.Database;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Arrangements
{
    public class ArrangementZulassenListe : Ausfuellhilfe
    {
        public List<Zulassen> L_Z { get; set; }

        public ArrangementZulassenListe()
        {

        }
    }
}
