/*
 * Checks the export command: the files it writes per supplier, their names and leading fields, the
 * flags set on exported purchase orders and the counters kept in PMX_CNFG. The expected names and
 * records are built from the current date, so each test reads DateTime.Now itself. A failing
 * export must leave the orders and counters as they were.
 */
using System;
using System.IO;
using Xunit;

namespace Telrofen.Tests
{
    public class ExportTests
    {
        private static string[] Records(CompanyDatabase db, string fileName)
        {
            // Records are separated by CRLF; RemoveEmptyEntries drops the empty piece after a
            // trailing line break.
            return File.ReadAllText(Path.Combine(db.Folder, fileName)).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void Export_writes_one_file_per_supplier_flags_the_orders_and_keeps_the_counters()
        {
            var db = new CompanyDatabase();
            DateTime today = DateTime.Now;
            string month = today.ToString("yyMM");

            // Each file name is ORD, the year and month as yyMM, and a three-digit count of files
            // within that month; the command prints each name on its own line.
            Assert.Equal("ORD" + month + "001.TXT\nORD" + month + "002.TXT\n", db.Run("export", db.Folder).Replace("\r", ""));

            // Each record starts with the export date as yyyyMMdd, the yyMM of the file name and a
            // four-digit running count; the rest of the record is compared as a whole.
            string prefix = today.ToString("yyyyMMdd") + month;
            Assert.Equal(new[]
            {
                prefix + "0001W26 SX      1001                000000102647501122026871234500001620122026000000006",
                prefix + "0001W26 SX      1001                000010102647501122026871234500002320122026000000004",
            }, Records(db, "ORD" + month + "001.TXT"));
            Assert.Equal(new[] { prefix + "0002S27 RW      1002                000000102647502122026541234500003115012027000000010" },
                Records(db, "ORD" + month + "002.TXT"));

            string exportDate = today.ToString("yyyy-MM-dd");
            // Every order now carries the exported flag Y and today's date as its export date.
            Assert.All(db.Query("SELECT U_PMX_WB_NEXP, date(U_PMX_WB_DEXP) FROM OPOR"), row => Assert.Equal("Y|" + exportDate, row));
            // WB_LAEX holds today as yyyyMMdd, and both counters reach 2 from 0 after the two
            // files.
            Assert.Equal(new[] { "WB_LAEX|" + today.ToString("yyyyMMdd"), "WB_NECM|2", "WB_TNOE|2" },
                db.Query("SELECT Code, ConfigValue FROM PMX_CNFG ORDER BY Code"));

            // Flagged orders are not exported again, so the second run writes no file and WB_TNOE
            // stays at 2.
            Assert.Equal("No purchase orders found to export.", db.Run("export", db.Folder).Trim());
            Assert.Equal("2", db.Query("SELECT ConfigValue FROM PMX_CNFG WHERE Code = 'WB_TNOE'")[0]);
        }

        [Theory]
        [InlineData(-1, "001")]
        [InlineData(0, "008")]
        public void Export_restarts_the_months_count_only_in_a_new_month(int monthsSinceLastExport, string firstCount)
        {
            var db = new CompanyDatabase();
            string lastExport = DateTime.Now.AddMonths(monthsSinceLastExport).ToString("yyyyMMdd");
            // Sets WB_LAEX to the case's date, WB_NECM to 7 and every other code, WB_TNOE among
            // them, to 40.
            db.Execute("UPDATE PMX_CNFG SET ConfigValue = CASE Code WHEN 'WB_LAEX' THEN '" + lastExport + "' WHEN 'WB_NECM' THEN '7' ELSE '40' END");

            string output = db.Run("export", db.Folder);

            // With the last export a month back the name count starts again at 001; in the same
            // month it follows on from 7 to 008.
            Assert.StartsWith("ORD" + DateTime.Now.ToString("yyMM") + firstCount + ".TXT", output);
            // The record count ignores the month and follows on from 40 to 0041 in both cases. The
            // first 14 characters of the output are the file name: ORD (3) + yyMM (4) + count (3)
            // + .TXT (4).
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMddyyMM") + "0041", Records(db, output.Substring(0, 14))[0]);
            // The two files of this run raise 40 to 42.
            Assert.Equal("42", db.Query("SELECT ConfigValue FROM PMX_CNFG WHERE Code = 'WB_TNOE'")[0]);
        }

        [Theory]
        [InlineData("UPDATE OPOR SET U_PMX_WB_SEAS = NULL WHERE DocEntry = 2", "De seizoenscode op de bestelling 1002 is niet ingevuld.")]
        [InlineData("UPDATE OCRD SET U_PMX_WB_BRAN = '' WHERE CardCode = 'S002'", "Het merk op de zakenpartner S002 is niet ingevuld.")]
        public void Export_of_an_incomplete_order_fails_and_flags_nothing(string change, string error)
        {
            var db = new CompanyDatabase();
            // Blanks either the season on order 1002 or the brand of supplier S002, each a field
            // the export requires.
            db.Execute(change);

            // The command still exits with 0 and prints the reason last.
            Assert.EndsWith("Export failed: " + error, db.Run("export", db.Folder).Trim());

            // The same reason goes to the error log, after two spaces.
            Assert.Contains("ERROR SboPurchaseOrderInterface:  " + error, db.Errors);
            // Order 1 is complete yet stays unflagged too, so one failure leaves every order and
            // counter untouched.
            Assert.Equal(new[] { "1|", "2|" }, db.Query("SELECT DocEntry, U_PMX_WB_NEXP FROM OPOR ORDER BY DocEntry"));
            Assert.Equal(new[] { "WB_LAEX|", "WB_NECM|0", "WB_TNOE|0" }, db.Query("SELECT Code, ConfigValue FROM PMX_CNFG ORDER BY Code"));
        }
    }
}
