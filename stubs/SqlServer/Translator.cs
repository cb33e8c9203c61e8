// Stand-in for Microsoft SQL Server, used because SQL Server cannot be had on this machine.
// Translator.cs: reads T-SQL (tokens, parenthesised groups, statements of a batch) and writes the
// SQLite text of one statement.
using System.Text;

namespace SqlServerStandIn;

public enum TK { Ident, QIdent, Str, Num, Param, Op }

public sealed class Tok
{
    public TK K; public string S;
    public Tok(TK k, string s) { K = k; S = s; }
    public override string ToString() => K switch { TK.Str => "'" + S.Replace("'", "''") + "'", TK.QIdent => "[" + S + "]", _ => S };
}

/// <summary>A token, or a parenthesised group of nodes.</summary>
public sealed class Node
{
    public Tok T; public List<Node> G;
    public bool IsGroup => G != null;
    public bool Is(string kw) => T != null && T.K == TK.Ident && T.S.Equals(kw, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string op) => T != null && T.K == TK.Op && T.S == op;
    public bool IsName => T != null && (T.K == TK.Ident || T.K == TK.QIdent);
    public override string ToString() => IsGroup ? "(" + string.Join(" ", G) + ")" : T.ToString();
}

public abstract class Stmt { }
public sealed class SimpleStmt : Stmt { public List<Node> N; public override string ToString() => string.Join(" ", N); }
public sealed class IfStmt : Stmt { public List<Node> Cond; public Stmt Then, Else; }
public sealed class BlockStmt : Stmt { public List<Stmt> Body = new(); }

public static class Lexer
{
    static Exception Syntax(string near) => new TsqlError(102, $"Incorrect syntax near '{near}'.");

    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            // A block comment that never closes is skipped to the end of the batch without error
            // here, while SQL Server rejects the batch with a missing end comment mark error.
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int depth = 0;
                do
                {
                    if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                    else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; }
                    else i++;
                } while (depth > 0 && i < n);
                continue;
            }
            // The N prefix is dropped, so N'...' and '...' give the same string token, while SQL
            // Server makes the first nvarchar and the second varchar.
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder(); i++;
                while (true)
                {
                    if (i >= n) throw new TsqlError(105, $"Unclosed quotation mark after the character string '{sb}'.");
                    if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                r.Add(new Tok(c == '\'' ? TK.Str : TK.QIdent, sb.ToString()));
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int st = i;
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X')) { i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++; }
                else
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < n && char.IsDigit(s[i + 2]))))
                    { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                }
                r.Add(new Tok(TK.Num, s.Substring(st, i - st)));
                continue;
            }
            if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
            {
                int st = i; i++;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] == '@')) i++;
                var w = s.Substring(st, i - st);
                r.Add(c == '@' ? new Tok(TK.Param, w.ToLowerInvariant()) : new Tok(TK.Ident, w));
                continue;
            }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<>" or "!=" or "<=" or ">=" or "!<" or "!>" or "||") { r.Add(new Tok(TK.Op, two)); i += 2; continue; }
            if ("(),.;+-*/%=<>&|^~:".IndexOf(c) >= 0) { r.Add(new Tok(TK.Op, c.ToString())); i++; continue; }
            throw Syntax(c.ToString());
        }
        return r;
    }

    public static List<Node> Tree(List<Tok> toks)
    {
        var stack = new Stack<List<Node>>(); var cur = new List<Node>();
        foreach (var t in toks)
        {
            if (t.K == TK.Op && t.S == "(") { stack.Push(cur); cur = new List<Node>(); }
            else if (t.K == TK.Op && t.S == ")")
            {
                if (stack.Count == 0) throw Syntax(")");
                var g = new Node { G = cur }; cur = stack.Pop(); cur.Add(g);
            }
            else cur.Add(new Node { T = t });
        }
        if (stack.Count > 0) throw new TsqlError(102, "Incorrect syntax near '('. A parenthesis is not closed.");
        return cur;
    }
}

/// <summary>Splits a batch into statements; IF/ELSE and BEGIN...END make the structure.</summary>
public sealed class StmtParser
{
    readonly List<Node> n; int p;
    public StmtParser(List<Node> nodes) { n = nodes; }

