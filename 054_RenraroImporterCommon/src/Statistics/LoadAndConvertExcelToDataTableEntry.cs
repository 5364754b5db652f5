/*
 * Timing entry for loading the Excel workbook into a DataTable. It keeps the column and row counts
 * and logs them as, for example, "Columns: 12, Rows: 500".
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class LoadAndConvertExcelToDataTableEntry : BaseStatEntry
    {
        public readonly int NoOfColumns;
        public readonly int NoOfRows;
        
        /// <summary>
        /// Columns come before rows here, matching CheckPoint_LoadAndConvertExcelToDataTable.
        /// </summary>
        public LoadAndConvertExcelToDataTableEntry(DateTime started, TimeSpan timeSpan, int noOfColumns, int noOfRows)
            : base(ImportPhase.LoadAndConvertExcelToDataTable, started, timeSpan)
        {
            NoOfColumns = noOfColumns;
            NoOfRows = noOfRows;
        }

        public override String ToLogInfoString()
        {
            return String.Format("Columns: {0}, Rows: {1}", NoOfColumns, NoOfRows);
        }
    }
}
