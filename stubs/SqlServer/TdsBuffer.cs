/*
 * Builds outgoing TDS message bytes in a buffer that at least doubles when full, with BVarChar and
 * USVarChar writing a character count before the UCS-2 text after silently cutting it to 255 or
 * 65535 characters; TdsReader walks a received message from Pos and throws InvalidDataException
 * rather than read past its end.
 */
using System.Buffers.Binary;
using System.Text;

namespace IxneDex.Stubs.SqlServer;

/// <summary>Growable little-endian byte buffer for building TDS messages.</summary>
public sealed class TdsBuffer
{
    byte[] _buf = new byte[1024];
    int _len;

    public int Length => _len;
    public ReadOnlySpan<byte> Span => _buf.AsSpan(0, _len);
    public void Clear() => _len = 0;

    Span<byte> Grow(int n)
    {
        if (_len + n > _buf.Length) Array.Resize(ref _buf, Math.Max(_buf.Length * 2, _len + n));
        var s = _buf.AsSpan(_len, n);
        _len += n;
        return s;
    }

    public void U8(byte v) => Grow(1)[0] = v;
    public void U16(int v) => BinaryPrimitives.WriteUInt16LittleEndian(Grow(2), (ushort)v);
    public void U16BE(int v) => BinaryPrimitives.WriteUInt16BigEndian(Grow(2), (ushort)v);
    public void I32(int v) => BinaryPrimitives.WriteInt32LittleEndian(Grow(4), v);
    public void U32(uint v) => BinaryPrimitives.WriteUInt32LittleEndian(Grow(4), v);
    public void I64(long v) => BinaryPrimitives.WriteInt64LittleEndian(Grow(8), v);
    public void U64(ulong v) => BinaryPrimitives.WriteUInt64LittleEndian(Grow(8), v);
    public void F64(double v) => BinaryPrimitives.WriteDoubleLittleEndian(Grow(8), v);
    public void F32(float v) => BinaryPrimitives.WriteSingleLittleEndian(Grow(4), v);
    public void Bytes(ReadOnlySpan<byte> b) => b.CopyTo(Grow(b.Length));
    public void Ucs2(string s) => Encoding.Unicode.GetBytes(s, Grow(s.Length * 2));

    /// <summary>B_VARCHAR: one byte character count, then UCS-2.</summary>
    public void BVarChar(string s)
    {
        s ??= "";
        if (s.Length > 255) s = s.Substring(0, 255);
        U8((byte)s.Length);
        Ucs2(s);
    }

    /// <summary>US_VARCHAR: two byte character count, then UCS-2.</summary>
    public void USVarChar(string s)
    {
        s ??= "";
        if (s.Length > 65535) s = s.Substring(0, 65535);
        U16(s.Length);
        Ucs2(s);
    }

    public void SetU16(int pos, int v) => BinaryPrimitives.WriteUInt16LittleEndian(_buf.AsSpan(pos, 2), (ushort)v);
}

/// <summary>Sequential little-endian reader over a received TDS message.</summary>
public sealed class TdsReader
{
    readonly byte[] _b;
    public int Pos;
    public TdsReader(byte[] b, int pos = 0) { _b = b; Pos = pos; }
    public int Remaining => _b.Length - Pos;
    public byte[] Buffer => _b;

    void Need(int n) { if (Pos + n > _b.Length) throw new InvalidDataException("TDS message too short"); }
    public byte U8() { Need(1); return _b[Pos++]; }
    public ushort U16() { Need(2); var v = BinaryPrimitives.ReadUInt16LittleEndian(_b.AsSpan(Pos)); Pos += 2; return v; }
    public int I32() { Need(4); var v = BinaryPrimitives.ReadInt32LittleEndian(_b.AsSpan(Pos)); Pos += 4; return v; }
    public uint U32() { Need(4); var v = BinaryPrimitives.ReadUInt32LittleEndian(_b.AsSpan(Pos)); Pos += 4; return v; }
    public long I64() { Need(8); var v = BinaryPrimitives.ReadInt64LittleEndian(_b.AsSpan(Pos)); Pos += 8; return v; }
    public ulong U64() { Need(8); var v = BinaryPrimitives.ReadUInt64LittleEndian(_b.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Bytes(int n) { Need(n); var r = _b.AsSpan(Pos, n).ToArray(); Pos += n; return r; }
    public void Skip(int n) { Need(n); Pos += n; }
    public string Ucs2(int chars) { Need(chars * 2); var s = Encoding.Unicode.GetString(_b, Pos, chars * 2); Pos += chars * 2; return s; }
    public string BVarChar() => Ucs2(U8());
    public string USVarChar() => Ucs2(U16());
}
