/*
 * Month choices labelled through Beschriftung resource keys, with Gesamt placed ahead of the
 * twelve months.
 */
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    public enum EnumMonat
    {
        /// <summary>
        /// Gesamt takes 0, which shifts each month up by one so that Januar is 1 and Dezember is
        /// 12; casting a calendar month number from 1 to 12 to this enum therefore yields the
        /// matching month, while 0 yields Gesamt.
        /// </summary>
        [Display(Name = "Gesamt", ResourceType = typeof(Beschriftung))]
        Gesamt,

        [Display(Name = "Januar", ResourceType = typeof(Beschriftung))]
        Januar,

        [Display(Name = "Februar", ResourceType = typeof(Beschriftung))]
        Februar,

        [Display(Name = "Maerz", ResourceType = typeof(Beschriftung))]
        Maerz,

        [Display(Name = "April", ResourceType = typeof(Beschriftung))]
        April,

        [Display(Name = "Mai", ResourceType = typeof(Beschriftung))]
        Mai,

        [Display(Name = "Juni", ResourceType = typeof(Beschriftung))]
        Juni,

        [Display(Name = "Juli", ResourceType = typeof(Beschriftung))]
        Juli,

        [Display(Name = "August", ResourceType = typeof(Beschriftung))]
        August,

        [Display(Name = "September", ResourceType = typeof(Beschriftung))]
        September,

        [Display(Name = "Oktober", ResourceType = typeof(Beschriftung))]
        Oktober,

        [Display(Name = "November", ResourceType = typeof(Beschriftung))]
        November,

        [Display(Name = "Dezember", ResourceType = typeof(Beschriftung))]
        Dezember
    }
}
