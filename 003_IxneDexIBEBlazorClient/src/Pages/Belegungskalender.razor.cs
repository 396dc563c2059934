/*
 * Renders a booking calendar page for one hotel, optionally filtered by category and arrangement,
 * as a seven-column Monday-to-Sunday grid. After an account check, it loads availability for a
 * window running from start to the Sunday after one month later. That data goes into IBE_Temp, and
 * GetDates turns the window into the date lists that BuildRenderTree draws. Two clicks on free
 * days pick arrival and then departure, which opens a quick-check popup whose result becomes a
 * booking URL opened in a new tab. Month navigation changes start and reloads through GetData, and
 * a separate seven-month strip is driven by monthSelection.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.IBE.Blazor.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    [Route("/calendar/{sHotelId}")]
    [Route("/calendar/{sHotelId}/category/{sKategorieId}")]
    [Route("/calendar/{sHotelId}/arrangement/{sArrangementId}")]
    [Route("/calendar/{sHotelId}/category/{sKategorieId}/arrangement/{sArrangementId}")]
    public class Belegungskalender : ComponentBase
    {
        /// <summary>
        /// Called once per successful load with the design value from the loaded data, so the
        /// enclosing layout can restyle itself.
        /// </summary>
        [CascadingParameter]
        protected EventCallback<string> UpdateDesign { get; set; }

        /// <summary>
        /// Hotel id from the route; it is used for the account check, every data request and the
        /// booking URL.
        /// </summary>
        [Parameter]
        public string sHotelId { get; set; }
        [Parameter]
        public string sKategorieId { get; set; }
        [Parameter]
        public string sArrangementId { get; set; }
        /// <summary>
        /// Optional start date text, parsed with Convert.ToDateTime. It appears in no route
        /// template above, so it is only set when passed as a component parameter.
        /// </summary>
        [Parameter]
        public string sStart { get; set; }
        /// <summary>
        /// Source value passed to the account check; null is turned into an empty string before the
        /// call.
        /// </summary>
        [Parameter]
        public string quelle { get; set; }

        [Inject]
        public IHomeService HomeService { get; set; }

        [Inject]
        private NavigationManager navigationManager { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Calendar data for the current window: month/day availability, the earliest calendar
        /// date, design and the selected arrival/departure. It stays null until the first load
        /// finishes, and BuildRenderTree shows only the loader until then.
        /// </summary>
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        public DateTime start { get; set; }
        /// <summary>
        /// Last day requested and rendered, found by moving start one month forward and then to the
        /// following Sunday (or the same day if it is already a Sunday). For example, if start plus
        /// one month falls on a Friday, two days are added, so the grid always ends on a full
        /// Monday–Sunday row.
        /// </summary>
        public DateTime end
        {
            get
            {
                DateTime dateTime = start.AddMonths(1);

                switch (dateTime.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        return dateTime;
                    case DayOfWeek.Monday:
                        return dateTime.AddDays(6);
                    case DayOfWeek.Tuesday:
                        return dateTime.AddDays(5);
                    case DayOfWeek.Wednesday:
                        return dateTime.AddDays(4);
                    case DayOfWeek.Thursday:
                        return dateTime.AddDays(3);
                    case DayOfWeek.Friday:
                        return dateTime.AddDays(2);
                    case DayOfWeek.Saturday:
                        return dateTime.AddDays(1);
                    default:
                        return dateTime;
                }
            }

            set
            {
                end = value;
            }
        }
        /// <summary>
        /// Monday of the week that contains start; Sunday counts as the last day of its week and
        /// steps back six days. GetData uses it to align start to a grid row, and GetDates uses it
        /// to find the leading days before start.
        /// </summary>
        public DateTime startDateOfWeek
        {
            get
            {
                switch (start.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        return start.Subtract(new TimeSpan(6, 0, 0, 0));
                    case DayOfWeek.Monday:
                        return start;
                    case DayOfWeek.Tuesday:
                        return start.Subtract(new TimeSpan(1, 0, 0, 0));
                    case DayOfWeek.Wednesday:
                        return start.Subtract(new TimeSpan(2, 0, 0, 0));
                    case DayOfWeek.Thursday:
                        return start.Subtract(new TimeSpan(3, 0, 0, 0));
                    case DayOfWeek.Friday:
                        return start.Subtract(new TimeSpan(4, 0, 0, 0));
                    case DayOfWeek.Saturday:
                        return start.Subtract(new TimeSpan(5, 0, 0, 0));
                    default:
                        return start;
                }
            }

            set
            {
                startDateOfWeek = value;
            }
        }

        /// <summary>
        /// Rebuilt by GetDates on every load. It holds the days before start in the first row when
        /// start is the earliest calendar date, and these are drawn as inactive cells.
        /// </summary>
        public List<DateTime> disabledDates { get; set; }
        /// <summary>
        /// Rebuilt by GetDates. It holds every day from start to end, plus any leading days before
        /// start when start is not the earliest calendar date. BuildRenderTree draws one cell per
        /// entry in this order.
        /// </summary>
        public List<DateTime> bookableDates { get; set; }

        public bool showLoader { get; set; } = false;

        /// <summary>
        /// The account check runs first, and the calendar only loads if it passes; otherwise the
        /// page navigates away with the hotel id. start must be set before the request because end
        /// is derived from it, and GetDates must run after IBE_Temp is assigned because it reads
        /// IBE_Temp.DateTime_Kalender.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            if (quelle == null)
            {
                quelle = "";
            }

            var result2 = await HomeService.Check_Account(sHotelId, quelle).ConfigureAwait(false);
            if (result2.Value == false)
            {
                navigationManager.NavigateTo("https://ibe.booking.example/Home/Index/de-DE/" + sHotelId, false);
            }
            else
            {
                showLoader = true;


                if (string.IsNullOrWhiteSpace(sStart))
                {
                    start = DateTime.Now;
                }
                else
                {
                    // Parses with the current culture; text that cannot be read as a date throws a
                    // FormatException and the load stops here.
                    start = Convert.ToDateTime(sStart);
                }

                // The month strip starts from the initial start month and shows the seven months
                // after it.
                monthSelection = start;

                // Dates are sent as day.month.year text; category and arrangement ids may be null
                // when the route lacks them.
                var result = await HomeService.Get_Belegungskalender(sHotelId, start.ToString("dd.MM.yyyy"), end.ToString("dd.MM.yyyy"), sKategorieId, sArrangementId);

                IBE_Temp = result.Value;

                GetDates();
                await UpdateDesign.InvokeAsync(IBE_Temp.sDesign);
                showLoader = false;
            }
        }

        /// <summary>
        /// Selection is a two-step cycle: true means the next click sets arrival, false means it
        /// sets departure. minLOS/maxLOS hold the stay limits of the chosen arrival day and feed
        /// the blocking rules in BuildRenderTree.
        /// </summary>
        public bool selectArrival { get; set; } = true;
        public int minLOS { get; set; } = 1;
        public int maxLOS { get; set; } = 1;
        /// <summary>
        /// On the first click it stores the arrival and clears departure to DateTime.MinValue, so
        /// no departure cell is highlighted. It also copies that day's minimum and maximum stay; if
        /// no month or day entry exists, the limits from the previous selection stay in place. On
        /// the second click it stores the departure and opens the quick-check popup. No validity
        /// check is done here, because only cells that BuildRenderTree leaves unblocked get a click
        /// handler.
        /// </summary>
        private void SelectDate(DateTime date)
        {
            if (selectArrival)
            {
                IBE_Temp.Anreise = date;
                selectArrival = false;
                showQuickCheck = false;
                IBE_Temp.Abreise = DateTime.MinValue;

                var monat = IBE_Temp.List_Monate.FirstOrDefault(x => x.iJahr == date.Year && x.iMonat == date.Month);

                if (monat != null)
                {
                    var tag = monat.List_Tage.FirstOrDefault(x => x.iTag == date.Day);

                    if (tag != null)
                    {
                        minLOS = tag.iMindestaufenthalt;
                        maxLOS = tag.iMaximalaufenthalt;
                    }
                }
            }
            else
            {
                IBE_Temp.Abreise = date;
                selectArrival = true;
                showQuickCheck = true;
            }
        }

        /// <summary>
        /// Receives the popup's values and turns them into a booking URL. Missing adults default to
        /// 1 and missing children to 0. Every child age at or beyond the child count is forced to
        /// 0, so the URL always carries exactly ten age segments. For example, 2 adults and 1 child
        /// aged 5 give the segments /2/1/5/0/0/0/0/0/0/0/0/0 after the date, category and
        /// arrangement parts. A booking code, if any, is appended last.
        /// </summary>
        private void GetDataFromQuickCheck(DateTime anreise, DateTime abreise, int? anzahlErwachsene, int? anzahlKinder, int? alterKind1, int? alterKind2, int? alterKind3, int? alterKind4, int? alterKind5, int? alterKind6, int? alterKind7, int? alterKind8, int? alterKind9, int? alterKind10, string buchungscode)
        {
            showQuickCheck = false;

            if (anzahlErwachsene == null)
            {
                anzahlErwachsene = 1;
            }
            if (anzahlKinder == null)
            {
                anzahlKinder = 0;
            }

            if (alterKind1 == null || anzahlKinder < 1)
            {
                alterKind1 = 0;
            }
            if (alterKind2 == null || anzahlKinder < 2)
            {
                alterKind2 = 0;
            }
            if (alterKind3 == null || anzahlKinder < 3)
            {
                alterKind3 = 0;
            }
            if (alterKind4 == null || anzahlKinder < 4)
            {
                alterKind4 = 0;
            }
            if (alterKind5 == null || anzahlKinder < 5)
            {
                alterKind5 = 0;
            }
            if (alterKind6 == null || anzahlKinder < 6)
            {
                alterKind6 = 0;
            }
            if (alterKind7 == null || anzahlKinder < 7)
            {
                alterKind7 = 0;
            }
            if (alterKind8 == null || anzahlKinder < 8)
            {
                alterKind8 = 0;
            }
            if (alterKind9 == null || anzahlKinder < 9)
            {
                alterKind9 = 0;
            }
            if (alterKind10 == null || anzahlKinder < 10)
            {
                alterKind10 = 0;
            }

            // Arrival and departure use day-month-year with dashes here, unlike the dotted format
            // sent to the data service.
            string url = navigationManager.BaseUri + "ibe/" + sHotelId + "/calendar/" + anreise.ToString("dd-MM-yyyy") + "/" + abreise.ToString("dd-MM-yyyy");

            if (!string.IsNullOrEmpty(sKategorieId))
            {
                url += "/category/" + sKategorieId;
            }

            if (!string.IsNullOrEmpty(sArrangementId))
            {
                url += "/arrangement/" + sArrangementId;
            }

            url += string.Format("/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}/{8}/{9}/{10}/{11}", anzahlErwachsene, anzahlKinder, alterKind1, alterKind2, alterKind3, alterKind4, alterKind5, alterKind6, alterKind7, alterKind8, alterKind9, alterKind10);

            if (!string.IsNullOrEmpty(buchungscode))
            {
                url += "/" + buchungscode;
            }

            // Calls the browser's window.open with a "_blank" target, so the booking continues in
            // a new tab while the calendar stays open.
            JSRuntime.InvokeAsync<object>("open", url, "_blank");
        }

        /// <summary>
        /// Shared reload step for all navigation. It snaps start to its week's Monday, then clamps
        /// it to the earliest calendar date so nothing before it is requested. It replaces IBE_Temp
        /// as a whole, so the arrival/departure stored there are whatever the new response carries,
        /// while selectArrival keeps its current value.
        /// </summary>
        private async Task GetData()
        {
            start = startDateOfWeek;

            if (start.Date < IBE_Temp.DateTime_Kalender.Date)
            {
                start = IBE_Temp.DateTime_Kalender;
            }

            var result = await HomeService.Get_Belegungskalender(sHotelId, start.ToString("dd.MM.yyyy"), end.ToString("dd.MM.yyyy"), sKategorieId, sArrangementId);

            IBE_Temp = result.Value;

            GetDates();
        }
        /// <summary>
        /// Moves one month from the current start, which is usually a Monday after GetData, and
        /// GetData snaps that back to its week's Monday. The new window can therefore begin a few
        /// days before the same weekday one month later.
        /// </summary>
        private async Task NextMonth()
        {
            showLoader = true;
            start = start.AddMonths(1);

            await GetData();
            showLoader = false;
        }
        private async Task PreviousMonth()
        {
            showLoader = true;
            start = start.AddMonths(-1);

            await GetData();
            showLoader = false;
        }

        /// <summary>
        /// The leading loop covers the days from the week's Monday up to the day before start. They
        /// are inactive only when start equals the earliest calendar date, and are otherwise kept
        /// as ordinary days. After GetData, start is either a Monday (no leading days) or clamped
        /// to the earliest date (all leading days inactive). The second loop adds every day from
        /// start through end inclusive.
        /// </summary>
        private void GetDates()
        {
            disabledDates = new List<DateTime>();
            bookableDates = new List<DateTime>();

            var aktuellesDatum = startDateOfWeek.Date;
            while (aktuellesDatum < start.Date)
            {
                if (start.Date == IBE_Temp.DateTime_Kalender.Date)
                {
                    disabledDates.Add(aktuellesDatum);
                }
                else
                {
                    bookableDates.Add(aktuellesDatum);
                }

                aktuellesDatum = aktuellesDatum.AddDays(1);
            }

            var aktuellesDatum2 = start.Date;

            while (aktuellesDatum2 <= end.Date)
            {
                bookableDates.Add(aktuellesDatum2);

                aktuellesDatum2 = aktuellesDatum2.AddDays(1);
            }
        }

        /// <summary>
        /// Starts from the first of the clicked month; GetData may then move it back to the Monday
        /// of that week, even into the previous month, or forward to the earliest calendar date.
        /// </summary>
        private async Task ChangeMonth(DateTime dateTime)
        {
            showLoader = true;
            start = new DateTime(dateTime.Year, dateTime.Month, 1);

            await GetData();
            showLoader = false;
        }

        /// <summary>
        /// Anchor of the month strip, which shows the seven months after this value. It moves only
        /// through the strip's arrows and is independent of start.
        /// </summary>
        public DateTime monthSelection { get; set; }
        /// <summary>
        /// Steps the strip back seven months, but not to a month before the earliest calendar date.
        /// When clamped, the anchor becomes that date, so the strip begins with the month after it.
        /// </summary>
        private void ChangeMonthSelectionBack()
        {
            var temp = monthSelection.AddMonths(-7);

            if (temp.Year < IBE_Temp.DateTime_Kalender.Year || (temp.Year == IBE_Temp.DateTime_Kalender.Year && temp.Month < IBE_Temp.DateTime_Kalender.Month))
            {
                temp = IBE_Temp.DateTime_Kalender;
            }

            monthSelection = temp;
        }
        /// <summary>
        /// Steps the strip forward seven months. If seven more months beyond the new anchor would
        /// pass the year two years from now, the anchor is set to May 1 of that year. Example with
        /// current year Y: an anchor in March Y+2 becomes October Y+2, plus seven is May Y+3, which
        /// is later than Y+2, so the anchor becomes May 1 of Y+2 and the strip shows June to
        /// December Y+2.
        /// </summary>
        private void ChangeMonthSelectionForward()
        {
            var temp = monthSelection;
            temp = temp.AddMonths(7);

            if (temp.AddMonths(7).Year > DateTime.Now.AddYears(2).Year)
            {
                temp = new DateTime(DateTime.Now.AddYears(2).Year, 5, 1);
            }

            monthSelection = temp;
        }

        /// <summary>
        /// Controls the quick-check popup: set after a departure click, cleared by a new arrival
        /// click, the close button or a submitted quick check.
        /// </summary>
        public bool showQuickCheck { get; set; }

        /// <summary>
        /// Sequence numbers are fixed per source position, including inside loops, because Blazor
        /// diffs by them; renumbering or reusing them across branches changes how updates are
        /// matched. The loader and the calendar can render together while a reload runs with data
        /// already present. Every element carries a bare "kalender" attribute.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IBE_Temp == null || showLoader)
            {
                builder.OpenComponent<Loader>(0);
                builder.CloseComponent();
            }

            if (IBE_Temp != null)
            {
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "date-range-content text-center");
                builder.AddAttribute(3, "kalender");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "date-range-dates");
                builder.AddAttribute(6, "kalender");

                // The upward arrow appears only when the window starts after the earliest calendar
                // date, so the view cannot page to earlier dates.
                if (start.Date > IBE_Temp.DateTime_Kalender.Date)
                {
                    builder.OpenElement(7, "div");
                    builder.AddAttribute(8, "class", "date-range-content-next-month");
                    builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousMonth));
                    builder.AddAttribute(10, "kalender");
                    builder.AddMarkupContent(11, "<span class=\"oi oi-chevron-top\" kalender></span>");
                    builder.CloseElement();
                }

                builder.OpenElement(12, "label");
                builder.AddAttribute(13, "style", "grid-column-start: 1; grid-column-end: 8");
                builder.AddAttribute(14, "kalender");
                builder.AddContent(15, start.Date.ToString("MMMM yyyy"));
                builder.CloseElement();

                // Leading inactive cells are only drawn when start is not itself a Monday;
                // disabledDates is empty in the other cases anyway.
                if (startDateOfWeek.Date != start.Date)
                {
                    foreach (var disabledDate in disabledDates)
                    {
                        builder.OpenElement(16, "div");
                        builder.AddAttribute(17, "class", "date-empty");
                        builder.AddAttribute(18, "kalender");
                        builder.OpenElement(19, "label");
                        builder.AddAttribute(20, "kalender");
                        builder.AddContent(21, disabledDate.ToString("ddd"));
                        builder.CloseElement();
                        builder.AddMarkupContent(22, "\r\n                        ");
                        builder.OpenElement(23, "label");
                        builder.AddAttribute(24, "kalender");
                        builder.AddContent(25, disabledDate.ToString("dd"));
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }

                // Tracks the month of the last drawn day, so a month header is inserted when the
                // list crosses into a later month.
                int aktuellerMonat = start.Month;

                foreach (var item in bookableDates)
                {
                    // Picks the weekday column of the new month's first day, with Monday = 1
                    // through Sunday = 7. Monday is not in the switch and stays 0, because a month
                    // starting on Monday already begins on a fresh row. For example, a month
                    // starting on Thursday gives column 4: a filler from column 4 to the row end
                    // closes the previous month's last row, then the full-width header is drawn,
                    // then a filler over columns 1–3 puts Thursday under its weekday.
                    if (item.Month > aktuellerMonat)
                    {
                        int spalte = 0;

                        switch (item.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                spalte = 7;
                                break;
                            case DayOfWeek.Tuesday:
                                spalte = 2;
                                break;
                            case DayOfWeek.Wednesday:
                                spalte = 3;
                                break;
                            case DayOfWeek.Thursday:
                                spalte = 4;
                                break;
                            case DayOfWeek.Friday:
                                spalte = 5;
                                break;
                            case DayOfWeek.Saturday:
                                spalte = 6;
                                break;
                        }

                        aktuellerMonat = item.Month;

                        if (spalte > 0)
                        {
                            builder.OpenElement(26, "div");
                            builder.AddAttribute(27, "style", "grid-column-start: " + spalte.ToString() + "; grid-column-end: 8");
                            builder.AddAttribute(28, "kalender");
                            builder.CloseElement();
                            builder.AddMarkupContent(29, "\r\n                            ");
                            builder.OpenElement(30, "label");
                            builder.AddAttribute(31, "style", "grid-column-start: 1; grid-column-end: 8");
                            builder.AddAttribute(32, "kalender");
                            builder.AddContent(33, item.ToString("MMMM yyyy"));
                            builder.CloseElement();
                            builder.AddMarkupContent(34, "\r\n                            ");
                            builder.OpenElement(35, "div");
                            builder.AddAttribute(36, "style", "grid-column-start: 1; grid-column-end: " + spalte.ToString());
                            builder.AddAttribute(37, "kalender");
                            builder.CloseElement();
                        }
                        else
                        {
                            builder.OpenElement(38, "label");
                            builder.AddAttribute(39, "style", "grid-column-start: 1; grid-column-end: 8");
                            builder.AddAttribute(40, "kalender");
                            builder.AddContent(41, item.ToString("MMMM yyyy"));
                            builder.CloseElement();
                        }
                    }

                    // When the loaded data has no month list, no day cells are drawn; only month
                    // headers appear.
                    if (IBE_Temp.List_Monate != null)
                    {
                        var monat = IBE_Temp.List_Monate.FirstOrDefault(x => x.iJahr == item.Year && x.iMonat == item.Month);
                        // Days with no month or day entry stay unblocked and therefore clickable.
                        bool gesperrt = false;

                        if (monat != null && monat.List_Tage != null)
                        {
                            var tag = monat.List_Tage.FirstOrDefault(x => x.iTag == item.Day);

                            if (tag != null)
                            {
                                Console.WriteLine("Datum: " + item.Date.ToString());
                                Console.WriteLine("selectArrival: " + selectArrival.ToString());
                                Console.WriteLine("IBE_Temp.Anreise.Date: " + IBE_Temp.Anreise.Date.ToString());
                                Console.WriteLine("IBE_Temp.Abreise.Date: " + IBE_Temp.Abreise.Date.ToString());
                                Console.WriteLine("tag.bVerfuegbar: " + tag.bVerfuegbar.ToString());
                                Console.WriteLine("tag.bAnreiseGesperrt: " + tag.bAnreiseGesperrt.ToString());
                                Console.WriteLine("tag.bAbreiseGesperrt: " + tag.bAbreiseGesperrt.ToString());
                                Console.WriteLine("minLOS: " + minLOS.ToString());
                                Console.WriteLine("maxLOS: " + maxLOS.ToString());
                                Console.WriteLine("");

                                // A cell is blocked when any of these holds: in departure mode it
                                // is on or before the arrival; it is unavailable; in arrival mode
                                // arrival is blocked that day; in departure mode departure is
                                // blocked; it is before arrival plus minLOS; or it is after
                                // arrival plus maxLOS. For example, with arrival on a Monday,
                                // minLOS 3 and maxLOS 7, Tuesday and Wednesday are blocked, and
                                // Thursday through the next Monday are open.
                                gesperrt = (!selectArrival && item.Date <= IBE_Temp.Anreise.Date)
                                    || !tag.bVerfuegbar
                                    || (selectArrival && tag.bAnreiseGesperrt)
                                    || (!selectArrival && tag.bAbreiseGesperrt)
                                    || (!selectArrival && minLOS > 1 && IBE_Temp.Anreise.AddDays(minLOS).Date > item.Date)
                                    || (!selectArrival && maxLOS > 0 && item.Date > IBE_Temp.Anreise.AddDays(maxLOS).Date);
                            }
                        }

                        if (gesperrt)
                        {
                            builder.OpenElement(42, "div");
                            builder.AddAttribute(43, "class", "date-empty");
                            builder.AddAttribute(44, "kalender");
                            builder.OpenElement(45, "label");
                            builder.AddAttribute(46, "kalender");
                            builder.AddContent(47, item.ToString("ddd"));
                            builder.CloseElement();
                            builder.AddMarkupContent(48, "\r\n                                ");
                            builder.OpenElement(49, "label");
                            builder.AddAttribute(50, "kalender");
                            builder.AddContent(51, item.ToString("dd"));
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        else
                        {
                            // Both the chosen arrival and the chosen departure are highlighted. A
                            // cleared departure (MinValue) matches no day in the window.
                            bool ausgewaehlt = item.Date == IBE_Temp.Anreise.Date || item.Date == IBE_Temp.Abreise.Date;

                            builder.OpenElement(52, "div");
                            builder.AddAttribute(53, "class", "date " + (ausgewaehlt ? "date-selected" : ""));
                            // The lambda captures the loop variable, so each cell passes its own
                            // date to SelectDate.
                            builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDate(item)));
                            builder.AddAttribute(55, "kalender");
                            builder.OpenElement(56, "label");
                            builder.AddAttribute(57, "kalender");
                            builder.AddContent(58, item.ToString("ddd"));
                            builder.CloseElement();
                            builder.AddMarkupContent(59, "\r\n                                ");
                            builder.OpenElement(60, "label");
                            builder.AddAttribute(61, "kalender");
                            builder.AddContent(62, item.ToString("dd"));
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                    }
                }

                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "date-range-content-next-month");
                builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NextMonth));
                builder.AddAttribute(66, "kalender");
                builder.AddMarkupContent(67, "<span class=\"oi oi-chevron-bottom\" kalender></span>");
                builder.CloseElement();

                // Builds the strip of the seven months after monthSelection. The first entry gets
                // the back arrow and the last gets the forward arrow. Each label loads that month
                // through ChangeMonth, capturing its own per-iteration dateTime.
                for (int i = 1; i <= 7; i++)
                {
                    DateTime dateTime = monthSelection.AddMonths(i);

                    builder.OpenElement(68, "div");
                    builder.AddAttribute(69, "class", "date-range-months");
                    builder.AddAttribute(70, "kalender");

                    if (i == 1)
                    {
                        builder.OpenElement(71, "div");
                        builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeMonthSelectionBack));
                        builder.AddAttribute(73, "kalender");
                        builder.AddMarkupContent(74, "<span class=\"oi oi-chevron-left\" kalender></span>");
                        builder.CloseElement();
                    }

                    builder.OpenElement(75, "label");
                    builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeMonth(dateTime)));
                    builder.AddAttribute(77, "kalender");
                    builder.AddContent(78, dateTime.ToString("MMM yyyy"));
                    builder.CloseElement();

                    if (i == 7)
                    {
                        builder.OpenElement(79, "div");
                        builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeMonthSelectionForward));
                        builder.AddAttribute(81, "kalender");
                        builder.AddMarkupContent(82, "<span class=\"oi oi-chevron-right\" kalender></span>");
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
            }

            if (showQuickCheck)
            {
                builder.OpenElement(83, "div");
                builder.AddAttribute(84, "class", "popup-container");
                builder.AddAttribute(85, "kalender");
                builder.OpenElement(86, "div");
                builder.AddAttribute(87, "kalender");
                builder.OpenElement(88, "div");
                builder.AddAttribute(89, "class", "popup-close");
                builder.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { showQuickCheck = false; }));
                builder.AddAttribute(91, "kalender");
                builder.AddMarkupContent(92, "<span class=\"oi oi-x\" kalender></span>");
                builder.CloseElement();
                builder.AddMarkupContent(93, "\r\n            ");
                // The popup gets the current arrival and departure as nullable dates, plus the
                // route's category and arrangement. Its callback returns a fifteen-value tuple
                // (dates, adults, children, ten ages, booking code) that is unpacked in order into
                // GetDataFromQuickCheck.
                builder.OpenComponent<QuickCheckHoch>(94);
                builder.AddAttribute(95, "sHotelId", sHotelId);
                builder.AddAttribute(96, "showBookingCode", true);
                builder.AddAttribute(97, "showChildren", true);
                builder.AddAttribute(98, "showDeparture", true);
                builder.AddAttribute(99, "sendDataToEventCallback", true);
                builder.AddAttribute(100, "arrival", (DateTime?)IBE_Temp.Anreise);
                builder.AddAttribute(101, "departure", (DateTime?)IBE_Temp.Abreise);
                builder.AddAttribute(102, "arrangement", sArrangementId);
                builder.AddAttribute(103, "category", sKategorieId);
                builder.AddAttribute(104, "SendDataToCalendar", EventCallback.Factory.Create<(DateTime, DateTime, int?, int?, int?, int?, int?, int?, int?, int?, int?, int?, int?, int?, string)>(this,
                    args => GetDataFromQuickCheck(args.Item1, args.Item2, args.Item3, args.Item4, args.Item5, args.Item6, args.Item7, args.Item8, args.Item9, args.Item10, args.Item11, args.Item12, args.Item13, args.Item14, args.Item15)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
