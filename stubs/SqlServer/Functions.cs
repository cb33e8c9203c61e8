// Stand-in for Microsoft SQL Server, used because SQL Server cannot be had on this machine.
// Functions.cs: SQL Server's types, implicit conversions and built-in functions, as SQLite functions
// and collations. Datetimes are stored as text 'yyyy-MM-dd HH:mm:ss.fff'.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>An error reported to the client as SQL Server would report it.</summary>
public sealed class TsqlError : Exception
{
    public readonly int Number;
    public TsqlError(int number, string message) : base(message) { Number = number; }
    [ThreadStatic] public static TsqlError LastInFunction;
    public static TsqlError Raise(int number, string message) { return LastInFunction = new TsqlError(number, message); }
}

/// <summary>A SQL Server type name such as nvarchar(50), decimal(10,2), datetime.</summary>
public sealed class SqlType
{
    public string Base = "nvarchar"; public int Len = -1, Prec = 18, Scale = 0;
    public bool IsInt => Base is "int" or "bigint" or "smallint" or "tinyint";
    public bool IsFloat => Base is "float" or "real";
    public bool IsDecimal => Base is "decimal" or "numeric" or "money" or "smallmoney";
    public bool IsBit => Base == "bit";
    public bool IsDate => Base is "datetime" or "smalldatetime" or "date" or "datetime2";
    public bool IsText => !(IsInt || IsFloat || IsDecimal || IsBit || IsDate);
    public bool IsMax => Base is "text" or "ntext" || Len == -2 || Len > 4000;

    static readonly HashSet<string> Known = new(StringComparer.OrdinalIgnoreCase) {
        "int","bigint","smallint","tinyint","bit","float","real","decimal","numeric","money","smallmoney",
        "datetime","smalldatetime","date","datetime2","char","varchar","nchar","nvarchar","text","ntext",
        "sysname","uniqueidentifier","time","varbinary","binary","image","xml" };

    /// <summary>Parses "nvarchar(50)", "decimal(10, 2)", "varchar(max)"; null if unknown.</summary>
    public static SqlType Parse(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return null;
        var m = Regex.Match(s.Trim(), @"^\[?(\w+)\]?\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?", RegexOptions.IgnoreCase);
        if (!m.Success || !Known.Contains(m.Groups[1].Value)) return null;
        var t = new SqlType { Base = m.Groups[1].Value.ToLowerInvariant() };
        if (t.Base == "sysname") { t.Base = "nvarchar"; t.Len = 128; }
        if (t.Base == "money") { t.Prec = 19; t.Scale = 4; }
        if (t.Base == "smallmoney") { t.Prec = 10; t.Scale = 4; }
        if (m.Groups[2].Success)
        {
            if (m.Groups[2].Value.Equals("max", StringComparison.OrdinalIgnoreCase)) t.Len = -2;
            else if (int.TryParse(m.Groups[2].Value, out var a))
            {
                if (t.IsDecimal) { t.Prec = a; t.Scale = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0; }
                else t.Len = a;
            }
        }
        return t;
    }
    public override string ToString() =>
        IsDecimal ? $"{Base}({Prec},{Scale})" : Len == -2 ? $"{Base}(max)" : Len > 0 ? $"{Base}({Len})" : Base;
    /// <summary>The type as SQLite keeps it in a table's declaration (it has no "max").</summary>
    public string Decl => Len == -2 ? $"{Base}({int.MaxValue})" : ToString();
}

