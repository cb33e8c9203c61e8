// Stand-in for Microsoft SQL Server, used because SQL Server cannot be had on this machine.
// Catalogs.cs: one SQLite file per catalog; a session opens its login catalog as main, attaches the others,
// and runs T-SQL batches (statements, IF/ELSE, BEGIN/END, @-parameters, scalar functions) through SQLite.
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

public sealed class Column { public string Name; public SqlType Type; }

public interface ISink
{
    void Rows(Column[] cols, List<object[]> rows);
    /// <summary>End of one statement: curCmd as TDS has it (0xC1 select, 0xC3 insert, 0xC4 delete, 0xC5 update).</summary>
    void Done(ushort curCmd, long count, bool hasCount);
}

sealed class NullSink : ISink { public void Rows(Column[] c, List<object[]> r) { } public void Done(ushort c, long n, bool h) { } }

sealed class ReturnSignal : Exception { public object Value; public ReturnSignal(object v) { Value = v; } }

public sealed class Catalogs
{
    public readonly string Dir;
    public Catalogs(string dir) { Dir = Path.GetFullPath(dir); Directory.CreateDirectory(Dir); }

    /// <summary>Existing catalogs (file names without .db), master first.</summary>
    public List<string> Names()
    {
        var r = Directory.GetFiles(Dir, "*.db").Select(f => Path.GetFileNameWithoutExtension(f))
            .Where(n => !n.Equals("master", StringComparison.OrdinalIgnoreCase)).OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
        r.Insert(0, "master");
        return r;
    }

    public string Find(string name) => Names().FirstOrDefault(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
    public string PathOf(string name) => Path.Combine(Dir, name + ".db");

    /// <summary>Creates catalog <paramref name="name"/> from a T-SQL file (batches split on GO lines) unless it exists.</summary>
    public bool Init(string name, string file, out string error)
    {
        error = null;
        if (Find(name) != null) return false;
        var tmp = Path.Combine(Dir, name + ".db.init");
        File.Delete(tmp);
        var batches = new List<StringBuilder> { new() };
        foreach (var line in File.ReadAllLines(file))
            if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase)) batches.Add(new StringBuilder());
            else batches[^1].AppendLine(line);
        using (var s = new Session(this, name, tmp))
        {
            int k = 0;
            foreach (var b in batches)
            {
                k++;
                if (b.ToString().Trim().Length == 0) continue;
                try { s.RunBatch(b.ToString(), new Dictionary<string, object>(), new NullSink()); }
                catch (TsqlError e)
                {
                    error = $"{file}: batch {k}: {e.Message}\n{b.ToString().Trim()}";
                    break;
                }
            }
        }
        SqliteConnection.ClearAllPools();
        if (error != null) { File.Delete(tmp); return false; }
        File.Move(tmp, PathOf(name));
        return true;
    }
}

public sealed class Udf { public string Name; public List<(string name, SqlType type)> Params = new(); public SqlType Returns; public List<Stmt> Body; }

public sealed class Session : IDisposable
{
    readonly Catalogs cats;
    public readonly string Catalog;
    public readonly SqliteConnection Conn;
    readonly sqlite3 db;
    readonly Dictionary<string, string> attached = new(StringComparer.OrdinalIgnoreCase);
    Dictionary<string, object> vars = new();

