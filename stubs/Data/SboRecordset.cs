// Stand-in for the maker's framework's recordsets (Fensanix.Foundation.Data.Sbo): runs SQL on the
// stand-in company database and reads its rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    public interface ISboRecordset : IDisposable
    {
        bool EoF { get; }
        int RecordCount { get; }
        object this[string columnName] { get; }
        T GetTypedValue<T>(string columnName);
        void MoveNext();
    }

    internal class SboRecordset : ISboRecordset
    {
        private readonly Dictionary<string, int> m_columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly List<object[]> m_rows = new List<object[]>();
        private int m_position;

        internal SboRecordset(System.Data.IDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (!m_columns.ContainsKey(reader.GetName(i)))
                {
                    m_columns.Add(reader.GetName(i), i);
                }
            }
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                m_rows.Add(row);
            }
        }

        public bool EoF
        {
            get { return m_position >= m_rows.Count; }
        }

        public int RecordCount
        {
            get { return m_rows.Count; }
        }

        public object this[string columnName]
        {
            get { return m_rows[m_position][m_columns[columnName]]; }
        }

        public T GetTypedValue<T>(string columnName)
        {
            object value = this[columnName];
            if (value is DBNull)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public void MoveNext()
        {
            m_position++;
        }

        /// <summary>
        /// A field of a row; a row past the last one is a new record, whose fields are empty.
        /// </summary>
        internal object GetValue(int fieldIndex, int rowIndex)
        {
            return rowIndex < m_rows.Count ? m_rows[rowIndex][fieldIndex] : DBNull.Value;
        }

        public void Dispose()
        {
        }
    }
}

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    public static class SboRecordsetHelper
    {
        // A keyword that starts a statement of a batch, and an UPDATE's table-qualified SET target.
        private static readonly Regex s_statementStart = new Regex(@"\G(UPDATE|INSERT|DELETE)\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_qualifiedSetTarget = new Regex(@"(\bSET\s+|,\s*)""[^""]*""\.(?=""[^""]*""\s*=)", RegexOptions.IgnoreCase);

        public static ISboRecordset RunQuery(ILog log, string query, PmxDbConnection conn)
        {
            log.Debug(query, null);
            using (var command = conn.CreateCommand(query))
            using (var reader = command.ExecuteReader())
            {
                return new SboRecordset(reader);
            }
        }

        /// <summary>
        /// The host's database server takes several statements in one string and a
        /// table-qualified column as an UPDATE's SET target; SQLite takes neither, so a batch runs
        /// one statement at a time and its SET targets lose their table name.
        /// </summary>
        public static void RunQueryNoReturn(ILog log, string query, PmxDbConnection conn)
        {
            foreach (string statement in SplitStatements(query))
            {
                log.Debug(statement, null);
                using (var command = conn.CreateCommand(s_qualifiedSetTarget.Replace(statement, "$1")))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        private static List<string> SplitStatements(string batch)
        {
            var statements = new List<string>();
            char quote = '\0';
            int start = 0;
            for (int i = 0; i < batch.Length; i++)
            {
                char c = batch[i];
                if (quote != '\0')
                {
                    quote = c == quote ? '\0' : quote;
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (i > start && !char.IsLetterOrDigit(batch[i - 1]) && batch[i - 1] != '_' && s_statementStart.IsMatch(batch, i))
                {
                    statements.Add(batch.Substring(start, i - start));
                    start = i;
                }
            }
            statements.Add(batch.Substring(start));
            return statements;
        }
    }
}
