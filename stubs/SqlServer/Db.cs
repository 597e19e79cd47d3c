// SQL Server stand-in for this project (a real SQL Server cannot be had here): runs translated
// statements on one SQLite database file per database name and turns SQLite values into the CLR
// types SQL Server would return (int -> Int32, bit -> Boolean, datetime -> DateTime, money -> Decimal).
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlStandIn;

/// <summary>What one statement produced: a result set, a row count, an error or a database change.</summary>
sealed class Result
{
    public List<Col> Cols; public List<object[]> Rows;
    public long Count = -1; public int CurCmd = 0xC1;
    public int Error; public string Msg; public string NewDb;
}

sealed class Db : IDisposable
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    const string Views = @"
CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT name, rowid AS id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype,
  CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, 1 AS uid, 0 AS parent_obj, NULL AS crdate
  FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%';
CREATE TEMP VIEW IF NOT EXISTS syscolumns AS SELECT p.name AS name, o.id AS id, p.cid + 1 AS colid, p.type AS typename,
  1 - p.""notnull"" AS isnullable FROM sysobjects o JOIN pragma_table_info(o.name) p;
CREATE TEMP VIEW IF NOT EXISTS sys_objects AS SELECT name, id AS object_id, xtype AS type FROM sysobjects;
CREATE TEMP VIEW IF NOT EXISTS sys_tables AS SELECT name, id AS object_id, 'U' AS type FROM sysobjects WHERE xtype = 'U';
CREATE TEMP VIEW IF NOT EXISTS sys_columns AS SELECT name, id AS object_id, colid AS column_id FROM syscolumns;
CREATE TEMP VIEW IF NOT EXISTS information_schema_tables AS SELECT 'dbo' AS table_schema, name AS table_name,
  CASE xtype WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS table_type FROM sysobjects;
