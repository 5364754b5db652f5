using System.Data;
using System.IO;
using ClosedXML.Excel;
using Renraro.ImporterCommon;
using Xunit;

namespace ImportExport.Tests
{
    /// <summary>The importers' common base (054): reading a workbook into the import's DataTable.</summary>
    public class ImporterCommonTests
    {
        private static MemoryStream workbook(params (int Row, string[] Values)[] rows)
        {
            var stream = new MemoryStream();
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Items");
                foreach (var (row, values) in rows)
                    for (int c = 0; c < values.Length; c++)
                        sheet.Cell(row, c + 1).Value = values[c];
                book.SaveAs(stream);
            }
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void ExcelToDataTable_ReadsFromTheHeaderRow_SkipsEmptyRows_AndKeepsTheSheetRowOfEachRow()
        {
            DataTable table = ExcelToDataTable.LoadDataTableFromStream(workbook((1, new[] { "Products" }), (2, new[] { "Product", "Name" }),
                (3, new[] { "P-1", "Armchair" }), (5, new[] { "P-2", "Sofa" })), out ExcelRowLookup rowLookup, headerRow: 2, firstDataRow: 3);

            Assert.Equal(new[] { "Product", "Name" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            Assert.Equal(new object[] { "P-2", "Sofa" }, table.Rows[1].ItemArray);
            Assert.Equal((3, 5), (rowLookup.GetExcelRowNo(1), rowLookup.GetExcelRowNo(2)));
        }

        [Fact]
        public void ExcelToDataTable_ReadsTheHeadersAndTheDataOfASheetWhoseColumnsStartRightOfColumnA()
        {
            DataTable table = ExcelToDataTable.LoadDataTableFromStream(workbook((1, new[] { "", "", "Product", "Name" }),
                (2, new[] { "", "", "P-1", "Armchair" })), out _);

            Assert.Equal(new[] { "Product", "Name" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            Assert.Equal(new object[] { "P-1", "Armchair" }, table.Rows[0].ItemArray);
        }

        [Fact]
        public void ExcelToDataTable_RefusesDuplicateHeaders_AndAHeaderBelowTheData()
        {
            Assert.Throws<PCommonColumnHeaderDuplicated>(() => ExcelToDataTable.LoadDataTableFromStream(
                workbook((1, new[] { "Product", "product" }), (2, new[] { "P-1", "x" })), out _));
            Assert.Throws<PImportHeaderRowIsAfterFirstDataRowException>(() => ExcelToDataTable.LoadDataTableFromStream(
                workbook((1, new[] { "Product" }), (2, new[] { "P-1" })), out _, headerRow: 2, firstDataRow: 2));
        }
    }
}
