/*
 * Records the column and row counts of the data table built from the loaded Excel sheet. ToString
 * appends them, for example " - Columns: 8,  Rows: 150", with two spaces before Rows as written.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class LoadAndConvertExcelToDataTableEntry : BaseStatEntry
    {
        public readonly int NoOfColumns;
        public readonly int NoOfRows;

        public LoadAndConvertExcelToDataTableEntry(DateTime started, TimeSpan timeSpan, int noOfColumns, int noOfRows) :
            base(ImportPhase.LoadAndConvertExcelToDataTable, started, timeSpan)
        {
            NoOfColumns = noOfColumns;
            NoOfRows = noOfRows;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Columns: {1},  Rows: {2}", base.ToString(), NoOfColumns, NoOfRows);
        }
    }
}
