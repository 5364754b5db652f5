/*
 * Turns a 1-based data-table row number into an Excel row number. With MappingKind.NotMapped the
 * Excel row is simply one higher; with Mapped the numbers come from an explicit table built by
 * calling Add once per data row, in order.
 */
using System;
using System.Collections.Generic;
using Pims.Dal;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.ImporterCommon;


namespace Renraro.ImporterCommon
{
    public class ExcelRowLookup
    {
        MappingKind _mappingKind;
        Dictionary<int, int> _dictionary = new Dictionary<int, int>();
        /// <summary>
        /// Starts at 1, so the first Add call registers data-table row 1.
        /// </summary>
        int _currentDataRowIndex = 1;

        public ExcelRowLookup(MappingKind mappingKind)
        {
            _mappingKind = mappingKind;
        }

        /// <summary>
        /// Each call takes the next data-table row number; calls must follow the data rows in
        /// order, e.g. Add(5) then Add(7) map row 1 to 5 and row 2 to 7.
        /// </summary>
        public void Add(int excelRowNo)
        {
            _dictionary.Add(_currentDataRowIndex++, excelRowNo);
        }

        /// <summary>
        /// NotMapped adds one, so data row 3 becomes Excel row 4. Mapped throws for a row never
        /// registered through Add, and any other kind throws.
        /// </summary>
        public int? convertDataTableRowNoToExcelRowNo(int dataRowIndex)
        {
            switch (_mappingKind)
            {
                case MappingKind.NotMapped: // Implicit mapping
                    return dataRowIndex + 1;
                case MappingKind.Mapped:
                    int excelRowNo;
                    if (!_dictionary.TryGetValue(dataRowIndex, out excelRowNo))
                    {
                        throw new Exception(string.Format("Could not find Excel Row No for DataRow-index {0}", dataRowIndex));

                    }
                    return excelRowNo;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", "MappingKind", _mappingKind));
            }
        }


        public int? GetExcelRowNo(int dataRowIndex)
        {
            return convertDataTableRowNoToExcelRowNo(dataRowIndex);
        }

        /// <summary>
        /// Only data-table cells are accepted; the column number is kept and only the row is
        /// converted, giving an Excel-kind cell.
        /// </summary>
        public Cell ConvertDataTableCellToExcelCell(Cell dataTableCell)
        {
            if (!dataTableCell.IsDataTableKind)
            {
                throw new Exception(string.Format("A cell of {0} '{1}' must be supplied", nameof(CellKind), dataTableCell.CellKind));
            }

            int? excelRowNo = convertDataTableRowNoToExcelRowNo(dataTableCell.RowNo);

            if (!excelRowNo.HasValue)
            {
                return null;
            }
            return new Cell(dataTableCell.ColumnNo, excelRowNo.Value, CellKind.Excel);
        }
    }
}
