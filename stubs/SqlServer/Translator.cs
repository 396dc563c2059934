/*
 * Turns T-SQL batches into PostgreSQL text. Tokenize cuts a batch into tokens that keep their
 * leading whitespace, and Split groups them into statements. Translate rewrites each statement
 * through Simple, Top, OrderBy and Booleans before Render joins the tokens again. CREATE TABLE and
 * CREATE FUNCTION take their own paths, and sp_executesql parameters become $1, $2 in order of
 * first use.
 */
using System.Globalization;
using System.Text;

namespace IxneDex.Stubs.SqlServer;

public enum TK { Word, QIdent, Str, Num, Sym, Param, Var }

/// <summary>A T-SQL token; Pre holds the whitespace before it, so the text renders back as written.</summary>
public sealed class Tok
{
    public TK Kind;
    public string Text;      // Str: the literal with its quotes (no N prefix); QIdent: the name inside the brackets
    public string Pre = "";
    public bool N;           // N'...' literal

    public Tok(TK kind, string text, string pre = " ") { Kind = kind; Text = text; Pre = pre; }
    public bool Is(string word) => (Kind == TK.Word) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
    public bool IsSym(string s) => Kind == TK.Sym && Text == s;
    public string Upper => Text.ToUpperInvariant();
    public string StrValue => Text.Substring(1, Text.Length - 2).Replace("''", "'");
    public override string ToString() => Text;
}

/// <summary>What the executor runs for one T-SQL statement.</summary>
public sealed class PgStmt
{
    public string Sql;
    public bool NoOp;
    public bool Ddl;
    public bool NoCountOn, NoCountOff;
    public ushort CurCmd;
    public List<object> Params = new List<object>();
    public Dictionary<string, string> NameCase = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    // inline table-valued function: created by the executor after probing the body's columns
    public TvfDef Tvf;
}

public sealed class TvfDef
{
    public string Name;
    public List<(string Name, string PgType)> Args = new();
    public string Body;    // parameters as $1..$n
    public string Probe;   // parameters as typed NULLs
}

/// <summary>
/// Tokenizes T-SQL, splits a batch into statements and rewrites the forms this code sends into PostgreSQL.
/// Everything else is left to PostgreSQL (datestyle ISO, DMY; citext; quoted GUIDs, booleans and integers).
/// </summary>
public static class Translator
{
    // ------------------------------------------------------------------ tokenizer

