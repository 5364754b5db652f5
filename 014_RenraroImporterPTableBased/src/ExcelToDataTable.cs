/*
 * Reads the first worksheet of an Excel workbook, from either a file path or a stream, into a
 * DataTable named after the sheet. Row 1 supplies the column names, which must be non-empty and
 * unique ignoring case, and every column is typed as object. Each later row becomes a DataRow
 * holding the raw cell values, and rows with no non-empty cell are dropped. Both public loaders
 * share one path: load the workbook, take the sheet, add the columns, add the rows, then accept
 * changes.
 */
using NativeExcel;
using Renraro.IO;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;


namespace Renraro.ImporterPTableBased
{
    public static class ExcelToDataTable
    {
        public static DataTable LoadDataTableFromPathToExcelFile(string filePathToExcelFile)
        {
            return validateAndConvertToDataTable(PExcelFactory.LoadWorkbookFromFile(filePathToExcelFile));
        }

        public static DataTable LoadDataTableFromStream(Stream stream)
        {
            return validateAndConvertToDataTable(PExcelFactory.LoadWorkbookFromStream(stream));
        }

        private static DataTable validateAndConvertToDataTable(IWorkbook workBook)
        {
            // Index 1 takes the first sheet, matching the one-based indexing used for Cells below;
            // any other sheets are ignored.
            IWorksheet worksheet = workBook.Worksheets[1];
            return worksheetToDataTable(worksheet);
        }

        private static DataTable worksheetToDataTable(IWorksheet worksheet)
        {
            string worksheetName = (string.IsNullOrEmpty(worksheet.Name)) ? "ImportData" : worksheet.Name;
            DataTable table = new DataTable(worksheetName);
            addColumns(worksheet, table);
            addRows(worksheet, table);
            // Marks every added row as Unchanged, so the returned table has no pending additions.
            table.AcceptChanges();
            return table;
        }
        
        private static void addColumns(IWorksheet worksheet, DataTable table)
        {
            // Case-insensitive, so headers 'Price' and 'price' count as duplicates.
            Dictionary<string, int> dictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            
            for (int colIndex = 1; colIndex <= worksheet.UsedRange.Columns.Count; colIndex++)
            {
                IRange cell = worksheet.Cells[1, colIndex]; //First row is col names
                // A null cell value formats to an empty string, so a blank header cell is caught
                // by the check below.
                string colName = string.Format("{0}", cell.Value);

                if (string.IsNullOrEmpty(colName))
                {
                    throw new PImportColumnHeaderMayNotBeEmpty(
                        "Empty column header found!",
                        colIndex);
                }
                if (dictionary.ContainsKey(colName))
                {
                    throw new PImportColumnHeaderDuplicated(
                        "Duplicate column '" + colName + "' found",
                        dictionary[colName],
                        colIndex);
                }
                dictionary.Add(colName, colIndex);
                table.Columns.Add(colName, typeof(object));
            }
        }

        private static void addRows(IWorksheet sheet, DataTable table)
        {
            for (int rowIndex = 2; rowIndex <= sheet.UsedRange.Rows.Count; rowIndex++) //First row is col names
            {
                bool hasAddedNonEmptyValues = false;
                DataRow row = table.NewRow();
                for (int colIndex = 1; colIndex <= sheet.UsedRange.Columns.Count; colIndex++)
                {
                    IRange cell = sheet.Cells[rowIndex, colIndex];
                    if (!isCellEmpty(cell))
                    {
                        // Table columns are zero-based while sheet columns start at 1, so sheet
                        // column 3 fills table column 2; empty cells stay DBNull.
                        row[colIndex - 1] = cell.Value;
                        hasAddedNonEmptyValues = true;
                    }
                }
                // Rows whose cells are all empty are not added, so the table can hold fewer rows
                // than the sheet's used rows minus the header.
                if (hasAddedNonEmptyValues)
                {
                    table.Rows.Add(row);
                }
            }
        }
        
        private static bool isCellEmpty(IRange cell)
        {
            return cell.Value == null || cell.Value.ToString() == "";
        }
    }
}
