using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.IBE.Blazor.Client.Services;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client
{
    /// <summary>
    /// Start of the booking engine in the browser. The root component is Shared.App (not a class
    /// App in this namespace, which would hide Resources.App from the pages that write the bare
    /// name App).
    /// </summary>
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<Shared.App>("#app");

            // The services call the server's /api routes with relative paths, so the client
            // talks to the host it was loaded from.
            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
            builder.Services.AddScoped<IHomeService, HomeService>();
            builder.Services.AddScoped<IAllianzService, AllianzService>();
            builder.Services.AddScoped<IAdyenService, AdyenService>();
            builder.Services.AddScoped<IJSHelper, JSHelper>();
            builder.Services.AddLocalization();

            // The product runs in German: numbers and dates are formatted as de-DE.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");

            await builder.Build().RunAsync();
        }
    }
}
