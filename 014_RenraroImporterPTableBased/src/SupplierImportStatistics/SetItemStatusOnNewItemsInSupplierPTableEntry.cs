/*
 * Records the number of rows whose item status was set on new items in the supplier PTable.
 * ToString appends it as " - Rows: n" after the base text.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class SetItemStatusOnNewItemsInSupplierPTableEntry : BaseStatEntry
    {
        public readonly int NoOfRows;

        public SetItemStatusOnNewItemsInSupplierPTableEntry(DateTime started, TimeSpan timeSpan, int noOfRows) :
            base(ImportPhase.SetItemStatusOnNewItemsInSupplierPTable, started, timeSpan)
        {
            NoOfRows = noOfRows;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Rows: {1}", base.ToString(), NoOfRows);
        }
    }
}
