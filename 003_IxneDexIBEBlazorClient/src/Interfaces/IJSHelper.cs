/*
 * Declares asynchronous helpers that the client awaits. They cover reading culture, iframe and
 * viewport state; setting up the Adyen and Datatrans payment fields; scrolling and opening tabs;
 * adding etracker, Google Tag Manager and Google Analytics scripts and codes; building a date
 * picker; and reading browser data.
 */
using System.Collections.Generic;
using IxneDex.BusinessLayer.IBE.V5;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Interfaces
{
    public interface IJSHelper
    {
        Task<string> GetCulture();
        Task AddScriptAdyenAsync(bool bTestAccount);
        /// <summary>
        /// Amount is passed as a string, not a number, so the caller decides its formatting
        /// together with the currency.
        /// </summary>
        Task InitializeAdyenAsync(bool bTestAccount, string paymentMethodsResponse, string reservationNumber,
            string hotelId, string language, string amount, string currency);
        Task ScrollToElement(string sElementId);
        /// <summary>
        /// Placeholder texts and font colours are passed as plain strings.
        /// </summary>
        Task InitializeDatatrans(string sPlatzhalterKreditkarteNummer, string sPlatzhalterKreditkarteCvv, string fontColor, string fontColorPlaceholder);
        Task CheckDatatrans();
        Task<string> GetTransactionId();
        
        
        Task<bool> CheckElementIsInViewpoint(string elementId);
        Task OpenUrlInNewTab(string sUrl);
        Task CloseIbe();
        /// <summary>
        /// Counts and child ages are nullable, so a caller can send null rather than 0 for an empty
        /// field. Ten child slots match the quick-check initialiser.
        /// </summary>
        Task SendQuickCheckData(string anreise, string abreise, 
            int? erwachsene, int? kinder, int? kind1, int? kind2, int? kind3, int? kind4, int? kind5, int? kind6, int? kind7, int? kind8, int? kind9, int? kind10, 
            string buchungscode);
        Task<bool> CheckIframe();
        Task AddTrackingScriptEtracker(string etrackerId);
        Task AddTrackingCodeEtracker(string level, string pageTitle);
        Task AddTrackingCodeEtrackerConfirmation(string hotelId, string amount, string arrangement, string resNr);
        Task AddTrackingScriptGoogleTagManager(string googleId);
        Task AddTrackingCodeGoogleTagManager(string googleId);
        /// <summary>
        /// Every value is a string, including the room and night counts.
        /// </summary>
        Task AddTrackingCodeGoogleTagManagerConfirmation(string googleId, string resNr, string amount, string currency, string arrival, string departure, string numberOfRooms, string numberOfNights);
        Task AddTrackingScriptGoogleAnalytics(string googleId);
        Task AddTrackingCodeGoogleAnalytics(string googleId, string pageTitle);
        Task AddTrackingCodeGoogleAnalyticsConfirmation(string googleId, string amount, string currency);
        Task AddTrackingCodeGoogleConversionTracker(string googleId, string googleLabel, string amount, string currency);
        /// <summary>
        /// The start date comes as separate day, month and year integers plus a night count. Four
        /// string lists and three tooltip texts follow.
        /// </summary>
        Task AddDatePickerScript(int day, int month, int year, int numberOfNights, 
            List<string> Anreise, List<string> Abreise, 
            List<string> VerfuegbarkeitAnreise, List<string> VerfuegbarkeitAbreise, 
            string Tooltip, string TooltipAnreise, string TooltipAbreise);
        /// <summary>
        /// Returns a BrowserData object from the business layer.
        /// </summary>
        Task<BrowserData> GetBrowserData();
    }
}
