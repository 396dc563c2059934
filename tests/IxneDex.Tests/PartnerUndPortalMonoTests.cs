/*
 * Runs business-layer calls against the database on hotels the tests create themselves. It covers
 * master login checks, licence changes, joining and leaving a portal, portal search by dates and
 * by distance from a town, creating and saving channel mappings, and pushing a hotel's
 * availability to a partner over HTTP. Anlegen_Hotel and Anlegen_Kategorie create rows through the
 * admin functions. Setzen_Tage writes per-day values into the year-row day tables, and Ausfuehren
 * runs parameterised SQL for set-up, clean-up and checks. Hotel ids carry per-test prefixes, so
 * tests in the collection do not see each other's hotels.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Functions = IxneDex.BusinessLayer.Functions;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Connect.IxneDex.v1;
using IxneDex.BusinessLayer.Portal;
using Xunit;

namespace IxneDex.Tests
{
    /// <summary>
    /// The master login, licences, the portals, the channel managers' mappings and the Travelseller
    /// availability push, through the business layer's calls as the admin site and the jobs make them,
    /// on hotels of their own (h18b-...).
    /// </summary>
    [Collection("Database")]
    public class PartnerUndPortalMonoTests
    {
        /// <summary>
        /// Passed as the acting user name to every admin call in these tests.
        /// </summary>
        private const string sUser = "h18b";

        public PartnerUndPortalMonoTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        [Fact]
        public void MasterLogin_LizenzUndHotelportal()
        {
            // the master login: a login of this test's own, right and wrong
            string sPasswort = Guid.NewGuid().ToString("N");
            // A random password makes the login unique to this run; Ausfuehren binds the two
            // values to @P0 and @P1.
            Ausfuehren("insert MASTERLOGIN (BENUTZERNAME, PASSWORT) values (@P0, @P1)", "h18b-master", sPasswort);
            // The finally block deletes the login row even when an assertion fails, so no master
            // login is left in the shared database.
            try
            {
                Functions cls_Functions = new Functions();
                Assert.True(cls_Functions.Check_MasterLogin("h18b-master", sPasswort));
                Assert.False(cls_Functions.Check_MasterLogin("h18b-master", sPasswort + "x"));
                Assert.False(cls_Functions.Check_MasterLogin("h18b-andere", sPasswort));
                // The one-argument form is expected to accept the stored password alone and reject
                // an unknown one.
                Assert.True(cls_Functions.Check_MasterLogin(sPasswort));
                Assert.False(cls_Functions.Check_MasterLogin("falsch"));
            }
            finally
            {
                Ausfuehren("delete from MASTERLOGIN where BENUTZERNAME = @P0", "h18b-master");
            }

            // a new hotel's licences: the portal, no booking engine; then the administrator adds IBE V5
            const string sHotelId = "h18b-portal";
            Anlegen_Hotel(sHotelId, "Hotel Uferblick", "H18b-Hafen", false);
            Functions Functions_Temp = new Functions();
            Assert.True(Functions_Temp.Check_Lizenz(sHotelId, "PORTAL"));
            Assert.False(Functions_Temp.Check_Lizenz(sHotelId, "IBEV5"));

            LizenzFunctions cls_LizenzFunctions = new LizenzFunctions();
            // The licence is read, one flag is changed and the whole object is saved, so the other
            // flags keep the values they were read with.
            Lizenz Lizenz_Temp = cls_LizenzFunctions.Get_Lizenz(sHotelId, sUser);
            Lizenz_Temp.bIbeV5 = true;
            Assert.True(cls_LizenzFunctions.Update_Lizenz(Lizenz_Temp, sUser, ""));
            Assert.True(Functions_Temp.Check_Lizenz(sHotelId, "IBEV5"));
            // Setting bIbeV5 does not also grant the "IBE" licence key; the two are checked
            // separately.
            Assert.False(Functions_Temp.Check_Lizenz(sHotelId, "IBE"));

            // the hotel joins the portal Bodenseehotels with its link, and leaves it again
            HotelportalFunctions cls_HotelportalFunctions = new HotelportalFunctions();
            // This InsertOrUpdateData returns bool, whereas the price-tier one in AdminTests
            // returns an error text.
            Assert.True(cls_HotelportalFunctions.InsertOrUpdateData(new Hotelportal { sHotelId = sHotelId, sUser = sUser, bBodenseehotels = true, sLinkBodenseehotels = "https://uferblick.example/ibe" }));

            // The portal key is given in upper case with culture "de-DE". The returned Home
            // carries the hotel list L_HF and the town list L_Orte.
            Home Home_Temp = new HotelsFunctions().Get_HotellistePortal("BODENSEEHOTELS", "", "de-DE");
            BusinessLayer.Portal.Hotel Hotel_Temp = Assert.Single(Home_Temp.L_HF, o => o.sHotelId == sHotelId);
            Assert.Equal("Hotel Uferblick", Hotel_Temp.sHotelname);
            Assert.Equal("https://uferblick.example/ibe", Hotel_Temp.sLinkPortal);
            Assert.True(Hotel_Temp.bLizenzV5);
            Assert.False(Hotel_Temp.bAnfrage);
            Assert.Contains("H18b-Hafen", Home_Temp.L_Orte);

            // The second save uses the record read back from the store, with only the portal flag
            // cleared.
            Hotelportal Hotelportal_Temp = cls_HotelportalFunctions.Get_Hotelportal(sHotelId, sUser);
            Hotelportal_Temp.bBodenseehotels = false;
            Assert.True(cls_HotelportalFunctions.InsertOrUpdateData(Hotelportal_Temp));
            // A fresh query after the save must no longer list the hotel.
            Assert.DoesNotContain(new HotelsFunctions().Get_HotellistePortal("BODENSEEHOTELS", "", "de-DE").L_HF, o => o.sHotelId == sHotelId);
        }

        [Fact]
        public void Portalsuche_ListetDasHotelMitZimmernUndLaesstDasVolleAus()
        {
            // Arrival is 200 days ahead, and the search below covers three nights, Anreise to
            // Anreise+3.
            DateTime Anreise = DateTime.Today.AddDays(200);
            Anlegen_Hotel("h18b-frei", "Gasthof Seeblick", "H18b-Dorf", true);
            Anlegen_Hotel("h18b-voll", "Pension Volles Haus", "H18b-Dorf", true);
            Guid KategorieFrei = Anlegen_Kategorie("h18b-frei", "");
            Guid KategorieVoll = Anlegen_Kategorie("h18b-voll", "");
            // Both categories get 2 rooms on each of the three nights.
            Setzen_Tage("VERFUEGBARKEIT", "h18b-frei", KategorieFrei, Anreise, 3, 2);
            Setzen_Tage("VERFUEGBARKEIT", "h18b-voll", KategorieVoll, Anreise, 3, 2);
            // The full hotel's middle night is then set to 0, so one of its nights has no room.
            Setzen_Tage("VERFUEGBARKEIT", "h18b-voll", KategorieVoll, Anreise.AddDays(1), 1, 0);
            // Only the free hotel gets a price: 89 for two persons on each of the three nights.
            Setzen_Tage("PREISE", "h18b-frei", KategorieFrei, Anreise, 3, 89);

            // Dates go in as dd.MM.yyyy strings; the departure day itself is not a night, so the
            // nights searched are the three days set above.
            Home Home_Temp = new HotelsFunctions().Get_HotellisteSuche(new Home { sOrt = "H18b-Dorf", sAnreise = Anreise.ToString("dd.MM.yyyy"), sAbreise = Anreise.AddDays(3).ToString("dd.MM.yyyy") }, "");

            BusinessLayer.Portal.Hotel Hotel_Temp = Assert.Single(Home_Temp.L_HF);
            Assert.Equal("h18b-frei", Hotel_Temp.sHotelId);
            Assert.Equal("Gasthof Seeblick", Hotel_Temp.sHotelname);
            // dPreis must be 89, not the three-night sum of 267.
            Assert.Equal(89, Hotel_Temp.dPreis);
            Assert.False(Hotel_Temp.bAnfrage);
            Assert.Contains("H18b-Dorf", Home_Temp.L_Orte);
        }

        [Fact]
        public void Portalsuche_NachOrt_ListetDieHotelsImUmkreisVon20Km()
        {
            // two hotels with their coordinates as the administrator enters them: one 4 km from Hagnau, one
            // 22 km away; Hagnau is not in GPSDATEN
            Anlegen_Hotel("h22-nah", "Hotel Seeterrasse", "H22-Seeufer", true, "47.69419,9.27113");
            // sGps takes the coordinates as "latitude,longitude" text.
            Anlegen_Hotel("h22-fern", "Hotel Hinterland", "H22-Hinterland", true, "47.84,9.49");
            string sAnreise = DateTime.Today.AddDays(260).ToString("dd.MM.yyyy");
            string sAbreise = DateTime.Today.AddDays(262).ToString("dd.MM.yyyy");

            Home Home_Temp = new HotelsFunctions().Get_Hotelliste(new Home { sOrt = "Hagnau", sAnreise = sAnreise, sAbreise = sAbreise }, "");

            BusinessLayer.Portal.Hotel Hotel_Temp = Assert.Single(Home_Temp.L_HF, o => o.sHotelId == "h22-nah");
            // The 3 to 5 km range brackets the expected 4 km.
            Assert.InRange(Hotel_Temp.dEntfernung, 3, 5);
            Assert.DoesNotContain(Home_Temp.L_HF, o => o.sHotelId == "h22-fern");
            // Exactly one GPSDATEN row for Hagnau must exist, with a latitude starting 47.67;
            // Ausfuehren answers the count.
            Assert.Equal(1, Ausfuehren("select count(*) from GPSDATEN where ORT = @P0 and LATITUDE like '47.67%'", "Hagnau"));

            // a town that no list knows: kept without coordinates, so no hotel is near it
            Home_Temp = new HotelsFunctions().Get_Hotelliste(new Home { sOrt = "H22-Nirgendwo", sAnreise = sAnreise, sAbreise = sAbreise }, "");
            Assert.Empty(Home_Temp.L_HF);
            // Exactly one row is stored for the unknown town, with an empty latitude.
            Assert.Equal(1, Ausfuehren("select count(*) from GPSDATEN where ORT = @P0 and LATITUDE = ''", "H22-Nirgendwo"));

            // the start list without a town: the default town München, found under its German name, lists the
            // hotel in Garching, 14 km from its centre
            Anlegen_Hotel("h25-garching", "Hotel Isarauen", "H25-Vorort", true, "48.25,11.65");
            // An empty sOrt makes the list use its default town, and that town is written back
            // into Home_Temp.sOrt.
            Home_Temp = new HotelsFunctions().Get_Hotelliste(new Home { sOrt = "", sAnreise = sAnreise, sAbreise = sAbreise }, "");
            Assert.Equal("München", Home_Temp.sOrt);
            // The 12 to 16 km range brackets the expected 14 km.
            Assert.InRange(Assert.Single(Home_Temp.L_HF, o => o.sHotelId == "h25-garching").dEntfernung, 12, 16);
            Assert.Equal(1, Ausfuehren("select count(*) from GPSDATEN where ORT = @P0 and LATITUDE like '48.13%' and LONGITUDE like '11.57%'", "München"));
        }

        [Fact]
        public void Cultuzz_LegtDieZuordnungenAnUndSpeichertIhreCodes()
        {
            const string sHotelId = "h18b-cultuzz";
            // The category's own sMapping is left empty, so the channel code can only come from
            // the mapping row.
            Guid KategorieId = Anlegen_Kategorie(sHotelId, "");

            // opening the interface lists the category and creates its mapping row
            CultuzzFunctions cls_CultuzzFunctions = new CultuzzFunctions();
            // Get_Cultuzz lists one Mapping per category in L_K; the non-empty Id checked below
            // shows the mapping row exists after this read.
            Cultuzz Cultuzz_Temp = cls_CultuzzFunctions.Get_Cultuzz(sHotelId, sUser);
            Mapping Mapping_Temp = Assert.Single(Cultuzz_Temp.L_K);
            Assert.Equal(KategorieId, Mapping_Temp.KId);
            Assert.NotEqual(Guid.Empty, Mapping_Temp.Id);

            MappingFunctions cls_MappingFunctions = new MappingFunctions();
            // Get_MappingListe takes the hotel id, the system key and the account id as a string,
            // and must find only the row created by the read.
            Assert.Equal(Mapping_Temp.Id, Assert.Single(cls_MappingFunctions.Get_MappingListe(sHotelId, "CULTUZZ", Cultuzz_Temp.Id.ToString())).Id);

            // the administrator enters the hotel's id at Cultuzz and the room code, and saves
            Cultuzz_Temp.bAktiv = true;
            Cultuzz_Temp.sHotelIdCultuzz = "CZ-4711";
            Cultuzz_Temp.dAufpreis = 2.5;
            // Mapping_Temp is the element taken from Cultuzz_Temp.L_K, so the code set here is
            // saved together with the settings.
            Mapping_Temp.sMapSys = "DZ-CZ";
            Assert.True(cls_CultuzzFunctions.InsertOrUpdateData(Cultuzz_Temp, sUser));

            // The save must update the existing mapping row, not add a second one.
            Mapping Mapping_Gelesen = Assert.Single(cls_MappingFunctions.Get_MappingListe(sHotelId, "CULTUZZ", Cultuzz_Temp.Id.ToString()));
            Assert.Equal(KategorieId, Mapping_Gelesen.KId);
            Assert.Equal("DZ-CZ", Mapping_Gelesen.sMapSys);
            Cultuzz Cultuzz_Gelesen = cls_CultuzzFunctions.Get_Cultuzz(sHotelId, sUser);
            Assert.Equal("CZ-4711", Cultuzz_Gelesen.sHotelIdCultuzz);
            Assert.True(Cultuzz_Gelesen.bAktiv);
            Assert.Equal(2.5, Cultuzz_Gelesen.dAufpreis);
            Assert.Equal("DZ-CZ", Assert.Single(Cultuzz_Gelesen.L_K).sMapSys);
        }

        [Fact]
        public void HotelpartnerSendend_ErsteSpeicherungWirdWiederGelesen()
        {
            const string sHotelId = "i29g1-hotelpartner";
            var cls_HotelpartnerFunctions = new BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager.HotelpartnerFunctions();
            // This is the hotel's first save, with no earlier record; the stored password must
            // read back unchanged.
            Assert.True(cls_HotelpartnerFunctions.InsertOrUpdateData(new BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager.Hotelpartner { sHotelId = sHotelId, bAktiv = true, sKennwort = "i29g1-geheim" }, sUser));
            Assert.Equal("i29g1-geheim", cls_HotelpartnerFunctions.Get_Hotelpartner(sHotelId).sKennwort);
        }

        [Fact]
        public void Travelseller_SendetDieVerfuegbarkeitDesHotels()
        {
            const string sHotelId = "h18b-travelseller";
            Anlegen_Hotel(sHotelId, "Hotel Fernweh", "H18b-Stadt", true);
            // "DZ-TS" is the category's mapping code, which the pushed message must carry as
            // InvTypeCode.
            Guid KategorieId = Anlegen_Kategorie(sHotelId, "DZ-TS");
            // A day in the following year keeps all three days in the future and in one year row.
            DateTime Tag = new DateTime(DateTime.Today.Year + 1, 3, 10);
            Setzen_Tage("VERFUEGBARKEIT", sHotelId, KategorieId, Tag, 3, 4);

            DefaultInterfaceFunctions cls_DefaultInterfaceFunctions = new DefaultInterfaceFunctions();
            // The settings are read by system key, switched on, and given the partner's hotel
            // code, which the message must carry as HotelCode.
            DefaultInterface DefaultInterface_Temp = cls_DefaultInterfaceFunctions.Get_Settings(sHotelId, sUser, "TRAVELSELLER");
            DefaultInterface_Temp.bAktiv = true;
            DefaultInterface_Temp.sHotelIdSystem = "TS-4711";
            Assert.True(cls_DefaultInterfaceFunctions.InsertOrUpdateData(DefaultInterface_Temp, sUser, "TRAVELSELLER"));

            // the partner's listener on this machine takes the message and answers success
            TcpListener Port_Temp = new TcpListener(IPAddress.Loopback, 0);
            Port_Temp.Start();
            int iPort = ((IPEndPoint)Port_Temp.LocalEndpoint).Port;
            Port_Temp.Stop();
            string sLink = "http://127.0.0.1:" + iPort + "/travelseller/";
            string sNachricht;
            using (HttpListener HttpListener_Temp = new HttpListener())
            {
                // The prefix ends with a slash, which HttpListener requires.
                HttpListener_Temp.Prefixes.Add(sLink);
                HttpListener_Temp.Start();
                // On a pool thread, the task takes exactly one request, answers it with a success
                // document and returns the request body, while the test thread makes the send
                // call.
                Task<string> Task_Empfang = Task.Run(() =>
                {
                    HttpListenerContext Context_Temp = HttpListener_Temp.GetContext();
                    string sText = new StreamReader(Context_Temp.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    byte[] Antwort = Encoding.UTF8.GetBytes("<OTA_HotelInvCountNotifRS><Success/></OTA_HotelInvCountNotifRS>");
                    Context_Temp.Response.ContentType = "text/xml";
                    Context_Temp.Response.OutputStream.Write(Antwort, 0, Antwort.Length);
                    Context_Temp.Response.Close();
                    return sText;
                });

                // The push is sent to the local prefix with the given user and password.
                new OTA_HotelInvCountNotifRQFunctions().Send_DatenKomplett(sHotelId, "TRAVELSELLER", sLink, "ts-user", "ts-passwort");

                // The task gets up to 10 seconds; if no request arrives in time, the assert fails
                // with this message.
                Assert.True(Task_Empfang.Wait(10000), "no message reached the listener");
                sNachricht = Task_Empfang.Result;
            }

            XElement Nachricht = XDocument.Parse(sNachricht).Root;
            Assert.Equal("OTA_HotelInvCountNotifRQ", Nachricht.Name.LocalName);
            // Element lookups use names without a namespace, so they match only if the message has
            // no default namespace.
            XElement Inventories = Nachricht.Element("Inventories");
            Assert.Equal("TS-4711", (string)Inventories.Attribute("HotelCode"));
            // the three days with 4 rooms, as one range of the category's code
            XElement Inventory = Assert.Single(Inventories.Elements("Inventory"), o => (int)o.Element("InvCounts").Element("InvCount").Attribute("Count") > 0);
            XElement Status = Inventory.Element("StatusApplicationControl");
            Assert.Equal("DZ-TS", (string)Status.Attribute("InvTypeCode"));
            Assert.Equal(Tag.ToString("yyyy-MM-dd"), (string)Status.Attribute("Start"));
            // Start is Tag and End is Tag+2, so the three days are sent as one inclusive range.
            Assert.Equal(Tag.AddDays(2).ToString("yyyy-MM-dd"), (string)Status.Attribute("End"));
            Assert.Equal(4, (int)Inventory.Element("InvCounts").Element("InvCount").Attribute("Count"));
        }

        /// <summary>A hotel as the master administrator creates it (its town's coordinates come from the
        /// geocoding service, stubs/Geodaten, which knows no made-up town), its coordinates when given, and
        /// its licences, with or without the booking engine.</summary>
        private static void Anlegen_Hotel(string sHotelId, string sHotelname, string sOrt, bool bIbe, string sGps = "")
        {
            // The coordinates are empty unless sGps is given; the address, phone and website are
            // fixed values.
            Assert.True(new AllgemeinFunctions().Insert_Allgemein(sHotelId, sHotelname, "Geheim-123", "Uferweg 1", "88000", sOrt, sGps, "hotel@" + sHotelId + ".example",
                Allgemein.EnumLand.Deutschland, sUser, false, "https://" + sHotelId + ".example", "+49 7541 1"));
            // bIbe decides whether the licence includes the booking engine.
            Assert.True(new LizenzFunctions().Insert_Lizenz(sHotelId, sUser, bIbe));
        }

        private static Guid Anlegen_Kategorie(string sHotelId, string sMapping)
        {
            // iAnzZimmer is 4 rooms; sMapping is the category's code as other systems know it.
            Kategorie Kategorie_Temp = new Kategorie { sHotelId = sHotelId, sBezDe = "Doppelzimmer", sMapping = sMapping, iMin = 1, iStd = 2, iMax = 2, iAnzZimmer = 4 };
            Assert.True(new KategorieFunctions().Insert_Kategorie(Kategorie_Temp, sUser));
            // Id is read after the insert, which fills it in on the object.
            return Kategorie_Temp.Id;
        }

        /// <summary>Sets iNaechte days from Datum in a day table (VERFUEGBARKEIT, or PREISE as the price
        /// of PREISTYP 0 for two persons) of the category, one row per year.</summary>
        private static void Setzen_Tage(string sTabelle, string sHotelId, Guid KategorieId, DateTime Datum, int iNaechte, int iWert)
        {
            // For PREISE, the row key also includes PREISTYP 0 and PERSONENANZAHL 2; for
            // VERFUEGBARKEIT, hotel, category and year are enough.
            string sPreis = sTabelle == "PREISE" ? " and PREISTYP = 0 and PERSONENANZAHL = 2" : "";
            // Each of the iNaechte days is written on its own, so a span that crosses the year end
            // lands in two year rows, for example the last two days of one year and day 1 of the
            // next.
            for (DateTime Tag = Datum; Tag < Datum.AddDays(iNaechte); Tag = Tag.AddDays(1))
            {
                string sZeile = " from " + sTabelle + " where HOTEL_ID = @P0 and KATEGORIE_ID = @P1 and JAHR = @P2" + sPreis;
                // The year row is created only when missing, so later days and later calls update
                // the same row.
                if (Ausfuehren("select count(*)" + sZeile, sHotelId, KategorieId, Tag.Year) == 0)
                {
                    // P0 is the hotel, P1 the category, P2 the year and P3 the new row id.
                    Ausfuehren("insert " + sTabelle + " (ID, HOTEL_ID, KATEGORIE_ID, JAHR" + (sPreis == "" ? "" : ", PREISTYP, PERSONENANZAHL") + ") values (@P3, @P0, @P1, @P2" + (sPreis == "" ? "" : ", 0, 2") + ")", sHotelId, KategorieId, Tag.Year, Guid.NewGuid());
                }
                // The column is TAG plus the three-digit day of the year, so day 69 becomes
                // TAG069. The where part is cut out of sZeile, and this time P3 carries the value
                // instead of an id.
                Ausfuehren("update " + sTabelle + " set TAG" + Tag.DayOfYear.ToString("000") + " = @P3" + sZeile.Substring(sZeile.IndexOf(" where")), sHotelId, KategorieId, Tag.Year, iWert);
            }
        }

        /// <summary>Runs one statement with its values as @P0, @P1, ...; answers the first column of the first row (a count).</summary>
        private static int Ausfuehren(string sSql, params object[] Werte)
        {
            // Each call opens its own connection from the DefaultConnection string, separate from
            // SqlFunctions.
            using (SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString))
            {
                sqlConnection.Open();
                SqlCommand sqlCommand = new SqlCommand(sSql, sqlConnection);
                for (int i = 0; i < Werte.Length; i++)
                {
                    // AddWithValue takes the SQL type from each value's CLR type, such as string,
                    // Guid or int.
                    sqlCommand.Parameters.AddWithValue("@P" + i, Werte[i]);
                }
                // ExecuteScalar gives null for statements with no result set, such as insert,
                // update and delete, so those answer 0; for a count query this is the count.
                return Convert.ToInt32(sqlCommand.ExecuteScalar() ?? 0);
            }
        }
    }
}