    static readonly HashSet<string> Starters = new(StringComparer.OrdinalIgnoreCase) {
        "SELECT","INSERT","UPDATE","DELETE","CREATE","DROP","IF","BEGIN","RETURN","WHILE" };

    bool At(string kw) => p < n.Count && n[p].Is(kw);

    public List<Stmt> ParseAll()
    {
        var r = new List<Stmt>();
        while (p < n.Count)
        {
            if (n[p].IsOp(";")) { p++; continue; }
            if (At("END") || At("ELSE")) throw new TsqlError(156, $"Incorrect syntax near the keyword '{n[p].T.S}'.");
            r.Add(One());
        }
        return r;
    }

    Stmt One()
    {
        if (At("BEGIN"))
        {
            p++; var b = new BlockStmt();
            while (true)
            {
                if (p >= n.Count) throw new TsqlError(102, "Incorrect syntax near 'BEGIN': END is missing.");
                if (n[p].IsOp(";")) { p++; continue; }
                if (At("END")) { p++; break; }
                b.Body.Add(One());
            }
            return b;
        }
        if (At("IF"))
        {
            p++; var s = new IfStmt { Cond = new List<Node>() };
            while (p < n.Count && !(n[p].T != null && Starters.Contains(n[p].T.S) && n[p].T.K == TK.Ident) && !n[p].IsOp(";")) s.Cond.Add(n[p++]);
            if (s.Cond.Count == 0 || p >= n.Count) throw new TsqlError(102, "Incorrect syntax near 'IF'.");
            s.Then = One();
            int save = p;
            while (p < n.Count && n[p].IsOp(";")) p++;
            if (At("ELSE")) { p++; s.Else = One(); } else p = save;
            return s;
        }
        var st = new SimpleStmt { N = new List<Node> { n[p++] } };
        string first = st.N[0].T?.S.ToUpperInvariant() ?? "";
        int caseDepth = 0; bool valuesOrSelect = false;
        while (p < n.Count)
        {
            var x = n[p];
            if (x.IsOp(";")) { p++; break; }
            if (x.Is("CASE")) caseDepth++;
            else if (x.Is("END")) { if (caseDepth == 0) break; caseDepth--; }
            else if (x.Is("ELSE") && caseDepth == 0) break;
            else if (x.T != null && x.T.K == TK.Ident && Starters.Contains(x.T.S))
            {
                var prev = st.N[^1];
                bool cont = x.Is("SELECT") &&
                    (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT") || (first == "INSERT" && !valuesOrSelect));
                if (!cont) break;
            }
            if (x.Is("VALUES") || x.Is("SELECT")) valuesOrSelect = true;
            st.N.Add(x); p++;
        }
        return st;
    }
}

/// <summary>Writes SQLite text for T-SQL nodes. Catalog names resolve through the session.</summary>
public sealed class Translator
{
    readonly Session s;
    public readonly HashSet<string> Params = new();
    public Translator(Session session) { s = session; }

    static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase) {
        "select","from","where","and","or","not","as","on","in","is","like","between","exists","when","then","else",
        "end","order","by","group","having","distinct","top","union","all","insert","into","values","update","set","delete",
        "join","inner","left","right","outer","cross","full","asc","desc","escape","with","over","partition","create","table",
        "drop","if","begin","primary","key","default","unique","constraint","references","collate","identity","declare",
        "return","returns","exec","execute","limit","except","intersect","rows","range","percent","ties","apply","offset",
        "fetch","next","only","case","nocount","go","truncate","alter","index","function","procedure","proc","print","use" };

    static readonly Dictionary<string, string> Renames = new(StringComparer.OrdinalIgnoreCase) {
        ["isnull"] = "ifnull", ["substring"] = "substr" };

    public static string Q(string name) => "`" + name.Replace("`", "``") + "`";
    static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

    // ---------- name chains: db.dbo.table.column, db..table, dbo.table, alias.col ----------

