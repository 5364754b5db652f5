/*
 * Only two values exist, DataTable 0 and Excel 1; every other name is an alias of DataTable.
 */
namespace Renraro.Model.ImporterCommon
{
    public enum CellKind { DataTable, Excel, IsImportRow = DataTable, Normal = DataTable, FromDataTable = DataTable }
}
