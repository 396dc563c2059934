/*
 * Renders the booking confirmation step, or an error panel when the booking is incomplete, and
 * sends tracking data through JSHelper after the first render. BuildRenderTree picks a branch from
 * the state of IBE_Temp. In the success branch it shows the Google component, the guest's email
 * address, and either the Allianz component or a travel-cancellation link built from the booking
 * data. Both branches offer a new-reservation button and, inside an iframe, a button that raises
 * Close. OnAfterRenderAsync later scrolls to the "area-confirmation" element that BuildRenderTree
 * emits.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// Step component that receives the whole booking state through IBE_Temp and uses only that
    /// state to decide its content.
    /// </summary>
    public class Bestaetigung : ComponentBase
    {
        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.EnumIbeSchritt Schritt { get; set; }
        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }
        [Parameter]
        public bool isInIframe { get; set; } = false;
        /// <summary>
        /// Raised by the back-to-website button, which is rendered only when isInIframe is true.
        /// </summary>
        [Parameter]
        public EventCallback Close { get; set; }


        [Inject]
        public IxneDex.IBE.Blazor.Client.Interfaces.IJSHelper JSHelper { get; set; }
        [Inject]
        NavigationManager navigationManager { get; set; }
        [Inject]
        private IStringLocalizer<IxneDex.IBE.Blazor.Client.Resources.App> Localizer { get; set; }


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "confirmation d-flex flex-column");
            builder.AddAttribute(2, "id", "area-confirmation");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex flex-grow-1 flex-shrink-1 overflow-hidden");

            // The confirmation needs a non-null IBE_Temp and a non-blank reservation number. One
            // of three payment cases must also hold: bAdyenAktiv is off; it is on but neither
            // payment flag is set; or a payment flag is set and bBezahlt is true. For example,
            // bAdyenAktiv on, bZahlungPflicht on and bBezahlt off falls through to the error
            // branch.
            if (IBE_Temp != null && !string.IsNullOrWhiteSpace(IBE_Temp.sReservierungsNr) &&
                (!IBE_Temp.bAdyenAktiv || (IBE_Temp.bAdyenAktiv && !IBE_Temp.bZahlungOption && !IBE_Temp.bZahlungPflicht)
                                       || (IBE_Temp.bAdyenAktiv && (IBE_Temp.bZahlungOption || IBE_Temp.bZahlungPflicht) && IBE_Temp.bBezahlt)))
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "flex-grow-1 flex-shrink-1 summary-container d-flex flex-column");

                // IBE_Temp is passed to the Google component, which renders first inside the
                // summary container.
                builder.OpenComponent<Google>(7);
                builder.AddAttribute(8, "IBE_Temp", IBE_Temp);
                builder.CloseComponent();

                builder.OpenElement(9, "label");
                builder.AddAttribute(10, "class", "text-uppercase ps-3 m-3 font-bold");
                builder.AddContent(11, Localizer["DankReservierung"].Value);
                builder.CloseElement();

                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "confirmation-email mb-4");
                builder.OpenElement(14, "label");
                builder.OpenElement(15, "span");
                builder.AddAttribute(16, "class", "font-semibold");
                builder.AddContent(17, Localizer["VersandBestaetigung"].Value);
                builder.CloseElement();
                builder.AddContent(18, " ");
                builder.OpenElement(19, "span");
                builder.AddContent(20, IBE_Temp.sBestellerEmail);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Each link in this chain is null-checked, so the Allianz component renders only
                // when the plan list is actually present. The cancellation-link branch is then
                // skipped.
                if (IBE_Temp.AllianzIBE != null && IBE_Temp.AllianzIBE.Elvia_InsurancePlanSearchRS != null && IBE_Temp.AllianzIBE.Elvia_InsurancePlanSearchRS.AvailablePlans != null && IBE_Temp.AllianzIBE.Elvia_InsurancePlanSearchRS.AvailablePlans.AvailablePlan != null)
                {
                    builder.OpenComponent<Allianz>(21);
                    builder.AddAttribute(22, "IBE_Temp", IBE_Temp);
                    builder.CloseComponent();
                }
                else if (!string.IsNullOrWhiteSpace(IBE_Temp.sStornoVersAgentNr) && IBE_Temp.sSprache == "de-DE")
                {
                    string link_ServWelt = "";
                    // Trip length in whole days; arrival on the 1st and departure on the 8th gives
                    // "7".
                    string link_ServWelt_Tage = IBE_Temp.Abreise.Subtract(IBE_Temp.Anreise).Days.ToString();
                    // Set to "out" for any booker country other than Deutschland and left empty
                    // otherwise. Only the bErvDe link uses it.
                    if (IBE_Temp.enumBestellerLand != IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland)
                        link_ServWelt = "out";

                    string sStornoLink = "";
                    // bErvDe is checked before bErvAt, so if both are set the first link wins. If
                    // neither is set the string stays empty and no link is rendered. Substring(0,
                    // 6) needs the trimmed agent number to have at least six characters; the first
                    // six go into one parameter and the rest into another.
                    if (IBE_Temp.bErvDe)
                        sStornoLink = "https://www.reiseversicherung.de/vrv/partner/ep-Assistent.html?/ctrl/state=dtl-interface" +
                                      "&/data/agent/hagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(0, 6) +
                                      "&/data/agent/nagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(6) +
                                      "&/data/reise/preis/gpreis=" + IBE_Temp.dGesamtpreis.ToString("F").Replace(",", ".") +
                                      "&/data/reise/zeit/beginn=" + IBE_Temp.Anreise.ToString("dd.MM.yyyy") + "&/data/reise/zeit/ende=" + IBE_Temp.Abreise.ToString("dd.MM.yyyy") +
                                      "&/data/reise/teilnehmer/erw=" + IBE_Temp.iGesamtErwachsene.ToString() +
                                      "&/data/reise/kzn-inlaender=" + link_ServWelt + "&/data/provider/ass=2116";
                    else if (IBE_Temp.bErvAt)
                        sStornoLink = "https://secure.europaeische.at/booking?ProductCode=IN610" +
                            "&AgencyNr=" + IBE_Temp.sStornoVersAgentNr +
                            "&NumberOfInsuredPersonAdult=" + IBE_Temp.iGesamtErwachsene.ToString() +
                            "&TotalAmountOfInsurance=" + IBE_Temp.dGesamtpreis.ToString("F").Replace(",", ".") +
                            "&DurationOfTrip=" + link_ServWelt_Tage +
                            "&TripStartDate=" + IBE_Temp.Anreise.ToString("dd.MM.yyyy") +
                            "&StepNr=3";

                    // The hint and the link are added together, only when one of the two link
                    // forms was built.
                    if (!string.IsNullOrWhiteSpace(sStornoLink))
                    {
                        builder.OpenElement(23, "div");
                        builder.OpenElement(24, "label");
                        builder.AddAttribute(25, "class", "Farbe_Grau3 Schriftgroesse6");
                        builder.AddContent(26, Localizer["StornoversicherungHinweis"].Value);
                        builder.CloseElement();
                        builder.OpenElement(27, "a");
                        builder.AddAttribute(28, "class", "Farbe_Grau3 Schriftgroesse6");
                        builder.AddAttribute(29, "href", sStornoLink);
                        builder.AddAttribute(30, "target", "_blank");
                        builder.AddContent(31, Localizer["StornoversicherungLink"].Value);
                        builder.CloseElement();
                        builder.CloseElement();
                    }

                }

                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "d-flex");
                // In an iframe the guest gets an extra button that hands control back to the host
                // through the Close callback.
                if (isInIframe)
                {
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "text-start");
                    builder.OpenElement(36, "button");
                    builder.AddAttribute(37, "class", "font-semibold text-uppercase mt-4");
                    builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close.InvokeAsync()));
                    builder.AddContent(39, Localizer["ZurueckZurWebseite"].Value);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "text-center");
                builder.OpenElement(42, "button");
                builder.AddAttribute(43, "class", "font-semibold text-uppercase mt-4");
                // NewReservation runs in a callback bound to this component, so Blazor re-renders
                // after the click.
                builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NewReservation));
                builder.AddContent(45, Localizer["NeueReservierung"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();


                builder.CloseElement();
            }
            else
            {
                // The error branch uses sequence numbers 46 to 64, which do not overlap the
                // success branch. This keeps Blazor's diffing of the two alternative subtrees
                // apart.
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "flex-grow-1 flex-shrink-1 summary-container d-flex flex-column m-4");
                builder.OpenElement(48, "label");
                builder.AddAttribute(49, "class", "text-uppercase ps-3 m-3 font-bold");
                builder.AddContent(50, Localizer["FehlerReservierung"].Value);
                builder.CloseElement();

                builder.OpenElement(51, "div");
                builder.AddAttribute(52, "class", "d-flex");
                if (isInIframe)
                {
                    builder.OpenElement(53, "div");
                    builder.AddAttribute(54, "class", "text-start");
                    builder.OpenElement(55, "button");
                    builder.AddAttribute(56, "class", "font-semibold text-uppercase mt-4");
                    builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close.InvokeAsync()));
                    builder.AddContent(58, Localizer["ZurueckZurWebseite"].Value);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "text-center");
                builder.OpenElement(61, "button");
                builder.AddAttribute(62, "class", "font-semibold text-uppercase mt-4");
                builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NewReservation));
                builder.AddContent(64, Localizer["NeueReservierung"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // These close the two wrappers opened before the branch, which both branches share.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Runs only on the first render, so each tracking script and conversion is injected once
        /// per component instance. The amount is again formatted with "F" and a dot separator, and
        /// the currency comes from sAdyenWaehrung.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                if (!string.IsNullOrEmpty(IBE_Temp.sGoogleConversionTrackerId) && !string.IsNullOrEmpty(IBE_Temp.sGoogleConversionTrackerLabel))
                    await JSHelper.AddTrackingCodeGoogleConversionTracker(IBE_Temp.sGoogleConversionTrackerId, IBE_Temp.sGoogleConversionTrackerLabel, IBE_Temp.dGesamtpreis.ToString("F").Replace(",", "."), IBE_Temp.sAdyenWaehrung);
                if (!string.IsNullOrEmpty(IBE_Temp.sGoogleAnalytics))
                {
                    // The analytics script is loaded before the confirmation code that uses it.
                    await JSHelper.AddTrackingScriptGoogleAnalytics(IBE_Temp.sGoogleAnalytics);
                    await JSHelper.AddTrackingCodeGoogleAnalyticsConfirmation(IBE_Temp.sGoogleAnalytics, IBE_Temp.dGesamtpreis.ToString("F").Replace(",", "."), IBE_Temp.sAdyenWaehrung);
                }
                if (!string.IsNullOrEmpty(IBE_Temp.sGoogleTagManager))
                {
                    await JSHelper.AddTrackingScriptGoogleTagManager(IBE_Temp.sGoogleTagManager);
                    // Also sends the reservation number, the ISO-formatted arrival and departure
                    // dates, the count of rooms whose bAktiv is true, and the stay length in days.
                    await JSHelper.AddTrackingCodeGoogleTagManagerConfirmation(IBE_Temp.sGoogleTagManager, IBE_Temp.sReservierungsNr, IBE_Temp.dGesamtpreis.ToString("F").Replace(",", "."), IBE_Temp.sAdyenWaehrung,
                                                                               IBE_Temp.Anreise.ToString("yyyy-MM-dd"), IBE_Temp.Abreise.ToString("yyyy-MM-dd"), IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv).Count().ToString(),
                                                                               IBE_Temp.Abreise.Subtract(IBE_Temp.Anreise).Days.ToString());
                }
                if (!string.IsNullOrEmpty(IBE_Temp.sEtrackerKey))
                {
                    // Here the confirmation code is registered before the tracker script is
                    // loaded.
                    await JSHelper.AddTrackingCodeEtrackerConfirmation(IBE_Temp.sHotelId, IBE_Temp.dGesamtpreis.ToString("F").Replace(",", "."), IBE_Temp.sArrangementMapping, IBE_Temp.sReservierungsNr);
                    await JSHelper.AddTrackingScriptEtracker(IBE_Temp.sEtrackerKey);
                }

                // The scroll targets the id set on the outer div in BuildRenderTree. It happens
                // only once the booking step has reached Bestaetigung or later.
                if (IBE_Temp.enumSchritt >= IxneDex.BusinessLayer.IBE.V5.EnumIbeSchritt.Bestaetigung)
                    await JSHelper.ScrollToElement("area-confirmation");
            }
        }

        /// <summary>
        /// Both navigations use forceLoad true, so the browser does a full reload and discards the
        /// client-side booking state.
        /// </summary>
        private void NewReservation()
        {
            // The check ignores case because the URI is upper-cased. If the URI mentions any of
            // the four entry modes, the same address is simply reloaded.
            if (navigationManager.Uri.ToUpper().Contains("CATEGORY") || navigationManager.Uri.ToUpper().Contains("ARRANGEMENT") || navigationManager.Uri.ToUpper().Contains("CALENDAR") || navigationManager.Uri.ToUpper().Contains("QUICKCHECK"))
                navigationManager.NavigateTo(navigationManager.Uri, true);
            else
            {
                // Otherwise the start page is rebuilt from the base URI and sHotelId. Everything
                // after the first "?" is carried over, so a query "?a=1" yields
                // "ibe/{sHotelId}?a=1".
                string uri = $"{navigationManager.BaseUri}ibe/{IBE_Temp.sHotelId}";
                if (navigationManager.Uri.Contains("?"))
                    uri += $"?{navigationManager.Uri.Substring(navigationManager.Uri.IndexOf("?") + 1)}";
                navigationManager.NavigateTo(uri, true);
            }
        }
    }
}
