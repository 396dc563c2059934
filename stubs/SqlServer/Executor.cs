/*
 * Carries out a batch or sp_executesql call on PostgreSQL in place of SQL Server. Executor runs
 * each translated statement and holds back its DONE token until it knows whether another statement
 * follows. ResultWriter picks SQL Server column types partly from the rows returned, unlike SQL
 * Server, whose result types never depend on the data.
 */
using System.Globalization;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace IxneDex.Stubs.SqlServer;

/// <summary>Runs the statements of one batch or sp_executesql call on PostgreSQL and writes the TDS answer.</summary>
public sealed class Executor
{
    readonly TdsSession _s;
    TdsBuffer _out;
    bool _inProc;
    // DONE of the previous statement, written once it is known whether more follow
    bool _pending;
    ushort _pendStatus, _pendCmd;
    long _pendCount;

    public Executor(TdsSession s) { _s = s; }

    byte DoneToken => _inProc ? (byte)0xFF : (byte)0xFD;

    void FlushPending(bool more)
    {
        if (!_pending) return;
        Tokens.Done(_out, DoneToken, (ushort)(_pendStatus | (more ? Tokens.DONE_MORE : 0)), _pendCmd, _pendCount);
        _pending = false;
    }

    void Pending(ushort status, ushort cmd, long count)
    {
        FlushPending(true);
        _pending = true; _pendStatus = status; _pendCmd = cmd; _pendCount = count;
    }

    public void RunBatch(string sql, IDictionary<string, object> param, TdsBuffer outp, bool inProc)
    {
        _out = outp;
        _inProc = inProc;
        bool error = false;
        List<List<Tok>> statements;
        try { statements = Translator.Split(Translator.Tokenize(sql ?? "")); }
        catch (Exception ex) { statements = new(); Fail(ex, sql); error = true; }

        foreach (var st in statements)
        {
            if (error) break;
            List<PgStmt> pgs;
            try
            {
                pgs = Translator.Translate(st, param, _s.Pg == null ? null : Catalog.For(_s.Pg));
            }
            catch (Exception ex)
            {
                Fail(ex, Translator.Render(st));
                error = true;
                break;
            }
            foreach (var pgst in pgs)
            {
                if (!Execute(pgst)) { error = true; break; }
            }
        }

        if (inProc)
        {
            FlushPending(true);
            if (!error)
            {
                _out.U8(0x79); _out.I32(0); // RETURNSTATUS
            }
            Tokens.Done(_out, 0xFE, error ? Tokens.DONE_ERROR : (ushort)0, 0, 0);
        }
        else
        {
            if (error) { FlushPending(true); Tokens.Done(_out, 0xFD, Tokens.DONE_ERROR, 0, 0); }
            else if (_pending) FlushPending(false);
            else Tokens.Done(_out, 0xFD, 0, 0, 0);
        }
    }

    void Fail(Exception ex, string sql)
    {
        FlushPending(true);
        if (ex is PostgresException pe) WriteError(_s, _out, pe);
        else Tokens.Error(_out, 50000, 1, 16, ex.Message, _s.Spid);
        Console.Error.WriteLine($"[{_s.Spid}] error: {ex.Message}\n    SQL: {Shorten(sql)}");
    }

    static string Shorten(string s) => s == null ? "" : s.Length > 2000 ? s.Substring(0, 2000) + " ..." : s;

