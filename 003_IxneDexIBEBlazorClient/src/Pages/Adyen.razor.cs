/*
 * Renders the payment area of the booking flow and, after the first render, sets up analytics
 * tracking and the Adyen payment widget through JS interop. The parent supplies the booking state
 * IBE_Temp, this component's step and the menu-collapse flag. The Adyen condition (active flag
 * plus a non-blank merchant id) gates both the markup and the widget setup, so the widget is only
 * initialised when its container div has been rendered. Payment methods come from the service, are
 * serialized to JSON and are passed to the JS side with the amount in minor units.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.IBE.Blazor.Client.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    public class Adyen : ComponentBase
    {
        [Parameter]
        public EnumIbeSchritt Schritt { get; set; }

        [Parameter]
        public BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        [Parameter]
        public bool collapseNavMenu { get; set; }

        [Inject]
        public IAdyenService AdyenService { get; set; }

        [Inject]
        public IJSHelper JSHelper { get; set; }

        [Inject]
        private IStringLocalizer<App> Localizer { get; set; }        

        /// <summary>
        /// JSON of the payment-methods response; it stays empty when the Adyen setup is skipped.
        /// </summary>
        string paymentMethods = "";

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs once, after the first render, because the JS calls need elements such as
            // area-payment and component-container to exist in the DOM.
            if(firstRender)
            {
                if(!String.IsNullOrEmpty(IBE_Temp.sGoogleAnalytics))
                {
                    await JSHelper.AddTrackingScriptGoogleAnalytics(IBE_Temp.sGoogleAnalytics);
                    await JSHelper.AddTrackingCodeGoogleAnalytics(IBE_Temp.sGoogleAnalytics, "zahlung");
                }

                if(!String.IsNullOrEmpty(IBE_Temp.sGoogleTagManager))
                {
                    await JSHelper.AddTrackingScriptGoogleTagManager(IBE_Temp.sGoogleTagManager);
                    await JSHelper.AddTrackingCodeGoogleTagManager(IBE_Temp.sGoogleTagManager);
                }

                if(!String.IsNullOrEmpty(IBE_Temp.sEtrackerKey))
                {
                    await JSHelper.AddTrackingCodeEtracker("7", "Online Payment");
                    await JSHelper.AddTrackingScriptEtracker(IBE_Temp.sEtrackerKey);
                }

                if(IBE_Temp.bAdyenAktiv && !String.IsNullOrWhiteSpace(IBE_Temp.sAdyenMerchantId))
                {
                    bool TestAccount = false;
                    // The hotel id is upper-cased before comparison, so "test…" or "…Demo" ids
                    // also select the test account.
                    if(IBE_Temp.sHotelId.ToUpper().StartsWith("TEST") || IBE_Temp.sHotelId.ToUpper().StartsWith("DEMO") || IBE_Temp.sHotelId.ToUpper().EndsWith("DEMO") || IBE_Temp.sHotelId.ToUpper().StartsWith("MESSEDEMO"))
                        TestAccount = true;

                    // Without a positive amount and a currency, no payment methods are fetched and
                    // the container stays empty.
                    if(IBE_Temp.dAdyenBetrag > 0 && !String.IsNullOrWhiteSpace(IBE_Temp.sAdyenWaehrung))
                    {
                        global::Adyen.Model.Checkout.PaymentMethodsResponse oResult = await AdyenService.GetPaymentMethods(IBE_Temp.sReservierungsNr, IBE_Temp.sHotelId, IBE_Temp.sSprache);

                        paymentMethods = JsonConvert.SerializeObject(oResult);
                        // The amount goes to the widget in minor units: 12.34 * 100 = 1234.
                        // Convert.ToInt32 rounds a midpoint to the nearest even number, so 12.345
                        // becomes 1234.
                        await JSHelper.InitializeAdyenAsync(TestAccount, paymentMethods, IBE_Temp.sReservierungsNr, IBE_Temp.sHotelId, IBE_Temp.sSprache, Convert.ToInt32((IBE_Temp.dAdyenBetrag * 100)).ToString(), IBE_Temp.sAdyenWaehrung);
                    }
                }

                // Scrolls to the payment area only when the booking's current step is the one this
                // component was given.
                if(IBE_Temp.enumSchritt == Schritt)
				{
                    await JSHelper.ScrollToElement("area-payment");
                }
            }
        }

        /// <summary>
        /// Hand-written render tree. Each sequence number 0–11 is tied to one source position, so
        /// the renderer can match frames across rerenders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if(IBE_Temp.bAdyenAktiv && !String.IsNullOrWhiteSpace(IBE_Temp.sAdyenMerchantId))
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "payment d-flex flex-column");
                __builder.AddAttribute(2, "id", "area-payment");
                __builder.AddAttribute(3, "adyen");
                __builder.OpenElement(4, "div");
                // The card collapses when the menu is collapsed or the booking is at the
                // confirmation or error step; otherwise it is shown.
                __builder.AddAttribute(5, "class", collapseNavMenu || IBE_Temp.enumSchritt == EnumIbeSchritt.Bestaetigung || IBE_Temp.enumSchritt == EnumIbeSchritt.Fehler ? "d-flex flex-grow-1 flex-shrink-1 overflow-hidden card-collapse" : "d-flex flex-grow-1 flex-shrink-1 overflow-hidden card-show");
                __builder.AddAttribute(6, "adyen");
                __builder.AddMarkupContent(7, "<div id=\"component-container\" adyen></div>");
                
                // The cart summary is shown only during the payment step and receives the same
                // three parameters as this component.
                if(IBE_Temp.enumSchritt == EnumIbeSchritt.Zahlung)
                {
                    __builder.OpenComponent<Warenkorb>(8);
                    __builder.AddAttribute(9, "IBE_Temp", IBE_Temp);
                    __builder.AddAttribute(10, "Schritt", Schritt);
                    __builder.AddAttribute(11, "collapseNavMenu", collapseNavMenu);
                    __builder.CloseComponent();                    
                }

                // Closes the inner card div and then the outer payment div, matching the two
                // OpenElement calls above.
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
