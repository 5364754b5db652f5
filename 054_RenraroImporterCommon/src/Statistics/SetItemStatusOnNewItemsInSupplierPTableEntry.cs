/*
 * Statistics entry for the SetItemStatusOnNewItemsInSupplierPTable phase that records a row count
 * and logs it as "Rows: n".
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class SetItemStatusOnNewItemsInSupplierPTableEntry : BaseStatEntry
    {
        public readonly int NoOfRows;

        public SetItemStatusOnNewItemsInSupplierPTableEntry(DateTime started, TimeSpan timeSpan, int noOfRows)
            : base(ImportPhase.SetItemStatusOnNewItemsInSupplierPTable, started, timeSpan)
        {
            NoOfRows = noOfRows;
        }

        public override string ToLogInfoString()
        {
            return string.Format("Rows: {0}", NoOfRows);
        }
    }
}
