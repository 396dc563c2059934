/*
 * Renders the arrival and departure step as a Monday-first grid of AnzahlTage days starting at
 * DateTime_Kalender, looking up each day's data in List_Monate. Each day is greyed out or
 * clickable by the same tests SelectDate applies, so the marking matches what a click accepts. A
 * click in arrival mode stores the arrival, the stay limits of that day and an empty departure and
 * reports back to the parent; a valid second click stores the departure and nights and moves on
 * through NextStep. The arrows page through ChangeRange, which reloads the days through
 * HomeService and replaces IBE_Temp with the answer. Before the payment step the cart is rendered
 * beside the grid.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// Arrival and departure. Shows the 28 days that Index loaded from DateTime_Kalender as a
    /// week grid from the day data in List_Monate. The first click picks the arrival, the second
    /// the departure; then the rooms are looked up. The cart sits beside this step, as it is on
    /// the page from the date step until the payment.
    /// </summary>
    public class Zeitraum : ComponentBase
    {
        /// <summary>
        /// Both the size of the grid and the step of each page; ChangeRange asks the server for
        /// this many days from the new start.
        /// </summary>
        private const int AnzahlTage = 28;

        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        [Parameter]
        public EnumIbeSchritt Schritt { get; set; }

        [Parameter]
        public EventCallback<(EnumIbeSchritt, IxneDex.BusinessLayer.IBE.V5.IBE)> NextStep { get; set; }

        [Parameter]
        public bool collapseNavMenu { get; set; }

        [Parameter]
        public EventCallback<bool> UpdateNavMenu { get; set; }

        [Parameter]
        public EventCallback<IxneDex.BusinessLayer.IBE.V5.IBE> UpdateIBE { get; set; }

        [Parameter]
        public EventCallback<EnumIbeSchritt> UpdateSchritt { get; set; }

        [Inject]
        public IHomeService HomeService { get; set; }

        [Inject]
        public IJSHelper JSHelper { get; set; }

        [Inject]
        private IStringLocalizer<Resources.App> Localizer { get; set; }

        /// <summary>
        /// True while the next click picks an arrival. Minimum and maximum stay come from the
        /// arrival day, as in Belegungskalender.
        /// </summary>
        private bool selectArrival = true;
        /// <summary>
        /// Held only in this component and taken from the arrival day's Tag; 0 means no limit on
        /// that side.
        /// </summary>
        private int minLOS;
        private int maxLOS;

        /// <summary>
        /// Runs whenever the parent passes parameters; it raises the step to AnAbreise but never
        /// lowers a later step.
        /// </summary>
        protected override void OnParametersSet()
        {
            // The step travels in IBE_Temp, so the cart knows how far the guest has come.
            if (IBE_Temp.enumSchritt < EnumIbeSchritt.AnAbreise)
            {
                IBE_Temp.enumSchritt = EnumIbeSchritt.AnAbreise;
            }
            // With no arrival stored, the next click must pick one, whatever mode the component
            // was in.
            if (IBE_Temp.Anreise == DateTime.MinValue)
            {
                selectArrival = true;
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && IBE_Temp.enumSchritt == EnumIbeSchritt.AnAbreise)
            {
                await JSHelper.ScrollToElement("area-date-range");
            }
        }

        /// <summary>
        /// Day data of one date, or null when the server sent none for it.
        /// </summary>
        private Tag GetTag(DateTime datum)
        {
            // Looks up the month by year and month, then the day by its number; a missing month,
            // day list or day yields null.
            if (IBE_Temp.List_Monate == null)
            {
                return null;
            }
            var monat = IBE_Temp.List_Monate.FirstOrDefault(x => x.iJahr == datum.Year && x.iMonat == datum.Month);
            if (monat == null || monat.List_Tage == null)
            {
                return null;
            }
            return monat.List_Tage.FirstOrDefault(x => x.iTag == datum.Day);
        }

        private bool IsAnreiseMoeglich(DateTime datum)
        {
            Tag tag = GetTag(datum);
            // Needs day data, availability and no arrival block; today is allowed, earlier days
            // are not.
            return tag != null && tag.bVerfuegbar && !tag.bAnreiseGesperrt && datum.Date >= DateTime.Today;
        }

        /// <summary>
        /// A departure lies after the arrival, within the stay limits of the arrival day (0 means
        /// no limit), and every night between is available.
        /// The departure day itself is available or free for departure only (the day after a free night).
        /// </summary>
        private bool IsAbreiseMoeglich(DateTime datum)
        {
            // DateTime.MinValue marks "no arrival chosen yet".
            if (IBE_Temp.Anreise == DateTime.MinValue || datum.Date <= IBE_Temp.Anreise.Date)
            {
                return false;
            }
            // E.g. arrival on the 10th and a click on the 13th gives 3 nights; with minLOS 2 and
            // maxLOS 7 that passes, with minLOS 4 it fails.
            int naechte = (datum.Date - IBE_Temp.Anreise.Date).Days;
            if ((minLOS > 0 && naechte < minLOS) || (maxLOS > 0 && naechte > maxLOS))
            {
                return false;
            }
            // Checks the nights from the arrival up to the day before departure; for the 10th to
            // the 13th these are the 10th, 11th and 12th.
            for (DateTime nacht = IBE_Temp.Anreise.Date; nacht < datum.Date; nacht = nacht.AddDays(1))
            {
                Tag tagNacht = GetTag(nacht);
                if (tagNacht == null || !tagNacht.bVerfuegbar)
                {
                    return false;
                }
            }
            Tag tag = GetTag(datum);
            // A departure day without day data is accepted; otherwise it must be available or free
            // for departure, and not blocked for departure.
            return tag == null || ((tag.bVerfuegbar || tag.bVerfuegbarFuerAbreise) && !tag.bAbreiseGesperrt);
        }

        private async Task SelectDate(DateTime datum)
        {
            // A click on or before the current arrival starts a new arrival even in departure
            // mode; e.g. arrival on the 10th and a click on the 8th makes the 8th the arrival.
            if (selectArrival || datum.Date <= IBE_Temp.Anreise.Date)
            {
                if (!IsAnreiseMoeglich(datum))
                {
                    return;
                }
                Tag tag = GetTag(datum);
                // tag is not null here, as IsAnreiseMoeglich has just required day data.
                minLOS = tag.iMindestaufenthalt;
                maxLOS = tag.iMaximalaufenthalt;
                IBE_Temp.Anreise = datum.Date;
                // The old departure is cleared, so a new arrival always waits for a fresh
                // departure.
                IBE_Temp.Abreise = DateTime.MinValue;
                selectArrival = false;
                // Dates changed: the steps after this one are no longer valid.
                IBE_Temp.enumSchritt = EnumIbeSchritt.AnAbreise;
                // The parent gets the changed reservation first, then the step reset.
                await UpdateIBE.InvokeAsync(IBE_Temp);
                await UpdateSchritt.InvokeAsync(EnumIbeSchritt.AnAbreise);
            }
            else
            {
                if (!IsAbreiseMoeglich(datum))
                {
                    return;
                }
                IBE_Temp.Abreise = datum.Date;
                // E.g. the 10th to the 13th stores 3 nights.
                IBE_Temp.iAnzahlNaechte = (IBE_Temp.Abreise.Date - IBE_Temp.Anreise.Date).Days;
                // Back in arrival mode, so the next click starts a new stay.
                selectArrival = true;
                IBE_Temp.enumSchritt = EnumIbeSchritt.Verfuegbarkeiten;
                await NextStep.InvokeAsync((EnumIbeSchritt.Verfuegbarkeiten, IBE_Temp));
            }
        }

        /// <summary>
        /// Loads the 28 days before or after the shown ones. Never earlier than today.
        /// </summary>
        private async Task ChangeRange(int tage)
        {
            // tage is negative for the previous page; e.g. with the calendar 10 days after today,
            // going back 28 days clamps the start to today.
            DateTime start = IBE_Temp.DateTime_Kalender.Date.AddDays(tage);
            if (start < DateTime.Today)
            {
                start = DateTime.Today;
            }
            IBE_Temp.DateTime_Kalender = start;
            // IBE_Temp is replaced by the server's answer for start to start plus 28 days, sent as
            // dd.MM.yyyy.
            IBE_Temp = (await HomeService.Get_Kalender(IBE_Temp, start.ToString("dd.MM.yyyy"), start.AddDays(AnzahlTage).ToString("dd.MM.yyyy"), IBE_Temp.sHotelId)).Value;
            // Hands the reloaded reservation to the parent.
            await UpdateIBE.InvokeAsync(IBE_Temp);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "date-range d-flex");
            builder.AddAttribute(2, "id", "area-date-range");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "date-range-content text-center flex-grow-1");

            // Chosen dates
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "date-range-header d-flex flex-wrap justify-content-center p-3 text-uppercase");
            builder.OpenElement(7, "label");
            builder.AddAttribute(8, "class", selectArrival ? "me-3 font-bold" : "me-3");
            builder.AddMarkupContent(9, "<span class=\"icon-arrival icon\"></span> ");
            builder.AddContent(10, Localizer["Anreise"].Value + ": " + (IBE_Temp.Anreise != DateTime.MinValue ? IBE_Temp.Anreise.ToString("ddd, dd.MM.yyyy") : "-"));
            builder.CloseElement();
            builder.OpenElement(11, "label");
            builder.AddAttribute(12, "class", selectArrival ? "me-3" : "me-3 font-bold");
            builder.AddMarkupContent(13, "<span class=\"icon-departure icon\"></span> ");
            builder.AddContent(14, Localizer["Abreise"].Value + ": " + (IBE_Temp.Abreise != DateTime.MinValue ? IBE_Temp.Abreise.ToString("ddd, dd.MM.yyyy") : "-"));
            builder.CloseElement();
            if (IBE_Temp.Anreise != DateTime.MinValue && IBE_Temp.Abreise != DateTime.MinValue)
            {
                builder.OpenElement(15, "label");
                builder.AddMarkupContent(16, "<span class=\"icon-duration icon\"></span> ");
                builder.AddContent(17, IBE_Temp.iAnzahlNaechte + " " + (IBE_Temp.iAnzahlNaechte == 1 ? Localizer["Nacht"] : Localizer["Naechte"]).Value);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "date-range-dates");

            // The back arrow appears only when the first shown day lies after today.
            if (IBE_Temp.DateTime_Kalender.Date > DateTime.Today)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "date-range-content-next-month");
                builder.AddAttribute(22, "style", "grid-column-start: 1; grid-column-end: 8");
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeRange(-AnzahlTage)));
                builder.AddMarkupContent(24, "<span class=\"oi oi-chevron-top\"></span>");
                builder.CloseElement();
            }

            // Weekday columns run Monday to Sunday; the first day starts in its own column.
            DateTime erster = IBE_Temp.DateTime_Kalender.Date;
            // DayOfWeek counts Sunday as 0, so adding 6 modulo 7 turns Monday into 0 and Sunday
            // into 6, and the +1 makes a 1-based grid column; e.g. Wednesday (3) gives 3, Sunday
            // (0) gives 7.
            int spalte = ((int)erster.DayOfWeek + 6) % 7 + 1;
            builder.OpenElement(25, "label");
            builder.AddAttribute(26, "class", "date-range-month");
            builder.AddAttribute(27, "style", "grid-column-start: 1; grid-column-end: 8");
            builder.AddContent(28, erster.ToString("MMMM yyyy"));
            builder.CloseElement();
            if (spalte > 1)
            {
                builder.OpenElement(29, "div");
                // grid-column-end is exclusive, so an empty cell from column 1 to spalte fills the
                // columns before the first day.
                builder.AddAttribute(30, "style", "grid-column-start: 1; grid-column-end: " + spalte.ToString());
                builder.CloseElement();
            }

            for (int i = 0; i < AnzahlTage; i++)
            {
                DateTime datum = erster.AddDays(i);
                // i > 0 keeps the first day's month from getting a second heading.
                if (i > 0 && datum.Day == 1)
                {
                    // A new month gets its heading on a row of its own.
                    int spalteNeu = ((int)datum.DayOfWeek + 6) % 7 + 1;
                    builder.OpenElement(31, "label");
                    builder.AddAttribute(32, "class", "date-range-month");
                    builder.AddAttribute(33, "style", "grid-column-start: 1; grid-column-end: 8");
                    builder.AddContent(34, datum.ToString("MMMM yyyy"));
                    builder.CloseElement();
                    if (spalteNeu > 1)
                    {
                        builder.OpenElement(35, "div");
                        builder.AddAttribute(36, "style", "grid-column-start: 1; grid-column-end: " + spalteNeu.ToString());
                        builder.CloseElement();
                    }
                }

                Tag tag = GetTag(datum);
                // The same choice as in SelectDate, so a greyed-out day is exactly one that a
                // click would ignore.
                bool waehlbar = selectArrival || datum.Date <= IBE_Temp.Anreise.Date ? IsAnreiseMoeglich(datum) : IsAbreiseMoeglich(datum);
                string klasse = "date";
                if (!waehlbar)
                {
                    klasse += " date-disabled";
                }
                // The arrival mark wins over the departure and between marks.
                if (IBE_Temp.Anreise != DateTime.MinValue && datum.Date == IBE_Temp.Anreise.Date)
                {
                    klasse += " date-arrival";
                }
                else if (IBE_Temp.Abreise != DateTime.MinValue && datum.Date == IBE_Temp.Abreise.Date)
                {
                    klasse += " date-departure";
                }
                else if (IBE_Temp.Anreise != DateTime.MinValue && IBE_Temp.Abreise != DateTime.MinValue && datum.Date > IBE_Temp.Anreise.Date && datum.Date < IBE_Temp.Abreise.Date)
                {
                    klasse += " date-between";
                }

                string tooltip = "";
                if (!waehlbar)
                {
                    // Days without data or availability get the general tooltip; other blocked
                    // days get the arrival or the departure tooltip, depending on the mode.
                    tooltip = tag == null || !tag.bVerfuegbar ? Localizer["Kalender_Tooltip"].Value
                        : selectArrival ? Localizer["Kalender_TooltipAnreise"].Value : Localizer["Kalender_TooltipAbreise"].Value;
                }

                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", klasse);
                builder.AddAttribute(39, "title", tooltip);
                // datum is declared inside the loop, so each day's handler holds its own date.
                builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDate(datum)));
                builder.OpenElement(41, "label");
                builder.AddContent(42, datum.ToString("ddd"));
                builder.CloseElement();
                builder.OpenElement(43, "label");
                builder.AddAttribute(44, "class", "font-bold");
                builder.AddContent(45, datum.ToString("dd"));
                builder.CloseElement();
                // A price is shown only for available days with a positive price, without
                // decimals, in the current culture's format and followed by the currency symbol.
                if (tag != null && tag.dPreis > 0 && tag.bVerfuegbar)
                {
                    builder.OpenElement(46, "label");
                    builder.AddAttribute(47, "class", "date-price");
                    builder.AddContent(48, Localizer["Ab"].Value + " " + tag.dPreis.ToString("N0") + " " + IBE_Temp.sWaehrungSymbol);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "date-range-content-next-month");
            builder.AddAttribute(51, "style", "grid-column-start: 1; grid-column-end: 8");
            // The forward arrow is always shown.
            builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeRange(AnzahlTage)));
            builder.AddMarkupContent(53, "<span class=\"oi oi-chevron-bottom\"></span>");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // The cart for the steps from here to the guest data. The payment step shows its own.
            if (IBE_Temp.enumSchritt < EnumIbeSchritt.Zahlung)
            {
                // The cart is given the step from IBE_Temp, not the Schritt parameter, so it
                // follows the step this component has just set.
                builder.OpenComponent<Warenkorb>(54);
                builder.AddAttribute(55, "IBE_Temp", IBE_Temp);
                builder.AddAttribute(56, "Schritt", IBE_Temp.enumSchritt);
                builder.AddAttribute(57, "UpdateIBE", UpdateIBE);
                builder.AddAttribute(58, "UpdateSchritt", UpdateSchritt);
                builder.AddAttribute(59, "UpdateNavMenu", UpdateNavMenu);
                builder.AddAttribute(60, "collapseNavMenu", collapseNavMenu);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
    }
}
