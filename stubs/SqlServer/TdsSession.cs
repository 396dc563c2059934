/*
 * Serves one client connection the way SQL Server would over TDS: a reader thread joins incoming
 * packets into messages and queues them, and Run handles them one at a time, answering each
 * request with one reply. All requests use one PostgreSQL connection, which also holds the open
 * transaction.
 */
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Data;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace IxneDex.Stubs.SqlServer;

/// <summary>
/// One TDS connection: PRELOGIN, LOGIN7, then SQL batches, RPC calls (sp_executesql), transaction-manager
/// requests and attention, each answered as one tabular-result message. One PostgreSQL connection each.
/// </summary>
public sealed class TdsSession
{
    // Packet types
    const byte PT_SQLBATCH = 1, PT_RPC = 3, PT_REPLY = 4, PT_ATTENTION = 6, PT_TRANSMGR = 14, PT_LOGIN7 = 16, PT_PRELOGIN = 18;
    // Packet status bits
    const byte ST_EOM = 0x01, ST_RESETCONNECTION = 0x08, ST_RESETCONNECTIONSKIPTRAN = 0x10;

    // SQL_Latin1_General_CP1_CI_AS, SQL Server's default collation
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    readonly TcpClient _client;
    readonly NetworkStream _stream;
    public readonly ushort Spid;
    int _packetSize = 4096;
    byte _packetId;
    readonly object _sendLock = new object();

    readonly BlockingCollection<Message> _queue = new BlockingCollection<Message>();
    volatile bool _attention;
    public volatile NpgsqlCommand Running;   // command to cancel on attention

    public NpgsqlConnection Pg;
    // with its password, which Pg.ConnectionString no longer holds once the connection is open
    string PgConnectionString = "";
    public NpgsqlTransaction Tx;
    public long TxDescriptor;
    static long _txCounter;
    public bool NoCount;
    string _database = "DBIxneDex";

    // de-DE dates arrive as text (13.12.2026 09:46:38): day before month
    const string SessionSettings = "SET datestyle = 'ISO, DMY'; SET search_path = public";

    sealed class Message { public byte Type; public byte Status; public byte[] Data; }

    public TdsSession(TcpClient client, ushort spid)
    {
        _client = client;
        _client.NoDelay = true;
        _stream = client.GetStream();
        Spid = spid;
    }

