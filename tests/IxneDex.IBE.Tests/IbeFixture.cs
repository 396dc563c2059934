using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Bunit;
using IxneDex.IBE.Blazor.Client.Interfaces;
using IxneDex.IBE.Blazor.Client.Services;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace IxneDex.IBE.Tests
{
    /// <summary>
    /// The IBE server (005) in the test process, on the database behind DefaultConnection (the SQL
    /// Server stand-in that test.sh starts): creating the client runs the server's Program, which sets
    /// de-DE and brings the schema up to date; then tests/demo-hotel.sql is loaded once, unless its
    /// hotel is there already. HomeService is the client's own service (003) on the server's routes.
    /// </summary>
    public class IbeFixture : IDisposable
    {
        public const string sHotelId = "demo";
        public static readonly Guid DoppelzimmerId = new Guid("d3000000-0000-4000-8000-0000000000a1");
        public static readonly Guid JuniorSuiteId = new Guid("d3000000-0000-4000-8000-0000000000a2");
        public static readonly Guid KinderpreisstufeId = new Guid("d3000000-0000-4000-8000-0000000000c1");
        public static readonly Guid ArrangementId = new Guid("d3000000-0000-4000-8000-0000000000b1");

        public WebApplicationFactory<IxneDex.IBE.Blazor.Server.Program> Factory { get; }
        public HttpClient Client { get; }
        public HomeService HomeService { get; }

        public IbeFixture()
        {
            Deutsch();
            Factory = new WebApplicationFactory<IxneDex.IBE.Blazor.Server.Program>();
            Client = Factory.CreateClient();
            Laden_DemoHotel();
            HomeService = new HomeService(Client);
        }

        public static void Deutsch()
        {
            CultureInfo Culture_Temp = new CultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentCulture = Culture_Temp;
            CultureInfo.DefaultThreadCurrentUICulture = Culture_Temp;
            Thread.CurrentThread.CurrentCulture = Culture_Temp;
            Thread.CurrentThread.CurrentUICulture = Culture_Temp;
        }

        /// <summary>The repository's root (where test.sh is), above the test's output folder.</summary>
        public static string sRepository
        {
            get
            {
                DirectoryInfo Dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (Dir != null && !File.Exists(Path.Combine(Dir.FullName, "test.sh")))
                {
                    Dir = Dir.Parent;
                }
                return Dir.FullName;
            }
        }

        /// <summary>
        /// A bUnit context for the client's pages (003): its services wired as the client's Program.cs
        /// wires them, on an HttpClient to the server in the test process; JS calls answer nothing.
        /// </summary>
        public BunitContext Create_BunitContext()
        {
            BunitContext Context = new BunitContext();
            Context.Services.AddScoped(sp => Factory.CreateClient());
            Context.Services.AddScoped<IHomeService, HomeService>();
            Context.Services.AddScoped<IAllianzService, AllianzService>();
            Context.Services.AddScoped<IAdyenService, AdyenService>();
            Context.Services.AddScoped<IJSHelper, JSHelper>();
            Context.Services.AddLocalization();
            Context.JSInterop.Mode = JSRuntimeMode.Loose;
            Context.JSInterop.Setup<string>("Helper.getCulture").SetResult("de-DE");
            return Context;
        }

        public static SqlConnection Open_Verbindung()
        {
            SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString);
            sqlConnection.Open();
            return sqlConnection;
        }

        /// <summary>Loads tests/demo-hotel.sql batch by batch (batches end at a line GO) when HOTEL has no row for it.</summary>
        private static void Laden_DemoHotel()
        {
            using (SqlConnection sqlConnection = Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("select count(*) from HOTEL where HOTEL_ID = @HOTEL_ID", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", sHotelId);
                if (Convert.ToInt32(sqlCommand.ExecuteScalar()) > 0)
                {
                    return;
                }
                string sSkript = File.ReadAllText(Path.Combine(sRepository, "tests", "demo-hotel.sql"));
                foreach (string sBatch in Regex.Split(sSkript, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (sBatch.Trim() != "")
                    {
                        new SqlCommand(sBatch, sqlConnection).ExecuteNonQuery();
                    }
                }
            }
        }

        public void Dispose()
        {
            Client.Dispose();
            Factory.Dispose();
        }
    }

    [CollectionDefinition("IBE")]
    public class IbeCollection : ICollectionFixture<IbeFixture>
    {
    }
}
