/*
 * Names the two item fields the export queries use: ParentItem links an item to its parent item,
 * and SizeChart holds the size chart code that GetSizeColumnSelect reads from that parent.
 */
namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables
{
    public static class PmxItemTable
    {
        public static class Columns
        {
            public static class ParentItem
            {
                public const string NAME = "U_CTX_PITM";
                public const string DESCR = "Parent item";
            }

            public static class SizeChart
            {
                /// <summary>
                /// Koppeling Produkt-"Matenstaat"
                /// </summary>
                public const string NAME = "U_PMX_WB_SICH";
                public const string DESCR = "Size chart";
            }
        }
    }
}