    public void Run()
    {
        var reader = new Thread(ReadLoop) { IsBackground = true, Name = "tds-read-" + Spid };
        reader.Start();
        try
        {
            foreach (var m in _queue.GetConsumingEnumerable())
            {
                Handle(m);
            }
        }
        catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
        {
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"[{Spid}] session error: {ex}");
        }
        finally
        {
            Close();
        }
    }

    void Close()
    {
        try { _client.Close(); } catch { }
        try { Tx?.Dispose(); } catch { }
        try { Pg?.Dispose(); } catch { }
        Tx = null; Pg = null;
    }

    void ReadLoop()
    {
        try
        {
            var header = new byte[8];
            while (true)
            {
                byte type = 0, status = 0;
                var data = new MemoryStream();
                bool first = true;
                byte firstStatus = 0;
                while (true)
                {
                    if (!ReadExactly(header, 8)) { try { Running?.Cancel(); } catch { } _queue.CompleteAdding(); return; }
                    type = header[0];
                    status = header[1];
                    if (first) { firstStatus = status; first = false; }
                    int len = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
                    if (len < 8) throw new InvalidDataException("bad packet length");
                    var body = new byte[len - 8];
                    if (!ReadExactly(body, body.Length)) { _queue.CompleteAdding(); return; }
                    data.Write(body, 0, body.Length);
                    if ((status & ST_EOM) != 0) break;
                }
                if (type == PT_ATTENTION)
                {
                    _attention = true;
                    try { Running?.Cancel(); } catch { }
                }
                _queue.Add(new Message { Type = type, Status = firstStatus, Data = data.ToArray() });
            }
        }
        catch (Exception)
        {
            try { _queue.CompleteAdding(); } catch { }
        }
    }

    bool ReadExactly(byte[] buf, int n)
    {
        int off = 0;
        while (off < n)
        {
            int r = _stream.Read(buf, off, n - off);
            if (r <= 0) return false;
            off += r;
        }
        return true;
    }

    void Send(byte type, TdsBuffer payload)
    {
        lock (_sendLock)
        {
            var span = payload.Span;
            int max = _packetSize - 8;
            int off = 0;
            var packet = new byte[Math.Min(_packetSize, span.Length + 8)];
            do
            {
                int n = Math.Min(max, span.Length - off);
                bool last = off + n >= span.Length;
                if (packet.Length < n + 8) packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = last ? ST_EOM : (byte)0;
                BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(n + 8));
                BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(4), Spid);
                packet[6] = ++_packetId;
                packet[7] = 0;
                span.Slice(off, n).CopyTo(packet.AsSpan(8));
                _stream.Write(packet, 0, n + 8);
                off += n;
            } while (off < span.Length);
            _stream.Flush();
        }
    }

    void Handle(Message m)
    {
        if (m.Type == PT_ATTENTION)
        {
            _attention = false;
            var b = new TdsBuffer();
            Tokens.Done(b, 0xFD, Tokens.DONE_ATTN, 0, 0);
            Send(PT_REPLY, b);
            return;
        }
        if (_attention) return; // cancelled before it started: the client waits for the attention DONE only

        switch (m.Type)
        {
            case PT_PRELOGIN: Prelogin(m.Data); return;
            case PT_LOGIN7: Login(m.Data); return;
        }

        var outp = new TdsBuffer();
        try
        {
            if ((m.Status & (ST_RESETCONNECTION | ST_RESETCONNECTIONSKIPTRAN)) != 0)
            {
                ResetConnection((m.Status & ST_RESETCONNECTIONSKIPTRAN) != 0, outp);
            }
            switch (m.Type)
            {
                case PT_SQLBATCH: SqlBatch(m.Data, outp); break;
                case PT_RPC: Rpc(m.Data, outp); break;
                case PT_TRANSMGR: TransactionManager(m.Data, outp); break;
                default:
                    Tokens.Error(outp, 50000, 1, 16, $"Nicht unterstützter TDS-Pakettyp {m.Type}.", Spid);
                    Tokens.Done(outp, 0xFD, Tokens.DONE_ERROR, 0, 0);
                    break;
            }
        }
        catch (Exception ex) when (!(ex is IOException || ex is SocketException))
        {
            Console.Error.WriteLine($"[{Spid}] request failed: {ex}");
            Tokens.Error(outp, 50000, 1, 16, "SqlServerStandIn: " + ex.Message, Spid);
            Tokens.Done(outp, 0xFD, Tokens.DONE_ERROR, 0, 0);
        }
        Running = null;
        if (_attention)
        {
            // The client discards this reply up to the attention acknowledgement, sent for the queued attention.
            return;
        }
        Send(PT_REPLY, outp);
    }

    // ---------------------------------------------------------------- PRELOGIN / LOGIN7

    void Prelogin(byte[] data)
    {
        // Options: VERSION(0), ENCRYPTION(1) = ENCRYPT_NOT_SUP, INSTOPT(2) = "" , THREADID(3), MARS(4) = 0
        var b = new TdsBuffer();
        // The client's own PRELOGIN options are not read. Unlike SQL Server, which offers at least
        // login encryption, this always answers encryption not supported, reports the instance as
        // matched and MARS as off.
        int headerLen = 5 * 5 + 1;
        int off = headerLen;
        void Opt(byte token, int len) { b.U8(token); b.U16BE(off); b.U16BE(len); off += len; }
        Opt(0, 6); Opt(1, 1); Opt(2, 1); Opt(3, 4); Opt(4, 1);
        b.U8(0xFF);
        b.Bytes(new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }); // version 15.0.2000
        b.U8(2);   // ENCRYPT_NOT_SUP
        b.U8(0);   // instance: matched
        b.U32(0);  // thread id
        b.U8(0);   // MARS off
        Send(PT_REPLY, b);
    }

    void Login(byte[] data)
    {
        var r = new TdsReader(data);
        string Field(int offPos)
        {
            int ib = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(offPos));
            int cch = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(offPos + 2));
            if (cch == 0 || ib + cch * 2 > data.Length) return "";
            return Encoding.Unicode.GetString(data, ib, cch * 2);
        }
        int packetSize = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(8));
        // The user name is only logged and the password is never read, so unlike SQL Server any
        // login is accepted.
        string user = Field(40);
        string database = Field(68);
        var b = new TdsBuffer();
        // An empty database name falls back to a fixed one here, where SQL Server would use the
        // login's default database.
        if (string.IsNullOrEmpty(database)) database = "DBIxneDex";
        _database = database;

        try
        {
            var csb = new NpgsqlConnectionStringBuilder(Program.PgConnectionString);
            csb.Database = database.ToLowerInvariant();
            csb.ApplicationName = "SqlServerStandIn spid " + Spid;
            csb.IncludeErrorDetail = true;
            PgConnectionString = csb.ConnectionString;
            for (int attempt = 0; ; attempt++)
            {
                Pg = new NpgsqlConnection(PgConnectionString);
                try
                {
                    Pg.Open();
                    using (var c = new NpgsqlCommand(SessionSettings, Pg)) c.ExecuteNonQuery();
                    break;
                }
                catch (NpgsqlException) when (attempt == 0)
                {
                    // a pooled PostgreSQL connection that died (database dropped, server restarted): try a new one
                    NpgsqlConnection.ClearPool(Pg);
                    Pg.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"[{Spid}] login to PostgreSQL failed: {ex.Message}");
            Tokens.Error(b, 4060, 1, 11, $"Die von der Anmeldung angeforderte \"{database}\"-Datenbank kann nicht geöffnet werden. Fehler bei der Anmeldung. ({ex.Message})", Spid);
            Tokens.Done(b, 0xFD, Tokens.DONE_ERROR, 0, 0);
            Send(PT_REPLY, b);
            _queue.CompleteAdding();
            return;
        }

        if (packetSize < 512 || packetSize > 32767) packetSize = packetSize == 0 ? 4096 : Math.Clamp(packetSize, 512, 32767);

        Tokens.EnvChange(b, 1, database, "master");
        Tokens.Info(b, 5701, 2, 0, $"Der Datenbankkontext wurde auf '{database}' geändert.", Spid);
        Tokens.EnvChangeBytes(b, 7, Collation, Array.Empty<byte>());
        // The language is always set to Deutsch, whatever language the LOGIN7 message asks for.
        Tokens.EnvChange(b, 2, "Deutsch", "");
        Tokens.Info(b, 5703, 1, 0, "Die Spracheinstellung wurde auf Deutsch geändert.", Spid);
        // LOGINACK
        b.U8(0xAD);
        int lenPos = b.Length; b.U16(0);
        int start = b.Length;
        b.U8(1);                                   // interface: SQL_TSQL
        // TDS 7.4 is acknowledged regardless of the version the client requested, where SQL Server
        // answers with the version it negotiated.
        b.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
        b.BVarChar("Microsoft SQL Server");
        b.Bytes(new byte[] { 15, 0, 0x07, 0xD0 }); // 15.0.2000
        b.SetU16(lenPos, b.Length - start);
        Tokens.EnvChange(b, 4, packetSize.ToString(), _packetSize.ToString());
        Tokens.Done(b, 0xFD, 0, 0, 0);
        Send(PT_REPLY, b);
        _packetSize = packetSize;
        if (Program.Log) Console.Error.WriteLine($"[{Spid}] login user={user} database={database}");
    }

    void ResetConnection(bool skipTran, TdsBuffer outp)
    {
        // Unlike sp_reset_connection in SQL Server, which restores all session state, this resets
        // only NOCOUNT and, unless the transaction is to be kept, the open transaction.
        NoCount = false;
        if (!skipTran && Tx != null)
        {
            try { Tx.Rollback(); } catch { }
            try { Tx.Dispose(); } catch { }
            Tx = null;
            TxDescriptor = 0;
        }
        if (Tx == null && Pg != null && Pg.FullState != ConnectionState.Open)
        {
            // broken PostgreSQL connection: open a fresh one
            try { Pg.Dispose(); } catch { }
            Pg = new NpgsqlConnection(PgConnectionString);
            Pg.Open();
            using var c = new NpgsqlCommand(SessionSettings, Pg);
            c.ExecuteNonQuery();
        }
        Tokens.EnvChangeBytes(outp, 18, Array.Empty<byte>(), Array.Empty<byte>());
    }

    // ---------------------------------------------------------------- requests

    static void SkipAllHeaders(TdsReader r)
    {
        if (r.Remaining < 4) return;
        int total = BinaryPrimitives.ReadInt32LittleEndian(r.Buffer.AsSpan(r.Pos));
        if (total >= 4 && total <= r.Remaining) r.Skip(total);
    }

    void SqlBatch(byte[] data, TdsBuffer outp)
    {
        var r = new TdsReader(data);
        SkipAllHeaders(r);
        string sql = Encoding.Unicode.GetString(data, r.Pos, r.Remaining - (r.Remaining % 2));
        new Executor(this).RunBatch(sql, null, outp, false);
    }

    void Rpc(byte[] data, TdsBuffer outp)
    {
        var r = new TdsReader(data);
        SkipAllHeaders(r);
        while (r.Remaining > 0)
        {
            int nameLen = r.U16();
            string proc;
            if (nameLen == 0xFFFF)
            {
                int procId = r.U16();
                proc = procId switch { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", 15 => "sp_unprepare", _ => "procid " + procId };
            }
            else proc = r.Ucs2(nameLen);
            r.U16(); // option flags
            var pars = new List<RpcParam>();
            while (r.Remaining > 0)
            {
                byte next = r.Buffer[r.Pos];
                if (next == 0x80 || next == 0xFF || next == 0xFE) { r.Pos++; break; }
                pars.Add(RpcParam.Read(r));
            }

            string p = proc.ToLowerInvariant();
            if (p.StartsWith("[")) p = p.Trim('[', ']');
            if (p.EndsWith("sp_executesql"))
            {
                // The second parameter, the parameter definition list, is skipped; SQL Server
                // would parse it to type the parameters.
                string stmt = pars.Count > 0 ? Convert.ToString(pars[0].Value) : "";
                var named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 2; i < pars.Count; i++)
                {
                    string n = pars[i].Name ?? "";
                    if (!n.StartsWith("@")) n = "@" + n;
                    named[n] = pars[i].Value;
                }
                new Executor(this).RunBatch(stmt, named, outp, true);
            }
            else
            {
                // Every procedure other than sp_executesql, including sp_prepare, sp_execute and
                // others that SQL Server provides, gets error 2812 as if it did not exist.
                Tokens.Error(outp, 2812, 62, 16, $"Die gespeicherte Prozedur '{proc}' wurde nicht gefunden.", Spid);
                Tokens.Done(outp, 0xFE, Tokens.DONE_ERROR, 0, 0);
            }
        }
    }

    // ---------------------------------------------------------------- transaction manager

    void TransactionManager(byte[] data, TdsBuffer outp)
    {
        var r = new TdsReader(data);
        SkipAllHeaders(r);
        int req = r.U16();
        switch (req)
        {
            case 5: // TM_BEGIN_XACT
                {
                    byte iso = r.U8();
                    if (r.Remaining > 0) r.BVarChar();
                    BeginTx(iso, outp);
                    Tokens.Done(outp, 0xFD, 0, 0, 0);
                    break;
                }
            case 7: // TM_COMMIT_XACT
            case 8: // TM_ROLLBACK_XACT
                {
                    if (r.Remaining > 0) r.BVarChar();
                    byte flags = r.Remaining > 0 ? r.U8() : (byte)0;
                    bool ok = EndTx(req == 7, outp);
                    if (ok && (flags & 1) != 0)
                    {
                        byte iso = r.Remaining > 0 ? r.U8() : (byte)0;
                        if (r.Remaining > 0) r.BVarChar();
                        BeginTx(iso, outp);
                    }
                    Tokens.Done(outp, 0xFD, ok ? (ushort)0 : Tokens.DONE_ERROR, 0, 0);
                    break;
                }
            // Savepoint requests are acknowledged without creating a savepoint, unlike SQL Server.
            case 9: // TM_SAVE_XACT
                Tokens.Done(outp, 0xFD, 0, 0, 0);
                break;
            // Other requests, such as the distributed-transaction ones SQL Server accepts, get
            // error 8501.
            default:
                Tokens.Error(outp, 8501, 1, 16, $"Verteilte Transaktionen werden vom SQL Server-Ersatz nicht unterstützt (Anforderung {req}).", Spid);
                Tokens.Done(outp, 0xFD, Tokens.DONE_ERROR, 0, 0);
                break;
        }
    }

    public void BeginTx(byte iso, TdsBuffer outp)
    {
        if (Tx != null)
        {
            // already open: SQL Server would nest; keep the one transaction
            return;
        }
        var level = iso switch
        {
            1 => IsolationLevel.ReadUncommitted,
            3 => IsolationLevel.RepeatableRead,
            4 => IsolationLevel.Serializable,
            5 => IsolationLevel.Snapshot,
            _ => IsolationLevel.ReadCommitted,
        };
        Tx = Pg.BeginTransaction(level);
        TxDescriptor = Interlocked.Increment(ref _txCounter) | ((long)Spid << 40);
        var desc = new byte[8];
        BinaryPrimitives.WriteInt64LittleEndian(desc, TxDescriptor);
        Tokens.EnvChangeBytes(outp, 8, desc, Array.Empty<byte>());
        if (Program.Log) Console.Error.WriteLine($"[{Spid}] BEGIN {level}");
    }

    /// <summary>Commits or rolls back; a failed commit (serialization failure) is reported as error 1205.</summary>
    public bool EndTx(bool commit, TdsBuffer outp)
    {
        if (Tx == null) return true;
        var desc = new byte[8];
        BinaryPrimitives.WriteInt64LittleEndian(desc, TxDescriptor);
        bool ok = true;
        try
        {
            if (commit) Tx.Commit(); else Tx.Rollback();
        }
        catch (PostgresException ex)
        {
            ok = false;
            Executor.WriteError(this, outp, ex);
        }
        catch (Exception ex)
        {
            ok = false;
            Tokens.Error(outp, 3902, 1, 16, ex.Message, Spid);
        }
        if (Tx == null) return ok; // a serialization failure on commit: AbortTx has answered the rollback
        try { Tx.Dispose(); } catch { }
        Tx = null;
        TxDescriptor = 0;
        Tokens.EnvChangeBytes(outp, (byte)(commit && ok ? 9 : 10), Array.Empty<byte>(), desc);
        if (Program.Log) Console.Error.WriteLine($"[{Spid}] {(commit ? "COMMIT" : "ROLLBACK")} {(ok ? "ok" : "failed")}");
        return ok;
    }

    /// <summary>After a deadlock/serialization failure SQL Server has rolled the transaction back.</summary>
    public void AbortTx(TdsBuffer outp)
    {
        if (Tx == null) return;
        var desc = new byte[8];
        BinaryPrimitives.WriteInt64LittleEndian(desc, TxDescriptor);
        try { Tx.Rollback(); } catch { }
        try { Tx.Dispose(); } catch { }
        Tx = null;
        TxDescriptor = 0;
        Tokens.EnvChangeBytes(outp, 10, Array.Empty<byte>(), desc);
    }
}
