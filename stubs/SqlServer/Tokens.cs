/*
 * Writes the TDS reply tokens DONE, ERROR, INFO and ENVCHANGE into a TdsBuffer. It also decodes
 * one RPC parameter from a TdsReader: its name, its status byte, and a value typed as a .NET
 * object chosen by the TYPE_INFO byte.
 */
using System.Globalization;
using System.Numerics;
using System.Text;

namespace IxneDex.Stubs.SqlServer;

/// <summary>TDS token writers (DONE, ERROR, INFO, ENVCHANGE) and the RPC parameter reader.</summary>
public static class Tokens
{
    public const ushort DONE_MORE = 0x01, DONE_ERROR = 0x02, DONE_COUNT = 0x10, DONE_ATTN = 0x20;

    public static void Done(TdsBuffer b, byte token, ushort status, ushort curCmd, long rowCount)
    {
        b.U8(token);
        b.U16(status);
        b.U16(curCmd);
        b.I64(rowCount);
    }

    static void Message(TdsBuffer b, byte token, int number, byte state, byte cls, string text, ushort spid)
    {
        b.U8(token);
        int lenPos = b.Length; b.U16(0);
        int start = b.Length;
        b.I32(number);
        b.U8(state);
        b.U8(cls);
        b.USVarChar(text);
        // The server name is always SQLEXPRESS, the procedure name is empty, the line number is 1,
        // and spid is never written. SQL Server sends its real instance name, the procedure and
        // the line of the statement.
        b.BVarChar("SQLEXPRESS");
        b.BVarChar("");
        b.I32(1);
        b.SetU16(lenPos, b.Length - start);
    }

    public static void Error(TdsBuffer b, int number, byte state, byte cls, string text, ushort spid) => Message(b, 0xAA, number, state, cls, text, spid);
    public static void Info(TdsBuffer b, int number, byte state, byte cls, string text, ushort spid) => Message(b, 0xAB, number, state, cls, text, spid);

    public static void EnvChange(TdsBuffer b, byte type, string newValue, string oldValue)
    {
        b.U8(0xE3);
        int lenPos = b.Length; b.U16(0);
        int start = b.Length;
        b.U8(type);
        b.BVarChar(newValue);
        b.BVarChar(oldValue);
        b.SetU16(lenPos, b.Length - start);
    }

    public static void EnvChangeBytes(TdsBuffer b, byte type, byte[] newValue, byte[] oldValue)
    {
        b.U8(0xE3);
        b.U16(1 + 1 + newValue.Length + 1 + oldValue.Length);
        b.U8(type);
        b.U8((byte)newValue.Length); b.Bytes(newValue);
        b.U8((byte)oldValue.Length); b.Bytes(oldValue);
    }
}

/// <summary>One RPC parameter: name, status and value decoded from its TYPE_INFO.</summary>
public sealed class RpcParam
{
    public string Name;
    public byte Status;
    public object Value;   // DBNull.Value, string, Guid, long, int, bool, decimal, double, DateTime, byte[]

    public static RpcParam Read(TdsReader r)
    {
        var p = new RpcParam { Name = r.BVarChar(), Status = r.U8() };
        byte type = r.U8();
        p.Value = ReadValue(r, type);
        return p;
    }

