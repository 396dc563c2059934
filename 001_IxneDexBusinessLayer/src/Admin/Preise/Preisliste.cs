/*
 * Collects a year's price data: its currency, bounds, child price tiers and price entries, plus
 * two flags. It extends Ausfuellhilfe and adds no logic.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Preise
{
    public class Preisliste : Ausfuellhilfe
    {
        public int iJahr { get; set; }
        public Konfiguration.Allgemein.EnumWaehrung enumWaehrung { get; set; }
        public int iMin { get; set; }
        public int iMax { get; set; }
        public List<Kinderpreisstufen> L_Kps { get; set; }
        public List<Preise> L_P { get; set; }
        public bool bSchnittstelleAktiv { get; set; }
        public bool bNurVerfuegbarkeitenSperren { get; set; }
    }
}