    /// <summary>Reads a dotted name at i (parts may be empty for db..table); returns null if none.</summary>
    public static List<Tok> Chain(List<Node> seq, ref int i)
    {
        if (i >= seq.Count || !seq[i].IsName) return null;
        var parts = new List<Tok> { seq[i].T }; int j = i + 1;
        while (j < seq.Count && seq[j].IsOp("."))
        {
            if (j + 1 < seq.Count && seq[j + 1].IsName) { parts.Add(seq[j + 1].T); j += 2; }
            else if (j + 1 < seq.Count && seq[j + 1].IsOp(".")) { parts.Add(new Tok(TK.Ident, "")); j += 1; }
            else if (j + 1 < seq.Count && seq[j + 1].IsOp("*")) { parts.Add(new Tok(TK.Op, "*")); j += 2; break; }
            else break;
        }
        i = j;
        return parts;
    }

    /// <summary>Drops dbo / empty schema parts and maps the catalog part; returns (schema, rest).</summary>
    public (string schema, List<Tok> rest) Resolve(List<Tok> parts)
    {
        string schema = null; var rest = new List<Tok>(parts);
        bool IsDbo(Tok t) => t.S == "" || t.S.Equals("dbo", StringComparison.OrdinalIgnoreCase);
        if (rest.Count >= 3 && IsDbo(rest[1])) { schema = s.SchemaOf(rest[0].S) ?? rest[0].S; rest.RemoveRange(0, 2); }
        else if (rest.Count >= 2 && IsDbo(rest[0])) rest.RemoveAt(0);
        return (schema, rest);
    }

    public string RenderName(List<Tok> parts)
    {
        var low = parts.Select(t => t.S.ToLowerInvariant()).ToList();
        if (low[^1] == "tables" && low.Count >= 2 && low[^2] == "information_schema")
            return s.InfoSchemaTables(low.Count >= 3 ? parts[0].S : null);
        if (low[^1] == "sysdatabases" || (low.Count >= 2 && low[^2] == "sys" && low[^1] == "databases"))
            return s.SysDatabases();
        var (schema, rest) = Resolve(parts);
        var sb = new StringBuilder();
        if (schema != null) sb.Append(Q(schema)).Append('.');
        for (int k = 0; k < rest.Count; k++)
        {
            if (k > 0) sb.Append('.');
            sb.Append(rest[k].K == TK.Op ? "*" : rest[k].K == TK.QIdent || rest[k].S.StartsWith('#') ? Q(rest[k].S) : rest[k].S);
        }
        return sb.ToString();
    }

    // ---------- generic walker with expression parsing for '+' ----------

    bool StartsExpr(List<Node> q, int i)
    {
        var x = q[i];
        if (x.IsGroup) return true;
        switch (x.T.K)
        {
            case TK.Str: case TK.Num: case TK.Param: case TK.QIdent: return true;
            case TK.Op: return x.T.S is "-" or "+" or "~";
            default:
                if (x.Is("NULL") || x.Is("CASE")) return true;
                return !Keywords.Contains(x.T.S);
        }
    }

    /// <summary>Renders a statement or a group's content. TOP n of a SELECT becomes LIMIT n at its end.</summary>
    public string Render(List<Node> q)
    {
        var sb = new StringBuilder(); string limit = null; int i = 0;
        while (i < q.Count)
        {
            var x = q[i];
            if (x.Is("SELECT"))
            {
                sb.Append("SELECT "); i++;
                if (i < q.Count && (q[i].Is("DISTINCT") || q[i].Is("ALL"))) sb.Append(q[i++].T.S).Append(' ');
                // Only the count after TOP is read, so PERCENT or WITH TIES stay in the output
                // text. The LIMIT goes at the end of the whole list, so in SELECT TOP 5 ... UNION
                // SELECT ... it caps the whole union, while SQL Server caps only the first query.
                if (i < q.Count && q[i].Is("TOP"))
                {
                    i++;
                    if (i >= q.Count) throw new TsqlError(102, "Incorrect syntax near 'TOP'.");
                    limit = q[i].IsGroup ? "(" + Render(q[i].G) + ")" : q[i].T.S; i++;
                }
                continue;
            }
            if (StartsExpr(q, i)) sb.Append(Additive(q, ref i));
            else { sb.Append(x.IsGroup ? "(" + Render(x.G) + ")" : Atom(x.T)); i++; }
            sb.Append(' ');
        }
        if (limit != null) sb.Append("LIMIT ").Append(limit);
        return sb.ToString().TrimEnd();
    }

