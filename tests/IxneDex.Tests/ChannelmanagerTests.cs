/*
 * Sends an inbound availability notification (an OTA_HotelAvailNotifRQ document) through
 * Save_Verfuegbarkeiten and checks both the reply text and the per-day availability it stores.
 * Insert_HotelMitSiteminder seeds a hotel, a licence row, an interface account, a category and the
 * mapping code "DZ" in one statement list. Get_Anfrage builds a request that names that code, and
 * Get_Verfuegbarkeit reads back a single day's value. A hotel whose licence flag is set gets a
 * success reply and stored counts; one without the flag gets an error code and nothing is stored.
 * A last test feeds an empty reservation reply to a separate reader and passes if no exception is
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder;
using IxneDex.Database;
using Xunit;

namespace IxneDex.Tests
{
    [Collection("Database")]
    public class ChannelmanagerTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own SqlFunctions
        /// instance.
        /// </summary>
        private readonly SqlFunctions cls_SqlFunctions = new SqlFunctions();
        private readonly List<Systeme> List_Systeme = new List<Systeme> { new Systeme { sRequestorId = "siteminder", sPasswort = "geheim" } };

        public ChannelmanagerTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        // A hotel with the siteminder interface (licence, account) and one category mapped to the channel's code "DZ"
        private Guid Insert_HotelMitSiteminder(string sHotelId, bool bLizenz)
        {
            // AccountId ties the mapping row to the interface account row. KategorieId ties it to
            // the category, and is returned so the test can read that category's days.
            Guid AccountId = Guid.NewGuid();
            Guid KategorieId = Guid.NewGuid();
            // All five inserts go through one Save_DataListToDatabase call, with values
            // concatenated into the SQL text; bLizenz is written as "True" or "False", as
            // bool.ToString() gives them.
            cls_SqlFunctions.Save_DataListToDatabase(new List<string>
            {
                "insert HOTEL (ID, HOTEL_ID, GELOESCHT) values ('" + Guid.NewGuid() + "', '" + sHotelId + "', 'False')",
                "insert LIZENZEN (ID, HOTEL_ID, SITEMINDER) values ('" + Guid.NewGuid() + "', '" + sHotelId + "', '" + bLizenz + "')",
                "insert SCHNITTSTELLE_SITEMINDER (ID, HOTEL_ID, AKTIV) values ('" + AccountId + "', '" + sHotelId + "', 'True')",
                "insert KATEGORIE (ID, HOTEL_ID) values ('" + KategorieId + "', '" + sHotelId + "')",
                "insert MAPPINGCODES (ID, ACCOUNT_ID, HOTEL_ID, KATEGORIE_ID, SYSTEM, MAPPING) values ('" + Guid.NewGuid() + "', '" + AccountId + "', '" + sHotelId + "', '" + KategorieId + "', 'SITEMINDER', 'DZ')"
            });
            return KategorieId;
        }

        /// <summary>
        /// InvTypeCode is fixed to "DZ", the code mapped in Insert_HotelMitSiteminder. Start and
        /// End are written as yyyy-MM-dd, and the tests read them as an inclusive range.
        /// </summary>
        private static string Get_Anfrage(string sHotelId, DateTime dtStart, DateTime dtEnde, string sVerfuegbarkeit)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                   "<OTA_HotelAvailNotifRQ xmlns=\"http://www.opentravel.org/OTA/2003/05\" EchoToken=\"e1\" TimeStamp=\"" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "\" Version=\"1.0\">" +
                   "<AvailStatusMessages HotelCode=\"" + sHotelId + "\">" +
                   "<AvailStatusMessage BookingLimit=\"" + sVerfuegbarkeit + "\">" +
                   "<StatusApplicationControl Start=\"" + dtStart.ToString("yyyy-MM-dd") + "\" End=\"" + dtEnde.ToString("yyyy-MM-dd") + "\" InvTypeCode=\"DZ\"/>" +
                   "</AvailStatusMessage>" +
                   "</AvailStatusMessages>" +
                   "</OTA_HotelAvailNotifRQ>";
        }

        private int? Get_Verfuegbarkeit(string sHotelId, Guid KategorieId, DateTime dtDatum)
        {
            // VERFUEGBARKEIT has one row per hotel, category and year, with one column per day
            // named TAG plus the three-digit day of the year. For example, day 41 reads column
            // TAG041.
            DataTable dt = cls_SqlFunctions.Get_DataFromDatabase("select TAG" + dtDatum.DayOfYear.ToString().PadLeft(3, '0') + " as TAG from VERFUEGBARKEIT where HOTEL_ID='" + sHotelId + "' and KATEGORIE_ID='" + KategorieId + "' and JAHR='" + dtDatum.Year + "'");
            // A missing year row and a NULL in the day's column both mean nothing was stored, and
            // both map to null.
            if (dt.Rows.Count == 0 || dt.Rows[0]["TAG"] == DBNull.Value) return null;
            return Convert.ToInt32(dt.Rows[0]["TAG"]);
        }

        [Fact]
        public void SiteminderAvailability_IsSavedPerDayForTheMappedCategory()
        {
            Guid KategorieId = Insert_HotelMitSiteminder("wssiteminder", true);
            DateTime dtStart = DateTime.Today.AddDays(10);
            string sHotelId = "";

            // Start to start+2 with BookingLimit 5 covers three days.
            string sAntwort = new OTA_HotelAvailNotifRQFunctions().Save_Verfuegbarkeiten(ref sHotelId, List_Systeme, Get_Anfrage("wssiteminder", dtStart, dtStart.AddDays(2), "5"));

            Assert.Equal("wssiteminder", sHotelId);
            Assert.Contains("<Success", sAntwort);
            Assert.DoesNotContain("<Error", sAntwort);
            Assert.Contains("<wsse:Username>siteminder</wsse:Username>", sAntwort);
            // i runs from 0 to 2, so both the Start and the End day must hold 5.
            for (int i = 0; i <= 2; i++)
            {
                Assert.Equal(5, Get_Verfuegbarkeit("wssiteminder", KategorieId, dtStart.AddDays(i)));
            }
            // the days around the period stay untouched
            Assert.Null(Get_Verfuegbarkeit("wssiteminder", KategorieId, dtStart.AddDays(3)));
        }

        [Fact]
        public void SiteminderAvailability_WithoutLicence_IsRefusedAndNothingSaved()
        {
            // bLizenz false writes 'False' into the licence row, while the interface account and
            // mapping are still active, so only the licence can cause the refusal.
            Guid KategorieId = Insert_HotelMitSiteminder("wsohnelizenz", false);
            DateTime dtStart = DateTime.Today.AddDays(10);
            string sHotelId = "";

            string sAntwort = new OTA_HotelAvailNotifRQFunctions().Save_Verfuegbarkeiten(ref sHotelId, List_Systeme, Get_Anfrage("wsohnelizenz", dtStart, dtStart, "5"));

            // The refusal is recognised by this error code attribute in the reply.
            Assert.Contains("Code=\"180\"", sAntwort);
            Assert.DoesNotContain("<Success", sAntwort);
            // The refused request must not have created a year row or a value for the day.
            Assert.Null(Get_Verfuegbarkeit("wsohnelizenz", KategorieId, dtStart));
        }

        [Fact]
        public void CultuzzReservations_ReplyIsRead()
        {
            // building the reply's serializer threw before any reservation was read; an empty list stores and confirms nothing
            new IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz.OTA_ResRetrieveRSFunctions().Save_Reservierungen("i29g5-cz",
                "<OTA_ResRetrieveRS xmlns=\"http://www.opentravel.org/OTA/2003/05\"><Success/><ReservationsList/></OTA_ResRetrieveRS>");
        }
    }
}
