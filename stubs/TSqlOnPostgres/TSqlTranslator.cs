// Stand-in for SQL Server: rewrites the T-SQL forms that the module's SQL uses into PostgreSQL.
// Handled: N'...' literals, [bracketed] names, ISNULL( -> COALESCE(, GETDATE() -> LOCALTIMESTAMP,
// SELECT TOP n / TOP (n) -> LIMIT n, a number run into a keyword (5AND) -> 5 AND, and IF [NOT] EXISTS (...) stmt [ELSE stmt] (also with BEGIN ... END)
// -> a DO block, or, when each branch is one SELECT, one query of the rows of the branch that holds. Anything else passes through as written.
using System;
using System.Collections.Generic;
using System.Text;

namespace TSqlOnPostgres
{
    public static class TSqlTranslator
    {
        private enum Kind { Ws, Comment, Word, Num, Str, Ident, Sym }

        private class Token
        {
            public Kind Kind;
            public string Text;
            public Token(Kind k, string t) { Kind = k; Text = t; }
            public bool Is(string sWord) { return Kind == Kind.Word && string.Equals(Text, sWord, StringComparison.OrdinalIgnoreCase); }
            public bool IsSym(string s) { return Kind == Kind.Sym && Text == s; }
        }

        public static string Translate(string sSql)
        {
            if (string.IsNullOrEmpty(sSql)) return sSql;
            List<Token> oTokens = Lex(sSql);
            Rewrite(oTokens);
            StringBuilder sb = new StringBuilder();
            Statements(oTokens, 0, oTokens.Count, sb);
            return sb.ToString();
        }