    public Session(Catalogs c, string catalog, string fileOverride = null)
    {
        cats = c; Catalog = catalog;
        bool master = catalog.Equals("master", StringComparison.OrdinalIgnoreCase) && fileOverride == null;
        // In this stub master opens as an in-memory database, so anything created in master lasts
        // only for the session, unlike SQL Server, where master is kept on disk.
        var path = master ? ":memory:" : fileOverride ?? c.PathOf(catalog);
        Conn = new SqliteConnection(new SqliteConnectionStringBuilder
        {
            DataSource = path, Pooling = false, DefaultTimeout = 60,
            Mode = master || fileOverride != null ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite,
        }.ToString());
        Conn.Open();
        db = Conn.Handle;
        Conv.Register(Conn);
        raw.sqlite3_busy_timeout(db, 60000);
        Exec1(fileOverride != null ? "PRAGMA journal_mode=DELETE" : "PRAGMA journal_mode=WAL");
        foreach (var name in c.Names())
        {
            if (name.Equals("master", StringComparison.OrdinalIgnoreCase) || name.Equals(catalog, StringComparison.OrdinalIgnoreCase)) continue;
            Exec1($"ATTACH DATABASE '{c.PathOf(name).Replace("'", "''")}' AS {Translator.Q(name)}");
            Exec1($"PRAGMA {Translator.Q(name)}.journal_mode=WAL");
            attached[name] = name;
        }
        foreach (var schema in new[] { "main" }.Concat(attached.Values))
        {
            var (_, rows) = Query($"SELECT source FROM {Translator.Q(schema)}.sqlite_master m, {Translator.Q(schema)}._standin_functions f WHERE m.name = '_standin_functions'", null, true);
            foreach (var r in rows) DefineFunction((string)r[0], false);
        }
    }

    public void Dispose() { Conn.Dispose(); }

    // ---------- catalog names ----------

    public string SchemaOf(string catalog)
    {
        if (catalog.Equals(Catalog, StringComparison.OrdinalIgnoreCase)) return "main";
        return attached.TryGetValue(catalog, out var s) ? s : null;
    }

    public string InfoSchemaTables(string catalog)
    {
        var schema = catalog == null ? "main" : SchemaOf(catalog) ?? throw new TsqlError(208, $"Invalid object name '{catalog}.INFORMATION_SCHEMA.TABLES'.");
        var name = catalog == null ? Catalog : catalog;
        // TABLE_SCHEMA is always 'dbo' here, whereas SQL Server reports each table's own schema.
        return $"(SELECT '{name.Replace("'", "''")}' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name COLLATE CI AS TABLE_NAME, " +
               $"CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE FROM {Translator.Q(schema)}.sqlite_master " +
               "WHERE type IN ('table','view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!' AND name NOT LIKE '!_standin!_%' ESCAPE '!')";
    }

    public string SysDatabases()
    {
        var names = cats.Names();
        // sys.databases here has only name and dbid: master is 1 and the other catalogs follow in
        // name order. SQL Server also lists tempdb, model and msdb, numbers user databases as they
        // are created, and has many more columns.
        var vals = string.Join(", ", names.Select((n, k) => $"('{n.Replace("'", "''")}', {k + 1})"));
        return $"(SELECT column1 COLLATE CI AS name, column2 AS dbid FROM (VALUES {vals}))";
    }

    // ---------- raw SQLite ----------

    void Exec1(string sql) { Query(sql, null, false); }

    TsqlError Fail()
    {
        var fe = TsqlError.LastInFunction;
        if (fe != null) return fe;
        string m = raw.sqlite3_errmsg(db).utf8_to_string() ?? "error";
        string Tail(string prefix) => m.Substring(prefix.Length).Trim();
        if (m.StartsWith("no such table:")) return new TsqlError(208, $"Invalid object name '{Tail("no such table:")}'.");
        if (m.StartsWith("no such column:")) return new TsqlError(207, $"Invalid column name '{Tail("no such column:")}'.");
        if (m.StartsWith("no such function:")) return new TsqlError(195, $"'{Tail("no such function:")}' is not a recognized built-in function name.");
        if (m.StartsWith("UNIQUE constraint failed:"))
        {
            // Every SQLite UNIQUE failure, including one on a unique index, comes out as error
            // 2627 on a primary key named PK_ plus the table. SQL Server names the real constraint
            // and raises 2601 for a unique index.
            var t = Tail("UNIQUE constraint failed:").Split('.')[0];
            return new TsqlError(2627, $"Violation of PRIMARY KEY constraint 'PK_{t}'. Cannot insert duplicate key in object 'dbo.{t}'.");
        }
        if (m.StartsWith("NOT NULL constraint failed:"))
        {
            var p = Tail("NOT NULL constraint failed:").Split('.');
            return new TsqlError(515, $"Cannot insert the value NULL into column '{p[^1]}', table '{Catalog}.dbo.{p[0]}'; column does not allow nulls. INSERT fails.");
        }
        if (m.StartsWith("table ") && m.EndsWith("already exists")) return new TsqlError(2714, $"There is already an object named '{m.Split(' ')[1].Trim('"', '`')}' in the database.");
        if (m.StartsWith("ambiguous column name:")) return new TsqlError(209, $"Ambiguous column name '{Tail("ambiguous column name:")}'.");
        if (m.Contains("syntax error")) return new TsqlError(102, "Incorrect syntax: " + m + ".");
        return new TsqlError(50000, m);
    }

    static void Bind(sqlite3_stmt st, int i, object v)
    {
        switch (v)
        {
            case null: case DBNull: raw.sqlite3_bind_null(st, i); break;
            case long l: raw.sqlite3_bind_int64(st, i, l); break;
            case int n: raw.sqlite3_bind_int64(st, i, n); break;
            case double d: raw.sqlite3_bind_double(st, i, d); break;
            case byte[] b: raw.sqlite3_bind_blob(st, i, b); break;
            default: raw.sqlite3_bind_text(st, i, Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)); break;
        }
    }

    /// <summary>Runs one SQLite statement; returns its columns (name, declared type) and rows.</summary>
    public ((string name, string decl)[] cols, List<object[]> rows) Query(string sql, HashSet<string> prms, bool quiet = false)
    {
        TsqlError.LastInFunction = null;
        if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt st, out string tail) != raw.SQLITE_OK)
        {
            var e = Fail();
            if (quiet) return (Array.Empty<(string, string)>(), new List<object[]>());
            throw e;
        }
        using (st)
        {
            if (!string.IsNullOrWhiteSpace(tail)) throw new TsqlError(102, "Incorrect syntax near '" + tail.Trim() + "'.");
            int np = raw.sqlite3_bind_parameter_count(st);
            for (int i = 1; i <= np; i++)
            {
                var pn = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                if (pn == null || !vars.TryGetValue(pn, out var v)) throw new TsqlError(137, $"Must declare the scalar variable \"{pn}\".");
                Bind(st, i, v);
            }
            int nc = raw.sqlite3_column_count(st);
            var cols = new (string, string)[nc];
            for (int i = 0; i < nc; i++) cols[i] = (raw.sqlite3_column_name(st, i).utf8_to_string(), raw.sqlite3_column_decltype(st, i).utf8_to_string());
            var rows = new List<object[]>();
            while (true)
            {
                int rc = raw.sqlite3_step(st);
                if (rc == raw.SQLITE_DONE) break;
                if (rc != raw.SQLITE_ROW) throw Fail();
                var row = new object[nc];
                for (int i = 0; i < nc; i++)
                    row[i] = raw.sqlite3_column_type(st, i) switch
                    {
                        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                        raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                        raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                        raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                        _ => null,
                    };
                rows.Add(row);
            }
            return (cols, rows);
        }
    }

    object Scalar(string expr, HashSet<string> prms)
    {
        var (_, rows) = Query("SELECT " + expr, prms);
        return rows.Count > 0 ? rows[0][0] : null;
    }

    public List<(string name, SqlType type)> TableColumns(string schema, string table)
    {
        var (_, rows) = Query($"PRAGMA {Translator.Q(schema ?? "main")}.table_info({Translator.Q(table)})", null);
        return rows.Select(r => ((string)r[1], SqlType.Parse(r[2] as string) ?? new SqlType())).ToList();
    }

    // ---------- batches ----------

    public void RunBatch(string sql, Dictionary<string, object> prms, ISink sink)
    {
        vars = new Dictionary<string, object>(prms);
        var nodes = Lexer.Tree(Lexer.Lex(sql));
        if (nodes.Count > 1 && (nodes[0].Is("CREATE") || nodes[0].Is("ALTER")) &&
            (nodes[1].Is("FUNCTION") || (nodes.Count > 3 && nodes[1].Is("OR") && nodes[3].Is("FUNCTION"))))
        {
            DefineFunction(sql, true); sink.Done(0, 0, false); return;
        }
        foreach (var st in new StmtParser(nodes).ParseAll()) Exec(st, sink);
    }

    void Exec(Stmt st, ISink sink)
    {
        switch (st)
        {
            case BlockStmt b: foreach (var x in b.Body) Exec(x, sink); break;
            case IfStmt f:
                var tr = new Translator(this);
                var c = Scalar("CASE WHEN " + tr.Render(f.Cond) + " THEN 1 ELSE 0 END", tr.Params);
                if (c is long l && l == 1) Exec(f.Then, sink);
                else if (f.Else != null) Exec(f.Else, sink);
                break;
            case SimpleStmt s: Simple(s.N, sink); break;
        }
    }

    static TsqlError Syntax(Node n) => new(102, $"Incorrect syntax near '{n}'.");

    void Simple(List<Node> q, ISink sink)
    {
        var kw = q[0].IsGroup ? "SELECT" : q[0].T.S.ToUpperInvariant();
        var tr = new Translator(this);
        switch (kw)
        {
            case "SELECT": case "WITH": Select(q, sink); return;
            case "INSERT": NonQuery(Dml.Insert(this, tr, q), tr, 0xC3, sink); return;
            case "UPDATE": NonQuery(Dml.Update(this, tr, q), tr, 0xC5, sink); return;
            case "DELETE":
                {
                    int i = 1; if (i < q.Count && q[i].Is("FROM")) i++;
                    var parts = Translator.Chain(q, ref i) ?? throw Syntax(q[0]);
                    NonQuery("DELETE FROM " + tr.RenderName(parts) + " " + tr.Render(q.GetRange(i, q.Count - i)), tr, 0xC4, sink);
                    return;
                }
            case "CREATE": case "DROP":
                foreach (var sql in Dml.Ddl(this, tr, q)) Query(sql, tr.Params);
                sink.Done(0, 0, false); return;
            case "RETURN": throw new ReturnSignal(q.Count > 1 ? Eval(q.GetRange(1, q.Count - 1)) : null);
        }
        // A statement whose first keyword is none of those above is rejected with error 102 in
        // this stub, while SQL Server also runs statements such as TRUNCATE TABLE or ALTER TABLE.
        throw Syntax(q[0]);
    }

    public static List<List<Node>> Split(List<Node> q)
    {
        var r = new List<List<Node>> { new() };
        foreach (var x in q) if (x.IsOp(",")) r.Add(new List<Node>()); else r[^1].Add(x);
        return r;
    }

    public static string TypeOf(List<Node> t) => string.Join(" ", t.Select(x => x.IsGroup ? "(" + string.Join("", x.G.Select(y => y.T?.S)) + ")" : x.T.S));

    object Eval(List<Node> e) { var tr = new Translator(this); return Scalar(tr.Render(e), tr.Params); }

    void NonQuery(string sql, Translator tr, ushort cmd, ISink sink)
    {
        Query(sql, tr.Params);
        sink.Done(cmd, raw.sqlite3_changes(db), true);
    }

    void Select(List<Node> q, ISink sink)
    {
        var tr = new Translator(this);
        var sql = tr.Render(q);
        var (cols, rows) = Query(sql, tr.Params);
        var (items, from) = Translator.SelectItems(q);
        var typer = new Typer(this, q, from);
        var outCols = new Column[cols.Length];
        for (int c = 0; c < cols.Length; c++)
        {
            var it = c < items.Count ? items[c] : null;
            var type = SqlType.Parse(cols[c].decl) ?? typer.Type(it?.Expr) ?? Infer(rows, c);
            outCols[c] = new Column { Name = it != null && it.Unnamed ? "" : cols[c].name, Type = type };
            foreach (var r in rows) r[c] = Out(type, r[c]);
        }
        sink.Rows(outCols, rows);
        sink.Done(0xC1, rows.Count, true);
    }

    /// <summary>A computed column takes the type of its values.</summary>
    static SqlType Infer(List<object[]> rows, int c)
    {
        bool anyInt = false, anyReal = false, anyText = false, allDt = true; long maxAbs = 0; int maxLen = 0;
        foreach (var r in rows)
        {
            switch (r[c])
            {
                case null: break;
                case long l: anyInt = true; maxAbs = Math.Max(maxAbs, l == long.MinValue ? long.MaxValue : Math.Abs(l)); break;
                case double: anyReal = true; break;
                case string s: anyText = true; allDt &= Conv.IsDt(s); maxLen = Math.Max(maxLen, s.Length); break;
                default: anyText = true; allDt = false; break;
            }
        }
        // Unlike SQL Server, which types a computed column from its expression, this stub types it
        // from the values returned. Text values that all read as dates give datetime, other text
        // gives nvarchar, any real gives float, and integers give int, or bigint once one exceeds
        // int.MaxValue.
        if (anyText) return allDt && !anyInt && !anyReal ? new SqlType { Base = "datetime" } : new SqlType { Base = "nvarchar", Len = maxLen > 4000 ? -2 : 4000 };
        if (anyReal) return new SqlType { Base = "float" };
        if (anyInt) return new SqlType { Base = maxAbs > int.MaxValue ? "bigint" : "int" };
        return new SqlType { Base = "nvarchar", Len = 4000 };
    }

    /// <summary>A stored value as the CLR value the TDS writer sends for that column type.</summary>
    static object Out(SqlType t, object v)
    {
        if (v == null) return null;
        if (t.IsInt) return Conv.ToInt(v, t.Base);
        if (t.IsBit) return Conv.ToBit(v);
        if (t.IsFloat) return Conv.ToFloat(v);
        if (t.IsDecimal) return Conv.ToDecimal(v, Math.Max(t.Prec, 38), t.Scale);
        if (t.IsDate) return Conv.ToDate(v);
        return v is string s ? s : Conv.ToText(v);
    }

    // ---------- scalar functions (CREATE FUNCTION), kept in each catalog's _standin_functions ----------

    readonly Dictionary<string, Udf> udfs = new(StringComparer.OrdinalIgnoreCase);
    public SqlType FunctionType(string name) => udfs.TryGetValue(name, out var f) ? f.Returns : null;

    public void DefineFunction(string source, bool store)
    {
        var q = Lexer.Tree(Lexer.Lex(source));
        int i = 1;
        if (q[i].Is("OR")) i += 2;
        i++;
        var parts = Translator.Chain(q, ref i) ?? throw Syntax(q[0]);
        var f = new Udf { Name = parts[^1].S };
        if (i >= q.Count || !q[i].IsGroup) throw Syntax(q[Math.Min(i, q.Count - 1)]);
        foreach (var p in Split(q[i].G))
        {
            if (p.Count == 0) continue;
            if (p[0].T?.K != TK.Param) throw Syntax(p[0]);
            int eq = p.FindIndex(x => x.IsOp("=") || x.Is("READONLY"));
            f.Params.Add((p[0].T.S, SqlType.Parse(TypeOf(p.GetRange(1, (eq < 0 ? p.Count : eq) - 1))) ?? throw new TsqlError(2715, $"Cannot find data type {p[1]}.")));
        }
        i++;
        if (i >= q.Count || !q[i].Is("RETURNS")) throw new TsqlError(102, "Incorrect syntax: RETURNS expected.");
        i++;
        int st = i;
        while (i < q.Count && !q[i].Is("AS") && !q[i].Is("BEGIN") && !q[i].Is("WITH")) i++;
        f.Returns = SqlType.Parse(TypeOf(q.GetRange(st, i - st))) ?? throw new TsqlError(2715, "Only scalar functions are supported by this stand-in.");
        if (i < q.Count && q[i].Is("WITH")) { i += 2; }
        if (i < q.Count && q[i].Is("AS")) i++;
        f.Body = new StmtParser(q.GetRange(i, q.Count - i)).ParseAll();
        udfs[f.Name] = f;
        Conn.CreateFunction<object>(f.Name, (object[] args) => CallUdf(f, args), false);
        if (store)
        {
            Exec1("CREATE TABLE IF NOT EXISTS _standin_functions (name TEXT PRIMARY KEY COLLATE NOCASE, source TEXT)");
            vars["@__name"] = f.Name; vars["@__src"] = source;
            Query("INSERT OR REPLACE INTO _standin_functions VALUES (@__name, @__src)", null);
        }
    }

    object CallUdf(Udf f, object[] args)
    {
        if (args.Length != f.Params.Count)
            throw TsqlError.Raise(313, $"An insufficient number of arguments were supplied for the procedure or function {f.Name}.");
        var sv = vars;
        vars = new();
        try
        {
            for (int k = 0; k < args.Length; k++)
                vars[f.Params[k].name] = Conv.To(f.Params[k].type, args[k] is DBNull ? null : args[k]);
            try { foreach (var s in f.Body) Exec(s, new NullSink()); }
            catch (ReturnSignal r) { return Conv.To(f.Returns, r.Value); }
            // A body that ends without RETURN yields NULL here, while SQL Server refuses to create
            // a function whose last statement is not a RETURN.
            return null;
        }
        catch (TsqlError e) { TsqlError.LastInFunction = e; throw; }
        finally { vars = sv; }
    }
}
