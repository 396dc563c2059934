/*
 * Provides the cancellation page, where a guest enters a reservation number and code and asks for
 * the reservation to be cancelled. OnParametersSet resets all view flags and starts a fresh
 * Stornierung for sHotelId. The two inputs write into that object, and the submit button runs
 * Delete. Delete looks the reservation up through HomeService and then sets either a deadline
 * message, a not-found message, or the deletion outcome. BuildRenderTree reads those flags to show
 * either the form with an optional message or the result heading, always beside the Step bar.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.IBE.Blazor.Client.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
	public class Stornierung : ComponentBase
	{
		private const string Scope = "stornierung";

		[Inject] IStringLocalizer<App> Localizer { get; set; }
		/// <summary>
		/// Holds the number and code typed by the guest. It is replaced by a new instance each time
		/// parameters are set.
		/// </summary>
		public IxneDex.BusinessLayer.IBE.V5.Stornierung Stornierung_Temp { get; set; } = new IxneDex.BusinessLayer.IBE.V5.Stornierung();

		[Parameter]
		public EnumIbeSchritt Schritt { get; set; }

		[Parameter]
		public string sHotelId { get; set; }

		[Inject]
		public IJSHelper JSHelper { get; set; }

		[Inject]
		public IHomeService HomeService { get; set; }


		/// <summary>
		/// View state read by BuildRenderTree: showResult swaps the form for the outcome,
		/// isCancelled picks the outcome text, and the two message flags choose the error line.
		/// </summary>
		public bool isCancelled { get; set; }
		public bool showResult { get; set; }
		public bool showMessageCancellationDeadline { get; set; }
		public bool showMessageReservationNotFound { get; set; }


		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			// Tracking is injected once, after the first render, and only for ids that are
			// non-empty on Stornierung_Temp at that time.
			if (firstRender)
			{
				if (!String.IsNullOrEmpty(this.Stornierung_Temp.sGoogleAnalytics))
				{
					await JSHelper.AddTrackingScriptGoogleAnalytics(this.Stornierung_Temp.sGoogleAnalytics);
					await JSHelper.AddTrackingCodeGoogleAnalytics(this.Stornierung_Temp.sGoogleAnalytics, "stornierung");
				}

				if (!String.IsNullOrEmpty(this.Stornierung_Temp.sGoogleTagManager))
				{
					await JSHelper.AddTrackingScriptGoogleTagManager(this.Stornierung_Temp.sGoogleTagManager);
					await JSHelper.AddTrackingCodeGoogleTagManager(this.Stornierung_Temp.sGoogleTagManager);
				}
			}
		}

		/// <summary>
		/// Runs whenever the parent supplies parameters. Any entered number or code, any message
		/// and any result is dropped, and the form starts over for sHotelId.
		/// </summary>
		protected override void OnParametersSet()
		{
			this.isCancelled = false;
			this.showResult = false;
			this.showMessageCancellationDeadline = false;
			this.showMessageReservationNotFound = false;

			this.Stornierung_Temp = new IxneDex.BusinessLayer.IBE.V5.Stornierung() { sHotelId = this.sHotelId };
		}

		private async Task Delete()
		{
			// If either field is empty, the click does nothing and no message changes.
			if (!String.IsNullOrEmpty(this.Stornierung_Temp.sResNr) && !String.IsNullOrEmpty(this.Stornierung_Temp.sResCode))
			{
				var oReservierung = (await HomeService.Get_Reservierung(this.Stornierung_Temp)).Value;

				// A null reservation or one with an empty Id is reported as not found.
				if (oReservierung != null && oReservierung.Id != Guid.Empty)
				{
					// Any Stornofrist other than DateTime.MinValue blocks deletion and shows the
					// deadline message instead. Only a reservation with no deadline set reaches
					// Delete_Reservierung.
					if (oReservierung.Stornofrist != DateTime.MinValue)
					{
						this.showMessageCancellationDeadline = true;
						this.showMessageReservationNotFound = false;
					}
					else
					{
						this.isCancelled = (await HomeService.Delete_Reservierung(oReservierung)).Value;

						// The result view is shown whether the delete reported success or failure;
						// isCancelled decides the text.
						this.showResult = true;

						this.showMessageCancellationDeadline = false;
						this.showMessageReservationNotFound = false;
					}
				}
				else
				{
					this.showMessageReservationNotFound = true;
					this.showMessageCancellationDeadline = false;
				}
			}
		}


		/// <summary>
		/// Builds one InputText bound in three parts: wert as the current value, setzen as the
		/// change handler that writes into Stornierung_Temp, and ausdruck as the ValueExpression
		/// that InputText requires to identify the bound field.
		/// </summary>
		private RenderFragment Eingabefeld(string cssClass, string placeholderKey, string wert, Action<string> setzen, Expression<Func<string>> ausdruck) => builder =>
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, Scope);
			builder.OpenComponent<InputText>(2);
			builder.AddAttribute(3, Scope, true);
			builder.AddAttribute(4, "class", cssClass);
			builder.AddAttribute(5, "placeholder", Localizer[placeholderKey].Value);
			builder.AddAttribute(6, "Value", wert);
			builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, setzen));
			builder.AddAttribute(8, "ValueExpression", ausdruck);
			builder.CloseComponent();
			builder.CloseElement();
		};

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "cancellation d-flex flex-column");
			builder.AddAttribute(2, "id", "area-cancellation");
			builder.AddAttribute(3, Scope);

			builder.OpenElement(4, "div");
			builder.AddAttribute(5, "class", "d-flex flex-grow-1 flex-shrink-1 overflow-hidden");
			builder.AddAttribute(6, Scope);

			// Only Schritt is passed, so the step bar gets no NextStep handler from here.
			builder.OpenComponent<Step>(7);
			builder.AddAttribute(8, nameof(Step.Schritt), this.Schritt);
			builder.CloseComponent();

			// After a delete attempt, the whole input form is replaced by the outcome heading.
			if (this.showResult)
			{
				builder.OpenElement(9, "div");
				builder.AddAttribute(10, "class", "flex-grow-1 flex-shrink-1 d-flex flex-column");
				builder.AddAttribute(11, Scope);
				builder.OpenElement(12, "div");
				builder.AddAttribute(13, "class", "cancellation-header mb-5");
				builder.AddAttribute(14, Scope);
				builder.OpenElement(15, "label");
				builder.AddAttribute(16, "class", "text-uppercase font-bold d-block mt-3 mb-1");
				builder.AddAttribute(17, Scope);
				builder.AddContent(18, Localizer[this.isCancelled ? "StornierungErfolgreich" : "StornierungFehler"].Value);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(19, "div");
				builder.AddAttribute(20, "class", "flex-grow-1 flex-shrink-1 m-4 d-flex flex-column");
				builder.AddAttribute(21, Scope);

				builder.OpenElement(22, "div");
				builder.AddAttribute(23, "class", "cancellation-header mb-5");
				builder.AddAttribute(24, Scope);
				builder.OpenElement(25, "label");
				builder.AddAttribute(26, "class", "text-uppercase font-bold d-block mt-3 mb-1");
				builder.AddAttribute(27, Scope);
				builder.AddContent(28, Localizer["Stornierung1"].Value);
				builder.CloseElement();
				builder.OpenElement(29, "label");
				builder.AddAttribute(30, Scope);
				builder.AddContent(31, Localizer["Stornierung2"].Value);
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(32, "div");
				builder.AddAttribute(33, "class", "cancellation-content");
				builder.AddAttribute(34, Scope);

				builder.AddContent(35, Eingabefeld("text-uppercase mb-3", "Reservierungsnummer", this.Stornierung_Temp.sResNr,
					wert => this.Stornierung_Temp.sResNr = wert, () => this.Stornierung_Temp.sResNr));

				builder.AddContent(36, Eingabefeld("text-uppercase", "Reservierungscode", this.Stornierung_Temp.sResCode,
					wert => this.Stornierung_Temp.sResCode = wert, () => this.Stornierung_Temp.sResCode));

				builder.OpenElement(37, "div");
				builder.AddAttribute(38, "class", "text-end mt-4");
				builder.AddAttribute(39, Scope);
				builder.OpenElement(40, "button");
				builder.AddAttribute(41, "class", "text-uppercase mb-5");
				// Delete is wrapped in an EventCallback, so the component re-renders after the
				// awaited lookup and the new flags become visible.
				builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
				builder.AddAttribute(43, Scope);
				builder.AddContent(44, Localizer["Uebermitteln"].Value);
				builder.CloseElement();
				builder.CloseElement();

				builder.CloseElement();

				// The deadline message takes precedence over the not-found message. A null key
				// means no message label is rendered.
				string meldung = this.showMessageCancellationDeadline
					? "StornierungFristAbgelaufen"
					: this.showMessageReservationNotFound ? "StornierungEingabeFehler" : null;

				if (meldung != null)
				{
					builder.OpenElement(45, "label");
					builder.AddAttribute(46, "class", "text-uppercase font-bold d-block mt-3 mb-1 cancellation-message");
					builder.AddAttribute(47, Scope);
					builder.AddContent(48, Localizer[meldung].Value);
					builder.CloseElement();
				}

				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
		}
	}
}
