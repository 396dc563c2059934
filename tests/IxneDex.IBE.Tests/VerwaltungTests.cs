using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using IxneDex.BusinessLayer.IBE.V5;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// The hotel's administration (001 Admin) as the admin site calls it, seen where the guest sees
    /// it: in the booking engine's offer and booking. Every stay date and every rule set here lies
    /// between DateTime.Today+120 and +179, each test on its own nights.
    /// </summary>
    [Collection("IBE")]
    public class VerwaltungTests
    {
        private readonly IbeFixture f;

        public VerwaltungTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public async Task Buchung_MitExtraleistungenGeschenkUndWunsch()
        {
            // the demo hotel's extras, gifts and wishes in the Extraleistung step; the guest takes
            // one of each extra, a gift and a wish (ZusatzleistungListe.ChangeMenge, ToggleGeschenk, ToggleWunsch)
            double dExtraleistungen = 0;
            IBE IBE_Temp = await BuchungTests.Buchen(f.HomeService, DateTime.Today.AddDays(120), 2, Einheit =>
            {
                Assert.Equal(new[] { "Wellness-Eintritt", "Parkplatz" }, Einheit.List_Extraleistungen.Select(o => o.sBezeichnung));
                Assert.Equal(new[] { "Flasche Sekt", "Pralinen" }, Einheit.List_Geschenke.Select(o => o.sBezeichnung));
                Assert.Equal(new[] { "Ruhiges Zimmer", "Späte Anreise" }, Einheit.List_Wuensche.Select(o => o.sBezeichnung));
                // 15 per person for two adults, 8 per room and night for two nights
                Assert.Equal(new[] { 30.0, 16.0 }, Einheit.List_Extraleistungen.Select(o => o.dPreis));
                foreach (Extraleistung Extraleistung_Temp in Einheit.List_Extraleistungen)
                {
                    Extraleistung_Temp.iMenge = 1;
                }
                dExtraleistungen = Einheit.List_Extraleistungen.Sum(o => o.dPreis);
                Einheit.List_Geschenke[1].bAktiv = true;
                Einheit.GeschenkId = Einheit.List_Geschenke[1].Id;
                Einheit.List_Wuensche[0].bAktiv = true;
                Einheit.WunschId = Einheit.List_Wuensche[0].Id;
            });
            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));

            // the saved booking holds the extras with their prices, the gift, the wish and the extras' total
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                Guid ReservierungId = (Guid)Abfrage(sqlConnection, "select ID from RESERVIERUNG where HOTEL_ID = @HOTEL_ID and RESERVIERUNGSNUMMER = @NR", IBE_Temp.sReservierungsNr);
                Assert.Equal(dExtraleistungen, Convert.ToDouble(Abfrage(sqlConnection, "select GESAMTPREIS_EXTRALEISTUNG from RESERVIERUNG where ID = @ID", ReservierungId)));
                Assert.Equal(new[] { "Wellness-Eintritt 1 30", "Parkplatz 1 16" }, Zeilen(sqlConnection,
                    "select BEZEICHNUNG_DEUTSCH, RESERVIERUNG_EXTRALEISTUNG.ANZAHL, RESERVIERUNG_EXTRALEISTUNG.PREIS from RESERVIERUNG_EXTRALEISTUNG join EXTRALEISTUNG on EXTRALEISTUNG.ID = EXTRALEISTUNG_ID where RESERVIERUNG_ID = @ID order by SORTIERUNG", ReservierungId));
                Assert.Equal("Pralinen", Abfrage(sqlConnection, "select BEZEICHNUNG_DEUTSCH from RESERVIERUNG_GESCHENK join GESCHENK on GESCHENK.ID = GESCHENK_ID where RESERVIERUNG_ID = @ID", ReservierungId));
                Assert.Equal("Ruhiges Zimmer", Abfrage(sqlConnection, "select BEZEICHNUNG_DEUTSCH from RESERVIERUNG_WUNSCH join WUNSCH on WUNSCH.ID = WUNSCH_ID where RESERVIERUNG_ID = @ID", ReservierungId));
            }
        }

        /// <summary>The first value of sSql with @HOTEL_ID the demo hotel and @NR or @ID the given value.</summary>
        private static object Abfrage(SqlConnection sqlConnection, string sSql, object Wert)
        {
            return Befehl(sqlConnection, sSql, Wert).ExecuteScalar();
        }

        /// <summary>The rows of sSql (parameters as Abfrage), each as its values joined by blanks (numbers in invariant form).</summary>
        private static List<string> Zeilen(SqlConnection sqlConnection, string sSql, object Wert)
        {
            List<string> List_Zeilen = new List<string>();
            using (SqlDataReader Reader = Befehl(sqlConnection, sSql, Wert).ExecuteReader())
            {
                while (Reader.Read())
                {
                    List_Zeilen.Add(string.Join(" ", Enumerable.Range(0, Reader.FieldCount).Select(i => Reader.GetValue(i) is decimal d ? ((double)d).ToString(System.Globalization.CultureInfo.InvariantCulture) : Reader.GetValue(i).ToString())));
                }
            }
            return List_Zeilen;
        }

        private static SqlCommand Befehl(SqlConnection sqlConnection, string sSql, object Wert)
        {
            SqlCommand sqlCommand = new SqlCommand(sSql, sqlConnection);
            sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
            sqlCommand.Parameters.AddWithValue(Wert is Guid ? "@ID" : "@NR", Wert);
            return sqlCommand;
        }
    }
}
