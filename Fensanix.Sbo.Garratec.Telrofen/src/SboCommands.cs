/*
 * Builds SQL text for a purchase-order export and for tracing purchase deliveries to sales orders;
 * every method only returns the string, and the caller runs it. GetPurchaseOrderDataToExport reads
 * open purchase-order lines whose no-export flag is not 'Y', and SetDocExportedFlag then sets that
 * flag so later reads skip those orders. GetGlobalData and SetGlobalData read and rewrite three
 * counters kept in PMX_CNFG. GetSizeColumnSelect emits a correlated subquery that only works
 * inside a query exposing an unaliased POR1.
 */
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions;
using System;
using System.Globalization;

namespace Fensanix.Sbo.Garratec.Telrofen
{
    public static class SboCommands
    {
        #region GarraTec
        /// <summary>
        /// Returns one row per open purchase-order line with header, supplier, line, item and
        /// parent-item fields, leaving out orders whose no-export column is 'Y'. The sort by
        /// supplier, document, parent item and line number lets a reader group consecutive rows by
        /// supplier and order, with lines of the same parent item next to each other.
        /// </summary>
        internal static string GetPurchaseOrderDataToExport()
        {
            var sb = new System.Text.StringBuilder();

            // Alias van het hoofdartikel
            string itemParent = "T1";

            sb.AppendFormat("SELECT {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "CardCode"));             //SAP Code leverancier
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "CardName"));                   //Naam leverancier
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"));                   //Document nummer
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocNum"));                     //Document volgnummer 
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "CreateDate"));                 //Document aanmaakdatum
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocDate"));                    //Document boekingsdatum
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocDueDate"));                 //Document leverdatum
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "Address2"));                   //Document BTA addres
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "Comments"));                   //Document commentaar

            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "LineNum"));                    //Regel volgnummer
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "ItemCode"));                   //Artikelnummer
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "Quantity"));                   //Aantal
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "Price"));                      //Prijs netto
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "Currency"));                   //Valuta
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "DiscPrcnt"));                  //Regel korting percentage

            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OCRD", "U_PMX_WB_BRAN"));              //Leverancier Merk
            // SuppCatNum is read from the parent item alias, not from the line's own item; because
            // that join is a LEFT JOIN, a line whose item has no parent still appears, with NULL
            // here.
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName(itemParent, "SuppCatNum"));             //Zaak of catalogus nr. bij leverancier

            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OITM", "U_CTX_PITM"));                 //Item hoofdartikel van gekoppeld sizechart
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OITM", "U_PMX_WB_SICH"));              //Item koppeling product-sizechart
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "U_STN_COLO"));                 //Regel kleur
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "U_STN_SIZE"));                 //Regel maat

            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "U_PMX_WB_SEAS"));              //Document seizoenscode voor inkoop
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OITM", "CodeBars"));                   //Artikel barcode

            sb.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("OPOR"));
            sb.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("POR1"));
            sb.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"));
            sb.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("OCRD"));
            sb.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OCRD", "CardCode"), SqlCommandHelper.EscapeTableColumnName("OPOR", "CardCode"));
            // These inner joins drop any line whose supplier or item has no matching row, so this
            // query never returns such lines.
            sb.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("OITM"));
            sb.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "ItemCode"), SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode"));
            // A second copy of OITM under alias T1 resolves the item named in U_CTX_PITM; the
            // alias keeps it apart from the unaliased OITM joined just above.
            sb.AppendFormat("\r\n LEFT JOIN {0} {1}", SqlCommandHelper.EscapeTableName("OITM"), SqlCommandHelper.EscapeTableName(itemParent));
            sb.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName(itemParent, "ItemCode"), SqlCommandHelper.EscapeTableColumnName("OITM", "U_CTX_PITM"));

            // Only purchase orders with status 'O' are read; the method takes no culture, so these
            // literals use the invariant culture.
            sb.AppendFormat("\r\n WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));
            // The IS NULL branch is needed because <> 'Y' is unknown for a NULL flag and would
            // drop orders whose flag was never set. SetDocExportedFlag writes 'Y' into this
            // column, which is how exported orders leave later runs.
            sb.AppendFormat("\r\n AND ( {0} <> {1} OR {0} IS NULL )", SqlCommandHelper.EscapeTableColumnName("OPOR", "U_PMX_WB_NEXP"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

            sb.AppendFormat("\r\n ORDER BY {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "CardCode"));
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"));
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("OITM", "U_CTX_PITM"));
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "LineNum"));

            return sb.ToString();
        }
        /// <summary>
        /// Emits a scalar subquery meant as a column of a query that has POR1 in scope without
        /// alias: it returns the quantity of the outer row's line when the size chart of that
        /// line's parent item holds the line's size in the column named by columnNameSize. Example:
        /// an outer line of 12 units sized 'M' gives 12 under the chart column holding 'M' and NULL
        /// under the others.
        /// </summary>
        internal static string GetSizeColumnSelect(string columnNameSize, CultureInfo cultureInfo)
        {
            string doc = "T1";
            string item = "T2";
            string itemParent = "T3";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Over zero matching rows SUM gives NULL, not 0, so a size that does not apply shows
            // as NULL.
            sb.AppendFormat(" SELECT  SUM ({0})", SqlCommandHelper.EscapeTableColumnName(doc, "Quantity"));                          //Aantal
            sb.AppendFormat("\r\n FROM {0} {1}", SqlCommandHelper.EscapeTableName("POR1"), SqlCommandHelper.EscapeTableName(doc));
            sb.AppendFormat("\r\n INNER JOIN {0} {1}", SqlCommandHelper.EscapeTableName("OITM"), SqlCommandHelper.EscapeTableName(item));
            sb.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName(item, "ItemCode"), SqlCommandHelper.EscapeTableColumnName(doc, "ItemCode"));
            sb.AppendFormat("\r\n LEFT JOIN {0} {1}", SqlCommandHelper.EscapeTableName("OITM"), SqlCommandHelper.EscapeTableName(itemParent));
            sb.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName(itemParent, "ItemCode"), SqlCommandHelper.EscapeTableColumnName(item, "U_CTX_PITM"));
            // The chart is found through the parent item's U_PMX_WB_SICH, not the line item's;
            // with no parent or no chart the joined columns are NULL, the size test below fails
            // and the result is NULL.
            sb.AppendFormat("\r\n LEFT JOIN {0}", SqlCommandHelper.EscapeTableName("@PMX_WB_SC"));
            sb.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("@PMX_WB_SC", "Code"), SqlCommandHelper.EscapeTableColumnName(itemParent, "U_PMX_WB_SICH"));
            // These two conditions bind the inner line T1 to the outer row's line by DocEntry and
            // LineNum, which is what makes the subquery correlated.
            sb.AppendFormat("\r\n WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName(doc, "DocEntry"), SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"));
            sb.AppendFormat("\r\n AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName(doc, "LineNum"), SqlCommandHelper.EscapeTableColumnName("POR1", "LineNum"));
            // columnNameSize is placed as a column name, not as a value, so it picks which chart
            // column is compared with the line's size; calling this once per chart column gives
            // one quantity column per size.
            sb.AppendFormat("\r\n AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("@PMX_WB_SC", columnNameSize), SqlCommandHelper.EscapeTableColumnName("POR1", "U_STN_SIZE"));
            return sb.ToString();
        }
        /// <summary>
        /// Reads the three export counters from PMX_CNFG as ConfigValue and Code pairs. There is no
        /// ORDER BY, so callers must match rows by Code, and a key absent from the table returns no
        /// row.
        /// </summary>
        internal static string GetGlobalData(CultureInfo cultureInfo)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("SELECT {0}", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "ConfigValue"));                   //Configuratie waarde
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "Code"));                               //Configuratie key


            sb.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("PMX_CNFG"));
            sb.AppendFormat("\r\n WHERE {0} IN (", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "Code"));
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(PmxConfiguration.LAST_EXPORT, cultureInfo));
            sb.Append(", ");
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(PmxConfiguration.NUMBER_OF_EXPORT_CURRENT_MONTH, cultureInfo));
            sb.Append(", ");
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(PmxConfiguration.TOTAL_NUMBER_OF_EXPORT, cultureInfo));
            sb.Append(")");
            return sb.ToString();
        }
        
        /// <summary>
        /// Marks the given purchase orders as exported by setting the no-export column to 'Y' and
        /// stamping the export date, which makes GetPurchaseOrderDataToExport skip them from then
        /// on. docEntries must hold at least one entry: with none the text ends in IN ( ).
        /// </summary>
        internal static string SetDocExportedFlag(System.Collections.Generic.IList<int> docEntries, CultureInfo cultureInfo)
        {
            // DateTime.Now is local time and is read once, so all orders in this call get the same
            // export timestamp.
            DateTime exportDate = DateTime.Now;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("UPDATE {0}", SqlCommandHelper.EscapeTableName("OPOR"));
            sb.AppendFormat("\r\n SET {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OPOR", "U_PMX_WB_NEXP"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", cultureInfo));          //No export Y
            sb.AppendFormat("\r\n , {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OPOR", "U_PMX_WB_DEXP"), SqlCommandHelper.FormatAndEscapeColumnValue(exportDate, cultureInfo)); //Datum export                                                                                                              

            sb.AppendFormat("\r\n WHERE {0} IN (", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"));
            // The separator starts empty and becomes a comma after the first value, so two entries
            // give their two formatted values with one comma between them and none in front.
            string seperator = "";
            foreach (int docentry in docEntries)
            {
                sb.Append(seperator);
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(docentry, cultureInfo));
                seperator = ", ";
            }
            sb.Append(" )");
            return sb.ToString();
        }

        /// <summary>
        /// Writes the three counters back as three UPDATE statements joined into one batch string.
        /// Each matches a PMX_CNFG row by Code, so for a missing key no row is created and that
        /// value is not stored; the counts are written as text through ToString().
        /// </summary>
        internal static string SetGlobalData(int totalNumberOfExports, int numberOfExportsCurrentMonth, DateTime exportDate, CultureInfo cultureInfo)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Configuratie totale aantal exports
            sb.AppendFormat("UPDATE {0}", SqlCommandHelper.EscapeTableName("PMX_CNFG"));
            sb.AppendFormat("\r\n SET {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "ConfigValue"), SqlCommandHelper.FormatAndEscapeColumnValue(totalNumberOfExports.ToString(), cultureInfo));
            // The trailing space after the WHERE value is the only separator before the next
            // UPDATE; no newline or semicolon sits between the statements.
            sb.AppendFormat("\r\n WHERE {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "Code"), SqlCommandHelper.FormatAndEscapeColumnValue(PmxConfiguration.TOTAL_NUMBER_OF_EXPORT, cultureInfo));

            // Configuratie aantal exports huidige maand
            sb.AppendFormat("UPDATE {0}", SqlCommandHelper.EscapeTableName("PMX_CNFG"));
            sb.AppendFormat("\r\n SET {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "ConfigValue"), SqlCommandHelper.FormatAndEscapeColumnValue(numberOfExportsCurrentMonth.ToString(), cultureInfo));
            sb.AppendFormat("\r\n WHERE {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "Code"), SqlCommandHelper.FormatAndEscapeColumnValue(PmxConfiguration.NUMBER_OF_EXPORT_CURRENT_MONTH, cultureInfo));

            // Configuratie laatste export
            sb.AppendFormat("UPDATE {0}", SqlCommandHelper.EscapeTableName("PMX_CNFG"));
            // Only the date is kept, as an eight-digit yyyyMMdd string, so the time of day is
            // dropped; this is the text GetGlobalData later returns for this key.
            sb.AppendFormat("\r\n SET {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "ConfigValue"), SqlCommandHelper.FormatAndEscapeColumnValue(exportDate.ToString("yyyyMMdd"), cultureInfo));
            sb.AppendFormat("\r\n WHERE {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PMX_CNFG", "Code"), SqlCommandHelper.FormatAndEscapeColumnValue(PmxConfiguration.LAST_EXPORT, cultureInfo));

            return sb.ToString();
        }

        #endregion
        #region From cross stream/ to garratec

        /// <summary>
        /// From one purchase delivery, follows each delivery line to the purchase-order line it was
        /// based on, and from there to that line's base sales-order line. Per pair it returns the
        /// sales order's customer, transport code and original line quantity. Inner joins drop
        /// delivery lines without this full chain, and sales-order lines with any status other than
        /// 'O' are left out.
        /// </summary>
        public static string GetQueryGetLinkedSalesOrderFromPurchaseDelivery(int docEntryPurchaseDelivery, CultureInfo cultureInfo)
        {
            var sb = new System.Text.StringBuilder();
            // POR1.BaseEntry and BaseLine identify the sales-order line the purchase line came
            // from, as the RDR1 join below requires.
            sb.AppendFormat("SELECT DISTINCT {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "BaseEntry"));                    // Document nr verkooporder. 
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "BaseLine"));                                  // Document regelnr. verkooporder.
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PDN1", "DocEntry"));                                  // Document nr inkomende leveringsbon. 
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PDN1", "LineNum"));                                   // Document regelnr. inkomende leveringsbon.
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("ORDR", "CardCode"));                                  // Debiteur code uit de verkooporder.
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("ORDR", "TrnspCode"));                                 // Transport Code uit de verkooporder.
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("RDR1", "Quantity"));                                  // Orig. aantal orderregel verkoop.
            sb.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("PDN1"));
            sb.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("POR1"));
            sb.AppendFormat("\r\n ON {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PDN1", "BaseEntry"), SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"));
            sb.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PDN1", "BaseLine"), SqlCommandHelper.EscapeTableColumnName("POR1", "LineNum"));
            // Matching type as well as entry and line keeps a delivery line based on another
            // document type with the same numbers from pairing with a purchase-order line.
            sb.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PDN1", "BaseType"), SqlCommandHelper.EscapeTableColumnName("POR1", "ObjType"));
            sb.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("RDR1"));
            sb.AppendFormat("\r\n ON {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("RDR1", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("POR1", "BaseEntry"));
            sb.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("RDR1", "LineNum"), SqlCommandHelper.EscapeTableColumnName("POR1", "BaseLine"));
            sb.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("RDR1", "ObjType"), SqlCommandHelper.EscapeTableColumnName("POR1", "BaseType"));
            sb.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("ORDR"));
            sb.AppendFormat("\r\n ON {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("RDR1", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("ORDR", "DocEntry"));
            sb.AppendFormat("\r\n WHERE {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PDN1", "DocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(docEntryPurchaseDelivery, cultureInfo));
            sb.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("PDN1", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue(22, cultureInfo));   // Objecttype inkooporder
            sb.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("RDR1", "LineStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", cultureInfo));
            sb.AppendFormat(" ORDER BY {0}", SqlCommandHelper.EscapeTableColumnName("POR1", "BaseEntry"));

            return sb.ToString();
        }

        /// <summary>
        /// Returns DocNum and DocEntry for the given sales deliveries, sorted by DocNum. Because of
        /// DISTINCT, repeated entries in the input still give one row per delivery; the collection
        /// must not be empty, or the clause becomes IN ().
        /// </summary>
        public static string GetQueryGetSalesDeliveryDocNums(System.Collections.ObjectModel.Collection<int> docEntries, CultureInfo cultureInfo)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("SELECT DISTINCT {0}", SqlCommandHelper.EscapeTableColumnName("ODLN", "DocNum")); //docnum verkoopleveringsbon
            sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("ODLN", "DocEntry")); //docentry verkoopleveringsbon
            sb.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("ODLN"));
            sb.AppendFormat("\r\n WHERE {0} IN (", SqlCommandHelper.EscapeTableColumnName("ODLN", "DocEntry"));
            var seperator = "";
            foreach (int docentry in docEntries)
            {
                sb.Append(seperator);
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(docentry, cultureInfo));
                seperator = ", ";
            }
            sb.AppendFormat(") ORDER BY {0}", SqlCommandHelper.EscapeTableColumnName("ODLN", "DocNum"));
            return sb.ToString();
        }

        #endregion
    }
}
