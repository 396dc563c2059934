using IxneDex.Translation.Admin;
using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer
{
    /// <summary>
    /// Enum für Preisart (Rabatt in Prozent oder als Betrag)
    /// </summary>
    public enum EnumPreisart
    {
        [Display(Name = nameof(Beschriftung.RabattProzent), ResourceType = typeof(Beschriftung))]
        Prozent,
        [Display(Name = nameof(Beschriftung.RabattBetrag), ResourceType = typeof(Beschriftung))]
        Betrag
    }
}
