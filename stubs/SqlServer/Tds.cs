// Stand-in for Microsoft SQL Server, used because SQL Server cannot be had on this machine.
// Tds.cs: the part of TDS 7.4 (MS-TDS) that System.Data.SqlClient uses: PRELOGIN without TLS, LOGIN7,
// SQL_BATCH, RPC sp_executesql, ATTENTION; answers as COLMETADATA / ROW / DONE / ERROR tokens.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>Token stream builder (little-endian, as TDS tokens are).</summary>
sealed class Buf
{
    public readonly MemoryStream M = new();
    public void B(int v) => M.WriteByte((byte)v);
    public void U16(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); M.Write(s); }
    public void I32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); M.Write(s); }
    public void U32(uint v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(s, v); M.Write(s); }
    public void I64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); M.Write(s); }
    public void Bytes(byte[] b) => M.Write(b);
    public void BVar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public byte[] ToArray() => M.ToArray();
}

public sealed class TdsConnection : ISink
{
    // SQL_Latin1_General_CP1_CI_AS
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;

    readonly NetworkStream net; readonly Catalogs cats; readonly int spid;
    int packetSize = 4096; Session session;
    Buf outBuf; bool rpc; (ushort status, ushort cmd, long count)? pendingDone;

    public TdsConnection(TcpClient client, Catalogs catalogs, int id)
    {
        net = client.GetStream(); cats = catalogs; spid = id;
    }

    // ---------- packets ----------

    (byte type, byte[] data)? ReadMessage()
    {
        var hdr = new byte[8]; var body = new MemoryStream(); byte type = 0; bool first = true;
        while (true)
        {
            if (!ReadExactly(hdr)) return null;
            int len = BinaryPrimitives.ReadUInt16BigEndian(hdr.AsSpan(2));
            if (first) { type = hdr[0]; first = false; }
            var part = new byte[Math.Max(0, len - 8)];
            if (!ReadExactly(part)) return null;
            body.Write(part);
            if ((hdr[1] & 1) != 0) return (type, body.ToArray());
        }
    }

    bool ReadExactly(byte[] b)
    {
        int got = 0;
        while (got < b.Length) { int n = net.Read(b, got, b.Length - got); if (n <= 0) return false; got += n; }
        return true;
    }

    void Send(byte type, byte[] payload)
    {
        int max = packetSize - 8, off = 0; byte id = 1;
        do
        {
            int n = Math.Min(max, payload.Length - off);
            var pkt = new byte[n + 8];
            pkt[0] = type; pkt[1] = (byte)(off + n >= payload.Length ? 1 : 0);
            BinaryPrimitives.WriteUInt16BigEndian(pkt.AsSpan(2), (ushort)(n + 8));
            BinaryPrimitives.WriteUInt16BigEndian(pkt.AsSpan(4), (ushort)spid);
            pkt[6] = id++;
            Array.Copy(payload, off, pkt, 8, n);
            net.Write(pkt);
            off += n;
        } while (off < payload.Length);
    }

    // ---------- session ----------

