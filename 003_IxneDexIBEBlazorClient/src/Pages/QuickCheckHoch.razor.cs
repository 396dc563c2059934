/*
 * A Blazor page component that lets a guest choose an arrival date, a departure date or a number
 * of nights, adults, children with their ages and a booking code. On initialization it checks the
 * hotel account through HomeService and navigates away when the check fails; otherwise it loads
 * the quick check data into IBE_Temp and pushes its design to the layout through the cascading
 * callbacks. After each render it walks the month and day lists in IBE_Temp to collect blocked
 * dates and hands them to a JavaScript date picker. The markup is built by hand with
 * RenderTreeBuilder, and its counter buttons change the nullable fields. SendData fills defaults
 * into those fields and then either passes the result to a parent callback or opens a built URL in
 * a new tab.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Threading.Tasks;
using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.BusinessLayer.IBE.V5;
using System.Net.Http;
using System.Net.Http.Json;
using IxneDex.IBE.Blazor.Client.Resources;
using Microsoft.Extensions.Localization;

namespace IxneDex.IBE.Blazor.Client.Pages
{
	/// <summary>
	/// The three bool segments use the bool route constraint, so a URL with other text in those
	/// positions does not match this page.
	/// </summary>
	[Route("/QuickCheck/1/{sHotelId}/{showDeparture:bool}/{showChildren:bool}/{showBookingCode:bool}")]
	public class QuickCheckHoch : ComponentBase
	{
		#region injects
		[Inject]
		private IJSHelper JSHelper { get; set; }
		[Inject]
		private IHomeService HomeService { get; set; }
		[Inject]
		private NavigationManager navigationManager { get; set; }
		[Inject]
		private IStringLocalizer<Resources.App> Localizer { get; set; }
		#endregion

		#region cascading parameters
		[CascadingParameter]
		protected EventCallback<string> UpdateDesign { get; set; }
		[CascadingParameter]
		protected EventCallback<bool> UpdateBackground { get; set; }
		#endregion

		#region input parameters
		// URL parameters
		[Parameter]
		public string sHotelId { get; set; }

		[Parameter]
		public bool showDeparture { get; set; }
		[Parameter]
		public bool showChildren { get; set; }
		[Parameter]
		public bool showBookingCode { get; set; }

		// Always the same
		[Parameter]
		public bool sendDataToEventCallback { get; set; }

		// Affects events and styling
		[Parameter]
		public DateTime? arrival { get; set; }
		[Parameter]
		public DateTime? departure { get; set; }
		[Parameter]
		public string category { get; set; }
		[Parameter]
		public string arrangement { get; set; }
		[Parameter]
		public string quelle { get; set; }

		// Calendar events
		[Parameter]
		public EventCallback<(DateTime Anreise, DateTime Abreise, int? AnzahlErwachsene, int? AnzahlKinder, int? AlterKind1, int? AlterKind2, int? AlterKind3, int? AlterKind4, int? AlterKind5, int? AlterKind6, int? AlterKind7, int? AlterKind8, int? AlterKind9, int? AlterKind10, string Buchungscode)> SendDataToCalendar { get; set; }
		#endregion

		#region other instance variables
		/// <summary>
		/// Null until the second HomeService call completes. While it is null, BuildRenderTree
		/// shows only the loader and OnAfterRenderAsync skips the picker setup.
		/// </summary>
		public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

		// Data from IBE
		public DateTime Anreise { get; set; }
		public DateTime Abreise { get; set; }
		/// <summary>
		/// A null counter means nothing has been chosen yet. The labels then show placeholder text,
		/// and SendData substitutes defaults.
		/// </summary>
		public int? AnzahlNaechte { get; set; }
		public int? AnzahlErwachsene { get; set; }
		public int? AnzahlKinder { get; set; }
		/// <summary>
		/// One age slot per child, reached by index through GetAlterKind and SetAlterKind.
		/// </summary>
		public int? AlterKind1 { get; set; }
		public int? AlterKind2 { get; set; }
		public int? AlterKind3 { get; set; }
		public int? AlterKind4 { get; set; }
		public int? AlterKind5 { get; set; }
		public int? AlterKind6 { get; set; }
		public int? AlterKind7 { get; set; }
		public int? AlterKind8 { get; set; }
		public int? AlterKind9 { get; set; }
		public int? AlterKind10 { get; set; }
		public string Buchungscode { get; set; }
		#endregion

		protected override async Task OnInitializedAsync()
		{
			// Normalized so that both HomeService calls receive a non-null source string.
			if (quelle == null)
			{
				quelle = "";
			}

			var haveAccount = await HomeService.Check_Account(sHotelId, quelle).ConfigureAwait(false);

			if (arrival != null)
				Anreise = Convert.ToDateTime(arrival);

			if (departure != null)
				Abreise = Convert.ToDateTime(departure);

			// When the account check is false, the page navigates to an external page with the
			// hotel id appended. IBE_Temp stays null, so only the loader is rendered.
			if (!haveAccount.Value)
			{
				navigationManager.NavigateTo("https://portal.reservation.example/Home/Index/de-DE/" + sHotelId, false);
			}
			else
			{
				// Both dates are sent in yyyy-MM-dd form, whether or not the parameters supplied
				// them.
				IBE_Temp = (await HomeService.Initialize_QuickCheck(sHotelId, quelle, category, arrangement, Anreise.ToString("yyyy-MM-dd"), Abreise.ToString("yyyy-MM-dd"))).Value;

				await UpdateDesign.InvokeAsync(IBE_Temp.sDesign);
				await UpdateBackground.InvokeAsync(false);
			}
		}

		/// <summary>
		/// firstRender is not checked, so the lists are rebuilt and the picker script is called
		/// again after every re-render, including after each counter click.
		/// </summary>
		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			// The four lists hold dates in "d.M.yyyy" form without leading zeros, so day 5 of
			// month 3 becomes "5.3." followed by the year.
			List<string> anreiseGesperrt = new List<string>();
			List<string> abreiseGesperrt = new List<string>();
			List<string> minLosAnreiseGesperrt = new List<string>();
			List<string> maxLosAbreiseGesperrt = new List<string>();

			if (IBE_Temp != null)
			{
				if (IBE_Temp.List_Monate != null)
				{
					for (int i = 0; i < IBE_Temp.List_Monate.Count; i++)
					{
						if (IBE_Temp.List_Monate[i].List_Tage != null)
						{
							for (int j = 0; j < IBE_Temp.List_Monate[i].List_Tage.Count; j++)
							{
								// Each day's date is built from its month entry's year and month
								// and its own iTag value.
								System.DateTime currentDay = new System.DateTime(IBE_Temp.List_Monate[i].iJahr, IBE_Temp.List_Monate[i].iMonat, IBE_Temp.List_Monate[i].List_Tage[j].iTag);

								string sCurrentDay = currentDay.ToString("d.M.yyyy");
								// AddDays rolls over month and year ends, so the last day of month
								// 12 yields "1.1." of the following year.
								string sNextDay = currentDay.AddDays(1).ToString("d.M.yyyy");

								// Days before the calendar start date in DateTime_Kalender are
								// skipped entirely.
								if (currentDay.Date >= IBE_Temp.DateTime_Kalender.Date)
								{
									// An unavailable day is added to the min-stay arrival list,
									// and the day after it to the max-stay departure list. Only
									// available days are checked for the separate arrival and
									// departure blocks.
									if (!IBE_Temp.List_Monate[i].List_Tage[j].bVerfuegbar)
									{
										minLosAnreiseGesperrt.Add(sCurrentDay);
										maxLosAbreiseGesperrt.Add(sNextDay);
									}
									else
									{
										if (IBE_Temp.List_Monate[i].List_Tage[j].bAnreiseGesperrt)
										{
											anreiseGesperrt.Add(sCurrentDay);
										}

										if (IBE_Temp.List_Monate[i].List_Tage[j].bAbreiseGesperrt)
										{
											abreiseGesperrt.Add(sCurrentDay);
										}
									}
								}

							}
						}
					}
				}

				// Passes the calendar start as separate day, month and year, the configured night
				// count, the four lists and three localized tooltip texts.
				await JSHelper.AddDatePickerScript(IBE_Temp.DateTime_Kalender.Day, IBE_Temp.DateTime_Kalender.Month, IBE_Temp.DateTime_Kalender.Year, IBE_Temp.iAnzahlNaechte, anreiseGesperrt,
				abreiseGesperrt, minLosAnreiseGesperrt, maxLosAbreiseGesperrt, Localizer["Kalender_Tooltip"], Localizer["Kalender_TooltipAnreise"], Localizer["Kalender_TooltipAbreise"]);
			}
		}
		#region (De)Increments and sending user data

		/// <summary>
		/// The base URL is "ibe/{hotel}/quickcheck/{arrival as dd-MM-yyyy}". Before segments are
		/// appended, the component's own fields are overwritten with defaults, so the form shows
		/// those defaults after the click.
		/// </summary>
		private async Task SendData()
		{
			// Adapt bookings time if needed
			string url = navigationManager.BaseUri + "ibe/" + sHotelId + "/quickcheck/" + Anreise.ToString("dd-MM-yyyy");

			// Without a departure input, departure is derived from nights, with null counting as
			// 1. For example, 3 nights gives a departure three days after arrival.
			if (!showDeparture)
			{
				if (AnzahlNaechte == null)
				{
					AnzahlNaechte = 1;
				}

				Abreise = Anreise.AddDays(Convert.ToDouble(AnzahlNaechte));
			}

			// An unset adult count becomes 1 and an unset child count becomes 0.
			if (AnzahlErwachsene == null)
			{
				AnzahlErwachsene = 1;
			}
			if (AnzahlKinder == null)
			{
				AnzahlKinder = 0;
			}

			// Handle ages (change age to 0, if there is no age or no child)
			if (AlterKind1 == null || AnzahlKinder < 1)
			{
				AlterKind1 = 0;
			}
			if (AlterKind2 == null || AnzahlKinder < 2)
			{
				AlterKind2 = 0;
			}
			// Example: with 2 children and ages 5, 7 and 4 in slots 1 to 3, slot 3 is reset to 0
			// because 2 < 3, and slots 1 and 2 keep their ages.
			if (AlterKind3 == null || AnzahlKinder < 3)
			{
				AlterKind3 = 0;
			}
			if (AlterKind4 == null || AnzahlKinder < 4)
			{
				AlterKind4 = 0;
			}
			if (AlterKind5 == null || AnzahlKinder < 5)
			{
				AlterKind5 = 0;
			}
			if (AlterKind6 == null || AnzahlKinder < 6)
			{
				AlterKind6 = 0;
			}
			if (AlterKind7 == null || AnzahlKinder < 7)
			{
				AlterKind7 = 0;
			}
			if (AlterKind8 == null || AnzahlKinder < 8)
			{
				AlterKind8 = 0;
			}
			if (AlterKind9 == null || AnzahlKinder < 9)
			{
				AlterKind9 = 0;
			}
			if (AlterKind10 == null || AnzahlKinder < 10)
			{
				AlterKind10 = 0;
			}

			// Appends the departure in dd-MM-yyyy form and the adult count.
			url += string.Format("/{0}/{1}", Abreise.ToString("dd-MM-yyyy"), AnzahlErwachsene);

			if (showChildren)
			{
				// Always appends eleven segments: the count, then all ten ages padded with zeros.
				// For example, 2 children aged 4 and 7 produce "/2/4/7/0/0/0/0/0/0/0/0".
				url += string.Format("/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}/{8}/{9}/{10}", AnzahlKinder, AlterKind1, AlterKind2, AlterKind3, AlterKind4, AlterKind5, AlterKind6, AlterKind7, AlterKind8, AlterKind9, AlterKind10);
			}

			if (showBookingCode)
			{
				// A null booking code concatenates as an empty string, leaving a trailing "/".
				url += "/" + Buchungscode;
			}

			// When the callback flag is set, the parent receives the tuple and the built URL is
			// not used.
			if (sendDataToEventCallback)
			{
				await SendDataToCalendar.InvokeAsync((Anreise, Abreise, AnzahlErwachsene, AnzahlKinder, 
					AlterKind1, AlterKind2, AlterKind3, AlterKind4, AlterKind5, AlterKind6, AlterKind7, 
					AlterKind8, AlterKind9, AlterKind10, Buchungscode));
			} else
			{
				await JSHelper.OpenUrlInNewTab(url);
			}
		}

		/// <summary>
		/// The first click sets 1 night; after that each click adds one, with no upper limit here.
		/// </summary>
		private void AddNight()
		{
			if (AnzahlNaechte == null)
				AnzahlNaechte = 1;
			else
				AnzahlNaechte = AnzahlNaechte + 1;
		}

		/// <summary>
		/// At 1 or at null the count becomes null. The label then shows the placeholder, and
		/// SendData later treats it as 1 night.
		/// </summary>
		private void RemoveNight()
		{
			if (AnzahlNaechte != null && AnzahlNaechte > 1)
				AnzahlNaechte = AnzahlNaechte - 1;
			else
				AnzahlNaechte = null;
		}

		/// <summary>
		/// The first click sets 1 without checking limits. Later clicks add one only below the
		/// adult maximum and while adults plus children stay below the adult maximum plus the
		/// extra-child maximum. For example, with limits 4 and 2, 3 adults and 3 children sum to 6,
		/// which is not &lt; 6, so the click does nothing.
		/// </summary>
		private void AddAdult()
		{
			if (AnzahlErwachsene == null)
				AnzahlErwachsene = 1;
			else if (AnzahlErwachsene < IBE_Temp.iAnzahlErwachseneMax && (AnzahlKinder == null || (AnzahlErwachsene + AnzahlKinder) < (IBE_Temp.iAnzahlErwachseneMax + IBE_Temp.iAnzahlKinderZusaetzlichMax)))
				AnzahlErwachsene = AnzahlErwachsene + 1;
		}

		/// <summary>
		/// At or below iAnzahlErwachseneMin the count becomes null instead of stopping. With a
		/// minimum of 1, one adult becomes null, and SendData turns it back into 1.
		/// </summary>
		private void RemoveAdult()
		{
			if (AnzahlErwachsene != null && AnzahlErwachsene > IBE_Temp.iAnzahlErwachseneMin)
				AnzahlErwachsene = AnzahlErwachsene - 1;
			else
				AnzahlErwachsene = null;
		}

		/// <summary>
		/// The hard cap of 10 matches the ten age slots. The combined limit uses the same sum as
		/// AddAdult.
		/// </summary>
		private void AddChild()
		{
			if (AnzahlKinder == null)
				AnzahlKinder = 1;
			else if (AnzahlKinder < 10 && (AnzahlErwachsene == null ||
				(AnzahlErwachsene + AnzahlKinder) < (IBE_Temp.iAnzahlErwachseneMax + IBE_Temp.iAnzahlKinderZusaetzlichMax)))
				AnzahlKinder = AnzahlKinder + 1;
		}

		/// <summary>
		/// One child becomes null. Ages in the now-hidden slots stay in their fields until SendData
		/// zeroes them.
		/// </summary>
		private void RemoveChild()
		{
			if (AnzahlKinder != null && AnzahlKinder > 1)
				AnzahlKinder = AnzahlKinder - 1;
			else
				AnzahlKinder = null;
		}

		/// <summary>
		/// Null starts at 1. Otherwise the age goes up by one until it reaches iMaxAlterKind and
		/// then stays there.
		/// </summary>
		private int? IncreaseAge(int? age)
		{
			if (age == null)
				return 1;
			if (age < IBE_Temp.iMaxAlterKind)
				return age + 1;
			return age;
		}

		/// <summary>
		/// Age 1 becomes null, which shows the placeholder and is sent as 0. Age 0 cannot be
		/// reached through the counter.
		/// </summary>
		private int? DecreaseAge(int? age)
		{
			if (age != null && age > 1)
				return age - 1;
			return null;
		}

		/// <summary>
		/// Indexes outside 1 to 10 return null, and SetAlterKind ignores them.
		/// </summary>
		private int? GetAlterKind(int childNumber) => childNumber switch
		{
			1 => AlterKind1,
			2 => AlterKind2,
			3 => AlterKind3,
			4 => AlterKind4,
			5 => AlterKind5,
			6 => AlterKind6,
			7 => AlterKind7,
			8 => AlterKind8,
			9 => AlterKind9,
			10 => AlterKind10,
			_ => null
		};

		private void SetAlterKind(int childNumber, int? age)
		{
			switch (childNumber)
			{
				case 1: AlterKind1 = age; break;
				case 2: AlterKind2 = age; break;
				case 3: AlterKind3 = age; break;
				case 4: AlterKind4 = age; break;
				case 5: AlterKind5 = age; break;
				case 6: AlterKind6 = age; break;
				case 7: AlterKind7 = age; break;
				case 8: AlterKind8 = age; break;
				case 9: AlterKind9 = age; break;
				case 10: AlterKind10 = age; break;
			}
		}
        #endregion

		#region rendering
		/// <summary>
		/// Added as a value-less attribute on every element, so scoped CSS selectors keyed on this
		/// name match the hand-built markup.
		/// </summary>
		private const string ScopeAttribute = "quickCheck1";
		private const string DateFormat = "dd.MM.yyyy";

		/// <summary>
		/// Treats both null and 0 as not chosen, so ages that SendData zeroed show the placeholder
		/// again.
		/// </summary>
		private static bool IsEmpty(int? value) => value == null || value == 0;

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			if (IBE_Temp == null)
			{
				builder.OpenComponent<Shared.Loader>(0);
				builder.CloseComponent();
				return;
			}

			builder.OpenComponent<EditForm>(1);
			builder.AddAttribute(2, "Model", IBE_Temp);
			builder.AddAttribute(3, "style", "height:100%");
			// The child content ignores the EditContext and supplies BuildQuickCheck as the render
			// fragment.
			builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => BuildQuickCheck));
			builder.CloseComponent();
		}

		/// <summary>
		/// Sequence numbers are fixed literals for each call site, and the optional branches use
		/// distinct numbers, so the renderer's diff stays stable whichever sections are shown.
		/// </summary>
		private void BuildQuickCheck(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "quickcheck-container p-3");
			builder.AddAttribute(2, ScopeAttribute);

			// Arrival
			BuildDateInput(builder, 3, "quickcheck-content-input mb-3 mt-3", "Anreise", Anreise, value => Anreise = value);

			// Departure or number of nights
			if (showDeparture)
			{
				BuildDateInput(builder, 4, "quickcheck-content-input mb-3", "Abreise", Abreise, value => Abreise = value);
			}
			else
			{
				// Uses the singular label for exactly 1 night and the plural label otherwise.
				string nightsLabel = IsEmpty(AnzahlNaechte)
					? Localizer["AnzahlNaechte"]
					: AnzahlNaechte + " " + (AnzahlNaechte == 1 ? Localizer["Nacht"] : Localizer["Naechte"]);

				builder.OpenElement(5, "div");
				builder.AddAttribute(6, "class", "quickcheck-content-input mb-3");
				builder.AddAttribute(7, ScopeAttribute);
				BuildCounter(builder, 8, nightsLabel, AddNight, RemoveNight, "icon-duration");
				builder.CloseElement();
			}

			// Adults
			string adultsLabel = IsEmpty(AnzahlErwachsene)
				? (IBE_Temp.bBezeichnungPersonen ? Localizer["Personen"] : Localizer["Erwachsene"])
				: AnzahlErwachsene.ToString();

			builder.OpenElement(9, "div");
			builder.AddAttribute(10, "class", "quickcheck-content-input mb-3");
			builder.AddAttribute(11, ScopeAttribute);
			BuildCounter(builder, 12, adultsLabel, AddAdult, RemoveAdult, "icon-person");
			builder.CloseElement();

			// Children and their ages
			if (showChildren && IBE_Temp.bKindSB)
			{
				bool noChildren = IsEmpty(AnzahlKinder);

				builder.OpenElement(13, "div");
				builder.AddAttribute(14, "class", "d-flex flex-wrap quickcheck-content-children");
				builder.AddAttribute(15, ScopeAttribute);

				builder.OpenElement(16, "div");
				builder.AddAttribute(17, "class", noChildren ? "quickcheck-content-input mb-3" : "quickcheck-content-input mb-3 me-3");
				builder.AddAttribute(18, "style", noChildren ? "width: 100%" : "");
				builder.AddAttribute(19, ScopeAttribute);
				BuildCounter(builder, 20, noChildren ? Localizer["Kinder"] : AnzahlKinder.ToString(), AddChild, RemoveChild, "icon-child");
				builder.CloseElement();

				for (int i = 1; i <= 10; i++)
				{
					// A null child count compares as false, so no age inputs appear. With 3
					// children, slots 1 to 3 are rendered.
					if (AnzahlKinder > i - 1)
					{
						// All age inputs share sequence 21 because they come from the same loop
						// site. Each one opens its own region for its inner numbering.
						BuildAgeInput(builder, 21, i);
					}
				}

				builder.CloseElement();
			}

			// Booking code
			if (showBookingCode && IBE_Temp.bBuchCodeSB)
			{
				builder.OpenElement(22, "div");
				builder.AddAttribute(23, "class", "mb-3");
				builder.AddAttribute(24, ScopeAttribute);
				builder.OpenElement(25, "div");
				builder.AddAttribute(26, "class", "quickcheck-content-promotioncode mb-3 text-center");
				builder.AddAttribute(27, ScopeAttribute);
				builder.OpenElement(28, "input");
				builder.AddAttribute(29, "type", "text");
				builder.AddAttribute(30, "placeholder", (string)Localizer["Promotioncode"]);
				builder.AddAttribute(31, "class", "text-center");
				builder.AddAttribute(32, "style", "height: 37px");
				builder.AddAttribute(33, "value", BindConverter.FormatValue(Buchungscode));
				// The binder writes the typed text back to Buchungscode on change.
				// SetUpdatesAttributeName tells the renderer that this handler updates the value
				// attribute.
				builder.AddAttribute(34, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => Buchungscode = value, Buchungscode));
				builder.SetUpdatesAttributeName("value");
				builder.AddAttribute(35, ScopeAttribute);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.OpenElement(36, "button");
			builder.AddAttribute(37, "class", "mb-3 text-center");
			// The button runs SendData through an EventCallback on this component, so the page
			// re-renders with the defaults SendData filled in.
			builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendData));
			builder.AddAttribute(39, ScopeAttribute);
			builder.AddContent(40, (string)Localizer["VerfuegbarkeitenPruefen"]);
			builder.CloseElement();

			builder.CloseElement();
		}

		/// <summary>
		/// The region restarts sequence numbering at 0 for each call. The value is shown and parsed
		/// with the same dd.MM.yyyy format, and the parsed date is written back through setValue.
		/// </summary>
		private void BuildDateInput(RenderTreeBuilder builder, int sequence, string containerClass, string id, DateTime value, Action<DateTime> setValue)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", containerClass);
			builder.AddAttribute(2, ScopeAttribute);
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "d-flex flex-row justify-content-center");
			builder.AddAttribute(5, "style", "height: 37px");
			builder.AddAttribute(6, ScopeAttribute);
			builder.OpenElement(7, "div");
			builder.AddAttribute(8, "class", "align-self-center");
			builder.AddAttribute(9, ScopeAttribute);
			builder.OpenElement(10, "input");
			builder.AddAttribute(11, "type", "text");
			builder.AddAttribute(12, "id", id);
			builder.AddAttribute(13, "class", "datePicker");
			builder.AddAttribute(14, "autocomplete", "off");
			builder.AddAttribute(15, "value", BindConverter.FormatValue(value, DateFormat, null));
			builder.AddAttribute(16, "onchange", EventCallback.Factory.CreateBinder(this, setValue, value, DateFormat, null));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(17, ScopeAttribute);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseRegion();
		}

		private void BuildAgeInput(RenderTreeBuilder builder, int sequence, int childNumber)
		{
			// The age is read once for the label only. The two handlers read the slot again when
			// clicked, so they act on its current value rather than the one captured here.
			int? age = GetAlterKind(childNumber);

			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "mb-3 me-3");
			builder.AddAttribute(2, ScopeAttribute);
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "quickcheck-content-age");
			builder.AddAttribute(5, ScopeAttribute);
			BuildCounter(builder, 6, IsEmpty(age) ? Localizer["Alter"] : age.ToString(),
				() => SetAlterKind(childNumber, IncreaseAge(GetAlterKind(childNumber))),
				() => SetAlterKind(childNumber, DecreaseAge(GetAlterKind(childNumber))),
				null);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseRegion();
		}

		/// <summary>
		/// Renders a label, an up chevron wired to increase, a down chevron wired to decrease, and
		/// an optional icon. Each handler is created with this component as receiver, so a click
		/// triggers a re-render.
		/// </summary>
		private void BuildCounter(RenderTreeBuilder builder, int sequence, string label, Action increase, Action decrease, string iconClass)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "d-flex flex-row justify-content-center");
			builder.AddAttribute(2, ScopeAttribute);

			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "align-self-center me-2");
			builder.AddAttribute(5, ScopeAttribute);
			builder.OpenElement(6, "label");
			builder.AddAttribute(7, ScopeAttribute);
			builder.AddContent(8, label);
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(9, "div");
			builder.AddAttribute(10, "class", "d-flex flex-column me-2 align-self-center");
			builder.AddAttribute(11, ScopeAttribute);
			builder.OpenElement(12, "span");
			builder.AddAttribute(13, "class", "oi oi-chevron-top");
			builder.AddAttribute(14, "aria-hidden", "true");
			builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, increase));
			builder.AddAttribute(16, ScopeAttribute);
			builder.CloseElement();
			builder.OpenElement(17, "span");
			builder.AddAttribute(18, "class", "oi oi-chevron-bottom");
			builder.AddAttribute(19, "aria-hidden", "true");
			builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, decrease));
			builder.AddAttribute(21, ScopeAttribute);
			builder.CloseElement();
			builder.CloseElement();

			if (iconClass != null)
			{
				// Inserted as raw markup. The icon class is interpolated directly and always comes
				// from the constants at the call sites.
				builder.AddMarkupContent(22, $"<div class=\"d-flex\" {ScopeAttribute}><span class=\"icon {iconClass} align-self-center\" {ScopeAttribute}></span></div>");
			}

			builder.CloseElement();
			builder.CloseRegion();
		}
		#endregion
    }
}