    bool Execute(PgStmt st)
    {
        if (st.NoOp)
        {
            if (st.NoCountOn) _s.NoCount = true;
            if (st.NoCountOff) _s.NoCount = false;
            Pending(0, 0, 0);
            return true;
        }
        if (st.Tvf != null) return CreateTvf(st);
        if (Program.Log) Console.Error.WriteLine($"[{_s.Spid}] PG: {Shorten(st.Sql)}");
        try
        {
            using var cmd = new NpgsqlCommand(st.Sql, _s.Pg) { CommandTimeout = 0 };
            foreach (var v in st.Params) cmd.Parameters.Add(ToPgParam(v));
            _s.Running = cmd;
            long count = -1;
            bool rows = false;
            using (var rd = cmd.ExecuteReader())
            {
                do
                {
                    if (rd.FieldCount > 0)
                    {
                        FlushPending(true);
                        long n = ResultWriter.Write(rd, _out, st.NameCase);
                        rows = true;
                        count = (count < 0 ? 0 : count) + n;
                    }
                } while (rd.NextResult());
                if (!rows && rd.RecordsAffected >= 0) count = rd.RecordsAffected;
            }
            _s.Running = null;
            if (st.Ddl) Catalog.Invalidate();
            ushort status = (count >= 0 && !_s.NoCount) ? Tokens.DONE_COUNT : (ushort)0;
            Pending(status, rows ? (ushort)0xC1 : st.CurCmd, count < 0 ? 0 : count);
            return true;
        }
        catch (Exception ex)
        {
            _s.Running = null;
            if (st.Ddl) Catalog.Invalidate();
            Fail(ex, st.Sql);
            return false;
        }
    }

    bool CreateTvf(PgStmt st)
    {
        var f = st.Tvf;
        try
        {
            string probe = "tds_probe_" + _s.Spid;
            var cols = new List<string>();
            // SQL Server infers an inline table-valued function's columns from its SELECT, but
            // PostgreSQL needs the columns of RETURNS TABLE spelled out. So they are read from a
            // temporary view over the function's query, and the view is dropped again.
            using (var c = new NpgsqlCommand($"CREATE TEMP VIEW {probe} AS {f.Probe}", _s.Pg)) c.ExecuteNonQuery();
            using (var c = new NpgsqlCommand(@"SELECT a.attname::text, format_type(a.atttypid, a.atttypmod)
FROM pg_attribute a WHERE a.attrelid = @v::regclass AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum", _s.Pg))
            {
                c.Parameters.AddWithValue("v", probe);
                using var rd = c.ExecuteReader();
                while (rd.Read())
                {
                    string type = rd.GetString(1);
                    if (type == "unknown") type = "text";
                    cols.Add("\"" + rd.GetString(0).Replace("\"", "\"\"") + "\" " + type);
                }
            }
            using (var c = new NpgsqlCommand($"DROP VIEW {probe}", _s.Pg)) c.ExecuteNonQuery();
            string args = string.Join(", ", f.Args.Select(a => "p_" + a.Name + " " + a.PgType));
            string sql = $"CREATE FUNCTION {f.Name}({args}) RETURNS TABLE({string.Join(", ", cols)}) LANGUAGE sql STABLE AS $tvf$\n{f.Body}\n$tvf$";
            if (Program.Log) Console.Error.WriteLine($"[{_s.Spid}] PG: {sql}");
            using (var c = new NpgsqlCommand(sql, _s.Pg)) c.ExecuteNonQuery();
            Catalog.Invalidate();
            Pending(0, 0, 0);
            return true;
        }
        catch (Exception ex)
        {
            try { using var c = new NpgsqlCommand($"DROP VIEW IF EXISTS tds_probe_{_s.Spid}", _s.Pg); c.ExecuteNonQuery(); } catch { }
            Fail(ex, f.Probe);
            return false;
        }
    }

    /// <summary>sp_executesql values go to PostgreSQL as text of unknown type (OID 0), so PostgreSQL gives them the
    /// type their place needs (uuid, integer, boolean, timestamp ...), as SQL Server converts nvarchar implicitly.</summary>
    static NpgsqlParameter ToPgParam(object v)
    {
        if (v is byte[] bytes) return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Bytea, Value = bytes };
        string s = v switch
        {
            null => null,
            DBNull => null,
            string x => x,
            bool b => b ? "true" : "false",
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture),
            TimeSpan t => t.ToString("c", CultureInfo.InvariantCulture),
            IFormattable fm => fm.ToString(null, CultureInfo.InvariantCulture),
            _ => v.ToString()
        };
        return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = (object)s ?? DBNull.Value };
    }

    public static void WriteError(TdsSession s, TdsBuffer outp, PostgresException ex)
    {
        switch (ex.SqlState)
        {
            case "40001":
            case "40P01":
                Tokens.Error(outp, 1205, 51, 13, $"Transaktion (Prozess-ID {s.Spid}) befand sich auf Sperre Ressourcen aufgrund eines anderen Prozesses in einer Deadlocksituation und wurde als Deadlockopfer ausgewählt. Führen Sie die Transaktion erneut aus.", s.Spid);
                s.AbortTx(outp);
                return;
            case "57014":
                Tokens.Error(outp, 3617, 1, 25, "Der Vorgang wurde vom Benutzer abgebrochen.", s.Spid);
                return;
        }
        // Only these SQLSTATEs get a SQL Server error number. Every other PostgreSQL error comes
        // as 50000, the number SQL Server gives a RAISERROR with a message text.
        int number = ex.SqlState switch
        {
            "23505" => 2627,   // unique / primary key
            "23502" => 515,    // not null
            "23503" => 547,    // foreign key
            "42P01" => 208,    // invalid object name
            "42703" => 207,    // invalid column name
            "42601" => 102,    // syntax
            "42P07" => 2714,   // object exists
            "42883" => 4121,   // function does not exist
            "22P02" => 8169,   // conversion failed
            "22007" => 241,    // date conversion failed
            "22008" => 242,    // date out of range
            "22003" => 8115,   // arithmetic overflow
            "22012" => 8134,   // divide by zero
            _ => 50000
        };
        outp_Error(outp, number, ex, s.Spid);
    }

    static void outp_Error(TdsBuffer outp, int number, PostgresException ex, ushort spid)
    {
        // The text is PostgreSQL's message and detail with its SQLSTATE, not SQL Server's own
        // message for that number, so a client matching message words sees other words.
        string text = ex.MessageText + (string.IsNullOrEmpty(ex.Detail) ? "" : " " + ex.Detail) + $" (PostgreSQL {ex.SqlState})";
        Tokens.Error(outp, number, 1, 16, text, spid);
    }
}

