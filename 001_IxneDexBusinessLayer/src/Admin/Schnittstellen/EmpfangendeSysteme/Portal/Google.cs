/*
 * Holds one hotel's Google portal interface settings: record Id, hotel id, an active flag, a
 * default rate code and the list of withheld availabilities, together with the members inherited
 * from MappingListen. Display labels are taken from the Beschriftung resources, and the list keeps
 * the same type that Get_Settings fills for the standard interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

using IxneDex.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    #region Google
    public class Google : MappingListen
    {
        #region Properties
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "RateCodeStandard", ResourceType = typeof(Beschriftung))]
        public string sRateCodeStandard { get; set; }

        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
        #endregion
    }
	#endregion
}
