/*
 * Statistics entry for the ValidateDataInSupplierPTable phase that records row and column counts,
 * logged as "Rows: r, Columns: c".
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class ValidateDataInSupplierPTableEntry : BaseStatEntry
    {
        public readonly int NoOfRows;
        public readonly int NoOfColumns;

        public ValidateDataInSupplierPTableEntry(DateTime started, TimeSpan timeSpan, int noOfRows, int noOfColumns)
            : base(ImportPhase.ValidateDataInSupplierPTable, started, timeSpan)
        {
            this.NoOfRows = noOfRows;
            this.NoOfColumns = noOfColumns;
        }

        
        public override string ToLogInfoString()
        {
            return string.Format("Rows: {0}, Columns: {1}", NoOfRows, NoOfColumns);
        }
    }
}
