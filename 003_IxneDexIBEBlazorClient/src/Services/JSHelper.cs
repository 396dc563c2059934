/*
 * Forwards calls from the Blazor client to JavaScript functions, nearly all on a global Helper
 * object, through the injected IJSRuntime. These calls cover culture lookup, scrolling, viewport
 * and iframe checks, Adyen and Datatrans payment set-up, date picker set-up, quick-check data, and
 * etracker and Google tracking. Each method awaits one interop call and passes its arguments in
 * the order given, so the parameter order must match the JavaScript function's signature. Only the
 * culture, transaction id, viewport, iframe and browser data calls return values; the rest use
 * InvokeVoidAsync and ignore any JavaScript return value. Only GetBrowserData catches failures;
 * every other method lets a JavaScript error reach its caller as an exception.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Services
{
    public class JSHelper : IJSHelper
    {
        /// <summary>
        /// The runtime is supplied by dependency injection and used for every call; the class keeps
        /// no other state.
        /// </summary>
        private readonly IJSRuntime jsRuntime;

        public JSHelper(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        public async Task<string> GetCulture()
        {
            // The string comes straight from Helper.getCulture with no parsing or fallback, so
            // whatever the script returns reaches the caller unchanged.
            return await this.jsRuntime.InvokeAsync<string>("Helper.getCulture");
        }

        public async Task AddScriptAdyenAsync(bool bTestAccount)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddScriptAdyen", bTestAccount);
        }

        public async Task InitializeAdyenAsync(bool bTestAccount, string paymentMethodsResponse, string reservationNumber, string hotelId, string language, string amount, string currency)
        {
            // The payment methods response and the amount are passed as strings, so they arrive in
            // JavaScript as text, and the amount keeps whatever formatting the caller produced.
            await this.jsRuntime.InvokeVoidAsync("Helper.InitializeAdyen", bTestAccount, paymentMethodsResponse, reservationNumber, hotelId, language, amount, currency);
        }

        public async Task ScrollToElement(string sElementId)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.scrollToElement", sElementId);
        }

        public async Task InitializeDatatrans(string sPlatzhalterKreditkarteNummer, string sPlatzhalterKreditkarteCvv, string fontColor, string fontColorPlaceholder)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.InitializeDatatrans", sPlatzhalterKreditkarteNummer, sPlatzhalterKreditkarteCvv, fontColor, fontColorPlaceholder);
        }

        public async Task CheckDatatrans()
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.CheckDatatrans");
        }

        public async Task<string> GetTransactionId()
        {
            return await this.jsRuntime.InvokeAsync<string>("Helper.GetTransactionId");
        }

        public async Task<bool> CheckElementIsInViewpoint(string elementId)
        {
            return await this.jsRuntime.InvokeAsync<bool>("Helper.CheckElementIsInViewpoint", elementId);
        }

        public async Task OpenUrlInNewTab(string sUrl)
        {
            // Calls the browser's global open function directly rather than a Helper function,
            // passing the "_blank" target so the URL opens in a new tab or window subject to the
            // browser's popup handling.
            await this.jsRuntime.InvokeVoidAsync("open", sUrl, "_blank");
        }

        public async Task CloseIbe()
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.closeIbe");
        }

        public async Task SendQuickCheckData(string anreise, string abreise, int? erwachsene, int? kinder, int? kind1, int? kind2, int? kind3, int? kind4, int? kind5, int? kind6, int? kind7, int? kind8, int? kind9, int? kind10, string buchungscode)
        {
            // Null counts are sent as JSON null, and all ten child slots are passed by position
            // whether or not that many children are set.
            await this.jsRuntime.InvokeVoidAsync("Helper.sendQuickCheckData", anreise, abreise, erwachsene, kinder, kind1, kind2, kind3, kind4, kind5, kind6, kind7, kind8, kind9, kind10, buchungscode);
        }

        public async Task<bool> CheckIframe()
        {
            return await this.jsRuntime.InvokeAsync<bool>("Helper.CheckIframe");
        }

        public async Task AddTrackingScriptEtracker(string etrackerId)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingScriptEtracker", etrackerId);
        }

        public async Task AddTrackingCodeEtracker(string level, string pageTitle)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingCodeEtracker", level,pageTitle);
        }
        public async Task AddTrackingCodeEtrackerConfirmation(string hotelId, string amount, string arrangement, string resNr)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingCodeEtrackerConfirmation", hotelId, amount, arrangement, resNr);
        }

        public async Task AddTrackingScriptGoogleTagManager(string googleId)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingScriptGoogleTagManager", googleId);
        }

        public async Task AddTrackingCodeGoogleTagManager(string googleId)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingCodeGoogleTagManager", googleId);
        }

        public async Task AddTrackingCodeGoogleTagManagerConfirmation(string googleId, string resNr, string amount, string currency, string arrival, string departure, string numberOfRooms, string numberOfNights)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingCodeGoogleTagManagerConfirmation", googleId, resNr, amount, currency, arrival, departure, numberOfRooms, numberOfNights);
        }

        public async Task AddTrackingScriptGoogleAnalytics(string googleId)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingScriptGoogleAnalytics", googleId);
        }

        public async Task AddTrackingCodeGoogleAnalytics(string googleId, string pageTitle)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingCodeGoogleAnalytics", googleId,pageTitle);
        }

        public async Task AddTrackingCodeGoogleAnalyticsConfirmation(string googleId, string amount, string currency)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingCodeGoogleAnalyticsConfirmation", googleId, amount, currency);
        }

        public async Task AddTrackingCodeGoogleConversionTracker(string googleId, string googleLabel, string amount, string currency)
        {
            await this.jsRuntime.InvokeVoidAsync("Helper.AddTrackingCodeGoogleConversionTracker", googleId, googleLabel, amount, currency);
        }

        public async Task AddDatePickerScript(int day, int month, int year, int numberOfNights, List<string> Anreise, List<string> Abreise, List<string> VerfuegbarkeitAnreise, List<string> VerfuegbarkeitAbreise, string Tooltip, string TooltipAnreise, string TooltipAbreise)
        {
            // The four lists are serialized as JSON arrays, and the start date is sent as separate
            // day, month and year integers rather than as one date value.
            await this.jsRuntime.InvokeVoidAsync("Helper.addDatePickerScript", day, month, year, numberOfNights, Anreise, Abreise, VerfuegbarkeitAnreise, VerfuegbarkeitAbreise, Tooltip, TooltipAnreise, TooltipAbreise);
        }

        public async Task<BrowserData> GetBrowserData()
        {
            try
            {
                // The script returns browser data as a JSON string, which is deserialized here
                // with Newtonsoft.Json rather than by the interop layer.
                return JsonConvert.DeserializeObject<BrowserData>(await this.jsRuntime.InvokeAsync<string>("Helper.GetBrowserData"));
            }
            catch (Exception)
            {
                // Any failure, whether from the JavaScript call or from malformed JSON, is
                // swallowed and yields a default BrowserData, so callers never see an exception
                // here but cannot tell a failure from genuine default values.
                return new BrowserData();
            }
        }
    }
}
