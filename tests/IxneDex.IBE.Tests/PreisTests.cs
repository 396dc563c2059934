using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using IxneDex.BusinessLayer.IBE.V5;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// BuchbareZimmerFunctions.Get_BuchbareZimmer (001, issue 5) prices a stay from the demo hotel's
    /// data: each total must be the sum of the nightly prices that demo-hotel.sql put into PREISE and
    /// ARRANGEMENT_PREISE for those nights and that occupancy, read here straight from the tables.
    /// The stay runs over New Year where the calendar allows, so two year rows are read.
    /// </summary>
    [Collection("IBE")]
    public class PreisTests
    {
        public PreisTests(IbeFixture Fixture)
        {
            IbeFixture.Deutsch();
        }

        [Fact]
        public void Get_BuchbareZimmer_PreistDenAufenthaltAusDenTagespreisen()
        {
            int iJahr = DateTime.Today.Year;
            DateTime Anreise = DateTime.Today < new DateTime(iJahr, 12, 30) ? new DateTime(iJahr, 12, 30) : DateTime.Today.AddDays(1);
            DateTime Abreise = Anreise.AddDays(3);
            IBE IBE_Temp = new IBE
            {
                sHotelId = IbeFixture.sHotelId,
                sSprache = "de-DE",
                Anreise = Anreise,
                Abreise = Abreise,
                List_BuchbareZimmer = new List<BuchbareZimmer>
                {
                    new BuchbareZimmer { bAktiv = true, iAnzahlErwachsene = 2, iAnzahlKinder = 1, iAlterKind1 = 5 }
                }
            };

            IBE_Temp = new BuchbareZimmerFunctions().Get_BuchbareZimmer(IBE_Temp, "", "", "", false);

            List<Zimmer> List_Zimmer = IBE_Temp.List_BuchbareZimmer[0].List_Zimmer;
            Assert.Equal(3, IBE_Temp.iAnzahlNaechte);
            Assert.Equal(3, IBE_Temp.iGesamtErwachsene + IBE_Temp.iGesamtKinder);

            // Doppelzimmer Classic, priced per person: the price for two adults plus the child's price, each night
            Zimmer Doppelzimmer = List_Zimmer.Single(o => o.Id == IbeFixture.DoppelzimmerId);
            Assert.Equal(Naechte(Anreise, Abreise).Min(o => (int)Wert("VERFUEGBARKEIT", IbeFixture.DoppelzimmerId, o, null, null)), Doppelzimmer.iVerfuegbarkeit);
            double dErwartet = Naechte(Anreise, Abreise).Sum(o => Preis("PREISE", IbeFixture.DoppelzimmerId, o, 0, 2) + Preis("PREISE", IbeFixture.DoppelzimmerId, o, 1, 0));
            Assert.Equal(dErwartet, Uebernachtung(Doppelzimmer).dGesamtpreis, 2);
            Assert.Equal(3, Uebernachtung(Doppelzimmer).List_Preise.Count);

            // Junior Suite, priced per room (PERSONENANZAHL -1), plus the child's price
            Zimmer JuniorSuite = List_Zimmer.Single(o => o.Id == IbeFixture.JuniorSuiteId);
            dErwartet = Naechte(Anreise, Abreise).Sum(o => Preis("PREISE", IbeFixture.JuniorSuiteId, o, 0, -1) + Preis("PREISE", IbeFixture.JuniorSuiteId, o, 1, 0));
            Assert.Equal(dErwartet, Uebernachtung(JuniorSuite).dGesamtpreis, 2);

            // the arrangement (2 nights) with one extra night: its price on the arrival day, then the
            // extension price of the third night, for the adults and for the child
            Raten Arrangement = Doppelzimmer.List_RatenArrangement.Single(o => o.ArrangementId == IbeFixture.ArrangementId).List_Raten[0];
            dErwartet = Preis("ARRANGEMENT_PREISE", IbeFixture.DoppelzimmerId, Anreise, 0, 2) + Preis("ARRANGEMENT_PREISE", IbeFixture.DoppelzimmerId, Anreise, 1, 0)
                + Preis("ARRANGEMENT_PREISE", IbeFixture.DoppelzimmerId, Anreise.AddDays(2), 2, 2) + Preis("ARRANGEMENT_PREISE", IbeFixture.DoppelzimmerId, Anreise.AddDays(2), 3, 0);
            Assert.Equal(dErwartet, Arrangement.dGesamtpreis, 2);
        }

        private static Raten Uebernachtung(Zimmer Zimmer_Temp)
        {
            return Zimmer_Temp.List_RatenArrangement.Single(o => o.ArrangementId == Guid.Empty && o.VerpflegungId == Guid.Empty).List_Raten[0];
        }

        private static IEnumerable<DateTime> Naechte(DateTime Anreise, DateTime Abreise)
        {
            for (DateTime Datum = Anreise; Datum < Abreise; Datum = Datum.AddDays(1))
            {
                yield return Datum;
            }
        }

        /// <summary>The price of one night in a day table: the row of its year, type and persons (children: PERSONENANZAHL 0).</summary>
        private static double Preis(string sTabelle, Guid KategorieId, DateTime Datum, int iPreistyp, int iPersonen)
        {
            return Wert(sTabelle, KategorieId, Datum, iPreistyp, iPersonen);
        }

        /// <summary>Column TAGnnn of the day in the category's row of its year in a day table.</summary>
        private static double Wert(string sTabelle, Guid KategorieId, DateTime Datum, int? iPreistyp, int? iPersonen)
        {
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("select TAG" + Datum.DayOfYear.ToString("000") + " from " + sTabelle +
                    " where HOTEL_ID = @HOTEL_ID and KATEGORIE_ID = @KATEGORIE_ID and JAHR = @JAHR" +
                    (iPreistyp.HasValue ? " and PREISTYP = @PREISTYP and PERSONENANZAHL = @PERSONEN" : ""), sqlConnection);
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
                sqlCommand.Parameters.AddWithValue("@KATEGORIE_ID", KategorieId);
                sqlCommand.Parameters.AddWithValue("@JAHR", Datum.Year);
                if (iPreistyp.HasValue)
                {
                    sqlCommand.Parameters.AddWithValue("@PREISTYP", iPreistyp.Value);
                    sqlCommand.Parameters.AddWithValue("@PERSONEN", iPersonen.Value);
                }
                return Convert.ToDouble(sqlCommand.ExecuteScalar());
            }
        }
    }
}
