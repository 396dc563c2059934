// SQL Server stand-in for IxneDex: stands in for the Microsoft SQL Server (SQLEXPRESS, database DBIxneDex)
// that 001/002 reach with System.Data.SqlClient. It is a small TDS 7.4 listener on 127.0.0.1:1433 (no TLS:
// PRELOGIN answers "encryption not supported") that hands every SQL batch and every sp_executesql call to
// PostgreSQL 15 through Npgsql, rewriting on the way only the T-SQL forms this code sends (see
// ../../shared/sql/README.md), and answers with the tokens and column types SQL Server would send.
//
// Settings (environment):
//   IXNEDEX_PG        Npgsql connection string of the target; the LOGIN7 database name, lower-cased,
//                     replaces its Database. Default:
//                     Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=dbixnedex
//   IXNEDEX_TDS_PORT  TCP port to listen on (default 1433); the address is always 127.0.0.1.
//   IXNEDEX_TDS_LOG   1 = write every statement and its PostgreSQL form to stderr.
// `dotnet SqlServerStandIn.dll --translate < batch.sql` prints the PostgreSQL form of a T-SQL batch.
using System.Net;
using System.Net.Sockets;

namespace IxneDex.Stubs.SqlServer;

public static class Program
{
    public static string PgConnectionString = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=dbixnedex";
    public static bool Log;
    static int _spid = 50;

    public static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "--translate")
        {
            // prints the PostgreSQL form of the T-SQL batch read from stdin (no database: no bit-column rewrite)
            foreach (var st in Translator.Split(Translator.Tokenize(Console.In.ReadToEnd())))
                foreach (var pg1 in Translator.Translate(st, null, null))
                    Console.WriteLine((pg1.NoOp ? "-- no-op" : pg1.Tvf != null ? $"-- TVF {pg1.Tvf.Name}({string.Join(", ", pg1.Tvf.Args)}): {pg1.Tvf.Body}" : pg1.Sql) + "\n;");
            return 0;
        }
        string pg = Environment.GetEnvironmentVariable("IXNEDEX_PG");
        if (!string.IsNullOrWhiteSpace(pg)) PgConnectionString = pg;
        Log = Environment.GetEnvironmentVariable("IXNEDEX_TDS_LOG") == "1";
        int port = 1433;
        if (int.TryParse(Environment.GetEnvironmentVariable("IXNEDEX_TDS_PORT"), out int p)) port = p;

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start(512);
        Console.Error.WriteLine($"SqlServerStandIn: listening on 127.0.0.1:{port}, PostgreSQL: {Redact(PgConnectionString)}");
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception ex) { Console.Error.WriteLine("accept: " + ex.Message); continue; }
            int spid = Interlocked.Increment(ref _spid);
            if (spid > 32000) { Interlocked.Exchange(ref _spid, 50); }
            var session = new TdsSession(client, (ushort)spid);
            var t = new Thread(session.Run) { IsBackground = true, Name = "tds-" + spid };
            t.Start();
        }
    }

    static string Redact(string cs)
    {
        return System.Text.RegularExpressions.Regex.Replace(cs, "(?i)(password=)[^;]*", "$1***");
    }
}