public static class Conv
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static readonly DateTime Zero = new(1900, 1, 1);
    public const string DtFormat = "yyyy-MM-dd HH:mm:ss.fff";

    public static string Fmt(DateTime d) => d.ToString(DtFormat, Inv);

    /// <summary>True for text in the stored datetime form yyyy-MM-dd HH:mm:ss.fff.</summary>
    public static bool IsDt(object v)
    {
        if (v is not string s || s.Length != 23) return false;
        for (int i = 0; i < 23; i++)
        {
            char c = s[i];
            bool ok = i switch { 4 or 7 => c == '-', 10 => c == ' ', 13 or 16 => c == ':', 19 => c == '.', _ => c >= '0' && c <= '9' };
            if (!ok) return false;
        }
        return true;
    }

    static readonly string[] Months = { "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec" };
    static readonly Regex ReYmd = new(@"^(\d{4})([-/.])(\d{1,2})\2(\d{1,2})(?:(?:T|\s+)(.+))?$", RegexOptions.IgnoreCase);
    static readonly Regex ReCompact = new(@"^(\d{4})(\d{2})(\d{2})(?:\s+(.+))?$");
    static readonly Regex ReNum = new(@"^(\d{1,2})([-/.])(\d{1,2})\2(\d{2}|\d{4})(?:\s+(.+))?$");
    static readonly Regex ReMonFirst = new(@"^([a-z]{3,9})\s+(\d{1,2}),?\s+(\d{4})(?:\s+(.+))?$", RegexOptions.IgnoreCase);
    static readonly Regex ReDayFirst = new(@"^(\d{1,2})\s+([a-z]{3,9}),?\s+(\d{4})(?:\s+(.+))?$", RegexOptions.IgnoreCase);
    static readonly Regex ReTime = new(@"^(\d{1,2})(?::(\d{1,2}))?(?::(\d{1,2}))?(?:[.:](\d{1,7}))?\s*([ap]m)?$", RegexOptions.IgnoreCase);

    static int Month(string name)
    {
        var n = name.ToLowerInvariant();
        for (int i = 0; i < 12; i++) if (n.StartsWith(Months[i])) return i + 1;
        return -1;
    }

    static bool TryTime(string t, out TimeSpan ts)
    {
        ts = TimeSpan.Zero;
        if (string.IsNullOrEmpty(t)) return true;
        var m = ReTime.Match(t.Trim());
        if (!m.Success) return false;
        int h = int.Parse(m.Groups[1].Value), mi = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
        int s = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
        double frac = m.Groups[4].Success ? double.Parse("0." + m.Groups[4].Value, Inv) : 0;
        if (!m.Groups[2].Success && !m.Groups[5].Success) return false;
        if (m.Groups[5].Success)
        {
            if (h > 12) return false;
            bool pm = char.ToLowerInvariant(m.Groups[5].Value[0]) == 'p';
            if (h == 12) h = 0;
            if (pm) h += 12;
        }
        if (h > 23 || mi > 59 || s > 59) return false;
        ts = new TimeSpan(0, h, mi, s) + TimeSpan.FromMilliseconds(Math.Round(frac * 1000));
        return true;
    }

    static bool Make(int y, int mo, int d, string time, out DateTime dt)
    {
        dt = default;
        if (y < 100) y += y < 50 ? 2000 : 1900;
        // Years before 1753 are rejected for every date type, though SQL Server's date and
        // datetime2 accept years from 1.
        if (y < 1753 || y > 9999 || mo < 1 || mo > 12 || d < 1 || d > DateTime.DaysInMonth(y, mo)) return false;
        if (!TryTime(time, out var ts)) return false;
        dt = new DateTime(y, mo, d) + ts;
        return true;
    }

    /// <summary>Reads a date as SQL Server does (language us_english: m/d/y), or with style 103 as d/m/y.</summary>
    public static bool TryDate(string s, int style, out DateTime dt)
    {
        dt = Zero;
        s = s.Trim();
        if (s.Length == 0) return true;
        Match m;
        if ((m = ReYmd.Match(s)).Success)
            return Make(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value), m.Groups[5].Value, out dt);
        if ((m = ReCompact.Match(s)).Success)
            return Make(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), m.Groups[4].Value, out dt);
        if ((m = ReNum.Match(s)).Success)
        {
            int a = int.Parse(m.Groups[1].Value), b = int.Parse(m.Groups[3].Value), y = int.Parse(m.Groups[4].Value);
            bool dmy = style == 103;
            return Make(y, dmy ? b : a, dmy ? a : b, m.Groups[5].Value, out dt);
        }
        if ((m = ReMonFirst.Match(s)).Success && Month(m.Groups[1].Value) > 0)
            return Make(int.Parse(m.Groups[3].Value), Month(m.Groups[1].Value), int.Parse(m.Groups[2].Value), m.Groups[4].Value, out dt);
        if ((m = ReDayFirst.Match(s)).Success && Month(m.Groups[2].Value) > 0)
            return Make(int.Parse(m.Groups[3].Value), Month(m.Groups[2].Value), int.Parse(m.Groups[1].Value), m.Groups[4].Value, out dt);
        if (TryTime(s, out var t)) { dt = Zero + t; return true; }
        return false;
    }

    static string Show(object v) => v is double d ? d.ToString("R", Inv) : Convert.ToString(v, Inv);

    public static DateTime ToDate(object v, int style = 0)
    {
        switch (v)
        {
            case long l: return Zero.AddDays(l);
            case double d: return Zero.AddDays(d);
            case string s:
                if (IsDt(s)) return DateTime.ParseExact(s, DtFormat, Inv);
                if (TryDate(s, style, out var dt)) return dt;
                throw TsqlError.Raise(241, "Conversion failed when converting date and/or time from character string.");
        }
        throw TsqlError.Raise(206, "Operand type clash: varbinary is incompatible with datetime");
    }

    public static long ToInt(object v, string type = "int")
    {
        long r;
        switch (v)
        {
            case long l: r = l; break;
            case double d: r = (long)Math.Truncate(d); break;
            case string s:
                var t = s.Trim();
                if (t.Length == 0) r = 0;
                else if (long.TryParse(t, NumberStyles.AllowLeadingSign, Inv, out var x)) r = x;
                else if (IsDt(s)) r = (long)Math.Round((ToDate(s) - Zero).TotalDays, MidpointRounding.AwayFromZero);
                else throw TsqlError.Raise(245, $"Conversion failed when converting the varchar value '{s}' to data type {type}.");
                break;
            default: throw TsqlError.Raise(206, $"Operand type clash: varbinary is incompatible with {type}");
        }
        long lo = type switch { "tinyint" => 0, "smallint" => short.MinValue, "bigint" => long.MinValue, _ => int.MinValue };
        long hi = type switch { "tinyint" => 255, "smallint" => short.MaxValue, "bigint" => long.MaxValue, _ => int.MaxValue };
        if (r < lo || r > hi) throw TsqlError.Raise(8115, $"Arithmetic overflow error converting expression to data type {type}.");
        return r;
    }

    public static double ToFloat(object v)
    {
        switch (v)
        {
            case long l: return l;
            case double d: return d;
            case string s:
                if (s.Trim().Length == 0) return 0;
                if (double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var x)) return x;
                if (IsDt(s)) return (ToDate(s) - Zero).TotalDays;
                throw TsqlError.Raise(8114, "Error converting data type varchar to float.");
        }
        throw TsqlError.Raise(206, "Operand type clash: varbinary is incompatible with float");
    }

    public static decimal ToDecimal(object v, int prec, int scale)
    {
        decimal r;
        switch (v)
        {
            case long l: r = l; break;
            case double d:
                try { r = (decimal)d; } catch (OverflowException) { throw TsqlError.Raise(8115, "Arithmetic overflow error converting float to data type numeric."); }
                break;
            case string s:
                var t = s.Trim();
                if (t.Length == 0) r = 0;
                else if (!decimal.TryParse(t, NumberStyles.Float, Inv, out r))
                    throw TsqlError.Raise(8114, "Error converting data type varchar to numeric.");
                break;
            default: throw TsqlError.Raise(206, "Operand type clash: varbinary is incompatible with numeric");
        }
        r = Math.Round(r, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
        if (prec - scale < 29 && Math.Abs(r) >= (decimal)Math.Pow(10, prec - scale))
            throw TsqlError.Raise(8115, "Arithmetic overflow error converting numeric to data type numeric.");
        return r;
    }

    public static bool ToBit(object v)
    {
        switch (v)
        {
            case long l: return l != 0;
            case double d: return d != 0;
            case string s:
                var t = s.Trim();
                if (t.Length == 0) return false;
                if (t.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
                if (t.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
                if (double.TryParse(t, NumberStyles.Float, Inv, out var x)) return x != 0;
                throw TsqlError.Raise(245, $"Conversion failed when converting the varchar value '{s}' to data type bit.");
        }
        throw TsqlError.Raise(206, "Operand type clash: varbinary is incompatible with bit");
    }

    static string Pad2(int n) => n < 10 ? " " + n : n.ToString(Inv);

    public static string DateText(DateTime d, int style)
    {
        string t12() => Pad2(d.Hour % 12 == 0 ? 12 : d.Hour % 12) + d.ToString(":mm", Inv) + (d.Hour < 12 ? "AM" : "PM");
        return style switch
        {
            103 => d.ToString("dd/MM/yyyy", Inv),
            126 => d.ToString(d.Millisecond == 0 ? "yyyy-MM-ddTHH:mm:ss" : "yyyy-MM-ddTHH:mm:ss.fff", Inv),
            _ => d.ToString("MMM", Inv) + " " + Pad2(d.Day) + " " + d.ToString("yyyy", Inv) + " " + t12(),
        };
    }

    public static string ToText(object v, int style = 0)
    {
        switch (v)
        {
            case string s: return IsDt(s) ? DateText(ToDate(s), style) : s;
            // Floats print with 15 significant digits, where SQL Server's default conversion of
            // float to text gives at most 6.
            case double d: return d.ToString("G15", Inv);
            // Binary becomes hex text with a 0x prefix, where SQL Server's default conversion of
            // varbinary to varchar keeps the raw bytes as characters.
            case byte[] b: return "0x" + Convert.ToHexString(b);
            default: return Convert.ToString(v, Inv);
        }
    }

    /// <summary>CONVERT(type, v, style) / CAST(v AS type); also used to store a value in a column of that type.</summary>
    public static object To(SqlType t, object v, int style = 0)
    {
        if (v == null || v is DBNull) return null;
        if (t.IsInt) return ToInt(v, t.Base);
        if (t.IsBit) return ToBit(v) ? 1L : 0L;
        if (t.IsFloat) return ToFloat(v);
        // Decimals with a scale come back as double, so they carry binary rounding instead of SQL
        // Server's exact decimal value.
        if (t.IsDecimal) { var d = ToDecimal(v, t.Prec, t.Scale); return t.Scale == 0 ? (object)(long)d : (double)d; }
        // Datetime keeps whole milliseconds and smalldatetime keeps seconds, while SQL Server
        // rounds datetime to steps of about 3 ms and smalldatetime to the minute. The time type is
        // not a date here and is handled as text.
        if (t.IsDate) { var d = ToDate(v, style); return Fmt(t.Base == "date" ? d.Date : d); }
        var s = ToText(v, style);
        int len = t.Len == -1 ? 30 : t.Len;
        if (len > 0 && s.Length > len) s = s.Substring(0, len);
        if (t.Len > 0 && (t.Base == "char" || t.Base == "nchar") && s.Length < t.Len) s = s.PadRight(t.Len);
        return s;
    }

    // ---- functions registered with SQLite ----

    static object N(object v) => v is DBNull ? null : v;

    /// <summary>a + b: numbers add, strings concatenate, a string and a number convert the string (SQL Server's rule).</summary>
    public static object Add(object a, object b)
    {
        a = N(a); b = N(b);
        if (a == null || b == null) return null;
        if (a is string sa && b is string sb) return sa + sb;
        if (IsDt(a)) return Fmt(ToDate(a).AddDays(ToFloat(b)));
        if (IsDt(b)) return Fmt(ToDate(b).AddDays(ToFloat(a)));
        if (a is string || b is string)
        {
            var other = a is string ? b : a; var text = (string)(a is string ? a : b);
            object num = other is long ? (object)ToInt(text) : ToFloat(text);
            return a is string ? Arith(num, other) : Arith(other, num);
        }
        return Arith(a, b);
    }

    static object Arith(object a, object b)
    {
        if (a is long x && b is long y)
        {
            // Integers overflow only past the 64-bit range, so an int sum above 2147483647
            // succeeds here, where SQL Server raises error 8115 for int operands.
            try { return checked(x + y); } catch (OverflowException) { throw TsqlError.Raise(8115, "Arithmetic overflow error converting expression to data type int."); }
        }
        return ToFloat(a) + ToFloat(b);
    }

    /// <summary>DATEDIFF / DATEADD: the date part day (dd), the only one the application uses.</summary>
    static void Day(object p)
    {
        var s = (Convert.ToString(p, Inv) ?? "").ToLowerInvariant();
        // Only the day part is accepted, where SQL Server also accepts parts such as month and
        // year. The message names datediff even for DATEADD, where SQL Server names dateadd.
        if (s is not ("dd" or "day")) throw TsqlError.Raise(155, $"'{s}' is not a recognized datediff option.");
    }

    public static object DateDiff(object p, object a, object b)
    {
        a = N(a); b = N(b);
        if (a == null || b == null) return null;
        Day(p);
        return (long)(ToDate(b).Date - ToDate(a).Date).TotalDays;
    }

    public static object DateAdd(object p, object n, object d)
    {
        n = N(n); d = N(d);
        if (n == null || d == null) return null;
        Day(p);
        return Fmt(ToDate(d).AddDays((int)ToInt(n)));
    }

    /// <summary>YEAR(d), MONTH(d), DAY(d).</summary>
    public static object DatePart(object p, object d)
    {
        d = N(d);
        if (d == null) return null;
        var x = ToDate(d);
        return (long)((string)p switch { "year" => x.Year, "month" => x.Month, _ => x.Day });
    }

    /// <summary>CONVERT's style: 103 (dd/mm/yyyy) and 126 (ISO 8601), the ones the application uses.</summary>
    static int Style(object s)
    {
        int style = N(s) == null ? 0 : (int)ToInt(s);
        // Any style but 103 or 126, an explicit 0 included, raises an error here, while SQL Server
        // supports many more CONVERT styles.
        return style is 103 or 126 ? style : throw TsqlError.Raise(9809, $"The style {style} is not supported by this stand-in.");
    }

    public static void Register(SqliteConnection c)
    {
        c.CreateFunction("tsql_add", (object a, object b) => Add(a, b), true);
        c.CreateFunction("tsql_convert", (object t, object v) => To(TypeArg(t), N(v)), true);
        c.CreateFunction("tsql_convert", (object t, object v, object s) => To(TypeArg(t), N(v), Style(s)), true);
        c.CreateFunction("tsql_datediff", (object p, object a, object b) => DateDiff(p, a, b), true);
        c.CreateFunction("tsql_dateadd", (object p, object n, object d) => DateAdd(p, n, d), true);
        c.CreateFunction("tsql_datepart", (object p, object d) => DatePart(p, d), true);
        // Trailing spaces are dropped as in SQL Server, and case is ignored by an ordinal
        // comparison. Because the order is by code point, text with accents or punctuation may
        // sort differently from SQL Server's default collation.
        c.CreateCollation("CI", (x, y) => string.Compare(x.TrimEnd(' '), y.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
        c.CreateCollation("DT", (x, y) => string.CompareOrdinal(DtKey(x), DtKey(y)));
    }

    static readonly Dictionary<string, SqlType> TypeCache = new();
    static SqlType TypeArg(object t)
    {
        var s = Convert.ToString(t, Inv);
        lock (TypeCache)
        {
            if (TypeCache.TryGetValue(s, out var r)) return r;
            r = SqlType.Parse(s) ?? throw TsqlError.Raise(243, $"Type {s} is not a defined system type.");
            return TypeCache[s] = r;
        }
    }

    /// <summary>Collation key of a datetime column: any date text compares as its full stored form.</summary>
    static string DtKey(string s)
    {
        if (s.Length == 23 && IsDt(s)) return s;
        return TryDate(s, 0, out var d) ? Fmt(d) : s;
    }
}
