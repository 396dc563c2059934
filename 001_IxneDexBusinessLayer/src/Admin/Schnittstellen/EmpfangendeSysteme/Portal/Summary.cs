/*
 * Defines the data objects used by HRSFunctions. HrsMappings carries one category from the HRS web
 * service, HRS holds a hotel's interface settings, and HrsVerpflegung holds breakfast and board
 * for one year. Enum members are stored in the database as their integer values, so reordering or
 * renumbering members changes the meaning of stored rows.
 */
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;
using System.Transactions;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Filled and sorted by sMapping in Get_Mappings. sVerfuegbarkeit and sFruehstueck stay null
    /// when the service sends no matching detail.
    /// </summary>
    public class HrsMappings
    {
        public string sMapping { get; set; }
        public string sVerfuegbarkeit { get; set; }
        public string sFruehstueck { get; set; }
    }

    public class HRS : MappingListen
    {
        //Outputvariablen 
        #region Output
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelIdHrs { get; set; }
        [Display(Name = "Hoteltyp", ResourceType = typeof(Beschriftung))]
        public EnumHoteltyp enumHoteltyp { get; set; }
        [Display(Name = "PreisartAufpreis", ResourceType = typeof(Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }
        [Display(Name = "AufAbschlag", ResourceType = typeof(Beschriftung))]
        public double dAufpreis { get; set; }
        /// <summary>
        /// The three rates use plain Display names without resources. They are saved as integers in
        /// RATE_HRS, RATE_TRADESHOW and RATE_HOTDEAL.
        /// </summary>
        [Display(Name = "Hrs-/Season-Rate")]
        public int iRateHrs { get; set; }
        [Display(Name = "Tradeshow-Rate")]
        public int iRateTradeshow { get; set; }
        [Display(Name = "HotDeal-Rate")]
        public int iRateHotDeal { get; set; }

        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
        
        /// <summary>
        /// Holds one entry per year. Get_HRS makes sure the current year and the next two are
        /// present and sorts the list by iJahr.
        /// </summary>
        public List<HrsVerpflegung> List_Verpflegung { get; set; }

        /// <summary>
        /// Saved as an integer: City is 0 and Holiday is 1. City is the value Get_HRS uses when no
        /// row exists.
        /// </summary>
        public enum EnumHoteltyp { [Display(Name = "HoteltypCity", ResourceType = typeof(Beschriftung))] City, [Display(Name = "HoteltypHoliday", ResourceType = typeof(Beschriftung))] Holiday };
        #endregion
    }

    public class HrsVerpflegung
    {
        //Output
        #region Output
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        public int iJahr { get; set; }

        [Display(Name = "Fruehstueck", ResourceType = typeof(Beschriftung))]
        public EnumFruehstueck enumFruehstueck { get; set; }
        [Display(Name = "Verpflegung", ResourceType = typeof(Beschriftung))]
        public EnumVerpflegung enumVerpflegung { get; set; }

        /// <summary>
        /// The explicit values 0 to 2 are the integers stored in FRUEHSTUECK. Keines = 0 matches
        /// the 0 written into a new SCHNITTSTELLE_HRS row.
        /// </summary>
        public enum EnumFruehstueck { [Display(Name = "NichtVorhanden", ResourceType = typeof(Beschriftung))] Keines = 0, [Display(Name = "Exklusive", ResourceType = typeof(Beschriftung))] Exklusive = 1, [Display(Name = "Inklusive", ResourceType = typeof(Beschriftung))] Inklusive = 2 };
        /// <summary>
        /// The values 0 to 5 are stored as integers in VERPFLEGUNG; for example, Halbpension is
        /// written as 3.
        /// </summary>
        public enum EnumVerpflegung { [Display(Name = "NichtVorhanden", ResourceType = typeof(Beschriftung))] Keines = 0, [Display(Name = "Exklusive", ResourceType = typeof(Beschriftung))] Exklusive = 1, [Display(Name = "Fruehstueck", ResourceType = typeof(Beschriftung))] Fruehstueck = 2, [Display(Name = "Halbpension", ResourceType = typeof(Beschriftung))] Halbpension = 3, [Display(Name = "Vollpension", ResourceType = typeof(Beschriftung))] Vollpension = 4, [Display(Name = "AllInclusive", ResourceType = typeof(Beschriftung))] AllInclusive = 5 };
        #endregion
    }
}