    string Atom(Tok t) => t.K switch
    {
        TK.Str => Lit(t.S),
        TK.QIdent => Q(t.S),
        TK.Param => Param(t.S),
        _ => t.S,
    };

    string Param(string name)
    {
        // System values such as @@ROWCOUNT or @@IDENTITY are rejected as undeclared variables
        // here, while SQL Server supplies them.
        if (name.StartsWith("@@")) throw new TsqlError(137, $"Must declare the scalar variable \"{name}\".");
        Params.Add(name); return name;
    }

    string Additive(List<Node> q, ref int i)
    {
        string left = Multiplicative(q, ref i);
        while (i + 1 < q.Count && (q[i].IsOp("+") || q[i].IsOp("-")) && StartsExpr(q, i + 1))
        {
            bool plus = q[i].IsOp("+"); i++;
            string right = Multiplicative(q, ref i);
            left = plus ? $"tsql_add({left}, {right})" : $"({left} - {right})";
        }
        return left;
    }

    string Multiplicative(List<Node> q, ref int i)
    {
        var sb = new StringBuilder(Unary(q, ref i));
        while (i + 1 < q.Count && (q[i].IsOp("*") || q[i].IsOp("/") || q[i].IsOp("%")) && StartsExpr(q, i + 1))
        {
            sb.Append(' ').Append(q[i].T.S).Append(' '); i++;
            sb.Append(Unary(q, ref i));
        }
        return sb.ToString();
    }

    string Unary(List<Node> q, ref int i)
    {
        var sb = new StringBuilder();
        while (i < q.Count && q[i].T != null && q[i].T.K == TK.Op && q[i].T.S is "-" or "+" or "~") sb.Append(q[i++].T.S);
        if (i >= q.Count) throw new TsqlError(102, "Incorrect syntax near the end of the statement.");
        return sb.Append(Primary(q, ref i)).ToString();
    }

    string Primary(List<Node> q, ref int i)
    {
        var x = q[i];
        if (x.IsGroup) { i++; return "(" + Render(x.G) + ")"; }
        if (x.T.K is TK.Str or TK.Num or TK.Param) { i++; return Atom(x.T); }
        if (x.Is("NULL")) { i++; return "NULL"; }
        if (x.Is("CASE"))
        {
            int depth = 0, j = i + 1; var inner = new List<Node>();
            for (; j < q.Count; j++)
            {
                if (q[j].Is("CASE")) depth++;
                if (q[j].Is("END")) { if (depth == 0) break; depth--; }
                inner.Add(q[j]);
            }
            if (j >= q.Count) throw new TsqlError(102, "Incorrect syntax near 'CASE': END is missing.");
            i = j + 1;
            return "CASE " + Render(inner) + " END";
        }
        // SQLite has a CURRENT_TIMESTAMP of its own (UTC, another format): not passed through
        if (x.Is("CURRENT_TIMESTAMP")) throw new TsqlError(102, "CURRENT_TIMESTAMP is not supported by this stand-in.");
        var parts = Chain(q, ref i);
        if (i < q.Count && q[i].IsGroup && parts[^1].K == TK.Ident)
        {
            var g = q[i].G; i++;
            var (_, rest) = Resolve(parts);
            return Call(rest[^1].S, g);
        }
        return RenderName(parts);
    }

    static List<List<Node>> Args(List<Node> g)
    {
        var r = new List<List<Node>>(); var cur = new List<Node>();
        foreach (var x in g) { if (x.IsOp(",")) { r.Add(cur); cur = new List<Node>(); } else cur.Add(x); }
        if (cur.Count > 0 || r.Count > 0) r.Add(cur);
        return r;
    }

    static string TypeText(List<Node> t) => string.Join("", t.Select(x => x.IsGroup ? "(" + string.Join(",", x.G.Where(y => !y.IsOp(",")).Select(y => y.T.S)) + ")" : x.T.S + " ")).Trim();

