/*
 * Replaces braces with square brackets and turns CR and LF into literal escapes.
 */
using System;

namespace logger
{
    public static class StringAudit
    {
        public static string FormatAuditNF(this string str)
        {
            return str.Replace('{', '[').Replace('}', ']').Replace("\n", "\\n").Replace("\r", "\\r");
        }
    }
}
