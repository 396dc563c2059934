/*
 * Salutation choices labelled from the Beschriftung resources of the IBE translation namespace;
 * KeineAngabe, value 2, shows a single space instead of a translated label.
 */
using IxneDex.Translation.IBE;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    public enum EnumAnrede
    {
        [Display(Name = "Frau", ResourceType = typeof(Beschriftung))]
        Frau,

        [Display(Name = "Herr", ResourceType = typeof(Beschriftung))]
        Herr,

        [Display(Name = " ")]
        KeineAngabe,

        [Display(Name = "Divers", ResourceType = typeof(Beschriftung))]
        Divers
    }
}