/// <summary>Writes a PostgreSQL result as COLMETADATA and ROW tokens with SQL Server's types.</summary>
public static class ResultWriter
{
    enum K { Guid, Bit, I2, I4, I8, Dec, F4, F8, DT, DT2, NVar, NMax, Bin }

    static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);
    static readonly DateTime DateTimeMin = new DateTime(1753, 1, 1);

    public static long Write(NpgsqlDataReader rd, TdsBuffer b, Dictionary<string, string> nameCase)
    {
        int n = rd.FieldCount;
        var schema = rd.GetColumnSchema();
        var kinds = new K[n];
        var prec = new int[n];
        var scale = new int[n];
        var types = new Type[n];
        for (int i = 0; i < n; i++)
        {
            types[i] = rd.GetFieldType(i);
            var t = types[i];
            kinds[i] = t == typeof(Guid) ? K.Guid
                : t == typeof(bool) ? K.Bit
                : t == typeof(short) ? K.I2
                : t == typeof(int) ? K.I4
                : t == typeof(long) ? K.I8
                : t == typeof(decimal) ? K.Dec
                : t == typeof(float) ? K.F4
                : t == typeof(double) ? K.F8
                : t == typeof(DateTime) ? K.DT
                : t == typeof(byte[]) ? K.Bin
                : K.NMax;
            if (kinds[i] == K.Dec)
            {
                prec[i] = schema[i].NumericPrecision ?? 0;
                scale[i] = schema[i].NumericScale ?? -1;
                if (prec[i] <= 0 || prec[i] > 38) { prec[i] = 0; scale[i] = -1; }
            }
            if (kinds[i] == K.NMax && t == typeof(string))
            {
                int size = schema[i].ColumnSize ?? -1;
                if (size > 0 && size <= 4000) { kinds[i] = K.NVar; prec[i] = size; }
            }
        }

        var rows = new List<object[]>();
        while (rd.Read())
        {
            var vals = new object[n];
            for (int i = 0; i < n; i++)
            {
                if (rd.IsDBNull(i)) continue;
                try { vals[i] = rd.GetValue(i); }
                catch (Exception) { vals[i] = SafeString(rd, i); }
                if (kinds[i] is K.NMax or K.NVar && vals[i] is not string)
                    vals[i] = vals[i] is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : vals[i].ToString();
            }
            rows.Add(vals);
        }

        // types that depend on the values
        for (int i = 0; i < n; i++)
        {
            switch (kinds[i])
            {
                case K.I8:
                    // computed bigint (count(*), sum(int), lastval()) is int on SQL Server
                    if (schema[i].TableOID == 0 && rows.All(r => r[i] == null || ((long)r[i] >= int.MinValue && (long)r[i] <= int.MaxValue)))
                        kinds[i] = K.I4;
                    break;
                case K.Dec:
                    if (prec[i] == 0)
                    {
                        int s = 0;
                        foreach (var r in rows) if (r[i] is decimal d) s = Math.Max(s, d.Scale);
                        // A numeric without declared precision goes out as decimal(38, s), where s
                        // is the largest scale among the values but at most 28, the scale limit of
                        // .NET decimal. SQL Server would report the declared scale.
                        prec[i] = 38; scale[i] = Math.Min(s, 28);
                    }
                    if (scale[i] < 0) scale[i] = 0;
                    break;
                case K.DT:
                    foreach (var r in rows)
                        if (r[i] is DateTime d && (d < DateTimeMin || d > new DateTime(9999, 12, 31, 23, 59, 59, 997))) { kinds[i] = K.DT2; break; }
                    break;
                case K.NVar:
                    // A value longer than the declared length turns the column into nvarchar(max);
                    // SQL Server never returns an nvarchar(n) value longer than n.
                    foreach (var r in rows) if (r[i] is string s && s.Length > prec[i]) { kinds[i] = K.NMax; break; }
                    break;
            }
        }

        // COLMETADATA
        b.U8(0x81);
        b.U16(n);
        for (int i = 0; i < n; i++)
        {
            b.U32(0);          // user type
            b.U16(0x0009);     // nullable, updatable unknown
            switch (kinds[i])
            {
                case K.Guid: b.U8(0x24); b.U8(16); break;
                case K.Bit: b.U8(0x68); b.U8(1); break;
                case K.I2: b.U8(0x26); b.U8(2); break;
                case K.I4: b.U8(0x26); b.U8(4); break;
                case K.I8: b.U8(0x26); b.U8(8); break;
                case K.Dec: b.U8(0x6A); b.U8((byte)DecLen(prec[i])); b.U8((byte)prec[i]); b.U8((byte)scale[i]); break;
                case K.F4: b.U8(0x6D); b.U8(4); break;
                case K.F8: b.U8(0x6D); b.U8(8); break;
                case K.DT: b.U8(0x6F); b.U8(8); break;
                case K.DT2: b.U8(0x2A); b.U8(7); break;
                case K.NVar: b.U8(0xE7); b.U16(prec[i] * 2); b.Bytes(TdsSession.Collation); break;
                case K.NMax: b.U8(0xE7); b.U16(0xFFFF); b.Bytes(TdsSession.Collation); break;
                case K.Bin: b.U8(0xA5); b.U16(0xFFFF); break;
            }
            b.BVarChar(ColumnName(rd.GetName(i), nameCase));
        }

        // ROWs
        foreach (var r in rows)
        {
            b.U8(0xD1);
            for (int i = 0; i < n; i++) WriteValue(b, kinds[i], prec[i], scale[i], r[i]);
        }
        return rows.Count;
    }

    static string SafeString(NpgsqlDataReader rd, int i)
    {
        try { return rd.GetFieldValue<string>(i); } catch { return ""; }
    }

    /// <summary>The name as the statement wrote it (SQL Server answers with the declared or written case), else upper case.</summary>
    static string ColumnName(string pgName, Dictionary<string, string> nameCase)
    {
        if (pgName == "?column?") return "";
        if (nameCase != null && nameCase.TryGetValue(pgName, out var written)) return written;
        return pgName.ToUpperInvariant();
    }

    static int DecLen(int p) => p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17;

    static void WriteValue(TdsBuffer b, K k, int prec, int scale, object v)
    {
        switch (k)
        {
            case K.Guid:
                if (v == null) { b.U8(0); return; }
                b.U8(16); b.Bytes(((Guid)v).ToByteArray()); return;
            case K.Bit:
                if (v == null) { b.U8(0); return; }
                b.U8(1); b.U8((bool)v ? (byte)1 : (byte)0); return;
            case K.I2:
                if (v == null) { b.U8(0); return; }
                b.U8(2); b.U16((ushort)Convert.ToInt16(v)); return;
            case K.I4:
                if (v == null) { b.U8(0); return; }
                b.U8(4); b.I32(Convert.ToInt32(v)); return;
            case K.I8:
                if (v == null) { b.U8(0); return; }
                b.U8(8); b.I64(Convert.ToInt64(v)); return;
            case K.F4:
                if (v == null) { b.U8(0); return; }
                b.U8(4); b.F32(Convert.ToSingle(v)); return;
            case K.F8:
                if (v == null) { b.U8(0); return; }
                b.U8(8); b.F64(Convert.ToDouble(v)); return;
            case K.Dec:
                {
                    if (v == null) { b.U8(0); return; }
                    decimal d = (decimal)v;
                    if (d.Scale > scale) d = Math.Round(d, scale, MidpointRounding.AwayFromZero);
                    int[] bits = decimal.GetBits(d);
                    var mant = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    int cur = (bits[3] >> 16) & 0xFF;
                    if (scale > cur) mant *= BigInteger.Pow(10, scale - cur);
                    int len = DecLen(prec);
                    b.U8((byte)len);
                    b.U8(d < 0 ? (byte)0 : (byte)1);
                    var bytes = new byte[len - 1];
                    mant.TryWriteBytes(bytes, out _, isUnsigned: true, isBigEndian: false);
                    b.Bytes(bytes);
                    return;
                }
            case K.DT:
                {
                    if (v == null) { b.U8(0); return; }
                    var d = (DateTime)v;
                    int days = (int)Math.Floor((d.Date - Epoch1900).TotalDays);
                    long t300 = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (t300 >= 300L * 86400) { days++; t300 = 0; }
                    b.U8(8); b.I32(days); b.U32((uint)t300);
                    return;
                }
            case K.DT2:
                {
                    if (v == null) { b.U8(0); return; }
                    var d = (DateTime)v;
                    long ticks = d.TimeOfDay.Ticks;
                    int days = (int)(d.Date - DateTime.MinValue).TotalDays;
                    b.U8(8);
                    for (int i = 0; i < 5; i++) b.U8((byte)(ticks >> (8 * i)));
                    for (int i = 0; i < 3; i++) b.U8((byte)(days >> (8 * i)));
                    return;
                }
            case K.NVar:
                {
                    if (v == null) { b.U16(0xFFFF); return; }
                    var s = (string)v;
                    b.U16(s.Length * 2); b.Ucs2(s);
                    return;
                }
            case K.NMax:
            case K.Bin:
                {
                    if (v == null) { b.U64(0xFFFFFFFFFFFFFFFF); return; }
                    byte[] data = k == K.Bin ? (byte[])v : Encoding.Unicode.GetBytes((string)v);
                    b.U64((ulong)data.Length);
                    if (data.Length > 0) { b.U32((uint)data.Length); b.Bytes(data); }
                    b.U32(0);
                    return;
                }
        }
    }
}
