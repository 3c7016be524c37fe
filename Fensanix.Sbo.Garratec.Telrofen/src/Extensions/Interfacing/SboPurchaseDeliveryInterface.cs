/*
 * Turns delimited CSV files of supplier deliveries into purchase delivery notes drawn from open
 * purchase order lines. ImportPurchaseDelivery reads the header and requires every column named in
 * Definitions. It then reads the data lines twice: the first pass gathers EAN codes and PO numbers
 * for one query built by BuildQuery. The second pass builds one note per PO number and spreads
 * each line's quantity over matching open lines. All notes are added in one transaction scope that
 * completes only after the last add. Export is not supported.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Garratec.Data;
using Fensanix.Sbo.Garratec.Data.DataObjects;
using Fensanix.Sbo.Garratec.Data.DataObjects.Interfacing;
using Fensanix.Sbo.Garratec.Data.Extensions.Interfacing;
using Fensanix.Sbo.Garratec.Data.FensanixSboExtensions.Interfacing;
using Fensanix.Sbo.Garratec.Data.TableDefinitions.Interfacing;
using Fensanix.Sbo.Garratec.Data.Utilities;
using Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables;

#endregion

namespace Fensanix.Sbo.Garratec.Telrofen.Extensions.Interfacing {
  using System;
  using System.Globalization;
  using System.Linq;

  public class SboPurchaseDeliveryInterface : ISboPurchaseDeliveryInterface {

    private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public bool Export(SboPurchaseDeliveryData data, out byte[] fileBytes, out string fileName, PmxDbConnection conn) {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Returns full paths of matching files in inputPath only, not in subfolders.
    /// </summary>
    public string[] GetFiles(string inputPath) {
      return Directory.GetFiles(inputPath, "OPDN_*.csv");
    }

    /// <summary>
    /// Returns the key from AddBO for the last note added, or 0 when the file has no data lines.
    /// </summary>
    public int ImportPurchaseDelivery(string filePath, SboConnection conn) {
      Collection<DocumentRef> createdDocuments = null;
      // One delivery note per PO DocNum, filled line by line in the second pass and disposed in
      // the finally block.
      var poMap = new Dictionary<int, SboPurchaseDeliveryNote>();
      int result = 0;

      FileInfo fi = new FileInfo(filePath);
      if (!fi.Exists) {
        throw new FensanixException(FensanixErrors.FileNotFound(s_log, filePath));
      }

      // HEDER sor
      var fileColumns = new Dictionary<string, int>();
      string[] headerParts = null;
      string[] lines = File.ReadAllLines(filePath);
      bool doubleQuotes = true;
      int i = -1;
      // Skips blank lines, and the first non-blank line is the header. i is left on the header
      // line for the data passes below, and headerLine keeps it for the second one.
      for (; ++i < lines.Length; ) {
        if (string.IsNullOrEmpty(lines[i].Trim())) {
          continue;
        }

        // Tries quoted separators first. A header like "supplier code","po number" splits into two
        // parts, and the leftover outer quotes are trimmed below. Only one part means the file is
        // unquoted.
        headerParts = lines[i].Split(new[] { "\",\"", "','", "\";\"", "';'" }, StringSplitOptions.None);
        if (headerParts.Length > 1) {
          break;
        }

        doubleQuotes = false;
        // Unquoted files treat both comma and semicolon as separators, so no value may contain
        // either.
        headerParts = lines[i].Split(new[] { ',', ';' });
        break;
      }

      // Still null only when the file has no lines or only blank ones.
      if (headerParts == null) {
        throw new Exception("File is empty !");
      }
      int headerLine = i;

      for (int j = 0; j < headerParts.Length; j++) {
        // Names are lower-cased so they match the lower-case names in Definitions. A repeated
        // header name makes Add throw.
        headerParts[j] = headerParts[j].Trim(' ', '\t', '\"', '\'').ToLower();
        fileColumns.Add(headerParts[j], j);
      }

      // checking the header
      if (!fileColumns.ContainsKey(Definitions.COLUMN_CARDCODE)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_CARDCODE));
      }

      if (!fileColumns.ContainsKey(Definitions.COLUMN_CODEBARS)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_CODEBARS));
      }

      if (!fileColumns.ContainsKey(Definitions.COLUMN_DOCNUM)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_DOCNUM));
      }

      if (!fileColumns.ContainsKey(Definitions.COLUMN_NUMATCARD)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_NUMATCARD));
      }

      if (!fileColumns.ContainsKey(Definitions.COLUMN_QUANTITY)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_QUANTITY));
      }

      if (!fileColumns.ContainsKey(Definitions.COLUMN_WB_COLLI)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_WB_COLLI));
      }

      if (!fileColumns.ContainsKey(Definitions.COLUMN_WB_LOGCAR)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_WB_LOGCAR));
      }

      if (!fileColumns.ContainsKey(Definitions.COLUMN_WB_WGHTKG)) {
        throw new Exception(string.Format("The column with header '{0}' is missing from the import file",
          Definitions.COLUMN_WB_WGHTKG));
      }

      try {
        // An exception or early return leaves the scope uncompleted when it is disposed, so
        // nothing from this file is committed.
        using (var scope = PmxDbConnection.GetNewTransactionScope()) {
          Collection<string> eanCodes = new Collection<string>();
          Dictionary<string, string> eanCodeItemCodeMap = new Dictionary<string, string>();
          Collection<string> poNumbers = new Collection<string>();
          Dictionary<int, Collection<DocumentLineInfo>> poLinesMap = new Dictionary<int, Collection<DocumentLineInfo>>();

          // checking all ean codes
          while (++i < lines.Length) {
            if (string.IsNullOrEmpty(lines[i].Trim()))
              continue;

            string[] lineParts;
            if (doubleQuotes) {
              lineParts = lines[i].Split(new[] { "\",\"", "','", "\";\"", "';'" }, StringSplitOptions.None);
            } else {
              lineParts = lines[i].Split(new[] { ',', ';' });
            }

            // The count must match the header exactly. A value holding a separator changes the
            // count and stops the import, reporting the 1-based line i + 1.
            if (lineParts.Length != headerParts.Length) {
              throw new Exception(string.Format("Line {0}: number of columns ({1}) doesn't match header ({2})", i + 1,
                lineParts.Length, headerParts.Length));
            }

            for (int j = 0; j < headerParts.Length; j++) {
              lineParts[j] = lineParts[j].Trim(' ', '\t', '\"', '\'');
            }

            // check rows for inconsistences
            string eanCode = lineParts[fileColumns[Definitions.COLUMN_CODEBARS]];

            //eanCode remove ' and left zero
            eanCode = eanCode.Replace("'", "");
            // A 13-character code gains a leading zero, e.g. 4006381333931 becomes 04006381333931.
            // The second pass repeats this exactly, because its lookup keys come from the CodeBars
            // values this query matches.
            if (eanCode.Length == 13) {
              eanCode = "0" + eanCode;
            }

            if (!eanCodes.Contains(eanCode))
              eanCodes.Add(eanCode);

            if (!poNumbers.Contains(lineParts[fileColumns[Definitions.COLUMN_DOCNUM]]))
              poNumbers.Add(lineParts[fileColumns[Definitions.COLUMN_DOCNUM]]);
          }

          // With no data lines there is nothing to receive, and empty IN lists are not valid SQL.
          if (poNumbers.Count == 0)
            return result;

          // Both lists are non-empty here, because every data line adds one entry to each.
          string sqlGetDocInfoForEanCodes = BuildQuery.GetDocumentInfoForEanCodesAndPoNumbers(eanCodes, poNumbers,
            conn.DbCultureInfo);

          using (ISboRecordset rs = SboRecordsetHelper.RunQuery(s_log, sqlGetDocInfoForEanCodes, conn)) {
            // Rows are grouped by DocNum. A PO can hold several open lines for the same item, and
            // each becomes its own entry.
            while (!rs.EoF) {
              // értékek max  EAN > ItemCode
              int docNum = rs.GetTypedValue<int>("DocNum");
              if (!poLinesMap.ContainsKey(docNum))
                poLinesMap.Add(docNum, new Collection<DocumentLineInfo>());

              DocumentLineInfo info = new DocumentLineInfo();
              info.BaseEntry = rs.GetTypedValue<int>("DocEntry");
              info.BaseLine = rs.GetTypedValue<int>("LineNum");
              info.ItemCode = rs.GetTypedValue<string>("ItemCode");
              info.Quantity = rs.GetTypedValue<double>("OpenQty");
              info.WarehouseCode = rs.GetTypedValue<string>("WhsCode");

              poLinesMap[docNum].Add(info);

              // If one barcode maps to different items, only the first row read is kept.
              if (!eanCodeItemCodeMap.ContainsKey(rs.GetTypedValue<string>("CodeBars"))) {
                eanCodeItemCodeMap.Add(rs.GetTypedValue<string>("CodeBars"), rs.GetTypedValue<string>("ItemCode"));
              }

              rs.MoveNext();
            }
          }

          SboPurchaseDeliveryNoteProvider pdProvider = new SboPurchaseDeliveryNoteProvider(conn);

          // Build all deliveries from the file
          for (i = headerLine; ++i < lines.Length; ) {
            if (string.IsNullOrEmpty(lines[i].Trim()))
              continue;

            string[] lineParts;
            if (doubleQuotes) {
              lineParts = lines[i].Split(new[] { "\",\"", "','", "\";\"", "';'" }, StringSplitOptions.None);
            } else {
              lineParts = lines[i].Split(new[] { ',', ';' });
            }

            if (lineParts.Length != headerParts.Length) {
              throw new Exception(string.Format("Line {0}: number of columns ({1}) doesn't match header ({2})", i + 1,
                lineParts.Length, headerParts.Length));
            }

            for (int j = 0; j < headerParts.Length; j++) {
              lineParts[j] = lineParts[j].Trim(' ', '\t', '\"', '\'');
            }

            string cardCode = lineParts[fileColumns[Definitions.COLUMN_CARDCODE]];
            string numAtCard = lineParts[fileColumns[Definitions.COLUMN_NUMATCARD]];
            string logisticCarrier = lineParts[fileColumns[Definitions.COLUMN_WB_LOGCAR]];
            string colli = lineParts[fileColumns[Definitions.COLUMN_WB_COLLI]];
            // The weight and quantity are read with a decimal point, whatever the machine's settings.
            double weight = double.Parse(lineParts[fileColumns[Definitions.COLUMN_WB_WGHTKG]], CultureInfo.InvariantCulture);

            string eanCode = lineParts[fileColumns[Definitions.COLUMN_CODEBARS]];
            double qty = double.Parse(lineParts[fileColumns[Definitions.COLUMN_QUANTITY]], CultureInfo.InvariantCulture);

            //eanCode remove ' and left zero
            eanCode = eanCode.Replace("'", "");
            if (eanCode.Length == 13) {
              eanCode = "0" + eanCode;
            }

            // Throws FormatException if the PO number is not an integer.
            int docNum = int.Parse(lineParts[fileColumns[Definitions.COLUMN_DOCNUM]]);

            string itemCode;
            // The map covers the open lines of every PO in the file, not just docNum.
            if (!eanCodeItemCodeMap.TryGetValue(eanCode, out itemCode)) {
              throw new Exception(string.Format("The item with EAN Code {0} is not found in the Purchase Order {1}.",
                eanCode, docNum.ToString()));
            }

            // Header fields come only from the first CSV line of each PO. Later lines for that PO
            // do not change them.
            if (!poMap.ContainsKey(docNum)) {
              SboPurchaseDeliveryNote delivery = pdProvider.GetNewBO();
              delivery.CardCode = cardCode;
              delivery[PmxPurchaseDeliveryNoteTelrofenTable.Columns.LogisticCarrier.NAME] = logisticCarrier;
              delivery[PmxPurchaseDeliveryNoteTelrofenTable.Columns.Colli.NAME] = colli;
              delivery[PmxPurchaseDeliveryNoteTelrofenTable.Columns.Weight.NAME] = weight;
              delivery.NumAtCard = numAtCard;
              delivery.DocDueDate = DateTime.Now;
              poMap.Add(docNum, delivery);
            }

            var pd = poMap[docNum];
            double remQty = qty;

            if (!poLinesMap.ContainsKey(docNum)) {
              throw new Exception(string.Format("Line {0}: document number {1} not found in SAP.", i + 1, docNum));
            }

            // Allocation example: quantity 10 against open lines of 6 and 8 for the item gives
            // rows of 6 and 4, leaving 0 and 4 open. Quantity beyond the total open amount is not
            // received, and no error is raised.
            foreach (DocumentLineInfo lineInfo in poLinesMap[docNum]) {
              // What a line takes is subtracted from the PO line's open quantity, so two CSV lines
              // for the same EAN do not use up the same PO line twice.
              if (itemCode == lineInfo.ItemCode && lineInfo.Quantity > 0 && remQty > 0) {
                DocumentLineInfo docLineInfo = new DocumentLineInfo();
                double rowQty = Math.Min(remQty, lineInfo.Quantity);
                remQty -= rowQty;
                lineInfo.Quantity -= rowQty;
                docLineInfo.Quantity = rowQty;
                docLineInfo.BaseLine = lineInfo.BaseLine;
                docLineInfo.BaseEntry = lineInfo.BaseEntry;
                docLineInfo.BaseType = SboLinkDocumentType.PurchaseOrder;

                docLineInfo.ItemCode = lineInfo.ItemCode;
                docLineInfo.WarehouseCode = lineInfo.WarehouseCode;
                // Quantity is taken per single unit, so the file quantity is used as is.
                docLineInfo.QuantityPerUom = 1.0d;
                // Warehouse 01 receives on dock D1 as BLOCKED, and 95 on PreOrder as RELEASED. Any
                // other warehouse throws and rolls back the whole file.
                switch (lineInfo.WarehouseCode) {
                  case Definitions.WHS_01:
                    docLineInfo.StorageLocationCode = Definitions.DOCK_WH01;
                    docLineInfo.QualityStatusCode = Definitions.QS_WH01;
                    break;
                  case Definitions.WHS_95:
                    docLineInfo.StorageLocationCode = Definitions.DOCK_WH95;
                    docLineInfo.QualityStatusCode = Definitions.QS_WH95;
                    break;
                  default:
                    throw new Exception(
                        "The warehouse code is not know, warehouse must be 01 or 95");
                }

                DocumentInfoHelper.AddDocumentLineInfoToBO(docLineInfo, pd, pdProvider);
              }
            }
          }

          createdDocuments = new Collection<DocumentRef>();

          // One AddBO call per PO number, and result is overwritten each time.
          foreach (int docNum in poMap.Keys) {
            result = Convert.ToInt32(pdProvider.AddBO(poMap[docNum]));
            DocumentRef documentRef = new DocumentRef(SboObjectType.PurchaseDeliveryNote, result);
            createdDocuments.Add(documentRef);
          }

          // Reached only after every note was added, so a failure on any PO undoes all notes from
          // the file.
          scope.Complete();
        }
      }
      finally {
        // Runs on success and failure alike, disposing every note built, whether or not it was
        // added.
        foreach (var pd in poMap.Values) {
          if (pd != null)
            pd.Dispose();
        }
      }

      return result;
    }

    /// <summary>
    /// Builds the SQL text by concatenation. Each value is escaped through
    /// FormatAndEscapeColumnValue with the database culture. An empty list would produce an invalid
    /// empty IN clause.
    /// </summary>
    private class BuildQuery {
      public static string GetDocumentInfoForEanCodesAndPoNumbers(Collection<string> eanCodes,
        Collection<string> poNumbers, System.Globalization.CultureInfo cultInfo) {
        var result = new System.Text.StringBuilder();

        result.Append("SELECT ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("POR1", "CodeBars"));
        result.Append(" , ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("POR1", "ItemCode"));
        result.Append(" , ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("OPOR", "DocNum"));
        result.Append(" , ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"));
        result.Append(" , ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("POR1", "LineNum"));
        result.Append(" , ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("POR1", "OpenQty"));
        result.Append(" , ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("POR1", "WhsCode"));
        result.Append(" FROM ");
        result.Append(SqlCommandHelper.EscapeTableName("POR1"));
        result.Append(" INNER JOIN ");
        result.Append(SqlCommandHelper.EscapeTableName("OPOR"));
        result.Append(" ON ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"));
        result.Append(" = ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"));

        result.Append(" WHERE ");
        result.Append(SqlCommandHelper.EscapeColumnName("CodeBars"));
        result.Append(" IN ( ");
        string eanCodePrefix = "";
        foreach (string eancode in eanCodes) {
          result.Append(eanCodePrefix);

          result.Append(SqlCommandHelper.FormatAndEscapeColumnValue(eancode, cultInfo));

          eanCodePrefix = ", ";
        }
        result.Append(" ) ");

        result.Append(" AND ");
        // PO numbers come from the CSV as strings and are passed as formatted values, not as
        // integers.
        result.Append(SqlCommandHelper.EscapeTableColumnName("OPOR", "DocNum"));
        result.Append(" IN ( ");
        string poNumberPrefix = "";
        foreach (string ponumber in poNumbers)
        {
            result.Append(poNumberPrefix);

            result.Append(SqlCommandHelper.FormatAndEscapeColumnValue(ponumber, cultInfo));

            poNumberPrefix = ", ";
        }
        result.Append(" ) ");

        // Only open PO lines can still be received.
        result.Append(" AND ");
        result.Append(SqlCommandHelper.EscapeTableColumnName("POR1", "LineStatus"));
        result.Append(" = ");
        result.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", cultInfo));

        return result.ToString();
      }
    }

    /// <summary>
    /// Column names must stay lower case, because header names are lower-cased before lookup.
    /// </summary>
    public static class Definitions {
      // QualityStatus
      public const string QS_WH01 = "BLOCKED";
      public const string QS_WH95 = "RELEASED";

      // Dock
      public const string DOCK_WH01 = "D1";
      public const string DOCK_WH95 = "PreOrder";

      /// <summary>
      /// Compared exactly against POR1.WhsCode in the warehouse switch.
      /// </summary>
      public const string WHS_01 = "01";
      public const string WHS_95 = "95";

      public const string COLUMN_CARDCODE = "supplier code";
      public const string COLUMN_DOCNUM = "po number";
      public const string COLUMN_CODEBARS = "ean code";
      public const string COLUMN_NUMATCARD = "invoice number";
      public const string COLUMN_WB_LOGCAR = "packaging type";
      public const string COLUMN_WB_COLLI = "carton count";
      public const string COLUMN_WB_WGHTKG = "weight";
      public const string COLUMN_QUANTITY = "quantity";
    }
  }
}
