/*
 * Names the size and color fields on purchase-order lines; GetSizeColumnSelect compares the size
 * value with a size chart column to place each line's quantity under its size.
 */
namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables
{
    public static class PmxPurchaseOrderLineTable
    {
        public static class Columns
        {
            public static class Size
            {
                /// <summary>
                /// Maat
                /// </summary>
                public const string NAME = "U_STN_SIZE";
                public const string DESCR = "Size";
            }
            public static class Color
            {
                /// <summary>
                /// Kleur
                /// </summary>
                public const string NAME = "U_STN_COLO";
                public const string DESCR = "Color";
            }
        }
    }
}
