/*
 * Records the row and column counts validated in the supplier PTable. ToString appends them rows
 * first, for example " - Rows: 150, Columns: 8".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class ValidateDataInSupplierPTableEntry : BaseStatEntry
    {
        public readonly int NoOfRows;
        public readonly int NoOfColumns;

        public ValidateDataInSupplierPTableEntry(DateTime started, TimeSpan timeSpan, int noOfRows, int noOfColumns) :
            base(ImportPhase.ValidateDataInSupplierPTable, started, timeSpan)
        {
            NoOfRows = noOfRows;
            NoOfColumns = noOfColumns;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Rows: {1}, Columns: {2}", base.ToString(), NoOfRows, NoOfColumns);
        }
    }
}
