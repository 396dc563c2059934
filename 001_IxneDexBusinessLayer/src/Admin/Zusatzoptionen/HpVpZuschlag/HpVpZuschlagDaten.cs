/*
 * Holds the stored fields of one HpVpZuschlag entry on top of Bezeichnung, with user-facing labels
 * resolved from the Beschriftung resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag
{

    public class HpVpZuschlagDaten : Bezeichnung
    {

        /// <summary>
        /// Key marks Id as the primary key for DataAnnotations-aware frameworks such as Entity
        /// Framework.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        public string sArrayIds { get; set; }

        public int iSortierung { get; set; }

        /// <summary>
        /// Display.Name is a resource key read from Beschriftung, so the label follows the current
        /// UI culture.
        /// </summary>
        [Display(Name = "ZuschlagTyp", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumZuschlagTyp enumZuschlagTyp { get; set; }

        [Display(Name = "Mappingcode", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sMapping { get; set; }

        [Display(Name = "HpVpZuschlagBuchungPflicht", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bBuchungPflicht { get; set; }

        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bDurchgehendGueltig { get; set; }

        /// <summary>
        /// Neither list has an initializer, so L_K and L_Z stay null until assigned.
        /// </summary>
        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public List<Kategorie> L_K { get; set;}

        [Display(Name = "AngebotKalender", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public List<Zulassen> L_Z { get; set; }
    }
}
