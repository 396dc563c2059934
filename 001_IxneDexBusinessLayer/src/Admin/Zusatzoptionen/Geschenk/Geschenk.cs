/*
 * A data class that extends Bezeichnung with a Guid key, a hotel id, a string of ids, a sort
 * order, a mapping code, a validity flag and two lists L_K and L_Z; its Display attributes take
 * their captions from the Beschriftung resources.
 */
using System.Collections.Generic;
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;
using System;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk
{
    public class Geschenk : Bezeichnung
	{
		#region Eigenschaften
		/// <summary>
		/// [Key] marks Id as the entity key for consumers of the data annotations.
		/// </summary>
		[Key]
		public Guid Id { get; set; }
		public string sHotelId { get; set; }
		public string sArrayIds { get; set; }
		public int iSortierung { get; set; }
		[Display(Name = "Mappingcode", ResourceType = typeof(Beschriftung))]
		public string sMapping { get; set; }
		[Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(Beschriftung))]
		public bool bDurchgehendGueltig { get; set; }
		[Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(Beschriftung))]
		public List<Kategorie> L_K { get; set; }
		[Display(Name = "AngebotKalender", ResourceType = typeof(Beschriftung))]
		public List<Zulassen> L_Z { get; set; }
		#endregion Eigenschaften
	}
}
