/*
 * Calls SqlFunctions directly against the test database. One test reads the demo hotel's row and
 * checks the typed column values and what comes back for NULL columns. The other asks twice for a
 * new reservation number and checks that the numbers rise.
 */
using System;
using System.Data;
using IxneDex.Database;
using Xunit;

namespace IxneDex.IBE.Tests
{
    /// <summary>
    /// 002's SqlFunctions from .NET 10 (the IBE server's runtime) through the System.Data.SqlClient
    /// package against the stand-in (issue 7).
    /// </summary>
    [Collection("IBE")]
    public class SqlFunctionsTests
    {
        public SqlFunctionsTests(IbeFixture Fixture)
        {
            IbeFixture.Deutsch();
        }

        [Fact]
        public void Query_GibtTypisierteSpaltenMitErsetztenNullwerten()
        {
            // Each cast below throws if the column comes back as another type, so the casts check
            // the types as well as the values.
            DataTable dt = new SqlFunctions().Get_DataFromDatabase("select ID, HOTELNAME, GELOESCHT, LAND, ERFASST_DATUM, ANZAHLUNG_HOEHE, GEAENDERT_DATUM from HOTEL where HOTEL_ID='demo'");

            Assert.Single(dt.Rows);
            DataRow Row = dt.Rows[0];
            Assert.Equal(new Guid("d3000000-0000-4000-8000-000000000001"), (Guid)Row["ID"]);
            Assert.Equal("Demo Hotel am See", Row["HOTELNAME"]);
            Assert.False((bool)Row["GELOESCHT"]);
            Assert.Equal(44, (int)Row["LAND"]);
            // Only a lower bound on the year is checked, not the exact creation date.
            Assert.True(((DateTime)Row["ERFASST_DATUM"]).Year >= 2026);
            // NULL columns come back as their type's empty value
            Assert.Equal(0m, (decimal)Row["ANZAHLUNG_HOEHE"]);
            // A NULL date comes back as the default DateTime, not as DBNull.
            Assert.Equal(new DateTime(), (DateTime)Row["GEAENDERT_DATUM"]);
        }

        [Fact]
        public void Get_NeueReservierungsnnummer_GibtSteigendeNummernInSeinemTransactionScope()
        {
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            // Each call gets a fresh Guid. Only that the numbers are positive and rising is
            // checked, not their exact values.
            int iErste = SqlFunctions_Temp.Get_NeueReservierungsnnummer(Guid.NewGuid());
            int iZweite = SqlFunctions_Temp.Get_NeueReservierungsnnummer(Guid.NewGuid());

            Assert.True(iErste > 0);
            Assert.True(iZweite > iErste);
        }
    }
}
