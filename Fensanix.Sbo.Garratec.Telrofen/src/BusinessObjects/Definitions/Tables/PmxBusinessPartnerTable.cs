/*
 * Names and display descriptions of the user-defined business-partner fields for export counts,
 * last export date and supplier brand; each nested class pairs a field NAME with its DESCR.
 */
namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables
{
    public static class PmxBusinessPartnerTable
    {
        public static class Columns
        {
            public static class TotalNumberOfExports
            {
                /// <summary>
                /// Totaal aantal exports
                /// </summary>
                public const string NAME = "U_PMX_WB_TNOE";
                public const string DESCR = "Totaal # exports";
            }
            public static class NumberOfDeliveriesCurrentMonth
            {
                /// <summary>
                /// Aantal exports in de huidige maand
                /// </summary>
                public const string NAME = "U_PMX_WB_NODM";
                public const string DESCR = "# exports huidige maand";
            }
            public static class LastExport
            {
                /// <summary>
                /// Datum van de laatste export
                /// </summary>
                public const string NAME = "U_PMX_WB_LEXP";
                public const string DESCR = "Laatste export";
            }
            /// <summary>
            /// The export query in SboCommands selects this column on OCRD through the literal
            /// U_PMX_WB_BRAN, not through this constant, so a rename must change both places.
            /// </summary>
            public static class Brand
            {
                /// <summary>
                /// Leverancier Merk
                /// </summary>
                public const string NAME = "U_PMX_WB_BRAN";
                public const string DESCR = "Merk";
            }
        }
    }
}
