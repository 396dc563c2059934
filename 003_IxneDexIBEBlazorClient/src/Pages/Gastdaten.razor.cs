/*
 * Builds the guest form out of small Feld objects whose getters and setters are closures writing
 * straight into IBE_Temp or into one Gast, so the form keeps no copy of the values. The three
 * Get...Felder methods rebuild these lists on each call, dropping hidden fields and sorting the
 * rest by index. Rendering, the per-field check in IsGueltig and the booking in Buchen each ask
 * for fresh lists, so a changed value shows up in the next check without extra bookkeeping. Buchen
 * sets bGeprueft first, so only the renders after a try mark invalid fields, then updates the
 * parent and moves on.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using EnumAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede;
using EnumLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// The guest form: the booker's address, the guests of each unit and the billing address.
    /// Which fields show, which are mandatory and their order come from the hotel's settings in
    /// IBE (the SB, PF and Index triples). "Jetzt buchen" checks the mandatory fields and moves
    /// on to the summary, which Index passes straight on to the payment.
    /// </summary>
    public class Gastdaten : ComponentBase
    {
        /// <summary>
        /// Edited in place: every Feld setter writes into this object or into one of its Gast
        /// entries.
        /// </summary>
        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        [Parameter]
        public EnumIbeSchritt Schritt { get; set; }

        [Parameter]
        public EventCallback<(EnumIbeSchritt, IxneDex.BusinessLayer.IBE.V5.IBE)> NextStep { get; set; }

        [Parameter]
        public EventCallback<IxneDex.BusinessLayer.IBE.V5.IBE> UpdateIBE { get; set; }

        [Parameter]
        public EventCallback<EnumIbeSchritt> UpdateSchritt { get; set; }

        [Parameter]
        public bool collapseNavMenu { get; set; }

        [Parameter]
        public EventCallback<bool> UpdateNavMenu { get; set; }

        /// <summary>
        /// Resolves both the fixed headings and each Feld.Key used as a placeholder.
        /// </summary>
        [Inject]
        private IStringLocalizer<Resources.App> Localizer { get; set; }

        [Inject]
        public IJSHelper JSHelper { get; set; }

        /// <summary>
        /// Set by the first try to book, so empty mandatory fields are marked only from then on.
        /// </summary>
        private bool bGeprueft;

        /// <summary>
        /// One input: its label key, whether it is mandatory, its place (Index) and how it reads
        /// and writes its value as text. Typ is the input type, or "anrede" and "land" for the
        /// two selections.
        /// </summary>
        private class Feld
        {
            /// <summary>
            /// Doubles as the localizer key for the placeholder and title.
            /// </summary>
            public string Key;
            public bool bPflicht;
            /// <summary>
            /// Sort position within its own group only; booker, guest and billing fields are
            /// ordered separately.
            /// </summary>
            public int iIndex;
            /// <summary>
            /// Written out as the input's type attribute for plain inputs; "email" also turns on
            /// the address check in IsGueltig.
            /// </summary>
            public string sTyp = "text";
            /// <summary>
            /// Both work on the live object, so reading Get after Set returns what the guest just
            /// typed.
            /// </summary>
            public Func<string> Get;
            public Action<string> Set;
        }

        /// <summary>
        /// Runs once per component instance, and only replaces countries still at the default, so a
        /// country the guest already chose survives.
        /// </summary>
        protected override void OnInitialized()
        {
            // A country never chosen is the enum's first value; the hotel's country is the
            // better start.
            if (IBE_Temp.enumBestellerLand == default(EnumLand))
            {
                IBE_Temp.enumBestellerLand = IBE_Temp.enumHotelLand;
            }
            if (IBE_Temp.enumRechnungLand == default(EnumLand))
            {
                IBE_Temp.enumRechnungLand = IBE_Temp.enumHotelLand;
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Later renders, and renders while the booking stands on another step, leave the
            // scroll position alone.
            if (firstRender && IBE_Temp.enumSchritt == EnumIbeSchritt.Gastdaten)
            {
                await JSHelper.ScrollToElement("area-guestdata");
            }
        }

        /// <summary>
        /// A hidden field (sb false) becomes null, which Ordnen drops; pf only matters for fields
        /// that are shown.
        /// </summary>
        private static Feld Text(string key, bool sb, bool pf, int index, Func<string> get, Action<string> set, string typ = "text")
        {
            return sb ? new Feld { Key = key, bPflicht = pf, iIndex = index, sTyp = typ, Get = get, Set = set } : null;
        }

        /// <summary>
        /// KeineAngabe is shown as an empty string so it matches the blank option and fails a
        /// mandatory check; an empty selection maps back to KeineAngabe.
        /// </summary>
        private static Feld Anrede(bool sb, bool pf, int index, Func<EnumAnrede> get, Action<EnumAnrede> set)
        {
            return sb ? new Feld
            {
                Key = "Anrede", bPflicht = pf, iIndex = index, sTyp = "anrede",
                Get = () => get() == EnumAnrede.KeineAngabe ? "" : get().ToString(),
                Set = s => set(string.IsNullOrEmpty(s) ? EnumAnrede.KeineAngabe : (EnumAnrede)Enum.Parse(typeof(EnumAnrede), s))
            } : null;
        }

        /// <summary>
        /// Get always yields an enum name, so a mandatory country can never count as empty.
        /// </summary>
        private static Feld Land(bool sb, bool pf, int index, Func<EnumLand> get, Action<EnumLand> set)
        {
            return sb ? new Feld
            {
                Key = "Land", bPflicht = pf, iIndex = index, sTyp = "land",
                Get = () => get().ToString(),
                Set = s => set((EnumLand)Enum.Parse(typeof(EnumLand), s))
            } : null;
        }

        /// <summary>
        /// OrderBy is a stable sort, so fields with the same index keep the order in which they
        /// were passed; e.g. Vorname and Nachname both at 2 show Vorname first.
        /// </summary>
        private static List<Feld> Ordnen(params Feld[] felder)
        {
            return felder.Where(x => x != null).OrderBy(x => x.iIndex).ToList();
        }

        /// <summary>
        /// Each call creates new Feld objects; the lambdas capture i, which is the same object as
        /// IBE_Temp.
        /// </summary>
        private List<Feld> GetBestellerFelder()
        {
            IxneDex.BusinessLayer.IBE.V5.IBE i = IBE_Temp;
            return Ordnen(
                Anrede(i.bAnredeSB, i.bAnredePF, i.iAnredeIndex, () => i.enumBestellerAnrede, v => i.enumBestellerAnrede = v),
                Text("Titel", i.bTitelSB, i.bTitelPF, i.iTitelIndex, () => i.sBestellerTitel, v => i.sBestellerTitel = v),
                Text("Vorname", i.bVornameSB, i.bVornamePF, i.iVornameIndex, () => i.sBestellerVorname, v => i.sBestellerVorname = v),
                Text("Nachname", i.bNachnameSB, i.bNachnamePF, i.iNachnameIndex, () => i.sBestellerNachname, v => i.sBestellerNachname = v),
                Text("Firma", i.bFirmaSB, i.bFirmaPF, i.iFirmaIndex, () => i.sBestellerFirma, v => i.sBestellerFirma = v),
                Text("Strasse", i.bStrasseSB, i.bStrassePF, i.iStrasseIndex, () => i.sBestellerStrasse, v => i.sBestellerStrasse = v),
                Text("Plz", i.bPlzSB, i.bPlzPF, i.iPlzIndex, () => i.sBestellerPlz, v => i.sBestellerPlz = v),
                Text("Ort", i.bOrtSB, i.bOrtPF, i.iOrtIndex, () => i.sBestellerOrt, v => i.sBestellerOrt = v),
                Land(i.bLandSB, i.bLandPF, i.iLandIndex, () => i.enumBestellerLand, v => i.enumBestellerLand = v),
                Text("Telefon", i.bTelefonSB, i.bTelefonPF, i.iTelefonIndex, () => i.sBestellerTelefon, v => i.sBestellerTelefon = v, "tel"),
                Text("Fax", i.bFaxSB, i.bFaxPF, i.iFaxIndex, () => i.sBestellerFax, v => i.sBestellerFax = v, "tel"),
                Text("Email", i.bEmailSB, i.bEmailPF, i.iEmailIndex, () => i.sBestellerEmail, v => i.sBestellerEmail = v, "email"));
        }

        /// <summary>
        /// The visibility, mandatory and index flags come from the hotel settings in IBE_Temp and
        /// apply alike to every guest; only the values belong to g.
        /// </summary>
        private List<Feld> GetGastFelder(Gast g)
        {
            IxneDex.BusinessLayer.IBE.V5.IBE i = IBE_Temp;
            // An empty or unparsable date sets Geburtsdatum to null, so a mandatory birth date
            // then reads as empty and fails the check.
            return Ordnen(
                Anrede(i.bGastAnredeSB, i.bGastAnredePF, i.iGastAnredeIndex, () => g.enumAnrede, v => g.enumAnrede = v),
                Text("Vorname", i.bGastVornameSB, i.bGastVornamePF, i.iGastVornameIndex, () => g.sVorname, v => g.sVorname = v),
                Text("Nachname", i.bGastNachnameSB, i.bGastNachnamePF, i.iGastNachnameIndex, () => g.sNachname, v => g.sNachname = v),
                Text("Email", i.bGastEmailSB, i.bGastEmailPF, i.iGastEmailIndex, () => g.sEmail, v => g.sEmail = v, "email"),
                // The date input speaks yyyy-MM-dd; Gast keeps the date as dd.MM.yyyy.
                Text("Geburtsdatum", i.bGastGeburtsdatumSB, i.bGastGeburtsdatumPF, i.iGastGeburtsdatumIndex,
                    () => g.Geburtsdatum.HasValue ? g.Geburtsdatum.Value.ToString("yyyy-MM-dd") : "",
                    v => g.Geburtsdatum = DateTime.TryParseExact(v, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (DateTime?)null, "date"));
        }

        /// <summary>
        /// Returns an empty list when the hotel shows no billing field, which hides the whole
        /// billing block.
        /// </summary>
        private List<Feld> GetRechnungFelder()
        {
            IxneDex.BusinessLayer.IBE.V5.IBE i = IBE_Temp;
            return Ordnen(
                Anrede(i.bRechnungAnredeSB, i.bRechnungAnredePF, i.iRechnungAnredeIndex, () => i.enumRechnungAnrede, v => i.enumRechnungAnrede = v),
                Text("Vorname", i.bRechnungVornameSB, i.bRechnungVornamePF, i.iRechnungVornameIndex, () => i.sRechnungVorname, v => i.sRechnungVorname = v),
                Text("Nachname", i.bRechnungNachnameSB, i.bRechnungNachnamePF, i.iRechnungNachnameIndex, () => i.sRechnungNachname, v => i.sRechnungNachname = v),
                Text("Firma", i.bRechnungFirmaSB, i.bRechnungFirmaPF, i.iRechnungFirmaIndex, () => i.sRechnungFirma, v => i.sRechnungFirma = v),
                Text("Strasse", i.bRechnungStrasseSB, i.bRechnungStrassePF, i.iRechnungStrasseIndex, () => i.sRechnungStrasse, v => i.sRechnungStrasse = v),
                Text("Plz", i.bRechnungPlzSB, i.bRechnungPlzPF, i.iRechnungPlzIndex, () => i.sRechnungPlz, v => i.sRechnungPlz = v),
                Text("Ort", i.bRechnungOrtSB, i.bRechnungOrtPF, i.iRechnungOrtIndex, () => i.sRechnungOrt, v => i.sRechnungOrt = v),
                Land(i.bRechnungLandSB, i.bRechnungLandPF, i.iRechnungLandIndex, () => i.enumRechnungLand, v => i.enumRechnungLand = v));
        }

        /// <summary>
        /// Mandatory fields must not be empty, and an e-mail address that is given must be one.
        /// </summary>
        private static bool IsGueltig(Feld feld)
        {
            // Reads the current value through the field's closure; hidden fields never reach this
            // method because they are not in any list.
            string wert = feld.Get();
            if (feld.bPflicht && string.IsNullOrWhiteSpace(wert))
            {
                return false;
            }
            // An optional e-mail field is checked only when filled in; text without an @, such as
            // "max", is rejected.
            if (feld.sTyp == "email" && !string.IsNullOrWhiteSpace(wert))
            {
                return MailAddress.TryCreate(wert, out MailAddress address);
            }
            return true;
        }

        /// <summary>
        /// Booker, then billing, then each guest of every active unit with a guest list, the same
        /// set that is rendered; the concatenation is lazy, so callers read the values at the
        /// moment they enumerate.
        /// </summary>
        private IEnumerable<Feld> AlleFelder()
        {
            IEnumerable<Feld> felder = GetBestellerFelder().Concat(GetRechnungFelder());
            foreach (BuchbareZimmer buchbareZimmer in IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv && x.List_Gaeste != null))
            {
                foreach (Gast gast in buchbareZimmer.List_Gaeste)
                {
                    felder = felder.Concat(GetGastFelder(gast));
                }
            }
            return felder;
        }

        private async Task Buchen()
        {
            bGeprueft = true;
            // All stops at the first invalid field; nothing is sent to the parent while any field
            // fails.
            if (!AlleFelder().All(IsGueltig))
            {
                // Brings the top of the form back into view so the marked fields and the error
                // text can be seen.
                await JSHelper.ScrollToElement("area-guestdata");
                return;
            }
            // The summary always falls through to the payment step.
            IBE_Temp.enumSchritt = EnumIbeSchritt.Zahlung;
            // The parent receives the edited reservation first, then the step change with the
            // summary step.
            await UpdateIBE.InvokeAsync(IBE_Temp);
            await NextStep.InvokeAsync((EnumIbeSchritt.Zusammenfassung, IBE_Temp));
        }

        /// <summary>
        /// Each call site has a fixed sequence number; the regions let BuildFeld number its own
        /// frames from 0 inside every field without clashing with the numbers here.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "guestdata d-flex flex-column p-3");
            builder.AddAttribute(2, "id", "area-guestdata");

            builder.OpenElement(3, "label");
            builder.AddAttribute(4, "class", "text-uppercase font-semibold mb-3");
            builder.AddContent(5, Localizer["Adressdaten"].Value);
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "guestdata-fields d-flex flex-wrap");
            foreach (Feld feld in GetBestellerFelder())
            {
                // Gives this field its own sequence space, so BuildFeld's numbers do not collide
                // with the ones of this method.
                builder.OpenRegion(8);
                BuildFeld(builder, feld);
                builder.CloseRegion();
            }
            builder.CloseElement();

            // Guests of each unit
            int zimmerNummer = 0;
            // zimmerNummer counts every active unit, even one without guests, so the room number
            // in the heading follows the unit's place among active units; e.g. if the first active
            // unit has no guest list, the next one is labelled Zimmer 2.
            foreach (BuchbareZimmer buchbareZimmer in IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv))
            {
                zimmerNummer++;
                if (buchbareZimmer.List_Gaeste == null)
                {
                    continue;
                }
                int gastNummer = 0;
                foreach (Gast gast in buchbareZimmer.List_Gaeste)
                {
                    gastNummer++;
                    List<Feld> felder = GetGastFelder(gast);
                    // A guest with no visible field gets no heading, but gastNummer has already
                    // counted it.
                    if (felder.Count == 0)
                    {
                        continue;
                    }
                    builder.OpenElement(9, "label");
                    builder.AddAttribute(10, "class", "text-uppercase font-semibold mt-3 mb-2");
                    // The room suffix appears only when several rooms are booked; a single room
                    // shows just "Gast 1", "Gast 2".
                    builder.AddContent(11, Localizer["Gast"].Value + " " + gastNummer.ToString() + (IBE_Temp.BuchenMehrererZimmer ? " - " + Localizer["Zimmer"].Value + " " + zimmerNummer.ToString() : ""));
                    builder.CloseElement();
                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "guestdata-fields d-flex flex-wrap");
                    foreach (Feld feld in felder)
                    {
                        builder.OpenRegion(14);
                        BuildFeld(builder, feld);
                        builder.CloseRegion();
                    }
                    builder.CloseElement();
                }
            }

            // Billing address
            List<Feld> rechnungFelder = GetRechnungFelder();
            // No visible billing field means neither heading nor container is rendered.
            if (rechnungFelder.Count > 0)
            {
                builder.OpenElement(15, "label");
                builder.AddAttribute(16, "class", "text-uppercase font-semibold mt-3 mb-2");
                builder.AddContent(17, Localizer["Rechnungsadresse"].Value);
                builder.CloseElement();
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "guestdata-fields d-flex flex-wrap");
                foreach (Feld feld in rechnungFelder)
                {
                    builder.OpenRegion(20);
                    BuildFeld(builder, feld);
                    builder.CloseRegion();
                }
                builder.CloseElement();
            }

            // Special wishes
            builder.OpenElement(21, "textarea");
            builder.AddAttribute(22, "class", "guestdata-wishes mt-3");
            builder.AddAttribute(23, "placeholder", Localizer["Sonderwuensche"].Value);
            builder.AddAttribute(24, "value", IBE_Temp.sSonderwuensche);
            // The wishes are written on change and take no part in the check in AlleFelder.
            builder.AddAttribute(25, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => IBE_Temp.sSonderwuensche = e.Value as string));
            builder.CloseElement();

            // Evaluated on each render, so the message disappears as soon as every field passes.
            if (bGeprueft && !AlleFelder().All(IsGueltig))
            {
                builder.OpenElement(26, "label");
                builder.AddAttribute(27, "class", "guestdata-error mt-3");
                builder.AddContent(28, Localizer["Pflichtfelder"].Value);
                builder.CloseElement();
            }

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "guestdata-button text-center p-3 font-semibold text-uppercase");
            builder.OpenElement(31, "button");
            builder.AddAttribute(32, "type", "button");
            builder.AddAttribute(33, "class", "text-uppercase");
            // Buchen runs as the click handler; the component renders again after it, which shows
            // the markings set through bGeprueft.
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Buchen));
            builder.AddContent(35, Localizer["JetztBuchen"].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// One input with its placeholder; a mandatory field carries a trailing * and, once the
        /// guest has tried to book, the class "invalid" while it is not filled in correctly.
        /// </summary>
        private void BuildFeld(RenderTreeBuilder builder, Feld feld)
        {
            // A mandatory field's placeholder and title carry a trailing star, e.g. "Nachname*".
            string sText = Localizer[feld.Key].Value + (feld.bPflicht ? "*" : "");
            // Before the first try to book no field is marked, however empty it is.
            string sKlasse = "guestdata-field" + (bGeprueft && !IsGueltig(feld) ? " invalid" : "");
            // A null value from the browser becomes an empty string, so setters never receive
            // null.
            var onchange = EventCallback.Factory.Create<ChangeEventArgs>(this, e => feld.Set(e.Value as string ?? ""));

            if (feld.sTyp == "anrede" || feld.sTyp == "land")
            {
                builder.OpenElement(0, "select");
                builder.AddAttribute(1, "class", sKlasse);
                builder.AddAttribute(2, "title", sText);
                builder.AddAttribute(3, "value", feld.Get());
                builder.AddAttribute(4, "onchange", onchange);
                // The blank option carries the label text and stands for KeineAngabe; only three
                // salutations are offered besides it.
                if (feld.sTyp == "anrede")
                {
                    builder.OpenElement(5, "option");
                    builder.AddAttribute(6, "value", "");
                    builder.AddContent(7, sText);
                    builder.CloseElement();
                    foreach (EnumAnrede anrede in new[] { EnumAnrede.Frau, EnumAnrede.Herr, EnumAnrede.Divers })
                    {
                        builder.OpenElement(8, "option");
                        builder.AddAttribute(9, "value", anrede.ToString());
                        builder.AddContent(10, Localizer[anrede.ToString()].Value);
                        builder.CloseElement();
                    }
                }
                else
                {
                    // Lists every value of the enum, named through Get_LandBezeichnung.
                    IxneDex.BusinessLayer.Functions Functions_Temp = new IxneDex.BusinessLayer.Functions();
                    foreach (EnumLand land in Enum.GetValues(typeof(EnumLand)))
                    {
                        builder.OpenElement(11, "option");
                        builder.AddAttribute(12, "value", land.ToString());
                        builder.AddContent(13, Functions_Temp.Get_LandBezeichnung(land));
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
            }
            else
            {
                // Plain inputs take their type from sTyp: text, tel, email or date.
                builder.OpenElement(14, "input");
                builder.AddAttribute(15, "type", feld.sTyp);
                builder.AddAttribute(16, "class", sKlasse);
                builder.AddAttribute(17, "placeholder", sText);
                builder.AddAttribute(18, "title", sText);
                builder.AddAttribute(19, "value", feld.Get());
                builder.AddAttribute(20, "onchange", onchange);
                builder.CloseElement();
            }
        }
    }
}