    public void Run()
    {
        try
        {
            while (true)
            {
                var m = ReadMessage();
                if (m == null) break;
                var (type, data) = m.Value;
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01: case 0x03:
                        if (session == null) return;
                        Request(type, data);
                        break;
                    case 0x06:
                        { var b = new Buf(); Done(b, 0xFD, DoneAttn, 0, 0); Send(4, b.ToArray()); break; }
                    // Message types such as transaction manager requests and bulk load, which SQL
                    // Server handles, get error 40000 here instead.
                    default:
                        outBuf = new Buf(); rpc = false; pendingDone = null;
                        Error(new TsqlError(40000, $"TDS message type 0x{type:X2} is not supported by this stand-in."));
                        Send(4, outBuf.ToArray());
                        break;
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.WriteLine($"[{spid}] connection ended: {e}"); }
        finally { session?.Dispose(); net.Dispose(); }
    }

    /// <summary>
    /// ENCRYPTION is always answered as not supported, so the login goes unencrypted; SQL Server
    /// offers TLS, and a client that demands encryption will refuse this server.
    /// </summary>
    void PreLogin()
    {
        // options: VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS; then the terminator
        var opts = new (byte token, byte[] data)[] {
            (0, new byte[] { 11, 0, 0x08, 0x34, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
            (3, BitConverter.GetBytes(spid)), (4, new byte[] { 0 }) };
        var b = new MemoryStream(); int off = opts.Length * 5 + 1; var body = new MemoryStream();
        foreach (var (token, d) in opts)
        {
            b.WriteByte(token); b.WriteByte((byte)(off >> 8)); b.WriteByte((byte)off); b.WriteByte((byte)(d.Length >> 8)); b.WriteByte((byte)d.Length);
            body.Write(d); off += d.Length;
        }
        b.WriteByte(0xFF); b.Write(body.ToArray());
        Send(4, b.ToArray());
    }

    static string Str(byte[] d, int posField)
    {
        int off = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(posField)), n = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(posField + 2));
        return n == 0 ? "" : Encoding.Unicode.GetString(d, off, n * 2);
    }

    /// <summary>
    /// No password is read and any user name is accepted; SQL Server checks the credentials and
    /// fails a bad login with error 18456.
    /// </summary>
    bool Login(byte[] d)
    {
        uint tdsVersion = BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(4));
        int requested = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(8));
        string user = Str(d, 40), dbName = Str(d, 68);
        if (dbName == "") dbName = "master";
        var b = new Buf();
        var found = cats.Find(dbName);
        string why = null;
        if (found != null)
            try { session = new Session(cats, found); }
            catch (Exception e) { why = " " + e.Message; found = null; }
        if (found == null)
        {
            ErrorToken(b, new TsqlError(4060, $"Cannot open database \"{dbName}\" requested by the login. The login failed.{why}"), 11);
            ErrorToken(b, new TsqlError(18456, $"Login failed for user '{user}'."), 14);
            Done(b, 0xFD, DoneError, 0, 0);
            Send(4, b.ToArray());
            return false;
        }
        // ENVCHANGE database, collation, LOGINACK, packet size, DONE
        EnvChange(b, 1, w => w.BVar(found), w => w.BVar("master"));
        EnvChange(b, 7, w => { w.B(5); w.Bytes(Collation); }, w => w.B(0));
        b.B(0xAD);
        var ack = new Buf();
        ack.B(1);
        uint v = tdsVersion >= 0x74000004 || tdsVersion < 0x70000000 ? 0x74000004u : tdsVersion;
        ack.B((int)(v >> 24)); ack.B((int)(v >> 16)); ack.B((int)(v >> 8)); ack.B((int)v);
        ack.BVar("Microsoft SQL Server"); ack.B(11); ack.B(0); ack.B(0x08); ack.B(0x34);
        b.U16((int)ack.M.Length); b.Bytes(ack.ToArray());
        int size = requested >= 512 && requested <= 32767 ? requested : 4096;
        EnvChange(b, 4, w => w.BVar(size.ToString()), w => w.BVar("4096"));
        Done(b, 0xFD, 0, 0, 0);
        Send(4, b.ToArray());
        packetSize = size;
        return true;
    }

    static void EnvChange(Buf b, int type, Action<Buf> nv, Action<Buf> ov)
    {
        var e = new Buf(); e.B(type); nv(e); ov(e);
        b.B(0xE3); b.U16((int)e.M.Length); b.Bytes(e.ToArray());
    }

    static void Done(Buf b, int token, ushort status, ushort cmd, long count)
    {
        b.B(token); b.U16(status); b.U16(cmd); b.I64(count);
    }

    static void ErrorToken(Buf b, TsqlError e, int cls = 16)
    {
        var t = new Buf();
        t.I32(e.Number); t.B(1); t.B(cls); t.UsVar(e.Message); t.BVar("standin"); t.BVar(""); t.I32(1);
        b.B(0xAA); b.U16((int)t.M.Length); b.Bytes(t.ToArray());
    }

    // ---------- requests ----------

    void Request(byte type, byte[] d)
    {
        outBuf = new Buf(); pendingDone = null; anyDone = false; rpc = type == 0x03;
        int pos = (int)BinaryPrimitives.ReadUInt32LittleEndian(d);   // ALL_HEADERS
        try
        {
            if (type == 0x01)
            {
                var sql = Encoding.Unicode.GetString(d, pos, d.Length - pos);
                session.RunBatch(sql, new Dictionary<string, object>(), this);
            }
            else
            {
                var (name, prms) = ReadRpc(d, pos);
                // Only sp_executesql runs; SQL Server would execute any stored procedure,
                // including sp_prepare and sp_execute as named by ReadRpc.
                if (!name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    throw new TsqlError(2812, $"Could not find stored procedure '{name}'.");
                if (prms.Count == 0 || prms[0].value is not string sql) throw new TsqlError(214, "Procedure expects parameter '@statement' of type 'ntext/nchar/nvarchar'.");
                var dict = new Dictionary<string, object>();
                // The second parameter, the declarations, is skipped, so values keep the types
                // they arrived with; SQL Server converts each value to its declared type.
                foreach (var (pn, pv) in prms.Skip(2)) dict[pn] = pv;
                session.RunBatch(sql, dict, this);
            }
        }
        catch (ReturnSignal) { }
        catch (Exception ex)
        {
            FlushDone(true);
            Error(ex as TsqlError ?? new TsqlError(50000, "The stand-in failed on this statement: " + ex.Message));
            if (ex is not TsqlError) Console.WriteLine($"[{spid}] {ex}");
            Send(4, outBuf.ToArray());
            return;
        }
        bool had = anyDone || pendingDone != null;
        FlushDone(false);
        if (rpc) { outBuf.B(0x79); outBuf.I32(0); Done(outBuf, 0xFE, 0, 0, 0); }
        else if (!had) Done(outBuf, 0xFD, 0, 0, 0);
        Send(4, outBuf.ToArray());
    }

    bool anyDone;

    void Error(TsqlError e)
    {
        ErrorToken(outBuf, e);
        if (rpc) { outBuf.B(0x79); outBuf.I32(0); }
        Done(outBuf, rpc ? 0xFE : 0xFD, DoneError, 0, 0);
    }

    void FlushDone(bool more)
    {
        if (pendingDone is not { } p) return;
        Done(outBuf, rpc ? 0xFF : 0xFD, (ushort)(p.status | (more || rpc ? DoneMore : 0)), p.cmd, p.count);
        pendingDone = null; anyDone = true;
    }

    public void Done(ushort cmd, long count, bool hasCount)
    {
        FlushDone(true);
        pendingDone = ((ushort)(hasCount ? DoneCount : 0), cmd, hasCount ? count : 0);
    }

    public void Rows(Column[] cols, List<object[]> rows)
    {
        FlushDone(true);
        var b = outBuf;
        b.B(0x81); b.U16(cols.Length);
        foreach (var c in cols)
        {
            var t = c.Type;
            // Every column is reported nullable, and every other-typed column as nvarchar of 8000
            // bytes or max whatever its declared length; SQL Server reports each column's own
            // nullability and length.
            b.U32(0); b.U16(0x0001 | 0x0008);
            if (t.IsInt) { b.B(0x26); b.B(IntLen(t)); }
            else if (t.IsBit) { b.B(0x68); b.B(1); }
            else if (t.IsFloat) { b.B(0x6D); b.B(t.Base == "real" ? 4 : 8); }
            else if (t.IsDecimal) { b.B(0x6A); b.B(17); b.B(Math.Clamp(t.Prec, 1, 38)); b.B(t.Scale); }
            else if (t.IsDate) { b.B(0x6F); b.B(8); }
            else { b.B(0xE7); b.U16(t.IsMax ? 0xFFFF : 8000); b.Bytes(Collation); }
            b.BVar(c.Name ?? "");
        }
        foreach (var r in rows)
        {
            b.B(0xD1);
            for (int k = 0; k < cols.Length; k++) Value(b, cols[k].Type, r[k]);
        }
    }

    static int IntLen(SqlType t) => t.Base switch { "bigint" => 8, "smallint" => 2, "tinyint" => 1, _ => 4 };

    static void Value(Buf b, SqlType t, object v)
    {
        if (t.IsText && !t.IsMax)
        {
            if (v == null) { b.U16(0xFFFF); return; }
            var s = (string)v; if (s.Length > 4000) s = s.Substring(0, 4000);
            b.U16(s.Length * 2); b.Bytes(Encoding.Unicode.GetBytes(s)); return;
        }
        if (t.IsText)
        {
            if (v == null) { b.I64(-1); return; }
            var bytes = Encoding.Unicode.GetBytes((string)v);
            b.I64(bytes.Length);
            if (bytes.Length > 0) { b.I32(bytes.Length); b.Bytes(bytes); }
            b.I32(0); return;
        }
        if (v == null) { b.B(0); return; }
        if (t.IsInt)
        {
            long l = (long)v; int n = IntLen(t); b.B(n);
            if (n == 8) b.I64(l); else if (n == 4) b.I32((int)l); else if (n == 2) b.U16((ushort)(short)l); else b.B((byte)l);
        }
        else if (t.IsBit) { b.B(1); b.B((bool)v ? 1 : 0); }
        else if (t.IsFloat)
        {
            if (t.Base == "real") { b.B(4); b.I32(BitConverter.SingleToInt32Bits((float)(double)v)); }
            else { b.B(8); b.I64(BitConverter.DoubleToInt64Bits((double)v)); }
        }
        else if (t.IsDecimal)
        {
            var d = (decimal)v;
            var unscaled = new BigInteger(Math.Round(Math.Abs(d) * (decimal)Math.Pow(10, Math.Min(t.Scale, 28)), 0));
            var mag = unscaled.ToByteArray(isUnsigned: true, isBigEndian: false);
            b.B(17); b.B(d < 0 ? 0 : 1);
            var m = new byte[16]; Array.Copy(mag, m, Math.Min(16, mag.Length)); b.Bytes(m);
        }
        else if (t.IsDate)
        {
            var dt = (DateTime)v;
            int days = (int)(dt.Date - Conv.Zero).TotalDays;
            uint ticks = (uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3);
            if (ticks >= 25920000) { days++; ticks = 0; }
            b.B(8); b.I32(days); b.U32(ticks);
        }
    }

    // ---------- RPC parameters ----------

    static (string name, List<(string name, object value)> prms) ReadRpc(byte[] d, int p)
    {
        string name;
        int nl = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p)); p += 2;
        if (nl == 0xFFFF)
        {
            int id = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p)); p += 2;
            name = id switch { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", _ => "proc #" + id };
        }
        else { name = Encoding.Unicode.GetString(d, p, nl * 2); p += nl * 2; }
        p += 2; // option flags
        var list = new List<(string, object)>();
        // Reading stops at the first batch separator, so later RPCs sent in the same request are
        // ignored; SQL Server runs each of them in turn.
        while (p < d.Length && d[p] != 0x80 && d[p] != 0xFF)
        {
            int n = d[p++];
            var pn = Encoding.Unicode.GetString(d, p, n * 2).ToLowerInvariant(); p += n * 2;
            p++; // status flags
            list.Add((pn, ReadValue(d, ref p)));
        }
        return (name, list);
    }

    static object ReadValue(byte[] d, ref int p)
    {
        byte type = d[p++];
        int U16(ref int q) { int v = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(q)); q += 2; return v; }
        int I32(ref int q) { int v = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(q)); q += 4; return v; }
        object Fixed(int len, ref int q)
        {
            var s = d.AsSpan(q, len); q += len;
            return (type, len) switch
            {
                (0x6D or 0x3B or 0x3E, 4) => (double)BinaryPrimitives.ReadSingleLittleEndian(s),
                (0x6D or 0x3B or 0x3E, 8) => BinaryPrimitives.ReadDoubleLittleEndian(s),
                (0x6F or 0x3D or 0x3A, 4) => Conv.Fmt(Conv.Zero.AddDays(BinaryPrimitives.ReadUInt16LittleEndian(s)).AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(s[2..]))),
                (0x6F or 0x3D or 0x3A, 8) => Conv.Fmt(Conv.Zero.AddDays(BinaryPrimitives.ReadInt32LittleEndian(s)).AddMilliseconds(Math.Round(BinaryPrimitives.ReadUInt32LittleEndian(s[4..]) / 0.3))),
                (_, 1) => (long)s[0],
                (_, 2) => (long)BinaryPrimitives.ReadInt16LittleEndian(s),
                (_, 4) => (long)BinaryPrimitives.ReadInt32LittleEndian(s),
                (_, 8) => BinaryPrimitives.ReadInt64LittleEndian(s),
                _ => throw new TsqlError(8016, $"The incoming TDS RPC parameter of type 0x{type:X2} is not supported by this stand-in."),
            };
        }
        switch (type)
        {
            case 0x1F: return null;
            case 0x30: case 0x32: return Fixed(1, ref p);
            case 0x34: return Fixed(2, ref p);
            case 0x38: case 0x3B: case 0x3A: return Fixed(4, ref p);
            case 0x7F: case 0x3E: case 0x3D: return Fixed(8, ref p);
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                { p++; int len = d[p++]; return len == 0 ? null : Fixed(len, ref p); }
            case 0x6A: case 0x6C:
                {
                    p++; p++; int scale = d[p++]; int len = d[p++];
                    if (len == 0) return null;
                    bool pos = d[p] == 1;
                    var mag = new BigInteger(d.AsSpan(p + 1, len - 1), isUnsigned: true, isBigEndian: false); p += len;
                    // Decimal and numeric parameters are turned into double, so digits beyond its
                    // precision are lost; SQL Server keeps the exact value.
                    var v = (double)mag / Math.Pow(10, scale);
                    return pos ? v : -v;
                }
            case 0x28:
                { int len = d[p++]; if (len == 0) return null; int days = d[p] | d[p + 1] << 8 | d[p + 2] << 16; p += 3; return Conv.Fmt(DateTime.MinValue.AddDays(days)); }
            case 0x2A:
                {
                    int scale = d[p++]; int len = d[p++];
                    if (len == 0) return null;
                    int tlen = len - 3; long t = 0;
                    for (int k = tlen - 1; k >= 0; k--) t = (t << 8) | d[p + k];
                    int days = d[p + tlen] | d[p + tlen + 1] << 8 | d[p + tlen + 2] << 16; p += len;
                    return Conv.Fmt(DateTime.MinValue.AddDays(days) + TimeSpan.FromTicks(t * (long)Math.Pow(10, 7 - scale)));
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = U16(ref p);
                    bool text = type is 0xE7 or 0xEF or 0xA7 or 0xAF;
                    if (text) p += 5;
                    byte[] raw;
                    if (max == 0xFFFF)
                    {
                        ulong total = BinaryPrimitives.ReadUInt64LittleEndian(d.AsSpan(p)); p += 8;
                        if (total == ulong.MaxValue) return null;
                        var ms = new MemoryStream();
                        while (true) { int chunk = I32(ref p); if (chunk == 0) break; ms.Write(d, p, chunk); p += chunk; }
                        raw = ms.ToArray();
                    }
                    else
                    {
                        int len = U16(ref p);
                        if (len == 0xFFFF) return null;
                        raw = d.AsSpan(p, len).ToArray(); p += len;
                    }
                    if (!text) return raw;
                    return type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw);
                }
        }
        throw new TsqlError(8016, $"The incoming TDS RPC parameter of type 0x{type:X2} is not supported by this stand-in.");
    }
}
