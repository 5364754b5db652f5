/*
 * Callback that takes a data table cell and returns a Cell.
 */
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    public delegate Cell GetExcelCellDelegate(Cell dataTableCell);
}
