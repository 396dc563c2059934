/*
 * Defines the model behind the admin form for one extra service: identity, hotel, group, sort
 * position, mapping code, pricing mode, price, booking flags and attached lists. The Display
 * attributes take every label from the Beschriftung resource class, and the Range and Key
 * annotations feed MVC model validation. The class holds data only and has no behaviour of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen
{
    #region Model

    public class ExtraleistungDaten : Beschreibung
    {
        /// <summary>
        /// Each member has an explicit integer value, so adding or reordering members does not
        /// change the number an existing member stands for. The Display resource keys differ from
        /// the member names, and the label shown is whatever the key resolves to.
        /// </summary>
        public enum EnumPreisgestaltung
        {
            [Display(Name = "PreisProPerson", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            ProPerson = 0,

            [Display(Name = "PreisProStueck", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            ProZimmer = 1,

            [Display(Name = "PreisProStueckProTag", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            ProZimmerProTag = 2,

            [Display(Name = "PreisProPersonProTag", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            ProPersonProTag = 3,

            [Display(Name = "PreisProzentLogis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            ProzentLogis = 4
        }

        /// <summary>
        /// Key marks Id as the identifying property for data-annotation-aware tooling and
        /// validation.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "ExtraleistungGruppe", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Guid GruppeId { get; set; }
        public string sArrayIds { get; set; }
        public int iSortierung { get; set; }
        [Display(Name = "Mappingcode", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sMapping { get; set; }
        [Display(Name = "Preisgestaltung", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumPreisgestaltung enumPreisgestaltung { get; set; }
        [Display(Name = "Preis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dPreis { get; set; }
        /// <summary>
        /// MVC model validation rejects values outside 1 to 100 inclusive. For example, 0 or 101
        /// fails and 1 or 100 passes.
        /// </summary>
        [Range(1, 100)]
        [Display(Name = "ExtraleistungMaxAnzahl", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public int iMaxAnzahl { get; set; }
        [Display(Name = "ExtraleistungBuchungPflicht", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bBuchungPflicht { get; set; }
        [Display(Name = "ExtraleistungBuchungZimmerpreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bBuchungZimmerpreis { get; set; }
        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bDurchgehendGueltig { get; set; }
        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Kategorie> L_K { get; set; }
        [Display(Name = "AngebotKalender", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Zulassen> L_Z { get; set; }
        [Display(Name = "Bilder", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Bild> L_B { get; set; }

        /// <summary>
        /// Holds SelectListItem entries, the MVC type that fills a drop-down list. Unlike the
        /// fields above, it has no Display label.
        /// </summary>
        public List<SelectListItem> L_Gruppe { get; set; }
    }

    #endregion
}
