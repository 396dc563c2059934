using System;

namespace IxneDex.BusinessLayer
{
    /// <summary>
    /// Enum für Angebotsarten
    /// </summary>
    public enum EnumAngebotArt
    {
        Tagespreis,
        Arrangement,
        HotDeal,
        Fruehbucher
    }
}
