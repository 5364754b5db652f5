using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    /// <summary>A data-table cell and, when known, the workbook cell it was read from.</summary>
    public class CellPair
    {
        public readonly Cell DataTableCell;
        public readonly Cell ExcelCell;

        public CellPair(Cell dataTableCell, Cell excelCell)
        {
            DataTableCell = dataTableCell;
            ExcelCell = excelCell;
        }
    }
}
