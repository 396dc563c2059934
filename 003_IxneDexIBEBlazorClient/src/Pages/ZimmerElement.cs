/*
 * Renders one room as a card in a booking list by building the Blazor render tree by hand. The
 * card holds a position number, a picture or placeholder, the name, an occupancy range, a
 * description, at most three visible rate rows and a link to further rates. The parent supplies
 * the room, the number and the currency symbol as parameters, and it learns of user choices
 * through two callbacks. Clicks on the picture label, the arrows and the more-rates link go
 * through OnShowDetails. Clicks on a rate row go through OnChangeRate, which either opens details
 * or selects the single rate directly. Every arrangement, rate and price is also written to the
 * console and into a hidden block of the markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Resources;

using System;

using System.Threading.Tasks;

using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// Has no Razor template; all markup comes from BuildRenderTree, so any layout change is made
    /// in that method.
    /// </summary>
    public class ZimmerElement : ComponentBase
    {

        /// <summary>
        /// The room being shown. BuildRenderTree dereferences it and its List_RatenArrangement
        /// without null checks, so it must be set before the first render.
        /// </summary>
        [Parameter]
        public Zimmer Zimmer_Temp { get; set; }

        /// <summary>
        /// Written after every displayed price, separated by a space. For example, a price of 120
        /// with symbol "EUR" renders "120.00 EUR", with separators that depend on the current
        /// culture.
        /// </summary>
        [Parameter]
        public string sWaehrungSymbol { get; set; }

        /// <summary>
        /// Rendered as is inside the room-item-number box.
        /// </summary>
        [Parameter]
        public int nummer { get; set; }

        [Parameter]
        public int anzahlNaechte { get; set; }

        [Parameter]
        public bool isShowDetails { get; set; }

        /// <summary>
        /// When true, every rate-row click opens the details view instead of selecting the rate,
        /// even for an arrangement with a single rate.
        /// </summary>
        [Parameter]
        public bool showAlwaysDetails { get; set; }
        /// <summary>
        /// Carries the room plus a board id and an arrangement id. OnShowDetails sends Guid.Empty
        /// for both. OnChangeRate sends the clicked arrangement's ids, so the parent can tell a
        /// general details request from one tied to an arrangement.
        /// </summary>
        [Parameter]
        public EventCallback<(Zimmer Zimmer_Temp, Guid VerpflegungId, Guid ArrangementId)> ShowDetails { get; set; }

        /// <summary>
        /// Raised by OnChangeRate only when showAlwaysDetails is false and the arrangement has at
        /// most one rate; the first rate of that arrangement is passed along with it.
        /// </summary>
        [Parameter]
        public EventCallback<(RatenArrangement ratenArrangement, Raten raten)> ChangeRate { get; set; }

        /// <summary>
        /// Resolves the texts for the keys "Zimmerdetails", "Ab" and "WeitereRaten". Reading .Value
        /// writes the resolved string as plain text content.
        /// </summary>
        [Inject]
        IStringLocalizer<App> Localizer { set; get; }

        /// <summary>
        /// Common prefix for room pictures and for the placeholder picture. A picture path is
        /// appended to it after escaping.
        /// </summary>
        private const string BilderUrl = "https://media.roomshop.example/Images/";

        /// <summary>
        /// Handler shared by the picture label, the description arrow, the rate arrow and the
        /// more-rates link.
        /// </summary>
        async Task OnShowDetails()
        {
            await ShowDetails.InvokeAsync((Zimmer_Temp, Guid.Empty, Guid.Empty));
        }

        /// <summary>
        /// Chooses between opening details and selecting a rate. An arrangement with three rates
        /// raises ShowDetails with its VerpflegungId and ArrangementId. An arrangement with one
        /// rate, when showAlwaysDetails is false, raises ChangeRate with that rate. List_Raten must
        /// be non-null, and it must hold at least one entry when the else branch reads index 0.
        /// </summary>
        async Task OnChangeRate(RatenArrangement RatenArrangement_Temp)
        {
            if (RatenArrangement_Temp.List_Raten.Count > 1 || showAlwaysDetails)
            {
                await ShowDetails.InvokeAsync((Zimmer_Temp, RatenArrangement_Temp.VerpflegungId, RatenArrangement_Temp.ArrangementId));
            }
            else
            {
                await ChangeRate.InvokeAsync((RatenArrangement_Temp, RatenArrangement_Temp.List_Raten[0]));
            }
        }

        /// <summary>
        /// Requests a render each time the parent passes in parameters, so the card follows the
        /// current Zimmer_Temp.
        /// </summary>
        protected override void OnParametersSet()
        {
            StateHasChanged();
        }

        /// <summary>
        /// Each literal sequence number marks one fixed position in this code, and Blazor's diff
        /// relies on that. The loops reuse the same numbers on every pass, which fits that rule.
        /// New elements need new numbers, and the numbers must not be computed at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Adds room-selected to the container while Zimmer_Temp.bAktiv is set.
            builder.AddAttribute(1, "class", Zimmer_Temp.bAktiv ? "room-item-container room-selected" : "room-item-container");
            // The valueless zimmerElement attribute goes on every element built here, including
            // the elements inside the inline markup strings. The whole method keeps that pattern.
            builder.AddAttribute(2, "zimmerElement");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "room-item");
            builder.AddAttribute(5, "zimmerElement");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "room-item-number");
            builder.AddAttribute(8, "zimmerElement");
            builder.AddContent(9, nummer);
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n        ");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "zimmerElement");

            // Bild des Zimmers bzw. Platzhalterbild
            if (Zimmer_Temp.List_Bilder != null && Zimmer_Temp.List_Bilder.Count > 0)
            {
                // The picture branch uses sequence numbers 13 to 27 and the placeholder branch
                // uses 28 to 42. When a room gains or loses pictures, the diff therefore sees
                // different elements, even though both branches build the same structure. Only the
                // first picture is shown.
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "room-item-picture");
                // The first picture's sPfad is escaped with Uri.EscapeUriString and placed in
                // single quotes inside url(), after the BilderUrl prefix.
                builder.AddAttribute(15, "style", "background-image: url('" + BilderUrl + Uri.EscapeUriString(Zimmer_Temp.List_Bilder[0].sPfad) + "')");
                builder.AddAttribute(16, "zimmerElement");
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "d-flex");
                builder.AddAttribute(19, "zimmerElement");
                builder.OpenElement(20, "label");
                builder.AddAttribute(21, "class", "d-flex");
                // Clicking the "Zimmerdetails" label raises ShowDetails with no arrangement ids.
                builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnShowDetails));
                builder.AddAttribute(23, "zimmerElement");
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "zimmerElement");
                builder.AddContent(26, Localizer["Zimmerdetails"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(27, "<span class=\"icon-arrowDetail icon ms-1\" zimmerElement></span>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "room-item-picture");
                // Used when List_Bilder is null or empty; this url() has no quotes around it.
                builder.AddAttribute(30, "style", "background-image: url(" + BilderUrl + "no_image_800x500.jpg)");
                builder.AddAttribute(31, "zimmerElement");
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "d-flex");
                builder.AddAttribute(34, "zimmerElement");
                builder.OpenElement(35, "label");
                builder.AddAttribute(36, "class", "d-flex");
                builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnShowDetails));
                builder.AddAttribute(38, "zimmerElement");
                builder.OpenElement(39, "span");
                builder.AddAttribute(40, "zimmerElement");
                builder.AddContent(41, Localizer["Zimmerdetails"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(42, "<span class=\"icon-arrowDetail icon ms-1\" zimmerElement></span>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Bezeichnung, Belegung und Beschreibung
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "room-item-room");
            builder.AddAttribute(45, "zimmerElement");

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "zimmerElement");
            builder.OpenElement(48, "label");
            builder.AddAttribute(49, "class", "mb-3 font-medium");
            builder.AddAttribute(50, "zimmerElement");
            builder.AddContent(51, Zimmer_Temp.sBezeichnung);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n                ");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "zimmerElement");
            // When iMin equals iMax, a single figure such as 2 is shown; otherwise a range such as
            // "1 - 3" appears.
            if (Zimmer_Temp.iMin == Zimmer_Temp.iMax)
            {
                builder.OpenElement(55, "label");
                builder.AddAttribute(56, "class", "mb-3 d-flex");
                builder.AddAttribute(57, "zimmerElement");
                builder.AddMarkupContent(58, "<span class=\"icon-person icon\" zimmerElement></span>");
                builder.OpenElement(59, "span");
                builder.AddAttribute(60, "zimmerElement");
                builder.AddContent(61, Zimmer_Temp.iMin);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(62, "label");
                builder.AddAttribute(63, "class", "mb-3 d-flex");
                builder.AddAttribute(64, "zimmerElement");
                builder.AddMarkupContent(65, "<span class=\"icon-person icon\" zimmerElement></span>");
                builder.OpenElement(66, "span");
                builder.AddAttribute(67, "zimmerElement");
                builder.AddContent(68, Zimmer_Temp.iMin);
                builder.AddContent(69, " - ");
                builder.AddContent(70, Zimmer_Temp.iMax);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "d-flex");
            builder.AddAttribute(73, "zimmerElement");
            builder.OpenElement(74, "label");
            builder.AddAttribute(75, "zimmerElement");
            // The cast to MarkupString makes sBeschreibung's HTML tags render as markup instead of
            // as escaped text.
            builder.AddContent(76, (MarkupString)Zimmer_Temp.sBeschreibung);
            builder.CloseElement();
            builder.AddMarkupContent(77, "\r\n                        ");
            builder.OpenElement(78, "span");
            builder.AddAttribute(79, "class", "icon-arrowCircle icon ms-1 align-self-center");
            builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnShowDetails));
            builder.AddAttribute(81, "zimmerElement");
            builder.CloseElement();
            // Closes the description row, then the occupancy div that wraps it, then
            // room-item-room. The div opened for the picture and info stays open, so the rates and
            // the more-rates link end up inside it.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(82, "\r\n            ");

            // Raten
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "room-item-rates d-flex flex-column");
            builder.AddAttribute(85, "zimmerElement");

            // Counts arrangements in list order. Only the first three get a visible row, while the
            // hidden block is built for every arrangement.
            int anzahlRaten = 0;
            foreach (RatenArrangement rateArrangement in Zimmer_Temp.List_RatenArrangement)
            {
                builder.OpenElement(86, "div");
                // d-none is the Bootstrap class that hides an element. This block keeps a text
                // dump of ids and prices in the DOM without showing it.
                builder.AddAttribute(87, "class", "d-none");
                builder.AddAttribute(88, "zimmerElement");

                // The same fields are written to the console as are written into the hidden block
                // below. The blank WriteLine calls separate the entries in that output.
                Console.WriteLine("Kategorie: " + Zimmer_Temp.sBezeichnung);
                Console.WriteLine("Rate: " + rateArrangement.sBezeichnung);
                Console.WriteLine("Rate Arrangement-ID: " + rateArrangement.ArrangementId.ToString());
                Console.WriteLine("Rate Verpflegung-ID: " + rateArrangement.VerpflegungId.ToString());
                Console.WriteLine("Rate Verpflegung: " + rateArrangement.sVerpflegung);
                Console.WriteLine("");

                builder.AddMarkupContent(89, "\r\n                            Kategorie: ");
                builder.AddContent(90, Zimmer_Temp.sBezeichnung);
                builder.AddMarkupContent(91, "\r\n                            Rate: ");
                builder.AddContent(92, rateArrangement.sBezeichnung);
                builder.AddMarkupContent(93, "\r\n                            Rate Arrangement-ID: ");
                builder.AddContent(94, rateArrangement.ArrangementId.ToString());
                builder.AddMarkupContent(95, "\r\n                            Rate Verpflegung-ID: ");
                builder.AddContent(96, rateArrangement.VerpflegungId.ToString());
                builder.AddMarkupContent(97, "\r\n                            Rate Verpflegung: ");
                builder.AddContent(98, rateArrangement.sVerpflegung);

                // The hidden dump skips arrangements whose List_Raten is null, and rates whose
                // List_Preise is null.
                if (rateArrangement.List_Raten != null)
                {
                    foreach (Raten raten in rateArrangement.List_Raten)
                    {
                        Console.WriteLine("Rate: " + raten.sBezeichnung);
                        Console.WriteLine("");

                        builder.OpenElement(99, "div");
                        builder.AddAttribute(100, "zimmerElement");
                        builder.AddMarkupContent(101, "\r\n                                        Rate: ");
                        builder.AddContent(102, raten.sBezeichnung);

                        if (raten.List_Preise != null)
                        {
                            foreach (Preis preis in raten.List_Preise)
                            {
                                // Dates use the fixed "dd.MM.yyyy" pattern whatever the culture.
                                // "N2" follows the current culture, so 1234.5 becomes "1,234.50"
                                // under en-US and "1.234,50" under de-DE.
                                Console.WriteLine("Datum: " + preis.Datum.ToString("dd.MM.yyyy"));
                                Console.WriteLine("Preis inkl. Rabatt, Aufpreis & Extraleistung: " + preis.dPreis.ToString("N2"));
                                Console.WriteLine("Preis exkl. Rabatt, Aufpreis & Extraleistung: " + preis.dPreisNormal.ToString("N2"));
                                Console.WriteLine("Preis Verpflegung: " + preis.dPreisVerpflegung.ToString("N2"));
                                Console.WriteLine("Preisanteil Rabatte: " + preis.dPreisRabatt.ToString("N2"));
                                Console.WriteLine("Bezeichnungen der Rabatte: " + preis.sNameRabatt);
                                Console.WriteLine("Preisanteil Aufpreise: " + preis.dPreisAufpreis.ToString("N2"));
                                Console.WriteLine("Bezeichnungen der Aufpreise: " + preis.sNameAufpreis);
                                Console.WriteLine("Preisanteil Extraleistungen: " + preis.dPreisExtraleistung.ToString("N2"));
                                Console.WriteLine("Bezeichnungen der Extraleistungen: " + preis.sNameExtraleistung);
                                Console.WriteLine("Preisanteil Erwachsene: " + preis.dPreisErwachsene.ToString("N2"));
                                Console.WriteLine("Preisanteil Kinder: " + preis.dPreisKind.ToString("N2"));
                                Console.WriteLine("");

                                builder.OpenElement(103, "div");
                                builder.AddAttribute(104, "zimmerElement");
                                builder.AddMarkupContent(105, "\r\n                                            Datum: ");
                                builder.AddContent(106, preis.Datum.ToString("dd.MM.yyyy"));
                                builder.AddMarkupContent(107, "\r\n                                            Preis inkl. Rabatt, Aufpreis & Extraleistung: ");
                                builder.AddContent(108, preis.dPreis.ToString("N2"));
                                builder.AddMarkupContent(109, "\r\n                                            Preis exkl. Rabatt, Aufpreis & Extraleistung: ");
                                builder.AddContent(110, preis.dPreisNormal.ToString("N2"));
                                builder.AddMarkupContent(111, "\r\n                                            Preis Verpflegung: ");
                                builder.AddContent(112, preis.dPreisVerpflegung.ToString("N2"));
                                builder.AddMarkupContent(113, "\r\n                                            Preisanteil Rabatte: ");
                                builder.AddContent(114, preis.dPreisRabatt.ToString("N2"));
                                builder.AddMarkupContent(115, "\r\n                                            Bezeichnungen der Rabatte: ");
                                builder.AddContent(116, preis.sNameRabatt);
                                builder.AddMarkupContent(117, "\r\n                                            Preisanteil Aufpreise: ");
                                builder.AddContent(118, preis.dPreisAufpreis.ToString("N2"));
                                builder.AddMarkupContent(119, "\r\n                                            Bezeichnungen der Aufpreise: ");
                                builder.AddContent(120, preis.sNameAufpreis);
                                builder.AddMarkupContent(121, "\r\n                                            Preisanteil Extraleistungen: ");
                                builder.AddContent(122, preis.dPreisExtraleistung.ToString("N2"));
                                builder.AddMarkupContent(123, "\r\n                                            Bezeichnungen der Extraleistungen: ");
                                builder.AddContent(124, preis.sNameExtraleistung);
                                builder.AddMarkupContent(125, "\r\n                                            Preisanteil Erwachsene: ");
                                builder.AddContent(126, preis.dPreisErwachsene.ToString("N2"));
                                builder.AddMarkupContent(127, "\r\n                                            Preisanteil Kinder: ");
                                builder.AddContent(128, preis.dPreisKind.ToString("N2"));
                                builder.CloseElement();
                            }
                        }

                        builder.CloseElement();
                        Console.WriteLine("");
                    }
                }

                Console.WriteLine("");
                Console.WriteLine("");
                // Closes the hidden d-none block for this arrangement before its visible row is
                // built.
                builder.CloseElement();

                // The counter is incremented before the check, so the first arrangement counts as
                // 1 and only arrangements 1 to 3 pass. With five arrangements the card shows three
                // rows, builds five hidden blocks, and shows the more-rates link because 5 is
                // greater than 3.
                anzahlRaten++;
                if (anzahlRaten <= 3)
                {
                    // dPreisAb is taken as is from the arrangement and is not derived from its
                    // rates here.
                    double preisAb = rateArrangement.dPreisAb;

                    builder.OpenElement(129, "div");
                    // Marks the row as rate-selected while the arrangement's bAktiv flag is set.
                    builder.AddAttribute(130, "class", rateArrangement.bAktiv ? "d-flex rate-selected" : "d-flex");
                    // The lambda captures the foreach variable. Since C# 5 each iteration has its
                    // own copy, so each row's click passes its own arrangement to OnChangeRate.
                    builder.AddAttribute(131, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnChangeRate(rateArrangement)));
                    builder.AddAttribute(132, "zimmerElement");

                    builder.OpenElement(133, "div");
                    builder.AddAttribute(134, "class", "d-flex");
                    builder.AddAttribute(135, "zimmerElement");
                    builder.OpenElement(136, "div");
                    builder.AddAttribute(137, "zimmerElement");
                    builder.OpenElement(138, "label");
                    builder.AddAttribute(139, "class", "font-medium d-block");
                    builder.AddAttribute(140, "style", "word-break: break-word");
                    builder.AddAttribute(141, "zimmerElement");
                    builder.AddContent(142, rateArrangement.sBezeichnung);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(143, "\r\n                                ");

                    builder.OpenElement(144, "div");
                    builder.AddAttribute(145, "class", "text-end");
                    builder.AddAttribute(146, "zimmerElement");

                    // With more than one rate, the row shows the "Ab" text followed by dPreisAb.
                    // Here List_Raten is read without the null check used in the hidden block.
                    if (rateArrangement.List_Raten.Count > 1)
                    {
                        builder.OpenElement(147, "label");
                        builder.AddAttribute(148, "class", "font-bold d-flex flex-wrap");
                        builder.AddAttribute(149, "zimmerElement");
                        builder.OpenElement(150, "span");
                        builder.AddAttribute(151, "zimmerElement");
                        builder.AddContent(152, Localizer["Ab"].Value);
                        builder.CloseElement();
                        builder.AddContent(153, " ");
                        builder.OpenElement(154, "span");
                        builder.AddAttribute(155, "class", "ms-2");
                        builder.AddAttribute(156, "zimmerElement");
                        builder.AddContent(157, preisAb.ToString("N2"));
                        builder.AddContent(158, " ");
                        builder.AddContent(159, sWaehrungSymbol);
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    else
                    {
                        // With at most one rate, index 0 is read, so List_Raten must hold at least
                        // one entry here.
                        Raten ersteRate = rateArrangement.List_Raten[0];
                        // A positive dGesamtpreisRabatt shows dGesamtpreis struck through before
                        // the bold dPreisAb. For example, a dGesamtpreis of 250 with a discount of
                        // 25 shows "250.00" crossed out, then dPreisAb; the code does not tie the
                        // two figures together.
                        if (ersteRate.dGesamtpreisRabatt > 0d)
                        {
                            builder.OpenElement(160, "label");
                            builder.AddAttribute(161, "style", "text-decoration:line-through");
                            builder.AddAttribute(162, "zimmerElement");
                            builder.AddContent(163, ersteRate.dGesamtpreis.ToString("N2"));
                            builder.AddContent(164, " ");
                            builder.AddContent(165, sWaehrungSymbol);
                            builder.CloseElement();
                        }

                        builder.OpenElement(166, "label");
                        builder.AddAttribute(167, "class", "font-bold");
                        builder.AddAttribute(168, "zimmerElement");
                        builder.AddContent(169, preisAb.ToString("N2"));
                        builder.AddContent(170, " ");
                        builder.AddContent(171, sWaehrungSymbol);
                        builder.AddContent(172, " ");
                        builder.OpenElement(173, "span");
                        builder.AddAttribute(174, "class", "icon-arrowCircle icon ms-1");
                        // This arrow raises ShowDetails with no arrangement ids. The arrow sits
                        // inside the row, whose own onclick calls OnChangeRate.
                        builder.AddAttribute(175, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnShowDetails));
                        // Cancels only the browser's default action for the click. It does not
                        // stop propagation, so the same click also reaches the row and runs
                        // OnChangeRate.
                        builder.AddEventPreventDefaultAttribute(176, "onclick", true);
                        builder.AddAttribute(177, "zimmerElement");
                        builder.CloseElement();
                        builder.CloseElement();
                    }

                    // Closes the text-end price block, then the clickable rate row.
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            // Closes room-item-rates once all arrangements have been handled.
            builder.CloseElement();
            builder.AddMarkupContent(178, "\r\n\r\n            ");

            // Weitere Raten
            builder.OpenElement(179, "div");
            builder.AddAttribute(180, "class", "room-item-moreRates");
            builder.AddAttribute(181, "zimmerElement");
            // The link appears only when more than three arrangements exist, that is, when some
            // have no visible row. It opens the details view through OnShowDetails.
            if (Zimmer_Temp.List_RatenArrangement.Count > 3)
            {
                builder.OpenElement(182, "label");
                builder.AddAttribute(183, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnShowDetails));
                builder.AddAttribute(184, "zimmerElement");
                builder.AddContent(185, Localizer["WeitereRaten"].Value);
                builder.AddMarkupContent(186, " <span class=\"oi oi-arrow-bottom\" zimmerElement></span>");
                builder.CloseElement();
            }
            builder.CloseElement();

            // Closes, in order, the picture-and-info div, the room-item div and the outer
            // room-item-container div. These match the opens at the top of the method.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
