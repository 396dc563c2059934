/*
 * Steps numbered 0 for Stornierung through 9 for Stornoversicherung, while Fehler is fixed at 99,
 * apart from them.
 */
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public enum EnumIbeSchritt
    {
        Stornierung,
        Home,
        AnAbreise,
        Verfuegbarkeiten,
        Extraleistung,
        Gastdaten,
        Zusammenfassung,
        Zahlung,
        Bestaetigung,
        Stornoversicherung,
        Fehler = 99
    }
}
