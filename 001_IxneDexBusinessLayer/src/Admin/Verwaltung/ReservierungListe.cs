/*
 * Holds data with no logic of its own for a reservation listing of one hotel: string Von/Bis
 * bounds for several dates, DateTime min/max pairs, a name, the source, a download flag and the
 * resulting list L_R.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    public class ReservierungListe
    {
        //********************* public string **************

        public string sBNr { get; set; }
        public string sAnVon { get; set; }
        public string sAnBis { get; set; }
        public string sAbVon { get; set; }
        public string sAbBis { get; set; }
        public string sVorname { get; set; }
        public string sNachname { get; set; }
        public string sBDatVon { get; set; }
        public string sBDatBis { get; set; }
        public string sStornoVon { get; set; }
        public string sStornoBis { get; set; }

        /// <summary>
        /// Nothing in this class converts the Von/Bis strings into these DateTime values, so
        /// whoever fills the object sets both forms.
        /// </summary>
        public DateTime DateTime_AnMin { get; set; }
        public DateTime DateTime_AnMax { get; set; }
        public DateTime DateTime_AbMin { get; set; }
        public DateTime DateTime_AbMax { get; set; }
        public DateTime DateTime_BDatMin { get; set; }
        public DateTime DateTime_BDatMax { get; set; }
        public DateTime DateTime_SDatMin { get; set; }
        public DateTime DateTime_SDatMax { get; set; }

        public string sHotelId { get; set; }
        public List<Reservierung> L_R { get; set; }

        public EnumQuelle enumQuelle { get; set; }
        public bool bDownload { get; set; }
    }
}
