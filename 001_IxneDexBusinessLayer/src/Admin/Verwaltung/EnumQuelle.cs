/*
 * Lists origin values numbered 0 for Keine through 11 for Tomas, none with a Display label.
 */
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    public enum EnumQuelle
    {
        Keine,
        IxneDex,
        Booking,
        Expedia,
        Hrs,
        Google,
        Lanlavik,
        Kurzurlaub,
        Kurzmalweg,
        Seekda,
        Feratel,
        Tomas,
    }
}