CREATE TEMP VIEW IF NOT EXISTS information_schema_columns AS SELECT 'dbo' AS table_schema, o.name AS table_name,
  c.name AS column_name, c.colid AS ordinal_position, c.typename AS data_type, CASE c.isnullable WHEN 1 THEN 'YES' ELSE 'NO' END AS is_nullable
  FROM sysobjects o JOIN syscolumns c ON c.id = o.id;";

    public string Name; public SqliteConnection Conn; public bool InTran;
    object Lock => Program.Lock(Name);

    public Db(string name)
    {
        Name = name;
        lock (Lock)
        {
            var path = Program.DbPath(name); bool fresh = !File.Exists(path);
            Conn = new SqliteConnection($"Data Source={path};Pooling=False");
            Conn.Open();
            NonQuery("PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL; PRAGMA busy_timeout=15000;" + Views);
            if (fresh && Program.Inits.TryGetValue(name, out var script))
            {
                Console.WriteLine($"sqlstandin: creating database '{name}' from {script}");
                int n = 0;
                foreach (var r in Execute(File.ReadAllText(script), new(), true))
                    if (r.Error != 0) { n++; Console.Error.WriteLine($"sqlstandin: init {name}: {r.Msg}"); }
                Console.WriteLine($"sqlstandin: database '{name}' created, {n} failed statements");
            }
        }
    }

    public void Dispose() { Reset(); Conn.Dispose(); }

    /// <summary>Connection reset (pooling) or close: end any open transaction.</summary>
    public void Reset() { if (InTran) Rollback(); }

    void Begin() { if (InTran) return; Monitor.Enter(Lock); NonQuery("BEGIN"); InTran = true; }
    /// <summary>
    /// COMMIT or ROLLBACK with no transaction open does nothing here, whereas SQL Server raises
    /// errors 3902 and 3903.
    /// </summary>
    void Commit() { if (!InTran) return; InTran = false; try { NonQuery("COMMIT"); } finally { Monitor.Exit(Lock); } }
    void Rollback() { if (!InTran) return; InTran = false; try { NonQuery("ROLLBACK"); } finally { Monitor.Exit(Lock); } }
    public void Tran(string what) { lock (Lock) { if (what == "begin") Begin(); else if (what == "commit") Commit(); else Rollback(); } }

    void NonQuery(string sql, params (string, object)[] ps)
    {
        using var c = Conn.CreateCommand(); c.CommandText = sql;
        foreach (var (n, v) in ps) c.Parameters.AddWithValue(n, v);
        c.ExecuteNonQuery();
    }
    object Scalar(string sql, params (string, object)[] ps)
    {
        using var c = Conn.CreateCommand(); c.CommandText = sql;
        foreach (var (n, v) in ps) c.Parameters.AddWithValue(n, v);
        return c.ExecuteScalar();
    }

    /// <summary>Runs a T-SQL batch; stops at the first error (unless keepGoing), which ends the list.</summary>
    public List<Result> Execute(string sql, Dictionary<string, object> ps, bool keepGoing = false, HashSet<string> strParams = null)
    {
        var res = new List<Result>();
        lock (Lock)
        {
            foreach (var part in Translate.Split(sql))
            {
                Stmt s = null;
                try
                {
                    s = Translate.Statement(part, strParams ?? new());
                    if (Program.Log) Console.Error.WriteLine($"sqlstandin [{Name}] {Translate.Join(part)}\n    => {s.Kind}: {s.Sql ?? s.Def ?? s.Msg}");
                    Run(s, ps, res);
                }
                catch (Exception e) when (e is SqliteException or FormatException or InvalidOperationException or ArgumentException or IOException or UnauthorizedAccessException)
                {
                    res.Add(Fail(e, s));
                }
                // Any error ends the batch unless keepGoing is set. For many errors, such as a
                // constraint violation, SQL Server ends only that statement and runs the rest of
                // the batch.
                if (res.Count > 0 && res[^1].Error != 0)
                {
                    if (Program.Log || keepGoing) Console.Error.WriteLine($"sqlstandin [{Name}] error {res[^1].Msg} in: {Translate.Join(part)}");
                    if (!keepGoing) break;
                }
            }
        }
        return res;
    }

    static Result Fail(Exception e, Stmt s)
    {
        string m = System.Text.RegularExpressions.Regex.Replace(e.Message, @"^SQLite Error \d+: '(.*)'\.?$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
        // Only these SQLite messages get SQL Server numbers: 208 for a missing object, 207 for a
        // missing column, 2714 for an existing object, 102 for syntax, 2627 for a unique violation
        // and 515 for a null in a NOT NULL column. Every other error gets 50000, which SQL Server
        // keeps for user RAISERROR messages, not its own errors.
        int n = m.Contains("no such table") ? 208 : m.Contains("no such column") ? 207 : m.Contains("already exists") ? 2714
              : m.Contains("syntax error") ? 102 : m.Contains("UNIQUE constraint") ? 2627 : m.Contains("NOT NULL constraint") ? 515 : 50000;
        if (n == 208) m = $"Invalid object name '{m[(m.IndexOf(':') + 1)..].Trim()}'.";
        return new Result { Error = n, Msg = m + (s?.Sql != null ? " [SQLite: " + s.Sql + "]" : "") };
    }

    void Run(Stmt s, Dictionary<string, object> ps, List<Result> res)
    {
        switch (s.Kind)
        {
            case "skip": return;
            case "error": res.Add(new Result { Error = s.Number, Msg = s.Msg }); return;
            case "begin": Begin(); return;
            case "commit": Commit(); return;
            case "rollback": Rollback(); return;
            case "use": res.Add(new Result { NewDb = s.Table, CurCmd = 0xC6 }); return;
            case "if":
                if (Convert.ToInt64(Query(s.Sql, s, ps, true).Rows[0][0]) == 1)
                    foreach (var b in s.Body) { Run(b, ps, res); if (res.Count > 0 && res[^1].Error != 0) return; }
                return;
            case "backup":
                {
                    var path = Path.GetFullPath(s.Def);
                    Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                    // BACKUP writes a SQLite copy of the database, not a SQL Server backup file.
                    // It replaces an existing file, where SQL Server by default appends a new
                    // backup set.
                    File.Delete(path);
                    if (s.Table.Equals(Name, StringComparison.OrdinalIgnoreCase)) NonQuery("VACUUM INTO @p", ("@p", path));
                    else using (var o = new Db(s.Table)) o.NonQuery("VACUUM INTO @p", ("@p", path));
                    res.Add(new Result { CurCmd = 0xC6 });
                    return;
                }
            case "add":
                foreach (var d in s.Defs)
                {
                    try { NonQuery($"ALTER TABLE [{s.Table}] ADD COLUMN {d}"); }
                    catch (SqliteException) { Rebuild(s.Table, defs => { var l = defs.Select(x => Translate.Join(x)).ToList(); l.Add(d); return l; }); }
                }
                res.Add(new Result { CurCmd = 0xC6 });
                return;
            case "rebuild":
                Rebuild(s.Table, defs => defs.Select(d =>
                {
                    if (!d[0].Name.Equals(s.Col, StringComparison.OrdinalIgnoreCase)) return Translate.Join(d);
                    var (a, b) = Translate.DefaultClause(d);
                    if (s.Def.StartsWith("DEFAULT ")) return Translate.Join(a < 0 ? d : d.Take(a).Concat(d.Skip(b)).ToList()) + " " + s.Def;
                    if (d.Any(x => x.Is("autoincrement"))) return Translate.Join(d);
                    return s.Def + (a < 0 ? "" : " " + Translate.Join(d, a, b));
                }).ToList());
                res.Add(new Result { CurCmd = 0xC6 });
                return;
            default:
                res.Add(Query(s.Sql, s, ps, false));
                return;
        }
    }

    /// <summary>Recreates a table with changed column definitions, copying the data and indexes.</summary>
    void Rebuild(string table, Func<List<List<Tok>>, List<string>> change)
    {
        var sql = Scalar("SELECT sql FROM sqlite_master WHERE type='table' AND name=@n COLLATE NOCASE", ("@n", table)) as string
                  ?? throw new InvalidOperationException($"no such table: {table}");
        table = (string)Scalar("SELECT name FROM sqlite_master WHERE type='table' AND name=@n COLLATE NOCASE", ("@n", table));
        var defs = Translate.TableDefs(sql).Where(d => d.Count > 0).ToList();
        var newDefs = change(defs);
        static string ColName(List<Tok> d) => d[0].L is "constraint" or "primary" or "unique" or "foreign" or "check" ? null : d[0].Name;
        var oldCols = defs.Select(ColName).Where(n => n != null).ToList();
        var newCols = newDefs.Select(d => ColName(Translate.Lex(d))).Where(n => n != null).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var cols = string.Join(", ", oldCols.Where(newCols.Contains).Select(n => $"[{n}]"));
        var idx = new List<string>();
        using (var c = Conn.CreateCommand())
        {
            c.CommandText = "SELECT sql FROM sqlite_master WHERE type='index' AND tbl_name=@n AND sql IS NOT NULL";
            c.Parameters.AddWithValue("@n", table);
            using var r = c.ExecuteReader(); while (r.Read()) idx.Add(r.GetString(0));
        }
        string tmp = table + "__rebuild";
        NonQuery("PRAGMA legacy_alter_table=ON");
        bool own = !InTran;
        try
        {
            if (own) NonQuery("BEGIN");
            NonQuery($"CREATE TABLE [{tmp}] ({string.Join(", ", newDefs)})");
            NonQuery($"INSERT INTO [{tmp}] ({cols}) SELECT {cols} FROM [{table}]");
            NonQuery($"DROP TABLE [{table}]");
            NonQuery($"ALTER TABLE [{tmp}] RENAME TO [{table}]");
            foreach (var i in idx) NonQuery(i);
            if (own) NonQuery("COMMIT");
        }
        catch { if (own) NonQuery("ROLLBACK"); throw; }
        finally { NonQuery("PRAGMA legacy_alter_table=OFF"); }
    }

    /// <summary>Runs SQL (one or more statements) through the raw SQLite API, which gives the full
    /// declared column types (Microsoft.Data.Sqlite's reader drops "(18,2)"); the last statement's result counts.</summary>
    Result Query(string sql, Stmt s, Dictionary<string, object> ps, bool rawRows)
    {
        var h = Conn.Handle; Result res = null;
        void Check(int rc) { if (rc != raw.SQLITE_OK && rc != raw.SQLITE_DONE && rc != raw.SQLITE_ROW) throw new SqliteException(raw.sqlite3_errmsg(h).utf8_to_string(), rc); }
        while (!string.IsNullOrWhiteSpace(sql))
        {
            Check(raw.sqlite3_prepare_v2(h, sql, out sqlite3_stmt st, out string tail)); sql = tail;
            using (st)
            {
                if (st == null || st.IsInvalid) continue;
                foreach (var n in s.Params)
                {
                    int ix = raw.sqlite3_bind_parameter_index(st, n);
                    if (ix <= 0 || !ps.TryGetValue(n, out var v)) continue;
                    if (v is string ds && s.DateParams.Contains(n)) v = Translate.NormDate(ds);
                    Check(v switch
                    {
                        long l => raw.sqlite3_bind_int64(st, ix, l), double d => raw.sqlite3_bind_double(st, ix, d),
                        string t => raw.sqlite3_bind_text(st, ix, t), byte[] b => raw.sqlite3_bind_blob(st, ix, b),
                        _ => raw.sqlite3_bind_null(st, ix),
                    });
                }
                int n0 = raw.sqlite3_column_count(st), rc; var rows = new List<object[]>();
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[n0];
                    for (int i = 0; i < n0; i++)
                        row[i] = raw.sqlite3_column_type(st, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i), raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(), raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                            _ => null,
                        };
                    rows.Add(row);
                }
                Check(rc);
                if (n0 == 0) { res = new Result { Count = s.Count ? raw.sqlite3_changes(h) : -1, CurCmd = s.CurCmd }; continue; }
                var cols = new List<Col>();
                for (int i = 0; i < n0; i++)
                {
                    var c = new Col { Name = raw.sqlite3_column_name(st, i).utf8_to_string() ?? "" }; cols.Add(c);
                    if (rawRows) continue;
                    var decl = raw.sqlite3_column_decltype(st, i).utf8_to_string();
                    if (!FromDecl(decl, c)) c.Type = Infer(rows, i) ?? CT.NVarChar;
                    // A column declared int that holds a value beyond the int range is reported as
                    // bigint, while SQL Server keeps the declared type.
                    if (c.Type == CT.Int && rows.Any(x => x[i] is long l && (l > int.MaxValue || l < int.MinValue))) c.Type = CT.BigInt;
                    foreach (var row in rows) row[i] = Conv(row[i], c.Type);
                }
                res = new Result { Cols = cols, Rows = rows, Count = rows.Count };
            }
        }
        return res ?? new Result { CurCmd = 0xC6 };
    }

    /// <summary>Column type from the declared SQL type; false for SQLite's own storage-class names.</summary>
    static bool FromDecl(string d, Col c)
    {
        if (d == null) return false;
        var l = d.ToLowerInvariant().Trim('[', ']', ' '); int p = l.IndexOf('(');
        var b = (p < 0 ? l : l[..p]).Trim().Trim('[', ']');
        CT? t = b switch
        {
            "int" or "integer" or "mediumint" => CT.Int, "bigint" => CT.BigInt, "smallint" => CT.SmallInt, "tinyint" => CT.TinyInt,
            "bit" or "boolean" => CT.Bit,
            "datetime" or "smalldatetime" or "date" or "datetime2" or "datetimeoffset" => CT.DateTime,
            "money" or "smallmoney" => CT.Money, "decimal" or "numeric" => CT.Decimal,
            "float" or "real" or "double" => CT.Float,
            "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext" or "xml" or "sysname" or "uniqueidentifier" or "time" => CT.NVarChar,
            "binary" or "varbinary" or "image" or "blob" or "timestamp" or "rowversion" => CT.VarBinary,
            _ => null,
        };
        if (t == null) return false;
        c.Type = t.Value;
        if (t == CT.Decimal && p > 0)
        {
            var a = l[(p + 1)..].TrimEnd(')').Split(',');
            if (byte.TryParse(a[0].Trim(), out var pr)) c.Prec = Math.Clamp(pr, (byte)1, (byte)38);
            if (a.Length > 1 && byte.TryParse(a[1].Trim(), out var sc)) c.Scale = Math.Min(sc, c.Prec);
        }
        return true;
    }

    static CT? Infer(List<object[]> rows, int i)
    {
        CT? t = null;
        foreach (var r in rows)
        {
            var v = r[i]; if (v == null) continue;
            CT x = v is long ? CT.Int : v is double ? CT.Float : v is byte[] ? CT.VarBinary : CT.NVarChar;
            if (t == null || t == x) t = x;
            else if ((t == CT.Int && x == CT.Float) || (t == CT.Float && x == CT.Int)) t = CT.Float;
            else t = CT.NVarChar;
        }
        return t;
    }

    static object Conv(object v, CT t)
    {
        // A value that does not convert to the column's type comes back as null, instead of the
        // conversion error SQL Server would raise.
        if (v == null) return null;
        try
        {
            switch (t)
            {
                case CT.Int: return v is string s0 ? (int.TryParse(s0.Trim(), out var i) ? i : double.TryParse(s0, NumberStyles.Float, Inv, out var di) ? (int)di : null) : Convert.ToInt32(v, Inv);
                case CT.BigInt: return v is string s1 ? (long.TryParse(s1.Trim(), out var l) ? l : null) : Convert.ToInt64(v, Inv);
                case CT.SmallInt: return v is string s2 ? (short.TryParse(s2.Trim(), out var sh) ? sh : null) : Convert.ToInt16(v, Inv);
                case CT.TinyInt: return v is string s3 ? (byte.TryParse(s3.Trim(), out var by) ? by : null) : Convert.ToByte(v, Inv);
                case CT.Bit:
                    if (v is string s4) return s4.Trim().ToLowerInvariant() switch { "1" or "true" => true, "0" or "false" or "" => false, _ => null };
                    return Convert.ToDouble(v, Inv) != 0;
                case CT.Float: return v is string s5 ? (double.TryParse(s5, NumberStyles.Float, Inv, out var d) ? d : null) : Convert.ToDouble(v, Inv);
                case CT.Money: case CT.Decimal:
                    return v is string s6 ? (decimal.TryParse(s6, NumberStyles.Float, Inv, out var m) ? m : null) : Convert.ToDecimal(v, Inv);
                // Only text is read as a date. A number stored in a datetime column comes back as
                // null, whereas SQL Server returns a date.
                case CT.DateTime: return v is string s7 ? ParseDate(s7) : null;
                case CT.NVarChar: return v is byte[] b ? System.Text.Encoding.UTF8.GetString(b) : Convert.ToString(v, Inv);
                default: return v is byte[] ? v : System.Text.Encoding.UTF8.GetBytes(Convert.ToString(v, Inv));
            }
        }
        catch (Exception e) when (e is OverflowException or InvalidCastException or FormatException) { return null; }
    }

    static readonly string[] DateFormats = { Params.DateFmt, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF" };
    static object ParseDate(string s)
    {
        if (DateTime.TryParseExact(s.Trim(), DateFormats, Inv, DateTimeStyles.None, out var d)) return d;
        if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
        return null;
    }
}
