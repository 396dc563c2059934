/*
 * Renders a quick availability-check form for one hotel as a routable Blazor component. On
 * initialization it checks the hotel account through IHomeService and navigates away if the check
 * fails; otherwise it loads the booking-engine data into IBE_Temp and pushes its design and a
 * non-scrolling background to the cascading callbacks. After each render it turns the calendar in
 * IBE_Temp into lists of blocked and unavailable date strings and hands them to a JavaScript date
 * picker. The render tree shows a loader until IBE_Temp is set, then the form, whose counters
 * change nullable properties that SendData fills with defaults and turns into a URL opened in a
 * new tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.IBE.Blazor.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// All four segments must be present and the three flags must parse as bool for the route to
    /// match, for example /QuickCheck/2/42/true/false/true.
    /// </summary>
    [Route("/QuickCheck/2/{sHotelId}/{showDeparture:bool}/{showChildren:bool}/{showBookingCode:bool}")]
    public class QuickCheckQuer : ComponentBase
    {
        [Inject] private IJSHelper JSHelper { get; set; }

        [Inject] private IHomeService HomeService { get; set; }

        [Inject] private NavigationManager navigationManager { get; set; }

        [Inject] private IStringLocalizer<Resources.App> Localizer { get; set; }

        /// <summary>
        /// Wird ein EventCallback damit das Backgroundimage angepasst werden kann
        /// </summary>
        [CascadingParameter] protected EventCallback<string> UpdateDesign { get; set; }

        /// <summary>
        /// Gibt an ob das HotelImage scrollbar ist oder nicht
        /// </summary>
        [CascadingParameter] protected EventCallback<bool> UpdateBackground { get; set; }

        /// <summary>
        /// Id des Hotels
        /// </summary>
        [Parameter] public string sHotelId { get; set; }
        
        /// <summary>
        /// Gibt an, ob das Abreisedatum genutzt wird oder die Anzahl der Nächte 
        /// </summary>
        [Parameter] public bool showDeparture { get; set; }
        
        /// <summary>
        /// Gibt an, ob Kinder genutzt werden sollen
        /// </summary>
        [Parameter] public bool showChildren { get; set; }
        
        /// <summary>
        /// Gib an, ob der codierte Promotioncode genutzt werden soll
        /// </summary>
        [Parameter] public bool showBookingCode { get; set; }
        /// <summary>
        /// Not part of the route template; OnInitializedAsync replaces null with an empty string
        /// before it reaches either service call.
        /// </summary>
        [Parameter] public string? quelle { get; set; }

        /// <summary>
        /// Interne IBE
        /// </summary>
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        /// <summary>
        /// Ausgewähltes Anreisedatum
        /// </summary>
        public DateTime Anreise { get; set; }

        /// <summary>
        /// Ausgewähltes Abreisedatum
        /// </summary>
        public DateTime Abreise { get; set; }

        /// <summary>
        /// Ausgewählte Anzahl von Übernachtungen
        /// </summary>
        public int? AnzahlNaechte { get; set; }
        
        /// <summary>
        /// Ausgewählte Anzahl von Erwachsenen
        /// </summary>
        public int? AnzahlErwachsene { get; set; }
        
        /// <summary>
        /// Ausgewählte Anzahl von Kindern
        /// </summary>
        public int? AnzahlKinder { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 1. Kindes
        /// </summary>
        public int? AlterKind1 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 2. Kindes
        /// </summary>
        public int? AlterKind2 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 3. Kindes
        /// </summary>
        public int? AlterKind3 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 4. Kindes
        /// </summary>
        public int? AlterKind4 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 5. Kindes
        /// </summary>
        public int? AlterKind5 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 6. Kindes
        /// </summary>
        public int? AlterKind6 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 7. Kindes
        /// </summary>
        public int? AlterKind7 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 8. Kindes
        /// </summary>
        public int? AlterKind8 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 9. Kindes
        /// </summary>
        public int? AlterKind9 { get; set; }
        
        /// <summary>
        /// Ausgewähltes Alter des 10. Kindes
        /// </summary>
        public int? AlterKind10 { get; set; }
        
        /// <summary>
        /// Promotioncode
        /// </summary>
        public string? Buchungscode { get; set; }
        
        /// <summary>
        /// Lifecycle Methods
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Normalizing here means Check_Account and Initialize_QuickCheck both receive a
            // non-null source string.
            if(quelle == null)
            {
                quelle = "";
            }

            // The Value of the result decides between redirecting and loading the quick-check
            // data.
            var accountCheck =  await HomeService.Check_Account(sHotelId, quelle!).ConfigureAwait(false);

            if (!accountCheck.Value)
            {
                // On a failed check IBE_Temp is never set, so BuildRenderTree keeps showing the
                // Loader and OnAfterRenderAsync does nothing.
                navigationManager.NavigateTo("https://ibe.booking-portal.example/Home/Index/de-DE/" + sHotelId, false);
            }
            else
            {
                // Four empty strings are passed as the remaining arguments. Once IBE_Temp is
                // assigned, the next render replaces the loader with the form, and the design
                // callback below depends on it being set first because it reads sDesign.
                IBE_Temp =  (await HomeService.Initialize_QuickCheck(sHotelId, quelle, "", "", "", "")).Value;
                await UpdateDesign.InvokeAsync(IBE_Temp.sDesign);              
                // Passing false tells the parent that the hotel image should not scroll, per the
                // UpdateBackground parameter.
                await UpdateBackground.InvokeAsync(false);
            }
        }

        /// <summary>
        /// Lifecycle Methods
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The four lists are rebuilt on every render, not only the first, so the date picker
            // is always fed from the current IBE_Temp.
            List<string> anreiseGesperrt = new List<string>();
            List<string> abreiseGesperrt = new List<string>();
            List<string> noVerfuegbaireit = new List<string>();
            List<string> noVerfuegbaireitPlus1Tag = new List<string>();

            // Until initialization has loaded data, no picker script is added.
            if (IBE_Temp is not null)
            {
                if (IBE_Temp.List_Monate != null)
                {
                    for (var i = 0; i < IBE_Temp.List_Monate.Count; i++)
                    {
                        if (IBE_Temp.List_Monate[i].List_Tage != null)
                        {
                            for (var j = 0; j < IBE_Temp.List_Monate[i].List_Tage.Count; j++)
                            {
                                // Each calendar entry is turned into a real date from its month's
                                // year and month plus its own day number.
                                var datum = new DateTime(IBE_Temp.List_Monate[i].iJahr, IBE_Temp.List_Monate[i].iMonat, IBE_Temp.List_Monate[i].List_Tage[j].iTag);
                                // "d.M.yyyy" drops leading zeros, so day 5 of month 3 becomes
                                // "5.3." followed by the four-digit year; this differs from the
                                // "dd.MM.yyyy" format the input fields use.
                                var datumFormatted = datum.ToString("d.M.yyyy");
                                // AddDays rolls over month and year ends, so the last day of a
                                // month yields the first day of the next month.
                                var datumPlus1day = datum.AddDays(1).ToString("d.M.yyyy");
                                // Days before DateTime_Kalender are skipped and appear in none of
                                // the four lists.
                                if (datum.Date >= IBE_Temp.DateTime_Kalender.Date)
                                {
                                    // An unavailable day goes into both the unavailable list and,
                                    // shifted by one day, the plus-one list. Arrival and departure
                                    // blocks are recorded only for available days, so an
                                    // unavailable day never appears in those two lists.
                                    if (!IBE_Temp.List_Monate[i].List_Tage[j].bVerfuegbar)
                                    {
                                        noVerfuegbaireit.Add(datumFormatted);
                                        noVerfuegbaireitPlus1Tag.Add(datumPlus1day);
                                    }
                                    else
                                    {
                                        if (IBE_Temp.List_Monate[i].List_Tage[j].bAnreiseGesperrt)
                                        {
                                            anreiseGesperrt.Add(datumFormatted);
                                        }

                                        if (IBE_Temp.List_Monate[i].List_Tage[j].bAbreiseGesperrt)
                                        {
                                            abreiseGesperrt.Add(datumFormatted);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Hands the picker the calendar start as day, month and year, the default night
                // count, the four date lists and three localized tooltip texts.
                await JSHelper.AddDatePickerScript(IBE_Temp.DateTime_Kalender.Day, IBE_Temp.DateTime_Kalender.Month, IBE_Temp.DateTime_Kalender.Year, IBE_Temp.iAnzahlNaechte, anreiseGesperrt, abreiseGesperrt, noVerfuegbaireit, noVerfuegbaireitPlus1Tag, Localizer["Kalender_Tooltip"], Localizer["Kalender_TooltipAnreise"], Localizer["Kalender_TooltipAbreise"]);
            }
            
        }

        /// <summary>
        /// // SendData
        /// </summary>
        private async Task SendData()
        {
            // QC_Url Zielseite
            var QC_Url = navigationManager.BaseUri + "ibe/" + sHotelId + "/quickcheck/" + Anreise.ToString("dd-MM-yyyy");

            // Falls DeparturPicker aus dann Anzahl der Nächte nutzen
            if (!showDeparture)
            {
                // Without a selection one night is assumed; the assignment stays in component
                // state, so the nights label shows "1" after the click.
                if (!AnzahlNaechte.HasValue)
                {
                    AnzahlNaechte = 1;
                }
                // Departure is derived from arrival in this mode, e.g. arrival on the 10th plus 3
                // nights gives the 13th. With showDeparture on, Abreise is used as the user set
                // it.
                Abreise = Anreise.AddDays(Convert.ToDouble(AnzahlNaechte));
            }
            
            // Adults default to 1 and children to 0 when the counters were never used or were
            // cleared to null.
            if (!AnzahlErwachsene.HasValue)
            {
                AnzahlErwachsene = 1;
            }
            
            if (!AnzahlKinder.HasValue)
            {
                AnzahlKinder = 0;
            }
            
            // Abfüllen der Parameter im Kind. Feld ist hinterlegt aber kein Kind umd er QC_Url
            if (!AlterKind1.HasValue || AnzahlKinder < 1) { AlterKind1 = 0; }
            // Ages are reset to 0 for every slot beyond the child count, so with two children an
            // earlier age of 7 in slot 3 is sent as 0, and the URL always carries ten age values.
            if (!AlterKind2.HasValue || AnzahlKinder < 2) { AlterKind2 = 0; }
            if (!AlterKind3.HasValue || AnzahlKinder < 3) { AlterKind3 = 0; }
            if (!AlterKind4.HasValue || AnzahlKinder < 4) { AlterKind4 = 0; }
            if (!AlterKind5.HasValue || AnzahlKinder < 5) { AlterKind5 = 0; }
            if (!AlterKind6.HasValue || AnzahlKinder < 6) { AlterKind6 = 0; }
            if (!AlterKind7.HasValue || AnzahlKinder < 7) { AlterKind7 = 0; }
            if (!AlterKind8.HasValue || AnzahlKinder < 8) { AlterKind8 = 0; }
            if (!AlterKind9.HasValue || AnzahlKinder < 9) { AlterKind9 = 0; }
            if (!AlterKind10.HasValue || AnzahlKinder < 10) { AlterKind10 = 0; }

            // Dates in the URL use dashes, "dd-MM-yyyy", unlike the dotted formats used on the
            // page.
            QC_Url = QC_Url + "/" + Abreise.ToString("dd-MM-yyyy") + "/" + AnzahlErwachsene;
            if (showChildren)
            {
               // Adds eleven segments: the child count followed by ten ages. With showChildren
               // off, no child segments are added at all.
               QC_Url = QC_Url + "/" + AnzahlKinder + "/" + AlterKind1 + "/" + AlterKind2 + "/" + AlterKind3 + "/" + AlterKind4 + "/" + AlterKind5 + "/" + AlterKind6 + "/" + AlterKind7 + "/" + AlterKind8 + "/" + AlterKind9 + "/" + AlterKind10;
            }
            
            // Falls ein Buchungscode mitgegeben wird, diesen an die Integration anhängen.
            if (showBookingCode)
            {
                 // Concatenating a null Buchungscode yields an empty string, so the URL then ends
                 // with a trailing slash.
                 QC_Url += "/" + Buchungscode;
            }
            
            // The target opens through the JS helper in a new tab; this page and its selections
            // stay as they are.
            await JSHelper.OpenUrlInNewTab(QC_Url);
        }
        
        /// <summary>
        /// Anreisetag verändern
        /// </summary>
        private void ChangeArrival(DateTime date)
        {
            // Keeps departure after arrival: moving arrival to the 12th while departure is the
            // 10th sets departure to the 13th. The arrival itself is stored unchanged, including
            // its time part.
            if (date.Date >= Abreise.Date)
            {
                Abreise = date.AddDays(1).Date;
            }

            Anreise = date;
        }

        /// <summary>
        /// Anzahl Nächte 1 Erhöhen
        /// </summary>
        private void AddNight()
        {
            // A null count counts as zero, so the first click yields 1; there is no upper limit on
            // nights.
            if (AnzahlNaechte == null)
            {
                AnzahlNaechte = 1;
            }
            else
            {
                AnzahlNaechte = AnzahlNaechte + 1;
            }
        }
        
        /// <summary>
        /// Anzahl Nächte 1 verringern
        /// </summary>
        private void RemoveNight()
        {
            // Going down from 1 yields null rather than 0, which brings back the placeholder
            // label; SendData later treats null as 1 night.
            if (AnzahlNaechte > 1)
            {
                AnzahlNaechte = AnzahlNaechte - 1;
            }
            else
            {
                AnzahlNaechte = null;
            }
        }

        /// <summary>
        /// Anzahl Erwachsene 1 erhöhen
        /// </summary>
        private void AddAdult()
        {
            // The first click sets 1 without consulting iAnzahlErwachseneMin.
            if (AnzahlErwachsene == null)
            {
                AnzahlErwachsene = 1;
            }
            else
            {
                // Two caps apply: adults must stay below iAnzahlErwachseneMax, and adults plus
                // children below that maximum plus iAnzahlKinderZusaetzlichMax. With maxima 4 and
                // 2, three adults and three children sum to 6, which is not below 6, so nothing
                // changes.
                if (AnzahlErwachsene < IBE_Temp.iAnzahlErwachseneMax)
                {
                    if (AnzahlKinder == null || AnzahlErwachsene + AnzahlKinder < IBE_Temp.iAnzahlErwachseneMax + IBE_Temp.iAnzahlKinderZusaetzlichMax)
                    {
                        AnzahlErwachsene = AnzahlErwachsene + 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// Anzahl Erwachsene 1 verringern
        /// </summary>
        private void RemoveAdult()
        {
            // At or below the minimum the count becomes null; a null count compares as false here,
            // so it stays null on further clicks.
            if (AnzahlErwachsene > IBE_Temp.iAnzahlErwachseneMin)
            {
                AnzahlErwachsene = AnzahlErwachsene - 1;
            }
            else
            {
                AnzahlErwachsene = null;
            }
        }
        
        
        /// <summary>
        /// The first click sets 1; after that the count stops at 4, matching the four age counters
        /// rendered, and is also held under the same combined adult-plus-child cap as AddAdult.
        /// </summary>
        private void AddChild()
        {
            if (AnzahlKinder == null)
            {
                AnzahlKinder = 1;
            }
            else
            {
                if (AnzahlKinder < 4)
                {
                    if (AnzahlErwachsene == null || AnzahlErwachsene + AnzahlKinder < IBE_Temp.iAnzahlErwachseneMax + IBE_Temp.iAnzahlKinderZusaetzlichMax)
                    {
                        AnzahlKinder = AnzahlKinder + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Dropping below 1 yields null, which hides every age counter because null &gt; 0 is
        /// false.
        /// </summary>
        private void RemoveChild()
        {
            if (AnzahlKinder > 1)
            {
                AnzahlKinder = AnzahlKinder - 1;
            }
            else
            {
                AnzahlKinder = null;
            }
        }

        /// <summary>
        /// Alter eines Kindes 1 erhöhen
        /// </summary>
        private int? IncreaseAge(int? age)
        {
            // A null age becomes 1; otherwise the age rises by one but never past iMaxAlterKind,
            // so at a maximum of 17 an age of 17 stays 17.
            if (age == null)
            {
                return 1;
            }

            if (age < IBE_Temp.iMaxAlterKind)
            {
                return age + 1;
            }

            return age;
        }

        /// <summary>
        /// Alter eines Kindes 1 verringern
        /// </summary>
        private int? DecreaseAge(int? age)
        {
            // Ages of 1 or null become null, which shows the "Alter" placeholder and is sent as 0
            // by SendData.
            if (age > 1)
            {
                return age - 1;
            }

            return null;
        }

        /// <summary>
        /// Hand-written render tree; sequence numbers are fixed per call site so the diffing can
        /// match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The loader stays until IBE_Temp is loaded, which never happens after a failed
            // account check.
            if (IBE_Temp is null)
            {
                builder.OpenComponent<Loader>(0);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<EditForm>(1);
            // IBE_Temp is the form model, but the inputs bind to this component's own properties
            // rather than to the model.
            builder.AddAttribute(2, "Model", IBE_Temp);
            builder.AddAttribute(3, "style", "height:100%");
            // The EditContext argument is ignored and the form body comes from RenderQuickCheck.
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => RenderQuickCheck));
            builder.CloseComponent();
        }

        private void RenderQuickCheck(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "quickcheck-container d-flex flex-wrap p-3 justify-content-center");
            // The attribute without a value is added as a bare attribute, and the same is done on
            // each element rendered here.
            builder.AddAttribute(2, "quickCheck2");

            // Regions give each helper its own sequence-number space, so every helper can start
            // counting at 0 without clashing with this method.
            builder.OpenRegion(3);
            RenderDatePicker(builder, "Anreise", Anreise, value => Anreise = value);
            builder.CloseRegion();

            if (showDeparture)
            {
                builder.OpenRegion(4);
                RenderDatePicker(builder, "Abreise", Abreise, value => Abreise = value);
                builder.CloseRegion();
            }
            else
            {
                // Null or 0 shows the localized "AnzahlNaechte" placeholder; 1 gives "1" plus the
                // singular word and 3 gives "3" plus the plural word.
                var nightsLabel = AnzahlNaechte == null || AnzahlNaechte == 0
                    ? Localizer["AnzahlNaechte"].Value
                    : AnzahlNaechte + " " + (AnzahlNaechte == 1 ? Localizer["Nacht"].Value : Localizer["Naechte"].Value);

                builder.OpenRegion(5);
                RenderInputCounter(builder, nightsLabel, AddNight, RemoveNight, "icon-duration");
                builder.CloseRegion();
            }

            // When no adults are chosen, bBezeichnungPersonen selects between the "Personen" and
            // "Erwachsene" placeholders.
            var adultsLabel = AnzahlErwachsene == null || AnzahlErwachsene == 0
                ? (IBE_Temp.bBezeichnungPersonen ? Localizer["Personen"].Value : Localizer["Erwachsene"].Value)
                : AnzahlErwachsene.ToString();

            builder.OpenRegion(6);
            RenderInputCounter(builder, adultsLabel, AddAdult, RemoveAdult, "icon-person");
            builder.CloseRegion();

            // Children are offered only when both the route flag and the hotel's bKindSB switch
            // are on.
            if (showChildren && IBE_Temp.bKindSB)
            {
                var childrenLabel = AnzahlKinder == null || AnzahlKinder == 0
                    ? Localizer["Kinder"].Value
                    : AnzahlKinder.ToString();

                builder.OpenRegion(7);
                RenderInputCounter(builder, childrenLabel, AddChild, RemoveChild, "icon-child");
                builder.CloseRegion();

                // One age counter appears per child, up to four; each lambda writes the stepped
                // age back into its own property.
                if (AnzahlKinder > 0)
                {
                    builder.OpenRegion(8);
                    RenderAgeCounter(builder, AlterKind1, () => AlterKind1 = IncreaseAge(AlterKind1), () => AlterKind1 = DecreaseAge(AlterKind1));
                    builder.CloseRegion();
                }

                if (AnzahlKinder > 1)
                {
                    builder.OpenRegion(9);
                    RenderAgeCounter(builder, AlterKind2, () => AlterKind2 = IncreaseAge(AlterKind2), () => AlterKind2 = DecreaseAge(AlterKind2));
                    builder.CloseRegion();
                }

                if (AnzahlKinder > 2)
                {
                    builder.OpenRegion(10);
                    RenderAgeCounter(builder, AlterKind3, () => AlterKind3 = IncreaseAge(AlterKind3), () => AlterKind3 = DecreaseAge(AlterKind3));
                    builder.CloseRegion();
                }

                if (AnzahlKinder > 3)
                {
                    builder.OpenRegion(11);
                    RenderAgeCounter(builder, AlterKind4, () => AlterKind4 = IncreaseAge(AlterKind4), () => AlterKind4 = DecreaseAge(AlterKind4));
                    builder.CloseRegion();
                }
            }

            // The promotion-code field likewise needs both the route flag and the hotel's
            // bBuchCodeSB switch.
            if (showBookingCode && IBE_Temp.bBuchCodeSB)
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "mb-3 me-3");
                builder.AddAttribute(14, "quickCheck2");
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "quickcheck-content-promotioncode text-center");
                builder.AddAttribute(17, "quickCheck2");
                builder.OpenElement(18, "input");
                builder.AddAttribute(19, "type", "text");
                builder.AddAttribute(20, "placeholder", Localizer["Promotioncode"].Value);
                builder.AddAttribute(21, "class", "text-center");
                builder.AddAttribute(22, "style", "height: 37px");
                // Two-way binding by hand: the value is formatted into the input, the onchange
                // binder writes the text back, and SetUpdatesAttributeName marks "value" as
                // updated by the browser.
                builder.AddAttribute(23, "value", BindConverter.FormatValue(Buchungscode));
                builder.AddAttribute(24, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => Buchungscode = value, Buchungscode));
                builder.SetUpdatesAttributeName("value");
                builder.AddAttribute(25, "quickCheck2");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "class", "mb-3 text-center");
            // Clicking the button runs SendData, which builds and opens the target URL.
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendData));
            builder.AddAttribute(29, "quickCheck2");
            builder.AddContent(30, Localizer["VerfuegbarkeitenPruefen"].Value);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Builds a text input whose id is "Anreise" or "Abreise"; the binder parses changes with
        /// "dd.MM.yyyy" and passes the result to the given setter.
        /// </summary>
        private void RenderDatePicker(RenderTreeBuilder builder, string id, DateTime value, Action<DateTime> setter)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "quickcheck-content-input mb-3 me-3");
            builder.AddAttribute(2, "quickCheck2");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex flex-row justify-content-center");
            builder.AddAttribute(5, "style", "height: 37px");
            builder.AddAttribute(6, "quickCheck2");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "align-self-center");
            builder.AddAttribute(9, "quickCheck2");
            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "text");
            builder.AddAttribute(12, "id", id);
            builder.AddAttribute(13, "class", "datePicker");
            builder.AddAttribute(14, "autocomplete", "off");
            builder.AddAttribute(15, "value", BindConverter.FormatValue(value, "dd.MM.yyyy"));
            builder.AddAttribute(16, "onchange", EventCallback.Factory.CreateBinder(this, setter, value, "dd.MM.yyyy"));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(17, "quickCheck2");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps a counter in the same container class the date inputs use, so counters and pickers
        /// line up.
        /// </summary>
        private void RenderInputCounter(RenderTreeBuilder builder, string label, Action increase, Action decrease, string iconClass)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "quickcheck-content-input mb-3 me-3");
            builder.AddAttribute(2, "quickCheck2");
            builder.OpenRegion(3);
            RenderCounter(builder, label, increase, decrease, iconClass);
            builder.CloseRegion();
            builder.CloseElement();
        }

        /// <summary>
        /// An age of null or 0 shows the "Alter" placeholder; age counters get no icon.
        /// </summary>
        private void RenderAgeCounter(RenderTreeBuilder builder, int? age, Action increase, Action decrease)
        {
            var label = age == null || age == 0 ? Localizer["Alter"].Value : age.ToString();

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3 me-3");
            builder.AddAttribute(2, "quickCheck2");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "quickcheck-content-age");
            builder.AddAttribute(5, "quickCheck2");
            builder.OpenRegion(6);
            RenderCounter(builder, label, increase, decrease, null);
            builder.CloseRegion();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The up chevron calls increase and the down chevron calls decrease; after either handler
        /// the component re-renders, so the label reflects the new value.
        /// </summary>
        private void RenderCounter(RenderTreeBuilder builder, string label, Action increase, Action decrease, string? iconClass)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-row justify-content-center");
            builder.AddAttribute(2, "quickCheck2");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "align-self-center me-2");
            builder.AddAttribute(5, "quickCheck2");
            builder.OpenElement(6, "label");
            builder.AddAttribute(7, "quickCheck2");
            builder.AddContent(8, label);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex flex-column me-2 align-self-center");
            builder.AddAttribute(11, "quickCheck2");
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "oi oi-chevron-top");
            builder.AddAttribute(14, "aria-hidden", "true");
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, increase));
            builder.AddAttribute(16, "quickCheck2");
            builder.CloseElement();
            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "class", "oi oi-chevron-bottom");
            builder.AddAttribute(19, "aria-hidden", "true");
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, decrease));
            builder.AddAttribute(21, "quickCheck2");
            builder.CloseElement();
            builder.CloseElement();

            if (iconClass != null)
            {
                // The icon markup is added only when an icon class is given, which
                // RenderAgeCounter never does.
                builder.AddMarkupContent(22, "<div class=\"d-flex\" quickCheck2><span class=\"icon " + iconClass + " align-self-center\" quickCheck2></span></div>");
            }

            builder.CloseElement();
        }
    }
}
