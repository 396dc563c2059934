/*
 * Board levels for the HpVpZuschlag options, numbered 0 for Fruehstueck through 4 for
 * KeineVerpflegung, each labelled by a Beschriftung key equal to its member name.
 */
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag
{
    public enum EnumZuschlagTyp
    {
        [Display(Name = "Fruehstueck", ResourceType = typeof(Beschriftung))]
        Fruehstueck,

        [Display(Name = "Halbpension", ResourceType = typeof(Beschriftung))]
        Halbpension,

        [Display(Name = "Vollpension", ResourceType = typeof(Beschriftung))]
        Vollpension,

        [Display(Name = "AllInclusive", ResourceType = typeof(Beschriftung))]
        AllInclusive,

        /// <summary>
        /// KeineVerpflegung sits last at 4, unlike Keines in the mapping enum, which is 0.
        /// </summary>
        [Display(Name = "KeineVerpflegung", ResourceType = typeof(Beschriftung))]
        KeineVerpflegung
    }
}
