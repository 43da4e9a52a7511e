// Stand-in for Microsoft SQL Server: runs the T-SQL that this project and EF Core send on SQLite,
// translating it statement by statement and executing IF/BEGIN/END blocks itself.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public enum K { Word, Quoted, Str, Num, Param, Op }

public sealed record Tok(K Kind, string Text)
{
    public bool Is(string word) => (Kind == K.Word || Kind == K.Op) && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
}

/// <summary>One statement's outcome, as the TDS layer reports it.</summary>
public sealed class StatementResult
{
    public List<(string Name, string Type)> Columns;
    public List<object[]> Rows;
    public long Count = -1;
    public string Error;
}

public sealed class TSqlEngine
{
    private static readonly string[] Starters = ["SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "IF", "BEGIN", "END", "SET", "DECLARE", "DROP", "EXEC", "EXECUTE", "ELSE", "USE"];
    private readonly Server _server;
    public readonly SqliteConnection Connection;

    public TSqlEngine(Server server, string database)
    {
        _server = server;
        Connection = _server.Open(database);
    }

    public static List<Tok> Lex(string s)
    {
        var t = new List<Tok>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            char n = i + 1 < s.Length ? s[i + 1] : '\0';
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && n == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
            if (c == '/' && n == '*') { var e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? s.Length : e + 2; continue; }
            if ((c == 'N' || c == 'n') && n == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                i++;
                while (i < s.Length)
                {
                    if (s[i] == close)
                    {
                        if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                        break;
                    }
                    sb.Append(s[i++]);
                }
                i++;
                t.Add(new Tok(c == '\'' ? K.Str : K.Quoted, sb.ToString()));
                continue;
            }
            int start = i;
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                i++;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                t.Add(new Tok(c == '@' ? K.Param : K.Word, s[start..i]));
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(n)))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < s.Length && (s[i] == 'e' || s[i] == 'E')) { i++; if (i < s.Length && (s[i] == '+' || s[i] == '-')) i++; while (i < s.Length && char.IsDigit(s[i])) i++; }
                t.Add(new Tok(K.Num, s[start..i]));
                continue;
            }
            var two = s.Substring(i, Math.Min(2, s.Length - i));
            if (two is "<>" or "!=" or "<=" or ">=" or "||") { t.Add(new Tok(K.Op, two)); i += 2; continue; }
            t.Add(new Tok(K.Op, c.ToString()));
            i++;
        }
        return t;
    }

    // ---- statements: simple ones, IF ... [ELSE ...], BEGIN ... END ----

    private abstract record Stmt;
    private sealed record Simple(List<Tok> Toks) : Stmt;
    private sealed record IfStmt(List<Tok> Cond, Stmt Then, Stmt Else) : Stmt;
    private sealed record Block(List<Stmt> Body) : Stmt;

    private static bool IsStarter(Tok t) => t.Kind == K.Word && Starters.Any(t.Is);

    private static List<Stmt> ParseList(List<Tok> t, ref int i, bool untilEnd)
    {
        var list = new List<Stmt>();
        while (i < t.Count)
        {
            if (t[i].Is(";")) { i++; continue; }
            if (untilEnd && t[i].Is("END")) { i++; break; }
            list.Add(ParseOne(t, ref i));
        }
        return list;
    }

    private static Stmt ParseOne(List<Tok> t, ref int i)
    {
        while (i < t.Count && t[i].Is(";")) i++;
        if (t[i].Is("BEGIN") && !(i + 1 < t.Count && (t[i + 1].Is("TRAN") || t[i + 1].Is("TRANSACTION"))))
        {
            i++;
            return new Block(ParseList(t, ref i, true));
        }
        if (t[i].Is("IF"))
        {
            i++;
            var cond = Collect(t, ref i, null);
            var then = ParseOne(t, ref i);
            while (i < t.Count && t[i].Is(";")) i++;
            Stmt other = null;
            if (i < t.Count && t[i].Is("ELSE")) { i++; other = ParseOne(t, ref i); }
            return new IfStmt(cond, then, other);
        }
        var first = t[i++];
        var toks = new List<Tok> { first };
        toks.AddRange(Collect(t, ref i, first));
        return new Simple(toks);
    }

    /// <summary>Tokens up to the end of a statement: a ';', or a statement keyword outside parentheses and CASE.</summary>
    private static List<Tok> Collect(List<Tok> t, ref int i, Tok first)
    {
        var toks = new List<Tok>();
        int depth = 0, cases = 0;
        for (; i < t.Count; i++)
        {
            var x = t[i];
            if (depth == 0 && cases == 0)
            {
                if (x.Is(";")) break;
                if (IsStarter(x))
                {
                    var prev = toks.Count > 0 ? toks[^1] : first;
                    bool continues =
                        (x.Is("SELECT") && (prev == null || prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT") || first?.Is("INSERT") == true)) ||
                        (x.Is("SET") && (first?.Is("UPDATE") == true || first?.Is("ALTER") == true));
                    if (!continues) break;
                }
            }
            if (x.Is("(")) depth++;
            else if (x.Is(")")) depth--;
            else if (x.Is("CASE")) cases++;
            else if (x.Is("END") && cases > 0) cases--;
            toks.Add(x);
        }
        return toks;
    }

    // ---- execution ----

    public List<StatementResult> Execute(string sql, IReadOnlyDictionary<string, object> parameters)
    {
        var toks = Lex(sql);
        int i = 0;
        var results = new List<StatementResult>();
        foreach (var s in ParseList(toks, ref i, false)) Run(s, parameters, results);
        return results;
    }

    private void Run(Stmt s, IReadOnlyDictionary<string, object> p, List<StatementResult> results)
    {
        switch (s)
        {
            case Block b:
                foreach (var x in b.Body) Run(x, p, results);
                break;
            case IfStmt f:
                var cond = Query("SELECT CASE WHEN " + Translate(f.Cond) + " THEN 1 ELSE 0 END", p);
                if (Convert.ToInt64(cond.Rows[0][0]) == 1) Run(f.Then, p, results);
                else if (f.Else != null) Run(f.Else, p, results);
                break;
            case Simple x:
                results.Add(RunSimple(x.Toks, p));
                break;
        }
    }

    private StatementResult RunSimple(List<Tok> t, IReadOnlyDictionary<string, object> p)
    {
        try
        {
            // SET options, ALTER DATABASE and USE are accepted and do nothing, so USE does not
            // switch the session's database as it does in SQL Server.
            if (t[0].Is("SET") || (t[0].Is("ALTER") && t.Count > 1 && t[1].Is("DATABASE")) || t[0].Is("USE"))
                return new StatementResult();
            if (t[0].Is("CREATE") && t.Count > 2 && t[1].Is("DATABASE"))
            {
                _server.Create(t[2].Text);
                return new StatementResult();
            }
            if (t[0].Is("DROP") && t.Count > 2 && t[1].Is("DATABASE"))
            {
                _server.Drop(t[2].Text);
                return new StatementResult();
            }
            var sql = t[0].Is("CREATE") && t.Count > 1 && t[1].Is("TABLE") ? CreateTable(t) : Translate(t);
            return Query(sql, p);
        }
        catch (SqliteException e)
        {
            return new StatementResult { Error = e.Message };
        }
    }

    private StatementResult Query(string sql, IReadOnlyDictionary<string, object> p)
    {
        using var cmd = Connection.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in p)
            if (sql.Contains(name, StringComparison.OrdinalIgnoreCase)) cmd.Parameters.AddWithValue(name, ToSqlite(value));
        using var r = cmd.ExecuteReader();
        if (r.FieldCount == 0) return new StatementResult { Count = r.RecordsAffected };
        var rows = new List<object[]>();
        var kinds = new List<string>[r.FieldCount];
        for (int c = 0; c < r.FieldCount; c++) kinds[c] = [];
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            for (int c = 0; c < r.FieldCount; c++)
            {
                row[c] = r.GetValue(c);
                if (row[c] is not DBNull) kinds[c].Add(r.GetDataTypeName(c));
            }
            rows.Add(row);
        }
        var columns = new List<(string, string)>();
        for (int c = 0; c < r.FieldCount; c++)
            columns.Add((r.GetName(c), ColumnType(kinds[c], rows.Select(x => x[c]))));
        return new StatementResult { Columns = columns, Rows = rows, Count = rows.Count };
    }

    /// <summary>
    /// The declared type where SQLite knows it; for computed columns, the values decide: any
    /// fractional value makes the column float, as SQL Server types a UNION of int and float.
    /// </summary>
    private static string ColumnType(List<string> kinds, IEnumerable<object> values)
    {
        var declared = kinds.FirstOrDefault(k => k is not ("INTEGER" or "REAL" or "TEXT" or "BLOB"));
        if (declared != null) return declared.ToLowerInvariant();
        if (kinds.Contains("REAL")) return "float";
        // A computed integer column is typed by the values it returned: it becomes bigint only
        // when some value lies outside the int range. SQL Server types it by the expression
        // instead.
        if (kinds.Contains("INTEGER")) return values.Any(v => v is long l && (l > int.MaxValue || l < int.MinValue)) ? "bigint" : "int";
        if (kinds.Contains("BLOB")) return "varbinary";
        return "nvarchar";
    }

    /// <summary>
    /// DateTime parameters keep only milliseconds and decimals become double. Values therefore lose
    /// precision that SQL Server's datetime2 and decimal types keep.
    /// </summary>
    private static object ToSqlite(object v) => v switch
    {
        null => DBNull.Value,
        bool b => b ? 1L : 0L,
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
        decimal m => (double)m,
        Guid g => g.ToString(),
        _ => v,
    };

    // ---- translation to SQLite ----

    private static string Emit(Tok t) => t.Kind switch
    {
        K.Quoted => "\"" + t.Text.Replace("\"", "\"\"") + "\"",
        K.Str => "'" + t.Text.Replace("'", "''") + "'",
        _ => t.Text,
    };

    private static string Name(string qualified) => qualified.Replace("[", "").Replace("]", "").Split('.')[^1];

    private static bool IsString(List<Tok> t, int i) => i >= 0 && i < t.Count && t[i].Kind == K.Str;

    private string Translate(List<Tok> t)
    {
        var sb = new StringBuilder();
        var limits = new Stack<(int Depth, string Limit)>();
        var returning = new List<string>();
        int depth = 0;
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            Tok Next(int k) => i + k < t.Count ? t[i + k] : new Tok(K.Op, "");
            if ((x.Kind is K.Word or K.Quoted) && x.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) && Next(1).Is(".")) { i++; continue; }
            // sys.objects lists only the SQLite tables, each with type 'U' and with its lowercased
            // name as object_id. SQL Server lists all object kinds with integer ids.
            if (x.Is("sys") && Next(1).Is(".") && Next(2).Is("objects"))
            {
                sb.Append("(SELECT lower(name) AS object_id, name, 'U' AS type FROM sqlite_master WHERE type = 'table') ");
                i += 2;
                continue;
            }
            // OBJECT_ID becomes the lowercased name as a string literal, even when no such table
            // exists. So OBJECT_ID(...) IS NULL is never true here, while SQL Server returns an
            // int id or NULL.
            if (x.Is("OBJECT_ID") && Next(1).Is("("))
            {
                sb.Append(Emit(new Tok(K.Str, Name(Next(2).Text).ToLowerInvariant()))).Append(' ');
                i += 3;
                continue;
            }
            // COL_LENGTH gives 1 when the column exists and NULL otherwise, not the column's
            // length in bytes as SQL Server does.
            if (x.Is("COL_LENGTH") && Next(1).Is("("))
            {
                sb.Append(ColumnExists(Name(Next(2).Text), Next(4).Text) ? "1 " : "NULL ");
                i += 5;
                continue;
            }
            if (x.Is("OUTPUT") && Next(1).Is("INSERTED"))
            {
                for (; i + 1 < t.Count && !t[i + 1].Is("VALUES") && !t[i + 1].Is("SELECT"); i++)
                    if (t[i].Is("INSERTED")) returning.Add(Emit(t[i + 2]));
                continue;
            }
            // Any SERVERPROPERTY call becomes the number 3, whatever property it names. SQL Server
            // returns the value of the named property.
            if (x.Is("SERVERPROPERTY") && Next(1).Is("(")) { sb.Append("3 "); i += 3; continue; }
            // GETDATE reads SQLite's local clock and yields text with milliseconds, not a datetime
            // value.
            if (x.Is("GETDATE") && Next(1).Is("(")) { sb.Append("strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime') "); i += 2; continue; }
            if (x.Is("(") && Next(1).Is("max") && Next(2).Is(")")) { i += 2; continue; }
            if (x.Is("DEFAULT") && Next(1).Is("(") && Next(3).Is(")")) { sb.Append("DEFAULT ").Append(Emit(Next(2))).Append(' '); i += 3; continue; }
            if (x.Is("TOP"))
            {
                string limit;
                if (Next(1).Is("(")) { limit = Emit(Next(2)); i += 3; }
                else { limit = Emit(Next(1)); i += 1; }
                limits.Push((depth, limit));
                continue;
            }
            if (x.Is("OFFSET"))
            {
                var offset = new StringBuilder();
                for (i++; i < t.Count && !t[i].Is("ROWS") && !t[i].Is("ROW"); i++) offset.Append(Emit(t[i])).Append(' ');
                var fetch = "-1";
                if (i + 2 < t.Count && t[i + 1].Is("FETCH"))
                {
                    var f = new StringBuilder();
                    for (i += 3; i < t.Count && !t[i].Is("ROWS") && !t[i].Is("ROW"); i++) f.Append(Emit(t[i])).Append(' ');
                    fetch = f.ToString();
                    i++; // ONLY
                }
                sb.Append("LIMIT ").Append(fetch).Append(" OFFSET ").Append(offset);
                continue;
            }
            // '+' becomes concatenation only when a string literal stands beside it. Two string
            // columns added with '+' stay numeric addition in SQLite, unlike SQL Server.
            if (x.Is("+") && (IsString(t, i - 1) || IsString(t, i + 1))) { sb.Append("|| "); continue; }
            if (x.Is("(")) depth++;
            if (x.Is(")"))
            {
                if (limits.Count > 0 && limits.Peek().Depth == depth) sb.Append("LIMIT ").Append(limits.Pop().Limit).Append(' ');
                depth--;
            }
            sb.Append(Emit(x)).Append(' ');
        }
        while (limits.Count > 0) sb.Append("LIMIT ").Append(limits.Pop().Limit);
        if (returning.Count > 0) sb.Append(" RETURNING ").Append(string.Join(", ", returning));
        return sb.ToString();
    }

    private bool ColumnExists(string table, string column)
    {
        using var cmd = Connection.CreateCommand();
        cmd.CommandText = "SELECT count(*) FROM pragma_table_info($t) WHERE name = $c COLLATE NOCASE";
        cmd.Parameters.AddWithValue("$t", table);
        cmd.Parameters.AddWithValue("$c", column);
        return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
    }

    /// <summary>
    /// CREATE TABLE with IDENTITY columns as SQLite rowid keys, text columns compared without case
    /// (as under a CI collation), and SQL Server's storage clauses left out.
    /// </summary>
    private string CreateTable(List<Tok> t)
    {
        int open = t.FindIndex(x => x.Is("("));
        var name = t.Take(open).Skip(2).Last();
        var defs = new List<List<Tok>> { new() };
        int depth = 0;
        for (int i = open + 1; i < t.Count; i++)
        {
            if (t[i].Is("(")) depth++;
            if (t[i].Is(")") && depth-- == 0) break;
            if (t[i].Is(",") && depth == 0) { defs.Add([]); continue; }
            defs[^1].Add(t[i]);
        }
        defs.RemoveAll(d => d.Count == 0);
        var identity = defs.FirstOrDefault(d => d.Any(x => x.Is("IDENTITY")));
        var parts = new List<string>();
        foreach (var d in defs)
        {
            if (d[0].Is("CONSTRAINT") || d[0].Is("PRIMARY") || d[0].Is("FOREIGN") || d[0].Is("UNIQUE"))
            {
                if (identity != null && d.Any(x => x.Is("PRIMARY"))) continue;
                int cut = Enumerable.Range(0, d.Count).FirstOrDefault(k => d[k].Is("WITH") || d[k].Is("ON") && k + 1 < d.Count && d[k + 1].Text.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase), -1);
                var kept = (cut < 0 ? d : d.Take(cut)).Where(x => !x.Is("CLUSTERED") && !x.Is("NONCLUSTERED")).ToList();
                parts.Add(Translate(kept));
            }
            else if (d == identity)
                parts.Add(Emit(d[0]) + " INTEGER PRIMARY KEY");
            else
                parts.Add(ColumnDefinition(d));
        }
        return "CREATE TABLE " + Emit(name) + " (" + string.Join(", ", parts) + ")";
    }

    private string ColumnDefinition(List<Tok> d)
    {
        var type = d[1].Text.ToLowerInvariant();
        var rest = Translate(d.Skip(2).ToList());
        var collate = type.Contains("char") || type.Contains("text") ? " COLLATE NOCASE" : "";
        int close = rest.StartsWith('(') ? rest.IndexOf(')') + 1 : 0;
        return Emit(d[0]) + " " + type + rest[..close] + collate + " " + rest[close..];
    }
}
