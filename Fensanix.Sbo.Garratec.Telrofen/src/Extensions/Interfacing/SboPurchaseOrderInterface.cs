namespace Fensanix.Sbo.Garratec.Telrofen.Extensions.Interfacing {
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Reflection;
  using System.Text;
  using System.Transactions;

  using Fensanix.Foundation;
  using Fensanix.Foundation.Data.Sbo;
  using Fensanix.Foundation.Data.Sbo.BusinessObjects;
  using Fensanix.Foundation.Data.Sbo.Utilities;
  using Fensanix.Foundation.Diagnostics;
  using Fensanix.Foundation.Utilities;
  using Fensanix.Sbo.Garratec.Data.DataObjects.Interfacing;
  using Fensanix.Sbo.Garratec.Data.Extensions.Interfacing;
  using Fensanix.Sbo.Garratec.Data.FensanixSboExtensions.Interfacing;
  using Fensanix.Sbo.Garratec.Data.TableDefinitions.Interfacing;
  using Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions;

  /// <summary>
  /// Builds the fixed-width TXT order export, one file per supplier, and stores the export
  /// counters.
  /// </summary>
  public class SboPurchaseOrderInterface : ISboPurchaseOrderInterface {
    private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// A field containing a quote is wrapped in quotes with each quote doubled, so a"b becomes
    /// "a""b". A field with only commas is wrapped unchanged.
    /// </summary>
    private static void AddCsvDataField(StringBuilder strBuilder, string dataString) {
      if (dataString.Contains("\"")) {
        strBuilder.Append('"');

        foreach (char c in dataString) {
          if (c == '\"') {
            strBuilder.Append("\"\"");
          } else {
            strBuilder.Append(c);
          }
        }

        strBuilder.Append('"');
        return;
      }

      if (dataString.Contains(",")) {
        strBuilder.Append('"');
        strBuilder.Append(dataString);
        strBuilder.Append('"');
        return;
      }

      strBuilder.Append(dataString);
    }

    private void SetDocExportedFlag(IList<int> docEntries, PmxDbConnection conn) {
      string queryString = SboCommands.SetDocExportedFlag(docEntries, conn.DbCultureInfo);
      SboRecordsetHelper.RunQueryNoReturn(s_log, queryString, conn);
    }

    private void SetGlobalData(int totalNumberOfExports, int numberOfExportsCurrentMonth, DateTime exportDate, PmxDbConnection conn) {
      string queryString = SboCommands.SetGlobalData(totalNumberOfExports, numberOfExportsCurrentMonth, exportDate, conn.DbCultureInfo);
      SboRecordsetHelper.RunQueryNoReturn(s_log, queryString, conn);
    }

    /// <summary>
    /// The implementation provides only the TXT files (file with bytes and the export filename)
    /// </summary>
    /// <param name="conn"></param>
    /// <returns>false if nothing found to export, otherwise true</returns>
    public bool ExportAll(PmxDbConnection conn, FileCompleteDelegate fileCompleteDelegate) {
      // Flag updates and counter updates share one transaction scope. An exception leaves the
      // scope uncompleted, so no order is flagged and the counters stay as they were.
      using (var scope = PmxDbConnection.GetNewTransactionScope()) {
        try {
          var exportedDocEntries = new List<int>();

          // Local time, used for the file name, the record date and the month comparison.
          DateTime currDate = DateTime.Now;
          int exportCurrMonthCnt = 0;
          int exportTotalCnt = 0;
          // Starts as now, so a missing WB_LAEX row does not reset the monthly counter.
          DateTime? exportLastDate = DateTime.Now;

          // Get last export date and count from the server
          string qGetGlobalData = SboCommands.GetGlobalData(Defs.FileCulture);
          using (ISboRecordset rs = SboRecordsetHelper.RunQuery(s_log, qGetGlobalData, conn)) {
            while (rs.EoF == false) {
              if (string.IsNullOrEmpty(rs.GetTypedValue<string>("ConfigValue")) == false) {
                if (rs.GetTypedValue<string>("Code") == PmxConfiguration.LAST_EXPORT) // Last Export 
                {
                  // Throws FormatException unless the stored value is exactly eight digits in
                  // yyyyMMdd form. The catch below then logs it and passes it on.
                  exportLastDate = DateTime.ParseExact(rs.GetTypedValue<string>("ConfigValue"), "yyyyMMdd", null);
                } else if (rs.GetTypedValue<string>("Code") == PmxConfiguration.NUMBER_OF_EXPORT_CURRENT_MONTH) // Number of Exports Current Month
                  {
                  exportCurrMonthCnt = Convert.ToInt32(rs.GetTypedValue<string>("ConfigValue"));
                } else if (rs.GetTypedValue<string>("Code") == PmxConfiguration.TOTAL_NUMBER_OF_EXPORT) // Total Number of Exports
                  {
                  exportTotalCnt = Convert.ToInt32(rs.GetTypedValue<string>("ConfigValue"));
                }
              }
              rs.MoveNext();
            }
          }

          // If last export was not in the current month, then resetting the number of exports this month.
          if (exportLastDate.HasValue == false || exportLastDate.Value.ToString("yyyyMM") != currDate.ToString("yyyyMM")) {
            exportCurrMonthCnt = 0;
          }

          // Get data to export
          string qGetPurchaseOrderDataToExport = SboCommands.GetPurchaseOrderDataToExport();
          using (ISboRecordset rs = SboRecordsetHelper.RunQuery(s_log, qGetPurchaseOrderDataToExport, conn)) {
            // Exit function if no purchase orders found
            if (rs.EoF) {
              // Returns false without touching the counters when there are no orders.
              scope.Complete();
              return false;
            }

            // Mem data
            string currFileName = null;
            StringBuilder currFileContent = null;
            string cardCode = null;
            int currDocEntry = 0;
            int currLineCnt = 0;

            while (rs.EoF == false) {
              // *** SZALLITO KOD EVENTE ***
              // Amikor a szállító megváltozik, akkor lezáródik a fájl, változik a kód és a fájlnév.
              // Ezután jönnek a sorok ennek megfelelően
              string newCardCode = Convert.ToString(rs["CardCode"]);
              // Rows must arrive grouped by supplier. A supplier that reappears later in the rows
              // would start a second file and increase the counters again.
              if (cardCode != newCardCode) {
                // Save order number
                if (currFileName != null) {
                  // Exporttálja a fájlt
                  fileCompleteDelegate(currFileName, Encoding.UTF8.GetBytes(currFileContent.ToString()), null);
                  // Adds POR docentry for close
                  exportedDocEntries.Add(currDocEntry);
                  // Saves POR docs to Closed
                  SetDocExportedFlag(exportedDocEntries, conn);
                }

                cardCode = newCardCode;
                currDocEntry = 0;
                // Both counters increase once per supplier file, not once per run. Three suppliers
                // add 3.
                exportTotalCnt++;
                exportCurrMonthCnt++;

                // With a monthly count of 7 in March 2024, the name is ORD2403007.TXT. From 1000
                // onward the padding no longer fixes the width.
                currFileName =
                    StringHelper.MakeValidFileName(
                        string.Format("ORD{1:yyMM}{0}.TXT", exportCurrMonthCnt.ToString().PadLeft(3, '0'), currDate));
                currFileContent = new StringBuilder();
              }

              // *** SZALLITASI REND BIZTONSAGI ELLENORZESE ***
              // Rendelés fejlécének bejárásának ellenőrzése
              int docEntry = Convert.ToInt32(rs["DocEntry"]);
              // An order's entry is queued for flagging only after its last row has been seen. It
              // must not be added when the first row appears.
              if (currDocEntry != docEntry) {
                // Close PO Doc for change status
                if (currDocEntry != 0) {
                  exportedDocEntries.Add(currDocEntry);
                }
                currDocEntry = docEntry;
                currLineCnt = 0;
              }

              // *** ERTEK KINYERESE ***
              string docNum = Convert.ToString(rs["DocNum"], Defs.FileCulture); // PURCHASE ORDER NUM
              int lineNum = Convert.ToInt32(rs["LineNum"], Defs.FileCulture); // PURCHASE ORDER LINE NUM
              Convert.ToString(rs["ItemCode"], Defs.FileCulture); // PURCHASE ORDER ITEMCODE
              string codeBars = Convert.ToString(rs["CodeBars"], Defs.FileCulture);

              // *** FAJL TARTALOM GENERALAS ***

              // 1 - 8
              currFileContent.Append(currDate.ToString("yyyyMMdd"));

              // 9 - 16 Belegnummernkreis
              currFileContent.Append(currDate.ToString("yyMM") + exportTotalCnt.ToString(Defs.FileCulture).PadLeft(4, '0'));

              // 17 - 20 Saisoncode (Stammdaten/Artikel/Artikelmerkmale/Telrofen/Saison)
              string saisonCode = Convert.ToString(rs["U_PMX_WB_SEAS"], Defs.FileCulture);
              if (string.IsNullOrEmpty(saisonCode)) {
                throw new Exception(string.Format("De seizoenscode op de bestelling {0} is niet ingevuld.", docNum));
              }
              // PadRight only pads and never cuts, so a season code longer than 4 characters
              // shifts every later position.
              currFileContent.Append(saisonCode.PadRight(4, ' '));

              // 21 - 22 Merkcode (Stammdaten/Artikel/Artikelmerkmale/Telrofen/Merk)
              string brandCode = Convert.ToString(rs["U_PMX_WB_BRAN"], Defs.FileCulture);
              if (string.IsNullOrEmpty(brandCode)) {
                throw new Exception(string.Format("Het merk op de zakenpartner {0} is niet ingevuld.", newCardCode));
              }
              currFileContent.Append(brandCode.PadLeft(2, ' '));
              // 23 - 28 leeg
              currFileContent.Append(string.Empty.PadLeft(6, ' '));
              // 29 – 48 Artikelnummer (benodigdheden/inkooporders/Artikelnummer boven de lijst)
              currFileContent.Append(docNum.PadRight(20, ' '));

              // 49 - 53 Subartikelnummer
              currFileContent.Append(lineNum.ToString().PadLeft(5, '0'));

              // 54 - 55 Voorraadtype (01 = Rendeeringsbestand, 02 = Kledingstukkenrekken, voorlopig nog niet omschreven)
              currFileContent.Append("01");

              // 56 - 61 Magazijn
              currFileContent.Append("026475".PadLeft(6, ' '));

              // 62 - 63 Dag van boeking
              currFileContent.Append(Convert.ToDateTime(rs["CreateDate"]).ToString("dd"));

              // 64 - 65 Maand van boeking
              currFileContent.Append(Convert.ToDateTime(rs["CreateDate"]).ToString("MM"));

              // 66 - 69 Jaar van boeking
              currFileContent.Append(Convert.ToDateTime(rs["CreateDate"]).ToString("yyyy"));

              // 70 - 83 EAN-nummer
              currFileContent.Append(codeBars.PadLeft(14, '0').Substring(1, 13));

              // 84 - 85 Dag van orderdatum
              currFileContent.Append(Convert.ToDateTime(rs["DocDueDate"]).ToString("dd"));

              // 86 - 87 Maand van orderdatum
              currFileContent.Append(Convert.ToDateTime(rs["DocDueDate"]).ToString("MM"));

              // 88 - 91 Jaar van orderdatum
              currFileContent.Append(Convert.ToDateTime(rs["DocDueDate"]).ToString("yyyy"));

              // 92 - 100 Aantal
              int qty = Convert.ToInt32(rs["Quantity"]);
              // A negative quantity keeps its minus sign inside the padding, for example 00000-5.
              currFileContent.Append(qty.ToString().PadLeft(9, '0'));

              rs.MoveNext();
              // Records are separated by CRLF, and there is no line break after the last record of
              // the whole result set.
              if (rs.EoF == false) {
                currFileContent.Append("\r\n");
              }

              currLineCnt++;
            }

            // Save last file
            if (currFileName != null) {
              // Exporttálja a fájlt
              fileCompleteDelegate(currFileName, Encoding.UTF8.GetBytes(currFileContent.ToString()), null);
              // Closes the last PO Doc
              exportedDocEntries.Add(currDocEntry);
              // Saves POR docs to Closed
              SetDocExportedFlag(exportedDocEntries, conn);
            }

            // Global values
            SetGlobalData(exportTotalCnt, exportCurrMonthCnt, currDate, conn);
          }
        } catch (Exception ex) {
          // Errors are logged and passed on to the caller.
          s_log.Error("", ex);
          throw;
        }

        scope.Complete();

      }

      return true;
    }
    
    public string[] GetFiles(string inputPath) {
      throw new NotSupportedException();
    }

    public int ImportPurchaseOrder(string filePath, SboConnection conn) {
      throw new NotSupportedException();
    }

    public bool Export(SboPurchaseOrderData data, out byte[] fileBytes, out string fileName, PmxDbConnection conn) {
      throw new NotSupportedException();
    }

    private struct Defs {
      public static readonly CultureInfo FileCulture = CultureInfo.InvariantCulture;
    }
  }
}
