using System;

namespace DalvaFen
{
    /// <summary>
    /// Les formats SQL de StringSQL écrits sur la date elle-même (date.FormatSQLDate()).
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
    }
}
