// SQL Server stand-in for this project (a real SQL Server cannot be had here): the TDS 7.4 wire
// layer, written from the MS-TDS specification. Packet framing, byte readers/writers, the token
// stream the server sends (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE, ERROR) and the decoding
// of typed RPC parameters that SqlClient sends with sp_executesql.
using System.Numerics;
using System.Text;

namespace SqlStandIn;

sealed class TdsMessage { public byte Type, Status; public byte[] Data; }

/// <summary>Reads whole messages (packets up to EOM) and writes messages split into packets.</summary>
sealed class TdsStream(Stream s)
{
    public int PacketSize = 4096;
    byte packetId;

    public TdsMessage Read()
    {
        var hdr = new byte[8]; var body = new MemoryStream(); TdsMessage m = null;
        while (true)
        {
            if (!Fill(hdr)) return null;
            var buf = new byte[((hdr[2] << 8) | hdr[3]) - 8];
            if (!Fill(buf)) return null;
            m ??= new TdsMessage { Type = hdr[0], Status = hdr[1] };
            body.Write(buf);
            if ((hdr[1] & 1) != 0) break;            // EOM
        }
        m.Data = body.ToArray();
        return m;
    }

    bool Fill(byte[] b)
    {
        for (int n = 0; n < b.Length;) { int r = s.Read(b, n, b.Length - n); if (r <= 0) return false; n += r; }
        return true;
    }

    public void Write(byte type, byte[] data)
    {
        int max = PacketSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off); bool last = off + n >= data.Length;
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            // Bytes 4 and 5 (SPID) and byte 7 (window) stay 0, whereas SQL Server puts the session
            // id in the SPID field.
            p[6] = ++packetId;
            Buffer.BlockCopy(data, off, p, 8, n);
            s.Write(p, 0, p.Length);
            off += n;
        } while (off < data.Length);
        s.Flush();
    }
}

