// SQL Server stand-in for this project (a real SQL Server cannot be had here): turns the T-SQL this
// project sends into SQLite SQL. A small tokenizer, a batch splitter (';', GO lines and T-SQL's
// statement keywords), token rewrites of T-SQL's functions, TOP, @@variables, table hints and '+'
// on strings, and DDL handling (identity columns, ALTER TABLE, sp_rename, BACKUP) described by Stmt objects.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlStandIn;

enum K { W, Q, S, N, P, V, O, R }   // word, [quoted] name, 'string', number, @param, @@var, operator, raw SQL

sealed class Tok(K k, string t, bool sp = true)
{
    public K K = k; public string T = t; public bool Sp = sp; public bool Str = k == K.S;
    public bool Is(string w) => K == K.W && T.Equals(w, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string o) => K == K.O && T == o;
    public string Name => K == K.Q ? T[1..^1] : T;
    public string L => Name.ToLowerInvariant();
    public string Sql => K == K.S ? "'" + T.Replace("'", "''") + "'" : T;
}

/// <summary>One translated statement. Kind: sql, skip, error, if, begin, commit, rollback, backup,
/// add (ALTER TABLE ADD columns), rebuild (ALTER COLUMN / ADD DEFAULT), use.</summary>
sealed class Stmt
{
    public string Kind = "sql", Sql, Table, Col, Def, Msg;
    public bool Count; public int CurCmd = 0xC1; public int Number = 50000;
    public List<string> Defs; public List<Stmt> Body; public HashSet<string> Params = new(), DateParams = new();
}

static class Translate
{
    public const string Now = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
    public const string Version = "Microsoft SQL Server 2008 R2 (RTM) - 10.50.1600.1 (X64) (SQLite stand-in)";
    static readonly HashSet<string> TextTypes = new() { "char", "varchar", "nchar", "nvarchar", "text", "ntext", "sysname", "xml", "uniqueidentifier" };
    static readonly HashSet<string> SetOptions = new(StringComparer.OrdinalIgnoreCase) {
        "nocount", "identity_insert", "ansi_nulls", "quoted_identifier", "ansi_padding", "ansi_warnings", "dateformat",
        "xact_abort", "textsize", "language", "transaction", "fmtonly", "no_browsetable", "arithabort", "rowcount",
        "concat_null_yields_null", "lock_timeout", "deadlock_priority", "numeric_roundabort", "implicit_transactions",
        "ansi_null_dflt_on", "cursor_close_on_commit", "statistics", "datefirst", "noexec", "parseonly" };
    static readonly HashSet<string> StrFns = new() { "strftime", "substr", "substring", "upper", "lower", "ltrim", "rtrim", "trim", "replace", "char", "nchar", "printf", "format" };

