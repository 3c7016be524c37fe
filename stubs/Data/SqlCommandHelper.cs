// Stand-in for the maker's framework's SQL text helper (Fensanix.Foundation.Data.SqlClient),
// writing identifiers and literals as the stand-in company database (SQLite) reads them.
using System;
using System.Globalization;

namespace Fensanix.Foundation.Data.SqlClient
{
    public static class SqlCommandHelper
    {
        public static string EscapeTableName(string tableName)
        {
            return EscapeColumnName(tableName);
        }

        public static string EscapeTableColumnName(string tableName, string columnName)
        {
            return EscapeTableName(tableName) + "." + EscapeColumnName(columnName);
        }

        public static string EscapeColumnName(string columnName)
        {
            return "\"" + columnName.Replace("\"", "\"\"") + "\"";
        }

        public static string FormatAndEscapeColumnValue(object value, CultureInfo cultureInfo)
        {
            if (value is string)
            {
                return "'" + ((string)value).Replace("'", "''") + "'";
            }
            if (value is DateTime)
            {
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            }
            return Convert.ToString(value, cultureInfo);
        }
    }
}
