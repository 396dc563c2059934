using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Interfaces
{
    using IxneDex.BusinessLayer.IBE.V5;

    /// <summary>
    /// Client contract for the Allianz travel insurance offered on the confirmation page: the
    /// offer (tariffs) for a saved booking and the booking of the chosen tariff.
    /// </summary>
    public interface IAllianzService
    {
        Task<ActionResult<IBE>> Get_Stornoversicherung(IBE IBE_Temp, string sHotelId);
        Task<ActionResult<IBE>> Set_Stornoversicherung(IBE IBE_Temp, string sHotelId);
    }
}
