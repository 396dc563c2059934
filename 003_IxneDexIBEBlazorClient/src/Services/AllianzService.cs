/*
 * Client-side service that posts an IBE object as JSON to server endpoints keyed by hotel id and
 * returns the IBE object the server sends back. Both methods follow the same path: they POST, read
 * the body as a string, deserialize it with Newtonsoft.Json, and on any exception log the error
 * through Functions before rethrowing.
 */
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;

using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;

using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Services
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    public class AllianzService : IAllianzService
    {
        private readonly HttpClient httpClient;

        public AllianzService(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<ActionResult<IBE>> Get_Stornoversicherung(IBE IBE_Temp, string sHotelId)
        {
            try
            {
                // The hotel id becomes the last path segment, so "H1" yields
                // "/api/Allianz/Stornoversicherung/H1".
                var response = await httpClient.PostAsJsonAsync("/api/Allianz/Stornoversicherung/" + sHotelId, IBE_Temp);
                var responseContent = await response.Content.ReadAsStringAsync();
                // Reassigning the parameter only changes the local reference, so the caller's
                // original object is left as it was.
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(responseContent);
                return IBE_Temp;
            }
            catch (System.Exception exp)
            {
                Functions Functions = new Functions();
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // A bare throw keeps the original stack trace, so callers still see the failure
                // after it is logged.
                throw;
            }
        }

        public async Task<ActionResult<IBE>> Set_Stornoversicherung(IBE IBE_Temp, string sHotelId)
        {
            try
            {
                // Same flow as Get_Stornoversicherung, but it targets the Buchen sub-path.
                var response = await httpClient.PostAsJsonAsync("/api/Allianz/Stornoversicherung/Buchen/" + sHotelId, IBE_Temp);
                var responseContent = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(responseContent);
                return IBE_Temp;
            }
            catch (System.Exception exp)
            {
                Functions Functions = new Functions();
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }
    }
}
