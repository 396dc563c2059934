/*
 * Drives a hotel booking flow as one routed Blazor page, choosing its view from the current
 * EnumIbeSchritt value held in Schritt. OnInitializedAsync reads route and query values and checks
 * the account. It then builds or reloads the working IBE object through HomeService, or through
 * AdyenService after a payment redirect, and may advance it straight to availability or to
 * confirmation. NextStep is the single state machine: each step block calls a HomeService method,
 * replaces IBE_Temp with the returned Value, and may change the local step so that later blocks
 * run in the same call. Child components receive IBE_Temp plus callbacks bound to NextStep,
 * GetUpdatedIBE, GetUpdatedSchritt and the nav-menu flag. BuildRenderTree decides which children
 * appear by comparing Schritt with the enum's order and each room's position with roomIndex.
 */
namespace IxneDex.IBE.Blazor.Client.Pages
{
    using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
    using IxneDex.BusinessLayer.IBE.V5;
    using IxneDex.IBE.Blazor.Client.Interfaces;
    using IxneDex.IBE.Blazor.Client.Shared;
    using IxneDex.IBE.Blazor.Client.Shared.Arrangements;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.WebUtilities;
    using Microsoft.Extensions.Primitives;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    // Every template below routes to this component. A value missing from the matched template
    // leaves its parameter at its default: null for string and int?, false for bool, and the
    // empty-string initializer for the two payment strings. The :int and :bool constraints stop a
    // URL whose segment does not parse from matching that template. Calendar and quickcheck
    // templates fill the same parameters, so initialization treats them alike.
    [Route("/ibe/{sHotelId}")]

