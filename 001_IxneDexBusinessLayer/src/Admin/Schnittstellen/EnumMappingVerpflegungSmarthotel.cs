/*
 * Lists the meal plan values used for a mapping, each tied by its Display attribute to a label key
 * in the Beschriftung resource class of the admin translation namespace. No member has an explicit
 * number, so the 24 members run from 0 for Keines to 23 for BreakfastLunch in declaration order.
 * Inserting or reordering a member changes the number of every member after it, and with it any
 * numeric value already stored or exchanged.
 */
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen
{
    public enum EnumMappingVerpflegungSmarthotel
    {
        /// <summary>
        /// Keines is 0, the default of the type; its label is a literal single space with no
        /// resource type, so it appears blank rather than translated.
        /// </summary>
        [Display(Name = " ")]
        Keines,

        [Display(Name = "MappingAllInclusive", ResourceType = typeof(Beschriftung))]
        AllInclusive,

        [Display(Name = "MappingFruehstueckAmerikanisch", ResourceType = typeof(Beschriftung))]
        American,

        [Display(Name = "MappingFruehstueck", ResourceType = typeof(Beschriftung))]
        Breakfast,

        [Display(Name = "MappingFruehstueckBuffet", ResourceType = typeof(Beschriftung))]
        BuffetBreakfast,

        [Display(Name = "MappingFruehstueckKaribisch", ResourceType = typeof(Beschriftung))]
        CaribbeanBreakfast,

        [Display(Name = "MappingFruehstueckKontinental", ResourceType = typeof(Beschriftung))]
        ContinentalBreakfast,

        [Display(Name = "MappingFruehstueckEnglisch", ResourceType = typeof(Beschriftung))]
        EnglishBreakfast,

        [Display(Name = "MappingFruehstueckEuropaeisch", ResourceType = typeof(Beschriftung))]
        EuropeanBreakfast,

        [Display(Name = "MappingFamilienplan", ResourceType = typeof(Beschriftung))]
        FamilyPlan,

        [Display(Name = "MappingVollpension", ResourceType = typeof(Beschriftung))]
        FullBoard,

        [Display(Name = "MappingFruehstueckKomplett", ResourceType = typeof(Beschriftung))]
        FullBreakfast,

        [Display(Name = "MappingHalbpension", ResourceType = typeof(Beschriftung))]
        HalfBoard,

        [Display(Name = "MappingAbbildung", ResourceType = typeof(Beschriftung))]
        AsBrochured,

        [Display(Name = "MappingNurUebernachtung", ResourceType = typeof(Beschriftung))]
        RoomOnly,

        [Display(Name = "MappingSelbstverpflegung", ResourceType = typeof(Beschriftung))]
        SelfCatering,

        [Display(Name = "MappingBermuda", ResourceType = typeof(Beschriftung))]
        Bermuda,

        [Display(Name = "MappingAbendessenUebernachtungFruehstueck", ResourceType = typeof(Beschriftung))]
        DinnerBedAndBreakfastPlan,

        [Display(Name = "MappingFamilieAmerikanisch", ResourceType = typeof(Beschriftung))]
        FamilyAmerican,

        /// <summary>
        /// Breakfast2 uses the same resource key as Breakfast, so both show the same label while
        /// keeping different numbers, 3 and 19.
        /// </summary>
        [Display(Name = "MappingFruehstueck", ResourceType = typeof(Beschriftung))]
        Breakfast2,

        [Display(Name = "MappingDreiviertelpension", ResourceType = typeof(Beschriftung))]
        Board34,

        [Display(Name = "MappingMittagessen", ResourceType = typeof(Beschriftung))]
        Lunch,

        [Display(Name = "MappingAbendessen", ResourceType = typeof(Beschriftung))]
        Dinner,

        [Display(Name = "MappingFruehstueckMittagessen", ResourceType = typeof(Beschriftung))]
        BreakfastLunch
    }
}
