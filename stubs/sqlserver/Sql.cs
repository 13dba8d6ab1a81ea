// SQL Server stand-in for this project (own code, not SQL Server).
// T-SQL tokens and statement structure: a small lexer and a parser for statement lists, IF/ELSE,
// BEGIN...END blocks and CREATE PROCEDURE.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    enum TK { Word, Quoted, Str, Num, Hex, Var, SysVar, Op }

    class Token
    {
        public TK K;
        public string T;       // text: identifier, string content, variable name without @
        public int Pos, End;   // position in the source text

        public string U { get { return K == TK.Word ? T.ToUpperInvariant() : null; } }
        public bool IsOp(string op) { return K == TK.Op && T == op; }
        public static Token W(string word) { return new Token { K = TK.Word, T = word }; }
        public override string ToString() { return T; }
    }

    class Stmt
    {
        public string Kind = "simple";   // simple, if, block, proc
        public List<Token> T;            // simple, proc
        public List<Token> Cond;         // if
        public Stmt Then, Else;          // if
        public List<Stmt> Body;          // block
        public string Src;               // proc: the batch text
    }

    static class Lexer
    {
        public static List<Token> Lex(string s)
        {
            var list = new List<Token>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                int st = i;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
                TK k;
                string text;
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                // Double quotes always delimit an identifier here. SQL Server does that only with
                // QUOTED_IDENTIFIER ON and reads them as string literals when it is OFF.
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c;
                    var sb = new StringBuilder();
                    // A literal or identifier that is never closed takes the rest of the text
                    // without an error, unlike SQL Server, which rejects the batch with an
                    // unclosed quotation mark error.
                    for (i++; i < n; i++)
                    {
                        if (s[i] == close)
                        {
                            if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i++; continue; }
                            i++;
                            break;
                        }
                        sb.Append(s[i]);
                    }
                    k = c == '\'' ? TK.Str : TK.Quoted;
                    text = sb.ToString();
                }
                else if (c == '@')
                {
                    i++;
                    k = TK.Var;
                    if (i < n && s[i] == '@') { i++; k = TK.SysVar; }
                    int b = i;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    text = s.Substring(b, i - b);
                }
                else if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    i += 2;
                    while (i < n && Uri.IsHexDigit(s[i])) i++;
                    k = TK.Hex;
                    text = s.Substring(st + 2, i - st - 2);
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E'))
                    {
                        i++;
                        if (i < n && (s[i] == '+' || s[i] == '-')) i++;
                        while (i < n && char.IsDigit(s[i])) i++;
                    }
                    k = TK.Num;
                    text = s.Substring(st, i - st);
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    k = TK.Word;
                    text = s.Substring(st, i - st);
                }
                else
                {
                    string two = i + 1 < n ? s.Substring(i, 2) : "";
                    k = TK.Op;
                    text = two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" ? two : c.ToString();
                    i += text.Length;
                }
                list.Add(new Token { K = k, T = text, Pos = st, End = i });
            }
            return list;
        }
    }

    class Parser
    {
        static readonly HashSet<string> StartWords = new HashSet<string> {
            "SELECT", "INSERT", "UPDATE", "DELETE", "IF", "EXEC", "EXECUTE", "SET", "DECLARE", "CREATE", "ALTER",
            "DROP", "BEGIN", "COMMIT", "ROLLBACK", "RETURN", "PRINT", "USE", "TRUNCATE", "WHILE" };

        List<Token> t;
        int i;
        string src;

        public static List<Stmt> Parse(string src)
        {
            var p = new Parser { t = Lexer.Lex(src), src = src };
            var list = new List<Stmt>();
            while (true)
            {
                Stmt s = p.Statement();
                if (s == null) return list;
                list.Add(s);
            }
        }

        string Word(int k) { return k < t.Count ? t[k].U : null; }

        Stmt Statement()
        {
            while (i < t.Count && t[i].IsOp(";")) i++;
            if (i >= t.Count) return null;
            string u = t[i].U;
            if (u == "IF")
            {
                int st = ++i, depth = 0;
                for (; i < t.Count; i++)
                {
                    if (t[i].IsOp("(")) depth++;
                    else if (t[i].IsOp(")")) depth--;
                    else if (depth == 0 && i > st && t[i].U != null && StartWords.Contains(t[i].U)) break;
                }
                var s = new Stmt { Kind = "if", Cond = t.GetRange(st, i - st), Then = Statement() };
                if (s.Then == null) throw new SqlError(102, "Incorrect syntax near the end of the IF statement.");
                while (i < t.Count && t[i].IsOp(";") && Word(i + 1) == "ELSE") i++;
                if (Word(i) == "ELSE") { i++; s.Else = Statement(); }
                return s;
            }
            if (u == "BEGIN" && Word(i + 1) != "TRAN" && Word(i + 1) != "TRANSACTION")
            {
                i++;
                var s = new Stmt { Kind = "block", Body = new List<Stmt>() };
                while (true)
                {
                    while (i < t.Count && t[i].IsOp(";")) i++;
                    if (i >= t.Count) throw new SqlError(102, "Missing END of a BEGIN block.");
                    if (Word(i) == "END") { i++; return s; }
                    s.Body.Add(Statement());
                }
            }
            if ((u == "CREATE" || u == "ALTER") && (Word(i + 1) == "PROC" || Word(i + 1) == "PROCEDURE" ||
                (Word(i + 1) == "OR" && (Word(i + 3) == "PROC" || Word(i + 3) == "PROCEDURE"))))
            {
                var s = new Stmt { Kind = "proc", T = t.GetRange(i, t.Count - i), Src = src };
                i = t.Count;
                return s;
            }
            return Simple();
        }

        // A plain statement ends at ';', at END/ELSE of an enclosing construct, or where the next statement begins.
        Stmt Simple()
        {
            int st = i, depth = 0, caseDepth = 0;
            string first = t[i].U;
            bool seenSet = first == "SET", seenSelect = first == "SELECT", seenValues = false;
            for (i++; i < t.Count; i++)
            {
                Token k = t[i];
                if (k.IsOp("(")) { depth++; continue; }
                if (k.IsOp(")")) { depth--; continue; }
                if (depth > 0) continue;
                if (k.IsOp(";")) { var s = new Stmt { T = t.GetRange(st, i - st) }; i++; return s; }
                string w = k.U;
                if (w == null) continue;
                if (w == "CASE") caseDepth++;
                else if (w == "END") { if (caseDepth == 0) break; caseDepth--; }
                else if (w == "ELSE" && caseDepth == 0) break;
                else if (StartWords.Contains(w) && !Continues(w, first, t[i - 1].U, seenSet, seenSelect, seenValues)) break;
                if (w == "SET") seenSet = true;
                if (w == "SELECT") seenSelect = true;
                if (w == "VALUES") seenValues = true;
            }
            return new Stmt { T = t.GetRange(st, i - st) };
        }

        static bool Continues(string w, string first, string prev, bool seenSet, bool seenSelect, bool seenValues)
        {
            switch (w)
            {
                case "SELECT":
                    return prev == "UNION" || prev == "ALL" || prev == "EXCEPT" || prev == "INTERSECT" ||
                           (first == "INSERT" && !seenSelect && !seenValues);
                case "SET": return (first == "UPDATE" && !seenSet) || first == "ALTER";
                case "DELETE": case "UPDATE": return prev == "ON";
                case "IF": return first == "DROP" || first == "CREATE";
                case "EXEC": case "EXECUTE": return first == "INSERT";
                case "DROP": case "ALTER": return first == "ALTER";
                default: return false;
            }
        }
    }
}
