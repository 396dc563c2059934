/*
 * Keeps, for each PostgreSQL database, the names of the tables and views of the public schema and
 * of their boolean columns. A reload that fails keeps the previous lists.
 */
using Npgsql;

namespace IxneDex.Stubs.SqlServer;

/// <summary>Tables and their boolean (bit) columns, read from PostgreSQL's catalog; reloaded after DDL.</summary>
public sealed class Catalog
{
    static readonly Dictionary<string, Catalog> _byDb = new();
    static int _version;

    // replaced whole on reload, never changed in place, so readers need no lock
    Dictionary<string, HashSet<string>> _bools = new(StringComparer.OrdinalIgnoreCase);
    HashSet<string> _tables = new(StringComparer.OrdinalIgnoreCase);
    int _loadedVersion = -1;

    public static void Invalidate() => Interlocked.Increment(ref _version);

    public static Catalog For(NpgsqlConnection pg)
    {
        Catalog c;
        lock (_byDb)
        {
            if (!_byDb.TryGetValue(pg.Database, out c)) _byDb[pg.Database] = c = new Catalog();
        }
        int v = Volatile.Read(ref _version);
        lock (c)
        {
            if (c._loadedVersion != v) c.Load(pg, v);
        }
        return c;
    }

    void Load(NpgsqlConnection pg, int v)
    {
        try
        {
            var bools = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            var tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using var cmd = new NpgsqlCommand(@"SELECT c.relname::text, a.attname::text, t.typname = 'bool'
FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
JOIN pg_type t ON t.oid = a.atttypid
WHERE n.nspname = 'public' AND c.relkind IN ('r','v','m','p','f')", pg);
            using var rd = cmd.ExecuteReader();
            while (rd.Read())
            {
                string tb = rd.GetString(0);
                tables.Add(tb);
                if (rd.GetBoolean(2))
                {
                    if (!bools.TryGetValue(tb, out var set)) bools[tb] = set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    set.Add(rd.GetString(1));
                }
            }
            _bools = bools;
            _tables = tables;
            _loadedVersion = v;
        }
        catch (Exception ex)
        {
            // e.g. inside an aborted transaction: keep what we had
            if (Program.Log) Console.Error.WriteLine("catalog: " + ex.Message);
        }
    }

    public bool HasTable(string name) => _tables.Contains(name);
    public bool IsBool(string table, string col) => _bools.TryGetValue(table, out var s) && s.Contains(col);
}