    string Call(string name, List<Node> g)
    {
        var lname = name.ToLowerInvariant();
        var a = Args(g);
        string R(List<Node> e) => Render(e);
        switch (lname)
        {
            case "cast":
                {
                    int k = g.FindLastIndex(x => x.Is("AS"));
                    if (k < 0) throw new TsqlError(102, "Incorrect syntax near 'CAST'.");
                    return $"tsql_convert({Lit(TypeText(g.GetRange(k + 1, g.Count - k - 1)))}, {R(g.GetRange(0, k))})";
                }
            case "convert":
                if (a.Count < 2) throw new TsqlError(174, "The convert function requires 2 to 3 arguments.");
                return $"tsql_convert({Lit(TypeText(a[0]))}, {R(a[1])}" + (a.Count > 2 ? ", " + R(a[2]) : "") + ")";
            case "datediff": case "dateadd":
                if (a.Count < 2 || a[0].Count != 1 || a[0][0].T == null) throw new TsqlError(174, $"The {lname} function requires 3 arguments.");
                return $"tsql_{lname}({Lit(a[0][0].T.S)}, {string.Join(", ", a.Skip(1).Select(R))})";
        }
        if (lname is "year" or "month" or "day") return $"tsql_datepart('{lname}', {R(g)})";
        return (Renames.TryGetValue(lname, out var r) ? r : name) + "(" + R(g) + ")";
    }

    // ---------- select list: column types and names SQL Server would give ----------

    public sealed class Item { public List<Node> Expr; public bool Unnamed; }

    /// <summary>For the outermost SELECT: its items before any '*' (expression without alias, and whether
    /// SQL Server would leave the column unnamed), and where its FROM starts (-1 if none).</summary>
    public static (List<Item> items, int from) SelectItems(List<Node> q)
    {
        var items = new List<Item>();
        int i = 0, from = -1;
        if (q.Count == 0 || !q[0].Is("SELECT")) return (items, from);
        i++;
        if (i < q.Count && (q[i].Is("DISTINCT") || q[i].Is("ALL"))) i++;
        if (i < q.Count && q[i].Is("TOP")) i += 2;
        var cur = new List<Node>(); int depth = 0; bool star = false;
        for (; i <= q.Count; i++)
        {
            bool end = i == q.Count || (depth == 0 && (q[i].Is("FROM") || q[i].Is("INTO") || q[i].Is("WHERE") || q[i].Is("UNION") || q[i].Is("ORDER") || q[i].Is("GROUP")));
            if (!end && q[i].Is("CASE")) depth++;
            if (!end && q[i].Is("END")) depth--;
            if (end || (depth == 0 && q[i].IsOp(",")))
            {
                if (cur.Count == 0 || cur[^1].IsOp("*")) star = true;
                if (!star)
                {
                    int n = cur.Count; bool alias = false;
                    // Only a trailing alias, with or without AS, is seen. SQL Server also takes
                    // the name from the form alias = expression, which this code leaves unnamed:
                    // for x = 1 + 2, neither test matches, and the name chain covers only the
                    // first node.
                    if (n >= 2 && cur[n - 2].Is("AS")) { alias = true; n -= 2; }
                    else if (n >= 2 && cur[n - 1].IsName && !Keywords.Contains(cur[n - 1].T.S) && !cur[n - 2].IsOp(".") && cur[n - 2].T?.K != TK.Op) { alias = true; n -= 1; }
                    var e = cur.GetRange(0, n);
                    int j = 0; var ch = Chain(e, ref j);
                    items.Add(new Item { Expr = e, Unnamed = !alias && !(ch != null && j == e.Count) });
                }
                cur = new List<Node>();
                if (end) { if (i < q.Count && q[i].Is("FROM")) from = i; break; }
                continue;
            }
            cur.Add(q[i]);
        }
        return (items, from);
    }
}

/// <summary>SQL Server's type of a select-list expression: columns through the FROM list, literals, operators, functions.
/// Null where it cannot tell (the values then decide).</summary>
public sealed class Typer
{
    readonly Session s; readonly Translator tr;
    readonly List<(string alias, string table, List<(string name, SqlType type)> cols)> tables = new();