    [Route("/ibe/{sHotelId}/category/{sKategorieId}")]
    [Route("/ibe/{sHotelId}/arrangement/{sArrangementId}")]
    [Route("/ibe/{sHotelId}/category/{sKategorieId}/arrangement/{sArrangementId}")]
    [Route("/ibe/{sHotelId}/noArrangement/{noArrangement:bool}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/category/{sKategorieId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/category/{sKategorieId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/category/{sKategorieId}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/calendar/{start}/{end}/category/{sKategorieId}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]

    [Route("/cancellation/{sHotelId}/{bStorno:bool}")]

    [Route("/ibe/{sHotelId}/{sSprache}/{sResNr}/{bZahlung:bool}")]
    [Route("/ibe/{sHotelId}/{sSprache}/{sResNr}/{bZahlung:bool}/{sPaymentMethod}")]
    [Route("/ibe/{sHotelId}/{sSprache}/{sResNr}/{bZahlung:bool}/{sPaymentMethod}/{sPaymentResponseType}")]

    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/{erwachsene:int}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/{erwachsene:int}/{buchungscode}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/category/{sKategorieId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/category/{sKategorieId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/category/{sKategorieId}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}")]
    [Route("/ibe/{sHotelId}/quickcheck/{start}/{end}/category/{sKategorieId}/arrangement/{sArrangementId}/{erwachsene:int}/{kinder:int}/{alter1:int}/{alter2:int}/{alter3:int}/{alter4:int}/{alter5:int}/{alter6:int}/{alter7:int}/{alter8:int}/{alter9:int}/{alter10:int}/{buchungscode}")]

    [Route("/ibe/{sHotelId}/quickcheck/{quelle}/{start}/{end}/{erwachsene:int}")]
    [Route("/ibe/{sHotelId}/category/{sKategorieId}/{start}/{end}/{erwachsene:int}")]

    public class Index : ComponentBase
    {
        // Supplied by an ancestor and invoked once, at the end of OnInitializedAsync, with
        // IBE_Temp.sDesign, so that ancestor can apply the design of the loaded booking.
        [CascadingParameter] protected EventCallback<string> UpdateDesign { get; set; }

        // Present in every template; passed to the account check and to every HomeService call,
        // and appended to the redirect target when the account check fails.
        [Parameter] public string sHotelId { get; set; }
        // Category and arrangement IDs reach Initialize_IBE only when bZahlung is false; later
        // steps read the IDs from IBE_Temp instead.
        [Parameter] public string sKategorieId { get; set; }
        [Parameter] public string sArrangementId { get; set; }
        // Forwarded unchanged to Initialize_IBE; only the noArrangement template sets it.
        [Parameter] public bool noArrangement { get; set; }
        // Start and end are forwarded only when both are non-blank; when each is also exactly ten
        // characters long, the guest values are copied and the flow jumps to availability.
        [Parameter] public string start { get; set; }
        [Parameter] public string end { get; set; }
        // Set only by the cancellation route; it makes initialization put Schritt on Stornierung,
        // which renders the Stornierung component alone.
        [Parameter] public bool bStorno { get; set; }

        // True on the payment-return routes. Initialize_IBE is then skipped, the reservation
        // sResNr is checked or reloaded and taken to Bestaetigung, and there an unpaid reservation
        // is deleted instead of confirmed.
        [Parameter] public bool bZahlung { get; set; }
        [Parameter] public string sResNr { get; set; }
        [Parameter] public string sSprache { get; set; }
        // When blank, a redirectResult query value, if present, is checked through AdyenService;
        // when set by the route, that check is skipped and the reservation is only loaded.
        [Parameter] public string sPaymentResponseType { get; set; } = "";
        [Parameter] public string sPaymentMethod { get; set; } = "";

        // Null when the matched template lacks the segment; each non-null value overwrites the
        // matching field of the first room only, and only on a ten-character start and end.
        [Parameter] public int? erwachsene { get; set; }
        [Parameter] public int? kinder { get; set; }
        // alter1 to alter10 go by number to iAlterKind1 to iAlterKind10 of the first room; every
        // template that carries kinder carries all ten.
        [Parameter] public int? alter1 { get; set; }
        [Parameter] public int? alter2 { get; set; }
        [Parameter] public int? alter3 { get; set; }
        [Parameter] public int? alter4 { get; set; }
        [Parameter] public int? alter5 { get; set; }
        [Parameter] public int? alter6 { get; set; }
        [Parameter] public int? alter7 { get; set; }
        [Parameter] public int? alter8 { get; set; }
        [Parameter] public int? alter9 { get; set; }
        [Parameter] public int? alter10 { get; set; }

        // Overwrites IBE_Temp.sBuchungsCode only when not null; from there it is copied into
        // IBE_Archiv on each Extraleistung step.
        [Parameter] public string buchungscode { get; set; }


        // Only one template sets it; it is made an empty string before the account check and
        // Initialize_IBE. Query values named quelle or QUELLE are written to IBE_Temp.sQuelleKunde
        // separately.
        [Parameter] public string quelle { get; set; }
        #region Injections
        // HomeService performs the work of each booking step; the other three serve browser
        // interop, the redirect payment check and the insurance lookup after confirmation.
        [Inject] public IHomeService HomeService { get; set; }
        [Inject] public IAllianzService AllianzService { get; set; }
        [Inject] public IJSHelper JSHelper { get; set; }
        [Inject] public IAdyenService AdyenService { get; set; }
        // Used for the redirect on a failed account check and to read query values from the
        // current absolute URI.
        [Inject] private NavigationManager navigationManager { get; set; }
        #endregion
        #region Properties

        // The working booking state. Every service call takes it and its returned Value replaces
        // it; children receive this instance and can swap it through UpdateIBE, or hand one to
        // NextStep, which assigns it before anything else.
        public IBE IBE_Temp { get; set; }
        // Null until the first Extraleistung step. It then holds one BuchbareZimmer per room with
        // only the active flag, guest counts, child ages and booking code copied from IBE_Temp,
        // and goes to Get_BuchbareZimmer on later availability steps.
        public IBE IBE_Archiv { get; set; }

        // The step BuildRenderTree draws. NextStep assigns it only once, at its end, so steps that
        // a single call passes through are never drawn on their own.
        public EnumIbeSchritt Schritt { get; set; } = EnumIbeSchritt.Home;

        // While true, and whenever IBE_Temp is null, a Loader is drawn after the form. AnAbreise
        // leaves it set when it falls through to Verfuegbarkeiten, which clears it.
        public bool showLoader { get; set; }

        // Position in IBE_Temp.List_BuchbareZimmer of the room being worked on in multi-room
        // bookings. Rendering shows room and extras lists only up to this position, and entering
        // Verfuegbarkeiten resets it to 0.
        public int roomIndex { get; set; }
        // Whether extras of the room at roomIndex are visible in the per-room order; NextStep's
        // Gastdaten block also reads it to send an unselected room back to availability or forward
        // to extras.
        public bool showAdditionalServices { get; set; }

        // Passed to most children and changed only through updateNavMenuCallback.
        public bool collapseNavMenu { get; set; }

        // Set from JSHelper.CheckIframe during initialization; when true, a close button is drawn
        // and the flag is handed to the confirmation view.
        public bool isInIframe { get; set; }
        public string query { get; set; }

        #endregion
        #region ReactMethods
        // Runs once per component instance. Blazor renders while these awaits are pending, and
        // with IBE_Temp still null only the Loader is drawn.
        protected override async Task OnInitializedAsync()
        {
            // Made empty before Check_Account and Initialize_IBE, so neither call receives null.
            if (quelle == null)
            {
                quelle = "";
            }

            // A false Value ends initialization here, before any booking state is loaded.
            if (!(await HomeService.Check_Account(sHotelId, quelle).ConfigureAwait(false)).Value)
            {
                // The return leaves IBE_Temp null, so the page keeps showing only the Loader until
                // navigation completes.
                navigationManager.NavigateTo("https://ibe.booking-portal.example/Home/Index/de-DE/" + sHotelId, false);
                return;
            }

            collapseNavMenu = false;

            var isInIframeTask = JSHelper.CheckIframe();


            isInIframe = await isInIframeTask;

            // Payment-return routes skip this, because their state comes from the saved
            // reservation below.
            if (bZahlung == false)
            {
                var culture = await JSHelper.GetCulture();

                string s_Start = "";
                string s_Ende = "";
                // Dates are forwarded only as a pair: if either is blank, both go to
                // Initialize_IBE as empty strings.
                if (!string.IsNullOrWhiteSpace(start) && !string.IsNullOrWhiteSpace(end))
                {
                    s_Start = start;
                    s_Ende = end;
                }

                IBE_Temp = (await HomeService.Initialize_IBE(sHotelId, s_Start, s_Ende, sKategorieId, sArrangementId, quelle, noArrangement, culture).ConfigureAwait(false)).Value;
            }

            // Payment and cancellation templates carry no start or end, so only calendar,
            // quickcheck and the dated category template reach this block.
            if (!String.IsNullOrWhiteSpace(start) && start.Length == 10 && !String.IsNullOrWhiteSpace(end) && end.Length == 10)
            {
                //von html
                #region
                if (erwachsene.HasValue)
                {
                    // Writes into the first room only, which needs Initialize_IBE to have returned
                    // at least one BuchbareZimmer; Convert.ToInt32 of a non-null int? yields its
                    // value.
                    IBE_Temp.List_BuchbareZimmer[0].iAnzahlErwachsene = Convert.ToInt32(erwachsene);
                }
                if (kinder.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAnzahlKinder = Convert.ToInt32(kinder);
                }
                if (alter1.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind1 = Convert.ToInt32(alter1);
                }
                if (alter2.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind2 = Convert.ToInt32(alter2);
                }
                if (alter3.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind3 = Convert.ToInt32(alter3);
                }
                if (alter4.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind4 = Convert.ToInt32(alter4);
                }
                if (alter5.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind5 = Convert.ToInt32(alter5);
                }
                if (alter6.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind6 = Convert.ToInt32(alter6);
                }
                if (alter7.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind7 = Convert.ToInt32(alter7);
                }
                if (alter8.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind8 = Convert.ToInt32(alter8);
                }
                if (alter9.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind9 = Convert.ToInt32(alter9);
                }
                if (alter10.HasValue)
                {
                    IBE_Temp.List_BuchbareZimmer[0].iAlterKind10 = Convert.ToInt32(alter10);
                }
                if (buchungscode != null)
                {
                    IBE_Temp.sBuchungsCode = buchungscode;
                }
                // When the query holds quelle, its value sets the source on IBE_Temp before the
                // steps below run.
                if (QueryHelpers.ParseQuery(navigationManager.ToAbsoluteUri(navigationManager.Uri).Query).TryGetValue("quelle", out StringValues quelle))
                {
                    IBE_Temp.sQuelleKunde = quelle;
                }

                #endregion

                // AnAbreise runs first, loading occupancy and, unless a room already has a
                // selection, the calendar; the second call then loads availability for the guest
                // values just set. The page lands on the step the second call ends on.
                await NextStep(EnumIbeSchritt.AnAbreise, IBE_Temp);
                await NextStep(EnumIbeSchritt.Verfuegbarkeiten, IBE_Temp);
            }
            // Checked after any step change above; the cancellation route has no dates, so Schritt
            // moves from Home straight to Stornierung.
            if (bStorno == true)
            {
                Schritt = EnumIbeSchritt.Stornierung;
            }
            if (bZahlung)
            {
                // Only without a response type in the route is the redirectResult query value
                // looked for and checked.
                if (string.IsNullOrWhiteSpace(sPaymentResponseType))
                {

                    string redirectResult = "";
                    if (QueryHelpers.ParseQuery(navigationManager.ToAbsoluteUri(navigationManager.Uri).Query).TryGetValue("redirectResult", out StringValues redirectResultTemp))
                    {
                        redirectResult = redirectResultTemp;
                    }

                    if (!string.IsNullOrWhiteSpace(redirectResult))
                    {
                        // IBE_Temp is still null here because Initialize_IBE was skipped; if this
                        // check yields null, the fallback below loads the reservation.
                        IBE_Temp = await AdyenService.CheckRedirectPayment(sResNr, sHotelId, sSprache, sPaymentMethod, redirectResult);
                    }
                }

                // Covers a set sPaymentResponseType, a missing redirectResult, or a null check
                // result.
                if (IBE_Temp == null)
                {
                    IBE_Temp = (await HomeService.Get_Reservierung(sResNr, sHotelId, sSprache).ConfigureAwait(false)).Value;
                }
                // With bZahlung true, the Bestaetigung step deletes the reservation instead of
                // confirming it when it is not marked paid.
                await NextStep(EnumIbeSchritt.Bestaetigung, IBE_Temp);
            }
            // Read with the key spelled QUELLE and applied last, after every step change above.
            if (QueryHelpers.ParseQuery(navigationManager.ToAbsoluteUri(navigationManager.Uri).Query).TryGetValue("QUELLE", out StringValues Quelle))
            {
                IBE_Temp.sQuelleKunde = Quelle;
            }
            // Reached on every path that did not redirect; it reads sDesign from IBE_Temp, so
            // IBE_Temp must be set by one of the loads above.
            await UpdateDesign.InvokeAsync(IBE_Temp.sDesign);
        }
        #endregion
        #region Methods
        // Moves the booking to the requested step and possibly beyond. Blocks are tested in step
        // order against the local _Schritt, and a block may change _Schritt so a following block
        // also runs in this call or is skipped. Children call it through nextStepCallback; since
        // that callback is bound to this component, Blazor re-renders when the task completes.
        async Task NextStep(EnumIbeSchritt _Schritt, IBE _IBE)
        {
            try
            {
                bool skipDateSelection = false;
                // The caller's instance becomes the working state before anything else, so edits
                // made in a child reach the service calls below.
                IBE_Temp = _IBE;

                // A blank language is filled from the browser culture, so every service call below
                // receives one.
                if (string.IsNullOrWhiteSpace(IBE_Temp.sSprache))
                {
                    var culture = await JSHelper.GetCulture();
                    IBE_Temp.sSprache = culture;
                }

                if (_Schritt == EnumIbeSchritt.AnAbreise)
                {
                    showLoader = true;

                    // Looks for an active room that already has a Zimmer with at least one active
                    // rate arrangement and a non-empty Id; one such room is enough to skip the
                    // calendar.
                    if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                    {
                        int anzahlWohneinheit = -1;
                        foreach (BuchbareZimmer Zi in IBE_Temp.List_BuchbareZimmer)
                        {
                            anzahlWohneinheit++;
                            if (Zi != null)
                            {
                                if (Zi.bAktiv)
                                {
                                    if (Zi.List_Zimmer != null)
                                    {
                                        Zimmer ZiTemp = (Zi.List_Zimmer.FirstOrDefault(x => x.List_RatenArrangement.Any(y => y.bAktiv)));
                                        if (ZiTemp != null && ZiTemp.Id != Guid.Empty)
                                        {
                                            //mindestens ein Zimmer mit aktivem Ratenarrangement vorhanden
                                            skipDateSelection = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }



                    // Occupancy is loaded in both cases, before choosing between the calendar and
                    // availability.
                    IBE_Temp = (await HomeService.Get_Belegung(IBE_Temp, sHotelId)).Value;

                    // With an existing selection, the block falls through to Verfuegbarkeiten in
                    // this same call.
                    if (skipDateSelection)
                    {
                        _Schritt = EnumIbeSchritt.Verfuegbarkeiten;
                    }
                    else
                    {
                        // Loads a 28-day window: the start is DateTime_Kalender and the end is 28
                        // days later, both formatted dd.MM.yyyy.
                        IBE_Temp = (await HomeService.Get_Kalender(IBE_Temp,
                                                                    IBE_Temp.DateTime_Kalender.ToString("dd.MM.yyyy"),
                                                                    IBE_Temp.DateTime_Kalender.AddDays(28).ToString("dd.MM.yyyy"),
                                                                    IBE_Temp.sHotelId)).Value;
                        showLoader = false;
                    }
                }
                if (_Schritt == EnumIbeSchritt.Verfuegbarkeiten)
                {
                    // Entering availability starts again at the first room with extras hidden.
                    showAdditionalServices = false;
                    roomIndex = 0;
                    showLoader = true;

                    // Unless the existing selection caused the skip, each room's Zimmer list is
                    // cleared so Get_BuchbareZimmer fills it anew; with the skip, the current
                    // selections go to the service as they are.
                    if (!skipDateSelection && IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                    {
                        for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                        {
                            IBE_Temp.List_BuchbareZimmer[i].List_Zimmer = null;
                        }
                    }
                    // IBE_Archiv stays null here until the first Extraleistung step has run.
                    IBE_Temp = (await HomeService.Get_BuchbareZimmer(IBE_Temp, IBE_Archiv, sHotelId, IBE_Temp.sKategorieId, IBE_Temp.sArrangementId, IBE_Temp.bNoArrangement)).Value;


                    // Finds the position of the first active room whose loaded Zimmer list holds
                    // no room with an active rate arrangement; rooms with a null list are passed
                    // over.
                    if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                    {
                        int anzahlWohneinheit = 0;
                        int i = -1;

                        foreach (BuchbareZimmer Zi in IBE_Temp.List_BuchbareZimmer)
                        {
                            i++;
                            if (Zi != null)
                            {
                                if (Zi.bAktiv)
                                {
                                    if (Zi.List_Zimmer != null)
                                    {
                                        Zimmer ZiTemp = (Zi.List_Zimmer.FirstOrDefault(x => x.List_RatenArrangement.Any(y => y.bAktiv)));
                                        if (ZiTemp == null || ZiTemp.Id == Guid.Empty)
                                        {
                                            anzahlWohneinheit = i;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Example: rooms 0 and 1 active, room 0 selected and room 1 not, gives
                        // position 1 and moves on to Extraleistung. Room 0 unselected, or no
                        // unselected room found, leaves 0 and the availability list is shown.
                        if (anzahlWohneinheit > 0)
                        {
                            _Schritt = EnumIbeSchritt.Extraleistung;
                        }
                    }
                    showLoader = false;
                }
                if (_Schritt == EnumIbeSchritt.Extraleistung)
                {
                    // Created once with one empty entry per current room; later passes match
                    // archive entries to IBE_Temp rooms by position.
                    if (IBE_Archiv == null)
                    {
                        IBE_Archiv = new IBE();
                        IBE_Archiv.List_BuchbareZimmer = new List<BuchbareZimmer>();
                        for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                        {
                            IBE_Archiv.List_BuchbareZimmer.Add(new BuchbareZimmer());
                        }
                    }

                    // Runs on every pass through this step, so Get_BuchbareZimmer later sees the
                    // occupancy from the most recent extras step.
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        IBE_Archiv.List_BuchbareZimmer[i].bAktiv = IBE_Temp.List_BuchbareZimmer[i].bAktiv;
                        IBE_Archiv.List_BuchbareZimmer[i].iAnzahlErwachsene = IBE_Temp.List_BuchbareZimmer[i].iAnzahlErwachsene;
                        IBE_Archiv.List_BuchbareZimmer[i].iAnzahlKinder = IBE_Temp.List_BuchbareZimmer[i].iAnzahlKinder;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind1 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind1;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind2 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind2;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind3 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind3;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind4 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind4;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind5 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind5;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind6 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind6;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind7 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind7;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind8 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind8;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind9 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind9;
                        IBE_Archiv.List_BuchbareZimmer[i].iAlterKind10 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind10;
                        // Set on each iteration to the same value; it belongs to the archive, not
                        // to a room.
                        IBE_Archiv.sBuchungsCode = IBE_Temp.sBuchungsCode;
                    }


                    // When all categories come before extras, extras load only after every active
                    // room has a selection. The first active room still lacking one becomes
                    // roomIndex and the step goes back to availability without reloading it.
                    if (IBE_Temp.enumReihenfolgeBuchungsvorgang == EnumReihenfolgeBuchungsvorgang.AlleKategorienDannExtraleistung && IBE_Temp.BuchenMehrererZimmer)
                    {
                        int anzahlWohneinheit = -1;
                        foreach (BuchbareZimmer Zi in IBE_Temp.List_BuchbareZimmer)
                        {
                            anzahlWohneinheit++;
                            if (Zi.bAktiv)
                            {
                                Zimmer ZiTemp = Zi.List_Zimmer.FirstOrDefault(x => x.List_RatenArrangement.Any(y => y.bAktiv));
                                if (ZiTemp == null)
                                {
                                    roomIndex = anzahlWohneinheit;
                                    _Schritt = EnumIbeSchritt.Verfuegbarkeiten;
                                    IBE_Temp.enumSchritt = EnumIbeSchritt.Verfuegbarkeiten;
                                    break;
                                }
                            }
                        }
                        // Reached only when no active room lacked a selection; extras load for the
                        // booking and roomIndex returns to 0.
                        if (_Schritt == EnumIbeSchritt.Extraleistung)
                        {
                            showAdditionalServices = true;
                            showLoader = true;
                            IBE_Temp = (await HomeService.Get_BuchbareExtraleistung(IBE_Temp, sHotelId)).Value;
                            showLoader = false;
                            roomIndex = 0;
                        }
                    }
                    else
                    {
                        // Single-room bookings and the per-room order load extras at once.
                        showAdditionalServices = true;
                        showLoader = true;
                        IBE_Temp = (await HomeService.Get_BuchbareExtraleistung(IBE_Temp, sHotelId)).Value;
                        showLoader = false;
                    }
                }
                if (_Schritt == EnumIbeSchritt.Gastdaten)
                {
                    showLoader = true;
                    // A single-room booking goes straight to guest data, as does a roomIndex above
                    // the room count.
                    if (IBE_Temp.BuchenMehrererZimmer == false || roomIndex > IBE_Temp.List_BuchbareZimmer.Count)
                    {
                        //gastdaten
                        IBE_Temp = (await HomeService.Get_Gastdaten(IBE_Temp, sHotelId)).Value;
                    }
                    else if (IBE_Temp.BuchenMehrererZimmer && IBE_Temp.enumReihenfolgeBuchungsvorgang == EnumReihenfolgeBuchungsvorgang.KategorieUndExtraleistungProZimmer)
                    {
                        // Per-room order: the first active room without a selection becomes
                        // roomIndex, returning to availability if extras were already showing and
                        // going forward to extras otherwise.
                        int anzahlWohneinheit = -1;
                        foreach (BuchbareZimmer Zi in IBE_Temp.List_BuchbareZimmer)
                        {
                            anzahlWohneinheit++;
                            if (Zi.bAktiv)
                            {
                                Zimmer ZiTemp = Zi.List_Zimmer.FirstOrDefault(x => x.List_RatenArrangement.Any(y => y.bAktiv));
                                if (ZiTemp == null)
                                {
                                    roomIndex = anzahlWohneinheit;
                                    if (showAdditionalServices == true)
                                    {
                                        _Schritt = EnumIbeSchritt.Verfuegbarkeiten;
                                        IBE_Temp.enumSchritt = EnumIbeSchritt.Verfuegbarkeiten;
                                        break;
                                    }
                                    else
                                    {
                                        _Schritt = EnumIbeSchritt.Extraleistung;
                                        IBE_Temp.enumSchritt = EnumIbeSchritt.Extraleistung;
                                        break;
                                    }
                                }
                                else if (showAdditionalServices == false)
                                {
                                    // A selected active room moves roomIndex to itself and the
                                    // step to Extraleistung while extras are hidden. No break
                                    // follows, so the last such room wins unless an unselected
                                    // room stops the loop: rooms 0 and 1 both selected gives
                                    // roomIndex 1.
                                    roomIndex = anzahlWohneinheit;
                                    _Schritt = EnumIbeSchritt.Extraleistung;
                                    IBE_Temp.enumSchritt = EnumIbeSchritt.Extraleistung;
                                }
                            }
                        }
                        // The Extraleistung block above has already been passed, so this only
                        // makes the extras list visible; no extras or availability are loaded
                        // here.
                        if (_Schritt == EnumIbeSchritt.Extraleistung)
                        {
                            showAdditionalServices = true;
                        }
                        // Guest data load only when every active room has a selection and extras
                        // were already showing.
                        if (_Schritt == EnumIbeSchritt.Gastdaten)
                        {
                            //gastdaten
                            IBE_Temp = (await HomeService.Get_Gastdaten(IBE_Temp, sHotelId)).Value;
                        }
                    }
                    else
                    {
                        // Other orders with several rooms: the first active room after roomIndex
                        // raises roomIndex by one and returns to extras. Active rooms 0 and 1 with
                        // roomIndex 0 give roomIndex 1; the next call loads guest data. Active
                        // rooms 0 and 2 give roomIndex 1, not 2.
                        int anzahlWohneinheit = -1;
                        foreach (BuchbareZimmer Zi in IBE_Temp.List_BuchbareZimmer)
                        {
                            anzahlWohneinheit++;
                            if (Zi.bAktiv)
                            {
                                if (roomIndex < anzahlWohneinheit)
                                {
                                    roomIndex++;
                                    _Schritt = EnumIbeSchritt.Extraleistung;
                                    IBE_Temp.enumSchritt = EnumIbeSchritt.Extraleistung;
                                    break;
                                }
                            }
                        }
                        if (_Schritt == EnumIbeSchritt.Gastdaten)
                        {
                            //gastdaten
                            IBE_Temp = (await HomeService.Get_Gastdaten(IBE_Temp, sHotelId)).Value;
                        }
                    }
                    showLoader = false;
                }
                // The summary is loaded and the call goes straight on to Zahlung, so Schritt is
                // never left on Zusammenfassung.
                if (_Schritt == EnumIbeSchritt.Zusammenfassung)
                {
                    showLoader = true;
                    IBE_Temp = (await HomeService.Get_Zusammenfassung(IBE_Temp, sHotelId)).Value;
                    _Schritt = EnumIbeSchritt.Zahlung;
                }
                if (_Schritt == EnumIbeSchritt.Zahlung)
                {
                    showLoader = true;
                    // Browser data is attached before the reservation is saved.
                    IBE_Temp.BrowserData = await JSHelper.GetBrowserData();

                    //speichern mit OnlineBank
                    if (IBE_Temp.bAdyenAktiv && !String.IsNullOrWhiteSpace(IBE_Temp.sAdyenMerchantId) && IBE_Temp.dAdyenBetrag > 0 && (IBE_Temp.bZahlungOption || IBE_Temp.bZahlungPflicht))
                    {
                        // Online payment needs it active, a merchant ID, a positive amount and
                        // payment being optional or required. The save passes true and Schritt
                        // stays on Zahlung, where the Adyen component renders.
                        IBE_Temp = (await HomeService.Save_Reservierung(IBE_Temp, sHotelId, true)).Value;
                        showLoader = false;
                    }
                    else
                    {
                        // Otherwise the save passes false and the call continues to Bestaetigung.
                        IBE_Temp = (await HomeService.Save_Reservierung(IBE_Temp, sHotelId, false)).Value;
                        _Schritt = EnumIbeSchritt.Bestaetigung;
                    }

                    // An empty reservation number after either save ends in the Fehler view, which
                    // also skips the Bestaetigung block below.
                    if ((string.IsNullOrEmpty(IBE_Temp.sReservierungsNr)))
                    {
                        _Schritt = EnumIbeSchritt.Fehler;
                    }
                }
                if (_Schritt == EnumIbeSchritt.Bestaetigung)
                {
                    showLoader = true;
                    bool showBestaetigung = true;
                    // On a payment return, a reservation not marked paid is deleted and its number
                    // cleared, and no confirmation is sent; Schritt still becomes Bestaetigung.
                    if (bZahlung)
                    {
                        if (!IBE_Temp.bBezahlt)
                        {
                            showBestaetigung = false;
                            var response = await HomeService.Delete_Reservierung(IBE_Temp);

                            IBE_Temp.sReservierungsNr = null;
                        }
                    }

                    if (showBestaetigung)
                    {
                        //Bestaetigung
                        IBE_Temp = (await HomeService.Send_Bestaetigung(IBE_Temp, sHotelId)).Value;

                        //Allianz Reiseinformation

                        if (IBE_Temp.bAllianz)
                        {
                            // When bAllianz is set, the lookup result replaces IBE_Temp and the
                            // final step becomes Stornoversicherung instead of Bestaetigung.
                            var temp = await AllianzService.Get_Stornoversicherung(IBE_Temp, sHotelId);

                            _Schritt = EnumIbeSchritt.Stornoversicherung;
                            IBE_Temp.enumSchritt = EnumIbeSchritt.Stornoversicherung;
                            IBE_Temp = temp.Value;
                        }
                    }

                    showLoader = false;
                }

                // The only place NextStep publishes its result for rendering.
                Schritt = _Schritt;
            }
            catch (Exception)
            {
                throw;
            }
        }
        // Bound to UpdateIBE; swaps the working state without running any step or service call.
        private void GetUpdatedIBE(IBE IBE_Neu)
        {
            IBE_Temp = IBE_Neu;
        }
        // Bound to UpdateSchritt: sets the view step directly, mirrors it into
        // IBE_Temp.enumSchritt and scrolls to the first list of that step. It loads nothing, so
        // lists already in IBE_Temp are shown as they stand.
        async private Task GetUpdatedSchritt(EnumIbeSchritt enumIbeSchritt)
        {
            Schritt = enumIbeSchritt;
            IBE_Temp.enumSchritt = Schritt;
            if (Schritt == EnumIbeSchritt.Verfuegbarkeiten)
            {
                // Element ids end in the room position; both branches scroll to position 0.
                await JSHelper.ScrollToElement("area-room-list-0");

            }
            else if (Schritt == EnumIbeSchritt.Gastdaten)
            {
                await JSHelper.ScrollToElement("area-service-list-0");
            }
        }
        // Asks the page script to close the booking view; wired to the iframe close button and to
        // the confirmation component.
        async Task Close()
        {
            await JSHelper.CloseIbe();
        }
        #endregion
        #region Rendering
        // Draws the page by hand. The numbers passed to each Open and AddAttribute call are
        // sequence numbers Blazor's diffing matches between renders, so each call site needs its
        // own constant that never changes. The callbacks are rebuilt on each render and bound to
        // this component, so invoking them re-renders it.
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Children pass a tuple of target step and IBE; the lambda returns NextStep's task so
            // the re-render waits for it.
            var nextStepCallback = EventCallback.Factory.Create<(EnumIbeSchritt, IBE)>(this, args => NextStep(args.Item1, args.Item2));
            var updateIbeCallback = EventCallback.Factory.Create<IBE>(this, new Action<IBE>(GetUpdatedIBE));
            var updateSchrittCallback = EventCallback.Factory.Create<EnumIbeSchritt>(this, new Func<EnumIbeSchritt, Task>(GetUpdatedSchritt));
            var updateNavMenuCallback = EventCallback.Factory.Create<bool>(this, new Action<bool>(status => { collapseNavMenu = status; }));

            // The error view replaces all step views; only the Loader may still be drawn after it.
            if (Schritt == EnumIbeSchritt.Fehler)
            {
                builder.OpenComponent<Error>(0);
                builder.CloseComponent();
            }
            else if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
            {
                // These comparisons, and those below, treat the booking steps as ordered above
                // Stornierung and below Bestaetigung in EnumIbeSchritt.
                if (Schritt > EnumIbeSchritt.Stornierung && Schritt < EnumIbeSchritt.Bestaetigung)
                {
                    builder.OpenComponent<Step>(1);
                    builder.AddAttribute(2, "Schritt", Schritt);
                    builder.AddAttribute(3, "IBE_Temp", IBE_Temp);
                    builder.AddAttribute(4, "NextStep", nextStepCallback);
                    builder.CloseComponent();
                }

                // All step views sit inside one EditForm bound to IBE_Temp; attributes it does not
                // declare are passed through to the rendered form element.
                builder.OpenComponent<EditForm>(5);
                builder.AddAttribute(6, "Model", (object)IBE_Temp);
                builder.AddAttribute(7, "data-spy", "scroll");
                builder.AddAttribute(8, "data-target", "#list-steps");
                builder.AddAttribute(9, "data-offset", "0");
                builder.AddAttribute(10, "class", "scrollspy-steps");
                builder.AddAttribute(11, "tabindex", "0");
                builder.AddAttribute(12, "style", "position:relative; height:100%");
                builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                {
                    if (isInIframe)
                    {
                        formBuilder.OpenElement(14, "div");
                        formBuilder.AddAttribute(15, "class", "rounded-circle home-close");
                        // A click runs Close; the bare index attribute and the label markup are
                        // emitted as given.
                        formBuilder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(Close)));
                        formBuilder.AddAttribute(17, "index");
                        formBuilder.AddMarkupContent(18, "<label index>X</label>");
                        formBuilder.CloseElement();
                    }
                    if (Schritt > EnumIbeSchritt.Stornierung && Schritt < EnumIbeSchritt.Bestaetigung)
                    {
                        formBuilder.OpenComponent<Home>(19);
                        formBuilder.AddAttribute(20, "IBE_Temp", IBE_Temp);
                        formBuilder.AddAttribute(21, "Schritt", EnumIbeSchritt.Home);
                        formBuilder.AddAttribute(22, "NextStep", nextStepCallback);
                        formBuilder.AddAttribute(23, "UpdateSchritt", updateSchrittCallback);
                        formBuilder.CloseComponent();
                    }
                    if (Schritt == EnumIbeSchritt.Stornierung)
                    {
                        formBuilder.OpenComponent<Stornierung>(24);
                        formBuilder.AddAttribute(25, "Schritt", EnumIbeSchritt.Stornierung);
                        formBuilder.AddAttribute(26, "sHotelId", sHotelId);
                        formBuilder.CloseComponent();
                    }
                    // The date range view stays visible on every step after Home up to
                    // confirmation.
                    if (Schritt > EnumIbeSchritt.Home && Schritt < EnumIbeSchritt.Bestaetigung)
                    {
                        formBuilder.OpenComponent<Zeitraum>(27);
                        formBuilder.AddAttribute(28, "IBE_Temp", IBE_Temp);
                        formBuilder.AddAttribute(29, "Schritt", EnumIbeSchritt.AnAbreise);
                        formBuilder.AddAttribute(30, "NextStep", nextStepCallback);
                        formBuilder.AddAttribute(31, "collapseNavMenu", collapseNavMenu);
                        formBuilder.AddAttribute(32, "UpdateNavMenu", updateNavMenuCallback);
                        formBuilder.AddAttribute(33, "UpdateIBE", updateIbeCallback);
                        formBuilder.AddAttribute(34, "UpdateSchritt", updateSchrittCallback);
                        formBuilder.CloseComponent();
                    }
                    // In this order, all room lists come first and the extras lists follow
                    // afterwards.
                    if (IBE_Temp.enumReihenfolgeBuchungsvorgang == EnumReihenfolgeBuchungsvorgang.AlleKategorienDannExtraleistung)
                    {
                        if (Schritt > EnumIbeSchritt.AnAbreise && Schritt < EnumIbeSchritt.Bestaetigung)
                        {
                            int zimmerIndex = -1;
                            foreach (BuchbareZimmer buchbareZimmer in IBE_Temp.List_BuchbareZimmer)
                            {
                                zimmerIndex++;
                                if (buchbareZimmer.bAktiv)
                                {
                                    // Example: three active rooms, Schritt on Verfuegbarkeiten and
                                    // roomIndex 1 show room lists 0 and 1; once past availability,
                                    // all three show.
                                    if (Schritt > EnumIbeSchritt.Verfuegbarkeiten || Schritt == EnumIbeSchritt.Verfuegbarkeiten && zimmerIndex <= roomIndex)
                                    {
                                        formBuilder.OpenComponent<Zimmerliste>(35);
                                        formBuilder.AddAttribute(36, "RoomIndex", zimmerIndex);
                                        formBuilder.AddAttribute(37, "IBE_Temp", IBE_Temp);
                                        formBuilder.AddAttribute(38, "BuchbareZimmer_Temp", buchbareZimmer);
                                        formBuilder.AddAttribute(39, "Schritt", EnumIbeSchritt.Verfuegbarkeiten);
                                        formBuilder.AddAttribute(40, "NextStep", nextStepCallback);
                                        formBuilder.AddAttribute(41, "UpdateIBE", updateIbeCallback);
                                        formBuilder.AddAttribute(42, "UpdateSchritt", updateSchrittCallback);
                                        formBuilder.AddAttribute(43, "collapseNavMenu", collapseNavMenu);
                                        formBuilder.AddAttribute(44, "UpdateNavMenu", updateNavMenuCallback);
                                        formBuilder.CloseComponent();
                                    }
                                }
                            }
                        }
                        // After extras load, roomIndex is 0, so only the first extras list shows;
                        // each later Gastdaten request that raises roomIndex reveals the next one.
                        if (Schritt > EnumIbeSchritt.Verfuegbarkeiten && Schritt < EnumIbeSchritt.Bestaetigung)
                        {
                            int zimmerIndex = -1;
                            foreach (BuchbareZimmer buchbareZimmer in IBE_Temp.List_BuchbareZimmer)
                            {
                                zimmerIndex++;
                                if (buchbareZimmer.bAktiv && zimmerIndex <= roomIndex)
                                {
                                    formBuilder.OpenComponent<ZusatzleistungListe>(45);
                                    formBuilder.AddAttribute(46, "RoomIndex", zimmerIndex);
                                    formBuilder.AddAttribute(47, "BuchbareZimmer_Temp", buchbareZimmer);
                                    formBuilder.AddAttribute(48, "IBE_Temp", IBE_Temp);
                                    formBuilder.AddAttribute(49, "Schritt", EnumIbeSchritt.Extraleistung);
                                    formBuilder.AddAttribute(50, "NextStep", nextStepCallback);
                                    formBuilder.AddAttribute(51, "UpdateIBE", updateIbeCallback);
                                    formBuilder.AddAttribute(52, "UpdateSchritt", updateSchrittCallback);
                                    formBuilder.AddAttribute(53, "collapseNavMenu", collapseNavMenu);
                                    formBuilder.AddAttribute(54, "UpdateNavMenu", updateNavMenuCallback);
                                    formBuilder.CloseComponent();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Per-room order: each room up to roomIndex shows its room list and, when
                        // allowed, its extras right below it.
                        int zimmerIndex = -1;
                        foreach (BuchbareZimmer buchbareZimmer in IBE_Temp.List_BuchbareZimmer)
                        {
                            zimmerIndex++;
                            if (buchbareZimmer.bAktiv && zimmerIndex <= roomIndex)
                            {
                                if (Schritt > EnumIbeSchritt.AnAbreise && Schritt < EnumIbeSchritt.Bestaetigung)
                                {
                                    formBuilder.OpenComponent<Zimmerliste>(55);
                                    formBuilder.AddAttribute(56, "RoomIndex", zimmerIndex);
                                    formBuilder.AddAttribute(57, "IBE_Temp", IBE_Temp);
                                    formBuilder.AddAttribute(58, "BuchbareZimmer_Temp", buchbareZimmer);
                                    formBuilder.AddAttribute(59, "Schritt", EnumIbeSchritt.Verfuegbarkeiten);
                                    formBuilder.AddAttribute(60, "NextStep", nextStepCallback);
                                    formBuilder.AddAttribute(61, "UpdateIBE", updateIbeCallback);
                                    formBuilder.AddAttribute(62, "UpdateSchritt", updateSchrittCallback);
                                    formBuilder.AddAttribute(63, "collapseNavMenu", collapseNavMenu);
                                    formBuilder.AddAttribute(64, "UpdateNavMenu", updateNavMenuCallback);
                                    formBuilder.CloseComponent();
                                }
                                if (Schritt < EnumIbeSchritt.Bestaetigung)
                                {
                                    // Extras show for every such room once past Extraleistung; at
                                    // Extraleistung only while showAdditionalServices is set; at
                                    // Verfuegbarkeiten only for rooms before roomIndex. Example:
                                    // roomIndex 1 at Verfuegbarkeiten shows room lists 0 and 1 but
                                    // extras of room 0 only.
                                    if (Schritt > EnumIbeSchritt.Extraleistung
                                        || (Schritt == EnumIbeSchritt.Extraleistung && zimmerIndex <= roomIndex && showAdditionalServices)
                                        || (Schritt == EnumIbeSchritt.Verfuegbarkeiten && zimmerIndex < roomIndex))
                                    {
                                        formBuilder.OpenComponent<ZusatzleistungListe>(65);
                                        formBuilder.AddAttribute(66, "RoomIndex", zimmerIndex);
                                        formBuilder.AddAttribute(67, "BuchbareZimmer_Temp", buchbareZimmer);
                                        formBuilder.AddAttribute(68, "IBE_Temp", IBE_Temp);
                                        formBuilder.AddAttribute(69, "Schritt", EnumIbeSchritt.Extraleistung);
                                        formBuilder.AddAttribute(70, "NextStep", nextStepCallback);
                                        formBuilder.AddAttribute(71, "UpdateIBE", updateIbeCallback);
                                        formBuilder.AddAttribute(72, "UpdateSchritt", updateSchrittCallback);
                                        formBuilder.AddAttribute(73, "collapseNavMenu", collapseNavMenu);
                                        formBuilder.AddAttribute(74, "UpdateNavMenu", updateNavMenuCallback);
                                        formBuilder.CloseComponent();
                                    }
                                }
                            }
                        }
                    }
                    // Guest data stay visible from the step after Extraleistung until
                    // confirmation.
                    if (Schritt > EnumIbeSchritt.Extraleistung && Schritt < EnumIbeSchritt.Bestaetigung)
                    {
                        formBuilder.OpenComponent<Gastdaten>(75);
                        formBuilder.AddAttribute(76, "IBE_Temp", IBE_Temp);
                        formBuilder.AddAttribute(77, "Schritt", EnumIbeSchritt.Gastdaten);
                        formBuilder.AddAttribute(78, "NextStep", nextStepCallback);
                        formBuilder.AddAttribute(79, "UpdateIBE", updateIbeCallback);
                        formBuilder.AddAttribute(80, "UpdateSchritt", updateSchrittCallback);
                        formBuilder.AddAttribute(81, "collapseNavMenu", collapseNavMenu);
                        formBuilder.AddAttribute(82, "UpdateNavMenu", updateNavMenuCallback);
                        formBuilder.CloseComponent();
                    }
                    // Drawn for steps between Zusammenfassung and Bestaetigung; NextStep leaves
                    // Schritt there only after a save on the online-payment path.
                    if (Schritt > EnumIbeSchritt.Zusammenfassung && Schritt < EnumIbeSchritt.Bestaetigung)
                    {
                        formBuilder.OpenComponent<Adyen>(83);
                        formBuilder.AddAttribute(84, "IBE_Temp", IBE_Temp);
                        formBuilder.AddAttribute(85, "Schritt", EnumIbeSchritt.Zahlung);
                        formBuilder.AddAttribute(86, "collapseNavMenu", collapseNavMenu);
                        formBuilder.CloseComponent();
                    }
                    // With no upper bound, every step ordered after Zahlung shows the confirmation
                    // view.
                    if (Schritt > EnumIbeSchritt.Zahlung)
                    {
                        formBuilder.OpenComponent<Bestaetigung>(87);
                        formBuilder.AddAttribute(88, "IBE_Temp", IBE_Temp);
                        formBuilder.AddAttribute(89, "Schritt", EnumIbeSchritt.Bestaetigung);
                        formBuilder.AddAttribute(90, "isInIframe", isInIframe);
                        formBuilder.AddAttribute(91, "Close", EventCallback.Factory.Create(this, new Func<Task>(Close)));
                        formBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            // Drawn after the form: before initialization has loaded IBE_Temp, during service
            // calls, and even over the error view if showLoader is still set.
            if (IBE_Temp == null || showLoader)
            {
                builder.OpenComponent<Shared.Loader>(92);
                builder.CloseComponent();
            }
        }
        #endregion
    }
}
