// Stand-in for the maker's framework's database connections (Fensanix.Foundation.Data.Sbo): a
// connection to the company database, here a SQLite file opened through Mono.Data.Sqlite.
using System;
using System.Globalization;
using System.Transactions;
using Mono.Data.Sqlite;

namespace Fensanix.Foundation.Data.Sbo
{
    public enum PmxDbConnectionType
    {
        Default
    }

    public class PmxDbConnection : IDisposable
    {
        private readonly SqliteConnection m_connection;
        private Transaction m_enlistedIn;

        public PmxDbConnection(string databaseFile)
        {
            m_connection = new SqliteConnection("Data Source=" + databaseFile + ";Enlist=false");
            m_connection.Open();
        }

        public CultureInfo DbCultureInfo
        {
            get { return CultureInfo.InvariantCulture; }
        }

        public static TransactionScope GetNewTransactionScope()
        {
            return new TransactionScope();
        }

        /// <summary>
        /// A command with its values bound as @p0, @p1, …; the connection takes part in the
        /// ambient transaction first, so an uncompleted scope rolls the statement back.
        /// </summary>
        internal SqliteCommand CreateCommand(string sql, params object[] values)
        {
            Transaction current = Transaction.Current;
            if (current != null && !current.Equals(m_enlistedIn))
            {
                m_connection.EnlistTransaction(current);
                m_enlistedIn = current;
                current.TransactionCompleted += (sender, e) => m_enlistedIn = null;
            }

            SqliteCommand command = m_connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Closing a connection that takes part in an open transaction would break its commit, so
        /// it is closed once that transaction completes.
        /// </summary>
        public void Dispose()
        {
            Transaction enlistedIn = m_enlistedIn;
            if (enlistedIn != null && enlistedIn.TransactionInformation.Status == TransactionStatus.Active)
            {
                enlistedIn.TransactionCompleted += (sender, e) => m_connection.Dispose();
            }
            else
            {
                m_connection.Dispose();
            }
        }
    }

    /// <summary>
    /// The connection that the interfacing service hands to an import.
    /// </summary>
    public class SboConnection : PmxDbConnection
    {
        public SboConnection(string databaseFile) : base(databaseFile) { }
    }

    public class PmxDbConnectionMgr
    {
        public static readonly PmxDbConnectionMgr GI = new PmxDbConnectionMgr();

        /// <summary>
        /// The company database file, set by the program that starts the add-on or the interface.
        /// </summary>
        public string DatabaseFile { get; set; }

        public PmxDbConnection GetOpenDbConnection(PmxDbConnectionType connectionType)
        {
            return new PmxDbConnection(DatabaseFile);
        }
    }
}