        private static List<Token> Lex(string s)
        {
            List<Token> l = new List<Token>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c))
                {
                    while (j < s.Length && char.IsWhiteSpace(s[j])) j++;
                    l.Add(new Token(Kind.Ws, s.Substring(i, j - i)));
                }
                else if (c == '-' && j < s.Length && s[j] == '-')
                {
                    while (j < s.Length && s[j] != '\n') j++;
                    l.Add(new Token(Kind.Comment, s.Substring(i, j - i)));
                }
                else if (c == '/' && j < s.Length && s[j] == '*')
                {
                    int e = s.IndexOf("*/", j + 1, StringComparison.Ordinal);
                    j = e < 0 ? s.Length : e + 2;
                    l.Add(new Token(Kind.Comment, s.Substring(i, j - i)));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && j < s.Length && s[j] == '\''))
                {
                    int k = c == '\'' ? i : i + 1;
                    j = k + 1;
                    while (j < s.Length)
                    {
                        if (s[j] == '\'')
                        {
                            if (j + 1 < s.Length && s[j + 1] == '\'') { j += 2; continue; }
                            j++;
                            break;
                        }
                        j++;
                    }
                    // N'...' becomes '...': PostgreSQL text is Unicode already.
                    l.Add(new Token(Kind.Str, s.Substring(k, j - k)));
                }
                else if (c == '[')
                {
                    int e = s.IndexOf(']', j);
                    j = e < 0 ? s.Length : e + 1;
                    string sName = s.Substring(i + 1, Math.Max(0, j - i - 2));
                    // [NAME] -> NAME, unquoted so that it folds like the rest; a name with spaces keeps double quotes.
                    l.Add(sName.IndexOf(' ') < 0 ? new Token(Kind.Word, sName) : new Token(Kind.Ident, "\"" + sName + "\""));
                }
                else if (c == '"')
                {
                    int e = s.IndexOf('"', j);
                    j = e < 0 ? s.Length : e + 1;
                    l.Add(new Token(Kind.Ident, s.Substring(i, j - i)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '#' || s[j] == '$')) j++;
                    l.Add(new Token(Kind.Word, s.Substring(i, j - i)));
                }
                else if (char.IsDigit(c))
                {
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    l.Add(new Token(Kind.Num, s.Substring(i, j - i)));
                    // T-SQL reads "5AND" as "5 AND"; PostgreSQL wants the space.
                    if (j < s.Length && char.IsLetter(s[j])) l.Add(new Token(Kind.Ws, " "));
                }
                else
                {
                    l.Add(new Token(Kind.Sym, c.ToString()));
                }
                i = j;
            }
            return l;
        }

        private static int Next(List<Token> l, int i)
        {
            i++;
            while (i < l.Count && (l[i].Kind == Kind.Ws || l[i].Kind == Kind.Comment)) i++;
            return i;
        }

        private static int Prev(List<Token> l, int i)
        {
            i--;
            while (i >= 0 && (l[i].Kind == Kind.Ws || l[i].Kind == Kind.Comment)) i--;
            return i;
        }

        // Function names and TOP, in place.
        private static void Rewrite(List<Token> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                int n = Next(l, i);
                if (l[i].Is("ISNULL") && n < l.Count && l[n].IsSym("("))
                {
                    l[i].Text = "COALESCE";
                }
                else if (l[i].Is("GETDATE") && n < l.Count && l[n].IsSym("("))
                {
                    int n2 = Next(l, n);
                    if (n2 < l.Count && l[n2].IsSym(")"))
                    {
                        l[i].Text = "LOCALTIMESTAMP";
                        l.RemoveRange(i + 1, n2 - i);
                    }
                }
                else if (l[i].Is("TOP") && n < l.Count)
                {
                    int p = Prev(l, i);
                    if (p >= 0 && l[p].Is("DISTINCT")) p = Prev(l, p);
                    if (p < 0 || !l[p].Is("SELECT")) continue;
                    string sCount;
                    int iLast;
                    if (l[n].Kind == Kind.Num) { sCount = l[n].Text; iLast = n; }
                    else if (l[n].IsSym("("))
                    {
                        int n2 = Next(l, n), n3 = Next(l, n2);
                        if (n3 >= l.Count || !l[n3].IsSym(")")) continue;
                        sCount = l[n2].Text;
                        iLast = n3;
                    }
                    else continue;
                    l.RemoveRange(i, iLast - i + 1);
                    // The LIMIT goes where this query ends: its closing parenthesis, a ';', an ELSE at its level, or the end.
                    int iDepth = 0, k = i;
                    for (; k < l.Count; k++)
                    {
                        if (l[k].IsSym("(")) iDepth++;
                        else if (l[k].IsSym(")")) { if (iDepth == 0) break; iDepth--; }
                        else if (iDepth == 0 && (l[k].IsSym(";") || l[k].Is("ELSE") || l[k].Is("UNION"))) break;
                    }
                    while (k > i && (l[k - 1].Kind == Kind.Ws || l[k - 1].Kind == Kind.Comment)) k--;
                    l.Insert(k, new Token(Kind.Word, " LIMIT " + sCount));
                }
            }
        }

        // Writes the statements of l[from, to) to sb, turning each IF into a DO block.
        private static void Statements(List<Token> l, int from, int to, StringBuilder sb)
        {
            int i = from;
            bool bStart = true;
            while (i < to)
            {
                Token t = l[i];
                if (bStart && t.Is("IF"))
                {
                    int iAfter = SelectIf(l, i, to, sb);
                    if (iAfter > 0) { i = iAfter; continue; }
                    sb.Append("DO $tsql$ BEGIN ");
                    i = IfBlock(l, i, to, sb);
                    sb.Append(" END $tsql$");
                    continue;
                }
                if (t.Kind != Kind.Ws && t.Kind != Kind.Comment) bStart = t.IsSym(";");
                sb.Append(t.Text);
                i++;
            }
        }

        // l[i] is IF. When each branch is one SELECT, writes the query that returns the rows of the branch that the condition picks
        // and returns the index after it; else writes nothing and returns -1.
        private static int SelectIf(List<Token> l, int i, int to, StringBuilder sb)
        {
            StringBuilder sbCond = new StringBuilder(), sbThen = new StringBuilder(), sbElse = new StringBuilder();
            int k = i + 1, iDepth = 0;
            for (; k < to && !(iDepth == 0 && IsStatementStart(l[k])); k++)
            {
                if (l[k].IsSym("(")) iDepth++;
                else if (l[k].IsSym(")")) iDepth--;
                sbCond.Append(l[k].Text);
            }
            if (k >= to || !l[k].Is("SELECT")) return -1;
            k = Query(l, k, to, sbThen);
            int n = Next(l, k - 1);
            bool bElse = n < to && l[n].Is("ELSE");
            if (bElse)
            {
                int m = Next(l, n);
                if (m >= to || !l[m].Is("SELECT")) return -1;
                k = Query(l, m, to, sbElse);
            }
            sb.Append("SELECT * FROM (").Append(sbThen).Append(") AS tsql_then WHERE").Append(sbCond);
            if (bElse) sb.Append(" UNION ALL SELECT * FROM (").Append(sbElse).Append(") AS tsql_else WHERE NOT (").Append(sbCond).Append(")");
            return k;
        }

        // Copies one query from l[i] up to a ';' or an ELSE at its level; returns the index of that token, or after the ';'.
        private static int Query(List<Token> l, int i, int to, StringBuilder sb)
        {
            int iDepth = 0;
            for (; i < to; i++)
            {
                if (l[i].IsSym("(")) iDepth++;
                else if (l[i].IsSym(")")) iDepth--;
                else if (iDepth == 0 && (l[i].IsSym(";") || l[i].Is("ELSE"))) break;
                sb.Append(l[i].Text);
            }
            return i < to && l[i].IsSym(";") ? i + 1 : i;
        }

        // l[i] is IF. Writes "IF cond THEN ...; [ELSE ...;] END IF;" and returns the index after the construct.
        private static int IfBlock(List<Token> l, int i, int to, StringBuilder sb)
        {
            sb.Append("IF");
            i++;
            int iDepth = 0;
            // The condition runs up to the first statement keyword outside parentheses.
            for (; i < to; i++)
            {
                if (l[i].IsSym("(")) iDepth++;
                else if (l[i].IsSym(")")) iDepth--;
                else if (iDepth == 0 && IsStatementStart(l[i])) break;
                sb.Append(l[i].Text);
            }
            sb.Append(" THEN ");
            i = Branch(l, i, to, sb);
            int n = Next(l, i - 1);
            if (n < to && l[n].Is("ELSE"))
            {
                sb.Append(" ELSE ");
                i = Branch(l, Next(l, n), to, sb);
            }
            sb.Append(" END IF;");
            return i;
        }

        private static bool IsStatementStart(Token t)
        {
            return t.Is("INSERT") || t.Is("UPDATE") || t.Is("DELETE") || t.Is("SELECT") || t.Is("BEGIN") || t.Is("IF") || t.Is("RETURN");
        }

        // One statement (or a BEGIN ... END block, or a nested IF) from l[i]; returns the index after it.
        private static int Branch(List<Token> l, int i, int to, StringBuilder sb)
        {
            if (i >= to) return i;
            if (l[i].Is("IF")) return IfBlock(l, i, to, sb);
            if (l[i].Is("BEGIN"))
            {
                int iLevel = 0, k = i;
                for (; k < to; k++)
                {
                    if (l[k].Is("BEGIN") || l[k].Is("CASE")) iLevel++;
                    else if (l[k].Is("END") && --iLevel == 0) break;
                }
                StringBuilder sbInner = new StringBuilder();
                Statements(l, Next(l, i), k, sbInner);
                string sInner = sbInner.ToString().TrimEnd();
                sb.Append(sInner);
                if (!sInner.EndsWith(";")) sb.Append(";");
                return Math.Min(k + 1, to);
            }
            int iDepth = 0, j = i;
            for (; j < to; j++)
            {
                if (l[j].IsSym("(")) iDepth++;
                else if (l[j].IsSym(")")) iDepth--;
                else if (iDepth == 0 && (l[j].IsSym(";") || l[j].Is("ELSE"))) break;
                sb.Append(l[j].Text);
            }
            sb.Append(";");
            if (j < to && l[j].IsSym(";")) j++;
            return j;
        }
    }
}
