using System;
using System.Globalization;
using System.Threading.Tasks;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Services;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using EnumAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede;
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// The cancellation insurance after a booking, through the server's /api/Allianz routes as the
    /// client's AllianzService calls them (Index.razor.cs after the confirmation, Allianz.razor), against
    /// the insurer's stand-in (stubs/Allianz) at the setting AllianzServiceUrl. Stays from Today+100.
    /// </summary>
    [Collection("IBE")]
    public class StornoversicherungTests
    {
        private readonly IbeFixture f;

        public StornoversicherungTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public async Task Stornoversicherung_BietetDenTarifZumReisepreisAnUndBuchtDiePolice()
        {
            IBE IBE_Temp = await new BuchungTests(f).Buchen(DateTime.Today.AddDays(100), 3);
            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));
            double dGesamtpreis = IBE_Temp.dGesamtpreis;

            // the confirmation turns the offer on for the demo hotel (licence ALLIANZ, active interface)
            IBE_Temp = (await f.HomeService.Send_Bestaetigung(IBE_Temp, IbeFixture.sHotelId)).Value;
            Assert.True(IBE_Temp.bAllianz);

            AllianzService AllianzService = new AllianzService(f.Client);
            IBE_Temp = (await AllianzService.Get_Stornoversicherung(IBE_Temp, IbeFixture.sHotelId)).Value;

            // one plan for the two travellers; its premium: 4 % of the booking's price plus 2.50 per traveller
            Allianz.TarifeAnzeigenResponse.AvailablePlan Plan = Assert.Single(IBE_Temp.AllianzIBE.Elvia_InsurancePlanSearchRS.AvailablePlans.AvailablePlan);
            Assert.False(string.IsNullOrEmpty(Plan.PlanDetail.PlanDescription.Title));
            Allianz.TarifeAnzeigenResponse.Service Service_Temp = Assert.Single(Plan.Quote.Services.Service);
            Assert.Equal(new[] { "11", "12" }, Service_Temp.TravelerAllocations.ConvertAll(o => o.TravelerIDRef));
            decimal dPraemie = Math.Round((decimal)dGesamtpreis * 0.04m + 2 * 2.50m, 2);
            Assert.Equal(dPraemie.ToString("0.00", CultureInfo.InvariantCulture), Plan.Quote.Services.TotalPremium.Amount);
            Assert.Equal(dGesamtpreis, IBE_Temp.AllianzIBE.dGesamtpreis);
            Assert.Equal(2, IBE_Temp.AllianzIBE.L_Gast.Count);

            // the guest takes it (Allianz.razor: ChooseInsurance, the form, BookInsurance)
            IBE_Temp.AllianzIBE.sPlanID = Plan.PlanID;
            IBE_Temp.AllianzIBE.sServiceID = Service_Temp.ID;
            foreach (Gast Gast_Temp in IBE_Temp.AllianzIBE.L_Gast)
            {
                Gast_Temp.enumAnrede = EnumAnrede.Frau;
                Gast_Temp.sVorname = "Erika";
                Gast_Temp.sNachname = "Mustermann";
                Gast_Temp.sGeburtsdatum = "1980-05-01";
            }
            IBE_Temp.AllianzIBE.sIBAN = "DE02120300000000202051";
            IBE_Temp.AllianzIBE.sBIC = "BYLADEM1001";
            IBE_Temp.AllianzIBE.sKontoinhaber = "Max Mustermann";
            IBE_Temp = (await AllianzService.Set_Stornoversicherung(IBE_Temp, IbeFixture.sHotelId)).Value;

            Allianz.TarifBuchenResponse.PolicyDetail PolicyDetail = IBE_Temp.AllianzIBE.Elvia_InsuranceBookRS.PlanForBookRS.PolicyDetail;
            Assert.Matches("^[0-9]+$", PolicyDetail.PolicyNumber.ID);
            Assert.EndsWith("/" + PolicyDetail.PolicyNumber.ID, PolicyDetail.PolicyDetailURL);
            Assert.Equal("Confirmed", PolicyDetail.Status);
        }
    }
}
