namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions
{
    /// <summary>
    /// Codes of PMX_CNFG rows holding the export counters; they are used in WHERE Code = ..., so
    /// changing one loses the stored value.
    /// </summary>
    public static class PmxConfiguration
    {
        /// <summary>
        /// Totaal aantal exports
        /// </summary>
        public const string TOTAL_NUMBER_OF_EXPORT = "WB_TNOE";

        /// <summary>
        /// Aantal exports in de huidige maand
        /// </summary>
        public const string NUMBER_OF_EXPORT_CURRENT_MONTH = "WB_NECM";

        /// <summary>
        /// Datum van de laatste export
        /// </summary>
        public const string LAST_EXPORT = "WB_LAEX";
    }
}
