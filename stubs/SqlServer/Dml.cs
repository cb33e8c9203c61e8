// Stand-in for Microsoft SQL Server, used because SQL Server cannot be had on this machine.
// Dml.cs: INSERT / UPDATE with SQL Server's conversion to the column's type, and CREATE TABLE / DROP TABLE.
namespace SqlServerStandIn;

public static class Dml
{
    static TsqlError Syntax(Node n) => new(102, $"Incorrect syntax near '{n}'.");

    /// <summary>
    /// Text targets get no conversion, so a value is stored as given: a string longer than an
    /// nvarchar(n) column is kept whole and a number stays a number. SQL Server would convert it to
    /// text and raise a truncation error for an over-long string.
    /// </summary>
    static string Conv(SqlType t, string expr) => t == null || t.IsText ? expr : $"tsql_convert('{t}', {expr})";

    static SqlType TypeOf(List<(string name, SqlType type)> cols, string name) =>
        cols.FirstOrDefault(c => c.name.Equals(name, StringComparison.OrdinalIgnoreCase)).type;

    static (string schema, string table) Target(Translator tr, List<Tok> parts)
    {
        var (schema, rest) = tr.Resolve(parts);
        return (schema ?? (rest.Count > 1 ? rest[0].S : "main"), rest[^1].S);
    }

