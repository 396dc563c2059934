/*
 * Lists systems numbered 0 for IxneDex through 11 for Tomas. The order differs from EnumQuelle,
 * where Booking is 2 and Hrs is 4, while here they are 1 and 2, so casting between the two enums
 * by number does not keep the names.
 */
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    public enum EnumSystem
    {
        [Display(Name = "IxneDex", ResourceType = typeof(Beschriftung))]
        IxneDex,

        [Display(Name = "BookingCom", ResourceType = typeof(Beschriftung))]
        Booking,

        [Display(Name = "Hrs", ResourceType = typeof(Beschriftung))]
        Hrs,

        [Display(Name = "Expedia", ResourceType = typeof(Beschriftung))]
        Expedia,

        /// <summary>
        /// From Google on, members carry no Display attribute and so have no resource label.
        /// </summary>
        Google,
        Lanlavik,
        Kurzurlaub,
        Kurzmalweg,
        Seekda,
        Travelseller,
        Feratel,
        Tomas,
    }
}
