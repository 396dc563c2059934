using System;
using System.Collections.Generic;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Verpflegungen (HpVp-Zuschläge) für das IBE V4. V4 führt An- und Abreise als Text
    /// (dd.MM.yyyy); die Werte werden umgewandelt und wie im IBE V5 gelesen.
    /// </summary>
    public class VerpflegungFunctions
    {
        public VerpflegungFunctions() { /* Kept blank intentionally */ }

        /// <summary>
        /// Gibt die Verpflegungen der Kategorie zurück, die im Zeitraum buchbar sind (iZuschlagTyp
        /// -1: alle Typen).
        /// </summary>
        public List<HpVpZuschlagDaten> Get_HpVpZuschlaege(Guid KategorieId, Int32 iZuschlagTyp, String sAnreise, String sAbreise, String sHotelId, String sSprache, Boolean bHotlineV4Aktiv)
        {
            Functions Functions_Temp = new Functions();
            return new V5.Konfiguration.VerpflegungFunctions().Get_HpVpZuschlaege(KategorieId, iZuschlagTyp, Functions_Temp.Get_Datetime(sAnreise), Functions_Temp.Get_Datetime(sAbreise), sHotelId, sSprache, bHotlineV4Aktiv);
        }

        /// <summary>
        /// Gibt die Preisliste der Verpflegungen für die Nächte von sAnreise bis vor sAbreise zurück.
        /// </summary>
        public Preisliste Get_Preiseliste(List<HpVpZuschlagDaten> List_HpVpZuschlag, String sAnreise, String sAbreise, String sHotelId, Allgemein.EnumWaehrung enumWaehrung, List<Kinderpreisstufen> List_Kinderpreisstufen)
        {
            Functions Functions_Temp = new Functions();
            return new V5.Konfiguration.VerpflegungFunctions().Get_Preiseliste(List_HpVpZuschlag, Functions_Temp.Get_Datetime(sAnreise), Functions_Temp.Get_Datetime(sAbreise), sHotelId, enumWaehrung, List_Kinderpreisstufen);
        }
    }
}
