/*
 * Declares three extra user-defined columns on the purchase delivery note table, each with its
 * database field name and a description. They are nested under the inherited Columns class, so
 * callers find them next to the base columns.
 */
#region

using Fensanix.Sbo.Garratec.Data.BusinessObjects.Definitions.Tables;

#endregion

namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables {
  public class PmxPurchaseDeliveryNoteTelrofenTable : PmxPurchaseDeliveryNoteTable {
    /// <summary>
    /// Inherits the base column classes, so Columns.X reaches both the base columns and the three
    /// below.
    /// </summary>
    public class Columns : PmxPurchaseDeliveryNoteTable.Columns {
			public static class Colli {
				public const string NAME = "U_PMX_WB_COLLI";
				public const string DESCR = "number of collis for delivery";
			}

			public static class LogisticCarrier {
				public const string NAME = "U_PMX_WB_LOGCAR";
				public const string DESCR = "Logistic carrier type for delivery";
			}

			/// <summary>
			/// Filled from the weight column through double.Parse with the invariant culture.
			/// </summary>
			public static class Weight {
				public const string NAME = "U_PMX_WB_WGHTKG";
				public const string DESCR = "Weight of the delivery";
			}

		}
	}
}
