/*
 * Gives each test its own SQLite company database in a new temporary folder, built from the schema
 * and the example's sample rows, with helpers to run SQL, read rows back as pipe-joined strings
 * and run the host program in-process. Run swaps the process-wide console writers around
 * Program.Main to capture what it prints, which is why test parallelization is turned off for the
 * assembly. The root folder holding stubs/schema.sql is found once, searching upwards from the
 * test binaries' folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telrofen.Tests
{
    /// <summary>
    /// A company database made from the schema and the example's sample rows, in a folder of its
    /// own, on which the tests run the start command as a user would.
    /// </summary>
    public sealed class CompanyDatabase
    {
        /// <summary>
        /// Static, so the upward search runs once rather than for every database.
        /// </summary>
        private static readonly string s_root = FindRoot();

        public CompanyDatabase()
        {
            // A new GUID per instance keeps each database apart, so no test sees rows that another
            // one wrote.
            Folder = Path.Combine(Path.GetTempPath(), "telrofen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File = Path.Combine(Folder, "company.db");
            // The schema must run first, since the sample rows are inserted into its tables.
            Execute(System.IO.File.ReadAllText(Path.Combine(s_root, "stubs", "schema.sql")));
            Execute(System.IO.File.ReadAllText(Path.Combine(s_root, "examples", "TelrofenHost", "sample.sql")));
        }

        public string Folder { get; }
        public string File { get; }
        public string Errors { get; private set; }

        public static string Example(string name)
        {
            return Path.Combine(s_root, "examples", "TelrofenHost", name);
        }

        public void Execute(string sql)
        {
            using (var connection = Open())
            using (var command = new SqliteCommand(sql, connection))
            {
                // The whole text runs as one command, so a script or a string of several
                // statements separated by semicolons executes in one call.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The rows, each as its values joined by '|'.
        /// </summary>
        public List<string> Query(string sql)
        {
            var rows = new List<string>();
            using (var connection = Open())
            using (var command = new SqliteCommand(sql, connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var values = new string[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A NULL field gives an empty string, so it shows as nothing between the
                        // pipes, as in "1|"; the invariant culture writes 12.5 with a dot.
                        values[i] = Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    rows.Add(string.Join("|", values));
                }
            }
            return rows;
        }

        /// <summary>
        /// Runs TelrofenHost.exe with the company database as its second argument and returns
        /// what it prints; what it logs is kept in Errors.
        /// </summary>
        public string Run(string command, params string[] args)
        {
            // The database file always comes second, right after the command, and the caller's
            // arguments follow it.
            var arguments = new List<string> { command, File };
            arguments.AddRange(args);
            TextWriter output = Console.Out, error = Console.Error;
            var outWriter = new StringWriter();
            var errorWriter = new StringWriter();
            Console.SetOut(outWriter);
            Console.SetError(errorWriter);
            try
            {
                // Main must return 0, so a run that reports a failure in its output still passes
                // through here.
                Assert.Equal(0, TelrofenHost.Program.Main(arguments.ToArray()));
            }
            finally
            {
                // Restored in finally so that a throwing Main or a failed assertion doesn't leave
                // later tests writing into these buffers.
                Console.SetOut(output);
                Console.SetError(error);
            }
            // Only reached when Main returned 0; otherwise Errors keeps the previous run's log.
            Errors = errorWriter.ToString();
            return outWriter.ToString();
        }

        private SqliteConnection Open()
        {
            // Each call opens a fresh connection that its caller disposes, so none stays open
            // while Program.Main uses the same file.
            var connection = new SqliteConnection("Data Source=" + File);
            connection.Open();
            return connection;
        }

        private static string FindRoot()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!System.IO.File.Exists(Path.Combine(folder, "stubs", "schema.sql")))
            {
                // BaseDirectory ends in a separator, and GetDirectoryName of "a/b/" is "a/b", so
                // trimming first makes each step go up one folder. If no ancestor holds the
                // schema, GetDirectoryName reaches null and Path.Combine throws.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return folder;
        }
    }
}
