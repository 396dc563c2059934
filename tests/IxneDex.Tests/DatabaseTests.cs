/*
 * Checks SqlFunctions and SqlSchema on the shared database. The schema version row is written
 * once, even when CheckDbVersion runs again. Queries return typed column values, with NULLs turned
 * into defaults. A list of statements is applied in order. A failing statement is written to the
 * day's error log and then thrown again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Threading;
using IxneDex.Database;
using Xunit;

namespace IxneDex.Tests
{
    [Collection("Database")]
    public class DatabaseTests
    {
        private readonly SqlFunctions cls_SqlFunctions = new SqlFunctions();

        public DatabaseTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        [Fact]
        public void Schema_IsAppliedOnceAndRecordsVersion1()
        {
            // After the collection fixture's CheckDbVersion, DBVERSION must hold exactly one row,
            // with version 1.
            DataTable dt_Version = cls_SqlFunctions.Get_DataFromDatabase("select VERSION_NO from DBVERSION");
            Assert.Single(dt_Version.Rows);
            Assert.Equal(1, Convert.ToInt32(dt_Version.Rows[0]["VERSION_NO"]));
            // An existing table queried with no matching rows gives an empty table rather than an
            // error, which shows KATEGORIE was created.
            Assert.Empty(cls_SqlFunctions.Get_DataFromDatabase("select * from KATEGORIE where HOTEL_ID = 'niemand'").Rows);

            // The second call must find version 1 already recorded and add no row.
            new SqlSchema().CheckDbVersion();

            Assert.Single(cls_SqlFunctions.Get_DataFromDatabase("select VERSION_NO from DBVERSION").Rows);
        }

        [Fact]
        public void Query_ReturnsTypedColumns_AndReplacesNulls()
        {
            Guid Id = Guid.NewGuid();
            // Whole seconds make the stored value compare exactly after the round trip.
            DateTime dtErfasst = new DateTime(2026, 12, 13, 9, 46, 38);
            // Under de-DE, dtErfasst.ToString() gives the German date format, and 12.5m.ToString()
            // gives "12,5", so the comma is replaced to form the SQL literal 12.5. The N prefix
            // keeps the umlaut as Unicode.
            cls_SqlFunctions.Save_DataToDatabase("insert FIRMEN (ID, HOTEL_ID, AKTIV, ERFASST_DATUM, PREIS1PERSON, FIRMA) values ('" + Id + "', 'typtest', 'True', '" + dtErfasst.ToString() + "', " + 12.5m.ToString().Replace(",", ".") + ", N'Müller')");
            // This row sets only ID and an upper-case HOTEL_ID, so every other column stays NULL.
            cls_SqlFunctions.Save_DataToDatabase("insert FIRMEN (ID, HOTEL_ID) values ('" + Guid.NewGuid() + "', 'TYPTEST')");

            // Sorting FIRMA descending puts the named row first and the NULL row last, because SQL
            // Server sorts NULL lowest.
            DataTable dt = cls_SqlFunctions.Get_DataFromDatabase("select * from FIRMEN where HOTEL_ID = 'typtest' order by FIRMA desc");

            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(Id, (Guid)dt.Rows[0]["ID"]);
            // The direct casts show that columns come back as CLR types: uniqueidentifier as Guid,
            // bit as bool, datetime as DateTime, decimal as decimal.
            Assert.True((bool)dt.Rows[0]["AKTIV"]);
            Assert.Equal(dtErfasst, (DateTime)dt.Rows[0]["ERFASST_DATUM"]);
            Assert.Equal(12.5m, (decimal)dt.Rows[0]["PREIS1PERSON"]);
            Assert.Equal("Müller", dt.Rows[0]["FIRMA"]);
            // the second row, found case-insensitively, has its NULLs replaced
            Assert.False((bool)dt.Rows[1]["AKTIV"]);
            // The NULLs read as defaults: false for the bit, the default DateTime (year 1) for the
            // date, and 0 for the decimal.
            Assert.Equal(new DateTime(), (DateTime)dt.Rows[1]["ERFASST_DATUM"]);
            Assert.Equal(0m, (decimal)dt.Rows[1]["PREIS1PERSON"]);
        }

        [Fact]
        public void DataList_IsSavedWhole()
        {
            // The update comes last and must hit both inserted rows, so the list has to run in
            // order with every statement applied.
            cls_SqlFunctions.Save_DataListToDatabase(new List<string>
            {
                "insert FIRMEN (ID, HOTEL_ID, FIRMA) values ('" + Guid.NewGuid() + "', 'listtest', 'A')",
                "insert FIRMEN (ID, HOTEL_ID, FIRMA) values ('" + Guid.NewGuid() + "', 'listtest', 'B')",
                "update FIRMEN set SORTIERUNG = 2 where HOTEL_ID = 'listtest'"
            });

            DataTable dt = cls_SqlFunctions.Get_DataFromDatabase("select FIRMA, SORTIERUNG from FIRMEN where HOTEL_ID = 'listtest' order by FIRMA");
            Assert.Equal(2, dt.Rows.Count);
            // Ordered by FIRMA, row 1 is "B", and its SORTIERUNG comes back as an int.
            Assert.Equal(2, (int)dt.Rows[1]["SORTIERUNG"]);
        }

        [Fact]
        public void FailingStatement_IsLoggedAndRethrown()
        {
            // The random suffix makes the table name unique, so a match in the log belongs to this
            // run.
            string sSql = "select * from TABELLE_GIBT_ES_NICHT_" + Guid.NewGuid().ToString("N");

            // The SqlException has to reach the caller, not stay inside Get_DataFromDatabase.
            Assert.Throws<SqlException>(() => cls_SqlFunctions.Get_DataFromDatabase(sSql));

            // The path is built directly from the LogOrdner app setting, with Logs and Fehler
            // below it and the day's yyyy-MM-dd file.
            string sLog = Path.Combine(ConfigurationManager.AppSettings["LogOrdner"], "Logs", "Fehler", DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            Assert.Contains(sSql, File.ReadAllText(sLog));
        }
    }
}
