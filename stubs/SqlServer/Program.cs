// SQL Server stand-in for this project: a real SQL Server cannot be had here, so this console program
// listens on 127.0.0.1, speaks enough TDS 7.4 for Mono's System.Data.SqlClient and hands every
// statement to SQLite, one database file <datadir>/<dbname>.db per database name given at login.
//   dotnet stubs/SqlServer/bin/SqlServer.dll --port 1433 --data <dir> [--init <db>=<schema.sql>]... [--log]
// Port also from SQLSTANDIN_PORT; --log (or SQLSTANDIN_LOG=1) prints every statement and its translation;
// --translate FILE prints the SQLite translation of a T-SQL file and exits.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlStandIn;

static class Program
{
    public static string DataDir = "sqlstandin-data";
    public static readonly Dictionary<string, string> Inits = new(StringComparer.OrdinalIgnoreCase);
    public static bool Log = Environment.GetEnvironmentVariable("SQLSTANDIN_LOG") == "1";
    static readonly Dictionary<string, object> Locks = new();

    static int Main(string[] args)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable("SQLSTANDIN_PORT"), out var p) ? p : 1433;
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
            switch (args[i])
            {
                case "--port": port = int.Parse(Next()); break;
                case "--data": DataDir = Next(); break;
                case "--log": Log = true; break;
                case "--translate":                                    // print translations of a T-SQL file and exit
                    foreach (var st in Translate.Split(File.ReadAllText(Next())))
                    {
                        var x = Translate.Statement(st, new HashSet<string>());
                        Console.WriteLine($"{Translate.Join(st)}\n  => {x.Kind}: {x.Sql ?? x.Def ?? x.Msg ?? string.Join(", ", x.Defs ?? [])}");
                    }
                    return 0;
                case "--init":
                    {
                        var v = Next(); int eq = v.IndexOf('=');
                        if (eq <= 0) { Console.Error.WriteLine("--init wants <dbname>=<file.sql>"); return 2; }
                        Inits[v[..eq]] = Path.GetFullPath(v[(eq + 1)..]); break;
                    }
                default: Console.Error.WriteLine("usage: SqlServer [--port N] [--data DIR] [--init DB=FILE.sql]... [--log]"); return 2;
            }
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        DataDir = Path.GetFullPath(DataDir);
        Directory.CreateDirectory(DataDir);
        foreach (var db in Inits.Keys) new Db(db).Dispose();
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"ready: SQL Server stand-in on 127.0.0.1:{port}, databases in {DataDir}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
        }
    }

    public static object Lock(string db)
    {
        lock (Locks) { db = db.ToLowerInvariant(); if (!Locks.TryGetValue(db, out var o)) Locks[db] = o = new object(); return o; }
    }

    public static string DbPath(string db)
    {
        var safe = new string(db.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) || c is '_' or '-' or '.' ? c : '_').ToArray());
        return Path.Combine(DataDir, safe + ".db");
    }
}

/// <summary>One client connection: PRELOGIN, LOGIN7, then SQL batches, RPCs, attentions and transaction requests.</summary>
sealed class Session(TcpClient client)
{
    TdsStream io; Db db; long tranId;

    public void Run()
    {
        try
        {
            using (client) { io = new TdsStream(client.GetStream()); if (Login()) Loop(); }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine("sqlstandin: " + e); }
        finally { try { db?.Dispose(); } catch (Exception e) { Console.Error.WriteLine("sqlstandin: " + e.Message); } }
    }

