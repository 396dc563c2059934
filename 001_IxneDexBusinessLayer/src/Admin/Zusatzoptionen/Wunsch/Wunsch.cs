/*
 * Holds one Wunsch entry on top of the inherited Bezeichnung members: a Guid key, a hotel id
 * string, a sort value, a mapping code, a validity flag and two lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Wunsch
{
    public class Wunsch : Bezeichnung
    {

        /// <summary>
        /// Key marks Id as the entity key for consumers that read data annotations.
        /// </summary>
        [Key]
        public Guid Id{ get; set; }

        public string sHotelId { get; set; }

        public string sArrayIds { get; set; }

        public int iSortierung { get; set; }

		/// <summary>
		/// Each Display label is looked up by its Name in Translation.Admin.Beschriftung, so that
		/// resource entry must exist.
		/// </summary>
		[Display(Name = "Mappingcode", ResourceType = typeof(Translation.Admin.Beschriftung))]
		public string sMapping { get; set; }

		[Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(Translation.Admin.Beschriftung))]
		public bool bDurchgehendGueltig { get; set; }

		[Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(Translation.Admin.Beschriftung))]
		public List<Kategorie> L_K { get; set; } 

		[Display(Name = "AngebotKalender", ResourceType = typeof(Translation.Admin.Beschriftung))]
		public List<Zulassen> L_Z { get; set; }

    }
}