    public static List<Tok> Tokenize(string s)
    {
        var list = new List<Tok>();
        int i = 0, n = s.Length;
        var pre = new StringBuilder();
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { pre.Append(c); i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-')
            {
                while (i < n && s[i] != '\n') i++;
                pre.Append('\n');
                continue;
            }
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int depth = 0;
                while (i < n)
                {
                    if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; continue; }
                    if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; continue; }
                    i++;
                }
                pre.Append(' ');
                continue;
            }
            string p = pre.ToString(); pre.Clear();
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'')
            {
                int end = StringEnd(s, i + 1);
                list.Add(new Tok(TK.Str, s.Substring(i + 1, end - i - 1), p) { N = true });
                i = end;
                continue;
            }
            if (c == '\'')
            {
                int end = StringEnd(s, i);
                list.Add(new Tok(TK.Str, s.Substring(i, end - i), p));
                i = end;
                continue;
            }
            if (c == '[')
            {
                var sb = new StringBuilder();
                i++;
                while (i < n)
                {
                    if (s[i] == ']') { if (i + 1 < n && s[i + 1] == ']') { sb.Append(']'); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                list.Add(new Tok(TK.QIdent, sb.ToString(), p));
                continue;
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                i++;
                while (i < n)
                {
                    if (s[i] == '"') { if (i + 1 < n && s[i + 1] == '"') { sb.Append('"'); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                list.Add(new Tok(TK.QIdent, sb.ToString(), p));
                continue;
            }
            if (c == '$' && i + 1 < n && (s[i + 1] == '$' || IsIdentStart(s[i + 1])))
            {
                // PostgreSQL dollar quoting ($$...$$, $tag$...$tag$), kept whole
                int tagEnd = s.IndexOf('$', i + 1);
                string tag = tagEnd > i ? s.Substring(i, tagEnd - i + 1) : null;
                if (tag != null && tag.Skip(1).Take(tag.Length - 2).All(IsIdentChar))
                {
                    int close = s.IndexOf(tag, tagEnd + 1, StringComparison.Ordinal);
                    int end = close < 0 ? n : close + tag.Length;
                    list.Add(new Tok(TK.Sym, s.Substring(i, end - i), p));
                    i = end;
                    continue;
                }
            }
            if (c == '@')
            {
                int st = i;
                bool var = i + 1 < n && s[i + 1] == '@';
                i += var ? 2 : 1;
                while (i < n && IsIdentChar(s[i])) i++;
                list.Add(new Tok(var ? TK.Var : TK.Param, s.Substring(st, i - st), p));
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int st = i;
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    i += 2;
                    while (i < n && Uri.IsHexDigit(s[i])) i++;
                }
                else
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(s[i])) i++;
                    }
                }
                list.Add(new Tok(TK.Num, s.Substring(st, i - st), p));
                continue;
            }
            if (IsIdentStart(c))
            {
                int st = i;
                while (i < n && IsIdentChar(s[i])) i++;
                list.Add(new Tok(TK.Word, s.Substring(st, i - st), p));
                continue;
            }
            if (i + 1 < n)
            {
                string two = s.Substring(i, 2);
                if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "::" || two == "||" || two == "!<" || two == "!>")
                {
                    list.Add(new Tok(TK.Sym, two, p));
                    i += 2;
                    continue;
                }
            }
            list.Add(new Tok(TK.Sym, c.ToString(), p));
            i++;
        }
        return list;
    }

    static int StringEnd(string s, int start)
    {
        int i = start + 1;
        while (i < s.Length)
        {
            if (s[i] == '\'')
            {
                if (i + 1 < s.Length && s[i + 1] == '\'') { i += 2; continue; }
                return i + 1;
            }
            i++;
        }
        return s.Length; // unterminated: PostgreSQL reports it
    }

    static bool IsIdentStart(char c) => char.IsLetter(c) || c == '_' || c == '#';
    static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';

    public static string Render(IList<Tok> toks)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < toks.Count; i++)
        {
            var t = toks[i];
            sb.Append(i == 0 ? "" : (t.Pre.Length == 0 && NeedsSpace(toks[i - 1], t) ? " " : t.Pre));
            switch (t.Kind)
            {
                case TK.QIdent:
                    if (t.Text.Length > 0 && IsIdentStart(t.Text[0]) && t.Text.All(IsIdentChar)) sb.Append(t.Text);
                    else sb.Append('"').Append(t.Text.ToLowerInvariant().Replace("\"", "\"\"")).Append('"');
                    break;
                default: sb.Append(t.Text); break;
            }
        }
        return sb.ToString();
    }

    static bool NeedsSpace(Tok a, Tok b)
    {
        bool wa = a.Kind != TK.Sym, wb = b.Kind != TK.Sym;
        return wa && wb;
    }

    // ------------------------------------------------------------------ statement splitting

    static readonly HashSet<string> AlwaysStart = new(StringComparer.OrdinalIgnoreCase)
    { "CREATE", "ALTER", "DROP", "INSERT", "DELETE", "EXEC", "EXECUTE", "TRUNCATE", "DECLARE", "PRINT", "USE", "GRANT", "UPDATE", "SET", "SELECT" };

    /// <summary>Splits a batch at ';' and, where statements follow each other without one, at a keyword that starts a new statement.</summary>
    public static List<List<Tok>> Split(List<Tok> toks)
    {
        var res = new List<List<Tok>>();
        var cur = new List<Tok>();
        int depth = 0;
        foreach (var t in toks)
        {
            if (depth == 0 && t.IsSym(";"))
            {
                if (cur.Count > 0) res.Add(cur);
                cur = new List<Tok>();
                continue;
            }
            if (depth == 0 && t.Kind == TK.Word && cur.Count > 0 && AlwaysStart.Contains(t.Text) && StartsStatement(t, cur))
            {
                res.Add(cur);
                cur = new List<Tok>();
            }
            if (t.IsSym("(")) depth++;
            else if (t.IsSym(")")) depth = Math.Max(0, depth - 1);
            cur.Add(t);
        }
        if (cur.Count > 0) res.Add(cur);
        return res;
    }

    static bool StartsStatement(Tok t, List<Tok> cur)
    {
        string w = t.Upper;
        string first = cur[0].Kind == TK.Word ? cur[0].Upper : "";
        var prev = cur[cur.Count - 1];
        string pv = prev.Kind == TK.Word ? prev.Upper : prev.Text;
        if (first == "WITH") return false;
        switch (w)
        {
            case "DELETE":
            case "UPDATE":
            case "INSERT":
                return pv != "ON" && pv != "FOR" && pv != "AFTER" && pv != "OF" && pv != ",";
            case "DROP":
                return first != "ALTER";
            case "SET":
                if (first == "UPDATE") return HasWordAtDepth0(cur, "SET");
                if (pv == "ON" || pv == "DEFAULT" || pv == "UPDATE" || pv == "DELETE") return false; // ON DELETE SET NULL
                return true;
            case "SELECT":
                if (pv == "UNION" || pv == "ALL" || pv == "EXCEPT" || pv == "INTERSECT" || pv == "AS" || pv == "(" || pv == "RETURN") return false;
                if (first == "INSERT") return HasWordAtDepth0(cur, "VALUES") || HasWordAtDepth0(cur, "SELECT");
                if (first == "CREATE" || first == "ALTER")
                {
                    bool body = cur.Take(4).Any(x => x.Is("VIEW") || x.Is("FUNCTION") || x.Is("PROCEDURE") || x.Is("PROC") || x.Is("TRIGGER"));
                    return !body || HasWordAtDepth0(cur, "SELECT");
                }
                return true;
            case "CREATE":
            case "ALTER":
            case "EXEC":
            case "EXECUTE":
            case "TRUNCATE":
            case "DECLARE":
            case "PRINT":
            case "USE":
            case "GRANT":
                return true;
        }
        return false;
    }

    static bool HasWordAtDepth0(List<Tok> toks, string word)
    {
        int d = 0;
        foreach (var t in toks)
        {
            if (t.IsSym("(")) d++;
            else if (t.IsSym(")")) d--;
            else if (d == 0 && t.Is(word)) return true;
        }
        return false;
    }

    // ------------------------------------------------------------------ statements

    static readonly HashSet<string> TsqlSetOptions = new(StringComparer.OrdinalIgnoreCase)
    {
        "NOCOUNT", "NO_BROWSETABLE", "FMTONLY", "ANSI_NULLS", "ANSI_PADDING", "ANSI_WARNINGS", "ANSI_NULL_DFLT_ON",
        "ARITHABORT", "CONCAT_NULL_YIELDS_NULL", "QUOTED_IDENTIFIER", "XACT_ABORT", "NUMERIC_ROUNDABORT",
        "TRANSACTION", "DATEFORMAT", "LANGUAGE", "DATEFIRST", "LOCK_TIMEOUT", "TEXTSIZE", "IMPLICIT_TRANSACTIONS",
        "CURSOR_CLOSE_ON_COMMIT", "DEADLOCK_PRIORITY", "ROWCOUNT", "STATISTICS", "SHOWPLAN_ALL", "SHOWPLAN_TEXT",
        "SHOWPLAN_XML", "IDENTITY_INSERT", "CONTEXT_INFO", "FORCEPLAN", "ANSI_DEFAULTS"
    };

    /// <summary>
    /// Translates one T-SQL statement. EXEC(N'...') yields the statements of its string. param maps
    /// sp_executesql parameter names to their values (null in a plain batch).
    /// </summary>
    public static List<PgStmt> Translate(List<Tok> st, IDictionary<string, object> param, Catalog cat)
    {
        var res = new List<PgStmt>();
        if (st.Count == 0) return res;
        var first = st[0];

        // EXEC ( N'...' ) / EXEC N'...' : dynamic SQL in a string
        if (first.Is("EXEC") || first.Is("EXECUTE"))
        {
            int k = 1;
            bool paren = k < st.Count && st[k].IsSym("(");
            if (paren) k++;
            if (k < st.Count && st[k].Kind == TK.Str)
            {
                var sb = new StringBuilder();
                while (k < st.Count && st[k].Kind == TK.Str)
                {
                    sb.Append(st[k].StrValue);
                    k++;
                    if (k < st.Count && st[k].IsSym("+")) k++;
                }
                foreach (var inner in Split(Tokenize(sb.ToString())))
                    res.AddRange(Translate(inner, param, cat));
                return res;
            }
        }

        // Each listed option is dropped without effect apart from noting NOCOUNT. Settings such as
        // ROWCOUNT, DATEFORMAT, XACT_ABORT or IDENTITY_INSERT change later statements in SQL
        // Server but change nothing here.
        if (first.Is("SET") && st.Count > 1 && (st[1].Kind == TK.Word) && TsqlSetOptions.Contains(st[1].Text))
        {
            var s = new PgStmt { NoOp = true };
            if (st[1].Is("NOCOUNT") && st.Count > 2) { s.NoCountOn = st[2].Is("ON"); s.NoCountOff = st[2].Is("OFF"); }
            res.Add(s);
            return res;
        }
        // USE does not switch the database and PRINT sends no message. In SQL Server, PRINT
        // returns its text to the client as an informational message.
        if (first.Is("USE") || first.Is("PRINT") || first.Is("GO"))
        {
            res.Add(new PgStmt { NoOp = true });
            return res;
        }

        var stmt = new PgStmt();
        foreach (var t in st)
            if ((t.Kind == TK.Word || t.Kind == TK.QIdent) && !stmt.NameCase.ContainsKey(t.Text)) stmt.NameCase[t.Text] = t.Text;

        if (first.Is("CREATE") && st.Count > 2 && st[1].Is("TABLE"))
        {
            stmt.Sql = CreateTable(st);
            stmt.Ddl = true;
            res.Add(stmt);
            return res;
        }
        if (first.Is("CREATE") && st.Count > 2 && (st[1].Is("FUNCTION") || (st[1].Is("OR") && st.Count > 4 && st[3].Is("FUNCTION"))))
        {
            stmt.Tvf = CreateFunction(st, cat);
            stmt.Ddl = true;
            res.Add(stmt);
            return res;
        }

        var toks = new List<Tok>(st);
        if (first.Is("CREATE")) toks.RemoveAll(t => t.Is("CLUSTERED") || t.Is("NONCLUSTERED")); // CREATE NONCLUSTERED INDEX
        Simple(toks);
        if (toks[0].Is("INSERT") && toks.Count > 1 && !toks[1].Is("INTO"))
            toks.Insert(1, new Tok(TK.Word, "INTO"));
        Top(toks);
        OrderBy(toks);
        Booleans(toks, cat);
        if (param != null)
        {
            var order = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var t in toks)
            {
                if (t.Kind != TK.Param || !param.TryGetValue(t.Text, out var v)) continue;
                if (!order.TryGetValue(t.Text, out int idx))
                {
                    stmt.Params.Add(v);
                    idx = stmt.Params.Count;
                    order[t.Text] = idx;
                }
                t.Text = "$" + idx;
            }
        }
        if (toks[0].Is("CREATE") || toks[0].Is("ALTER") || toks[0].Is("DROP") || toks[0].Is("TRUNCATE")) stmt.Ddl = !toks[0].Is("TRUNCATE");
        stmt.CurCmd = toks[0].Upper switch { "SELECT" => 0xC1, "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
        stmt.Sql = Render(toks);
        res.Add(stmt);
        return res;
    }

    // ------------------------------------------------------------------ rewrites

    static readonly HashSet<string> TsqlOnlyTypes = new(StringComparer.OrdinalIgnoreCase)
    { "uniqueidentifier", "bit", "nvarchar", "nchar", "ntext", "varchar", "datetime", "datetime2", "smalldatetime", "tinyint", "varbinary", "image", "money", "smallmoney", "sysname" };

    /// <summary>[name] and "name" unquoted, N'..' to '..', @@IDENTITY/SCOPE_IDENTITY() to lastval(),
    /// GETDATE() to LOCALTIMESTAMP, NEWID() to gen_random_uuid(), T-SQL types in CAST(.. AS type).</summary>
    static void Simple(List<Tok> toks)
    {
        for (int i = 0; i < toks.Count; i++)
        {
            var t = toks[i];
            if ((t.Kind == TK.Word || t.Kind == TK.QIdent) && t.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase)
                && i + 2 < toks.Count && toks[i + 1].IsSym(".") && (toks[i + 2].Kind == TK.Word || toks[i + 2].Kind == TK.QIdent))
            {
                // dbo.NAME -> NAME (public schema)
                toks[i + 2].Pre = t.Pre;
                toks.RemoveRange(i, 2);
                t = toks[i];
            }
            if (t.Kind == TK.Str && t.N) t.N = false;
            else if (t.Kind == TK.Var && (t.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)))
            { t.Kind = TK.Word; t.Text = "lastval()"; }
            else if (t.Kind == TK.Word && i + 2 < toks.Count && toks[i + 1].IsSym("(") && toks[i + 2].IsSym(")"))
            {
                // lastval() gives the last value taken from any sequence in the session and fails
                // when none has been taken yet, whereas SCOPE_IDENTITY returns NULL then and only
                // counts inserts in the current scope. LOCALTIMESTAMP is fixed at the start of the
                // transaction, while GETDATE and SYSDATETIME are evaluated per statement.
                string repl = t.Upper switch
                {
                    "SCOPE_IDENTITY" => "lastval()",
                    "GETDATE" => "LOCALTIMESTAMP",
                    "SYSDATETIME" => "LOCALTIMESTAMP",
                    "NEWID" => "gen_random_uuid()",
                    _ => null
                };
                if (repl != null) { t.Text = repl; toks.RemoveRange(i + 1, 2); }
            }
            else if (t.Is("AS") && i + 1 < toks.Count && toks[i + 1].Kind == TK.Word && TsqlOnlyTypes.Contains(toks[i + 1].Text) && i > 0)
            {
                int end = TypeEnd(toks, i + 1);
                if (end < toks.Count && toks[end].IsSym(")"))
                {
                    string pg = MapType(toks, i + 1, end);
                    if (pg != null)
                    {
                        var nt = new Tok(TK.Word, pg);
                        toks.RemoveRange(i + 1, end - i - 1);
                        toks.Insert(i + 1, nt);
                    }
                }
            }
        }
    }

    /// <summary>Index after a type name and its optional (n) / (max) / (p,s).</summary>
    static int TypeEnd(List<Tok> toks, int i)
    {
        int k = i + 1;
        if (k < toks.Count && toks[k].IsSym("("))
        {
            while (k < toks.Count && !toks[k].IsSym(")")) k++;
            k++;
        }
        return k;
    }

    /// <summary>SQL Server type (tokens [i, end)) to its PostgreSQL type; null when unknown.</summary>
    public static string MapType(List<Tok> toks, int i, int end)
    {
        string name = (toks[i].Kind == TK.QIdent ? toks[i].Text : toks[i].Text).ToLowerInvariant();
        var args = new List<string>();
        for (int k = i + 1; k < end; k++) if (toks[k].Kind == TK.Num || toks[k].Kind == TK.Word) args.Add(toks[k].Text);
        switch (name)
        {
            case "uniqueidentifier": return "uuid";
            case "bit": return "boolean";
            case "int": case "integer": return "integer";
            // tinyint widens to smallint, which accepts negative values that SQL Server's tinyint
            // (0 to 255) rejects.
            case "smallint": case "tinyint": return "smallint";
            case "bigint": return "bigint";
            case "decimal": case "numeric":
                return args.Count == 2 ? $"numeric({args[0]},{args[1]})" : args.Count == 1 ? $"numeric({args[0]})" : "numeric(18,0)";
            case "money": return "numeric(19,4)";
            case "smallmoney": return "numeric(10,4)";
            // float(n) with n up to 24 is a 4-byte real in SQL Server but always becomes double
            // precision here.
            case "float": return "double precision";
            case "real": return "real";
            // date gets a time of day here, since it maps to timestamp like datetime does.
            case "datetime": case "datetime2": case "smalldatetime": case "date": return "timestamp";
            case "datetimeoffset": return "timestamptz";
            case "time": return "time";
            // String types lose their declared length, so longer values are stored instead of
            // rejected as in SQL Server. citext compares case-insensitively, as common SQL Server
            // collations do.
            case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": case "sysname": case "xml": return "citext";
            // rowversion becomes a plain bytea column that is neither filled nor updated
            // automatically, unlike in SQL Server.
            case "varbinary": case "binary": case "image": case "rowversion": return "bytea";
        }
        return null;
    }

    /// <summary>SELECT [DISTINCT] TOP n ... -> SELECT [DISTINCT] ... LIMIT n (at the end of that SELECT).</summary>
    static void Top(List<Tok> toks)
    {
        for (int i = 0; i < toks.Count; i++)
        {
            if (!toks[i].Is("SELECT")) continue;
            int j = i + 1;
            if (j < toks.Count && (toks[j].Is("DISTINCT") || toks[j].Is("ALL"))) j++;
            if (j >= toks.Count || !toks[j].Is("TOP")) continue;
            string n; int cnt;
            if (j + 1 < toks.Count && toks[j + 1].Kind == TK.Num) { n = toks[j + 1].Text; cnt = 2; }
            else if (j + 3 < toks.Count && toks[j + 1].IsSym("(") && toks[j + 3].IsSym(")")) { n = toks[j + 2].Text; cnt = 4; }
            else continue;
            // Any PERCENT value drops the limit, so TOP 10 PERCENT returns every row where SQL
            // Server returns that share of them.
            if (j + cnt < toks.Count && toks[j + cnt].Is("PERCENT"))
            {
                // TOP 100 PERCENT (views with ORDER BY): no limit
                toks.RemoveRange(j, cnt + 1);
                continue;
            }
            toks.RemoveRange(j, cnt);
            int d = 0, end = toks.Count;
            for (int k = i + 1; k < toks.Count; k++)
            {
                if (toks[k].IsSym("(")) d++;
                else if (toks[k].IsSym(")")) { if (d == 0) { end = k; break; } d--; }
            }
            toks.Insert(end, new Tok(TK.Word, "LIMIT"));
            toks.Insert(end + 1, new Tok(TK.Num, n));
        }
    }

    static readonly HashSet<string> OrderByEnd = new(StringComparer.OrdinalIgnoreCase)
    { "LIMIT", "OFFSET", "FOR", "UNION", "EXCEPT", "INTERSECT", "FETCH", "OPTION" };

    /// <summary>ORDER BY keys sort NULLs as SQL Server does: first when ascending, last when descending.</summary>
    static void OrderBy(List<Tok> toks)
    {
        for (int i = 0; i + 1 < toks.Count; i++)
        {
            if (!(toks[i].Is("ORDER") && toks[i + 1].Is("BY"))) continue;
            int k = i + 2, d = 0, itemStart = k;
            while (true)
            {
                bool end = k >= toks.Count || (d == 0 && (toks[k].IsSym(")") || toks[k].IsSym(";") || (toks[k].Kind == TK.Word && OrderByEnd.Contains(toks[k].Text))));
                if (end || (d == 0 && toks[k].IsSym(",")))
                {
                    if (k > itemStart && !toks.Skip(itemStart).Take(k - itemStart).Any(t => t.Is("NULLS")))
                    {
                        bool desc = toks[k - 1].Is("DESC");
                        toks.Insert(k, new Tok(TK.Word, "NULLS"));
                        toks.Insert(k + 1, new Tok(TK.Word, desc ? "LAST" : "FIRST"));
                        k += 2;
                    }
                    if (end) break;
                    itemStart = k + 1;
                }
                else if (toks[k].IsSym("(")) d++;
                else if (toks[k].IsSym(")")) d--;
                k++;
            }
            i = k;
        }
    }

    /// <summary>'' (and 0/1 without quotes) for a boolean (bit) column becomes false/true, as SQL Server converts them.</summary>
    static void Booleans(List<Tok> toks, Catalog cat)
    {
        if (cat == null) return;
        var tables = new List<string>();
        foreach (var t in toks)
            if ((t.Kind == TK.Word || t.Kind == TK.QIdent) && cat.HasTable(t.Text)) tables.Add(t.Text.ToLowerInvariant());
        if (tables.Count == 0) return;
        bool IsBool(string col) => tables.Any(tb => cat.IsBool(tb, col));

        static Tok BoolLiteral(Tok v)
        {
            if (v.Kind == TK.Str)
            {
                string s = v.StrValue.Trim();
                if (s == "") return new Tok(TK.Word, "false", v.Pre);
                return null;
            }
            if (v.Kind == TK.Num && (v.Text == "0" || v.Text == "1")) return new Tok(TK.Word, v.Text == "1" ? "true" : "false", v.Pre);
            return null;
        }

        // INSERT INTO t (cols) VALUES (...), (...)
        if (toks[0].Is("INSERT"))
        {
            int k = 1;
            if (k < toks.Count && toks[k].Is("INTO")) k++;
            string table = k < toks.Count ? toks[k].Text.ToLowerInvariant() : "";
            k++;
            if (k < toks.Count && toks[k].IsSym("("))
            {
                var cols = new List<string>();
                k++;
                while (k < toks.Count && !toks[k].IsSym(")"))
                {
                    if (toks[k].Kind == TK.Word || toks[k].Kind == TK.QIdent) cols.Add(toks[k].Text);
                    k++;
                }
                k++;
                if (k < toks.Count && toks[k].Is("VALUES"))
                {
                    k++;
                    while (k < toks.Count && toks[k].IsSym("("))
                    {
                        int pos = 0, d = 0, valStart = k + 1;
                        k++;
                        for (; k < toks.Count; k++)
                        {
                            if (toks[k].IsSym("(")) d++;
                            else if (toks[k].IsSym(")") && d > 0) d--;
                            else if (d == 0 && (toks[k].IsSym(",") || toks[k].IsSym(")")))
                            {
                                if (k - valStart == 1 && pos < cols.Count && cat.IsBool(table, cols[pos]))
                                {
                                    var b = BoolLiteral(toks[valStart]);
                                    if (b != null) toks[valStart] = b;
                                }
                                pos++;
                                valStart = k + 1;
                                if (toks[k].IsSym(")")) { k++; break; }
                            }
                        }
                        if (k < toks.Count && toks[k].IsSym(",")) k++;
                    }
                }
            }
        }

        // col = '' / col <> 0 ...
        for (int i = 0; i + 2 < toks.Count; i++)
        {
            var c = toks[i];
            if (!(c.Kind == TK.Word || c.Kind == TK.QIdent)) continue;
            var op = toks[i + 1];
            if (!(op.IsSym("=") || op.IsSym("<>") || op.IsSym("!="))) continue;
            if (i + 3 < toks.Count && toks[i + 3].IsSym(".")) continue;
            if (!IsBool(c.Text)) continue;
            var b = BoolLiteral(toks[i + 2]);
            if (b != null) toks[i + 2] = b;
        }
    }

    // ------------------------------------------------------------------ DDL

    static List<List<Tok>> SplitTopCommas(List<Tok> toks, int start, int end)
    {
        var res = new List<List<Tok>>();
        var cur = new List<Tok>();
        int d = 0;
        for (int k = start; k < end; k++)
        {
            var t = toks[k];
            if (t.IsSym("(")) d++;
            else if (t.IsSym(")")) d--;
            if (d == 0 && t.IsSym(",")) { res.Add(cur); cur = new List<Tok>(); continue; }
            cur.Add(t);
        }
        if (cur.Count > 0) res.Add(cur);
        return res;
    }

    static int Matching(List<Tok> toks, int open)
    {
        int d = 0;
        for (int k = open; k < toks.Count; k++)
        {
            if (toks[k].IsSym("(")) d++;
            else if (toks[k].IsSym(")")) { d--; if (d == 0) return k; }
        }
        return toks.Count;
    }

    /// <summary>CREATE TABLE with SQL Server types, IDENTITY and defaults, in PostgreSQL's form.</summary>
    static string CreateTable(List<Tok> st)
    {
        int k = 2;
        var nameToks = new List<Tok>();
        while (k < st.Count && !st[k].IsSym("(")) nameToks.Add(st[k++]);
        if (nameToks.Count > 2 && nameToks[1].IsSym(".")) nameToks.RemoveRange(0, 2); // dbo.
        int close = Matching(st, k);
        var defs = SplitTopCommas(st, k + 1, close);
        var outDefs = new List<string>();
        foreach (var def0 in defs)
        {
            var def = def0.Where(t => !(t.Is("CLUSTERED") || t.Is("NONCLUSTERED") || t.Is("ROWGUIDCOL"))).ToList();
            if (def.Count == 0) continue;
            // Inline INDEX definitions are dropped, so no index is created, unlike in SQL Server.
            if (def[0].Is("INDEX")) continue;
            if (def[0].Is("CONSTRAINT") || def[0].Is("PRIMARY") || def[0].Is("UNIQUE") || def[0].Is("FOREIGN") || def[0].Is("CHECK"))
            {
                // drop WITH (...) options of a constraint
                int w = def.FindIndex(t => t.Is("WITH"));
                if (w > 0) def = def.Take(w).ToList();
                Simple(def);
                outDefs.Add(Render(def).Trim());
                continue;
            }
            var col = def[0];
            int tEnd = TypeEnd(def, 1);
            string pgType = def.Count > 1 ? MapType(def, 1, tEnd) : null;
            if (pgType == null) pgType = Render(def.Skip(1).Take(tEnd - 1).ToList());
            var rest = new List<Tok>();
            for (int i = tEnd; i < def.Count; i++)
            {
                var t = def[i];
                if (t.Is("IDENTITY"))
                {
                    string seed = "1", inc = "1";
                    if (i + 1 < def.Count && def[i + 1].IsSym("("))
                    {
                        int m = Matching(def, i + 1);
                        var nums = def.Skip(i + 2).Take(m - i - 2).Where(x => x.Kind == TK.Num).ToList();
                        if (nums.Count >= 1) seed = nums[0].Text;
                        if (nums.Count >= 2) inc = nums[1].Text;
                        i = m;
                    }
                    // GENERATED BY DEFAULT accepts explicit values in inserts, while SQL Server
                    // rejects them for an IDENTITY column unless IDENTITY_INSERT is ON.
                    rest.Add(new Tok(TK.Word, seed == "1" && inc == "1"
                        ? "GENERATED BY DEFAULT AS IDENTITY"
                        : $"GENERATED BY DEFAULT AS IDENTITY (START WITH {seed} INCREMENT BY {inc})"));
                    continue;
                }
                // COLLATE and its collation name are removed, so the column keeps the type's own
                // comparison rules.
                if (t.Is("COLLATE")) { i++; continue; }
                if (t.Is("DEFAULT") && pgType == "boolean")
                {
                    rest.Add(t);
                    int j = i + 1;
                    int stop = j < def.Count && def[j].IsSym("(") ? Matching(def, j) : j;
                    for (int q = j; q <= stop && q < def.Count; q++)
                    {
                        var v = def[q];
                        if (v.Kind == TK.Num && (v.Text == "0" || v.Text == "1")) rest.Add(new Tok(TK.Word, v.Text == "1" ? "true" : "false", v.Pre));
                        else if (v.Kind == TK.Str && (v.StrValue == "" || v.StrValue == "0")) rest.Add(new Tok(TK.Word, "false", v.Pre));
                        else if (v.Kind == TK.Str && v.StrValue == "1") rest.Add(new Tok(TK.Word, "true", v.Pre));
                        else rest.Add(v);
                    }
                    i = stop;
                    continue;
                }
                rest.Add(t);
            }
            Simple(rest);
            string colName = col.Kind == TK.QIdent ? Render(new List<Tok> { col }) : col.Text;
            outDefs.Add(colName + " " + pgType + (rest.Count > 0 ? " " + Render(rest).Trim() : ""));
        }
        return "CREATE TABLE " + Render(nameToks).Trim() + " (\n  " + string.Join(",\n  ", outDefs) + "\n)";
    }

    /// <summary>CREATE FUNCTION name(@p type, ...) RETURNS TABLE AS RETURN (SELECT ...): an inline table-valued function.</summary>
    static TvfDef CreateFunction(List<Tok> st, Catalog cat)
    {
        int k = st.FindIndex(t => t.Is("FUNCTION")) + 1;
        var nameToks = new List<Tok>();
        while (k < st.Count && !st[k].IsSym("(")) nameToks.Add(st[k++]);
        if (nameToks.Count > 2 && nameToks[1].IsSym(".")) nameToks.RemoveRange(0, 2);
        int close = Matching(st, k);
        var def = new TvfDef { Name = Render(nameToks).Trim() };
        var argIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        foreach (var a in SplitTopCommas(st, k + 1, close))
        {
            if (a.Count < 2 || a[0].Kind != TK.Param) continue;
            int tEnd = TypeEnd(a, 1);
            string pg = MapType(a, 1, tEnd) ?? Render(a.Skip(1).Take(tEnd - 1).ToList()).Trim();
            def.Args.Add((a[0].Text.Substring(1), pg));
            argIndex[a[0].Text] = def.Args.Count;
        }
        int ret = st.FindIndex(close, t => t.Is("RETURN"));
        // Scalar and multi-statement table-valued functions, which SQL Server supports, are
        // rejected here.
        if (!st.Skip(close).Take(Math.Max(0, ret - close)).Any(t => t.Is("TABLE")) || ret < 0)
            throw new NotSupportedException("Nur Inline-Tabellenwertfunktionen (RETURNS TABLE AS RETURN ...) werden unterstützt.");
        var body = st.Skip(ret + 1).ToList();
        if (body.Count > 1 && body[0].IsSym("(") && Matching(body, 0) == body.Count - 1)
            body = body.Skip(1).Take(body.Count - 2).ToList();
        body[0] = new Tok(body[0].Kind, body[0].Text, "") { N = body[0].N };
        Simple(body);
        Top(body);
        OrderBy(body);
        Booleans(body, cat);
        var bodyToks = body.Select(t => new Tok(t.Kind, t.Text, t.Pre) { N = t.N }).ToList();
        var probeToks = body.Select(t => new Tok(t.Kind, t.Text, t.Pre) { N = t.N }).ToList();
        for (int i = 0; i < bodyToks.Count; i++)
        {
            if (bodyToks[i].Kind != TK.Param || !argIndex.TryGetValue(bodyToks[i].Text, out int idx)) continue;
            bodyToks[i].Text = "$" + idx;
            probeToks[i].Text = $"CAST(NULL AS {def.Args[idx - 1].PgType})";
        }
        def.Body = Render(bodyToks);
        def.Probe = Render(probeToks);
        return def;
    }
}
