/*
 * A plain data carrier for one hotel entry: strings, numbers, a currency enum and a list of
 * Admin.Konfiguration.Ausstattung. Only dEntfernung has an initializer; the other members start at
 * their type defaults, so L_A is null until assigned.
 */
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Portal
{
    public class Hotel
    {
        public string sHotelId { get; set; }
        public string sHotelname { get; set; }
        public int iAnzSterne { get; set; }
        public string sStrasse { get; set; }
        public string sOrt { get; set; }
        public string sGps { get; set; }
        public string sLat { get; set; }
        public string sLong { get; set; }
        public double dPreis { get; set; }
        public string sPfadHotelbild { get; set; }
        public bool bAnfrage { get; set; }
        public string sHomepage { get; set; }
        public bool bLizenzV5 { get; set; }
        public string sLinkPortal { get; set; }
        /// <summary>
        /// Starts at 999.99, not 0, so a distance that was never set is not mistaken for zero.
        /// </summary>
        public double dEntfernung { get; set; } = 999.99;
        public Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung { get; set; }
        public int iZufallszahl { get; set; }

        public List<Admin.Konfiguration.Ausstattung> L_A { get; set; }
    }
}
