using System;

namespace DalvaFen
{
    /// <summary>
    /// Les formats SQL de StringSQL écrits sur la valeur elle-même (date.FormatSQLDate(), codes.GenerationINCote()).
    /// </summary>
    public static class StringSQLExtension
    {
        public static string FormatSQLDate(this DateTime date)
        {
            return StringSQL.FormatSQLDate(date);
        }
        public static string FormatSQLDateTime(this DateTime date)
        {
            return StringSQL.FormatSQLDateTime(date);
        }
        public static string GenerationINCote(this System.Collections.Generic.IEnumerable<string> ListNo_Interne)
        {
            return StringSQL.GenerationINCote(ListNo_Interne);
        }
    }
}
