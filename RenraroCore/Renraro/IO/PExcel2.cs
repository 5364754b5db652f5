using System;
using System.Data;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace Renraro.IO
{
    /// <summary>Writes a DataTable as a workbook: one sheet, a header row of column names, one row per data row.</summary>
    public static class PExcel2
    {
        /// <summary>
        /// Writes the table to the stream as an .xlsx workbook. title/subTitle, when given, go above
        /// the header row; culture (invariant when null) formats non-text values.
        /// </summary>
        public static void Export(Stream stream, DataTable dataTable, string title, string subTitle, CultureInfo culture, string fileExtension)
        {
            if (!string.IsNullOrEmpty(fileExtension) && !string.Equals(fileExtension, ".xlsx", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException($"Workbooks of kind '{fileExtension}' are not supported.");
            culture ??= CultureInfo.InvariantCulture;

            using (var workbook = new XLWorkbook())
            {
                string sheetName = string.IsNullOrEmpty(dataTable.TableName) ? "Sheet1" : dataTable.TableName;
                IXLWorksheet sheet = workbook.Worksheets.Add(sheetName.Length > 31 ? sheetName.Substring(0, 31) : sheetName);
                int row = 1;
                foreach (string line in new[] { title, subTitle })
                    if (!string.IsNullOrEmpty(line))
                        sheet.Cell(row++, 1).Value = line;

                for (int c = 0; c < dataTable.Columns.Count; c++)
                    sheet.Cell(row, c + 1).Value = dataTable.Columns[c].ColumnName;
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    row++;
                    for (int c = 0; c < dataTable.Columns.Count; c++)
                    {
                        object value = dataRow[c];
                        if (value == null || value == DBNull.Value)
                            continue;
                        sheet.Cell(row, c + 1).Value = value as string ?? Convert.ToString(value, culture);
                    }
                }
                workbook.SaveAs(stream);
            }
        }
    }
}