    public Typer(Session session, List<Node> q, int from)
    {
        s = session; tr = new Translator(session);
        if (from < 0) return;
        int i = from + 1;
        while (i < q.Count)
        {
            var x = q[i];
            if (x.Is("WHERE") || x.Is("GROUP") || x.Is("ORDER") || x.Is("HAVING") || x.Is("UNION")) break;
            List<Tok> parts = x.IsGroup ? null : Translator.Chain(q, ref i);
            if (x.IsGroup) i++;
            if (parts == null && !x.IsGroup) { i++; continue; }
            string alias = null;
            if (i < q.Count && q[i].Is("AS")) i++;
            if (i < q.Count && q[i].IsName && !IsClause(q[i])) alias = q[i++].T.S;
            if (parts != null)
            {
                var (schema, rest) = tr.Resolve(parts);
                var table = rest[^1].S;
                try { tables.Add((alias ?? table, table, s.TableColumns(schema ?? (rest.Count > 1 ? rest[0].S : "main"), table))); } catch (TsqlError) { }
            }
            while (i < q.Count && !q[i].IsOp(",") && !q[i].Is("JOIN") && !(q[i].Is("WHERE") || q[i].Is("GROUP") || q[i].Is("ORDER") || q[i].Is("HAVING") || q[i].Is("UNION"))) i++;
            if (i < q.Count && (q[i].IsOp(",") || q[i].Is("JOIN"))) i++;
        }
    }

    static bool IsClause(Node x) => x.Is("WHERE") || x.Is("GROUP") || x.Is("ORDER") || x.Is("HAVING") || x.Is("UNION") ||
        x.Is("JOIN") || x.Is("INNER") || x.Is("LEFT") || x.Is("RIGHT") || x.Is("CROSS") || x.Is("FULL") || x.Is("ON");

    static SqlType T(string s) => SqlType.Parse(s);

    public SqlType Type(List<Node> e)
    {
        if (e == null || e.Count == 0) return null;
        int i = 0; var t = Add(e, ref i);
        return i == e.Count ? t : null;
    }

    SqlType Add(List<Node> e, ref int i)
    {
        var t = Mul(e, ref i);
        while (i + 1 < e.Count && (e[i].IsOp("+") || e[i].IsOp("-")))
        {
            bool plus = e[i].IsOp("+"); i++;
            var u = Mul(e, ref i);
            if (t == null || u == null) t = null;
            else if (t.IsText && u.IsText) t = plus ? T("nvarchar(4000)") : null;
            else if (t.IsDate || u.IsDate) t = T("datetime");
            else t = Numeric(t.IsText ? u : t, u.IsText ? t : u, false);
        }
        return t;
    }

    SqlType Mul(List<Node> e, ref int i)
    {
        var t = Unary(e, ref i);
        while (i + 1 < e.Count && (e[i].IsOp("*") || e[i].IsOp("/") || e[i].IsOp("%")))
        {
            bool div = e[i].IsOp("/"); i++;
            var u = Unary(e, ref i);
            t = t == null || u == null || t.IsText || u.IsText || t.IsDate || u.IsDate ? null : Numeric(t, u, true, div);
        }
        return t;
    }

    static SqlType Numeric(SqlType a, SqlType b, bool mul, bool div = false)
    {
        if (a.IsFloat || b.IsFloat) return T("float");
        if (a.IsDecimal || b.IsDecimal)
        {
            int sa = a.IsDecimal ? a.Scale : 0, sb = b.IsDecimal ? b.Scale : 0;
            // Precision is always 38 here, and the scale follows simpler rules. SQL Server derives
            // both from the operands' precision and scale, so decimal(5,2) + decimal(5,2) is
            // decimal(6,2) there.
            return new SqlType { Base = "decimal", Prec = 38, Scale = div ? Math.Max(6, sa) : mul ? Math.Min(sa + sb, 18) : Math.Max(sa, sb) };
        }
        // Any two integer types other than bigint give int here, while SQL Server keeps the
        // higher-precedence type of the two, so smallint * smallint stays smallint there.
        return T(a.Base == "bigint" || b.Base == "bigint" ? "bigint" : "int");
    }

