using System.Globalization;
using System.Threading;
using IxneDex.Database;
using Xunit;

namespace IxneDex.Tests
{
    /// <summary>
    /// Brings the database behind DefaultConnection (the SQL Server stand-in, started fresh by
    /// test.sh) to the current schema before the first database test, as the server does at start.
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            new SqlSchema().CheckDbVersion();
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
