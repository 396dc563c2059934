/*
 * Runs the first step of a booking form: it edits the occupancy of the rooms held in IBE_Temp and
 * reports each change to a parent component through callbacks. Each edit to adults, children,
 * child ages or active rooms changes the shared IBE_Temp objects in place and then raises
 * UpdateSchritt with Home. Rooms are never created or deleted: a fixed list is switched on and off
 * through bAktiv. Next and CancelReservation pass the whole IBE_Temp to NextStep together with a
 * target step, and after the first render tracking scripts are added for each tracking key that is
 * set.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    public partial class Home
    {
        [Inject]
        private IStringLocalizer<Resources.App> Localizer { get; set; }

        [Inject]
        public IJSHelper JSHelper { get; set; }

        [Inject]
        private NavigationManager navigationManager { get; set; }

        /// <summary>
        /// Starts true, is recomputed by AddRoom from whether any inactive room is left, and is set
        /// back to true by RemoveRoom.
        /// </summary>
        public bool addRoomVisible { get; set; } = true;

        public bool displayPromotionInput { get; set; }

        [Parameter]
        public EnumIbeSchritt Schritt { get; set; }

        [Parameter]
        public IBE IBE_Temp { get; set; }

        [Parameter]
        public EventCallback<EnumIbeSchritt> UpdateSchritt { get; set; }

        [Parameter]
        public EventCallback<(EnumIbeSchritt, IBE)> NextStep { get; set; }

        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            // Scripts are added only once; later re-renders skip this block. IBE_Temp is read
            // without a null check, so it must be set before the first render.
            if (firstRender)
            {
                // Google Analytics
                if (!string.IsNullOrEmpty(IBE_Temp.sGoogleAnalytics))
                {
                    await JSHelper.AddTrackingScriptGoogleAnalytics(IBE_Temp.sGoogleAnalytics);
                    await JSHelper.AddTrackingCodeGoogleAnalytics(IBE_Temp.sGoogleAnalytics, "startseite");
                }

                // Google Tag Manager
                if (!string.IsNullOrEmpty(IBE_Temp.sGoogleTagManager))
                {
                    await JSHelper.AddTrackingScriptGoogleTagManager(IBE_Temp.sGoogleTagManager);
                    await JSHelper.AddTrackingCodeGoogleTagManager(IBE_Temp.sGoogleTagManager);
                }

                // eTracker
                if (!string.IsNullOrEmpty(IBE_Temp.sEtrackerKey))
                {
                    await JSHelper.AddTrackingCodeEtracker("1", "Load Booking Mask");
                    await JSHelper.AddTrackingScriptEtracker(IBE_Temp.sEtrackerKey);
                }
            }
        }

        private async Task AddAdult(BuchbareZimmer buchbareZimmer)
        {
            // Two limits apply: adults up to iAnzahlErwachseneMax, and persons in total below
            // adult max plus extra-children max. With maxima 2 and 1, a room with 1 adult and 2
            // children has 3 persons, which is not below 3, so the add is refused.
            if (buchbareZimmer.iAnzahlErwachsene < IBE_Temp.iAnzahlErwachseneMax && (buchbareZimmer.iAnzahlErwachsene + buchbareZimmer.iAnzahlKinder) < (IBE_Temp.iAnzahlErwachseneMax + IBE_Temp.iAnzahlKinderZusaetzlichMax))
            {
                buchbareZimmer.iAnzahlErwachsene++;

                // Every change of occupancy sends the flow back to the start step so earlier
                // prices are not reused.
                await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
            }
        }

        private async Task RemoveAdult(BuchbareZimmer buchbareZimmer)
        {
            // When the count is already at iAnzahlErwachseneMin, nothing changes and no callback
            // is raised.
            if (buchbareZimmer.iAnzahlErwachsene > IBE_Temp.iAnzahlErwachseneMin)
            {
                buchbareZimmer.iAnzahlErwachsene--;

                await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
            }
        }

        private async Task AddChild(BuchbareZimmer buchbareZimmer)
        {
            // The cap of 10 matches the ten age fields in ChangeAge, and the same total-person
            // limit as AddAdult also applies.
            if (buchbareZimmer.iAnzahlKinder < 10 && (buchbareZimmer.iAnzahlErwachsene + buchbareZimmer.iAnzahlKinder) < (IBE_Temp.iAnzahlErwachseneMax + IBE_Temp.iAnzahlKinderZusaetzlichMax))
            {
                buchbareZimmer.iAnzahlKinder++;

                await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
            }
        }

        private async Task RemoveChild(BuchbareZimmer buchbareZimmer)
        {
            if (buchbareZimmer.iAnzahlKinder > 0)
            {
                buchbareZimmer.iAnzahlKinder--;

                await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
            }
        }

        private async Task ChangeAge(BuchbareZimmer buchbareZimmer, int child, int age)
        {
            // The child number counts from 1. Numbers outside 1 to 10 change no field but still
            // raise UpdateSchritt, and age is stored unchecked.
            switch (child)
            {
                case 1: buchbareZimmer.iAlterKind1 = age; break;
                case 2: buchbareZimmer.iAlterKind2 = age; break;
                case 3: buchbareZimmer.iAlterKind3 = age; break;
                case 4: buchbareZimmer.iAlterKind4 = age; break;
                case 5: buchbareZimmer.iAlterKind5 = age; break;
                case 6: buchbareZimmer.iAlterKind6 = age; break;
                case 7: buchbareZimmer.iAlterKind7 = age; break;
                case 8: buchbareZimmer.iAlterKind8 = age; break;
                case 9: buchbareZimmer.iAlterKind9 = age; break;
                case 10: buchbareZimmer.iAlterKind10 = age; break;
            }

            await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
        }

        private async Task AddRoom()
        {
            // Active rooms are counted against iAnzahlZimmerMax, and the first inactive entry in
            // list order is switched on.
            if (IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv == true).Count() < IBE_Temp.iAnzahlZimmerMax)
            {
                var buchbareZimmerNew = IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv == false).FirstOrDefault();
                if (buchbareZimmerNew != null)
                {
                    buchbareZimmerNew.bAktiv = true;
                }
                // The list is queried again after activation. With 3 entries, a max of 4 and 2
                // rooms active, the third is switched on, none is left, and the add button is
                // hidden although the max is not reached.
                buchbareZimmerNew = IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv == false).FirstOrDefault();
                if (buchbareZimmerNew == null)
                {
                    addRoomVisible = false;
                }
                else
                {
                    addRoomVisible = true;
                }
                await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
            }
        }
        private async Task RemoveRoom(BuchbareZimmer buchbareZimmer)
        {
            // The room keeps its counts and ages, so a later AddRoom brings it back with those
            // values.
            buchbareZimmer.bAktiv = false;
            addRoomVisible = true;
            await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
        }

        private void Next()
        {
            // Moves on to the AnAbreise step, handing over IBE_Temp as edited here.
            NextStep.InvokeAsync((EnumIbeSchritt.AnAbreise, IBE_Temp));
        }

        private void CancelReservation()
        {
            // Returns to Home with the current data; nothing is reset locally.
            NextStep.InvokeAsync((EnumIbeSchritt.Home, IBE_Temp));
        }
    }
}