    // ---------- tokenizer ----------
    public static List<Tok> Lex(string s)
    {
        var l = new List<Tok>(); int i = 0; bool sp = false;
        char At(int j) => j < s.Length ? s[j] : '\0';
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { sp = true; i++; continue; }
            if (c == '-' && At(i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; sp = true; continue; }
            if (c == '/' && At(i + 1) == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; sp = true; continue; }
            if ((c == 'N' || c == 'n') && At(i + 1) == '\'') { i++; c = '\''; }
            int st = i; K k;
            if (c == '\'')
            {
                var sb = new StringBuilder(); i++;
                while (i < s.Length)
                {
                    if (s[i] == '\'') { if (At(i + 1) == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                l.Add(new Tok(K.S, sb.ToString(), sp)); sp = false; continue;
            }
            if (c == '[' || c == '"') { int e = s.IndexOf(c == '[' ? ']' : '"', i + 1); i = e < 0 ? s.Length : e + 1; k = K.Q; }
            else if (c == '@') { i++; bool v = At(i) == '@'; if (v) i++; while (i < s.Length && IsId(s[i])) i++; k = v ? K.V : K.P; }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(i + 1))))
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.' || ((s[i] == '-' || s[i] == '+') && (s[i - 1] == 'e' || s[i - 1] == 'E') && !s[st..i].StartsWith("0x")))) i++;
                k = K.N;
            }
            else if (IsId(c) && !char.IsDigit(c) && c != '$') { while (i < s.Length && IsId(s[i])) i++; k = K.W; }
            else { var two = s.Substring(i, Math.Min(2, s.Length - i)); i += two is "<=" or ">=" or "<>" or "!=" or "||" or "!<" or "!>" ? 2 : 1; k = K.O; }
            var t = new Tok(k, s[st..i], sp); sp = false;
            if (k == K.Q && c == '"') t.T = "[" + t.T[1..^1] + "]";
            l.Add(t);
        }
        return l;
    }
    static bool IsId(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';

    public static string Join(List<Tok> l, int a = 0, int b = -1)
    {
        var sb = new StringBuilder(); Tok prev = null;
        for (int i = a; i < (b < 0 ? l.Count : b); i++)
        {
            var t = l[i];
            if (prev != null && (t.Sp || (prev.K != K.O && t.K != K.O))) sb.Append(' ');
            sb.Append(t.Sql); prev = t;
        }
        return sb.ToString();
    }

    static int Close(List<Tok> t, int open)
    {
        for (int i = open, d = 0; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")") && --d == 0) return i;
        }
        return t.Count - 1;
    }
    static int Open(List<Tok> t, int close)
    {
        for (int i = close, d = 0; i >= 0; i--)
        {
            if (t[i].IsOp(")")) d++;
            else if (t[i].IsOp("(") && --d == 0) return i;
        }
        return 0;
    }

    /// <summary>Splits t(a..b) exclusive on top-level commas.</summary>
    static List<List<Tok>> Args(List<Tok> t, int a, int b)
    {
        var r = new List<List<Tok>> { new() }; int d = 0;
        for (int i = a; i < b; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            if (d == 0 && t[i].IsOp(",")) { r.Add(new()); continue; }
            r[^1].Add(t[i]);
        }
        return r;
    }

    // ---------- batch splitting ----------
    public static List<List<Tok>> Split(string sql)
    {
        sql = Regex.Replace(sql, @"^[ \t]*GO[ \t]*(\d+)?[ \t]*\r?$", ";", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        return Split(Lex(sql), 0, -1);
    }

    static List<List<Tok>> Split(List<Tok> t, int a, int b)
    {
        if (b < 0) b = t.Count;
        var res = new List<List<Tok>>(); var cur = new List<Tok>(); int d = 0;
        void Flush() { if (cur.Count > 0) res.Add(cur); cur = new List<Tok>(); }
        for (int i = a; i < b; i++)
        {
            var x = t[i];
            if (d == 0 && x.IsOp(";")) { Flush(); continue; }
            if (d == 0 && cur.Count > 0 && StartsNew(cur, t, i)) Flush();
            if (d == 0 && cur.Count == 0 && x.Is("if")) { int e = IfEnd(t, i, b); cur.AddRange(t.GetRange(i, e - i)); Flush(); i = e - 1; continue; }
            if (x.IsOp("(")) d++; else if (x.IsOp(")")) d--;
            cur.Add(x);
        }
        Flush();
        return res;
    }

    static bool IsBlockBegin(List<Tok> t, int i) => t[i].Is("begin") && !(i + 1 < t.Count && (t[i + 1].Is("tran") || t[i + 1].Is("transaction")));

    /// <summary>Index where the statement governed by the IF at t[i] begins (a statement keyword or BEGIN).</summary>
    static int BodyStart(List<Tok> t, int i, int b)
    {
        int j = i + 1;
        for (int d = 0; j < b; j++)
        {
            if (t[j].IsOp("(")) d++; else if (t[j].IsOp(")")) d--;
            else if (d == 0 && (IsBlockBegin(t, j) || StartsNew(new List<Tok> { t[i] }, t, j, true))) break;
        }
        return j;
    }

    /// <summary>End (exclusive) of an IF statement starting at i: the condition, then one statement or BEGIN..END.</summary>
    static int IfEnd(List<Tok> t, int i, int b)
    {
        int j = BodyStart(t, i, b);
        if (j >= b) return b;
        if (IsBlockBegin(t, j))
        {
            for (int k = j, nest = 0; k < b; k++)
            {
                if (IsBlockBegin(t, k) || t[k].Is("case")) nest++;
                else if (t[k].Is("end") && --nest == 0) return k + 1;
            }
            return b;
        }
        var body = new List<Tok> { t[j] };
        for (int k = j + 1, d = 0; k < b; k++)
        {
            if (t[k].IsOp("(")) d++; else if (t[k].IsOp(")")) d--;
            if (d == 0 && (t[k].IsOp(";") || StartsNew(body, t, k))) return k;
            body.Add(t[k]);
        }
        return b;
    }

    /// <summary>Does token i start a new statement, given the statement collected so far?</summary>
    static bool StartsNew(List<Tok> cur, List<Tok> t, int i, bool ifCond = false)
    {
        var x = t[i]; if (x.K != K.W || i == 0) return false;
        var prev = t[i - 1]; var next = i + 1 < t.Count ? t[i + 1] : null; string f = cur[0].L;
        switch (x.L)
        {
            case "insert": case "create": case "exec": case "execute": case "backup": case "truncate":
            case "print": case "use": case "commit": case "rollback": case "declare":
                return f == "set" || !(prev.Is("for") || prev.Is("of") || prev.Is("after") || prev.IsOp(","));
            case "alter": case "drop": return f == "set" || f != "alter" && !prev.Is("on");
            case "update": case "delete": return f == "set" || !(prev.Is("on") || prev.Is("for") || prev.Is("of") || prev.Is("after") || prev.IsOp(","));
            case "set": return next != null && (ifCond && next.K == K.P || SetOptions.Contains(next.T) && !(i + 2 < t.Count && t[i + 2].IsOp("=")));
            case "begin": return next != null && (next.Is("tran") || next.Is("transaction"));
            case "if": return !(prev.Is("table") || prev.Is("index") || prev.Is("view") || prev.Is("trigger") || prev.Is("procedure"));
            case "select":
                if (prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || prev.IsOp("(") || prev.Is("as")) return false;
                return ifCond || f is "select" or "update" or "delete" or "exec" or "execute" or "drop" or "alter" or "truncate"
                    or "set" or "backup" or "print" or "use" or "commit" or "rollback" or "begin"
                    || (f == "insert" && cur.Any(v => v.Is("values")));
        }
        return false;
    }

    // ---------- statement translation ----------
    public static Stmt Statement(List<Tok> st, ISet<string> strParams)
    {
        var t = Rewrite(st, strParams); var s = new Stmt();
        Collect(t, s);
        string f = t[0].L, w1 = t.Count > 1 ? t[1].L : "";
        switch (f)
        {
            case "set":
                // Assigning a variable with SET @name = ... is rejected here with an error, while
                // SQL Server accepts it; other SET statements, such as option switches, are
                // skipped and have no effect.
                if (t.Count > 1 && t[1].K == K.P) return Err("SET @variable is not supported by the SQLite stand-in.");
                s.Kind = "skip"; return s;
            // PRINT, CHECKPOINT and DBCC do nothing here; SQL Server would send the PRINT message
            // to the client and carry out the command.
            case "print": case "checkpoint": case "dbcc": s.Kind = "skip"; return s;
            case "use": s.Kind = "use"; s.Table = t[1].Name; return s;
            case "begin": s.Kind = "begin"; return s;
            case "commit": s.Kind = "commit"; return s;
            case "rollback": s.Kind = "rollback"; return s;
            case "save": s.Kind = "skip"; return s;
            case "declare": return Err("DECLARE is not supported by the SQLite stand-in.");
            case "if": return If(st, strParams);
            case "backup":
                {
                    int i = t.FindIndex(x => x.Is("disk"));
                    if (w1 != "database" || i < 0 || i + 2 >= t.Count) return Err("Unsupported BACKUP statement.");
                    s.Kind = "backup"; s.Table = t[2].Name; s.Def = t[i + 2].T; return s;
                }
            case "exec": case "execute":
                if (w1 is "sp_rename" or "sys_sp_rename") return Rename(t);
                // Any procedure other than sp_rename fails with error 2812 here, even one that SQL
                // Server would run.
                return Err($"Could not find stored procedure '{t[1].Name}'.", 2812);
            // TRUNCATE TABLE becomes a plain DELETE, so it does not reseed the identity column as
            // SQL Server's TRUNCATE TABLE does.
            case "truncate": s.Sql = "DELETE FROM " + Join(t, 2); return s;
            case "create":
                {
                    int k = 1; while (k < t.Count && (t[k].Is("unique") || t[k].Is("clustered") || t[k].Is("nonclustered"))) k++;
                    string what = k < t.Count ? t[k].L : "";
                    if (what == "table") { s.Sql = CreateTable(t); return s; }
                    if (what == "index")
                    {
                        t.RemoveAll(x => x.Is("clustered") || x.Is("nonclustered"));
                        int o = t.FindIndex(x => x.IsOp("(")); s.Sql = Join(t, 0, Close(t, o) + 1); return s;
                    }
                    if (what is "procedure" or "proc" or "trigger" or "function")
                    {
                        // CREATE PROCEDURE, TRIGGER and FUNCTION are only logged and skipped, so
                        // none of them exists afterwards; SQL Server creates the object.
                        Console.Error.WriteLine("sqlstandin: CREATE " + what.ToUpperInvariant() + " ignored");
                        s.Kind = "skip"; return s;
                    }
                    break;
                }
            case "alter":
                if (w1 == "table") return AlterTable(t);
                // Any ALTER other than ALTER TABLE, such as ALTER PROCEDURE or ALTER DATABASE, is
                // skipped without effect.
                s.Kind = "skip"; return s;
        }
        s.Sql = Join(t);
        if (f is "insert" or "update" or "delete" or "merge") { s.Count = true; s.CurCmd = f == "insert" ? 0xC3 : f == "delete" ? 0xC4 : 0xC5; }
        else if (f is not ("select" or "with" or "values")) s.CurCmd = 0xC6;
        return s;
    }

    /// <summary>Parameters a statement uses; those compared after WHERE/ON or with &lt; &gt; BETWEEN are
    /// DateParams: a date-like string value there is normalised like a literal (SQL Server converts it).</summary>
    static void Collect(List<Tok> t, Stmt s)
    {
        bool where = false;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].Is("where") || t[i].Is("on") || t[i].Is("having")) where = true;
            if (t[i].K != K.P) continue;
            s.Params.Add(t[i].T);
            var p = i > 0 ? t[i - 1] : null;
            if (p != null && (p.K == K.O && p.T is "<" or ">" or "<=" or ">=" or "<>" or "!=" || p.Is("between") || p.Is("and") || where && p.IsOp("=")))
                s.DateParams.Add(t[i].T);
        }
    }

    static Stmt Err(string msg, int number = 50000) => new() { Kind = "error", Msg = msg, Number = number };

    static Stmt If(List<Tok> st, ISet<string> sp)
    {
        int j = BodyStart(st, 0, st.Count);
        var cond = Rewrite(st.GetRange(1, j - 1), sp);
        int a = j, b = st.Count;
        if (j < st.Count && IsBlockBegin(st, j)) { a = j + 1; b = st.Count - 1; }
        var s = new Stmt { Kind = "if", Sql = "SELECT CASE WHEN " + Join(cond) + " THEN 1 ELSE 0 END", Body = new() };
        Collect(cond, s);
        foreach (var part in Split(st, a, b)) s.Body.Add(Statement(part, sp));
        return s;
    }

    static Stmt Rename(List<Tok> t)
    {
        var a = t.Where(x => x.K == K.S).Select(x => x.T).ToList();
        if (a.Count < 2) return Err("sp_rename needs two arguments.");
        var parts = a[0].Split('.').Select(p => p.Trim('[', ']')).ToList();
        if (parts.Count > 1 && parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(0);
        string type = a.Count > 2 ? a[2].ToLowerInvariant() : "";
        // Renaming an index with sp_rename is skipped, so the index keeps its old name; SQL Server
        // renames it.
        if (type == "index") return new Stmt { Kind = "skip" };
        if (type == "column" || parts.Count == 2)
            return new Stmt { Sql = $"ALTER TABLE [{parts[0]}] RENAME COLUMN [{parts[1]}] TO [{a[1]}]", CurCmd = 0xC6 };
        return new Stmt { Sql = $"ALTER TABLE [{parts[0]}] RENAME TO [{a[1]}]", CurCmd = 0xC6 };
    }

    // ---------- DDL ----------
    static string CreateTable(List<Tok> t)
    {
        int o = t.FindIndex(x => x.IsOp("(")), c = Close(t, o);
        var defs = Args(t, o + 1, c); var cols = new List<string>(); var cons = new List<List<Tok>>(); string idCol = null;
        foreach (var d in defs)
        {
            if (d.Count == 0) continue;
            if (d[0].Is("constraint") || d[0].Is("primary") || d[0].Is("unique") || d[0].Is("foreign") || d[0].Is("check") || d[0].Is("index")) { cons.Add(d); continue; }
            cols.Add(ColumnDef(d, out bool id)); if (id) idCol = d[0].L;
        }
        foreach (var d in cons)
        {
            var x = Clean(d); if (x.Count == 0 || x[0].Is("index")) continue;
            if (x[0].Is("primary") && idCol != null)
            {
                int p = x.FindIndex(y => y.IsOp("(")); var keys = Args(x, p + 1, Close(x, p));
                if (keys.Count == 1 && keys[0].Count > 0 && keys[0][0].L == idCol) continue;
                cols.Add("UNIQUE " + Join(x, p)); continue;
            }
            cols.Add(Join(x));
        }
        return Join(t, 0, o) + " (" + string.Join(", ", cols) + ")";
    }

    /// <summary>Drops T-SQL-only words from a constraint: CONSTRAINT name, CLUSTERED, WITH (..), ON [PRIMARY].</summary>
    static List<Tok> Clean(List<Tok> d)
    {
        var r = new List<Tok>();
        for (int i = 0; i < d.Count; i++)
        {
            var x = d[i];
            if (x.Is("constraint")) { i++; continue; }
            if (x.Is("clustered") || x.Is("nonclustered") || x.Is("rowguidcol") || x.Is("sparse")) continue;
            if (x.Is("not") && i + 2 < d.Count && d[i + 1].Is("for") && d[i + 2].Is("replication")) { i += 2; continue; }
            if (x.Is("with") || x.Is("on") && i + 1 < d.Count && (d[i + 1].L == "primary" || d[i + 1].K == K.Q)) break;
            if (x.Is("textimage_on")) break;
            r.Add(x);
        }
        return r;
    }

    /// <summary>T-SQL column definition to SQLite: identity becomes INTEGER PRIMARY KEY AUTOINCREMENT,
    /// type names lose brackets and (max), text columns compare case-insensitively like the CI collation.</summary>
    public static string ColumnDef(List<Tok> d, out bool identity)
    {
        identity = false; var name = d[0]; int j = 1; string type = "", baseType = "";
        if (j < d.Count && (d[j].K == K.W || d[j].K == K.Q) && !d[j].Is("constraint") && !d[j].Is("identity"))
        {
            baseType = d[j].L; type = d[j].Name; j++;
            if (j < d.Count && d[j].IsOp("("))
            {
                int c = Close(d, j);
                if (!(c == j + 2 && d[j + 1].Is("max"))) type += "(" + Join(d, j + 1, c) + ")";
                j = c + 1;
            }
        }
        var rest = Clean(d.GetRange(j, d.Count - j));
        for (int i = 0; i < rest.Count; i++)
            if (rest[i].Is("identity"))
            {
                identity = true; int e = i + 1 < rest.Count && rest[i + 1].IsOp("(") ? Close(rest, i + 1) : i;
                rest.RemoveRange(i, e - i + 1); i--;
            }
        if (identity)
        {
            int p = rest.FindIndex(x => x.Is("primary"));
            if (p >= 0) rest.RemoveRange(p, p + 2 < rest.Count && (rest[p + 2].Is("asc") || rest[p + 2].Is("desc")) ? 3 : 2);
            return name.Sql + " INTEGER PRIMARY KEY AUTOINCREMENT " + Join(rest);
        }
        return (name.Sql + " " + type + " " + Join(rest) + (TextTypes.Contains(baseType) ? " COLLATE NOCASE" : "")).Trim();
    }

    static Stmt AlterTable(List<Tok> t)
    {
        var s = new Stmt { Table = t[2].Name, CurCmd = 0xC6 }; int i = 3;
        if (i < t.Count && t[i].Is("with")) i += 2;
        if (i >= t.Count) return Err("Incomplete ALTER TABLE.");
        string op = t[i].L;
        // Constraint and trigger switches (CHECK, NOCHECK, ENABLE, DISABLE) and SET options on
        // ALTER TABLE are skipped, so they are not enforced or changed as they would be in SQL
        // Server.
        if (op is "check" or "nocheck" or "enable" or "disable" or "set") { s.Kind = "skip"; return s; }
        if (op == "add")
        {
            int j = i + 1;
            if (t[j].Is("constraint")) j += 2;
            if (t[j].Is("default"))
            {
                int f = t.FindIndex(j, x => x.Is("for"));
                if (f < 0) return Err("ADD DEFAULT without FOR.");
                s.Kind = "rebuild"; s.Col = t[f + 1].Name; s.Def = "DEFAULT " + Join(t, j + 1, f); return s;
            }
            // Adding a named constraint, primary key, unique, foreign key or check constraint to
            // an existing table is skipped, so SQL Server's new constraint is never created or
            // enforced.
            if (j > i + 1 || t[j].Is("primary") || t[j].Is("unique") || t[j].Is("foreign") || t[j].Is("check")) { s.Kind = "skip"; return s; }
            if (t[j].Is("column")) j++;
            s.Kind = "add"; s.Defs = Args(t, j, t.Count).Where(a => a.Count > 0).Select(a => ColumnDef(a, out _)).ToList();
            return s;
        }
        if (op == "alter" && i + 2 < t.Count && t[i + 1].Is("column"))
        {
            s.Kind = "rebuild"; s.Col = t[i + 2].Name; s.Def = ColumnDef(t.GetRange(i + 2, t.Count - i - 2), out _); return s;
        }
        if (op == "drop")
        {
            if (i + 1 < t.Count && t[i + 1].Is("constraint")) { s.Kind = "skip"; return s; }
            int j = i + 1 < t.Count && t[i + 1].Is("column") ? i + 2 : i + 1;
            s.Sql = string.Join(";", Args(t, j, t.Count).Select(a => $"ALTER TABLE [{s.Table}] DROP COLUMN " + Join(a)));
            return s;
        }
        s.Sql = Join(t); return s;
    }

    /// <summary>Index range of a column definition's DEFAULT clause, or (-1,-1).</summary>
    public static (int, int) DefaultClause(List<Tok> d)
    {
        int i = d.FindIndex(x => x.Is("default")); if (i < 0 || i + 1 >= d.Count) return (-1, -1);
        int e = d[i + 1].IsOp("(") ? Close(d, i + 1) : d[i + 1].IsOp("-") && i + 2 < d.Count ? i + 2 : i + 1;
        return (i, e + 1);
    }

    /// <summary>Column definitions of a CREATE TABLE statement as stored in sqlite_master.</summary>
    public static List<List<Tok>> TableDefs(string createSql)
    {
        var t = Lex(createSql); int o = t.FindIndex(x => x.IsOp("("));
        return Args(t, o + 1, Close(t, o));
    }

    // ---------- expression rewrites ----------
    static readonly Regex DateLit = new(@"^(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})(?:[ T](\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?)?$");

    /// <summary>Date-like literals such as '2020/1/5' become 'yyyy-MM-dd HH:mm:ss.fff', the stored form.</summary>
    public static string NormDate(string s)
    {
        var m = DateLit.Match(s); if (!m.Success) return s;
        int G(int i) => m.Groups[i].Success ? int.Parse(m.Groups[i].Value) : 0;
        try
        {
            var ms = m.Groups[7].Success ? (int)Math.Round(double.Parse("0." + m.Groups[7].Value, CultureInfo.InvariantCulture) * 1000) : 0;
            return new DateTime(G(1), G(2), G(3), G(4), G(5), G(6)).AddMilliseconds(ms).ToString(Params.DateFmt);
        }
        catch (ArgumentException) { return s; }
    }

    static Tok Raw(string s, bool str = false) => new(K.R, s) { Str = str };
    static List<Tok> Toks(string s) => Lex(s);

    static string TypeClass(List<Tok> type)
    {
        string b = type.Count > 0 ? type[0].L : "";
        if (TextTypes.Contains(b)) return "text";
        if (b is "int" or "integer" or "bigint" or "smallint" or "tinyint" or "bit") return "integer";
        if (b is "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real") return "real";
        if (b is "datetime" or "date" or "smalldatetime" or "datetime2") return "date";
        return "blob";
    }

    static readonly Dictionary<string, string> Styles = new() {
        ["111"] = "%Y/%m/%d", ["120"] = "%Y-%m-%d %H:%M:%S", ["20"] = "%Y-%m-%d %H:%M:%S", ["121"] = "%Y-%m-%d %H:%M:%f",
        ["21"] = "%Y-%m-%d %H:%M:%f", ["23"] = "%Y-%m-%d", ["102"] = "%Y.%m.%d", ["112"] = "%Y%m%d", ["108"] = "%H:%M:%S",
        ["101"] = "%m/%d/%Y", ["103"] = "%d/%m/%Y", ["126"] = "%Y-%m-%dT%H:%M:%f" };

    /// <summary>Token-level rewrites of T-SQL expressions and clauses to SQLite.</summary>
    public static List<Tok> Rewrite(List<Tok> src, ISet<string> strParams)
    {
        var t = src.Select(x => new Tok(x.K, x.T, x.Sp)).ToList();
        void Splice(int a, int b, List<Tok> pre, List<Tok> mid, List<Tok> post)
        {   // replace t[a..b] inclusive with pre + mid + post
            var n = new List<Tok>(pre); n.AddRange(mid); n.AddRange(post);
            n[0].Sp = t[a].Sp; t.RemoveRange(a, b - a + 1); t.InsertRange(a, n);
        }
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i]; var nx = i + 1 < t.Count ? t[i + 1] : null;
            if ((x.K == K.W || x.K == K.Q) && x.L == "dbo" && nx != null && nx.IsOp(".")) { t.RemoveRange(i, 2); t[i].Sp = x.Sp; i--; continue; }
            if ((x.L == "sys" || x.L == "information_schema") && nx != null && nx.IsOp(".") && i + 2 < t.Count && t[i + 2].K is K.W or K.Q)
            { t[i] = new Tok(K.W, x.L + "_" + t[i + 2].L, x.Sp); t.RemoveRange(i + 1, 2); continue; }
            if (x.K == K.P) { x.T = x.T.ToLowerInvariant(); x.Str = strParams.Contains(x.T); continue; }
            if (x.K == K.S) { x.T = NormDate(x.T); continue; }
            if (x.K == K.V)
            {
                // @@SPID is always 51, and @@TRANCOUNT and @@ERROR are always 0, whereas SQL
                // Server reports the session id, the open transaction count and the last error
                // number.
                t[i] = x.L switch
                {
                    "@@identity" => Raw("last_insert_rowid()"),
                    "@@rowcount" => Raw("changes()"),
                    "@@version" => new Tok(K.S, Version),
                    "@@servername" or "@@servicename" => new Tok(K.S, "SQLSTANDIN"),
                    "@@spid" => Raw("51"),
                    "@@trancount" or "@@error" => Raw("0"),
                    _ => x,
                };
                t[i].Sp = x.Sp; continue;
            }
            if (x.K != K.W) continue;
            string w = x.L; bool call = nx != null && nx.IsOp("(");
            if (w == "collate" && nx != null) { t.RemoveRange(i, 2); i--; continue; }
            if (w == "with" && call && i + 2 < t.Count && t[i + 2].L is "nolock" or "readpast" or "rowlock" or "updlock" or "holdlock" or "readuncommitted")
            { t.RemoveRange(i, Close(t, i + 1) - i + 1); i--; continue; }
            if ((w == "tran") && i > 0 && (t[i - 1].Is("begin") || t[i - 1].Is("commit") || t[i - 1].Is("rollback"))) { x.T = "TRANSACTION"; continue; }
            if (w == "top" && i > 0 && nx != null && (t[i - 1].Is("select") || t[i - 1].Is("distinct") || t[i - 1].Is("all")))
            {
                List<Tok> lim; int e;
                if (nx.IsOp("(")) { e = Close(t, i + 1); lim = t.GetRange(i + 2, e - i - 2); } else { e = i + 1; lim = new() { nx }; }
                // Every TOP n PERCENT is dropped with no limit added, not just 100 PERCENT,
                // whereas SQL Server returns that share of the rows.
                bool pct = e + 1 < t.Count && t[e + 1].Is("percent"); if (pct) e++;
                // WITH TIES is dropped, so only the plain row count is returned; SQL Server also
                // returns rows that tie with the last one.
                if (e + 2 < t.Count && t[e + 1].Is("with") && t[e + 2].Is("ties")) e += 2;
                int end = e + 1;
                for (int d = 0; end < t.Count; end++)
                {
                    if (t[end].IsOp("(")) d++;
                    else if (t[end].IsOp(")") && --d < 0) break;
                }
                var ins = new List<Tok> { new(K.W, "LIMIT") }; ins.AddRange(lim.Select(y => new Tok(y.K, y.T, true)));
                if (!pct) t.InsertRange(end, ins);                  // TOP 100 PERCENT (views): no limit
                t.RemoveRange(i, e - i + 1); i--; continue;
            }
            if (!call) continue;
            int c = Close(t, i + 1);
            var args = Args(t, i + 2, c);
            switch (w)
            {
                case "getdate": case "sysdatetime": case "getutcdate":
                    Splice(i, c, new() { Raw(w == "getutcdate" ? Now.Replace(",'localtime'", "") : Now) }, new(), new()); break;
                case "isnull": x.T = "ifnull"; break;
                // LEN and DATALENGTH both become SQLite's length, which counts characters. SQL
                // Server's LEN ignores trailing spaces, and DATALENGTH counts bytes, for example
                // two per character for nvarchar.
                case "len": case "datalength": x.T = "length"; break;
                case "substring": x.T = "substr"; break;
                // IDENT_CURRENT ignores its table argument and gives the connection's last
                // inserted rowid, while SQL Server returns the last identity value of the named
                // table.
                case "scope_identity": case "ident_current": Splice(i, c, new() { Raw("last_insert_rowid()") }, new(), new()); break;
                case "newid": Splice(i, c, new() { Raw("lower(hex(randomblob(4))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(6)))", true) }, new(), new()); break;
                case "serverproperty":
                    {
                        string p = args[0].Count > 0 ? args[0][0].T.ToLowerInvariant() : "";
                        // Properties not listed give an empty string here, whereas SQL Server's
                        // SERVERPROPERTY returns NULL for an unknown property name.
                        Splice(i, c, new() { new Tok(K.S, p switch { "productversion" => "10.50.1600.1", "productlevel" => "RTM", "edition" => "Express Edition (SQLite stand-in)", "machinename" or "servername" => "SQLSTANDIN", _ => "" }) }, new(), new());
                        break;
                    }
                case "object_id":
                    {
                        string n = args[0].Count > 0 ? args[0][0].T : "";
                        n = n.Split('.').Last().Trim('[', ']').Replace("'", "''");
                        Splice(i, c, new() { Raw($"(select id from sysobjects where name='{n}')") }, new(), new()); break;
                    }
                case "objectproperty":
                    {
                        string p = args.Count > 1 && args[1].Count > 0 ? args[1][0].T.ToLowerInvariant() : "";
                        // The object id argument is ignored, and every property other than
                        // IsUserTable and IsView gives 1, unlike SQL Server, which evaluates the
                        // property for the given object.
                        Splice(i, c, new() { Raw(p == "isusertable" ? "(xtype='U')" : p == "isview" ? "(xtype='V')" : "1") }, new(), new()); break;
                    }
                case "year": case "month": case "day":
                    Splice(i, c, Toks($"cast(strftime('%{(w == "year" ? "Y" : w == "month" ? "m" : "d")}',"), args[0], Toks(") as integer)"));
                    i += 5; break;
                case "convert":
                    {
                        if (args.Count < 2) break;
                        var type = args[0]; string cls = TypeClass(type); var post = new List<Tok>();
                        List<Tok> pre;
                        if (cls == "text" && args.Count > 2 && Styles.TryGetValue(Join(args[2]), out var fmt)) pre = Toks($"strftime('{fmt}',");
                        else if (cls == "date") pre = Toks("(");
                        else pre = Toks("cast(");
                        post = cls == "date" ? Toks(")") : pre[0].T == "strftime" ? Toks(")") : Toks($" as {(cls == "blob" ? "blob" : cls)})");
                        int len = type.Count == 4 && type[2].K == K.N ? int.Parse(type[2].T) : 0;
                        if (cls == "text" && len > 0) { pre.InsertRange(0, Toks("substr(")); post.AddRange(Toks($",1,{len})")); }
                        post[^1].Str = cls == "text";
                        Splice(i, c, pre, args[1], post); i += pre.Count - 1; break;
                    }
                case "cast":
                    {
                        int a = -1;
                        for (int k = i + 2, d = 0; k < c; k++) { if (t[k].IsOp("(")) d++; else if (t[k].IsOp(")")) d--; else if (d == 0 && t[k].Is("as")) a = k; }
                        if (a < 0) break;
                        string cls = TypeClass(t.GetRange(a + 1, c - a - 1)); var expr = t.GetRange(i + 2, a - i - 2);
                        var post = cls == "date" ? Toks(")") : Toks($" as {cls})"); post[^1].Str = cls == "text";
                        Splice(i, c, Toks(cls == "date" ? "(" : "cast("), expr, post); i += cls == "date" ? 0 : 1; break;
                    }
            }
        }
        Concat(t);
        return t;
    }

    // ---------- '+' on strings becomes '||' ----------
    static bool StrGroup(List<Tok> t, int open, int close)
    {
        var fn = open > 0 && t[open - 1].K == K.W ? t[open - 1].L : null;
        if (t[close].Str || (fn != null && StrFns.Contains(fn))) return true;
        if (fn is null || fn is "ifnull" or "coalesce" or "max" or "min" or "iif")
            foreach (var a in Args(t, open + 1, close))
                if (a.Count > 0 && (a[0].Str || a[^1].Str)) return true;
        return false;
    }
    static int RightEnd(List<Tok> t, int j)
    {
        if (j >= t.Count) return t.Count - 1;
        if (t[j].IsOp("(")) return Close(t, j);
        if (t[j].K == K.W && j + 1 < t.Count && t[j + 1].IsOp("(")) return Close(t, j + 1);
        while (j + 2 < t.Count && t[j + 1].IsOp(".")) j += 2;
        return j;
    }
    static int LeftStart(List<Tok> t, int j)
    {
        if (j < 0) return 0;
        if (t[j].IsOp(")")) { int o = Open(t, j); return o > 0 && t[o - 1].K == K.W ? o - 1 : o; }
        while (j >= 2 && t[j - 1].IsOp(".")) j -= 2;
        return j;
    }
    /// <summary>Is the operand right after (right) or right before (!right) the '+' at i a string?</summary>
    static bool OperandStr(List<Tok> t, int i, bool right)
    {
        int j = right ? i + 1 : i - 1;
        if (j < 0 || j >= t.Count) return false;
        int e = right ? RightEnd(t, j) : j;
        return t[e].IsOp(")") ? StrGroup(t, Open(t, e), e) : t[j].Str;
    }

    static void Concat(List<Tok> t)
    {
        var mark = new bool[t.Count]; bool any = false;
        for (int i = 1; i < t.Count; i++)
            if (t[i].IsOp("+") && (OperandStr(t, i, false) || OperandStr(t, i, true))) mark[i] = any = true;
        if (!any) return;
        for (bool changed = true; changed;)
        {
            changed = false;
            for (int i = 1; i < t.Count - 1; i++)
            {
                if (!mark[i]) continue;
                int r = RightEnd(t, i + 1) + 1, l = LeftStart(t, i - 1) - 1;
                if (r < t.Count && t[r].IsOp("+") && !mark[r]) mark[r] = changed = true;
                if (l > 0 && t[l].IsOp("+") && !mark[l]) mark[l] = changed = true;
            }
        }
        for (int i = 0; i < t.Count; i++) if (mark[i]) t[i].T = "||";
    }
}
