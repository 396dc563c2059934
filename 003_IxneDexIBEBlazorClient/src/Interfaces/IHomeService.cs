/*
 * Declares the asynchronous booking operations the client calls. Every result is wrapped in an MVC
 * ActionResult, so a caller gets either a typed value or an action result in its place. Most steps
 * take an IBE object and a hotel id and return an IBE, so a caller can pass the IBE it already
 * holds into the next step and keep what comes back.
 */
using IxneDex.BusinessLayer;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace IxneDex.IBE.Blazor.Client.Interfaces
{
    using IxneDex.BusinessLayer.IBE.V5;

    public interface IHomeService
    {
        // Initialisationsmethoden
        Task<ActionResult<bool>> Check_Account(string sHotelId, string sQuelle);
        /// <summary>
        /// Every filter defaults to an empty string, so callers may omit it. Dates here are
        /// strings, unlike the integer date parts of Initialize_IBEFromQuickCheck.
        /// </summary>
        Task<ActionResult<IBE>> Initialize_QuickCheck(string sHotelId, string quelle = "", string sKategorieId = "", string sArrangementId = "", string sAnreise = "", string sAbreise = "");
        /// <summary>
        /// The parameter order differs from Initialize_QuickCheck: dates come before the category
        /// and arrangement ids. Named arguments avoid silent mix-ups, and sprache defaults to
        /// "de-DE".
        /// </summary>
        Task<ActionResult<IBE>> Initialize_IBE(string sHotelId, string sAnreise = "", string sAbreise = "", string sKategorieId = "", string sArrangementId = "", string quelle = "", bool noArrangements = false, string sprache = "de-DE");
        /// <summary>
        /// Each date is split into day, month and year integers, and child ages use ten fixed
        /// slots. All default to 0, so an unused slot and an unset date part both arrive as 0.
        /// </summary>
        Task<ActionResult<IBE>> Initialize_IBEFromQuickCheck(string sHotelId, int iTagAnreise = 0, int iMonatAnreise = 0, int iJahrAnreise = 0, int iTagAbreise = 0, int iMonatAbreise = 0, int iJahrAbreise = 0, int iAnzahlErwachsene = 0, int iAnzahlKinder = 0, int iAlterKind1 = 0, int iAlterKind2 = 0, int iAlterKind3 = 0, int iAlterKind4 = 0, int iAlterKind5 = 0, int iAlterKind6 = 0, int iAlterKind7 = 0, int iAlterKind8 = 0, int iAlterKind9 = 0, int iAlterKind10 = 0, string sBuchungscode = "", string sKategorieId = "", string sArrangementId = "", bool header = false, bool noArrangement = false, string quelle = "");

        Task<ActionResult<IBE>> Get_Belegung(IBE IBE_Temp, string sHotelId);
        Task<ActionResult<IBE>> Get_Kalender(IBE IBE_Temp, string start, string end, string sHotelId);
        Task<ActionResult<IBE>> Get_Belegungskalender(string hotelId, string start, string end, string kategorieId, string arrangementId);
        /// <summary>
        /// Takes two IBE objects, IBE_Temp and IBE_Archiv, in that order.
        /// </summary>
        Task<ActionResult<IBE>> Get_BuchbareZimmer(IBE IBE_Temp, IBE IBE_Archiv, string sHotelId, string sKategorieId = "", string sArrangementId = "", bool noArrangement = false);
        Task<ActionResult<IBE>> Get_BuchbareExtraleistung(IBE IBE_Temp, string sHotelId);
        Task<ActionResult<IBE>> Get_Gastdaten(IBE IBE_Temp, string sHotelId);
        Task<ActionResult<IBE>> Get_Zusammenfassung(IBE IBE_Temp, string sHotelId);
        Task<ActionResult<IBE>> Save_Reservierung(IBE IBE_Temp, string sHotelId, bool bVormerkungZahlung);
        Task<ActionResult<IBE>> Send_Bestaetigung(IBE IBE_Temp, string sHotelId);

        // Reservierungsabfrage
        Task<ActionResult<IBE>> Get_Reservierung(string sResNr, string sHotelId, string sSprache);


        // Stornierung
        Task<ActionResult<Reservierung>> Get_Reservierung(Stornierung Stornierung_Temp);
        /// <summary>
        /// Delete_Reservierung is overloaded on Reservierung and IBE, and C# picks the overload
        /// from the argument's compile-time type.
        /// </summary>
        Task<ActionResult<bool>> Delete_Reservierung(Reservierung Reservierung_Temp);
        Task<ActionResult<bool>> Delete_Reservierung(IBE IBE_Temp);
    }
}
