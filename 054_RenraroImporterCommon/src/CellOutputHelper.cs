/*
 * Builds the short text fragments used to show where something sits in the import data: rows,
 * cells, columns, mapping numbers and keys. Row and cell text uses the Excel position when one is
 * known and otherwise falls back to the data-table position; column text shows the numeric index
 * next to the name from ExcelUtil.GetExcelColumnName.
 */
using System.Collections.Generic;
using Renraro.Model.ImporterCommon;
using Renraro.Model;
using Renraro.ImporterCommon;

namespace Renraro.ImporterCommon
{
    public static class CellOutputHelper
    {
        public static string OutputRowNoPair(RowNoPair rowNoPair)
        {
            if (!rowNoPair.ExcelRowNo.HasValue)
            {
                return string.Format("Row: {0}", rowNoPair.DataTableRowNo);
            }

            return string.Format("Excel row: {0}", rowNoPair.ExcelRowNo);
        }

        /// <summary>
        /// Only X decides the format: if X has an Excel row number, both are printed as Excel rows,
        /// so Y is assumed to have one too.
        /// </summary>
        public static string OutputRowNoPairs(RowNoPair rowNoPairX, RowNoPair rowNoPairY)
        {
            if (!rowNoPairX.ExcelRowNo.HasValue)
            {
                return string.Format("Rows: {0} and {1}", rowNoPairX.DataTableRowNo, rowNoPairY.DataTableRowNo);
            }

            return string.Format("Excel rows: {0} and {1}", rowNoPairX.ExcelRowNo, rowNoPairY.ExcelRowNo);
        }
        
        /// <summary>
        /// The data-table cell always comes first; the Excel cell is appended after a slash only
        /// when it is not null.
        /// </summary>
        public static string OutputCellPair(CellPair cellPair)
        {
            List<Cell> cells = new List<Cell> { cellPair.DataTableCell };

            if (cellPair.ExcelCell != null)
            {
                cells.Add(cellPair.ExcelCell);
            }

            return string.Join("/", cells);
        }

        public static string OutputTwoCellPairs(CellPair cellPairX, CellPair cellPairY)
        {
            return OutputCellPair(cellPairX) + " and " + OutputCellPair(cellPairY);
        }

        /// <summary>
        /// Returns an empty string for a null key so callers can concatenate the result without a
        /// check.
        /// </summary>
        public static string OutputStringIfKeyNotNull(CommonImportKey key)
        {
            return key == null ? "" : string.Format("Key: {0}", key);
        }

        /// <summary>
        /// Prints the raw indexes first, then the ExcelUtil column names in the same order.
        /// </summary>
        public static string OutputTwoColumnNos(int columnIndexX, int columnIndexY)
        {
            return string.Format("Columns {0} and {1} / {2} and {3}.", columnIndexX, columnIndexY, ExcelUtil.GetExcelColumnName(columnIndexX), ExcelUtil.GetExcelColumnName(columnIndexY));
        }

        public static string OutputTwoRows(int rowIndexX, int rowIndexY)
        {
            return string.Format("Rows {0} and {1}.", rowIndexX, rowIndexY);
        }

        public static string OutputMappingNo(int mappingNo)
        {
            return string.Format("Mapping {0}", mappingNo);
        }

        public static string OutputColumnNo(int columnIndex)
        {
            return string.Format("Column {0} / {1}", columnIndex, ExcelUtil.GetExcelColumnName(columnIndex));
        }
    }
}