    bool Login()
    {
        var m = io.Read(); if (m == null) return false;
        if (m.Type == 0x12) { io.Write(0x04, Prelogin()); m = io.Read(); if (m == null) return false; }
        // The user name and password fields of LOGIN7 are never read, so any login is accepted,
        // whereas SQL Server authenticates them.
        if (m.Type != 0x10) return false;
        var d = m.Data;
        string Field(int off) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, off), BitConverter.ToUInt16(d, off + 2) * 2);
        // An empty database name falls back to master, whereas SQL Server would open the login's
        // default database.
        string name = Field(68); if (name.Length == 0) name = "master";
        int size = BitConverter.ToInt32(d, 8); size = size == 0 ? 4096 : Math.Clamp(size, 512, 32767);
        var w = new Wr();
        try { db = new Db(name); }
        catch (Exception e)
        {
            w.Error(4060, $"Cannot open database \"{name}\" requested by the login. {e.Message}", 11);
            w.Done(0xFD, 2, 0, 0); io.Write(0x04, w.ToArray()); return false;
        }
        w.EnvChange(1, name, "master");
        w.EnvChangeBin(7, Wr.Collation, []);
        w.EnvChange(2, "us_english", "");
        w.LoginAck(0x74000004);
        w.EnvChange(4, size.ToString(), "4096");
        w.Done(0xFD, 0, 0, 0);
        io.Write(0x04, w.ToArray());
        io.PacketSize = size;
        return true;
    }

    static byte[] Prelogin()
    {
        // options VERSION, ENCRYPTION (2 = not supported: no TLS), INSTOPT, MARS; then their data.
        var opts = new (byte tok, byte[] data)[] { (0, [10, 50, 0x06, 0x40, 0, 0]), (1, [2]), (2, [0]), (4, [0]) };
        var w = new Wr(); int off = opts.Length * 5 + 1;
        foreach (var (tok, data) in opts) { w.U8(tok); w.U8(off >> 8); w.U8(off); w.U8(data.Length >> 8); w.U8(data.Length); off += data.Length; }
        w.U8(0xFF);
        foreach (var (_, data) in opts) w.Raw(data);
        return w.ToArray();
    }

    void Loop()
    {
        for (TdsMessage m; (m = io.Read()) != null;)
        {
            if ((m.Status & 0x18) != 0) db.Reset();                  // RESETCONNECTION(SKIPTRAN): pooled connection reused
            var w = new Wr();
            switch (m.Type)
            {
                case 0x01:
                    {
                        var r = new Rd(m.Data); r.SkipAllHeaders();
                        Emit(w, db.Execute(r.Utf16(r.Left / 2), new()), false); break;
                    }
                case 0x03: Rpc(m, w); break;
                // No running statement is cancelled, because each message is fully handled before
                // the next one is read; only the DONE with the attention bit (0x20) is sent back,
                // as SQL Server also does after a cancel.
                case 0x06: w.Done(0xFD, 0x20, 0, 0); break;          // attention: acknowledge
                case 0x0E: Tm(m, w); break;
                default: w.Error(50000, $"Unsupported TDS message type {m.Type}."); w.Done(0xFD, 2, 0, 0); break;
            }
            io.Write(0x04, w.ToArray());
        }
    }

    void Rpc(TdsMessage m, Wr w)
    {
        var r = new Rd(m.Data); r.SkipAllHeaders();
        int len = r.U16(); string proc = len == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "#proc") : r.Utf16(len);
        r.U16();                                                       // option flags
        string sql = null; var ps = new Dictionary<string, object>(); var strs = new HashSet<string>();
        for (int i = 0; r.Left > 0 && r.Pos < m.Data.Length && m.Data[r.Pos] is not (0xFF or 0x80 or 0xFE); i++)
        {
            var (name, value, isStr) = Params.Read(r);
            if (i == 0) sql = value as string;
            else if (i > 1 && name.Length > 0) { var n = name.ToLowerInvariant(); ps[n] = value; if (isStr) strs.Add(n); }
        }
        // Only sp_executesql runs here; any other procedure name or procedure id gets error 2812,
        // whereas SQL Server would execute that procedure.
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || sql == null)
        {
            Emit(w, [new Result { Error = 2812, Msg = $"Could not find stored procedure '{proc}'." }], true);
            return;
        }
        Emit(w, db.Execute(sql, ps, false, strs), true);
    }

    void Tm(TdsMessage m, Wr w)
    {
        var r = new Rd(m.Data); r.SkipAllHeaders();
        int type = r.U16(); var cur = BitConverter.GetBytes(tranId);
        switch (type)
        {
            case 5: db.Tran("begin"); w.EnvChangeBin(8, BitConverter.GetBytes(++tranId), []); break;
            case 7: case 8:
                {
                    db.Tran(type == 7 ? "commit" : "rollback"); w.EnvChangeBin(type == 7 ? 9 : 10, [], cur);
                    // The transaction or save point name is read and dropped, so db.Tran never
                    // sees it; SQL Server uses a non-empty name on rollback to roll back only to
                    // that save point.
                    r.BVarChar();
                    if (r.Left > 0 && r.U8() == 1) { db.Tran("begin"); w.EnvChangeBin(8, BitConverter.GetBytes(++tranId), []); }
                    break;
                }
            case 9: break;                                             // save point: nothing to do
            default: w.Error(50000, "Distributed transactions are not supported by the SQLite stand-in."); w.Done(0xFD, 2, 0, 0); return;
        }
        w.Done(0xFD, 0, 0, 0);
    }

    /// <summary>Writes results as tokens: per statement COLMETADATA+ROWs or nothing, then DONE (DONEINPROC in RPCs).</summary>
    void Emit(Wr w, List<Result> results, bool rpc)
    {
        int tok = rpc ? 0xFF : 0xFD; bool err = false;
        for (int k = 0; k < results.Count; k++)
        {
            var x = results[k]; int more = rpc || k < results.Count - 1 ? 1 : 0;
            if (x.Error != 0) { w.Error(x.Error, x.Msg); w.Done(tok, 2 | more, x.CurCmd, 0); err = true; continue; }
            if (x.NewDb != null)
            {
                try { var n = new Db(x.NewDb); w.EnvChange(1, n.Name, db.Name); db.Dispose(); db = n; }
                catch (Exception e) { w.Error(911, $"Database '{x.NewDb}' cannot be opened: {e.Message}"); err = true; }
            }
            if (x.Cols != null)
            {
                w.ColMetadata(x.Cols);
                foreach (var row in x.Rows) w.Row(x.Cols, row);
            }
            w.Done(tok, (x.Count >= 0 ? 0x10 : 0) | more | (err ? 2 : 0), x.CurCmd, Math.Max(0, x.Count));
        }
        if (rpc)
        {
            w.U8(0x79); w.I32(err ? 1 : 0);                            // RETURNSTATUS
            w.Done(0xFE, err ? 2 : 0, 0xE0, 0);
        }
        else if (results.Count == 0) w.Done(0xFD, 0, 0, 0);
    }
}
