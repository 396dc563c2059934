/*
 * Renders a step indicator for the booking flow. One numbered marker is drawn for each entry in
 * Schritte whose number does not exceed the current Schritt, with a separator bar between markers.
 * Fixed markers for payment and confirmation are appended for later steps, followed by localized
 * captions. Clicking a marker's number scrolls the page to the area paired with it through
 * JSHelper. Every element carries a bare step attribute, matching the one written into the literal
 * markup strings.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.IBE.Blazor.Client.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
	public class Step : ComponentBase
	{
		private const string Scope = "step";

		/// <summary>
		/// Each marker's number is paired with the id of the page area its label scrolls to. A
		/// marker is drawn only once the numeric value of the current step reaches its number.
		/// </summary>
		private static readonly (int Nummer, string Bereich)[] Schritte =
		{
			(1, "area-home"),
			(2, "area-date-range"),
			(3, "area-room-list-0"),
			(4, "area-service-list-0"),
			(5, "area-guestdata")
		};

		/// <summary>
		/// Resource keys for the captions, looked up through Localizer. Position i yields CSS class
		/// label-step-(i+1), so reordering the array moves captions between slots.
		/// </summary>
		private static readonly string[] Beschriftungen =
		{
			"Gaestewahl",
			"AnUndAbreise",
			"Preise",
			"Zusatzleistungen",
			"Adressdaten",
			"Warenkorbuebersicht",
			"OnlineZahlung"
		};

		[Inject] IStringLocalizer<App> Localizer { get; set; }

		[Parameter]
		public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

		[Parameter]
		public EnumIbeSchritt Schritt { get; set; }

		[Parameter]
		public EventCallback<(EnumIbeSchritt, IxneDex.BusinessLayer.IBE.V5.IBE)> NextStep { get; set; }

		[Inject]
		public IJSHelper JSHelper { get; set; }


		/// <summary>
		/// Turns a marker number into a step: 2 and 3 both yield Verfuegbarkeiten, and any number
		/// outside 1 to 6 keeps the AnAbreise default. NextStep is raised with IBE_Temp only when
		/// the number and the current step are both below Bestaetigung and the current step's value
		/// differs from the number.
		/// </summary>
		async Task MoveToStep(int step)
		{
			var eStep = EnumIbeSchritt.AnAbreise;

			switch (step)
			{
				case 1: eStep = EnumIbeSchritt.AnAbreise; break;

				case 2: eStep = EnumIbeSchritt.Verfuegbarkeiten; break;

				case 3: eStep = EnumIbeSchritt.Verfuegbarkeiten; break;

				case 4: eStep = EnumIbeSchritt.Extraleistung; break;

				case 5: eStep = EnumIbeSchritt.Gastdaten; break;

				case 6: eStep = EnumIbeSchritt.Zusammenfassung; break;
			}

			if (step < (int)EnumIbeSchritt.Bestaetigung && (int)this.Schritt < (int)EnumIbeSchritt.Bestaetigung && this.Schritt != (EnumIbeSchritt)step)
				await NextStep.InvokeAsync((eStep, this.IBE_Temp));
		}


		async Task ScrollToElement(string elementId)
		{
			await JSHelper.ScrollToElement(elementId);
		}


		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "d-flex step-container font-light");
			builder.AddAttribute(2, "id", "steps");
			builder.AddAttribute(3, Scope);

			builder.OpenElement(4, "div");
			builder.AddAttribute(5, "class", "step mt-5");
			builder.AddAttribute(6, Scope);

			builder.OpenElement(7, "div");
			builder.AddAttribute(8, "id", "list-steps");
			builder.AddAttribute(9, "class", "list-group");
			builder.AddAttribute(10, Scope);

			foreach (var (nummer, bereich) in Schritte)
			{
				if ((int)this.Schritt < nummer)
					continue;

				// A separator precedes every marker except the first, so markers and bars
				// alternate.
				if (nummer > 1)
					builder.AddMarkupContent(11, "<div step><label step>|</label></div>");

				string klasse = "list-group-item list-group-item-action div-step-" + nummer;
				// Before Bestaetigung, markers get hover styling and marker 1 is flagged active.
				// For example, nummer 1 yields "hoverable list-group-item list-group-item-action
				// div-step-1 active". From Bestaetigung on, the markers stay plain.
				if ((int)this.Schritt < (int)EnumIbeSchritt.Bestaetigung)
					klasse = "hoverable " + klasse + (nummer == 1 ? " active" : "");

				builder.OpenElement(12, "div");
				builder.AddAttribute(13, "class", klasse);
				builder.AddAttribute(14, "href", "#" + bereich);
				builder.AddAttribute(15, Scope);
				builder.OpenElement(16, "label");
				// The lambda captures this iteration's bereich, so each label scrolls to its own
				// area.
				builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ScrollToElement(bereich)));
				builder.AddAttribute(18, Scope);
				builder.AddContent(19, nummer.ToString());
				builder.CloseElement();
				builder.AddMarkupContent(20, "\r\n<span class=\"icon icon-dotCircle\" step></span>");
				builder.CloseElement();
			}

			// Markers 6 and 7 are static markup without a click handler. They appear only after
			// Zusammenfassung and after Bestaetigung respectively.
			if ((int)this.Schritt > (int)EnumIbeSchritt.Zusammenfassung)
			{
				builder.AddMarkupContent(21, "<div step><label step>|</label></div>");
				builder.AddMarkupContent(22, "<div class=\"list-group-item list-group-item-action div-step-7\" href=\"#area-payment\" step><label step>6</label>\r\n<span class=\"icon icon-dotCircle\" step></span></div>");
			}

			if ((int)this.Schritt > (int)EnumIbeSchritt.Bestaetigung)
			{
				builder.AddMarkupContent(23, "<div step><label step>|</label></div>");
				builder.AddMarkupContent(24, "<div class=\"list-group-item list-group-item-action div-step-8\" href=\"#area-confirmation\" step><label step>7</label>\r\n<span class=\"icon icon-dotCircle\" step></span></div>");
			}

			for (int i = 0; i < Beschriftungen.Length; i++)
			{
				builder.OpenElement(25, "div");
				builder.AddAttribute(26, "class", "label-step-" + (i + 1));
				builder.AddAttribute(27, Scope);
				builder.OpenElement(28, "label");
				builder.AddAttribute(29, "class", "text-uppercase");
				builder.AddAttribute(30, Scope);
				builder.AddContent(31, Localizer[Beschriftungen[i]].Value);
				builder.CloseElement();
				builder.CloseElement();
			}

			// The eighth caption slot is always emitted with an empty label.
			builder.AddMarkupContent(32, "<div class=\"label-step-8\" step><label class=\"text-uppercase\" step></label></div>");

			// Closes list-steps and the step column, so the line column below becomes their
			// sibling inside the outer container.
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(33, "<div class=\"d-flex flex-column\" step><span class=\"step-line flex-grow-1 flex-shrink-1\" step></span></div>");

			builder.CloseElement();
		}
	}
}