    /// <summary>INSERT [INTO] t [(cols)] VALUES (...)[, (...)] | SELECT ...: each value converted to its column's type.</summary>
    public static string Insert(Session s, Translator tr, List<Node> q)
    {
        int i = 1;
        if (i < q.Count && q[i].Is("INTO")) i++;
        var parts = Translator.Chain(q, ref i) ?? throw Syntax(q[Math.Min(i, q.Count - 1)]);
        var target = tr.RenderName(parts);
        var (schema, table) = Target(tr, parts);
        var cols = s.TableColumns(schema, table);
        List<string> names = null;
        if (i < q.Count && q[i].IsGroup)
        {
            names = Session.Split(q[i].G).Select(c => c.Count == 1 && c[0].IsName ? c[0].T.S : throw Syntax(c.Count > 0 ? c[0] : q[i])).ToList();
            i++;
        }
        string list(IEnumerable<string> n) => " (" + string.Join(", ", n.Select(Translator.Q)) + ")";
        if (i < q.Count && q[i].Is("VALUES") && cols.Count > 0)
        {
            i++;
            var target_cols = names ?? cols.Select(c => c.name).ToList();
            foreach (var n in target_cols)
                if (TypeOf(cols, n) == null) throw new TsqlError(207, $"Invalid column name '{n}'.");
            var rows = new List<string>();
            while (i < q.Count)
            {
                if (!q[i].IsGroup) throw Syntax(q[i]);
                var vals = Session.Split(q[i].G);
                if (vals.Count != target_cols.Count)
                    throw names == null ? new TsqlError(213, "Column name or number of supplied values does not match table definition.")
                        : new TsqlError(vals.Count < target_cols.Count ? 109 : 110, $"There are {(vals.Count < target_cols.Count ? "more" : "fewer")} columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
                rows.Add("(" + string.Join(", ", vals.Select((v, k) => Conv(TypeOf(cols, target_cols[k]), tr.Render(v)))) + ")");
                i++;
                if (i < q.Count && q[i].IsOp(",")) i++; else break;
            }
            if (i < q.Count) throw Syntax(q[i]);
            return "INSERT INTO " + target + list(target_cols) + " VALUES " + string.Join(", ", rows);
        }
        var sel = q.GetRange(i, q.Count - i);
        var (items, from) = Translator.SelectItems(sel);
        var into = names ?? cols.Select(c => c.name).ToList();
        if (sel.Count > 1 && sel[0].Is("SELECT") && !sel[1].Is("TOP") && cols.Count > 0 && items.Count == into.Count &&
            !sel.Skip(from < 0 ? sel.Count : from).Any(x => x.Is("UNION") || x.Is("EXCEPT") || x.Is("INTERSECT")))
        {
            // INSERT ... SELECT: each selected value converted to its column's type as well
            var distinct = sel[1].Is("DISTINCT") ? "DISTINCT " : "";
            var vals = items.Select((it, k) => Conv(TypeOf(cols, into[k]), tr.Render(it.Expr)));
            return "INSERT INTO " + target + list(into) + " SELECT " + distinct + string.Join(", ", vals) +
                   (from < 0 ? "" : " " + tr.Render(sel.GetRange(from, sel.Count - from)));
        }
        // Some inserts pass through without converting values to the column types, unlike SQL
        // Server, which converts each value implicitly. These are INSERT ... SELECT with TOP,
        // UNION, EXCEPT or INTERSECT, and inserts into a table whose columns are not known.
        return "INSERT INTO " + target + (names != null ? list(names) : "") + " " + tr.Render(sel);
    }

    /// <summary>UPDATE t SET col = expr, ... [WHERE ...]: each value converted to its column's type.</summary>
    public static string Update(Session s, Translator tr, List<Node> q)
    {
        int i = 1;
        var parts = Translator.Chain(q, ref i) ?? throw Syntax(q[0]);
        var target = tr.RenderName(parts);
        var (schema, table) = Target(tr, parts);
        var cols = s.TableColumns(schema, table);
        if (i >= q.Count || !q[i].Is("SET")) throw Syntax(q[Math.Min(i, q.Count - 1)]);
        i++;
        var sets = new List<string>(); var cur = new List<Node>(); int depth = 0;
        for (; i <= q.Count; i++)
        {
            bool end = i == q.Count || (depth == 0 && (q[i].Is("WHERE") || q[i].Is("FROM")));
            if (!end && q[i].Is("CASE")) depth++;
            if (!end && q[i].Is("END")) depth--;
            if (end || (depth == 0 && q[i].IsOp(",")))
            {
                int j = 0; var lhs = Translator.Chain(cur, ref j);
                if (lhs == null || j >= cur.Count || !cur[j].IsOp("=")) throw Syntax(cur.Count > 0 ? cur[0] : q[0]);
                var col = lhs[^1].S;
                if (cols.Count > 0 && TypeOf(cols, col) == null) throw new TsqlError(207, $"Invalid column name '{col}'.");
                sets.Add(Translator.Q(col) + " = " + Conv(TypeOf(cols, col), tr.Render(cur.GetRange(j + 1, cur.Count - j - 1))));
                cur = new List<Node>();
                if (end) break;
                continue;
            }
            cur.Add(q[i]);
        }
        return "UPDATE " + target + " SET " + string.Join(", ", sets) + " " + tr.Render(q.GetRange(i, q.Count - i));
    }

    // ---------- DDL ----------

    static List<string> NameList(Node g) =>
        Session.Split(g.G).Where(c => c.Count > 0).Select(c => c[0].IsName ? c[0].T.S : throw Syntax(c[0])).ToList();

    public static IEnumerable<string> Ddl(Session s, Translator tr, List<Node> q)
    {
        int i = 1;
        if (q[0].Is("DROP"))
        {
            // DROP TABLE [IF EXISTS] t [, t ...]
            if (q.Count < 3) throw Syntax(q[0]);
            if (!q[1].Is("TABLE")) throw Syntax(q[1]);
            i = 2; bool ifExists = false;
            if (i + 1 < q.Count && q[i].Is("IF") && q[i + 1].Is("EXISTS")) { ifExists = true; i += 2; }
            var r = new List<string>();
            while (i < q.Count)
            {
                var parts = Translator.Chain(q, ref i) ?? throw Syntax(q[i]);
                r.Add($"DROP TABLE {(ifExists ? "IF EXISTS " : "")}{tr.RenderName(parts)}");
                if (i < q.Count && q[i].IsOp(",")) i++;
                else if (i < q.Count) throw Syntax(q[i]);
            }
            return r;
        }
        if (i >= q.Count || !q[i].Is("TABLE")) throw Syntax(q[Math.Min(i, q.Count - 1)]);
        i++;
        var tparts = Translator.Chain(q, ref i) ?? throw Syntax(q[i]);
        if (i >= q.Count || !q[i].IsGroup) throw Syntax(q[Math.Min(i, q.Count - 1)]);
        var defs = new List<string>(); List<string> pk = null;
        foreach (var el0 in Session.Split(q[i].G))
        {
            var el = el0;
            if (el.Count == 0) continue;
            if (el[0].Is("CONSTRAINT")) el = el.GetRange(2, el.Count - 2);
            if (el[0].Is("PRIMARY"))
            {
                pk = NameList(el.FirstOrDefault(x => x.IsGroup) ?? throw Syntax(el[0]));
                continue;
            }
            defs.Add(ColumnDef(s, tr, el, out var colPk));
            if (colPk != null) pk = colPk;
        }
        if (pk != null) defs.Add("PRIMARY KEY (" + string.Join(", ", pk.Select(Translator.Q)) + ")");
        return new[] { $"CREATE TABLE {tr.RenderName(tparts)} ({string.Join(", ", defs)})" };
    }

    /// <summary>One column definition: name, type, [NOT] NULL, DEFAULT, PRIMARY KEY [(cols)], COLLATE.</summary>
    static string ColumnDef(Session s, Translator tr, List<Node> el, out List<string> pk)
    {
        pk = null;
        if (!el[0].IsName || el.Count < 2) throw Syntax(el[0]);
        var name = el[0].T.S; int j = 1;
        var typeNodes = new List<Node> { el[j++] };
        if (j < el.Count && el[j].IsGroup) typeNodes.Add(el[j++]);
        var type = SqlType.Parse(Session.TypeOf(typeNodes)) ?? throw new TsqlError(2715, $"Column, parameter, or variable #1: Cannot find data type {el[1]}.");
        bool notNull = false; string dflt = null;
        // IDENTITY, CHECK, REFERENCES and UNIQUE reach the final branch and raise a syntax error
        // here, though SQL Server accepts them in a column definition.
        while (j < el.Count)
        {
            var x = el[j];
            if (x.Is("NOT") && j + 1 < el.Count && el[j + 1].Is("NULL")) { notNull = true; j += 2; }
            else if (x.Is("NULL") || x.Is("ROWGUIDCOL") || x.Is("SPARSE") || x.Is("CLUSTERED") || x.Is("NONCLUSTERED")) j++;
            else if (x.Is("CONSTRAINT") || x.Is("COLLATE")) j += 2;
            else if (x.Is("DEFAULT"))
            {
                j++; int st = j;
                if (j < el.Count && (el[j].IsOp("-") || el[j].IsOp("+"))) j++;
                if (j < el.Count && el[j].IsName && j + 1 < el.Count && el[j + 1].IsGroup) j += 2; else j++;
                dflt = Default(s, tr, type, el.GetRange(st, j - st));
            }
            else if (x.Is("PRIMARY") && j + 1 < el.Count && el[j + 1].Is("KEY"))
            {
                j += 2;
                while (j < el.Count && (el[j].Is("CLUSTERED") || el[j].Is("NONCLUSTERED"))) j++;
                if (j < el.Count && el[j].IsGroup) pk = NameList(el[j++]); else pk = new List<string> { name };
            }
            else throw Syntax(x);
        }
        // The declared COLLATE is skipped: every text column gets CI and every date column gets
        // DT, whatever collation SQL Server would apply.
        return Translator.Q(name) + " " + type.Decl +
               (type.IsDate ? " COLLATE DT" : type.IsText ? " COLLATE CI" : "") +
               (notNull ? " NOT NULL" : "") + (dflt != null ? " DEFAULT " + dflt : "");
    }

    /// <summary>A DEFAULT: computed now and stored in the column's type.</summary>
    static string Default(Session s, Translator tr, SqlType type, List<Node> e)
    {
        // The default is evaluated once, when the table is created, and stored as a constant. A
        // default such as GETDATE() therefore gives every row the creation time, unlike SQL
        // Server, which evaluates it for each inserted row.
        var t2 = new Translator(s);
        var (_, rows) = s.Query("SELECT " + t2.Render(e), null);
        var v = SqlServerStandIn.Conv.To(type, rows[0][0]);
        return v switch
        {
            null => "NULL",
            string str => "'" + str.Replace("'", "''") + "'",
            double d => d.ToString("R", System.Globalization.CultureInfo.InvariantCulture),
            _ => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture),
        };
    }
}
