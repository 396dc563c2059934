/*
 * Two validity modes numbered explicitly from 1, so the default value 0 of this type matches
 * neither member.
 */
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt
{
    public enum EnumGueltigkeit
    {
        [Display(Name = "MindestaufenthaltGueltigkeitZeitraum", ResourceType = typeof(Beschriftung))]
        Zeitraum = 1,

        [Display(Name = "MindestaufenthaltGueltigkeitAnreisetag", ResourceType = typeof(Beschriftung))]
        Anreisetag = 2
    }
}
