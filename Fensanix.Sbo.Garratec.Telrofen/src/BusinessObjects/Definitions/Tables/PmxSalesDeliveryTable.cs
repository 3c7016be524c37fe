/*
 * Defines three user-defined fields on sales delivery documents, each with a name and description
 * and, where given, the field type, size and subtype: a float quantity for weight, a numeric colli
 * count and an alpha carrier code.
 */
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;

namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables
{
    public static class PmxSalesDeliveryTable
    {
        public static class Columns
        {
            public static class WeightInKG
            {
                public const string NAME = "U_PMX_WB_WGHTKG";
                public const string DESCR = "Wieght in KG";
                public const SboFieldType TYPE = SboFieldType.db_Float;
                public const int SIZE = 0;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.st_Quantity;
            }

            public static class Colli
            {
                public const string NAME = "U_PMX_WB_COLLI";
                public const string DESCR = "Number of colli";
                public const SboFieldType TYPE = SboFieldType.db_Numeric;
            }

            /// <summary>
            /// SIZE 20 caps the alpha carrier code at 20 characters.
            /// </summary>
            public static class LogisticCarrierCode
            {
                public const string NAME = "U_PMX_WB_LOGCAR";
                public const string DESCR = "Logistic carrier code";
                public const SboFieldType TYPE = SboFieldType.db_Alpha;
                public const int SIZE = 20;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.st_None;
            }
        }
    }
}
