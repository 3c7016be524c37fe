/*
 * Checks the import command, which reads OPDN_ files from a folder and turns their rows into goods
 * receipts on the purchase order lines that the EAN codes match. The tests write small CSV files
 * through Import or copy the example file, then read back OPDN, PDN1 and the open quantities left
 * on POR1. They cover spreading a quantity over order lines, the cap of each line's open quantity,
 * blank lines before the header, and errors that must leave no receipt behind.
 */
using System.IO;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Garratec.Telrofen.Extensions.Interfacing;
using Xunit;

namespace Telrofen.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Eight quoted column headers; each row gives its values in this order, with weight before
        /// quantity.
        /// </summary>
        private const string HEADER = "\"supplier code\",\"po number\",\"ean code\",\"invoice number\",\"packaging type\",\"carton count\",\"weight\",\"quantity\"\n";

        private static string Import(CompanyDatabase db, string csv)
        {
            string folder = Path.Combine(db.Folder, "in");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "OPDN_test.csv"), csv);
            // The command is given the folder, not the file, and prints the file name, a colon and
            // the result.
            return db.Run("import", folder).Trim();
        }

        [Fact]
        public void Import_creates_one_goods_receipt_per_purchase_order()
        {
            var db = new CompanyDatabase();
            string folder = Path.Combine(db.Folder, "in");
            Directory.CreateDirectory(folder);
            File.Copy(CompanyDatabase.Example("in/OPDN_sample.csv"), Path.Combine(folder, "OPDN_sample.csv"));
            // A second copy without the OPDN_ prefix is passed over: only OPDN_sample.csv is
            // reported.
            File.Copy(CompanyDatabase.Example("in/OPDN_sample.csv"), Path.Combine(folder, "sample.csv"));

            // The number after goods receipt is the last receipt written, here 2 of the two the
            // file makes, not a count.
            Assert.Equal("OPDN_sample.csv: goods receipt 2", db.Run("import", folder).Trim());

            Assert.Equal(new[] { "1|1|S001|INV-77|BOX|2|12.5", "2|2|S002|INV-78|PALLET|1|40" },
                db.Query("SELECT DocEntry, DocNum, CardCode, NumAtCard, U_PMX_WB_LOGCAR, U_PMX_WB_COLLI, U_PMX_WB_WGHTKG FROM OPDN"));
            // Lines in warehouse 01 get storage location D1 and status BLOCKED, those in 95
            // PreOrder and RELEASED; BaseEntry and BaseLine point back at the order line.
            Assert.Equal(new[]
            {
                "1|0|A100-M|6|01|22|1|0|D1|BLOCKED",
                "1|1|A100-L|4|01|22|1|1|D1|BLOCKED",
                "2|0|B200|10|95|22|2|0|PreOrder|RELEASED",
            }, db.Query("SELECT DocEntry, LineNum, ItemCode, Quantity, WhsCode, BaseType, BaseEntry, BaseLine, StorageLocationCode, QualityStatusCode FROM PDN1"));
        }

        [Fact]
        public void Import_spreads_a_quantity_over_the_next_matching_order_line()
        {
            var db = new CompanyDatabase();
            // Adds a second order line for the same item and barcode with 5 open.
            db.Execute("INSERT INTO POR1 (DocEntry, LineNum, ItemCode, Quantity, OpenQty, CodeBars, WhsCode) VALUES (1, 2, 'A100-M', 5, 5, '08712345000016', '01')");

            // The file gives the EAN with 13 digits while the order line's barcode has a leading
            // zero, and they still match.
            Assert.Equal("OPDN_test.csv: goods receipt 1", Import(db, HEADER + "\"S001\",\"1001\",\"8712345000016\",\"I\",\"BOX\",\"1\",\"3\",\"8\"\n"));

            // The 8 received are split: 6 on the first order line, and the remaining 2 on the next
            // matching line, BaseLine 2.
            Assert.Equal(new[] { "0|6|0", "1|2|2" }, db.Query("SELECT LineNum, Quantity, BaseLine FROM PDN1"));
        }

        [Fact]
        public void Import_reads_the_header_after_blank_lines()
        {
            var db = new CompanyDatabase();

            // An empty line and a line holding only a space come before the header and are
            // skipped.
            Assert.Equal("OPDN_test.csv: goods receipt 1", Import(db, "\n \n" + HEADER + "\"S001\",\"1001\",\"8712345000016\",\"I\",\"BOX\",\"1\",\"3\",\"6\"\n"));
        }

        [Fact]
        public void Import_receives_no_more_than_the_open_quantity_of_an_order_line()
        {
            var db = new CompanyDatabase();
            const string LINE_M = "\"S001\",\"1001\",\"8712345000016\",\"I\",\"BOX\",\"1\",\"3\",\"4\"\n";
            const string LINE_L = "\"S001\",\"1001\",\"8712345000023\",\"I\",\"BOX\",\"1\",\"3\",\"3\"\n";

            Assert.Equal("OPDN_test.csv: goods receipt 1", Import(db, HEADER + LINE_M + LINE_M + LINE_L));
            Assert.Equal("OPDN_test.csv: goods receipt 2", Import(db, HEADER + LINE_L));
            Assert.Equal("OPDN_test.csv: The item with EAN Code 08712345000016 is not found in the Purchase Order 1001.", Import(db, HEADER + LINE_M));

            Assert.Equal(new[] { "1|0|4|0", "1|1|2|0", "1|2|3|1", "2|0|1|1" }, db.Query("SELECT DocEntry, LineNum, Quantity, BaseLine FROM PDN1"));
            // Both lines of order 1001 end closed with nothing open, while the third order line
            // keeps its 10.
            Assert.Equal(new[] { "0|C", "0|C", "10|O" }, db.Query("SELECT OpenQty, LineStatus FROM POR1"));
        }

        [Theory]
        [InlineData("\"supplier code\",\"po number\",\"ean code\",\"invoice number\",\"packaging type\",\"carton count\",\"quantity\"\n\"S001\",\"1001\",\"8712345000016\",\"I\",\"BOX\",\"1\",\"6\"\n",
            "The column with header 'weight' is missing from the import file")]
        [InlineData(HEADER + "\"S001\",\"1001\",\"8712345999999\",\"I\",\"BOX\",\"1\",\"3\",\"6\"\n",
            "The item with EAN Code 08712345999999 is not found in the Purchase Order 1001.")]
        [InlineData(HEADER + "\"S001\",\"1001\",\"8712345000016\",\"I\",\"BOX\",\"1\",\"3\",\"6\"\n\"S001\",\"9999\",\"8712345000016\",\"I\",\"BOX\",\"1\",\"3\",\"6\"\n",
            "Line 3: document number 9999 not found in SAP.")]
        [InlineData(HEADER + "\"S001\",\"1001\",\"8712345000016\",\"I\",\"BOX\",\"1\",\"3\",\"6\"\n\"S002\",\"1002\",\"5412345000032\",\"I\",\"BOX\",\"1\",\"3\",\"6\"\n",
            "The warehouse code is not know, warehouse must be 01 or 95")]
        public void Import_errors_write_nothing(string csv, string error)
        {
            var db = new CompanyDatabase();
            // Gives order 2 a line in warehouse 02, which the fourth case's message does not
            // allow.
            db.Execute("INSERT INTO POR1 (DocEntry, LineNum, ItemCode, Quantity, OpenQty, CodeBars, WhsCode) VALUES (2, 1, 'B200', 5, 5, '05412345000032', '02')");

            // In the third and fourth cases the first row is valid, yet only the error is printed.
            Assert.Equal("OPDN_test.csv: " + error, Import(db, csv));

            // No receipt or receipt line is written in any case, so a file fails as a whole.
            Assert.Equal(new[] { "0|0" }, db.Query("SELECT (SELECT COUNT(*) FROM OPDN), (SELECT COUNT(*) FROM PDN1)"));
        }

        [Fact]
        public void Import_of_a_missing_file_fails()
        {
            var db = new CompanyDatabase();
            using (var conn = new SboConnection(db.File))
            {
                // Called directly rather than through the host program, so the exception reaches
                // the test; its message names the missing file.
                var error = Assert.Throws<FensanixException>(() => new SboPurchaseDeliveryInterface().ImportPurchaseDelivery(Path.Combine(db.Folder, "OPDN_none.csv"), conn));
                Assert.Contains("OPDN_none.csv", error.Message);
            }
        }
    }
}
