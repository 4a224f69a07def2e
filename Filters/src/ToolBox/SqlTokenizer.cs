/*
 * Splits a SQL text into a flat list of tokens, dropping blank space. Each quoted string and each
 * whole parenthesised group, nested groups included, stays a single token.
 */
using System;
using System.Collections.Generic;

namespace Filters.ToolBox
{
    internal static class SqlTokenizer
    {
        /// <summary>
        /// Mots, chaînes et groupes entre parenthèses (un seul jeton chacun), virgules et symboles.
        /// </summary>
        public static List<string> Tokenize(string Query)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < Query.Length)
            {
                char c = Query[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                int start = i;
                if (c == '(')
                {
                    // Depth counts open parentheses. A quote inside the group skips ahead to its
                    // closing quote, so parentheses inside string literals don't count. An
                    // unbalanced group runs to the end of the text.
                    int depth = 0;
                    for (; i < Query.Length; i++)
                    {
                        if (Query[i] == '\'') { i++; while (i < Query.Length && Query[i] != '\'') i++; continue; }
                        if (Query[i] == '(') depth++;
                        else if (Query[i] == ')' && --depth == 0) { i++; break; }
                    }
                }
                else if (c == '\'')
                {
                    i++;
                    while (i < Query.Length && Query[i] != '\'') i++;
                    i++;
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '"' || c == '.')
                {
                    while (i < Query.Length && (char.IsLetterOrDigit(Query[i]) || Query[i] == '_' || Query[i] == '"' || Query[i] == '.')) i++;
                }
                else
                    i++;
                // The Math.Min clamp is needed because an unterminated quote leaves i one past the
                // end. Any other character, such as ',' or '=', is a token of its own, so "<="
                // gives "<" then "=".
                tokens.Add(Query.Substring(start, Math.Min(i, Query.Length) - start));
            }
            return tokens;
        }
    }
}
