using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Localization;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace IxneDex.IBE.Blazor.Server
{
    /// <summary>
    /// Der Start der Buchungsmaschine (IBE): liefert den WebAssembly-Client aus und beantwortet die
    /// Aufrufe seiner Services unter /api/Home, /api/Allianz und /api/Adyen, die jeweils an den
    /// Business Layer (IxneDex.BusinessLayer.IBE.V5) weitergeben.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Das Produkt läuft in Deutsch: Datumswerte reisen als dd.MM.yyyy und werden im Business
            // Layer mit Convert.ToDateTime gelesen.
            CultureInfo Culture_Temp = new CultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentCulture = Culture_Temp;
            CultureInfo.DefaultThreadCurrentUICulture = Culture_Temp;
            CultureInfo.CurrentCulture = Culture_Temp;
            CultureInfo.CurrentUICulture = Culture_Temp;

            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);

            // Ohne --urls bzw. ASPNETCORE_URLS auf diesem Rechner unter Port 5080
            if (string.IsNullOrWhiteSpace(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }
            // Die Dateien des Clients (wwwroot und _framework) auch außerhalb von Development aus
            // den Build-Ausgaben liefern
            builder.WebHost.UseStaticWebAssets();

            // Die IBE-Klassen des Business Layers werden mit Newtonsoft.Json (de)serialisiert, so wie
            // der Client die Antworten liest; die Namen bleiben, wie sie im Business Layer stehen.
            builder.Services.AddControllers().AddNewtonsoftJson(options =>
            {
                options.SerializerSettings.ContractResolver = new DefaultContractResolver();
                options.SerializerSettings.ObjectCreationHandling = ObjectCreationHandling.Replace;
                options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            });

            WebApplication app = builder.Build();

            // Datenbankschema auf den aktuellen Stand bringen
            new IxneDex.Database.SqlSchema().CheckDbVersion();

            app.UseRequestLocalization(new RequestLocalizationOptions
            {
                DefaultRequestCulture = new RequestCulture(Culture_Temp),
                SupportedCultures = new[] { Culture_Temp },
                SupportedUICultures = new[] { Culture_Temp }
            });

            app.UseBlazorFrameworkFiles();
            app.UseStaticFiles();

            app.MapControllers();
            app.MapFallbackToFile("index.html");

            app.Run();
        }
    }
}
