// Stand-in for the NativeExcel workbook library: a ClosedXML workbook seen as an IWorkbook.
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace NativeExcel
{
    /// <summary>A workbook read with ClosedXML.</summary>
    public class Workbook : IWorkbook, IWorksheets
    {
        private readonly XLWorkbook workbook;

        public Workbook(Stream stream)
        {
            workbook = new XLWorkbook(stream);
        }

        public Workbook(string path)
        {
            workbook = new XLWorkbook(path);
        }

        public IWorksheets Worksheets => this;

        public int Count => workbook.Worksheets.Count;

        public IWorksheet this[int index] => new Worksheet(workbook.Worksheet(index));

        private class Worksheet : IWorksheet
        {
            private readonly IXLWorksheet sheet;

            public Worksheet(IXLWorksheet sheet)
            {
                this.sheet = sheet;
            }

            public string Name => sheet.Name;

            public IRange Cells => new Range(sheet, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber);

            public IRange UsedRange
            {
                get
                {
                    IXLRangeAddress used = sheet.RangeUsed()?.RangeAddress;
                    return used == null ? new Range(sheet, 1, 1, 1, 1)
                        : new Range(sheet, used.FirstAddress.RowNumber, used.FirstAddress.ColumnNumber, used.LastAddress.RowNumber, used.LastAddress.ColumnNumber);
                }
            }
        }

        private class Range : IRange
        {
            private readonly IXLWorksheet sheet;
            private readonly int lastRow, lastColumn;
            private readonly bool countRows;

            public Range(IXLWorksheet sheet, int row, int column, int lastRow, int lastColumn, bool countRows = true)
            {
                this.sheet = sheet;
                Row = row;
                Column = column;
                this.lastRow = lastRow;
                this.lastColumn = lastColumn;
                this.countRows = countRows;
            }

            public int Row { get; }

            public int Column { get; }

            public IRange Rows => new Range(sheet, Row, Column, lastRow, lastColumn, true);

            public IRange Columns => new Range(sheet, Row, Column, lastRow, lastColumn, false);

            public int Count => countRows ? lastRow - Row + 1 : lastColumn - Column + 1;

            public IRange this[int row, int column] => new Range(sheet, Row + row - 1, Column + column - 1, Row + row - 1, Column + column - 1);

            public object Value
            {
                get
                {
                    XLCellValue value = sheet.Cell(Row, Column).Value;
                    switch (value.Type)
                    {
                        case XLDataType.Blank: return null;
                        case XLDataType.Boolean: return value.GetBoolean();
                        case XLDataType.Number: return value.GetNumber();
                        case XLDataType.DateTime: return value.GetDateTime();
                        case XLDataType.TimeSpan: return value.GetTimeSpan();
                        case XLDataType.Error: return value.GetError().ToString();
                        default: return value.GetText();
                    }
                }
            }
        }
    }
}
