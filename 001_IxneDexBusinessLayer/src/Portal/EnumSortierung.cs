/*
 * Sort keys numbered 0 for Hotelname upward; Keine is last at 5, not 0.
 */
namespace IxneDex.BusinessLayer.Portal
{
    public enum EnumSortierung
    {
        Hotelname,

        Entfernung,

        Ort,

        AnzahlSterne,

        Preis,

        Keine
    }
}
