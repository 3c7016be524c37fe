/*
 * Drives the deliver command of the host program against a fresh company database and checks the
 * sales deliveries, delivery lines and sales order line statuses it writes. The first test runs
 * deliver without a receipt, imports the example receipts, then delivers receipt 1 twice. The
 * theory plants one receipt line and checks which of its fields, and how much of its quantity,
 * reach the delivery line.
 */
using Xunit;

namespace Telrofen.Tests
{
    public class AddOnTests
    {
        /// <summary>
        /// Printed by every deliver run on a saved receipt before its result: the button's caption,
        /// place and state, then the starting status message.
        /// </summary>
        private const string STARTED = "Button \"Maak verkoopslevering\" at (320, 520), enabled\n[status bar, None] De verkoopsleveringen worden aangemaakt\n";

        [Fact]
        public void Deliver_creates_one_sales_delivery_per_sales_order_behind_the_receipt()
        {
            var db = new CompanyDatabase();
            // Without a receipt number the button shows disabled, and the run ends with the
            // unsaved-receipt message instead of delivering.
            Assert.Equal("Button \"Maak verkoopslevering\" at (320, 520), disabled\nThe receipt is not saved: there is nothing to deliver.\n",
                db.Run("deliver").Replace("\r", ""));
            Assert.Equal(19, db.Query("PRAGMA table_info(\"@PMX_WB_SC\")").Count);
            db.Run("import", CompanyDatabase.Example("in"));

            Assert.Equal(STARTED + "[status bar, None] Er zijn 2 verkoopslijnen gevonden.\n"
                + "[status bar, Warning] Volgende verkoopsleveringen zijn aangemaakt: 1, 2\n"
                + "[message box, OK] Volgende verkoopsleveringen zijn aangemaakt: 1, 2\n", db.Run("deliver", "1").Replace("\r", ""));

            Assert.Equal(new[] { "1|1|C001|1", "2|2|C002|2" }, db.Query("SELECT DocEntry, DocNum, CardCode, TrnspCode FROM ODLN"));
            // Each delivery line keeps the link to its sales order line and copies the receipt
            // line's storage location and quality status.
            Assert.Equal(new[] { "1|0|A100-M|5|17|1|0|D1|BLOCKED", "2|0|A100-L|4|17|2|0|D1|BLOCKED" },
                db.Query("SELECT DocEntry, LineNum, ItemCode, Quantity, BaseType, BaseEntry, BaseLine, StorageLocationCode, QualityStatusCode FROM DLN1"));
            // Both sales order lines are closed once their quantities are delivered.
            Assert.Equal(new[] { "C", "C" }, db.Query("SELECT LineStatus FROM RDR1"));

            // Delivering the same receipt again finds nothing left to deliver, so no delivery is
            // added and DLN1 still holds two lines.
            Assert.Equal(STARTED + "[status bar, Warning] Er hoeven geen verkoopsorders aangemaakt te worden.\n", db.Run("deliver", "1").Replace("\r", ""));
            Assert.Equal("2", db.Query("SELECT COUNT(*) FROM DLN1")[0]);
        }

        [Theory]
        [InlineData("4|3|5", "4|2|0")]
        [InlineData("2|3", "2|3")]
        public void Deliver_copies_the_receipt_lines_warehouse_fields_and_cuts_the_pmx_quantity(string received, string delivered)
        {
            var db = new CompanyDatabase();
            // Sets every sales order line to 6 open, then plants receipt 7 with one line of 12
            // whose PmxQuantity holds the case's pipe-separated amounts.
            db.Execute("UPDATE RDR1 SET Quantity = 6, OpenQty = 6; INSERT INTO OPDN (DocEntry, DocNum, CardCode) VALUES (7, 7, 'S001');"
                + "INSERT INTO PDN1 (DocEntry, LineNum, ItemCode, Dscription, Quantity, BaseType, BaseEntry, BaseLine, StorageLocationCode, QualityStatusCode,"
                + " PmxQuantity, LogisticUnitIdentificationKey, PmxBatchNumber1, PmxBatchNumber2, BestBeforeDate, U_PMX_SSCC, U_PMX_PQY2)"
                + " VALUES (7, 0, 'A100-M', 'Jacket M', 12, 22, 1, 0, 'D1', 'BLOCKED', '" + received + "', 'LU1', 'B1', 'B2', '2027-06-30', '003123', 2.5)");

            Assert.Contains("aangemaakt: 1\n", db.Run("deliver", "7").Replace("\r", ""));

            // The delivery takes 6, the sales order's open quantity, not the receipt's 12, and
            // PmxQuantity is cut to add up to it: 4|3|5 keeps 4, then 2 of the 3 to reach 6, then
            // 0, while 2|3 sums to only 5 and stays whole. The other fields are copied unchanged.
            Assert.Equal(new[] { "A100-M|Jacket M|6|D1|BLOCKED|" + delivered + "|LU1|B1|B2|2027-06-30|003123|2.5" },
                db.Query("SELECT ItemCode, Dscription, Quantity, StorageLocationCode, QualityStatusCode, PmxQuantity, LogisticUnitIdentificationKey,"
                    + " PmxBatchNumber1, PmxBatchNumber2, BestBeforeDate, U_PMX_SSCC, U_PMX_PQY2 FROM DLN1"));
        }
    }
}