    SqlType Unary(List<Node> e, ref int i)
    {
        while (i < e.Count && (e[i].IsOp("-") || e[i].IsOp("+"))) i++;
        if (i >= e.Count) return null;
        var x = e[i];
        if (x.IsGroup) { i++; return x.G.Count > 0 && x.G[0].Is("SELECT") ? null : Type(x.G); }
        // Every string literal is typed nvarchar(4000) here, while SQL Server types 'abc' as
        // varchar(3) and N'abc' as nvarchar(3).
        if (x.T.K == TK.Str) { i++; return T("nvarchar(4000)"); }
        if (x.T.K == TK.Num)
        {
            i++; var n = x.T.S;
            if (n.Contains('e') || n.Contains('E')) return T("float");
            // A literal such as 1.50 is typed decimal(38,2) here but numeric(3,2) in SQL Server.
            // An integer literal beyond the int range is bigint here, where SQL Server makes it
            // numeric with scale 0, for example numeric(10,0) for 3000000000.
            int dot = n.IndexOf('.');
            if (dot >= 0) return new SqlType { Base = "decimal", Prec = 38, Scale = n.Length - dot - 1 };
            return T(long.TryParse(n, out var l) && l > int.MaxValue ? "bigint" : "int");
        }
        if (x.T.K == TK.Param || x.Is("NULL")) { i++; return null; }
        if (x.Is("CASE"))
        {
            int depth = 0;
            for (i++; i < e.Count; i++) { if (e[i].Is("CASE")) depth++; if (e[i].Is("END")) { if (depth == 0) break; depth--; } }
            i++; return null;
        }
        var parts = Translator.Chain(e, ref i);
        if (parts == null) { i++; return null; }
        if (i < e.Count && e[i].IsGroup) { var g = e[i++].G; return Call(parts[^1].S.ToLowerInvariant(), g, e, ref i); }
        return Column(parts);
    }

    SqlType Column(List<Tok> parts)
    {
        var (_, rest) = tr.Resolve(parts);
        var col = rest[^1].S; var qual = rest.Count > 1 ? rest[^2].S : null;
        foreach (var t in tables)
        {
            if (qual != null && !qual.Equals(t.alias, StringComparison.OrdinalIgnoreCase) && !qual.Equals(t.table, StringComparison.OrdinalIgnoreCase)) continue;
            foreach (var c in t.cols) if (c.name.Equals(col, StringComparison.OrdinalIgnoreCase)) return c.type;
        }
        return null;
    }

    SqlType Call(string f, List<Node> g, List<Node> e, ref int i)
    {
        var a = Session.Split(g);
        SqlType Arg(int k) => k < a.Count ? Type(a[k]) : null;
        if (f is "row_number" or "rank" or "dense_rank" or "ntile")
        {
            if (i < e.Count && e[i].Is("OVER")) i += 2;
            return T("bigint");
        }
        switch (f)
        {
            case "count": return T("int");
            case "count_big": return T("bigint");
            case "cast": { int k = g.FindLastIndex(x => x.Is("AS")); return k < 0 ? null : T(Session.TypeOf(g.GetRange(k + 1, g.Count - k - 1))); }
            case "convert": return T(Session.TypeOf(a[0]));
            case "isnull": case "coalesce": return Arg(0) ?? Arg(1);
            case "min": case "max": case "abs": case "round": case "floor": case "ceiling": return Arg(0);
            case "sum": { var t = Arg(0); return t == null ? null : t.IsDecimal ? new SqlType { Base = "decimal", Prec = 38, Scale = t.Scale } : t.IsInt ? T(t.Base == "bigint" ? "bigint" : "int") : t.IsFloat ? T("float") : null; }
            case "avg": { var t = Arg(0); return t == null ? null : t.IsDecimal ? new SqlType { Base = "decimal", Prec = 38, Scale = Math.Max(6, t.Scale) } : t.IsInt ? T("int") : t.IsFloat ? T("float") : null; }
            case "datediff": case "year": case "month": case "day": return T("int");
            // SQL Server's DATEADD returns the type of its date argument, so a date or datetime2
            // input keeps that type, while here the result is always datetime.
            case "dateadd": return T("datetime");
            // SQL Server returns these functions as varchar for varchar input and nvarchar for
            // nvarchar input, with a length that follows the input, while here they are always
            // nvarchar(4000).
            case "substring": case "ltrim": case "rtrim": case "upper": case "lower": case "replace": return T("nvarchar(4000)");
        }
        return s.FunctionType(f);
    }
}