    static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);

    static object ReadValue(TdsReader r, byte type)
    {
        switch (type)
        {
            // fixed-length types
            case 0x1F: return DBNull.Value;                    // NULL
            case 0x30: return (int)r.U8();                      // TINYINT
            case 0x32: return r.U8() != 0;                      // BIT
            case 0x34: return (int)(short)r.U16();              // SMALLINT
            case 0x38: return r.I32();                          // INT
            case 0x7F: return r.I64();                          // BIGINT
            case 0x3B: return (double)BitConverter.Int32BitsToSingle(r.I32()); // REAL
            case 0x3E: return BitConverter.Int64BitsToDouble(r.I64());        // FLOAT
            case 0x3D: return DateTimeValue(r.I32(), r.U32());  // DATETIME
            case 0x3A: { int days = r.U16(); int mins = r.U16(); return Epoch1900.AddDays(days).AddMinutes(mins); }
            case 0x3C: { long hi = r.I32(); uint lo = r.U32(); return ((hi << 32) | lo) / 10000m; } // MONEY
            case 0x7A: return r.I32() / 10000m;                // SMALLMONEY

            // byte-length types
            case 0x24: // GUID
                {
                    r.U8();
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    return new Guid(r.Bytes(16));
                }
            case 0x26: // INTN
                {
                    r.U8();
                    int len = r.U8();
                    return len switch
                    {
                        0 => DBNull.Value,
                        1 => (object)(int)r.U8(),
                        2 => (int)(short)r.U16(),
                        4 => r.I32(),
                        8 => r.I64(),
                        _ => throw new InvalidDataException("INTN length " + len)
                    };
                }
            case 0x68: // BITN
                {
                    r.U8();
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    return r.U8() != 0;
                }
            case 0x6D: // FLTN
                {
                    r.U8();
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    if (len == 4) return (double)BitConverter.Int32BitsToSingle(r.I32());
                    return BitConverter.Int64BitsToDouble(r.I64());
                }
            case 0x6E: // MONEYN
                {
                    r.U8();
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    if (len == 4) return r.I32() / 10000m;
                    long hi = r.I32(); uint lo = r.U32(); return ((hi << 32) | lo) / 10000m;
                }
            case 0x6F: // DATETIMN
                {
                    r.U8();
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    if (len == 4) { int days = r.U16(); int mins = r.U16(); return Epoch1900.AddDays(days).AddMinutes(mins); }
                    return DateTimeValue(r.I32(), r.U32());
                }
            case 0x6A: // DECIMALN
            case 0x6C: // NUMERICN
                {
                    r.U8(); r.U8(); int scale = r.U8();
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    bool positive = r.U8() == 1;
                    var mant = new BigInteger(r.Bytes(len - 1), isUnsigned: true, isBigEndian: false);
                    if (!positive) mant = -mant;
                    return decimal.Parse(ScaleString(mant, scale), CultureInfo.InvariantCulture);
                }
            case 0x28: // DATEN
                {
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    var b = r.Bytes(3);
                    return DateTime.MinValue.AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
                }
            case 0x29: // TIMEN
            case 0x2A: // DATETIME2N
            case 0x2B: // DATETIMEOFFSETN
                {
                    int scale = r.U8();
                    int len = r.U8();
                    if (len == 0) return DBNull.Value;
                    int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    var tb = r.Bytes(tlen);
                    long t = 0;
                    for (int i = tlen - 1; i >= 0; i--) t = (t << 8) | tb[i];
                    for (int i = scale; i < 7; i++) t *= 10;
                    if (type == 0x29) return new TimeSpan(t);
                    var db = r.Bytes(3);
                    var dt = DateTime.MinValue.AddDays(db[0] | (db[1] << 8) | (db[2] << 16)).AddTicks(t);
                    // Returns the local clock time (UTC plus offset) as a DateTime and drops the
                    // offset, whereas SQL Server keeps the value as a datetimeoffset with its
                    // offset.
                    if (type == 0x2B) { int off = (short)r.U16(); return new DateTimeOffset(dt.AddMinutes(off), TimeSpan.FromMinutes(off)).DateTime; }
                    return dt;
                }

            // ushort-length types
            case 0xE7: // NVARCHAR
            case 0xEF: // NCHAR
            case 0xA7: // BIGVARCHAR
            case 0xAF: // BIGCHAR
            case 0xA5: // BIGVARBINARY
            case 0xAD: // BIGBINARY
                {
                    int maxLen = r.U16();
                    bool text = type != 0xA5 && type != 0xAD;
                    bool unicode = type == 0xE7 || type == 0xEF;
                    // The five collation bytes are skipped and single-byte text is always decoded
                    // as Latin1. SQL Server decodes it by the code page of the collation.
                    if (text) r.Skip(5); // collation
                    byte[] bytes;
                    if (maxLen == 0xFFFF)
                    {
                        bytes = ReadPlp(r);
                        if (bytes == null) return DBNull.Value;
                    }
                    else
                    {
                        int len = r.U16();
                        if (len == 0xFFFF) return DBNull.Value;
                        bytes = r.Bytes(len);
                    }
                    if (!text) return bytes;
                    return unicode ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
                }

            // long-length types
            case 0x63: // NTEXT
            case 0x23: // TEXT
            case 0x22: // IMAGE
                {
                    r.I32();
                    if (type != 0x22) r.Skip(5);
                    int tpLen = r.U8();
                    if (tpLen == 0) { return DBNull.Value; }
                    r.Skip(tpLen + 8);
                    int len = r.I32();
                    var bytes = r.Bytes(len);
                    if (type == 0x22) return bytes;
                    return type == 0x63 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
                }
            default:
                // Types not listed here are rejected, such as xml, sql_variant, user-defined types
                // and table-valued parameters, though SQL Server accepts them as RPC parameters.
                throw new NotSupportedException($"RPC-Parametertyp 0x{type:X2} wird vom SQL Server-Ersatz nicht unterstützt.");
        }
    }

    static byte[] ReadPlp(TdsReader r)
    {
        ulong total = r.U64();
        if (total == 0xFFFFFFFFFFFFFFFF) return null;
        var ms = new MemoryStream();
        while (true)
        {
            uint chunk = r.U32();
            if (chunk == 0) break;
            ms.Write(r.Bytes((int)chunk));
        }
        return ms.ToArray();
    }

    static DateTime DateTimeValue(int days, uint ticks300)
    {
        return Epoch1900.AddDays(days).AddTicks((long)Math.Round(ticks300 * (TimeSpan.TicksPerSecond / 300.0)));
    }

    static string ScaleString(BigInteger mant, int scale)
    {
        bool neg = mant.Sign < 0;
        string digits = BigInteger.Abs(mant).ToString(CultureInfo.InvariantCulture);
        if (scale > 0)
        {
            digits = digits.PadLeft(scale + 1, '0');
            digits = digits.Substring(0, digits.Length - scale) + "." + digits.Substring(digits.Length - scale);
        }
        return (neg ? "-" : "") + digits;
    }
}