/// <summary>Little-endian reader over a message payload.</summary>
sealed class Rd(byte[] b, int p = 0)
{
    public int Pos = p;
    public int Left => b.Length - Pos;
    public byte U8() => b[Pos++];
    public ushort U16() { var v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
    public long I64() { var v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var r = new byte[n]; Buffer.BlockCopy(b, Pos, r, 0, n); Pos += n; return r; }
    public string Utf16(int chars) { var v = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return v; }
    public string BVarChar() => Utf16(U8());
    public void SkipAllHeaders() { if (Left >= 4) { int len = BitConverter.ToInt32(b, Pos); Pos += len; } }
}

/// <summary>Column types the stand-in sends; each maps to the CLR type SqlClient gives back.</summary>
enum CT { Int, BigInt, SmallInt, TinyInt, Bit, DateTime, Money, Decimal, Float, NVarChar, VarBinary }

sealed class Col { public string Name; public CT Type; public byte Prec = 18, Scale; }

/// <summary>Builds a server response (a token stream) in memory.</summary>
sealed class Wr
{
    // Chinese_PRC_CI_AS: LCID 0x0804, case/kana/width-insensitive, code page 936.
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    static readonly DateTime Epoch = new(1900, 1, 1);
    readonly MemoryStream m = new();
    public byte[] ToArray() => m.ToArray();
    public void U8(int v) => m.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void I32(int v) => m.Write(BitConverter.GetBytes(v));
    public void I64(long v) => m.Write(BitConverter.GetBytes(v));
    public void Raw(byte[] b) => m.Write(b);
    public void BVarChar(string s) { U8(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(int type, string nv, string ov)
    {
        U8(0xE3); U16(1 + 1 + nv.Length * 2 + 1 + ov.Length * 2); U8(type); BVarChar(nv); BVarChar(ov);
    }
    public void EnvChangeBin(int type, byte[] nv, byte[] ov)
    {
        U8(0xE3); U16(3 + nv.Length + ov.Length); U8(type); U8(nv.Length); Raw(nv); U8(ov.Length); Raw(ov);
    }
    public void LoginAck(uint tdsVersion)
    {
        const string prog = "Microsoft SQL Server";
        U8(0xAD); U16(1 + 4 + 1 + prog.Length * 2 + 4); U8(1);
        Raw(BitConverter.GetBytes(tdsVersion).Reverse().ToArray());      // sent big-endian
        BVarChar(prog); U8(10); U8(50); U8(0x06); U8(0x40);              // 10.50.1600
    }
    public void Done(int token, int status, int curCmd, long count) { U8(token); U16(status); U16(curCmd); I64(count); }
    public void Error(int number, string msg, int cls = 16, bool info = false)
    {
        if (msg.Length > 4000) msg = msg[..4000];
        const string server = "SQLSTANDIN";
        U8(info ? 0xAB : 0xAA); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + 4);
        // State and line number are always 1 and the procedure name is always empty, whereas SQL
        // Server reports the real state, procedure and line.
        I32(number); U8(1); U8(cls); UsVarChar(msg); BVarChar(server); BVarChar(""); I32(1);
    }

    public void ColMetadata(List<Col> cols)
    {
        U8(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            // Every column is flagged nullable even if it was declared NOT NULL, and each type
            // goes out in its nullable form (INTN, BITN, DATETIMN, MONEYN, FLTN, DECIMALN);
            // strings always go out as nvarchar(max) and binaries as varbinary(max), whatever
            // length the column was declared with. SQL Server sends each column's declared type,
            // length and nullability.
            I32(0); U16(0x0009);                                          // nullable, updatable
            switch (c.Type)
            {
                case CT.Int: U8(0x26); U8(4); break;
                case CT.BigInt: U8(0x26); U8(8); break;
                case CT.SmallInt: U8(0x26); U8(2); break;
                case CT.TinyInt: U8(0x26); U8(1); break;
                case CT.Bit: U8(0x68); U8(1); break;
                case CT.DateTime: U8(0x6F); U8(8); break;
                case CT.Money: U8(0x6E); U8(8); break;
                case CT.Decimal: U8(0x6A); U8(17); U8(c.Prec); U8(c.Scale); break;
                case CT.Float: U8(0x6D); U8(8); break;
                case CT.NVarChar: U8(0xE7); U16(0xFFFF); Raw(Collation); break;
                case CT.VarBinary: U8(0xA5); U16(0xFFFF); break;
            }
            BVarChar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
    }

    public void Row(List<Col> cols, object[] row)
    {
        U8(0xD1);
        for (int i = 0; i < cols.Count; i++)
        {
            var c = cols[i]; var v = row[i];
            bool plp = c.Type is CT.NVarChar or CT.VarBinary;
            if (v == null) { if (plp) I64(-1); else U8(0); continue; }
            switch (c.Type)
            {
                case CT.Int: U8(4); I32((int)v); break;
                case CT.BigInt: U8(8); I64((long)v); break;
                case CT.SmallInt: U8(2); U16((short)v); break;
                case CT.TinyInt: U8(1); U8((byte)v); break;
                case CT.Bit: U8(1); U8((bool)v ? 1 : 0); break;
                case CT.Float: U8(8); m.Write(BitConverter.GetBytes((double)v)); break;
                case CT.DateTime:
                    {
                        var d = (DateTime)v; int days = (d.Date - Epoch).Days;
                        long t = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                        if (t >= 25920000) { days++; t -= 25920000; }
                        U8(8); I32(days); I32((int)t); break;
                    }
                case CT.Money:
                    {
                        long x = (long)decimal.Round((decimal)v * 10000m);
                        U8(8); I32((int)(x >> 32)); I32((int)x); break;
                    }
                case CT.Decimal:
                    {
                        var d = decimal.Round((decimal)v, c.Scale);
                        var mag = new BigInteger(Math.Abs(d) * Pow10(c.Scale)).ToByteArray();
                        var b = new byte[16]; Buffer.BlockCopy(mag, 0, b, 0, Math.Min(16, mag.Length));
                        U8(17); U8(d < 0 ? 0 : 1); Raw(b); break;
                    }
                default:
                    {
                        var b = v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                        I64(b.Length);
                        if (b.Length > 0) { I32(b.Length); Raw(b); }
                        I32(0); break;
                    }
            }
        }
    }

    static decimal Pow10(int n) { decimal r = 1; while (n-- > 0) r *= 10; return r; }
}

/// <summary>Decodes one RPC parameter: name, TYPE_INFO and value into a value SQLite can bind.</summary>
static class Params
{
    static readonly DateTime Epoch = new(1900, 1, 1);
    public static readonly DateTime Zero = new(1, 1, 1);
    public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff";

    public static (string name, object value, bool isString) Read(Rd r)
    {
        string name = r.BVarChar(); r.U8();                               // status flags
        byte t = r.U8(); int maxLen = 0; byte scale = 0; byte[] coll = null;
        switch (t)
        {
            case 0x30: case 0x32: case 0x34: case 0x38: case 0x3A: case 0x3B: case 0x3C:
            case 0x3D: case 0x3E: case 0x7A: case 0x7F: case 0x1F:
                return (name, Fixed(t, r), false);
            case 0x28: break;                                               // date
            case 0x29: case 0x2A: case 0x2B: scale = r.U8(); break;         // time, datetime2, datetimeoffset
            case 0x37: case 0x3F: case 0x6A: case 0x6C: maxLen = r.U8(); r.U8(); scale = r.U8(); break;
            case 0xA5: case 0xAD: maxLen = r.U16(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: maxLen = r.U16(); coll = r.Bytes(5); break;
            case 0x22: maxLen = r.I32(); break;
            case 0x23: case 0x63: maxLen = r.I32(); coll = r.Bytes(5); break;
            // For an XML parameter, the schema collection names are read and dropped, and the
            // value is taken as plain UTF-16 text; SQL Server would check a typed XML value
            // against that schema collection.
            case 0xF1: if (r.U8() != 0) { r.BVarChar(); r.BVarChar(); r.Utf16(r.U16()); } maxLen = 0xFFFF; break;
            default: maxLen = r.U8(); break;                                // the other BYTELEN types
        }
        bool str = t is 0xA7 or 0xAF or 0xE7 or 0xEF or 0x23 or 0x63 or 0xF1 or 0x27 or 0x2F;
        byte[] data;
        if (t is 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF or 0xF1)
        {
            if (maxLen == 0xFFFF) data = Plp(r);
            else { int n = r.U16(); data = n == 0xFFFF ? null : r.Bytes(n); }
        }
        else if (t is 0x22 or 0x23 or 0x63) { int n = r.I32(); data = n < 0 ? null : r.Bytes(n); }
        else { int n = r.U8(); data = n == 0 && t is not (0x27 or 0x2F or 0x25 or 0x2D) ? null : r.Bytes(n); }
        if (data == null) return (name, DBNull.Value, str);
        object v = t switch
        {
            0xE7 or 0xEF or 0x63 or 0xF1 => Encoding.Unicode.GetString(data),
            0xA7 or 0xAF or 0x23 or 0x27 or 0x2F => CodePage(coll).GetString(data),
            0x26 => data.Length switch { 1 => (long)data[0], 2 => (long)BitConverter.ToInt16(data), 4 => (long)BitConverter.ToInt32(data), _ => BitConverter.ToInt64(data) },
            0x68 => data[0] != 0 ? 1L : 0L,
            0x6D => data.Length == 4 ? (double)BitConverter.ToSingle(data) : BitConverter.ToDouble(data),
            0x6E => (double)Money(data),
            0x6F => DateTimeVal(data).ToString(DateFmt),
            0x37 or 0x3F or 0x6A or 0x6C => (double)Dec(data, scale),
            0x24 => new Guid(data).ToString(),
            0x28 => Zero.AddDays(Int24(data, 0)).ToString(DateFmt),
            0x29 => Zero.AddTicks(Time(data, data.Length, scale)).ToString("HH:mm:ss.fff"),
            0x2A => Zero.AddDays(Int24(data, data.Length - 3)).AddTicks(Time(data, data.Length - 3, scale)).ToString(DateFmt),
            0x2B => new DateTimeOffset(Zero.AddDays(Int24(data, data.Length - 5)).AddTicks(Time(data, data.Length - 5, scale)), TimeSpan.Zero)
                        .ToOffset(TimeSpan.FromMinutes(BitConverter.ToInt16(data, data.Length - 2))).DateTime.ToString(DateFmt),
            _ => data,                                                      // binary types
        };
        return (name, v, str);
    }

    static object Fixed(byte t, Rd r) => t switch
    {
        0x30 => (long)r.U8(),
        0x32 => r.U8() != 0 ? 1L : 0L,
        0x34 => (long)(short)r.U16(),
        0x38 => (long)r.I32(),
        0x7F => r.I64(),
        0x3B => (double)BitConverter.ToSingle(r.Bytes(4)),
        0x3E => BitConverter.ToDouble(r.Bytes(8)),
        0x3C => (double)Money(r.Bytes(8)),
        0x7A => r.I32() / 10000.0,
        0x3D => DateTimeVal(r.Bytes(8)).ToString(DateFmt),
        0x3A => DateTimeVal(r.Bytes(4)).ToString(DateFmt),
        _ => DBNull.Value,
    };

    static decimal Money(byte[] d) => d.Length == 4 ? BitConverter.ToInt32(d) / 10000m
        : (((long)BitConverter.ToInt32(d, 0) << 32) | BitConverter.ToUInt32(d, 4)) / 10000m;

    static DateTime DateTimeVal(byte[] d) => d.Length == 4
        ? Epoch.AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2))
        : Epoch.AddDays(BitConverter.ToInt32(d, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(d, 4) / 0.3));

    static decimal Dec(byte[] d, byte scale)
    {
        var mag = new BigInteger(d.AsSpan(1), isUnsigned: true);
        var v = (decimal)mag; for (int i = 0; i < scale; i++) v /= 10;
        return d[0] == 0 ? -v : v;
    }

    static int Int24(byte[] d, int o) => d[o] | (d[o + 1] << 8) | (d[o + 2] << 16);

    static long Time(byte[] d, int len, byte scale)
    {
        long v = 0; for (int i = len - 1; i >= 0; i--) v = (v << 8) | d[i];
        for (int i = scale; i < 7; i++) v *= 10;                            // to 100ns ticks
        return v;
    }

    static byte[] Plp(Rd r)
    {
        long total = r.I64(); if (total == -1) return null;
        var ms = new MemoryStream();
        for (int n; (n = r.I32()) != 0;) ms.Write(r.Bytes(n));
        return ms.ToArray();
    }

    /// <summary>Encoding of a varchar value from its 5-byte collation (LCID, flags, sort id).</summary>
    public static Encoding CodePage(byte[] c)
    {
        if (c == null) return Encoding.GetEncoding(936);
        int info = BitConverter.ToInt32(c, 0), lcid = info & 0xFFFFF;
        if ((info & (1 << 26)) != 0) return Encoding.UTF8;
        if (c[4] != 0) return Encoding.GetEncoding(1252);
        return Encoding.GetEncoding(lcid switch
        {
            0x0804 or 0x1004 => 936, 0x0404 or 0x0C04 or 0x1404 => 950, 0x0411 => 932, 0x0412 => 949, _ => 1252,
        });
    }
}
