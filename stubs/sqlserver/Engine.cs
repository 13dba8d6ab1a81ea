// SQL Server stand-in for this project (own code, not SQL Server).
// Runs T-SQL against SQLite: statement execution, variables, stored procedures (kept in the table
// __procedures), transactions, the T-SQL to SQLite rewriting, and result typing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    class SqlError : Exception
    {
        public int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    // Variables and return state of one batch or procedure call.
    class Ctx
    {
        public Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public bool Returned;
        public int ReturnValue;
    }

    // T-SQL LIKE in place of SQLite's (which knows no [...] sets, so a bracketed [%] or [_] was a
    // wildcard): % any run, _ one character, [abc], [a-z], [^a] one character of a set; case-insensitive.
    [SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
    class TsqlLike : SqliteFunction
    {
        static readonly Dictionary<string, Regex> Patterns = new Dictionary<string, Regex>();

        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull) return null;
            string pattern = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            Regex regex;
            lock (Patterns)
                if (!Patterns.TryGetValue(pattern, out regex))
                    Patterns[pattern] = regex = new Regex(ToRegex(pattern), RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return regex.IsMatch(Convert.ToString(args[1], CultureInfo.InvariantCulture)) ? 1 : 0;
        }

        static string ToRegex(string pattern)
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                int close = c == '[' ? pattern.IndexOf(']', i + 2) : -1;
                if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else if (close < 0) sb.Append(Regex.Escape(c.ToString()));
                else
                {
                    string set = pattern.Substring(i + 1, close - i - 1);
                    bool not = set.StartsWith("^") && set.Length > 1;
                    sb.Append(not ? "[^" : "[").Append(Regex.Escape(not ? set.Substring(1) : set).Replace("]", @"\]")).Append(']');
                    i = close;
                }
            }
            return sb.Append('$').ToString();
        }
    }

    class Engine : IDisposable
    {
        static Engine() { SqliteFunction.RegisterFunction(typeof(TsqlLike)); }

        const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly Regex DateText = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(\.\d{1,3})?$");
        const string NowExpr = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

        static readonly HashSet<string> TypeNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "int", "bigint", "smallint", "tinyint", "bit", "float", "real", "decimal", "numeric", "money", "smallmoney",
            "datetime", "datetime2", "date", "smalldatetime", "time", "uniqueidentifier", "varbinary", "binary", "image",
            "nvarchar", "varchar", "nchar", "char", "ntext", "text", "xml" };

        static readonly Dictionary<string, string> SysViews = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "columns", "(SELECT p.name COLLATE NOCASE AS name, m.name AS object_id FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table')" },
            { "tables", "(SELECT name COLLATE NOCASE AS name, name AS object_id FROM sqlite_master WHERE type = 'table')" },
            { "objects", "(SELECT name COLLATE NOCASE AS name, name AS object_id, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'X' END AS type FROM sqlite_master UNION ALL SELECT name, name, 'P' FROM __procedures)" },
            { "procedures", "(SELECT name COLLATE NOCASE AS name, name AS object_id FROM __procedures)" } };

        readonly SqliteConnection db;
        public TdsOut Out = new TdsOut();
        public bool OwnsConnection;
        int tranCount;
        long txId;
        bool inRpc;

        public Engine(SqliteConnection db) { this.db = db; }

        int DoneToken { get { return inRpc ? 0xFF : 0xFD; } }

        public static SqliteConnection Open(string path, bool create)
        {
            var c = new SqliteConnection("Data Source=" + path);
            c.Open();
            Exec(c, "PRAGMA busy_timeout=30000");
            if (create) Exec(c, "PRAGMA journal_mode=WAL");
            Exec(c, "PRAGMA foreign_keys=ON");
            Exec(c, "CREATE TABLE IF NOT EXISTS __procedures (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)");
            return c;
        }

        static void Exec(SqliteConnection c, string sql)
        {
            using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        public void Dispose()
        {
            if (tranCount > 0) try { Exec(db, "ROLLBACK"); } catch (Exception) { }
            tranCount = 0;
            if (OwnsConnection) db.Dispose();
        }

        // ---- requests ----

        public string RunScriptBatch(string sql)
        {
            try { ExecBody(sql, new Ctx()); return null; }
            catch (Exception e) { int number; return Describe(e, out number); }
        }

        public void Batch(string sql)
        {
            inRpc = false;
            try
            {
                ExecBody(sql, new Ctx());
                Out.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e) { ReportError(e, null); }
        }

        public void Rpc(int procId, string name, List<KeyValuePair<string, object>> pars, bool more)
        {
            inRpc = true;
            var ctx = new Ctx();
            try
            {
                string proc = name == null ? null : LastPart(name);
                if (procId == 10 || string.Equals(proc, "sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    for (int k = 2; k < pars.Count; k++) ctx.Vars[pars[k].Key.TrimStart('@')] = pars[k].Value;
                    ExecBody(Convert.ToString(pars[0].Value), ctx);
                }
                else if (proc == null) throw new SqlError(50000, "RPC procedure id " + procId + " is not supported by the stand-in.");
                else
                {
                    var positional = new List<object>();
                    var named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    foreach (var p in pars)
                        if (p.Key.Length > 0) named[p.Key.TrimStart('@')] = p.Value; else positional.Add(p.Value);
                    ctx.ReturnValue = CallProc(proc, positional, named);
                }
                Out.ReturnStatus(ctx.ReturnValue);
                Out.Done(0xFE, more ? 1 : 0, 0, 0);
            }
            catch (Exception e) { ReportError(e, name); }
        }

        public void TransactionRequest(int type)
        {
            inRpc = false;
            try
            {
                if (type == 5) Begin();
                else if (type == 7) Commit();
                else if (type == 8) Rollback();
                else throw new SqlError(50000, "Transaction request " + type + " is not supported by the stand-in.");
                Out.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e) { ReportError(e, null); }
        }

        public void ResetConnection()
        {
            if (tranCount > 0) try { Exec(db, "ROLLBACK"); } catch (Exception) { }
            tranCount = 0;
        }

        void ReportError(Exception e, string proc)
        {
            int number;
            string message = Describe(e, out number);
            Out.Error(number, message, proc);
            Out.Done(inRpc ? 0xFE : 0xFD, 0x02, 0, 0);
        }

        static string Describe(Exception e, out int number)
        {
            number = 50000;
            string message = e.Message;
            if (e is SqlError) number = ((SqlError)e).Number;
            else if (e is SqliteException)
            {
                int nl = message.IndexOf('\n');
                if (nl >= 0) message = message.Substring(nl + 1).Trim();
                if (message.Contains("UNIQUE constraint") || message.Contains("PRIMARY KEY")) number = 2627;
                else if (message.Contains("NOT NULL constraint")) number = 515;
                else if (message.Contains("FOREIGN KEY constraint")) number = 547;
                else if (message.Contains("no such table")) number = 208;
                else if (message.Contains("no such column")) number = 207;
                else if (message.Contains("syntax error")) number = 102;
                else if (message.Contains("locked") || message.Contains("busy")) number = 1222;
            }
            else if (!(e is FormatException || e is InvalidCastException || e is OverflowException || e is NotSupportedException))
                Console.Error.WriteLine(e);
            return message;
        }

        // ---- transactions ----

        static byte[] Descriptor(long id) { return BitConverter.GetBytes(id); }

        void Begin()
        {
            if (tranCount++ > 0) return;
            Exec(db, "BEGIN IMMEDIATE");
            Out.EnvBytes(8, Descriptor(++txId), new byte[0]);
        }

        void Commit()
        {
            if (tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--tranCount > 0) return;
            Exec(db, "COMMIT");
            Out.EnvBytes(9, new byte[0], Descriptor(txId));
        }

        void Rollback()
        {
            if (tranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            tranCount = 0;
            Exec(db, "ROLLBACK");
            Out.EnvBytes(10, new byte[0], Descriptor(txId));
        }

        // ---- statements ----

        void ExecBody(string sql, Ctx ctx)
        {
            // Any error ends the whole batch or procedure here. SQL Server goes on with the next
            // statement after many errors, such as a constraint violation, unless XACT_ABORT is
            // on.
            foreach (Stmt s in Parser.Parse(sql))
            {
                Exec(s, ctx);
                if (ctx.Returned) return;
            }
        }

        void Exec(Stmt s, Ctx c)
        {
            switch (s.Kind)
            {
                case "if":
                    if (EvalBool(s.Cond, c)) Exec(s.Then, c);
                    else if (s.Else != null) Exec(s.Else, c);
                    break;
                case "block":
                    foreach (Stmt b in s.Body) { Exec(b, c); if (c.Returned) return; }
                    break;
                case "proc": CreateProc(s.T, s.Src); break;
                default: Simple(s.T, c); break;
            }
        }

        void Simple(List<Token> t, Ctx c)
        {
            string w = t[0].U;
            switch (w)
            {
                case "SET":
                    if (t.Count > 2 && t[1].K == TK.Var && t[2].IsOp("=")) c.Vars[t[1].T] = Eval(t.GetRange(3, t.Count - 3), c);
                    return; // other SET options (NOCOUNT, ANSI_NULLS, ...) are ignored
                case "DECLARE":
                    foreach (List<Token> part in SplitCommas(t, 1, t.Count))
                    {
                        if (part[0].K != TK.Var) throw new SqlError(102, "Incorrect syntax near DECLARE.");
                        int eq = part.FindIndex(x => x.IsOp("="));
                        // The declared type is ignored, so the variable holds whatever the
                        // expression yields. SQL Server converts the value to the declared type on
                        // assignment.
                        c.Vars[part[0].T] = eq > 0 ? Eval(part.GetRange(eq + 1, part.Count - eq - 1), c) : null;
                    }
                    return;
                // PRINT sends nothing in this stub, while SQL Server returns the text to the
                // client as an informational message.
                case "PRINT": case "USE": return;
                case "RETURN":
                    if (t.Count > 1) c.ReturnValue = Convert.ToInt32(Eval(t.GetRange(1, t.Count - 1), c));
                    c.Returned = true;
                    return;
                case "BEGIN": Begin(); Out.Done(DoneToken, 1, 0, 0); return;
                case "COMMIT": Commit(); Out.Done(DoneToken, 1, 0, 0); return;
                case "ROLLBACK": Rollback(); Out.Done(DoneToken, 1, 0, 0); return;
                case "EXEC": case "EXECUTE": ExecCall(t, c); return;
                case "DROP":
                    if (t.Count > 2 && (t[1].U == "PROC" || t[1].U == "PROCEDURE"))
                    {
                        int k = 2;
                        using (var cmd = Command("DELETE FROM __procedures WHERE name = @n", "n", QualifiedName(t, ref k)))
                            cmd.ExecuteNonQuery();
                        Out.Done(DoneToken, 1, 0, 0);
                        return;
                    }
                    break;
                case "CREATE":
                    t = t.Count > 1 && t[1].U == "TABLE" ? CreateTable(t) : CleanDdl(t);
                    break;
                case "ALTER":
                {
                    int add = t.FindIndex(x => x.U == "ADD");
                    if (t.Count > 1 && t[1].U == "TABLE" && add > 0 && add + 1 < t.Count && t[add + 1].U != "CONSTRAINT")
                    {
                        foreach (List<Token> col in SplitCommas(t, t[add + 1].U == "COLUMN" ? add + 2 : add + 1, t.Count))
                        {
                            var alter = t.GetRange(0, add + 1);
                            alter.Add(Token.W("COLUMN"));
                            alter.AddRange(col);
                            Run(alter, c, w);
                        }
                        return;
                    }
                    break;
                }
                case "SELECT":
                    if (t.Count > 2 && t[1].K == TK.Var && t[2].IsOp("=")) { SelectAssign(t, c); return; }
                    break;
            }
            Run(t, c, w);
        }

        void Run(List<Token> t, Ctx c, string first)
        {
            using (SqliteCommand cmd = Command(t, c))
            using (SqliteDataReader rd = cmd.ExecuteReader())
            {
                if (rd.FieldCount > 0) { EmitResult(rd); return; }
                int cur = first == "INSERT" ? 0xC3 : first == "DELETE" ? 0xC4 : first == "UPDATE" ? 0xC5 : 0;
                if (cur != 0) Out.Done(DoneToken, 0x11, cur, rd.RecordsAffected);
                else Out.Done(DoneToken, 0x01, 0, 0);
            }
        }

        void EmitResult(SqliteDataReader rd)
        {
            int n = rd.FieldCount;
            var cols = new List<Column>();
            var decl = new string[n];
            for (int i = 0; i < n; i++)
            {
                cols.Add(new Column { Name = rd.GetName(i) });
                decl[i] = rd.GetDataTypeName(i);
            }
            var rows = new List<object[]>();
            while (rd.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    object v = rd.GetValue(i);
                    row[i] = v is DBNull ? null : v;
                }
                rows.Add(row);
            }
            for (int i = 0; i < n; i++) PickType(cols[i], decl[i], rows, i);
            long mark = Out.Buf.Length;
            try
            {
                Out.ColMetadata(cols);
                foreach (object[] row in rows) Out.Row(cols, row);
            }
            catch (Exception) { Out.Buf.SetLength(mark); throw; }
            Out.Done(DoneToken, 0x11, 0xC1, rows.Count);
        }

        // The TDS type of a result column: from the declared type, else from the values.
        static void PickType(Column c, string decl, List<object[]> rows, int i)
        {
            string d = (decl ?? "").ToUpperInvariant();
            if (d.Contains("BIGINT")) { c.Kind = Kind.Int; c.Size = 8; }
            else if (d.Contains("SMALLINT")) { c.Kind = Kind.Int; c.Size = 2; }
            else if (d.Contains("TINYINT")) { c.Kind = Kind.Int; c.Size = 1; }
            else if (d.StartsWith("INT")) { c.Kind = Kind.Int; c.Size = 4; }
            else if (d.StartsWith("BIT") || d.StartsWith("BOOL")) c.Kind = Kind.Bit;
            else if (d.Contains("MONEY")) c.Kind = Kind.Money;
            else if (d.StartsWith("DEC") || d.StartsWith("NUMERIC"))
            {
                c.Kind = Kind.Decimal;
                Match m = Regex.Match(d, @"\(\s*\d+\s*,\s*(\d+)\s*\)");
                c.Scale = (byte)(m.Success ? Math.Min(int.Parse(m.Groups[1].Value), 28) : 0);
            }
            else if (d.Contains("FLOAT") || d.Contains("REAL") || d.Contains("DOUBLE")) c.Kind = Kind.Float;
            else if (d.Contains("DATE") || d.Contains("TIME")) c.Kind = Kind.DateTime;
            else if (d.Contains("UNIQUEIDENTIFIER") || d == "GUID") c.Kind = Kind.Guid;
            else if (d.Contains("BINARY") || d.Contains("IMAGE") || d.Contains("BLOB")) c.Kind = Kind.VarBinary;
            else if (d.Contains("CHAR") || d.Contains("TEXT") || d.Contains("XML")) c.Kind = Kind.NVarChar;
            else
            {
                Kind? k = null;
                bool big = false;
                foreach (object[] row in rows)
                {
                    object v = row[i];
                    if (v == null) continue;
                    Kind vk = v is string ? Kind.NVarChar : v is byte[] ? Kind.VarBinary : v is double || v is float ? Kind.Float
                        : v is decimal ? Kind.Decimal : v is DateTime ? Kind.DateTime : v is bool ? Kind.Bit : v is Guid ? Kind.Guid : Kind.Int;
                    if (vk == Kind.Int)
                    {
                        long l = Convert.ToInt64(v);
                        if (l < int.MinValue || l > int.MaxValue) big = true;
                    }
                    if (k == null) k = vk;
                    else if (k != vk) k = (k == Kind.Int || k == Kind.Float) && (vk == Kind.Int || vk == Kind.Float) ? Kind.Float : Kind.NVarChar;
                }
                c.Kind = k ?? Kind.NVarChar;
                // datetimes are stored as text: an expression column (MAX(date), GETDATE()) of such texts is a datetime
                if (k == Kind.NVarChar && rows.All(r => r[i] == null || DateText.IsMatch(r[i] as string ?? ""))) c.Kind = Kind.DateTime;
                c.Size = big ? 8 : 4;
                c.Scale = 4;
            }
        }

        // SELECT @a = expr, @b = expr [FROM ...]: the last row's values go into the variables.
        void SelectAssign(List<Token> t, Ctx c)
        {
            int from = t.Count, depth = 0;
            for (int k = 1; k < t.Count; k++)
            {
                if (t[k].IsOp("(")) depth++;
                else if (t[k].IsOp(")")) depth--;
                else if (depth == 0 && t[k].U == "FROM") { from = k; break; }
            }
            var targets = new List<string>();
            var sel = new List<Token> { t[0] };
            foreach (List<Token> item in SplitCommas(t, 1, from))
            {
                if (item.Count < 3 || item[0].K != TK.Var || !item[1].IsOp("="))
                    throw new SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
                if (targets.Count > 0) sel.Add(new Token { K = TK.Op, T = "," });
                targets.Add(item[0].T);
                sel.AddRange(item.Skip(2));
            }
            sel.AddRange(t.Skip(from));
            using (SqliteCommand cmd = Command(sel, c))
            using (SqliteDataReader rd = cmd.ExecuteReader())
                while (rd.Read())
                    for (int k = 0; k < targets.Count; k++)
                    {
                        object v = rd.GetValue(k);
                        c.Vars[targets[k]] = v is DBNull ? null : v;
                    }
        }

        // ---- stored procedures ----

        static string LastPart(string name)
        {
            string last = name.Split('.').Last().Trim();
            return last.StartsWith("[") && last.EndsWith("]") ? last.Substring(1, last.Length - 2) : last;
        }

        static string QualifiedName(List<Token> t, ref int i)
        {
            string name = null;
            while (i < t.Count && (t[i].K == TK.Word || t[i].K == TK.Quoted))
            {
                name = t[i++].T;
                if (i < t.Count && t[i].IsOp(".")) i++; else break;
            }
            if (name == null) throw new SqlError(102, "Incorrect syntax: a procedure name is expected.");
            return name;
        }

        void CreateProc(List<Token> t, string src)
        {
            int i = t[1].U == "OR" ? 4 : 2;
            string name = QualifiedName(t, ref i);
            int asAt = -1, depth = 0;
            for (int k = i; k < t.Count && asAt < 0; k++)
            {
                if (t[k].IsOp("(")) depth++;
                else if (t[k].IsOp(")")) depth--;
                else if (depth == 0 && t[k].U == "AS") asAt = k;
            }
            if (asAt < 0) throw new SqlError(102, "Incorrect syntax: CREATE PROCEDURE without AS.");
            string pars = asAt > i ? src.Substring(t[i].Pos, t[asAt].Pos - t[i].Pos) : "";
            string body = src.Substring(t[asAt].End);
            using (var cmd = Command("INSERT OR REPLACE INTO __procedures (name, params, body) VALUES (@n, @p, @b)", "n", name, "p", pars, "b", body))
                cmd.ExecuteNonQuery();
            Out.Done(DoneToken, 1, 0, 0);
        }

        void ExecCall(List<Token> t, Ctx c)
        {
            int i = 1;
            string resultVar = null;
            if (t.Count > 3 && t[1].K == TK.Var && t[2].IsOp("=")) { resultVar = t[1].T; i = 3; }
            string name = QualifiedName(t, ref i);
            var positional = new List<object>();
            var named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (List<Token> arg in SplitCommas(t, i, t.Count))
            {
                var a = arg;
                // OUTPUT is dropped, so a procedure's final parameter values never reach the
                // caller's variables. SQL Server writes them back.
                if (a.Last().U == "OUTPUT" || a.Last().U == "OUT") a = a.GetRange(0, a.Count - 1);
                if (a.Count > 2 && a[0].K == TK.Var && a[1].IsOp("=")) named[a[0].T] = Eval(a.GetRange(2, a.Count - 2), c);
                else positional.Add(Eval(a, c));
            }
            int ret = CallProc(name, positional, named);
            if (resultVar != null) c.Vars[resultVar] = ret;
        }

        int CallProc(string name, List<object> positional, Dictionary<string, object> named)
        {
            string canonical = null, pars = null, body = null;
            using (var cmd = Command("SELECT name, params, body FROM __procedures WHERE name = @n", "n", name))
            using (var rd = cmd.ExecuteReader())
                if (rd.Read()) { canonical = rd.GetString(0); pars = rd.GetString(1); body = rd.GetString(2); }
            if (canonical == null) throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            var ctx = new Ctx();
            List<Token> decl = Lexer.Lex(pars);
            if (decl.Count > 1 && decl[0].IsOp("(") && decl.Last().IsOp(")")) decl = decl.GetRange(1, decl.Count - 2);
            int index = 0;
            // A named argument that matches no declared parameter is silently ignored here, where
            // SQL Server rejects the call with an error.
            foreach (List<Token> p in SplitCommas(decl, 0, decl.Count))
            {
                string pn = p[0].T;
                int eq = p.FindIndex(x => x.IsOp("="));
                object v;
                if (named.TryGetValue(pn, out v)) { }
                else if (index < positional.Count) v = positional[index];
                else if (eq > 0)
                {
                    var def = p.GetRange(eq + 1, p.Count - eq - 1);
                    if (def.Last().U == "OUTPUT" || def.Last().U == "OUT") def.RemoveAt(def.Count - 1);
                    v = Eval(def, ctx);
                }
                else throw new SqlError(201, "Procedure or function '" + canonical + "' expects parameter '@" + pn + "', which was not supplied.");
                // The argument keeps its own type, where SQL Server converts it to the parameter's
                // declared type.
                ctx.Vars[pn] = v;
                index++;
            }
            ExecBody(body, ctx);
            return ctx.ReturnValue;
        }

        // ---- expressions and commands ----

        object Eval(List<Token> expr, Ctx c)
        {
            if (expr.Count == 1 && expr[0].K == TK.Var) return Lookup(expr[0].T, c);
            if (expr.Count == 1 && expr[0].K == TK.Str) return expr[0].T;
            var sel = new List<Token> { Token.W("SELECT") };
            sel.AddRange(expr);
            using (SqliteCommand cmd = Command(sel, c))
            {
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        bool EvalBool(List<Token> cond, Ctx c)
        {
            var sel = new List<Token> { Token.W("SELECT"), Token.W("CASE"), Token.W("WHEN") };
            sel.AddRange(cond);
            sel.AddRange(new[] { Token.W("THEN"), new Token { K = TK.Num, T = "1" }, Token.W("ELSE"), new Token { K = TK.Num, T = "0" }, Token.W("END") });
            using (SqliteCommand cmd = Command(sel, c))
                return Convert.ToInt64(cmd.ExecuteScalar()) == 1;
        }

        static object Lookup(string name, Ctx c)
        {
            object v;
            if (!c.Vars.TryGetValue(name, out v)) throw new SqlError(137, "Must declare the scalar variable \"@" + name + "\".");
            return v;
        }

        static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is DateTime) return ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is Guid) return v.ToString();
            if (v is decimal || v is float) return Convert.ToDouble(v);
            if (v is byte || v is short || v is int) return Convert.ToInt64(v);
            return v;
        }

        SqliteCommand Command(string sql, params object[] nameValues)
        {
            SqliteCommand cmd = db.CreateCommand();
            cmd.CommandText = sql;
            for (int k = 0; k < nameValues.Length; k += 2)
                cmd.Parameters.Add(new SqliteParameter("@" + nameValues[k], ToDb(nameValues[k + 1])));
            return cmd;
        }

        SqliteCommand Command(List<Token> t, Ctx c)
        {
            var names = new List<string>();
            string sql = Translate(t, c, names);
            var args = new List<object>();
            foreach (string n in names) { args.Add(n); args.Add(Lookup(n, c)); }
            return Command(sql, args.ToArray());
        }

        // ---- T-SQL to SQLite ----

        string Translate(List<Token> t, Ctx c, List<string> names)
        {
            var o = new List<string>();
            var limits = new List<KeyValuePair<int, string>>(); // paren depth of a TOP, its limit
            int depth = 0;
            for (int i = 0; i < t.Count; i++)
            {
                Token k = t[i];
                string u = k.U;
                bool call = i + 1 < t.Count && t[i + 1].IsOp("(");
                bool emptyCall = call && i + 2 < t.Count && t[i + 2].IsOp(")");
                if ((k.K == TK.Word || k.K == TK.Quoted) && k.T.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < t.Count && t[i + 1].IsOp(".")) { i++; continue; }
                if (u == "SYS" && i + 2 < t.Count && t[i + 1].IsOp(".") && SysViews.ContainsKey(t[i + 2].T)) { o.Add(SysViews[t[i + 2].T]); i += 2; continue; }
                if (u == "OBJECT_ID" && call)
                {
                    int close = Close(t, i + 1);
                    Token arg = t[i + 2];
                    object name = arg.K == TK.Var ? Lookup(arg.T, c) : arg.T;
                    // OBJECT_ID yields the stored name as a text literal here, where SQL Server
                    // returns an int object id. NULL tests and comparisons with the object_id of
                    // the sys views still match, because those views also use the name as
                    // object_id.
                    o.Add(ObjectName(Convert.ToString(name)));
                    i = close;
                    continue;
                }
                if ((u == "GETDATE" || u == "SYSDATETIME" || u == "CURRENT_TIMESTAMP") && (emptyCall || u == "CURRENT_TIMESTAMP"))
                {
                    o.Add(NowExpr);
                    if (emptyCall) i += 2;
                    continue;
                }
                if (u == "SCOPE_IDENTITY" && emptyCall) { o.Add("last_insert_rowid()"); i += 2; continue; }
                if (u == "NEWID" && emptyCall) { o.Add("lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))"); i += 2; continue; }
                if (k.K == TK.SysVar)
                {
                    string sv = k.T.ToUpperInvariant();
                    // @@ERROR is always 0 here, while SQL Server gives the error number of the
                    // previous statement. @@ROWCOUNT becomes changes(), which counts only rows
                    // changed by INSERT, UPDATE or DELETE, not rows returned by a SELECT as in SQL
                    // Server.
                    o.Add(sv == "IDENTITY" ? "last_insert_rowid()" : sv == "ROWCOUNT" ? "changes()" : sv == "TRANCOUNT" ? tranCount.ToString() : sv == "ERROR" ? "0" : null);
                    if (o.Last() == null) throw new SqlError(50000, "@@" + k.T + " is not supported by the stand-in.");
                    continue;
                }
                if (u == "ISNULL" && call) { o.Add("IFNULL"); continue; }
                // SQLite's LENGTH counts trailing spaces, so 'ab  ' gives 4 here, while SQL
                // Server's LEN ignores them and gives 2.
                if (u == "LEN" && call) { o.Add("LENGTH"); continue; }
                if (u == "TOP" && i > 0 && (t[i - 1].U == "SELECT" || t[i - 1].U == "DISTINCT"))
                {
                    int end = t[i + 1].IsOp("(") ? Close(t, i + 1) : i + 1;
                    var inner = t[i + 1].IsOp("(") ? t.GetRange(i + 2, end - i - 2) : t.GetRange(i + 1, 1);
                    limits.Add(new KeyValuePair<int, string>(depth, Translate(inner, c, names)));
                    i = end;
                    continue;
                }
                if (u == "DELETE" && i == 0 && i + 1 < t.Count && t[i + 1].U != "FROM") { o.Add("DELETE FROM"); continue; }
                if (k.IsOp("(") && i + 2 < t.Count && t[i + 1].U == "MAX" && t[i + 2].IsOp(")")) { i += 2; continue; }
                if (k.IsOp("(")) depth++;
                if (k.IsOp(")"))
                {
                    FlushLimits(o, limits, depth);
                    depth--;
                }
                if (k.K == TK.Var)
                {
                    string n = k.T.ToLowerInvariant();
                    if (!names.Contains(n)) names.Add(n);
                    o.Add("@" + n);
                    continue;
                }
                o.Add(Render(k));
            }
            FlushLimits(o, limits, 0);
            var sb = new StringBuilder();
            for (int k = 0; k < o.Count; k++)
            {
                if (k > 0 && o[k] != "." && o[k - 1] != "." && o[k] != "," && o[k] != ")" && o[k - 1] != "(") sb.Append(' ');
                sb.Append(o[k]);
            }
            return sb.ToString();
        }

        static void FlushLimits(List<string> o, List<KeyValuePair<int, string>> limits, int depth)
        {
            for (int k = limits.Count - 1; k >= 0; k--)
                if (limits[k].Key == depth) { o.Add("LIMIT " + limits[k].Value); limits.RemoveAt(k); }
        }

        static string Render(Token k)
        {
            switch (k.K)
            {
                case TK.Quoted: return TypeNames.Contains(k.T) ? k.T : "\"" + k.T.Replace("\"", "\"\"") + "\"";
                case TK.Str: return "'" + k.T.Replace("'", "''") + "'";
                case TK.Hex: return "X'" + (k.T.Length % 2 == 1 ? "0" : "") + k.T + "'";
                default: return k.T;
            }
        }

        // OBJECT_ID('[dbo].[Name]'): the stored name of the table, view or procedure as a literal, or NULL.
        string ObjectName(string name)
        {
            string n = LastPart(name ?? "");
            using (var cmd = Command("SELECT name FROM sqlite_master WHERE name = @n COLLATE NOCASE AND type IN ('table', 'view') " +
                                     "UNION ALL SELECT name FROM __procedures WHERE name = @n", "n", n))
            {
                object v = cmd.ExecuteScalar();
                return v == null || v is DBNull ? "NULL" : "'" + v.ToString().Replace("'", "''") + "'";
            }
        }

        static int Close(List<Token> t, int open)
        {
            int depth = 0;
            for (int k = open; k < t.Count; k++)
            {
                if (t[k].IsOp("(")) depth++;
                else if (t[k].IsOp(")") && --depth == 0) return k;
            }
            throw new SqlError(102, "Incorrect syntax: missing ')'.");
        }

        static List<List<Token>> SplitCommas(List<Token> t, int from, int to)
        {
            var parts = new List<List<Token>>();
            var cur = new List<Token>();
            int depth = 0;
            for (int k = from; k < to; k++)
            {
                if (t[k].IsOp("(")) depth++;
                else if (t[k].IsOp(")")) depth--;
                else if (depth == 0 && t[k].IsOp(",")) { parts.Add(cur); cur = new List<Token>(); continue; }
                cur.Add(t[k]);
            }
            if (cur.Count > 0) parts.Add(cur);
            if (parts.Any(p => p.Count == 0)) throw new SqlError(102, "Incorrect syntax near ','.");
            return parts;
        }

        // Drops SQL Server storage clauses: CLUSTERED, WITH (...), ON [PRIMARY], TEXTIMAGE_ON [...].
        static List<Token> CleanDdl(List<Token> l)
        {
            var r = new List<Token>();
            for (int k = 0; k < l.Count; k++)
            {
                string u = l[k].U;
                if (u == "CLUSTERED" || u == "NONCLUSTERED") continue;
                if (u == "WITH" && k + 1 < l.Count && l[k + 1].IsOp("(")) { k = Close(l, k + 1); continue; }
                if (u == "TEXTIMAGE_ON" || (u == "ON" && k + 1 < l.Count && l[k + 1].T.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase))) { k++; continue; }
                r.Add(l[k]);
            }
            return r;
        }

        // CREATE TABLE: an IDENTITY column becomes INTEGER PRIMARY KEY AUTOINCREMENT; other types stay as declared.
        static List<Token> CreateTable(List<Token> t)
        {
            t = CleanDdl(t);
            int open = t.FindIndex(x => x.IsOp("("));
            if (open < 0) return t;
            int close = Close(t, open);
            List<List<Token>> items = SplitCommas(t, open + 1, close);
            string identity = null;
            foreach (List<Token> item in items)
            {
                int id = item.FindIndex(x => x.U == "IDENTITY");
                if (id < 1) continue;
                int after = id + 1 < item.Count && item[id + 1].IsOp("(") ? Close(item, id + 1) + 1 : id + 1;
                item.RemoveRange(id, after - id);
                int typeEnd = item.Count > 2 && item[2].IsOp("(") ? Close(item, 2) + 1 : 2;
                item.RemoveRange(1, typeEnd - 1);
                item.Insert(1, Token.W("INTEGER"));
                int key = item.FindIndex(x => x.U == "KEY");
                if (key > 0 && item[key - 1].U == "PRIMARY") item.Insert(key + 1, Token.W("AUTOINCREMENT"));
                else { item.AddRange(new[] { Token.W("PRIMARY"), Token.W("KEY"), Token.W("AUTOINCREMENT") }); identity = item[0].T; }
            }
            if (identity != null)
                items.RemoveAll(item =>
                {
                    int p = item.FindIndex(x => x.U == "PRIMARY");
                    if (p < 0 || (item[0].U != "PRIMARY" && item[0].U != "CONSTRAINT") || p + 2 >= item.Count || !item[p + 2].IsOp("(")) return false;
                    var cols = item.Skip(p + 3).Where(x => !x.IsOp(")") && x.U != "ASC" && x.U != "DESC").ToList();
                    return cols.Count == 1 && cols[0].T.Equals(identity, StringComparison.OrdinalIgnoreCase);
                });
            var r = t.GetRange(0, open + 1);
            for (int k = 0; k < items.Count; k++)
            {
                if (k > 0) r.Add(new Token { K = TK.Op, T = "," });
                r.AddRange(items[k]);
            }
            r.Add(new Token { K = TK.Op, T = ")" });
            return r;
        }
    }
}
