/*
 * Reads one worksheet of an Excel workbook into a DataTable. The columns come from a header row,
 * and the rows come from each non-empty sheet row at or after a first data row. Loading checks the
 * two row numbers, builds one object-typed column per used-range column, then copies cell values.
 * It returns an ExcelRowLookup that records each kept row's sheet row number in DataTable order.
 * GetDataTableColumnNames and GetRows read a worksheet directly, for header names or a capped list
 * of rows without a table.
 */
using Renraro.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Renraro.Lib;
using Renraro.Lib.IO;
using Renraro.Model.Account;
using Renraro.Model.Error;
using Renraro.Model.Importer;
using Renraro.Model.ImporterCommon;
using Renraro.Model.Integration;
using Renraro.Model.Keys;
using Renraro.Model.Security;
using Renraro.Model.SourceControl;
using Renraro.Model.Utilities.Conversion;
using Renraro.Commons;
using NativeExcel;
using DataTable = System.Data.DataTable;
using Renraro.IO;

namespace Renraro.ImporterCommon
{
   public static class ExcelToDataTable
   {
      public static DataTable LoadDataTableFromStream(Stream stream, out ExcelRowLookup rowLookup, int? headerRow = null, int? firstDataRow = null)
      {
         var workBook = PExcelFactory.LoadWorkbookFromStream(stream);

         // Only Worksheets[1] is read; any other sheet in the workbook is ignored.
         return validateAndConvertToDataTable(workBook.Worksheets[1], out rowLookup, headerRow, firstDataRow);
      }

      public static DataTable LoadEmptyDataTableFromStream(Stream stream, int? headerRow)
      {
         var workBook = PExcelFactory.LoadWorkbookFromStream(stream);

         return LoadEmptyDataTableFromWorkbook(workBook.Worksheets[1], headerRow);
      }

      /// <summary>
      /// Builds columns only, with header row 1 when none is given, and skips the
      /// header-before-data check because no rows are read.
      /// </summary>
      public static DataTable LoadEmptyDataTableFromWorkbook(IWorksheet worksheet, int? headerRow)
      {
         DataTable table = new DataTable(!string.IsNullOrEmpty(worksheet.Name) ? worksheet.Name : "ImportData");
         addColumns(worksheet, table, headerRow ?? 1);
         table.AcceptChanges();
         return table;
      }

      static DataTable validateAndConvertToDataTable(IWorksheet worksheet, out ExcelRowLookup rowLookup, int? headerRow = null, int? firstDataRow = null)
      {
         var headerRowInDataTable = headerRow ?? 1;
         var firstDataRowInDataTable  = firstDataRow ?? 2;

         // The defaults are header row 1 and data from row 2. Example: headerRow 3 with
         // firstDataRow omitted gives 2 <= 3, so it throws with 'Set to 3' and 'Defaulted to 2'.
         // Equal values also throw.
         if (firstDataRowInDataTable <= headerRowInDataTable)
         {
            var headerRowString = headerRow.HasValue ? $"Set to {headerRow}" : $"Defaulted to {headerRowInDataTable}";
            var firstDataRowString = firstDataRow.HasValue ? $"Set to {firstDataRow}" : $"Defaulted to {firstDataRowInDataTable}";
            
            throw new PImportHeaderRowIsAfterFirstDataRowException($"Header row ({headerRowString}) is at or after first data row ({firstDataRowString}).", headerRowInDataTable, firstDataRowInDataTable);
         }

         return worksheetToDataTable(worksheet, out rowLookup, headerRowInDataTable, firstDataRowInDataTable);
      }

      static DataTable worksheetToDataTable(IWorksheet worksheet, out ExcelRowLookup rowLookup, int headerRow, int firstDataRow)
      {
         DataTable table = new DataTable(!string.IsNullOrEmpty(worksheet.Name) ? worksheet.Name : "ImportData");
         addColumns(worksheet, table, headerRow);
         rowLookup = addRows(worksheet, table, firstDataRow);

         // AcceptChanges sets every added row to Unchanged, so RowState and GetChanges report only
         // edits made after loading.
         table.AcceptChanges();
         return table;
      }

      static void addColumns(IWorksheet worksheet, DataTable table, int headerRow)
      {
         // Case-insensitive, so 'Name' and 'NAME' count as duplicates. The stored value is the
         // first column's number, which the duplicate exception reports.
         Dictionary<string, int> foundColumnNames = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
         var colNo = 1;
         foreach (var colName in GetDataTableColumnNames(worksheet, headerRow))
         {
            // colName comes from string interpolation, so a null header cell arrives as an empty
            // string and is rejected too. colNo is one-based within the used range.
            if (string.IsNullOrEmpty(colName))
            {
               throw new PCommonColumnHeaderMayNotBeEmpty("Empty column header found!", colNo);
            }

            // A column with this name has already been created
            if (foundColumnNames.ContainsKey(colName))
            {
               throw new PCommonColumnHeaderDuplicated($"Duplicate column '{colName}' found", foundColumnNames[colName], colNo);
            }

            foundColumnNames.Add(colName, colNo);
            // Columns are typed object so any cell value fits. Their order matches the used-range
            // columns, which addRows relies on when it writes by index.
            table.Columns.Add(colName, typeof(object));
            colNo += 1;
         }
      }

