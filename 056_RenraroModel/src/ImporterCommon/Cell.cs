namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Position of an imported value: column and row number, counted in the data table or in the Excel sheet.
    /// </summary>
    public class Cell
    {
        public int ColumnNo { get; }
        public int RowNo { get; }
        public CellKind CellKind { get; }
        public bool IsDataTableKind => CellKind == CellKind.DataTable;

        public Cell(int columnNo, int rowNo, CellKind cellKind)
        {
            ColumnNo = columnNo;
            RowNo = rowNo;
            CellKind = cellKind;
        }

        public override string ToString()
        {
            return string.Format("{0} row {1}, column {2}", CellKind, RowNo, ColumnNo);
        }
    }
}
