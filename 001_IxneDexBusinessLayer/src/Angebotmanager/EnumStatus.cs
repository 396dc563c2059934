/*
 * Status values numbered 0 for Gebucht through 5 for Freigehalten.
 */
namespace IxneDex.BusinessLayer.Angebotmanager
{
    public enum EnumStatus
    {
        Gebucht,
        Gueltig,
        Ungueltig,
        FreihaltefristAbgelaufen,
        ReisedatumVergangenheit,
        Freigehalten
    }
}
