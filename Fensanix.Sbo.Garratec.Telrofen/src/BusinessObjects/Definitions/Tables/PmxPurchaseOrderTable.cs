/*
 * Names three purchase-order header fields that steer the export: the export query skips orders
 * whose NoExport value is 'Y', and SetDocExportedFlag writes 'Y' there and fills ExportDate, so
 * later runs skip those orders; SeasonCode is only read, as an output column.
 */
namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables
{
    public static class PmxPurchaseOrderTable
    {
        public static class Columns
        {
            public static class ExportDate
            {
                /// <summary>
                /// Datum export
                /// </summary>
                public const string NAME = "U_PMX_WB_DEXP";
                public const string DESCR = "Datum Export";
            }
            public static class NoExport
            {
                /// <summary>
                /// "Mag niet geëxporteerd worden"
                /// </summary>
                public const string NAME = "U_PMX_WB_NEXP";
                public const string DESCR = "Mag niet geëxporteerd worden";
            }
            public static class SeasonCode
            {
                /// <summary>
                /// Document seizoenscode voor inkoop
                /// </summary>
                public const string NAME = "U_PMX_WB_SEAS";
                public const string DESCR = "Seizoenscode";
            }
        }
    }
}
