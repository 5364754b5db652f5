/*
 * Timing entry for the pre-validation phase that holds the row, column and filled-cell counts of
 * the imported data.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class PreValidateImportedDataEntry:BaseStatEntry
    {
        public readonly int NoOfRows;
        public readonly int NoOfColumns;
        public readonly int NoOfFilledCells;

        public PreValidateImportedDataEntry(DateTime started, TimeSpan timeSpan, int noOfRows, int noOfColumns, int noOfFilledCells)
            : base(ImportPhase.PreValidateImportedData, started, timeSpan)
        {
            this.NoOfRows = noOfRows;
            this.NoOfColumns = noOfColumns;
            this.NoOfFilledCells = noOfFilledCells;
        }

        /// <summary>
        /// Logs text such as "Rows: 500, Columns: 12, Filled out cells: 4800". The constructor
        /// takes rows before columns, the reverse of the Excel load entry.
        /// </summary>
        public override String ToLogInfoString() { return String.Format("Rows: {0}, Columns: {1}, Filled out cells: {2}", NoOfRows, NoOfColumns, NoOfFilledCells); }
    }
}
