using IxneDex.BusinessLayer.IBE.V5;
using Microsoft.AspNetCore.Mvc;

namespace IxneDex.IBE.Blazor.Server.Controllers
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// Die Endpunkte unter /api/Allianz, die der AllianzService des Clients aufruft
    /// (Reiserücktrittsversicherung). Sie reichen an BestaetigungFunctions weiter.
    /// </summary>
    [Route("api/Allianz")]
    public class AllianzController : ControllerBase
    {
        // POST /api/Allianz/Stornoversicherung/{sHotelId}  Body: IBE
        // Die Tarife kommen in IBE.AllianzIBE zurück.
        [HttpPost("Stornoversicherung/{sHotelId}")]
        public ActionResult<IBE> Stornoversicherung(string sHotelId, [FromBody] IBE IBE_Temp)
        {
            IBE_Temp.AllianzIBE = new BestaetigungFunctions().Get_Tarife(IBE_Temp);
            return IBE_Temp;
        }

        // POST /api/Allianz/Stornoversicherung/Buchen/{sHotelId}  Body: IBE
        // Die Antwort der Buchung kommt in IBE.AllianzIBE.Elvia_InsuranceBookRS zurück.
        [HttpPost("Stornoversicherung/Buchen/{sHotelId}")]
        public ActionResult<IBE> StornoversicherungBuchen(string sHotelId, [FromBody] IBE IBE_Temp)
        {
            if (IBE_Temp.AllianzIBE != null)
            {
                IBE_Temp.AllianzIBE.Elvia_InsuranceBookRS = new BestaetigungFunctions().Set_Tarif(IBE_Temp);
            }
            return IBE_Temp;
        }
    }
}
