/*
 * Pairs a data table row number with an optional Excel row number, which may be null.
 */
namespace Renraro.Model.ImporterCommon {

    public class RowNoPair {
        public int DataTableRowNo { get; }
        public int? ExcelRowNo { get; }

        public RowNoPair(int dataTableRowNo, int? excelRowNo) {
            DataTableRowNo = dataTableRowNo;
            ExcelRowNo = excelRowNo;
        }
    }
}