      public static List<string> GetDataTableColumnNames(IWorksheet worksheet, int headerRow)
      {
         var columnNames = new List<string>();
         // colIdx is relative to the used range, and adding this offset gives the sheet column.
         var minExcelColumn = worksheet.UsedRange.Column - 1;
         for (int colIdx = 1; colIdx <= worksheet.UsedRange.Columns.Count; colIdx++)
         {
            // Example: a used range starting at sheet column C gives offset 2, so colIdx 1 reads
            // sheet column 3.
            var headerCell = worksheet.Cells[headerRow, colIdx + minExcelColumn];
            var colName = $"{headerCell.Value}";
            columnNames.Add(colName);
         }

         return columnNames;
      }

      static ExcelRowLookup addRows(IWorksheet worksheet, DataTable table, int firstDataRow)
      {
         var rowLookup = new ExcelRowLookup(MappingKind.Mapped);
         // Row indexes are relative to the used range. Example: a range starting at sheet row 3
         // gives offset 2, so with firstDataRow 4, rowIdx 1 (sheet row 3) is skipped and rowIdx 2
         // (sheet row 4) is read first.
         var minExcelRow = worksheet.UsedRange.Row - 1;

         for (int rowIdx = 1; rowIdx <= worksheet.UsedRange.Rows.Count; rowIdx++)
         {
            // Skip data to headerRow
            if (rowIdx + minExcelRow < firstDataRow)
            {
               continue;
            }

            bool hasDataInRow = false;
            DataRow row = table.NewRow();

            for (int colIdx = 1; colIdx <= worksheet.UsedRange.Columns.Count; colIdx++)
            {
               var cell = worksheet.UsedRange[rowIdx, colIdx];

               // An empty cell leaves that DataRow field unset instead of writing a value.
               if (isCellEmpty(cell))
               {
                  continue;
               }

               row[colIdx - 1] = cell.Value;
               hasDataInRow = true;
            }

            // Rows with no non-empty cell are dropped, and only kept rows get a lookup entry, so
            // lookup position i matches DataTable row i.
            if (hasDataInRow)
            {
               table.Rows.Add(row);
               rowLookup.Add(rowIdx + minExcelRow);
            }
         }
         return rowLookup;
      }

      public static List<List<object>> GetRows(IWorksheet worksheet, int firstDataRow, out int totalRowCount, int? maxRowsToReturn = null)
      {
         // totalRowCount counts every non-empty row from firstDataRow to the end of the used
         // range, including rows past the cap.
         totalRowCount = 0;
         var rows = new List<List<object>>();
         var minExcelRow = worksheet.UsedRange.Row - 1;
         var totalRows = worksheet.UsedRange.Rows.Count + minExcelRow;
         
         // A firstDataRow beyond the last used sheet row returns an empty list with a count of 0.
         if (firstDataRow > totalRows)
         {
            return rows;
         }

         if (maxRowsToReturn.HasValue)
         {
            if (maxRowsToReturn < 0)
            {
               throw new ArgumentException($"{nameof(maxRowsToReturn)} may not be negative. It was: {maxRowsToReturn}");
            }

            if (maxRowsToReturn == 0)
            {
               return rows;
            }
         }

         // firstDataRow is a sheet row; subtracting the offset turns it into a used-range index.
         for (int rowIdx = firstDataRow - minExcelRow; rowIdx <= worksheet.UsedRange.Rows.Count; rowIdx++)
         {
            bool hasDataInRow = false;
            var row = new List<object>();

            for (int colIdx = 1; colIdx <= worksheet.UsedRange.Columns.Count; colIdx++)
            {
               var cell = worksheet.UsedRange[rowIdx, colIdx];

               if (isCellEmpty(cell))
               {
                  // Unlike addRows, an empty cell becomes a null entry, so each returned row has
                  // one entry per used-range column.
                  row.Add(null);
                  continue;
               }

               row.Add(cell.Value);
               hasDataInRow = true;
            }

            if (hasDataInRow)
            {
               totalRowCount++;

               // Once the cap is reached, rows are still counted but not stored. Example: 10
               // non-empty rows with maxRowsToReturn 3 return 3 rows and totalRowCount 10.
               if (maxRowsToReturn.HasValue && rows.Count >= maxRowsToReturn)
               {
                  continue;
               }

               rows.Add(row);
            }
         }

         return rows;
      }

      static bool isCellEmpty(IRange cell)
      {
         // Only null or empty text counts as empty; a cell holding spaces is treated as data.
         return cell.Value == null || cell.Value.ToString() == "";
      }

   }
}
